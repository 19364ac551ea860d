namespace SeltaZo.DataEnum
{
    /// <summary>
    /// 创建开洞选择模式
    /// </summary>
    public enum ESelectModel
    {
        ePickBox, //区域选择
        eLevel, //以楼层切分为单个开洞命令
        eProject, //以项目为单个开洞命令
        /// <summary>
        /// eNone is 3 and follows the three real modes.
        /// </summary>
        eNone,
    }
}
