/*
 * Represents a boundary as an ordered list of DbEdge objects and exposes that list through IList
 * so callers can edit it in place. AddToDb stores each edge through its own AddToDb, then writes a
 * loopinfo row linking that edge to a new loop id. GetFromDB reads edge ids from edgeloop and
 * loads each edge, and RemoveFromDb deletes the edges and then the edgeloop rows. Each database
 * method opens the connection if it is closed and closes it again on both success and failure.
 * Static factories build rectangle and circle loops in the plane of a given point's Z.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Data;
using DataBase;

namespace DBService
{
    /// <summary>
    /// 一个边界由多个DbEdge组成
    /// </summary>
    public class DbEdgeLoop : DbObject, IList<DbEdge>
    {
        /// <summary>
        /// The constructor that takes a list keeps that same list instance, so later changes to the
        /// caller's list show up in this loop.
        /// </summary>
        private List<DbEdge> mDbEdgeList = new List<DbEdge>();
        public DbEdgeLoop(List<DbEdge> edgeList)
        {
            mDbEdgeList = edgeList;
        }

        public DbEdgeLoop()
        {
            mDbEdgeList = new List<DbEdge>();
        }

        public override string ToString()
        {
            string result = "";
            // Output is the start point of the first edge, then one segment for each edge's end
            // point; a rectangle gives 1 + 4 = 5 segments, and an empty loop throws on index 0.
            result = string.Format("P0X={0},P0Y={1},P0Z={2},bulge={3};",
                     mDbEdgeList[0].StartPt.X, mDbEdgeList[0].StartPt.Y, mDbEdgeList[0].StartPt.Z, mDbEdgeList[0].Bulge);
            for (int i = 0; i < mDbEdgeList.Count; i++)
            {
                result += string.Format("X={0},Y={1},Z={2},bulge={3};",
                        mDbEdgeList[i].EndPt.X, mDbEdgeList[i].EndPt.Y, mDbEdgeList[i].EndPt.Z, mDbEdgeList[i].Bulge);
            }
            return result;
        }

        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // The new loop id is the current maximum plus one, so a maximum of 7 gives 8. On
                // an empty table the query returns a DBNull, Convert.ToInt32 throws, the inner
                // catch swallows it, and the id stays 0.
                string strSql = string.Format("select max(loopid) from loopinfo");
                System.Data.DataTable dt = db.ExecQuery(strSql);
                int nLoopId = 0;
                if (dt != null && dt.Rows.Count > 0)
                {
                    try
                    {
                        nLoopId = Convert.ToInt32(dt.Rows[0][0]) + 1;
                    }
                    catch (Exception exp)
                    {

                    }
                }
                foreach (var dbEdge in mDbEdgeList)
                {
                    // The edge is saved first so that dbEdge.Id holds its stored id for the link
                    // row; the connection is then reopened if the edge's write left it closed.
                    dbEdge.AddToDb(db);
                    if (db.Connection.State == ConnectionState.Closed)
                    {
                        db.Connection.Open();
                    }
                    strSql = string.Format("INSERT INTO loopinfo (EdgeId,LoopId) VALUES ( {0}, {1} )", dbEdge.Id, nLoopId);
                    db.ExecuteCommand(strSql);
                }
                // mId and mDatabase are set only after every edge and link row is written; on
                // failure the loop keeps its earlier values.
                mId = nLoopId;
                mDatabase = db;
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
            }
            catch (Exception exp)
            {
                // The connection is closed and the exception rethrown; rows written before the
                // failure stay in the database, because this code uses no transaction.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw exp;
            }
        }

        public override void UpdateToDb()
        {
            throw new NotSupportedException();
        }

        public override void RemoveFromDb()
        {
            try
            {
                // Each edge deletes its own record first; after that, the edgeloop rows for this
                // loop's id are removed.
                foreach (var edge in mDbEdgeList)
                {
                    edge.RemoveFromDb();
                }

                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                string strSql = string.Format("delete from edgeloop where id = {0}", this.Id);
                Database.ExecuteCommand(strSql);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception exp)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw exp;
            }
        }
        /// <summary>
        /// 创建一个垂直于Z轴且长宽平行于XY轴的矩形框
        /// </summary>
        public static DbEdgeLoop CreatetRectLoop(XYZ xyz, double dWidth, double dHeigh)
        {
            // Example: center (0,0,5), width 4 and height 2 give corners (-2,-1,5), (2,-1,5),
            // (2,1,5) and (-2,1,5). The edges then run left-down to left-up to right-up to
            // right-down and back, which is clockwise seen from +Z, each with bulge 0.
            XYZ ptLeftDown = new XYZ(xyz.X - dWidth / 2, xyz.Y - dHeigh / 2, xyz.Z);
            XYZ ptRightDown = new XYZ(xyz.X +dWidth / 2, xyz.Y - dHeigh / 2, xyz.Z);
            XYZ ptRightUp = new XYZ(xyz.X + dWidth / 2, xyz.Y + dHeigh / 2, xyz.Z);
            XYZ ptLeftUp = new XYZ(xyz.X - dWidth / 2, xyz.Y + dHeigh / 2, xyz.Z);
            return new DbEdgeLoop(new List<DbEdge> { new DbEdge(ptLeftDown, ptLeftUp, 0), new DbEdge(ptLeftUp, ptRightUp, 0),
                new DbEdge(ptRightUp, ptRightDown, 0), new DbEdge(ptRightDown, ptLeftDown, 0)
            });
        }

        public static DbEdgeLoop CreateCircleLoop(XYZ xyz, double dDiameter)
        {
            List<DbEdge> dbEdges = new List<DbEdge>();
            // The circle is two edges along the ends of a horizontal diameter, each with bulge 1;
            // for example, center (0,0,0) with diameter 10 uses (-5,0,0) and (5,0,0).
            XYZ ptLeft = new XYZ(xyz.X - dDiameter / 2, xyz.Y, xyz.Z);
            XYZ ptRight = new XYZ(xyz.X + dDiameter / 2, xyz.Y, xyz.Z);
            dbEdges.Add(new DbEdge(ptLeft, ptRight, 1));
            dbEdges.Add(new DbEdge(ptRight, ptLeft, 1));
            return new DbEdgeLoop(dbEdges);
        }

        public static DbEdgeLoop GetFromDB(int EdgeLoopId, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                List<DbEdge> edgeList = new List<DbEdge>();
                // The connection is closed before the edges load, and each DbEdge.GetFromDB call
                // receives the same db.
                string strSql = string.Format("select EdgeId from edgeloop where id = {0}", EdgeLoopId);
                System.Data.DataTable dt = db.ExecQuery(strSql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // Null is returned only when the query gives no table; a query with no rows gives
                // a loop with no edges.
                if (dt == null)
                {
                    return null;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var dbEdge = DbEdge.GetFromDB(Convert.ToInt32(dt.Rows[i]["EdgeId"]),db);
                    edgeList.Add(dbEdge);
                }
                // Setting mId and mDatabase lets the loaded loop's instance methods work against
                // the same row and database.
                return new DbEdgeLoop(edgeList) { mId=EdgeLoopId,mDatabase=db};
            }
            catch (Exception exp)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw exp;
            }
        }

        public int IndexOf(DbEdge item)
        {
            return mDbEdgeList.IndexOf(item);
        }

        public void Insert(int index, DbEdge item)
        {
            mDbEdgeList.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            mDbEdgeList.RemoveAt(index);
        }

        public DbEdge this[int index]
        {
            get
            {
                return mDbEdgeList[index];
            }
            set
            {
                mDbEdgeList[index] = value;
            }
        }

        public void Add(DbEdge item)
        {
            mDbEdgeList.Add(item);
        }
        /// <summary>
        /// 增加把outline里的edge融合到this里去
        /// </summary>
        public void AddLoop(DbEdgeLoop DbLoop)
        {
            // Appends the other loop's edges in their order; the same DbEdge instances are now
            // held by both loops.
            foreach (var edge in DbLoop)
            {
                mDbEdgeList.Add(edge);
            }
        }

        public void Clear()
        {
            mDbEdgeList.Clear();
        }

        public bool Contains(DbEdge item)
        {
            return mDbEdgeList.Contains(item);
        }

        public void CopyTo(DbEdge[] array, int arrayIndex)
        {
            mDbEdgeList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return mDbEdgeList.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public bool Remove(DbEdge item)
        {
            return mDbEdgeList.Remove(item);
        }

        public IEnumerator<DbEdge> GetEnumerator()
        {
            return mDbEdgeList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mDbEdgeList.GetEnumerator();
        }
    }
}
