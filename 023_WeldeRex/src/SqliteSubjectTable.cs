/*
 * Reads subject records, meaning a name, a version and a Guid, and writes the stored version
 * string through the shared SqliteDatabase. SubjectType maps the first subject's Guid onto fixed
 * StringTable values.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Windows.Forms;
namespace WeldeRex
{
    public class SqliteSubjectTable : ISubjectTable
    {
        private SqliteDatabase _db;
        public SqliteSubjectTable(SqliteDatabase db)
        {
            _db = db;
        }

        public DbSubject this[Guid id]
        {
            get {

                // Column 0 holds the name and column 1 the version. The Guid passed in becomes the
                // subject's identity.
                DataTable dt = _db.ExecQuery(string.Format(StringTable.qian(37998), id.ToString()));
                if (dt != null)
                {
                    DbSubject sub = new DbSubject(dt.Rows[0][0].ToString().Trim(), id);
                    sub.Version = dt.Rows[0][1].ToString();
                    sub.SetDatabase(_db);
                    return sub;
                }
                else
                {
                    return null;
                }
            }
        }

        public List<DbSubject> AllSubject()
        {
            List<DbSubject> subs = new List<DbSubject>();
            DataTable dt = _db.ExecQuery(string.Format(StringTable.qian(38140)));
            if(dt!=null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Here the row also carries the Guid in column 2, and the name is trimmed.
                    DbSubject sub = new DbSubject(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][2].ToString()));
                    sub.Version = dt.Rows[i][1].ToString();
                    sub.SetDatabase(_db);
                    subs.Add(sub);
                }
            }


            return subs;
        }

        public SubjectType SubjectType
        {
            get {
                // Only the first subject decides the type. Guid.ToString gives the lowercase
                // hyphenated form, so the stored strings must use that form to match.
                Guid g = AllSubject()[0].Guid;
                string key = g.ToString().Trim();
                if (key == StringTable.qian(18402))
                {
                    return SubjectType.Architecture;
                }
                if (key == StringTable.qian(18478))
                {
                    return SubjectType.Electric;
                }
                if (key == StringTable.qian(18554))
                {
                    return SubjectType.HVAC;
                }
                if (key == StringTable.qian(18630))
                {
                    return SubjectType.Plumbing;
                }
                if (key == StringTable.qian(18706))
                {
                    return SubjectType.System;
                }
                if (key == StringTable.qian(18782))
                {
                    return SubjectType.Project;
                }
                // A Guid that matches none of the entries falls back to Architecture.
                return SubjectType.Architecture;
            }
        }

        /// <summary>
        /// Returns an empty string when the query yields no rows or null.
        /// </summary>
        public string GetVersion()
        {
            string x = "";
            string sql = string.Format(StringTable.qian(38258));
            DataTable dt = _db.ExecQuery(sql);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    x = dt.Rows[0][StringTable.qian(5664)].ToString();
                }
            }
            return x;
        }

        public void SetVersion(string ver)
        {
            // Doubles single quotes in the same way as the family table's Escape. The result of
            // ExecQuery is discarded.
            string sql = string.Format(StringTable.qian(38326), ver == null ? null : ver.Replace("'", "''"));
            _db.ExecQuery(sql);
        }
    }
}
