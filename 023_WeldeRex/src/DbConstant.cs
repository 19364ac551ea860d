namespace WeldeRex
{
    /// <summary>
    /// Column names of the MySQL library's family rows (dbFamilies) for the file and the images,
    /// also the names of the parameters that carry them.
    /// </summary>
    public static class DbConstant
    {
        public const string FileCol = "File";
        public const string LargeImgCol = "LargeImg";
        public const string SmallImgCol = "SmallImg";
        public const string TwoDImgCol = "TwoDImg";
    }
}
