/*
 * Reads and writes the subject rows of table St through a SqlServerDatabase. Rows become DbSubject
 * objects by column position (name in column 0, version in column 1, Guid in column 2), and each
 * gets this database attached. SubjectType is decided by the Guid of the first row, and GetVersion
 * and SetVersion read and write the Version column.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace WeldeRex
{
    /// <summary>
    /// 定义一个SQL型专业表类
    /// 功能：
    /// 1.专业的查询
    /// 2.专业类型的判断
    /// 3.专业库版本的读取和设置
    /// </summary>
    public class SqlServerSubjectTable:ISubjectTable
    {
        /// <summary>
        /// Runs every query here and is attached to each DbSubject returned.
        /// </summary>
        private SqlServerDatabase SqlDatabase;

        /// <summary>
        /// SQL型专业表构造函数
        /// </summary>
        /// <param name="db"></param>
        public SqlServerSubjectTable(SqlServerDatabase db)
        {
            this.SqlDatabase = db;
        }

        /// <summary>
        /// 通过专业的id查找专业
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DbSubject this[Guid id]
        {
            get
            {
                // The subject takes the id passed in rather than reading the Guid column; null is
                // returned when no row matches.
                DataTable dt = this.SqlDatabase.ExecQuery(string.Format("SELECT * FROM St WHERE Guid='{0}'", id.ToString() ));
                if (dt != null && dt.Rows.Count > 0)
                {
                    DbSubject subject = new DbSubject(dt.Rows[0][0].ToString().Trim(), id);
                    subject.Version=dt.Rows[0][1].ToString();
                    subject.SetDatabase(this.SqlDatabase);
                    return subject;
                }
                return null;
            }
        }

        /// <summary>
        /// 获取所有专业
        /// </summary>
        /// <returns></returns>
        public List<DbSubject> AllSubject()
        {
            List<DbSubject> subjs = new List<DbSubject>();
            // A null table gives an empty list; column 2 must parse as a Guid or the constructor
            // throws.
            DataTable dt = this.SqlDatabase.ExecQuery(string.Format("SELECT * FROM St"));
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DbSubject s = new DbSubject(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][2].ToString()));
                    s.Version = dt.Rows[i][1].ToString();
                    s.SetDatabase(this.SqlDatabase);
                    subjs.Add(s);
                }
            }
            return subjs;
        }

        /// <summary>
        /// 返回专业类型，建筑、电气或其他
        /// </summary>
        public SubjectType SubjectType  
        {
            get 
            {
                // Only the first row decides; when St is empty, indexing [0] throws
                // ArgumentOutOfRangeException.
                Guid  s = AllSubject ()[0].Guid ;
                string sid=s.ToString().Trim();
                switch (sid)
                {
                    //建筑专业
                    case "f2bf345f-3c76-40af-9038-f921ad139f8b":
                        return SubjectType.Architecture;   
                    //电气专业
                    case "b8caf7da-d05b-405a-8869-17e7f272cba4":
                        return SubjectType.Electric;   
                    //暖通专业
                    case "776855b7-f998-4a36-9a47-4bb6b2408dec":
                        return SubjectType.HVAC;   
                     //给排水专业
                    case "4b586731-3fcd-4c9d-a74a-0c70f2e15a3f":
                        return SubjectType.Plumbing;   
                   //系统专业
                    case "169863b1-ec9b-4c8b-8760-f99dab36a6fc":
                        return SubjectType.System;   
                    //项目参数专业
                    case "d17ede33-41e9-4e62-8a38-4b9053a738bd":
                        return SubjectType.Project;   

                }
                // Any Guid that matches none of the cases falls back to Architecture.
                return SubjectType.Architecture ;   
            }
        }

        /// <summary>
        /// 获取专业库版本
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            // When St has no rows, the result is the four-letter text null, not a null reference.
            string ver = "null";
            string comstr = string.Format("SELECT Version FROM St");
            DataTable dt = this.SqlDatabase.ExecQuery(comstr);
            if (dt!=null&&dt.Rows.Count>0)
            {
                ver = dt.Rows[0]["Version"].ToString();
            }
            return ver;
        }

        /// <summary>
        /// 设置专业库版本
        /// </summary>
        /// <param name="ver"></param>
        public void SetVersion(string ver)
        {
           // With no WHERE clause, every row in St gets the new version; quotes are doubled as in
           // EscapeSql. The UPDATE is run through ExecQuery.
           string comstr = string.Format("UPDATE St SET Version='{0}'", ver == null ? null : ver.Replace("'", "''"));
           this.SqlDatabase.ExecQuery(comstr);
        }
    }
}
