/*
 * Filters a Revit pick to pipe accessories, plumbing fixtures and vertical pipes. Family instances
 * are checked by category first. A Pipe counts as vertical when the points GetHYEndPoint returns
 * for indices 0 and 1 differ by under 0.0001 in both X and Y, and references are refused.
 */
using System;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤水管附件、卫生器具和立管
    public class HYDrainElementFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)  // 水管附件、卫生器具
            {
                BuiltInCategory tempCategory = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if ((int)BuiltInCategory.OST_PipeAccessory == (int)tempCategory ||
                    (int)BuiltInCategory.OST_PlumbingFixtures == (int)tempCategory)
                {
                    return true;
                }
            }

            if (elem is Pipe)    // 立管
            {
                Pipe pipe = elem as Pipe;
                double dVectorX = ((((elem as Pipe).Location) as LocationCurve).Curve).GetHYEndPoint(0).X - (((elem as Pipe).Location) as LocationCurve).Curve.GetHYEndPoint(1).X;
                double dVectorY = ((((elem as Pipe).Location) as LocationCurve).Curve).GetHYEndPoint(0).Y - (((elem as Pipe).Location) as LocationCurve).Curve.GetHYEndPoint(1).Y;
                // The tolerance is in Revit internal units (feet). Example: points (3, 5, 0) and
                // (3, 5, 10) give differences of 0 and 0, so the pipe passes; (0, 0, 0) and (0,
                // 0.001, 10) give a Y difference of 0.001, so it is rejected.
                if (Math.Abs(dVectorX) < 0.0001 && Math.Abs(dVectorY) < 0.0001)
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
