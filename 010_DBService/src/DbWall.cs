/*
 * Maps wall records between Revit geometry values and the dbwall table, and links each wall to its
 * openings through rows in dbrelation. The loaders (GetByProject, and GetFromDB by id or for the
 * whole table) read dbwall rows and rebuild the start and end points as XYZ values from three
 * coordinate columns each. They load each wall's openings through GetOpenings, then stamp the row
 * id and the database onto the new object. AddToDb, UpdateToDb, RemoveFromDb and AddOpening write
 * back, and the methods that use Database or mDatabase rely on a loader or AddToDb having set them
 * first. Each database method opens the connection only if it is closed and closes it after its
 * query or command. On an exception it closes an open connection before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using DataBase;

namespace DBService
{
    /// <summary>
    /// 数据库墙
    /// </summary>
    public class DbWall : DbObject
    {
        /// <summary>
        /// Looked up on every read. The getter fetches the project with mProjectId from
        /// BimServerDB.Default, not from the database this wall was loaded from, and returns its
        /// RacFilePath; RstPath below does the same for RstFilePath.
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("建筑模型路径")]
        [Description("建筑模型路径")]
        public string ArchPath
        {
            get { return DbProject.GetFromDB(mProjectId, (IDatabase)BimServerDB.Default).RacFilePath; }
        }

        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("结构模型路径")]
        [Description("结构模型路径")]
        public string RstPath
        {
            get { return DbProject.GetFromDB(mProjectId, (IDatabase)BimServerDB.Default).RstFilePath; }
        }

        /// <summary>
        /// 厚度
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("厚度(mm)")]
        [Description("厚度")]
        public double Thick
        {
            get { return m_Thick; }
            set { m_Thick = value; }
        }

        /// <summary>
        /// 凸度
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("凸度")]
        [Description("凸度")]
        public double Bulge
        {
            get { return m_Bulge; }
            set { m_Bulge = value; }
        }

        /// <summary>
        /// 起点
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("起点")]
        [Description("起点")]
        public XYZ StartPt
        {
            get { return m_StartPt; }
            set { m_StartPt = value; }
        }

        /// <summary>
        /// 终点
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("终点")]
        [Description("终点")]
        public XYZ EndPt
        {
            get { return m_EndPt; }
            set { m_EndPt = value; }
        }

        /// <summary>
        /// 高度
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("高度(mm)")]
        [Description("高度")]
        public double Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>
        /// 建筑模型对应墙体ID
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("建筑模型Id")]
        [Description("建筑模型Id")]
        public int RacId
        {
            // IsInDb compares a single given id against both this column and rst_id.
            get { return m_RacId; }
            set { m_RacId = value; }
        }

        /// <summary>
        /// 结构模型对应墙体ID
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("结构模型Id")]
        [Description("结构模型Id")]
        public int RstId
        {
            get { return m_RstId; }
            set { m_RstId = value; }
        }

        /// <summary>
        /// 洞口集合
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("洞口集合")]
        [Description("洞口集合")]
        public List<DbOpening> OpeningList
        {
            // Returns the live list itself, so adding to it directly records nothing in the
            // database; AddOpening both stores the opening and appends it here.
            get { return mOpeningList; }
        }

        /// <summary>
        /// Project row id. ArchPath and RstPath resolve their model paths through it, and AddToDb
        /// and UpdateToDb write it as project_id.
        /// </summary>
        private int mProjectId;
        private double m_Thick;
        private double m_Bulge;
        /// <summary>
        /// Endpoints of the wall line. Each is stored as three columns (startpt_x/y/z and
        /// endpt_x/y/z) and rebuilt with new XYZ on load.
        /// </summary>
        private XYZ m_StartPt;
        private XYZ m_EndPt;
        private double m_Height;

        private int m_RacId;
        private int m_RstId;

        /// <summary>
        /// Also exposed through OpeningList. RemoveFromDb walks this list to delete openings, so
        /// only openings held here are removed with the wall.
        /// </summary>
        public List<DbOpening> mOpeningList;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="racId"></param>
        /// <param name="startPt"></param>
        /// <param name="endPt"></param>
        /// <param name="thick"></param>
        /// <param name="height"></param>
        public DbWall(int projectId, int racId, int rstId, XYZ startPt, XYZ endPt, double bulge, double thick, double height, List<DbOpening> openingList)
        {
            // The fresh list is replaced below by openingList, so the wall keeps the caller's list
            // object and changes through either reference are seen by both. With null,
            // mOpeningList stays null and the foreach in AddToDb and RemoveFromDb throws.
            mOpeningList = new List<DbOpening>();

            mProjectId = projectId;
            m_StartPt = startPt;
            m_EndPt = endPt;
            m_Bulge = bulge;
            m_Thick = thick;
            m_RacId = racId;
            m_RstId = rstId;
            m_Height = height;
            mOpeningList = openingList;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="racId"></param>
        /// <param name="startPt"></param>
        /// <param name="endPt"></param>
        /// <param name="thick"></param>
        /// <param name="height"></param>
        public DbWall(int projectId, int racId, int rstId, XYZ startPt, XYZ endPt, double bulge, double thick, double height)
        {
            // This overload starts with an empty opening list; openings can be added later through
            // AddOpening once the wall has been stored and has an id.
            mOpeningList = new List<DbOpening>();

            mProjectId = projectId;
            m_StartPt = startPt;
            m_EndPt = endPt;
            m_Bulge = bulge;
            m_Thick = thick;
            m_RacId = racId;
            m_RstId = rstId;
            m_Height = height;
        }

        /// <summary>
        /// 移除某一项目下的所有墙体 BOTH RAC AND RST
        /// </summary>
        /// <param name="project"></param>
        public static void Clear(DbProject project)
        {
            // Loads every wall of the project, openings included, then deletes each one; each
            // RemoveFromDb call opens and closes the connection on its own.
            List<DbWall> walls = GetByProject(project);
            foreach (DbWall w in walls)
            {
                w.RemoveFromDb();
            }
        }


        /// <summary>
        /// 获取数据库中的对象集合
        /// </summary>
        /// <param name="project">工程</param>
        /// <returns></returns>
        public static List<DbWall> GetByProject(DbProject project)
        {
            try
            {
                // The table is read and the connection closed before the rows are turned into
                // objects, because GetOpenings, called once per row, opens and closes the
                // connection itself.
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }

                List<DbWall> retWalls = new List<DbWall>();
                // project.Id is formatted straight into the text, so a project with id 7 yields
                // select * from dbwall a where a.project_id=7.
                string sql = string.Format(@"select * from dbwall a where  a.project_id={0}", project.Id);
                DataTable walls = project.Database.ExecQuery(sql);

                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }


                // A null table yields null, while a query with no rows yields an empty list, so
                // callers can tell the two apart.
                if (walls == null)
                {
                    return null;
                }
                else
                {
                    for (int i = 0; i < walls.Rows.Count; i++)
                    {
                        int id = Convert.ToInt32(walls.Rows[i]["id"]);
                        int projectId = Convert.ToInt32(walls.Rows[i]["project_id"]);
                        int racId = Convert.ToInt32(walls.Rows[i]["rac_id"]);
                        int rstId = Convert.ToInt32(walls.Rows[i]["rst_id"]);
                        XYZ startPt = new XYZ(Convert.ToDouble(walls.Rows[i]["startpt_x"]),
                        Convert.ToDouble(walls.Rows[i]["startpt_y"]),
                        Convert.ToDouble(walls.Rows[i]["startpt_z"]));
                        XYZ endPt = new XYZ(Convert.ToDouble(walls.Rows[i]["endpt_x"]),
                        Convert.ToDouble(walls.Rows[i]["endpt_y"]),
                        Convert.ToDouble(walls.Rows[i]["endpt_z"]));
                        double bulge = Convert.ToDouble(walls.Rows[i]["bulge"]);
                        double thick = Convert.ToDouble(walls.Rows[i]["thick"]);
                        double height = Convert.ToDouble(walls.Rows[i]["height"]);

                        // Each row costs one relation query plus one DbOpening.GetFromDB call per
                        // linked opening, so 10 walls with 3 openings each run 1 + 10 + 30 reads.
                        DbWall wall = new DbWall(projectId, racId, rstId, startPt, endPt, bulge, thick, height, GetOpenings(id, project.Database));
                        // The constructor takes neither the row id nor the database, so both are
                        // set here; they are what UpdateToDb, RemoveFromDb and AddOpening use to
                        // find the row and the connection.
                        wall.mId = id;
                        wall.mDatabase = project.Database;
                        retWalls.Add(wall);
                    }

                    return retWalls;
                }
            }
            catch (Exception ex)
            {
                // Cleanup shared by every method here: close the connection only if it is still
                // open, then rethrow the same exception to the caller.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 获取单个对象
        /// </summary>
        /// <param name="id"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public static DbWall GetFromDB(int id, BimServerDB db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                // Only the first row is read, and the method returns null when no row has this id.
                string sql = string.Format(@"select * from dbwall where id={0}", id);
                DataTable walls = db.ExecQuery(sql);

                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (walls == null || walls.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    // The wall's id comes from the argument rather than from the result row, since
                    // the query filters on it.
                    int projectId = Convert.ToInt32(walls.Rows[0]["project_id"]);
                    int racId = Convert.ToInt32(walls.Rows[0]["rac_id"]);
                    int rstId = Convert.ToInt32(walls.Rows[0]["rst_id"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(walls.Rows[0]["startpt_x"]),
                        Convert.ToDouble(walls.Rows[0]["startpt_y"]),
                        Convert.ToDouble(walls.Rows[0]["startpt_z"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(walls.Rows[0]["endpt_x"]),
                        Convert.ToDouble(walls.Rows[0]["endpt_y"]),
                        Convert.ToDouble(walls.Rows[0]["endpt_z"]));
                    double bulge = Convert.ToDouble(walls.Rows[0]["bulge"]);
                    double thick = Convert.ToDouble(walls.Rows[0]["thick"]);
                    double height = Convert.ToDouble(walls.Rows[0]["height"]);

                    DbWall wall = new DbWall(projectId, racId, rstId, startPt, endPt, bulge, thick, height, GetOpenings(id, db));
                    wall.mId = id;
                    wall.mDatabase = db;
                    return wall;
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
        /// Collects a wall's openings by reading the dbrelation rows that have the opening relation
        /// type and this parent id, then loading each child_id through DbOpening.GetFromDB. The
        /// order follows the query result, and a wall with no relation rows gets an empty list.
        /// </summary>
        private static List<DbOpening> GetOpenings(int parentId, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                List<DbOpening> retConns = new List<DbOpening>();
                // This type literal matches the one AddToDb and AddOpening write and RemoveFromDb
                // deletes, which is what ties the three together.
                string sql = string.Format(@"select * from dbrelation where type='aoreforspcie' and parent_id={0}", parentId);
                DataTable ids = db.ExecQuery(sql);

                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                // The loop runs after the connection is closed here; each DbOpening.GetFromDB call
                // receives the same db.
                for (int i = 0; i < ids.Rows.Count; i++)
                {
                    DbOpening opening = DbOpening.GetFromDB(Convert.ToInt32(ids.Rows[i]["child_id"]), db);
                    retConns.Add(opening);
                }

                return retConns;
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
        /// Uses the same row mapping as GetByProject, but over the whole dbwall table with no
        /// project filter. A null table gives null and no rows gives an empty list.
        /// </summary>
        public static List<DbWall> GetFromDB(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                List<DbWall> retWalls = new List<DbWall>();
                string sql = string.Format(@"select * from dbwall");
                DataTable walls = db.ExecQuery(sql);

                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }


                if (walls == null)
                {
                    return null;
                }
                else
                {
                    for (int i = 0; i < walls.Rows.Count; i++)
                    {
                        int id = Convert.ToInt32(walls.Rows[i]["id"]);
                        int projectId = Convert.ToInt32(walls.Rows[i]["project_id"]);
                        int racId = Convert.ToInt32(walls.Rows[i]["rac_id"]);
                        int rstId = Convert.ToInt32(walls.Rows[i]["rst_id"]);
                        XYZ startPt = new XYZ(Convert.ToDouble(walls.Rows[i]["startpt_x"]),
                        Convert.ToDouble(walls.Rows[i]["startpt_y"]),
                        Convert.ToDouble(walls.Rows[i]["startpt_z"]));
                        XYZ endPt = new XYZ(Convert.ToDouble(walls.Rows[i]["endpt_x"]),
                        Convert.ToDouble(walls.Rows[i]["endpt_y"]),
                        Convert.ToDouble(walls.Rows[i]["endpt_z"]));
                        double bulge = Convert.ToDouble(walls.Rows[i]["bulge"]);
                        double thick = Convert.ToDouble(walls.Rows[i]["thick"]);
                        double height = Convert.ToDouble(walls.Rows[i]["height"]);

                        DbWall wall = new DbWall(projectId, racId, rstId, startPt, endPt, bulge, thick, height, GetOpenings(id, db));
                        wall.mId = id;
                        wall.mDatabase = db;
                        retWalls.Add(wall);
                    }

                    return retWalls;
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
        /// Inserts the wall and reads back its generated id. Only then does it insert each opening
        /// and one dbrelation row linking it to the wall, because those rows need the wall id.
        /// </summary>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                // Values are formatted into the SQL text with the invariant culture's number format,
                // and the point fields are written in the order x, y, z.
                string sql = string.Format(CultureInfo.InvariantCulture, @"insert into dbwall(thick,rac_id,rst_id,startpt_x,startpt_y,startpt_z,endpt_x,endpt_y,endpt_z,bulge,project_id,height) 
                    values({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11})", m_Thick, m_RacId, m_RstId, m_StartPt.X, m_StartPt.Y, m_StartPt.Z, m_EndPt.X,
                        m_EndPt.Y, m_EndPt.Z, m_Bulge, mProjectId, m_Height);
                db.ExecuteCommand(sql);

                // Last_Insert_Id() returns the last auto-increment value generated on this
                // connection, so it runs on the same still-open connection as the insert above.
                // The first cell of the first row is taken as the new id.
                string sql1 = string.Format(@"SELECT Last_Insert_Id() as lastId from dbwall");
                DataTable dt = db.ExecQuery(sql1);
                mId = Convert.ToInt32(dt.Rows[0][0]);
                // Setting mId and mDatabase here is what lets UpdateToDb, RemoveFromDb and
                // AddOpening act on a wall that was created in memory rather than loaded.
                mDatabase = db;

                foreach (DbOpening opening in mOpeningList)
                {
                    opening.AddToDb(db);

                    // The connection state is checked again after each opening.AddToDb call, so
                    // the relation insert runs on an open connection whatever state that call
                    // leaves.
                    if (db.Connection.State == ConnectionState.Closed)
                    {
                        db.Connection.Open();
                    }

                    // Id is used as the parent, so it has to reflect the mId just read back.
                    string sl = string.Format(@"insert into dbrelation(type,parent_id,child_id) values('aoreforspcie',{0},{1})", Id, opening.Id);
                    db.ExecuteCommand(sl);
                }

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
        /// Writes the stored fields back to the row with this wall's Id, using the Database set
        /// when the wall was loaded or added; openings are not touched here.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                string sql = string.Format(CultureInfo.InvariantCulture, @"update dbwall set thick={0},rac_id={1},rst_id={2},startpt_x={3},startpt_y={4},startpt_z={5},endpt_x={6},
                    endpt_y={7},endpt_z={8},bulge={9},project_id={10},height={12} where id={13}", m_Thick, m_RacId, m_RstId, m_StartPt.X, m_StartPt.Y, m_StartPt.Z, m_EndPt.X,
                                        m_EndPt.Y, m_EndPt.Z, m_Bulge, mProjectId, this, m_Height, Id);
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
        /// Deletes the wall row, then removes each opening in OpeningList together with the
        /// relation rows whose parent is this wall. A wall with an empty OpeningList deletes only
        /// its own row.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                string sql2 = string.Format(@"delete from dbwall where id ={0}", Id);
                Database.ExecuteCommand(sql2);

                foreach (DbOpening opening in OpeningList)
                {
                    opening.RemoveFromDb();

                    // Re-checked after each opening.RemoveFromDb call so the relation delete runs
                    // on an open connection.
                    if (Database.Connection.State == ConnectionState.Closed)
                    {
                        Database.Connection.Open();
                    }

                    string sql = string.Format(@"delete from dbrelation where type='aoreforspcie' and parent_id ={0}", Id);
                    Database.ExecuteCommand(sql);
                }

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
            // For RstId 12 and RacId 34 this gives "结构:12,建筑:34".
            return "结构:" + (m_RstId.ToString()) + ",建筑:" + (m_RacId.ToString());
        }

        /// <summary>
        /// Finds a wall by a Revit element id from either model by comparing wallId against both
        /// rac_id and rst_id within the project. It returns the id of the first matching row, or -1
        /// when none matches. For wallId 501 and projectId 3, a row with rst_id 501 in project 3
        /// returns that row's id.
        /// </summary>
        public static int IsInDb(int projectId, int wallId)
        {
            // The query always goes to the default database, not to any wall's own database.
            BimServerDB db = BimServerDB.Default;

            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                int id = -1;
                string query = String.Format(@"select id from dbwall where ((rac_id={0}) or (rst_id={0}))and (project_id={1})", wallId, projectId);
                DataTable wallIds = db.ExecQuery(query);

                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (wallIds != null && wallIds.Rows.Count > 0)
                {
                    // If several rows match across the two columns, only the first row's id is
                    // returned.
                    id = (int)wallIds.Rows[0]["id"];
                }

                return id;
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
        /// Stores a new opening and links it to this wall in one step. The opening is inserted
        /// through mDatabase, a relation row is written, and only after both succeed is it appended
        /// to mOpeningList. The wall must already have been loaded or added so that mDatabase and
        /// Id are set.
        /// </summary>
        public void AddOpening(DbOpening opening)
        {
            try
            {
                opening.AddToDb(mDatabase);

                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string sql = string.Format(@"insert into dbrelation(type,parent_id,child_id) values('aoreforspcie',{0},{1})", Id, opening.Id);

                mDatabase.ExecuteCommand(sql);

                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                // Appending last keeps the in-memory list from gaining an opening whose insert or
                // link failed.
                mOpeningList.Add(opening);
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

}
