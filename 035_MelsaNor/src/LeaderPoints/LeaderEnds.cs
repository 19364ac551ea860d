using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MelsaNor.AlignAll;

namespace LeaderPoints
{
    /// <summary>
    /// 剩余引线对齐单元
    /// </summary>
    class LeaderEnds
    {
        /// <summary>
        /// 结束点坐标
        /// </summary>
        private XYZ end;

        /// <summary>
        /// 获取结束点坐标
        /// </summary>
        /// <returns>返回结束点坐标</returns>
        public XYZ GetEnd()
        {
            return end;
        }

        /// <summary>
        /// 设置结束点坐标
        /// </summary>
        /// <param name="value">设置值</param>
        public void SetEnd(XYZ value)
        {
            end = value;
        }

        /// <summary>
        /// 拐点坐标
        /// </summary>
        private XYZ elbow;

        /// <summary>
        /// 获取拐点坐标
        /// </summary>
        /// <returns>返回拐点坐标</returns>
        public XYZ GetElbow()
        {
            return elbow;
        }

        /// <summary>
        /// 设置拐点坐标
        /// </summary>
        /// <param name="value">设置值</param>
        public void SetElbow(XYZ value)
        {
            elbow = value;
        }

        /// <summary>
        /// 重新构建类
        /// </summary>
        /// <param name="leader">Revit Leader元素</param>
        public LeaderEnds(Leader leader)
        {
            // The leader's current end and elbow are copied in, so they can be written back after
            // the note moves.
            SetEnd(leader.End);
            SetElbow(leader.Elbow);
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public LeaderEnds()
        {
            // Zero points are only placeholders. Callers replace them before use whenever a leader
            // exists.
            SetEnd(new XYZ(0, 0, 0));
            SetElbow(new XYZ(0, 0, 0));
        }

        /// <summary>
        /// Tag callers pass a zero elbow because only the end is restored for them.
        /// </summary>
        public LeaderEnds(XYZ endPoint, XYZ elbowPoint)
        {
            SetEnd(endPoint);
            SetElbow(elbowPoint);
        }
    }
}
