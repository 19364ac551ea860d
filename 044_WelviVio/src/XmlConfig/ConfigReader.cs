/*
 * Reads a search-settings XML file whose SearchingPara root holds children keyed by a Type
 * attribute, turning a matching child into keyword strings, BuiltInCategory filter items or the
 * ids of Revit elements in those categories. Each method reloads the file on every call. A
 * separate helper tests whether a point's height in metres lies between two numeric strings.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;


namespace XmlConfig
{
    class ConfigReader
    {
        //获取设置特征值
        public static List<string> ReadEntryAttributes(string type)
        {
            List<string> list = new List<string>();
            XmlDocument doc = new XmlDocument();
            doc.Load(WelviVio.Plumbing.SystemSet.path);
            XmlNodeList root = doc.SelectSingleNode("SearchingPara").ChildNodes;
            foreach (XmlNode subNode in root)
            {
                XmlElement xe = (XmlElement)subNode;
                if (xe.Attributes["Type"].Value == type)
                {
                    // Each matching child adds three strings in this fixed order, so two matches
                    // give six entries and no match gives an empty list.
                    list.Add(xe.Attributes["TypeKeyword"].Value);
                    list.Add(xe.Attributes["TypeName"].Value);
                    list.Add(xe.Attributes["Keyword"].Value);
                }
            }
            return list;
        }

        //按族名称配置的类别获取构件Id
        public static List<ElementId> GetElementIdsByConfig(Document doc, string path)
        {
            XmlDocument doc1 = new XmlDocument();
            doc1.Load(path);//加载Xml文件  
            XmlNodeList root = doc1.SelectSingleNode("SearchingPara").ChildNodes;
            XmlNodeList root1 = null;
            foreach (XmlNode subNode in root)
            {
                XmlElement xe = (XmlElement)subNode;
                // Only the first child whose Type is 族名称 is used; if none matches, root1 stays
                // null and reading its Count throws.
                if (xe.Attributes["Type"].Value == "族名称")
                {
                    root1 = xe.ChildNodes;
                    break;
                }
            }
            int num = root1.Count;
            CategoryModels.CategoryFilterItem[] array = new CategoryModels.CategoryFilterItem[num];
            for (int i = 0; i < num; i++)
            {
                // Each slot is filled before the parse loop, which only assigns Category and would
                // otherwise hit null entries.
                array[i] = new CategoryModels.CategoryFilterItem();
            }
            int j = 0;
            foreach (XmlNode subNode in root1)
            {
                XmlElement xe = (XmlElement)subNode;
                if (j < num)
                {
                    // Category names are matched to BuiltInCategory case-insensitively; a name
                    // that is no member makes Enum.Parse throw.
                    array[j].Category = (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), xe.Attributes["Category"].Value, true);
                    j++;
                }
            }
            List<ElementId> list = new List<ElementId>();
            for (int i = 0; i < num; i++)
            {
                // Ids are appended in config order; a category listed twice yields its elements'
                // ids twice.
                foreach (Element e in WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, array[i].Category))
                {
                    list.Add(e.Id);
                }
            }
            return list;
        }

        //获取构建类型
        public static CategoryModels.CategoryFilterItem[] ReadCategoryFilters(string builtType, string path)
        {
            XmlDocument doc1 = new XmlDocument();
            doc1.Load(path);//加载Xml文件  
            XmlNodeList root = doc1.SelectSingleNode("SearchingPara").ChildNodes;
            XmlNodeList root1 = null;
            foreach (XmlNode subNode in root)
            {
                XmlElement xe = (XmlElement)subNode;
                // Same lookup as GetElementIdsByConfig but keyed by builtType; the first match
                // wins.
                if (xe.Attributes["Type"].Value == builtType)
                {
                    root1 = xe.ChildNodes;
                    break;
                }
            }
            int num = root1.Count;
            CategoryModels.CategoryFilterItem[] array = new CategoryModels.CategoryFilterItem[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = new CategoryModels.CategoryFilterItem();
            }
            int j = 0;
            foreach (XmlNode subNode in root1)
            {
                XmlElement xe = (XmlElement)subNode;
                if (j < num)
                {
                    array[j].Category = (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), xe.Attributes["Category"].Value, true);
                    j++;
                }
            }
            return array;
        }

        //比较构建高度
        public static bool IsElevationInRange(XYZ m_point, string upHeight, string bottomeHeight)//比较构建底部标高
        {
            bool result = false;
            // Z is in Revit's internal feet, so 0.3048 converts it to metres; true when that value
            // is at least upHeight and at most bottomeHeight, e.g. Z = 10 ft gives 3.048 m, in
            // range for "3" and "4".
            if ((m_point.Z * 0.3048) >= Double.Parse(upHeight) && (m_point.Z * 0.3048) <= Double.Parse(bottomeHeight))
            {
                result = true;
            }
            return result;
        }
    }
}
