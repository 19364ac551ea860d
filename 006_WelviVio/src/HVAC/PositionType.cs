/*
 * Names where a marker sits on a run: start, end or intermediate point.
 */
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.HVAC
{
    public enum PositionType
    {
        StartNode = 0,  //起点标记
        EndNode = 1,    //终点标记
        OtherPoint = 2  //中间标记
    }
}
