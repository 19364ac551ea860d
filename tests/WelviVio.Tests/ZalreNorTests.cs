/*
 * Tests the shared geometry, search, cache, pairing, ORM, form-memory, XML, Excel and math helpers
 * through the calls other parts make. Points and Square build polygons from flat coordinate lists.
 * Small nested classes plug test data into the library's base classes and interfaces: boxes for
 * the near searches, a recorder for pairwise calls, entities for the ORM and a text formatter for
 * form memory. Most tests build their input, call one operation and check counts, areas or the
 * values read back. The Excel, XML and ORM tests write files under the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NetTopologySuite.Geometries;
using Xunit;
using ZalreNor.Algorithm;
using ZalreNor.Algorithm.LRUCache;
using ZalreNor.AsyncUtility.AsyncSupport;
using ZalreNor.CommonUtility.CompareUtility;
using ZalreNor.ExcelUtility.ModelLayer;
using ZalreNor.Geometry;
using ZalreNor.Math;
using ZalreNor.SqlUtility.ORMSuit;
using ZalreNor.TopologySuite;
using ZalreNor.WinForm.WinFormRemindSuit;

namespace WelviVio.Tests
{
    /// <summary>016_ZalreNor: the operations other parts call (031's topology, search, cache,
    /// half-N-square, ORM and form memory; the math helpers of many parts).</summary>
    public class ZalreNorTests
    {
        /// <summary>
        /// Reads the numbers as x,y pairs; an odd count makes xy[i + 1] run past the end and throw.
        /// </summary>
        static HYMulPointXYZ Points(params double[] xy)
        {
            var points = new List<HYPointXYZ>();
            for (int i = 0; i < xy.Length; i += 2)
            {
                points.Add(new HYPointXYZ(xy[i], xy[i + 1]));
            }
            return new HYMulPointXYZ(points);
        }

        static HYPolygon Square(double x, double y, double size)
        {
            // A closed ring of five points whose last point repeats the first, for example (0,0)
            // (2,0) (2,2) (0,2) (0,0) for Square(0,0,2).
            return new HYPolygon(Points(x, y, x + size, y, x + size, y + size, x, y + size, x, y));
        }

        // Topology (031 RevitPolygonBooleanOperater / RelateOperater / PolygonFinder / DataBean)

        [Fact]
        public void IntersectionOfOverlappingSquaresIsTheirCommonSquare()
        {
            List<HYPolygon> result;
            // [0,2]² and [1,3]² share [1,2]², so exactly one polygon of area 1 comes back.
            Assert.True(new HYPolygonBooleanOperater().TryGetOperateResult(Square(0, 0, 2), Square(1, 1, 2), BooleanOperatorKindEnum.Intersection, out result));
            Assert.Equal(1.0, Assert.Single(result).Area.Value, 9);
        }

        [Fact]
        public void UnionOfDisjointSquaresGivesBothPolygons()
        {
            List<HYPolygon> result;
            // Union of squares that don't meet yields two separate polygons, not one.
            Assert.True(new HYPolygonBooleanOperater().TryGetOperateResult(Square(0, 0, 1), Square(5, 0, 1), BooleanOperatorKindEnum.Union, out result));
            Assert.Equal(2, result.Count);
        }

        [Fact]
        public void IntersectionOfDisjointSquaresIsRefused()
        {
            List<HYPolygon> result;
            // An empty intersection is reported as false rather than as an empty list.
            Assert.False(new HYPolygonBooleanOperater().TryGetOperateResult(Square(0, 0, 1), Square(5, 0, 1), BooleanOperatorKindEnum.Intersection, out result));
        }

        /// <summary>
        /// The reference square spans 0 to 3. [5,6] is disjoint. [3,4] shares the edge x = 3, so it
        /// touches. [1,2] lies within it, [-1,4] contains it, and [2,4] overlaps it, each relation
        /// read from the first square toward the second.
        /// </summary>
        [Theory]
        [InlineData(5, 0, 1, TopologyRelateKindEnum.Disjoint)]
        [InlineData(3, 0, 1, TopologyRelateKindEnum.Touches)]
        [InlineData(1, 1, 1, TopologyRelateKindEnum.Within)]
        [InlineData(-1, -1, 5, TopologyRelateKindEnum.Contains)]
        [InlineData(2, 2, 2, TopologyRelateKindEnum.Overlaps)]
        public void RelateNamesHowASquareStandsToTheSquareFromZeroToThree(double x, double y, double size, TopologyRelateKindEnum expected)
        {
            TopologyRelateKindEnum kind;
            // For two polygons the answer is never Parallel or IndependenceRelation.
            Assert.True(new HYPolygonRelateOperater().TryGetGeometryRelate(Square(x, y, size), Square(0, 0, 3), out kind));
            Assert.Equal(expected, kind);
            Assert.DoesNotContain(kind, new[] { TopologyRelateKindEnum.Parallel, TopologyRelateKindEnum.IndependenceRelation });
        }

        [Fact]
        public void RelateWithoutASecondPolygonIsRefused()
        {
            IntersectionMatrix matrix;
            // This overload returns the intersection matrix; a null second polygon gives false.
            Assert.False(new HYPolygonRelateOperater().TryGetGeometryRelate(Square(0, 0, 1), null, out matrix));
        }

        [Fact]
        public void FinderClosesFourLinesIntoOneSquare()
        {
            // Four segments meeting end to end form a 2 by 2 ring, so one polygon of area 4 is
            // found. The created list is not checked.
            var lines = new List<HYMulPointXYZ> { Points(0, 0, 2, 0), Points(2, 0, 2, 2), Points(2, 2, 0, 2), Points(0, 2, 0, 0) };
            List<HYPolygon> found, created;
            Assert.True(new HYPolygonFinder().TryGetPolygons(lines, out found, out created));
            Assert.Equal(4.0, Assert.Single(found).Area.Value, 9);
        }

        [Fact]
        public void ConvexHullCoversEveryInputLine()
        {
            // The hull of (0,0), (4,0), (2,3), (1,1) and (2,1) is the triangle with base 4 and
            // height 3, area 6; the inner points don't change it.
            var lines = new List<HYMulPointXYZ> { Points(0, 0, 4, 0), Points(4, 0, 2, 3), Points(1, 1, 2, 1) };
            HYPolygon hull;
            Assert.True(new HYPolygonFinder().TryGetConvexHullPolygon(lines, out hull));
            Assert.Equal(6.0, hull.Area.Value, 9);
        }

        [Fact]
        public void APointTakesThePrecisionItIsGiven()
        {
            // The last argument gives two decimal places. 2.34567 becomes 2.35, so the coordinates
            // are rounded, not cut.
            HYPointXYZ point = new HYPointXYZ(1.23456, 2.34567, 3.45678, false, 2);
            Assert.Equal(1.23, point.X, 9);
            Assert.Equal(2.35, point.Y, 9);
            Assert.Equal(3.46, point.Z, 9);
        }

        [Fact]
        public void CenterAndInnerPointOfASquareLieInside()
        {
            HYPointXYZ center, inner;
            Assert.True(Square(0, 0, 2).TryGetCenterPoint(out center));
            Assert.True(Square(0, 0, 2).TryGetOneInnerPoint(out inner));
            Assert.Equal(1.0, center.X, 9);
            Assert.Equal(1.0, center.Y, 9);
            // Only the centre is pinned; the inner point is just checked to fall within the
            // square's bounds.
            Assert.InRange(inner.X, 0.0, 2.0);
            Assert.InRange(inner.Y, 0.0, 2.0);
        }

        // Near search (031 FastCurveIntersectionUtility) and the 3D octree

        class Box : AABBDATA
        {
            public Box(double minX, double minY, double maxX, double maxY)
            {
                // Each box is grown from its min corner and then its max corner.
                AppendAABBData(minX, minY);
                AppendAABBData(maxX, maxY);
            }
        }

        class Box3D : AABBDATAThreeD
        {
            public Box3D(float min, float max)
            {
                // The max triple comes first, then the min one, giving a cube from min to max on
                // every axis.
                SetBoxPoint(max, max, max, min, min, min);
            }
        }

        [Fact]
        public void NearSearchListsTheBoxesThatOverlapEachBox()
        {
            var a = new Box(0, 0, 2, 2);
            var b = new Box(1, 1, 3, 3);
            var c = new Box(10, 10, 11, 11);
            // The result maps each box to the boxes that overlap it: a and b overlap on [1,2]²,
            // and c lies far off.
            var near = TreeSearchUtility.NearSearch(new List<Box> { a, b, c });
            Assert.Contains(b, near[a]);
            Assert.DoesNotContain(c, near[a]);
        }

        [Fact]
        public void OctreeSearchFindsOverlapsAlsoFarOutsideItsFirstSize()
        {
            var a = new Box3D(100f, 102f);
            var b = new Box3D(101f, 103f);
            var c = new Box3D(0f, 1f);
            var near = TreeSearchUtility.NearSearchOctree(new List<Box3D> { a, b, c });
            // The boxes near 100 lie well away from c near the origin, and both must still be
            // found. Each list includes the box itself, so near[c] holds only c, and near[a] is
            // sorted to put a first.
            Assert.Equal(new[] { a, b }, near[a].OrderBy(p => p == a ? 0 : 1));
            Assert.Equal(new[] { c }, near[c]);
        }

        // LRU cache (031 CurveCacheUtility)

        [Fact]
        public void CacheDropsTheLeastRecentlyUsedEntryWhenFull()
        {
            // The capacity is two entries. Reading a makes it the most recent, so adding c evicts
            // b instead.
            var cache = new LRUCacheManger<string, int>(2);
            cache.Set("a", 1);
            cache.Set("b", 2);
            int value;
            Assert.True(cache.TryGet("a", out value));
            cache.Set("c", 3);
            Assert.False(cache.IfContainsKey("b"));
            Assert.Equal(new[] { "a", "c" }, cache.Select(p => p.Key).OrderBy(k => k));
        }

        [Fact]
        public void CacheOfCapacityOneIsRefused()
        {
            // A capacity below two throws ArgumentException.
            Assert.Throws<ArgumentException>(() => new LRUCacheManger<string, int>(1));
        }

        // Half-N-square (031 CmdAsyncSupportTest)

        class Recorder : IElement
        {
            /// <summary>
            /// A thread-safe bag, so calls from any thread are recorded. It is static, so it keeps
            /// entries for the life of the process; only one test fills it.
            /// </summary>
            public static readonly System.Collections.Concurrent.ConcurrentBag<string> Pairs = new System.Collections.Concurrent.ConcurrentBag<string>();
            public int Index;

            public object Interactive(IElement another)
            {
                Pairs.Add(Index + "-" + ((Recorder)another).Index);
                return null;
            }
        }

        [Fact]
        public void EveryPairOfElementsMeetsOnce()
        {
            // Five elements give 5·4/2 = 10 pairs, each met once with the lower index first.
            var elements = Enumerable.Range(0, 5).Select(i => (IElement)new Recorder { Index = i }).ToList();
            HalfNSquareSupport.GetOneManger(elements).Calculate();
            Assert.Equal(10, Recorder.Pairs.Count);
            Assert.Equal(10, Recorder.Pairs.Distinct().Count());
            Assert.All(Recorder.Pairs, p => Assert.True(int.Parse(p.Split('-')[0]) < int.Parse(p.Split('-')[1])));
        }

        // ORM (031 CmdORMSuitTest)

        public class Note : BaseEntity
        {
            /// <summary>
            /// Virtual, as NHibernate needs for the proxies it builds over entity properties.
            /// </summary>
            public virtual string Text { get; set; }
        }

        [Fact]
        public void SavingARowTheDatabaseRefusesAnswersFalseAndReadsNothing()
        {
            var manager = new ORMManger(new SqlliteConfigurationPacker(Path.Combine(Path.GetTempPath(), "zalrenor.db")));
            // Saving fails here, and TryGetAll answers false but still hands back an empty list,
            // not null.
            Assert.False(manager.TrySaveOrUpDate(new Note { Text = "x" }));
            List<Note> all;
            Assert.False(manager.TryGetAll(out all));
            Assert.Empty(all);
        }

        /// <summary>Two many-to-many bags between the same two types: only the attribute tells which of them owns its link.</summary>
        public class Shelf : BaseEntity
        {
            [Property(IfIsManyToMany = true, IfIsManyToManyControl = true)]
            public virtual IEnumerable<Note> Kept { get; set; }

            [Property(IfIsManyToMany = true, IfIsManyToManyControl = false)]
            public virtual IEnumerable<Note> Lent { get; set; }
        }

        [Fact]
        public void AManyToManyBagIsInverseExactlyWhenMarkedNotControlling()
        {
            // The private static BuildMapping is reached by reflection with the entity types to
            // map.
            var mapping = (NHibernate.Cfg.MappingSchema.HbmMapping)typeof(ORMManger).GetMethod("BuildMapping", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { new[] { typeof(Shelf), typeof(Note) } });
            var bags = mapping.RootClasses.Single(c => c.Name.Contains("Shelf")).Properties.OfType<NHibernate.Cfg.MappingSchema.HbmBag>().ToList();
            // The controlling bag is not inverse and the non-controlling one is, so only the
            // attribute decides which side writes the link.
            Assert.False(bags.Single(b => b.Name == "Kept").Inverse);
            Assert.True(bags.Single(b => b.Name == "Lent").Inverse);
        }

        // Form memory (031 ControlInfoManager)

        class UpperText : ICustomControlInfoTransform
        {
            /// <summary>
            /// Saving uppercases the text while restoring writes the stored string back unchanged,
            /// so abc returns as ABC.
            /// </summary>
            public string GetControlStr(Control inputControl)
            {
                return inputControl.Text.ToUpperInvariant();
            }

            public void SetControlStr(ref Control inputControl, string inputStr)
            {
                inputControl.Text = inputStr;
            }
        }

        [Fact]
        public void FormMemorySavesControlsToXmlAndRestoresThem()
        {
            using (var form = new Form { Name = "PipeForm" })
            {
                var list = new CheckedListBox { Name = "Systems" };
                list.Items.AddRange(new object[] { "A", "B", "C" });
                list.SetItemChecked(1, true);
                var text = new TextBox { Name = "Height", Text = "abc" };
                var packers = new List<KeyValuePair<ControlPacker, bool>>
                {
                    new KeyValuePair<ControlPacker, bool>(new ControlPacker { UseControl = list }, false),
                    new KeyValuePair<ControlPacker, bool>(new ControlPacker { UseControl = text, UseCustomFormatter = new UpperText() }, false),
                };
                var manager = new WinFormRemindManger(form, packers, "key");
                var doc = new XmlDocument();
                var root = doc.AppendChild(doc.CreateElement("Root"));
                XmlNode node = null;
                // The node goes in as null and comes back through ref, built from doc; the caller
                // then appends it under the root.
                Assert.True(manager.TrySaveFormToXmlNode(ref doc, ref node));
                root.AppendChild(node);

                // The controls are changed after the save, so the restore must overwrite them:
                // only index 1 is checked again, and the text is ABC.
                list.SetItemChecked(1, false);
                list.SetItemChecked(2, true);
                text.Text = "changed";
                var notSet = new List<Control>();
                Assert.True(manager.TryRendXmlToForm(root, ref notSet));
                Assert.Equal(new[] { 1 }, list.CheckedIndices.Cast<int>());
                Assert.Equal("ABC", text.Text);
                Assert.DoesNotContain(list, notSet);
                Assert.DoesNotContain(text, notSet);
            }
        }

        [Fact]
        public void FormMemoryWithoutASavedNodeListsEveryControlAsNotSet()
        {
            using (var form = new Form { Name = "PipeForm" })
            {
                var text = new TextBox { Name = "Height" };
                var packers = new List<KeyValuePair<ControlPacker, bool>> { new KeyValuePair<ControlPacker, bool>(new ControlPacker { UseControl = text }, false) };
                var doc = new XmlDocument();
                var notSet = new List<Control>();
                // With no saved node under the root, the read answers false and lists the form
                // first, then its control.
                Assert.False(new WinFormRemindManger(form, packers, "key").TryRendXmlToForm(doc.AppendChild(doc.CreateElement("Root")), ref notSet));
                Assert.Equal(new Control[] { form, text }, notSet);
            }
        }

        // XML file helper (031 ControlInfoManager / SelectFloorUtility, 029 floor selection)

        [Fact]
        public void XmlHelperStartsAMissingFileWithItsRootAndReadsBackWhatWasSaved()
        {
            string file = Path.Combine(Path.GetTempPath(), "zalrenor-" + Guid.NewGuid().ToString("N") + ".xml");
            // A missing file is started with a Root element, so GetElements is empty at first.
            var helper = new ZalreNor.XmlUtility.XmlHelper(file, "Root");
            Assert.Empty(helper.GetElements());
            helper.XmlRootNode.AppendChild(helper.XmlDoc.CreateElement("File")).Attributes.Append(helper.XmlDoc.CreateAttribute("Name")).Value = "a.rvt";
            helper.SaveXml(file);
            var reread = new ZalreNor.XmlUtility.XmlHelper(file, "Root");
            // Reopening the saved file reads back the one File element with its Name attribute.
            Assert.Equal("a.rvt", Assert.Single(reread.GetElements()).GetAttribute("Name"));
            File.Delete(file);
        }

        // Excel model layer (no caller in the other parts; the interop stand-in stores .xlsx files)

        [Fact]
        public void WorkbookWrittenThroughTheModelLayerIsARealFileThatReadsBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "zalrenor-" + Guid.NewGuid().ToString("N") + ".xlsx");
            var application = new ZalreNor.ExcelUtility.ModelLayer.Application();
            Workbook book = application.Workbooks.Add();
            // Worksheets are indexed from 1. Cell with three arguments writes the value, and Cell
            // with two reads it back.
            book.Worksheets.Get_Item(1).Cell(1, 2, "pipe");
            book.SaveAs(file);
            book.Close();
            Workbook reopened = application.Workbooks.Open(file);
            Assert.Equal("pipe", reopened.Worksheets.Get_Item(1).Cell(1, 2));
            // FullName of the reopened book is the path it was saved to.
            Assert.Equal(file, reopened.FullName());
            application.Quit();
            File.Delete(file);
        }

        // Math helpers (many parts) and the double comparer (031 XYZEqualityComparer)

        [Fact]
        public void ComparisonsAllowTheGivenTolerance()
        {
            // The default tolerance covers a 1e-10 difference. For the same reason, LessThan finds
            // 1.0 not less than 1.0 + 1e-10.
            Assert.True(MathUtility.IsEqual(1.0, 1.0 + 1e-10));
            Assert.False(MathUtility.LessThan(1.0, 1.0 + 1e-10));
            // With a tolerance of 0.01, the 0.1 gap counts as greater.
            Assert.True(MathUtility.GreaterThan(1.1, 1.0, 0.01));
        }

        [Fact]
        public void MillimetresAndFeetConvertBothWays()
        {
            // One foot is exactly 304.8 mm, so the two conversions invert each other.
            Assert.Equal(1.0, UnitUtility.MMToFeet(304.8), 9);
            Assert.Equal(304.8, UnitUtility.FeetToMM(1.0), 9);
        }

        [Fact]
        public void DoublesThatRoundAlikeAreEqualAndHashAlike()
        {
            var comparer = new DoubleEqualityComparer();
            // At two decimals, 1.001 and 1.004 both round to 1.00, so they are equal and hash
            // alike; 1.0 and 1.1 do not.
            comparer.SetPrecision(2);
            Assert.Equal(comparer.GetHashCode(1.001), comparer.GetHashCode(1.004));
            Assert.True(comparer.Equals(1.001, 1.004));
            Assert.False(comparer.Equals(1.0, 1.1));
        }
    }
}
