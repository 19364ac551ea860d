/*
 * Reads and writes two groups of HVAC user settings, duct insulation parameters and water tank
 * fitting parameters, as text nodes addressed by a group key and a field key. Every key and
 * default text comes from psud. Each Get method reads all fields of its group from doc into a new
 * parameter object, parsing numbers with Convert. If any read or conversion throws, it falls back
 * to a fixed default for every field. Each Write method edits the same nodes through curfilePath
 * in the same key order, so a Get and its Write must keep identical index pairs for values to
 * round-trip.
 */
using System;
using WelviVio.LIB;
using System.Runtime.CompilerServices;

namespace WelviVio.DataModel
{
    /// <summary>
    /// HVAC相关用户设定
    /// </summary>
    public partial class HVACUserSetting
    {
        /// <summary>
        /// Returns the string that Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM gives for
        /// index; every group key, field key and default text in this file comes through this call.
        /// </summary>
        private static string psud(int index)
        {
            return Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(index);
        }

        #region 静态风管设计参数保温

        /// <summary>
        /// 获得风管保温参数
        /// </summary>
        /// <returns></returns>
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DuctInsulationParam GetDuctInsulationThickness()
        {
            // Created before the try so the catch can fill the same instance, which means the
            // method returns a non-null object on both paths.
            DuctInsulationParam rValue = new DuctInsulationParam();
            try
            {
                // All twelve reads share group key psud(0x12F2) and differ only in the second key;
                // WriteCalcDuctInsulationThickness must pair each property with the same key.
                rValue.TabIndex =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x10FE)));
                rValue.CalcType =
                    XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1142));
                rValue.Heating =
                    XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1156));
                rValue.Dewing =
                    XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1168));
                rValue.LocationName =
                    XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1178));
                rValue.InsulationMaterial =
                    XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1194));
                rValue.WarmMediumTemp =
                    Convert.ToDouble(
                        XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1218)));
                rValue.PreventMediumTemp =
                    Convert.ToDouble(
                        XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1238)));
                rValue.WinterDesignTemp =
                    Convert.ToDouble(
                        XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x125E)));
                rValue.RoomDewTemp =
                    Convert.ToDouble(
                        XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1282)));
                rValue.SummerDesignTemp =
                    Convert.ToDouble(
                        XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x129C)));
                rValue.Thickness =
                    Convert.ToDouble(
                        XMLOperating.GetNodeText(doc, psud(0x12F2), psud(0x1202)));
            }
            catch (Exception ex)
            {
                // Any exception from any field lands here and overwrites every field, including
                // those already read, so callers never get a mix of stored and default values: a
                // non-numeric WinterDesignTemp text also resets TabIndex and CalcType.
                string test = ex.Message;
                rValue.TabIndex = 0;
                rValue.CalcType = psud(0x12C0);
                rValue.Heating = psud(0x12C8);
                rValue.Dewing = psud(0x12D2);
                rValue.LocationName = psud(0x12DC);
                rValue.InsulationMaterial = psud(0x12E4);
                // These defaults exist only in the returned object; nothing is written back, so
                // the stored nodes stay as they were until a Write call.
                rValue.WarmMediumTemp = 30;
                rValue.PreventMediumTemp = 15;
                rValue.WinterDesignTemp = 20;
                rValue.RoomDewTemp = 20;
                rValue.SummerDesignTemp = 26;
                rValue.Thickness = 50;
            }
            return rValue;
        }

        /// <summary>
        /// 写入风管保温厚度设计
        /// </summary>
        /// <param name="ductParam">参数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteCalcDuctInsulationThickness(DuctInsulationParam ductParam)
        {
            // Edits go through the path in curfilePath, not doc, and there is no try/catch: an
            // exception reaches the caller after any earlier nodes in this sequence have already
            // been edited.
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x10FE), ductParam.TabIndex.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1142), ductParam.CalcType);
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1156), ductParam.Heating);
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1168), ductParam.Dewing);
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1178), ductParam.LocationName);
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1194), ductParam.InsulationMaterial);
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1218), ductParam.WarmMediumTemp.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1238), ductParam.PreventMediumTemp.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x125E), ductParam.WinterDesignTemp.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1282), ductParam.RoomDewTemp.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x129C), ductParam.SummerDesignTemp.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x12F2), psud(0x1202), ductParam.Thickness.ToString());
        }

        #endregion

        #region 静态水箱配件参数

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WaterTankFittingFormPara GetWaterTankFittingParam()
        {
            // Created outside the try for the same reason as in the duct method: the catch fills
            // this instance and it is always returned.
            WaterTankFittingFormPara rValue = new WaterTankFittingFormPara();
            try
            {
                // Group key psud(0x1322) is shared by all thirteen fields: three are kept as text
                // and ten are parsed with Convert.ToInt32, so a decimal text such as "40.5" throws
                // and sends every field to the defaults.
                rValue.FittingName =
                    XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x1356));
                rValue.LevelGageType =
                    XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x1370));
                rValue.CircleManHoleDiameter =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x138E)));
                rValue.SquareManHoleSide =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x13BE)));
                rValue.SpillwayDiameter =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x13E4)));
                rValue.SpillwayDisTankBottom =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x1408)));
                rValue.WaterInletType =
                    XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x1436));
                rValue.WaterInletDiameter =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x1456)));
                rValue.WaterInletDisTankTop =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x147E)));
                rValue.WaterOutletDiameter =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x14AA)));
                rValue.WaterOutletDisTankButtom =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x14D4)));
                rValue.WaterVentDiameter =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x1508)));
                rValue.WaterVentHeight =
                    Convert.ToInt32(
                        XMLOperating.GetNodeText(doc, psud(0x1322), psud(0x152E)));
            }
            catch (Exception ex)
            {
                // As in the duct method, one failed field resets all of them. The defaults are
                // manhole sizes 700 and 600, a spillway diameter of 100 at 150 from the bottom, an
                // inlet of 40 at 300 from the top, an outlet of 100 at 150 from the bottom, and a
                // vent of diameter 100 and height 200.
                string test = ex.Message;
                rValue.FittingName = psud(0x1550);
                rValue.LevelGageType = psud(0x155A);
                rValue.CircleManHoleDiameter = 700;
                rValue.SquareManHoleSide = 600;
                rValue.SpillwayDiameter = 100;
                rValue.SpillwayDisTankBottom = 150;
                rValue.WaterInletType = psud(0x1562);
                rValue.WaterInletDiameter = 40;
                rValue.WaterInletDisTankTop = 300;
                rValue.WaterOutletDiameter = 100;
                rValue.WaterOutletDisTankButtom = 150;
                rValue.WaterVentDiameter = 100;
                rValue.WaterVentHeight = 200;
            }

            return rValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteWaterTankFittingParam(WaterTankFittingFormPara waterTankFittingParam)
        {
            // Keys match GetWaterTankFittingParam field for field; integers are written as plain
            // digit strings that Convert.ToInt32 reads back unchanged, for example 700 written as
            // "700" returns 700.
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x1356), waterTankFittingParam.FittingName);
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x1370), waterTankFittingParam.LevelGageType);
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x138E),
                waterTankFittingParam.CircleManHoleDiameter.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x13BE),
                waterTankFittingParam.SquareManHoleSide.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x13E4), waterTankFittingParam.SpillwayDiameter.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x1408),
                waterTankFittingParam.SpillwayDisTankBottom.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x1436), waterTankFittingParam.WaterInletType.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x1456), waterTankFittingParam.WaterInletDiameter.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x147E),
                waterTankFittingParam.WaterInletDisTankTop.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x14AA), waterTankFittingParam.WaterOutletDiameter.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x14D4),
                waterTankFittingParam.WaterOutletDisTankButtom.ToString());
            // Like the duct writer, each call edits one node on its own, so a failure partway
            // leaves the earlier fittings updated and the later ones holding their previous text.
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x1508), waterTankFittingParam.WaterVentDiameter.ToString());
            XMLOperating.EditNodeText(curfilePath, psud(0x1322), psud(0x152E), waterTankFittingParam.WaterVentHeight.ToString());
        }

        #endregion
    }
}
