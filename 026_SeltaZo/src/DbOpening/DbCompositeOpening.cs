/*
 * A base class for openings made of several member openings. The cut size joins the members' cut
 * sizes, while the opening size comes from this object's own profile. GetCompositeOpeningData does
 * nothing here and is left for subclasses to fill.
 */
using Autodesk.Revit.DB;
using SeltaZo.Public;
using SeltaZo.OpeningEX;
using System.Collections.Generic;
using System.Windows.Forms;


namespace SeltaZo.DbOpening
{
    public abstract class DbCompositeOpening : DbFamilyOpening
    {
        public List<DbOpeningBase> m_lstDbFamilyOpening;
        
        /// <summary>
        /// Members giving "A" and "B" yield "A; B". An empty list yields an empty string.
        /// </summary>
        public override string GetCutSize(bool bIsFeet)
        {
            string strCutSize = string.Empty;
            for (int i = 0; i < m_lstDbFamilyOpening.Count; ++i)
            {
                strCutSize += m_lstDbFamilyOpening[i].GetCutSize(bIsFeet);
                if (i != m_lstDbFamilyOpening.Count - 1)
                {
                    strCutSize += "; ";
                }
            }

            return strCutSize;
        }

        public override string GetOpeningSize(bool bIsFeet)
        {
            return m_profile.GetOpeningSize(bIsFeet);
        }

        public virtual void GetCompositeOpeningData(List<XYZ> lstPt, Document doc)
        {
        }
    }
}
