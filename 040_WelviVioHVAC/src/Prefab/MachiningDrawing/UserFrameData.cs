/*
 * Holds a frame's length, width, left-right and top-bottom offsets, and insertion point.
 */
using Autodesk.Revit.DB;

namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    public struct UserFrameData
    {
        public double dLength;

        public double dWidth;

        public double dOffsetLR;

        public double dOffsetTB;

        public XYZ ptInsert;
    }
}
