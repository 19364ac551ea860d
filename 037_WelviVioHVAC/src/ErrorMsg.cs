namespace WelviVio.LIB
{
    /// <summary>Error messages of the family data forms; each answers with its own key.</summary>
    public static class ErrorMsg
    {
        public const string WriteDataFail = "WriteDataFail";
    }
}
