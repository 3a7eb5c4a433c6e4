// Plain stand-in, not a real host: one program that plays the AI Edge engine, the AI Box, the Python
// model server and the retail-bot camera module on loopback ports, so that the library runs and is tested here.
// 替身程序：状态只存于内存，应答均由收到的请求得出；AI Edge 与识别模块的激活属许可校验，替身始终拒绝。
// 启动：dotnet run --project stubs/AIHostStandIn.csproj -- --urls "http://127.0.0.1:8866;http://127.0.0.1:8080"
using RennoFen.SmartRetail.AIEngineSDK.StandIn;

AIHostStandIn.Build(args).Run();
