/*
 * Reads and writes subject records in tb_subject and the schema version in tb_config through the
 * connection held by a shared MySqlDatabase. Each method opens that connection if it is closed,
 * runs one statement through ExecQuery, and then closes the connection even if it was already open
 * before the call. Rows are turned into DbSubject objects that carry a reference back to the same
 * database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;

namespace LevelDatabase
{
    /// <summary>
    /// MySql专业表
    /// </summary>
    public class MySqlSubjectTable : ISubjectTable
    {
        MySqlDatabase db;

        public MySqlSubjectTable(MySqlDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// 获取专业
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>专业</returns>
        public DbSubject this[Guid id]
        {
            get
            {
                if (db.dbCon.State == ConnectionState.Closed) 
                    db.dbCon.Open();

                // The id is a Guid formatted with ToString, so the quoted value is limited to hex
                // digits and hyphens.
                DataTable dt = db.ExecQuery(string.Format(@"SELECT subname, version FROM tb_subject WHERE subid = '{0}'", id.ToString()));
                if (db.dbCon.State == ConnectionState.Open)
                    db.dbCon.Close();

                // Returns null when no row has this id.
                if (dt != null && dt.Rows.Count > 0)
                {
                    DbSubject subject = new DbSubject(dt.Rows[0][0].ToString().Trim(), id);
                    subject.Version = dt.Rows[0][1].ToString();
                    subject.SetDatabase(db);
                    return subject;
                }

                return null;
            }
        }

        
        /// <summary>
        /// 获取数据库中的所有专业
        /// </summary>
        /// <returns>专业清单</returns>
        public List<DbSubject> AllSubject()
        {
            List<DbSubject> subjectList = new List<DbSubject>();
            if (db.dbCon.State == ConnectionState.Closed)
                db.dbCon.Open();

            DataTable allSubject = db.ExecQuery(string.Format("SELECT * FROM tb_subject"));
            if (db.dbCon.State == ConnectionState.Open)
                db.dbCon.Close();

            if (allSubject != null)
            {
                for (int index = 0; index < allSubject.Rows.Count; index++)
                {
                    // SELECT * is read by position: column 0 is the name, 1 the version and 2 the
                    // id. A value in column 2 that is not a Guid string makes new Guid throw
                    // FormatException.
                    DbSubject subject = new DbSubject(allSubject.Rows[index][0].ToString().Trim(), new Guid(allSubject.Rows[index][2].ToString()));
                    subject.Version = allSubject.Rows[index][1].ToString();
                    subject.SetDatabase(db);
                    subjectList.Add(subject);
                }
            }

            return subjectList;
        }

        /// <summary>
        /// 获取当前数据库的版本
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            if (db.dbCon.State == ConnectionState.Closed)
                db.dbCon.Open();

            // This default is returned when tb_config has no row with configid 1.
            string version = "1.0.0.0";

            string cmd = string.Format(@"SELECT * FROM tb_config WHERE configid = '1'");
            DataTable dt = db.ExecQuery(cmd);

            if (db.dbCon.State == ConnectionState.Open)
                db.dbCon.Close();

            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first matching row's configver is used.
                version = dt.Rows[0]["configver"].ToString();
            }

            return version;
        }

        /// <summary>
        /// 设置当前的数据库版本
        /// </summary>
        /// <param name="ver">数据库版本</param>
        public void SetVersion(string ver)
        {
            if (db.dbCon.State == ConnectionState.Closed)
                db.dbCon.Open();

            // The version is escaped before it is placed inside quotes. A null ver is formatted by
            // string.Format as an empty string, so it is written as ''.
            string cmd = string.Format(@"UPDATE tb_config SET configver = '{0}' WHERE configid = 1", ver == null ? null : MySqlHelper.EscapeString(ver));
            // The UPDATE runs through ExecQuery and its result is not used, so a missing config
            // row leaves no trace.
            db.ExecQuery(cmd);

            if (db.dbCon.State == ConnectionState.Open)
                db.dbCon.Close();
        }
    }
}
