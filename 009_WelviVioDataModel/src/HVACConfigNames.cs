namespace WelviVio.DataModel
{
    /// <summary>
    /// Group and node names of HVACUserSetting.xml; each name is the element it names.
    /// </summary>
    public static class HVACDocTree
    {
        /// <summary>
        /// Each value is the element name looked up in the file, and the file must match the value,
        /// not the identifier. Changing a value stops existing files from being read at that key.
        /// Because these are const, the value is compiled into calling assemblies, so a changed
        /// value reaches another assembly only once that assembly is rebuilt.
        /// </summary>
        public const string AirPressureTank = "AirPressureTank";
        public const string ArrangePattern = "ArrangePattern";
        public const string BaseConnectArrange = "BaseConnectArrange";
        public const string BaseHeight = "BaseHeight";
        public const string BasicDiameter = "BasicDiameter";
        public const string BoxSpacing = "BoxSpacing";
        public const string ConnectDiameter = "ConnectDiameter";
        public const string Diameter = "Diameter";
        public const string Direction = "Direction";
        public const string DistanceFromFloor = "DistanceFromFloor";
        public const string End1Diameter = "End1Diameter";
        public const string End2Diameter = "End2Diameter";
        public const string EngineInternalDiameter = "EngineInternalDiameter";
        public const string EngineType = "EngineType";
        public const string Fans = "Fans";
        public const string FireExtinguisherBalance = "FireExtinguisherBalance";
        public const string FireExtinguisherCalculator = "FireExtinguisherCalculator";
        public const string FourWayValveType = "FourWayValveType";
        public const string Height = "Height";
        public const string InnerLength = "InnerLength";
        public const string InnerWidth = "InnerWidth";
        public const string InstallHeight = "InstallHeight";
        public const string LayoutPattern = "LayoutPattern";
        public const string Length = "Length";
        public const string LineType = "LineType";
        public const string MainConnectDiameter = "MainConnectDiameter";
        public const string NumberAndSpace = "NumberAndSpace";
        public const string Orientation = "Orientation";
        public const string OutputBoxHeight = "OutputBoxHeight";
        public const string OutputBoxOffset = "OutputBoxOffset";
        public const string OutputCtlLength = "OutputCtlLength";
        public const string OutputCtlWidth = "OutputCtlWidth";
        public const string OutputSwitchLength = "OutputSwitchLength";
        public const string OutputSwitchWidth = "OutputSwitchWidth";
        public const string PressureTankType = "PressureTankType";
        public const string Pump = "Pump";
        public const string PumpBase = "PumpBase";
        public const string ReplenishType = "ReplenishType";
        public const string SubConnectDiameter = "SubConnectDiameter";
        public const string SubUnitGap = "SubUnitGap";
        public const string SubWaterCatcher = "SubWaterCatcher";
        public const string SurfaceArea = "SurfaceArea";
        public const string SurfaceType = "SurfaceType";
        public const string TankArrange = "TankArrange";
        public const string TankDiameter = "TankDiameter";
        public const string TankNumber = "TankNumber";
        public const string TankSpacing = "TankSpacing";
        public const string TransferType = "TransferType";
        public const string WallOffset = "WallOffset";
        public const string WaterHighType = "WaterHighType";
        public const string Width = "Width";
    }

    /// <summary>
    /// Names of the HVAC configuration files, their groups and nodes, and the shared parameters the HVAC commands set.
    /// </summary>
    public static class HVACConfigFileModel
    {
        /// <summary>
        /// This class mixes group and node names with file names, so not every entry is an element
        /// key.
        /// </summary>
        public const string AirSystem = "AirSystem";
        public const string FETypeName = "FETypeName";
        public const string FanTypeName = "FanTypeName";
        public const string FireSystem = "FireSystem";
        /// <summary>
        /// This is a file name with its extension, not an element name, so it is used as a file to
        /// open rather than as a key.
        /// </summary>
        public const string HVACSharedParaFileName = "HVACSharedParameters.txt";
        public const string HydrantTypeName = "HydrantTypeName";
        public const string PipeSystem = "PipeSystem";
        /// <summary>
        /// This is also a file name with an extension, not an element name.
        /// </summary>
        public const string PipingSystemSetFile = "PipingSystemSet.xml";
        public const string RootNodeName = "RootNodeName";
        public const string SharedParaGroup = "SharedParaGroup";
        public const string SprinklerColDis = "SprinklerColDis";
        public const string SprinklerDangerTypeName = "SprinklerDangerTypeName";
        public const string SprinklerRowDis = "SprinklerRowDis";
        public const string SprinklerTypeName = "SprinklerTypeName";
        public const string WarmPipeless_Cladding = "WarmPipeless_Cladding";
        public const string WarmPipeless_Insulation = "WarmPipeless_Insulation";
        public const string WarmPipeless_Lining = "WarmPipeless_Lining";
        public const string WarmPipeless_Shade = "WarmPipeless_Shade";
        public const string WarmPipeless_Size = "WarmPipeless_Size";
        public const string WarmPipeless_Slope = "WarmPipeless_Slope";
        public const string WarmPipeless_SlopeDirection = "WarmPipeless_SlopeDirection";
        public const string WarmPipeless_Textured = "WarmPipeless_Textured";
        public const string WarmPipeless_Thick = "WarmPipeless_Thick";
        public const string WarmPipeless_Type = "WarmPipeless_Type";
    }

    /// <summary>
    /// Names of the shared parameter groups the HVAC project parameters are bound under.
    /// </summary>
    public static class HYParameterNames
    {
        /// <summary>
        /// Kept as written, capitals and underscores included, since it is matched as text.
        /// </summary>
        public const string MECH_FILL_HEADER = "MECH_FILL_HEADER";
    }

    /// <summary>
    /// Group and node names of the pipe break settings in HVACUserSetting.xml.
    /// </summary>
    public static class HVACPipeManageFileModel
    {
        public const string BreakPipeFlag = "BreakPipeFlag";
        public const string MorePtBreakGap = "MorePtBreakGap";
        public const string OnePtBreakGap = "OnePtBreakGap";
        public const string PipeBreakRootName = "PipeBreakRootName";
    }

    /// <summary>
    /// Group and node names of the standard-configuration settings (cooling) in HVACUserSetting.xml.
    /// </summary>
    public static class FrmHYStandardConfiguration
    {
        public const string FHYSAverageNoise = "FHYSAverageNoise";
        public const string FHYSChildBusDiameter = "FHYSChildBusDiameter";
        public const string FHYSControlLineDiameter = "FHYSControlLineDiameter";
        public const string FHYSDegreeOfProtection = "FHYSDegreeOfProtection";
        public const string FHYSHeatDissipationPower = "FHYSHeatDissipationPower";
        public const string FHYSMaxDecibelGrade = "FHYSMaxDecibelGrade";
        public const string FHYSOverallDimensions = "FHYSOverallDimensions";
        public const string FHYSTemperatureRise = "FHYSTemperatureRise";
        /// <summary>
        /// NodeName is the group name and is written as a literal equal to the class name, so
        /// renaming the class does not change it. The heating group reads its nodes by the names in
        /// this class, so renaming a key here changes the keys of both groups.
        /// </summary>
        public const string NodeName = "FrmHYStandardConfiguration";
    }

    /// <summary>
    /// Group name of the standard-configuration settings (heating) in HVACUserSetting.xml; its nodes take the names of FrmHYStandardConfiguration.
    /// </summary>
    public static class FrmHYStandardHeatingConfiguration
    {
        /// <summary>
        /// Only the group name differs from the cooling settings. The node keys of
        /// FrmHYStandardConfiguration apply under both groups.
        /// </summary>
        public const string NodeName = "FrmHYStandardHeatingConfiguration";
    }

    /// <summary>
    /// Group and node names of the fire voltage equipment layout settings in HVACUserSetting.xml.
    /// </summary>
    public static class LayFireVoltageEquipmentConfiguration
    {
        public const string LFSBatteryPackAddress = "LFSBatteryPackAddress";
        public const string LFSBatteryPackArea = "LFSBatteryPackArea";
        public const string LFSBatteryPackEnergy = "LFSBatteryPackEnergy";
        public const string LFSEnergyBattery = "LFSEnergyBattery";
        public const string LFSPower = "LFSPower";
        public const string LFSStorageTime = "LFSStorageTime";
        public const string LFSVoltage = "LFSVoltage";
        public const string LFSVolume = "LFSVolume";
        public const string LFSWeight = "LFSWeight";
        /// <summary>
        /// As with the other NodeName entries, this is a literal, so it does not follow a rename of
        /// the class.
        /// </summary>
        public const string NodeName = "LayFireVoltageEquipmentConfiguration";
    }

    /// <summary>
    /// Group and node names of the refrigerant calculation settings in HVACUserSetting.xml.
    /// </summary>
    public static class RefrigerantCalConfiguration
    {
        public const string NodeName = "RefrigerantCalConfiguration";
        public const string RTFanCoil = "RTFanCoil";
        public const string RTMaxDiameterDifference = "RTMaxDiameterDifference";
        public const string RTR22 = "RTR22";
        public const string RTR410A = "RTR410A";
        public const string RTRatedCooling = "RTRatedCooling";
        public const string RTRefrigerationType = "RTRefrigerationType";
        public const string RTTopStandard = "RTTopStandard";
        public const string RTWeight = "RTWeight";
    }

    /// <summary>
    /// Group and node names of the refrigerant pipe creation settings in HVACUserSetting.xml.
    /// </summary>
    public static class RefrigerantPipeCreateConfiguration
    {
        /// <summary>
        /// This group holds a single node key.
        /// </summary>
        public const string NodeName = "RefrigerantPipeCreateConfiguration";
        public const string RTInset = "RTInset";
    }
}
