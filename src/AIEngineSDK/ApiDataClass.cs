namespace RennoFen.SmartRetail.AIEngineSDK
{
    /// <summary>
    /// 设备信息流程返回类
    /// </summary>
    public class BotDevice
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public string clientID;

        /// <summary>
        /// 设备名称
        /// </summary>
        public string clientName;

        /// <summary>
        /// 引擎版本
        /// </summary>
        public string engine;

        /// <summary>
        /// 设备版本
        /// </summary>
        public string firmware;

        /// <summary>
        /// SDK版本
        /// </summary>
        public string sdk;

        /// <summary>
        /// 设备SN码
        /// </summary>
        public string sn;

        /// <summary>
        /// 同步间隔（s）
        /// </summary>
        public string sync;
    }

    /// <summary>
    /// 设备校准流程返回类
    /// </summary>
    public class BotCalib
    {
        /// <summary>
        /// 顶层坐标X
        /// </summary>
        public int left;

        /// <summary>
        /// 顶层坐标Y
        /// </summary>
        public int top;

        /// <summary>
        /// 识别区域宽度
        /// </summary>
        public int width;

        /// <summary>
        /// 识别区域高度
        /// </summary>
        public int height;
    }

    /// <summary>
    /// 设备内样本流程类
    /// </summary>
    public class BotItem
    {
        /// <summary>
        /// 标签编号
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 标签名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 样本集合
        /// </summary>
        public System.Collections.Generic.List<string> image_id { get; set; }
    }

    /// <summary>
    /// 设备内样本图片流程类
    /// </summary>
    public class BotItemImage
    {
        /// <summary>
        /// 标签编号
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 样本图片编号
        /// </summary>
        public string image_id { get; set; }
    }

    /// <summary>
    /// 识别流程结果类
    /// </summary>
    public class DiscernItem
    {
        /// <summary>
        /// 标签编号
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 标签名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 置信度
        /// </summary>
        public decimal score { get; set; }
    }

    /// <summary>
    /// 识别结果类
    /// </summary>
    public class DiscernResult
    {
        /// <summary>
        /// 识别序列号
        /// </summary>
        public string sid { get; set; }

        /// <summary>
        /// 检索结果
        /// </summary>
        public System.Collections.Generic.List<DiscernItem> items { get; set; }
    }

    /// <summary>
    /// 识别反馈类
    /// </summary>
    public class DiscernFeedback
    {
        /// <summary>
        /// 识别序列号
        /// </summary>
        public string sid { get; set; }

        /// <summary>
        /// 标签编号
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 标签名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 是否正确
        /// </summary>
        public bool intop { get; set; }
    }

    /// <summary>
    /// 中央库同步状态
    /// </summary>
    public class SyncStatus
    {
        /// <summary>
        /// 总数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 最新时间
        /// </summary>
        public System.DateTime Lasttime { get; set; }

        /// <summary>
        /// 状态描述
        /// </summary>
        public string Status_CN { get; set; }
    }

    /// <summary>
    /// 备份/还原数据
    /// </summary>
    public class BackupData
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string filename { get; set; }

        /// <summary>
        /// 0失败/1成功
        /// </summary>
        public int status { get; set; } = 0;
    }

    /// <summary>
    /// 请求结果对象
    /// </summary>
    public class AIRequestData
    {
        /// <summary>
        /// 请求类型
        /// </summary>
        public AIRequestType RequestType;

        /// <summary>
        /// 使用库(0中央库/1用户库/2全部)
        /// </summary>
        public ModelType ModelType = ModelType.Central;

        /// <summary>
        ///  数据通道(0-3/缺省0)
        /// </summary>
        public int ModelChannel = 0;

        /// <summary>
        /// 移除标签类型（0标签/1标签图片）
        /// </summary>
        public RemoveLabelType RemoveLabelType = RemoveLabelType.Label;

        /// <summary>
        /// 激活码(Activation接口有效)
        /// </summary>
        public string ActivationCode;

        /// <summary>
        /// 图像文件全称(Discern/Learning接口有效)
        /// </summary>
        public string ImageFileFullName;

        /// <summary>
        /// 标签编号(Learning/RemoveLabel接口有效)
        /// </summary>
        public string LabelKey;

        /// <summary>
        /// 标签名称(Discern接口有效)
        /// </summary>
        public string LabelName;

        /// <summary>
        /// 移除图片ID(RemoveLabelImage接口有效)
        /// </summary>
        public int LabelImageId = 0;
    }

    /// <summary>
    /// 响应结果对象
    /// </summary>
    public class AIResponseData
    {
        /// <summary>
        /// 请求对象
        /// </summary>
        public AIRequestData RequestData;

        /// <summary>
        /// 响应Code
        /// </summary>
        public AIResponseCode ResponseCode = AIResponseCode.Execution;

        /// <summary>
        /// 响应提示
        /// </summary>
        public string ResponseMessage;

        /// <summary>
        /// 响应原始返回
        /// </summary>
        public string ResponseContent;
    }

    /// <summary>
    /// 识别场景
    /// </summary>
    public enum AIRequestType
    {
        /// <summary>
        /// 联网激活
        /// </summary>
        [System.ComponentModel.Description("联网激活")]
        Activation,

        /// <summary>
        /// 图像识别
        /// </summary>
        [System.ComponentModel.Description("图像识别")]
        Discern,

        /// <summary>
        /// 标签学习
        /// </summary>
        [System.ComponentModel.Description("标签学习")]
        Learning,

        /// <summary>
        /// 查询学习队列
        /// </summary>
        [System.ComponentModel.Description("查询学习队列")]
        QuerySize,

        /// <summary>
        /// 查询标签列表
        /// </summary>
        [System.ComponentModel.Description("查询标签列表")]
        QueryLabels,

        /// <summary>
        /// 删除标签
        /// </summary>
        [System.ComponentModel.Description("删除标签")]
        LabelDelete,

        /// <summary>
        /// 删除标签图片
        /// </summary>
        [System.ComponentModel.Description("删除标签图片")]
        LabelImageRemove,
    }

    /// <summary>
    /// 响应结果类型
    /// </summary>
    public enum AIResponseCode
    {
        /// <summary>
        /// 执行中
        /// </summary>
        [System.ComponentModel.Description("执行中")]
        Execution,

        /// <summary>
        /// 成功
        /// </summary>
        [System.ComponentModel.Description("成功")]
        Success,

        /// <summary>
        /// 失败
        /// </summary>
        [System.ComponentModel.Description("失败")]
        Failure,

        /// <summary>
        /// 错误
        /// </summary>
        [System.ComponentModel.Description("错误")]
        Error,

        /// <summary>
        /// 异常
        /// </summary>
        [System.ComponentModel.Description("异常")]
        Exception,
    }

    /// <summary>
    /// 服务调用模式
    /// </summary>
    public enum AIServiceMode
    {
        /// <summary>
        /// 内置Python服务
        /// </summary>
        [System.ComponentModel.Description("Python")]
        BuiltInPython = 1,

        /// <summary>
        /// 内置Edge服务
        /// </summary>
        [System.ComponentModel.Description("Edge")]
        BuiltInEdge = 2,

        /// <summary>
        /// 外部设备服务
        /// </summary>
        [System.ComponentModel.Description("AIBox")]
        ExternalDevice = 3,
    }

    /// <summary>
    /// 模型类型
    /// </summary>
    public enum ModelType
    {
        /// <summary>
        /// 未知
        /// </summary>
        [System.ComponentModel.Description("未知")]
        Unknown = -1,

        /// <summary>
        /// 中央库模型
        /// </summary>
        [System.ComponentModel.Description("中央库模型")]
        Central = 0,

        /// <summary>
        /// 用户库模型
        /// </summary>
        [System.ComponentModel.Description("用户库模型")]
        User = 1,

        /// <summary>
        /// 全库模型
        /// </summary>
        [System.ComponentModel.Description("中央库+用户库模型")]
        Whole = 2,
    }

    /// <summary>
    /// 移除标签类型
    /// </summary>
    public enum RemoveLabelType
    {
        /// <summary>
        /// 标签
        /// </summary>
        [System.ComponentModel.Description("删除标签")]
        Label,

        /// <summary>
        /// 标签图片
        /// </summary>
        [System.ComponentModel.Description("移除标签指定图片")]
        LabelImage,
    }
}
