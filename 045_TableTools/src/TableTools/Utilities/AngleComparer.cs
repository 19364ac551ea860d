/*
 * Orders the MapEdges that meet at one node by the direction in which each leaves that node. The
 * direction is measured relative to a reference start angle. MapNode sorts its edge list with this
 * comparer, passing its own position and a reference of 0.0. Each comparison asks both edges for
 * their angle and, on a tie, their winding and radius, all taken from the same node position.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Utilities
{
	public class AngleComparer : IComparer<MapEdge>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AngleComparer(XYZ ptCurNode, double referenceStartAngle)
		{
			this.ptCurNode = ptCurNode;
			this.referenceStartAngle = referenceStartAngle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(MapEdge lhv, MapEdge rhv)
		{
			// If GetAngle returns false because the node is equally far from both ends of an edge,
			// that edge keeps an angle of 0.0.
			double lhvAngle = 0.0;
			double rhvAngle = 0.0;
			lhv.GetAngle(this.ptCurNode, ref lhvAngle);
			// The raw direction goes through Geometry.BetweenTheAngles with the reference start
			// angle, so the order depends on that reference and not on the raw angle alone.
			lhvAngle = Geometry.BetweenTheAngles(this.referenceStartAngle, lhvAngle, true);
			rhv.GetAngle(this.ptCurNode, ref rhvAngle);
			rhvAngle = Geometry.BetweenTheAngles(this.referenceStartAngle, rhvAngle, true);
			// When angles tie, the lower winding comes first. When windings also tie, winding -1
			// puts the larger radius first and otherwise the smaller radius comes first; equal
			// radii compare as equal.
			if (Geometry.IsEqual(lhvAngle, rhvAngle))
			{
				int lhvWinding = 0;
				int rhvWinding = 0;
				lhv.GetWinding(this.ptCurNode, ref lhvWinding);
				rhv.GetWinding(this.ptCurNode, ref rhvWinding);
				if (lhvWinding == rhvWinding)
				{
					if (Geometry.IsEqual(lhv.Radius, rhv.Radius))
					{
						return 0;
					}
					if (lhvWinding == -1)
					{
						if (lhv.Radius > rhv.Radius)
						{
							return -1;
						}
					}
					else if (lhv.Radius < rhv.Radius)
					{
						return -1;
					}
				}
				else if (lhvWinding < rhvWinding)
				{
					return -1;
				}
			}
			else if (lhvAngle < rhvAngle)
			{
				return -1;
			}
			// Every case that does not return -1 or 0 above ends here, so the left edge sorts
			// after the right one.
			return 1;
		}

		private XYZ ptCurNode;

		private double referenceStartAngle;
	}
}
