namespace SPCommonFuncs
{
    /// <summary>
    /// The jig's texts (transaction names, file names, messages). Their table was not shipped:
    /// each text answers with its own key.
    /// </summary>
    public static class SPRevitCommonFunc
    {
        public static string GetWord(int key)
        {
            return key.ToString();
        }
    }
}
