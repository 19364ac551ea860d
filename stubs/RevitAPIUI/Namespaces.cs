// Stands in for Revit's RevitAPIUI.dll (namespaces): Autodesk.Revit.UI.Events is imported by callers; the marker keeps
// the namespace in the assembly until its event types are written.
namespace Autodesk.Revit.UI.Events { internal static class NamespaceMarker { } }
