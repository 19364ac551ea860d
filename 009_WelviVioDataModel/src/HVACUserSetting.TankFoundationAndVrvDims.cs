/*
 * Loads and saves HVAC settings as node text under named sections of an XML configuration: water
 * tank foundation and dimensions, the multi-online connection options, and VRV pipe and equipment
 * labels. Readers query the shared doc field with XMLOperating.GetNodeText and convert the text
 * into parameter objects. Writers call XMLOperating.EditNodeText against the curfilePath field, so
 * reading and writing reach the configuration through different members. The water tank and
 * multi-online readers replace the whole result with hard-coded defaults when anything in their
 * try block throws. The VRV pipe reader instead keeps per-field defaults and lets conversion
 * errors reach the caller.
 */
using Autodesk.Revit.DB.Mechanical;
using WelviVio.LIB;
using System;
using System.Text;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// 读取设备基础配置信息
        /// </summary>
        public WaterTankFoundationParam GetWaterTankFoundationParam()
        {
            WaterTankFoundationParam waterTankFoundationParam = new WaterTankFoundationParam();
            // Fallback text for the three tank dimensions, used both when a dimension node has
            // empty text and in the exception path.
            string defaultValue = "2000";
            try
            {
                waterTankFoundationParam.SericesType = XMLOperating.GetNodeText(doc, "WaterTankSetting", "SericesType");
                waterTankFoundationParam.Length = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "Length"));
                waterTankFoundationParam.Width = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "Width"));
                waterTankFoundationParam.Height = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "Height"));
                waterTankFoundationParam.FoundationChecked = Convert.ToBoolean(XMLOperating.GetNodeText(doc, "WaterTankSetting", "FoundationChecked"));
                waterTankFoundationParam.SteelChassisChecked = Convert.ToBoolean(XMLOperating.GetNodeText(doc, "WaterTankSetting", "SteelChassisChecked"));
                waterTankFoundationParam.Direction = XMLOperating.GetNodeText(doc, "WaterTankSetting", "Direction");
                waterTankFoundationParam.Span = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "Span"));
                waterTankFoundationParam.FoundHeight = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "FoundHeight"));
                waterTankFoundationParam.FoundWidth = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "FoundWidth"));
                waterTankFoundationParam.FoundLength = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "FoundLength"));
                waterTankFoundationParam.SteelChassisHeight = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "SteelChassisHeight"));
                waterTankFoundationParam.Offset = Convert.ToDouble(XMLOperating.GetNodeText(doc, "WaterTankSetting", "Offset"));
                waterTankFoundationParam.Name = XMLOperating.GetNodeText(doc, "WaterTankSetting", "Name");
                // The three listed series share the RT912DN15 dimension keys, and the comparison
                // is exact and case-sensitive. Any other value, such as ABC or a null series,
                // falls through to the RT913EN20 keys; for example, RT913E-D-N15 reads
                // RT912DN15Length.
                if (waterTankFoundationParam.SericesType == "RT912D-D-N15" || waterTankFoundationParam.SericesType == "RT913D-D-N15" || waterTankFoundationParam.SericesType == "RT913E-D-N15")
                {
                    // Each dimension node is queried twice, once to test and once to take its
                    // text, and the dimension stays a string. Only text equal to the empty string
                    // becomes 2000; a null result is not equal to the empty string and would be
                    // stored as null.
                    waterTankFoundationParam.WaterTankLength = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Length") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Length") : defaultValue;
                    waterTankFoundationParam.WaterTankWidth = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Width") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Width") : defaultValue;
                    waterTankFoundationParam.WaterTankHeight = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Height") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Height") : defaultValue;
                }
                else
                {
                    waterTankFoundationParam.WaterTankLength = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Length") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Length") : defaultValue;
                    waterTankFoundationParam.WaterTankWidth = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Width") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Width") : defaultValue;
                    waterTankFoundationParam.WaterTankHeight = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Height") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Height") : defaultValue;
                }
            }
            catch (Exception ex)
            {
                // The exception message is captured but not passed on. Every field, including
                // series type and name, is reset, so the caller gets a complete default set rather
                // than a mix of read and default values.
                string errorMesage = ex.Message;
                // The defaults are series RT912D-D-N15, a 2000 x 2000 x 2000 tank, and a
                // foundation 2200 long, 240 wide and 500 high. They also set a 100-high steel
                // chassis and a span of 1000 along Length with no offset.
                waterTankFoundationParam.SericesType = "RT912D-D-N15";
                waterTankFoundationParam.Length = 2000;
                waterTankFoundationParam.Width = 2000;
                waterTankFoundationParam.Height = 2000;
                waterTankFoundationParam.FoundationChecked = true;
                waterTankFoundationParam.SteelChassisChecked = true;
                waterTankFoundationParam.Direction = "Length";
                waterTankFoundationParam.Span = 1000;
                waterTankFoundationParam.FoundHeight = 500;
                waterTankFoundationParam.FoundWidth = 240;
                waterTankFoundationParam.FoundLength = 2200;
                waterTankFoundationParam.SteelChassisHeight = 100;
                waterTankFoundationParam.Offset = 0;
                waterTankFoundationParam.Name = "Default";
                waterTankFoundationParam.WaterTankLength = defaultValue;
                waterTankFoundationParam.WaterTankWidth = defaultValue;
                waterTankFoundationParam.WaterTankHeight = defaultValue;
            }
            return waterTankFoundationParam;
        }

        /// <summary>
        /// 根据型号读取设备基础配置信息
        /// </summary>
        public WaterTankFoundationParam GetWaterTankParam(string sericesType)
        {
            // On success only the three tank dimensions are filled. The sericesType argument is
            // not stored, and all other fields keep the values a new WaterTankFoundationParam
            // holds.
            WaterTankFoundationParam waterTankFoundationParam = new WaterTankFoundationParam();
            string defaultValue = "2000";
            try
            {
                // This uses the same exact series test as GetWaterTankFoundationParam, so both
                // methods pick the same dimension keys for a given series.
                if (sericesType == "RT912D-D-N15" || sericesType == "RT913D-D-N15" || sericesType == "RT913E-D-N15")
                {
                    waterTankFoundationParam.WaterTankLength = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Length") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Length") : defaultValue;
                    waterTankFoundationParam.WaterTankWidth = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Width") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Width") : defaultValue;
                    waterTankFoundationParam.WaterTankHeight = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Height") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT912DN15Height") : defaultValue;
                }
                else
                {
                    waterTankFoundationParam.WaterTankLength = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Length") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Length") : defaultValue;
                    waterTankFoundationParam.WaterTankWidth = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Width") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Width") : defaultValue;
                    waterTankFoundationParam.WaterTankHeight = XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Height") != "" ? XMLOperating.GetNodeText(doc, "WaterTankSetting", "RT913EN20Height") : defaultValue;
                }
            }
            catch (Exception ex)
            {
                // Unlike the success path, the catch fills every field and sets SericesType to
                // RT912D-D-N15 whatever series was passed in.
                string errorMesage = ex.Message;
                waterTankFoundationParam.SericesType = "RT912D-D-N15";
                waterTankFoundationParam.Length = 2000;
                waterTankFoundationParam.Width = 2000;
                waterTankFoundationParam.Height = 2000;
                waterTankFoundationParam.FoundationChecked = true;
                waterTankFoundationParam.SteelChassisChecked = true;
                waterTankFoundationParam.Direction = "Length";
                waterTankFoundationParam.Span = 1000;
                waterTankFoundationParam.FoundHeight = 500;
                waterTankFoundationParam.FoundWidth = 240;
                waterTankFoundationParam.FoundLength = 2200;
                waterTankFoundationParam.SteelChassisHeight = 100;
                waterTankFoundationParam.Offset = 0;
                waterTankFoundationParam.Name = "Default";
                waterTankFoundationParam.WaterTankLength = defaultValue;
                waterTankFoundationParam.WaterTankWidth = defaultValue;
                waterTankFoundationParam.WaterTankHeight = defaultValue;
            }
            return waterTankFoundationParam;
        }

        /// <summary>
        /// 读取连接到多联机和联机信息
        /// </summary>
        public ConnectMultiOnlineParam GetConnectMultiOnlineParam()
        {
            ConnectMultiOnlineParam connectMultiOnlineParam = new ConnectMultiOnlineParam();
            // If any of the four conversions fails, all four values get the catch defaults, even
            // those already read.
            try
            {
                connectMultiOnlineParam.Manifold = Convert.ToBoolean(XMLOperating.GetNodeText(doc, "CNHY_CNHYHVACConnectMultiOnlineConfigurationXML", "Manifold"));
                connectMultiOnlineParam.ChangeDouble = Convert.ToBoolean(XMLOperating.GetNodeText(doc, "CNHY_CNHYHVACConnectMultiOnlineConfigurationXML", "ChangeDouble"));
                connectMultiOnlineParam.Distance = Convert.ToDouble(XMLOperating.GetNodeText(doc, "CNHY_CNHYHVACConnectMultiOnlineConfigurationXML", "Distance"));
                connectMultiOnlineParam.DistanceEnable = Convert.ToBoolean(XMLOperating.GetNodeText(doc, "CNHY_CNHYHVACConnectMultiOnlineConfigurationXML", "DistanceEnable"));
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                connectMultiOnlineParam.Manifold = false;
                connectMultiOnlineParam.ChangeDouble = false;
                // The defaults turn both options off and set Distance to 300 with its enable flag
                // off.
                connectMultiOnlineParam.Distance = 300;
                connectMultiOnlineParam.DistanceEnable = false;
            }
            return connectMultiOnlineParam;
        }

        /// <summary>
        /// 写连接到多联机和联机配置文件
        /// </summary>
        public void WriteConnectMultiOnlineParam(ConnectMultiOnlineParam connectMultiOnlineParam)
        {
            // Writes go to the file named by curfilePath, while GetConnectMultiOnlineParam reads
            // from doc. Each value is stored as its ToString text under the key the reader
            // queries, so booleans become True or False, which Convert.ToBoolean accepts.
            XMLOperating.EditNodeText(curfilePath, "CNHY_CNHYHVACConnectMultiOnlineConfigurationXML", "Manifold", connectMultiOnlineParam.Manifold.ToString());
            XMLOperating.EditNodeText(curfilePath, "CNHY_CNHYHVACConnectMultiOnlineConfigurationXML", "ChangeDouble", connectMultiOnlineParam.ChangeDouble.ToString());
            XMLOperating.EditNodeText(curfilePath, "CNHY_CNHYHVACConnectMultiOnlineConfigurationXML", "Distance", connectMultiOnlineParam.Distance.ToString());
            XMLOperating.EditNodeText(curfilePath, "CNHY_CNHYHVACConnectMultiOnlineConfigurationXML", "DistanceEnable", connectMultiOnlineParam.DistanceEnable.ToString());
        }

        /// <summary>
        /// 写流能机配管尺寸文件
        /// </summary>
        public void WriteVRVDimPipeData(VRVDimPipeData dimData)
        {
            // Booleans and DimPosition are stored via ToString and the two diameters unchanged,
            // under the keys ReadVRVDimPipeData queries.
            XMLOperating.EditNodeText(curfilePath, "CNHY_CNHYHVACVRVDimPipeConfigurationXML", "IsWriteDiaToPipe", dimData.IsWriteDiaToPipe.ToString());
            XMLOperating.EditNodeText(curfilePath, "CNHY_CNHYHVACVRVDimPipeConfigurationXML", "GasPipeDia", dimData.GasPipeDia);
            XMLOperating.EditNodeText(curfilePath, "CNHY_CNHYHVACVRVDimPipeConfigurationXML", "LiquidPipeDia", dimData.LiquidPipeDia);
            XMLOperating.EditNodeText(curfilePath, "CNHY_CNHYHVACVRVDimPipeConfigurationXML", "DimPosition", dimData.DimPosition.ToString());
        }

        /// <summary>
        /// 读取流能机配管尺寸文件
        /// </summary>
        public VRVDimPipeData ReadVRVDimPipeData()
        {
            // There is no try/catch here. Each field starts from a default and is replaced only
            // when its node has text, but malformed text makes Convert throw to the caller.
            VRVDimPipeData vrvDimPipeData = new VRVDimPipeData();
            // False is the value kept when the node text is null or empty.
            vrvDimPipeData.IsWriteDiaToPipe = false;
            string isWriteDiaToPipe = XMLOperating.GetNodeText(doc, "CNHY_CNHYHVACVRVDimPipeConfigurationXML", "IsWriteDiaToPipe");
            if (isWriteDiaToPipe != null && !isWriteDiaToPipe.IsEmpty())
            {
                vrvDimPipeData.IsWriteDiaToPipe = Convert.ToBoolean(isWriteDiaToPipe);
            }
            string gasPipeDia = XMLOperating.GetNodeText(doc, "CNHY_CNHYHVACVRVDimPipeConfigurationXML", "GasPipeDia");
            // Diameters stay as text. When the node is empty, the property keeps whatever a new
            // VRVDimPipeData holds.
            if (!gasPipeDia.IsEmpty())
            {
                vrvDimPipeData.GasPipeDia = gasPipeDia;
            }
            string liquidPipeDia = XMLOperating.GetNodeText(doc, "CNHY_CNHYHVACVRVDimPipeConfigurationXML", "LiquidPipeDia");
            if (!liquidPipeDia.IsEmpty())
            {
                vrvDimPipeData.LiquidPipeDia = liquidPipeDia;
            }
            // Zero is the position kept when the node text is null or empty.
            vrvDimPipeData.DimPosition = 0;
            string dimPosition = XMLOperating.GetNodeText(doc, "CNHY_CNHYHVACVRVDimPipeConfigurationXML", "DimPosition");
            if (dimPosition != null && !dimPosition.IsEmpty())
            {
                // Convert.ToInt16 accepts -32768 to 32767, so text 1 gives 1. Text outside that
                // range throws OverflowException, and non-numeric text throws FormatException.
                vrvDimPipeData.DimPosition = Convert.ToInt16(dimPosition);
            }
            return vrvDimPipeData;
        }

        /// <summary>
        /// 写流能机配管标记文件
        /// </summary>
        public void WriteVRVDimEquipData(VRVDimEquipData dimData)
        {
            // Eight settings go to the CNHY_VRVDimEquipConfigurationXML section of the curfilePath
            // file, with flags written as True or False text.
            XMLOperating.EditNodeText(curfilePath, "CNHY_VRVDimEquipConfigurationXML", "IsCustomName", dimData.IsCustomName.ToString());
            XMLOperating.EditNodeText(curfilePath, "CNHY_VRVDimEquipConfigurationXML", "IsModel", dimData.IsModel.ToString());
            XMLOperating.EditNodeText(curfilePath, "CNHY_VRVDimEquipConfigurationXML", "IsPrefix", dimData.IsPrefix.ToString());
            // Prefix is written exactly as given, with no conversion.
            XMLOperating.EditNodeText(curfilePath, "CNHY_VRVDimEquipConfigurationXML", "Prefix", dimData.Prefix);
            XMLOperating.EditNodeText(curfilePath, "CNHY_VRVDimEquipConfigurationXML", "IsCold", dimData.IsCold.ToString());
            XMLOperating.EditNodeText(curfilePath, "CNHY_VRVDimEquipConfigurationXML", "IsNumber", dimData.IsNumber.ToString());
            XMLOperating.EditNodeText(curfilePath, "CNHY_VRVDimEquipConfigurationXML", "Number", dimData.Number);
            // Unlike WriteVRVDimPipeData, DimPosition is passed as is, with no ToString call.
            XMLOperating.EditNodeText(curfilePath, "CNHY_VRVDimEquipConfigurationXML", "DimPosition", dimData.DimPosition);
        }
    }
}
