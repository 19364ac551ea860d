/*
 * Loads, stores and deletes floors in BimQuality_FloorTable together with the openings linked to
 * them through BimQuality_RelFloorOpening. Loading builds a floor from its row and then loads each
 * linked opening by Id through DbOpening.GetFromDB. Adding inserts the floor, reads back its new
 * Id, then inserts each opening and a link row pairing the two Ids. Most methods open the shared
 * IDatabase connection when it is closed, close it after their queries, and close it before
 * rethrowing on failure. A floor built in code needs AddToDb before AddOpening or RemoveFromDb,
 * because those use the stored database and Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using DataBase;

namespace DBService
{
    /// <summary>
    /// 楼层相关数据类型以及数据库操作
    /// </summary>
    public class DbFloor : DbObject
    {
        #region 属性
        /// <summary>
        /// Project the floor belongs to, written to the ProjectId column on insert; no property
        /// exposes it.
        /// </summary>
        private int mProjectId;
        /// <summary>
        /// 洞口集合
        /// </summary>
        public List<DbOpening> mOpeningList;

        /// <summary>
        /// Stored in the RacId and RmeId columns of the floor row.
        /// </summary>
        private int mRacId;
        private int mRmeId;

        /// <summary>
        /// 洞口集合
        /// </summary>
        [DisplayName("洞口集合")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("洞口集合")]
        public List<DbOpening> OpeningList
        {
            get { return mOpeningList; }
        }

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
        /// 结构模型Id
        /// </summary>
        [DisplayName("结构模型Id")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("结构模型Id")]
        public int RmeId
        {
            get { return mRmeId; }
            set { mRmeId = value; }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// The floor keeps the caller's list object itself, so later changes through either
        /// reference are seen by both; Id stays 0 and no database is set until AddToDb or a loader
        /// assigns them.
        /// </summary>
        public DbFloor(int projectId,int racId,int rmeId, List<DbOpening> openingList)
        {
            mOpeningList = new List<DbOpening>();
            mProjectId = projectId;
            mRacId = racId;
            mRmeId = rmeId;
            mOpeningList = openingList;
        }
        /// <summary>
        /// Starts with an empty opening list, for floors whose openings are added later through
        /// AddOpening.
        /// </summary>
        public DbFloor(int projectId, int racId, int rmeId)
        {
            mOpeningList = new List<DbOpening>();
            mProjectId = projectId;
            mRacId = racId;
            mRmeId = rmeId;
        }
        #endregion

        #region 数据库操作
        /// <summary>
        /// Reads the floor row with the given Id and then its linked openings; returns null only
        /// when ExecQuery gives no table. For id 5 the query is "... WHERE Id = 5".
        /// </summary>
        public static DbFloor GetFromDB(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string sql = string.Format("SELECT * FROM BimQuality_FloorTable WHERE Id = {0}", id);
                DataTable dt = db.ExecQuery(sql);

                // The connection is closed before ReadOpeningList runs, since that method and
                // DbOpening.GetFromDB open and close it themselves.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null)
                {
                    return null;
                }
                // Values are taken from the first row of the result.
                int rac_id = Convert.ToInt32(dt.Rows[0]["RacId"]);
                int rme_id = Convert.ToInt32(dt.Rows[0]["RmeId"]);
                // mId and mDatabase are protected DbObject fields; setting them here lets the
                // loaded floor be used by AddOpening and RemoveFromDb.
                DbFloor dbfloor = new DbFloor(Convert.ToInt32(dt.Rows[0]["ProjectId"]), rac_id, rme_id, ReadOpeningList(id, db))
                {
                    mId = id,
                    mDatabase = db
                };

                return dbfloor;
            }
            catch (Exception e)
            {
                // On any failure the connection is closed if open and the same exception is thrown
                // on.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// 根据楼层Db对象读取其下洞口集合
        /// </summary>
        /// <param name="floorId"></param>
        /// <param name="idb"></param>
        /// <returns></returns>
        static List<DbOpening> ReadOpeningList(int floorId, IDatabase idb)
        {
            try
            {
                if (idb.Connection.State == ConnectionState.Closed)
                {
                    idb.Connection.Open();
                }
                var openings = new List<DbOpening>();

                // Each link row gives one OpeningId. For floor 5 with link rows (5,12) and (5,13),
                // two openings are loaded in the order the rows come back.
                string sql = string.Format("SELECT * FROM BimQuality_RelFloorOpening WHERE FloorId = {0}", floorId);
                DataTable dt = idb.ExecQuery(sql);
                // Closed before the loop because each DbOpening.GetFromDB call opens and closes
                // the connection on its own.
                if (idb.Connection.State == ConnectionState.Open)
                {
                    idb.Connection.Close();
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DbOpening opening = DbOpening.GetFromDB(Convert.ToInt32(dt.Rows[i]["OpeningId"]), idb);
                    openings.Add(opening);
                }
                return openings;
            }
            catch (Exception e)
            {
                if (idb.Connection.State == ConnectionState.Open)
                {
                    idb.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// 增加到数据库，并关联洞口集合。
        /// </summary>
        /// <param name="db"></param>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // Only the three stored fields are written; the new row's Id comes from the
                // database.
                string sql = string.Format("INSERT INTO  BimQuality_FloorTable (ProjectId,RacId,RmeId) VALUES ({0},{1},{2})", mProjectId,mRacId,mRmeId);
                db.ExecuteCommand(sql);
                mDatabase = db;

                // LAST_INSERT_ID is per connection, so it must run on the same open connection as
                // the insert to return this row's Id.
                string sql1 = string.Format("SELECT LAST_INSERT_ID() AS Id");
                DataTable dataTable = db.ExecQuery(sql1);
                // Id is set here so the link rows below point at this new floor row.
                mId = Convert.ToInt32(dataTable.Rows[0][0]);
                mDatabase = db;
                foreach (var opening in mOpeningList)
                {
                    // Inserts the opening's edge loop and its own row and sets opening.Id;
                    // DbOpening.AddToDb closes the connection when done, so it is reopened below
                    // before the link insert.
                    opening.AddToDb(db);
                    if (db.Connection.State == ConnectionState.Closed)
                    {
                        db.Connection.Open();
                    }
                    // Pairs this floor's Id with the Id just given to the opening.
                    string sql2 = string.Format("INSERT INTO BimQuality_RelFloorOpening (FloorId,OpeningId) VALUES ({0},{1})",Id, opening.Id);
                    db.ExecuteCommand(sql2);
                    if (db.Connection.State == ConnectionState.Open)
                    {
                        db.Connection.Close();
                    }
                }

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
        /// 向楼层里添加洞口
        /// </summary>
        /// <param name="opening"></param>
        public void AddOpening(DbOpening opening)
        {
            try
            {
                // Uses the database stored on the floor, so the floor must have been loaded or
                // added first; the opening is inserted first so it has an Id for the link row.
                opening.AddToDb(mDatabase);
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                string sql = string.Format("INSERT INTO BimQuality_RelFloorOpening (FloorId,OpeningId) VALUES ({0},{1})", Id, opening.Id);
                mDatabase.ExecuteCommand(sql);
                // The opening joins the in-memory list only after its link row is written.
                mOpeningList.Add(opening);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception e)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw e;
            }
        }

        public override void UpdateToDb()
        {
            // Floors cannot be updated in place; every call throws NotSupportedException.
            throw new System.NotSupportedException();
        }

        public override void RemoveFromDb()
        {
            // The connection must be open before StartTransaction.
            if (Database.Connection.State == ConnectionState.Closed)
            {
                Database.Connection.Open();
            }
            // The floor delete and the link deletes run inside this transaction.
            // opening.RemoveFromDb runs only after the commit, outside the transaction.
            using (DbTransaction dt = Database.StartTransaction())
            {
                try
                {
                    //1、移除楼层
                    string sql = string.Format("DELETE FROM BimQuality_FloorTable WHERE Id = {0}", Id);
                    // Runs inside the transaction, so a later failure rolls it back.
                    Database.ExecuteCommand(sql, dt);

                    //2、移除其下洞口
                    foreach (var opening in OpeningList)
                    {
                        if (Database.Connection.State == ConnectionState.Closed)
                        {
                            Database.Connection.Open();
                        }
                        string sql1 = string.Format("DELETE FROM BimQuality_RelFloorOpening WHERE FloorId = {0}", Id);
                        Database.ExecuteCommand(sql1, dt);
                    }
                    // The connection is reopened before Commit or Rollback if it is closed.
                    if (Database.Connection.State == ConnectionState.Closed)
                    {
                        Database.Connection.Open();
                    }
                    dt.Commit();
                    if (Database.Connection.State == ConnectionState.Open)
                    {
                        Database.Connection.Close();
                    }
                }
                catch (Exception e)
                {
                    if (Database.Connection.State == ConnectionState.Closed)
                    {
                        Database.Connection.Open();
                    }
                    dt.Rollback();
                    if (Database.Connection.State == ConnectionState.Open)
                    {
                        Database.Connection.Close();
                    }
                    throw e;
                }
            }
            // Each opening then deletes its own edge loop and row on its own connection use; a
            // failure here is not rolled back, as the transaction has already committed.
            foreach (var opening in OpeningList)
            {
                opening.RemoveFromDb();
            }


        }

        /// <summary>
        /// Loads every floor of the project with its openings and removes each one, each in its own
        /// transaction.
        /// </summary>
        public static void Clear(DbProject project)
        {
            List<DbFloor> floors = DbFloor.GetByProject(project);

            foreach (var lf in floors)
            {
                lf.RemoveFromDb();
            }
        }

        #endregion

        /// <summary>
        /// Returns one floor per row of the project, each with its linked openings loaded. For a
        /// project with two floor rows, two floors come back, each with its own opening list.
        /// </summary>
        public static List<DbFloor> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }
                var lfs = new List<DbFloor>();

                string sql = string.Format("SELECT * FROM BimQuality_FloorTable WHERE ProjectId = {0}", project.Id);
                DataTable dt = project.Database.ExecQuery(sql);
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                // A missing or empty result gives an empty list, not null.
                if (dt == null || dt.Rows.Count <= 0)
                {
                    return lfs;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int rac_id = Convert.ToInt32(dt.Rows[i]["RacId"]);
                    int rme_id = Convert.ToInt32(dt.Rows[i]["RmeId"]);
                    int pro_id = Convert.ToInt32(dt.Rows[i]["ProjectId"]);
                    // The row's Id is kept so the floor's openings can be read and its later
                    // updates target this row.
                    int flo_id = Convert.ToInt32(dt.Rows[i]["Id"]);
                    DbFloor lf = new DbFloor(pro_id, rac_id, rme_id, ReadOpeningList(flo_id, project.Database))
                    {
                        mId = flo_id,
                        mDatabase = project.Database
                    };
                    lfs.Add(lf);
                }

                return lfs;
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
    }
}
