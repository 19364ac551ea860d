/*
 * Selection filter passing only elements whose exact runtime type is TextNote.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class TextNoteFilter : BaseFilter<TextNote>
    {
    }
}
