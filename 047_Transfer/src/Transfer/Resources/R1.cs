namespace Transfer.Resources
{
    /// <summary>
    /// The string table of the single-floor transfer (Resources.R1); the table is not in the
    /// sources, so each entry answers with its own name as text.
    /// </summary>
    public static class R1
    {
        public static string C1 { get { return "C1"; } }
        public static string C2 { get { return "C2"; } }
        public static string C3 { get { return "C3"; } }
        public static string C4AndC8 { get { return "C4AndC8"; } }
        public static string C5 { get { return "C5"; } }
        public static string C6 { get { return "C6"; } }
        public static string C7 { get { return "C7"; } }
        public static string C9 { get { return "C9"; } }
        public static string M0 { get { return "M0"; } }
        public static string M1 { get { return "M1"; } }
        public static string M12 { get { return "M12"; } }
        public static string M2 { get { return "M2"; } }
        public static string M3 { get { return "M3"; } }
        public static string M6 { get { return "M6"; } }
        public static string M7 { get { return "M7"; } }
        public static string M8 { get { return "M8"; } }
        public static string RevitFileFilter { get { return "RevitFileFilter"; } }
        public static string T1 { get { return "T1"; } }
        public static string T2 { get { return "T2"; } }
        public static string Title { get { return "Title"; } }
    }
}
