 
 
/*
 * Holds the parameters describing one opening: where it lies, what it cuts and hosts, its sizes,
 * names and text. Reset puts every field except Width back to a default value.
 */
using SeltaZo.DataEnum;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Assist;
using Pipe = Autodesk.Revit.DB.Plumbing.Pipe;

namespace OpeningModel
{
	/// <summary>
	/// There is no constructor, so until Reset is called the XYZ and string fields are null, the
	/// doubles are 0, and the enums hold their zero-valued member.
	/// </summary>
	internal class OpeningParameters
	{
		public XYZ BasePoint;
		public ECutObject CutObjectType;
		public EHostObject HostObjectType;
		public ESpeciality Speciality;
		public double LeftOffset;
		public double Width;
		public XYZ Direction;
		public double Height;
		public XYZ EndPoint;
		public string Description;
		public string SizeText;
		public string LevelName;
		public string ViewName;
		public double Depth;
		public double Clearance;
		public double Radius;
		public double Elevation;
		public double Tolerance;
		public string HostName;
		public string OpeningName;
		public double Angle;
		public string Comments;

		/// <summary>
		/// HostObjectType defaults to eStruFloor, while CutObjectType and Speciality default to
		/// their unknown members. Strings become empty rather than null, and points and Direction
		/// become XYZ.Zero.
		/// </summary>
		public void Reset()
		{
			BasePoint = XYZ.Zero;
			CutObjectType = ECutObject.eUnKnow;
			HostObjectType = EHostObject.eStruFloor;
			Speciality = ESpeciality.eUnknown;
			LeftOffset = 0.0;
			Direction = XYZ.Zero;
			Height = 0.0;
			EndPoint = XYZ.Zero;
			Description = string.Empty;
			SizeText = string.Empty;
			LevelName = string.Empty;
			ViewName = string.Empty;
			Depth = 0.0;
			Clearance = 0.0;
			Radius = 0.0;
			Elevation = 0.0;
			Tolerance = 0.0;
			HostName = string.Empty;
			OpeningName = string.Empty;
			Angle = 0.0;
			Comments = string.Empty;
		}

	}
}
