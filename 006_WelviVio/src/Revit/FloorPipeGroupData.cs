/*
 * Public fields bundle both drawing setting types with a length and two pipe ids.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
	public class FloorPipeGroupData
	{
		public DrawFloorPipeData drawFloorPipeData;

		public DrawYxFloorPipeData drawYxFloorPipeData;

		public double PipesLength;

		public ElementId PipeInId;

		public ElementId PipeLastId;
	}
}
