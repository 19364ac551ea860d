/*
 * Maps rows of the `Column` table to column objects holding a section, base point, height,
 * rotation and the ids of linked architectural and structural models, and shows them read-only in
 * a property grid through the ComponentModel attributes. The SQL uses MySQL syntax, with
 * backquoted names and LAST_INSERT_ID. The static loaders run a select and rebuild every row
 * through the same constructor, then bind each result to its row id and database. AddToDb,
 * UpdateToDb and RemoveFromDb write back through those bound members. The loaders and the write
 * methods open the connection only when it is Closed and close it again before returning or
 * rethrowing, so the connection is left closed after the call even if it was open on entry.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using DataBase;
using System.Data;
using System.Globalization;
using System.ComponentModel;

namespace DBService
{
    /// <summary>
    /// 柱模型
    /// </summary>
    public class DbColumn : DbObject
    {
        /// <summary>
        /// 所属工程Id
        /// </summary>
        private int mProjectId;

        /// <summary>
        /// 截面
        /// </summary>
        [DisplayName("截面")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("截面")]
        public SectionParameter SectionParameter { get; set; }

        /// <summary>
        /// 基点
        /// </summary>
        [DisplayName("基点")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("基点")]
        public XYZ Location { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        [DisplayName("高度(mm)")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("高度")]
        public double Height { get; set; }

        /// <summary>
        /// 别处关联的建筑模型的Id，若本身是建筑模型，则直接使用
        /// </summary>
        [DisplayName("建筑模型Id")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("建筑模型Id")]
        public int RacId { get; set; }

        /// <summary>
        /// 别处关联的结构模型的Id，若本身是结构模型，则直接使用
        /// </summary>
        [DisplayName("结构模型Id")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("结构模型Id")]
        public int RstId { get; set; }

        /// <summary>
        /// 角度，弧度制
        /// </summary>
        [DisplayName("角度")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("角度")]
        public double Angle { get; set; }

        /// <summary>
        /// 建筑模型文件路径
        /// </summary>
        [DisplayName("建筑模型路径")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("建筑模型路径")]
        public string ArchPath
        {
            // Nothing is cached. Each read queries the project again by mProjectId, and it uses
            // BimServerDB.Default rather than the database this column was loaded from or added
            // to.
            get
            {
                var project = DbProject.GetFromDB(mProjectId, BimServerDB.Default);


                return project.RacFilePath;
            }
        }
        /// <summary>
        /// 结构模型文件路径
        /// </summary>
        [DisplayName("结构模型路径")]
        [ReadOnly(true)]
        [Category("属性")]
        [Description("结构模型路径")]
        public string RstPath
        {
            // Same lookup as ArchPath, with one query per read, but this returns the structural
            // model file path.
            get
            {
                var project = DbProject.GetFromDB(mProjectId, BimServerDB.Default);


                return project.RstFilePath;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="projectId">所属工程Id</param>
        /// <param name="racId">别处关联的建筑模型的Id，若本身是建筑模型，则直接使用</param>
        /// <param name="rstId">别处关联的结构模型的Id，若本身是结构模型，则直接使用</param>
        /// <param name="pt">基点</param>
        /// <param name="height">高度</param>
        /// <param name="angle">角度，弧度制</param>
        /// <param name="sParam">截面</param>
        public DbColumn(int projectId, int racId, int rstId, XYZ pt, double height, double angle,
                            SectionParameter sParam)
        {
            // Only the model values are set here. mId and mDatabase stay unset until AddToDb
            // stores them or a loader assigns them after construction, so a freshly built column
            // points at no row.
            mProjectId = projectId;
            Location = pt;
            SectionParameter = sParam;
            RacId = racId;
            RstId = rstId;
            Height = height;
            Angle = angle;
        }

        /// <summary>
        /// 根据编号得到实体对象
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="db">数据库</param>
        /// <returns></returns>
        public static DbColumn GetFromDB(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                // The id is formatted straight into the SQL text. `Column` is backquoted because
                // COLUMN is a reserved word in MySQL.
                var sql = string.Format("select * from `Column` where Id={0}", id);
                var result = db.ExecQuery(sql);
                // The connection is closed as soon as the query returns, because the result rows
                // are read afterwards without it.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // A null result or no matching row gives null rather than an exception. If several
                // rows share the id, only the first is read.
                if (result == null || result.Rows.Count == 0)
                {
                    return null;
                }
                // Each field goes through Convert, so a database NULL (DBNull) in any of these
                // columns throws and reaches the catch below, which rethrows it.
                var projectId = Convert.ToInt32(result.Rows[0]["ProjectId"]);
                var racId = Convert.ToInt32(result.Rows[0]["RacId"]);
                var rstId = Convert.ToInt32(result.Rows[0]["RstId"]);
                var pt = new XYZ(Convert.ToDouble(result.Rows[0]["ORGX"]), Convert.ToDouble(result.Rows[0]["ORGY"]),
                    Convert.ToDouble(result.Rows[0]["ORGZ"]));
                var angle = Convert.ToDouble(result.Rows[0]["Angle"]);
                var height = Convert.ToDouble(result.Rows[0]["Height"]);
                // The stored integer is cast straight to SectionType. What Para1 and Para2 mean
                // depends on that type.
                var sectionType = (SectionType)Convert.ToInt32(result.Rows[0]["SectionType"]);
                SectionParameter sectionParameter = null;
                // Arc reads only Para1, as the radius: Para1=250 gives SectionParameter(250) and
                // Para2 is ignored. Rect reads Para1 as width and Para2 as length, so 400 and 600
                // give SectionParameter(400, 600). Any other section type leaves SectionParameter
                // null.
                if (sectionType == SectionType.Arc)
                {
                    var r = Convert.ToDouble(result.Rows[0]["Para1"]);
                    sectionParameter = new SectionParameter(r);
                }
                else if (sectionType == SectionType.Rect)
                {
                    var width = Convert.ToDouble(result.Rows[0]["Para1"]);
                    var length = Convert.ToDouble(result.Rows[0]["Para2"]);
                    sectionParameter = new SectionParameter(width, length);
                }

                // The initializer sets mId and mDatabase after the constructor has run. This binds
                // the object to this row and database, so UpdateToDb and RemoveFromDb can act on
                // it later.
                var item = new DbColumn(projectId, racId, rstId, pt, height, angle, sectionParameter) { mId = id, mDatabase = db };
                return item;
            }
            catch (Exception ex)
            {
                // On failure the connection is closed only if it is still open, and the exception
                // then goes back to the caller.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 获取所有实体
        /// </summary>
        /// <param name="db">数据库</param>
        /// <returns></returns>
        public static List<DbColumn> GetFromDB(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                var list = new List<DbColumn>();
                // There is no filter, so every column row of every project is loaded.
                var sql = string.Format("select * from `Column`");
                var result = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // A null result gives an empty list here, whereas GetByProject returns null in the
                // same case.
                if (result == null)
                {
                    return list;
                }
                for (var i = 0; i < result.Rows.Count; i++)
                {
                    // Unlike the single-row loader, this one takes the id from each row's Id
                    // column. The rest of each row is rebuilt exactly as in GetFromDB(id, db),
                    // with the same section-type branches.
                    var id = Convert.ToInt32(result.Rows[i]["Id"]);
                    var projectId = Convert.ToInt32(result.Rows[i]["ProjectId"]);
                    var racId = Convert.ToInt32(result.Rows[i]["RacId"]);
                    var rstId = Convert.ToInt32(result.Rows[i]["RstId"]);
                    var pt = new XYZ(Convert.ToDouble(result.Rows[i]["ORGX"]), Convert.ToDouble(result.Rows[i]["ORGY"]),
                        Convert.ToDouble(result.Rows[i]["ORGZ"]));
                    var angle = Convert.ToDouble(result.Rows[i]["Angle"]);
                    var height = Convert.ToDouble(result.Rows[i]["Height"]);
                    var sectionType = (SectionType)Convert.ToInt32(result.Rows[i]["SectionType"]);
                    SectionParameter sectionParameter = null;
                    if (sectionType == SectionType.Arc)
                    {
                        var r = Convert.ToDouble(result.Rows[i]["Para1"]);
                        sectionParameter = new SectionParameter(r);
                    }
                    else if (sectionType == SectionType.Rect)
                    {
                        var width = Convert.ToDouble(result.Rows[i]["Para1"]);
                        var length = Convert.ToDouble(result.Rows[i]["Para2"]);
                        sectionParameter = new SectionParameter(width, length);
                    }

                    // Every item is bound to the db passed in, which is the database its later
                    // updates and deletes go through.
                    var item = new DbColumn(projectId, racId, rstId, pt, height, angle, sectionParameter);
                    item.mId = id;
                    item.mDatabase = db;
                    list.Add(item);
                }
                return list;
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
        /// 清空工程上所有柱数据
        /// </summary>
        /// <param name="project">工程</param>
        public static void Clear(DbProject project)
        {
            // All rows are loaded first and then deleted one by one. For n columns that is one
            // select and n delete statements, and each delete opens and closes the connection
            // again.
            foreach (var c in GetByProject(project))
            {
                c.RemoveFromDb();
            }
        }

        /// <summary>
        /// 获取所有实体
        /// </summary>
        /// <param name="project">工程</param>
        /// <returns></returns>
        public static List<DbColumn> GetByProject(DbProject project)
        {
            // Both the connection and the query come from project.Database, and rows are filtered
            // by project.Id.
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }
                var list = new List<DbColumn>();
                var sql = string.Format("select * from `Column` where ProjectId={0}", project.Id);
                var result = project.Database.ExecQuery(sql);
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                // A null query result gives null, not an empty list. Zero matching rows still give
                // an empty list.
                if (result == null)
                {
                    return null;
                }
                for (var i = 0; i < result.Rows.Count; i++)
                {
                    var id = Convert.ToInt32(result.Rows[i]["Id"]);
                    var projectId = Convert.ToInt32(result.Rows[i]["ProjectId"]);
                    var racId = Convert.ToInt32(result.Rows[i]["RacId"]);
                    var rstId = Convert.ToInt32(result.Rows[i]["RstId"]);
                    var pt = new XYZ(Convert.ToDouble(result.Rows[i]["ORGX"]), Convert.ToDouble(result.Rows[i]["ORGY"]),
                        Convert.ToDouble(result.Rows[i]["ORGZ"]));
                    var angle = Convert.ToDouble(result.Rows[i]["Angle"]);
                    var height = Convert.ToDouble(result.Rows[i]["Height"]);
                    var sectionType = (SectionType)Convert.ToInt32(result.Rows[i]["SectionType"]);
                    SectionParameter sectionParameter = null;
                    if (sectionType == SectionType.Arc)
                    {
                        var r = Convert.ToDouble(result.Rows[i]["Para1"]);
                        sectionParameter = new SectionParameter(r);
                    }
                    else if (sectionType == SectionType.Rect)
                    {
                        var width = Convert.ToDouble(result.Rows[i]["Para1"]);
                        var length = Convert.ToDouble(result.Rows[i]["Para2"]);
                        sectionParameter = new SectionParameter(width, length);
                    }

                    // Items are bound to project.Database, so a later RemoveFromDb, as in Clear,
                    // deletes through the project's own database.
                    var item = new DbColumn(projectId, racId, rstId, pt, height, angle, sectionParameter);
                    item.mId = id;
                    item.mDatabase = project.Database;
                    list.Add(item);
                }
                return list;
            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 添加到数据库
        /// </summary>
        /// <param name="db">数据库</param>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // InvariantCulture writes doubles with a dot. For example, Location.X = 1.5
                // becomes 1.5 rather than 1,5 under a comma-decimal culture, which would split the
                // value inside the values list. The placeholders {0} to {10} must stay in the same
                // order as the column list. SectionParameter and Location must be non-null,
                // because their members are read here. Para2 is written for every section type.
                var sql = string.Format(CultureInfo.InvariantCulture,
                    "insert into `Column`(SectionType,Para1,Para2,RacId,RstId,ORGX,ORGY,ORGZ,Angle,Height,ProjectId) values ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10})",
                    (int)SectionParameter.SectionType, SectionParameter.Parameter1, SectionParameter.Parameter2, RacId,
                    RstId,
                    Location.X, Location.Y, Location.Z, Angle, Height, mProjectId);
                // No Id is supplied, so the database assigns the new row's key.
                db.ExecuteCommand(sql);
                var rSql = string.Format("select LAST_INSERT_ID()");
                var result = db.ExecQuery(rSql);
                // The new row's key is LAST_INSERT_ID, which is per connection, so it is read on
                // the same open connection as the insert. Storing it in mId, together with
                // mDatabase, is what lets UpdateToDb and RemoveFromDb find this row later.
                mId = Convert.ToInt32(result.Rows[0][0]);
                mDatabase = db;
                // The connection is closed only after the new id has been read, since
                // LAST_INSERT_ID needs that same connection.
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
        /// 更新到数据库
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                // This works on the Database bound by AddToDb or a loader, not on a parameter.
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                // Formatting is invariant, as in AddToDb. Every column, ProjectId included, is
                // rewritten from the current property values, and the row is chosen by Id.
                var sql = string.Format(CultureInfo.InvariantCulture,
                    "update `Column` set SectionType={0},Para1={1},Para2={2},RacId={3},RstId={4},ORGX={5},ORGY={6},ORGZ={7},Angle={8},Height={9},ProjectId={10} where Id={11}",
                    (int)SectionParameter.SectionType, SectionParameter.Parameter1, SectionParameter.Parameter2, RacId, RstId,
                    Location.X,
                    Location.Y, Location.Z, Angle, Height, mProjectId, Id);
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
        /// 从数据库删除
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                // The row to delete is found through the bound Database and Id, just as in
                // UpdateToDb.
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                // Only the database row is deleted. The object keeps its values and id afterwards.
                var sql = string.Format("delete from `Column` where Id={0}", Id);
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
        /// ToString方法，用于查看实体数据
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the two model ids appear, so RstId=12 and RacId=7 give "RstId=12,RacId=7".
            return "RstId=" + RstId.ToString() + ",RacId=" + RacId.ToString();
        }
    }
}
