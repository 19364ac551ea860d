/*
 * Wraps a Revit curve for spatial search: the constructor tessellates the curve and passes each
 * sample point's X and Y to the base AppendAABBData, so Z is ignored.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using ZalreNor.Algorithm;

namespace CurveSearchItems
{
	internal class CurveBoundsItem : AABBDATA
	{
		private Curve curve;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Curve GetCurve()
		{
			return this.curve;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetCurve(Curve value)
		{
			this.curve = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal CurveBoundsItem(Curve inputCurve)
		{
			this.curve = inputCurve;
			// Tessellate yields sample points along the curve, so the extents are an
			// approximation.
			foreach (XYZ xyz in inputCurve.Tessellate())
			{
				base.AppendAABBData(xyz.X, xyz.Y);
			}
		}
	}
}
