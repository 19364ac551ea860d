/*
 * Two equality comparers treat Revit connectors, or bare XYZ points, as equal when their positions
 * coincide within RevitElementExtension.PointEqualTol, for use in LINQ Distinct, dictionaries or
 * hash sets.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    public class ConnectorPositionEquality : IEqualityComparer<Connector>
    {
        #region IEqualityComparer<Connector> 成员

        public bool Equals(Connector c1, Connector c2)
        {
            // Equality is by Origin only, so connectors on different elements at the same spot
            // count as equal; both arguments must be non-null.
            return c1.Origin.IsAlmostEqualTo(c2.Origin, RevitElementExtension.PointEqualTol);
        }
        
        public int GetHashCode(Connector obj)
        {
            return obj?.ToString().GetHashCode() ?? 0;
        }
        #endregion
    }

    public class XYZEquality : IEqualityComparer<XYZ>
    {
        #region IEqualityComparer<XYZ> 成员

        public bool Equals(XYZ xyz1, XYZ xyz2)
        {
            return xyz1.IsAlmostEqualTo(xyz2, RevitElementExtension.PointEqualTol);
        }

        public int GetHashCode(XYZ obj)
        {
            // Every point hashes to 0, so hash-based collections compare each pair through the
            // tolerance-based Equals.
            return 0;
        }
        #endregion
    }
}
