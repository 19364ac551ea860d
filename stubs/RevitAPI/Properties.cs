// Stands in for Revit's RevitAPI.dll (assembly attributes): lets the RevitAPIUI stand-in reach the in-memory model.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RevitAPIUI")]
