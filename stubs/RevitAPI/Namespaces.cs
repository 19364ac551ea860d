// Stands in for Revit's RevitAPI.dll (namespaces): Autodesk.Revit.DB.Events, .Visual, .IFC, .Lighting and .Macros are
// imported by callers that use none of their types; the markers keep the namespaces in the assembly.
namespace Autodesk.Revit.DB.Events { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Visual { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.IFC { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Lighting { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Macros { internal static class NamespaceMarker { } }
