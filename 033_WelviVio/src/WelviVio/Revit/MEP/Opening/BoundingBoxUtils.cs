/*
 * Returns true only when the two UV boxes are apart on U or on V; boxes that touch at an edge
 * count as overlapping and give false.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit.MEP.Opening;

public class BoundingBoxUtils
{
	public static bool UnIntersect(BoundingBoxUV b1, BoundingBoxUV b2)
	{
		if (b1.Min.U > b2.Max.U || b1.Max.U < b2.Min.U || b1.Min.V > b2.Max.V || b1.Max.V < b2.Min.V)
		{
			return true;
		}
		return false;
	}
}
