/*
 * Maps rows of the ditch table to DbDitch objects and writes them back. Each ditch stores its
 * project as ParentId, the room it belongs to, start and end points as six coordinate columns, and
 * a section given by a type plus up to two parameters. The static loaders open the shared
 * connection if it is closed, run one select, close it, and then build objects from the in-memory
 * DataTable, stamping each with its row Id and source database. AddToDb must run first to give a
 * new object its Id and database, which UpdateToDb and RemoveFromDb then rely on. Every method
 * closes an open connection before rethrowing a failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Data.Common;
using System.Globalization;
using Autodesk.Revit.DB;
using DataBase;

namespace DBService
{
    public class DbDitch: DbObject
    {
        /// <summary>
        /// Project id, used only to fill ParentId on save and to look up the model path in
        /// ArchPath; no property exposes it directly.
        /// </summary>
        int m_ProjectId;
        /// <summary>
        /// Null when a loaded row's SectionType is neither Arc nor Rect; AddToDb and UpdateToDb
        /// read its type and both parameters, so it must be set before saving.
        /// </summary>
        SectionParameter m_SectionParameter;
        XYZ m_StartPt;
        XYZ m_EndPt;
        /// <summary>
        /// Stored in the RoomId column and exposed through HostRoomId.
        /// </summary>
        int m_RoomId;
        #region Property
        [DisplayName("截面")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("截面")]
        public SectionParameter SectionParameter
        {
            get { return m_SectionParameter; }
            set { m_SectionParameter = value; }
        }
        [DisplayName("起点")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("起点")]
        public XYZ StartPt
        {
            get { return m_StartPt; }
            set { m_StartPt = value; }
        }
        [DisplayName("终点")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("终点")]
        public XYZ EndPt
        {
            get { return m_EndPt; }
            set { m_EndPt = value; }
        }
        [DisplayName("所属房间Id")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("所属房间Id")]
        public int HostRoomId
        {
            get { return m_RoomId; }
            set { m_RoomId = value; }
        }
        [DisplayName("建筑模型路径")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("建筑模型路径")]
        public string ArchPath
        {
            get
            {
                // Each read fetches the project from BimServerDB.Default, not from the database
                // this ditch was loaded from, so the path follows the current project row.
                DbProject project = DbProject.GetFromDB(m_ProjectId, BimServerDB.Default);
                return project.RacFilePath;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Id and database stay unset here; the loaders assign them right after construction, and
        /// AddToDb assigns them on insert.
        /// </summary>
        public DbDitch(int projectId, int roomId, XYZ startPt, XYZ endPt, SectionParameter sParam)
        {
            m_ProjectId = projectId;
            m_StartPt = startPt;
            m_EndPt = endPt;
            m_SectionParameter = sParam;
            m_RoomId = roomId;
        }
        #endregion
        #region Methods
        /// <summary>
        /// 根据项目查询
        /// </summary>
        /// <param name="project">项目</param>
        /// <returns>获得的结果集</returns>
        public static List<DbDitch> GetByProject(DbProject project)
        {
            try
            {
                // An already open connection is reused, but it is still closed after the query, so
                // callers cannot count on it staying open.
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }
                List<DbDitch> retVal = new List<DbDitch>();
                // ParentId holds the project Id, so only ditches of this project are returned.
                string sql = string.Format("select * from ditch where ParentId={0};",project.Id);
                DataTable dt = project.Database.ExecQuery(sql);
                // The DataTable holds the rows in memory, so the connection can be closed before
                // they are read.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                // A null table gives null, while a query with no matching rows gives an empty
                // list.
                if (dt == null) return null;


                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt.Rows[i]["Id"]);
                    // ParentId is read back from the row rather than taken from the project
                    // argument.
                    int projectId = Convert.ToInt32(dt.Rows[i]["ParentId"]);
                    int roomId = Convert.ToInt32(dt.Rows[i]["RoomId"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(dt.Rows[i]["StartPtX"]), Convert.ToDouble(dt.Rows[i]["StartPtY"]), Convert.ToDouble(dt.Rows[i]["StartPtZ"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(dt.Rows[i]["EndPtX"]), Convert.ToDouble(dt.Rows[i]["EndPtY"]), Convert.ToDouble(dt.Rows[i]["EndPtZ"]));
                    // The integer column is cast to the enum; the branches below decide how many
                    // parameter columns are read.
                    SectionType sectionType = (SectionType)Convert.ToInt32(dt.Rows[i]["SectionType"]);
                    SectionParameter sParam = null;
                    // An Arc row reads only Parameter1, e.g. Parameter1 = 0.3 gives
                    // SectionParameter(0.3) and Parameter2 is ignored; a Rect row with Parameter1
                    // = 0.6 and Parameter2 = 0.4 gives width 0.6 and height 0.4; any other type
                    // leaves sParam null.
                    if (sectionType == SectionType.Arc)
                    {
                        sParam = new SectionParameter(Convert.ToDouble(dt.Rows[i]["Parameter1"]));
                    }
                    else if (sectionType == SectionType.Rect)
                    {
                        double width = Convert.ToDouble(dt.Rows[i]["Parameter1"]);
                        double height = Convert.ToDouble(dt.Rows[i]["Parameter2"]);
                        sParam = new SectionParameter(width, height);
                    }
                    DbDitch dbDitch = new DbDitch(projectId, roomId, startPt, endPt, sParam);
                    // Id and database are set after construction so that later UpdateToDb and
                    // RemoveFromDb calls act on this row through the project's database.
                    dbDitch.mId = id;
                    dbDitch.mDatabase = project.Database;
                    retVal.Add(dbDitch);
                }
                return retVal;
            }
            catch (Exception ex)
            {
                // Closing here keeps a failed query or a bad column value from leaving the shared
                // connection open when the exception is rethrown.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }

                throw ex;
            }
        }
        /// <summary>
        /// Loads one ditch by Id and returns null when the table is null or has no row; otherwise
        /// only the first row is used, and the id argument, not the Id column, becomes the object's
        /// Id.
        /// </summary>
        public static DbDitch GetFromDB(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                DbDitch retVal = null;
                string sql = string.Format("select * from ditch where Id={0};", id);
                DataTable dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null || dt.Rows.Count == 0) return null;


                int projectId = Convert.ToInt32(dt.Rows[0]["ParentId"]);
                int roomId = Convert.ToInt32(dt.Rows[0]["RoomId"]);
                XYZ startPt = new XYZ(Convert.ToDouble(dt.Rows[0]["StartPtX"]), Convert.ToDouble(dt.Rows[0]["StartPtY"]), Convert.ToDouble(dt.Rows[0]["StartPtZ"]));
                XYZ endPt = new XYZ(Convert.ToDouble(dt.Rows[0]["EndPtX"]), Convert.ToDouble(dt.Rows[0]["EndPtY"]), Convert.ToDouble(dt.Rows[0]["EndPtZ"]));
                SectionType sectionType = (SectionType)Convert.ToInt32(dt.Rows[0]["SectionType"]);
                SectionParameter sParam = null;
                if (sectionType == SectionType.Arc)
                {
                    sParam = new SectionParameter(Convert.ToDouble(dt.Rows[0]["Parameter1"]));
                }
                else if (sectionType == SectionType.Rect)
                {
                    double width = Convert.ToDouble(dt.Rows[0]["Parameter1"]);
                    double height = Convert.ToDouble(dt.Rows[0]["Parameter2"]);
                    sParam = new SectionParameter(width, height);
                }
                retVal = new DbDitch(projectId, roomId, startPt, endPt, sParam);
                retVal.mId = id;
                retVal.mDatabase = db;

                return retVal;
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
        /// Loads every ditch in the table regardless of project, using the same row mapping as
        /// GetByProject; each result keeps db as its database.
        /// </summary>
        public static List<DbDitch> GetFromDB(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                List<DbDitch> retVal = new List<DbDitch>();
                string sql = string.Format("select * from ditch;");
                DataTable dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null) return null;


                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt.Rows[i]["Id"]);
                    int projectId = Convert.ToInt32(dt.Rows[i]["ParentId"]);
                    int roomId = Convert.ToInt32(dt.Rows[i]["RoomId"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(dt.Rows[i]["StartPtX"]), Convert.ToDouble(dt.Rows[i]["StartPtY"]), Convert.ToDouble(dt.Rows[i]["StartPtZ"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(dt.Rows[i]["EndPtX"]), Convert.ToDouble(dt.Rows[i]["EndPtY"]), Convert.ToDouble(dt.Rows[i]["EndPtZ"]));
                    SectionType sectionType = (SectionType)Convert.ToInt32(dt.Rows[i]["SectionType"]);
                    SectionParameter sParam = null;
                    if (sectionType == SectionType.Arc)
                    {
                        sParam = new SectionParameter(Convert.ToDouble(dt.Rows[i]["Parameter1"]));
                    }
                    else if (sectionType == SectionType.Rect)
                    {
                        double width = Convert.ToDouble(dt.Rows[i]["Parameter1"]);
                        double height = Convert.ToDouble(dt.Rows[i]["Parameter2"]);
                        sParam = new SectionParameter(width, height);
                    }
                    DbDitch dbDitch = new DbDitch(projectId, roomId, startPt, endPt, sParam);
                    dbDitch.mId = id;
                    dbDitch.mDatabase = db;
                    retVal.Add(dbDitch);
                }
                return retVal;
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
        /// Inserts this ditch and then reads back the generated Id. SectionParameter must be
        /// non-null because its type and both parameters are written, and Parameter2 is written for
        /// every section type.
        /// </summary>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // Values are formatted into the SQL text using the invariant culture, so numeric
                // literals always use a period as decimal separator.
                string sql = string.Format(CultureInfo.InvariantCulture, "insert into ditch (ParentId, SectionType, Parameter1, Parameter2, StartPtX, StartPtY, StartPtZ, EndPtX, EndPtY, EndPtZ, RoomId) " +
                    "values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10});", m_ProjectId, (int)m_SectionParameter.SectionType, m_SectionParameter.Parameter1, m_SectionParameter.Parameter2,
                    m_StartPt.X, m_StartPt.Y, m_StartPt.Z, m_EndPt.X, m_EndPt.Y, m_EndPt.Z, m_RoomId);
                db.ExecuteCommand(sql);
                // LAST_INSERT_ID is per connection, so it must run on the same open connection as
                // the insert to return this row's Id.
                string sql2 = string.Format("select LAST_INSERT_ID();");
                DataTable dt = db.ExecQuery(sql2);
                // The single cell of the result becomes this object's Id, so later updates and
                // deletes target the inserted row.
                this.mId = Convert.ToInt32(dt.Rows[0][0]);
                this.mDatabase = db;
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
        /// <summary>
        /// Rewrites every column for the row with this object's Id, so Database and Id must already
        /// be set by a loader or by AddToDb; for Id 12 the statement ends with where Id=12.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (this.Database.Connection.State == ConnectionState.Closed)
                {
                    this.Database.Connection.Open();
                }
                string sql = string.Format(CultureInfo.InvariantCulture, "update ditch set ParentId={0}, SectionType={1}, Parameter1={2}, Parameter2={3}, StartPtX={4}, StartPtY={5}, StartPtZ={6}, " +
                    "EndPtX={7}, EndPtY={8}, EndPtZ={9}, RoomId={10} where Id={11};",
                    m_ProjectId, (int)m_SectionParameter.SectionType, m_SectionParameter.Parameter1, m_SectionParameter.Parameter2,
                    m_StartPt.X, m_StartPt.Y, m_StartPt.Z, m_EndPt.X, m_EndPt.Y, m_EndPt.Z, m_RoomId, this.Id);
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
        /// Deletes only the row with this Id and leaves the object's fields as they were, so
        /// AddToDb could insert it again under a new Id.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (this.Database.Connection.State == ConnectionState.Closed)
                {
                    this.Database.Connection.Open();
                }
                string sql = string.Format("Delete from ditch where Id={0};", this.Id);
                this.Database.ExecuteCommand(sql);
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
        public override string ToString()
        {
            // Shows a fixed label followed by the host room Id; for room 7 the text ends in :7.
            return string.Format("沟槽,所属房间Id:{0}", m_RoomId);
        }
        #endregion
    }
}
