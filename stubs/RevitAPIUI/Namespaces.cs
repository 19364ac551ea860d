// Stands in for Revit's RevitAPIUI.dll (namespaces): declares the namespaces callers import.
namespace Autodesk.Revit.UI { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.UI.Selection { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.UI.Events { internal static class NamespaceMarker { } }
