/*
 * Holds a result element found through link documents, together with an ElementGeometryPacker. The
 * element, link instance and parent link chain go to the base class. The packer is set once in the
 * constructor.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VelbeNex.ElementSearchUtility.LinkDocumentSuite
{
    public class ResultBeanWithGeometryPacker : BaseLinkDocumentResultBean
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ResultBeanWithGeometryPacker(Element input, ElementGeometryPacker useGeo, RevitLinkInstance inputLink = null, List<RevitLinkInstance> lstParentLinkInstance = null) : base(input, inputLink, lstParentLinkInstance)
        {
            this.UseElementGeometryPacker = useGeo;
        }

        /// <summary>
        /// The setter is private, so the packer stays fixed after construction. It may be null if
        /// the caller passed null.
        /// </summary>
        public ElementGeometryPacker UseElementGeometryPacker { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
    }
}
