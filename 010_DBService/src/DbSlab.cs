/*
 * Maps a floor slab to the `felslab` table and to two link tables that tie a slab id to edge loop
 * ids (`felslabedgeloop`) and opening ids (`felslabopening`). The static loaders read slab rows,
 * then fetch each slab's edge loop and openings through the link tables and the child `GetFromDB`
 * methods, and stamp the id and database on each result. `AddToDb` inserts the slab row, reads
 * back its generated id, then adds each child and a link row naming both ids. `RemoveFromDb`
 * deletes the slab row and its link rows in one transaction, then removes the children. Each
 * method that runs SQL here opens the connection if it is closed and closes it afterwards, also on
 * an error before rethrowing, so nested calls simply reopen it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Runtime.CompilerServices;
using MySql.Data.MySqlClient;
using DataBase;
namespace DBService
{
    /// <summary>
    /// `mId`, `mDatabase`, `Id` and `Database` are not declared here, so they come from `DbObject`;
    /// the loaders and `AddToDb` are the places in this class that set `mId` and `mDatabase`.
    /// </summary>
    public class DbSlab:DbObject
    {
        #region Member Value
            /// <summary>
            /// May be null, either when built with a null edge loop or when no `felslabedgeloop`
            /// row exists at load time; `AddToDb` and `RemoveFromDb` then skip it.
            /// </summary>
            public DbEdgeLoop mEdgeLoop;
            /// <summary>
            /// `AddToDb` and `RemoveFromDb` iterate this list without a null check, so it is
            /// expected to be a list, possibly empty.
            /// </summary>
            public List<DbOpening> mOpeningList;
        #endregion

        #region Private Member Variable
        /// <summary>
        /// Written to the `项目ID` column, and used by `ArchPath` and `RstPath` to look up the owning
        /// project.
        /// </summary>
        private int mProject;
        /// <summary>
        /// Round-trips through the `活荷载` column: the loaders pass that column as `racId`, and
        /// `AddToDb` and `UpdateToDb` write `mRac` back to it.
        /// </summary>
        private int mRac;
        /// <summary>
        /// Round-trips through the `板模式` column: loaded into `rstId` and saved from `mRst`.
        /// </summary>
        private int mRst;
        /// <summary>
        /// Formatted with the invariant culture when saved, so a value such as 120.5 is written as
        /// "120.5" whatever the current locale.
        /// </summary>
        private double mThick;
        #endregion
        #region Parameter

        /// <summary>
        /// `ReadOnly(true)` only marks the property for `System.ComponentModel` consumers; the
        /// setter stays public for code.
        /// </summary>
        [Description("建筑模型Id")]
        [ReadOnly(true)]
        [Category("属性")]
        [DisplayName("建筑模型Id")]
        public int RacId
        {
            get { return mRac; }
            set { mRac = value; }
        }

        [Description("结构模型Id")]
        [ReadOnly(true)]
        [DisplayName("结构模型Id")]
        [Category("属性")]
        public int RstId
        {
            get { return mRst; }
            set { mRst = value; }
        }
        
        [Category("属性")]
        [ReadOnly(true)]
        [DisplayName("厚度(mm)")]
        [Description("厚度")]
        public double Thick
        {
            get { return mThick; }
            set { mThick = value; }
        }

        /// <summary>
        /// 楼板边路径
        /// </summary>
        [Category("属性")]
        [ReadOnly(true)]
        [Description("边路径")]
        [DisplayName("边路径")]
        public DbEdgeLoop EdgeLoop
        {
            // Returns the field itself, so changes made through it are seen by `AddToDb` and
            // `RemoveFromDb`.
            get { return this.mEdgeLoop; }
        }
       
        [Description("洞口集合")]
        [ReadOnly(true)]
        [DisplayName("洞口集合")]
        [Category("属性")]
        public List<DbOpening> OpeningList
        {
            get { return this.mOpeningList; }
        }

        [Category("属性")]
        [ReadOnly(true)]
        [Description("建筑模型路径")]
        [DisplayName("建筑模型路径")]
        public string ArchPath
        {
            // Each read runs a project query through `mDatabase`, which a slab built only with the
            // constructor does not have.
            get { return DbProject.GetFromDB(mProject, this.mDatabase).RacFilePath; }
        }

        [Description("结构模型路径")]
        [ReadOnly(true)]
        [DisplayName("结构模型路径")]
        [Category("属性")]
        public string RstPath
        {
            get { return DbProject.GetFromDB(mProject, this.mDatabase).RstFilePath; }
        }
        #endregion

        #region Public Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbSlab(int projectId, int racId, int rstId, double thick,
            DbEdgeLoop edgeLoop, List<DbOpening> openingList)
        {
            // Both new objects are replaced by the arguments a few lines below, so a null argument
            // leaves the field null.
            this.mEdgeLoop = new DbEdgeLoop();
            this.mOpeningList = new List<DbOpening>();
            this.mProject = projectId;
            this.mEdgeLoop = edgeLoop;
            this.mRac = racId;
            this.mRst = rstId;
            this.mThick = thick;
            this.mOpeningList = openingList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DbSlab GetFromDB(int id, IDatabase db)
        {
            try
            {
                // Opened only when closed, so a caller that already holds an open connection keeps
                // it.
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // The id is formatted into a quoted literal rather than passed as a parameter.
                string sql = string.Format("SELECT * FROM `felslab` WHERE `Id` = '{0}'", id);
                var query = db.ExecQuery(sql);
                // The connection is closed right after the query; `GetEdgeLoops` and
                // `GetOpenings`, called below, open it again themselves.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // A null query result yields null; otherwise the first row is read.
                if (query == null)
                {
                    return null;
                }
                double thick = Convert.ToDouble(query.Rows[0]["厚度"]);
                int stId = Convert.ToInt32(query.Rows[0]["活荷载"]);
                int mode = Convert.ToInt32(query.Rows[0]["板模式"]);
                // The object initializer sets `mId` and `mDatabase` after construction, which
                // later `UpdateToDb`, `RemoveFromDb` and the path properties rely on.
                var slab = new DbSlab(Convert.ToInt32(query.Rows[0]["项目ID"]), stId, mode, thick, GetEdgeLoops(id, db), GetOpenings(id, db))
                {
                    mId = id,
                    mDatabase = db
                };
                return slab;
            }
            catch (Exception e)
            {
                // On any error the connection is closed if open, then the exception is rethrown to
                // the caller.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<DbSlab> GetFromDB(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                var result = new List<DbSlab>();

                // For every slab row, two more queries run for the link tables, plus one child
                // load per linked edge loop and opening.
                string sql = string.Format("SELECT * FROM `felslab`");
                var query = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (query == null)
                {
                    // Returns an empty list on a null result, whereas the single-id overload
                    // returns null.
                    return result;
                }
                for (int i = 0; i < query.Rows.Count; ++i)
                {
                    int id = Convert.ToInt32(query.Rows[i]["Id"]);
                    double thick = Convert.ToDouble(query.Rows[i]["厚度"]);
                    int stId = Convert.ToInt32(query.Rows[i]["活荷载"]);
                    int mode = Convert.ToInt32(query.Rows[i]["板模式"]);
                    var slab = new DbSlab(Convert.ToInt32(query.Rows[i]["项目ID"]), stId, mode, thick,
                        GetEdgeLoops(id, db), GetOpenings(id, db));
                    slab.mId = id;
                    slab.mDatabase = db;
                    result.Add(slab);
                }
                return result;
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Clear(DbProject project)
        {
            // `GetByProject` loads each slab with its edge loop and openings, so each
            // `RemoveFromDb` call can also remove those children.
            foreach (var item in GetByProject(project))
            {
                item.RemoveFromDb();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<DbSlab> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }

                var result = new List<DbSlab>();

                // Only rows whose `项目ID` equals the project's id are selected.
                string sql = string.Format("SELECT * FROM `felslab` WHERE `项目ID`='{0}'", project.Id);
                var query = project.Database.ExecQuery(sql);
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }

                // Both a null result and zero rows give an empty list.
                if (query == null || query.Rows.Count <= 0)
                {
                    return result;
                }

                for (int i = 0; i < query.Rows.Count; ++i)
                {
                    int id = Convert.ToInt32(query.Rows[i]["Id"]);
                    double thick = Convert.ToDouble(query.Rows[i]["厚度"]);
                    int stId = Convert.ToInt32(query.Rows[i]["活荷载"]);
                    int mode = Convert.ToInt32(query.Rows[i]["板模式"]);
                    var slab = new DbSlab(Convert.ToInt32(query.Rows[i]["项目ID"]), stId, mode, thick,
                        GetEdgeLoops(id, project.Database), GetOpenings(id, project.Database));
                    slab.mId = id;
                    // Every slab in the result shares the project's database object.
                    slab.mDatabase = project.Database;
                    result.Add(slab);
                }
                return result;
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
        /// Returns null when the slab has no edge loop link row; when there are several, only the
        /// first row's `边环ID` is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DbEdgeLoop GetEdgeLoops(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string sql = string.Format("SELECT * FROM `felslabedgeloop` WHERE `板ID`='{0}'", id);
                var query = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (query == null || query.Rows.Count <= 0)
                {
                    return null;
                }
                // The connection is already closed here; `DbEdgeLoop.GetFromDB` receives the same
                // database and handles it itself.
                return DbEdgeLoop.GetFromDB(Convert.ToInt32(query.Rows[0]["边环ID"]), db);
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<DbOpening> GetOpenings(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                var openings = new List<DbOpening>();
                string sql = string.Format("SELECT * FROM `felslabopening` WHERE `板ID`='{0}'", id);
                var query = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // One opening is loaded per link row, in the order the rows come back.
                for (int i = 0; i < query.Rows.Count; ++i)
                {
                    var opening = DbOpening.GetFromDB(Convert.ToInt32(query.Rows[i]["洞口ID"]), db);
                    openings.Add(opening);
                }
                return openings;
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
        /// The order matters: the slab row must exist and its id be known before any link row can
        /// name it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // The insert writes mRac to 活荷载 and mRst to 板模式. Id is not in the column list; it
                // comes from the database.
                string sql = string.Format(CultureInfo.InvariantCulture, "INSERT INTO `felslab` (`项目ID`,`活荷载`,`板模式`,`厚度`) \n" +
                                            "VALUES ('{0}','{1}','{2}','{3}')",
                                            this.mProject, this.mRac, this.mRst, this.mThick);
                db.ExecuteCommand(sql);
                this.mDatabase = db;
                string command = string.Format("SELECT LAST_INSERT_ID()");
                var query = db.ExecQuery(command);
                this.mId = Convert.ToInt32(query.Rows[0][0]);
                this.mDatabase = db;

                // The child is added first so that `mEdgeLoop.Id` is available for the link row.
                if (this.mEdgeLoop != null)
                {
                    this.mEdgeLoop.AddToDb(db);
                    // Reopened because the child's `AddToDb` may have closed the shared
                    // connection.
                    if (db.Connection.State == ConnectionState.Closed)
                    {
                        db.Connection.Open();
                    }
                    // This link insert uses command parameters through the
                    // `DbRoomInfo.AddParameter` helper, unlike the other statements in this class.
                    DbCommand command3 = db.Connection.CreateCommand();
                    command3.CommandText = "INSERT INTO `felslabedgeloop`(`板ID`,`边环ID`) VALUES(@SlabId, @LoopId)";
                    DbRoomInfo.AddParameter(command3, "@SlabId", this.Id);
                    DbRoomInfo.AddParameter(command3, "@LoopId", this.mEdgeLoop.Id);
                    command3.ExecuteNonQuery();
                }

                // Each opening is inserted, then linked to this slab by its new id. An empty list
                // adds nothing.
                foreach (var op in this.mOpeningList)
                {
                    op.AddToDb(db);
                    if (db.Connection.State == ConnectionState.Closed)
                    {
                        db.Connection.Open();
                    }
                    string command2 = string.Format("INSERT INTO `felslabopening`(`板ID`,`洞口ID`)\n"
                                                    + "VALUES('{0}','{1}')", this.Id, op.Id);
                    db.ExecuteCommand(command2);
                }

                // Closes the connection once the slab, its edge loop, its openings and all link
                // rows have been written.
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
        /// Rewrites only the four `felslab` columns of the row with this `Id`. The edge loop, the
        /// openings and their link rows are left as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateToDb()
        {
            try
            {
                if (this.Database.Connection.State == ConnectionState.Closed)
                {
                    this.Database.Connection.Open();
                }
                string sql = string.Format(CultureInfo.InvariantCulture, "UPDATE `felslab`\n" +
                                            "SET `项目ID`='{0}',`活荷载`='{1}',`板模式`='{2}',`厚度`='{3}'\n" +
                                            "WHERE `Id` = '{4}'",
                                            this.mProject, this.mRac, this.mRst, this.mThick, this.Id);
                this.Database.ExecuteCommand(sql);
                if (this.Database.Connection.State == ConnectionState.Open)
                {
                    this.Database.Connection.Close();
                }
            }
            catch (Exception e)
            {
                if (this.Database.Connection.State == ConnectionState.Open)
                {
                    this.Database.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// Removes the slab row, its link rows and then the linked edge loop and openings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RemoveFromDb()
        {
            if (this.Database.Connection.State == ConnectionState.Closed)
            {
                this.Database.Connection.Open();
            }
            // The three DELETE statements run in this transaction. The child RemoveFromDb calls
            // run after the commit, outside the transaction, as they may close the connection.
            using (var transaction = this.Database.StartTransaction())
            {
                try
                {
                    string sql = string.Format("DELETE FROM `felslab` WHERE `Id` = '{0}'", this.Id);

                    this.Database.ExecuteCommand(sql, transaction);

                    if (this.Database.Connection.State == ConnectionState.Closed)
                    {
                        this.Database.Connection.Open();
                    }
                    string command3 = string.Format("DELETE FROM `felslabedgeloop` WHERE `板ID`='{0}'", this.Id);
                    this.Database.ExecuteCommand(command3, transaction);

                    foreach (var item in this.OpeningList)
                    {
                        if (this.Database.Connection.State == ConnectionState.Closed)
                        {
                            this.Database.Connection.Open();
                        }
                        // The same statement runs once per opening. The first run deletes every
                        // opening link of this slab, and later runs match nothing. With no
                        // openings, no delete is issued for this table.
                        string command1 = string.Format("DELETE FROM `felslabopening` WHERE `板ID`='{0}'", this.Id);
                        this.Database.ExecuteCommand(command1, transaction);
                    }
                    // Reopened if it was closed, as Commit needs the open connection.
                    if (this.Database.Connection.State == ConnectionState.Closed)
                    {
                        this.Database.Connection.Open();
                    }
                    transaction.Commit();
                    if (this.Database.Connection.State == ConnectionState.Open)
                    {
                        this.Database.Connection.Close();
                    }
                }
                catch (Exception e)
                {
                    // Rollback, like Commit, needs an open connection, so it is reopened before
                    // the rollback and closed after it.
                    if (this.Database.Connection.State == ConnectionState.Closed)
                    {
                        this.Database.Connection.Open();
                    }
                    transaction.Rollback();
                    if (this.Database.Connection.State == ConnectionState.Open)
                    {
                        this.Database.Connection.Close();
                    }
                    throw e;
                }
            }
            // These child removals run only after a successful commit. An error here propagates
            // with the slab and link rows already deleted.
            if (this.mEdgeLoop != null)
            {
                this.mEdgeLoop.RemoveFromDb();
            }
            foreach (var item in this.OpeningList)
            {
                item.RemoveFromDb();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Labels `mRst` as `板模式` and `mRac` as `活荷载`, matching the columns they are stored in.
            return string.Format("板模式:{0},活荷载:{1}", mRst.ToString(), mRac.ToString());
        }
        #endregion
    }
}
