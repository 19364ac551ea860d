// Stands in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI): the external command contract that
// DBService's CmdDbConfig implements, with only what its callers use.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public partial class UIApplication
    {
    }

    public partial class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }
}
