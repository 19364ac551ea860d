using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using SeltaZo.Public;
using WelviVio.LIB;

namespace SeltaZo.DbOpening
{
    /// <summary>
    /// An opening placed as an instance of an opening family: each kind names its family in
    /// LoadOpeningFamily, which finds the family's first symbol in the document, or loads the
    /// family file from the product's family folder when the document does not hold it yet.
    /// </summary>
    public abstract class DbFamilyOpening : DbOpeningBase
    {
        protected string m_strFamilyName = string.Empty;

        public void SetFamilyName(string strFamilyName)
        {
            m_strFamilyName = strFamilyName;
        }

        public string GetFamilyName()
        {
            return m_strFamilyName;
        }

        public virtual bool LoadOpeningFamily(Document doc, ref FamilySymbol familySymbol)
        {
            familySymbol = FindFamilySymbol(doc, m_strFamilyName);
            if (familySymbol != null)
                return true;
            string strFamilyFile = Path.Combine(Product.FamilyLocation, m_strFamilyName + ".rfa");
            Family family;
            if (!File.Exists(strFamilyFile) || !doc.LoadFamily(strFamilyFile, out family) || family == null)
                return false;
            familySymbol = FindFamilySymbol(doc, m_strFamilyName);
            return familySymbol != null;
        }

        private static FamilySymbol FindFamilySymbol(Document doc, string strFamilyName)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(symbol => symbol.Family != null && symbol.Family.Name == strFamilyName);
        }

        /// <summary>
        /// An opening kind that draws no preview of its own shows none.
        /// </summary>
        public override bool CreateOpeningPreviewInstance(out Element elemPreview, PreViewScene preViewScene)
        {
            elemPreview = null;
            return false;
        }
    }
}
