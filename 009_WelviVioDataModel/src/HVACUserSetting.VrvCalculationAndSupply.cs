/*
 * Stores groups of HVAC user settings in an XML settings store: VRV dimension-label options, the
 * VRV calculation window position, the chosen calculation-rule and refrigerant template names,
 * water-tank foundation parameters, duct insulation choices and supply-opening settings. Each
 * setting is a text node under a named section node, such as HVACSettingProject or
 * SupplyCalSetting. Reads query the loaded document in the doc field through
 * XMLOperating.GetNodeText, and writes go through XMLOperating.EditNodeText against the path in
 * curfilePath, one node per call. Readers fill in defaults only where the code says so; otherwise
 * empty nodes either leave a field untouched or are passed through as they are.
 */
using WelviVio.DataModel;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelviVio.DataModel
{
    //9. 用户设置类
    public partial class HVACUserSetting
    {
        //读取用户自定义VRV标注设置
        public VRVDimEquipData ReadVRVDimEquipData()
        {
            // Starts from the object's own defaults. Each setting below overwrites a field only
            // when its node text is non-empty, so a missing node keeps that default instead of
            // failing.
            VRVDimEquipData userData = new VRVDimEquipData();

            string usePrefix = XMLOperating.GetNodeText(doc, "HVACSettingProject", "IsCustomName");
            if (!string.IsNullOrEmpty(usePrefix))
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case, which is the
                // text bool.ToString produces. Any other non-empty text throws a FormatException
                // and stops the whole read.
                userData.IsCustomName = Convert.ToBoolean(usePrefix);
            }

            string model = XMLOperating.GetNodeText(doc, "HVACSettingProject", "IsModel");
            if (!string.IsNullOrEmpty(model))
            {
                userData.IsModel = Convert.ToBoolean(model);
            }
            string prefix = XMLOperating.GetNodeText(doc, "HVACSettingProject", "IsPrefix");
            if (!string.IsNullOrEmpty(prefix))
            {
                userData.IsPrefix = Convert.ToBoolean(prefix);
            }

            string prefixContent = XMLOperating.GetNodeText(doc, "HVACSettingProject", "Prefix");
            if (!string.IsNullOrEmpty(prefixContent))
            {
                // Prefix and DimPosition are copied as raw text with no validation.
                userData.Prefix = prefixContent;
            }

            string isCold = XMLOperating.GetNodeText(doc, "HVACSettingProject", "IsCold");
            if (!string.IsNullOrEmpty(isCold))
            {
                userData.IsCold = Convert.ToBoolean(isCold);
            }

            string isNumber = XMLOperating.GetNodeText(doc, "HVACSettingProject", "IsNumber");
            if (!string.IsNullOrEmpty(isNumber))
            {
                userData.IsNumber = Convert.ToBoolean(isNumber);
            }
      
            string dimPosition = XMLOperating.GetNodeText(doc, "HVACSettingProject", "DimPosition");
            if (!string.IsNullOrEmpty(dimPosition))
            {
                userData.DimPosition = dimPosition;
            }

            return userData;
        }

        public void WriteVRVCalSysCalMainFormPosition(string x,string y)
        {
            // X and Y are stored as separate nodes in two edits. Both are passed as strings, so
            // the caller chooses the number format. ReadVRVCalSysCalMainFormPosition returns them
            // in the same order.
            XMLOperating.EditNodeText(curfilePath, "VRVCalSysSettingProject", "PositionX", x);
            XMLOperating.EditNodeText(curfilePath, "VRVCalSysSettingProject", "PositionY", y);
        }
        /// <summary>
        /// 读取VRV窗口位置（x,y）
        /// </summary>
        /// <returns></returns>
        public string[] ReadVRVCalSysCalMainFormPosition()
        {
            // Always returns a two-element array, with X at index 0 and Y at index 1. A missing
            // value becomes an empty string, never null, so callers must check for empty before
            // parsing a coordinate.
            string[] result = new string[2];
            string x = XMLOperating.GetNodeText(doc, "VRVCalSysSettingProject", "PositionX");
            if (string.IsNullOrEmpty(x))
            {
                x = "";
            }
            result[0] = x;
            string y = XMLOperating.GetNodeText(doc, "VRVCalSysSettingProject", "PositionY");
            if (string.IsNullOrEmpty(y))
            {
                y = "";
            }
            result[1] = y;
            return result;
        }
      
        public void WriteVRVCalRuleTemplateName(string calRuleTemplateName)
        {
            // The name is stored as given, with no check that such a template exists.
            XMLOperating.EditNodeText(curfilePath, "VRVCalSysSettingProject", "VRVCalRuleTemplateName", calRuleTemplateName);
        }
        /// <summary>
        /// 写入默认VRV制冷剂设置
        /// </summary>
        /// <param name="refrigerantTemplateName"></param>
        public void WriteVRVRefrigerantTemplateName(string refrigerantTemplateName)
        {
            XMLOperating.EditNodeText(curfilePath, "VRVCalSysSettingProject", "VRVRefrigerantTemplateName", refrigerantTemplateName);
        }
        /// <summary>
        /// 读取VRV计算规则设置
        /// </summary>
        /// <returns></returns>
        public string ReadVRVCalRuleTemplateName()
        {
            //如果未保存过，提供一个默认值
            string CalRuleTemplateName = XMLOperating.GetNodeText(doc, "VRVCalSysSettingProject", "VRVCalRuleTemplateName");
            // An empty or missing node falls back to the fixed template name. Writing an empty
            // string through WriteVRVCalRuleTemplateName therefore also makes this method return
            // the default.
            if (string.IsNullOrEmpty(CalRuleTemplateName))
            {
                CalRuleTemplateName = "标准模板";
            }
            return CalRuleTemplateName;
        }

        /// <summary>
        /// 读取VRV制冷剂设置
        /// </summary>
        public string ReadVRVRefrigerantTemplateName()
        {
            //如果未保存过，提供一个默认值
            string refrigerantTemplateName = XMLOperating.GetNodeText(doc, "VRVCalSysSettingProject", "VRVRefrigerantTemplateName");
            if (string.IsNullOrEmpty(refrigerantTemplateName))
            {
                // Uses the same fallback name as the calculation-rule template reader.
                refrigerantTemplateName = "标准模板";
            }
            return refrigerantTemplateName;
        }

        /// <summary>
        /// 写入水箱和地坑设置
        /// </summary>
        /// <param name="waterTankParam"></param>
        public void WriteWaterTankFoundationParam(WaterTankFoundationParam waterTankParam)
        {
            // All common fields are written first, one EditNodeText call per node. Non-string
            // values are stored through ToString with no range checks.
            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "SericesType", waterTankParam.SericesType);

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "Length", waterTankParam.Length.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "Width", waterTankParam.Width.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "Height", waterTankParam.Height.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "FoundationChecked", waterTankParam.FoundationChecked.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "SteelChassisChecked", waterTankParam.SteelChassisChecked.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "Direction", waterTankParam.Direction);

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "Span", waterTankParam.Span.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "FoundHeight", waterTankParam.FoundHeight.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "FoundWidth", waterTankParam.FoundWidth.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "FoundLength", waterTankParam.FoundLength.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "SteelChassisHeight", waterTankParam.SteelChassisHeight.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "Offset", waterTankParam.Offset.ToString());

            XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "Name", waterTankParam.Name);

            // Tank dimensions go to one of two key sets, chosen by SericesType. The sizes for the
            // three listed types and those for every other type are therefore kept side by side,
            // and switching type does not overwrite the other set. For example, SericesType "方形"
            // writes WaterTankLengthFangXing, while any other value, including null, writes
            // WaterTankLengthYuanXing. The comparison is exact and case-sensitive.
            if (waterTankParam.SericesType == "消防水箱" || waterTankParam.SericesType == "拳" || waterTankParam.SericesType == "方形")
            {
                XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "WaterTankLengthFangXing", waterTankParam.WaterTankLength);
                XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "WaterTankWidthFangXing", waterTankParam.WaterTankWidth);
                XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "WaterTankHeightFangXing", waterTankParam.WaterTankHeight);
            }
            else
            {
                XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "WaterTankLengthYuanXing", waterTankParam.WaterTankLength);
                XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "WaterTankWidthYuanXing", waterTankParam.WaterTankWidth);
                XMLOperating.EditNodeText(curfilePath, "WaterTankFoundationSizeProject", "WaterTankHeightYuanXing", waterTankParam.WaterTankHeight);
            }

        }

        public Dictionary<string, string> GetCalcDuctInsulationThickness()
        {
            // Builds a new dictionary holding the ten rectangular- and round-duct insulation
            // nodes. Values are passed through as GetNodeText returns them, with no defaults or
            // parsing, so callers must handle empty entries.
            return new Dictionary<string, string>()
            {
                { "RectIsSeparated", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RectIsSeparated") },
                { "RectSeparatedExhaustInsulationType", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RectSeparatedExhaustInsulationType") },
                { "RectSeparatedExhaustInsulationThickness", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RectSeparatedExhaustInsulationThickness") },
                { "RectSeparatedSupplyInsulationType", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RectSeparatedSupplyInsulationType") },
                { "RectSeparatedSupplyInsulationThickness", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RectSeparatedSupplyInsulationThickness") },
                { "RectNoSeparatedInsulationType", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RectNoSeparatedInsulationType") },
                { "RectNoSeparatedInsulationThicknessIndoor", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RectNoSeparatedInsulationThicknessIndoor") },
                { "RectNoSeparatedInsulationThicknessOutDoor", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RectNoSeparatedInsulationThicknessOutDoor") },
                { "RoundDuctInsulationType", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RoundDuctInsulationType") },
                { "RoundDuctInsulationThickness", XMLOperating.GetNodeText(doc, "CalcDuctInsulationSetting", "RoundDuctInsulationThickness") }

            };
        }
        public void WriteCalcDuctInsulationThickness(Dictionary<string, string> dicLaySetting)
        {
            // Writes each pair as a node under CalcDuctInsulationSetting. Keys are not checked
            // against the ten that GetCalcDuctInsulationThickness reads, so an unknown key is
            // written but never read back. An empty dictionary writes nothing.
            foreach (var k in dicLaySetting)
            {
                XMLOperating.EditNodeText(curfilePath, "CalcDuctInsulationSetting", k.Key, k.Value);
            }
        }

        public Dictionary<string, string> GetSupplyCalSetting()
        {
            // Follows the same pattern as the insulation reader, for ten door and hole settings
            // under SupplyCalSetting. The flags IsCheckFireHole and IsCheckScreenHole come back as
            // text and are not converted to bool here.
            return new Dictionary<string, string>()
            {
                { "PoketingDoorWidth", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "PoketingDoorWidth") },
                { "PoketingDoorHeight", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "PoketingDoorHeight") },
                { "PoketingDoorOffsetBottom", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "PoketingDoorOffsetBottom") },
                { "PoketingDoorOffsetHorizontal", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "PoketingDoorOffsetHorizontal") },
                { "PoketingDoorDepth", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "PoketingDoorDepth") },
                { "PoketingDoorThickness", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "PoketingDoorThickness") },
                { "IsCheckFireHole", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "IsCheckFireHole") },
                { "FireHoleSize", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "FireHoleSize") },
                { "IsCheckScreenHole", XMLOperating.GetNodeText(doc, "SupplyCalSetting", "IsCheckScreenHole") },
                {"ScreenHoleSize", XMLOperating.GetNodeText(doc,"SupplyCalSetting","ScreenHoleSize") }

            };
        }
        public void WriteSupplyCalSetting(Dictionary<string,string>dicLaySetting)
        {
            // Mirrors GetSupplyCalSetting: passing back the dictionary it returned rewrites the
            // same ten nodes, one EditNodeText call per entry in the dictionary's enumeration
            // order.
            foreach(var k in dicLaySetting)
            {
                XMLOperating.EditNodeText(curfilePath, "SupplyCalSetting", k.Key, k.Value);
            }           
        }      
    }
}
