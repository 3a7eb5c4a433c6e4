// Plain stand-in for the AI Edge engine, the AI Box and the Python model server (see Program.cs); not a real host.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RennoFen.SmartRetail.AIEngineSDK.StandIn
{
    /// <summary>
    /// AI 主机替身程序
    /// </summary>
    public static class AIHostStandIn
    {
        /// <summary>
        /// 标签或图片缺失时的应答
        /// </summary>
        private static readonly object LabelMissing = new { code = 400, message = "Label Missing" };

        /// <summary>
        /// 创建替身程序（--urls 指定监听地址，--firmware 指定识别模块固件版本）
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
            WebApplication app = builder.Build();

            // AI Edge / AI Box：按 channel 分库；Python 模型服务：独立一库
            ConcurrentDictionary<string, LabelStore> channels = new ConcurrentDictionary<string, LabelStore>();
            LabelStore python = new LabelStore();
            LabelStore Channel(HttpRequest request) => channels.GetOrAdd($"{request.Query["channel"]}", _ => new LabelStore());

            app.MapPost("api/token/set", () => Results.Json(new { result = "fail" }));
            app.MapPost("api/upload", async (HttpRequest request) => Results.Json(LabelStore.Match(
                string.IsNullOrEmpty(request.Query["channel"]) ? channels.Values : new[] { Channel(request) }, await Image(request))));
            app.MapPost("api/upload_label", (HttpRequest request) => Learn(request, Channel(request)));
            app.MapGet("api/upload_label", (HttpRequest request) => Results.Json(new { code = 200, class_list = Channel(request).Labels() }));
            app.MapDelete("api/upload_label", (HttpRequest request) => Delete(request, Channel(request)));
            app.MapGet("api/queue_size", (HttpRequest request) => Results.Json(new { code = 200, queue_size = Channel(request).Count() }));

            app.MapPost("upload", async (HttpRequest request) => Results.Json(LabelStore.Match(new[] { python }, await Image(request))));
            app.MapPost("upload_label", (HttpRequest request) => Learn(request, python));
            app.MapGet("query", () => Results.Json(new { code = 200, class_list = python.Labels() }));
            app.MapDelete("query", (HttpRequest request) => Delete(request, python));

            new RetailBotStandIn(app.Configuration["firmware"] ?? "1.0.0.0").Map(app);
            return app;
        }

        /// <summary>
        /// 标签学习
        /// </summary>
        private static async Task<IResult> Learn(HttpRequest request, LabelStore store)
        {
            string label = await Field(request, "label");
            byte[] image = await Image(request);
            if (string.IsNullOrEmpty(label) || 0 == image.Length)
            {
                return Results.Json(LabelMissing);
            }
            return Results.Json(new { code = 200, message = "Success", image_id = store.Learn(label, image) });
        }

        /// <summary>
        /// 删除标签（type 0 或缺省）或标签图片（type 1）
        /// </summary>
        private static async Task<IResult> Delete(HttpRequest request, LabelStore store)
        {
            string label = await Field(request, "label");
            if (string.IsNullOrEmpty(label))
            {
                return Results.Json(LabelMissing);
            }
            string error = store.Delete(label, "1" == await Field(request, "type"), await Field(request, "image_id"));
            return Results.Json(null == error ? new { code = 200, message = "Success" } : new { code = 404, message = error });
        }

        /// <summary>
        /// 读取表单字段，表单中没有时读取查询字符串
        /// </summary>
        private static async Task<string> Field(HttpRequest request, string name)
        {
            if (request.HasFormContentType)
            {
                IFormCollection form = await request.ReadFormAsync();
                if (form.ContainsKey(name))
                {
                    return form[name];
                }
            }
            return request.Query[name];
        }

        /// <summary>
        /// 读取上传的 image 文件，没有时为空
        /// </summary>
        public static async Task<byte[]> Image(HttpRequest request)
        {
            IFormFile file = request.HasFormContentType ? (await request.ReadFormAsync()).Files["image"] : null;
            MemoryStream memoryStream = new MemoryStream();
            if (null != file)
            {
                await file.CopyToAsync(memoryStream);
            }
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// 一个模型通道已学习的标签与图片
    /// </summary>
    public class LabelStore
    {
        private readonly Dictionary<string, Dictionary<int, byte[]>> labels = new Dictionary<string, Dictionary<int, byte[]>>();
        private int lastImageId = 0;

        /// <summary>
        /// 学习一张图片，返回新的图片ID
        /// </summary>
        public int Learn(string label, byte[] image)
        {
            lock (labels)
            {
                if (!labels.ContainsKey(label))
                {
                    labels[label] = new Dictionary<int, byte[]>();
                }
                labels[label][++lastImageId] = image;
                return lastImageId;
            }
        }

        /// <summary>
        /// 标签列表
        /// </summary>
        public List<string> Labels()
        {
            lock (labels)
            {
                return labels.Keys.ToList();
            }
        }

        /// <summary>
        /// 已学习图片数量
        /// </summary>
        public int Count()
        {
            lock (labels)
            {
                return labels.Values.Sum(images => images.Count);
            }
        }

        /// <summary>
        /// 删除标签或其中一张图片，成功返回 null，否则返回错误信息
        /// </summary>
        public string Delete(string label, bool imageOnly, string imageId)
        {
            lock (labels)
            {
                if (!labels.TryGetValue(label, out Dictionary<int, byte[]> images))
                {
                    return "Label Not Found";
                }
                if (!imageOnly)
                {
                    labels.Remove(label);
                    return null;
                }
                return int.TryParse(imageId, out int id) && images.Remove(id) ? null : "Image Not Found";
            }
        }

        /// <summary>
        /// 识别：与各库已学习图片逐字节比较，相同者得分 1
        /// </summary>
        public static Dictionary<string, decimal> Match(IEnumerable<LabelStore> stores, byte[] image)
        {
            Dictionary<string, decimal> scores = new Dictionary<string, decimal>();
            foreach (LabelStore store in stores)
            {
                lock (store.labels)
                {
                    foreach (KeyValuePair<string, Dictionary<int, byte[]>> label in store.labels)
                    {
                        if (label.Value.Values.Any(learned => learned.SequenceEqual(image)))
                        {
                            scores[label.Key] = 1;
                        }
                    }
                }
            }
            return scores;
        }
    }
}
