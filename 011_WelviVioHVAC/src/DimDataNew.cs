/*
 * Bundles a Revit element with a vertical-pipe flag, an ObmeMex line and a point. It also supplies
 * a comparer that orders points by Y, then X, then Z, using the tolerance checks in Geometry.
 */
using WelviVio.Revit;
using System.Collections.Generic;
using Transfer;
using Transfer.Utils;
using Autodesk.Revit.DB;

namespace WelviVio.HVAC
{
    public class DimDataNew
    {
        private Element m_Ele;

        public Element Element
        {
            get { return m_Ele; }
            set { m_Ele = value; }
        }

        private bool Ver;

        public bool VercialPipe
        {
            get { return Ver; }
            set { Ver = value; }
        }
        private ObmeMex m_Line;

        public ObmeMex Line
        {
            get { return m_Line; }
            set { m_Line = value; }
        }
        private XYZ _PointPro;

        public XYZ PointPro
        {
            get { return _PointPro; }
            set { _PointPro = value; }
        }
        public DimDataNew() { }
    }
    public class PointSort : IComparer<XYZ>
    {
        /// <summary>
        /// Returns -1, 0 or 1 from the first coordinate that differs beyond tolerance. For example,
        /// (2,3,0) sorts before (1,5,0) because Y decides first.
        /// </summary>
        public int Compare(XYZ x, XYZ y)
        {
            // If either point is null, the method falls through to 0, so a null compares as equal
            // to any point.
            if (x != null && y != null)
            {
                if ((Geometry.LessThan(x.Y, y.Y)))
                {
                    return -1;
                }
                else if (Geometry.IsEqual(x.Y, y.Y))
                {
                    if ((Geometry.LessThan(x.X, y.X)))
                    {
                        return -1;
                    }
                    else if (Geometry.IsEqual(x.X, y.X))
                    {
                        // Z decides only when both Y and X match within tolerance. When all three
                        // match, control falls through to the final return of 0.
                        if ((Geometry.LessThan(x.Z, y.Z)))
                        {
                            return -1;
                        }
                        else if (!Geometry.IsEqual(x.Z, y.Z))
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
