/*
 * Stores a single edge, made of two endpoints and a bulge value, as one row of the edge table.
 * GetFromDB loads a row by Id, and AddToDb inserts a row and records its new Id and database.
 * UpdateToDb and RemoveFromDb then act on that Id, opening the shared connection only when it is
 * closed and closing it afterward or on failure. Remove deletes through a caller's transaction and
 * leaves connection handling to the caller.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using System.Data;
using System.Data.Common;
using System.Globalization;
using DataBase;

namespace DBService
{
    public class DbEdge:DbObject
    {
        #region Field
        XYZ m_StartPt;//起始点
        XYZ m_EndPt;//终点
        double m_Bulge;//凸度
        #endregion


        #region Property
        [DisplayName(("起点"))]
        [Category("属性")]
        [Description("起点")]
        public XYZ StartPt
        {
            get { return m_StartPt; }
            set { m_StartPt = value; }
        }

        [DisplayName("终点")]
        [Category("属性")]
        [Description("终点")]
        public XYZ EndPt
        {
            get { return m_EndPt; }
            set { m_EndPt = value; }
        }       

        [DisplayName("凸度")]
        [Category("属性")]
        [Description("凸度")]
        public double Bulge
        {
            get { return m_Bulge; }
            set { m_Bulge = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Id and database stay unset until GetFromDB or AddToDb fills them.
        /// </summary>
        public DbEdge(XYZ startPt, XYZ endPt, double bulge)
        {
            m_StartPt = startPt;
            m_EndPt = endPt;
            m_Bulge = bulge;
        }
        #endregion
       
        #region Methods
     
        /// <summary>
        /// Expects the row to exist; with no matching row, reading Rows[0] throws, and the
        /// exception reaches the caller after the connection is closed.
        /// </summary>
        public static DbEdge GetFromDB(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string sql = string.Format("select * from edge where Id={0};", id);
                DataTable dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                // Points are rebuilt from three separate columns each, e.g. StartPtX = 1, StartPtY
                // = 2, StartPtZ = 0 gives XYZ(1, 2, 0).
                XYZ startPt = new XYZ(Convert.ToDouble(dt.Rows[0]["StartPtX"]), Convert.ToDouble(dt.Rows[0]["StartPtY"]), Convert.ToDouble(dt.Rows[0]["StartPtZ"]));
                XYZ endPt = new XYZ(Convert.ToDouble(dt.Rows[0]["EndPtX"]), Convert.ToDouble(dt.Rows[0]["EndPtY"]), Convert.ToDouble(dt.Rows[0]["EndPtZ"]));
                double bulge = Convert.ToDouble(dt.Rows[0]["Bulge"]);
                DbEdge retVal = new DbEdge(startPt, endPt, bulge);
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
        /// After this call the object carries the new row Id and the database, so UpdateToDb and
        /// RemoveFromDb can target the inserted row.
        /// </summary>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // Numbers go into the SQL text in the invariant culture's format, so the decimal
                // separator is always a point.
                string sql = string.Format(CultureInfo.InvariantCulture, "insert into edge (StartPtX, StartPtY, StartPtZ, EndPtX, EndPtY, EndPtZ, Bulge) " +
                    "values ({0}, {1}, {2}, {3}, {4}, {5}, {6});", m_StartPt.X, m_StartPt.Y, m_StartPt.Z, m_EndPt.X, m_EndPt.Y, m_EndPt.Z, m_Bulge);
                db.ExecuteCommand(sql);
                this.mDatabase = db;

                // LAST_INSERT_ID is per connection, so it must run on the same open connection as
                // the insert to return this row's Id.
                string sql2 = string.Format("select LAST_INSERT_ID();");
                DataTable dt = db.ExecQuery(sql2);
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
        /// Rewrites all seven value columns for the row with this Id; Database must already be set
        /// by GetFromDB or AddToDb.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (this.Database.Connection.State == ConnectionState.Closed)
                {
                    this.Database.Connection.Open();
                }
               string sql=string.Format(CultureInfo.InvariantCulture, "update edge set StartPtX={0}, StartPtY={1}, StartPtZ={2}, " +
                     "EndPtX={3}, EndPtY={4}, EndPtZ={5}, Bulge={6} where Id={7};",
                     m_StartPt.X, m_StartPt.Y, m_StartPt.Z, m_EndPt.X, m_EndPt.Y, m_EndPt.Z, m_Bulge, this.Id);
                Database.ExecuteCommand(sql);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
             catch(Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }

                throw ex;
            }
        }

        /// <summary>
        /// Opens and closes the connection itself, unlike Remove, which works inside a caller's
        /// transaction.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (this.Database.Connection.State == ConnectionState.Closed)
                {
                    this.Database.Connection.Open();
                }
               
                string sql = string.Format("Delete from edge where Id={0};", this.Id);
                this.Database.ExecuteCommand(sql);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            
            }
             catch(Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }

                throw ex;
            }
        }
      
       
        /// <summary>
        /// Sends the delete through the given transaction without opening or closing the
        /// connection, so the caller must have it open, and whether the row is finally removed
        /// depends on the caller committing.
        /// </summary>
        public void Remove(DbTransaction tr)
        {
            try
            {
                string sqlline = string.Format("Delete from edge where Id={0};", Id);
                Database.ExecuteCommand(sqlline, tr);
            }
            catch(Exception ex)
            {
                // Nothing is closed on failure, since the connection and transaction stay with the
                // caller.
                throw ex;
            }
        }
        #endregion
    }
}
