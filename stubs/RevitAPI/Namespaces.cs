// Stands in for Revit's RevitAPI.dll (namespaces): declares the namespaces callers import.
namespace Autodesk.Revit.DB { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Mechanical { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Plumbing { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Electrical { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Structure { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Architecture { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Analysis { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.ExtensibleStorage { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.DB.Events { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.Creation { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.ApplicationServices { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.Attributes { internal static class NamespaceMarker { } }
namespace Autodesk.Revit.Exceptions { internal static class NamespaceMarker { } }
