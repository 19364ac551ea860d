namespace SystemDiagramNew
{
    /// <summary>
    /// Texts of the legend manager: the titles of the ten legend kinds (in LegendKind order) and
    /// its messages.
    /// </summary>
    internal static class GlobalSetting
    {
        public static readonly string[] LGTitleData =
        {
            "生活给水与排水",
            "冷水系统",
            "热水系统",
            "排水系统",
            "阀体图例",
            "设备标注文字",
            "一般结构构配件",
            "卫生设备",
            "消火栓系统",
            "喷淋系统",
            "请先选择一个图例。",
            "请先选择一个图例。",
            "提示",
            string.Empty, // no caller reads this entry
            "请输入大于 0 的数字。"
        };
    }
}
