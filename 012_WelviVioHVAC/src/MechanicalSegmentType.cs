namespace WelviVio.HVAC
{
    /// <summary>
    /// Rule-group codes of UnifiedModified.GetSegmentRuleFitting/SetSegmentRuleFitting for duct
    /// types (5: rectangular-to-round transitions).
    /// </summary>
    public static class MechanicalSegmentType
    {
        public const int RectangularDuctTransitionCurve = 5;
    }
}
