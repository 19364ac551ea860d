/*
 * Reads and writes groups of string settings stored as XML node text, with one getter/writer pair
 * per group: refrigerant calculation, LayFireVoltageEquipment, FrmHYStandard, its heating variant,
 * and refrigerant pipe creation. Each getter calls XMLOperating.GetNodeText for a fixed list of
 * keys under one node name of the in-memory doc and returns them as an array whose index order is
 * the contract. The matching writer sends the same keys, in the same order, through
 * XMLOperating.EditNodeText against curfilePath. A caller can take an array from a getter, change
 * entries in place and pass it back, and index i lands on the key it was read from. A writer skips
 * the whole write when the array is shorter than its group.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using WelviVio.LIB;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        #region 冷媒管计算
        /// <summary>
        /// Returns eight texts from the RefrigerantCalConfiguration node, from index 0 (the
        /// RTMaxDiameterDifference key) through index 7 (the RTR410A key). WriteCalHFCSettingText
        /// expects exactly this order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetCalHFCSettingText()
        {
            // The empty strings only fix the length at eight. Every slot is overwritten below with
            // whatever GetNodeText returns, so a missing node yields whatever that call returns
            // for it, not necessarily "".
            string[] texts = new string[8] { "", "", "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTMaxDiameterDifference);
            texts[1] = XMLOperating.GetNodeText(doc, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTRefrigerationType);
            texts[2] = XMLOperating.GetNodeText(doc, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTTopStandard);
            texts[3] = XMLOperating.GetNodeText(doc, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTRatedCooling);
            texts[4] = XMLOperating.GetNodeText(doc, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTFanCoil);
            texts[5] = XMLOperating.GetNodeText(doc, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTWeight);
            texts[6] = XMLOperating.GetNodeText(doc, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTR22);
            texts[7] = XMLOperating.GetNodeText(doc, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTR410A);
            return texts;
        }
        /// <summary>
        /// Writes the first eight entries back, each to the key that GetCalHFCSettingText read at
        /// the same index. Entries past index 7 are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteCalHFCSettingText(string[] texts)
        {
            // A shorter array writes nothing at all, not a partial set, and no error is reported.
            // For example, a 7-element array leaves all eight stored texts unchanged. A null array
            // makes Count() throw ArgumentNullException.
            if (texts.Count() >= 8)
            {
                // The edits run one call at a time in index order, so an exception from one call
                // stops the calls after it.
                XMLOperating.EditNodeText(curfilePath, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTMaxDiameterDifference, texts[0]);
                XMLOperating.EditNodeText(curfilePath, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTRefrigerationType, texts[1]);
                XMLOperating.EditNodeText(curfilePath, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTTopStandard, texts[2]);
                XMLOperating.EditNodeText(curfilePath, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTRatedCooling, texts[3]);
                XMLOperating.EditNodeText(curfilePath, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTFanCoil, texts[4]);
                XMLOperating.EditNodeText(curfilePath, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTWeight, texts[5]);
                XMLOperating.EditNodeText(curfilePath, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTR22, texts[6]);
                XMLOperating.EditNodeText(curfilePath, RefrigerantCalConfiguration.NodeName, RefrigerantCalConfiguration.RTR410A, texts[7]);
            }
        }
        #endregion
        /// <summary>
        /// Returns eleven texts under the LayFireVoltageEquipmentConfiguration node. Indices 0 to 7
        /// and 10 use that class's own keys. Indices 8 and 9 reuse the RTR22 and RTR410A key names
        /// from RefrigerantCalConfiguration, paired with this group's node name, so they hold
        /// values separate from texts[6] and texts[7] of GetCalHFCSettingText.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetLayFireVoltageEquipmentText()
        {
            // The literal fixes the length at 11, which matches the writer's guard of at least 11
            // entries.
            string[] texts = new string[11] { "", "", "", "", "", "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSPower);
            texts[1] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSVoltage);
            texts[2] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSStorageTime);
            texts[3] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSWeight);
            texts[4] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSVolume);
            texts[5] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSBatteryPackAddress);
            texts[6] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSBatteryPackArea);
            texts[7] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSBatteryPackEnergy);
            // Same key constants as the refrigerant group, but a different node name, so changing
            // RTR22 or RTR410A affects both groups.
            texts[8] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, RefrigerantCalConfiguration.RTR22);
            texts[9] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, RefrigerantCalConfiguration.RTR410A);
            texts[10] = XMLOperating.GetNodeText(doc, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSEnergyBattery);
            return texts;
        }
        /// <summary>
        /// Writes eleven entries with the same key at each index as GetLayFireVoltageEquipmentText,
        /// including the two RefrigerantCalConfiguration key names at 8 and 9.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteLayFireVoltageEquipmentText(string[] texts)
        {
            // Needs at least 11 entries. An array sized for another group, such as the 8 from
            // GetCalHFCSettingText, is dropped without writing anything.
            if (texts.Count() >= 11)
            {
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSPower, texts[0]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSVoltage, texts[1]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSStorageTime, texts[2]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSWeight, texts[3]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSVolume, texts[4]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSBatteryPackAddress, texts[5]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSBatteryPackArea, texts[6]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSBatteryPackEnergy, texts[7]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, RefrigerantCalConfiguration.RTR22, texts[8]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, RefrigerantCalConfiguration.RTR410A, texts[9]);
                XMLOperating.EditNodeText(curfilePath, LayFireVoltageEquipmentConfiguration.NodeName, LayFireVoltageEquipmentConfiguration.LFSEnergyBattery, texts[10]);
            }
        }
        /// <summary>
        /// Returns eight texts under FrmHYStandardConfiguration.NodeName, from index 0 (the
        /// FHYSMaxDecibelGrade key) through index 7 (the FHYSChildBusDiameter key).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetFrmHYStandardText()
        {
            string[] texts = new string[8] { "", "", "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSMaxDecibelGrade);
            texts[1] = XMLOperating.GetNodeText(doc, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSAverageNoise);
            texts[2] = XMLOperating.GetNodeText(doc, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSTemperatureRise);
            texts[3] = XMLOperating.GetNodeText(doc, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSHeatDissipationPower);
            texts[4] = XMLOperating.GetNodeText(doc, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSOverallDimensions);
            texts[5] = XMLOperating.GetNodeText(doc, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSDegreeOfProtection);
            texts[6] = XMLOperating.GetNodeText(doc, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSControlLineDiameter);
            texts[7] = XMLOperating.GetNodeText(doc, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSChildBusDiameter);
            return texts;
        }
        /// <summary>
        /// Writes indices 0 to 7 back to those same keys. Fewer than eight entries means no write,
        /// and extra entries are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteFrmHYStandardText(string[] texts)
        {
            if (texts.Count() >= 8)
            {
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSMaxDecibelGrade, texts[0]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSAverageNoise, texts[1]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSTemperatureRise, texts[2]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSHeatDissipationPower, texts[3]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSOverallDimensions, texts[4]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSDegreeOfProtection, texts[5]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSControlLineDiameter, texts[6]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardConfiguration.NodeName, FrmHYStandardConfiguration.FHYSChildBusDiameter, texts[7]);
            }
        }
        /// <summary>
        /// Reads the same eight FrmHYStandardConfiguration keys as GetFrmHYStandardText, but under
        /// FrmHYStandardHeatingConfiguration.NodeName. The two groups therefore share one index
        /// layout while holding independent values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetFrmHYStandardHeatingText()
        {
            string[] texts = new string[8] { "", "", "", "", "", "", "", "" };
            // On every line here the node name and the key come from different configuration
            // classes; only the node name separates these values from the non-heating group.
            texts[0] = XMLOperating.GetNodeText(doc, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSMaxDecibelGrade);
            texts[1] = XMLOperating.GetNodeText(doc, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSAverageNoise);
            texts[2] = XMLOperating.GetNodeText(doc, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSTemperatureRise);
            texts[3] = XMLOperating.GetNodeText(doc, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSHeatDissipationPower);
            texts[4] = XMLOperating.GetNodeText(doc, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSOverallDimensions);
            texts[5] = XMLOperating.GetNodeText(doc, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSDegreeOfProtection);
            texts[6] = XMLOperating.GetNodeText(doc, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSControlLineDiameter);
            texts[7] = XMLOperating.GetNodeText(doc, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSChildBusDiameter);
            return texts;
        }
        /// <summary>
        /// Mirrors WriteFrmHYStandardText but targets the heating node name. Because the layouts
        /// match, an array read from either getter lands on the same-named keys under this node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteFrmHYStandardHeatingText(string[] texts)
        {
            // The same eight-entry guard as the other writers applies: a short array changes
            // nothing.
            if (texts.Count() >= 8)
            {
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSMaxDecibelGrade, texts[0]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSAverageNoise, texts[1]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSTemperatureRise, texts[2]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSHeatDissipationPower, texts[3]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSOverallDimensions, texts[4]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSDegreeOfProtection, texts[5]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSControlLineDiameter, texts[6]);
                XMLOperating.EditNodeText(curfilePath, FrmHYStandardHeatingConfiguration.NodeName, FrmHYStandardConfiguration.FHYSChildBusDiameter, texts[7]);
            }
        }
        #region 冷媒管创建
        /// <summary>
        /// Returns a one-element array holding the RTInset text, keeping the same array shape as
        /// the other groups so callers handle every group alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetRefrigerantPipeCreateText()
        {
            // The single slot is overwritten on the next line, so the initial empty string never
            // reaches the caller.
            string[] texts = new string[1] { "" };
            texts[0] = XMLOperating.GetNodeText(doc, RefrigerantPipeCreateConfiguration.NodeName, RefrigerantPipeCreateConfiguration.RTInset);
            return texts;
        }
        /// <summary>
        /// Writes texts[0] to the RTInset key and ignores any further entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteRefrigerantPipeCreateText(string[] texts)
        {
            // Any non-empty array passes the guard. An empty array writes nothing, and a null
            // array throws from Count().
            if (texts.Count() >= 1)
            {
                // Like every writer here, this call is given curfilePath rather than doc, while
                // GetRefrigerantPipeCreateText reads from doc.
                XMLOperating.EditNodeText(curfilePath, RefrigerantPipeCreateConfiguration.NodeName, RefrigerantPipeCreateConfiguration.RTInset, texts[0]);
            }
        }
        #endregion
    }
}
