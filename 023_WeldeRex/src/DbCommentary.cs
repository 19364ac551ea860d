/*
 * Holds one comment left by a user on a family component, and reads, inserts and deletes such
 * comments through SQL text built from SQLDefination templates. Each database method opens the
 * connection only if it is closed and runs one query or command. It closes the connection again
 * before turning rows into objects, and on any exception it closes it and rethrows. Both readers
 * cast the database to FamilyLibDatabase and resolve the family from its FamilyTable by the GUID
 * in the row. Removal uses the Id and Database set by the six-argument constructor. AddToDb is
 * given its database as an argument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using DataBase;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
namespace WeldeRex
{
    public class DbCommentary : DBService.DbObject
    {
        /// <summary>
        /// The two readers fill this differently: GetDbCommentary looks the user up by the trimmed
        /// User column on the same database, while GetByFamily parses that column as an integer and
        /// looks it up in BimServerDB.Default.
        /// </summary>
        private DBService.DbUser user;

        public DBService.DbUser User
        {
            get { return user; }
        }
        private DateTime date;

        public DateTime Date
        {
            get { return date; }
        }
        private string text;

        public string Text
        {
            get { return text; }
        }
        private DbFamily dbFamily;

        public DbFamily DbFamily
        {
            get { return dbFamily; }
        }

        /// <summary>
        /// 由数据库构造一个这个评论
        /// </summary>
        /// <param name="id">评论的ID</param>
        /// <param name="user">评论者，这个要调用User类的方法来构造</param>
        /// <param name="time">评论时间</param>
        /// <param name="txt">评论文本</param>
        /// <param name="dbFamily">针对的构件</param>
        public DbCommentary(int id, DBService.DbUser user, DateTime time, string txt, DbFamily dbFamily, DataBase.IDatabase db)
        {
            // mId and mDatabase are base-class fields; RemoveFromDb later deletes by this.Id
            // through this.Database.
            this.mId = id;
            this.user = user;
            this.date = time;
            this.text = txt;
            this.dbFamily = dbFamily;
            this.mDatabase = db;
        }

        /// <summary>
        /// 由用户输入构建一条评论
        /// </summary>
        /// <param name="user">评论用户</param>
        /// <param name="txt">评论文本</param>
        /// <param name="dbFamily">构件</param>
        public DbCommentary(DBService.DbUser user, string txt, DbFamily dbFamily)
        {
            // No id, database or date is set here, so date stays DateTime.MinValue; AddToDb writes
            // DateTime.Now rather than this field.
            this.dbFamily = dbFamily;
            this.user = user;
            this.text = txt;
        }

        /// <summary>
        /// 由评论ID获取评论
        /// </summary>
        /// <param name="id">评论ID</param>
        /// <param name="db">评论所在数据库</param>
        /// <returns>评论</returns>
        public static DbCommentary GetDbCommentary(int id, DataBase.IDatabase db)
        {
            try
            {
                // An already open connection is reused, but the close below runs anyway, so the
                // caller finds it closed afterwards.
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string comm = string.Format(SQLDefination.SelectCommentary, id);
                DataTable dt = db.ExecQuery(comm);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // A null table or zero rows yields null rather than an exception; if several rows
                // match, only row 0 is used.
                if (dt != null && dt.Rows.Count > 0)
                {
                    DBService.DbUser user = DBService.DbUser.GetUser(dt.Rows[0][SQLDefination.User].ToString().Trim(), db);
                    DateTime d = Convert.ToDateTime(dt.Rows[0][SQLDefination.Time].ToString());
                    // The cast throws unless db is a FamilyLibDatabase, and new Guid throws
                    // FormatException unless FamilyId1 holds GUID text; either error reaches the
                    // catch below.
                    DbFamily dbFamily = ((FamilyLibDatabase)db).FamilyTable[new Guid( Convert.ToString (dt.Rows[0][SQLDefination.FamilyId1]))];
                    return new DbCommentary(id, user, d, dt.Rows[0][SQLDefination.Text].ToString(), dbFamily,db);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Failures from the query or from parsing the row both land here, so the
                // connection is never left open on the error path.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 根据构件获取评论
        /// </summary>
        /// <param name="db">数据库</param>
        /// <param name="dbFamily">构件</param>
        /// <returns>评论</returns>
        public static List<DbCommentary> GetByFamily(DataBase.IDatabase db, DbFamily dbFamily)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                List<DbCommentary> list = new List<DbCommentary>();
                // The family is matched by its Guid in string form.
                string comm = string.Format(SQLDefination.SelectCommentaryByFamily, dbFamily.Guid.ToString());
                DataTable dt = db.ExecQuery(comm);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // Unlike GetDbCommentary, no matching rows gives an empty list, not null.
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DBService.DbUser user = DBService.DbUser.GetFromDB(Convert.ToInt32 (dt.Rows[i][SQLDefination.User]), DBService.BimServerDB.Default);
                        DateTime d = Convert.ToDateTime(dt.Rows[i][SQLDefination.Time].ToString());                       
                        DbFamily family = ((FamilyLibDatabase)db).FamilyTable[new Guid (Convert.ToString (dt.Rows[i][SQLDefination.FamilyId1]))];
                        // The Id column is read as text, trimmed and parsed, so " 12 " becomes 12;
                        // non-numeric text throws FormatException, which is rethrown after the
                        // connection is closed.
                        int id = Convert.ToInt32(dt.Rows[i][SQLDefination.Id].ToString().Trim());
                        list.Add (new DbCommentary(id, user, d, dt.Rows[i][SQLDefination.Text].ToString(), family, db));
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 将评论添加到数据库
        /// </summary>
        /// <param name="db">构件库</param>
        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //数据库中添加新项
                string comm = string.Format(SQLDefination.InsertProjectCommentary, dbFamily.Guid, this.user.Id, this.user.Name , (this.text ?? string.Empty).Replace("'", "''"), System.DateTime.Now.ToString());
                db.ExecuteCommand(comm);
                //关闭数据库
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                throw ex;
            }
        }

        public override void UpdateToDb()
        {

        }

        /// <summary>
        /// 从数据库删除
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (this.Database.Connection.State == ConnectionState.Closed)
                {
                    this.Database.Connection.Open();
                }
                // The delete is keyed only by Id; with the user-input constructor this is whatever
                // the base class holds by default.
                string comm = string.Format (SQLDefination.DeleteCommentary , this.Id);
                this.Database.ExecuteCommand(comm);
                if (this.Database.Connection.State == ConnectionState.Open)
                {
                    this.Database.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (this.Database.Connection.State == ConnectionState.Open)
                {
                    this.Database.Connection.Close();
                }
                throw ex;
            }

        }
    }
}
