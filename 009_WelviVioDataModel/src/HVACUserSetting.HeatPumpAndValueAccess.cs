/*
 * Maps groups of HVAC user settings onto child nodes of an XML settings store and returns them as
 * string dictionaries or fixed-position string arrays. Every read calls XMLOperating.GetNodeText
 * on the loaded `doc`, and every write calls XMLOperating.EditNodeText on the file at
 * `curfilePath`, one child node per call, so a dictionary of n entries makes n edit calls. Several
 * getters take their key set from the public properties of a data class, so adding a property
 * there adds a key here. The array-based readers and writers depend on a fixed index order that
 * callers must share.
 */
using WelviVio.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelviVio.DataModel
{
    /// <summary>
    /// 存储用户配置的信息
    /// </summary>
    public partial class HVACUserSetting
    {
        /// <summary>
        /// 暖通负荷计算 — 获取计算参数配置
        /// </summary>
        public Dictionary<string, string> GetCalculateHeatParam()
        {
            // The nine keys are fixed and equal the child node names under CalculateHeatParam, so
            // the result can be passed back to WriteCalculateHeatParam unchanged.
            return new Dictionary<string, string>()
            {
                { "BuildingType", XMLOperating.GetNodeText(doc, "CalculateHeatParam","BuildingType") },
                { "TotalHeatCoefficient", XMLOperating.GetNodeText(doc, "CalculateHeatParam","TotalHeatCoefficient") },
                { "HeatLineUnitLength", XMLOperating.GetNodeText(doc, "CalculateHeatParam","HeatLineUnitLength") },
                { "HeatLineSize", XMLOperating.GetNodeText(doc, "CalculateHeatParam","HeatLineSize") },
                { "HeatDiffT", XMLOperating.GetNodeText(doc, "CalculateHeatParam","HeatDiffT") },
                { "Vh", XMLOperating.GetNodeText(doc, "CalculateHeatParam","Vh") },
                { "Dv", XMLOperating.GetNodeText(doc, "CalculateHeatParam","Dv") },
                { "GA", XMLOperating.GetNodeText(doc, "CalculateHeatParam","GA") },
                { "Density", XMLOperating.GetNodeText(doc, "CalculateHeatParam","Density") },
            };
        }

        /// <summary>
        /// 暖通负荷计算  — 保存计算参数配置
        /// </summary>
        public void WriteCalculateHeatParam(Dictionary<string, string> dicHeatSetting)
        {
            // Each key is used as a child node name under CalculateHeatParam, so keys outside the
            // nine read by GetCalculateHeatParam are passed to EditNodeText as well; an empty
            // dictionary writes nothing.
            foreach (KeyValuePair<string, string> kvp in dicHeatSetting)
                XMLOperating.EditNodeText(curfilePath, "CalculateHeatParam", kvp.Key, kvp.Value);
        }

        /// <summary>
        /// 供暖管道 — 获取绘制参数
        /// </summary>
        public Dictionary<string, string> GetYxFloorPipeDrawSetting()
        {
            // Keys come from the property names of DrawYxFloorPipeData plus three extra node
            // names, and every value is the raw text of the node, with no conversion.
            Dictionary<string, string> dicDrawPipeData = new Dictionary<string, string>();

            // The new instance is only used to get its type; none of its property values are read.
            DrawYxFloorPipeData drawPipeData = new DrawYxFloorPipeData();
            foreach (PropertyInfo p in drawPipeData.GetType().GetProperties())
            {
                // GetProperties returns public properties without a guaranteed order, so callers
                // should look values up by key rather than by position.
                dicDrawPipeData.Add(p.Name, XMLOperating.GetNodeText(doc, "YxFloorPipeDraw", p.Name));
            }
            // These three keys are added after the reflected ones, and Dictionary.Add throws if
            // DrawYxFloorPipeData has a property with the same name, so such a property must not
            // be added to that class.
            dicDrawPipeData.Add("PipeType", XMLOperating.GetNodeText(doc, "YxFloorPipeDraw", "PipeType"));
            dicDrawPipeData.Add("FloorElevation", XMLOperating.GetNodeText(doc, "YxFloorPipeDraw", "FloorElevation"));
            dicDrawPipeData.Add("FloorHeight", XMLOperating.GetNodeText(doc, "YxFloorPipeDraw", "FloorHeight"));
            return dicDrawPipeData;
        }

        /// <summary>
        /// 供暖管道 — 获取计算参数
        /// </summary>
        public Dictionary<string, string> GetYxFloorPipeDrawSetting(string strLineTypeName)
        {
            // Same key set as the parameterless overload, but read under the parent node named by
            // strLineTypeName instead of YxFloorPipeDraw, which lets one property layout serve
            // several line types.
            Dictionary<string, string> dicDrawSettingData = new Dictionary<string, string>();
            DrawYxFloorPipeData drawPipeData = new DrawYxFloorPipeData();
            foreach (PropertyInfo p in drawPipeData.GetType().GetProperties())
            {
                dicDrawSettingData.Add(p.Name, XMLOperating.GetNodeText(doc, strLineTypeName, p.Name));
            }
            // The same duplicate-key rule applies here: a property named PipeType, FloorElevation
            // or FloorHeight on DrawYxFloorPipeData makes Add throw.
            dicDrawSettingData.Add("PipeType", XMLOperating.GetNodeText(doc, strLineTypeName, "PipeType"));
            dicDrawSettingData.Add("FloorElevation", XMLOperating.GetNodeText(doc, strLineTypeName, "FloorElevation"));
            dicDrawSettingData.Add("FloorHeight", XMLOperating.GetNodeText(doc, strLineTypeName, "FloorHeight"));

            return dicDrawSettingData;
        }

        /// <summary>
        /// 供暖管道 — 保存绘制参数
        /// </summary>
        public void WriteYxFloorPipeDrawSetting(Dictionary<string, string> dicLaySetting)
        {
            // Writes under the fixed YxFloorPipeDraw parent, matching the parameterless getter;
            // use the overload below for settings read by line type name.
            foreach (KeyValuePair<string, string> kvp in dicLaySetting)
                XMLOperating.EditNodeText(curfilePath, "YxFloorPipeDraw", kvp.Key, kvp.Value);
        }

        /// <summary>
        /// 供暖管道 — 保存绘制参数（指定父节点）
        /// </summary>
        public void WriteYxFloorPipeDrawSetting(Dictionary<string, string> dicLaySetting, string strLineTypeName)
        {
            // Pairs with GetYxFloorPipeDrawSetting(strLineTypeName): passing the same name writes
            // back under the parent node that overload reads from.
            foreach (KeyValuePair<string, string> kvp in dicLaySetting)
                XMLOperating.EditNodeText(curfilePath, strLineTypeName, kvp.Key, kvp.Value);
        }

        /// <summary>
        /// 管路系统水力计算 — 获取选择泵参数
        /// </summary>
        public Dictionary<string, string> GetSinglePumpSelectionData()
        {
            // Returns one entry per public property of SinglePumpSelectionData, read from the
            // PumpSelection node, and adds no extra keys.
            Dictionary<string, string> dicSPSData = new Dictionary<string, string>();

            SinglePumpSelectionData sPData = new SinglePumpSelectionData();
            foreach (PropertyInfo p in sPData.GetType().GetProperties())
            {
                dicSPSData.Add(p.Name, XMLOperating.GetNodeText(doc, "PumpSelection", p.Name));
            }
            return dicSPSData;
        }

        /// <summary>
        /// 管路系统水力计算 — 获取多泵选择参数
        /// </summary>
        public Dictionary<string, string> GetGroupPumpSelectionData()
        {
            // Same pattern as the single pump getter, but the keys come from
            // GroupPumpSelectionData and the values from the GPumpSelection node.
            Dictionary<string, string> dicGPSData = new Dictionary<string, string>();

            GroupPumpSelectionData gPSData = new GroupPumpSelectionData();
            foreach (PropertyInfo p in gPSData.GetType().GetProperties())
            {
                dicGPSData.Add(p.Name, XMLOperating.GetNodeText(doc, "GPumpSelection", p.Name));
            }

            return dicGPSData;
        }

        /// <summary>
        /// 保存配置参数（指定父节点）
        /// </summary>
        public void WriteUserData(Dictionary<string, string> dic, string noteName)
        {
            // Generic counterpart of the fixed-parent writers; noteName is the parent node, so the
            // pump selection dictionaries can be saved back by passing PumpSelection or
            // GPumpSelection.
            foreach (KeyValuePair<string, string> kvp in dic)
                XMLOperating.EditNodeText(curfilePath, noteName, kvp.Key, kvp.Value);
        }

        /// <summary>
        /// 保存配置参数（指定父节点、子节点）
        /// </summary>
        public void WriteValue(string parentName, string subName, string value)
        {
            // Single-node write; repeating this for many values makes one EditNodeText call on the
            // file each time.
            XMLOperating.EditNodeText(curfilePath, parentName, subName, value);
        }

        /// <summary>
        /// 读取配置参数（指定父节点、子节点）
        /// </summary>
        public string ReadValue(string parentName, string subName)
        {
            // Reads from the loaded `doc`, not from `curfilePath`, unlike the write methods in
            // this file.
            return XMLOperating.GetNodeText(doc, parentName, subName);
        }

        /// <summary>
        /// 将释压阀设置参数写入数据库文档
        /// </summary>
        public void WriteReliefInfo(string[] settings)
        {
            // Any array whose length is not exactly six is ignored without error, so a partial
            // array leaves all six stored values unchanged; a null array makes Count() throw
            // ArgumentNullException.
            if (settings.Count() == 6)
            {
                // The index order here matches ReadReliefInfo, so an array read there and edited
                // in place can be written back directly.
                XMLOperating.EditNodeText(curfilePath, "ReliefValveSetting", "ReliefValveNo", settings[0]);
                XMLOperating.EditNodeText(curfilePath, "ReliefValveSetting", "PipeReliefValveNo", settings[1]);
                XMLOperating.EditNodeText(curfilePath, "ReliefValveSetting", "Drain", settings[2]);
                XMLOperating.EditNodeText(curfilePath, "ReliefValveSetting", "SetPressure", settings[3]);
                XMLOperating.EditNodeText(curfilePath, "ReliefValveSetting", "Material", settings[4]);
                XMLOperating.EditNodeText(curfilePath, "ReliefValveSetting", "MaterialId", settings[5]);
            }
        }

        /// <summary>
        /// 读取释压阀设置参数
        /// </summary>
        public string[] ReadReliefInfo()
        {
            // Positions 0 to 5 are ReliefValveNo, PipeReliefValveNo, Drain, SetPressure, Material
            // and MaterialId, the same order WriteReliefInfo expects.
            return new string[]
            {
                XMLOperating.GetNodeText(doc, "ReliefValveSetting", "ReliefValveNo"),
                XMLOperating.GetNodeText(doc, "ReliefValveSetting", "PipeReliefValveNo"),
                XMLOperating.GetNodeText(doc, "ReliefValveSetting", "Drain"),
                XMLOperating.GetNodeText(doc, "ReliefValveSetting", "SetPressure"),
                XMLOperating.GetNodeText(doc, "ReliefValveSetting", "Material"),
                XMLOperating.GetNodeText(doc, "ReliefValveSetting", "MaterialId"),
            };
        }

        /// <summary>
        /// 读取管道设置参数
        /// </summary>
        public string[] ReadPipeSettingInfo()
        {
            // Returns ten values in the order Space through Material, which is the same order
            // WritePipeSettingInfo writes them back.
            return new string[]
            {
                XMLOperating.GetNodeText(doc, "PipeSetting", "Space"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "Fill"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "FullConstraint"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "TranslatePipe"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "Transition"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "InterruptedFlow"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "HighSaving"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "DayBus"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "RacLimitation"),
                XMLOperating.GetNodeText(doc, "PipeSetting", "Material"),
            };
        }

        /// <summary>
        /// 读取暖管道设置参数
        /// </summary>
        public string[] ReadWarmPipeSettingInfo()
        {
            // Same ten child names and order as ReadPipeSettingInfo, but read from the
            // WarmPipeSetting parent; WritePipeSettingInfo writes only to PipeSetting, so to save
            // these use WriteUserData or WriteValue with WarmPipeSetting.
            return new string[]
            {
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "Space"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "Fill"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "FullConstraint"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "TranslatePipe"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "Transition"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "InterruptedFlow"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "HighSaving"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "DayBus"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "RacLimitation"),
                XMLOperating.GetNodeText(doc, "WarmPipeSetting", "Material"),
            };
        }

        /// <summary>
        /// 将管道设置参数写入数据库文档   
        /// </summary>
        public void WritePipeSettingInfo(string[] settings)
        {
            // Only an array of exactly ten entries is written; for example, a nine-entry array
            // changes nothing, and a null array makes Count() throw.
            if (settings.Count() == 10)
            {
                // Index 0 is Space and index 9 is Material, following the order of
                // ReadPipeSettingInfo so a read-edit-write round trip keeps each value on its
                // node.
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "Space", settings[0]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "Fill", settings[1]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "FullConstraint", settings[2]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "TranslatePipe", settings[3]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "Transition", settings[4]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "InterruptedFlow", settings[5]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "HighSaving", settings[6]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "DayBus", settings[7]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "RacLimitation", settings[8]);
                XMLOperating.EditNodeText(curfilePath, "PipeSetting", "Material", settings[9]);
            }
        }
    }
}
