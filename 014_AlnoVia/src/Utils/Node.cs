/*
 * Keeps a point with the poles attached to it, and orders or searches that list. The sort methods
 * order poles with AngleComparer around the node's position, ClockwiseSortElements reversing that
 * order, and RemoveEdge re-sorts with AnticlockwiseSortElements after removing.
 * FindLinkPoleWithOtherNode's answer depends on whichever order the list currently has, so a sort
 * should run first when direction matters.
 */
using NorvaDor;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
namespace AlnoVia.Utils
{
    public class Node
    {
        XYZ position;
        List<Pole> poleList;
        public enum SearchType { _Anticlockwise, _Clockwise }
        public XYZ Position => position;

        public List<Pole> PoleList => poleList;

        /// <summary>
        /// 添加Pole
        /// </summary>
        /// <param name="pole"></param>
        public void AddPole(Pole pole)
        {
            // Appends without sorting; the order stays as added until a sort method or RemoveEdge
            // runs.
            poleList.Add(pole);
        }
        /// <summary>
        /// 移除第index条边
        /// </summary>
        /// <param name="index"></param>
        public void RemoveEdge(int index)
        {
            // Out-of-range indices do nothing.
            if (index >= 0 && index < poleList.Count)
            {
                poleList.RemoveAt(index);
                AnticlockwiseSortElements();
            }
        }
        /// <summary>
        /// 将基于节点的elements以逆时针排序
        /// </summary>
        public void AnticlockwiseSortElements()
        {
            poleList.Sort(new AngleComparer(position, 0.0));
        }
        /// <summary>
        /// 将基于节点的elements以顺时针排序
        /// </summary>
        public void ClockwiseSortElements()
        {
            poleList.Sort(new AngleComparer(position, 0.0));
            poleList.Reverse();
        }

        /// <summary>
        /// 查找this node的pole的从ot指向this的
        /// </summary>
        /// <param name="ptOtherNode"></param>
        /// <param name="searchType"></param>
        /// <returns></returns>
        public int FindLinkPoleWithOtherNode(XYZ ptOtherNode, SearchType searchType)
        {
            // Collects every pole whose CurEndPoint for this position lies within 0.032 of
            // ptOtherNode by Geometry.IsEqual; -1 when none. Example: matches at 1 and 3 give 1
            // for _Clockwise and 3 otherwise.
            List<int> selectIndexs = new List<int>();
            for (int i = 0; i < poleList.Count; i++)
            {
                XYZ otherPoint = poleList[i].CurEndPoint(position);
                if (otherPoint != null && Geometry.IsEqual(ptOtherNode, otherPoint, 0.032))
                    selectIndexs.Add(i);
            }
            if (selectIndexs.Count < 1)
                return -1;
            if (searchType == SearchType._Clockwise)
                return selectIndexs[0];
            return selectIndexs[selectIndexs.Count - 1];
        }

        // 复制构造函数
        public Node(Node rhs)
        {
            poleList = new List<Pole>();
            position = rhs.position;
            // The list is copied from rhs, so adding, removing or sorting poles on one node does
            // not change the other.
            poleList = new List<Pole>(rhs.poleList);
        }

        public Node(XYZ ptPosition, List<Pole> poleList)
        {
            this.poleList = new List<Pole>();
            position = ptPosition;
            // The caller's list is stored itself, not copied, so changes made through either
            // reference show in both.
            this.poleList = poleList;
        }
    }


}
