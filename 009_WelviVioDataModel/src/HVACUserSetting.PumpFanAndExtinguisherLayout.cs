/*
 * Reads and writes seven groups of layout and calculation settings: air pressure tank, sub water
 * catcher, pump base, pump, fans, fire extinguisher layout and fire extinguisher calculation. Each
 * Get method builds a string-to-string dictionary from fixed child nodes under one group node of
 * the class's doc field. The matching Write method sends every dictionary entry back through the
 * class's curfilePath field under that same group. Each getter's key list decides which fields are
 * read. The writers accept any keys, so the group argument alone decides where a value lands.
 */
using WelviVio.LIB;
using System.Collections.Generic;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// Returns the air pressure tank settings, keyed by the same HVACDocTree names used as XML
        /// child nodes under the AirPressureTank group, so the result can be edited and passed
        /// straight back to WriteAirPressureTankSetting. Every value is read from doc as
        /// text, and callers parse numbers themselves.
        /// </summary>
        public Dictionary<string, string> GetAirPressureTankSetting()
        {
            // A collection initializer calls Add for each entry, so it would throw
            // ArgumentException if two of these HVACDocTree constants held the same string. There
            // are eight entries here.
            Dictionary<string, string> dic = new Dictionary<string, string>() {
                { HVACDocTree.TankDiameter, XMLOperating.GetNodeText(doc, HVACDocTree.AirPressureTank ,HVACDocTree.TankDiameter)},
                { HVACDocTree.Width, XMLOperating.GetNodeText(doc, HVACDocTree.AirPressureTank ,HVACDocTree.Width) },
                { HVACDocTree.Length, XMLOperating.GetNodeText(doc, HVACDocTree.AirPressureTank ,HVACDocTree.Length) },
                { HVACDocTree.Height, XMLOperating.GetNodeText(doc, HVACDocTree.AirPressureTank ,HVACDocTree.Height) },
                { HVACDocTree.PressureTankType, XMLOperating.GetNodeText(doc, HVACDocTree.AirPressureTank ,HVACDocTree.PressureTankType) },
                { HVACDocTree.TankArrange, XMLOperating.GetNodeText(doc, HVACDocTree.AirPressureTank ,HVACDocTree.TankArrange) },
                { HVACDocTree.TankNumber, XMLOperating.GetNodeText(doc, HVACDocTree.AirPressureTank ,HVACDocTree.TankNumber) },
                { HVACDocTree.TankSpacing, XMLOperating.GetNodeText(doc, HVACDocTree.AirPressureTank ,HVACDocTree.TankSpacing) },
            };
            // A fresh dictionary is built on every call, so callers can change it without
            // affecting later reads.
            return dic;
        }

        /// <summary>
        /// Pairs with GetAirPressureTankSetting. It writes only the keys the caller passes, so a
        /// dictionary holding just TankNumber edits only that node.
        /// </summary>
        public void WriteAirPressureTankSetting(Dictionary<string, string> dicLaySetting)
        {
            // An empty dictionary makes no EditNodeText calls at all.
            foreach (KeyValuePair<string, string> item in dicLaySetting)
            {
                // Writes go through curfilePath, not the doc used by the getter. Each key
                // must match a child node name under AirPressureTank for EditNodeText to find it.
                XMLOperating.EditNodeText(curfilePath, HVACDocTree.AirPressureTank, item.Key, item.Value);
            }
        }

        /// <summary>
        /// The sub water catcher settings have three text fields. LineType and Diameter also appear
        /// as keys in other groups, so a key is only meaningful together with the SubWaterCatcher
        /// group.
        /// </summary>
        public Dictionary<string, string> GetLaySubWaterCatcherSetting()
        {
            // Values come from doc under SubWaterCatcher. A key read here is passed back to
            // EditNodeText under the same group.
            Dictionary<string, string> dic = new Dictionary<string, string>() {
                { HVACDocTree.LineType, XMLOperating.GetNodeText(doc, HVACDocTree.SubWaterCatcher ,HVACDocTree.LineType)},
                { HVACDocTree.Orientation, XMLOperating.GetNodeText(doc, HVACDocTree.SubWaterCatcher ,HVACDocTree.Orientation)},
                { HVACDocTree.Diameter, XMLOperating.GetNodeText(doc, HVACDocTree.SubWaterCatcher ,HVACDocTree.Diameter)},
            };
            return dic;
        }

        /// <summary>
        /// Pairs with GetLaySubWaterCatcherSetting and writes through curfilePath rather than doc.
        /// </summary>
        public void WriteLaySubWaterCatcherSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (KeyValuePair<string, string> item in dicLaySetting)
            {
                // The group is fixed to SubWaterCatcher. A Diameter entry taken from
                // GetLayPumpSetting and passed here would edit the SubWaterCatcher Diameter node,
                // not the Pump one.
                XMLOperating.EditNodeText(curfilePath, HVACDocTree.SubWaterCatcher, item.Key, item.Value);
            }
        }


        /// <summary>
        /// The pump base settings have three fields. BaseHeight and Diameter have the same key
        /// names as in GetLayPumpSetting but are read from the PumpBase group.
        /// </summary>
        public Dictionary<string, string> GetLayPumpBaseSetting()
        {
            // BaseConnectArrange is read only from PumpBase here. The other two keys are shared
            // with the Pump group.
            Dictionary<string, string> dic = new Dictionary<string, string>() {
                { HVACDocTree.BaseHeight, XMLOperating.GetNodeText(doc, HVACDocTree.PumpBase ,HVACDocTree.BaseHeight)},
                { HVACDocTree.Diameter, XMLOperating.GetNodeText(doc, HVACDocTree.PumpBase ,HVACDocTree.Diameter)},
                { HVACDocTree.BaseConnectArrange, XMLOperating.GetNodeText(doc, HVACDocTree.PumpBase,HVACDocTree.BaseConnectArrange)},
            };
            // Returns three entries, whose values are whatever GetNodeText gives for each node.
            return dic;
        }

        /// <summary>
        /// Writes under PumpBase. It shares the loop shape of every other writer here and differs
        /// only in the group argument.
        /// </summary>
        public void WriteLayPumpBaseSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (KeyValuePair<string, string> item in dicLaySetting)
            {
                // One EditNodeText call runs per entry, in the dictionary's enumeration order.
                XMLOperating.EditNodeText(curfilePath, HVACDocTree.PumpBase, item.Key, item.Value);
            }
        }

        /// <summary>
        /// The pump settings have seven fields, including NumberAndSpace, which is returned as a
        /// single text value without being split.
        /// </summary>
        public Dictionary<string, string> GetLayPumpSetting()
        {
            // ReplenishType, Direction, WaterHighType, DistanceFromFloor and NumberAndSpace are
            // read only from Pump. BaseHeight and Diameter repeat key names used under PumpBase.
            Dictionary<string, string> dic = new Dictionary<string, string>() {
                { HVACDocTree.ReplenishType, XMLOperating.GetNodeText(doc, HVACDocTree.Pump ,HVACDocTree.ReplenishType)},
                { HVACDocTree.Direction, XMLOperating.GetNodeText(doc, HVACDocTree.Pump ,HVACDocTree.Direction)},
                { HVACDocTree.BaseHeight, XMLOperating.GetNodeText(doc, HVACDocTree.Pump ,HVACDocTree.BaseHeight)},
                { HVACDocTree.WaterHighType, XMLOperating.GetNodeText(doc, HVACDocTree.Pump ,HVACDocTree.WaterHighType)},
                { HVACDocTree.Diameter, XMLOperating.GetNodeText(doc, HVACDocTree.Pump ,HVACDocTree.Diameter) },
                { HVACDocTree.DistanceFromFloor, XMLOperating.GetNodeText(doc, HVACDocTree.Pump ,HVACDocTree.DistanceFromFloor) },
                { HVACDocTree.NumberAndSpace, XMLOperating.GetNodeText(doc, HVACDocTree.Pump, HVACDocTree.NumberAndSpace) },
            };
            return dic;
        }

        /// <summary>
        /// Writes under the Pump group through curfilePath. Keys absent from the dictionary are not
        /// passed to EditNodeText.
        /// </summary>
        public void WriteLayPumpSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (KeyValuePair<string, string> item in dicLaySetting)
            {
                XMLOperating.EditNodeText(curfilePath, HVACDocTree.Pump, item.Key, item.Value);
            }
        }

        /// <summary>
        /// The fan layout settings are the largest group, with fourteen fields covering valve type,
        /// arrangement, connection diameters, inner size, and output control, switch and box
        /// dimensions.
        /// </summary>
        public Dictionary<string, string> GetFansLaySetting()
        {
            // SubUnitGap and Diameter are also keys of the fire extinguisher layout group, so a
            // merged dictionary from both getters would keep only one value per shared key.
            Dictionary<string, string> dic = new Dictionary<string, string>() {
                { HVACDocTree.FourWayValveType, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.FourWayValveType)},
                { HVACDocTree.ArrangePattern, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.ArrangePattern)},
                { HVACDocTree.MainConnectDiameter, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.MainConnectDiameter)},
                { HVACDocTree.SubConnectDiameter, XMLOperating.GetNodeText(doc, HVACDocTree.Fans,HVACDocTree.SubConnectDiameter)},
                { HVACDocTree.SubUnitGap, XMLOperating.GetNodeText(doc, HVACDocTree.Fans,HVACDocTree.SubUnitGap)},
                { HVACDocTree.InnerLength, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.InnerLength) },
                { HVACDocTree.Diameter, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.Diameter) },
                { HVACDocTree.InnerWidth, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.InnerWidth) },
                { HVACDocTree.OutputCtlLength, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.OutputCtlLength) },
                { HVACDocTree.OutputCtlWidth, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.OutputCtlWidth) },
                { HVACDocTree.OutputSwitchLength, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.OutputSwitchLength) },
                { HVACDocTree.OutputSwitchWidth, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.OutputSwitchWidth) },
                { HVACDocTree.OutputBoxHeight, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.OutputBoxHeight) },
                { HVACDocTree.OutputBoxOffset, XMLOperating.GetNodeText(doc, HVACDocTree.Fans ,HVACDocTree.OutputBoxOffset) },
            };
            // Returns fourteen entries, all read from the Fans group in doc.
            return dic;
        }

        /// <summary>
        /// Pairs with GetFansLaySetting. Keys are not checked against the fourteen read above
        /// before EditNodeText is called.
        /// </summary>
        public void WriteFansLaySetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (KeyValuePair<string, string> item in dicLaySetting)
            {
                XMLOperating.EditNodeText(curfilePath, HVACDocTree.Fans, item.Key, item.Value);
            }
        }

        /// <summary>
        /// The fire extinguisher layout settings have eleven fields read from the
        /// FireExtinguisherBalance group.
        /// </summary>
        public Dictionary<string, string> GetFireExtinguisherLaySetting()
        {
            // LineType and Diameter are shared key names with other groups. BoxSpacing, WallOffset
            // and InstallHeight are read only here.
            Dictionary<string, string> dic = new Dictionary<string, string>() {
                { HVACDocTree.LayoutPattern, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.LayoutPattern)},
                { HVACDocTree.SubUnitGap, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.SubUnitGap)},
                { HVACDocTree.SurfaceArea, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.SurfaceArea)},
                { HVACDocTree.SurfaceType, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.SurfaceType)},
                { HVACDocTree.BasicDiameter, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.BasicDiameter)},
                { HVACDocTree.ConnectDiameter, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance,HVACDocTree.ConnectDiameter)},
                { HVACDocTree.LineType, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.LineType)},
                { HVACDocTree.BoxSpacing, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.BoxSpacing)},
                { HVACDocTree.WallOffset, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.WallOffset)},
                { HVACDocTree.Diameter, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.Diameter)},
                { HVACDocTree.InstallHeight, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherBalance ,HVACDocTree.InstallHeight)},
            };
            // Returns eleven entries.
            return dic;
        }

        /// <summary>
        /// Writes under FireExtinguisherBalance, which is the same group the layout getter reads.
        /// </summary>
        public void WriteFireExtinguisherLaySetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (KeyValuePair<string, string> item in dicLaySetting)
            {
                // Each pair goes to the FireExtinguisherBalance group, whatever getter the
                // dictionary came from.
                XMLOperating.EditNodeText(curfilePath, HVACDocTree.FireExtinguisherBalance, item.Key, item.Value);
            }
        }
        /// <summary>
        /// The fire extinguisher calculation settings have six fields read from the
        /// FireExtinguisherCalculator group, which is a different group from the layout one above.
        /// </summary>
        public Dictionary<string, string> GetFireExtinguisherCalSetting()
        {
            // LineType is read here from FireExtinguisherCalculator, so the calculation and layout
            // groups each hold their own LineType value.
            Dictionary<string, string> dic = new Dictionary<string, string>() {

                { HVACDocTree.TransferType, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherCalculator ,HVACDocTree.TransferType)},
                { HVACDocTree.End1Diameter, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherCalculator ,HVACDocTree.End1Diameter)},
                { HVACDocTree.End2Diameter, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherCalculator ,HVACDocTree.End2Diameter)},
                { HVACDocTree.EngineType, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherCalculator,HVACDocTree.EngineType)},
                { HVACDocTree.EngineInternalDiameter, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherCalculator,HVACDocTree.EngineInternalDiameter)},
                { HVACDocTree.LineType, XMLOperating.GetNodeText(doc, HVACDocTree.FireExtinguisherCalculator ,HVACDocTree.LineType) },
            };
            // Returns six entries, covering transfer type, two end diameters, engine type, engine
            // inner diameter and line type.
            return dic;
        }

        /// <summary>
        /// Pairs with GetFireExtinguisherCalSetting and writes through curfilePath.
        /// </summary>
        public void WriteFireExtinguisherCalSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (KeyValuePair<string, string> item in dicLaySetting)
            {
                // The group is fixed to FireExtinguisherCalculator, so a LineType written here
                // does not change the layout group's LineType.
                XMLOperating.EditNodeText(curfilePath, HVACDocTree.FireExtinguisherCalculator, item.Key, item.Value);
            }
        }
    }
}
