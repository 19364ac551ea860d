/*
 * Maps rows of the dbr table to DbRight objects, each holding an ID, a name, a description and the
 * database it was read from. Static readers load every row, one row by ID, or the rows of one
 * `Group`. Each reader opens the connection only if it is closed and closes it right after the
 * query, before the DataTable is walked. RemoveFromDb deletes the object's row by Id through its
 * stored database.
 */
using DataBase;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace DBService
{
    public class DbRight:DbObject
    {
        string mName;
        string mDescription;
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        /// <summary>
        /// Returns only the stored name, which is null when the constructor was given null.
        /// </summary>
        public override string ToString()
        {
            return mName;
        }

        public override int GetHashCode()
        {
           return base.GetHashCode();
        }

        /// <summary>
        /// Two rights are equal when the other object is a DbRight with the same Id, whatever their
        /// names or descriptions. Any other type gives false, and so does null, because the is test
        /// fails on null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DbRight)
            {
                if ((obj as DbRight).Id == this.mId)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// The database is kept so that RemoveFromDb can reach the row later. The ID is taken as
        /// given and not checked against the table.
        /// </summary>
        public DbRight(int rID,string rName,string rDesc,IDatabase rdb)
        {
            mDatabase=rdb;

            mId=rID;
            mName=rName;
            mDescription=rDesc;
        }

        /// <summary>
        /// The connection closes as soon as ExecQuery returns; a DataTable keeps its rows in
        /// memory, so the loop below needs no open connection. A null table yields an empty list,
        /// not null.
        /// </summary>
        public static List<DbRight> GetAllRights(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                List<DbRight> rRight = new List<DbRight>();
                string request = string.Format("SELECT * FROM dbr;");
                DataTable dt = db.ExecQuery(request);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Convert.ToInt32 throws on a DBNull ID, while a DBNull Name or
                        // Description becomes an empty string through ToString.
                        rRight.Add(new DbRight(System.Convert.ToInt32(dt.Rows[i]["ID"]),
                            dt.Rows[i]["Name"].ToString(),
                            dt.Rows[i]["Description"].ToString(),
                            db));
                    }
                }

                return rRight;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the first matching row, or null when the table is null or has no rows; for
        /// example, id 7 with no such row gives null. id is an int, so putting it into the SQL text
        /// needs no escaping.
        /// </summary>
        public static DbRight GetRight(IDatabase db,int id)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
               
                DbRight rRight = null;
                string request = string.Format("SELECT * FROM dbr WHERE ID={0};",id);
                DataTable dt = db.ExecQuery(request);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (dt != null )
                {
                    if (dt.Rows.Count > 0)
                    {
                        rRight = new DbRight(System.Convert.ToInt32(dt.Rows[0]["ID"]),
                            dt.Rows[0]["Name"].ToString(),
                            dt.Rows[0]["Description"].ToString(),
                            db);
                    }
                }

                return rRight;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// `Group` is backquoted because GROUP is a MySQL keyword, and the rows are sorted by
        /// Description. A null group is sent as an empty string, so it matches rows whose `Group`
        /// is '' and not rows where it is NULL.
        /// </summary>
        public static List<DbRight> GetAllRights(IDatabase db,string group)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                List<DbRight> rRight = new List<DbRight>();
                string request = string.Format("SELECT * FROM dbr WHERE `Group`='{0}' ORDER BY Description ASC;",MySqlHelper.EscapeString(group ?? string.Empty));
                DataTable dt = db.ExecQuery(request);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        rRight.Add(new DbRight(System.Convert.ToInt32(dt.Rows[i]["ID"]),
                            dt.Rows[i]["Name"].ToString(),
                            dt.Rows[i]["Description"].ToString(),
                            db));
                    }
                }

                return rRight;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Deletes the row whose ID equals Id, using the Database held by the object. Rows in
        /// roles_to_dbr that point at this right are not removed here.
        /// </summary>
        public override void RemoveFromDb()
        {
            if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
            string request = string.Format("DELETE FROM dbr WHERE ID={0};", Id);
            Database.ExecuteCommand(request);
            if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
        }

        public override void AddToDb(IDatabase db)
        {
            throw new NotImplementedException();
        }

        public override void UpdateToDb()
        {
            throw new NotImplementedException();
        }
    }
}
