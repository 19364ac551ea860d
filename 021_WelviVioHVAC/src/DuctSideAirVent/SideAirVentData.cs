/*
 * Holds a duct together with a side air vent family instance, plus a copy of the duct's location
 * line taken when the object is built. All three values are read-only afterwards.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

namespace WelviVio.HVAC.DuctSideAirVent
{
    public class SideAirVentData
    {
        public SideAirVentData(Autodesk.Revit.DB.Mechanical.Duct duct, FamilyInstance fam)
        {
            this.this_OriginalDuct = duct;
            this.this_SideAirVentFam = fam;
            Line ductLine = DuctAndSideAirVentUtil.GetDuctLocLine(duct);
            // If GetDuctLocLine gives null, LineDuct stays null, so callers must check it before
            // use.
            if (null != ductLine)
            {
                // Cloning stores a Line object of its own rather than the one the helper returned.
                this.this_LineDuct = ductLine.Clone() as Line;
            }
        }

        public Autodesk.Revit.DB.Mechanical.Duct OriginalDuct
        {
            get { return this_OriginalDuct; }
        }

        public FamilyInstance SideAirVentFam
        {
            get { return this_SideAirVentFam; }
        }

        public Line LineDuct
        {
            get { return this_LineDuct; }
        }

        private Autodesk.Revit.DB.Mechanical.Duct this_OriginalDuct;
        private FamilyInstance this_SideAirVentFam;
        private Line this_LineDuct;
    }
}
