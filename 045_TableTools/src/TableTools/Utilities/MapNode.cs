/*
 * Represents one node of the edge map: a position plus the edges that meet there. The edges are
 * kept in angular order by AngleComparer, so neighbours around the node can be found by index.
 * FindLinkEdgeWithOtherNode looks at each edge from this node through CurEndPoint(position). It
 * then chooses among the matches by their place in that order. The edge list is held by reference,
 * so sorting or removing edges here also changes the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace TableTools.Utilities
{
	public class MapNode
	{
		public XYZ Position
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.position;
			}
		}

		public List<MapEdge> EdgeList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.edgeList;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddEdge(MapEdge edge)
		{
			this.edgeList.Add(edge);
		}

		/// <summary>
		/// An out-of-range index is ignored. After a removal, the list is sorted anticlockwise
		/// again, whatever order it had before.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemoveEdge(int index)
		{
			if (index >= 0 && index < this.edgeList.Count)
			{
				this.edgeList.RemoveAt(index);
				this.AnticlockwiseSortElements();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AnticlockwiseSortElements()
		{
			this.edgeList.Sort(new AngleComparer(this.position, 0.0));
		}

		/// <summary>
		/// Uses the same comparer as AnticlockwiseSortElements and then reverses the result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ClockwiseSortElements()
		{
			this.edgeList.Sort(new AngleComparer(this.position, 0.0));
			this.edgeList.Reverse();
		}

		/// <summary>
		/// Collects the indexes of every edge whose far end, seen from this node, matches
		/// ptOtherNode under IsAlmostEqualTo's default tolerance. Returns -1 when none match.
		/// Otherwise it returns the first match for _Clockwise and the last for _Anticlockwise, so
		/// the answer depends on the current sort order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int FindLinkEdgeWithOtherNode(XYZ ptOtherNode, MapNode.SearchType searchType)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < this.edgeList.Count; i++)
			{
				XYZ xyz = this.edgeList[i].CurEndPoint(this.position);
				if (xyz != null && ptOtherNode.IsAlmostEqualTo(xyz))
				{
					list.Add(i);
				}
			}
			if (list.Count < 1)
			{
				return -1;
			}
			if (searchType == MapNode.SearchType._Clockwise)
			{
				return list[0];
			}
			return list[list.Count - 1];
		}

		/// <summary>
		/// The new node shares rhs's List instance, so edges added or removed through either node
		/// show in both.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MapNode(MapNode rhs)
		{
			this.edgeList = new List<MapEdge>();
			this.position = rhs.position;
			this.edgeList = rhs.edgeList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MapNode(XYZ ptPosition, List<MapEdge> edgeList)
		{
			this.edgeList = new List<MapEdge>();
			this.position = ptPosition;
			this.edgeList = edgeList;
		}

		private XYZ position;

		private List<MapEdge> edgeList;

		public enum SearchType
		{
			_Anticlockwise,
			_Clockwise
		}
	}
}
