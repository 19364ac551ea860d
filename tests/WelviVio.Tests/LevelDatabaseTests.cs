/*
 * Exercises LevelDatabase's category limits and path reading, and the lamp utilization-factor
 * library on SQLite. Each lamp test builds a fresh SQLite file from the schema script plus seed
 * rows, then passes its connection string to UtilizationFactor's lookups or download, or drives
 * LYXSTableForm through clicks. The form tests set UtilizationFactor's static DatabaseType,
 * ConnStr and LampId before building the form, so those statics are state shared across tests.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LampUseFactorManager;
using LevelDatabase;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 039 (LevelDatabase): a family library on the MariaDB that .ci/run starts and lays out
    /// from Install/Data/LevelDatabase.mysql.sql.
    /// </summary>
    public class LevelDatabaseTests
    {
        [Fact]
        public void LimitedCategoryRefusesRemoveAndRename()
        {
            var category = new DbCategory("fixed") { Limit = true };
            Assert.Throws<Exception>(() => category.Remove());
            Assert.Throws<Exception>(() => category.ReName("other"));
            // Both refusals leave the category's name as it was.
            Assert.Equal("fixed", category.Name);
        }

        [Fact]
        public void PathIniReadsOnlyTheKnownRevitVersions()
        {
            // A version not among the known ones reads as an empty string rather than throwing.
            Assert.Equal("", PathIni.ReadPath("2019"));
        }
    }

    /// <summary>
    /// Part 038 (LampUseFactorManager): the lamp utilization-factor library on SQLite files laid
    /// out from Install/Data/LampUseFactor.sql.
    /// </summary>
    public class LampUseFactorTests
    {
        static string NewLibrary(params string[] seed)
        {
            // A new GUID per call gives every test its own library file, so no test sees another's
            // rows.
            string file = Path.Combine(Path.GetTempPath(), "lamps_" + Guid.NewGuid().ToString("N") + ".db");
            string bin = Path.GetDirectoryName(typeof(LYXSTableForm).Assembly.Location);
            // The script sits in a Data folder beside the assembly's folder: an assembly in X/bin
            // reads X/Data/LampUseFactor.sql.
            string script = Path.Combine(Path.GetDirectoryName(bin), "Data", "LampUseFactor.sql");
            using (var cnn = new SQLiteConnection("Data Source=" + file + ";"))
            {
                // Opening creates the empty database file if it does not exist yet.
                cnn.Open();
                // The schema script runs first as one command, then each seed statement in order,
                // so seeds always find their tables.
                foreach (string sql in new[] { File.ReadAllText(script) }.Concat(seed))
                {
                    using (var cmd = cnn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            // Only the connection string is returned; the file stays in the temp folder.
            return "Data Source=" + file + ";";
        }

        /// <summary>
        /// Lamp A (id 1) has no factor rows; Lamp B (id 2) has two rows with the same reflectances
        /// 70/50/20, numbered 1 and 2.
        /// </summary>
        static string Seeded() => NewLibrary(
            "INSERT INTO LampList (Id, Name, RCR_RI) VALUES (1, 'Lamp A', '0'), (2, 'Lamp B', '1')",
            "INSERT INTO UtilizationFactor VALUES (2, '70', '50', '20', '1', '0.66'), (2, '70', '50', '20', '2', '0.58')");

        [Fact]
        public void LampIsFoundByNameWithItsTypeAndFactors()
        {
            string conn = Seeded();
            int id = UtilizationFactor.GetEidByLampName(DatabaseType.Local, conn, "Lamp B");
            Assert.Equal(2, id);
            Assert.Equal("1", UtilizationFactor.GetRcr_Ri(DatabaseType.Local, conn, ref id));
            List<DataGroup> factors = UtilizationFactor.GetFactorList(DatabaseType.Local, conn, ref id);
            // A factor's text joins its three reflectance columns with semicolons, and Value is
            // the last column.
            Assert.Equal(new[] { "70;50;20", "70;50;20" }, factors.Select(f => f.ToString()));
            Assert.Equal(new[] { "0.66", "0.58" }, factors.Select(f => f.Value));
            // An unknown lamp name gives -1, not an exception.
            Assert.Equal(-1, UtilizationFactor.GetEidByLampName(DatabaseType.Local, conn, "No such lamp"));
        }

        [Fact]
        public void DownloadCopiesTheServerLibraryOverTheLocalOne()
        {
            string server = Seeded();
            string local = NewLibrary("INSERT INTO LampList (Id, Name, RCR_RI) VALUES (9, 'Old', '0')");
            Assert.True(UtilizationFactor.DataDownloadServer(DatabaseType.Local, local, DatabaseType.Company, server));
            // The local library is replaced, not merged: its own lamp Old is gone.
            Assert.Equal(-1, UtilizationFactor.GetEidByLampName(DatabaseType.Local, local, "Old"));
            int id = UtilizationFactor.GetEidByLampName(DatabaseType.Local, local, "Lamp B");
            Assert.Equal(2, UtilizationFactor.GetFactorList(DatabaseType.Local, local, ref id).Count);
        }

        [Fact]
        public void DownloadFromALibraryWithoutTablesFailsAndKeepsTheLocalOne()
        {
            // This file is never written, so opening it leaves a database with no tables.
            string empty = "Data Source=" + Path.Combine(Path.GetTempPath(), "none_" + Guid.NewGuid().ToString("N") + ".db") + ";";
            string local = Seeded();
            Assert.False(UtilizationFactor.DataDownloadServer(DatabaseType.Local, local, DatabaseType.Company, empty));
            // After the failed download the local rows are still there.
            Assert.Equal(1, UtilizationFactor.GetEidByLampName(DatabaseType.Local, local, "Lamp A"));
        }

        [Fact]
        public void TableFormDeletesALampAndOkSavesAndSelects()
        {
            string conn = Seeded();
            UtilizationFactor.DatabaseType = DatabaseType.Local;
            UtilizationFactor.ConnStr = conn;
            // LampId 2 makes Lamp B the selected row when the form loads.
            UtilizationFactor.LampId = 2;
            using (var form = new LYXSTableForm())
            {
                form.Show();
                // Lets the form's load handlers fill and select the list before the checks.
                Application.DoEvents();
                Assert.Equal(new[] { "Lamp A", "Lamp B" }, form.listBox1.Items.Cast<DataListLamp>().Select(l => l.LampName));
                Assert.Equal("Lamp B", ((DataListLamp)form.listBox1.SelectedItem).LampName);

                form.Controls.OfType<Button>().Single(b => b.Text == "删除").PerformClick();
                // Deleting the selected lamp moves the selection to the lamp that is left.
                Assert.Equal("Lamp A", ((DataListLamp)form.listBox1.SelectedItem).LampName);
                form.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                // OK answers Yes, saves the deletion to the library and publishes the selected
                // lamp's name.
                Assert.Equal(DialogResult.Yes, form.DialogResult);
            }
            Assert.Equal("Lamp A", UtilizationFactor.LampName);
            Assert.Equal(-1, UtilizationFactor.GetEidByLampName(DatabaseType.Local, conn, "Lamp B"));
            int removed = 2;
            // The deleted lamp's factor rows go with it.
            Assert.Empty(UtilizationFactor.GetFactorList(DatabaseType.Local, conn, ref removed));
        }

        [Fact]
        public void LampAddedAndRenamedBeforeOkIsStoredUnderItsNewName()
        {
            string conn = Seeded();
            UtilizationFactor.DatabaseType = DatabaseType.Local;
            UtilizationFactor.ConnStr = conn;
            using (var form = new LYXSTableForm())
            {
                form.Show();
                Application.DoEvents();
                // Marked as an added row, the lamp exists only in the list until OK.
                form.listBox1.Items.Add(new DataListLamp(3, "New lamp", "0", null, EditType.Add, null));
                // Index 2 is the new row, after the two seeded lamps.
                form.listBox1.SelectedIndex = 2;
                using (var rename = new ReNameForm(form))
                {
                    rename.Show();
                    rename.textBox1.Text = "Renamed lamp";
                    rename.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                }
                form.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            }
            // The new lamp keeps id 3 and is stored under the name given before OK.
            Assert.Equal(3, UtilizationFactor.GetEidByLampName(DatabaseType.Local, conn, "Renamed lamp"));
        }
    }
}
