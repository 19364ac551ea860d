/*
 * Maps rows of the bdb_ele_remove table, each holding a project id, element id, element type and
 * category, to objects and back. GetByProject reads a project's rows into objects, AddToDb inserts
 * a new row and reads back its generated Id, and UpdateToDb and RemoveFromDb then act on that Id
 * through the bound database. Every database method opens the connection if it is closed, closes
 * it when done, and also closes it on error before rethrowing. FilePath resolves the element's
 * model file by loading the project and picking the path that matches ElementType.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;

namespace DBService
{
    /// <summary>
    /// One row of bdb_ele_remove; Id and Database come from the DbObject base and are only set once
    /// the row is loaded or inserted.
    /// </summary>
    public class DbElementForRemove : DbObject
    {
        #region 属性
        /// <summary>
        /// Owning project's id, set only by the constructor; it is written to the table and used by
        /// FilePath to look the project up.
        /// </summary>
        private int _projectId;
        /// <summary>
        /// 模型类别
        /// </summary>
        [Description("模构件分类")]
        [Category("属性")]
        [DisplayName("构件分类")]
        [ReadOnly(true)]
        public ElementCategory Category { get; set; }
        /// <summary>
        /// 模型ID
        /// </summary>
        [DisplayName("结构模型Id")]
        [Category("属性")]
        [Description("模型Id")]
        [ReadOnly(true)]
        public int ElementId { get; set; }
        /// <summary>
        /// BIM模型类型 建筑，结构，水暖电
        /// </summary>
        [Description("构件类型")]
        [DisplayName("构件类型")]
        [ReadOnly(true)]
        [Category("属性")]
        public ElementType ElementType { get; set; }
        /// <summary>
        /// 模型本地存储位置
        /// </summary>
        [ReadOnly(true)]
        [Category("属性")]
        [Description("模型路径")]
        [DisplayName("模型路径")]
        public string FilePath
        {
            // Reads the project from BimServerDB.Default on every get, not from the row's own
            // database; for example an Rst element returns the project's RstFilePath, and any type
            // other than Rac, Rst or Rme returns an empty string.
            get
            {
                DbProject project = DbProject.GetFromDB(_projectId, (DataBase.IDatabase)BimServerDB.Default);
                string path = "";
                if (ElementType == ElementType.Rac)
                {
                    path = project.RacFilePath;
                }
                else if (ElementType == ElementType.Rst)
                {
                    path = project.RstFilePath;
                }
                else if (ElementType == ElementType.Rme)
                {
                    path = project.RmeFilePath;
                }
                return path;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// Leaves Id and Database unset, so UpdateToDb and RemoveFromDb only work after
        /// GetByProject or AddToDb has filled them.
        /// </summary>
        public DbElementForRemove(int projectId, int elementId, ElementType elementType, 
            ElementCategory category)
        {
            _projectId = projectId;
            ElementId = elementId;
            ElementType = elementType;
            Category = category;
        }
        /// <summary>
        /// 清除项目中的所有记录
        /// </summary>
        /// <param name="project"></param>
        public static void Clear(DbProject project)
        {
            // Deletes the project's rows one at a time, each RemoveFromDb opening and closing the
            // connection on its own.
            List<DBService.DbElementForRemove> objs = GetByProject(project);
            foreach(DbElementForRemove obj in objs)
            {
                obj.RemoveFromDb();
            }
        }

        public static List<DbElementForRemove> GetByProject(DbProject project)
        {
            try
            {
                //创建连接
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    // Opened here only when closed, and closed again right after the query, so the
                    // caller gets the connection back closed.
                    project.Database.Connection.Open();
                }
                List<DBService.DbElementForRemove> objs = new List<DBService.DbElementForRemove>();
                // Selects only rows whose ProjectId equals project.Id.
                string queryCmd = string.Format("SELECT Id, ProjectId, ElementId, ElementType, Category FROM " +
                    "bdb_ele_remove WHERE bdb_ele_remove.ProjectId = {0}", project.Id);
                DataTable dt = project.Database.ExecQuery(queryCmd);
                // The DataTable already holds the rows, so the connection can be closed before
                // they are turned into objects.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                // A null result table yields null rather than an empty list; zero matching rows
                // yields an empty list.
                if (dt == null) { return null; }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt.Rows[i]["Id"]);
                    int projectId = Convert.ToInt32(dt.Rows[i]["ProjectId"]);
                    int elementId = Convert.ToInt32(dt.Rows[i]["ElementId"]);
                    int type = Convert.ToInt32(dt.Rows[i]["ElementType"]);
                    // The stored integers are cast straight back to the enums, matching the (int)
                    // casts used by AddToDb and UpdateToDb.
                    ElementCategory category = (ElementCategory)Convert.ToInt32(dt.Rows[i]["Category"]);
                    DbElementForRemove obj = new DbElementForRemove(projectId, elementId, (ElementType)type, category);
                    // Sets the base fields directly so the loaded object can later be updated or
                    // removed by Id against the same database.
                    obj.mId = id;
                    obj.mDatabase = project.Database;
                    objs.Add(obj);
                }
                return objs;
            }
            catch (Exception e)
            {
                // Closes the connection if it was left open by the failure, then rethrows to the
                // caller.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// 添加到数据库
        /// </summary>
        /// <param name="db"></param>
        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //添加到数据表
                string command = string.Format("INSERT INTO bdb_ele_remove (ProjectId, ElementId, ElementType, " +
                    "Category) VALUES ({0},{1},{2},{3})", _projectId, ElementId, (int)ElementType, (int)Category);
                // The enums are stored by their integer values.
                db.ExecuteCommand(command);
                //查询ID
                string cmd = string.Format("SELECT LAST_insert_id()");
                DataTable tb = db.ExecQuery(cmd);
                // The single result cell becomes this object's Id.
                mId = Convert.ToInt32(tb.Rows[0][0]);
                // Binds the object to this database so UpdateToDb and RemoveFromDb use it.
                mDatabase = db;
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
        /// 更新数据库
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                // Rewrites all four columns of the row with this object's Id, so the object must
                // have been loaded or inserted first.
                string command = string.Format("UPDATE bdb_ele_remove SET ProjectId={0},ElementId = {1}, ElementType = {2}, " +
                    "Category = {3} WHERE Id = {4}", _projectId, ElementId, (int)ElementType, (int)Category, Id);
                Database.ExecuteCommand(command);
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
        /// 删除数据库中的数据
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                // Removes just the row with this object's Id; the object itself keeps its values
                // afterwards.
                string command = string.Format("DELETE FROM bdb_ele_remove WHERE Id ={0}", Id);
                Database.ExecuteCommand(command);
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
        /// Builds a label prefixed by element type, for example an Rst element with ElementId 42
        /// gives "结构ID:42"; other types give an empty string.
        /// </summary>
        public override string ToString()
        {
            string id = "";
            if (ElementType == ElementType.Rac)
            {
                id = "模型ID:" + ElementId.ToString();
            }
            else if (ElementType == ElementType.Rst)
            {
                id = "结构ID:" + ElementId.ToString();
            }
            else if (ElementType == ElementType.Rme)
            {
                id = "机电ID:" + ElementId.ToString();
            }
            return id;
        }
        #endregion
    }
}
