/*
 * Provides two small helper types: a comparer that orders SectionDimData items by where their
 * points project onto a line, and a holder that pairs an element with its document and an optional
 * linked document. The comparer keeps no state between calls. The holder stores whatever callers
 * assign and checks nothing.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

using Transfer.Utils;



namespace WelviVio.HVAC
{     
    //剖面标注竖管数据排序
    public class SectionDimDataSort : IComparer<SectionDimData>
    {
        /// <summary>
        /// Orders by the projection of each PointPro onto secDim1's line made unbound: Y first,
        /// then X, then Z, all with Geometry tolerance.
        /// </summary>
        public int Compare(SectionDimData secDim1,SectionDimData secDim2)
        {
                // The line is cloned before MakeUnbound so that the line stored in secDim1 stays
                // bound. Each call projects both points onto the first argument's line only.
                Autodesk.Revit.DB.Line line = secDim1.Line.Line.Clone() as Line;
                if (line.IsBound)
                {
                    line.MakeUnbound();
                }
                XYZ XYZ1 = line.Project(secDim1.PointPro).XYZPoint;
                XYZ XYZ2 = line.Project(secDim2.PointPro).XYZPoint;
                // Y is compared first, then X, then Z, all with Geometry tolerance. For example,
                // if the projected Y values are equal within tolerance and X1 < X2, the result is
                // -1.
                if (Geometry.LessThan(XYZ1.Y, XYZ2.Y))
                {
                    return -1;
                }
                else
                {
                    if (Geometry.IsEqual(XYZ1.Y, XYZ2.Y))
                    {
                        if (Geometry.LessThan(XYZ1.X, XYZ2.X))
                        {
                            return -1;
                        }
                        else if (Geometry.IsEqual(XYZ1.X, XYZ2.X) && Geometry.LessThan(XYZ1.Z, XYZ2.Z))
                        {
                            return -1;
                        }
                    }
                    
                }
                // A result of 0 needs all three coordinates equal within tolerance. Every other
                // case that did not return -1 above falls through to 1.
                if (Geometry.IsEqual(XYZ1.Y, XYZ2.Y) && Geometry.IsEqual(XYZ1.X, XYZ2.X) && Geometry.IsEqual(XYZ1.Z, XYZ2.Z))
                {
                    return 0;
                }
                return 1;
        }
    }

    #region 关联文档
    /// <summary>
    /// 可能是关联文档，也可能是族文档
    /// </summary>
    public class ElemAndDoc
    {
        private Element _Elem;
        private Document _Doc;
        private LinkedDocument _LinkDoc;

        /// <summary>
        /// 元素
        /// </summary>
        public Element elem { get { return _Elem; } set { _Elem = value; } }
        /// <summary>
        /// 元素所在文档，可能是关联文档，也可能是族文档
        /// </summary>
        public Document Doc { get { return _Doc; } set { _Doc = value; } }
        /// <summary>
        /// 关联文档
        /// </summary>
        public LinkedDocument LinkDoc { get { return _LinkDoc; } set { _LinkDoc = value; } }
    
    }
    #endregion
}
