// 示例：学习、查询、识别一张图片（AIEngineSDK），再向识别模块注册、提交一个商品并获取识别结果（AIRetailBotEngine）。
// 用法：dotnet run --project example -- <图片文件> <标签> [主机 127.0.0.1] [引擎端口 8866] [识别模块端口 8080]
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RennoFen.SmartRetail.AIEngineSDK;
using System;

// Exits with code 1 before any network call when the image path or label is missing.
if (args.Length < 2)
{
    Console.WriteLine("usage: <image> <label> [host] [engine port] [camera module port]");
    return 1;
}
string imageFile = args[0];
string label = args[1];
string host = args.Length > 2 ? args[2] : "127.0.0.1";
// Port arguments go through int.Parse, so a non-numeric port stops the program with an exception
// instead of falling back to the default.
int enginePort = args.Length > 3 ? int.Parse(args[3]) : 8866;
int cameraPort = args.Length > 4 ? int.Parse(args[4]) : 8080;

void Print(string call, AIResponseData responseData) => Console.WriteLine($"{call}: {responseData.ResponseCode} {responseData.ResponseMessage} {responseData.ResponseContent}");

AIEngineSDK sdk = new AIEngineSDK(new AIEngineConfig { Protocol = "http", IPv4Address = host, PortName = enginePort });
// The label serves as both key and name, and the same image is then sent to Discern.
Print("Learning", sdk.Learning(new AIRequestData { LabelKey = label, LabelName = label, ImageFileFullName = imageFile }));
JArray labels = null;
// Passed by ref, so the call may replace the null.
Print("QueryLabels", sdk.QueryLabels(new AIRequestData(), ref labels));
JObject labelList = null;
Print("Discern", sdk.Discern(new AIRequestData { ImageFileFullName = imageFile }, ref labelList));

// These static settings must be set before any AIRetailBotEngine call below.
AIRetailBotEngine.IPv4Address = host;
AIRetailBotEngine.PortName = cameraPort;
AIResponseData deviceInfo = AIRetailBotEngine.GetDeviceInfo();
Print("GetDeviceInfo", deviceInfo);
BotItem item = new BotItem { id = label, name = label };
Print("RegisterItem", AIRetailBotEngine.RegisterItem(item));
Print("CommitRegisteredItem", AIRetailBotEngine.CommitRegisteredItem(item));
// Parses the JSON content returned by GetDeviceInfo as a BotDevice.
Print("GetResult", AIRetailBotEngine.GetResult(JsonConvert.DeserializeObject<BotDevice>(deviceInfo.ResponseContent)));
return 0;
