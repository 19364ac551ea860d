/*
 * Stores and retrieves HVAC and water-supply/drainage user settings as text values in an XML
 * settings document, one node per setting, grouped under parent nodes such as HVAC, WaterPipe,
 * WaterPipePressDia, WaterSettingConfig and FireHDTypeConfig. Every reader calls
 * XMLOperating.GetNodeText on the loaded document xmlDocWrite, and every writer calls
 * XMLOperating.EditNodeText on the file at strWritePath, so the two sides share only the parent
 * and child node names. Each Get/Write pair must use the same node names, and the multi-value
 * pairs must also use the same item order. The two calculation readers substitute a fixed set of
 * default values when any stored value is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WelviVio.LIB;
using System.Windows.Forms;


/// <summary>
/// HVAC 用户的设置
/// 这边的用户设置的XML文件没有的时候自动赋值，写死
/// </summary>
namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        //--------------------------------------------
        //暖通
        #region


        /// <summary>
        /// 写水管管件连接样式
        /// </summary>
        /// <param name="connStyle"></param>
        public void WriteHConnRPipeAlign(string connStyle)
        {

            // The parent node is whatever name PipeConnSetting holds rather than a literal, so it
            // must match the node the matching reader uses.
            XMLOperating.EditNodeText(this.strWritePath, PipeConnSetting, "HRConnAlign", connStyle);

        }
        /// <summary>
        /// 连接直径差距大小设置
        /// </summary>
        /// <param name="connDiameter"></param>
        public void WriteHConnRPipeDiameter(string connDiameter)
        {
            // Stored under the same PipeConnSetting parent as the alignment style, in node
            // HRpipedia.
            XMLOperating.EditNodeText(this.strWritePath, PipeConnSetting, "HRpipedia", connDiameter);
        }

        /// <summary>
        /// 获取T管连接样式
        /// </summary>
        /// <returns></returns>
        public string GetTRPipeConnectText()
        {
            // Returns the raw node text with no default, so callers must handle an empty or
            // missing value themselves.
            return XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "TRPipeConnectStyle");
        }

        /// <summary>
        /// 自定义T管配置的文件中字符串的输入
        /// </summary>
        /// <param name="text"></param>
        public void WriteTRPipeConnectText(string text)
        {
            // Writes the same HVAC/TRPipeConnectStyle node that GetTRPipeConnectText reads.
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "TRPipeConnectStyle", text);
        }
        /// <summary>
        /// 获取密封堵连接类型
        /// </summary>
        /// <returns></returns>
        public string GetConnectTrapText()
        {
            // The value is the index written by WriteConnectTrapText in decimal text form, so
            // callers parse it back to a number.
            return XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "ConnectTrapStyle");
        }

        /// <summary>
        /// 写密封堵的类型
        /// </summary>
        ///
        /// <param name="index"></param>
        public void WriteConnectTrapText(int index)
        {
            // The int is saved as its decimal string, e.g. index 2 is stored as "2".
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "ConnectTrapStyle", index.ToString());
        }


        /// <summary>
        /// 读取补水系统的参数
        /// </summary>
        /// <returns></returns>
        public IList<string> GetSupplyWaterCal()
        {
            // The list always has three items in fixed order: SupplyParam, VSupplyParam,
            // SSupplyParam, which is the order WriteSupplyWaterCal expects.
            IList<string> list = new List<string>();
            string nValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "SupplyParam");
            string VValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "VSupplyParam");
            string SValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "SSupplyParam");
            // If any one of the three values is null or empty, all three defaults are used. For
            // example, stored values "10", "" and "50" give back 8, 0.5 and 40, not 10, 0.5 and
            // 50.
            if (string.IsNullOrEmpty(nValue1) || string.IsNullOrEmpty(VValue1) || string.IsNullOrEmpty(SValue1))
            {
                list.Add("8");
                list.Add("0.5");
                list.Add("40");
                
            }
            else
            {
                // Reads the same three nodes a second time instead of reusing the values already
                // fetched; the result matches them.
                list.Add(XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "SupplyParam"));
                list.Add(XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "VSupplyParam"));
                list.Add(XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "SSupplyParam"));

            }
            return list;
        }
        /// <summary>
        /// 写补水系统计算书参数 nValue
        /// </summary>
        /// <returns></returns>
        public void WriteSupplyWaterCal(IList<string> listStr)
        {

            // listStr must hold at least three items, in the order GetSupplyWaterCal returns them.
            // Extra items are ignored.
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "SupplyParam", listStr[0]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "VSupplyParam", listStr[1]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "SSupplyParam", listStr[2]);
        }

        /// <summary>
        /// 读取水箱的参数
        /// </summary>
        /// <returns></returns>
        public IList<string> GetCisternCal()
        {
            // The returned list always has eight items in this node order: CisternLParam,
            // CisternIParam, CisternHParam, CisternNParam, CisternOtParam, CisternTParam,
            // CisternParam, VCisternParam.
            IList<string> list = new List<string>();
            string lValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "CisternLParam");
            string iValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "CisternIParam");
            string hValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "CisternHParam");
            string nValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "CisternNParam");
            string otValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "CisternOtParam");
            string tValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "CisternTParam");
            string Value1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "CisternParam");
            string vValue1 = XMLOperating.GetNodeText(xmlDocWrite, "HVAC", "VCisternParam");
            // The defaults are all-or-nothing. If even one of the eight values is null or empty,
            // every stored value is discarded and the list becomes 0, 50, 30, 30, 5, 10, 8, 8.
            if (string.IsNullOrEmpty(lValue1) || string.IsNullOrEmpty(iValue1) || string.IsNullOrEmpty(hValue1) || string.IsNullOrEmpty(nValue1)
                || string.IsNullOrEmpty(otValue1) || string.IsNullOrEmpty(tValue1) || string.IsNullOrEmpty(Value1) || string.IsNullOrEmpty(vValue1)
                )
            {
                list.Add("0");
                list.Add("50");
                list.Add("30");
                list.Add("30");
                list.Add("5");
                list.Add("10");
                list.Add("8");
                list.Add("8");


            }
            else
            {
                list.Add(lValue1);
                list.Add(iValue1);
                list.Add(hValue1);
                list.Add(nValue1);
                list.Add(otValue1);
                list.Add(tValue1);
                list.Add(Value1);
                list.Add(vValue1);

            }
            return list;
        }
        /// <summary>
        /// 写水箱设计计算参数
        /// </summary>
        /// <returns></returns>
        public void WriteCisternCal(IList<string> listStr)
        {

            // listStr must hold at least eight items, in the order GetCisternCal returns them.
            // Each index maps to one node, so reordering the list writes values into the wrong
            // nodes.
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "CisternLParam", listStr[0]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "CisternIParam", listStr[1]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "CisternHParam", listStr[2]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "CisternNParam", listStr[3]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "CisternOtParam", listStr[4]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "CisternTParam", listStr[5]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "CisternParam", listStr[6]);
            XMLOperating.EditNodeText(this.strWritePath, "HVAC", "VCisternParam", listStr[7]);
        }

        #endregion











        //----------------------------------

        //给水排水
        #region

        /// <summary>
        /// 写管道对齐方式
        /// </summary>
        /// <param name="text"></param>
        public void WritePipeAlignmentText(string[] texts)
        {
            // Writes nothing unless there are at least two items: index 0 goes to the X node and
            // index 1 to the Y node, and extra items are ignored.
            if (texts.Count() >= 2)
            {
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipe", "PipeAlignment-X", texts[0]);
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipe", "PipeAlignment-Y", texts[1]);
            }
        }
        /// <summary>
        /// 读取管道对齐方式
        /// </summary>
        /// <returns></returns>
        public string[] GetPipeAlignmentText()
        {
            // Always returns a two-item array, X then Y, holding whatever GetNodeText gives back
            // for each node.
            string[] returnTexts = { "", "" };
            returnTexts[0] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipe", "PipeAlignment-X");
            returnTexts[1] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipe", "PipeAlignment-Y");

            return returnTexts;
        }

        /// <summary>
        /// 写给水排水的管道对齐方式
        /// </summary>
        /// <param name="texts"></param>
        public void WritePipeAlignText(string[] texts)
        {
            // Writes nothing unless all seven values are present. Index order must match
            // GetPipeAlignText.
            if (texts.Count() >= 7)
            { 
                // This PipeAlignment-X sits under WaterPipePressDia, so it is a separate value
                // from the WaterPipe/PipeAlignment-X node used by WritePipeAlignmentText.
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipePressDia", "PipeAlignment-X", texts[0]);
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipePressDia", "NoPressLN-Y", texts[1]);
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipePressDia", "NoPressL-X", texts[2]);
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipePressDia", "NoPressL-Y", texts[3]);
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipePressDia", "NoPressHN-X", texts[4]);
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipePressDia", "NoPressHN-Y", texts[5]);
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipePressDia", "NoPressJui", texts[6]);
            }
        }

        /// <summary>
        /// 获取给水排水的管道对齐方式
        /// </summary>
        /// <param name="texts"></param>
        public string[] GetPipeAlignText()
        {
            // Returns seven items in the same index-to-node order that WritePipeAlignText uses.
            string[] returnTexts = { "", "", "", "", "", "",""};
            returnTexts[0] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipePressDia", "PipeAlignment-X");
            returnTexts[1] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipePressDia", "NoPressLN-Y");
            returnTexts[2] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipePressDia", "NoPressL-X");
            returnTexts[3] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipePressDia", "NoPressL-Y");
            returnTexts[4] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipePressDia", "NoPressHN-X");
            returnTexts[5] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipePressDia", "NoPressHN-Y");
            returnTexts[6] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipePressDia", "NoPressJui");
            return returnTexts;
        }


        /// <summary>
        /// 写管道压弯对齐方式
        /// </summary>
        /// <param name="text"></param>
        public void WritearoundbeamText(string[] texts)
        {
            // Same two-item rule as WritePipeAlignmentText, but the values go to the round-x and
            // round-y nodes under WaterPipe.
            if (texts.Count() >= 2)
            {
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipe", "round-x", texts[0]);
                XMLOperating.EditNodeText(this.strWritePath, "WaterPipe", "round-y", texts[1]);
            }
        }
        /// <summary>
        /// 读取管道压弯对齐方式
        /// </summary>
        /// <returns></returns>
        public string[] GetaroundbeamText()
        {
            // Always returns two items, round-x then round-y.
            string[] returnTexts = { "", "" };
            returnTexts[0] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipe", "round-x");
            returnTexts[1] = XMLOperating.GetNodeText(xmlDocWrite, "WaterPipe", "round-y");

            return returnTexts;
        }


        /// <summary>
        /// 给排水-水管-水管附件wingID
        /// </summary>
        /// <returns></returns>
        public string GetWaterPipeAccessoryText()
        {
            // Reads PipeAccessoryWingID. The two similar pairs below use PipeGYAccessoryWingID and
            // PipePYAccessoryWingID, so each pair must keep its own node name.
            return XMLOperating.GetNodeText(xmlDocWrite, "WaterSettingConfig", "PipeAccessoryWingID");
        }

        /// <summary>
        /// 给水排水-水管-水管附件写入wingID
        /// </summary>
        /// <param name="text"></param>
        public void WriteWaterPipeAccessoryText(string text)
        {
            // Overwrites the node that GetWaterPipeAccessoryText reads.
            XMLOperating.EditNodeText(this.strWritePath, "WaterSettingConfig", "PipeAccessoryWingID", text);
        }


        /// <summary>
        /// 给排水-水管-水管附件wingID
        /// </summary>
        /// <returns></returns>
        public string GetWaterGPipeAccessoryText()
        {
            // The node name differs from the general accessory node only by the GY part.
            return XMLOperating.GetNodeText(xmlDocWrite, "WaterSettingConfig", "PipeGYAccessoryWingID");
        }

        /// <summary>
        /// 给水排水-水管-水管附件写入wingID
        /// </summary>
        /// <param name="text"></param>
        public void WriteWaterGPipeAccessoryText(string text)
        {
            // Overwrites the node that GetWaterGPipeAccessoryText reads.
            XMLOperating.EditNodeText(this.strWritePath, "WaterSettingConfig", "PipeGYAccessoryWingID", text);
        }

        /// <summary>
        /// 给排水-水管-水管附件wingID
        /// </summary>
        /// <returns></returns>
        public string GetWaterPPipeAccessoryText()
        {
            // The node name differs from the general accessory node only by the PY part.
            return XMLOperating.GetNodeText(xmlDocWrite, "WaterSettingConfig", "PipePYAccessoryWingID");
        }

        /// <summary>
        /// 给水排水-水管-水管附件写入wingID
        /// </summary>
        /// <param name="text"></param>
        public void WriteWaterPPipeAccessoryText(string text)
        {
            // Overwrites the node that GetWaterPPipeAccessoryText reads.
            XMLOperating.EditNodeText(this.strWritePath, "WaterSettingConfig", "PipePYAccessoryWingID", text);
        }



        /// <summary>
        /// 消防-管道-管件-消火栓-类型
        /// </summary>
        public string GetFireHDTypeValue()
        {
            // Returns the raw text with no default.
            return XMLOperating.GetNodeText(xmlDocWrite, "FireHDTypeConfig", "FireHDType");
        }
        /// <summary>
        /// 消防-管道-管件-消火栓-样式
        /// </summary>
        public bool GetFireHDStyleValue()
        {
            // The style flag is kept in a node named PipeAlignment-X under FireHDTypeConfig, the
            // same node WriteFireHDStyle writes.
            string text = XMLOperating.GetNodeText(xmlDocWrite, "FireHDTypeConfig", "PipeAlignment-X");
            // The comparison ignores case: "Checked" or "CHECKED" gives true, while an empty value
            // or any other text, such as "unchecked", gives false.
            if (!string.IsNullOrEmpty(text) && text.ToLower() == "checked")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 消防-管道-管件-消火栓-类型
        /// </summary>
        public void WriteFireHDType(string text)
        {
            // Stores the text exactly as given in the FireHDType node.
            XMLOperating.EditNodeText(this.strWritePath, "FireHDTypeConfig", "FireHDType", text);

        }
        /// <summary>
        /// 消防-管道-管件-消火栓 样式写入
        /// </summary>
        /// <param name="text"></param>
        public void WriteFireHDStyle(string text)
        {
            // Stores the text exactly as given. Only the text "checked", in any casing, makes
            // GetFireHDStyleValue return true later.
            XMLOperating.EditNodeText(this.strWritePath, "FireHDTypeConfig", "PipeAlignment-X", text);
        }

        #endregion

    }
}
