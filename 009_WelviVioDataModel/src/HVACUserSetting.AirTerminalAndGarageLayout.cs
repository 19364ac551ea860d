/*
 * Reads and writes groups of HVAC layout settings kept as child elements under named section nodes
 * of an XML settings document: air terminal layout ("AT"), side air terminals ("SAT"), tiled
 * terminal options ("TLYZ", "TLYX"), garage lane lines ("GarageLine") and a caller-named piping
 * fitting section. The Get methods read through the in-memory doc field with
 * XMLOperating.GetNodeText and return string arrays with a fixed index order. Each matching Write
 * method consumes that same order and calls XMLOperating.EditNodeText against curfilePath once per
 * field. The garage settings travel in a GarageLineParam instead of an array, and empty readings
 * are replaced with built-in defaults through CheckNull. WritePipingFittingSetInfo edits doc
 * directly, rebuilding one section's children from a list of name/value pairs.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WelviVio.LIB;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// Reuses the root's direct child named nodeName, clearing it, or creates that child at the
        /// end of the root if absent. It then appends one element per list entry, named values[0]
        /// with text values[1]. Only the in-memory doc changes here; nothing in this method writes
        /// a file. Each entry needs at least two strings, and values[0] must be a legal XML element
        /// name or CreateElement throws. Repeated names in the list produce repeated sibling
        /// elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WritePipingFittingSetInfo(string nodeName,List<string[]> list)
        {
            //写入保存路由管道配件设置值
            XmlNode xnRoot = doc.ChildNodes[0];
            // The first child of doc is taken as the root, so selecting by its name from the
            // document yields that root's own children.
            XmlNodeList xll = doc.SelectSingleNode(xnRoot.Name).ChildNodes;
            XmlNode xn = null;
            bool exist = false;
            foreach (XmlNode x1 in xll)
            {

                // The cast needs every child of the root to be an element; a comment or text node
                // here would throw InvalidCastException.
                XmlElement xe1 = (XmlElement)x1;
                //判断是否已经存在该名字节点
                if (xe1.Name == nodeName)
                {
                    xn = x1;
                    exist = true;
                    // Stops at the first match, so when several siblings share nodeName only the
                    // first one is reused and rewritten.
                    break;
                }

            }
            if (exist)
            {
                // RemoveAll drops both the child nodes and the attributes of the existing section,
                // so entries from an earlier save do not linger beside the new ones.
                xn.RemoveAll();
            }
            else
            {
                XmlNode xnd = doc.CreateElement(nodeName);
                xnRoot.AppendChild(xnd);
                xn = xnd;
            }

            //写入值
            foreach (string[] values in list)
            {
                // Entries are appended in list order. For example, {"Elbow", "90"} becomes a child
                // element Elbow whose text is 90.
                XmlNode xcd = doc.CreateElement(values[0]);
                xcd.InnerText = values[1];
                xn.AppendChild(xcd);
            }
        }

        #region HVAC风口排布设置

        //风口排布属性赋值
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetAirTerminalText()
        {
            //文本框填充
            string[] texts = { "", "", "", "", "", "","","" };
            // Reads go through doc while the Write methods edit curfilePath, so a value
            // saved here shows up in a Get only when both refer to the same document.
            texts[0] = XMLOperating.GetNodeText(doc, "AT", "InstallWallDis");
            texts[1] = XMLOperating.GetNodeText(doc, "AT", "HorizonLayoutPattern");
            texts[2] = XMLOperating.GetNodeText(doc, "AT", "VerticalLayoutPattern");
            texts[3] = XMLOperating.GetNodeText(doc, "AT", "VerticalDis");
            texts[4] = XMLOperating.GetNodeText(doc, "AT", "VerticalConfirmIndex");
            texts[5] = XMLOperating.GetNodeText(doc, "AT", "EndPointDis");
            texts[6] = XMLOperating.GetNodeText(doc, "AT", "MaxAirTerminalSumPerEndZone");
            texts[7] = XMLOperating.GetNodeText(doc, "AT", "BySize");
            return texts;
        }



        //风口排布属性输入
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteAirTerminalText(string[] texts)
        {
            // Writes only when at least eight values are supplied. A shorter array is silently
            // ignored, and entries past index 7 are unused. Indices match GetAirTerminalText, so
            // an array read there can be edited and passed back. A null array makes Count throw
            // ArgumentNullException.
            if (texts.Count() >= 8)
            {
                XMLOperating.EditNodeText(curfilePath, "AT", "InstallWallDis", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "AT", "HorizonLayoutPattern", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "AT", "VerticalLayoutPattern", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "AT", "VerticalDis", texts[3]);
                XMLOperating.EditNodeText(curfilePath, "AT", "VerticalConfirmIndex", texts[4]);
                XMLOperating.EditNodeText(curfilePath, "AT", "EndPointDis", texts[5]);
                XMLOperating.EditNodeText(curfilePath, "AT", "MaxAirTerminalSumPerEndZone", texts[6]);
                XMLOperating.EditNodeText(curfilePath, "AT", "BySize", texts[7]);
            }
        }

        #endregion

        #region 侧送排布设置


        //侧送排布属性赋值
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetSideAirTerminalLayInfo()
        {
            //文本框填充
            string[] texts = { "", "", "", "", ""};
            // Five slots, in the order WriteSideAirTerminalInfo expects: mount height, wall
            // distance, projection limit, align type, wall projection distance.
            texts[0] = XMLOperating.GetNodeText(doc, "SAT", "LayMountHeight");
            texts[1] = XMLOperating.GetNodeText(doc, "SAT", "WallTerminalDis");
            texts[2] = XMLOperating.GetNodeText(doc, "SAT", "ProjectionLengthLimit");
            texts[3] = XMLOperating.GetNodeText(doc, "SAT", "LayAlignType");
            texts[4] = XMLOperating.GetNodeText(doc, "SAT", "WallProDis");



            return texts;
        }

        //侧送排布属性输入
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteSideAirTerminalInfo(string[] texts)
        {
            // Fewer than five values means nothing is written; the five edits are otherwise
            // independent calls on the file.
            if (texts.Count() >= 5)
            {
                XMLOperating.EditNodeText(curfilePath, "SAT", "LayMountHeight", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "SAT", "WallTerminalDis", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "SAT", "ProjectionLengthLimit", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "SAT", "LayAlignType", texts[3]);
                XMLOperating.EditNodeText(curfilePath, "SAT", "WallProDis", texts[4]);
            }
        }
        #endregion
        #region 平铺风口 风口选项设置
        //读取风口中等选项
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetTerminalLayMidText()
        {
            //读取设置
            string[] texts = { "", "", "", "", "", "", "", "", "" };
            // Nine slots whose order must stay in step with WriteTerminalLayMidText.
            texts[0] = XMLOperating.GetNodeText(this.doc, "TLYZ", "OpenningDirection");
            texts[1] = XMLOperating.GetNodeText(this.doc, "TLYZ", "Mark");
            texts[2] = XMLOperating.GetNodeText(this.doc, "TLYZ", "ExstBoundaryDis");
            texts[3] = XMLOperating.GetNodeText(this.doc, "TLYZ", "RowSpace");
            texts[4] = XMLOperating.GetNodeText(this.doc, "TLYZ", "ColSpace");
            texts[5] = XMLOperating.GetNodeText(this.doc, "TLYZ", "GridType");
            texts[6] = XMLOperating.GetNodeText(this.doc, "TLYZ", "AirTerminalType");
            // The element is named Opeening here and in the writer at index 7, while the TLYX
            // reader uses Opening, so keys are not interchangeable between the two sections.
            texts[7] = XMLOperating.GetNodeText(this.doc, "TLYZ", "Opeening");
            texts[8] = XMLOperating.GetNodeText(this.doc, "TLYZ", "Height");
            return texts;
        }

        //写入风口中等选项
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteTerminalLayMidText(string[] texts)
        {
            // Requires all nine values; shorter input leaves every TLYZ field untouched.
            if (texts.Count() >= 9)
            {
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "OpenningDirection", texts[0]);
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "Mark", texts[1]);
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "ExstBoundaryDis", texts[2]);
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "RowSpace", texts[3]);
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "ColSpace", texts[4]);
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "GridType", texts[5]);
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "AirTerminalType", texts[6]);
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "Opeening", texts[7]);
                XMLOperating.EditNodeText(this.curfilePath, "TLYZ", "Height", texts[8]);
            }
        }
        #endregion

        #region 车道线布置设置

        /// <summary>
        /// 从配置文件读取车道线布置设置信息
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GarageLineParam GetGarageInterFaceInfo()
        {
            //示例化参数结构体
            GarageLineParam glParam = new GarageLineParam( );

            //偶数停车线车道线距离
            string str = XMLOperating.GetNodeText(this.doc, "GarageLine", "EvenNumDistance");
            // CheckNull falls back to a default only when the stored text is null or empty. A
            // stored 6000 stays 6000, while a missing value becomes 5900. The defaults are not
            // written back unless the caller later calls SaveGarageLineInterfaceInfo.
            glParam.EvenNumDistance = CheckNull(str, "5900");
            //设备安装详图偏移距离
            str = XMLOperating.GetNodeText(this.doc, "GarageLine", "InstallOffset");
            glParam.InstallOffset = CheckNull(str, "3700");
            //净高距离
            str = XMLOperating.GetNodeText(this.doc, "GarageLine", "JZLDistance");
            glParam.JZLDistance = CheckNull(str, "2.6");
            // 车道线排布样式
            str = XMLOperating.GetNodeText(this.doc, "GarageLine", "LightLayStyle");
            // The string defaults for the style fields are display texts. A value stored in the
            // file must match the text the consumer expects, just as these defaults do.
            glParam.LightLayStyle = CheckNull(str, "风机箱间距");
            //奇数停车位车道线距离
            str = XMLOperating.GetNodeText(this.doc, "GarageLine", "OddNumDistance");
            glParam.OddNumDistance = CheckNull(str, "5900");
            //升柱水平管距离
            str = XMLOperating.GetNodeText(this.doc, "GarageLine", "SZLLayStyle");
            glParam.SZLLayStyle = CheckNull(str, "大于设备夹墙 底部排布");
            //烟柱排风低差
            str = XMLOperating.GetNodeText(this.doc, "GarageLine", "YZLDirection");
            glParam.YZLDirection = CheckNull(str, "南北设备间排烟柱继续");
            //烟柱距离车道线距离
            str = XMLOperating.GetNodeText(this.doc, "GarageLine", "YZLDistance");
            glParam.YZLDistance = CheckNull(str, "2.6");


            // Every field is non-empty on return, because each one either came from the file or
            // received a default.
            return glParam;
        }

        /// <summary>
        /// 把车道线布置设置信息保存到配置文件
        /// </summary>
        /// <param name="glParam"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveGarageLineInterfaceInfo(GarageLineParam glParam)
        {
            //偶数停车线车道线距离
            XMLOperating.EditNodeText(this.curfilePath, "GarageLine", "EvenNumDistance", glParam.EvenNumDistance);
            //设备安装详图偏移距离
            XMLOperating.EditNodeText(this.curfilePath, "GarageLine", "InstallOffset", glParam.InstallOffset);
            //净高距离
            XMLOperating.EditNodeText(this.curfilePath, "GarageLine", "JZLDistance", glParam.JZLDistance);
            // 车道线排布样式
            XMLOperating.EditNodeText(this.curfilePath, "GarageLine", "LightLayStyle", glParam.LightLayStyle);
            //奇数停车位车道线距离
            XMLOperating.EditNodeText(this.curfilePath, "GarageLine", "OddNumDistance", glParam.OddNumDistance);
            //升柱水平管距离
            XMLOperating.EditNodeText(this.curfilePath, "GarageLine", "SZLLayStyle", glParam.SZLLayStyle);
            //烟柱排风低差
            XMLOperating.EditNodeText(this.curfilePath, "GarageLine", "YZLDirection", glParam.YZLDirection);
            //烟柱距离车道线距离
            XMLOperating.EditNodeText(this.curfilePath, "GarageLine", "YZLDistance", glParam.YZLDistance);
        }

        /// <summary>
        /// 检测某个字段的属性是否是空值，是空值就返回备用的初始值
        /// </summary>
        /// <param name="str"></param>
        /// <param name="backUp"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string CheckNull(string str, string backUp)
        {
            // Whitespace-only input such as " " is neither null nor empty, so it is returned
            // unchanged rather than replaced by backUp.
            string strResult = str;
            if (string.IsNullOrEmpty(strResult))
            {
                strResult = backUp;
            }
            return strResult;
        }



        #endregion

        #region 平铺风口 风口选项设置
        #region 底部矩形排布设置
        /// <summary>
        /// 获取底部矩形排布设置
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetTerminalLayRectText()
        {
            //读取设置
            string[] texts = { "", "", "", "", "", "", "", "","" };
            // Same fields as the TLYZ reader, but with RectDirection inserted at index 0. Every
            // later field therefore sits one index higher: OpenningDirection is texts[1] here
            // versus texts[0] there.
            texts[0] = XMLOperating.GetNodeText(this.doc, "TLYX", "RectDirection");
            texts[1] = XMLOperating.GetNodeText(this.doc, "TLYX", "OpenningDirection");
            texts[2] = XMLOperating.GetNodeText(this.doc, "TLYX", "Mark");
            texts[3] = XMLOperating.GetNodeText(this.doc, "TLYX", "ExstBoundaryDis");
            texts[4] = XMLOperating.GetNodeText(this.doc, "TLYX", "RowSpace");
            texts[5] = XMLOperating.GetNodeText(this.doc, "TLYX", "ColSpace");
            texts[6] = XMLOperating.GetNodeText(this.doc, "TLYX", "GridType");
            texts[7] = XMLOperating.GetNodeText(this.doc, "TLYX", "AirTerminalType");
            // The last slot reads Opening, and there is no Height slot, so the array has nine
            // entries even with the extra leading field.
            texts[8] = XMLOperating.GetNodeText(this.doc, "TLYX", "Opening");
            return texts;
        }
        #endregion
        #endregion
    }
}
