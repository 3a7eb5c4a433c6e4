/*
 * Wraps a recognition module's local HTTP JSON API as a set of static calls, each returning an
 * AIResponseData. Every method builds its own RestClient from the shared static Protocol,
 * IPv4Address, PortName and TimeOut, sends one POST to its endpoint and maps the outcome to a
 * code: Exception for a non-200 reply or a malformed envelope, Failure when the module reports a
 * nonzero code or its data cannot be read, and Success otherwise. Nonzero module codes are turned
 * into text through the shared ErrorCodes table. Apart from those static settings, no state
 * survives between calls, so changing a setting affects every later request. GetResult needs a
 * BotDevice, such as one deserialized from GetDeviceInfo's ResponseContent, because it reads the
 * reply according to that device's firmware.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace RennoFen.SmartRetail.AIEngineSDK
{
    /// <summary>
    /// 无人零售识别模块引擎
    /// </summary>
    public class AIRetailBotEngine
    {

        /// <summary>
        /// 获厂家
        /// </summary>
        public static string VendorID = "Evomotion";
        /// <summary>
        /// 识别模块型号
        /// </summary>
        public static string ProductModel = "test";
        /// <summary>
        /// 通讯方式
        /// </summary>
        public static string Protocol = "http";
        /// <summary>
        /// IP地址
        /// </summary>
        public static string IPv4Address = "127.0.0.1";
        /// <summary>
        /// 端口
        /// </summary>
        public static int PortName = 8080;
        /// <summary>
        /// 超时(秒）
        /// </summary>
        public static int TimeOut = 3;
        /// <summary>
        /// 错误代码集合
        /// </summary>
        public static Dictionary<int, string> ErrorCodes = new Dictionary<int, string>()
        {
            {-6060, "usb 通信异常"},
            {-6103,  "摄像头丢失" },
            {-6113,  "设备不存在"},
            {-6117,  "未知通信命令"},
            {-6124,  "设备已经激活"},
            {-6126,  "门店 id 格式错误"},
            {-6127,  "服务器校验门店失败"},
            {-6128,  "设备未激活"},
            {-6130,  "下载未开始"},
            {-6131,  "设备已经是最新版本"},
            {-6132,  "文件校验失败"},
            {-6133,  "下载失败"},
            {-6138,  "设备固件不匹配功能受限"},
            {-6140,  "文件格式不匹配"},
            {-6141,  "注册图片过多"},
            {-6142,  "没有已经注册的图片"},
            {-6143,  "错误的 image_id"},
            {-6144,  "错误的检测框数量"},
            {-6145,  "识别未开始"},
            {-6146,  "item_id 已经注册其他类型"},
            {-6147,  "错误的识别类型"},
            {-6148,  "错误的 sid"},
            {-6200,  "json 解析错误"},
            {-6202,  "文件不存在"},
            {-6203,  "写文件失败"},
            {-6204,  "读文件失败"},
            {-6207,  "网络错误"},
            {-6208,  "OSS 错误"},
            {-6209,  "算法 api 超时"},
            {-6210,  "未知错误"},
            {-6211,  "文件校验失败"},
            {-6213,  "参数错误" }
        };

        /// <summary>
        /// 获取识别模块基本信息
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData GetDeviceInfo(string apiName = "api/get_device_info")
        {
            // Starts as Execution. Every return path below replaces the code, so a caller never
            // receives Execution from this method.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            // TimeOut holds seconds and RestSharp's Timeout takes milliseconds, so the default 3
            // becomes 3000 ms for this request.
            client.Timeout = TimeOut * 1000;
            // The comparison is exact and case-sensitive. A Protocol of "HTTPS" still goes into
            // the URL, but the callback below is not installed for it.
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // This endpoint is called with an empty POST body, because the query needs no
            // parameters.
            RestRequest request = new RestRequest(Method.POST);

            // Execute blocks until the reply arrives or the timeout expires. RestSharp reports
            // transport failures through the returned response rather than by throwing, so a
            // refused connection or a timeout reaches the check below as a non-OK status, usually
            // with empty Content.
            IRestResponse httpResponse = client.Execute(request);
            // Any non-200 status, or a 200 with an empty body, is treated as a transport-level
            // Exception. The message carries whatever body came back, which may be empty after a
            // timeout.
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别模块信息查询异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // The reply is expected to be an envelope object with a numeric "code" and, for this
            // query, a "data" object.
            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // The indexer returns null for a missing key, and `?? JTokenType.Null` folds that into
            // the same test as an explicit JSON null. So {"code":0} with no data and
            // {"code":0,"data":null} are both rejected here.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null) || JTokenType.Null == (httpResult["data"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别模块信息查询异常：算法 api 错误，返回结果 code 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // -1 is only a placeholder, since TryParse overwrites errCode whether or not it
            // succeeds.
            int errCode = -1;
            // The code token is turned into text and then parsed. A JSON -6128 becomes "-6128" and
            // parses, while a value such as "abc" fails and is reported as an unrecognized code.
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别模块信息查询异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Zero is the module's only success value. Any other integer, known or not, becomes a
            // Failure rather than an Exception, because the module answered properly but refused.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                // TryGetValue leaves errMessage null for codes that are not in the table. For
                // example, -6128 yields 设备未激活, while -1 falls back to the generic message on the
                // next line.
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "识别模块信息查询异常：算法 api 错误。" : $"识别模块信息查询异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // The data token is written back to JSON text through interpolation and then
            // deserialized into BotDevice. Only the properties that BotDevice declares are kept.
            BotDevice botDevice = JsonConvert.DeserializeObject<BotDevice>($"{httpResult["data"]}");
            // A null result means the data text produced no object. It is reported as a Failure,
            // since the module itself said the call succeeded.
            if (null == botDevice)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                responseData.ResponseMessage = "识别模块信息查询失败：数据 data JSON 解析失败。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"识别模块信息查询成功。";
            // On success, ResponseContent is BotDevice re-serialized as JSON. A caller can
            // deserialize it again to obtain the device object that GetResult expects.
            responseData.ResponseContent = JsonConvert.SerializeObject(botDevice);
            return responseData;
        }

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="clientId">客户ID</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData ActiveDevice(string clientId, string apiName = "api/active_device")
        {
            // Same starting state as the other calls. Every exit below overwrites it.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            // The activation endpoint shares host, port and timeout with every other call, so the
            // static settings must point at the module before this runs.
            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Unlike the plain queries, this request carries a JSON body, built next.
            RestRequest request = new RestRequest(Method.POST);

            // An ExpandoObject is used so the JSON key comes straight from the dynamic property
            // name. The body sent is {"client_id": clientId}.
            dynamic jsonBody = new System.Dynamic.ExpandoObject();
            jsonBody.client_id = clientId;
            request.AddJsonBody(jsonBody);

            // The body above is already attached, so this one call both sends the client id and
            // waits for the verdict.
            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设备激活异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only "code" is required here. Activation returns nothing the caller needs, so a
            // missing or null "data" does not fail the call.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设备激活异常：算法 api 错误，返回结果 code 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设备激活异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A nonzero code such as -6124 (already activated) or -6126 (bad store id format) is
            // mapped through ErrorCodes. Unknown codes get the generic activation message.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "设备激活异常：算法 api 错误。" : $"设备激活异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A successful activation leaves ResponseContent empty. Only ResponseCode and the
            // message tell the caller it worked.
            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"设备激活成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 恢复出厂功能
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData ResetDevice(string apiName = "api/reset_device")
        {
            // Starting state for the factory-reset request. Replaced on every exit.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // A bare POST. The endpoint name alone selects the reset, and no parameters are sent.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"恢复出厂异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // As with activation, only the code is validated, because the reset reply carries no
            // payload that is read.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"恢复出厂异常：算法 api 错误，返回结果 code 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"恢复出厂异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Zero means the reset was accepted. Any other value is looked up in ErrorCodes, and
            // codes not in the table produce the generic reset message.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "恢复出厂异常：算法 api 错误。" : $"恢复出厂异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Success here only reflects the module's reply code. ResponseContent stays empty.
            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"恢复出厂成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 重启识别模块
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData RebootDevice(string apiName = "api/reboot_device")
        {
            // Starting state for the reboot request. Every path below overwrites it.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // An empty-bodied POST, like the reset and info queries.
            RestRequest request = new RestRequest(Method.POST);

            // The module must answer before it goes down. If it drops the connection first,
            // RestSharp returns a non-OK status and this is reported as an Exception even though
            // the reboot may proceed.
            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"重启识别模块异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only "code" is checked. A reboot reply with no "data" is accepted.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"重启识别模块异常：算法 api 错误，返回结果 code 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"重启识别模块异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Nonzero codes become Failure with the table text, for example -6113 gives 设备不存在.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "重启识别模块异常：算法 api 错误。" : $"重启识别模块异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"重启识别模块成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 设置识别区域
        /// </summary>
        /// <param name="botCalib">识别区域</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData SetCalib(BotCalib botCalib, string apiName = "api/set_calib")
        {
            // Starting state for setting the recognition region.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // The POST body below is the BotCalib object itself.
            RestRequest request = new RestRequest(Method.POST);
            // AddJsonBody serializes botCalib with RestSharp's serializer, so the JSON keys are
            // BotCalib's property names exactly as declared. The module must accept that shape.
            request.AddJsonBody(botCalib);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设置识别区域异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only "code" is required. Setting a region returns no data that is read.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设置识别区域异常：算法 api 错误，返回结果 code 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设置识别区域异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A nonzero code means the module rejected the region, for example -6213 parameter
            // error. It is reported as a Failure with that text.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "设置识别区域异常：算法 api 错误。" : $"设置识别区域异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // On success no region is echoed back. GetCalib reads the stored one.
            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"设置识别区域成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 获取识别区域
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData GetCalib(string apiName = "api/get_calib")
        {
            // Starting state for reading the recognition region.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Empty POST, because the query takes no arguments.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别区域查询异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Unlike GetDeviceInfo, this test checks only "code", even though the message mentions
            // data. A missing "data" is handled further down as a valid "not set" answer.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别区域查询异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别区域查询异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // The code is checked before data on purpose. A module error that also omits data is
            // then reported as a Failure and not mistaken for an unset region.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "识别区域查询异常：算法 api 错误。" : $"识别区域查询异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A successful reply whose data is missing or null means no region has been
            // configured. It is returned as Success with empty ResponseContent, so callers must
            // check the content and not only the code.
            if (JTokenType.Null == (httpResult["data"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Success;
                responseData.ResponseMessage = $"识别区域查询成功：未设置。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // The data object is re-serialized to text and read as BotCalib, the same type that
            // SetCalib sends. A stored region can therefore round-trip through both calls.
            BotCalib botCalib = JsonConvert.DeserializeObject<BotCalib>($"{httpResult["data"]}");
            if (null == botCalib)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                responseData.ResponseMessage = "识别区域查询异常：数据 data JSON 解析失败。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"识别区域查询成功。";
            // ResponseContent holds the region as BotCalib JSON. When no region is set, the
            // earlier branch returns an empty string instead.
            responseData.ResponseContent = JsonConvert.SerializeObject(botCalib);
            return responseData;
        }

        /// <summary>
        /// 获取学习模式
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData GetLearnMode(string apiName = "api/get_learnmode")
        {
            // Starting state for the learn-mode query.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Empty POST, because the mode is only read here.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"学习模式查询异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Both "code" and "data" must be present and non-null, since the mode value lives
            // inside data.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null) || JTokenType.Null == (httpResult["data"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"学习模式查询异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"学习模式查询异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "学习模式查询异常：算法 api 错误。" : $"学习模式查询异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // data is parsed again as an object so that its "mode" key can be read.
            JObject data = JsonConvert.DeserializeObject<JObject>($"{httpResult["data"]}");
            if (null == data)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                responseData.ResponseMessage = $"学习模式查询异常：数据 data JSON 解析失败。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int mode = -1;
            // mode must parse as an integer and be exactly 0 or 1. A missing key prints as "" and
            // fails the parse, and a value of 2 parses but is rejected. Both cases end as a
            // Failure that quotes the raw value.
            if (!int.TryParse($"{data["mode"]}", out mode) || (0 != mode && 1 != mode))
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                responseData.ResponseMessage = $"学习模式查询异常：mode参数({data["mode"]})解析失败。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"学习模式查询成功。";
            // Convert.ToBoolean maps 1 to true and 0 to false, so ResponseContent is the text
            // "True" or "False", not the number.
            responseData.ResponseContent = Convert.ToBoolean(mode).ToString();
            return responseData;
        }

        /// <summary>
        /// 设置学习模式
        /// </summary>
        /// <param name="learnMode">mode</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData SetLearnMode(int learnMode, string apiName = "api/set_learnmode")
        {
            // Starting state for setting the learn mode.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // The mode travels in a JSON body built next.
            RestRequest request = new RestRequest(Method.POST);

            // The body is {"mode": learnMode}. The value is sent unchanged, so any range rule is
            // enforced by the module, whose rejection comes back as a nonzero code. GetLearnMode
            // only accepts 0 or 1 when reading the mode back.
            dynamic jsonBody = new System.Dynamic.ExpandoObject();
            jsonBody.mode = learnMode;
            request.AddJsonBody(jsonBody);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设置学习模式异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only the code is required. The module returns no data from a mode change that is
            // read here.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设置学习模式异常：算法 api 错误，返回结果 code 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"设置学习模式异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A nonzero code, such as -6213 parameter error for a value the module refuses,
            // becomes a Failure.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "设置学习模式异常：算法 api 错误。" : $"设置学习模式异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"设置学习模式成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 获取可识别列表
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData GetItemList(string apiName = "api/get_item_list")
        {
            // Starting state for the list of recognizable items.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Empty POST. The whole list is returned in one reply.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"可识别列表查询异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Both "code" and "data" must exist, because the list itself is the data.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null) || JTokenType.Null == (httpResult["data"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"可识别列表查询异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"可识别列表查询异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "可识别列表查询异常：算法 api 错误。" : $"可识别列表查询异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // data is read as a JSON array of BotItem.
            List<BotItem> botItems = JsonConvert.DeserializeObject<List<BotItem>>($"{httpResult["data"]}");

            // Entries whose id is null or the empty string are dropped before returning. For
            // example, [{"id":"A"},{"id":""}] leaves only A, so callers never see id-less items.
            botItems.RemoveAll(p => null == p.id || "" == p.id);

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"可识别列表查询成功。";
            // ResponseContent is the filtered list as JSON. It can be an empty array when every
            // entry lacked an id.
            responseData.ResponseContent = JsonConvert.SerializeObject(botItems);
            return responseData;
        }

        /// <summary>
        /// 注册图片到缓存区
        /// </summary>
        /// <param name="registItem">注册商品</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData RegisterItem(BotItem registItem, string apiName = "api/register_item")
        {
            // Starting state for registering an image into the buffer.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // The item to register becomes the POST body below.
            RestRequest request = new RestRequest(Method.POST);
            // registItem is sent as JSON with BotItem's property names. It is the same type that
            // DeleteRegisteredItem and CommitRegisteredItem take.
            request.AddJsonBody(registItem);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"注册图片到缓存区异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // "data" is required here because a successful registration returns the image record
            // built below.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null) || JTokenType.Null == (httpResult["data"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"注册图片到缓存区异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"注册图片到缓存区异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Nonzero codes cover registration errors listed in ErrorCodes, for example -6141 too
            // many images or -6146 item already registered as another type.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "注册图片到缓存区异常：算法 api 错误。" : $"注册图片到缓存区异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // The returned data is read as a BotItemImage, the type DeleteRegisteredImage accepts.
            BotItemImage botItemImage = JsonConvert.DeserializeObject<BotItemImage>($"{httpResult["data"]}");
            if (null == botItemImage)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                responseData.ResponseMessage = $"注册图片到缓存区异常：数据 data JSON 解析失败。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"注册图片到缓存区成功。";
            // ResponseContent is that image record as JSON. Deserializing it gives exactly the
            // argument needed to delete this one image with DeleteRegisteredImage.
            responseData.ResponseContent = JsonConvert.SerializeObject(botItemImage);
            return responseData;
        }

        /// <summary>
        /// 删除注册缓存区图片
        /// </summary>
        /// <param name="deleteItemImage">删除商品图片</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData DeleteRegisteredImage(BotItemImage deleteItemImage, string apiName = "api/delete_registered_image")
        {
            // Starting state for deleting one buffered image.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // The image to remove becomes the POST body below.
            RestRequest request = new RestRequest(Method.POST);
            // The BotItemImage is serialized as the body, so it must carry whatever identifiers
            // the module needs, such as the record returned by RegisterItem.
            request.AddJsonBody(deleteItemImage);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"删除注册缓存区图片异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only "code" is checked. Deletion returns nothing that is read, despite the message
            // text mentioning data.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"删除注册缓存区图片异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"删除注册缓存区图片异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A nonzero code, for example -6143 wrong image_id, is reported as a Failure with the
            // table text.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "删除注册缓存区图片异常：算法 api 错误。" : $"删除注册缓存区图片异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"删除注册缓存区图片成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 删除品类缓存区所有图片
        /// </summary>
        /// <param name="deleteItem">删除商品</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData DeleteRegisteredItem(BotItem deleteItem, string apiName = "api/delete_registered_item")
        {
            // Starting state for clearing all buffered images of one item.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // The item is sent as the POST body below.
            RestRequest request = new RestRequest(Method.POST);
            // The whole BotItem is serialized, not just its id. The module receives every property
            // the caller filled in.
            request.AddJsonBody(deleteItem);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"删除品类缓存区所有图片异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only the code matters for this call. A reply without "data" still succeeds.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"删除品类缓存区所有图片异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"删除品类缓存区所有图片异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A nonzero code, for example -6142 no registered images, comes back as a Failure.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "删除品类缓存区所有图片异常：算法 api 错误。" : $"删除品类缓存区所有图片异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"删除品类缓存区所有图片成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 缓存区图片提交
        /// </summary>
        /// <param name="commitItem">提交商品</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData CommitRegisteredItem(BotItem commitItem, string apiName = "api/commit_registered_item")
        {
            // Starting state for committing the buffered images.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // The item to commit is sent as the JSON body below.
            RestRequest request = new RestRequest(Method.POST);
           // The same BotItem type used by RegisterItem and DeleteRegisteredItem is passed here,
           // serialized with its declared property names.
           request.AddJsonBody(commitItem);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"缓存区图片提交异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Commit results are judged on "code" alone. Any "data" in the reply is not read.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"缓存区图片提交异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"缓存区图片提交异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A nonzero code, for example -6132 file check failed, becomes a Failure. Zero means
            // the module accepted the commit.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "缓存区图片提交异常：算法 api 错误。" : $"缓存区图片提交异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"缓存区图片提交成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 当前缓存区未提交的商品ID和图片ID获取
        /// </summary>
        /// <param name="apiName"></param>
        /// <returns></returns>
        public static AIResponseData GetRegisteredItemList(string apiName = "api/get_registered_item_list")
        {
            // Starting state for listing what is still uncommitted in the buffer.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Empty POST, because the module reports its current buffer without any filter.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"当前缓存区未提交的商品ID和图片ID获取异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only "code" is checked at this point. A missing "data" is caught later by the
            // deserialization step.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"当前缓存区未提交的商品ID和图片ID获取异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"当前缓存区未提交的商品ID和图片ID获取异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Module errors are mapped through ErrorCodes before any attempt is made to read data.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "当前缓存区未提交的商品ID和图片ID获取异常：算法 api 错误。" : $"当前缓存区未提交的商品ID和图片ID获取异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Interpolating a missing or null token yields "", and Json.NET returns null for empty
            // input. A reply without data therefore lands in the Failure branch below rather than
            // producing an empty BotItem.
            BotItem botItem = JsonConvert.DeserializeObject<BotItem>($"{httpResult["data"]}");
            if (null == botItem)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                responseData.ResponseMessage = $"当前缓存区未提交的商品ID和图片ID获取异常：数据 data JSON 解析失败。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"当前缓存区未提交的商品ID和图片ID获取成功。";
            // ResponseContent is the buffered item, with its image ids, as BotItem JSON.
            responseData.ResponseContent = JsonConvert.SerializeObject(botItem);
            return responseData;
        }

        /// <summary>
        /// 返回识别结果
        /// </summary>
        /// <param name="RetailBotDevice">识别模块信息</param>
        /// <param name="apiName"></param>
        /// <returns></returns>
        public static AIResponseData GetResult(BotDevice RetailBotDevice, string apiName = "api/get_result")
        {
            // Starting state for fetching a recognition result.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Empty POST. The module returns its latest result without parameters, and the device
            // argument is only used for parsing.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别结果获取异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only the code is validated here. The shape of data is checked separately below,
            // because it varies by firmware.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别结果获取异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别结果获取异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // A nonzero code, for example -6145 recognition not started, returns a Failure before
            // the firmware-specific parsing.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "识别结果获取异常：算法 api 错误。" : $"识别结果获取异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // The raw data token is kept, not converted to text, so it can be walked child by
            // child.
            JToken jData = httpResult["data"];
            // A missing data token, an empty object or array, or a scalar value (which has no
            // children) all count as unreadable, so an empty result is never returned as Success.
            if (null == jData || 0 == jData.Children().Count())
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                responseData.ResponseMessage = $"识别结果获取异常：数据 data JSON 解析失败。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // 适配不完全体JSON
            DiscernResult discernResult = new DiscernResult();
            // An exact firmware string match chooses the positional reader. Any other firmware,
            // including a null one, takes the named-property path in the else branch.
            if ("9.9.3.9" == RetailBotDevice.firmware)
            {
                // The first child becomes the sid. For array data such as ["s1", ...], a string
                // element prints without quotes, so sid is "s1".
                discernResult.sid = jData.First().ToString();
                // The list is created before the loop so that a result with only a sid still
                // serializes with an empty items array.
                discernResult.items = new List<DiscernItem>();
                // The counter exists only so the loop can skip the first child, which was already
                // used as the sid.
                int i = 0;
                foreach (JToken jItem in jData.Children())
                {
                    ++i;
                    // Every child after the first is read as one [id, score] pair.
                    if (1 != i)
                    {
                        // An element whose first token prints as empty ends the loop. Any pairs
                        // after it are ignored, so ["s1", ["A","0.9"], ["",""], ["B","0.5"]]
                        // yields only item A.
                        if (string.IsNullOrEmpty(jItem.First().ToString()))
                        {
                            break;
                        }

                        // The pair is read by position: first token is the item id, last token is
                        // the score. An element holding more than two tokens still takes its first
                        // and last.
                        string itemId = jItem.First().ToString();
                        // The score is kept as text until the conversion below. For example,
                        // "0.93" becomes 0.93m.
                        string itemScore = jItem.Last().ToString();
                        // name stays empty because this layout carries no item names. Callers must
                        // look names up elsewhere, such as in GetItemList.
                        discernResult.items.Add(new DiscernItem
                        {
                            id = itemId,
                            name = string.Empty,
                            score = Convert.ToDecimal(itemScore)
                        });
                    }
                }
            }
            else
            {
                // 正常处理
                discernResult = JsonConvert.DeserializeObject<DiscernResult>(JsonConvert.SerializeObject(jData));
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"识别结果获取成功。";
            // Both branches return the same DiscernResult JSON, so callers do not need to know
            // which firmware path was taken.
            responseData.ResponseContent = JsonConvert.SerializeObject(discernResult);
            return responseData;
        }

        /// <summary>
        /// API功能：识别结果回传
        /// </summary>
        /// <param name="feedback">回传结果</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData ResultFeedback(DiscernFeedback feedback, string apiName = "api/result_feedback")
        {
            // Starting state for sending feedback on a recognition result.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            RestRequest request = new RestRequest(Method.POST);

            // The feedback object is serialized as the JSON body with DiscernFeedback's property
            // names.
            request.AddJsonBody(feedback);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别结果回传异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only the code is required. Feedback replies carry no data that is read.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别结果回传异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"识别结果回传异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Nonzero codes become a Failure, for example -6148 wrong sid when the feedback refers
            // to an unknown result.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "识别结果回传异常：算法 api 错误。" : $"识别结果回传异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"识别结果回传成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 获取摄像头画面
        /// </summary>
        /// <param name="fileFullName">文件路径</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData GetCameraImage(string fileFullName, string apiName = "api/get_image")
        {
            // Starting state for downloading the current camera frame. The writer below fills
            // ResponseContent on the happy path.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // No body is sent. The reply body is the image itself, not a JSON envelope.
            RestRequest request = new RestRequest(Method.POST);

            // With AdvancedResponseWriter, RestSharp hands the raw stream to this callback instead
            // of buffering it. The image can therefore go straight to disk, and Content is only
            // available if the callback fills RawBytes.
            request.AdvancedResponseWriter = (responseStream, response) =>
            {
                // Only a 200 reply is written to disk, so an error body never overwrites the
                // target file.
                if (HttpStatusCode.OK != response.StatusCode)
                {
                    // 出错时不写文件，保留返回内容
                    response.RawBytes = responseStream.ReadAsBytes();
                    // Returning here leaves RawBytes set, which lets the non-OK branch after
                    // Execute show the module's error text in its message.
                    return;
                }
                // File.Create replaces any existing file at fileFullName. The using block closes
                // it before Execute returns.
                using (FileStream fileStream = File.Create(fileFullName))
                {
                    responseStream.CopyTo(fileStream);
                }
                // This assignment happens inside the callback, during Execute. On success it
                // survives to the final return, so ResponseContent is the saved file path.
                responseData.ResponseContent = fileFullName;
            };

            IRestResponse httpResponse = client.Execute(request);
            // Only the status is checked, not empty Content. On success the body went to the file,
            // so Content is expected to be empty. A transport failure also lands here, and
            // ResponseContent is reset to empty.
            if (HttpStatusCode.OK != httpResponse.StatusCode)
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"当前摄像头画面获取异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"当前摄像头画面获取成功。";
            // Success means HTTP 200 and a written file. No JSON code is parsed for this endpoint.
            return responseData;
        }

        /// <summary>
        /// 手动同步
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData ManualSync(string apiName = "api/manual_sync")
        {
            // Starting state for triggering a manual sync.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Empty POST. The call only starts the sync, and GetSyncStatus is the way to follow
            // its progress.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"手动同步异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only the code is checked. The sync trigger returns no data that is read.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"手动同步异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"手动同步异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Nonzero codes, for example -6207 network error or -6208 OSS error, become a Failure
            // with the table text.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "手动同步异常：算法 api 错误。" : $"手动同步异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"手动同步成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }

        /// <summary>
        /// 获取同步进度
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData GetSyncStatus(string apiName = "api/get_sync_status")
        {
            // Starting state for the sync progress query.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Empty POST, because progress is read without parameters.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"同步状态查询异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Both "code" and "data" are required, since the progress is carried in data.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null) || JTokenType.Null == (httpResult["data"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"同步状态查询异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"同步状态查询异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "同步状态查询异常：算法 api 错误。" : $"同步状态查询异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // data is re-serialized and read as SyncStatus. Only its declared members are kept.
            SyncStatus syncStatus = JsonConvert.DeserializeObject<SyncStatus>($"{httpResult["data"]}");
            if (null == syncStatus)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                responseData.ResponseMessage = $"同步状态查询异常：数据 data JSON 解析失败。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"同步状态查询成功。";
            // ResponseContent is the SyncStatus JSON. Callers can poll this method after
            // ManualSync and deserialize each reply.
            responseData.ResponseContent = JsonConvert.SerializeObject(syncStatus);
            return responseData;
        }

        /// <summary>
        /// 本地备份
        /// </summary>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData Backup(string apiName = "api/backup")
        {
            // Starting state for a local backup.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // Empty POST. The module chooses what to back up.
            RestRequest request = new RestRequest(Method.POST);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"本地备份异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Both "code" and "data" must be present, because the backup outcome is reported
            // inside data.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null) || JTokenType.Null == (httpResult["data"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"本地备份异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"本地备份异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // This is the first of two checks: a nonzero envelope code fails before the backup's
            // own status is looked at.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "本地备份异常：算法 api 错误。" : $"本地备份异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // The backup result has its own status field, checked separately from the envelope
            // code.
            BackupData backupData = JsonConvert.DeserializeObject<BackupData>($"{httpResult["data"]}");
            // Success needs both the envelope code and data.status to be 0. A readable BackupData
            // with status -6203 is still a Failure.
            if (null == backupData || 0 != backupData.status)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                string errMessage = string.Empty;
                // The lookup only runs when BackupData was read. A null object keeps the empty
                // errMessage and gets the generic backup text.
                if (null != backupData)
                {
                    // data.status uses the same code table as the envelope, so -6203 gives 写文件失败
                    // and an unlisted status gives the generic message.
                    ErrorCodes.TryGetValue(backupData.status, out errMessage);
                }
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "本地备份异常：算法 api 错误。" : $"本地备份异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"本地备份成功。";
            // On success, ResponseContent is the BackupData JSON, including whatever details the
            // module reports about the backup.
            responseData.ResponseContent = JsonConvert.SerializeObject(backupData);
            return responseData;
        }

        /// <summary>
        /// 本地恢复
        /// </summary>
        /// <param name="fileFullName">备份文件</param>
        /// <param name="apiName">API名称</param>
        /// <returns></returns>
        public static AIResponseData Restore(string fileFullName, string apiName = "api/restore")
        {
            // Starting state for restoring from a local backup file.
            AIResponseData responseData = new AIResponseData
            {
                ResponseCode = AIResponseCode.Execution
            };

            RestClient client = new RestClient($"{Protocol}://{IPv4Address}:{PortName}/{apiName}");
            client.Timeout = TimeOut * 1000;
            if ("https" == Protocol)
            {
                // 跳过证书校验
                client.RemoteCertificateValidationCallback = (sender,
                    certificate, chain, sslPolicyErrors) => true;
            }

            // This request is sent as a multipart upload, not as JSON.
            RestRequest request = new RestRequest(Method.POST);
            // AddFile reads fileFullName from disk and sends it as the form field "image", turning
            // the POST into multipart/form-data. The path must exist on the calling machine.
            request.AddFile("image", fileFullName);

            IRestResponse httpResponse = client.Execute(request);
            if (HttpStatusCode.OK != httpResponse.StatusCode || string.IsNullOrEmpty(httpResponse.Content))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"本地恢复异常：{httpResponse.Content}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            JObject httpResult = JsonConvert.DeserializeObject<JObject>(httpResponse.Content);
            // Only the code is checked. Restore replies carry no data that is read.
            if (JTokenType.Null == (httpResult["code"]?.Type ?? JTokenType.Null))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"本地恢复异常：算法 api 错误，返回结果 code 或 data 不存在。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            int errCode = -1;
            if (!int.TryParse($"{httpResult["code"]}", out errCode))
            {
                responseData.ResponseCode = AIResponseCode.Exception;
                responseData.ResponseMessage = $"本地恢复异常：算法 api 错误，无法识别的返回 code。";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Nonzero codes, for example -6140 file format mismatch or -6211 file check failed,
            // become a Failure with the table text.
            if (0 != errCode)
            {
                responseData.ResponseCode = AIResponseCode.Failure;
                ErrorCodes.TryGetValue(errCode, out string errMessage);
                responseData.ResponseMessage = string.IsNullOrEmpty(errMessage) ? "本地恢复异常：算法 api 错误。" : $"本地恢复异常：{errMessage}";
                responseData.ResponseContent = string.Empty;
                return responseData;
            }

            // Success only reflects the module accepting the upload, with no content returned.
            responseData.ResponseCode = AIResponseCode.Success;
            responseData.ResponseMessage = $"本地恢复成功。";
            responseData.ResponseContent = string.Empty;
            return responseData;
        }
    }
}
