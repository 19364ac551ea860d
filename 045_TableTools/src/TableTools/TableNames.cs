namespace TableTools
{
    /// <summary>
    /// Names the table tools read whose part was not shipped: like hidden strings, each answers with its
    /// own name.
    /// </summary>
    public static class ExternalInterface
    {
        public const string TheName = "TheName";
    }

    /// <summary>The legend group's stored flag: SchemaStorage writes it as the field "bHas".</summary>
    public static class Constant_TABLE
    {
        public const string ModelGroupHasHyLibData = "bHas";
    }

    public static class TableTools_Global
    {
        public const string GROUPTYPE_TABLE_PREFIX = "GROUPTYPE_TABLE_PREFIX";
    }
}

namespace TableTools.Kits
{
    /// <summary>The text of an empty choice (not shipped: it answers with its own name).</summary>
    public static class MSG
    {
        public const string NULL = "NULL";
    }
}

namespace Tables
{
    /// <summary>The graph paper directory's key names and message (not shipped: each answers with its own name).</summary>
    public static class TableDefine
    {
        public const string TypeMark = "TypeMark";
        public const string Name = "Name";
        public const string ExceptionMsgGraphsTableError = "ExceptionMsgGraphsTableError";
    }
}

namespace Assist
{
    /// <summary>The table tools' hidden strings: each answers with its key.</summary>
    public static class CommonData
    {
        public static string TExt(int key)
        {
            return key.ToString();
        }
    }
}
