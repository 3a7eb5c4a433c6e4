/*
 * Runs the AIEngineSDK instance and the static AIEdgeEngine, AIBoxEngine and AIPythonEngine
 * against a StandInHost. Each test gets a fresh host, because xUnit builds a new class instance
 * per test and disposes it afterwards. Each test learns labels from small image files with
 * distinct bytes, then lists, counts, discerns or deletes, and checks the response code and
 * content. Expected values follow from the host's label stores: discern scores 1 only for a
 * byte-identical learned image, image ids count up within one store, and an empty label or image
 * draws a 400 answer. The static engines keep Protocol between calls, so a test that changes it
 * sets it back.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using Xunit;

namespace RennoFen.SmartRetail.AIEngineSDK.Tests
{
    /// <summary>
    /// AI Edge（经 AIEngineSDK）、AI Box 与 Python 模型服务对替身程序的调用
    /// </summary>
    public sealed class AIEngineTests : IDisposable
    {
        /// <summary>
        /// Created per test instance, so every test starts with empty label stores; Dispose tears
        /// this host down again.
        /// </summary>
        private readonly StandInHost host = new StandInHost();
        /// <summary>
        /// The two images differ only in their bytes, which is all the host's Match compares, so
        /// learning one and discerning the other never matches.
        /// </summary>
        private readonly string colaImage = StandInHost.ImageFile(1, 2, 3);
        private readonly string teaImage = StandInHost.ImageFile(4, 5, 6);

        public void Dispose() => host.Dispose();

        /// <summary>
        /// Reads the image_id the host returns from a learn call; in a fresh store the first
        /// learned image gets 1 and the next gets 2.
        /// </summary>
        private static int ImageId(AIResponseData responseData) => (int)JObject.Parse(responseData.ResponseContent)["image_id"];

        /// <summary>
        /// Fails the test unless the label query succeeds, then hands back the array filled through
        /// the ref argument.
        /// </summary>
        private JArray EdgeLabels(AIEngineSDK sdk)
        {
            JArray labels = null;
            Assert.Equal(AIResponseCode.Success, sdk.QueryLabels(new AIRequestData(), ref labels).ResponseCode);
            return labels;
        }

        [Fact]
        public void EdgeActivationIsRefused()
        {
            // The host answers every api/token/set call with result fail whatever the token, so
            // activation is expected to fail with this message.
            AIResponseData responseData = new AIEngineSDK(host.Config()).Activation(new AIRequestData { ActivationCode = "ANY-TOKEN" });

            Assert.Equal(AIResponseCode.Failure, responseData.ResponseCode);
            Assert.Equal("AI Edge 激活失败！", responseData.ResponseMessage);
        }

        [Fact]
        public void EdgeLearningListsLabelsAndCountsImages()
        {
            AIEngineSDK sdk = new AIEngineSDK(host.Config());

            Assert.Equal(AIResponseCode.Success, sdk.Learning(new AIRequestData { LabelKey = "cola", ImageFileFullName = colaImage }).ResponseCode);
            Assert.Equal(AIResponseCode.Success, sdk.Learning(new AIRequestData { LabelKey = "tea", ImageFileFullName = teaImage }).ResponseCode);

            // Both labels went into the same default store, so the list holds both and queue_size
            // sums their images: 1 + 1 = 2.
            Assert.Equal(new[] { "cola", "tea" }, EdgeLabels(sdk).ToObject<string[]>());
            Assert.Equal(2, (int)JObject.Parse(sdk.QuerySize(new AIRequestData()).ResponseContent)["queue_size"]);
            // 另一模型通道不受影响
            Assert.Equal(0, (int)JObject.Parse(sdk.QuerySize(new AIRequestData { ModelType = ModelType.User }).ResponseContent)["queue_size"]);
        }

        [Fact]
        public void EdgeDiscernNamesTheLearnedLabel()
        {
            AIEngineSDK sdk = new AIEngineSDK(host.Config());
            // Learned under the User model type only, while the discern below uses the default; it
            // can still find cola when the request reaches api/upload without a channel, because
            // the host then searches every channel's store.
            sdk.Learning(new AIRequestData { ModelType = ModelType.User, LabelKey = "cola", ImageFileFullName = colaImage });

            JObject labelList = null;
            Assert.Equal(AIResponseCode.Success, sdk.Discern(new AIRequestData { ImageFileFullName = colaImage }, ref labelList).ResponseCode);
            // Match sets a score of exactly 1 for the byte-identical image.
            Assert.Equal(1m, (decimal)labelList["cola"]);

            // The same labelList is refilled; the tea bytes match no learned image, so Match
            // returns an empty dictionary.
            sdk.Discern(new AIRequestData { ImageFileFullName = teaImage }, ref labelList);
            Assert.Empty(labelList);
        }

        [Fact]
        public void EdgeDeletesAnImageThenTheLabel()
        {
            AIEngineSDK sdk = new AIEngineSDK(host.Config());
            // tea is first taught the cola bytes so that this one image can be deleted by id; tea
            // keeps its second, tea-bytes image.
            int firstId = ImageId(sdk.Learning(new AIRequestData { LabelKey = "tea", ImageFileFullName = colaImage }));
            sdk.Learning(new AIRequestData { LabelKey = "tea", ImageFileFullName = teaImage });
            sdk.Learning(new AIRequestData { LabelKey = "cola", ImageFileFullName = colaImage });

            // The image-only delete removes just that id, so the cola bytes afterwards match only
            // the cola label, yet tea still shows in the label list.
            AIResponseData responseData = sdk.Delete(new AIRequestData { LabelKey = "tea", RemoveLabelType = RemoveLabelType.LabelImage, LabelImageId = firstId });
            Assert.Equal(AIResponseCode.Success, responseData.ResponseCode);
            JObject labelList = null;
            sdk.Discern(new AIRequestData { ImageFileFullName = colaImage }, ref labelList);
            Assert.Equal(new[] { "cola" }, labelList.Properties().Select(p => p.Name));
            Assert.Contains("tea", EdgeLabels(sdk).ToObject<string[]>());

            // Without RemoveLabelType the whole label goes; cola then goes through the static
            // RestClient path, leaving the store with no labels.
            Assert.Equal(AIResponseCode.Success, sdk.Delete(new AIRequestData { LabelKey = "tea" }).ResponseCode);
            Assert.Equal(AIResponseCode.Success, AIEdgeEngine.DeleteWithRestClient(new AIRequestData { LabelKey = "cola" }).ResponseCode);
            Assert.Empty(EdgeLabels(sdk));
        }

        [Fact]
        public void BoxLearnsDiscernsAndDeletesOnItsChannel()
        {
            // Learn, list, discern and delete all name ModelChannel 3, and the host keeps a
            // separate store for each channel query value.
            Assert.Equal(AIResponseCode.Success, AIBoxEngine.Activation(new AIRequestData()).ResponseCode);
            AIRequestData learning = new AIRequestData { ModelChannel = 3, LabelKey = "helmet", ImageFileFullName = colaImage };
            Assert.Equal(AIResponseCode.Success, AIBoxEngine.Learning(learning).ResponseCode);
            AIBoxEngine.Learning(new AIRequestData { ModelChannel = 3, LabelKey = "mask", ImageFileFullName = teaImage });

            // The host serializes with no naming policy, so the content is the bare JSON array of
            // label keys.
            Assert.Equal("[\"helmet\",\"mask\"]", AIBoxEngine.QueryList(new AIRequestData { ModelChannel = 3 }).ResponseContent);
            Assert.Equal("{\"helmet\":1}", AIBoxEngine.Discern(new AIRequestData { ModelChannel = 3, ImageFileFullName = colaImage }).ResponseContent);
            // Channel 1 was never taught; its store is created empty on first use, matches
            // nothing, and the content is an empty object.
            Assert.Equal("{}", AIBoxEngine.Discern(new AIRequestData { ModelChannel = 1, ImageFileFullName = colaImage }).ResponseContent);

            Assert.Equal(AIResponseCode.Success, AIBoxEngine.Delete(new AIRequestData { ModelChannel = 3, LabelKey = "helmet" }).ResponseCode);
            Assert.Equal(AIResponseCode.Success, AIBoxEngine.DeleteWithRestClient(new AIRequestData { ModelChannel = 3, LabelKey = "mask" }).ResponseCode);
            // One label was removed by each delete path, leaving channel 3 empty.
            Assert.Equal("[]", AIBoxEngine.QueryList(new AIRequestData { ModelChannel = 3 }).ResponseContent);

            // https 只对本引擎的连接放宽证书校验，不改全局设置
            AIBoxEngine.Protocol = "https";
            // The results of these https calls are not checked; only the global callback
            // afterwards is.
            AIBoxEngine.QueryList(new AIRequestData { ModelChannel = 3 });
            AIBoxEngine.Delete(new AIRequestData { ModelChannel = 3, LabelKey = "mask" });
            // Protocol is static and outlives this test, so it goes back to http.
            AIBoxEngine.Protocol = "http";
            Assert.Null(ServicePointManager.ServerCertificateValidationCallback);
        }

        [Fact]
        public void PythonLearnsDiscernsAndDeletes()
        {
            // The Python engine uses the host's one separate store behind upload, upload_label and
            // query, apart from every channel store.
            Assert.Equal(AIResponseCode.Success, AIPythonEngine.Activation(new AIRequestData()).ResponseCode);
            Assert.Equal(AIResponseCode.Success, AIPythonEngine.Learning(new AIRequestData { LabelKey = "cola", ImageFileFullName = colaImage }).ResponseCode);
            Assert.Equal("[\"cola\"]", AIPythonEngine.QueryList(new AIRequestData()).ResponseContent);

            AIResponseData responseData = AIPythonEngine.Discern(new AIRequestData { ImageFileFullName = colaImage });
            Assert.Equal(AIResponseCode.Success, responseData.ResponseCode);
            // The byte-identical cola image scores 1 in the serialized dictionary.
            Assert.Equal("{\"cola\":1}", responseData.ResponseContent);

            Assert.Equal(AIResponseCode.Success, AIPythonEngine.Delete(new AIRequestData { LabelKey = "cola" }).ResponseCode);
            // Deleting the only label empties the store, so the list serializes as [].
            Assert.Equal("[]", AIPythonEngine.QueryList(new AIRequestData()).ResponseContent);
        }

        [Fact]
        public void HostRefusalsAreFailures()
        {
            AIEngineSDK sdk = new AIEngineSDK(host.Config());

            // An empty label key draws the host's 400 Label Missing answer, which is expected back
            // as Failure with that text at the end of the message.
            AIResponseData responseData = sdk.Learning(new AIRequestData { LabelKey = "", ImageFileFullName = colaImage });
            Assert.Equal(AIResponseCode.Failure, responseData.ResponseCode);
            Assert.EndsWith("Label Missing", responseData.ResponseMessage);

            // Neither store has this label, so both deletes draw the host's 404 Label Not Found.
            Assert.Equal(AIResponseCode.Failure, sdk.Delete(new AIRequestData { LabelKey = "unknown" }).ResponseCode);
            Assert.Equal(AIResponseCode.Failure, AIBoxEngine.DeleteWithRestClient(new AIRequestData { LabelKey = "unknown" }).ResponseCode);
            // The label is set, so the expected failure comes from the host's empty-image check on
            // a file written with no bytes.
            Assert.Equal(AIResponseCode.Failure, AIPythonEngine.Learning(new AIRequestData { LabelKey = "cola", ImageFileFullName = StandInHost.ImageFile() }).ResponseCode);
        }

        [Fact]
        public void UnreachableHostIsErrorOrException()
        {
            // A port with nothing listening; the static engines' PortName is pointed at it too, so
            // every call in this test fails to connect.
            int closedPort = StandInHost.ClosedPort();
            AIEngineSDK sdk = new AIEngineSDK(host.Config(closedPort));
            AIBoxEngine.PortName = AIPythonEngine.PortName = closedPort;

            // Each call path is pinned to the code it reports for a failed connection: Learning,
            // QueryList and Discern give Error, while the SDK's Delete gives Exception.
            Assert.Equal(AIResponseCode.Error, sdk.Learning(new AIRequestData { LabelKey = "cola", ImageFileFullName = colaImage }).ResponseCode);
            Assert.Equal(AIResponseCode.Exception, sdk.Delete(new AIRequestData { LabelKey = "cola" }).ResponseCode);
            Assert.Equal(AIResponseCode.Error, AIBoxEngine.QueryList(new AIRequestData()).ResponseCode);
            Assert.Equal(AIResponseCode.Error, AIPythonEngine.Discern(new AIRequestData { ImageFileFullName = colaImage }).ResponseCode);
            JObject labelList = null;
            Assert.Equal(AIResponseCode.Error, sdk.Discern(new AIRequestData { ImageFileFullName = colaImage }, ref labelList).ResponseCode);
        }
    }
}
