namespace WeldeRex.MySqlColumns
{
    /// <summary>
    /// Column names of the MySQL family library's family table (familylibdb.dimfamily), as its
    /// insert and update statements name them.
    /// </summary>
    public static class Family
    {
        public const string Name = "Name";
        public const string Image = "Image";
        public const string ParentId = "ParentId";
        public const string Limit = "Limits";
        public const string Version = "Version";
        public const string Description = "Description";
        public const string Guid = "Id";
        public const string Date = "Date";
        public const string KeyName = "FileKeyName";
        public const string Eid1 = "Eid1";
        public const string Eid2 = "Eid2";
        public const string Tag1 = "Tag1";
        public const string Tag2 = "Tag2";
        public const string Check = "Checked";
        public const string Count = "Count";
        public const string UseDate = "UseDate";
    }
}
