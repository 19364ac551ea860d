using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Connector tests of the duct alignment walk.
    /// </summary>
    public partial class SoldeDexorHelper
    {
        /// <summary>
        /// Whether a fitting's two connectors run straight through: they face opposite ways
        /// (within 0.005 radians).
        /// </summary>
        public bool twoConnectorIsAlign(Connector first, Connector second)
        {
            if (first == null || second == null)
            {
                return false;
            }
            return first.CoordinateSystem.BasisZ.AngleTo(-second.CoordinateSystem.BasisZ) <= 0.005;
        }
    }

    public static class MethodBaseExtension
    {
        /// <summary>The method's parameter names, comma separated (for argument exceptions).</summary>
        public static string GetArgument(this MethodBase method)
        {
            return string.Join(", ", method.GetParameters().Select(o => o.Name));
        }
    }
}
