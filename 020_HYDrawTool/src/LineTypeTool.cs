/*
 * Static pass-through wrappers that create or delete a Revit line type by name, handing every
 * argument unchanged to LineTypeCreatUtilityMethod.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelbeNex.ElementCreatUtility;

namespace HYDrawTool
{
    public class LineTypeTool
    {

        /// <summary>
        /// When the caller omits the style type, it defaults to Projection.
        /// </summary>
        public static GraphicsStyle CreateLineType(Document doc, string name, Color color, int widIndex, GraphicsStyleType type = GraphicsStyleType.Projection)
        {
            return LineTypeCreatUtilityMethod.CreateLineType(doc, name, color, widIndex, type);
        }

        public static void DeleteLineType(Document doc, string name)
        {
            LineTypeCreatUtilityMethod.DeleteLineType(doc, name);
        }
    }
}
