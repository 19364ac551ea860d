/*
 * Runs model edits inside Revit transactions and finds shortest routes through networks of curves.
 * DoTransaction wraps a caller's delegate in a Transaction or SubTransaction, committing on
 * success and rolling back on failure. For routing, UseGraphCalculater delegates to
 * ShortDistanceCalculater, which turns each curve's two end points into an edge of an
 * UndirectGraph and asks ShortestPath for a route between two points. Routes come back as point
 * lists, and ResultBean or BaseResultBaen can turn such a list into its total length and bound
 * line segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace VelbeNex.TransactionUtility
{
    public class RevitTransactionManger
    {
        /// <summary>
        /// Used when the caller passes a null name; the sub-transaction branch never reads the
        /// name.
        /// </summary>
        private static string DefaultTransactionName = "useTransaction";
        /// <summary>
        /// Returns the delegate's own result after a successful commit, so a delegate that returns
        /// false still has its changes committed. An exception from Start, the delegate or Commit
        /// is handed back through faceException, and the method returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool DoTransaction(Document inputDoc, TransactionWorkDelegate useDelegate,
            object delegateUseValue, out Exception faceException, bool ifIsSubTransaction = false,
            string strUseTransactionName = null)
        {
            // Declared dynamic so the same Start, Commit, HasStarted and RollBack calls reach
            // either Transaction or SubTransaction, bound at runtime.
            dynamic useTransaction = null;
            faceException = null;
            if (strUseTransactionName == null)
            {
                strUseTransactionName = DefaultTransactionName;
            }

            if (ifIsSubTransaction)
            {
                useTransaction = new SubTransaction(inputDoc);
            }
            else
            {
                useTransaction = new Transaction(inputDoc, strUseTransactionName);
            }

            try
            {
                useTransaction.Start();

                bool bResultValue = useDelegate(delegateUseValue);

                useTransaction.Commit();

                return bResultValue;
            }
            catch (Exception ex)
            {
                faceException = ex;
                // If Start itself threw, nothing was opened, so there is nothing to roll back.
                if (useTransaction.HasStarted())
                {
                    useTransaction.RollBack();
                }

                return false;
            }
        }
    }
}

namespace VelbeNex.ShortPathSuite
{
    /// <summary>
    /// Holds a curve with two flags exactly as passed in; nothing in this class reads the flags.
    /// </summary>
    public class BaseCurveBean
    {
        public BaseCurveBean(Curve inputCurve, bool ifCanGo = true, bool ifIsWallLocationCurve = false)
        {
            ThisCurve = inputCurve;
            IfCanGoTag = ifCanGo;
            IfIsWallLocationCurve = ifIsWallLocationCurve;
        }

        public Curve ThisCurve { get; private set; }

        public bool IfCanGoTag { get; private set; }

        public bool IfIsWallLocationCurve { get; private set; }
    }

    public class BaseEndPointPacker
    {
        protected XYZ m_UseEndPoint;
        protected bool m_bIfStartPoint;
        protected object Tag { get; set; }

        public XYZ UseEndPoint
        {
            get { return m_UseEndPoint; }
        }

        public bool IfStartPoint
        {
            get { return m_bIfStartPoint; }
            set { m_bIfStartPoint = value; }
        }

        public BaseEndPointPacker()
        {
        }

        public BaseEndPointPacker(XYZ inputPoint, bool ifIsStartPoint, object inputTag)
        {
            m_UseEndPoint = inputPoint;
            IfStartPoint = ifIsStartPoint;
            Tag = inputTag;
        }

        /// <summary>
        /// Two packers are equal when both hold non-null points that XYZEqualityComparer treats as
        /// equal. Otherwise it falls back to reference equality, and a non-packer or a null point
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            BaseEndPointPacker other = null;
            if (!(obj is BaseEndPointPacker))
            {
                return false;
            }

            other = obj as BaseEndPointPacker;

            if (other == null || other.UseEndPoint == null || UseEndPoint == null)
            {
                return false;
            }

            VelbeNex.RevitObjectCompareUtility.XYZEqualityComparer useComparer =
                new RevitObjectCompareUtility.XYZEqualityComparer();

            if (useComparer.Equals(this.UseEndPoint, other.UseEndPoint))
            {
                return true;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public abstract class BaseResultBaen
    {
        public List<XYZ> LstPoints
        {
            get { return m_lstPoints; }
        }

        public double Distance
        {
            get { return m_dDistance; }
            protected set { m_dDistance = value; }
        }

        protected List<XYZ> m_lstPoints;
        protected double m_dDistance;

        /// <summary>
        /// Builds one line per consecutive pair of points and skips pairs that are almost equal,
        /// since Line.CreateBound rejects zero-length lines. For example, [A, A, B] yields the
        /// single line A–B. LstPoints must not be null.
        /// </summary>
        public List<Line> GetLines()
        {
            List<Line> lstResult = new List<Line>();
            for (int i = 0; i < LstPoints.Count - 1; i++)
            {
                if (!LstPoints[i].IsAlmostEqualTo(LstPoints[i + 1]))
                {
                    lstResult.Add(Line.CreateBound(LstPoints[i], LstPoints[i + 1]));
                }
            }

            return lstResult;
        }

        /// <summary>
        /// Sums the lengths of consecutive segments. For null, empty or one-point input it returns
        /// -1 rather than 0. For example, (0,0,0), (3,4,0), (3,4,2) gives 5 + 2 = 7.
        /// </summary>
        public static double CalculateDistance(List<XYZ> input)
        {
            double dResult = -1;
            if (input == null || input.Count == 0 || 1 == input.Count)
            {
                return dResult;
            }

            dResult = 0;
            for (int i = 0; i < input.Count - 1; i++)
            {
                dResult = dResult + input[i].DistanceTo(input[i + 1]);
            }

            return dResult;
        }
    }

    public class ResultBean : BaseResultBaen
    {
        public BaseEndPointPacker StartPoint
        {
            get { return m_StartPoint; }
            protected set { m_StartPoint = value; }
        }

        public BaseEndPointPacker EndPoint
        {
            get { return m_EndPoint; }
            protected set { m_EndPoint = value; }
        }

        private BaseEndPointPacker m_StartPoint;
        private BaseEndPointPacker m_EndPoint;

        public ResultBean(BaseEndPointPacker startPoint, BaseEndPointPacker endPoint, List<XYZ> lstPoints)
        {
            m_StartPoint = startPoint;
            m_EndPoint = endPoint;
            m_lstPoints = lstPoints;
            // The distance is computed once here; later edits to the list through LstPoints do not
            // update it.
            this.m_dDistance = BaseResultBaen.CalculateDistance(this.m_lstPoints);
        }
    }

    public class ShortDistanceCalculater
    {
        private UndirectGraph m_Graph;
        private ShortestPath m_ShortestPath;

        /// <summary>
        /// 计算最短路方法
        /// 返回该方法下可接受的最短的路径组成的所有点List
        /// </summary>
        /// <param name="allRunWay">所有可行走路径</param>
        /// <returns>最短路径的点集，找不到路径时返回null</returns>
        public List<XYZ> CalculateShortPath(XYZ startPoint, XYZ endPoint, List<Curve> allRunWay)
        {
            List<XYZ> shortPath = null;
            // Each call rebuilds the graph and path solver from scratch, so nothing carries over
            // between calls.
            m_Graph = new UndirectGraph();
            foreach (Curve curve in allRunWay)
            {
                // Only the two end points of each curve become an edge; the curve's shape between
                // them is not passed to the graph.
                m_Graph.AddEdge(curve.GetEndPoint(0), curve.GetEndPoint(1), null);
            }

            m_ShortestPath = new ShortestPath(m_Graph);

            List<ElementId> ids = null;
            // Any result other than eOK makes this method return null. The element ids from the
            // route are not used.
            if (m_ShortestPath.RouteShortestPath(startPoint, endPoint, out ids, out shortPath) == RouteResult.eOK)
            {
                return shortPath;
            }

            return null;
        }
    }

    public class UseGraphCalculater
    {
        protected ShortDistanceCalculater m_CoreCaculater;

        /// <summary>
        /// Returns false for both a null and an empty route, so a true result always comes with at
        /// least one point.
        /// </summary>
        public bool TryCalculateShortestPath(XYZ startPoint, XYZ endPoint, List<Curve> lstCurves,
            out List<XYZ> shortPath)
        {
            shortPath =
                this.m_CoreCaculater.CalculateShortPath(startPoint, endPoint, lstCurves);

            if (shortPath == null || shortPath.Count == 0)
            {
                return false;
            }

            return true;
        }

        public UseGraphCalculater()
        {
            this.m_CoreCaculater = new ShortDistanceCalculater();
        }
    }

    /// <summary>
    /// Pairs a point with an integer exactly as given; nothing here reads or checks the integer.
    /// </summary>
    public class XYZPoint
    {
        public XYZPoint(XYZ inputPoint, int nInputIndex)
        {
            this.point = inputPoint;
            this.nFlag = nInputIndex;
        }

        public XYZ point { get; private set; }
        public int nFlag { get; private set; }
    }
}
