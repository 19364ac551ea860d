/// DBService数据库访问组件, 包含与用户, 构件, 房间相关的基本操作(增, 删, 查)
/// 为每个对象建立一个类

using System;
using System.Linq;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using DataBase;

namespace DBService
{
    /// <summary>
    /// Keeps one row of the messages table in memory. Sender and receiver are resolved to DbUser
    /// objects when the row is loaded, and only the read status can be changed and written back.
    /// </summary>
    public class DbUserMessage : DbObject
    {
        private DbUser mSender;
        private DbUser mReceiver;
        private DateTime mDateTime;
        private string mText;
        /// <summary>
        /// Read state, stored in the database as its integer value; it is the only field UpdateToDb
        /// writes.
        /// </summary>
        private ReadStatus mStatus;

        public DbUser Sender
        {
            get { return mSender; }
        }

        public DbUser Receiver
        {
            get { return mReceiver; }
        }

        public DateTime Date
        {
            get { return mDateTime; }
        }

        public string Text
        {
            get { return mText; }
        }

        public ReadStatus Status
        {
            set 
            {
                mStatus = value;
            }
            get { return mStatus; }
        }

        public string StatusString
        {
            get
            {
                // Any other status, including a value with no named member, gives the unread text.
                if (mStatus == ReadStatus.Readed)
                {
                    return "Message_Readed";
                }
                else
                {
                    return "Message_UnRead";
                }
            }
        }

        /// <summary>
        /// Stores the id and database handle in the inherited mId and mDatabase fields; building an
        /// instance writes nothing to the database.
        /// </summary>
        public DbUserMessage(int id, DbUser receiver, DbUser sender, DateTime time, string txt, ReadStatus status, IDatabase db)
        {
            mId = id;
            mReceiver = receiver;
            mSender = sender;
            mDateTime = time;
            mText = txt;
            mStatus = status;

            mDatabase = db;
        }

        /// <summary>
        /// 从数据库中获取指定的消息对象
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="db">数据库</param>
        /// <returns>若ID指定对象存在则返回消息对象, 不存在则返回null</returns>
        public static DbUserMessage GetDbMessage(int id, IDatabase db)
        {
            try
            {
                // The connection is opened only when it is fully Closed. Together with the close
                // after the query, this leaves the connection closed on return, even if it was
                // open on entry.
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                string sqlString = string.Format("select * from messages where id={0}", id);

                DataTable dt = db.ExecQuery(sqlString);
                // The connection is closed before the DbUser lookups below, so GetUser receives
                // the same db with its connection already closed.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    DbUser recevier = DbUser.GetUser(dt.Rows[0]["receiver"].ToString().Trim(), db);
                    DbUser sender = DbUser.GetUser(dt.Rows[0]["sender"].ToString().Trim(), db);

                    // The datetime column is turned into text and parsed back with the current
                    // culture, so its text form must be readable in that culture.
                    DateTime datetime = Convert.ToDateTime(dt.Rows[0]["datetime"].ToString());
                    string text = dt.Rows[0]["text"].ToString();
                    // The status column is read as an integer and cast to ReadStatus. The cast
                    // accepts any integer, so an unknown value yields a status with no named
                    // member, which StatusString reports as unread.
                    ReadStatus status = (ReadStatus)Convert.ToInt32(dt.Rows[0]["status"].ToString());

                    return new DbUserMessage(id, recevier, sender, datetime, text, status, db);
                }

                // Null means either no row has this id or ExecQuery returned no table.
                return null;
            }
            catch (Exception ex)
            {
                // On any failure the connection is closed before the exception is passed on, so a
                // failed query does not leave it open.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }      

        /// <summary>
        /// 将一个消息对象从数据库中删除
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                // Deletes the row with this object's id; an id with no row affects nothing.
                string sqlStr = string.Format("Delete from messages where id={0}", this.Id);

                Database.ExecuteCommand(sqlStr);

                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 将对象更新到数据库中
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                // Only the status is written, as the same integer that GetDbMessage casts back;
                // sender, receiver, date and text are not updated here.
                string sqlString = string.Format("Update messages set status={0} where id={1}"
                    , (int)Status
                    , this.Id);
                Database.ExecuteCommand(sqlString);
                                
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
        }


        public override void AddToDb(IDatabase db)
        {
            // Messages cannot be inserted through this class; every call throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Has the same effect as the Status setter: it changes memory only, so UpdateToDb must
        /// follow for the change to reach the database.
        /// </summary>
        public void SetStatus(ReadStatus Status)
        {
            mStatus = Status;
        }
    }
}
