/*
 * Holds a family name together with the element ids of its types; the constructor starts an empty
 * id list so callers can append straight away.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace TopologySearch.LoopSearch
{
    public class FamilyInfos
    {
        /// <summary>
        /// 族名称
        /// </summary>
        public string m_FamilyName;
        /// <summary>
        /// 族名称下的类型Id
        /// </summary>
        public List<ElementId> m_FamilySymbolsId;

        public FamilyInfos()
        {
            m_FamilySymbolsId = new List<ElementId>();
        }
    }
}
