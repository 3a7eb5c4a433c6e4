/*
 * Drives the static AIRetailBotEngine against a StandInHost that plays the retail-bot module, with
 * a fresh host for each test. The module's state lives in that host: a cache of registered images
 * for one item at a time, the committed item list, the calibration area, the learn mode, and one
 * counter shared by image ids and result sids. Tests register and commit items, then check what
 * the list, result, feedback, sync, backup and reset calls report. Host error codes are expected
 * to arrive as Failure with the matching message at the end. Two tests restart the host with
 * --firmware to change what it reports.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace RennoFen.SmartRetail.AIEngineSDK.Tests
{
    /// <summary>
    /// 无人零售识别模块 AIRetailBotEngine 对替身程序的调用
    /// </summary>
    public sealed class AIRetailBotEngineTests : IDisposable
    {
        /// <summary>
        /// Not readonly: tests that need another firmware dispose this host and put a new one in
        /// its place, and Dispose handles whichever is current.
        /// </summary>
        private StandInHost host = new StandInHost();
        private readonly BotItem cola = new BotItem { id = "6901", name = "可乐" };

        public void Dispose() => host.Dispose();

        /// <summary>
        /// Fails the test unless the call succeeded, then deserializes the response content into T
        /// with Newtonsoft.
        /// </summary>
        private static T Content<T>(AIResponseData responseData)
        {
            Assert.Equal(AIResponseCode.Success, responseData.ResponseCode);
            return JsonConvert.DeserializeObject<T>(responseData.ResponseContent);
        }

        /// <summary>
        /// Compares only the end of the message, so any text the engine puts in front of the error
        /// description is ignored.
        /// </summary>
        private static void AssertFailure(string message, AIResponseData responseData)
        {
            Assert.Equal(AIResponseCode.Failure, responseData.ResponseCode);
            Assert.EndsWith(message, responseData.ResponseMessage);
        }

        /// <summary>
        /// Register puts one image into the host's cache; commit moves the cache into the item
        /// list, makes this item the one get_result scores 1, and empties the cache.
        /// </summary>
        private void RegisterAndCommit(BotItem item)
        {
            Content<BotItemImage>(AIRetailBotEngine.RegisterItem(item));
            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.CommitRegisteredItem(item).ResponseCode);
        }

        [Fact]
        public void GetDeviceInfoReturnsTheDevice()
        {
            host.Dispose();
            host = new StandInHost("--firmware", "2.1.0.7");

            BotDevice botDevice = Content<BotDevice>(AIRetailBotEngine.GetDeviceInfo());

            // The host echoes the --firmware value and sends sn as SN followed by its process id,
            // so sn is never empty.
            Assert.Equal("2.1.0.7", botDevice.firmware);
            // Next, GetDeviceInfo is pointed at api/manual_sync, which answers code 0 with no data
            // field; the engine is expected to report that as Exception.
            Assert.False(string.IsNullOrEmpty(botDevice.sn));
            // 应答不带 data 时报异常，不抛出
            Assert.Equal(AIResponseCode.Exception, AIRetailBotEngine.GetDeviceInfo("api/manual_sync").ResponseCode);

            // https 只对本模块的连接放宽证书校验，不改全局设置
            AIRetailBotEngine.Protocol = "https";
            // The result of this https call is not checked; Protocol is static and goes back to
            // http before the global callback is checked.
            AIRetailBotEngine.GetDeviceInfo();
            AIRetailBotEngine.Protocol = "http";
            Assert.Null(ServicePointManager.ServerCertificateValidationCallback);
        }

        [Fact]
        public void ActiveDeviceIsRefused()
        {
            // The host refuses every activation: an id made only of letters, digits, underscores
            // or hyphens gets -6127, and anything else, including the empty string, gets -6126.
            AssertFailure(AIRetailBotEngine.ErrorCodes[-6127], AIRetailBotEngine.ActiveDevice("store0001"));
            AssertFailure(AIRetailBotEngine.ErrorCodes[-6126], AIRetailBotEngine.ActiveDevice(""));
        }

        [Fact]
        public void CalibIsStoredAndChecked()
        {
            // Until set_calib stores an area, the host answers get_calib with code 0 and no data,
            // which the engine reports as not set.
            Assert.Equal("识别区域查询成功：未设置。", AIRetailBotEngine.GetCalib().ResponseMessage);

            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.SetCalib(new BotCalib { left = 10, top = 20, width = 300, height = 200 }).ResponseCode);
            BotCalib botCalib = Content<BotCalib>(AIRetailBotEngine.GetCalib());
            Assert.Equal(new[] { 10, 20, 300, 200 }, new[] { botCalib.left, botCalib.top, botCalib.width, botCalib.height });

            // Any missing field, or a width or height of zero or less, makes the host answer
            // -6213.
            AssertFailure("参数错误", AIRetailBotEngine.SetCalib(new BotCalib { left = 10, top = 20, width = 0, height = 200 }));
        }

        [Fact]
        public void LearnModeIsStoredAndChecked()
        {
            // The host keeps learn mode as 0 or 1, and the engine's content shows it as False or
            // True.
            Assert.Equal("False", AIRetailBotEngine.GetLearnMode().ResponseContent);
            Assert.Equal("设置学习模式成功。", AIRetailBotEngine.SetLearnMode(1).ResponseMessage);
            Assert.Equal("True", AIRetailBotEngine.GetLearnMode().ResponseContent);

            // Only 0 and 1 are accepted, so 5 draws -6213.
            AssertFailure("参数错误", AIRetailBotEngine.SetLearnMode(5));
        }

        [Fact]
        public void RegisteredImagesAreDeletedAndCommitted()
        {
            // Both registrations carry the same id, so the cache keeps collecting; a different id
            // would empty it first. In a fresh host these image ids are 1 and 2.
            BotItemImage first = Content<BotItemImage>(AIRetailBotEngine.RegisterItem(cola));
            BotItemImage second = Content<BotItemImage>(AIRetailBotEngine.RegisterItem(cola));
            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.DeleteRegisteredImage(first).ResponseCode);
            // The first image has already left the cache, so a second delete finds nothing and
            // gets -6143.
            AssertFailure("错误的 image_id", AIRetailBotEngine.DeleteRegisteredImage(first));

            // The cache now lists only the remaining second image under the cola id.
            BotItem cached = Content<BotItem>(AIRetailBotEngine.GetRegisteredItemList());
            Assert.Equal(cola.id, cached.id);
            Assert.Equal(new[] { second.image_id }, cached.image_id);

            // Commit copies the cached ids into a new item with the request's name, then empties
            // the cache.
            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.CommitRegisteredItem(cola).ResponseCode);
            BotItem committed = Assert.Single(Content<BotItem[]>(AIRetailBotEngine.GetItemList()));
            Assert.Equal((cola.id, cola.name), (committed.id, committed.name));
            Assert.Equal(new[] { second.image_id }, committed.image_id);

            // With the cache empty, both calls get -6142.
            AssertFailure("没有已经注册的图片", AIRetailBotEngine.DeleteRegisteredItem(cola));
            AssertFailure("没有已经注册的图片", AIRetailBotEngine.CommitRegisteredItem(cola));
        }

        [Fact]
        public void DeleteRegisteredItemEmptiesTheCache()
        {
            AIRetailBotEngine.RegisterItem(cola);
            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.DeleteRegisteredItem(cola).ResponseCode);
            // Deleting the item clears the cache, but the list call still succeeds and returns an
            // item with no image ids.
            Assert.Empty(Content<BotItem>(AIRetailBotEngine.GetRegisteredItemList()).image_id);
        }

        [Theory]
        [InlineData("1.0.0.0")]
        [InlineData("9.9.3.9")]
        public void GetResultNamesTheCommittedItemAndTakesFeedback(string firmware)
        {
            host.Dispose();
            host = new StandInHost("--firmware", firmware);
            BotDevice botDevice = Content<BotDevice>(AIRetailBotEngine.GetDeviceInfo());
            // Nothing is committed yet, so the host answers -6145 before taking a number from its
            // counter.
            AssertFailure("识别未开始", AIRetailBotEngine.GetResult(botDevice));
            RegisterAndCommit(new BotItem { id = "6902", name = "雪碧" });
            // cola is committed last, so it is the item the host scores 1.
            RegisterAndCommit(cola);

            // The sid comes from the same counter as image ids: after images 1 and 2 it is 3.
            DiscernResult discernResult = Content<DiscernResult>(AIRetailBotEngine.GetResult(botDevice));

            Assert.Equal(1m, discernResult.items.Single(p => p.id == cola.id).score);
            Assert.Equal(0m, discernResult.items.Single(p => p.id == "6902").score);
            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.ResultFeedback(new DiscernFeedback { sid = discernResult.sid, id = cola.id, name = cola.name, intop = true }).ResponseCode);
            // Appending 0 gives a sid the host never issued (30 in the trace above), which draws
            // -6148.
            AssertFailure("错误的 sid", AIRetailBotEngine.ResultFeedback(new DiscernFeedback { sid = discernResult.sid + "0", id = cola.id, name = cola.name }));
        }

        [Fact]
        public void GetCameraImageWritesTheFile()
        {
            string fileName = Path.Combine(Path.GetTempPath(), $"camera-{Guid.NewGuid():N}.bmp");

            // The host answers with a blank 64 by 48 BMP; the engine is expected to write it to
            // the given file and return the path as content.
            AIResponseData responseData = AIRetailBotEngine.GetCameraImage(fileName);

            Assert.Equal(AIResponseCode.Success, responseData.ResponseCode);
            Assert.Equal(fileName, responseData.ResponseContent);
            // Only the two-byte BMP signature is checked.
            Assert.Equal("BM", new string(File.ReadAllText(fileName).Take(2).ToArray()));
        }

        [Fact]
        public void ManualSyncIsSeenInSyncStatus()
        {
            RegisterAndCommit(cola);
            // Taken before the sync call; the check below allows one second of slack.
            DateTime before = DateTime.Now;

            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.ManualSync().ResponseCode);
            SyncStatus syncStatus = Content<SyncStatus>(AIRetailBotEngine.GetSyncStatus());

            // Count is the number of committed items, here only cola.
            Assert.Equal(1, syncStatus.Count);
            Assert.True(syncStatus.Lasttime >= before.AddSeconds(-1));
        }

        [Fact]
        public void BackupIsRestoredAfterReset()
        {
            RegisterAndCommit(cola);
            // The host writes its committed items, with a marker, into a temp file and returns
            // that file's name.
            BackupData backupData = Content<BackupData>(AIRetailBotEngine.Backup());

            // Reset clears committed items as well as the cache, so the list stays empty until the
            // restore.
            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.ResetDevice().ResponseCode);
            Assert.Empty(Content<BotItem[]>(AIRetailBotEngine.GetItemList()));
            // The file is uploaded as the image form field; with the marker present, the host
            // replaces its items and makes the last one current.
            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.Restore(backupData.filename).ResponseCode);

            Assert.Equal(cola.id, Assert.Single(Content<BotItem[]>(AIRetailBotEngine.GetItemList())).id);
            // Raw image bytes don't parse as JSON carrying the marker, so the host answers -6140.
            AssertFailure("文件格式不匹配", AIRetailBotEngine.Restore(StandInHost.ImageFile(1, 2, 3)));
        }

        [Fact]
        public void RebootDeviceDropsTheCache()
        {
            AIRetailBotEngine.RegisterItem(cola);

            // Rebooting only empties the registration cache; committed items stay.
            Assert.Equal(AIResponseCode.Success, AIRetailBotEngine.RebootDevice().ResponseCode);

            Assert.Empty(Content<BotItem>(AIRetailBotEngine.GetRegisteredItemList()).image_id);
        }

        [Fact]
        public void UnreachableModuleIsException()
        {
            // PortName is static, and this points the engine at a port with nothing listening, so
            // the call cannot connect.
            AIRetailBotEngine.PortName = StandInHost.ClosedPort();

            Assert.Equal(AIResponseCode.Exception, AIRetailBotEngine.GetDeviceInfo().ResponseCode);
        }
    }
}
