namespace GlobalProperties
{
    /// <summary>
    /// The string table of the cross-floor transfer form (GlobalProperties.Resources); the table
    /// is not in the sources, so each entry answers with its own name as text.
    /// </summary>
    public static class Resources
    {
        public static string TransformTypeForm_QingXuanZeHuoDuXieQieXingXingShi { get { return "TransformTypeForm_QingXuanZeHuoDuXieQieXingXingShi"; } }
        public static string TransformTypeForm_XuanZeJiBuNengWeiKong { get { return "TransformTypeForm_XuanZeJiBuNengWeiKong"; } }
        public static string TransformTypeForm_zweidurm62cnf3UJcY1 { get { return "TransformTypeForm_zweidurm62cnf3UJcY1"; } }
        public static string TransformType_Title { get { return "TransformType_Title"; } }
        public static string TransformType_m_uiTolerance { get { return "TransformType_m_uiTolerance"; } }
    }
}
