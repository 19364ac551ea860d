using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace LampUseFactorManager
{
    /// <summary>
    /// Data access of the lamp utilization-factor library. The library has two tables (see
    /// addin/Install/Data/LampUseFactor.sql): LampList (Id, Name, RCR_RI: "0" direct, "1"
    /// indirect) and UtilizationFactor (LampId, CeiRef, WallRef, GroupRef, RCR_RI, Value), all
    /// values held as text. The database used is the one UtilizationFactor.DatabaseType and
    /// UtilizationFactor.ConnStr name: Server is a SQL Server, every other type a SQLite file.
    /// </summary>
    public static class DataPublicMethod
    {
        /// <summary>
        /// Opens the shared connection Database.dbCon on the current settings.
        /// </summary>
        public static void Connect()
        {
            Connect(UtilizationFactor.DatabaseType, UtilizationFactor.ConnStr);
        }

        static void Connect(DatabaseType type, string connStr)
        {
            UtilizationFactor.DatabaseType = type;
            UtilizationFactor.ConnStr = connStr;
            if (Database.dbCon != null)
            {
                Database.dbCon.Dispose();
            }
            if (type == DatabaseType.Server)
            {
                SqlServerHelper.SqlServerDatabsehelper();
            }
            else
            {
                SqLiteHelper.SqlLiteDatabase();
            }
        }

        static DbCommand Command(string sql, DbTransaction tr, params object[] values)
        {
            DbCommand cmd = Database.dbCon.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = tr;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? (object)DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        static DataTable Query(string sql, params object[] values)
        {
            using (DbCommand cmd = Command(sql, null, values))
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                DataTable table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        static int Execute(DbTransaction tr, string sql, params object[] values)
        {
            using (DbCommand cmd = Command(sql, tr, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Index of the first lamp in the list box with this name, or -1.
        /// </summary>
        public static int GetListBoxIndex(ListBox lb, string name)
        {
            for (int i = 0; i < lb.Items.Count; i++)
            {
                DataListLamp lamp = lb.Items[i] as DataListLamp;
                if (lamp != null && lamp.LampName == name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The id of the lamp with this name as text, or "" when there is none.
        /// </summary>
        public static string GetLampIdByLampName(string lampName)
        {
            Connect();
            DataTable table = Query("SELECT Id FROM LampList WHERE Name=@p0", lampName);
            return table.Rows.Count > 0 ? table.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// The lamp's type ("0" direct, "1" indirect), or "" when there is no such lamp.
        /// </summary>
        public static string GetRcr_ri(int lampId)
        {
            Connect();
            DataTable table = Query("SELECT RCR_RI FROM LampList WHERE Id=@p0", lampId);
            return table.Rows.Count > 0 ? table.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// The lamp's factors: one DataGroup (ceiling, group, wall, RCR/RI, value) for each row.
        /// </summary>
        public static List<DataGroup> GetFactorTable(int lampId)
        {
            Connect();
            List<DataGroup> list = new List<DataGroup>();
            DataTable table = Query("SELECT CeiRef, GroupRef, WallRef, RCR_RI, Value FROM UtilizationFactor WHERE LampId=@p0 ORDER BY rowid", lampId);
            foreach (DataRow row in table.Rows)
            {
                list.Add(new DataGroup(row[0].ToString(), row[1].ToString(), row[2].ToString(), row[3].ToString(), row[4].ToString()));
            }
            return list;
        }

        /// <summary>
        /// All lamps of the library, each with its factor rows, for the list box.
        /// </summary>
        public static List<DataListLamp> GetLamps()
        {
            Connect();
            List<DataListLamp> lamps = new List<DataListLamp>();
            DataTable table = Query("SELECT Id, Name, RCR_RI FROM LampList ORDER BY Id");
            foreach (DataRow row in table.Rows)
            {
                int id = Convert.ToInt32(row[0]);
                List<DataUtilizationStruct> factors = new List<DataUtilizationStruct>();
                foreach (DataGroup g in GetFactorTable(id))
                {
                    factors.Add(new DataUtilizationStruct(new DataGroup(g.CeiRef, g.WallRef, g.GroupRef), g.Rcr_ri, g.Value));
                }
                lamps.Add(new DataListLamp(id, row[1].ToString(), row[2].ToString(), factors, EditType.None, null));
            }
            return lamps;
        }

        /// <summary>
        /// Writes the lamps' edits to the library in one transaction: added lamps are inserted,
        /// renamed ones updated, removed ones deleted with their factors; the factor rows of added
        /// and edited lamps are replaced by their UtilizationList.
        /// </summary>
        public static void SaveLamps(IEnumerable<DataListLamp> lamps)
        {
            Connect();
            using (DbTransaction tr = Database.dbCon.BeginTransaction())
            {
                foreach (DataListLamp lamp in lamps)
                {
                    switch (lamp.IsEdit)
                    {
                        case EditType.Add:
                            Execute(tr, "INSERT INTO LampList (Id, Name, RCR_RI) VALUES (@p0, @p1, @p2)", lamp.EditId, lamp.LampName, lamp.RCR_RI);
                            break;
                        case EditType.Edit:
                            // A lamp added and then renamed in the same session is marked Edit but not yet stored.
                            if (Execute(tr, "UPDATE LampList SET Name=@p0, RCR_RI=@p1 WHERE Id=@p2", lamp.LampName, lamp.RCR_RI, lamp.EditId) == 0)
                            {
                                goto case EditType.Add;
                            }
                            break;
                        case EditType.Remove:
                            Execute(tr, "DELETE FROM UtilizationFactor WHERE LampId=@p0", lamp.EditId);
                            Execute(tr, "DELETE FROM LampList WHERE Id=@p0", lamp.EditId);
                            continue;
                        default:
                            continue;
                    }
                    Execute(tr, "DELETE FROM UtilizationFactor WHERE LampId=@p0", lamp.EditId);
                    if (lamp.UtilizationList != null)
                    {
                        foreach (DataUtilizationStruct f in lamp.UtilizationList)
                        {
                            Execute(tr, "INSERT INTO UtilizationFactor (LampId, CeiRef, WallRef, GroupRef, RCR_RI, Value) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                                lamp.EditId, f.DataGroupValue.CeiRef, f.DataGroupValue.WallRef, f.DataGroupValue.GroupRef, f.RCR_RI, f.Value);
                        }
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Copies the whole library from the server database into the local one, replacing what
        /// the local one held. False when either database can't be read or written.
        /// </summary>
        public static bool DataUpOrDownloadServer(DatabaseType localDbType, string local, DatabaseType serverDbType, string server)
        {
            DatabaseType oldType = UtilizationFactor.DatabaseType;
            string oldConnStr = UtilizationFactor.ConnStr;
            try
            {
                Connect(serverDbType, server);
                DataTable lamps = Query("SELECT Id, Name, RCR_RI FROM LampList ORDER BY Id");
                DataTable factors = Query("SELECT LampId, CeiRef, WallRef, GroupRef, RCR_RI, Value FROM UtilizationFactor ORDER BY rowid");
                Connect(localDbType, local);
                using (DbTransaction tr = Database.dbCon.BeginTransaction())
                {
                    Execute(tr, "DELETE FROM UtilizationFactor");
                    Execute(tr, "DELETE FROM LampList");
                    foreach (DataRow row in lamps.Rows)
                    {
                        Execute(tr, "INSERT INTO LampList (Id, Name, RCR_RI) VALUES (@p0, @p1, @p2)", row[0], row[1], row[2]);
                    }
                    foreach (DataRow row in factors.Rows)
                    {
                        Execute(tr, "INSERT INTO UtilizationFactor (LampId, CeiRef, WallRef, GroupRef, RCR_RI, Value) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                            row[0], row[1], row[2], row[3], row[4], row[5]);
                    }
                    tr.Commit();
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                UtilizationFactor.DatabaseType = oldType;
                UtilizationFactor.ConnStr = oldConnStr;
            }
        }
    }
}
