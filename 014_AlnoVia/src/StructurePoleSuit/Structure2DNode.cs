/*
 * Keeps a point together with the poles that meet at it, plus circular neighbor lookups over that
 * list. AnticlockwiseSortElements orders the list around the position, after which the previous
 * and next lookups give the adjacent poles around the node, wrapping at both ends. Removing one
 * index re-sorts the list; removing several does not. Poles are found either by SameAs or by their
 * far end position through CurOutNodePosition.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace AlnoVia.StructurePoleSuit
{
    //用于量化计算墙的偏移、打断和结合的节点类型定义
    public class Structure2DNode
    {
        private XYZ _Position;
        private List<Structure2DPole> _PoleList;
        private String _Tag;

        /// <summary>
        /// 节点位置
        /// </summary>
        public XYZ Position
        {
            get
            {
                return _Position;
            }
            set { _Position = value; }
        }

        /// <summary>
        /// 标注
        /// </summary>
        public String Tag
        {
            get
            {
                return _Tag;
            }
            set { _Tag = value; }
        }

        /// <summary>
        /// 查询当前节点的边组
        /// </summary>
        public List<Structure2DPole> PoleList
        {
            get { return _PoleList; }
        }


        /// <summary>
        /// 添加一个边到节点组
        /// </summary>
        public void AddPole(Structure2DPole pole)
        {
            // No duplicate check and no re-sort; the anticlockwise order holds only after
            // AnticlockwiseSortElements runs again.
            _PoleList.Add(pole);
        }

        /// <summary>
        /// 根据索引，移除一条边
        /// </summary>
        public void RemoveEdge(int index)
        {
            // Out-of-range indices are ignored without error.
            if (index >= 0 && index < _PoleList.Count)
            {
                _PoleList.RemoveAt(index);
                //重新对剩下的边组元素进行排序
                AnticlockwiseSortElements();
            }
        }

        /// <summary>
        /// 根据索引序列，移除多条边
        /// </summary>
        public void RemoveSortEdges(List<int> indexList)
        {
            // Removing from the last listed index down keeps earlier indices valid, which holds
            // only when indexList is ascending; the list is not re-sorted afterwards.
            for (int i = indexList.Count - 1; i >= 0; --i)
            {
                int index = indexList[i];
                if (index >= 0 && index < _PoleList.Count)
                {
                    _PoleList.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// 根据索引读取对应的边
        /// </summary>
        public Structure2DPole GetPoleByIndex(int index)
        {
            if (index >= 0 && index < _PoleList.Count)
            {
                return _PoleList[index];
            }

            // Null signals an out-of-range index.
            return null;
        }


        /// <summary>
        /// 根据索引读取前一条边
        /// </summary>
        public Structure2DPole GetPreviusPoleByIndex(int index)
        {
            if (index >= 0 && index < _PoleList.Count)
            {
                // Index 0 wraps to the last pole, so with poles A, B, C the previous of A is C.
                if (index == 0)
                {
                    return _PoleList[_PoleList.Count - 1];
                }
                else
                {
                    return _PoleList[index - 1];
                }
            }

            return null;
        }

        /// <summary>
        /// 根据索引读取后一条边
        /// </summary>
        public Structure2DPole GetNextPoleByIndex(int index)
        {
            if (index >= 0 && index < _PoleList.Count)
            {
                // The last index wraps to 0, so with poles A, B, C the next of C is A.
                if (index == _PoleList.Count - 1)
                {
                    return _PoleList[0];
                }
                else
                {
                    return _PoleList[index + 1];
                }
            }

            return null;
        }

        /// <summary>
        /// 确保当前边组、由小到大按对应角度逆时针排序
        /// </summary>
        public void AnticlockwiseSortElements()
        {
            // Struture2DPoleComparer receives the node position and 0.0; the ordering itself is
            // defined in that comparer.
            _PoleList.Sort(new Struture2DPoleComparer(_Position, 0.0));
        }

        /// <summary>
        /// 查找过节点与另外节点相连的墙
        /// </summary>
        /// <param name="ptOtherNode">另外一个节点的坐标</param>
        /// <returns>墙的索引</returns>
        public List<int> FindLinkPoleWithOtherNode(XYZ ptOtherNode)
        {
            List<int> poleIndexList = new List<int>();
            for (int i = 0; i < _PoleList.Count; ++i)
            {
                // CurOutNodePosition gives the pole's position away from this node, and a null
                // result is skipped. Several poles can reach the same other node, so every
                // matching index is returned within the 0.0001 tolerance.
                XYZ ptThisNode = _PoleList[i].CurOutNodePosition(_Position);
                if (ptThisNode != null && ptOtherNode.IsAlmostEqualTo(ptThisNode, 0.0001))
                {
                    //找到与自己相连的节点
                    poleIndexList.Add(i);
                }
            }

            return poleIndexList;
        }

        /// <summary>
        /// 在节点中查找一个墙体
        /// </summary>
        /// <param name="findPole">在查找的墙体</param>
        /// <returns>-1找不到 ，其他：匹配成功的索引</returns>
        public int FindPoleIndex(Structure2DPole findPole)
        {
            int findIndex = -1;
            for (int i = 0; i < this._PoleList.Count; ++i)
            {
                Structure2DPole structure2DPole = this._PoleList[i];
                // The first pole that SameAs matches wins; -1 stays when none matches.
                if (findPole.SameAs(structure2DPole))
                {
                    findIndex = i;
                    break;
                }
            }

            return findIndex;
        }

        public Structure2DNode(Structure2DNode rhs)
        {
            _PoleList = new List<Structure2DPole>();
            _Tag = "";

            // The pole objects are the same instances as in rhs, so a change to a pole itself
            // shows through both nodes.
            _Position = rhs._Position;
            // The pole list is copied from the source, so adding, removing or sorting poles on
            // one node does not change the other.
            _PoleList = new List<Structure2DPole>(rhs._PoleList);
            _Tag = rhs._Tag;
        }

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="ptPosition"></param>
        /// <param name="poleList"></param>
        public Structure2DNode(XYZ ptPosition, List<Structure2DPole> poleList)
        {
            _PoleList = new List<Structure2DPole>();
            _Tag = "";

            _Position = ptPosition;
            // The caller's list is kept, not copied, so later changes made through either
            // reference are seen by both; a null list makes AddPole and every Count access throw.
            _PoleList = poleList;
            _Tag = "";
        }
    }
}
