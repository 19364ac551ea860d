/*
 * Builds box-shaped extrusion solids and uses solids as intersection filters on element
 * collectors. CreateRectangularExtrusion produces a solid that the two filter methods can test
 * elements against. Both filter methods keep only elements whose geometry intersects that solid.
 */
using System.Collections.Generic;
using SeltaZo.DataEnum;
using Autodesk.Revit.DB;

namespace GeometryHelpers
{
	internal class SolidHelper
	{
		/// <summary>
		/// Uses only the box's XY extent, and the solid's base is set by geoz. For example, Min
		/// (0,0) and Max (2,3) with geoz 10 and height 4 give a base rectangle at z=10 extruded
		/// along +Z up to z=14.
		/// </summary>
		public static Solid CreateRectangularExtrusion(Autodesk.Revit.DB.Document doc, BoundingBoxXYZ bbox0, double height, double geoz)
		{
			var bb = bbox0;
			double zz = height;//extruedheight
			var minz = geoz;
			//生成外径，目前只有矩形
			XYZ a = new XYZ(bb.Min.X, bb.Min.Y, minz);
			XYZ b = new XYZ(bb.Min.X, bb.Max.Y, minz);
			XYZ c = new XYZ(bb.Max.X, bb.Max.Y, minz);
			XYZ d = new XYZ(bb.Max.X, bb.Min.Y, minz);

			CurveLoop cc = new CurveLoop();
			cc.Append(Line.CreateBound(a, b));
			cc.Append(Line.CreateBound(b, c));
			cc.Append(Line.CreateBound(c, d));
			cc.Append(Line.CreateBound(d, a));
			List<CurveLoop> curves = new List<CurveLoop>();
			curves.Add(cc);

			Solid oricylender = null;


			// Starting this transaction throws if another transaction is already open on doc, so
			// callers must call the method outside one.
			using (Transaction ts = new Transaction(doc, "扩展模型"))
			{
				ts.Start();
				oricylender = GeometryCreationUtilities.CreateExtrusionGeometry(curves, XYZ.BasisZ, zz);
				ts.Commit();
			}
			return oricylender;
		}

		/// <summary>
		/// Adds the filter to the collector that was passed in and returns that same collector.
		/// Passing false keeps the intersecting elements instead of excluding them.
		/// </summary>
		public static FilteredElementCollector FilterByIntersectingSolid(Document doc, Solid geo, FilteredElementCollector els)
		{
			ElementIntersectsSolidFilter eif1 = new ElementIntersectsSolidFilter(geo,false);
			els.WherePasses(eif1);
			return els;
		}
		//solid和族的交集
		public static FilteredElementCollector CollectIntersectingElements(Document doc, Solid geo, BuiltInCategory builtInCategory)
		{
			FilteredElementCollector els = new FilteredElementCollector(doc);
			var eif1 = new ElementIntersectsSolidFilter(geo, false);
			// WhereElementIsNotElementType limits results to placed instances of the category, so
			// family and type definitions are never returned.
			els.OfCategory(builtInCategory).WhereElementIsNotElementType().WherePasses(eif1);
			return els;
		}

 
	}
}
