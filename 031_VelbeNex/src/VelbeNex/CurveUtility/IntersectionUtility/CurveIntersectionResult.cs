/*
 * Pairs two Revit curves through the PaireElement base and carries the IntersectionResultArray
 * that Revit reports for them. The array stays null until code in the same assembly sets it,
 * because the setter is internal.
 */
using Autodesk.Revit.DB;
using ZalreNor.HYElement;
using System.Runtime.CompilerServices;

namespace VelbeNex.CurveUtility.IntersectionUtility
{
	public class CurveIntersectionResult : PaireElement<Curve>
	{
		private IntersectionResultArray intersectionResultArray;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurveIntersectionResult(Curve inputLeftValue, Curve inputRightValue) : base(inputLeftValue, inputRightValue)
		{
		}

		public IntersectionResultArray IntersectionResultArray
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.intersectionResultArray;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set
			{
				this.intersectionResultArray = value;
			}
		}
	}
}
