namespace RennoFen.SmartRetail.AIEngineSDK
{
    /// <summary>
    /// Value type, so AIEngineSDK keeps its own copy and later changes to the caller's copy do not
    /// reach it. Protocol must be exactly "https" to register the certificate callback; "HTTPS"
    /// does not. IPv4Address is also the only host the callback accepts when validation fails.
    /// </summary>
    public struct AIEngineConfig
    {
        //AI Engine环境信息特征码文件名[包括文件扩展名]
        public string EnvFileName { get; set; }

        //AI Engine激活时的服务器IMEI码文件名[包括文件扩展名]
        public string ServFileName { get; set; }

        //AI Engine激活时生成的授权码文件名[包括文件扩展名]
        public string KeygenFileName { get; set; }

        /// <summary>
        /// AI Engine启动模式：单轨道或双轨道
        /// </summary>
        public AIServiceMode ServiceMode { get; set; }

        /// <summary>
        /// 默认通讯协议
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// AI Engine服务IP地址
        /// </summary>
        public string IPv4Address { get; set; }

        /// <summary>
        /// AI Engine服务端口号
        /// </summary>
        public int PortName { get; set; }

        /// <summary>
        /// 指定操作的模型通道[识别、添加标签、添加图片]
        /// </summary>
        public int ModelChannel { get; set; }

        /// <summary>
        /// AI Engine访问超时时间变量
        /// </summary>
        public int TimeOut { get; set; }

        /// <summary>
        /// D500识别阈值 普通门槛 Top1
        /// </summary>
        public decimal DiscernTop1Threshold { get; set; }

        /// <summary>
        /// D500识别阈值 隐藏门槛
        /// </summary>
        public decimal DiscernHiddenThreshold { get; set; }

        /// <summary>
        /// D500识别阈值 检测权重区起点
        /// </summary>
        public decimal DiscernSectionStart { get; set; }

        /// <summary>
        /// D500识别阈值 检测权重区终点
        /// </summary>
        public decimal DiscernSectionEnd { get; set; }

        /// <summary>
        /// AI识别结果对比成功达到的次数
        /// </summary>
        public int EqualCompareCounts { get; set; }
    }
}
