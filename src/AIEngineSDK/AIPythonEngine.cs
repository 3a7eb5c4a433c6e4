using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections;
using System.Net;
using System.Text;

namespace RennoFen.SmartRetail.AIEngineSDK
{
    /// <summary>
    /// Python模型调用测试引擎
    /// </summary>
    public class AIPythonEngine
    {
        /// <summary>
        /// 协议
        /// </summary>
        public static string Protocol = "http";
        /// <summary>
        /// IP地址
        /// </summary>
        public static string IPv4Address = "127.0.0.1";
        /// <summary>
        /// 端口号
        /// </summary>
        public static int PortName = 8866;
        /// <summary>
        /// 超时时间 单位秒
        /// </summary>
        public static int TimeOut = 3;
        /// <summary>
        /// 激活请求接口
        /// 无激活功能，默认方法始终激活成功
        /// </summary>
        /// <returns></returns>
        private static string ActivationUri = "";
        /// <summary>
        /// 图片识别请求接口
        /// </summary>
        private static string DiscernUri = "upload";
        /// <summary>
        /// 标签查询请求接口
        /// </summary>
        private static string QueryUri = "query";
        /// <summary>
        /// 标签学习请求接口
        /// </summary>
        private static string LearningUri = "upload_label";
        /// <summary>
        /// 标签删除请求接口
        /// </summary>
        private static string DeleteUri = "query";

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Activation(AIRequestData requestData)
        {
            // Sends nothing and ignores requestData; the result carries only the Success code,
            // without RequestData.
            AIResponseData responseData = new AIResponseData();
            responseData.ResponseCode = AIResponseCode.Success;
            return responseData;
        }

        /// <summary>
        /// 识别
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Discern(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            // Execution is a placeholder that each outcome below replaces.
            responseData.ResponseCode = AIResponseCode.Execution;
            //实例化RestClient客户端对象，并指定远程接口地址
            try
            {
                //http://127.0.0.1:8866/upload
                RestClient client = new RestClient(string.Format("{0}://{1}:{2}/{3}", Protocol, IPv4Address, PortName, DiscernUri));
                //指定超时时间
                client.Timeout = TimeOut * 1000;
                //指定发送Post请求
                RestRequest request = new RestRequest(Method.POST);
                //添加文件数据
                request.AddFile("image", requestData.ImageFileFullName);
                //执行请求，获取响应返回的数据
                IRestResponse response = client.Execute(request);
                // Only status 200 counts. RestSharp usually reports transport failures such as a
                // timeout through the response rather than by throwing, so they take the Error
                // branch with ErrorMessage set.
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    //执行成功
                    responseData.ResponseCode = (string.IsNullOrEmpty(response.Content) || response.Content.Contains("Internal Server Error")) ? AIResponseCode.Failure : AIResponseCode.Success;
                    responseData.ResponseMessage = (string.IsNullOrEmpty(response.Content) || response.Content.Contains("Internal Server Error")) ? "图片识别执行失败！" : "图片识别执行成功！";
                    responseData.ResponseContent = response.Content;
                }
                else
                {
                    //执行失败
                    responseData.ResponseCode = AIResponseCode.Error;
                    responseData.ResponseMessage = "图片识别执行错误：" + response.ErrorMessage;
                    // Unlike the box engine, the Error and Exception paths of this method set
                    // ResponseContent to an empty string rather than leaving it unassigned.
                    responseData.ResponseContent = string.Empty;
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = "图片识别执行异常：" + ex.Message;
                responseData.ResponseContent = string.Empty;
            }
            return responseData;

        }

        /// <summary>
        /// 学习
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Learning(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;
            //实例化RestClient客户端对象，并指定远程接口地址
            try
            {
                //http://127.0.0.1:8866/upload_label
                RestClient client = new RestClient(string.Format("{0}://{1}:{2}/{3}", Protocol, IPv4Address, PortName, LearningUri));
                // Sets UTF-8 as the client encoding; the other methods in this class leave the
                // client's default.
                client.Encoding = Encoding.UTF8;
                //指定超时时间
                client.Timeout = TimeOut * 1000;
                //指定发送POST请求 http://127.0.0.1:8866/upload_label
                RestRequest request = new RestRequest(Method.POST);
                //添加文件数据
                request.AddFile("image", requestData.ImageFileFullName);
                // The label is sent as a form field next to the image file part. LabelName is not
                // sent and appears only in messages.
                request.AddParameter("label", requestData.LabelKey);
                //执行请求，获取响应返回的数据
                IRestResponse response = client.Execute(request);//{ "code": 200, "message": "Success" }
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    //执行成功
                    Hashtable jsonObject = JsonConvert.DeserializeObject<Hashtable>(response.Content);
                    // Success needs both status 200 and a body code of exactly "200", compared
                    // without Trim; for example, { "code": 200, "message": "Success" } passes.
                    if (jsonObject != null && jsonObject.ContainsKey("code") && "200" == jsonObject["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = string.Format("[{0}_{1}]标签学习执行成功！", requestData.LabelKey, requestData.LabelName);
                        responseData.ResponseContent = response.Content;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        // The service's message is appended when the body has one; otherwise a
                        // generic failure text is used.
                        responseData.ResponseMessage = jsonObject != null && jsonObject.ContainsKey("message") ?
                            string.Format("[{0}_{1}]标签学习执行失败：{2}", requestData.LabelKey, requestData.LabelName, jsonObject["message"].ToString())
                            : string.Format("[{0}_{1}]标签学习执行失败！", requestData.LabelKey, requestData.LabelName);
                        // The raw body is kept on Failure so the caller can inspect the service's
                        // reply.
                        responseData.ResponseContent = response.Content;
                    }
                }
                else
                {
                    //执行失败
                    responseData.ResponseCode = AIResponseCode.Error;
                    // ResponseContent stays unassigned here, unlike the Error path of Discern in
                    // this class.
                    responseData.ResponseMessage = string.Format("[{0}_{1}]标签学习执行错误：{2}", requestData.LabelKey, requestData.LabelName, response.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                // A body that is not JSON makes DeserializeObject throw, so it ends here rather
                // than as Failure.
                responseData.ResponseMessage = string.Format("[{0}_{1}]标签学习执行异常：{2}", requestData.LabelKey, requestData.LabelName, ex.Message);
            }
            return responseData;

        }

        /// <summary>
        /// 标签查询列表
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData QueryList(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;
            //实例化RestClient客户端对象，并指定远程接口地址
            try
            {
                //http://127.0.0.1:8866/query
                RestClient client = new RestClient(string.Format("{0}://{1}:{2}/{3}", Protocol, IPv4Address, PortName, QueryUri));
                //指定超时时间
                client.Timeout = TimeOut * 1000;
                //指定请求
                RestRequest request = new RestRequest(Method.GET);
                //执行请求，获取响应返回的数据
                //{"code":200,"class_list":["black_eye5_helmet_other","black_eye5_helmet_wear","black_eye5_helmet_hand"]}
                IRestResponse response = client.Execute(request);
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    //执行成功
                    Hashtable jsonObject = JsonConvert.DeserializeObject<Hashtable>(response.Content);
                    // The code check is the same as in Learning, and class_list is read only after
                    // it passes.
                    if (jsonObject != null && jsonObject.ContainsKey("code") && "200" == jsonObject["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = "查询模型标签执行成功！";
                        //{"code":200,"class_list":["black_eye5_helmet_other","black_eye5_helmet_wear","black_eye5_helmet_hand"]}
                        JArray labelArray = new JArray();
                        // Without class_list, the empty JArray stays and the result is "[]".
                        if (jsonObject.ContainsKey("class_list"))
                        {
                            // The class_list token's text is parsed again as an array; a non-array
                            // value throws and becomes Exception.
                            labelArray = JsonConvert.DeserializeObject<JArray>(jsonObject["class_list"].ToString());

                        }
                        // ResponseContent holds only the compact label array, for example
                        // ["a","b"], not the service's full body.
                        responseData.ResponseContent = JsonConvert.SerializeObject(labelArray);
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        responseData.ResponseMessage = jsonObject != null && jsonObject.ContainsKey("message") ?
                            string.Format("查询模型标签执行失败：{0}", jsonObject["message"].ToString())
                            : "查询模型标签执行失败！";
                        // On Failure the raw body is returned instead of an array, so check
                        // ResponseCode before parsing.
                        responseData.ResponseContent = response.Content;
                    }
                }
                else
                {
                    //执行失败
                    responseData.ResponseCode = AIResponseCode.Error;
                    responseData.ResponseMessage = string.Format("查询模型标签执行错误：{0}", response.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = string.Format("查询模型标签执行异常：{0}", ex.Message);
            }

            return responseData;


        }

        /// <summary>
        /// 标签删除
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Delete(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;
            //实例化RestClient客户端对象，并指定远程接口地址
            try
            {
                //http://127.0.0.1:8866/query
                RestClient client = new RestClient(string.Format("{0}://{1}:{2}/{3}", Protocol, IPv4Address, PortName, DeleteUri));
                //指定超时时间
                client.Timeout = TimeOut * 1000;
                //指定DELETE请求DELETE http://127.0.0.1:8866/query
                RestRequest request = new RestRequest(Method.DELETE);
                //添加Part数据
                request.AddParameter("label", requestData.LabelKey);
                //执行请求，获取响应返回的数据
                IRestResponse response = client.Execute(request);
                // The DELETE goes to the same "query" path as QueryList. label=LabelKey is the
                // only parameter, and RestSharp decides where it is placed.
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    //执行成功
                    Hashtable jsonObject = JsonConvert.DeserializeObject<Hashtable>(response.Content);
                    // Success requires an exact "200" code in the body, compared without Trim.
                    if (jsonObject != null && jsonObject.ContainsKey("code") && "200" == jsonObject["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行成功！", requestData.LabelKey, requestData.LabelName);
                        responseData.ResponseContent = response.Content;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        // Uses the service's message when present, such as "Label Missing";
                        // otherwise a generic text is used.
                        if (jsonObject != null && jsonObject.ContainsKey("message"))
                        {
                            responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行失败：{2}", requestData.LabelKey, requestData.LabelName, jsonObject["message"].ToString());
                        }
                        else
                        {
                            responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行失败！", requestData.LabelKey, requestData.LabelName);
                        }
                        responseData.ResponseContent = response.Content;
                    }
                }
                else
                {
                    //执行失败
                    responseData.ResponseCode = AIResponseCode.Error;
                    // Reports the HTTP reason phrase. For a transport failure with no response
                    // this text may be empty, and ResponseContent is left unassigned.
                    responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行错误：{2}", requestData.LabelKey, requestData.LabelName, response.StatusDescription);
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行异常：{2}", requestData.LabelKey, requestData.LabelName, ex.Message);
            }
            return responseData;
        }
    }
}
