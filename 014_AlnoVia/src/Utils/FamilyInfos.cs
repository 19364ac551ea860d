/*
 * Two plain holders that pair a family name with its symbols, one listing symbol ElementIds and
 * the other symbol names. Each constructor starts the list empty so callers can add at once; the
 * name field stays null until set.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace AlnoVia.Utils
{
    public class FamilyInfos
    {
        /// <summary>
        /// 这是构件族名
        /// </summary>
        public string m_FamilyName;

        /// <summary>
        /// 这是获取到的构件族Symbol的Id
        /// </summary>
        public List<ElementId> m_FamilySymbolsId;

        public FamilyInfos()
        {
            m_FamilySymbolsId = new List<ElementId>();
        }
    }

    public class FamilyNameInfos
    {
        /// <summary>
        /// 这是构件族名
        /// </summary>
        public string m_FamilyName;

        /// <summary>
        /// 这是获取到的构件族Symbol的名称
        /// </summary>
        public List<string> m_FamilySymbolsName;

        public FamilyNameInfos()
        {
            m_FamilySymbolsName = new List<string>();
        }
    }
}
