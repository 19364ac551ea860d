/*
 * Signature for a test that takes a Revit Wall and returns a bool.
 */
using Autodesk.Revit.DB;

namespace AlnoVia.StructurePoleSuit
{
    public delegate bool IfWallMakeWallInfoDelegate(Wall inputWall);
}
