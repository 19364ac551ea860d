namespace TableTools.DataDefine
{
    /// <summary>
    /// The names the material table screens read (settings files, XML tags and attributes, messages). The
    /// part that held them was not shipped: like hidden strings, each answers with its own name.
    /// </summary>
    public partial class MaterialProgramInfos
    {
        public const string TableConfigureFile = "TableConfigureFile";
        public const string MarkGraphicConfigureFile = "MarkGraphicConfigureFile";
        public const string CountNumberConfigureFile = "CountNumberConfigureFile";
        public const string CategoryListFile = "CategoryListFile";
        public const string MarkGraphicCategoryListFile = "MarkGraphicCategoryListFile";
        public const string CountNumberCategoryListFile = "CountNumberCategoryListFile";
        public const string StatisticalCategoryListTag = "StatisticalCategoryListTag";
        public const string BuildtinCategoryListTag = "BuildtinCategoryListTag";
        public const string FamilyCategoryPropertyGroupTag = "FamilyCategoryPropertyGroupTag";
        public const string CategoryAttrib = "CategoryAttrib";
        public const string AttributeNameAttrib = "AttributeNameAttrib";
        public const string CheckIniFileReadError = "CheckIniFileReadError";
        public const string CheckNoSelectedCategory = "CheckNoSelectedCategory";
        public const string CheckNoDataTable = "CheckNoDataTable";
        public const string CheckNoInputName = "CheckNoInputName";
    }
}
