// Stands in for Revit's RevitAPI.dll (namespaces): Autodesk.Revit.DB.Events is imported by callers that use none of
// its types; the marker keeps the namespace in the assembly.
namespace Autodesk.Revit.DB.Events { internal static class NamespaceMarker { } }
