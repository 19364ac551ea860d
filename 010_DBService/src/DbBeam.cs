/*
 * Maps beam records between Revit geometry objects and rows of the `structure`.`beam` MySQL table,
 * and shows them in a property grid through ComponentModel attributes. The static loaders run a
 * SELECT and turn each row into a DbBeam. For each row they rebuild the start and end XYZ points
 * and a SectionParameter chosen by the SectionType column, then stamp the row's BeamId and the
 * database handle onto the beam. AddToDb, UpdateToDb and RemoveFromDb write one beam back by
 * building SQL text from its fields. Update and remove need a beam that already carries an id and
 * a database, so it must come from a loader or from AddToDb first. Each query or write method
 * opens the connection if it is closed, and closes it again both on success and before rethrowing
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DataBase;
using System.Data;
using System.Globalization;
using MySql.Data.MySqlClient;
using Autodesk.Revit.DB;

namespace DBService
{
    /// <summary>
    /// A beam row held in memory: its project, the two model ids, the end points, the bulge and the
    /// cross-section; the inherited mId and mDatabase stay unset until a loader or AddToDb fills
    /// them.
    /// </summary>
    public class DbBeam : DbObject
    {
        /// <summary>
        /// Project key written to the ProjectId column, and used by ArchPath and RstPath to look
        /// the project up again.
        /// </summary>
        private int mProId;
        /// <summary>
        /// Null when a loaded row's SectionType is neither Arc nor Rect; AddToDb and UpdateToDb
        /// read its members directly, so they need it set.
        /// </summary>
        private SectionParameter mParam;
        private XYZ mStartPt;
        private XYZ mEndPt;
        private double mBulge;
        private int mRac;
        private int mRst;

        /// <summary>
        /// These attributes only shape how a property grid labels and groups the value;
        /// ReadOnly(true) blocks editing there, but the public setter still lets code change it.
        /// </summary>
        [DisplayName("截面")]
        [System.ComponentModel.Category("属性")]
        [Description("截面")]
        [ReadOnly(true)]
        public SectionParameter SectionParameter
        {
            get { return mParam; }
            set { mParam = value; }
        }

        [DisplayName("起点")]
        [System.ComponentModel.Category("属性")]
        [Description("起点")]
        [ReadOnly(true)]
        public XYZ StartPt
        {
            get { return mStartPt; }
            set { mStartPt = value; }
        }

        [DisplayName("终点")]
        [System.ComponentModel.Category("属性")]
        [Description("终点")]
        [ReadOnly(true)]
        public XYZ EndPt
        {
            get { return mEndPt; }
            set { mEndPt = value; }
        }

        [DisplayName("凸度")]
        [System.ComponentModel.Category("属性")]
        [Description("凸度")]
        [ReadOnly(true)]
        public double Bulge
        {
            get { return mBulge; }
            set { mBulge = value; }
        }

        [DisplayName("建筑模型Id")]
        [System.ComponentModel.Category("属性")]
        [Description("建筑模型Id")]
        [ReadOnly(true)]
        public int RacId
        {
            get { return mRac; }
            set { mRac = value; }
        }

        [DisplayName("结构模型Id")]
        [System.ComponentModel.Category("属性")]
        [Description("结构模型Id")]
        [ReadOnly(true)]
        public int RstId
        {
            get { return mRst; }
            set { mRst = value; }
        }

        /// <summary>
        /// Runs a fresh project lookup on every read, using mProId and mDatabase, so each read
        /// costs a database round trip and depends on mDatabase having been set by a loader or
        /// AddToDb.
        /// </summary>
        [DisplayName("建筑模型路径")]
        [System.ComponentModel.Category("属性")]
        [Description("建筑模型路径")]
        [ReadOnly(true)]
        public string ArchPath { get => DbProject.GetFromDB(mProId, mDatabase).RacFilePath; }

        /// <summary>
        /// Same per-read lookup as ArchPath, returning the project's RstFilePath instead.
        /// </summary>
        [DisplayName("结构模型路径")]
        [System.ComponentModel.Category("属性")]
        [Description("结构模型路径")]
        [ReadOnly(true)]
        public string RstPath { get => DbProject.GetFromDB(mProId, mDatabase).RstFilePath; }

        /// <summary>
        /// Only stores the values; nothing is written to the database, and the id stays unassigned
        /// until AddToDb runs or a loader sets mId.
        /// </summary>
        public DbBeam(int projectId, int racId, int rstId, XYZ startPt, XYZ endPt, double bulge, SectionParameter sParam)
        {
            mProId = projectId;
            mStartPt = startPt;
            mEndPt = endPt;
            mBulge = bulge;
            mParam = sParam;
            mRac = racId;
            mRst = rstId;
        }

        /// <summary>
        /// 清空某一工程的所有梁
        /// </summary>
        /// <param name="project"></param>
        public static void Clear(DbProject project)
        {
            // Loads the whole list first, then deletes row by row; each RemoveFromDb opens and
            // closes the connection on its own, so N beams cost N+1 round trips, and a failure
            // midway leaves the earlier beams already deleted.
            List<DbBeam> beams = GetByProject(project);
            foreach (DbBeam beam in beams)
            {
                beam.RemoveFromDb();
            }
        }

        public static List<DbBeam> GetByProject(DbProject project)
        {
            try
            {
                // Opens only when the state is Closed, so a connection in any other state is left
                // as it is.
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }
                List<DbBeam> beams = new List<DbBeam>();

                // The project id is an int formatted straight into the SQL; rows come back sorted
                // by RstId ascending, e.g. RstId 3, 7, 12 in that order.
                string query = string.Format("SELECT * FROM `structure`.`beam` WHERE `ProjectId` = {0} ORDER BY `RstId` ASC;", project.Id);

                DataTable table = project.Database.ExecQuery(query);

                // The whole result is already in the DataTable, so the connection can be closed
                // before the rows are mapped.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }

                // Returns an empty list when the query yields no table, whereas
                // GetFromDB(IDatabase) returns null in that case.
                if (table == null)
                {
                    return beams;
                }

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(table.Rows[i]["BeamId"]);
                    int projId = Convert.ToInt32(table.Rows[i]["ProjectId"]);
                    int racId = Convert.ToInt32(table.Rows[i]["RacId"]);
                    int rstId = Convert.ToInt32(table.Rows[i]["RstId"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(table.Rows[i]["StartX"]), Convert.ToDouble(table.Rows[i]["StartY"]), Convert.ToDouble(table.Rows[i]["StartZ"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(table.Rows[i]["EndX"]), Convert.ToDouble(table.Rows[i]["EndY"]), Convert.ToDouble(table.Rows[i]["EndZ"]));
                    double bulge = Convert.ToDouble(table.Rows[i]["Bulge"]);
                    // The integer column is cast to SectionType; Arc takes one value from
                    // Parameter1, Rect takes Parameter1 as h and Parameter2 as b, and any other
                    // value leaves param null.
                    SectionType secType = (SectionType)Convert.ToInt32(table.Rows[i]["SectionType"]);
                    SectionParameter param = null;
                    if (secType == SectionType.Arc)
                    {
                        param = new SectionParameter(Convert.ToDouble(table.Rows[i]["Parameter1"]));
                    }
                    else if (secType == SectionType.Rect)
                    {
                        double h = Convert.ToDouble(table.Rows[i]["Parameter1"]);
                        double b = Convert.ToDouble(table.Rows[i]["Parameter2"]);
                        param = new SectionParameter(h, b);
                    }
                    DbBeam beam = new DbBeam(projId, racId, rstId, startPt, endPt, bulge, param);
                    // The constructor takes no id, so the row's BeamId and the project's database
                    // are set afterwards; UpdateToDb and RemoveFromDb depend on both.
                    beam.mId = id;
                    beam.mDatabase = project.Database;
                    beams.Add(beam);
                }
                return beams;
            }
            catch (Exception e)
            {
                // Closes the connection before rethrowing, so a failed read does not leave it open
                // for the next caller.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// 查询数据库中某一Id的梁
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DbBeam GetFromDB(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                // Returns null when no row matches, e.g. for an id already deleted by
                // RemoveFromDb.
                string query = string.Format("SELECT * FROM `structure`.`beam` WHERE `BeamId` = {0}", id);

                DataTable table = db.ExecQuery(query);

                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (table == null || table.Rows.Count == 0)
                {
                    return null;
                }

                // Only Rows[0] is mapped, and the result's mId is the id passed in rather than a
                // value read from the row.
                int projId = Convert.ToInt32(table.Rows[0]["ProjectId"]);
                int racId = Convert.ToInt32(table.Rows[0]["RacId"]);
                int rstId = Convert.ToInt32(table.Rows[0]["RstId"]);
                XYZ startPt = new XYZ(Convert.ToDouble(table.Rows[0]["StartX"]), Convert.ToDouble(table.Rows[0]["StartY"]), Convert.ToDouble(table.Rows[0]["StartZ"]));
                XYZ endPt = new XYZ(Convert.ToDouble(table.Rows[0]["EndX"]), Convert.ToDouble(table.Rows[0]["EndY"]), Convert.ToDouble(table.Rows[0]["EndZ"]));
                double bulge = Convert.ToDouble(table.Rows[0]["Bulge"]);
                SectionType secType = (SectionType)Convert.ToInt32(table.Rows[0]["SectionType"]);
                SectionParameter param = null;
                if (secType == SectionType.Arc)
                {
                    param = new SectionParameter(Convert.ToDouble(table.Rows[0]["Parameter1"]));
                }
                else if (secType == SectionType.Rect)
                {
                    double h = Convert.ToDouble(table.Rows[0]["Parameter1"]);
                    double b = Convert.ToDouble(table.Rows[0]["Parameter2"]);
                    param = new SectionParameter(h, b);
                }
                DbBeam beam = new DbBeam(projId, racId, rstId, startPt, endPt, bulge, param);
                beam.mId = id;
                beam.mDatabase = db;
                return beam;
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
        /// 查询数据库中所有的梁
        /// </summary>
        /// <returns></returns>
        public static List<DbBeam> GetFromDB(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                List<DbBeam> beams = new List<DbBeam>();

                // There is no WHERE clause, so beams of every project are returned; there is no
                // ORDER BY either, so the order is whatever the server gives.
                string query = string.Format("SELECT * FROM `structure`.`beam`");

                DataTable table = db.ExecQuery(query);

                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                // Returns null rather than an empty list when no table comes back, so callers must
                // check for null.
                if (table == null)
                {
                    return null;
                }

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(table.Rows[i]["BeamId"]);
                    int projId = Convert.ToInt32(table.Rows[i]["ProjectId"]);
                    int racId = Convert.ToInt32(table.Rows[i]["RacId"]);
                    int rstId = Convert.ToInt32(table.Rows[i]["RstId"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(table.Rows[i]["StartX"]), Convert.ToDouble(table.Rows[i]["StartY"]), Convert.ToDouble(table.Rows[i]["StartZ"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(table.Rows[i]["EndX"]), Convert.ToDouble(table.Rows[i]["EndY"]), Convert.ToDouble(table.Rows[i]["EndZ"]));
                    double bulge = Convert.ToDouble(table.Rows[i]["Bulge"]);
                    SectionType secType = (SectionType)Convert.ToInt32(table.Rows[i]["SectionType"]);
                    SectionParameter param = null;
                    if (secType == SectionType.Arc)
                    {
                        param = new SectionParameter(Convert.ToDouble(table.Rows[i]["Parameter1"]));
                    }
                    else if (secType == SectionType.Rect)
                    {
                        double h = Convert.ToDouble(table.Rows[i]["Parameter1"]);
                        double b = Convert.ToDouble(table.Rows[i]["Parameter2"]);
                        param = new SectionParameter(h, b);
                    }
                    DbBeam beam = new DbBeam(projId, racId, rstId, startPt, endPt, bulge, param);
                    beam.mId = id;
                    beam.mDatabase = db;
                    beams.Add(beam);
                }
                return beams;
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
        /// 添加梁信息到数据库
        /// </summary>
        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // InvariantCulture prints the doubles with a dot as decimal separator whatever the
                // thread culture, so 1.5 never becomes 1,5 and splits into two SQL values; the
                // column list must stay in step with arguments {0} to {12}.
                string cmdStr = string.Format(CultureInfo.InvariantCulture, "INSERT INTO `structure`.`beam` (`SectionType`, `Parameter1`, `Parameter2`, `RacId`, `RstId`, `StartX`, `StartY`, `StartZ`, `EndX`, `EndY`, `EndZ`, `Bulge`, `ProjectId`) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12});",
                    (int)mParam.SectionType, mParam.Parameter1, mParam.Parameter2, mRac, mRst, mStartPt.X, mStartPt.Y, mStartPt.Z, mEndPt.X, mEndPt.Y, mEndPt.Z, mBulge, mProId);
                db.ExecuteCommand(cmdStr);
                // LAST_INSERT_ID is tracked per MySQL connection, so it runs on the same open
                // connection right after the INSERT; closing in between would lose the generated
                // BeamId.
                string query = string.Format("SELECT LAST_INSERT_ID();");
                DataTable table = db.ExecQuery(query);
                this.mId = Convert.ToInt32(table.Rows[0][0]);
                this.mDatabase = db;
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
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
        /// 更新Sql数据库中的梁信息属性
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                // Uses the database and id stored on the beam, so this works only on a beam
                // produced by a loader or by AddToDb.
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                // Rewrites every column from the in-memory fields, ProjectId included; the WHERE
                // on BeamId limits the change to this beam's row, and an id that matches no row
                // changes nothing.
                string cmdStr = string.Format(CultureInfo.InvariantCulture, "Update `structure`.`beam` SET `SectionType` = {0}, `Parameter1` = {1}, `Parameter2` = {2}, `RacId` = {3}, `RstId` = {4}, `StartX` = {5}, `StartY` = {6}, `StartZ` = {7}, `EndX` = {8}, `EndY` = {9}, `EndZ` = {10}, `Bulge` = {11}, `ProjectId` = {12} WHERE `BeamId` = {13};",
                    (int)mParam.SectionType, mParam.Parameter1, mParam.Parameter2, mRac, mRst, mStartPt.X, mStartPt.Y, mStartPt.Z, mEndPt.X, mEndPt.Y,
                    mEndPt.Z, mBulge, mProId, Id);

                Database.ExecuteCommand(cmdStr);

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

        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                // Deletes by BeamId only; the object keeps its fields and its id after the row is
                // gone.
                string cmdStr = string.Format("delete from `structure`.`beam` where `BeamId` = {0};", Id);

                Database.ExecuteCommand(cmdStr);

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

        public override string ToString()
        {
            // Shows the RstId first and then the RacId, e.g. mRst 12 and mRac 5 give "12-5".
            return string.Format("{0}-{1}", mRst.ToString(), mRac.ToString());
        }
    }
}
