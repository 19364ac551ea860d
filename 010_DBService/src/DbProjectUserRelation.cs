/*
 * Represents a binding between a user, a project and the role the user holds on that project, read
 * from the database only. Each static loader opens the connection if it is closed, runs one query
 * into a DataTable and closes the connection. It then builds one relation per row, loading the
 * user and the project separately through DbUser.GetFromDB and DbProject.GetFromDB on
 * BimServerDB.Default. GetByProject filters project_user by project id, GetFromDb returns every
 * row of vprojectuser, and GetInvalidRelation keeps only the vprojectuser rows that fail to
 * resolve. The write operations inherited from DbObject are not supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;

using DataBase;
using DBService;

namespace DBService
{
    public class DbProjectUserRelation : DbObject
    {
        private DbUser mUser;
        private DbProject mProject;
        /// <summary>
        /// Role of the user on the project. It is stored in the user_type column as an integer and
        /// cast directly, so an integer with no named member still yields a UserType value.
        /// </summary>
        private UserType mUserType;

        ///<summary>
        ///用户
        ///</summary>
        public DbUser User { get => mUser; set => mUser = value; }

        ///<summary>
        ///项目
        ///</summary>
        public DbProject Project { get => mProject; set => mProject = value; }

        ///<summary>
        ///用户类别
        ///</summary>
        public UserType UserType { get => mUserType; set => mUserType = value; }

        ///<summary>
        ///用户类别
        ///</summary>
        public string UserTypeString
        {
            get
            {
                // ArchEngineer maps to the architect label and MEPEngineer to the MEP engineer
                // label. Every other value, including undefined integers cast from user_type,
                // falls through to the structural engineer label.
                switch (mUserType)
                {
                    case UserType.ArchEngineer:
                        return "建筑师";
                    case UserType.MEPEngineer:
                        return "机电工程师";
                    default:
                        return "结构工程师";
                }
            }
        }

        ///<summary>
        ///有效
        ///</summary>
        public bool Valid { get => mValid; set => mValid = value; }

        /// <summary>
        /// Backing field of Valid, read from the Valid column. GetInvalidRelation leaves it false
        /// when a row cannot be read that far.
        /// </summary>
        private bool mValid;

        /// <summary>
        /// Stores the four values as given and accepts a null user or project, which
        /// GetInvalidRelation relies on for rows it cannot resolve.
        /// </summary>
        public DbProjectUserRelation(DbUser user, DbProject project, UserType userType, bool valid)
        {
            this.mUser = user;
            this.mProject = project;
            this.mUserType = userType;
            this.mValid = valid;
        }

        /// <summary>
        /// 通过项目ID获得对应的人员，不管是否启用
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public static List<DbProjectUserRelation> GetByProject(DbProject project)
        {
            try
            {
                // Only a closed connection is opened here. The close after the query runs no
                // matter who opened it, so a caller that already had the connection open finds it
                // closed afterwards.
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }

                List<DbProjectUserRelation> mProjectUserRelations = new List<DbProjectUserRelation>();
                string paraCmd = string.Format(
                    "select * from project_user where project_id = {0}", project.Id);
                DataTable mProjectUserRolationTable = project.Database.ExecQuery(paraCmd);

                // The rows are already copied into the DataTable, so the connection is released
                // before the per-row loading of users and projects.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                if (mProjectUserRolationTable != null)
                {
                    for (int i = 0; i < mProjectUserRolationTable.Rows.Count; i++)
                    {

                        // Each row triggers two further lookups on BimServerDB.Default rather than
                        // on project.Database. project_id is reloaded from the row even though it
                        // equals project.Id.
                        mProjectUserRelations.Add(
                            new DbProjectUserRelation(
                                DbUser.GetFromDB(Convert.ToInt32(mProjectUserRolationTable.Rows[i]["user"]), BimServerDB.Default),
                                DbProject.GetFromDB(Convert.ToInt32(mProjectUserRolationTable.Rows[i]["project_id"]), BimServerDB.Default),
                                (UserType)Convert.ToInt32(mProjectUserRolationTable.Rows[i]["user_type"]),
                                Convert.ToBoolean(mProjectUserRolationTable.Rows[i]["Valid"])
                                ));
                    }
                }
                return mProjectUserRelations;
            }
            catch (Exception ex)
            {
                // Closes the connection on any failure, including a failed conversion or lookup
                // inside the loop, and then rethrows to the caller.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 获得错误的人员绑定关系
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static List<DbProjectUserRelation> GetInvalidRelation(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                List<DbProjectUserRelation> mDbProjectUserRelations = new List<DbProjectUserRelation>();
                string paraCmd = string.Format(
                    "select * from vprojectuser");
                // Reads the same view as GetFromDb; the two methods differ only in which rows they
                // keep.
                DataTable mProjectReader = db.ExecQuery(paraCmd);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (mProjectReader != null)
                {
                    for (int i = 0; i < mProjectReader.Rows.Count; i++)
                    {
                        // Only rows whose user or project cannot be loaded (not found, or an error),
                        // or whose columns cannot be converted, are returned; parts not yet read
                        // keep their defaults.
                        DbUser mDbUser = null;
                        DbProject mProject = null;
                        UserType mUserType = default(UserType);
                        bool mVaild = false;
                        try
                        {
                            mDbUser = DbUser.GetFromDB(Convert.ToInt32(mProjectReader.Rows[i]["user"]), BimServerDB.Default);
                            mProject = DbProject.GetFromDB(Convert.ToInt32(mProjectReader.Rows[i]["project_id"]), BimServerDB.Default);
                            mUserType = (UserType)(Convert.ToInt32(mProjectReader.Rows[i]["user_type"]));
                            mVaild = Convert.ToBoolean(mProjectReader.Rows[i]["Valid"]);
                            // For example, a row whose user loads but whose project lookup returns
                            // null is added with that user, a null project, and the type and Valid
                            // already read.
                            if (mDbUser != null && mProject != null)
                            {
                                continue;
                            }
                        }
                        catch
                        {
                        }
                        mDbProjectUserRelations.Add(
                            new DbProjectUserRelation(mDbUser, mProject, mUserType, mVaild));
                    }
                }
                return mDbProjectUserRelations;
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
        /// 从数据库获得所有人员绑定关系
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static List<DbProjectUserRelation> GetFromDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                List<DbProjectUserRelation> mDbProjectUserRelations = new List<DbProjectUserRelation>();
                string paraCmd = string.Format(
                    "select * from vprojectuser");
                // A row whose lookup or conversion throws aborts the whole call through the outer
                // catch, unlike in GetInvalidRelation. A lookup that returns null is stored as a
                // null user or project in the relation.
                DataTable mProjectReader = db.ExecQuery(paraCmd);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (mProjectReader != null)
                {
                    for (int i = 0; i < mProjectReader.Rows.Count; i++)
                    {

                        mDbProjectUserRelations.Add(
                            new DbProjectUserRelation(
                                DbUser.GetFromDB(Convert.ToInt32(mProjectReader.Rows[i]["user"]), BimServerDB.Default),
                                DbProject.GetFromDB(Convert.ToInt32(mProjectReader.Rows[i]["project_id"]), BimServerDB.Default),
                                (UserType)Convert.ToInt32(mProjectReader.Rows[i]["user_type"]),
                                Convert.ToBoolean(mProjectReader.Rows[i]["Valid"])
                                ));
                    }
                }
                return mDbProjectUserRelations;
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


        public override void AddToDb(IDatabase db)
        {
            // Relations are read-only through this class, and each of the three write methods
            // throws NotSupportedException.
            throw new NotSupportedException();
        }

        public override void UpdateToDb()
        {
            throw new NotSupportedException();
        }

        public override void RemoveFromDb()
        {
            throw new NotSupportedException();
        }


    }

}
