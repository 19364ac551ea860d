/*
 * Assigns a role to each connector of a vertical cable tray fitting family instance, so other code
 * knows which opening to treat as the end, the tie, the angle or the side. GetConnectorRoles reads
 * the instance's connectors once and sends them to one private classifier chosen by fitting type.
 * Each classifier first looks for a connector whose Z axis is vertical, then uses that connector's
 * origin and its X or Y axis to pick the others. All of them add to the same dictionary that the
 * public method returns.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using PipeAutoConnect.Fitting;
using WelviVio.HVAC.PipeAutoConnect.Utils;

namespace PipeAutoConnect.CableTray
{
    class VerticalFittingConnectorClassifier
    {
        /// <summary>
        /// Builds a new dictionary on every call. A fitting type with no case here returns it
        /// empty. Elbows get a single entry: whichever connector comes first in the list is marked
        /// IsEnd.
        /// </summary>
        public static Dictionary<Connector, ConnectorRole> GetConnectorRoles(VerticalCableTrayFittingType o, FamilyInstance s)
        {
            Dictionary<Connector, ConnectorRole> t = new Dictionary<Connector, ConnectorRole>();
            // The connector order from this call matters: elbows use index 0, and the loops below
            // keep the first or last match.
            List<Connector> u = RevitUtils.GetConduitFittingConnectors(s);

            switch (o)
            {
                case VerticalCableTrayFittingType.LeftDownSideElbow:
                case VerticalCableTrayFittingType.RightDownSideElbow:
                case VerticalCableTrayFittingType.LeftUpSideElbow:
                case VerticalCableTrayFittingType.RightUpSideElbow:
                    t.Add(u[0], ConnectorRole.IsEnd);
                    break;
                case VerticalCableTrayFittingType.VerticalUpTee:
                case VerticalCableTrayFittingType.VerticalDownTee:
                    ClassifyVerticalTee(u, ref t);
                    break;
                case VerticalCableTrayFittingType.VerticalUpSideTee:
                case VerticalCableTrayFittingType.VerticalDownSideTee:
                    ClassifySideTee(u, o, ref t);
                    break;
                case VerticalCableTrayFittingType.VerticalUpCornerTeeA:
                case VerticalCableTrayFittingType.VerticalDownCornerTeeA:
                case VerticalCableTrayFittingType.VerticalUpCornerTeeB:
                case VerticalCableTrayFittingType.VerticalDownCornerTeeB:
                    ClassifyCornerTee(u, o, ref t);
                    break;
                case VerticalCableTrayFittingType.VerticalLeftTee:
                case VerticalCableTrayFittingType.VerticalRightTee:
                    ClassifySideTee(u, o, ref t);
                    break;
                case VerticalCableTrayFittingType.VerticalLeftCross:
                case VerticalCableTrayFittingType.VerticalRightCross:
                    ClassifySideCross(u, ref t);
                    break;
                case VerticalCableTrayFittingType.VerticalUpCrossA:
                case VerticalCableTrayFittingType.VerticalUpCrossB:
                case VerticalCableTrayFittingType.VerticalUpCrossC:
                case VerticalCableTrayFittingType.VerticalDownCrossA:
                case VerticalCableTrayFittingType.VerticalDownCrossB:
                case VerticalCableTrayFittingType.VerticalDownCrossC:
                    ClassifyUpDownCross(u, o, ref t);
                    break;
                case VerticalCableTrayFittingType.VerticalCrossA:
                case VerticalCableTrayFittingType.VerticalCrossB:
                    ClassifyVerticalCross(u, ref t);
                    break;
            }

            return t;
        }

        /// <summary>
        /// Splits connectors into vertical and non-vertical with no early break, so the last
        /// vertical one becomes the tie and the last other one the end. For example, a tee with
        /// openings facing +X, -X and +Z gives tie = +Z and end = whichever horizontal opening is
        /// listed last. If no connector of a kind is found, the variable stays null and
        /// Dictionary.Add throws ArgumentNullException.
        /// </summary>
        private static void ClassifyVerticalTee(List<Connector> o, ref Dictionary<Connector, ConnectorRole> s)
        {
            Connector t = null;
            Connector u = null;

            foreach (Connector w in o)
            {
                // A Z axis equal to plus or minus world Z, within 0.01, counts as vertical in
                // either direction.
                if (w.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) ||
                    w.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    t = w;
                }
                else
                {
                    u = w;
                }
            }

            s.Add(u, ConnectorRole.IsEnd);
            s.Add(t, ConnectorRole.IsTie);
        }

        /// <summary>
        /// Uses the same last-match split as ClassifyVerticalTee, but the fitting type sets which
        /// half gets which role. Any type other than the four checked below adds nothing.
        /// </summary>
        private static void ClassifySideTee(List<Connector> o, VerticalCableTrayFittingType s, ref Dictionary<Connector, ConnectorRole> t)
        {
            Connector u = null;
            Connector v = null;

            foreach (Connector x in o)
            {
                if (x.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) ||
                    x.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    u = x;
                }
                else
                {
                    v = x;
                }
            }

            // Up and down side tees make the horizontal connector the end and the vertical one the
            // angle.
            if (s == VerticalCableTrayFittingType.VerticalUpSideTee ||
                s == VerticalCableTrayFittingType.VerticalDownSideTee)
            {
                t.Add(v, ConnectorRole.IsEnd);
                t.Add(u, ConnectorRole.IsAngle);

                return;
            }

            // Left and right tees swap the roles: the vertical connector becomes the end and the
            // horizontal one the angle.
            if (s == VerticalCableTrayFittingType.VerticalLeftTee ||
                s == VerticalCableTrayFittingType.VerticalRightTee)
            {
                t.Add(u, ConnectorRole.IsEnd);
                t.Add(v, ConnectorRole.IsAngle);
            }
        }

        /// <summary>
        /// Finds three connectors in order, and each search depends on the one before it. It needs
        /// a vertical connector to exist, or u.Origin fails with u still null.
        /// </summary>
        private static void ClassifyCornerTee(List<Connector> o, VerticalCableTrayFittingType s, ref Dictionary<Connector, ConnectorRole> t)
        {
            Connector u = null;
            Connector v = null;
            Connector w = null;

            foreach (Connector y in o)
            {
                if (y.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) ||
                    y.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    u = y;
                    break;
                }
            }

            // Skips anything at the tie's position, then takes the first connector facing along
            // the tie's Y axis, either way.
            foreach (Connector z in o)
            {
                if (z.Origin.IsAlmostEqualTo(u.Origin, 0.01))
                {
                    continue;
                }

                if (z.CoordinateSystem.BasisZ.IsAlmostEqualTo(u.CoordinateSystem.BasisY, 0.01) ||
                    z.CoordinateSystem.BasisZ.IsAlmostEqualTo(-u.CoordinateSystem.BasisY, 0.01))
                {
                    v = z;
                    break;
                }
            }

            // The side connector is the first one at neither of the two positions already used.
            // The identity checks also exclude u and v themselves.
            foreach (Connector aa in o)
            {
                if (aa.Origin.IsAlmostEqualTo(u.Origin, 0.01) || aa.Origin.IsAlmostEqualTo(v.Origin, 0.01) || aa == u || aa == v)
                {
                    continue;
                }

                w = aa;

                break;
            }

            // This condition matches all four corner tee types that GetConnectorRoles sends here.
            if (s == VerticalCableTrayFittingType.VerticalDownCornerTeeA ||
                s == VerticalCableTrayFittingType.VerticalDownCornerTeeB ||
                s == VerticalCableTrayFittingType.VerticalUpCornerTeeA ||
                s == VerticalCableTrayFittingType.VerticalUpCornerTeeB)
            {
                t.Add(v, ConnectorRole.IsEnd);
                t.Add(w, ConnectorRole.IsSide);
                t.Add(u, ConnectorRole.IsTie);
            }
        }

        /// <summary>
        /// Takes the first vertical connector as the angle. The end is the first connector at
        /// another position that faces along the angle's X axis, in either direction.
        /// </summary>
        private static void ClassifySideCross(List<Connector> o, ref Dictionary<Connector, ConnectorRole> s)
        {
            Connector t = null;
            Connector u = null;

            foreach (Connector w in o)
            {
                if (w.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) ||
                    w.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    t = w;
                    break;
                }
            }

            foreach (Connector x in o)
            {
                if (x.Origin.IsAlmostEqualTo(t.Origin, 0.01))
                {
                    continue;
                }

                if (x.CoordinateSystem.BasisZ.IsAlmostEqualTo(t.CoordinateSystem.BasisX, 0.01) ||
                    x.CoordinateSystem.BasisZ.IsAlmostEqualTo(-t.CoordinateSystem.BasisX, 0.01))
                {
                    u = x;
                    break;
                }
            }

            s.Add(u, ConnectorRole.IsEnd);
            s.Add(t, ConnectorRole.IsAngle);
        }

        /// <summary>
        /// The angle is the first vertical connector. The end is the first connector that is
        /// neither at the angle's origin nor vertical.
        /// </summary>
        private static void ClassifyVerticalCross(List<Connector> o, ref Dictionary<Connector, ConnectorRole> s)
        {
            Connector t = null;
            Connector u = null;

            foreach (Connector w in o)
            {
                if (w.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) ||
                    w.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    t = w;
                    break;
                }
            }

            foreach (Connector x in o)
            {
                if (x.Origin.IsAlmostEqualTo(t.Origin, 0.01) ||
                    x.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) ||
                    x.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    continue;
                }

                u = x;
                break;
            }

            s.Add(u, ConnectorRole.IsEnd);
            s.Add(t, ConnectorRole.IsAngle);
        }

        /// <summary>
        /// Picks u, the first vertical connector; then w, the first connector elsewhere that faces
        /// along u's X axis; then v, the first connector at neither position whose own X axis lies
        /// along u's X axis. v depends on both earlier picks.
        /// </summary>
        private static void ClassifyUpDownCross(List<Connector> o, VerticalCableTrayFittingType s, ref Dictionary<Connector, ConnectorRole> t)
        {
            Connector u = null;
            Connector v = null;
            Connector w = null;

            foreach (Connector y in o)
            {
                if (y.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) ||
                    y.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    u = y;
                    break;
                }
            }

            foreach (Connector z in o)
            {
                if (z.Origin.IsAlmostEqualTo(u.Origin, 0.01))
                {
                    continue;
                }

                if (z.CoordinateSystem.BasisZ.IsAlmostEqualTo(u.CoordinateSystem.BasisX, 0.01) ||
                    z.CoordinateSystem.BasisZ.IsAlmostEqualTo(-u.CoordinateSystem.BasisX, 0.01))
                {
                    w = z;
                    break;
                }
            }

            foreach (Connector aa in o)
            {
                if (aa.Origin.IsAlmostEqualTo(u.Origin, 0.01) || aa.Origin.IsAlmostEqualTo(w.Origin, 0.01))
                {
                    continue;
                }

                if (aa.CoordinateSystem.BasisX.IsAlmostEqualTo(u.CoordinateSystem.BasisX, 0.01) ||
                    aa.CoordinateSystem.BasisX.IsAlmostEqualTo(-u.CoordinateSystem.BasisX, 0.01))
                {
                    v = aa;
                    break;
                }
            }

            // Type A crosses use only two roles: w is the end and u the angle, and v is found but
            // left out.
            if (VerticalCableTrayFittingType.VerticalUpCrossA == s ||
                VerticalCableTrayFittingType.VerticalDownCrossA == s)
            {
                t.Add(w, ConnectorRole.IsEnd);
                t.Add(u, ConnectorRole.IsAngle);

                return;
            }

            // B and C crosses use three roles: v is the end, w the side and u the tie.
            if (VerticalCableTrayFittingType.VerticalUpCrossB == s ||
                VerticalCableTrayFittingType.VerticalDownCrossB == s ||
                VerticalCableTrayFittingType.VerticalUpCrossC == s ||
                VerticalCableTrayFittingType.VerticalDownCrossC == s)
            {
                t.Add(v, ConnectorRole.IsEnd);
                t.Add(w, ConnectorRole.IsSide);
                t.Add(u, ConnectorRole.IsTie);
            }
        }

    }
}
