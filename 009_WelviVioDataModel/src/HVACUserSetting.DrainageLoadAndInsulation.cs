/*
 * Stores and retrieves HVAC dialog settings (drainage, heating/cooling load estimate, pipe
 * diameter labels and pipe insulation) as child nodes under one named XML section per feature.
 * Each Get method reads node text from the doc field and each Write method edits nodes in the file
 * at curfilePath, so the two must refer to the same settings for a written value to come back on a
 * later read. Some getters replace every value with built-in defaults when any read or conversion
 * throws. Others have no fallback and let the exception reach the caller.
 */
using System;
using System.Collections.Generic;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        #region 排水管

        /// <summary>
        /// 获取排水管设置
        /// </summary>
        public Dictionary<string, string> GetDrainageCalSetting()
        {
            // Seven fixed keys are read and there is no try/catch, so an exception from
            // GetNodeText reaches the caller instead of producing defaults.
            return new Dictionary<string, string>()
            {
               { "TabIndex",LIB.XMLOperating.GetNodeText(doc,"DrainageCalSetting","TabIndex")},
                { "EditTable1",LIB.XMLOperating.GetNodeText(doc,"DrainageCalSetting","EditTable1") },
                {"EditTable2",LIB.XMLOperating.GetNodeText(doc,"DrainageCalSetting","EditTable2") },
                {"EditTable3",LIB.XMLOperating.GetNodeText(doc,"DrainageCalSetting","EditTable3") },
                {"EditTable4",LIB.XMLOperating.GetNodeText(doc,"DrainageCalSetting","EditTable4") },
                {"EditTable5",LIB.XMLOperating.GetNodeText(doc,"DrainageCalSetting","EditTable5") },
                {"EditTable6",LIB.XMLOperating.GetNodeText(doc,"DrainageCalSetting","EditTable6") }
            };
        }

        /// <summary>
        /// 写排水管数据
        /// </summary>
        public void WriteDrainageCalSetting(Dictionary<string, string> dicLaySetting)
        {
            // Every key in the dictionary becomes a child node name under DrainageCalSetting,
            // including keys the getter never reads back; an empty dictionary writes nothing and a
            // null one throws on enumeration.
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(curfilePath, "DrainageCalSetting", item.Key, item.Value);
            }
        }

        #endregion

        #region  冷热负荷

        /// <summary>
        /// 获取冷热负荷估算设置
        /// </summary>
        public Dictionary<string, string> GetHeatCoolLoadEstimate()
        {
            Dictionary<string, string> dicHeat = new Dictionary<string, string>();
            // One failed read discards all three values, so callers get either all stored values
            // or all defaults, never a mix.
            try
            {
                dicHeat.Add("QD", LIB.XMLOperating.GetNodeText(doc, "HeatCoolLoadEstimate", "QD"));
                dicHeat.Add("WD", LIB.XMLOperating.GetNodeText(doc, "HeatCoolLoadEstimate", "WD"));
                dicHeat.Add("WX", LIB.XMLOperating.GetNodeText(doc, "HeatCoolLoadEstimate", "WX"));
            }
            catch (Exception ex)
            {
                ex.ToString();
                // Clear is required because Add throws on a duplicate key: if reading "WD" fails
                // after "QD" was added, adding "QD" again here would throw without it.
                dicHeat.Clear();
                dicHeat.Add("QD", "#0.0");
                dicHeat.Add("WD", "#0.0");
                dicHeat.Add("WX", "#0.0");
            }
            return dicHeat;
        }

        /// <summary>
        /// 写冷热负荷估算设置
        /// </summary>
        public void WriteHeatCoolLoadEstimate(Dictionary<string, string> dicLaySetting)
        {
            // Each entry is written as a child of HeatCoolLoadEstimate under its own key, so the
            // keys must match QD, WD and WX for GetHeatCoolLoadEstimate to read them back.
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(curfilePath, "HeatCoolLoadEstimate", item.Key, item.Value);
            }
        }

        #endregion

        #region  管道水力计算

        /// <summary>
        /// 获取管道直径标注设置
        /// </summary>
        public Dictionary<string, string> GetPipeDiameterMark()
        {
            Dictionary<string, string> dicLaySetting = new Dictionary<string, string>();
            try
            {
                // The stored flag is parsed and re-serialised rather than passed through, so
                // "TRUE" becomes "True", while text that is not a boolean throws FormatException
                // and sends the whole method to the defaults.
                string strLible = LIB.XMLOperating.GetNodeText(doc, "PipeDiameterSetting", "LableCheck");
                dicLaySetting.Add("LableCheck", Convert.ToBoolean(strLible).ToString());
                dicLaySetting.Add("LableText", LIB.XMLOperating.GetNodeText(doc, "PipeDiameterSetting", "LableText"));
                dicLaySetting.Add("LableHight", LIB.XMLOperating.GetNodeText(doc, "PipeDiameterSetting", "LableHight"));
                dicLaySetting.Add("LableWidth", LIB.XMLOperating.GetNodeText(doc, "PipeDiameterSetting", "LableWidth"));
                dicLaySetting.Add("LableType", LIB.XMLOperating.GetNodeText(doc, "PipeDiameterSetting", "LableType"));
            }
            catch (Exception ex)
            {
                ex.ToString();
                // Drop entries added before the failure so the default Adds below cannot collide
                // with existing keys.
                dicLaySetting.Clear();
                // The fallback set turns the label on and sets height and width to 0.25, as
                // strings like every other value in this dictionary.
                dicLaySetting.Add("LableCheck", true.ToString());
                dicLaySetting.Add("LableText", "500/m²");
                dicLaySetting.Add("LableHight", "0.25");
                dicLaySetting.Add("LableWidth", "0.25");
                dicLaySetting.Add("LableType", "框线及文字");
            }
            return dicLaySetting;
        }

        /// <summary>
        /// 写管道直径标注设置
        /// </summary>
        public void WritePipeDiameterMark(Dictionary<string, string> dicLaySetting)
        {
            // Keys are written unchanged, so a LableCheck value written here is checked as a
            // boolean only on the next GetPipeDiameterMark call.
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(curfilePath, "PipeDiameterSetting", item.Key, item.Value);
            }
        }

        #endregion

        #region 管道保温计算
        /// <summary>
        /// 获取管道保温计算设置
        /// </summary>
        public Dictionary<string, string> GetCalcInsulationThickness()
        {

            // Unlike GetPipeInsulationThickness, this dictionary view has no fallback and never
            // includes TjDew or TjSum, even though WriteCalcPipeInsulationThickness stores both.
            return new Dictionary<string, string>()
            {
                 { "TabIndex",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","TabIndex")},
                {"CalType",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","CalType") },
                {"HeatCold",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","HeatCold") },
                {"Dew",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","Dew") },
                {"LocationName",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","LocationName") },
                {"Material",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","Material") },
                {"TmGW",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","TmGW") },
                {"TmBR",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","TmBR") },
                {"TjWin",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","TjWin") },
                {"Thickness",LIB.XMLOperating.GetNodeText(doc,"CalcInsulationThickness","Thickness") }
            };

        }

        /// <summary>
        /// 写管道保温计算设置
        /// </summary>
        public void WriteCalcInsulationThickness(Dictionary<string, string> dicLaySetting)
        {
            // Writes only the keys the caller supplies, so nodes missing from the dictionary, such
            // as TjDew or TjSum, keep their stored text.
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", item.Key, item.Value);
            }
        }

        /// <summary>
        /// 获取管道保温
        /// </summary>
        public LIB.DuctInsulationParam GetPipeInsulationThickness()
        {
            // Typed view of the same CalcInsulationThickness section read by
            // GetCalcInsulationThickness, with numeric fields converted and the two extra
            // temperatures included.
            LIB.DuctInsulationParam ductParam = new LIB.DuctInsulationParam();
            try
            {
                ductParam.TabIndex = Convert.ToInt32(LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "TabIndex"));
                ductParam.CalcType = LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "CalType");
                ductParam.Heating = LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "HeatCold");
                ductParam.Dewing = LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "Dew");
                ductParam.LocationName = LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "LocationName");
                ductParam.InsulationMaterial = LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "Material");
                ductParam.WarmMediumTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "TmGW"));
                ductParam.PreventMediumTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "TmBR"));
                ductParam.WinterDesignTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "TjWin"));
                ductParam.RoomDewTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "TjDew"));
                ductParam.SummerDesignTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "TjSum"));
                ductParam.Thickness = Convert.ToDouble(LIB.XMLOperating.GetNodeText(doc, "CalcInsulationThickness", "Thickness"));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // Every field is assigned again here, so values already parsed before the failing
                // node are overwritten and the result never mixes stored and default data.
                ductParam.TabIndex = 0;
                ductParam.CalcType = "平壁、圆管道外表面积（公式3.3.1-1）";
                ductParam.Heating = "供暖保温";
                ductParam.Dewing = "防止结露";
                ductParam.LocationName = "室内";
                ductParam.InsulationMaterial = "岩棉、矿渣棉、玻璃棉管壳";
                // The numeric defaults are 60 for TmGW, 5 for TmBR, 20 for TjWin and TjDew, 26 for
                // TjSum and 50 for thickness.
                ductParam.WarmMediumTemp = 60;
                ductParam.PreventMediumTemp = 5;
                ductParam.WinterDesignTemp = 20;
                ductParam.RoomDewTemp = 20;
                ductParam.SummerDesignTemp = 26;
                ductParam.Thickness = 50;
            }

            return ductParam;
        }

        /// <summary>
        /// 写管道保温
        /// </summary>
        public void WriteCalcPipeInsulationThickness(LIB.DuctInsulationParam ductParam)
        {
            // Node names mirror those read in GetPipeInsulationThickness, so each of the twelve
            // fields round-trips through the same key.
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "TabIndex", ductParam.TabIndex.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "CalType", ductParam.CalcType);
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "HeatCold", ductParam.Heating);
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "Dew", ductParam.Dewing);
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "LocationName", ductParam.LocationName);
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "Material", ductParam.InsulationMaterial);
            // Doubles are formatted with the current culture, matching the culture-sensitive parse
            // in GetPipeInsulationThickness as long as both run under the same culture.
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "TmGW", ductParam.WarmMediumTemp.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "TmBR", ductParam.PreventMediumTemp.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "TjWin", ductParam.WinterDesignTemp.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "TjDew", ductParam.RoomDewTemp.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "TjSum", ductParam.SummerDesignTemp.ToString());
            LIB.XMLOperating.EditNodeText(curfilePath, "CalcInsulationThickness", "Thickness", ductParam.Thickness.ToString());
        }

        #endregion
    }
}
