/*
 * Family load callbacks that Revit consults when a family being loaded already exists in the
 * project.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class HYFamilyOptions : IFamilyLoadOptions
    {
        bool IFamilyLoadOptions.OnFamilyFound(bool familyInUse,
          out bool overwriteParameterValues)
        {
            // Returning true with overwrite set lets the incoming family replace the project's
            // copy and overwrite its parameter values.
            overwriteParameterValues = true;
            return true;
        }

        bool IFamilyLoadOptions.OnSharedFamilyFound(
          Family sharedFamily,
          bool familyInUse,
          out FamilySource source,
          out bool overwriteParameterValues)
        {
            // Returning false stops the shared family from loading, so the project's version is
            // kept.
            overwriteParameterValues = false;
            source = FamilySource.Project;
            return false;
        }
    }
}
