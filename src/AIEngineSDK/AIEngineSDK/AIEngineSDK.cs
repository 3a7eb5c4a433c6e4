/*
 * Exposes the static AIEdgeEngine calls through an instance built from an AIEngineConfig. The
 * constructor copies Protocol, IPv4Address and PortName into AIEdgeEngine's static fields, so the
 * most recently constructed instance sets the address used by every instance and by direct static
 * calls. Discern and QueryLabels also parse the returned ResponseContent into a JObject or JArray
 * for the caller.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace RennoFen.SmartRetail.AIEngineSDK
{
    public class AIEngineSDK : IDisposable
    {
        /// <summary>
        /// AIEngineConfig is a struct, so this field holds a copy; editing it after construction
        /// does not reach AIEdgeEngine's static fields.
        /// </summary>
        public AIEngineConfig AIEngineConfig;

        private bool disposed = false;

        public AIEngineSDK(AIEngineConfig aiEngineConfig)
        {
            this.AIEngineConfig = aiEngineConfig;

            AIEdgeEngine.Protocol = this.AIEngineConfig.Protocol;
            AIEdgeEngine.IPv4Address = this.AIEngineConfig.IPv4Address;
            AIEdgeEngine.PortName = this.AIEngineConfig.PortName;
        }

        /// <summary>
        /// AI Engine激活
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public AIResponseData Activation(AIRequestData requestData)
        {
            return AIEdgeEngine.Activation(requestData);
        }

        /// <summary>
        /// 图片识别
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public AIResponseData Discern(AIRequestData requestData, ref JObject labelList)
        {
            // On a non-OK status AIEdgeEngine.Discern stores "{}", which parses to an empty
            // JObject; labelList is replaced only when the content is non-empty and otherwise
            // keeps the caller's value.
            AIResponseData responseData = AIEdgeEngine.Discern(requestData);
            if (!string.IsNullOrEmpty(responseData.ResponseContent))
            {
                labelList = JsonConvert.DeserializeObject<JObject>(responseData.ResponseContent);
            }

            return responseData;
        }

        /// <summary>
        /// 标签学习
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public AIResponseData Learning(AIRequestData requestData)
        {
            return AIEdgeEngine.Learning(requestData);
        }

        /// <summary>
        /// 查询学习队列
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public AIResponseData QuerySize(AIRequestData requestData)
        {
            return AIEdgeEngine.QuerySize(requestData);
        }

        /// <summary>
        /// 查询模型支持的标签列表
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public AIResponseData QueryLabels(AIRequestData requestData, ref JArray labelList)
        {
            AIResponseData responseData = AIEdgeEngine.QueryLabels(requestData);

            if (!string.IsNullOrEmpty(responseData.ResponseContent))
            {
                // The parse expects an array, which AIEdgeEngine.QueryLabels supplies when the
                // service returned class_list; labelList is replaced only for non-empty content.
                labelList = JsonConvert.DeserializeObject<JArray>(responseData.ResponseContent);
            }

            return responseData;
        }

        /// <summary>
        /// 删除学习图片标签和删除标签
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        public AIResponseData Delete(AIRequestData requestData)
        {
            return AIEdgeEngine.Delete(requestData);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only marks the instance disposed, since it holds no handles of its own; calls after the
        /// first do nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }
    }
}
