namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Size parameters of the rectangular opening family (read by the opening marks).
    /// </summary>
    public static class DbOpeningRect
    {
        public static string m_strRectHeightPara = "Height";
        public static string m_strRectWidthPara = "Width";
    }

    /// <summary>
    /// Size parameter of the round opening family (read by the opening marks).
    /// </summary>
    public static class DbOpeningCircle
    {
        public static string m_strRadiusName = "Radius";
    }
}
