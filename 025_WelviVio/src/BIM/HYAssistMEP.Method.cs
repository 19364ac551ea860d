/*
 * Copies each connected pipe connector's radius onto the connectors of other elements joined to
 * it, so attached fittings follow a change in pipe size.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.MEP;

namespace WelviVio.BIM
{
    public class HYAssistMEP
    {
        /// <summary>
        /// 跟随管调整管件
        /// </summary>
        /// <param name="pipe"></param>
        public static void UpdateFitByPipe(Pipe pipe)
        {
            foreach (Connector con in pipe.ConnectorManager.Connectors)
            {
                if (con.IsConnected == true)
                {
                    // The owner-id check skips the pipe's own connectors, so only other elements
                    // change. The 1e-6 tolerance avoids rewriting a radius that already matches,
                    // for example 0.25 against 0.2500000001.
                    foreach (Connector conRef in con.AllRefs)
                    {
                        if (conRef == null) continue;
                        if (conRef.Owner.Id.Equals(con.Owner.Id)) continue;
                        if (conRef.ConnectorType == ConnectorType.Curve
                            || conRef.ConnectorType == ConnectorType.End
                            || conRef.ConnectorType == ConnectorType.Physical)
                        {
                            if (!HYMathUtility.IsEqual(conRef.Radius, con.Radius, 1e-6))
                                conRef.Radius = con.Radius;
                        }
                    }
                }
            }
        }
    }
}
