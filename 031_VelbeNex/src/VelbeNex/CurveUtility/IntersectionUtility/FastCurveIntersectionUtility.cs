/*
 * Finds which curves in a list cross each other. Each curve is wrapped in a CurveBoundsItem, and
 * TreeSearchUtility.NearSearch maps each item to its nearby candidates. Only those candidate pairs
 * go to Revit's Curve.Intersect. A HashSet of CurveIntersectionResult skips pairs already tried,
 * so deduplication depends on PaireElement's equality and hash code. The results list holds only
 * the pairs with their intersection arrays attached.
 */
using Autodesk.Revit.DB;
using ZalreNor.Algorithm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CurveSearchItems;

namespace VelbeNex.CurveUtility.IntersectionUtility
{
	public static class FastCurveIntersectionUtility
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<CurveIntersectionResult> FastCurveIntersection(List<Curve> input)
		{
			List<CurveIntersectionResult> results = new List<CurveIntersectionResult>();
			HashSet<CurveIntersectionResult> testedPairs = new HashSet<CurveIntersectionResult>();
			List<CurveBoundsItem> boundsItems = new List<CurveBoundsItem>();
			using (List<Curve>.Enumerator enumerator = input.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Curve curve = enumerator.Current;
					boundsItems.Add(new CurveBoundsItem(curve));
				}
			}
			foreach (KeyValuePair<CurveBoundsItem, List<CurveBoundsItem>> keyValuePair in TreeSearchUtility.NearSearch<CurveBoundsItem>(boundsItems))
			{
				using (List<CurveBoundsItem>.Enumerator enumerator2 = keyValuePair.Value.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						CurveBoundsItem curveBoundsItem = enumerator2.Current;
						CurveIntersectionResult curveIntersectionResult = new CurveIntersectionResult(keyValuePair.Key.GetCurve(), curveBoundsItem.GetCurve());
						if (!testedPairs.Contains(curveIntersectionResult))
						{
							// The pair is recorded before Intersect runs, so a later equal pair is
							// skipped whatever this one's outcome.
							testedPairs.Add(curveIntersectionResult);
							IntersectionResultArray intersectionResultArray;
							// Only SetComparisonResult.Overlap counts. A pair with any other
							// outcome stays out of the results but remains marked as tested.
							if (keyValuePair.Key.GetCurve().Intersect(curveBoundsItem.GetCurve(), out intersectionResultArray) == SetComparisonResult.Overlap)
							{
								curveIntersectionResult.IntersectionResultArray = intersectionResultArray;
								results.Add(curveIntersectionResult);
							}
						}
					}
				}
			}
			return results;
		}
	}
}
