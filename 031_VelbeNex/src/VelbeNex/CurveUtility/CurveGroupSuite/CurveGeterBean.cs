/*
 * Holds one Revit curve behind a settable property and implements ICurveGeter; the parameterless
 * constructor leaves the curve null until UseCurve is assigned.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace VelbeNex.CurveUtility.CurveGroupSuite
{
	public class CurveGeterBean : ICurveGeter
	{
		private Curve useCurve;

		public Curve UseCurve
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.useCurve;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.useCurve = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurveGeterBean()
		{
		}
	}
}
