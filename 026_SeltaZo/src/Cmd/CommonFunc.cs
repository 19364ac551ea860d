namespace SeltaZo.Cmd
{
    /// <summary>Attribute names of the opening forms' settings files.</summary>
    public static class CommonFunc
    {
        public const string m_strFormLocationX = "X";
        public const string m_strFormLocationY = "Y";
        public const string m_strDefaultValueName = "DefaultValue";
        public const string m_strDiaTypeAttrName = "DiaType";
    }
}
