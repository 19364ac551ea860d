/*
 * Reads and writes the sprinkler layout, connection type, vertical pipe length and pipe fitting
 * settings held in an XML settings document. Every getter reads node text from the in-memory doc
 * with XMLOperating.GetNodeText, addressed by a section name and a child name. Every setter writes
 * through XMLOperating.EditNodeText to curfilePath. Each Write method has a matching Get that uses
 * the same section and child keys, so renaming a key on one side needs the same change on the
 * other. Numeric getters parse without a fallback, except GetDrawVerticalPipeLength, which
 * substitutes defaults when reading fails.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WelviVio.LIB;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// Builds a LayAreaParameter from the LaySprinklersArea section. Any text that int.Parse or
        /// double.Parse rejects makes the whole call throw, so no partly filled object is ever
        /// returned. Danger is the only field kept as raw text.
        /// </summary>
        public LayAreaParameter GetLaySprinklersArea()
        {
            LayAreaParameter lmPara = new LayAreaParameter();
            lmPara.RowCount = int.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersArea", "RowCount"));
            lmPara.ColCount = int.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersArea", "ColCount"));
            // double.Parse uses the current culture, as does the ToString in
            // WriteLaySprinklersArea, so values round-trip only while both sides run under the
            // same culture.
            lmPara.Ratio = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersArea", "Ratio"));
            lmPara.RowDistance = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersArea", "RowDistance"));
            lmPara.ColDistance = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersArea", "ColDistance"));
            lmPara.RowDistanceSide = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersArea", "RowDistanceSide"));
            lmPara.ColDistanceSide = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersArea", "ColDistanceSide"));
            lmPara.Danger = XMLOperating.GetNodeText(doc, "LaySprinklersArea", "Danger");//火灾危险等级
            lmPara.LimitFlag = int.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersArea", "LimitFlag"));
            return lmPara;
        }
        /// <summary>
        /// Writes through curfilePath rather than the doc used for reading. Changes show up
        /// in the Get methods only if both refer to the same data.
        /// </summary>
        public void WriteLaySprinklersArea(LayAreaParameter lmPara)
        {
            // The keys match those read in GetLaySprinklersArea one for one. Danger is written as
            // is, and every other field goes through ToString.
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "RowCount", lmPara.RowCount.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "ColCount", lmPara.ColCount.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "Ratio", lmPara.Ratio.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "RowDistance", lmPara.RowDistance.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "ColDistance", lmPara.ColDistance.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "RowDistanceSide", lmPara.RowDistanceSide.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "ColDistanceSide", lmPara.ColDistanceSide.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "Danger", lmPara.Danger);//火灾危险等级
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersArea", "LimitFlag", lmPara.LimitFlag.ToString());
        }
        /// <summary>
        /// Reads the same field layout as GetLaySprinklersArea but from the LaySprinklersLingXing
        /// section, so the two layouts keep independent values in the same LayAreaParameter shape.
        /// </summary>
        public LayAreaParameter GetLaySprinklersLingXing()
        {
            LayAreaParameter lmPara = new LayAreaParameter();
            lmPara.RowCount = int.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "RowCount"));
            lmPara.ColCount = int.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "ColCount"));
            lmPara.Ratio = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "Ratio"));
            lmPara.RowDistance = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "RowDistance"));
            lmPara.ColDistance = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "ColDistance"));
            lmPara.RowDistanceSide = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "RowDistanceSide"));
            lmPara.ColDistanceSide = double.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "ColDistanceSide"));
            lmPara.Danger = XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "Danger");//火灾危险等级
            lmPara.LimitFlag = int.Parse(XMLOperating.GetNodeText(doc, "LaySprinklersLingXing", "LimitFlag"));
            return lmPara;
        }
        /// <summary>
        /// Counterpart of GetLaySprinklersLingXing, using the same nine child keys under
        /// LaySprinklersLingXing.
        /// </summary>
        public void WriteLaySprinklersLingXing(LayAreaParameter lmPara)
        {
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "RowCount", lmPara.RowCount.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "ColCount", lmPara.ColCount.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "Ratio", lmPara.Ratio.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "RowDistance", lmPara.RowDistance.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "ColDistance", lmPara.ColDistance.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "RowDistanceSide", lmPara.RowDistanceSide.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "ColDistanceSide", lmPara.ColDistanceSide.ToString());
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "Danger", lmPara.Danger);//火灾危险等级
            XMLOperating.EditNodeText(curfilePath, "LaySprinklersLingXing", "LimitFlag", lmPara.LimitFlag.ToString());
        }

        /// <summary>
        /// Type is parsed as an int and Distance as a double. Both must be present and numeric, or
        /// the call throws.
        /// </summary>
        public ConnectionTypeParam GetConnectionType()
        {
            ConnectionTypeParam ConnPara = new ConnectionTypeParam();
            ConnPara.Type = int.Parse(XMLOperating.GetNodeText(doc, "ConnectionType", "Type"));
            ConnPara.Distance = double.Parse(XMLOperating.GetNodeText(doc, "ConnectionType", "Distance"));
            return ConnPara;
        }
        public void WriteConnectionType(ConnectionTypeParam ConnPara)
        {
            XMLOperating.EditNodeText(curfilePath, "ConnectionType", "Type", ConnPara.Type.ToString());
            XMLOperating.EditNodeText(curfilePath, "ConnectionType", "Distance", ConnPara.Distance.ToString());
        }

        /// <summary>
        /// Type and Align share the TerminalConnectionType section as sibling children. Both are
        /// returned as unparsed strings.
        /// </summary>
        public string GetTerminalConnectionType()
        {
            return XMLOperating.GetNodeText(doc, "TerminalConnectionType", "Type");
        }
        public void WriteTerminalConnectionType(string text)
        {
            XMLOperating.EditNodeText(curfilePath, "TerminalConnectionType", "Type", text);
        }

        public string GetTerminalAlignType()
        {
            return XMLOperating.GetNodeText(doc, "TerminalConnectionType", "Align");
        }
        public void WriteTerminalAlignType(string text)
        {
            XMLOperating.EditNodeText(curfilePath, "TerminalConnectionType", "Align", text);
        }

        /// <summary>
        /// Returned as raw text; callers interpret the value.
        /// </summary>
        public string GetFloorPipeConnType()
        {
            return XMLOperating.GetNodeText(doc, "FloorPipeConnType", "Type");
        }
        public void WriteFloorPipeConnType(string text)
        {
            XMLOperating.EditNodeText(curfilePath, "FloorPipeConnType", "Type", text);
        }

        /// <summary>
        /// Maps a size bound to a vertical pipe length. Keys 50, 100, 199, 200 and 300 pair with
        /// the matching 小于…mm_0 nodes, and key 1000000 pairs with 大于300mm_0.
        /// </summary>
        public Dictionary<int, double> GetDrawVerticalPipeLength()
        {
            Dictionary<int, double> dict = new Dictionary<int, double>();
            // If any of the six reads or conversions throws, the entries already added are cleared
            // and all six defaults are used, so callers always get the same six keys. For example,
            // if 小于200mm_0 fails to convert after 50, 100 and 199 were read, the result becomes
            // 160, 260, 300, 400, 500, 500.
            try
            {
                dict.Add(50, Convert.ToDouble(XMLOperating.GetNodeText(doc, "DrawVerticalPipeLength", "小于50mm_0")));
                dict.Add(100, Convert.ToDouble(XMLOperating.GetNodeText(doc, "DrawVerticalPipeLength", "小于100mm_0")));
                dict.Add(199, Convert.ToDouble(XMLOperating.GetNodeText(doc, "DrawVerticalPipeLength", "小于199mm_0")));
                dict.Add(200, Convert.ToDouble(XMLOperating.GetNodeText(doc, "DrawVerticalPipeLength", "小于200mm_0")));
                dict.Add(300, Convert.ToDouble(XMLOperating.GetNodeText(doc, "DrawVerticalPipeLength", "小于300mm_0")));
                dict.Add(1000000, Convert.ToDouble(XMLOperating.GetNodeText(doc, "DrawVerticalPipeLength", "大于300mm_0")));
            }
            catch (Exception e)
            {
                string s = e.Message;
                dict.Clear();
                dict.Add(50, 160);
                dict.Add(100, 260);
                dict.Add(199, 300);
                dict.Add(200, 400);
                dict.Add(300, 500);
                dict.Add(1000000, 500);
            }
            return dict;
        }
        /// <summary>
        /// Each pair is routed by key to its node. Any key other than 50, 100, 199, 200 or 300 goes
        /// to 大于300mm_0, which lets the 1000000 key from GetDrawVerticalPipeLength round-trip. Two
        /// such extra keys are both written to that one node, in enumeration order.
        /// </summary>
        public void WriteDrawVerticalPipeLength( Dictionary<int, double> dic)
        {
            foreach (KeyValuePair<int, double> pair in dic)
            {
                switch (pair.Key) 
                {
                    case 50:
                        XMLOperating.EditNodeText(curfilePath, "DrawVerticalPipeLength", "小于50mm_0", pair.Value.ToString());
                        break;
                    case 100:
                        XMLOperating.EditNodeText(curfilePath, "DrawVerticalPipeLength", "小于100mm_0", pair.Value.ToString());
                        break;
                    case 199:
                        XMLOperating.EditNodeText(curfilePath, "DrawVerticalPipeLength", "小于199mm_0", pair.Value.ToString());
                        break;
                    case 200:
                        XMLOperating.EditNodeText(curfilePath, "DrawVerticalPipeLength", "小于200mm_0", pair.Value.ToString());
                        break;
                    case 300:
                        XMLOperating.EditNodeText(curfilePath, "DrawVerticalPipeLength", "小于300mm_0", pair.Value.ToString());
                        break;
                    default:
                        XMLOperating.EditNodeText(curfilePath, "DrawVerticalPipeLength", "大于300mm_0", pair.Value.ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// Writes only when at least six entries exist, in the order DN25, DN32, DN40, DN50, DN65,
        /// DN80. Shorter arrays are ignored without error, and entries past index 5 are never
        /// written. A null array makes Count() throw.
        /// </summary>
        public void WriteDuctAlignmentPipingFittingText(string[] texts)
        {
            if (texts.Count() >= 6)
            {
                XMLOperating.EditNodeText(curfilePath, "DuctAlignmentPipingFitting", "DN25", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "DuctAlignmentPipingFitting", "DN32", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "DuctAlignmentPipingFitting", "DN40", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "DuctAlignmentPipingFitting", "DN50", texts[3]);
                XMLOperating.EditNodeText(curfilePath, "DuctAlignmentPipingFitting", "DN65", texts[4]);
                XMLOperating.EditNodeText(curfilePath, "DuctAlignmentPipingFitting", "DN80", texts[5]);
            }
        }
        public string[] GetDuctAlignmentPipingFittingText()
        {
            // Sized to six slots so indexes 0 to 5 line up with the DN25 to DN80 order used by
            // WriteDuctAlignmentPipingFittingText.
            string[] texts = { "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "DuctAlignmentPipingFitting", "DN25");
            texts[1] = XMLOperating.GetNodeText(doc, "DuctAlignmentPipingFitting", "DN32");
            texts[2] = XMLOperating.GetNodeText(doc, "DuctAlignmentPipingFitting", "DN40");
            texts[3] = XMLOperating.GetNodeText(doc, "DuctAlignmentPipingFitting", "DN50");
            texts[4] = XMLOperating.GetNodeText(doc, "DuctAlignmentPipingFitting", "DN65");
            texts[5] = XMLOperating.GetNodeText(doc, "DuctAlignmentPipingFitting", "DN80");
            return texts;
        }

        /// <summary>
        /// Returns a name and inner-text pair for each child of the section named nodeName. It
        /// returns null when no such section exists and an empty list when the section has no
        /// children.
        /// </summary>
        public List<string[]> ReadPipingFittingSetInfo(string nodeName)
        {
            // The section is searched only under the first child of doc, taken as the root.
            XmlNode templateNode = doc.ChildNodes[0];
            // Using the root element's name as the XPath expression selects the root itself, whose
            // children are the candidate sections.
            XmlNodeList list = doc.SelectSingleNode(templateNode.Name).ChildNodes;
            XmlNodeList selectedChild = null;
            List<string[]> info = new List<string[]>();
            bool isNodeNameExit = false;
            foreach (XmlNode xNode in list)
            {
                // The cast requires every child of the root up to the match to be an element. A
                // comment or other non-element node there raises InvalidCastException.
                XmlElement xE = (XmlElement)xNode;
                if (xE.Name == nodeName)
                {
                    selectedChild = xE.ChildNodes;
                    isNodeNameExit = true;
                    // Only the first section with a matching name is used, and later duplicates
                    // are ignored.
                    break;
                }
            }
            if (isNodeNameExit)
            {
                // Every child node is listed, not only elements. A text child appears with the
                // name "#text". For example, <S><B>x</B><C>y</C></S> yields ["B","x"] and
                // ["C","y"].
                foreach (XmlNode itemNode in selectedChild)
                {
                    string[] item = new string[2];
                    item[0] = itemNode.Name;
                    // XmlNode.InnerText holds the text content of element nodes and the text
                    // itself for text nodes.
                    item[1] = itemNode.InnerText;
                    // Entries keep document order, so callers can rely on the position of each
                    // pair.
                    info.Add(item);
                }
            }
            else
                return null;
            // Reached only when the section was found, which keeps the null result for a missing
            // section distinct from an empty list.
            return info;
        }
    }
}
