/*
 * Models a transition fitting sized from its previous and host tubes; CalCoefficient does nothing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    public class HYTransition : HYFitting
    {

        public override string Name
        {
            // The label is recomputed from the two end shapes on every read, with one label for
            // matching shapes and another for differing ones, overwriting whatever the setter
            // stored.
            get
            {
                if (m_Size.Shape == m_Size2.Shape)
                    m_Name = "异径管";
                else
                    m_Name = "方圆、圆方管";
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public override void UpdateSize()
        {
            var ptube = GetPreviousTube();
            var htube = GetHostTube();
            if (ptube != null) m_Size = ptube.Size;
            if (htube != null) m_Size2 = htube.Size;
        }

        public override void CalCoefficient()
        {
        }
    }
}
