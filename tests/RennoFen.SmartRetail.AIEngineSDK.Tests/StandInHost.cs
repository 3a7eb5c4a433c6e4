using Microsoft.AspNetCore.Builder;
using RennoFen.SmartRetail.AIEngineSDK.StandIn;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

// 各引擎的静态设置共用，测试不可并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RennoFen.SmartRetail.AIEngineSDK.Tests
{
    /// <summary>
    /// 在本机空闲端口上启动替身程序，并将各引擎的静态设置指向它
    /// </summary>
    public sealed class StandInHost : IDisposable
    {
        private readonly WebApplication app;

        public int Port { get; }

        public StandInHost(params string[] args)
        {
            // Port 0 lets the OS choose a free port. Caller arguments are appended after the URL
            // option.
            app = AIHostStandIn.Build(new[] { "--urls", "http://127.0.0.1:0" }.Concat(args).ToArray());
            app.StartAsync().GetAwaiter().GetResult();
            // The chosen port is known only after StartAsync, so it is read back from the first
            // bound URL.
            Port = new Uri(app.Urls.First()).Port;
            AIBoxEngine.IPv4Address = AIPythonEngine.IPv4Address = AIRetailBotEngine.IPv4Address = "127.0.0.1";
            AIBoxEngine.PortName = AIPythonEngine.PortName = AIRetailBotEngine.PortName = Port;
        }

        public AIEngineConfig Config(int port = 0) => new AIEngineConfig { Protocol = "http", IPv4Address = "127.0.0.1", PortName = 0 == port ? Port : port };

        /// <summary>
        /// 本机上无人监听的端口
        /// </summary>
        public static int ClosedPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The port is read while the listener holds it. It is then released, so nothing is
            // listening on it when it is returned.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// 写一个临时图片文件
        /// </summary>
        public static string ImageFile(params byte[] content)
        {
            string fileName = Path.GetTempFileName();
            File.WriteAllBytes(fileName, content);
            return fileName;
        }

        public void Dispose()
        {
            // Both calls are awaited synchronously because Dispose cannot be async.
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
