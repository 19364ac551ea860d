/*
 * Answers Revit's duplicate type names callback by aborting, so an operation that meets clashing
 * type names is cancelled.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace DuplicateTypeNames
{
    /// <summary>
    /// Revit calls this handler when copied types clash with type names already in the destination
    /// document.
    /// </summary>
    internal class DuplicateTypeNamesResolver : Autodesk.Revit.DB.IDuplicateTypeNamesHandler
    {
        /// <summary>
        /// 问题：提示重复命名并且取消导入
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Autodesk.Revit.DB.DuplicateTypeAction OnDuplicateTypeNamesFound(Autodesk.Revit.DB.DuplicateTypeNamesHandlerArgs d)
        {
            // The args are never read, so every clash gets Abort, whatever types are involved.
            return Autodesk.Revit.DB.DuplicateTypeAction.Abort;
        }
    }
}
