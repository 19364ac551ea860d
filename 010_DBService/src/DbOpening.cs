/*
 * Maps an opening, with its project, model Ids, type and boundary edge loop, to a row in
 * BimQuality_OpeningTable. Inserting first stores the edge loop through DbEdgeLoop.AddToDb so its
 * Id can go in EdgeLoopId, then inserts the opening and reads back the row's Id. Loading reads the
 * row and then fetches the edge loop by the stored EdgeLoopId; removing deletes the edge loop and
 * then the opening row. The path properties look up the owning project in the database on each
 * read. mId and mDatabase must be set, by AddToDb or a loader, before UpdateToDb, RemoveFromDb or
 * the path properties are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DataBase;

namespace DBService
{
    /// <summary>
    /// 洞口数据库对象
    /// </summary>
    public class DbOpening : DbObject
    {
        #region 属性
        /// <summary>
        /// Written to the ProjectId column and used by ArchPath and ModelPath to find the project.
        /// </summary>
        private int mProjectId;
        private int mRacId;
        /// <summary>
        /// Stored in the ModelId column.
        /// </summary>
        private int mModleId;
        /// <summary>
        /// Boundary of the opening; its Id is written to EdgeLoopId, so it must be stored before
        /// the opening row.
        /// </summary>
        private DbEdgeLoop mEdgeLoop;

        /// <summary>
        /// 类型
        /// </summary>
        public OpeningType mOpeningType;

        /// <summary>
        /// 建筑模型Id
        /// </summary>
        [DisplayName("建筑模型Id")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("建筑模型Id")]
        public int RacId
        {
            get { return mRacId; }
            set { mRacId = value; }
        }

        /// <summary>
        /// 模型Id
        /// </summary>
        [DisplayName("模型Id")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("模型Id")]
        public int ModleId
        {
            get { return mModleId; }
            set { mModleId = value; }
        }

        /// <summary>
        /// 边界路径
        /// </summary>
        [DisplayName("洞口边界路径")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("洞口边界路径")]
        public DbEdgeLoop EdgeLoop
        {
            get { return mEdgeLoop; }
        }
        /// <summary>
        /// 类型
        /// </summary>
        [DisplayName("洞口类型")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("洞口类型")]
        public OpeningType OpeningType
        {
            get
            {
                return mOpeningType;
            }
        }
        /// <summary>
        /// 建筑模型路径
        /// </summary>
        [DisplayName("建筑模型路径")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("建筑模型路径")]
        public string ArchPath
        {
            get
            {
                // Each read queries the project again and returns its RacFilePath.
                return DbProject.GetFromDB(mProjectId, mDatabase).RacFilePath;
            }
        }
        /// <summary>
        /// 模型路径
        /// </summary>
        [DisplayName("模型路径")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("模型路径")]
        public string ModelPath
        {
            get
            {
                // Picks the project's file path by opening type: Rst gives RstFilePath, Rme gives
                // RmeFilePath, and any other type gives an empty string.
                DbProject project = DbProject.GetFromDB(mProjectId, mDatabase);
                string modelPath = "";
                if (mOpeningType == OpeningType.Rst)
                {
                    modelPath = project.RstFilePath;
                }
                else if (mOpeningType == OpeningType.Rme)
                {
                    modelPath = project.RmeFilePath;
                }
                return modelPath;
            }
        }
        #endregion 属性

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="del"></param>
        /// <param name="racId"></param>
        /// <param name="modleId"></param>
        /// <param name="openingType">类型</param>
        public DbOpening(int projectId, DbEdgeLoop del, int racId, int modleId, OpeningType openingType)
        {
            mEdgeLoop = new DbEdgeLoop();
            // Id stays 0 and no database is set until AddToDb or a loader assigns them.
            mProjectId = projectId;
            mRacId = racId;
            mModleId = modleId;
            mOpeningType = openingType;
            mEdgeLoop = del;
        }
        #endregion 构造函数

        #region 数据库操作

        public override void AddToDb(IDatabase db)
        {
            try
            {
                // The edge loop goes first because its Id is needed for the EdgeLoopId column; the
                // connection is opened afterwards if it is closed.
                mEdgeLoop.AddToDb(db);
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string sql = string.Format("INSERT INTO BimQuality_OpeningTable(ProjectId ,RacId ,ModelId,EdgeLoopId ,OpeningType) " +
                                           "VALUES({0},{1},{2},{3},{4})", mProjectId, mRacId, mModleId, mEdgeLoop.Id, (int)mOpeningType);
                db.ExecuteCommand(sql);

                // As in the floor code, LAST_INSERT_ID on this same open connection gives this
                // row's Id.
                string sql1 = string.Format("SELECT LAST_INSERT_ID() AS Id");
                DataTable dataTable = db.ExecQuery(sql1);
                mId = Convert.ToInt32(dataTable.Rows[0][0]);
                mDatabase = db;
                // Closed only after LAST_INSERT_ID has been read, since a new connection would not
                // return this row's Id.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
            }
            catch (Exception e)
            {
                // On failure the connection is closed if open and the same exception is thrown on;
                // an edge loop already inserted stays in the database.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// 从数据库中读取指定Id的洞口
        /// </summary>
        /// <param name="id"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public static DbOpening GetFromDB(int id, IDatabase db)
        {
            // Reads the opening row with the given Id; returns null only when ExecQuery gives no
            // table, and otherwise uses the first row.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                string sql = string.Format("SELECT * FROM BimQuality_OpeningTable WHERE Id = {0}", id);
                DataTable dt = db.ExecQuery(sql);
                // Closed before DbEdgeLoop.GetFromDB runs with the same database.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null)
                {
                    return null;
                }
                //construct the instance
                int pid = Convert.ToInt32(dt.Rows[0]["ProjectId"]);
                int rid = Convert.ToInt32(dt.Rows[0]["RacId"]);
                int mid = Convert.ToInt32(dt.Rows[0]["ModelId"]);
                int eid = Convert.ToInt32(dt.Rows[0]["EdgeLoopId"]);
                // The stored integer is cast back to the same OpeningType member it was saved
                // from.
                OpeningType type = (OpeningType) Convert.ToInt32(dt.Rows[0]["OpeningType"]);
                // The edge loop is read once and passed to the constructor.
                DbOpening dbopening = new DbOpening(pid, DbEdgeLoop.GetFromDB(eid, db), rid, mid, type);

                // The Id comes from the argument, matching the row just read.
                dbopening.mId = id;
                dbopening.mDatabase = db;
                return dbopening;

            }
            catch (Exception e)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw e;
            }
            
        }
        /// <summary>
        /// 根据项目加载洞口
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public static List<DbOpening> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }
                var openings = new List<DbOpening>();

                // One opening is built per project row, each with its own edge loop lookup, so n
                // rows give n extra edge loop reads.
                string sql = string.Format("SELECT * FROM BimQuality_OpeningTable WHERE ProjectId = {0}", project.Id);
                DataTable dt = project.Database.ExecQuery(sql);
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                // Unlike DbFloor.GetByProject, a missing table gives null here rather than an
                // empty list.
                if (dt == null)
                {
                    return null;
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int pid = Convert.ToInt32(dt.Rows[i]["ProjectId"]);
                    int rid = Convert.ToInt32(dt.Rows[i]["RacId"]);
                    int mid = Convert.ToInt32(dt.Rows[i]["ModelId"]);
                    int eid = Convert.ToInt32(dt.Rows[i]["EdgeLoopId"]);
                    DbEdgeLoop edgeLoop = DbEdgeLoop.GetFromDB(eid, project.Database);
                    OpeningType type = (OpeningType)Convert.ToInt32(dt.Rows[i]["OpeningType"]);
                    // Openings built here take their Id from the row and the project's database.
                    DbOpening dbopening = new DbOpening(pid, edgeLoop, rid, mid, type);
                    dbopening.mId = Convert.ToInt32(dt.Rows[i]["Id"]);
                    dbopening.mDatabase = project.Database;
                    openings.Add(dbopening);
                }

                return openings;
            }
            catch (Exception e)
            {
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// 在数据库中更新
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                // Overwrites every column of the row with this Id from the current fields;
                // EdgeLoopId takes the Id of the edge loop now held, while that loop's own data is
                // not written here.
                string sql = string.Format("UPDATE BimQuality_OpeningTable SET ProjectId = {0}," +
                                           " RacId = {1}, ModelId = {2}, EdgeLoopId = {3}, OpeningType = {4} " +
                                           "WHERE Id = {5}", mProjectId,
                    mRacId, mModleId, mEdgeLoop.Id, (int)mOpeningType,this.Id);
                Database.ExecuteCommand(sql);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception e)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw e;
            }
        }
        /// <summary>
        /// 移除
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                // The statement is built first from Id; the edge loop is removed before the
                // opening row, so if that removal throws, the opening row stays.
                string sql = string.Format("DELETE FROM BimQuality_OpeningTable WHERE Id = {0}", (int)Id);
                mEdgeLoop.RemoveFromDb();
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                Database.ExecuteCommand(sql);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception e)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw e;
            }
        }

        #endregion 数据库操作
    }
}
