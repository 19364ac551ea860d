/*
 * Reads and writes subject rows and the library version in SQL Server through one Query helper.
 * Query opens the shared connection when it is closed and binds its values as @p0, @p1, and so on,
 * in order. It loads any result into a DataTable. The connection is left open after each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LevelDatabase
{
    /// <summary>
    /// Subjects of a SQL Server library: table subject (id, name, version) and the library's
    /// version in table databaseversion (version), as in the SQLite library.
    /// </summary>
    public class SqlServerSubjectTable : ISubjectTable
    {
        private SqlServerDatabase db;

        public SqlServerSubjectTable(SqlServerDatabase db)
        {
            this.db = db;
        }

        private DataTable Query(string sql, params object[] values)
        {
            // Only the Closed state triggers Open, so later calls reuse the connection this one
            // opened.
            if (db.dbCon.State == ConnectionState.Closed)
                db.dbCon.Open();
            using (SqlCommand cmd = (SqlCommand)db.dbCon.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    // A null value is bound as DBNull. For example, Query(sql, "x", null) binds
                    // @p0 = "x" and @p1 = DBNull.
                    cmd.Parameters.AddWithValue("@p" + i, values[i] ?? (object)DBNull.Value);
                }
                DataTable table = new DataTable();
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // For the UPDATE in SetVersion the reader has no rows, so the returned table
                    // is empty and unused.
                    table.Load(reader);
                }
                return table;
            }
        }

        public DbSubject this[Guid id]
        {
            get
            {
                // The Guid is bound in its string form. When several rows match, only the first is
                // used.
                DataTable dt = Query("SELECT name, version FROM subject WHERE id=@p0", id.ToString());
                if (dt.Rows.Count == 0)
                    return null;
                DbSubject subject = new DbSubject(dt.Rows[0][0].ToString().Trim(), id) { Version = dt.Rows[0][1].ToString() };
                subject.SetDatabase(db);
                return subject;
            }
        }

        public List<DbSubject> AllSubject()
        {
            List<DbSubject> list = new List<DbSubject>();
            DataTable dt = Query("SELECT name, version, id FROM subject");
            foreach (DataRow row in dt.Rows)
            {
                // The id column is parsed as a Guid, so a value that is not a Guid throws a
                // FormatException.
                DbSubject subject = new DbSubject(row[0].ToString().Trim(), new Guid(row[2].ToString())) { Version = row[1].ToString() };
                subject.SetDatabase(db);
                list.Add(subject);
            }
            return list;
        }

        public string GetVersion()
        {
            DataTable dt = Query("SELECT version FROM databaseversion");
            // The answer is "" when the table has no row; only the first row is read.
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }

        public void SetVersion(string ver)
        {
            // Every row of databaseversion is updated. With no row, nothing changes and nothing is
            // inserted.
            Query("UPDATE databaseversion SET version=@p0", ver);
        }
    }
}
