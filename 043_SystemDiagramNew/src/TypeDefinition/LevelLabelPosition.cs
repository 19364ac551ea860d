/*
 * Declares three label positions; Null is 0, so an unset field defaults to it.
 */
using Autodesk.Revit.DB;

namespace SystemDiagramNew.TypeDefinition
{
    public enum LevelLabelPosition {Null,Start,End}
}
