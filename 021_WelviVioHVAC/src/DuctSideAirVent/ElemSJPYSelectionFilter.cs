/*
 * Lets a Revit pick operation accept only pipes, ducts, conduits and cable trays. Unless the
 * filter was built with vertical selection enabled, it also rejects any of these that
 * WelviVio.Revit.BradaDor.isRiserPiping flags. Picking of sub-element references is always
 * refused.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC.DuctSideAirVent
{
    public class ElemSJPYSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Elements of any other class skip this block and end up rejected by the final return.
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe || elem is Autodesk.Revit.DB.Mechanical.Duct || elem is Autodesk.Revit.DB.Electrical.Conduit || elem is Autodesk.Revit.DB.Electrical.CableTray)
            {
                // With bSelVert set, the riser check is skipped, so vertical runs are accepted as
                // well.
                if (this.bSelVert == true)
                {
                    return true;
                }
                else if (WelviVio.Revit.BradaDor.isRiserPiping(elem) == false)
                {
                    return true;
                }
            }
            return false;
            
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false means faces, edges and points can never be picked, so only whole
            // elements pass.
            return false;
        }
        public ElemSJPYSelectionFilter(bool bIsSelVert = false)
        {
            this.bSelVert = bIsSelVert;
        }
        
        public bool bSelVert;
    }
}
