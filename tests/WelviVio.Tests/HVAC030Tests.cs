using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using WelviVio.HVAC;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// 030_WelviVioHVAC, the pipe-join engine: its join rules through 040's batch join (HYConnectBatch → SoldeDex's
    /// NewBeatchFitting) on tests/models/hvac030-joins.xml (a box pick of two pipes, then Esc).
    /// </summary>
    public class HVAC030Tests
    {
        private static readonly string Model = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac030-joins.xml");

        /// <summary>The batch join on the two picked pipes; the dialogs it shows are closed and kept.</summary>
        private static Document Join(string ids, List<string> dialogs)
        {
            string xml = System.Text.RegularExpressions.Regex.Replace(System.IO.File.ReadAllText(Model), "<picks>.*?</picks>",
                "<picks><pick ids=\"" + ids + "\"/></picks>", System.Text.RegularExpressions.RegexOptions.Singleline);
            ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Parse(xml)));
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new HYConnectBatch(), data, dialogs));
            return VelbeNexJobs.Doc(data);
        }

        private static List<PartType> Fittings(Document document) =>
            VelbeNexJobs.All<FamilyInstance>(document).Select(f => ((MechanicalFitting)f.MEPModel).PartType).ToList();

        private static Pipe Pipe(Document document, int id) => document.GetElement(new ElementId(id)) as Pipe;

        [Fact]
        public void BatchJoinThroughTheHostJoinsTwoPipesMeetingPastTheirEndsByAnElbow()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HYConnectBatch", Model);
            Assert.Contains("HYConnectBatch: Succeeded", output);
            Assert.Contains("FamilyInstance: 1", output);
        }

        /// <summary>Lines meeting past both pipes' ends: an elbow joins the two ends nearer the corner.</summary>
        [Fact]
        public void PipesMeetingPastTheirEndsGetAnElbowAtTheCorner()
        {
            Document document = Join("101 102", new List<string>());
            Assert.Equal(new List<PartType> { PartType.Elbow }, Fittings(document));
            XYZ corner = new XYZ(5000 / 304.8, 0, 3000 / 304.8);
            Assert.True(new WelviVio.Revit.HYPiping<Pipe>(Pipe(document, 101)).GetCloseConnector(corner).IsConnected);
            Assert.True(new WelviVio.Revit.HYPiping<Pipe>(Pipe(document, 102)).GetCloseConnector(corner).IsConnected);
        }

        /// <summary>A pipe whose line meets the other inside it: that one is split there and a tee joins the three.</summary>
        [Fact]
        public void APipeMeetingTheOtherInsideItGetsATee()
        {
            Document document = Join("101 103", new List<string>());
            Assert.Equal(new List<PartType> { PartType.Tee }, Fittings(document));
            Assert.Equal(18, VelbeNexJobs.All<Pipe>(document).Count);
        }

        /// <summary>Two pipes on one line: one size makes one pipe over both (no fitting), two sizes a reducer.</summary>
        [Fact]
        public void PipesOnOneLineAreMadeOneOrJoinedByAReducer()
        {
            Document same = Join("104 105", new List<string>());
            Assert.Empty(Fittings(same));
            Assert.Null(Pipe(same, 105));
            Assert.Equal(7000, VelbeNexJobs.Mm(((LocationCurve)Pipe(same, 104).Location).Curve.Length), 0);

            Document sizes = Join("106 107", new List<string>());
            Assert.Equal(new List<PartType> { PartType.Transition }, Fittings(sizes));
        }

        /// <summary>
        /// The angle between the two pipes toward the corner: from 89° an elbow (above), from 60° a link pipe between
        /// their ends with an elbow at each, below 60° refused with a message and nothing joined.
        /// </summary>
        [Fact]
        public void ByTheirAngleTwoPipesGetALinkWithTwoElbowsOrAreRefused()
        {
            Document bent = Join("110 111", new List<string>());
            Assert.Equal(new List<PartType> { PartType.Elbow, PartType.Elbow }, Fittings(bent));
            Assert.Equal(18, VelbeNexJobs.All<Pipe>(bent).Count);

            List<string> dialogs = new List<string>();
            Document sharp = Join("112 113", dialogs);
            Assert.Empty(Fittings(sharp));
            Assert.Contains(dialogs, d => d.Contains("该两个立管暂时不能连接"));
        }

        /// <summary>
        /// Level pipes at right angles on two levels: a riser between them, with an elbow at each end when they meet
        /// past both ends seen from above, or a tee on the upper one when they meet inside it.
        /// </summary>
        [Fact]
        public void PipesOnTwoLevelsAreJoinedByARiser()
        {
            Document past = Join("114 115", new List<string>());
            Assert.Equal(new List<PartType> { PartType.Elbow, PartType.Elbow }, Fittings(past));
            Assert.Equal(18, VelbeNexJobs.All<Pipe>(past).Count);

            Document inside = Join("116 117", new List<string>());
            Assert.Equal(new List<PartType> { PartType.Tee, PartType.Elbow }, Fittings(inside));
        }

        /// <summary>Level parallel pipes apart: their end faces (from the pipes' solids) are disjoint, so a link across their near ends with an elbow at each
        /// (one past the other's end on hvac040-parallel.xml: no end across from the other run, so no offset route from a far end;
        /// side by side at two heights on hvac040-parallel-heights.xml: a riser from the upper pipe's end, an elbow at the lower pipe's end, not a tee;
        /// its 203, shorter and across from 201's middle: the link from 203's end, 201 split there for the tee;
        /// its 204, shorter with its end across from 201's end: the link from 201's end, an elbow at 204's end, not a tee).</summary>
        [Fact]
        public void LevelParallelPipesApartGetALinkAcrossTheirNearEnds()
        {
            Document document = Join("101 104", new List<string>());
            Assert.Equal(new List<PartType> { PartType.Elbow, PartType.Elbow }, Fittings(document));
            Pipe link = VelbeNexJobs.All<Pipe>(document).Single(p => p.Id.IntegerValue >= 100000);
            Assert.Equal(10000, VelbeNexJobs.Mm(((LocationCurve)link.Location).Curve.Length), 0);

            Assert.Contains("added Pipe 100003 (4500, 0, 3000) - (4500, 1500, 3000)", StartTests.RunThroughHost("WelviVio.HVAC.HYConnectBatch", Model.Replace("hvac030-joins", "hvac040-parallel")));
            Assert.Contains("added FamilyInstance 100007 \"Standard\" at (0, 1500, 2000)", StartTests.RunThroughHost("WelviVio.HVAC.HYConnectBatch", Model.Replace("hvac030-joins", "hvac040-parallel-heights")));
            Assert.Contains("added Pipe 100005 (1000, 0, 3000) - (4000, 0, 3000)", StartTests.RunThroughHost("WelviVio.HVAC.HYConnectBatch", Model.Replace("hvac030-joins", "hvac040-parallel-heights"), "<picks><pick ids=\"201 203\"/></picks>"));
            Assert.Contains("added FamilyInstance 100005 \"Standard\" at (4000, -3000, 3000)", StartTests.RunThroughHost("WelviVio.HVAC.HYConnectBatch", Model.Replace("hvac030-joins", "hvac040-parallel-heights"), "<picks><pick ids=\"201 204\"/></picks>"));
        }

        /// <summary>Pipes of two systems are not paired: nothing is joined.</summary>
        [Fact]
        public void PipesOfTwoSystemsAreNotJoined()
        {
            Document document = Join("108 109", new List<string>());
            Assert.Empty(Fittings(document));
            Assert.Equal(17, VelbeNexJobs.All<Pipe>(document).Count);
        }
            /// <summary>
        /// The equipment join (SoldeDexWaterPumpBatch → NewBeatchPipeEquipment) on tests/models/hvac040-pump.xml: only a
        /// free inlet of the pipe's system is joined (a stub up to it, an elbow at the pipe's end); an inlet of another
        /// system leaves no pair, refused with a message and nothing drawn.
        /// </summary>
        [Fact]
        public void EquipmentIsJoinedOnlyByAnInletOfThePipesSystem()
        {
            string xml = System.IO.File.ReadAllText(Model.Replace("hvac030-joins", "hvac040-pump"));
            foreach (string system in new[] { "SupplyHydronic", "ReturnHydronic" })
            {
                ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Parse(xml.Replace("system=\"SupplyHydronic\"", "system=\"" + system + "\""))));
                List<string> dialogs = new List<string>();
                Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new SoldeDexWaterPumpBatch(), data, dialogs));
                bool joined = system == "SupplyHydronic";
                Assert.Equal(joined ? 1 : 0, VelbeNexJobs.All<FamilyInstance>(VelbeNexJobs.Doc(data)).Count(f => f.MEPModel is MechanicalFitting));
                Assert.Equal(joined ? 2 : 1, VelbeNexJobs.All<Pipe>(VelbeNexJobs.Doc(data)).Count);
                Assert.Equal(!joined, dialogs.Any(d => d.Contains("请选择两个管道")));
            }
        }

        /// <summary>
        /// ConnectRadiatorBath's two-pipe join (behind its licence check, so RadiatorConnHelper directly) on
        /// tests/models/hvac030-radiator.xml: the supply branch drops to a tee on the main under it, the return's
        /// jogs past that main to a tee on its own.
        /// </summary>
        [Fact]
        public void TheRadiatorsBranchesAreJoinedToTheirMainsByTees()
        {
            ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Load(Model.Replace("joins", "radiator"))));
            Document document = VelbeNexJobs.Doc(data);
            new Transaction(document, "r").Start();
            RadiatorConnHelper helper = new RadiatorConnHelper(document, data.Application.ActiveUIDocument.Selection) { ConnStyle = 1, DistanceSupply = 200, DistanceReturn = 200 };
            helper.SelectElementSet();
            int notJoined = 0;
            Assert.True(helper.ConnectRadiatorSet(helper.GetBasePoint(), ref notJoined));
            Assert.Equal(2, VelbeNexJobs.All<FamilyInstance>(document).Count(f => (f.MEPModel as MechanicalFitting)?.PartType == PartType.Tee));
            Assert.Equal(0, notJoined);
        }

        /// <summary>
        /// SoldeDex's ConnectBranchPipes (called directly) on tests/models/hvac030-coil.xml: the unit's two connections
        /// meet the main at one point, so both connecting pipes and the main (split there) are joined by a cross (none was made).
        /// </summary>
        [Fact]
        public void AUnitsTwoConnectionsMeetingTheMainAtOnePointGetACross()
        {
            Document document = ModelFile.Load(Model.Replace("joins", "coil"));
            new Transaction(document, "c").Start();
            XYZ meeting = new XYZ(1250 / 304.8, 0, 3000 / 304.8);
            IList<WelviVio.Revit.FanCoilParameter> coils = ((FamilyInstance)document.GetElement(new ElementId(401))).MEPModel.ConnectorManager.Connectors.Cast<Connector>()
                .Select(c => new WelviVio.Revit.FanCoilParameter { Connector = c, ConnPoint = c.Origin, ExtendPoint = meeting, PointOnFace = meeting, PointOnPipe = meeting, IndexOfElement = 1 }).ToList();
            object[] args = { document, Pipe(document, 201), coils, 0, meeting, "" };
            typeof(SoldeDex).GetMethod("ConnectBranchPipes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(new SoldeDex(), args);
            Assert.Equal(PartType.Cross, VelbeNexJobs.All<FamilyInstance>(document).Select(f => f.MEPModel).OfType<MechanicalFitting>().Single().PartType);
        }

        /// <summary>SoldeDex's ResolveConnectionPoint (called directly) with two entries of unit 401 on tests/models/hvac030-coil.xml:
        /// the point given comes back (its pipe list was null when indexed).</summary>
        [Fact]
        public void ResolvingTwoEntriesOfOneUnitGivesBackThePoint()
        {
            Document document = ModelFile.Load(Model.Replace("joins", "coil"));
            var entry = new WelviVio.Revit.AutoConnectParameter { ElementId = new ElementId(401), IndexOfElement = 1 };
            XYZ point = new XYZ(1, 2, 3);
            object[] args = { document, Pipe(document, 201), new List<WelviVio.Revit.AutoConnectParameter> { entry, entry }, point, 0, point, null };
            Assert.Same(point, typeof(SoldeDex).GetMethod("ResolveConnectionPoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(new SoldeDex(), args));
        }

        /// <summary>
        /// NewSomeConnect on four pipes made on tests/models/hvac030-coil.xml (its type names a cross): 80 and 50 mm on one line along X
        /// across a gap, and two of 50 mm along Y, the far one 20 mm aside, made one; the cross joins that one and both along X
        /// (it was handed the merged-away pipe for the 50 mm one, and made nothing).
        /// </summary>
        [Fact]
        public void FourPipesWithTheCrossingPairMadeOneGetACross()
        {
            Document document = ModelFile.Load(Model.Replace("joins", "coil"));
            new Transaction(document, "x").Start();
            Pipe Make(double x1, double y1, double x2, double y2, double mm)
            {
                Pipe pipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(document, new ElementId(22), new ElementId(21), new ElementId(11), new XYZ(x1, y1, 3000) / 304.8, new XYZ(x2, y2, 3000) / 304.8);
                pipe.Diameter = mm / 304.8;
                return pipe;
            }
            List<Pipe> pipes = new List<Pipe> { Make(10000, 7000, 10000, 9500, 50), Make(7000, 10000, 9500, 10000, 80), Make(10500, 10000, 13000, 10000, 50), Make(10020, 10500, 10020, 13000, 50) };
            Assert.True(new SoldeDex().NewSomeConnect(pipes));
            Assert.Equal(PartType.Cross, VelbeNexJobs.All<FamilyInstance>(document).Select(f => f.MEPModel).OfType<MechanicalFitting>().Single().PartType);
            Assert.True(new WelviVio.Revit.HYPiping<Pipe>(pipes[2]).GetCloseConnector(new XYZ(10500, 10000, 3000) / 304.8).IsConnected);
        }

        /// <summary>
        /// The equipment join of a picked set of units (SoldeDex's ValveEquipmentConn, called directly) with one unit on
        /// tests/models/hvac030-coil.xml: a stub from one of the unit's connectors toward pipe 201 is teed onto it (the unit was
        /// left out, nothing joined).
        /// </summary>
        [Fact]
        public void TheEquipmentJoinOfASetJoinsASingleUnit()
        {
            Document document = ModelFile.Load(Model.Replace("joins", "coil"));
            new Transaction(document, "e").Start();
            var setting = new WelviVio.DataModel.HVACUserSetting();
            WelviVio.LIB.EquipmentCoilSetParam saved = setting.GetEquipmentCoilSetText();
            // The supply stub 150 mm long (the setting ships 0).
            setting.WriteEquipmentCoilSetText(new WelviVio.LIB.EquipmentCoilSetParam { SupplyWater = 150, ReturnWater = saved.ReturnWater, CoolWater = saved.CoolWater, DefaultValve = saved.DefaultValve });
            try
            {
                Assert.True(new SoldeDex().ValveEquipmentConn(new List<FamilyInstance> { (FamilyInstance)document.GetElement(new ElementId(401)) }, document,
                    new List<Pipe> { Pipe(document, 201) }, 100, new List<FamilySymbol> { null, null, null, null }));
            }
            finally
            {
                setting.WriteEquipmentCoilSetText(saved);
            }
            Assert.Equal(PartType.Tee, VelbeNexJobs.All<FamilyInstance>(document).Select(f => f.MEPModel).OfType<MechanicalFitting>().Single().PartType);
        }

        /// <summary>
        /// 011's AutoRoundBeam's form in its band mode at 30° (offset floor 2 ft × sin 30°, 304.8 mm): a 200 mm offset is
        /// warned of each time OK is pressed and the warning declined (the second press let it through, the floor
        /// scaled by the sine again).
        /// </summary>
        [Fact]
        public void TheBendAroundFormWarnsOfAnOffsetUnderItsFloorEachTime()
        {
            using (var form = new FormAutoRoungBeam(0, 2, "30°"))
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                ((System.Windows.Forms.RadioButton)typeof(FormAutoRoungBeam).GetField("rdbThirty", flags).GetValue(form)).Checked = true;
                SetBandBoxes(form, "200", "1000");
                // Each message box's text (Mono's keeps it in a field), the box then closed as declined.
                List<string> shown = new List<string>();
                timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != form).ToList().ForEach(f => { shown.Add(string.Join(" ", f.GetType().GetFields(flags).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f)))); f.Close(); });
                timer.Start();
                for (int press = 0; press < 2; press++)
                {
                    typeof(FormAutoRoungBeam).GetMethod("BtnOkClick", flags).Invoke(form, new object[] { null, System.EventArgs.Empty });
                }
                Assert.Equal(2, shown.Count(text => text.Contains("带宽小于最小风管宽度")));
                Assert.NotEqual(System.Windows.Forms.DialogResult.OK, form.DialogResult);
            }
        }

        /// <summary>The form's span (its offset box) under its floor of 2 ft, the correction accepted: the span handed back and saved is
        /// the floor, 609.6 mm (the box was set, the typed 100 handed back, nothing saved).</summary>
        [Fact]
        public void TheBendAroundFormHandsBackTheSpanItCorrected()
        {
            using (var form = new FormAutoRoungBeam(2, 0, "30°"))
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                SetBandBoxes(form, "200", "100");
                timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != form).ToList().ForEach(f => f.DialogResult = System.Windows.Forms.DialogResult.OK);
                timer.Start();
                typeof(FormAutoRoungBeam).GetMethod("BtnOkClick", flags).Invoke(form, new object[] { null, System.EventArgs.Empty });
                Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
                Assert.Equal(609.6, form.width, 6);
                Assert.Equal("609.6", new WelviVio.DataModel.UserSetting().GetValue("ParameterPath", "HYDuctAutoRoungOffSet"));
            }
        }

        /// <summary>The bend-around form in its band mode at 30°, given its width and offset. The boxes' number patterns are hidden
        /// strings (they answer their key), so they take the values as text.</summary>
        private static void SetBandBoxes(FormAutoRoungBeam form, string width, string offSet)
        {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            object Field(string name) => typeof(FormAutoRoungBeam).GetField(name, flags).GetValue(form);
            ((System.Windows.Forms.RadioButton)Field("rdbWDTDAUP")).Checked = true;
            foreach (var box in new[] { ("txtWidth", width), ("txtOffSet", offSet), ("txtLowPlainAngle", "30") })
            {
                ((WelviVio.Controls.HYTextBox)Field(box.Item1)).IsNumber = WelviVio.Controls.InputSelection.character;
                ((WelviVio.Controls.HYTextBox)Field(box.Item1)).Text = box.Item2;
            }
        }

        /// <summary>GroupValueManage on tests/models/hvac030-valve.xml: a valve 500 mm in from the pipe's start; the far piece starts at its
        /// outlet. A valve 100 mm before the far end is refused (its slot is 300 mm at the view's scale 100).</summary>
        [Fact]
        public void AValveSplitsThePipeAndThePiecesMeetItsConnectors()
        {
            Document document = ModelFile.Load(Model.Replace("joins", "valve"));
            new Transaction(document, "v").Start();
            Pipe pipe = VelbeNexJobs.All<Pipe>(document).Single();
            List<FamilySymbol> valve = new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
            Assert.True(new GroupValueManage(document, pipe, XYZ.Zero, 500, valve).Go());
            Assert.Equal(new[] { 0.0, 700 }, VelbeNexJobs.All<Pipe>(document).Select(p => System.Math.Round((p.Location as LocationCurve).Curve.GetEndPoint(0).X * 304.8)).OrderBy(x => x));
            Assert.False(new GroupValueManage(document, pipe, XYZ.Zero, 400, valve, false).Go());
        }
    }
}
