/*
 * Answers Revit's family-load callbacks by always accepting the incoming family and overwriting
 * the project's existing parameter values, whether or not the family is already in use.
 */
namespace FamilyLoadOptionsSupport
{
	internal class DefaultFamilyLoadOptions : Autodesk.Revit.DB.IFamilyLoadOptions
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
		{
			overwriteParameterValues = true;
			return true;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool OnSharedFamilyFound(global::Autodesk.Revit.DB.Family sharedFamily, bool familyInUse, out global::Autodesk.Revit.DB.FamilySource source, out bool overwriteParameterValues)
		{
			// FamilySource.Family takes the shared nested family from the file being loaded rather
			// than keeping the project's copy.
			source = global::Autodesk.Revit.DB.FamilySource.Family;
			overwriteParameterValues = true;
			return true;
		}
	}
}
