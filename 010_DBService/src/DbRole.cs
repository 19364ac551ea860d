/*
 * Maps rows of the dbrl table to DbRole objects and manages each role's links to rights in
 * roles_to_dbr. A role comes either from a static reader, which attaches the database, or from the
 * name/description/group constructor, which leaves ID and database unset until AddToDb inserts the
 * row and records both. GetRights, UpdateRights and RemoveFromDb all work through that stored
 * database and ID, so a new role needs AddToDb first. Each method opens the connection only if it
 * is closed, and closes it when done or when an exception passes through.
 */
using DataBase;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace DBService
{
    public class DbRole:DbObject
    {
        string mName;
        string mGroup;
        string mDesc;
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        public string Group
        {
            get { return mGroup; }
            set { mGroup = value; }
        }
        public string Description
        {
            get { return mDesc; }
            set { mDesc = value; }
        }

        /// <summary>
        /// Used by the readers. It takes no group, so Group stays null on roles loaded by either
        /// GetAllRoles, even when they were filtered by group.
        /// </summary>
        public DbRole(int rID, string rName, string rDesc,IDatabase rdb)
        {
            mDatabase = rdb;

            mId = rID;
            mName = rName;
            mDesc = rDesc;
        }

        /// <summary>
        /// Builds an unsaved role: mId and mDatabase are not assigned here, and AddToDb sets both.
        /// </summary>
        public DbRole(string rName, string rDesc, string rGroup)
        {

            mName = rName;
            mDesc = rDesc;
            Group = rGroup;
        }

        /// <summary>
        /// Joins roles_to_dbr to dbr on Right_ID, keeps only the rows for this role's mId and sorts
        /// them by right Description. A role with no links returns an empty list. Each DbRight
        /// built here shares this role's database.
        /// </summary>
        public List<DbRight> GetRights()
        {
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed) mDatabase.Connection.Open();
                List<DbRight> rRight = new List<DbRight>();
                string request = string.Format("SELECT * FROM roles_to_dbr,dbr WHERE Role_ID={0} AND roles_to_dbr.Right_ID=dbr.ID ORDER BY Description ASC;", mId);
                DataTable dt = mDatabase.ExecQuery(request);
                if (mDatabase.Connection.State == ConnectionState.Open) mDatabase.Connection.Close();
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        rRight.Add(new DbRight(System.Convert.ToInt32(dt.Rows[i]["ID"]),
                            dt.Rows[i]["Name"].ToString(),
                            dt.Rows[i]["Description"].ToString(),
                            mDatabase));
                    }
                }

                return rRight;
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open) mDatabase.Connection.Close();
                throw ex;
            }
        }

        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                // Text values are escaped and nulls are sent as empty strings, so a role built
                // with a null group is stored with `Group` ''.
                string request = string.Format("INSERT iNTO dbrl(Name,Description,`Group`) VALUES('{0}','{1}','{2}');",
                    MySqlHelper.EscapeString(mName ?? string.Empty),
                    MySqlHelper.EscapeString(mDesc ?? string.Empty),
                    MySqlHelper.EscapeString(mGroup ?? string.Empty));
                db.ExecuteCommand(request);
                // LAST_INSERT_ID is per connection, so it must run on the same open connection as
                // the insert to return this row's ID.
                request = string.Format("SELECT LAST_INSERT_ID();");
                DataTable dt = db.ExecQuery(request);
                // Takes the single value of the first row as the new ID. If the insert or this
                // read throws, mId and mDatabase keep their earlier values, even when the insert
                // itself already succeeded.
                mId = System.Convert.ToInt32(dt.Rows[0][0]);
                mDatabase = db;
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Loads every role sorted by Name. The table is read after the connection closes, because
        /// a DataTable keeps its rows in memory.
        /// </summary>
        public static List<DbRole> GetAllRoles(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                List<DbRole> rRole = new List<DbRole>();
                string request = string.Format("SELECT * FROM dbrl ORDER BY Name Asc;");
                DataTable dt = db.ExecQuery(request);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        rRole.Add(new DbRole(System.Convert.ToInt32(dt.Rows[i]["ID"]),
                            dt.Rows[i]["Name"].ToString(),
                            dt.Rows[i]["Description"].ToString(),
                            db));
                    }
                }

                return rRole;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Like GetAllRoles, but limited to one `Group`. A null group matches rows whose `Group` is
        /// '', which is what AddToDb stores for a role built with a null group.
        /// </summary>
        public static List<DbRole> GetAllRoles(IDatabase db, string group)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                List<DbRole> rRole = new List<DbRole>();
                string request = string.Format("SELECT * FROM dbrl WHERE `Group`='{0}' ORDER BY Name ASC;",MySqlHelper.EscapeString(group ?? string.Empty));
                DataTable dt = db.ExecQuery(request);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        rRole.Add(new DbRole(System.Convert.ToInt32(dt.Rows[i]["ID"]),
                            dt.Rows[i]["Name"].ToString(),
                            dt.Rows[i]["Description"].ToString(),
                            db));
                    }
                }

                return rRole;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Deletes only when row_type is not 'D'. Under SQL comparison a NULL row_type also fails
        /// this test, so such rows are kept. This role's roles_to_dbr links are left in place.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed) mDatabase.Connection.Open();
                string request = string.Format("DELETE FROM dbrl WHERE row_type<>'D' AND ID={0};",mId);
                mDatabase.ExecuteCommand(request);
                if (mDatabase.Connection.State == ConnectionState.Open) mDatabase.Connection.Close();
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open) mDatabase.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Replaces all of the role's links: it first deletes every roles_to_dbr row for mId, then
        /// inserts one row per list element, duplicates included. An empty list just clears the
        /// links. The statements run one at a time with no transaction, so a failure partway keeps
        /// the delete and only the earlier inserts. A null list throws after the delete has already
        /// run.
        /// </summary>
        public void UpdateRights(List<DbRight> rightList)
        {
            
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed) mDatabase.Connection.Open();
                string request = string.Format("DELETE FROM roles_to_dbr WHERE Role_ID={0};",mId);
                mDatabase.ExecuteCommand(request);
                foreach(DbRight r in rightList)
                {
                    request = string.Format("INSERT INTO roles_to_dbr(Role_ID,Right_ID) VALUES({0},{1});",mId,r.Id);
                    mDatabase.ExecuteCommand(request);
                }
                if (mDatabase.Connection.State == ConnectionState.Open) mDatabase.Connection.Close();
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open) mDatabase.Connection.Close();
                throw ex;
            }
        }

        public override void UpdateToDb()
        {
           
        }

        public override string ToString()
        {
            return mName;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Roles with the same Id are equal whatever their name, group or description. Other types
        /// and null give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DbRole)
            {
                if ((obj as DbRole).Id == this.mId)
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
    }
}
