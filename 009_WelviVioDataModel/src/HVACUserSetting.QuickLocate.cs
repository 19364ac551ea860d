namespace WelviVio.DataModel
{
    /// <summary>
    /// Node names of the quick-locate (section dimension) settings that FormQuickLocate reads and
    /// writes through ReadValue and WriteValue; each node is named as its member.
    /// </summary>
    public partial class HVACUserSetting
    {
        public string LocateDimPoint => nameof(LocateDimPoint);

        public string LocateDimFontFamily => nameof(LocateDimFontFamily);

        public string LocateDim => nameof(LocateDim);
    }
}
