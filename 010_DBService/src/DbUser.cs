/*
 * Maps rows of the user table to DbUser objects and runs this user's reads and writes as SQL text
 * through an IDatabase, including its links in User2Project, user2role, user2right,
 * departmentuser, message and User2Modal. Objects come from the loaders GetUser, GetFromDB and
 * GetAllUsers, which bind them to the database they read from, or from the four-argument
 * constructor, which stays unbound until AddToDb or SubmitToProject sets mDatabase. Nearly every
 * method opens the shared connection when it is Closed, runs its statement, and closes it before
 * using the result; on an exception it closes the connection and rethrows. Callees close the
 * connection on return, so methods that chain several steps, such as RemoveFromDb and
 * ToDepartment, reopen it afterwards. The permission checks near the end all go through
 * GetRightList and compare right names with DefaultRight enum names.
 */
using DataBase;

using MySql.Data.MySqlClient;

using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Security;
using System.Text;

namespace DBService
{
    /// <summary>
    /// 用户对象
    /// </summary>
    public class DbUser : DbObject
    {
        #region field
        private string mName;
        private string mPassword;
        private string mEmail;
        private string mChineseName;
        private string mRemark;
        /// <summary>
        /// Set only by the seven-argument constructor and exposed read-only through Status. Verify
        /// and AddToDb change the stored Status column but never this field, so it keeps the value
        /// the object was loaded with.
        /// </summary>
        private UserStatus mStatus;

        /// <summary>
        /// 用户登录名
        /// </summary>
        public string Name { get => mName; set => mName = value; }

        /// <summary>
        /// 用户密码
        /// </summary>
        public string Password { get => mPassword; set => mPassword = value; }

        /// <summary>
        /// 用户电子邮件
        /// </summary>
        public string Email { get => mEmail; set => mEmail = value; }

        /// <summary>
        /// 用户中文名称
        /// </summary>
        public string ChineseName { get => mChineseName; set => mChineseName = value; }

        /// <summary>
        /// 用户备注
        /// </summary>
        public string Remark { get => mRemark; set => mRemark = value; }

        /// <summary>
        /// 用户状态
        /// </summary>
        public UserStatus Status => mStatus;

        #endregion
        #region 构造函数
        /// <summary>
        /// 创建用户对象
        /// </summary>
        public DbUser(string uName, string uEmail, string uPassword, string uChineseName)
        {
            // Builds an unsaved user. Id and the database binding are left as DbObject sets them,
            // so methods that use mDatabase can run only after AddToDb or SubmitToProject assigns
            // it. Remark and Status are not set here.
            mName = uName;
            mEmail = uEmail;
            mPassword = uPassword;
            mChineseName = uChineseName;
        }
        /// <summary>
        /// 创建用户对象
        /// </summary>
        public DbUser(int uid, string uName, string uEmail, string uPassword, string uChineseName, UserStatus us, IDatabase udb)
        {
            // Used by the loaders to wrap an existing row. udb becomes the database that later
            // instance calls run against. Remark has no parameter, so callers fill it in
            // afterwards by writing mRemark directly.
            mId = uid;
            mName = uName;
            mEmail = uEmail;
            mPassword = uPassword;
            mChineseName = uChineseName;
            this.mDatabase = udb;
            mStatus = us;
        }

        #endregion

        /// <summary>
        /// 转义SQL字符串
        /// </summary>
        private static string Escape(string value)
        {
            // Null passes through as null, and string interpolation renders null as nothing, so a
            // null field is written as ''. Other values go through MySqlHelper.EscapeString, which
            // backslash-escapes quotes and similar characters so they stay inside the
            // single-quoted literals built in this class.
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// 获取关联数据个数
        /// </summary>
        public int GetCount()
        {
            // Counts User2Modal rows whose UserId equals this user's Id. The connection is closed
            // right after the query and before the table is read; the table is already filled, so
            // reading it does not need the connection.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"Select Count(*) From User2Modal where (UserId='{Id}')";
                DataTable dataTable = mDatabase.ExecQuery(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    // DataRow lookup by column name falls back to a case-insensitive match, so
                    // "COUNT(*)" finds the column even if the server reports it as "Count(*)". The
                    // value is parsed from its string form; a count above int.MaxValue would make
                    // Convert.ToInt32 throw OverflowException.
                    return Convert.ToInt32(dataTable.Rows[0]["COUNT(*)"].ToString());
                }

                // Reached only when ExecQuery returns null or an empty table. A COUNT query yields
                // one row, so in practice this handles the null case.
                return 0;
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                // Closing before rethrowing means the next call on this object finds the
                // connection Closed and opens it again as usual.
                throw ex;
            }
        }



        /// <summary>
        /// 从数据库根据用户名读取用户对象
        /// </summary>
        /// <param name="uName">用户名</param>
        /// <returns>用户对象</returns>
        public static DbUser GetUser(string uName, IDatabase db)
        {
            // Looks up a user by login name. Unlike GetFromDB, this method swallows every
            // exception and returns null, so a null result means either that no such user exists
            // or that the query or a conversion failed.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                // The name is escaped before it goes into the quoted literal; for example, O'Neil
                // is sent as O\'Neil.
                string sql = $"Select *  from user where (Name='{Escape(uName)}')  ";
                DataTable dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row is used if several rows share the name. Name and
                        // Email are kept as stored, while Password and ChineseName are trimmed;
                        // GetFromDB trims all five text fields. The Status cast is an unboxing
                        // conversion, so it works only when the boxed column value has the enum's
                        // underlying integer type; otherwise it throws InvalidCastException, which
                        // this method turns into null.
                        DbUser user = new DbUser(Convert.ToInt32(dt.Rows[0]["Id"].ToString()), dt.Rows[0]["Name"].ToString(), dt.Rows[0]["Email"].ToString(), dt.Rows[0]["Password"].ToString().Trim(), dt.Rows[0]["ChineseName"].ToString().Trim(), (UserStatus)dt.Rows[0]["Status"], db);
                        string note = dt.Rows[0]["Remark"].ToString();
                        // A DBNull Remark becomes an empty string through ToString.
                        user.mRemark = note;
                        return user;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                return null;
            }
        }



        /// <summary>
        /// 从数据库根据用户ID读取用户对象
        /// </summary>
        /// <param name="id">用户ID</param>
        /// <returns>用户对象</returns>
        public static DbUser GetFromDB(int id, IDatabase db)
        {
            // Loads a user by numeric Id and returns null when no row matches. Unlike GetUser, it
            // closes the connection and rethrows on query or conversion errors.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                // id is an int, so the quoted literal holds only digits. For example, id 42
                // produces Id='42', which MySQL compares numerically with the Id column.
                string sql = $"Select *  from User where Id='{id}'";
                DataTable dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        DbUser user = new DbUser(Convert.ToInt32(dt.Rows[0]["Id"].ToString().Trim()), dt.Rows[0]["Name"].ToString().Trim(), dt.Rows[0]["Email"].ToString().Trim(), dt.Rows[0]["Password"].ToString().Trim(), dt.Rows[0]["ChineseName"].ToString().Trim(), (UserStatus)dt.Rows[0]["Status"], db);
                        string note = dt.Rows[0]["Remark"].ToString();
                        user.mRemark = note;
                        return user;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }



        /// <summary>
        /// 用户提交
        /// </summary>
        public void SubmitToProject(int projectId, UserType type, IDatabase db)
        {
            // Records a pending link between this user and a project: the new User2Project row has
            // Status 0, and Approval later sets it to 1 for the same user, project and type. Id
            // must already hold the user's key, either from a loader or from AddToDb.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                // projectId and Id are ints, type is written as its numeric value, and (int)0 is
                // the pending status. All four values are placed in quoted literals.
                string sql = $"insert into User2Project(ProjectId,UserId,Type,Status) values('{projectId}','{Id}','{(int)type}','{(int)0}')";
                db.ExecuteCommand(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                // mDatabase is bound only after the insert succeeds, so a failed insert leaves the
                // old binding in place. After this, instance methods on this object run against
                // db.
                mDatabase = db;
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 审批
        /// </summary>
        public void Verify()
        {
            // Writes Status 1 to this user's row by mId. The in-memory Status is not refreshed, so
            // the change shows only after the user is reloaded.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"update User set Status=1 where Id='{mId}'";

                mDatabase.ExecuteCommand(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 用户审批
        /// </summary>
        public void Approval(UserType type, DbProject project)
        {
            // Completes a request made by SubmitToProject. Only the User2Project row that matches
            // this user, project.Id and the numeric type moves to Status 1, so a user submitted
            // under two types needs two approvals. If no row matches, the UPDATE changes nothing.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"update User2Project set Status=1 where UserId='{mId}' and ProjectId='{ project.Id }' and Type='{ (int)type }'";

                mDatabase.ExecuteCommand(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }



        /// <summary>
        /// 获取所有角色
        /// </summary>
        /// <returns>角色对象列表</returns>
        public List<DbRole> GetRoles()
        {
            // Fetches the roles linked through user2role in a single query with a subquery. The
            // result is an empty list, not null, when there are no links or ExecQuery returns
            // null, and each DbRole is bound to this user's database.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                List<DbRole> roleList = new List<DbRole>();
                string sql = $"select * from role where id in (select roleid  from user2role where userid={mId})";
                DataTable dt = mDatabase.ExecQuery(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DbRole role = new DbRole(Convert.ToInt32(dt.Rows[i]["Id"]), dt.Rows[i]["Name"].ToString(), dt.Rows[i]["Remark"].ToString(), mDatabase);
                        roleList.Add(role);
                    }
                }
                return roleList;
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }


        }


        /// <summary>
        /// 添加用户到数据库
        /// </summary>
        /// <param name="db">目标数据库</param>
        public override void AddToDb(IDatabase db)
        {
            // Inserts the row, then reads it back to learn the new Id. Password is stored exactly
            // as held in mPassword; it does not pass through ToMd5 the way ChangePassword's value
            // does.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                // Status is written as the literal 1, whatever mStatus holds, and mStatus itself
                // is left unchanged.
                string sql = $"insert into  user (Name,Password,ChineseName,Email,Status,Remark) values('{Escape(mName)}','{Escape(mPassword)}','{Escape(mChineseName)}','{Escape(mEmail)}','{(int)1}','{Escape(mRemark)}')";
                db.ExecuteCommand(sql);


                // MySQL tracks LAST_INSERT_ID() per connection, so this select has to run on the
                // same still-open connection as the insert. That is why the connection is closed
                // only after both statements.
                sql = $"select * from user where Id=LAST_INSERT_ID()";
                DataTable dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (dt.Rows.Count > 0)
                {
                    // Column 0 of the select * row is taken as the Id. If no row came back, mId
                    // keeps its previous value, but mDatabase is still bound to db.
                    mId = Convert.ToInt32(dt.Rows[0][0]);
                }
                mDatabase = db;
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }



        /// <summary>
        /// 转换成MD5码
        /// </summary>
        public static string ToMd5(string pw)
        {
            // Hashes the bytes of pw under Encoding.Default and renders the 16-byte digest as
            // uppercase hex. BitConverter.ToString gives 47 characters in the form AB-CD-..., and
            // removing the dashes leaves 32. Encoding.Default varies between platforms and
            // settings, so a non-ASCII password can produce a different hash where the default
            // encoding differs. A null pw throws from GetBytes.
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] buf = global::System.Text.Encoding.Default.GetBytes(pw);
            return BitConverter.ToString(md5.ComputeHash(buf)).Replace("-", "");
        }

        /// <summary>
        /// 从数据库删除用户
        /// </summary>
        public void Unregister()
        {
            // Deletes only the user row. Related rows in departmentuser, message, user2role and
            // user2right stay in place; RemoveFromDb clears those as well.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"delete from user where id='{mId}'";
                mDatabase.ExecuteCommand(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }


        }

        /// <summary>
        /// 更新用户角色
        /// </summary>
        /// <param name="roleList">角色列表</param>
        public void UpdateRole(List<DbRole> roleList)
        {
            // Replaces the user's whole role set. It first deletes every user2role row for this
            // user, whatever its RoleGroup, then inserts one row per entry in roleList; an empty
            // list simply clears all roles.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"delete from user2role where userid ='{mId}'";
                mDatabase.ExecuteCommand(sql);

                // Each insert runs as a separate statement. If one fails, the delete and any
                // earlier inserts have already taken effect. A null roleList throws here, after
                // the delete has already run.
                foreach (DbRole role in roleList)
                {
                    sql = $"insert into user2role (UserId,RoleId)  values({mId},{role.Id}) ";
                    mDatabase.ExecuteCommand(sql);
                }
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }

        }

        /// <summary>
        /// 更新用户权限
        /// </summary>
        /// <param name="user">用户</param>
        /// <param name="brightList">原权限列表</param>
        /// <param name="rightList">新权限列表</param>
        public void UpdateRight(DbUser user, List<DbRight> brightList, List<DbRight> rightList)
        {
            // Works on the user argument, not on this instance's Id. RemoveAllRight deletes user's
            // rows over this instance's connection, and each AddRight runs on user's own
            // connection. Rights that exist in the database but are missing from brightList
            // survive, so the result is brightList removed plus rightList added, not an exact
            // replacement.
            RemoveAllRight(user, brightList);
            foreach (DbRight right in rightList)
            {
                user.AddRight(right);
            }
        }

        /// <summary>
        /// 清除所有权限
        /// </summary>
        public void RemoveAllRight(DbUser user, List<DbRight> brightList)
        {
            // Issues one delete per entry in brightList instead of clearing every row for user, so
            // only those user/right pairs go away; an empty list deletes nothing. This instance's
            // mDatabase must be bound even though the rows belong to user.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                foreach (DbRight right in brightList)
                {
                    string sql = $"delete from user2right where userid ='{user.Id}' and rightid='{right.Id}'";
                    mDatabase.ExecuteCommand(sql);
                }

                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }

        }

        /// <summary>
        /// 添加权限
        /// </summary>
        /// <param name="right">权限</param>
        public void AddRight(DbRight right)
        {
            // Inserts one user2right pair for this user. Unlike the other methods here, its catch
            // block closes the connection and returns normally, so a failed insert is not reported
            // to the caller, including a caller like UpdateRight.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                // mId and right.Id are ints and are written unquoted.
                string sql = $"insert into user2right (userid,rightid) values ({mId},{right.Id})";
                mDatabase.ExecuteCommand(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }

        }

        /// <summary>
        /// 获取用户部门
        /// </summary>
        public DbDepartment Department
        {
            // Each read of this property runs a query. When the user has no departmentuser row the
            // result stays null; otherwise the department is loaded through
            // DbDepartment.GetDepartment after the connection is closed.
            get
            {
                DbDepartment result = null;

                try
                {
                    if (mDatabase.Connection.State == ConnectionState.Closed)
                    {
                        mDatabase.Connection.Open();
                    }

                    string sql = $"select * from departmentuser where userid='{Id}'";
                    DataTable dt = mDatabase.ExecQuery(sql);

                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }


                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first row is used. ToDepartment deletes a user's existing rows
                        // before inserting a new one, so users placed through it have exactly one
                        // row.
                        int id = Convert.ToInt32(dt.Rows[0]["DepartmentId"])  ;
                        result = DbDepartment.GetDepartment(mDatabase, id);
                    }
                }
                catch (Exception ex)
                {
                    //关闭数据库连接
                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }
                    throw ex;
                }
                return result;
            }
        }


        /// <summary>
        /// 获取用户权限列表
        /// </summary>
        public List<DbRight> GetRightList()
        {
            // Builds the list in two steps: one query for this user's user2right rows, then a
            // DbRight.GetRight lookup for each RightId after the connection is closed. Rights the
            // lookup cannot find are skipped, so the list can be shorter than the number of link
            // rows. A user with n links costs 1 + n lookups.
            List<DbRight> result = new List<DbRight>();
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"Select *  from user2right where UserId='{Id}' ";
                DataTable dt = mDatabase.ExecQuery(sql);

                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // RightId is converted straight from the cell value, so a DBNull value
                        // here throws and the catch below rethrows it.
                        int rightId = Convert.ToInt32(dt.Rows[i]["RightId"]);
                        DbRight right = DbRight.GetRight(mDatabase, rightId);
                        if (right != null)
                        {
                            result.Add(right);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }
        /// <summary>
        /// 获取用户权限列表
        /// </summary>
        public List<DbRight> GetRightList(string group)
        {
            // Used by IsAdmin and the Can* checks. It builds its list with the same user2right
            // query and per-row GetRight lookup as the parameterless overload.
            List<DbRight> result = new List<DbRight>();
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"Select *  from user2right where UserId='{Id}' ";
                DataTable dt = mDatabase.ExecQuery(sql);

                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int rightId = Convert.ToInt32(dt.Rows[i]["RightId"]);
                        DbRight right = DbRight.GetRight(mDatabase, rightId);
                        if (right != null)
                        {
                            result.Add(right);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 更新用户角色
        /// </summary>
        /// <param name="roleList">角色列表</param>
        public void UpdateRole(List<DbRole> roleList,string group)
        {
            // Replaces only the roles in one group. It first finds this user's rows with the given
            // RoleGroup and deletes them one by one, then inserts each role in roleList with that
            // group. Roles in other groups are left alone, unlike in the one-argument UpdateRole.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"Select * from user2role where userid ='{mId}' and rolegroup='{Escape(group)}'";
                DataTable dt = mDatabase.ExecQuery(sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each row is deleted by the value in its first column, which is taken to
                        // be the row's Id.
                        sql = $"delete from user2role where Id ='{dt.Rows[i][0].ToString()}'";
                        mDatabase.ExecuteCommand(sql);                        
                    }
                }

                foreach (DbRole role in roleList)
                {
                    // The insert builds its own command on mDatabase.Connection, which was opened
                    // above, and hands group to DbRoomInfo.AddParameter as @group rather than
                    // writing it into the SQL text. mId and role.Id are ints and are written
                    // directly.
                    DbCommand cmd = mDatabase.Connection.CreateCommand();
                    cmd.CommandText = $"insert into user2role (UserId,RoleId,RoleGroup)  values({mId},{role.Id},@group) ";
                    DbRoomInfo.AddParameter(cmd, "@group", group);
                    cmd.ExecuteNonQuery();
                }

                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }

        }

        /// <summary>
        /// 更新用户信息
        /// </summary>
        public override void UpdateToDb()
        {
            // Writes password, name, email and remark back by Id; ChineseName and Status are not
            // updated. The password is written as mPassword holds it, so a value set through the
            // Password property is stored without hashing. This method uses the Database property
            // rather than mDatabase.
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                string sql = $"update user set password='{Escape(mPassword)}',name='{Escape(mName)}',email='{Escape(mEmail)}',remark='{Escape(mRemark)}' where id={Id}";
                Database.ExecuteCommand(sql);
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
        /// 修改密码
        /// </summary>
        /// <param name="newPassword">新密码</param>
        public void ChangePassword(string newPassword)
        {
            // Stores ToMd5(newPassword) for this Id but leaves mPassword unchanged. A later
            // UpdateToDb on the same object therefore writes the old mPassword back over the new
            // hash unless Password is updated first.
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                string sql = $"update user set password='{ToMd5(newPassword)}' where id={Id}";
                Database.ExecuteCommand(sql);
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
        /// 从数据库删除用户
        /// </summary>
        public override void RemoveFromDb()
        {
            // Deletes the user row first, then the department link, every message the user
            // received, the user2role rows and the user2right rows, in that order.
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }


                string sql = $"delete from User where Id='{Id}' ";
                Database.ExecuteCommand(sql);

                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                // RemoveFromDepartment runs on mDatabase and closes the connection when it
                // returns.
                RemoveFromDepartment();

                // Only messages whose receiveid is this user are loaded and removed; messages this
                // user sent are not queried here. GetMessage also closes the connection on return.
                List<DbUserMessage> msgList = GetMessage();
                foreach (DbUserMessage msg in msgList)
                {
                    msg.RemoveFromDb();
                }

                // RemoveFromDepartment and GetMessage both leave the connection closed, so it has
                // to be reopened before the two link-table deletes.
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }


                //删除USER2ROLE
                try
                {
                    // Each of the two inner catch blocks closes the connection and rethrows, and
                    // the outer catch then finds it closed and rethrows again. A failure here
                    // therefore stops the sequence after the user row, the department link and the
                    // messages have already been deleted.
                    sql = $"delete from user2role where userid ='{Id}'";
                    mDatabase.ExecuteCommand(sql);
                }
                catch (Exception ex)
                {
                   
                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }
                    throw ex;
                }

                //删除USER2RIGHT
                try
                {
                    sql = $"delete from user2right where userid ='{Id}'";                    
                    mDatabase.ExecuteCommand(sql);
                }
                catch (Exception ex)
                {
                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }
                    throw ex;
                }

                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                //关闭数据库连接
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                //关闭数据库连接
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 是否是管理员
        /// </summary>
        public bool IsAdmin()
        {
            // Returns true when any right in the list loaded for the BIMREVIE group name has a
            // Name equal, after Trim, to the enum name ADMINISTRATOR. The == comparison is ordinal
            // and case-sensitive, so "ADMINISTRATOR " matches but "administrator" does not.
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMREVIE.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.ADMINISTRATOR.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否是族长
        /// </summary>
        public bool IsFamilyManager()
        {
            // Applies the same trimmed, case-sensitive name test against FAILYMANAGER, using the
            // parameterless GetRightList. A right whose Name is null would throw at Trim.
            bool result = false;
            List<DbRight> list = GetRightList();
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.FAILYMANAGER.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以添加族
        /// </summary>
        public bool CanAddFamily()
        {
            // Each Can* check below repeats the full GetRightList round trip and stops at the
            // first right whose trimmed Name matches its DefaultRight enum name. The list is never
            // cached, so checking several permissions in a row costs a full lookup each time.
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.ADDFAMILY.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以审核族
        /// </summary>
        public bool CanCheckFamily()
        {
            // Returns false both when the user has no rights in the list and when none of the
            // rights is named CHECKFAMILY.
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.CHECKFAMILY.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以添加类型
        /// </summary>
        public bool CanAddType()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.ADDTYPE.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以添加类别
        /// </summary>
        public bool CanAddCategory()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.ADDCATEGORY.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以删除族
        /// </summary>
        public bool CanDelFamily()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.DELFAMILY.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以删除类型
        /// </summary>
        public bool CanDelType()
        {
            // The loop breaks on the first match, so duplicate DELTYPE rights change nothing.
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.DELTYPE.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以删除类别
        /// </summary>
        public bool CanDelCategory()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.DELCATEGORY.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以编辑族
        /// </summary>
        public bool CanEditFamily()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.EDITFAMILY.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以编辑类型
        /// </summary>
        public bool CanEditType()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.EDITTYPE.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以编辑类别
        /// </summary>
        public bool CanEditCategory()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.EDITCATEGORY.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以导入
        /// </summary>
        public bool CanImport()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.IMPORT.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否可以导出
        /// </summary>
        public bool CanExport()
        {
            bool result = false;
            List<DbRight> list = GetRightList(DefaultRightGroup.BIMLIB.ToString());
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.EXPORT.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否项目经理
        /// </summary>
        public bool IsProjectManager()
        {
            // Like IsFamilyManager, this uses the parameterless GetRightList and matches the
            // trimmed Name against PROJECTMANAGER.
            bool result = false;
            List<DbRight> list = GetRightList();
            foreach (DbRight right in list)
            {
                if (right.Name.Trim() == DefaultRight.PROJECTMANAGER.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 转换成字符串
        /// </summary>
        public override string ToString() { return mName; }

        /// <summary>
        /// 通过数据库对象读取User对象
        /// </summary>
        public static List<DbUser> GetAllUsers(IDatabase db)
        {
            // Loads every user row with id > 0 into objects bound to db. The result is an empty
            // list when ExecQuery returns null.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                List<DbUser> userList = new List<DbUser>();
                // {0} is an interpolated constant, so the text sent is id>0.
                string sql = $"select * from user where id>{0}";
                DataTable dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Unlike GetUser and GetFromDB, Password is not trimmed here, so the same
                        // stored password can differ by trailing spaces depending on which loader
                        // produced the object.
                        DbUser user = new DbUser(Convert.ToInt32(dt.Rows[i]["Id"].ToString()), dt.Rows[i]["Name"].ToString(), dt.Rows[i]["Email"].ToString(), dt.Rows[i]["Password"].ToString(), dt.Rows[i]["ChineseName"].ToString().Trim(), (UserStatus)dt.Rows[i]["Status"], db);
                        string note = dt.Rows[i]["Remark"].ToString();
                        user.mRemark = note;
                        userList.Add(user);
                    }
                }
                return userList;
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
        /// 发送消息
        /// </summary>
        public void SendMessage(string userName, string message)
        {
            // Resolves the recipient by name through GetUser, which opens and closes the
            // connection itself and returns null on any error. The "User Not Available" exception
            // therefore covers both an unknown name and a failed lookup.
            try
            {
                DbUser user = GetUser(userName, mDatabase);
                if (user != null)
                {
                    if (mDatabase.Connection.State == ConnectionState.Closed)
                    {
                        mDatabase.Connection.Open();
                    }

                    // The message text is escaped. Created is DateTime.Now formatted with the
                    // current culture, and GetMessage parses it back with Convert.ToDateTime under
                    // the current culture, so both sides must use the same culture for the value
                    // to round-trip.
                    string sql = $"insert into message(SenderId,ReceiveId,Message,ReadStatus,Created) values('{mId}','{user.Id}','{Escape(message)}','{(int)ReadStatus.Unread}','{DateTime.Now.ToString()}')";
                    mDatabase.ExecuteCommand(sql);
                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }
                }
                else
                {
                    throw new Exception("ERROR:User Not Available!");
                }
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 更新用户使用次数
        /// </summary>
        public void IncreaseCount()
        {
            // The increment happens inside SQL rather than by reading the value and writing it
            // back, so concurrent calls each add one. If usedcount is NULL, NULL+1 stays NULL.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"update user set usedcount =usedcount+1 where id={mId}";
                mDatabase.ExecuteCommand(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 获取用户消息
        /// </summary>
        public List<DbUserMessage> GetMessage()
        {
            // Returns the messages this user received. The message query runs and the connection
            // closes first; then, for each row, GetFromDB loads the sender and the receiver, each
            // opening and closing the connection itself, so n messages cost 1 + 2n queries.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                List<DbUserMessage> msgList = new List<DbUserMessage>();
                string sql = $"select * from message where receiveid={mId}";
                DataTable dt = mDatabase.ExecQuery(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int id = Convert.ToInt32(dt.Rows[i]["Id"]);
                        // If the sender's row no longer exists, GetFromDB returns null and the
                        // message is built with a null sender.
                        DbUser sender = GetFromDB(Convert.ToInt32(dt.Rows[i]["SenderId"].ToString()), mDatabase);
                        DbUser receiver = GetFromDB(Convert.ToInt32(dt.Rows[i]["ReceiveId"].ToString()), mDatabase);
                        DateTime created = Convert.ToDateTime(dt.Rows[i]["Created"].ToString());
                        string msg = dt.Rows[i]["Message"].ToString();
                        // The cast from int accepts any stored number, even one that names no
                        // defined ReadStatus member.
                        ReadStatus status = (ReadStatus)Convert.ToInt32(dt.Rows[i]["ReadStatus"].ToString());
                        DbUserMessage userMessage = new DbUserMessage(id, receiver, sender, created, msg, status, mDatabase);

                        // UpdateToDb is called on each message before it is added to the list. An
                        // exception there aborts the whole call, and no list is returned.
                        userMessage.UpdateToDb();
                        msgList.Add(userMessage);
                    }
                }
                return msgList;
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 获取未读消息数量
        /// </summary>
        public int NewMessageCount
        {
            // Counts unread messages by fetching the full matching rows and taking Rows.Count, and
            // a null table counts as 0. Every read of the property queries again.
            get
            {
                try
                {
                    if (mDatabase.Connection.State == ConnectionState.Closed)
                    {
                        mDatabase.Connection.Open();
                    }

                    string sql = $"select * from message where ReadStatus={ (int)ReadStatus.Unread } and receiveid={Id}";
                    DataTable dt = mDatabase.ExecQuery(sql);
                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }

                    if (dt == null)
                    {
                        return 0;
                    }
                    return dt.Rows.Count;
                }
                catch (Exception ex)
                {
                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }
                    throw ex;
                }
                
            }
        }

        /// <summary>
        /// 获取系统用户
        /// </summary>
        public static DbUser System => GetUser("System", BimServerDB.Default);

        /// <summary>
        /// 添加到新部门
        /// </summary>
        /// <param name="departmentId"></param>
        public void ToDepartment(int departmentId)
        {
            // Removes the user's existing department links before inserting the new one, so a user
            // placed through this method holds exactly one departmentuser row.
            // RemoveFromDepartment closes the connection, which is why it is reopened before the
            // insert. If the insert fails, the old link is already gone.
            try
            {
                RemoveFromDepartment();

                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"insert into departmentuser (departmentid, userid) values('{departmentId}','{mId}')";
                mDatabase.ExecuteCommand(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }

        }

        /// <summary>
        /// 从部门删除
        /// </summary>
        public void RemoveFromDepartment()
        {
            // Deletes every departmentuser row for this user; when there are none, the delete
            // affects nothing. ToDepartment and RemoveFromDb both reopen the connection after
            // calling this, because it closes the connection on return.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = $"delete from departmentuser where userid='{mId}'";
                mDatabase.ExecuteCommand(sql);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                throw ex;
            }


        }

        /// <summary>
        /// 对比两个用户是否一致
        /// </summary>
        public override bool Equals(object obj)
        {
            // Two objects are equal when both are DbUser and share an Id. Name, Email and the
            // other fields are ignored, so a freshly loaded copy equals an edited one with the
            // same Id.
            if (obj is DbUser && ((DbUser)obj).Id == Id)
            {
                return true;
            }
            return false;
        }

    }

}
