namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Clearance around a rectangular opening, one value per side (XmlUtils.GetRectOutSize).
    /// </summary>
    public class RectOutSize
    {
        public double Top;
        public double Bottom;
        public double Left;
        public double Right;
    }
}
