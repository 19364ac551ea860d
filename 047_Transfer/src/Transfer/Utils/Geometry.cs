namespace Transfer.Utils
{
    using Autodesk.Revit.DB;

    /// <summary>
    /// The plane geometry 047 calls as Transfer.Utils.Geometry (no part held it under this name):
    /// all of it is 032's NorvaDor.Geometry, and 011's projection onto a plane.
    /// </summary>
    public class Geometry : NorvaDor.Geometry
    {
        public static XYZ GetProjectPointByPlane(XYZ ptTest, Plane pl)
        {
            return WelviVio.Plumbing.OrderElemsBySpacing.GetProjectPointByPlane(ptTest, pl);
        }
    }
}
