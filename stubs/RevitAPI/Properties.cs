// Stands in for Revit's RevitAPI.dll (assembly attributes): lets the RevitAPIUI stand-in reach the in-memory model, and
// the example host ask which parameters a read derives.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RevitAPIUI")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RevitHost")]
