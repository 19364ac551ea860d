using WelviVio.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 系统选取过滤器
    /// </summary>
    public class SystemFilter : ISelectionFilter
    {
        /// <summary>
        /// 系统
        /// </summary>
        private MEPSystem system;
        /// <summary>
        /// 系统分类
        /// </summary>
        private MEPSystemClassification systemClass;
        /// <summary>
        /// 系统名称
        /// </summary>
        private string systemName;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="system"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SystemFilter(MEPSystem system)
        {
            // SystemClass and SystemName are never set in this class, so they keep their defaults.
            this.System = system;
        }
        /// <summary>
        /// 系统
        /// </summary>
        public MEPSystem System
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.system; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.system = value; }
        }
        /// <summary>
        /// 系统分类
        /// </summary>
        public MEPSystemClassification SystemClass
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.systemClass; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { this.systemClass = value; }
        }
        /// <summary>
        /// 系统名称
        /// </summary>
        public string SystemName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.systemName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { this.systemName = value; }
        }
        /// <summary>
        /// 允许元素
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // With no system set, nothing can be picked.
            if (this.System == null)
            {
                return false;
            }
            // An element is allowed if any of its connectors belongs to this system, compared by
            // id. Connectors without a system are skipped.
            return elem.GetConnectors().Contains(a => a.MEPSystem != null && a.MEPSystem.Id == this.System.Id);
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
            // Picking references such as faces or edges is always refused, so only whole elements
            // can be selected.
            return false;
        }
    }
}
