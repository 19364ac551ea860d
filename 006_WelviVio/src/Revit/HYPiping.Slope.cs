using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>
        /// The two ends of a sloped piping, the lower first, so [0] - [1] points down the slope
        /// (the way a slope arrow points); on a level piping the start comes first.
        /// </summary>
        public List<XYZ> GetSlopPipeEndPoint()
        {
            XYZ start = StartConnector.Origin;
            XYZ end = EndConnector.Origin;
            return end.Z < start.Z ? new List<XYZ> { end, start } : new List<XYZ> { start, end };
        }
    }
}
