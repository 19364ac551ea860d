/*
 * Selection filter that accepts only elements whose runtime type is exactly Duct or Pipe, and
 * never accepts references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Runtime.CompilerServices;
using Mechanical = Autodesk.Revit.DB.Mechanical;
using Plumbing = Autodesk.Revit.DB.Plumbing;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// MEP构件过滤器
    /// </summary>
    public class MEPCurveFilter : ISelectionFilter
    {
        /// <summary>
        /// 允许元素
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            Type type = elem.GetType();
            // Exact type equality excludes derived types and any other curve type, such as
            // FlexDuct. Calling GetType on a null element would throw.
            return type == typeof(Mechanical.Duct) || type == typeof(Plumbing.Pipe);
        }
        /// <summary>
        /// 允许引用
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
}
