/*
 * Tests the user settings kept as XML files under Product.UserDataLocation, the binding of shared
 * parameters, and the zone and wall helpers on documents parsed from inline model text. Each
 * settings test first deletes its file through UserFile, so every read starts from what the
 * settings classes write or fall back to. The HVAC tests create a new HVACUserSetting for each
 * call, so reads go through a different object from the one that wrote. The zone and wall tests
 * build their documents with Model, which wraps element fragments in a model measured in
 * millimetres.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.BIM;
using WelviVio.DataModel;
using WelviVio.LIB;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>009 WelviVio.DataModel: the user settings the HVAC commands keep, and the space, zone and wall data models.</summary>
    public class DataModelTests
    {
        /// <summary>
        /// Any leftover file is deleted, and the path is still returned; some callers ignore it
        /// because only the deletion matters.
        /// </summary>
        private static string UserFile(string name)
        {
            string path = Path.Combine(Product.UserDataLocation, name);
            if (File.Exists(path)) File.Delete(path);
            return path;
        }

        // ---- HVAC user settings (HVACUserSetting.xml) ----

        [Fact]
        public void HvacSettingWrittenIsReadBackFromTheUserFile()
        {
            UserFile("HVACUserSetting.xml");
            new HVACUserSetting().WriteAirPressureTankSetting(new Dictionary<string, string> { { "TankDiameter", "800" }, { "TankNumber", "2" } });

            Dictionary<string, string> setting = new HVACUserSetting().GetAirPressureTankSetting();

            Assert.Equal("800", setting["TankDiameter"]);
            Assert.Equal("2", setting["TankNumber"]);
            // A key that was never written reads back as an empty string, not as a missing entry.
            Assert.Equal("", setting["TankSpacing"]);
        }

        [Fact]
        public void HvacUserFileOfAnotherVersionIsReplacedByTheShippedDefault()
        {
            string path = UserFile("HVACUserSetting.xml");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Setting _Version=\"1.0.0.90\"><AirPressureTank><TankDiameter>800</TankDiameter></AirPressureTank></Setting>");

            Assert.Equal("", new HVACUserSetting().GetAirPressureTankSetting()["TankDiameter"]);
            XmlDocument user = new XmlDocument();
            user.Load(path);
            Assert.Equal("1.0.0.91", user.DocumentElement.GetAttribute("_Version"));
        }

        [Fact]
        public void HvacUserFileThatDoesNotLoadIsReplacedByTheShippedDefault()
        {
            string path = UserFile("HVACUserSetting.xml");
            // The file is truncated XML that cannot load; a later write must still succeed and be
            // read back.
            File.WriteAllText(path, "<Setting");

            new HVACUserSetting().WriteAirPressureTankSetting(new Dictionary<string, string> { { "TankDiameter", "600" } });

            Assert.Equal("600", new HVACUserSetting().GetAirPressureTankSetting()["TankDiameter"]);
        }

        [Fact]
        public void HvacSectionNotYetWrittenReadsAsItsDefaults()
        {
            UserFile("HVACUserSetting.xml");

            // With no file present, each section falls back to fixed defaults: thickness 50,
            // temperatures 30 and 26, and CoolWater 0.
            DuctInsulationParam insulation = new HVACUserSetting().GetDuctInsulationThickness();

            Assert.Equal(50, insulation.Thickness);
            Assert.Equal(30, insulation.WarmMediumTemp);
            Assert.Equal(26, insulation.SummerDesignTemp);
            Assert.Equal(0, new HVACUserSetting().GetEquipmentCoilSetText().CoolWater);
        }

        [Fact]
        public void TeeAndTerminalConnectionChoicesWrittenAreReadBack()
        {
            UserFile("HVACUserSetting.xml");
            // Each write uses its own instance, so every value must reach the file independently
            // of the others.
            new HVACUserSetting().WriteHConnRPipeAlign("Top");
            new HVACUserSetting().WriteHConnRPipeDiameter("2");
            new HVACUserSetting().WriteTerminalConnectionType("0");
            new HVACUserSetting().WriteTerminalAlignType("2");

            Assert.Equal("Top", new HVACUserSetting().GetHConnRPipeAlign());
            Assert.Equal("2", new HVACUserSetting().GetHConnRPipeDiameter());
            Assert.Equal("0", new HVACUserSetting().GetTerminalConnectionType());
            Assert.Equal("2", new HVACUserSetting().GetTerminalAlignType());
        }

        [Fact]
        public void TeePipeStyleAndSealPlugTypeAreKeptApart()
        {
            UserFile("HVACUserSetting.xml");
            new HVACUserSetting().WriteTRPipeConnectText("Tee");
            // The seal plug type is written as an int and read back as the string "2".
            new HVACUserSetting().WriteConnectTrapText(2);

            // Both were kept under one node, so the seal plug's type overwrote the tee style.
            Assert.Equal("Tee", new HVACUserSetting().GetTRPipeConnectText());
            Assert.Equal("2", new HVACUserSetting().GetConnectTrapText());
        }

        // ---- global user settings (Config.xml) ----

        [Fact]
        public void GlobalSettingWrittenIsReadBackFromTheUserFile()
        {
            UserFile("Config.xml");
            new UserSetting().WriteValue("MarkSetting", "FontHeight", "3.5");

            UserSetting setting = new UserSetting();

            Assert.Equal("3.5", setting.GetValue("MarkSetting", "FontHeight"));
            // A key that was never written, in a section that was written, reads as empty.
            Assert.Equal("", setting.GetValue("MarkSetting", "FontName"));
        }

        // ---- garage line settings (导管综合线路设置.xml) ----

        [Fact]
        public void GarageLineWithNoMaximumIsUnboundedInBothLoaders()
        {
            // A maximum of 0 stands for no upper bound, which both loaders must show as "∞".
            File.WriteAllText(UserFile("导管综合线路设置.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Root><线路灯安装设置 ID=\"5\" 最小=\"10\" 最大=\"0\" 灯的个数=\"2\"/></Root>");
            GarageLineSetAuxiliary garage = new GarageLineSetAuxiliary();

            Assert.Equal("∞", garage.LoadGarageLineData().Single().Max);
            Assert.Equal("∞", garage.GetGarageLineInfosByLayStyle(true).Single().Max);
        }

        // ---- shared parameters (006's BradaDor, which SpaceParameterOperate binds its room parameters by) ----

        [Fact]
        public void SharedParametersNotYetInTheFileAreMadeThereAndBound()
        {
            // A uniquely named, empty shared-parameter file is created, and the finally block
            // deletes it.
            string file = Path.Combine(Path.GetTempPath(), "shared-" + System.Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "");
            try
            {
                UIApplication uiApp = new UIApplication(Model("<element id=\"11\" class=\"Level\" name=\"Level 1\" elevation=\"0\"/>"));
                // CreatSpaceShareParam's two names, new to the file: the definition made was dropped and the binding threw.
                Assert.True(WelviVio.Revit.BradaDor.SetInstanceParameter(uiApp, file, "房间", new List<string> { "房间类型", "负荷房间名" }, BuiltInCategory.OST_MEPSpaces, false));
                // The group's definitions are read back from the file, and the two found match the
                // two names passed in.
                List<Definition> made = uiApp.Application.OpenSharedParameterFile().Groups.get_Item("房间").Definitions.ToList();
                Assert.Equal(2, made.Count);
                // Every definition made must also be bound in the active document.
                Assert.All(made, d => Assert.True(uiApp.ActiveUIDocument.Document.ParameterBindings.Contains(d)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // ---- zones and walls ----

        private static Document Model(string elements)
        {
            // The units attribute makes the coordinates and sizes in each fragment millimetres.
            return ModelFile.Parse("<model units=\"mm\">" + elements + "</model>");
        }

        [Fact]
        public void ZoneIsCreatedOnTheFirstLevelInTheActiveViewsPhase()
        {
            // Two levels, one phase, and an active plan on level 11 whose VIEW_PHASE is phase 41.
            Document doc = Model(
                "<element id=\"11\" class=\"Level\" name=\"Level 1\" elevation=\"0\"/>" +
                "<element id=\"12\" class=\"Level\" name=\"Level 2\" elevation=\"3600\"/>" +
                "<element id=\"41\" class=\"Phase\" name=\"New Construction\"/>" +
                "<element id=\"201\" class=\"ViewPlan\" viewType=\"FloorPlan\" level=\"11\" scale=\"100\" name=\"Level 1\">" +
                "<param name=\"VIEW_PHASE\" storage=\"ElementId\" value=\"41\"/></element>" +
                "<activeView id=\"201\"/>");

            Zone zone = SpaceParameterOperate.CreatHYZone(doc);

            // GetElement returning the same object shows the zone is registered in the document.
            Assert.Same(zone, doc.GetElement(zone.Id));
            Assert.Equal(11, zone.LevelId.IntegerValue);
            // The zone's phase comes from the active view's VIEW_PHASE parameter.
            Assert.Equal(41, zone.Phase.Id.IntegerValue);
        }

        [Fact]
        public void ZoneSetPointsAreTakenInCelsiusAndPercent()
        {
            // VIEW_PHASE is -1, the invalid element id, and a zone is still created.
            Zone zone = SpaceParameterOperate.CreatHYZone(Model(
                "<element id=\"11\" class=\"Level\" name=\"Level 1\" elevation=\"0\"/>" +
                "<element id=\"201\" class=\"ViewPlan\" viewType=\"FloorPlan\" level=\"11\" scale=\"100\" name=\"Level 1\">" +
                "<param name=\"VIEW_PHASE\" storage=\"ElementId\" value=\"-1\"/></element>" +
                "<activeView id=\"201\"/>"));
            SpaceParameterInfo info = new SpaceParameterInfo
            {
                Param = new List<SpacePara>
                {
                    new SpacePara { Key = "夏季室内干球温度(℃)", Value = "26" },
                    new SpacePara { Key = "冬季室内相对湿度(%)", Value = "40" },
                    new SpacePara { Key = "人员密度(人/㎡)", Value = "0.2" }
                }
            };

            SpaceParameterOperate.SetZonePara(zone.Document, zone, info);

            // 26 °C becomes 299.15 K (26 + 273.15), the internal temperature unit.
            Assert.Equal(299.15, zone.CoolingSetPoint, 6);
            // 40 % is stored as the fraction 0.4.
            Assert.Equal(0.4, zone.HumidificationSetPoint, 6);
            // No heating key was given, so the heating set point stays 0.
            Assert.Equal(0, zone.HeatingSetPoint);
        }

        [Fact]
        public void WallTypesAreChosenByKindAndFunction()
        {
            // FUNCTION_PARAM is 1 on the exterior type and 0 on the interior type, and walls use
            // both.
            Document doc = Model(
                "<element id=\"11\" class=\"Level\" name=\"Level 1\" elevation=\"0\"/>" +
                "<element id=\"25\" class=\"WallType\" name=\"Exterior 240\" width=\"240\"><param name=\"FUNCTION_PARAM\" storage=\"Integer\" value=\"1\"/></element>" +
                "<element id=\"26\" class=\"WallType\" name=\"Interior 120\" width=\"120\"><param name=\"FUNCTION_PARAM\" storage=\"Integer\" value=\"0\"/></element>" +
                "<element id=\"121\" class=\"Wall\" type=\"25\" level=\"11\" height=\"3000\"><curve x1=\"0\" y1=\"0\" z1=\"0\" x2=\"5000\" y2=\"0\" z2=\"0\"/></element>" +
                "<element id=\"122\" class=\"Wall\" type=\"25\" level=\"11\" height=\"3000\"><curve x1=\"5000\" y1=\"0\" z1=\"0\" x2=\"5000\" y2=\"4000\" z2=\"0\"/></element>" +
                "<element id=\"123\" class=\"Wall\" type=\"26\" level=\"11\" height=\"3000\"><curve x1=\"0\" y1=\"2000\" z1=\"0\" x2=\"5000\" y2=\"2000\" z2=\"0\"/></element>");

            // Only basic types with function 1 qualify, so just the exterior type is returned.
            List<WallType> exterior = WallInfoOperate.GetTermWallType(doc, WallKind.Basic, 1);

            Assert.Equal(new[] { "Exterior 240" }, exterior.Select(t => t.Name));
            // No curtain type exists, so the curtain query is empty.
            Assert.Empty(WallInfoOperate.GetTermWallType(doc, WallKind.Curtain, 1));
        }
    }
}
