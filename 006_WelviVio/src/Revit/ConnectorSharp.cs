/*
 * Exposes four ConnectorProfileType values through static read-only properties, so callers can
 * compare a connector's shape against ConnectorSharp.Round, Rect, Oval or Invalid instead of
 * naming the enum directly.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class ConnectorSharp
    {
        /// <summary>
        /// These backing fields are set once from the enum and never reassigned, since each
        /// property below has only a getter.
        /// </summary>
        private static ConnectorProfileType round = ConnectorProfileType.Round;

        private static ConnectorProfileType rect = ConnectorProfileType.Rectangular;

        private static ConnectorProfileType oval = ConnectorProfileType.Oval;

        private static ConnectorProfileType invalid = ConnectorProfileType.Invalid;

        // 当前拓扑形状为圆形
        public static ConnectorProfileType Round
        {
            get { return round; }
        }

        // 当前拓扑形状为矩形
        public static ConnectorProfileType Rect
        {
            get { return rect; }
        }

        // 当前拓扑形状为椭圆
        public static ConnectorProfileType Oval
        {
            get { return oval; }
        }

        // 当前拓扑形状为无效
        public static ConnectorProfileType Invalid
        {
            get { return invalid; }
        }
    }
}
