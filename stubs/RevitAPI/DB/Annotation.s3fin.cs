// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB annotation, added by s3fin): the indexer of detail curve arrays.
namespace Autodesk.Revit.DB
{
	public partial class DetailCurveArray
	{
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public DetailCurve this[int index] => get_Item(index);
	}
}
