namespace PipeConnClass
{
    /// <summary>
    /// Names ConnPipeFrom stores and compares: its layout key, the 120° tee switch values, the
    /// saved style (the ConnectPipeStyle number it writes) and its buttons' names.
    /// </summary>
    internal static class Strings
    {
        public const string FormName_ConnPipeFrom = "ConnPipeFrom";

        public const string Enable = "Enable";
        public const string Disable = "Disable";

        public const string Style_Straight = "0";
        public const string Style_CChuanSan120 = "1";
        public const string Style_CHLei120 = "2";
        public const string Style_Reducing = "3";
        public const string Style_Three120 = "4";

        public const string ButtonStraight_Name = "buttonStraight";
        public const string ButtonCChangeSan120_Name = "buttonCChuanSan120";
        public const string ButtonCHSan120_Name = "buttonCHLei120";
        public const string ButtonReducing_Name = "buttonReducing";
        public const string ButtonThree120_Name = "buttonThree120";
    }
}
