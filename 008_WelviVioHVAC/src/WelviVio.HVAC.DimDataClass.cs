#region
namespace WelviVio.HVAC
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Per-dimension working data; every member starts as null, false or 0.0 until a caller sets
    /// it.
    /// </summary>
    public class DimDataClass
    {
        /// <summary>
        /// Get or Set Field m_line
        /// </summary>
        /// <value>The Field m_line.Value</value>
        /// <returns>The Field m_line.Value</returns>
        public Line m_line { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Get or Set Field m_lineNew
        /// </summary>
        /// <value>The Field m_lineNew.Value</value>
        /// <returns>The Field m_lineNew.Value</returns>
        public Line m_lineNew { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Get or Set Field m_lstLine
        /// </summary>
        /// <value>The Field m_lstLine.Value</value>
        /// <returns>The Field m_lstLine.Value</returns>
        public List<Line> m_lstLine { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Get or Set Field m_refArray
        /// </summary>
        /// <value>The Field m_refArray.Value</value>
        /// <returns>The Field m_refArray.Value</returns>
        public ReferenceArray m_refArray { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Get or Set Field m_elemDirection
        /// </summary>
        /// <value>The Field m_elemDirection.Value</value>
        /// <returns>The Field m_elemDirection.Value</returns>
        public XYZ m_elemDirection { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Get or Set Field m_dMaxDis
        /// </summary>
        /// <value>The Field m_dMaxDis.Value</value>
        /// <returns>The Field m_dMaxDis.Value</returns>
        public double m_dMaxDis { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        //是否为垂直管道
        /// <summary>
        /// Get or Set member variable m_VercialPipe
        /// </summary>
        /// <value>The member variable m_VercialPipe.Value</value>
        /// <returns>The member variable m_VercialPipe.Value</returns>
        public bool m_VercialPipe { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
#endregion
