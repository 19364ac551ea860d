namespace WelviVio.HVAC
{
    /// <summary>
    /// Names SetTeeFittingForm stores, compares and hands on: its layout key, the two tee family
    /// types (branch to the left or right), the four placements and its two style buttons.
    /// </summary>
    public static class Define
    {
        public const string HVACSetConnectStyle = "HVACSetConnectStyle";

        public const string HVACHConGoLeft = "横连立管通头 - 左";
        public const string HVACHConGoRight = "横连立管通头 - 右";

        public const string HVACHConRPHC = "HC";
        public const string HVACHConRPVC = "VC";
        public const string HVACHConRPTU = "TU";
        public const string HVACHConRPTD = "TD";

        /// <summary>Shown when no tee diameter is saved; the form accepts whole numbers above zero.</summary>
        public const string HVACHConRPDiameterCommentDefault = "100";

        public const string HVACRevolveX = "BtnRevolveX";
        public const string HVACRevolveY = "BtnRevolveY";
    }
}
