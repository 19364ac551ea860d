/*
 * Plain data holder for one family type in the Revit document: its ElementId, name, grouped naming
 * path, thumbnail and two lists of parameter names. The fields are public and unchecked. The
 * constructor empties the strings and lists and leaves m_SymbolId and m_Image null.
 */
namespace TableTools.DataDefine
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// 每个族信息
    /// </summary>
    public class SymbolTypeHeadInfos
    {
        // 族类型ID
        public ElementId m_SymbolId;

        // 族类型名称
        public string m_Name;

        // 族实例命名路径「包含分组」
        public string m_DbPath;

        // 缩略图
        public Image m_Image;

        // 当前族所有参数名称「1：最原始的名」
        public List<string> m_ColNames;

        // 当前族所有参数名称「2：修改后名称 映射1」
        public List<string> m_ColMapping;

        public SymbolTypeHeadInfos()
        {
            m_Name = "";
            m_DbPath = "";
            m_ColNames = new List<string>();
            m_ColMapping = new List<string>();
        }
    };
}
