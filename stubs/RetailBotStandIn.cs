// Plain stand-in for the retail-bot camera recognition module (see Program.cs); not the device.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace RennoFen.SmartRetail.AIEngineSDK.StandIn
{
    /// <summary>
    /// 无人零售识别模块替身
    /// </summary>
    public class RetailBotStandIn
    {
        /// <summary>
        /// 备份文件标记
        /// </summary>
        private const string BackupMark = "retailbot-stand-in-backup";

        private readonly object sync = new object();
        private readonly string firmware;
        private readonly object device;
        private JsonNode calib;
        private int learnMode;
        private string cacheId = "";
        private string cacheName = "";
        private readonly List<string> cacheImages = new List<string>();
        private List<Item> items = new List<Item>();
        private string shownId;
        private readonly HashSet<string> sids = new HashSet<string>();
        private int lastId = 0;
        private DateTime lastSync = DateTime.MinValue;

        /// <summary>
        /// 可识别商品
        /// </summary>
        public class Item
        {
            public string id { get; set; }
            public string name { get; set; }
            public List<string> image_id { get; set; }
        }

        public RetailBotStandIn(string firmware)
        {
            this.firmware = firmware;
            device = new { clientID = "", clientName = "RetailBot stand-in", engine = "stand-in", firmware, sdk = "stand-in", sn = $"SN{Environment.ProcessId}", sync = "3600" };
        }

        /// <summary>
        /// 注册识别模块的 api
        /// </summary>
        public void Map(WebApplication app)
        {
            Post(app, "get_device_info", body => Answer(0, device));
            Post(app, "active_device", body => Answer(Regex.IsMatch($"{body?["client_id"]}", "^[A-Za-z0-9_-]+$") ? -6127 : -6126));
            Post(app, "reset_device", body =>
            {
                calib = null;
                learnMode = 0;
                items = new List<Item>();
                shownId = null;
                sids.Clear();
                return Reboot();
            });
            Post(app, "reboot_device", body => Reboot());
            Post(app, "set_calib", body =>
            {
                int?[] area = { Int(body, "left"), Int(body, "top"), Int(body, "width"), Int(body, "height") };
                if (area.Contains(null) || area[2] <= 0 || area[3] <= 0)
                {
                    return Answer(-6213);
                }
                calib = new JsonObject { ["left"] = area[0], ["top"] = area[1], ["width"] = area[2], ["height"] = area[3] };
                return Answer(0);
            });
            Post(app, "get_calib", body => Answer(0, calib));
            Post(app, "set_learnmode", body =>
            {
                int? mode = Int(body, "mode");
                if (0 != mode && 1 != mode)
                {
                    return Answer(-6213);
                }
                learnMode = mode.Value;
                return Answer(0);
            });
            Post(app, "get_learnmode", body => Answer(0, new { mode = learnMode }));
            Post(app, "register_item", body =>
            {
                string id = $"{body?["id"]}";
                if (id != cacheId)
                {
                    // 缓存区一次只存一个商品的图片
                    Reboot();
                    cacheId = id;
                }
                cacheName = $"{body?["name"]}";
                cacheImages.Add($"{++lastId}");
                return Answer(0, new { id, image_id = $"{lastId}" });
            });
            Post(app, "delete_registered_image", body =>
                $"{body?["id"]}" == cacheId && cacheImages.Remove($"{body?["image_id"]}") ? Answer(0) : Answer(-6143));
            Post(app, "delete_registered_item", body =>
                $"{body?["id"]}" == cacheId && 0 < cacheImages.Count ? Reboot() : Answer(-6142));
            Post(app, "commit_registered_item", body =>
            {
                string id = $"{body?["id"]}";
                if (id != cacheId || 0 == cacheImages.Count)
                {
                    return Answer(-6142);
                }
                Item item = items.FirstOrDefault(p => p.id == id);
                if (null == item)
                {
                    items.Add(item = new Item { id = id, image_id = new List<string>() });
                }
                item.name = $"{body?["name"]}";
                item.image_id.AddRange(cacheImages);
                shownId = id;
                return Reboot();
            });
            Post(app, "get_registered_item_list", body => Answer(0, new Item { id = cacheId, name = cacheName, image_id = cacheImages }));
            Post(app, "get_item_list", body => Answer(0, items));
            Post(app, "get_result", body =>
            {
                if (null == shownId)
                {
                    return Answer(-6145);
                }
                string sid = $"{++lastId}";
                sids.Add(sid);
                if ("9.9.3.9" != firmware)
                {
                    return Answer(0, new { sid, items = items.Select(p => new { p.id, p.name, score = p.id == shownId ? 1 : 0 }) });
                }
                // 9.9.3.9 固件的数组形式：["sid", [id, score], ..., ["", 0]]
                JsonArray result = new JsonArray(sid);
                foreach (Item item in items)
                {
                    result.Add(new JsonArray(item.id, item.id == shownId ? 1 : 0));
                }
                result.Add(new JsonArray("", 0));
                return Answer(0, result);
            });
            Post(app, "result_feedback", body => Answer(sids.Contains($"{body?["sid"]}") ? 0 : -6148));
            Post(app, "manual_sync", body =>
            {
                lastSync = DateTime.Now;
                return Answer(0);
            });
            Post(app, "get_sync_status", body => Answer(0, new { Count = items.Count, Lasttime = lastSync, Status_CN = DateTime.MinValue == lastSync ? "未同步" : "已同步" }));
            Post(app, "backup", body =>
            {
                string filename = Path.Combine(Path.GetTempPath(), $"retailbot-backup-{Guid.NewGuid():N}.json");
                File.WriteAllText(filename, JsonSerializer.Serialize(new { mark = BackupMark, items }));
                return Answer(0, new { filename, status = 0 });
            });
            app.MapPost("api/restore", async (HttpRequest request) =>
            {
                string text = Encoding.UTF8.GetString(await AIHostStandIn.Image(request));
                lock (sync)
                {
                    try
                    {
                        JsonNode backup = JsonNode.Parse(text);
                        if (BackupMark == $"{backup["mark"]}")
                        {
                            items = backup["items"].Deserialize<List<Item>>();
                            shownId = items.LastOrDefault()?.id;
                            return Results.Json(Answer(0));
                        }
                    }
                    catch (Exception)
                    {
                        // 不是本替身的备份文件
                    }
                    return Results.Json(Answer(-6140));
                }
            });
            app.MapPost("api/get_image", () => Results.Bytes(BlankBitmap(64, 48), "image/bmp"));
        }

        /// <summary>
        /// 注册一个 POST api：读取 JSON 请求体，加锁处理
        /// </summary>
        private void Post(WebApplication app, string name, Func<JsonNode, object> handle)
        {
            app.MapPost($"api/{name}", async (HttpRequest request) =>
            {
                string text = await new StreamReader(request.Body).ReadToEndAsync();
                JsonNode body = null;
                try
                {
                    body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
                }
                catch (JsonException)
                {
                    return Results.Json(Answer(-6200));
                }
                lock (sync)
                {
                    return Results.Json(handle(body));
                }
            });
        }

        /// <summary>
        /// 清空缓存区
        /// </summary>
        private object Reboot()
        {
            cacheId = "";
            cacheName = "";
            cacheImages.Clear();
            return Answer(0);
        }

        /// <summary>
        /// 应答：没有数据时不带 data（如未设置识别区域、出错时）
        /// </summary>
        private static object Answer(int code, object data = null) => null == data ? new { code } : new { code, data };

        private static int? Int(JsonNode body, string name) => int.TryParse($"{body?[name]}", out int value) ? value : null;

        /// <summary>
        /// 生成空白的 24 位 BMP 占位画面
        /// </summary>
        private static byte[] BlankBitmap(int width, int height)
        {
            int rowSize = (width * 3 + 3) / 4 * 4;
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            writer.Write(Encoding.ASCII.GetBytes("BM"));
            writer.Write(54 + rowSize * height);
            writer.Write(0);
            writer.Write(54);
            writer.Write(40);
            writer.Write(width);
            writer.Write(height);
            writer.Write((short)1);
            writer.Write((short)24);
            writer.Write(0);
            writer.Write(rowSize * height);
            writer.Write(new byte[16]);
            writer.Write(Enumerable.Repeat((byte)0xFF, rowSize * height).ToArray());
            writer.Flush();
            return memoryStream.ToArray();
        }
    }
}
