namespace Transfer.Utils
{
    /// <summary>
    /// The plane geometry 047 calls as Transfer.Utils.Geometry (no part held it under this name):
    /// all of it is 032's NorvaDor.Geometry.
    /// </summary>
    public class Geometry : NorvaDor.Geometry
    {
    }
}
