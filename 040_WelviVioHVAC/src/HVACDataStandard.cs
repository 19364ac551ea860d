namespace WelviVio.HVAC
{
    /// <summary>
    /// Keys and values FrmPipeAutoConnect writes and reads back in the user setting: whether the
    /// pipes join (yes, no, or auto) and the rise angle.
    /// </summary>
    public static class HVACDataStandard
    {
        public const string mKeyPipeConnected = "PipeConnected";
        public const string mKeyAngleDir = "AngleDir";
        public const string mValueConnectedYes = "Yes";
        public const string mValueConnectedNo = "No";
        public const string mValueConnectedAuto = "Auto";
    }
}
