using Autodesk.Revit.DB;
using WelviVio.Revit;
using System.Collections.Generic;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 族实例转化为曲线类
    /// </summary>
    public class FamilyInstanceToCurves
    {
        /// <summary>
        /// 族实例
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance FInstance { get; set; }
        /// <summary>
        /// 曲线节点集
        /// </summary>
        public List<CurveElementNode> NodeSet { get; set; }
    }

    /// <summary>
    /// 曲线转化为族实例类
    /// </summary>
    public class CurveToFamilyInstances
    {
        /// <summary>
        /// 族实例集
        /// </summary>
        public List<Autodesk.Revit.DB.FamilyInstance> FamilyInstances { get; set; }
        /// <summary>
        /// 曲线节点
        /// </summary>
        public CurveElementNode CurveNode { get; set; }
    }
}
