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
            // This method has no fallback, so any exception from a read reaches the caller. The
            // keys match the element names under DrainageCalSetting.
            return new Dictionary<string, string>()
            {
               { "TabIndex",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"DrainageCalSetting","TabIndex")},
                { "EditTable1",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"DrainageCalSetting","EditTable1") },
                {"EditTable2",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"DrainageCalSetting","EditTable2") },
                {"EditTable3",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"DrainageCalSetting","EditTable3") },
                {"EditTable4",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"DrainageCalSetting","EditTable4") },
                {"EditTable5",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"DrainageCalSetting","EditTable5") },
                {"EditTable6",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"DrainageCalSetting","EditTable6") }
            };
        }

        /// <summary>
        /// 写排水管数据
        /// </summary>
        public void WriteDrainageCalSetting(Dictionary<string, string> dicLaySetting)
        {
            // Only the keys present are written; nodes not named in the dictionary keep their
            // stored text. An empty dictionary writes nothing. Each key must match an element name
            // under DrainageCalSetting.
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "DrainageCalSetting", item.Key, item.Value);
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
            try
            {
                // Any exception from these reads sends control to the catch block, which supplies
                // the fixed display formats.
                dicHeat.Add("QD", LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "HeatCoolLoadEstimate", "QD"));
                dicHeat.Add("WD", LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "HeatCoolLoadEstimate", "WD"));
                dicHeat.Add("WX", LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "HeatCoolLoadEstimate", "WX"));
            }
            catch (Exception ex)
            {
                ex.ToString();
                dicHeat.Clear();
                // "#0.0" formats a number with one decimal place and at least one integer digit,
                // for example 12.345 gives "12.3" and 0.04 gives "0.0".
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
            // Only the keys present are written; the rest of HeatCoolLoadEstimate is left
            // unchanged.
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "HeatCoolLoadEstimate", item.Key, item.Value);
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
                string strLible = LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "PipeDiameterSetting", "LableCheck");
                // Convert.ToBoolean accepts "True" or "False" in any case and maps null to false.
                // Other text throws, so the defaults apply. The stored value always comes back as
                // "True" or "False".
                dicLaySetting.Add("LableCheck", Convert.ToBoolean(strLible).ToString());
                dicLaySetting.Add("LableText", LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "PipeDiameterSetting", "LableText"));
                dicLaySetting.Add("LableHight", LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "PipeDiameterSetting", "LableHight"));
                dicLaySetting.Add("LableWidth", LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "PipeDiameterSetting", "LableWidth"));
                dicLaySetting.Add("LableType", LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "PipeDiameterSetting", "LableType"));
            }
            catch (Exception ex)
            {
                ex.ToString();
                dicLaySetting.Clear();
                // Fallback values used when any of the five reads or the boolean parse throws.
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
            // Each key is written as a node under PipeDiameterSetting. A LableCheck value should
            // be text that Convert.ToBoolean accepts, or the next read falls back to the defaults.
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "PipeDiameterSetting", item.Key, item.Value);
            }
        }

        #endregion

        #region 管道保温计算
        /// <summary>
        /// 获取管道保温计算设置
        /// </summary>
        public Dictionary<string, string> GetCalcInsulationThickness()
        {

            // This method has no fallback, so any exception reaches the caller. The values are
            // returned as raw text with no parsing.
            return new Dictionary<string, string>()
            {
                 { "TabIndex",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","TabIndex")},
                {"CalType",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","CalType") },
                {"HeatCold",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","HeatCold") },
                {"Dew",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","Dew") },
                {"LocationName",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","LocationName") },
                {"Material",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","Material") },
                {"TmGW",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","TmGW") },
                {"TmBR",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","TmBR") },
                {"TjWin",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","TjWin") },
                {"Thickness",LIB.XMLOperating.GetNodeText(FJXpbkiM0N,"CalcInsulationThickness","Thickness") }
            };

        }

        /// <summary>
        /// 写管道保温计算设置
        /// </summary>
        public void WriteCalcInsulationThickness(Dictionary<string, string> dicLaySetting)
        {
            // Only the keys present are written. The keys follow the element names used by
            // GetCalcInsulationThickness.
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", item.Key, item.Value);
            }
        }

        /// <summary>
        /// 获取管道保温
        /// </summary>
        public LIB.DuctInsulationParam GetPipeInsulationThickness()
        {
            LIB.DuctInsulationParam ductParam = new LIB.DuctInsulationParam();
            try
            {
                ductParam.TabIndex = Convert.ToInt32(LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "TabIndex"));
                ductParam.CalcType = LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "CalType");
                ductParam.Heating = LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "HeatCold");
                ductParam.Dewing = LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "Dew");
                ductParam.LocationName = LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "LocationName");
                ductParam.InsulationMaterial = LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "Material");
                // Numbers are parsed with the current culture, and the write method formats them
                // with the current culture too. A file written under one decimal separator may not
                // parse under another.
                ductParam.WarmMediumTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "TmGW"));
                ductParam.PreventMediumTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "TmBR"));
                ductParam.WinterDesignTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "TjWin"));
                // TjDew and TjSum are read here and written by WriteCalcPipeInsulationThickness,
                // but GetCalcInsulationThickness does not return them.
                ductParam.RoomDewTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "TjDew"));
                ductParam.SummerDesignTemp = Convert.ToDouble(LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "TjSum"));
                ductParam.Thickness = Convert.ToDouble(LIB.XMLOperating.GetNodeText(FJXpbkiM0N, "CalcInsulationThickness", "Thickness"));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // These defaults replace every field, including any that were already read
                // successfully.
                ductParam.TabIndex = 0;
                ductParam.CalcType = "平壁、圆管道外表面积（公式3.3.1-1）";
                ductParam.Heating = "供暖保温";
                ductParam.Dewing = "防止结露";
                ductParam.LocationName = "室内";
                ductParam.InsulationMaterial = "岩棉、矿渣棉、玻璃棉管壳";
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
            // These writes cover the same twelve nodes that GetPipeInsulationThickness reads, so
            // the values round-trip when the culture is unchanged.
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "TabIndex", ductParam.TabIndex.ToString());
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "CalType", ductParam.CalcType);
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "HeatCold", ductParam.Heating);
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "Dew", ductParam.Dewing);
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "LocationName", ductParam.LocationName);
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "Material", ductParam.InsulationMaterial);
            // double.ToString() without a format keeps the full value, for example 60 is stored as
            // "60" and 5.5 as "5.5".
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "TmGW", ductParam.WarmMediumTemp.ToString());
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "TmBR", ductParam.PreventMediumTemp.ToString());
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "TjWin", ductParam.WinterDesignTemp.ToString());
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "TjDew", ductParam.RoomDewTemp.ToString());
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "TjSum", ductParam.SummerDesignTemp.ToString());
            LIB.XMLOperating.EditNodeText(oKOpYd6NuP, "CalcInsulationThickness", "Thickness", ductParam.Thickness.ToString());
        }

        #endregion
    }
}
