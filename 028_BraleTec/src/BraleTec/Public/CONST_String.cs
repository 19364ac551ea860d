namespace BraleTec.Public
{
    /// <summary>
    /// Fixed names of the part: the temporary red line style CmdDrivepipeDim draws its cross marker with
    /// (the name 033's copy of the command gives it).
    /// </summary>
    public static class CONST_String
    {
        public const string strLineTypeName = "开洞标记线";
    }
}
