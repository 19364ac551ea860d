namespace WelviVio.HVAC.LevelIndependentTag
{
    /// <summary>
    /// The family folders (below the family location and version) that the level-independent
    /// tags are loaded from, by LevelIndependentTagOperate.GetFamilySymbolyByName.
    /// </summary>
    public static class LevelIndependentTagBase
    {
        public const string HVAC = nameof(HVAC);
    }
}
