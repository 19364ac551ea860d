/*
 * Tests the family library on throwaway SQLite files built from the install's schema script, and
 * also covers a MySQL server, the Revit entity storage helpers and the library settings XML.
 * NewLibrary makes a fresh database file by running the whole script. StoreFamily fills that
 * database with a Family row, its .rfa bytes and two bitmaps, and later tests read these back
 * through the table objects. The default library folder and the settings file are real, shared
 * paths. Tests that create files there delete them in finally blocks, except the settings test,
 * which leaves its last write in place.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using WeldeRex;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 023 (WeldeRex): the family library, on SQLite files laid out from
    /// Install/Data/FamilyLib.sqlite.sql, and its helpers for the parts that call it.
    /// </summary>
    public class WeldeRexTests
    {
        /// <summary>
        /// Goes two levels up from the WeldeRex assembly file: the first call drops the file name
        /// and the second drops its folder, so &lt;root&gt;/bin/WeldeRex.dll gives &lt;root&gt;.
        /// </summary>
        static string InstallRoot => Path.GetDirectoryName(Path.GetDirectoryName(typeof(FamilyLibDatabase).Assembly.Location));

        /// <summary>
        /// With no file given, the database goes to a temp name made unique by a 32-digit GUID, so
        /// tests never share a library.
        /// </summary>
        static SqliteDatabase NewLibrary(string file = null)
        {
            file = file ?? Path.Combine(Path.GetTempPath(), "familylib_" + Guid.NewGuid().ToString("N") + ".db");
            using (var cnn = new SQLiteConnection("Data Source=" + file + ";"))
            {
                cnn.Open();
                using (var cmd = cnn.CreateCommand())
                {
                    // The whole schema script is sent as one command text. The connection is
                    // closed when the using block ends, before SqliteDatabase opens the same file.
                    cmd.CommandText = File.ReadAllText(Path.Combine(InstallRoot, "Data", "FamilyLib.sqlite.sql"));
                    cmd.ExecuteNonQuery();
                }
            }
            // The caller owns the returned database and disposes it; the .db file itself stays on
            // disk.
            return new SqliteDatabase(file);
        }

        /// <summary>
        /// Inserts the Family row with plain SQL first, then adds the file and images inside one
        /// transaction, so the file and image rows both commit or neither does. The content is
        /// written to a temp .rfa, which the table reads from; that temp file is not deleted here.
        /// </summary>
        static DbFamily StoreFamily(SqliteDatabase db, string name, byte[] content)
        {
            var family = new DbFamily(name, null, Guid.NewGuid());
            family.SetDatabase(db);
            db.ExecuteCommand("INSERT INTO Family (GUID, Name) VALUES ('" + family.Guid + "', '" + name + "')");
            string rfa = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rfa");
            File.WriteAllBytes(rfa, content);
            DbTransaction tr = db.StartTransaction();
            db.FamilyFileTable.Add(family, new FileInfo(rfa), tr);
            // The large image is 8 wide and the 2D image 4 wide, so the reads can tell which image
            // came back.
            db.FamilyImgTable.Add(family, new Bitmap(8, 8), new Bitmap(4, 4), tr);
            db.CommitTransaction(tr);
            return family;
        }

        [Fact]
        public void DefaultFamilyLibraryIsBesideTheInstallRootsBin()
        {
            // The default library folder is the install root's FamilyLib folder, next to the
            // folder that holds the assembly.
            Assert.Equal(Path.Combine(InstallRoot, "FamilyLib"), FamilyLibDatabase.GetDefFamilyLibPath());
        }

        [Fact]
        public void GetSqliteDbOpensTheVersionsLibraryAndRefusesAMissingOne()
        {
            // Works on the real default folder, so the .db it creates is deleted in finally; the
            // folder is left in place.
            string folder = FamilyLibDatabase.GetDefFamilyLibPath();
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Electric2019.db");
            try
            {
                // Built and closed first, so that GetSqliteDB opens the file itself by subject and
                // version.
                NewLibrary(file).Dispose();
                using (SqliteDatabase db = FamilyLibDatabase.GetSqliteDB(SubjectType.Electric, "2019"))
                {
                    Assert.Equal("Data Source=" + file + ";", db.ConnStr);
                }
                // Assert.Throws checks the exact type, so the missing HVAC library must raise a
                // plain Exception, not a subclass.
                var missing = Assert.Throws<Exception>(() => FamilyLibDatabase.GetSqliteDB(SubjectType.HVAC, "2019"));
                Assert.Contains("族样板库指定路径不存在", missing.Message);
                // Company gets no SQLite library at all: the result is null, not a throw.
                Assert.Null(FamilyLibDatabase.GetSqliteDB(SubjectType.Company, "2019"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LibraryFileNamesFollowSubjectAndVersion()
        {
            Assert.Equal("HVAC2020.db", FamilyLibDatabase.GetDefDbName(SubjectType.HVAC, "2020"));
            // Company is named as Architecture in the file name, so the name is not always the
            // subject's enum name.
            Assert.Equal("Architecture2020.db", FamilyLibDatabase.GetDefDbName(SubjectType.Company, "2020"));
        }

        [Fact]
        public void EntityStoresAValueOnAnElementUnderItsSchema()
        {
            var doc = new Document();
            Element element = doc.ProjectInformation;
            Guid guid = Guid.NewGuid();
            var fields = new List<SchemaData> { new SchemaData("Date", typeof(string)) };
            var schema = EntityUtils.CreateSchema(guid, "RMEServer", fields);
            // A second create with the same Guid returns the first schema, even under another
            // name.
            Assert.Same(schema, EntityUtils.CreateSchema(guid, "Other", fields));
            EntityUtils.SetValueString(element, guid, "Date", "2026-12-13");
            Assert.Equal("2026-12-13", EntityUtils.GetValueString(element, guid, "Date"));
            // Reading under a schema Guid that was never stored gives an empty string, not null.
            Assert.Equal("", EntityUtils.GetValueString(element, Guid.NewGuid(), "Date"));
        }

        [Fact]
        public void CategoriesHangUnderTheirParentWithTheirParameters()
        {
            using (SqliteDatabase db = NewLibrary())
            {
                var root = new DbCategory("Pumps", Guid.NewGuid());
                var child = new DbCategory("Inline pumps");
                child.ParamDefinitionList.Add(new DbParamDefinition("Flow", ParameterType.PipingFlow, ParamDefinitionType.CaregoryParam, BuiltInParameterGroup.PG_MECHANICAL) { Unit = "m3/h" });
                // The root goes in with an empty parameter list. The child is then added through
                // the overload that takes its parent.
                Assert.True(db.CategoryTable.Add(root, new List<DbParamDefinition>()));
                Assert.True(db.CategoryTable.Add(root, child));

                DbCategory found = db.CategoryTable[child.Guid];
                Assert.Equal("Inline pumps", found.Name);
                Assert.Equal(root.Guid, found.ParentId);
                // GetAllChildren sees the child without a reload, so adding a child also links it
                // into the root object.
                Assert.Equal(new[] { "Inline pumps" }, root.GetAllChildren(true).Select(c => c.Name));
                Assert.Equal("m3/h", db.CategoryParamTable[found].Single().Unit);
                // The string indexer looks up by name; an unknown name yields null.
                Assert.Null(db.CategoryTable["No such category"]);
            }
        }

        [Fact]
        public void FamilyParametersComeBackWithTheirTypeGroupAndUnit()
        {
            using (SqliteDatabase db = NewLibrary())
            {
                var family = new DbFamily("Pump", null, Guid.NewGuid());
                var flow = new DbParamDefinition("Flow", ParameterType.PipingFlow, ParamDefinitionType.TypeParam, BuiltInParameterGroup.PG_MECHANICAL) { DisplayUnitType = DisplayUnitType.DUT_METERS };
                var mark = new DbParamDefinition("Mark", ParameterType.Text, ParamDefinitionType.InstanceParam, BuiltInParameterGroup.PG_DATA);
                DbTransaction tr = db.StartTransaction();
                // The parameters are written in a transaction that must be committed before the
                // indexer reads them. No Family row is needed for this.
                Assert.True(db.FamilyParamTable.Add(family, new List<DbParamDefinition> { flow, mark }, tr));
                db.CommitTransaction(tr);
                List<DbParamDefinition> read = db.FamilyParamTable[family];
                // The parameters come back in the order they were added, each with its parameter
                // type.
                Assert.Equal(new[] { ParameterType.PipingFlow, ParameterType.Text }, read.Select(p => p.ParameterType).ToArray());
                Assert.Equal(BuiltInParameterGroup.PG_MECHANICAL, read[0].BuiltInParameterGroup);
                Assert.Equal(DisplayUnitType.DUT_METERS, read[0].DisplayUnitType);
            }
        }

        [Fact]
        public void RemovedFamilyFileLeavesNoRow()
        {
            using (SqliteDatabase db = NewLibrary())
            {
                DbFamily family = StoreFamily(db, "Fan", new byte[] { 5 });
                DbTransaction tr = db.StartTransaction();
                // Remove runs inside a transaction; the raw query after the commit confirms that
                // the FamilyFile row is gone.
                Assert.True(db.FamilyFileTable.Remove(family, tr));
                db.CommitTransaction(tr);
                Assert.Empty(db.ExecQuery("select GUID from FamilyFile where GUID='" + family.Guid + "'").Rows);
            }
        }

        [Fact]
        public void FamilyFileAndImagesComeBackFromTheLibrary()
        {
            using (SqliteDatabase db = NewLibrary())
            {
                DbFamily family = StoreFamily(db, "Pump", new byte[] { 1, 2, 3 });
                FileInfo file = db.FamilyFileTable[family];
                // The file comes back named after the family, not after the temp GUID name it was
                // stored from.
                Assert.Equal("Pump.rfa", file.Name);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file.FullName));
                Assert.Equal(8, db.FamilyImgTable.GetLargeImg(family).Width);
                Assert.Equal(4, db.FamilyImgTable.Get2DImg(family).Width);
                // The extracted copy is deleted so that repeated runs start clean.
                file.Delete();
            }
        }

        [Fact]
        public void TwoDImageStoredAfterTheLargeOneComesBack()
        {
            using (SqliteDatabase db = NewLibrary())
            {
                var family = new DbFamily("Damper", null, Guid.NewGuid());
                // The cast reaches the separate large and 2D add methods, which StoreFamily's
                // combined Add does not expose.
                var images = (SqliteFamilyImgTable)db.FamilyImgTable;
                DbTransaction tr = db.StartTransaction();
                images.AddLargeImg(family, new Bitmap(8, 8), tr);
                images.Add2DImg(family, new Bitmap(4, 4), tr);
                db.CommitTransaction(tr);
                // Adding the 2D image after the large one in the same transaction must not lose
                // it: the 4-wide bitmap reads back.
                Assert.Equal(4, db.FamilyImgTable.Get2DImg(family).Width);
            }
        }

        [Fact]
        public void LibraryFamilyLoadsIntoTheDocumentOnce()
        {
            using (SqliteDatabase db = NewLibrary())
            {
                DbFamily family = StoreFamily(db, "Valve", new byte[] { 7 });
                var doc = new Document();
                Family loaded = family.Load(doc);
                Assert.Equal("Valve", loaded.Name);
                // The second Load returns the same Family, and the collector finds only one, so a
                // family already in the document is not loaded again.
                Assert.Same(loaded, family.Load(doc));
                Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Family)).ToElements());
                // Cleanup removes Valve.rfa from the working directory.
                File.Delete("Valve.rfa");
            }
        }

        [Fact]
        public void MySqlLibraryFindsAnAddedFamilyByGuidAndName()
        {
            // Needs a MySQL server reachable with this connect data and a familylibdb database.
            // The random suffix on the name keeps repeated runs against one server down to a
            // single match.
            MySqlDatabase db = FamilyLibDatabase.GetMySqlDB("familylibdb", new ConnectData("127.0.0.1", "welvivio", "welvivio"));
            var category = new DbCategory("Valves", Guid.NewGuid()) { KeyName = "VLV" };
            var family = new DbFamily("Gate valve " + Guid.NewGuid().ToString("N"), new Bitmap(4, 4), Guid.NewGuid());
            family.ExData.Tag1 = "DN50";
            DbTransaction tr = db.StartTransaction();
            Assert.True(db.FamilyTable.Add(category, family, tr));
            db.CommitTransaction(tr);

            DbFamily found = db.FamilyTable[family.Guid];
            Assert.Equal(family.Name, found.Name);
            Assert.Equal(category.Guid, found.ParentId);
            Assert.Equal("VLV", found.KeyName);
            Assert.Equal("DN50", found.ExData.Tag1);
            Assert.Equal(family.Guid, db.FamilyTable[family.Name].Guid);
            Assert.Null(db.FamilyTable[Guid.NewGuid()]);
            string key = family.Name.ToLower();
            // The expected values are compared as objects, so SearchFamilyCount must return a
            // boxed int equal to 1. The lowercased name and the lowercased tag each still find the
            // family.
            Assert.Equal(new object[] { 1, family.Guid, family.Guid }, new object[] { db.FamilyTable.SearchFamilyCount(key),
                db.FamilyTable.SearchFamily(key).Single().Guid, db.FamilyTable.SearchFamily(new List<string> { key, "dn50" }).Single().Guid });
        }

        [Fact]
        public void MySqlFamilyWithoutImageIsFoundByAKeyInsideItsName()
        {
            MySqlDatabase db = FamilyLibDatabase.GetMySqlDB("familylibdb", new ConnectData("127.0.0.1", "welvivio", "welvivio"));
            var category = new DbCategory("Valves", Guid.NewGuid()) { KeyName = "VLV" };
            string mark = Guid.NewGuid().ToString("N");
            var family = new DbFamily("Ball " + mark + " valve", null, Guid.NewGuid());
            DbTransaction tr = db.StartTransaction();
            Assert.True(db.FamilyTable.Add(category, family, tr));
            db.CommitTransaction(tr);

            Assert.Null(db.FamilyTable[family.Guid].Image);
            // The mark sits in the middle of the name and still finds the family, so the search
            // matches inside names. A family added without an image reads back with a null Image.
            Assert.Equal(family.Guid, db.FamilyTable.SearchFamily(new List<string> { mark }).Single().Guid);
        }

        [Fact]
        public void LimitedFamilyIsNotRenamed()
        {
            var family = new DbFamily("Fixed", null, Guid.NewGuid()) { Limit = true };
            // A limited family refuses Rename with an Exception and keeps its old name.
            Assert.Throws<Exception>(() => family.Rename("Other"));
            Assert.Equal("Fixed", family.Name);
        }

        [Fact]
        public void LibrarySettingsReadBackTheChosenDatabaseKind()
        {
            string file = ConfigUtils.GetDbConfigFileName();
            Assert.True(File.Exists(file));
            // Writes under version 2019 into the existing settings file and reads it back. What
            // comes back takes the type of the object written, not of the string key.
            ConfigUtils.WriteFamilyLibXmlFile(file, "2019", "LocalDbData", new ServerDbData("127.0.0.1", "welvivio", "welvivio"));
            var server = Assert.IsType<ServerDbData>(ConfigUtils.ReadFamilyLibXmlFile("LocalDbData", "2019"));
            Assert.Equal("127.0.0.1", server.ConnectData.IP);
            ConfigUtils.WriteFamilyLibXmlFile(file, "2019", "LocalDbData", new LocalDbData(""));
            Assert.IsType<LocalDbData>(ConfigUtils.ReadFamilyLibXmlFile("LocalDbData", "2019"));
            // A version with no entry reads as null. The file is left holding the local settings
            // for 2019.
            Assert.Null(ConfigUtils.ReadFamilyLibXmlFile("LocalDbData", "1999"));
        }

        [Fact]
        public void NewLibrarySettingsFileTakesSettingsFor2023()
        {
            // Uses a fresh temp file, so the shared settings file is not touched.
            string file = Path.Combine(Path.GetTempPath(), "FamilyLibDataManager_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                ConfigUtils.CreateFamilyLibXmlFile(file);
                ConfigUtils.WriteFamilyLibXmlFile(file, "2023", "LocalDbData", new LocalDbData("/libs"));
                var xml = new System.Xml.XmlDocument();
                xml.Load(file);
                // Version 2023 is stored as element v2023, since an XML name can't start with a
                // digit. The local data is stored as LocalPathData with its path in databasePath.
                Assert.Equal("/libs", xml.SelectSingleNode("Versions/v2023/LocalPathData").Attributes["databasePath"].Value);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
