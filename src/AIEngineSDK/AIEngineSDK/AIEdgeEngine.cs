/*
 * Sends HTTP requests to a local AI engine service and wraps each outcome in an AIResponseData.
 * The operations are activation, image recognition, label learning, learning-queue and label
 * queries, and deletion of a label or a label image. All methods are static and build their URL
 * from the shared static Protocol, IPv4Address and PortName fields plus a per-operation path, so
 * changing those fields redirects every later call in the process. Each method starts the result
 * at Execution and sends one request, then sets Success when the service reports success, Failure
 * when it answers 200 without that, Error on a non-OK status, and Error or Exception when
 * something throws. When Protocol is "https", each call first registers a process-wide certificate
 * callback.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace RennoFen.SmartRetail.AIEngineSDK
{
    /// <summary>
    /// Configuration lives in public static fields shared by every caller. TimeOut is in seconds
    /// and each request multiplies it by 1000, so the default 10 gives a 10000 ms timeout. Protocol
    /// must be exactly lowercase "https" to register the certificate callback, though any value is
    /// used as the URL scheme. The label query, learning and delete paths are the same
    /// "api/upload_label" and are told apart only by the HTTP method: GET, POST and DELETE.
    /// </summary>
    public class AIEdgeEngine
    {
        //默认通讯协议
        public static string Protocol = "http";
        //AI Engine服务IP地址
        public static string IPv4Address = "127.0.0.1";
        //AI Engine服务端口号
        public static int PortName = 8866;
        //AI Engine访问超时时间变量
        public static int TimeOut = 10;

        //AI Edge Engine支持的激活URI地址
        private static string URI_Activation = "api/token/set";
        //AI Edge Engine支持的识别URI地址
        private static string URI_Discern = "api/upload";
        //AI Edge Engine支持的查询标签URI地址
        private static string URI_QueryLabels = "api/upload_label";
        //AI Edge Engine支持的查询学习队列URI地址
        private static string URI_QuerySize = "api/queue_size";
        //AI Edge Engine支持的标签学习URI地址
        private static string URI_Learning = "api/upload_label";
        //AI Edge Engine支持的删除标签URI地址
        private static string URI_Delete = "api/upload_label";

        /// <summary>
        /// 仅对AI Engine服务地址放宽证书校验
        /// </summary>
        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Certificates with no policy errors are accepted as they are; because the callback is
            // global, this early return keeps ordinary valid chains passing for every host in the
            // process.
            if (SslPolicyErrors.None == sslPolicyErrors)
            {
                return true;
            }
            // The sender is only inspected when it is an HttpWebRequest; any other sender, or a
            // request without a URI, makes the expression below false and the certificate is
            // refused.
            HttpWebRequest request = sender as HttpWebRequest;
            return null != request && null != request.RequestUri && string.Equals(request.RequestUri.Host, AIEdgeEngine.IPv4Address, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// AI Engine激活
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Activation(AIRequestData requestData)
        {
            // The result carries the original request back to the caller and starts at Execution;
            // every branch below replaces that code before returning.
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;

            try
            {
                //发送https请求时开启
                if ("https" == AIEdgeEngine.Protocol)
                {
                    // Removing before adding keeps the global delegate holding a single copy of
                    // this handler however many times these methods run; a bare += would add one
                    // more invocation per call.
                    ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                    ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
                }

                RestClient Client;
                RestRequest Request;
                IRestResponse Response;

                Client = new RestClient($"{AIEdgeEngine.Protocol}://{AIEdgeEngine.IPv4Address}:{AIEdgeEngine.PortName}/{AIEdgeEngine.URI_Activation}");
                Client.Timeout = AIEdgeEngine.TimeOut * 1000;
                Request = new RestRequest(Method.POST);
                // The activation code is sent as a form field named token in the POST body.
                Request.AddParameter("token", requestData.ActivationCode);

                // RestSharp reports transport failures on the response object rather than
                // throwing, so they reach the non-OK branch instead of the catch.
                Response = Client.Execute(Request);

                if (HttpStatusCode.OK == Response.StatusCode)
                {
                    // This exact plain-text body is checked before JSON parsing, because it is not
                    // JSON and would otherwise make the deserializer throw and be reported as an
                    // error.
                    if ("Already registered!" == Response.Content)
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        responseData.ResponseMessage = $"AI Edge 已激活，请勿重复激活！";
                    }
                    else
                    {
                        // Any other 200 body must be a JSON object; a parse failure is caught
                        // below and reported as Error.
                        Hashtable htActivate = JsonConvert.DeserializeObject<Hashtable>(Response.Content);
                        // Success needs a result key whose string form is exactly "ok"; a body
                        // like {"result":"fail"} or one without the key becomes Failure, and a
                        // JSON null result throws on ToString and lands in the catch.
                        if (null != htActivate && htActivate.Contains("result") && "ok" == htActivate["result"].ToString())
                        {
                            responseData.ResponseCode = AIResponseCode.Success;
                            responseData.ResponseMessage = $"AI Edge 激活成功！";
                            responseData.ResponseContent = Response.Content;
                        }
                        else
                        {
                            responseData.ResponseCode = AIResponseCode.Failure;
                            responseData.ResponseMessage = $"AI Edge 激活失败！";
                            responseData.ResponseContent = Response.Content;
                        }
                    }
                }
                else
                {
                    responseData.ResponseCode = AIResponseCode.Error;
                    // The response body is not copied into the result on this path; only
                    // RestSharp's ErrorMessage is reported.
                    responseData.ResponseMessage = $"AI Edge 激活执行错误：{Response.ErrorMessage}";
                }
            }
            catch (Exception ex)
            {
                // Unlike the other operations, Activation reports thrown exceptions with the Error
                // code, not Exception.
                responseData.ResponseCode = AIResponseCode.Error;
                responseData.ResponseMessage = $"AI Edge 激活执行异常：{ex.Message}";
            }

            return responseData;
        }


        /// <summary>
        /// 图片识别
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Discern(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;

            try
            {
                //发送https请求时开启
                if ("https" == AIEdgeEngine.Protocol)
                {
                    ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                    ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
                }

                RestClient Client;
                RestRequest Request;
                IRestResponse Response;

                // Recognition sends no channel query, unlike learning and the queries, so
                // ModelType plays no part here.
                Client = new RestClient($"{AIEdgeEngine.Protocol}://{AIEdgeEngine.IPv4Address}:{AIEdgeEngine.PortName}/{AIEdgeEngine.URI_Discern}");
                Client.Timeout = AIEdgeEngine.TimeOut * 1000;
                Request = new RestRequest(Method.POST);
                // The image is read from the given path and sent as a multipart file part named
                // image.
                Request.AddFile("image", requestData.ImageFileFullName);

                Response = Client.Execute(Request);

                // Any 200 counts as success without inspecting the body; the raw content is handed
                // back for the caller to parse.
                if (HttpStatusCode.OK == Response.StatusCode)
                {
                    responseData.ResponseCode = AIResponseCode.Success;
                    responseData.ResponseMessage = $"图片识别执行成功！";
                    responseData.ResponseContent = Response.Content;
                }
                else
                {
                    responseData.ResponseCode = AIResponseCode.Error;
                    // An empty JSON object is stored so that a caller parsing ResponseContent as
                    // an object still gets a valid, empty one on errors; the server's body goes
                    // into the message instead.
                    responseData.ResponseContent = "{}";
                    responseData.ResponseMessage = $"图片识别执行错误：{Response.Content}";
                }
            }
            catch (Exception ex)
            {
                // ResponseContent is not assigned on this path.
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"图片识别执行异常：{ex.Message}";
            }

            return responseData;
        }

        /// <summary>
        /// 标签学习
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Learning(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;

            try
            {
                //发送https请求时开启
                if ("https" == AIEdgeEngine.Protocol)
                {
                    ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                    ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
                }

                RestClient Client;
                RestRequest Request;
                IRestResponse Response;

                // The model channel travels in the query string as the integer value of ModelType,
                // while the label key and the image go in the multipart body.
                Client = new RestClient($"{AIEdgeEngine.Protocol}://{AIEdgeEngine.IPv4Address}:{AIEdgeEngine.PortName}/{AIEdgeEngine.URI_Learning}?channel={(int)requestData.ModelType}");
                Client.Timeout = AIEdgeEngine.TimeOut * 1000;
                Request = new RestRequest(Method.POST);
                Request.AddParameter("label", requestData.LabelKey);
                Request.AddFile("image", requestData.ImageFileFullName);

                Response = Client.Execute(Request);

                if (HttpStatusCode.OK == Response.StatusCode)
                {
                    Hashtable htResult = JsonConvert.DeserializeObject<Hashtable>(Response.Content);
                    // The service's code must stringify to "200": a JSON number 200 (parsed as a
                    // long) and a string "200" both match, while 201 or a missing code becomes
                    // Failure.
                    if (null != htResult && htResult.Contains("code") && "200" == htResult["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        // Messages name the label as key_name; LabelName appears only in these
                        // messages and is never sent to the service.
                        responseData.ResponseMessage = $"[{requestData.LabelKey}_{requestData.LabelName}]标签学习执行成功！";
                        responseData.ResponseContent = Response.Content;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        // The server's message text is used when present, otherwise a generic
                        // failure text; the raw body is kept in both cases.
                        responseData.ResponseMessage = null != htResult && htResult.Contains("message") ? $"[{requestData.LabelKey}_{requestData.LabelName}]标签学习执行失败：{htResult["message"].ToString()}" : $"[{requestData.LabelKey}_{requestData.LabelName}]标签学习执行失败！";
                        responseData.ResponseContent = Response.Content;
                    }
                }
                else
                {
                    responseData.ResponseCode = AIResponseCode.Error;
                    responseData.ResponseMessage = $"[{requestData.LabelKey}_{requestData.LabelName}]标签学习执行错误：{Response.ErrorMessage}";
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"[{requestData.LabelKey}_{requestData.LabelName}]标签学习执行异常：{ex.Message}";
            }

            return responseData;
        }

        /// <summary>
        /// 查询学习队列
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData QuerySize(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;

            try
            {
                //发送https请求时开启
                if ("https" == AIEdgeEngine.Protocol)
                {
                    ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                    ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
                }

                RestClient Client;
                RestRequest Request;
                IRestResponse Response;

                // Read-only query for the learning queue of one channel; this GET carries no body.
                Client = new RestClient($"{AIEdgeEngine.Protocol}://{AIEdgeEngine.IPv4Address}:{AIEdgeEngine.PortName}/{AIEdgeEngine.URI_QuerySize}?channel={(int)requestData.ModelType}");
                Client.Timeout = AIEdgeEngine.TimeOut * 1000;
                Request = new RestRequest(Method.GET);

                Response = Client.Execute(Request);

                if (HttpStatusCode.OK == Response.StatusCode)
                {
                    Hashtable htResult = JsonConvert.DeserializeObject<Hashtable>(Response.Content);
                    // Same code check as Learning; the queue figures are not extracted and stay
                    // inside ResponseContent.
                    if (null != htResult && htResult.Contains("code") && "200" == htResult["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = $"查询学习队列执行成功！";
                        responseData.ResponseContent = Response.Content;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        responseData.ResponseMessage = null != htResult && htResult.Contains("message") ? $"查询学习队列执行失败：{htResult["message"].ToString()}" : $"查询学习队列执行失败！";
                        responseData.ResponseContent = Response.Content;
                    }
                }
                else
                {
                    responseData.ResponseCode = AIResponseCode.Error;
                    responseData.ResponseMessage = $"查询学习队列执行错误：{Response.ErrorMessage}";
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"查询学习队列执行异常：{ex.Message}";
            }

            return responseData;
        }

        /// <summary>
        /// 查询模型支持的标签列表
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData QueryLabels(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;

            try
            {
                //发送https请求时开启
                if ("https" == AIEdgeEngine.Protocol)
                {
                    ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                    ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
                }

                RestClient Client;
                RestRequest Request;
                IRestResponse Response;

                // Same path as learning and deletion, distinguished from those calls only by the
                // GET method.
                Client = new RestClient($"{AIEdgeEngine.Protocol}://{AIEdgeEngine.IPv4Address}:{AIEdgeEngine.PortName}/{AIEdgeEngine.URI_QueryLabels}?channel={(int)requestData.ModelType}");
                Client.Timeout = AIEdgeEngine.TimeOut * 1000;
                Request = new RestRequest(Method.GET);

                Response = Client.Execute(Request);

                if (HttpStatusCode.OK == Response.StatusCode)
                {
                    Hashtable htResult = JsonConvert.DeserializeObject<Hashtable>(Response.Content);
                    if (null != htResult && htResult.Contains("code") && "200" == htResult["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = $"查询模型标签执行成功！";
                        // The empty array is only a starting value; it is replaced and serialized
                        // only when class_list exists.
                        JArray jaLabels = new JArray();
                        if (htResult.Contains("class_list"))
                        {
                            // A nested JSON array comes out of the Hashtable parse as a JArray, so
                            // ToString yields JSON text that is parsed again and re-serialized.
                            // This leaves ResponseContent as just the array, e.g.
                            // {"code":200,"class_list":["a","b"]} gives ["a","b"].
                            jaLabels = JsonConvert.DeserializeObject<JArray>(htResult["class_list"].ToString());
                            responseData.ResponseContent = JsonConvert.SerializeObject(jaLabels);

                        }
                        else
                        {
                            // Without class_list the content stays the whole JSON object, not an
                            // array.
                            responseData.ResponseContent = Response.Content;
                        }
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        responseData.ResponseMessage = null != htResult && htResult.Contains("message") ? $"查询模型标签执行失败：{htResult["message"].ToString()}" : $"查询模型标签执行失败！";
                        responseData.ResponseContent = Response.Content;
                    }
                }
                else
                {
                    responseData.ResponseCode = AIResponseCode.Error;
                    responseData.ResponseMessage = $"查询模型标签执行错误：{Response.ErrorMessage}";
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"查询模型标签执行异常：{ex.Message}";
            }

            return responseData;
        }

        /// <summary>
        /// 删除学习图片标签和删除标签
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData Delete(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;

            try
            {
                Hashtable htResult;

                // The multipart boundary is built from the current tick count in hex, so it
                // differs between calls; it must not occur inside any field value.
                string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
                // Each part opens with -- plus the boundary and a CRLF, and the closing delimiter
                // adds -- after the boundary, as multipart/form-data requires.
                byte[] beginBoundary = Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                byte[] endBoundary = Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");
                // HttpWebRequest lets this DELETE carry the hand-built multipart body written
                // below; the channel still goes in the query string as the ModelType integer.
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create($"{AIEdgeEngine.Protocol}://{AIEdgeEngine.IPv4Address}:{AIEdgeEngine.PortName}/{AIEdgeEngine.URI_Delete}?channel={(int)requestData.ModelType}");

                //发送https请求时开启
                if ("https" == AIEdgeEngine.Protocol)
                {
                    // Registration happens before GetRequestStream opens the connection, so the
                    // callback is in place for the TLS handshake.
                    ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                    ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
                }

                webRequest.Method = "DELETE";
                webRequest.Timeout = AIEdgeEngine.TimeOut * 1000;
                webRequest.ContentType = $" multipart/form-data; boundary={boundary}";

                MemoryStream memoryStreamTotal = new MemoryStream();
                memoryStreamTotal.Write(beginBoundary, 0, beginBoundary.Length);
                // Each field is written as boundary line, Content-Disposition header, blank line,
                // value and CRLF; the type field carries RemoveLabelType as its integer value.
                byte[] type = Encoding.ASCII.GetBytes($"Content-Disposition: form-data; name=\"type\"\r\n\r\n");
                memoryStreamTotal.Write(type, 0, type.Length);
                byte[] typeValue = Encoding.ASCII.GetBytes($"{((int)requestData.RemoveLabelType).ToString()}\r\n");
                memoryStreamTotal.Write(typeValue, 0, typeValue.Length);
                memoryStreamTotal.Write(beginBoundary, 0, beginBoundary.Length);
                byte[] labelKey = Encoding.ASCII.GetBytes($"Content-Disposition: form-data; name=\"label\"\r\n\r\n");
                memoryStreamTotal.Write(labelKey, 0, labelKey.Length);
                // Values are encoded as ASCII, so any non-ASCII character in the label key is sent
                // as '?'.
                byte[] labelKeyValue = Encoding.ASCII.GetBytes($"{requestData.LabelKey}\r\n");
                memoryStreamTotal.Write(labelKeyValue, 0, labelKeyValue.Length);
                // The image_id part is added only when removing a single label image; removing a
                // whole label sends just type and label.
                if (RemoveLabelType.LabelImage == requestData.RemoveLabelType)
                {
                    memoryStreamTotal.Write(beginBoundary, 0, beginBoundary.Length);
                    byte[] labelImageId = Encoding.ASCII.GetBytes($"Content-Disposition: form-data; name=\"image_id\"\r\n\r\n");
                    memoryStreamTotal.Write(labelImageId, 0, labelImageId.Length);
                    byte[] labelImageIdValue = Encoding.ASCII.GetBytes($"{requestData.LabelImageId}\r\n");
                    memoryStreamTotal.Write(labelImageIdValue, 0, labelImageIdValue.Length);
                }
                // The closing delimiter must come last to mark that no more parts follow.
                memoryStreamTotal.Write(endBoundary, 0, endBoundary.Length);

                // ContentLength must be set before GetRequestStream and equals the whole buffered
                // body, so the bytes written below must match it exactly.
                webRequest.ContentLength = memoryStreamTotal.Length;
                Stream requestStream = webRequest.GetRequestStream();
                // After writing, the stream position sits at the end, so it is rewound before the
                // bytes are copied out.
                memoryStreamTotal.Position = 0;
                byte[] tempArray4Post = new byte[memoryStreamTotal.Length];
                memoryStreamTotal.Read(tempArray4Post, 0, tempArray4Post.Length);
                memoryStreamTotal.Close();
                requestStream.Write(tempArray4Post, 0, tempArray4Post.Length);
                // Closing the request stream completes the upload before GetResponse is called.
                requestStream.Close();

                // HttpWebRequest throws WebException for error statuses such as 404 or 500, so
                // those end in the catch as Exception; the else branch below only sees other
                // statuses such as 204.
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                if (HttpStatusCode.OK == webResponse.StatusCode)
                {
                    Stream responseStream = webResponse.GetResponseStream();
                    StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
                    // The body is decoded as UTF-8 before the same code check used by the other
                    // operations.
                    string strResult = streamReader.ReadToEnd();
                    streamReader.Close();
                    responseStream.Close();

                    htResult = JsonConvert.DeserializeObject<Hashtable>(strResult);
                    if (null != htResult && htResult.Contains("code") && "200" == htResult["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        responseData.ResponseMessage = $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行成功！";
                        responseData.ResponseContent = strResult;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        if (null != htResult && htResult.Contains("message"))
                        {
                            responseData.ResponseMessage = $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行失败：{htResult["message"].ToString()}";
                        }
                        else
                        {
                            responseData.ResponseMessage = $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行失败！";
                        }
                        responseData.ResponseContent = strResult;
                    }
                }
                else
                {
                    responseData.ResponseCode = AIResponseCode.Error;
                    responseData.ResponseMessage = $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行错误：{webResponse.StatusDescription}";
                }
                webResponse.Close();
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行异常：{ex.Message}";
            }

            return responseData;
        }

        /// <summary>
        /// 删除学习图片标签和删除标签
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public static AIResponseData DeleteWithRestClient(AIRequestData requestData)
        {
            AIResponseData responseData = new AIResponseData();
            responseData.RequestData = requestData;
            responseData.ResponseCode = AIResponseCode.Execution;

            try
            {
                //发送https请求时开启
                if ("https" == AIEdgeEngine.Protocol)
                {
                    ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                    ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
                }

                RestClient Client;
                RestRequest Request;
                IRestResponse Response;

                // Sends the same type, label and optional image_id fields as Delete, but as
                // RestSharp parameters; AIEngineSDK.Delete calls Delete, not this method.
                Client = new RestClient($"{AIEdgeEngine.Protocol}://{AIEdgeEngine.IPv4Address}:{AIEdgeEngine.PortName}/{AIEdgeEngine.URI_Delete}?channel={(int)requestData.ModelType}");
                Client.Timeout = AIEdgeEngine.TimeOut * 1000;
                Request = new RestRequest(Method.DELETE);
                // type is sent as the integer value of RemoveLabelType.
                Request.AddParameter("type", (int)requestData.RemoveLabelType);
                Request.AddParameter("label", requestData.LabelKey);
                if (RemoveLabelType.LabelImage == requestData.RemoveLabelType)
                {
                    Request.AddParameter("image_id", requestData.LabelImageId);
                }

                Response = Client.Execute(Request);

                if (HttpStatusCode.OK == Response.StatusCode)
                {
                    Hashtable htResult = JsonConvert.DeserializeObject<Hashtable>(Response.Content);
                    if (null != htResult && htResult.Contains("code") && "200" == htResult["code"].ToString())
                    {
                        responseData.ResponseCode = AIResponseCode.Success;
                        // Messages treat Label as removal of the whole label and any other value
                        // as removal of one label image, naming LabelImageId in that case.
                        responseData.ResponseMessage = RemoveLabelType.Label == requestData.RemoveLabelType ? $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行成功！" : $"[{requestData.LabelKey}_{requestData.LabelName}]标签图片[{requestData.LabelImageId}]删除执行成功！";
                        responseData.ResponseContent = Response.Content;
                    }
                    else
                    {
                        responseData.ResponseCode = AIResponseCode.Failure;
                        if (null != htResult && htResult.Contains("message"))
                        {
                            responseData.ResponseMessage = RemoveLabelType.Label == requestData.RemoveLabelType ? $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行失败：{htResult["message"].ToString()}" : $"[{requestData.LabelKey}_{requestData.LabelName}]标签图片[{requestData.LabelImageId}]删除执行失败：{htResult["message"].ToString()}";
                        }
                        else
                        {
                            responseData.ResponseMessage = RemoveLabelType.Label == requestData.RemoveLabelType ? $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行失败！" : $"[{requestData.LabelKey}_{requestData.LabelName}]标签图片[{requestData.LabelImageId}]删除执行失败！";
                        }
                        responseData.ResponseContent = Response.Content;
                    }
                }
                else
                {
                    responseData.ResponseCode = AIResponseCode.Error;
                    // On a non-OK status the response body, not RestSharp's ErrorMessage, goes
                    // into the message.
                    responseData.ResponseMessage = RemoveLabelType.Label == requestData.RemoveLabelType ? $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行错误：{Response.Content}" : $"[{requestData.LabelKey}_{requestData.LabelName}]标签图片[{requestData.LabelImageId}]删除执行错误：{Response.Content}";
                }
            }
            catch (Exception ex)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = RemoveLabelType.Label == requestData.RemoveLabelType ? $"[{requestData.LabelKey}_{requestData.LabelName}]标签删除执行异常：{ex.Message}" : $"[{requestData.LabelKey}_{requestData.LabelName}]标签图片[{requestData.LabelImageId}]删除执行异常：{ex.Message}";
            }

            return responseData;
        }
    }
}
