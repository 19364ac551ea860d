namespace WelviVio.Revit
{
    /// <summary>
    /// Fixed texts shared by the system-abbreviation and point-side helpers in BradaDor. The system
    /// names match what GetDuctSystemTypeCH and GetPipeSystemTypeCH return; each QH entry is the
    /// abbreviation text "code^^name" written to the system type.
    /// </summary>
    public static class HYKeyData
    {
        public const string CN = "CN1111111";

        public const string SupplyAir = "送风";
        public const string ReturnAir = "回风";
        public const string ExhaustAir = "排风";
        public const string SupplyAirQH = "SF^^送风";
        public const string ReturnAirQH = "HF^^回风";
        public const string ExhaustAirQH = "PF^^排风";

        public const string 生活给水 = "生活给水";
        public const string 生活废水 = "生活废水";
        public const string 生活热水 = "生活热水";
        public const string 污水 = "污水";
        public const string 废水 = "废水";
        public const string 雨水 = "雨水";
        public const string 通气 = "通气";
        public const string 生活给水QH = "J^^生活给水";
        public const string 生活废水QH = "F^^生活废水";
        public const string 生活热水QH = "RJ^^生活热水";
        public const string 污水QH = "W^^污水";
        public const string 废水QH = "F^^废水";
        public const string 雨水QH = "Y^^雨水";
        public const string 通气QH = "T^^通气";

        /// <summary>
        /// JudgePointLineSite answers inRight, inOnLine or, for the other side, inNeither; callers
        /// test the answer against "左", so inNeither is the left side.
        /// </summary>
        public const string inRight = "右";
        public const string inOnLine = "线上";
        public const string inNeither = "左";
    }
}
