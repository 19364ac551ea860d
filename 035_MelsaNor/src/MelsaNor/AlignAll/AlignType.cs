/*
 * Declares ten alignment modes as a plain enum, valued 0 to 9 in order.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MelsaNor.AlignAll
{
    public enum AlignType { Left, Right, Up, Down, Center, Middle, Vertically, Horizontally, UntangleVertically, UntangleHorizontally };
}
