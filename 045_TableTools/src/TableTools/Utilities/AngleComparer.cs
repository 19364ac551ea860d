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
			double num = 0.0;
			double num2 = 0.0;
			lhv.GetAngle(this.ptCurNode, ref num);
			// Angles are measured from the reference start angle, so the sort begins there.
			num = Geometry.BetweenTheAngles(this.referenceStartAngle, num, true);
			rhv.GetAngle(this.ptCurNode, ref num2);
			num2 = Geometry.BetweenTheAngles(this.referenceStartAngle, num2, true);
			// When angles tie, the lower winding comes first. When windings also tie, winding -1
			// puts the larger radius first and otherwise the smaller radius comes first.
			if (Geometry.IsEqual(num, num2))
			{
				int num3 = 0;
				int num4 = 0;
				lhv.GetWinding(this.ptCurNode, ref num3);
				rhv.GetWinding(this.ptCurNode, ref num4);
				if (num3 == num4)
				{
					if (num3 == -1)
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
				else if (num3 < num4)
				{
					return -1;
				}
			}
			else if (num < num2)
			{
				return -1;
			}
			return 1;
		}

		private XYZ ptCurNode;

		private double referenceStartAngle;
	}
}
