/*
 * Stores and loads groups of HVAC user settings as text nodes under the "ConfigList" element of an
 * XML configuration, with one node per value. Each getter reads its nodes from the in-memory
 * document held in doc, while each writer passes curfilePath so that the edit targets the file at
 * that path. String-array groups are positional: an element's index decides which node it maps to,
 * and each getter returns the order its matching writer expects. Typed groups (coil and pump-valve
 * settings) convert numbers and booleans to and from text, and the pump-valve pair reuses two of
 * the coil-set nodes.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// 写入3D水管对齐文本
        /// </summary>
        /// <param name="texts"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write3DAlighmentsPipeText(string[] texts)
        {
            // The array must hold at least four entries or nothing is written, and extra entries
            // are ignored. A null array makes the LINQ Count call throw ArgumentNullException
            // rather than being skipped.
            if (texts.Count() >= 4)
            {
                // Each node is edited by its own call, so if a later call throws, the calls before
                // it have already run.
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "Align3DWaterPipeText", texts[0]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "Align3DWaterPipeSize", texts[1]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "Align3DValveText", texts[2]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "Align3DElbowRadius", texts[3]);
            }
        }

        /// <summary>
        /// 风管标记用户数据文本写入
        /// </summary>
        /// <param name="texts"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteTextMarkText(string[] texts)
        {
            // Same guard as the pipe text writer: with fewer than three entries no node is
            // touched, and the caller gets no error.
            if (texts.Count() >= 3)
            {
                // Index 0 is flow, 1 is section size and 2 is section height. GetTextMarkText
                // returns them in this order, so its result can be passed straight back here.
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "TextMarkFlow", texts[0]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "TextMarkSectionSize", texts[1]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "TextMarkSectionHeight", texts[2]);
            }
        }

        /// <summary>
        /// 获取风管标记用户文本
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetTextMarkText()
        {
            // The empty strings are only placeholders, since every slot is overwritten below with
            // whatever GetNodeText returns.
            string[] strs = new string[] { "", "", "" };
            strs[0] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "TextMarkFlow");
            strs[1] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "TextMarkSectionSize");
            strs[2] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "TextMarkSectionHeight");
            return strs;
        }


        /// <summary>
        /// Reads the ten riser duct settings into a fixed ten-slot array whose index order matches
        /// WriteRiserDuctText exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetRiserDuctText()
        {
            string[] strs = new string[] { "", "", "", "", "", "", "", "", "", "" };
            strs[0] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctN");
            strs[1] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctJ");
            strs[2] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctIsInit");
            strs[3] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctDk");
            strs[4] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctLogo");
            strs[5] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctDefaultSize");
            strs[6] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctIsKZ");
            strs[7] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctDuctInterval");
            strs[8] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctValveInterval");
            strs[9] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "RiseDuctLimitation");
            return strs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteRiserDuctText(string[] texts)
        {
            // Ten entries are required, one per riser duct node. A nine-element array writes none
            // of them, not just the first nine.
            if (texts.Count() >= 10)
            {
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctN", texts[0]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctJ", texts[1]);
                // Flag-like values such as IsInit are stored as whatever text the caller passes,
                // with no conversion or validation here.
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctIsInit", texts[2]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctDk", texts[3]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctLogo", texts[4]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctDefaultSize", texts[5]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctIsKZ", texts[6]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctDuctInterval", texts[7]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctValveInterval", texts[8]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "RiseDuctLimitation", texts[9]);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetSubstantialWaterColumnCalculationText()
        {
            // The five slots are ordered obstacle, single door pressure drop, double door pressure
            // drop, per second and freeze, matching the writer below.
            string[] strs = new string[] { "", "", "", "", "" };
            strs[0] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "SubstantialWaterColumnCalculationObstacle");
            strs[1] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "SubstantialWaterColumnCalculationSingleDoorPressureDrop");
            strs[2] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "SubstantialWaterColumnCalculationDoubleDoorPressureDrop");
            strs[3] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "SubstantialWaterColumnCalculationPerSecond");
            strs[4] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "SubstantialWaterColumnCalculationFreeze");
            return strs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteSubstantialWaterColumnCalculationText(string[] texts)
        {
            // All five values must be present before any node is edited.
            if (texts.Count() >= 5)
            {
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "SubstantialWaterColumnCalculationObstacle", texts[0]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "SubstantialWaterColumnCalculationSingleDoorPressureDrop", texts[1]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "SubstantialWaterColumnCalculationDoubleDoorPressureDrop", texts[2]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "SubstantialWaterColumnCalculationPerSecond", texts[3]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "SubstantialWaterColumnCalculationFreeze", texts[4]);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetUserDataOfTerminalDistanceText()
        {
            // Slot 0 holds the distance and slot 1 its state, both read from the SetterDistance
            // nodes.
            string[] strs = new string[] { "", "" };
            strs[0] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "SetterDistance");
            strs[1] = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "SetterDistanceState");
            return strs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteUserDataOfTerminalDistanceText(string[] texts)
        {
            // Both values are written together or not at all.
            if(texts.Count() >= 2)
            {
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "SetterDistance", texts[0]);
                LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "SetterDistanceState", texts[1]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LIB.EquipmentCoilParam GetEquipmentCoilText()
        {
            LIB.EquipmentCoilParam ecp = new LIB.EquipmentCoilParam()
            {
                StructType = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilStructType"),
                InstallType = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilInstallType"),
                ConnectType = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilConnectType"),
                OffSet = Convert.ToDouble(LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilOffSet")),
                Tag = Convert.ToBoolean(LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilTag")),
                Name = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilName"),
                Factory = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilFactory")
            };
            return ecp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LIB.EquipmentCoilSetParam GetEquipmentCoilSetText()
        {
            LIB.EquipmentCoilSetParam ecsp = new LIB.EquipmentCoilSetParam()
            {
                SupplyWater = double.Parse(LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilSetSupplyWater")),
                ReturnWater = double.Parse(LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilSetReturnWater")),
                CoolWater = double.Parse(LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilSetCoolWater")),
                DefaultValve = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilSetDefaultValve")
            };
            return ecsp;
        }


        /// <summary>
        /// All seven coil fields are written without checks on the object, so a null ecp throws on
        /// its first property access before any node is edited.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteEquipmentCoilText(LIB.EquipmentCoilParam ecp)
        {
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilStructType", ecp.StructType);
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilInstallType", ecp.InstallType);
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilConnectType", ecp.ConnectType);
            // double.ToString uses the current culture, as do the getters' parsers. An offset of
            // 1.5 is stored as "1.5" under a period-decimal culture and as "1,5" under a
            // comma-decimal one, so values round-trip only when written and read under the same
            // culture.
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilOffSet", ecp.OffSet.ToString());
            // bool.ToString produces "True" or "False", the forms that Convert.ToBoolean in
            // GetEquipmentCoilText reads back.
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilTag", ecp.Tag.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilName", ecp.Name);
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilFactory", ecp.Factory);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteEquipmentCoilSetText(LIB.EquipmentCoilSetParam ecsp)
        {
            // Values are stored in the current-culture double format that double.Parse in
            // GetEquipmentCoilSetText expects.
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilSetSupplyWater", ecsp.SupplyWater.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilSetReturnWater", ecsp.ReturnWater.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilSetCoolWater", ecsp.CoolWater.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilSetDefaultValve", ecsp.DefaultValve);
        }


        /// <summary>
        /// Reads the same EquipmentCoilSetSupplyWater and EquipmentCoilSetDefaultValve nodes as
        /// GetEquipmentCoilSetText, so pump valve settings and coil set settings share these two
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LIB.PumpCoilSetParam GetPumpValveText()
        {
            LIB.PumpCoilSetParam pcsp = new LIB.PumpCoilSetParam()
            {
                SupplyWater = double.Parse(LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilSetSupplyWater")),
                DefaultValve = LIB.XMLOperating.GetNodeText(doc, "ConfigList", "EquipmentCoilSetDefaultValve")
            };
            return pcsp;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WritePumpValveText(LIB.PumpCoilSetParam pcsp)
        {
            // Writing here overwrites the supply water and default valve nodes that
            // GetEquipmentCoilSetText reads, and WriteEquipmentCoilSetText overwrites them in
            // turn. Return and cool water are left unchanged.
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilSetSupplyWater", pcsp.SupplyWater.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "ConfigList", "EquipmentCoilSetDefaultValve", pcsp.DefaultValve);
        }
    }
}
