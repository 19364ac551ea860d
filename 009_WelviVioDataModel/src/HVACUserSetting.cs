/*
 * Keeps per-user HVAC settings in an XML file in the user data folder, seeded from a template of
 * the same name in the product data folder. The constructor makes sure the user copy exists, loads
 * it, and swaps in the template when the copy fails to load or its root carries a different
 * _Version. The getters read node text from the document loaded at that point. The writers edit
 * the file on disk by path, using the same group paths and key names the getters return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using WelviVio.LIB;
namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// Document loaded in the constructor. Every getter reads from it; the write methods never
        /// receive it.
        /// </summary>
        private XmlDocument doc;
        /// <summary>
        /// Full path of the user copy. It is set first in the constructor and passed by path to
        /// every XMLOperating.EditNodeText call.
        /// </summary>
        string curfilePath = "";
        // The other pieces of this class read the document and the file path under these names.
        private XmlDocument xmlDocWrite => doc;
        private string strWritePath => curfilePath;
        // Group names the duct, sector, pipe arrangement and pipe connection settings are kept under.
        private const string DuctConnectSetting = "DuctConnectSetting";
        private const string SectorLayoutSetting = "SectorLayoutSetting";
        private const string PipeArrangement = "PipeArrangement";
        private const string PipeConnSetting = "PipeConnSetting";
        /// <summary>
        /// After construction, doc holds either the user's file or a fresh template copy. If the
        /// template copy cannot be loaded either, the exception leaves the constructor.
        /// </summary>
        public HVACUserSetting()
        {
            curfilePath = System.IO.Path.Combine(WelviVio.LIB.Product.UserDataLocation, "HVACUserSetting.xml");

            // An existing user file is kept as it is; the template is copied only the first time.
            if (!System.IO.File.Exists(curfilePath))
            {
                
                // File.Copy does not create the target folder, so the folder has to exist before
                // the copy.
                if (!System.IO.Directory.Exists(WelviVio.LIB.Product.UserDataLocation))
                {
                    System.IO.Directory.CreateDirectory(WelviVio.LIB.Product.UserDataLocation);
                }
                System.IO.File.Copy(System.IO.Path.Combine(WelviVio.LIB.Product.DataLocation, "HVACUserSetting.xml"), curfilePath);
            }
            // Any load failure, such as a truncated or malformed file, deletes the user copy and
            // reloads from a new template copy, so the user's values are lost.
            try
            {
                doc = XMLOperating.LoadXml(curfilePath);
            }
            catch 
            {
                System.IO.File.Delete(curfilePath);
                System.IO.File.Copy(System.IO.Path.Combine(WelviVio.LIB.Product.DataLocation, "HVACUserSetting.xml"), curfilePath);
                doc = XMLOperating.LoadXml(curfilePath);
            }
            // Expects the XML declaration as the first node and the root element right after it.
            var root = (doc.FirstChild.NextSibling as XmlElement);
            // GetAttribute returns an empty string when the attribute is absent, so a file without
            // _Version also takes this branch. The template then overwrites the user copy and all
            // its stored values.
            if (root.GetAttribute("_Version") != "1.0.0.91")
            {
                // Overwrite is set to true because the user file already exists at this point.
                System.IO.File.Copy(System.IO.Path.Combine(WelviVio.LIB.Product.DataLocation, "HVACUserSetting.xml"), curfilePath, true);

                doc = new XmlDocument();
                doc.Load(curfilePath);
                XmlNode root2 = doc.FirstChild.NextSibling;
            }
        }
        /// <summary>
        /// 从字典中获取制定数据
        /// </summary>
        public string GetValueFromDic(string name, string defaultvalue, Dictionary<string, string> dic)
        {
            // The catch covers a missing key as well as a null dictionary. For an absent name,
            // FirstOrDefault yields a default pair whose null Value makes ToString throw. For
            // example, asking for "PipeMat" when it isn't present returns defaultvalue.
            try
            {
                // A value stored as an empty string is treated the same as a missing one.
                if (dic.FirstOrDefault(it => it.Key == name).Value.ToString() == "")
                    return defaultvalue;
                return dic.FirstOrDefault(it => it.Key == name).Value.ToString();
            }
            catch { return defaultvalue; }
        }
        #region 通用设置
        /// <summary>
        /// 获得管阀类型的名称的集合
        /// </summary>
        public List<string> GetPipeValvesName()
        {
            // The list is created before the read so the catch block below has a list to fill.
            var list = new List<string>();
            try
            {
                // On success, whatever this returns is handed back unchanged, even an empty list.
                list = XMLOperating.GetAllNodesText(doc, @"Setting/GeneralSetting/PipeValvesName");
            }
            catch (Exception)
            {
                // Only reached when the read throws. The assignment never ran, so list is still
                // the empty list and the built-in names below are returned.
                if (list == null || list.Count < 1 || string.IsNullOrEmpty(list.First()))
                {
                    list.Add("截止阀");
                    list.Add("球阀");
                    list.Add("球阀(电动款)");
                    list.Add("球阀(气动款)");
                    list.Add("球阀(液控款)");
                    list.Add("闸阀");
                    list.Add("调节阀");
                    list.Add("蝶阀");
                    list.Add("蝶阀(电动)");
                    list.Add("蝶阀(气动)");
                    list.Add("电磁阀");
                    list.Add("止回阀");
                    list.Add("平衡阀");
                    list.Add("电动调节阀");
                    list.Add("气动调节阀");
                    list.Add("水力平衡阀");
                    list.Add("手动调节阀");
                    list.Add("静态平衡阀");
                    list.Add("自力式压差调节阀");
                    list.Add("自力式流量控制阀");
                    list.Add("自力式压差控制阀");
                    list.Add("直通式温控阀");
                    list.Add("三通式温控阀");
                    list.Add("定压电动补水装置");
                }
            }
            return list;
        }
        #endregion
        #region 喷头类型配置
        /// <summary>
        /// 获取
        /// </summary>
        public Dictionary<string, string> GetGlobeNozzleFormData()
        {
            // Each key is read from the child of FormDataGroup with the same name, so the
            // dictionary keys match the element names that WriteNozzleFormData edits.
            return new Dictionary<string, string>()
            {
                { "Valve", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","Valve") },
                { "ValveCount", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","ValveCount") },
                { "ValveAngle", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","ValveAngle") },
                { "ValveMergerCount", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","ValveMergerCount") },
                { "ValveMergerAngle", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","ValveMergerAngle") },
                { "InheritHeight", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","InheritHeight") },
                { "PipeMat", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","PipeMat") },

                { "PipeSystemGroup", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","PipeSystemGroup") },
                { "PipeType", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","PipeType") },
                { "PipeConnect", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","PipeConnect") },
                { "FittingMat", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","FittingMat") },
                { "NozzleType", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","NozzleType") },
                { "NozzleFlow", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","NozzleFlow") },
                { "PipeCross", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","PipeCross") },
                { "PipeHead", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","PipeHead") },
                { "ValveCross", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","ValveCross") },
                { "ValveHead", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","ValveHead") },
                { "BendQty", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","BendQty") },
                { "TotalLength", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","TotalLength") },
                { "V2TLping", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","V2TLping") },
                { "V2TConsump", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","V2TConsump") },
                { "NozzleRound", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","NozzleRound") },
                { "FileDir", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/FormDataGroup","FileDir") }
            };
        }
        /// <summary>
        /// 写入
        /// </summary>
        public void WriteNozzleFormData(Dictionary<string, string> dicLaySetting)
        {
            // Only the keys supplied are written, one EditNodeText call each; elements not in the
            // dictionary keep their file values.
            foreach (var item in dicLaySetting)
            {
                // This edits the file at curfilePath, not doc. On this instance,
                // GetGlobeNozzleFormData keeps returning the values loaded in the constructor.
                XMLOperating.EditNodeText(curfilePath, @"Setting/GlobeNozzleCalc/FormDataGroup", item.Key, item.Value);
            }
        }
        /// <summary>
        /// 获取喷头计算
        /// </summary>
        public Dictionary<string, string> GetNozzleCalc()
        {
            // Same pattern as GetGlobeNozzleFormData, over the NozzleCalcGroup elements.
            // WriteNozzleCalc takes the same keys back.
            return new Dictionary<string, string>()
            {
                { "L_X", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","L_X") },
                { "L_Y", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","L_Y") },
                { "ColWidth", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","ColWidth") },
                { "ColDepth", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","ColDepth") },
                { "BeamWidth", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","BeamWidth") },
                { "BeamDepth", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","BeamDepth") },
                { "BeamHeight", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","BeamHeight") },
                { "BaseHeight", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","BaseHeight") },
                { "IsWaterCurtain", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","IsWaterCurtain") },
                { "AirVolume", XMLOperating.GetNodeText(doc,@"Setting/GlobeNozzleCalc/NozzleCalcGroup","AirVolume") }
            };
        }
        /// <summary>
        /// 写入
        /// </summary>
        public void WriteNozzleCalc(Dictionary<string, string> dicLaySetting)
        {
            // Writes go to the file on disk; a new HVACUserSetting is needed to read them back
            // from doc.
            foreach (var item in dicLaySetting)
            {
                XMLOperating.EditNodeText(curfilePath, @"Setting/GlobeNozzleCalc/NozzleCalcGroup", item.Key, item.Value);
            }
        }
        public string[] GetLightByGarageSetting()
        {
            // The order is fixed: index 0 is LightVertical and index 1 is RushLightLuminousColor,
            // which SaveLightByGarageSetting expects.
            return new string[] { XMLOperating.GetNodeText(doc, @"Setting/LightByGarage", "LightVertical"), XMLOperating.GetNodeText(doc, @"Setting/LightByGarage", "RushLightLuminousColor") };
        }
        /// <summary>
        /// 写入
        /// </summary>
        public void SaveLightByGarageSetting(string[] lightInfo)
        {
            // An array shorter than two throws IndexOutOfRangeException. With one element,
            // LightVertical has already been written when the second index fails.
            XMLOperating.EditNodeText(curfilePath, @"Setting/LightByGarage", "LightVertical", lightInfo[0]);
            XMLOperating.EditNodeText(curfilePath, @"Setting/LightByGarage", "RushLightLuminousColor", lightInfo[1]);
        }
        #endregion
    }
}
