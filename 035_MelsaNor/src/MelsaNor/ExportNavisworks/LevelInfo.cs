namespace MelsaNor.ExportNavisworks
{
    /// <summary>
    /// One row of the level table of ExportSettingForm: whether the level is exported, its name,
    /// and the bottom and top elevations with their offsets (feet).
    /// </summary>
    public class LevelInfo
    {
        public bool m_Sel;
        public string m_FloorName;
        public double m_BottomElevation;
        public double m_BottomOffset;
        public double m_TopElevation;
        public double m_TopOffset;

        public LevelInfo(bool sel, string floorName, double bottomElevation, double bottomOffset, double topElevation, double topOffset)
        {
            m_Sel = sel;
            m_FloorName = floorName;
            m_BottomElevation = bottomElevation;
            m_BottomOffset = bottomOffset;
            m_TopElevation = topElevation;
            m_TopOffset = topOffset;
        }
    }
}
