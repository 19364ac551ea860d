// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.Creation, MEP part; added by s3mep): zones and space tags,
// kept in the Document's memory. (Fittings and flex ducts between connectors are s3core's, in CreationMore.cs.)
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.Creation
{
	public partial class Document
	{
		public Zone NewZone(Level level, Phase phase)
		{
			Zone zone = new Zone { LevelId = level?.Id ?? ElementId.InvalidElementId, Category = Category.Of(BuiltInCategory.OST_HVAC_Zones), Phase = phase };
			document.AddElement(zone);
			zone.Name = "Zone " + zone.Id.IntegerValue;
			return zone;
		}

		public SpaceTag NewSpaceTag(Space space, UV point, View view)
		{
			SpaceTag tag = new SpaceTag
			{
				Space = space,
				OwnerViewId = view?.Id ?? ElementId.InvalidElementId,
				Category = Category.Of(BuiltInCategory.OST_MEPSpaceTags),
				Location = new LocationPoint(new XYZ(point.U, point.V, space?.Level?.Elevation ?? 0.0))
			};
			document.AddElement(tag);
			return tag;
		}
	}
}

namespace Autodesk.Revit.DB
{
	public partial class Phase : Element
	{
	}
}
