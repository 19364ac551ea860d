/*
 * Models a 2D connection point that holds the poles meeting at it and orders them by direction
 * around its position. AngleComparerByNode sorts poles by the angle each makes at the node and
 * breaks ties by winding. RemoveEdge re-sorts anticlockwise after each removal.
 * FindLinkPoleWithOtherNode looks at the poles whose far end matches a given point and picks the
 * one with the smallest or largest winding, so a caller walking the topology can choose which way
 * to turn at the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using System.Windows.Forms;
using NorvaDor;

namespace TopologySearch
{
    /// <summary>
    /// 接続点を定義
    /// </summary>
    public class Node2D
    {
        /// <summary>
        /// Set only by the constructors; the comparer measures every pole angle from this point.
        /// </summary>
        private XYZ m_Position = null;
        private List<Pole2D> m_PoleList = new List<Pole2D>();
        public XYZ Position { get { return m_Position; } }
        /// <summary>
        /// Returns the live list, so sorting or edits made through it change the node's order
        /// directly.
        /// </summary>
        public List<Pole2D> PoleList { get { return m_PoleList; } }

        /// <summary>
        /// ポールを追加する
        /// </summary>
        /// <param name="pole"></param>
        public void AddPole(Pole2D pole)
        {
            m_PoleList.Add(pole);
        }

        /// <summary>
        /// 辺を外す
        /// </summary>
        /// <param name="index"></param>
        public void RemoveEdge(int index)
        {
            // Out-of-range indices are ignored and leave the order untouched.
            if (index >= 0 && index < m_PoleList.Count)
            {
                m_PoleList.RemoveAt(index);
                // Re-sorting here means a list previously put in clockwise order comes back
                // anticlockwise after any removal.
                AnticlockwiseSortElements(); // 削除した後に整理する
            }
        }

        /// <summary>
        /// 反時計回りに整理する
        /// </summary>
        public void AnticlockwiseSortElements()
        {
            // The start angle of 0.0 is the reference for Geometry.BetweenTheAngles, and poles
            // with equal angles fall in increasing winding.
            m_PoleList.Sort(new AngleComparerByNode(m_Position, 0.0));
        }

        /// <summary>
        /// 時計回りに整理する
        /// </summary>
        public void ClockwiseSortElements()
        {
            m_PoleList.Sort(new AngleComparerByNode(m_Position, 0.0));
            // Reversing the anticlockwise result also reverses the winding order among poles that
            // share an angle.
            m_PoleList.Reverse();
        }

        /// <summary>
        /// Selects whether FindLinkPoleWithOtherNode returns the match with the smallest or the
        /// largest winding.
        /// </summary>
        public enum SearchType
        {
            _Anticlockwise,     // 反時計回りに
            _Clockwise         // 時計回りに
        }

        /// <summary>
        /// もう一方の端点がptOtherと一致する要素を検索する
        /// </summary>
        /// <param name="ptOtherNode"></param>
        /// <returns></returns>
        public int FindLinkPoleWithOtherNode(XYZ ptOtherNode, SearchType searchType)
        {
            // 1.端点がptOtherNodeと一致するポールを検索する
            List<int> poleIndexList = new List<int>();
            for (int i = 0; i < this.m_PoleList.Count; i++)
            {
                // Poles where CurEndPoint yields null are skipped, and matching uses the
                // XYZComparer.Epsilon tolerance rather than exact equality.
                XYZ other = m_PoleList[i].CurEndPoint(m_Position);
                if (other != null && NorvaDor.Geometry.IsEqual(ptOtherNode, other, NorvaDor.XYZComparer.Epsilon))
                {
                    poleIndexList.Add(i);
                }
            }

            // 2.もしくは１個、あるいは合致するポールがない場合はそのまま返す
            if (poleIndexList.Count < 1) return -1;

            if (poleIndexList.Count == 1) return poleIndexList[0];

            // 3.もし、一致するポールが２個以上存在する場合は・・・
            int nMinIndex = -1;
            int nMaxIndex = -1;
            // The running minimum and maximum start at the extremes, so the first candidate's
            // winding takes their place.
            double minValue = double.MaxValue;
            double maxValue = double.MinValue;

            foreach (int i in poleIndexList)
            {
                double winding = 0.0;
                m_PoleList[i].GetWinding(m_Position, ref winding);

                if( Geometry.LessThan(winding, minValue) )
                {
                    minValue = winding;
                    nMinIndex = i;
                }

                if (Geometry.GreaterThan(winding, maxValue))
                {
                    maxValue = winding;
                    nMaxIndex = i;
                }
            }

            // Example: matches at indices 2 and 5 with windings 0.3 and 1.1 give 2 for
            // _Anticlockwise and 5 for _Clockwise.
            if (searchType == SearchType._Anticlockwise) return nMinIndex;
            else return nMaxIndex;

        }


        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="rhs"></param>
        public Node2D(Node2D rhs)
        {
            this.m_PoleList = new List<Pole2D>();
            this.m_Position = rhs.m_Position;
            // Only rhs's list reference is taken, so this node and rhs share one pole list and
            // edits to either show in both.
            this.m_PoleList = rhs.m_PoleList;

        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ptPosition"></param>
        /// <param name="poleList"></param>
        public Node2D(XYZ ptPosition, List<Pole2D> poleList)
        {
            m_PoleList = new List<Pole2D>();
            m_Position = ptPosition;

            // The node keeps the caller's list itself, so AddPole, RemoveEdge and sorting also
            // change that list.
            m_PoleList = poleList;

        }
    }

    /// <summary>
    /// ポールクラス用の角度比較クラス
    /// </summary>
    public class AngleComparerByNode : System.Collections.Generic.IComparer<Pole2D>
    {
        XYZ m_DStartPos;
        double m_dStartAngle;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ptCurNode"></param>
        /// <param name="referenceStartAngle"></param>
        public AngleComparerByNode(XYZ ptCurNode, double referenceStartAngle)
        {
            m_DStartPos = ptCurNode;
            m_dStartAngle = referenceStartAngle;
        }

        public int Compare(Pole2D lhv, Pole2D rhv)
        {
            double lAngle = 0.0;
            double rAngle = 0.0;

            lhv.GetAngle(m_DStartPos, ref lAngle);
            // Both angles pass through Geometry.BetweenTheAngles with the same reference start
            // angle before they are compared.
            lAngle = Geometry.BetweenTheAngles(m_dStartAngle, lAngle, true);
            rhv.GetAngle(m_DStartPos, ref rAngle);
            rAngle = Geometry.BetweenTheAngles(m_dStartAngle, rAngle, true);

            if (Geometry.IsEqual(lAngle, rAngle))
            {
                // 同じ角度にポールが複数存在している場合は、長さ順に並び替え
                double lWinding = 0.0;
                double rWinding = 0.0;
                lhv.GetWinding(m_DStartPos, ref lWinding);
                rhv.GetWinding(m_DStartPos, ref rWinding);

                // Equal angle and equal winding count as equal, and since List.Sort is unstable
                // such poles may end up in any order.
                if (Geometry.IsEqual(lWinding, rWinding) == true) return 0;
                if (Geometry.LessThan(lWinding, rWinding)) return -1;
                else return 1;

            }
            // Reached only when the angles differ, so this branch returns -1 or 1 and never 0.
            if (lAngle < rAngle) { return -1; }
            else { return 1; }
        }
    }


}
