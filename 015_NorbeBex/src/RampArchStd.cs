/*
 * Loads a table of ramp limits from an XML file and checks a ramp's size against the row that
 * matches its slope. GetInstance runs the constructor, which calls LoadFile; GetStandardNode picks
 * the standard element under the root, and NodeToRampArchStdData turns each of its children into
 * one row. Each Check method maps the slope to a band index with FromRampSlopeToIndex and fetches
 * the row whose m_nID equals that index. It then compares one measure with that row and returns a
 * message through sMsg. WriteFile only adds the standard element when it is absent.
 */
using System;
using System.Collections.Generic;
using S17tBj01VnxroSCZ58;
using System.Xml;

namespace NorbeBex
{
    public class BaseArchStdData
    {
        public string m_sArchStdName { get; set; }
    }

    public class RampArchStd : IArchStdOperation
    {
        /// <summary>
        /// Static, so it is shared by every instance, and each new instance replaces it; the Check
        /// methods read whatever the latest load filled in.
        /// </summary>
        private static List<RampArchStdData> m_RampArchStdDataList;

        /// <summary>
        /// Each call builds a new instance and reads the file again.
        /// </summary>
        public static RampArchStd GetInstance(string sNodeName, string sFilepath)
        {
            return new RampArchStd(sNodeName, sFilepath);
        }

        private RampArchStd(string sNodeName, string sFilepath)
        {
            // The list is emptied before loading; a failed load throws, so the constructor fails
            // and GetInstance returns nothing, as StairArchStd's does.
            m_RampArchStdDataList = new List<RampArchStdData>();
            if (!LoadFile(sNodeName, sFilepath))
            {
                throw new XmlException(sFilepath);
            }
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not a whole number or is out of range; inside
        /// LoadFile that turns into a false return.
        /// </summary>
        private int ConvertToInt(string strVal)
        {                      
            return Convert.ToInt32(strVal);
        }

        private double ConvertToDouble(string strVal)
        {
            return Convert.ToDouble(strVal);
        }

        /// <summary>
        /// Fields are read by child position, not by element name, in this order: ID, slope text,
        /// max height, ramp horizontal length, width, landing horizontal length. A row with fewer
        /// than six children throws, which fails the whole load.
        /// </summary>
        private RampArchStdData NodeToRampArchStdData(XmlNode node)
        {
            RampArchStdData data = new RampArchStdData();

            int nIndex = 0;
            data.m_nID = ConvertToInt(node.ChildNodes[nIndex++].InnerText);
            data.m_sRampSlope = node.ChildNodes[nIndex++].InnerText;       
            data.m_nRampMaxHeight = ConvertToInt(node.ChildNodes[nIndex++].InnerText);
            data.m_nRampHorizontalLength = ConvertToInt(node.ChildNodes[nIndex++].InnerText);
            data.m_nRampWidth = ConvertToInt(node.ChildNodes[nIndex++].InnerText);
            data.m_nLandHorizontalLength = ConvertToInt(node.ChildNodes[nIndex++].InnerText);

            return data;
        }

        /// <summary>
        /// Returns the first child of the root whose attribute, named by the string table, equals
        /// strStdL4, or null when none matches.
        /// </summary>
        private XmlNode GetStandardNode(string strStdL4, XmlDocument doc)
        {
            XmlNode res = null;
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Attributes[qXAFw39xEdDCnmyv6K.v53m5oOVtI(0)].Value.Equals(strStdL4))
                {
                    res = node;
                    break;
                }
            }
            return res;
        }
        
        /// <summary>
        /// The standard is found by a fixed key from the string table. If it is absent, the list
        /// stays empty and the method still returns true. Any parse or load exception gives false
        /// instead.
        /// </summary>
        public bool LoadFile(string sNodeName, string sFilepath)
        {
            bool bRet = true;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(sFilepath);                
                XmlNode stdNode = GetStandardNode(qXAFw39xEdDCnmyv6K.v53m5oOVtI(8), doc);
                if (stdNode != null)
                {
                    // Every child of the standard node, in document order, becomes one row.
                    for (XmlNode nd = stdNode.FirstChild; nd != null; nd = nd.NextSibling)
                    {
                        m_RampArchStdDataList.Add(NodeToRampArchStdData(nd));
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
                bRet = false;
            }
            return bRet;            
        }

        /// <summary>
        /// Returns true only when the element was missing and has been added and saved. If it
        /// already exists, the file is left unchanged and the result is false.
        /// </summary>
        public bool WriteFile(string sNodeName, string sFilepath)
        {            
            bool bRnt = false;
            try
            {               
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(sFilepath);
                XmlNode stdNode = GetStandardNode(sNodeName, doc);
                if (stdNode == null)//add the standard node
                {                                       
                    stdNode = doc.CreateElement(qXAFw39xEdDCnmyv6K.v53m5oOVtI(36));
                    if (stdNode != null)
                    {                        
                        XmlAttribute attr = doc.CreateAttribute(qXAFw39xEdDCnmyv6K.v53m5oOVtI(0));
                        attr.Value = qXAFw39xEdDCnmyv6K.v53m5oOVtI(8);
                        stdNode.Attributes.SetNamedItem(attr);
                        doc.DocumentElement.AppendChild(stdNode);
                        doc.Save(sFilepath);
                        bRnt = true;                     
                    }
                }                
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return bRnt;
        }

        /// <summary>
        /// The bands cover every integer, so one branch always matches. For example, 15 falls in 12
        /// to 15 and gives 3, 9 gives 1, 25 gives 6, and 3 gives 0. The returned index must equal
        /// some row's m_nID for the Check methods to find data.
        /// </summary>
        private int FromRampSlopeToIndex(int nRampSlope)
        {
            int nIndex = -1;
            if (nRampSlope >= 20)
            {
                nIndex = 6;
            }
            else if (nRampSlope >= 18 && nRampSlope < 20)
            {
                nIndex = 5;
            }
            else if (nRampSlope >= 16 && nRampSlope < 18)
            {
                nIndex = 4;
            }
            else if (nRampSlope >= 12 && nRampSlope < 16)
            {
                nIndex = 3;
            }
            else if (nRampSlope >= 10 && nRampSlope < 12)
            {
                nIndex = 2;
            }
            else if (nRampSlope == 9)
            {
                nIndex = 1;
            }
            else if (nRampSlope <= 8) 
            {
                nIndex = 0;
            }

            return nIndex;
        }

        /// <summary>
        /// Linear search that returns the first row with a matching m_nID, or null.
        /// </summary>
        private RampArchStdData FindRampStdByRampSlopeNIndex(int nRampSlopeIndex)
        {
            RampArchStdData data = null;
            foreach (var item in m_RampArchStdDataList)
            {
                if (item.m_nID == nRampSlopeIndex)
                {
                    data = item;
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// Uses no table data: only slopes below 8 fail, so 8 itself passes.
        /// </summary>
        public bool CheckRampSlope(int nRampSlope, ref string sMsg, bool bHome = false)
        {
            bool bRes = true;
            string strTrue = qXAFw39xEdDCnmyv6K.v53m5oOVtI(46);
            if (nRampSlope < 8)
            {
                bRes = false;
                sMsg = strTrue;
            }
            else
            {
                sMsg = qXAFw39xEdDCnmyv6K.v53m5oOVtI(148);
            }
           
            return bRes;
        }  

        /// <summary>
        /// Max height is an upper limit. For example, slope 10 gives index 2, and if that row's
        /// limit were 750, a height of 800 would fail. The message is the prefix plus the limit,
        /// formatted with the shared format string.
        /// </summary>
        public bool CheckRampMaxHeight(int nRampSlope, int nRampMaxHeight, ref string sMsg, bool bHome = false)
        {
            bool bRes = true;
            string strTrue = qXAFw39xEdDCnmyv6K.v53m5oOVtI(156);
            int nIndex = FromRampSlopeToIndex(nRampSlope);
            RampArchStdData data = FindRampStdByRampSlopeNIndex(nIndex);
            if (nRampMaxHeight > data.m_nRampMaxHeight)
            {
                bRes = false;
                sMsg = strTrue + data.m_nRampMaxHeight.ToString(qXAFw39xEdDCnmyv6K.v53m5oOVtI(266));
            }
            else
            {
                sMsg = qXAFw39xEdDCnmyv6K.v53m5oOVtI(148);
            }

            return bRes;
        }

        /// <summary>
        /// Horizontal length is also an upper limit: only values greater than the row's value fail,
        /// and equal values pass.
        /// </summary>
        public bool CheckRampHorizontalLength(int nRampSlope, int nRampHorizontalLength, ref string sMsg, bool bHome = false)
        {
            bool bRes = true;
            string strTrue = qXAFw39xEdDCnmyv6K.v53m5oOVtI(274);
            int nIndex = FromRampSlopeToIndex(nRampSlope);
            RampArchStdData data = FindRampStdByRampSlopeNIndex(nIndex);
            if (nRampHorizontalLength > data.m_nRampHorizontalLength)
            {
                bRes = false;
                sMsg = strTrue + data.m_nRampHorizontalLength.ToString(qXAFw39xEdDCnmyv6K.v53m5oOVtI(266));
            }
            else
            {
                sMsg = qXAFw39xEdDCnmyv6K.v53m5oOVtI(148);
            }

            return bRes;           
        }

        /// <summary>
        /// Width is a lower limit, the reverse of the two checks above: values smaller than the
        /// row's width fail.
        /// </summary>
        public bool CheckRampWidth(int nRampSlope, int nRampWidth, ref string sMsg, bool bHome = false)
        {
            bool bRes = true;
            string strTrue = qXAFw39xEdDCnmyv6K.v53m5oOVtI(376);
            int nIndex = FromRampSlopeToIndex(nRampSlope);
            RampArchStdData data = FindRampStdByRampSlopeNIndex(nIndex);
            if (nRampWidth < data.m_nRampWidth)
            {
                bRes = false;
                sMsg = strTrue + data.m_nRampWidth.ToString(qXAFw39xEdDCnmyv6K.v53m5oOVtI(266));
            }
            else
            {
                sMsg = qXAFw39xEdDCnmyv6K.v53m5oOVtI(148);
            }

            return bRes;
        }

        /// <summary>
        /// Landing horizontal length is a lower limit. It uses the same slope-to-row lookup and the
        /// same message format as the other checks.
        /// </summary>
        public bool CheckLandHorizontalLength(int nRampSlope, int nLandHorizontalLength, ref string sMsg, bool bHome = false)
        {
            bool bRes = true;
            string strTrue = qXAFw39xEdDCnmyv6K.v53m5oOVtI(474);
            int nIndex = FromRampSlopeToIndex(nRampSlope);
            RampArchStdData data = FindRampStdByRampSlopeNIndex(nIndex);
            if (nLandHorizontalLength < data.m_nLandHorizontalLength)
            {
                bRes = false;
                sMsg = strTrue + data.m_nLandHorizontalLength.ToString(qXAFw39xEdDCnmyv6K.v53m5oOVtI(266));
            }
            else
            {
                sMsg = qXAFw39xEdDCnmyv6K.v53m5oOVtI(148);
            }

            return bRes;
        }
    }
}
