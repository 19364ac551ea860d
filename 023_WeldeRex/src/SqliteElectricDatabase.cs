/*
 * Opens a SQLite database file through a connection object built by reflection from the assembly
 * at SqliteDatabase.SqlitePath, and stores it as the Connection that the inherited ExecQuery uses.
 * Its queries read the whole LampType and Factory tables, and fill a TreeView with IllLevel values
 * from the Power table, each holding its distinct PowerLevel values.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Windows.Forms;

namespace WeldeRex
{
    public class SqliteElectricDatabase : Database
    {
        protected string mName;
        public string Name
        {
            get { return this.mName; }
        }
        /// <summary>
        /// The file name gets a .db3 suffix, so fileName "lamps" yields "Data Source=lamps.db3".
        /// </summary>
        public override string ConnStr
        {
            get
            {
                return "Data Source=" + mName + ".db3";
            }
        }
        public SqliteElectricDatabase (string fileName)
        {
            this.mName = "";
            this.mName = fileName;

            // mName must be set before this line, because ConnStr is read here and passed as the
            // only constructor argument of the reflected connection type.
            Object connection = Assembly.LoadFrom(SqliteDatabase.SqlitePath).CreateInstance(SqliteDatabase.SQLiteConnection, true, BindingFlags.CreateInstance, null, new object[] { this.ConnStr }, null, new object[] { });
            // Open is called through reflection because connection is typed as Object, and the
            // connection stays open afterwards.
            connection.GetType().GetMethod("Open").Invoke(connection, new object[] { });
            this.Connection = connection as System.Data.Common.DbConnection;
        }
        public DataTable GetAllLampType()
        {
            return this.ExecQuery(string.Format("select * from LampType"));
        }
        public DataTable GetAllFactory()
        {
            return this.ExecQuery(string.Format("select * from Factory"));
        }
        public void FillIllAndPowerTree(TreeView tv)
        {
            tv.Nodes.Clear();
            DataTable world = this.ExecQuery(string.Format("select distinct IllLevel from Power"));
            for (int i = 0; i < world.Rows.Count; i++)
            {
                TreeNode world1 = new TreeNode(world.Rows[i][0].ToString());
                // Quotes are doubled so that a level containing an apostrophe stays inside the SQL
                // literal; one query runs for each root node.
                DataTable dt = this.ExecQuery(string.Format("select distinct PowerLevel from Power where IllLevel='{0}'", world.Rows[i][0].ToString().Replace("'", "''")));
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    TreeNode dd = new TreeNode(dt.Rows[j][0].ToString());
                    world1.Nodes.Add(dd);
                }
                tv.Nodes.Add(world1);
            }
        }
    }
}
