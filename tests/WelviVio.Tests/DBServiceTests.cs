/*
 * Tests the DBService layer against a live database reached through BimServerDB.Default. It covers
 * the config command and its dialog, then users, departments, rights, roles, messages, rooms,
 * openings, floors and slabs, each written, read back and removed. Most data tests give their rows
 * a fresh random suffix and remove them in a finally block, so a failed assertion leaves no rows
 * behind. The nested OtherClientInsertsToo repeats every insert on a second connection. With it, a
 * test can check that an object's Id belongs to its own row and not to the server's latest insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DBService;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 010 (DBService): the CmdDbConfig command and its dialog, and the BIM server's users,
    /// departments and rights on the MariaDB that .ci/run starts and lays out from
    /// Install/Data/DBService.sql (reached through Install/ProjectConfig).
    /// </summary>
    public class DBServiceTests
    {
        [Fact]
        public void CmdDbConfigWithoutArchManRunningEndsSucceededWithoutDialog()
        {
            string message = "";
            IExternalCommand command = new CmdDbConfig();
            // The command data is built with no application, and in that case the command still
            // ends Succeeded.
            Result result = command.Execute(new ExternalCommandData(null), ref message, new ElementSet());
            Assert.Equal(Result.Succeeded, result);
            // Beyond the result, the test checks that no DlgConfig form was left open.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is DlgConfig);
        }

        [Fact]
        public void DlgConfigOpensUnderXvfbWithItsIcon()
        {
            // The using block disposes the dialog even when an assertion throws.
            using (var dlg = new DlgConfig())
            {
                dlg.Show();
                // DoEvents lets the shown form process its pending messages before Visible and the
                // icon are checked.
                Application.DoEvents();
                Assert.True(dlg.Visible);
                Assert.Equal(16, dlg.Icon.Width);
                dlg.Close();
            }
        }

        [Fact]
        public void DefaultServerConnectsWithTheShippedSettings()
        {
            BimServerDB db = BimServerDB.Default;
            // The connection is opened explicitly around ExecQuery, and the other raw queries in
            // this class follow the same pattern.
            db.Open();
            DataTable rights = db.ExecQuery("SELECT Name FROM dbr");
            db.Close();
            // The dbr table must already hold a right named after the ADMINISTRATOR enum member,
            // so this test needs the shipped data loaded.
            Assert.Contains(rights.Rows.Cast<DataRow>(), r => (string)r[0] == DefaultRight.ADMINISTRATOR.ToString());
        }

        [Fact]
        public void UserAddedToASubDepartmentIsListedThereAndInTheTree()
        {
            BimServerDB db = BimServerDB.Default;
            // The first 10 hex digits of a new GUID give an 11-character name that earlier runs
            // will not have used.
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var user = new DbUser(name, name + "@example.org", DbUser.ToMd5("pw"), "测试");
            user.AddToDb(db);
            // Department 1 is taken as the root; the new department goes under it before any user
            // is moved.
            DbDepartment root = DbDepartment.GetDepartment(db, 1);
            var department = new DbDepartment("d" + name, "test", 0);
            root.AddSubDepartment(department);
            try
            {
                // department.Id is read after AddSubDepartment, so it must already be set by the
                // time that call returns.
                user.ToDepartment(department.Id);
                Assert.Equal(name, DbUser.GetUser(name, db).Name);
                Assert.Equal(department.Id, user.Department.Id);
                Assert.Equal(new[] { name }, department.GetAllUsers().Select(u => u.Name));

                var tree = new TreeView();
                DbDepartment.FillDepartmentTree(db, tree);
                // Single requires exactly one top-level node whose tag has Id 1, and throws
                // otherwise.
                TreeNode top = tree.Nodes.Cast<TreeNode>().Single(n => ((DbDepartment)n.Tag).Id == 1);
                Assert.Contains(top.Nodes.Cast<TreeNode>(), n => n.Text == department.Name);
            }
            finally
            {
                // The department is removed before the user who was placed in it.
                department.RemoveFromDb();
                user.RemoveFromDb();
            }
            // Once the department is removed, looking it up by its old id gives null.
            Assert.Null(DbDepartment.GetDepartment(db, department.Id));
        }

        [Fact]
        public void RightsDecideWhatAUserMayDo()
        {
            BimServerDB db = BimServerDB.Default;
            string name = "r" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var user = new DbUser(name, "", DbUser.ToMd5("pw"), "");
            user.AddToDb(db);
            try
            {
                // A new user starts with no rights. Granting only DELFAMILY enables family
                // deletion but does not make the user an administrator.
                Assert.False(user.CanDelFamily());
                DbRight delFamily = DbRight.GetAllRights(db).Single(r => r.Name == DefaultRight.DELFAMILY.ToString());
                user.AddRight(delFamily);
                Assert.True(user.CanDelFamily());
                Assert.False(user.IsAdmin());
            }
            finally
            {
                user.RemoveFromDb();
            }
        }

        [Fact]
        public void RolesSetTwiceInAGroupReplaceTheFirstOnes()
        {
            BimServerDB db = BimServerDB.Default;
            string name = "g" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var user = new DbUser(name, "", DbUser.ToMd5("pw"), "");
            user.AddToDb(db);
            try
            {
                // Both calls use the group "Owner", so the second replaces the first; the query
                // below must find only role 2.
                user.UpdateRole(new List<DbRole> { new DbRole(1, "a", "", db) }, "Owner");
                user.UpdateRole(new List<DbRole> { new DbRole(2, "b", "", db) }, "Owner");
                db.Open();
                DataTable rows = db.ExecQuery("SELECT RoleId FROM user2role WHERE UserId=" + user.Id);
                db.Close();
                Assert.Equal(new[] { 2 }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
            }
            finally
            {
                user.RemoveFromDb();
            }
        }

        [Fact]
        public void MessageIsReadByItsReceiverFromItsSender()
        {
            BimServerDB db = BimServerDB.Default;
            string name = "m" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var sender = new DbUser(name + "s", "", DbUser.ToMd5("pw"), "");
            var receiver = new DbUser(name + "r", "", DbUser.ToMd5("pw"), "");
            sender.AddToDb(db);
            receiver.AddToDb(db);
            try
            {
                // The message is addressed by the receiver's name, not by its Id.
                sender.SendMessage(receiver.Name, "hello");
                DbUserMessage message = receiver.GetMessage().Single();
                Assert.Equal(sender.Name, message.Sender.Name);
                Assert.Equal(receiver.Name, message.Receiver.Name);
                // Constructing the message box for the receiver and disposing it is enough to
                // bring the unread count to 0.
                new DlgMessageBox(receiver).Dispose();
                Assert.Equal(0, receiver.NewMessageCount);
            }
            finally
            {
                // Messages are removed before the users they reference.
                receiver.GetMessage().ForEach(m => m.RemoveFromDb());
                sender.RemoveFromDb();
                receiver.RemoveFromDb();
            }
        }

        [Fact]
        public void RoomStoredOnTheServerIsFoundByItsGuidAndRemoved()
        {
            BimServerDB db = BimServerDB.Default;
            // Name and RoomId are checked after the read; the read goes through the Guid, not
            // through the row id.
            var room = new DbRoomInfo(0, 7, "会议室", "101", "办公", "", 3000);
            room.AddToDb(db);
            try
            {
                DbRoomInfo read = DbRoomInfo.GetFromDB(room.Guid, db);
                Assert.Equal("会议室", read.Name);
                Assert.Equal(7, read.RoomId);
            }
            finally
            {
                room.RemoveFromDb();
            }
            // After removal, the same Guid finds nothing.
            Assert.Null(DbRoomInfo.GetFromDB(room.Guid, db));
        }

        [Fact]
        public void RowsKeepTheirOwnIdsWhenAnotherClientAddsOneRightAfter()
        {
            string name = "i" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // Each key is used verbatim as the table name in the DELETE issued by RemoveOthers.
            var rows = new Dictionary<string, DbObject>
            {
                ["ditch"] = new DbDitch(0, 0, XYZ.Zero, XYZ.BasisX, new SectionParameter(1)),
                ["edge"] = new DbEdge(XYZ.Zero, XYZ.BasisX, 0),
                // COLUMN is a reserved word: every statement on the bare table name failed.
                ["`column`"] = new DBService.DbColumn(0, 0, 0, XYZ.Zero, 3, 0, new SectionParameter(1)),
                ["dbrl"] = new DbRole(name, "", ""),
                ["user"] = new DbUser(name, "", DbUser.ToMd5("pw"), ""),
            };
            foreach (var row in rows)
            {
                // A new wrapper per row makes Ids hold exactly one key, which Single asserts.
                var db = new OtherClientInsertsToo();
                row.Value.AddToDb(db);
                // The other client's row is removed first, then this object's own row, so no test
                // row is left behind.
                db.RemoveOthers(row.Key);
                row.Value.RemoveFromDb();
                // Had the Id been taken as the latest key on the server, it would equal the other
                // client's key.
                Assert.NotEqual(db.Ids.Single(), row.Value.Id);
            }
        }

        /// <summary>
        /// The server while another client, on its own connection, adds the same row right after
        /// each insert; Ids holds that client's new keys.
        /// </summary>
        private class OtherClientInsertsToo : BimServerDB, DataBase.IDatabase
        {
            /// <summary>
            /// Keys of the rows inserted on the second connection, in insert order.
            /// </summary>
            public readonly List<int> Ids = new List<int>();

            public OtherClientInsertsToo()
            {
                // This reuses the connection of a Default server object instead of opening its
                // own.
                Connection = Default.Connection;
            }

            /// <summary>
            /// The class lists DataBase.IDatabase again, so calls made through that interface reach
            /// this hiding method rather than the base one.
            /// </summary>
            public new bool ExecuteCommand(string sql)
            {
                // The base insert runs first, so the other client's row always comes right after
                // this object's own row; the method returns true whatever happens.
                base.ExecuteCommand(sql);
                // Only statements that begin with "insert", in any letter case, are repeated.
                if (sql.StartsWith("insert", StringComparison.OrdinalIgnoreCase))
                {
                    BimServerDB other = Default;
                    other.Open();
                    other.ExecuteCommand(sql);
                    // In MariaDB, LAST_INSERT_ID is kept per connection, so this gives the other
                    // client's new key and not the wrapped one's.
                    Ids.Add(Convert.ToInt32(other.ExecQuery("SELECT LAST_INSERT_ID()").Rows[0][0]));
                    other.Close();
                }
                return true;
            }

            public void RemoveOthers(string table)
            {
                BimServerDB other = Default;
                other.Open();
                Ids.ForEach(id => other.ExecuteCommand($"DELETE FROM {table} WHERE Id={id}"));
                other.Close();
            }
        }

        [Fact]
        public void OpeningReadBackHasItsOutlineOnce()
        {
            BimServerDB db = BimServerDB.Default;
            var opening = new DbOpening(0, DbEdgeLoop.CreatetRectLoop(XYZ.Zero, 1, 1), 0, 0, OpeningType.Rme);
            opening.AddToDb(db);
            DbOpening read = DbOpening.GetFromDB(opening.Id, db);
            // The row is removed before the assertion, so a failing count leaves nothing behind.
            read.RemoveFromDb();
            // A 1 by 1 rectangle gives four edges; reading the outline in twice would give a
            // different count.
            Assert.Equal(4, read.EdgeLoop.Count);
        }

        [Fact]
        public void FloorWithAnOpeningIsRemovedWithIt()
        {
            BimServerDB db = BimServerDB.Default;
            var opening = new DbOpening(0, DbEdgeLoop.CreatetRectLoop(XYZ.Zero, 1, 1), 0, 0, OpeningType.Rme);
            var floor = new DbFloor(0, 0, 0, new List<DbOpening> { opening });
            floor.AddToDb(db);

            // The removal goes through a freshly read floor, not the object that was stored.
            DbFloor.GetFromDB(floor.Id, db).RemoveFromDb();

            db.Open();
            // A raw parameterised COUNT checks the floor table directly, independent of DbFloor's
            // own lookup.
            DbCommand count = db.Connection.CreateCommand();
            count.CommandText = "SELECT COUNT(*) FROM BimQuality_FloorTable WHERE Id = @Id";
            DbParameter id = count.CreateParameter();
            id.ParameterName = "@Id";
            id.Value = floor.Id;
            count.Parameters.Add(id);
            long left = Convert.ToInt64(count.ExecuteScalar());
            db.Close();
            Assert.Equal(0, left);
        }

        [Fact]
        public void SlabStoredWithItsOutlineIsReadBackWithIt()
        {
            BimServerDB db = BimServerDB.Default;
            // RacId 2 and RstId 1 are the values checked after the read-back.
            var slab = new DbSlab(0, 2, 1, 120, DbEdgeLoop.CreatetRectLoop(XYZ.Zero, 1, 1), new List<DbOpening>());
            slab.AddToDb(db);

            DbSlab read = DbSlab.GetFromDB(slab.Id, db);
            read.RemoveFromDb();

            Assert.Equal(4, read.EdgeLoop.Count);
            Assert.Equal(2, read.RacId);
            Assert.Equal(1, read.RstId);
        }
    }
}
