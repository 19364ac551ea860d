// Stands in for Revit's RevitAPI.dll: the members part 047_Transfer calls that the rest of the stand-in does not hold
// (the room and space element filters).
namespace Autodesk.Revit.DB.Architecture
{
	public partial class RoomFilter : ElementSlowFilter
	{
		public RoomFilter() : base(false) { }
		protected override bool Passes(Element element) => element is Room;
	}
}

namespace Autodesk.Revit.DB.Mechanical
{
	public partial class SpaceFilter : ElementSlowFilter
	{
		public SpaceFilter() : base(false) { }
		protected override bool Passes(Element element) => element is Space;
	}
}
