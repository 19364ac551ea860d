using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace OpeningIndex
{
    /// <summary>
    /// 洞口基本信息
    /// </summary>
    internal class OpeningRegistry
    {
        /// <summary>
        /// Static, so entries persist across calls and across documents.
        /// </summary>
        private static Dictionary<string, List<Element>> s_dicOpenings = new Dictionary<string, List<Element>>();

        /// <summary>
        /// Maps an opening shape name to the highest number found for it.
        /// </summary>
        private static Dictionary<string, int> s_dicOpeningNumbers = new Dictionary<string, int>();

        /// <summary>
        /// 获取已经生成洞口的最大编号
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="type">洞口形状名</param>
        public static int CountOpenings(Document doc, string type)
        {
            // Reset here so the result reflects only the current document.
            s_dicOpeningNumbers.Clear();

            FilteredElementCollector collector = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_GenericModel).
                WhereElementIsNotElementType();

            // One instance is reused for every element. After the loop its m_strOpeningName holds
            // the name from the last element read; the type argument selects the result.
            SeltaZo.OpeningEX.OpeningXData pOpeningXData = new SeltaZo.OpeningEX.OpeningXData();
            if (pOpeningXData != null)
            {
                foreach (Element ele in collector)
                {
                    CollectOpeningInfo(ele, pOpeningXData);
                }

                foreach (var item in s_dicOpeningNumbers.Keys)
                {
                    if (item == type)
                    {
                        return s_dicOpeningNumbers[item];
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// 获取洞口详细信息
        /// 以洞口的名称为键，洞口的编号为值，创建一个字典集合
        /// </summary>
        /// <param name="ele">洞口</param>
        /// <param name="openingXData">洞口扩展数据</param>
        private static Dictionary<string, int> CollectOpeningInfo(Element ele, SeltaZo.OpeningEX.OpeningXData openingXData)
        {
            // Elements without opening extension data are skipped.
            if (!openingXData.ReadOpeningXData(ele))
            {
                return s_dicOpeningNumbers;
            }

            try
            {
                // The name is split on '*' and the second part is parsed as the number. For
                // example, a stored 1 and a name "A*7" become 7. Numbers are kept per shape (the
                // part before '*'); the first name of a shape without a number records 1.
                string[] str_array = openingXData.m_strOpeningName.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                string strShape = openingXData.m_strOpeningName.Split('*')[0];
                int num = 0;
                if (s_dicOpeningNumbers.ContainsKey(strShape))
                {
                    int i = s_dicOpeningNumbers[strShape];
                    if (Int32.TryParse(str_array[1], out num) && num > i)
                    {
                        s_dicOpeningNumbers[strShape] = num;
                    }
                }
                else
                {
                    s_dicOpeningNumbers.Add(strShape, str_array.Length > 1 && Int32.TryParse(str_array[1], out num) ? num : 1);
                }
            }
            catch
            {
                // A name with no '*' part throws here. That element is then not added to
                // s_dicOpenings.
                return s_dicOpeningNumbers;
            }

            if (s_dicOpenings.ContainsKey(openingXData.m_strOpeningName))
            {
                s_dicOpenings[openingXData.m_strOpeningName].Add(ele);
            }
            else
            {
                List<Element> list = new List<Element>();
                list.Add(ele);
                s_dicOpenings.Add(openingXData.m_strOpeningName, list);
            }
            return s_dicOpeningNumbers;
        }


    }
}
