using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace RennoFen.SmartRetail.AIEngineSDK
{
    /// <summary>
    /// The class keeps no instance state; all configuration lives in the public static fields below
    /// and is shared by every caller in the process.
    /// </summary>
    public class AIBoxEngine
    {
        /// <summary>
        /// 协议
        /// </summary>
        public static string Protocol = "http";
        /// <summary>
        /// IP地址
        /// </summary>
        public static string IPv4Address = "192.168.180.8";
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
        /// 无激活功能，默认方法 始终 激活成功
        /// </summary>
        /// <returns></returns>
        private static string ActivationUri = "";

        /// <summary>
        /// 图片识别请求接口
        /// </summary>
        private static string DiscernUri = "api/upload";
        /// <summary>
        /// 标签学习请求接口
        /// </summary>
        private static string LearningUri = "api/upload_label";
        /// <summary>
        /// 标签查询请求接口
        /// </summary>
        private static string QueryUri = "api/upload_label";
        /// <summary>
        /// 标签删除请求接口
        /// </summary>
        private static string DeleteUri = "api/upload_label";
        /// <summary>
        /// 模型下载请求接口
        /// </summary>
        private static string ModelDownloadUri = "api/model/download";
        /// <summary>
        /// 模型上传请求接口
        /// </summary>
        private static string ModelUploadUri = "api/model/upload";

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Activation(AIRequestData requestData)
        {
            // Sends no request and ignores requestData: the result carries only the Success code,
            // and RequestData and the message stay unset, unlike the other methods.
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
            // The request is copied onto the response so the caller can match each result to its
            // input, including on failure paths.
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            // Execution is only a placeholder; each branch of the try/catch below replaces it with
            // a final code.
            responseData.ResponseCode = AIResponseCode.Execution;
            //实例化RestClient客户端对象，并指定远程接口地址
            try
            {

                //https://192.168.180.8:8866/api/upload?channel=black-eye5-helmet
                RestClient client = new RestClient(string.Format("{0}://{1}:{2}/{3}?channel={4}", Protocol, IPv4Address, PortName, DiscernUri, requestData.ModelChannel));
                //指定超时时间
                client.Timeout = TimeOut * 1000;
                // client.Timeout is in milliseconds, so the default TimeOut of 3 seconds becomes
                // 3000. The https check is an exact, case-sensitive comparison, so a value such as
                // "HTTPS" skips this step.
                if (Protocol == "https")
                {
                    //https需要忽略证书错误
                    client.RemoteCertificateValidationCallback = new RemoteCertificateValidationCallback(delegate { return true; });
                }
                //指定发送Post请求
                RestRequest request = new RestRequest(Method.POST);
                //添加文件数据
                request.AddFile("image", requestData.ImageFileFullName);
                //执行请求，获取响应返回的数据
                IRestResponse response = client.Execute(request);
                // Only status 200 counts. RestSharp usually reports transport failures such as a
                // timeout through the response rather than by throwing, with StatusCode 0 and
                // ErrorMessage set, so those take the Error branch.
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    //执行成功
                    responseData.ResponseCode = string.IsNullOrEmpty(response.Content) ? AIResponseCode.Failure : AIResponseCode.Success;
                    // Recognition does not parse the body. Any non-empty content counts as success
                    // and an empty 200 body counts as Failure.
                    responseData.ResponseMessage = string.IsNullOrEmpty(response.Content) ? "图片识别执行失败！" : "图片识别执行成功！";
                    // The service's body is passed through unchanged, so the caller must parse the
                    // recognition result itself.
                    responseData.ResponseContent = response.Content;
                }
                else
                {
                    //执行失败
                    responseData.ResponseCode = AIResponseCode.Error;
                    // ResponseContent is not assigned on this path, so the cause is available only
                    // in ResponseMessage.
                    responseData.ResponseMessage = "图片识别执行错误：" + response.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown while the client is built, the file part is added or the
                // request is sent; only ex.Message is kept.
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = "图片识别执行异常：" + ex.Message;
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

                //https://192.168.180.8:8866/api/upload_label?channel=black-eye5-mask
                RestClient client = new RestClient(string.Format("{0}://{1}:{2}/{3}?channel={4}", Protocol, IPv4Address, PortName, LearningUri, requestData.ModelChannel));
                //指定超时时间
                client.Timeout = TimeOut * 1000;
                if (Protocol == "https")
                {
                    //https需要忽略证书错误
                    client.RemoteCertificateValidationCallback = new RemoteCertificateValidationCallback(delegate { return true; });
                }
                //指定发送Post请求
                RestRequest request = new RestRequest(Method.POST);
                //添加文件数据
                request.AddParameter("label", requestData.LabelKey);
                // Sends a multipart POST with the label key as a form field and the image as the
                // file part named "image". LabelName is never sent and appears only in messages.
                request.AddFile("image", requestData.ImageFileFullName);
                //执行请求，获取响应返回的数据
                IRestResponse response = client.Execute(request);
                // A 200 status alone is not success here; the JSON body must also carry a code of
                // 200.
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    //执行成功
                    Hashtable jsonObject = JsonConvert.DeserializeObject<Hashtable>(response.Content);
                    // Deserializing into a Hashtable exposes the top-level keys. A JSON number 200
                    // prints as "200", and Trim also lets a space-padded string code pass. For
                    // example, {"code":200,"message":"Success"} becomes Success and
                    // {"code":400,"message":"Label Missing"} becomes Failure. A body that is not
                    // JSON throws and ends in the Exception branch.
                    if (jsonObject != null && jsonObject.ContainsKey("code") && "200" == jsonObject["code"].ToString().Trim())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        // Every message here tags the label as [key_name]; for example, key 3 and
                        // name helmet give "[3_helmet]".
                        responseData.ResponseMessage = string.Format("[{0}_{1}]标签学习执行成功！", requestData.LabelKey, requestData.LabelName);
                        responseData.ResponseContent = response.Content;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        // The service's own message is appended when the body has a "message" key;
                        // otherwise a generic failure text is used.
                        responseData.ResponseMessage = jsonObject != null && jsonObject.ContainsKey("message") ?
                            string.Format("[{0}_{1}]标签学习执行失败：{2}", requestData.LabelKey, requestData.LabelName, jsonObject["message"].ToString())
                            : string.Format("[{0}_{1}]标签学习执行失败！", requestData.LabelKey, requestData.LabelName);
                        // The raw body is kept on Failure too, so the caller can still inspect
                        // what the service replied.
                        responseData.ResponseContent = response.Content;
                    }
                }
                else
                {
                    //执行失败
                    responseData.ResponseCode = AIResponseCode.Error;
                    // A non-200 status leaves ResponseContent unassigned, and the cause comes from
                    // RestSharp's ErrorMessage.
                    responseData.ResponseMessage = string.Format("[{0}_{1}]标签学习执行错误：{2}", requestData.LabelKey, requestData.LabelName, response.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                // Uses the same [key_name] prefix as the other outcomes, so log lines for one
                // label can be grouped together.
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
                //http://192.168.180.8:8866/api/upload_label?channel=black-eye5-gesture
                RestClient client = new RestClient(string.Format("{0}://{1}:{2}/{3}?channel={4}", Protocol, IPv4Address, PortName, QueryUri, requestData.ModelChannel));
                //指定超时时间
                client.Timeout = TimeOut * 1000;
                // This is the same channel-scoped URL as Learning and Delete; only the GET verb
                // selects listing.
                if (Protocol == "https")
                {
                    //https需要忽略证书错误
                    client.RemoteCertificateValidationCallback = new RemoteCertificateValidationCallback(delegate { return true; });
                }
                //指定请求
                RestRequest request = new RestRequest(Method.GET);
                //执行请求，获取响应返回的数据
                IRestResponse response = client.Execute(request);
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    //执行成功
                    Hashtable jsonObject = JsonConvert.DeserializeObject<Hashtable>(response.Content);
                    // The code check mirrors Learning, including Trim, and the label list is read
                    // only after it passes.
                    if (jsonObject != null && jsonObject.ContainsKey("code") && "200" == jsonObject["code"].ToString().Trim())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = "查询模型标签执行成功！";
                        //{"code":200,"class_list":["black_eye5_helmet_other","black_eye5_helmet_wear","black_eye5_helmet_hand"]}
                        JArray labelArray = new JArray();
                        // If class_list is absent, the empty JArray stays, so a successful call
                        // returns "[]" rather than null.
                        if (jsonObject.ContainsKey("class_list"))
                        {
                            // The Hashtable holds class_list as a JSON token, and its text is
                            // parsed again as a JArray. A class_list that is not an array throws
                            // here and yields Exception.
                            labelArray = JsonConvert.DeserializeObject<JArray>(jsonObject["class_list"].ToString());
                        }
                        // ResponseContent is not the raw body here but only the serialized list;
                        // for example, {"code":200,"class_list":["a","b"]} becomes ["a","b"].
                        responseData.ResponseContent = JsonConvert.SerializeObject(labelArray);
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        responseData.ResponseMessage = jsonObject != null && jsonObject.ContainsKey("message") ?
                            string.Format("查询模型标签执行失败：{0}", jsonObject["message"].ToString())
                            : "查询模型标签执行失败！";
                        // On Failure the untouched body is returned instead of a list, so callers
                        // must check ResponseCode before parsing ResponseContent as an array.
                        responseData.ResponseContent = response.Content;
                    }
                }
                else
                {
                    //执行失败
                    responseData.ResponseCode = AIResponseCode.Error;
                    // Transport problems and non-200 statuses land here with RestSharp's
                    // ErrorMessage as the cause, and no content is set.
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
            // Builds a multipart/form-data body by hand and sends it as a DELETE with
            // HttpWebRequest. The boundary is the current tick count in hex, so it varies per
            // call, and the body holds one part, label=LabelKey, between the begin and end
            // markers. LabelKey is ASCII-encoded, so any non-ASCII character goes out as '?'.
            // ContentLength has to be set before GetRequestStream is called, which is why the
            // whole body is assembled in a MemoryStream first.
            try
            {
                //接收标志：以此为准，反向生成 Multipart字符串
                string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");// (RestSharp方式)
                                                                                      //多标签段分割符
                byte[] beginBoundaryBytes = Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                //多标签段结尾符
                byte[] endBoundaryBytes = Encoding.ASCII.GetBytes("--" + boundary + "--" + "\r\n");

                //实例化HttpWebRequest对象，指定发送请求的远程接口地址
                //http://192.168.180.8:8866/api/upload_label?channel=black-eye5-gesture
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(string.Format("{0}://{1}:{2}/{3}?channel={4}", Protocol, IPv4Address, PortName, DeleteUri, requestData.ModelChannel));
                //https
                if (Protocol == "https")
                {
                    //https需要忽略证书错误
                    httpWebRequest.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(delegate { return true; });
                }
                //设置请求方式
                httpWebRequest.Method = "DELETE";
                //设置超时时间
                httpWebRequest.Timeout = TimeOut * 1000;
                //设置请求头的ContentType属性，增加Multipart支持
                httpWebRequest.ContentType = string.Format(" multipart/form-data; boundary={0}", boundary);
                //实例化请求数据的内存流对象
                MemoryStream memoryStream = new MemoryStream();
                //写入多标签段分割符
                memoryStream.Write(beginBoundaryBytes, 0, beginBoundaryBytes.Length);
                //定义与字段关联的头（字符串）
                byte[] parameterHeaderBytes = Encoding.ASCII.GetBytes("Content-Disposition: form-data; name=\"label\"\r\n\r\n");
                //写入与字段相关的头
                memoryStream.Write(parameterHeaderBytes, 0, parameterHeaderBytes.Length);
                //定义字段值（字符串）
                byte[] parameterContentBytes = Encoding.ASCII.GetBytes(requestData.LabelKey + "\r\n");
                //写入字段值
                memoryStream.Write(parameterContentBytes, 0, parameterContentBytes.Length);
                //添加HTTP请求结尾符
                memoryStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
                //设置请求内容的长度
                httpWebRequest.ContentLength = memoryStream.Length;
                //实例化请求数据的请求流对象
                Stream requestStream = httpWebRequest.GetRequestStream();
                //初始化内存流的当前位置
                memoryStream.Position = 0;
                //定义字节数据
                byte[] requestBytes = new byte[memoryStream.Length];
                //将内存流读取至字节数据
                memoryStream.Read(requestBytes, 0, requestBytes.Length);
                //关闭内存流
                memoryStream.Close();
                //将字节数据写入至请求流
                requestStream.Write(requestBytes, 0, requestBytes.Length);
                //关闭请求流
                requestStream.Close();
                //执行请求，获取响应返回的数据
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                // GetResponse throws a WebException for error statuses such as 4xx and 5xx, so
                // those reach the catch block as Exception. The else branch below sees only other
                // non-error statuses.
                if (HttpStatusCode.OK == httpWebResponse.StatusCode)
                {
                    //执行成功
                    //实例化响应数据的响应流对象
                    Stream responseStream = httpWebResponse.GetResponseStream();
                    //实例化响应数据的读取流对象
                    StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
                    // The whole body is read as UTF-8 before the reader and stream are closed.
                    string responseContent = streamReader.ReadToEnd();//{"code":200,"message":" Successful\nLabel Success Deleted!"}
                    streamReader.Close();
                    responseStream.Close();
                    // Unlike Learning and QueryList in this class, the code is compared without
                    // Trim, so only an exact "200" passes.
                    Hashtable jsonObject = JsonConvert.DeserializeObject<Hashtable>(responseContent);
                    if (jsonObject != null && jsonObject.ContainsKey("code") && "200" == jsonObject["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行成功！", requestData.LabelKey, requestData.LabelName);
                        responseData.ResponseContent = responseContent;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        // Prefers the service's message; for example, a body
                        // {"code":400,"message":"Label Missing"} yields the failure text with
                        // "Label Missing" appended after the [key_name] prefix.
                        if (jsonObject != null && jsonObject.ContainsKey("message"))
                        {
                            responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行失败：{2}", requestData.LabelKey, requestData.LabelName, jsonObject["message"].ToString());
                        }
                        else
                        {
                            responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行失败！", requestData.LabelKey, requestData.LabelName);
                        }
                        // The raw body is returned on Failure so the caller can read the service's
                        // full reply.
                        responseData.ResponseContent = responseContent;
                    }
                }
                else
                {
                    //执行失败
                    responseData.ResponseCode = AIResponseCode.Error;
                    // StatusDescription is the HTTP reason phrase from the status line, not a
                    // message from the body.
                    responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行错误：{2}", requestData.LabelKey, requestData.LabelName, httpWebResponse.StatusDescription);
                }
                //关闭响应
                httpWebResponse.Close();
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                // Because GetResponse throws for HTTP error statuses, a rejected delete usually
                // ends here rather than in the Error branch.
                responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行异常：{2}", requestData.LabelKey, requestData.LabelName, ex.Message);
            }
            return responseData;
        }


        /// <summary>
        /// 标签删除
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData DeleteWithRestClient(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;
            // Sends the same DELETE with label=LabelKey through RestSharp instead of a hand-built
            // body. Where the parameter is placed for a DELETE, in the query string or in a form
            // body, is decided by the library rather than here.
            try
            {
                //实例化RestClient客户端对象，并指定远程接口地址
                //http://192.168.180.8:8866/api/upload_label?channel=black-eye5-gesture
                RestClient client = new RestClient(string.Format("{0}://{1}:{2}/{3}?channel={4}", Protocol, IPv4Address, PortName, DeleteUri, requestData.ModelChannel));
                //指定超时时间
                client.Timeout = TimeOut * 1000;
                //https
                if (Protocol == "https")
                {
                    //https需要忽略证书错误
                    client.RemoteCertificateValidationCallback = new RemoteCertificateValidationCallback(delegate { return true; });
                }
                //指定DELETE请求
                RestRequest request = new RestRequest(Method.DELETE);
                //添加Part数据
                request.AddParameter("label", requestData.LabelKey);
                //执行请求，获取响应返回的数据
                IRestResponse response = client.Execute(request);//{}  {"code":400,"message":"Label Missing"}
                // RestSharp does not throw for error statuses, so a 4xx or 5xx reply reaches the
                // Error branch here, unlike in Delete.
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    //执行成功
                    Hashtable jsonObject = JsonConvert.DeserializeObject<Hashtable>(response.Content);
                    // Like Delete, the code must match "200" exactly, without Trim.
                    if (jsonObject != null && jsonObject.ContainsKey("code") && "200" == jsonObject["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行成功！", requestData.LabelKey, requestData.LabelName);
                        responseData.ResponseContent = response.Content;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        // The service's message is used when present; otherwise a generic text is
                        // used.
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
                    // The cause text is the response body rather than ErrorMessage, so a transport
                    // failure with no body may leave the cause empty.
                    responseData.ResponseMessage = string.Format("[{0}_{1}]标签删除执行错误：{2}", requestData.LabelKey, requestData.LabelName, response.Content);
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
