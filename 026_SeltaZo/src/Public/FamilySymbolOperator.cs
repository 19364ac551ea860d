using Autodesk.Revit.DB;
using SeltaZo.DbOpening;

namespace AlriNo.Public
{
    /// <summary>
    /// Finds (loading if need be) the family symbol of a family opening before its instance is
    /// placed. The load runs in a transaction of its own, so callers ask before starting theirs.
    /// </summary>
    public class FamilySymbolOperator
    {
        private readonly Document m_doc;

        private readonly DbFamilyOpening m_opening;

        private FamilySymbol m_familySymbol;

        public FamilySymbolOperator(Document doc, DbFamilyOpening opening)
        {
            m_doc = doc;
            m_opening = opening;
        }

        public bool DoCalculate()
        {
            Transaction transaction = new Transaction(m_doc, "Load Opening Family");
            try
            {
                transaction.Start();
                bool bLoaded = m_opening.LoadOpeningFamily(m_doc, ref m_familySymbol);
                transaction.Commit();
                return bLoaded && m_familySymbol != null;
            }
            catch (System.Exception)
            {
                if (transaction.GetStatus() == TransactionStatus.Started)
                    transaction.RollBack();
                return false;
            }
        }

        public FamilySymbol GetFamilySymble()
        {
            return m_familySymbol;
        }
    }
}
