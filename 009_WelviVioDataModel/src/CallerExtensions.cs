using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.Revit
{
    /// <summary>
    /// The BradaDor helpers in the form the data model's callers use them: as methods of the
    /// document and the duct.
    /// </summary>
    public static class BradaDorExtensions
    {
        public static int GetViewPlanScale(this Document doc)
        {
            return BradaDor.GetViewPlanScale(doc);
        }

        public static double GetDuctWidthorDiameter(this Duct duct)
        {
            return BradaDor.GetDuctWidthorDiameter(duct);
        }

        public static double GetDuctHeightorDiameter(this Duct duct)
        {
            return BradaDor.GetDuctHeightorDiameter(duct);
        }

        public static bool ModifyDuctWidthHeight(this Duct duct, int width, int height)
        {
            return BradaDor.ModifyDuctWidthHeight(duct, width, height);
        }
    }
}

namespace WelviVio.LIB
{
    /// <summary>
    /// StringTools.GetStringByteLength in the form the data model's callers use it: as a method of
    /// the string.
    /// </summary>
    public static class StringToolsExtensions
    {
        public static int GetStringByteLength(this string str)
        {
            return StringTools.GetStringByteLength(str);
        }
    }
}
