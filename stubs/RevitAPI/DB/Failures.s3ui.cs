// Stands in for Revit's RevitAPI.dll (failure handling, Autodesk.Revit.DB): what the FailuresProcessing event
// arguments hand out. Partial additions by s3ui; s3core owns these types (Failures.cs): at merge delete this file.
namespace Autodesk.Revit.DB
{
	public enum FailureProcessingResult
	{
		Continue = 0,
		ProceedWithRollBack = 1,
		ProceedWithCommit = 2,
		WaitForUserInput = 3
	}

	public partial class FailuresAccessor
	{
	}
}
