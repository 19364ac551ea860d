/*
 * Lets a Revit pick accept pipes that are not risers and ducts that are not vertical in plan.
 * Pipes are judged by BradaDor.isRiserPipe; ducts are judged by comparing the X and Y of the
 * points GetHYEndPoint returns for indices 0 and 1, and references are always refused.
 */
using System;
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤水平风管和水管
    public class HoriDuctAndPipeFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)//水管
            {
                // A pipe passes unless BradaDor.isRiserPipe reports it as a riser.
                if (!BradaDor.isRiserPipe(elem as Autodesk.Revit.DB.Plumbing.Pipe))//过滤掉立管
                    return true;
            }
            else if (elem is Autodesk.Revit.DB.Mechanical.Duct)
            {
                Autodesk.Revit.DB.LocationCurve curve = ((Element)(elem as Autodesk.Revit.DB.Mechanical.Duct)).Location as Autodesk.Revit.DB.LocationCurve;
                double dVectorX = curve.Curve.GetHYEndPoint(0).X - curve.Curve.GetHYEndPoint(1).X;
                double dVectorY = curve.Curve.GetHYEndPoint(0).Y - curve.Curve.GetHYEndPoint(1).Y;
                // A duct counts as vertical only when both differences are under 0.0001 internal
                // units. Example: (0,0,0) to (0,0,12) is rejected, while (0,0,0) to (10,0,0) gives
                // dx = -10 and passes.
                if (Math.Abs(dVectorX) < 0.0001 && Math.Abs(dVectorY) < 0.0001)//过滤掉平面图上是竖着的风管
                    return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 是否允许选择构件引用
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
        #endregion
    }
}
