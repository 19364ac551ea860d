namespace SeltaZo.DataEnum
{
    /// <summary>
    /// 选择的xml文件属于什么项目的变更文件
    /// </summary>
    public enum ESelecteXmlPathForm
    {
        /// <summary>
        /// eDesignInput is 0 and is the default source.
        /// </summary>
        eDesignInput,   //设计输入
        eCreateOpening, //创建开洞
        eCheckOpening,  //修改开洞
    }
}
