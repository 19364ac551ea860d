using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// What the duct joins ask of a run beside HYPiping.Pipe.cs: its profile (p022 writes the rest
    /// of this file; its copy holds this member too).
    /// </summary>
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>The run's profile (its start connector's).</summary>
        public ConnectorProfileType Shape
        {
            get { return StartConnector.Connector.Shape; }
        }
    }
}
