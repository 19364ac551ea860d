/*
 * Converts points and lines to and from strings. The point, line and line-list conversions hand
 * their work to library methods. StringToLine parses the text itself: it drops the last two
 * characters, splits on ':' and, when the first field is "Line", reads the next two fields as
 * points and builds a line through the document. Any other tag, and any exception, gives false
 * with a null line.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	public class DataSerializeDeserialize
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool PointToString(XYZ point, out string pointString)
		{
			return VelbeNex.XYZUtility.XYZUtilityMethod.PointToString(point, out pointString);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool StringToPoint(string pointString, out XYZ point)
		{
			return VelbeNex.XYZUtility.XYZUtilityMethod.StringToPoint(pointString, out point);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LineToString(Line line, out string lineString)
		{
			return VelbeNex.CurveUtility.CurveUtilityMethod.LineToString(line, out lineString);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool StringToLine(Document doc, string lineString, out Line line, bool isBound = true)
		{
			try
			{
				// Text shorter than two characters makes Substring throw, and the catch turns that
				// into false.
				lineString = lineString.Substring(0, lineString.Length - 2);
				string[] parts = lineString.Split(':');
				if (parts[0] == "Line")
				{
					XYZ point = null;
					XYZ point2 = null;
					StringToPoint(parts[1], out point);
					StringToPoint(parts[2], out point2);
					if (isBound)
					{
						// Both branches call CreatObmeMex with the same points and pass isBound's
						// value as its third argument.
						line = doc.CreatObmeMex(point, point2, true);
					}
					else
					{
						line = doc.CreatObmeMex(point, point2, false);
					}
					return true;
				}
				line = null;
				return false;
			}
			catch
			{
				line = null;
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LineToString(List<Line> lstLine, out List<string> lstLineString)
		{
			return VelbeNex.CurveUtility.CurveUtilityMethod.LineToString(lstLine, out lstLineString);
		}
	}
}
