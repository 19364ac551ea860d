/*
 * Reads subject rows and a database version string through the SqliteDatabase passed in, and
 * attaches that database to every DbSubject it builds through SetDatabase.
 */
using System;
using System.Collections.Generic;

namespace LevelDatabase
{
    public class SqliteSubjectTable : ISubjectTable
    {
        private SqliteDatabase db;
        public SqliteSubjectTable(SqliteDatabase db)
        {
            this.db = db;
        }

        public DbSubject this[Guid id]
        {
            get
            {
                // A null table or a result with no rows returns null.
                var dt = db.ExecQuery($"select name,version from subject where id='{id.ToString()}'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Reuses the requested Guid as the subject id instead of reading it back, and
                    // trims the name.
                    var ss = new DbSubject(dt.Rows[0][0].ToString().Trim(), id) { Version = dt.Rows[0][1].ToString() };
                    ss.SetDatabase(this.db);
                    return ss;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns every subject, or an empty list when the query result is null.
        /// </summary>
        public List<DbSubject> AllSubject()
        {
            var list = new List<DbSubject>();
            var dt = db.ExecQuery($"select name,version,id from subject");
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var ss = new DbSubject(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][2].ToString())) { Version = dt.Rows[i][1].ToString() };
                    ss.SetDatabase(this.db);
                    list.Add(ss);
                }
            }
            return list;
        }

        /// <summary>
        /// Reads the first row of databaseversion; an empty string means there was no row or the
        /// result was null.
        /// </summary>
        public string GetVersion()
        {
            var version = "";
            var query = $"select version from databaseversion ";
            var dt = db.ExecQuery(query);
            if (dt != null && dt.Rows.Count > 0)
            {
                version = dt.Rows[0]["version"].ToString();
            }
            return version;
        }

        /// <summary>
        /// The statement has no where clause, so every row of databaseversion gets the value.
        /// Quotes are doubled, and a null ver becomes the empty literal ''.
        /// </summary>
        public void SetVersion(string ver)
        {
            var query = $"update databaseversion set version = '{ver?.Replace("'", "''")}'";
            db.ExecQuery(query);
        }
    }
}
