/*
 * Holds a family name together with the names of its types as strings; the constructor starts an
 * empty name list ready for appending.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace TopologySearch.LoopSearch
{
    public class FamilyNameInfos
    {
        /// <summary>
        /// 族名称
        /// </summary>
        public string m_FamilyName;
        /// <summary>
        /// 族名称下的类型名称
        /// </summary>
        public List<string> m_FamilySymbolsName;

        public FamilyNameInfos()
        {
            m_FamilySymbolsName = new List<string>();
        }
    }

}
