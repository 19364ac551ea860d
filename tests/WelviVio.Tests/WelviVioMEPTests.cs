using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using WelviVio.MEP;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 025 (WelviVio.MEP): the protection-range commands on tests/models/mep-protect-range.xml, the clearing of
    /// recorded outlines, and the duct pressure loss its calculation classes work out.
    /// </summary>
    public class WelviVioMEPTests : IDisposable
    {
        private static readonly string Model = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "mep-protect-range.xml");

        public void Dispose() => Application.DoEvents();

        [Theory]
        [InlineData("HyDQRangeCheck", "closed by the host", "Cancelled")]
        [InlineData("HyGPSRangeCheck", "closed by the host", "Cancelled")]
        [InlineData("HyGPSClearRangeCheck", "closed by the host", "Cancelled")]
        [InlineData("HyDQClearRangeCheck", "", "Succeeded")]
        public void CommandRunsThroughTheHost(string command, string dialog, string result)
        {
            string output = StartTests.RunThroughHost(command, Model);
            Assert.Contains(dialog, output);
            Assert.Contains("command WelviVio.MEP." + command + ": " + result, output);
        }

        private static ExternalCommandData Open() => new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));

        /// <summary>Runs the command; each dialog it shows is answered by answer.</summary>
        private static Result Run(IExternalCommand command, ExternalCommandData data, Action<Form> answer, out string message)
        {
            message = "";
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList()) answer(form);
                };
                timer.Start();
                return command.Execute(data, ref message, new ElementSet());
            }
        }

        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Manual adding draws nothing: the outline record's schema Guid is a hidden string, which answers its
        /// key, no Guid; the transaction is rolled back.</summary>
        [Fact]
        public void ManualAddingStopsAtTheHiddenSchemaGuid()
        {
            ExternalCommandData data = Open();
            Result result = Run(new HyDQRangeCheck(), data, form =>
            {
                Find<RadioButton>(form, "btnMAddAcManner").Checked = true;
                Find<Button>(form, "btnOK").PerformClick();
            }, out string message);
            Assert.Equal(Result.Failed, result);
            Assert.Contains("Guid", message);
            Assert.Empty(new FilteredElementCollector(data.Application.ActiveUIDocument.Document).OfClass(typeof(DetailCurve)));
            // All floor plans, none of which matches (so no transaction started): both commands end without rolling one back.
            Assert.Equal(new[] { Result.Succeeded, Result.Succeeded }, new IExternalCommand[] { new HyDQRangeCheck(), new HyGPSRangeCheck() }
                .Select(command => Run(command, Open(), form =>
                {
                    Find<RadioButton>(form, "btnAllAddAcManner").Checked = true;
                    Find<Button>(form, "btnOK").PerformClick();
                }, out _)).ToArray());
        }

        /// <summary>An outline circle recorded on a device as ClearProtectRange reads the record.</summary>
        private static DetailCurve Record(Document document, int deviceId)
        {
            Guid guid = new Guid("3F227907-3B25-440E-9D0F-66F2FE91A354");
            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(guid);
                builder.AddSimpleField("tagElementID", typeof(string));
                schema = builder.Finish();
            }
            Element device = document.GetElement(new ElementId(deviceId));
            XYZ centre = ((LocationPoint)device.Location).Point;
            DetailCurve curve = document.Create.NewDetailCurve(document.ActiveView, Arc.Create(centre, 5, 0, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY));
            Entity entity = new Entity(schema);
            entity.Set("tagElementID", "@" + curve.Id.IntegerValue);
            device.SetEntity(entity);
            return curve;
        }

        [Fact]
        public void ElectricalClearingDeletesTheFireAlarmDevicesOutlinesOnly()
        {
            ExternalCommandData data = Open();
            Document document = data.Application.ActiveUIDocument.Document;
            DetailCurve alarm = Record(document, 101), sprinkler = Record(document, 103);
            Assert.Equal(Result.Succeeded, Run(new HyDQClearRangeCheck(), data, form => { }, out string message));
            Assert.Null(document.GetElement(alarm.Id));
            Assert.NotNull(document.GetElement(sprinkler.Id));
        }

        [Fact]
        public void ClearingDeletesTheOutlinesOfTheCategoriesTicked()
        {
            ExternalCommandData data = Open();
            Document document = data.Application.ActiveUIDocument.Document;
            DetailCurve sprinkler = Record(document, 103), fan = Record(document, 104);
            Result result = Run(new HyGPSClearRangeCheck(), data, form =>
            {
                Find<CheckBox>(form, "Original_I").Checked = false;
                Find<CheckBox>(form, "GPS_PROTECT_M").Checked = true;
                Find<Button>(form, "OK_DOWN").PerformClick();
            }, out string message);
            Assert.Equal(Result.Succeeded, result);
            Assert.Null(document.GetElement(fan.Id));
            Assert.NotNull(document.GetElement(sprinkler.Id));
        }

        /// <summary>
        /// 3600 m³/h through a 800 x 320 duct, 10 m, option defaults (K 0.15 mm, ν 1.57e-5, ρ 1.197803), by hand:
        /// F = 0.256 m², v = 1 / 0.256 = 3.90625 m/s, Rs = 0.256 / 2.24 = 0.1142857 m, D = 4 Rs = 0.4571429 m,
        /// Re = 3.90625 · 0.4571429 / 1.57e-5 = 113740, K/D = 3.28125e-4; Colebrook-White iterated from 1/√λ = 8:
        /// 7.1536, 7.2170, 7.2121, 7.2125 → λ = 0.019223; Pd = 1.197803 · 3.90625² / 2 = 9.13851 Pa;
        /// Rm = λ / (4 Rs) · Pd = 0.384287 Pa/m; loss 3.84287 Pa.
        /// </summary>
        [Fact]
        public void DuctFrictionLossMatchesTheHandWorkedValue()
        {
            HYDuct duct = new HYDuct { Flow = 3600, Length = 10, Roughness = 0.00015 };
            duct.Cal(new HYSystemOption());
            Assert.Equal(3.90625, duct.Velocity, 5);
            Assert.Equal(9.13851, duct.DynamicPressure, 4);
            Assert.Equal(0.384287, duct.Rm, 5);
            Assert.Equal(3.84287, duct.FrictionalResistance, 4);
        }

        /// <summary>A cross's part 2 is its second side: its coefficient goes there, the first side's stays.</summary>
        [Fact]
        public void CrossTakesPartTwoAsTheSecondSideCoefficient()
        {
            HYCross cross = new HYCross();
            cross.SetCoeffient(0.4, 1);
            cross.SetCoeffient(1.3, 2);
            Assert.Equal(0.4, cross.SideCoefficient);
            Assert.Equal(1.3, cross.Side2Coefficient);
        }

        /// <summary>The main range bounds a rectangular duct's large side (width), the side range its small side.</summary>
        [Fact]
        public void RectangularSpecsTakeTheMainRangeOnTheWidth()
        {
            var specs = new HYDuctSpecifications(new[] { 800, 400 }.Select(w => new HYDuctSpecification { Size = new HYTubeSize(HYTubeShape.Rectangular, w, 320) }));
            var option = new HYDuctSystemOption { MainRangeEnable = true, MainRange = new HYRange(700, 900) };
            Assert.True(specs.FilterRectangularSpecs(option, out var mainSize, out var sideSize));
            Assert.Equal(800, Assert.Single(mainSize).Size.Width);
            Assert.Equal(2, sideSize.Count());
        }

        /// <summary>A range written where the decimal separator is a comma reads back the same.</summary>
        [Fact]
        public void RangeTextReadsBackUnderACommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                HYRange range = HYRange.FromString(new HYRange(1.5, 2.25).ToString());
                Assert.Equal(1.5, range.Min);
                Assert.Equal(2.25, range.Max);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
