/*
 * Describes where a lamp sits along a wall curve: its distance to the left endpoint and to the
 * right endpoint, a vector toward each side, and the curve itself. There is no constructor or
 * check, so both lengths start at 0 and the vectors and curve start null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace WelviVio.LIB
{
    //灯具到两端点位置
    public class RoomLightEquipmentWallInfo
    {
        //灯具到左侧端点的长度
        private double _leftLength;
        //灯具到右侧端点的长度
        private double _rightLength;
        //左侧向量
        private XYZ _leftVector;
        //右侧向量
        private XYZ _rightVector;
        //曲线
        private Curve _curve;

        //灯具到左侧端点的长度
        public double LeftLength
        {
            // Nothing ties the two lengths to the curve's length; callers keep them consistent.
            set { _leftLength = value; }
            get { return _leftLength; }
        }

        //灯具到右侧端点的长度
        public double RightLength
        {
            set { _rightLength = value; }
            get { return _rightLength; }
        }

        //左侧向量
        public XYZ LeftVector
        {
            set { _leftVector = value; }
            get { return _leftVector; }
        }

        //右侧向量
        public XYZ RightVector
        {
            set { _rightVector = value; }
            get { return _rightVector; }
        }

        //曲线
        public Curve Curve
        {
            set { _curve = value; }
            get { return _curve; }
        }

    }
}
