/*
 * Holds a drawing frame's name, number, sign and title bar names, size name, style, type, length,
 * width and remark.
 */
namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    public struct DrawingFrameData
    {
        public string sDrawingName;

        public string sDrawingNum;

        public string sDrawSignBarName;

        public string sTitleBarName;

        public string sDrawingSizeName;

        public string sDrawingStyle;

        public string sDrawingType;

        public double dDrawingLength;

        public double dDrawingWidth;

        public string sDrawingRemark;
    }
}
