/*
 * Holds plain data carriers. FormPipeSectionData keeps three level-type strings with localized
 * defaults, and SectionDimDate exposes static properties for elements, references, font families
 * and arrow types that are shared by every caller.
 */
namespace WelviVio.HVAC
{
    public class FormPipeSectionData
    {
        string _PipeLevelType;
        string _DuctLevelType;
        string _CableTrayLevelType;
        /// <summary>
        /// Pipe defaults to the string for id 2326, while duct and cable tray both default to the
        /// string for id 460; callers can overwrite any of them through the properties.
        /// </summary>
        public FormPipeSectionData()
        {
            _PipeLevelType = LangPackageForHVAC.ApplicationStringSet.GetValueById(2326);
            _DuctLevelType = LangPackageForHVAC.ApplicationStringSet.GetValueById(460);
            _CableTrayLevelType = LangPackageForHVAC.ApplicationStringSet.GetValueById(460);
        }

        public string PipeLevelType
        {
            get { return _PipeLevelType; }
            set { _PipeLevelType = value; }
        }
        public string DuctLevelType
        {
            get { return _DuctLevelType; }
            set { _DuctLevelType = value; }
        }
        public string CableTrayLevelType
        {
            get { return _CableTrayLevelType; }
            set { _CableTrayLevelType = value; }
        }
    }

    /// <summary>
    /// Every member is static, so all instances and callers see the same values until they are
    /// reassigned; the constructor does nothing.
    /// </summary>
    public class SectionDimDate
    {
        public static System.Collections.Generic.List<Autodesk.Revit.DB.Element> Elements { get; set; }
        public static System.Collections.Generic.IList<Autodesk.Revit.DB.Reference> References { get; set; }
        public static Autodesk.Revit.DB.Reference Reference { get; set; }
        public static Autodesk.Revit.DB.Element Element { get; set; }
        public static System.Collections.Generic.List<string> FontFamily { get; set; }
        public static System.Collections.Generic.List<string> ArrowType { get; set; }
        public SectionDimDate()
        {//構造方法
        }
    }
}
