/*
 * Represents a planned opening where a pipe or piece of equipment passes through a wall, and
 * carries it between storage and the Revit model. Records are loaded from a database table
 * (GetByProject, GetFromDB) or XML (XmlUtils) and rebuilt through the plain constructor, with the
 * stored GUID, database and status laid on top. Create then adds a plan-view filled region, finds
 * or builds a family type named from the section, angles and size, and places a wall-hosted
 * instance. After a successful placement it marks the record Opened and writes shared parameters.
 * The bEquipOpening flag sends creation, tagging, type naming and family choice down a separate
 * rectangular equipment branch.
 */
using Assist;
using DataBase;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using DBService;
using Localization;
using RevitOpeningTools;
using Transfer.CommonUnit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit.MEP.Opening
{
	public class DbWallToBeOpened : DbOpeningBase, IDbObject
	{
		/// <summary>
		/// Wall orientation taken from the host wall. The tag planes, the equipment footprint and
		/// the mirroring check all measure from this normal; it stays null unless the
		/// document-aware constructor read the wall.
		/// </summary>
		public XYZ vtWallOrient;

		/// <summary>
		/// Wall type width, used to push the tag planes half a wall plus clearance out from the
		/// opening centre. It stays 0 when the wall was not read.
		/// </summary>
		public double dWallWidth;

		/// <summary>
		/// When true, Create, AddOpeningTag, GetOpeningTypeName and GetOpeningSymbol each take
		/// their equipment-opening branch instead of the pipe-opening one.
		/// </summary>
		public bool bEquipOpening = false;

		/// <summary>
		/// Depth of an equipment opening, converted with mmToFeet before use. It sets the footprint
		/// depth, the family thickness parameter and the gap between the two equipment tag planes.
		/// </summary>
		public double dOpeningThickness = 0.0;

		/// <summary>
		/// Sets only the stored identity and section data, with a fresh GUID and the current time.
		/// The database readers use this overload and then replace mGuid with the stored one
		/// through an object initializer.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbWallToBeOpened(int projectId, XYZ basePt, int wallId, int pipeId, SectionParameter sp, BoxParameter bp, CutType cType, HostType hType, string level)
		{
			mGuid = Guid.NewGuid();
			mProjectId = projectId;
			mHostId = wallId;
			mPt = basePt;
			mParameter = sp;
			BoxParameter = bp;
			CutType = cType;
			HostType = hType;
			Level = level;
			Date = DateTime.Now;
			IsCurrentProject = true;
			mPipeId = pipeId;
		}

		/// <summary>
		/// Same as the plain constructor, but also reads the host wall from doc so that dWallWidth
		/// and vtWallOrient are filled in.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbWallToBeOpened(Document doc, int projectId, XYZ basePt, int wallId, int pipeId, SectionParameter sp, BoxParameter bp, CutType cType, HostType hType, string level)
		{
			mGuid = Guid.NewGuid();
			mProjectId = projectId;
			mHostId = wallId;
			mPt = basePt;
			mParameter = sp;
			BoxParameter = bp;
			CutType = cType;
			HostType = hType;
			Level = level;
			Date = DateTime.Now;
			IsCurrentProject = true;
			mPipeId = pipeId;
			// Any failure here is swallowed. Because the wall lookup comes first, a missing wall
			// also skips the default values below, so the pipe points, axis names and OpeningID
			// keep whatever values they had before.
			try
			{
				Wall wall = RevitVersionFuncs.GetElement(doc, new ElementId(wallId)) as Wall;
				dWallWidth = wall.WallType.Width;
				vtWallOrient = wall.Orientation;
				DrivePipeTypeName = StringTable.Get(5408);
				AxisX = "";
				AxisY = "";
				MEPFileName = "";
				PipeStartPoint = XYZ.Zero;
				PipeEndPoint = XYZ.Zero;
				OpeningID = ElementId.InvalidElementId;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Appends this opening to the given XML file through XmlUtils.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WirteToXML(string fileName)
		{
			XmlUtils.AddWallOpening(fileName, this);
		}

		/// <summary>
		/// Reads every wall opening stored in the XML file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<DbWallToBeOpened> ReadFromXML(string fileName)
		{
			return XmlUtils.ReadWallOpening(fileName);
		}

		/// <summary>
		/// Reads the single wall opening whose GUID matches id from the XML file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DbWallToBeOpened ReadFromXML(Guid id, string fileName)
		{
			return XmlUtils.ReadWallOpening(id, fileName);
		}

		/// <summary>
		/// Rewrites this opening's existing entry in the XML file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void UpdateToXML(string fileName)
		{
			XmlUtils.UpdateWallOpeningToXML(fileName, this);
		}

		/// <summary>
		/// Loads every wall opening of the project from its database. Returns null when the query
		/// yields no table, or an empty list when the table has no rows. Any exception closes the
		/// connection and is thrown again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<DbWallToBeOpened> GetByProject(DbProject project)
		{
			// The connection is opened only when closed and is closed straight after the query, so
			// the rows are parsed while disconnected.
			try
			{
				if (project.Database.Connection.State == ConnectionState.Closed)
				{
					project.Database.Connection.Open();
				}
				List<DbWallToBeOpened> openings = new List<DbWallToBeOpened>();
				string query = string.Format(StringTable.Get(10052), project.Id);
				DataTable dataTable = project.Database.ExecQuery(query);
				if (project.Database.Connection.State == ConnectionState.Open)
				{
					project.Database.Connection.Close();
				}
				if (dataTable == null)
				{
					return null;
				}
				int rowIndex = 0;
				while (rowIndex < dataTable.Rows.Count)
				{
					int projectId = Convert.ToInt32(dataTable.Rows[rowIndex][StringTable.Get(6702)]);
					Guid guid = Guid.Parse(dataTable.Rows[rowIndex][StringTable.Get(6724)].ToString());
					int wallId = Convert.ToInt32(dataTable.Rows[rowIndex][StringTable.Get(6736)]);
					int pipeId = Convert.ToInt32(dataTable.Rows[rowIndex][StringTable.Get(6752)]);
					OpeningStatus status = (OpeningStatus)dataTable.Rows[rowIndex][StringTable.Get(6768)];
					XYZ basePt = new XYZ(Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6784)]), Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6794)]), Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6804)]));
					// Only Arc and Rect build a section. An Arc section takes one value and a Rect
					// section takes two; any other stored type leaves sp null.
					SectionType sectionType = (SectionType)Convert.ToInt32(dataTable.Rows[rowIndex][StringTable.Get(6814)]);
					SectionParameter sp = null;
					if (sectionType == SectionType.Arc)
					{
						sp = new SectionParameter(Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6840)]));
					}
					else if (sectionType == SectionType.Rect)
					{
						double parameter = Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6840)]);
						double parameter2 = Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6864)]);
						sp = new SectionParameter(parameter, parameter2);
					}
					// The box (clearance) section is decoded the same way: one value for Arc, four
					// for Rect.
					SectionType boxSectionType = (SectionType)Convert.ToInt32(dataTable.Rows[rowIndex][StringTable.Get(6888)]);
					BoxParameter boxParameter = null;
					if (boxSectionType == SectionType.Arc)
					{
						boxParameter = new BoxParameter(Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6920)]));
					}
					else if (boxSectionType == SectionType.Rect)
					{
						double parameter3 = Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6920)]);
						double parameter4 = Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6920)]);
						double parameter5 = Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6950)]);
						double parameter6 = Convert.ToDouble(dataTable.Rows[rowIndex][StringTable.Get(6980)]);
						boxParameter = new BoxParameter(parameter3, parameter4, parameter5, parameter6);
					}
					CutType cType = (CutType)Convert.ToInt32(dataTable.Rows[rowIndex][StringTable.Get(7010)]);
					HostType hType = (HostType)Convert.ToInt32(dataTable.Rows[rowIndex][StringTable.Get(7028)]);
					string level = Convert.ToString(dataTable.Rows[rowIndex][StringTable.Get(7048)]);
					string remark = Convert.ToString(dataTable.Rows[rowIndex][StringTable.Get(7062)]);
					// The constructor gives each object a new GUID. The initializer then puts back
					// the stored GUID and attaches the project database and the stored status.
					DbWallToBeOpened dbWallToBeOpened = new DbWallToBeOpened(projectId, basePt, wallId, pipeId, sp, boxParameter, cType, hType, level)
					{
						Remark = remark,
						mGuid = guid,
						mDatabase = project.Database,
						Status = status
					};
					openings.Add(dbWallToBeOpened);
					rowIndex++;
				}
				return openings;
			}
			catch (Exception arg)
			{
				if (project.Database.Connection.State == ConnectionState.Open)
				{
					project.Database.Connection.Close();
				}
				throw arg;
			}
		}

		/// <summary>
		/// Chooses the opening family by section shape and loads it. A rectangular equipment
		/// opening uses its own family name; any shape other than Arc or Rect passes an empty name
		/// to LoadOpeningFamily. sVersion is not read here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private FamilySymbol GetOpeningSymbol(Document doc, string sVersion)
		{
			string partName = "";
			if (OpeningParameter.SectionType == SectionType.Arc)
			{
				partName = StringTable.Get(10582);
			}
			else if (OpeningParameter.SectionType == SectionType.Rect)
			{
				partName = (bEquipOpening ? StringTable.Get(10614) : StringTable.Get(10598));
			}
			return LoadOpeningFamily(doc, partName);
		}

		/// <summary>
		/// Draws matching outline markers on two vertical planes, one on each side of the wall, and
		/// groups them. Equipment openings go to AddEquipOpeningTag instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AddOpeningTag(UIApplication uiApp, TagStyle ts)
		{
			if (bEquipOpening)
			{
				AddEquipOpeningTag(uiApp, ts);
				return;
			}
			Document document = uiApp.ActiveUIDocument.Document;
			XYZ basisZ = XYZ.BasisZ;
			// Z crossed with the wall normal gives the horizontal direction along the wall face,
			// so each plane is spanned by the along-wall direction and vertical.
			XYZ alongWall = basisZ.CrossProduct(vtWallOrient);
			double faceClearance = AssistFunc.mmToFeet(50.0);
			// Each plane sits half the wall width plus 50 mm of clearance from the centre. For
			// example, a 200 mm wall places the planes 150 mm in front of and behind the opening
			// point.
			XYZ frontOrigin = Location + vtWallOrient * (dWallWidth * 0.5 + faceClearance);
			XYZ backOffset = vtWallOrient.Negate().Normalize();
			backOffset *= dWallWidth * 0.5 + faceClearance;
			XYZ backOrigin = Location + backOffset;
			Plane frontPlane = RevitVersionFuncs.CreatePlanByOriginAndBasis(frontOrigin, alongWall, basisZ);
			Plane backPlane = RevitVersionFuncs.CreatePlanByOriginAndBasis(backOrigin, alongWall, basisZ);
			List<ModelCurve> markerCurves = new List<ModelCurve>();
			// Rect sections get a rectangle; every other section type is drawn as a circle.
			if (SectionParameter.SectionType == SectionType.Rect)
			{
				// Half width is half of section Parameter2 plus the box margin, which is
				// Parameter1 for an Arc box and Parameter3 otherwise. Half height is half of
				// Parameter1 plus box Parameter1. For example, 300 x 200 with a 50 margin gives
				// half sizes of 200 and 150 before conversion.
				double halfWidth = AssistFunc.mmToFeet(SectionParameter.Parameter2 * 0.5 + (BoxParameter.SectionType == SectionType.Arc ? BoxParameter.Parameter1 : BoxParameter.Parameter3));
				double halfHeight = AssistFunc.mmToFeet(SectionParameter.Parameter1 * 0.5 + BoxParameter.Parameter1);
				Transaction transaction = new Transaction(document, StringTable.Get(7114));
				transaction.Start();
				try
				{
					SketchPlane frontSketchPlane = RevitVersionFuncs.NewSketchPlane(document, frontPlane);
					SketchPlane backSketchPlane = RevitVersionFuncs.NewSketchPlane(document, backPlane);
					// Only the sketch-plane creation is committed inside this transaction. The
					// marker curves are created afterwards, once the planes exist.
					transaction.Commit();
					markerCurves.AddRange(CreateRectOpeningCvs(document, Guid.ToString(), halfWidth, halfHeight, frontSketchPlane));
					markerCurves.AddRange(CreateRectOpeningCvs(document, Guid.ToString(), halfWidth, halfHeight, backSketchPlane));
				}
				catch
				{
					transaction.RollBack();
				}
			}
			else
			{
				// Circle radius is half of section Parameter1 plus box Parameter1.
				double radius = AssistFunc.mmToFeet(SectionParameter.Parameter1 * 0.5 + BoxParameter.Parameter1);
				Transaction transaction2 = new Transaction(document, StringTable.Get(7114));
				transaction2.Start();
				try
				{
					SketchPlane frontSketchPlane = RevitVersionFuncs.NewSketchPlane(document, frontPlane);
					SketchPlane backSketchPlane = RevitVersionFuncs.NewSketchPlane(document, backPlane);
					transaction2.Commit();
					markerCurves.AddRange(CreateCircleOpeningCvs(document, Guid.ToString(), radius, frontSketchPlane));
					markerCurves.AddRange(CreateCircleOpeningCvs(document, Guid.ToString(), radius, backSketchPlane));
				}
				catch
				{
					transaction2.RollBack();
				}
			}
			ElementSet elementSet = new ElementSet();
			foreach (ModelCurve item in markerCurves)
			{
				elementSet.Insert(item);
			}
			// If no curves were made, no group is created.
			if (elementSet.Size <= 0)
			{
				return;
			}
			Transaction groupTransaction = new Transaction(document, StringTable.Get(7152));
			groupTransaction.Start();
			try
			{
				Group group = RevitVersionFuncs.NewGroup(document, elementSet);
				// Appending the opening GUID makes each group type name unique, so the group can
				// be matched back to this opening.
				group.GroupType.Name = StringTable.Get(7178) + Guid.ToString();
				groupTransaction.Commit();
			}
			catch
			{
				groupTransaction.RollBack();
			}
		}

		/// <summary>
		/// Draws two rectangles for an equipment opening: one 50 mm in front of the wall face at
		/// Location and one 50 mm beyond the far side of the opening depth. It then groups them
		/// like AddOpeningTag does.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddEquipOpeningTag(UIApplication uiApp, TagStyle ts)
		{
			Document document = uiApp.ActiveUIDocument.Document;
			XYZ up = XYZ.BasisZ;
			XYZ alongWall = vtWallOrient.CrossProduct(up).Normalize();
			double clearance = AssistFunc.mmToFeet(50.0);
			XYZ frontOrigin = Location;
			frontOrigin -= vtWallOrient * clearance;
			// The back plane sits at 2 x clearance + thickness along the wall normal from the
			// front plane, so the two planes bracket the full opening depth.
			XYZ depthOffset = vtWallOrient * (2.0 * clearance + AssistFunc.mmToFeet(dOpeningThickness));
			XYZ backOrigin = frontOrigin + depthOffset;
			Plane frontPlane = RevitVersionFuncs.CreatePlanByOriginAndBasis(frontOrigin, alongWall, up);
			Plane backPlane = RevitVersionFuncs.CreatePlanByOriginAndBasis(backOrigin, alongWall, up);
			List<ModelCurve> markerCurves = new List<ModelCurve>();
			// Section values are converted with mmToFeet; Parameter2 is the width along the wall,
			// Parameter1 the height, and box Parameter1 the margin on every side.
			double width = AssistFunc.mmToFeet(SectionParameter.Parameter2);
			double height = AssistFunc.mmToFeet(SectionParameter.Parameter1);
			double margin = AssistFunc.mmToFeet(BoxParameter.Parameter1);
			Transaction transaction = new Transaction(document, StringTable.Get(7114));
			transaction.Start();
			try
			{
				SketchPlane frontSketchPlane = RevitVersionFuncs.NewSketchPlane(document, frontPlane);
				// The origin is treated as the bottom centre of the section. The rectangle runs
				// from margin below it to height + margin above, and spans width + 2 x margin
				// centred along the wall. For example, 600 x 400 with a 50 margin draws 700 x 500.
				XYZ frontLowerLeft = frontOrigin - alongWall * (width * 0.5 + margin);
				frontLowerLeft -= up * margin;
				XYZ frontUpperLeft = frontLowerLeft + up * (height + margin * 2.0);
				XYZ frontUpperRight = frontUpperLeft + alongWall * (width + margin * 2.0);
				XYZ frontLowerRight = frontLowerLeft + alongWall * (width + margin * 2.0);
				CurveArray frontCurveArray = new CurveArray();
				frontCurveArray.Append(Line.CreateBound(frontLowerLeft, frontLowerRight));
				frontCurveArray.Append(Line.CreateBound(frontLowerRight, frontUpperRight));
				frontCurveArray.Append(Line.CreateBound(frontUpperRight, frontUpperLeft));
				frontCurveArray.Append(Line.CreateBound(frontUpperLeft, frontLowerLeft));
				foreach (ModelCurve curve in document.Create.NewModelCurveArray(frontCurveArray, frontSketchPlane))
				{
					markerCurves.Add(curve);
				}
				SketchPlane backSketchPlane = RevitVersionFuncs.NewSketchPlane(document, backPlane);
				XYZ backLowerLeft = backOrigin - alongWall * (width * 0.5 + margin);
				backLowerLeft -= up * margin;
				XYZ backUpperLeft = backLowerLeft + up * (height + margin * 2.0);
				XYZ backUpperRight = backUpperLeft + alongWall * (width + margin * 2.0);
				XYZ backLowerRight = backLowerLeft + alongWall * (width + margin * 2.0);
				CurveArray backCurveArray = new CurveArray();
				backCurveArray.Append(Line.CreateBound(backLowerLeft, backLowerRight));
				backCurveArray.Append(Line.CreateBound(backLowerRight, backUpperRight));
				backCurveArray.Append(Line.CreateBound(backUpperRight, backUpperLeft));
				backCurveArray.Append(Line.CreateBound(backUpperLeft, backLowerLeft));
				foreach (ModelCurve curve in document.Create.NewModelCurveArray(backCurveArray, backSketchPlane))
				{
					markerCurves.Add(curve);
				}
				// Unlike AddOpeningTag, the sketch planes and model curves here are all committed
				// in one transaction, so any failure rolls back both faces.
				transaction.Commit();
			}
			catch
			{
				transaction.RollBack();
			}
			ElementSet elementSet = new ElementSet();
			foreach (ModelCurve curve in markerCurves)
			{
				elementSet.Insert(curve);
			}
			if (elementSet.Size <= 0)
			{
				return;
			}
			Transaction groupTransaction = new Transaction(document, StringTable.Get(7152));
			groupTransaction.Start();
			try
			{
				Group group = RevitVersionFuncs.NewGroup(document, elementSet);
				group.GroupType.Name = StringTable.Get(7178) + Guid.ToString();
				groupTransaction.Commit();
			}
			catch
			{
				groupTransaction.RollBack();
			}
		}

		/// <summary>
		/// Builds the family name that identifies an opening type, so that openings with the same
		/// shape, angles and size share one family. Returns null if the host is not a wall or
		/// something fails. Equipment openings always use one fixed name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetOpeningTypeName(UIApplication uiapp)
		{
			string typeName = null;
			try
			{
				if (bEquipOpening)
				{
					typeName = StringTable.Get(10614);
					return typeName;
				}
				Document document = uiapp.ActiveUIDocument.Document;
				ElementId elementId = new ElementId(HostId);
				Wall wall = document.GetElement(elementId) as Wall;
				if (wall == null)
				{
					return null;
				}
				// The angles between the pipe and the wall are rounded before they go into the
				// name, so nearly equal angles map to the same type.
				double horizontalAngle = RevitOpeningUtils.GetHorizontalAngle(PipeStartPoint, PipeEndPoint, wall, Location);
				double verticalAngle = RevitOpeningUtils.GetVerticalAngle(PipeStartPoint, PipeEndPoint, wall, Location);
				horizontalAngle = RevitOpeningUtils.RoundAngle(horizontalAngle);
				verticalAngle = RevitOpeningUtils.RoundAngle(verticalAngle);
				// Only one margin is added to each size here. For example, section 200 x 300 with
				// box 50 gives width 350 and height 250. Section types other than Rect or Arc
				// leave the shape prefix empty.
				double width = SectionParameter.Parameter2 + BoxParameter.Parameter1;
				double height = SectionParameter.Parameter1 + BoxParameter.Parameter1;
				string shapeName = "";
				switch (SectionParameter.SectionType)
				{
				case SectionType.Rect:
					shapeName = StringTable.Get(10630);
					break;
				case SectionType.Arc:
					shapeName = StringTable.Get(10642);
					break;
				}
				typeName = shapeName + StringTable.Get(10654) + horizontalAngle.ToString(StringTable.Get(10668)) + StringTable.Get(10676) + verticalAngle.ToString(StringTable.Get(10668)) + StringTable.Get(10690) + width.ToString(StringTable.Get(10668)) + StringTable.Get(10698) + height.ToString(StringTable.Get(10668));
			}
			catch
			{
			}
			return typeName;
		}

		/// <summary>
		/// Places the wall opening: first the plan filled region, then a family instance hosted on
		/// the wall at mPt on the wall's level. Returns null if no family symbol can be loaded, if
		/// placement fails, or on any exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Element Create(UIApplication uiApp)
		{
			Document document = uiApp.ActiveUIDocument.Document;
			if (bEquipOpening)
			{
				return CreateEquipOpening(uiApp);
			}
			// The filled region is created and committed before the family instance. It can be
			// null (no plan view, or failure) and is still passed to LinkOpeningRegion later.
			FilledRegion filledRegion = CreateFilledRegion(document);
			try
			{
				Wall wall = RevitVersionFuncs.GetElement(document, new ElementId(mHostId)) as Wall;
				FamilySymbol familySymbol = GetOpeningSymbol(document, document.Application.VersionNumber);
				if (familySymbol == null)
				{
					return null;
				}
				// A family with the computed name is reused if one exists. Otherwise a new symbol
				// is made from the loaded base family, using the unrounded pipe/wall angles and
				// this opening's data.
				string key = GetOpeningTypeName(uiApp);
				Family family = ElementFiltering.FindFamily(document, key);
				FamilySymbol typeSymbol = null;
				if (family == null)
				{
					double horizontalAngle = RevitOpeningUtils.GetHorizontalAngle(PipeStartPoint, PipeEndPoint, wall, Location);
					double verticalAngle = RevitOpeningUtils.GetVerticalAngle(PipeStartPoint, PipeEndPoint, wall, Location);
					typeSymbol = RevitOpeningUtils.CreateOpeningSymbol(familySymbol.Family, key, horizontalAngle, verticalAngle, this);
				}
				else
				{
					typeSymbol = family.GetSymbols().FirstOrDefault();
				}
				FamilyInstance result = null;
				if (typeSymbol != null)
				{
					Transaction transaction = new Transaction(document, StringTable.Get(5036));
					transaction.Start();
					try
					{
						UnifiedModified.ActivateFamilySymbol(typeSymbol);
						Level level = document.GetElement(wall.LevelId) as Level;
						result = document.Create.NewFamilyInstance(mPt, typeSymbol, wall, level, StructuralType.NonStructural);
						transaction.Commit();
						// Status, date, region link, shared parameters and OpeningID are updated
						// only when an instance was produced. AddSharedParameter opens its own
						// transaction, which is allowed because the placement transaction has
						// already committed here.
						if (result != null)
						{
							Status = OpeningStatus.Opened;
							SetDate(result);
							RevitOpeningUtils.LinkOpeningRegion(filledRegion, guidOpening3D, result.Id.IntegerValue);
							AddSharedParameter(result);
							OpeningID = result.Id;
						}
					}
					catch
					{
						transaction.RollBack();
					}
				}
				return result;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Creates an equipment opening: a rectangular plan footprint in a filled region, then a
		/// family instance sized from the section and margin. Any failure ends in null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Element CreateEquipOpening(UIApplication uiApp)
		{
			try
			{
				Document document = uiApp.ActiveUIDocument.Document;
				ElementId elementId = new ElementId(HostId);
				Wall wall = document.GetElement(elementId) as Wall;
				_ = (wall.Location as LocationCurve).Curve;
				XYZ basisZ = XYZ.BasisZ;
				// Inward is the reverse of the wall normal. The footprint runs from Location into
				// the wall by the opening thickness, and width + 2 x margin along it. For example,
				// width 600 and margin 50 give a 700 mm wide footprint.
				XYZ inward = vtWallOrient.Normalize().Negate();
				XYZ alongWall = inward.CrossProduct(basisZ).Normalize();
				double width = AssistFunc.mmToFeet(SectionParameter.Parameter2);
				double height = AssistFunc.mmToFeet(SectionParameter.Parameter1);
				double margin = AssistFunc.mmToFeet(BoxParameter.Parameter1);
				double thickness = AssistFunc.mmToFeet(dOpeningThickness);
				XYZ location = Location;
				XYZ footStart = location - alongWall * (width * 0.5 + margin);
				XYZ footEnd = location + alongWall * (width * 0.5 + margin);
				XYZ backStart = footStart + inward * thickness;
				XYZ backEnd = footEnd + inward * thickness;
				List<CurveLoop> loops = new List<CurveLoop>();
				CurveLoop curveLoop = new CurveLoop();
				curveLoop.Append(Line.CreateBound(backStart, footStart));
				curveLoop.Append(Line.CreateBound(footStart, footEnd));
				curveLoop.Append(Line.CreateBound(footEnd, backEnd));
				curveLoop.Append(Line.CreateBound(backEnd, backStart));
				loops.Add(curveLoop);
				FilledRegion filledRegion = null;
				Transaction transaction = new Transaction(document, StringTable.Get(7228));
				transaction.Start();
				try
				{
					// The region is created only if GetViewPlanByName finds a plan view. Otherwise
					// filledRegion stays null and the transaction commits with nothing in it.
					ViewPlan viewPlanByName = GetViewPlanByName(document);
					if (viewPlanByName != null)
					{
						filledRegion = FilledRegion.Create(document, CmdCreateOpening.m_filledRegionType.Id, viewPlanByName.Id, loops);
						filledRegion.SetLineStyleId(CmdCreateOpening.m_lineStyleOpening2D.Id);
						List<ElementId> regionIds = new List<ElementId>();
						regionIds.Add(filledRegion.Id);
						viewPlanByName.SetHYProjLinePatternOverrideByElement(regionIds, CmdCreateOpening.m_linePattern);
					}
					transaction.Commit();
				}
				catch
				{
					transaction.RollBack();
				}
				// Unlike Create, an equipment opening without a matching family falls back
				// directly to the loaded base symbol instead of creating a new type.
				string key = GetOpeningTypeName(uiApp);
				Family family = ElementFiltering.FindFamily(document, key);
				FamilySymbol familySymbol = null;
				if (family == null)
				{
					familySymbol = GetOpeningSymbol(document, document.Application.VersionNumber);
				}
				else
				{
					familySymbol = family.GetSymbols().FirstOrDefault();
				}
				if (familySymbol != null)
				{
					FamilyInstance familyInstance = null;
					if (familySymbol != null)
					{
						Transaction placeTransaction = new Transaction(document, StringTable.Get(5036));
						placeTransaction.Start();
						try
						{
						UnifiedModified.ActivateFamilySymbol(familySymbol);
						AssistFunc.mmToFeet(BoxParameter.Parameter1);
						Level level = document.GetElement(wall.LevelId) as Level;
						// The insertion point is lowered by the margin, and width, height and
						// thickness are written as family parameters, so the instance includes the
						// margin on every side.
						familyInstance = document.Create.NewFamilyInstance(mPt - XYZ.BasisZ * margin, familySymbol, wall, level, StructuralType.NonStructural);
						familyInstance.GetParameter(StringTable.Get(10706)).Set(width + margin * 2.0);
						familyInstance.GetParameter(StringTable.Get(10714)).Set(height + margin * 2.0);
						familyInstance.GetParameter(StringTable.Get(10722)).Set(thickness);
						// The regenerate updates FacingOrientation after the parameter changes. If
						// the instance faces the same way as the wall normal, it is mirrored about
						// a plane through the wall's start point, normal to the wall orientation.
						document.Regenerate();
						if (vtWallOrient.IsSameDirectionTo(familyInstance.FacingOrientation))
						{
							Plane plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(wall.Orientation, (wall.Location as LocationCurve).Curve.GetHYEndPoint(0));
							familyInstance = MirrorOperater.MirrorParasiticElement(document, familyInstance, plane, false, true);
						}
						placeTransaction.Commit();
						}
						catch
						{
							placeTransaction.RollBack();
							// Rethrowing after rollback sends control to the outer catch.
							throw;
						}
					}
					Status = OpeningStatus.Opened;
					// This code runs after the transaction ends. An exception inside the
					// transaction above rolls it back and is caught outside, so null is returned.
					SetDate(familyInstance);
					RevitOpeningUtils.LinkOpeningRegion(filledRegion, guidOpening3D, familyInstance.Id.IntegerValue);
					AddSharedParameter(familyInstance);
					OpeningID = familyInstance.Id;
					return familyInstance;
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Adds any missing text shared parameters to the element's category, then writes the
		/// discipline, size and elevation texts. All of it runs in one transaction, so a failure
		/// rolls back every change.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddSharedParameter(Element elem)
		{
			Document document = elem.Document;
			Transaction transaction = new Transaction(document, StringTable.Get(7268));
			try
			{
				transaction.Start();
				List<string> parameterNames = new List<string>();
				parameterNames.Add(m_strSharedParaOpeningMajor);
				parameterNames.Add(m_strSharedParaOpeningSize);
				parameterNames.Add(m_strSharedParaOpeningElevTop);
				parameterNames.Add(m_strSharedParaOpeningElevCenter);
				parameterNames.Add(m_strSharedParaOpeningElevBottom);
				parameterNames.Add(m_strSharedParaOpeningElev);
				BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
				Dictionary<string, ParameterType> dictionary = new Dictionary<string, ParameterType>();
				// Only names not already on the element are collected. When none are missing,
				// InsertSharedParameter is skipped.
				foreach (string item in parameterNames)
				{
					Parameter parameter = elem.GetParameter(item);
					if (parameter == null)
					{
						dictionary.Add(item, ParameterType.Text);
					}
				}
				if (dictionary.Count > 0)
				{
					SharedParameter.InsertSharedParameter(document, category, StringTable.Get(7308), dictionary, false, true);
				}
				Parameter majorParameter = elem.GetParameter(m_strSharedParaOpeningMajor);
				if (majorParameter != null)
				{
					majorParameter.Set(MajorString);
				}
				Parameter sizeParameter = elem.GetParameter(m_strSharedParaOpeningSize);
				if (sizeParameter != null)
				{
					string sizeText = "";
					// The size text adds the margin on both sides. For an arc, section 100 with
					// box 50 gives diameter 200. For a rectangle it is height text, a separator,
					// then width text; for example 200 x 300 with box 50 reads 300, separator,
					// 400.
					if (SectionParameter.SectionType == SectionType.Arc)
					{
						double diameter = SectionParameter.Parameter1 + BoxParameter.Parameter1 * 2.0;
						sizeText = StringTable.Get(3674) + diameter.ToString(StringTable.Get(172));
					}
					else
					{
						double width = SectionParameter.Parameter2 + BoxParameter.Parameter1 * 2.0;
						sizeText = (SectionParameter.Parameter1 + BoxParameter.Parameter1 * 2.0).ToString(StringTable.Get(172)) + StringTable.Get(7320) + width.ToString(StringTable.Get(172));
					}
					sizeParameter.Set(sizeText);
				}
				// The centre elevation is the feetToMM result divided by 1000. Top and bottom add
				// and subtract half of section Parameter1 on the same scale. For example, a
				// feetToMM result of 3000 and Parameter1 200 give 3.0 centre, 3.1 top and 2.9
				// bottom.
				double centerElevation = AssistFunc.feetToMM(Location.Z) / 1000.0;
				double topElevation = centerElevation + SectionParameter.Parameter1 * 0.5 / 1000.0;
				double bottomElevation = centerElevation - SectionParameter.Parameter1 * 0.5 / 1000.0;
				Parameter topParameter = elem.GetParameter(m_strSharedParaOpeningElevTop);
				if (topParameter != null)
				{
					string topText = StringTable.Get(10028) + topElevation.ToString(StringTable.Get(10730));
					topParameter.Set(topText);
				}
				Parameter centerParameter = elem.GetParameter(m_strSharedParaOpeningElevCenter);
				if (centerParameter != null)
				{
					string centerText = StringTable.Get(5706) + centerElevation.ToString(StringTable.Get(10730));
					centerParameter.Set(centerText);
				}
				Parameter bottomParameter = elem.GetParameter(m_strSharedParaOpeningElevBottom);
				if (bottomParameter != null)
				{
					string bottomText = StringTable.Get(10040) + bottomElevation.ToString(StringTable.Get(10730));
					bottomParameter.Set(bottomText);
				}
				Parameter elevParameter = elem.GetParameter(m_strSharedParaOpeningElev);
				if (elevParameter != null)
				{
					// The plain elevation parameter is always reset to an empty string.
					elevParameter.Set("");
				}
				transaction.Commit();
			}
			catch
			{
				transaction.RollBack();
			}
		}

		/// <summary>
		/// Builds the plan-view footprint where the pipe crosses the wall. It offsets the wall
		/// location line to both faces, then intersects both faces with two lines parallel to the
		/// pipe axis. Returns null on any failure or when no plan view is found.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private FilledRegion CreateFilledRegion(Document doc)
		{
			try
			{
				ElementId elementId = new ElementId(HostId);
				Wall wall = doc.GetElement(elementId) as Wall;
				Curve curve = (wall.Location as LocationCurve).Curve;
				double wallWidth = wall.WallType.Width;
				XYZ pipeDirection = (PipeEndPoint - PipeStartPoint).Normalize();
				XYZ wallOrientation = wall.Orientation;
				Curve curve2 = null;
				Curve curve3 = null;
				// For an arc wall, each face is rebuilt through three points pushed radially by
				// half the wall width: the two ends and the arc point found by the perpendicular
				// from the chord midpoint. If that perpendicular does not overlap the arc, both
				// face curves stay null.
				if (curve is Arc)
				{
					Arc arc = curve as Arc;
					_ = arc.Radius;
					XYZ center = arc.Center;
					XYZ arcStart = arc.GetHYEndPoint(0);
					XYZ arcEnd = arc.GetHYEndPoint(1);
					XYZ midPoint = (arcStart + arcEnd) * 0.5;
					XYZ chordNormal = XYZ.BasisZ.CrossProduct(arcEnd - arcStart).Normalize();
					Line chordNormalLine = Line.CreateUnbound(midPoint, chordNormal);
					IntersectionResultArray resultArray = null;
					if (chordNormalLine.Intersect(curve, out resultArray) == SetComparisonResult.Overlap)
					{
						midPoint = resultArray[0].XYZPoint;
						XYZ startOffset = (arcStart - center).Normalize() * wallWidth * 0.5;
						XYZ endOffset = (arcEnd - center).Normalize() * wallWidth * 0.5;
						XYZ midOffset = (midPoint - center).Normalize() * wallWidth * 0.5;
						curve2 = Arc.Create(arcStart + startOffset, arcEnd + endOffset, midPoint + midOffset);
						curve3 = Arc.Create(arcStart - startOffset, arcEnd - endOffset, midPoint - midOffset);
					}
				}
				else
				{
					// For a straight wall, the location curve is moved by half the wall width
					// along the orientation, and by the inverse move to the other side.
					Transform transform = Transform.CreateTranslation(wallOrientation * wallWidth * 0.5);
					curve2 = curve.CreateTransformed(transform);
					curve3 = curve.CreateTransformed(transform.Inverse);
				}
				XYZ sideDirection = pipeDirection.CrossProduct(XYZ.BasisZ).Normalize();
				double sectionWidth = SectionParameter.Parameter2;
				// The sideways half-width uses Parameter2 for rectangular sections and Parameter1
				// (the diameter) for arc sections. The margin comes from box Parameter1 for an Arc
				// box and box Parameter3 otherwise.
				if (SectionParameter.SectionType == SectionType.Arc)
				{
					sectionWidth = SectionParameter.Parameter1;
				}
				sectionWidth = AssistFunc.mmToFeet(sectionWidth);
				double x = sectionWidth * 0.5 + AssistFunc.mmToFeet(BoxParameter.SectionType == SectionType.Arc ? BoxParameter.Parameter1 : BoxParameter.Parameter3);
				Transform sideShift = Transform.CreateTranslation(sideDirection * x);
				Plane horizontalPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
				// The pipe direction is flattened to horizontal, and the centre is dropped to the
				// wall level's elevation, so the footprint lies in the level plane whatever the
				// pipe's slope.
				XYZ flatPipeDirection = RevitOpeningUtils.ProjectOntoPlane(pipeDirection, horizontalPlane);
				XYZ origin = new XYZ(0.0, 0.0, wall.GetHYLevel().Elevation);
				Plane levelPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, origin);
				XYZ levelCenter = RevitOpeningUtils.ProjectOntoPlane(Location, levelPlane);
				// The axis extends three wall widths each way from the centre, which keeps it long
				// enough to cross both faces. For example, a 200 mm wall gives a 1200 mm long
				// axis.
				XYZ axisStart = levelCenter + flatPipeDirection * wallWidth * 3.0;
				XYZ axisEnd = levelCenter - flatPipeDirection * wallWidth * 3.0;
				Line pipeAxis = Line.CreateBound(axisStart, axisEnd);
				Curve curve4 = pipeAxis.CreateTransformed(sideShift);
				Curve curve5 = pipeAxis.CreateTransformed(sideShift.Inverse);
				XYZ curveInterPoint = GetCurveInterPoint(curve2, curve5);
				XYZ curveInterPoint2 = GetCurveInterPoint(curve2, curve4);
				XYZ curveInterPoint3 = GetCurveInterPoint(curve3, curve5);
				XYZ curveInterPoint4 = GetCurveInterPoint(curve3, curve4);
				// The four face/axis intersections are joined in order, front then back, to form
				// one closed quadrilateral loop.
				List<CurveLoop> loops = new List<CurveLoop>();
				CurveLoop curveLoop = new CurveLoop();
				curveLoop.Append(Line.CreateBound(curveInterPoint, curveInterPoint3));
				curveLoop.Append(Line.CreateBound(curveInterPoint3, curveInterPoint4));
				curveLoop.Append(Line.CreateBound(curveInterPoint4, curveInterPoint2));
				curveLoop.Append(Line.CreateBound(curveInterPoint2, curveInterPoint));
				loops.Add(curveLoop);
				Transaction transaction = new Transaction(doc, StringTable.Get(7228));
				transaction.Start();
				try
				{
					FilledRegion filledRegion = null;
					ViewPlan viewPlanByName = GetViewPlanByName(doc);
					if (viewPlanByName != null)
					{
						filledRegion = FilledRegion.Create(doc, CmdCreateOpening.m_filledRegionType.Id, viewPlanByName.Id, loops);
						filledRegion.SetLineStyleId(CmdCreateOpening.m_lineStyleOpening2D.Id);
						List<ElementId> regionIds = new List<ElementId>();
						regionIds.Add(filledRegion.Id);
						viewPlanByName.SetHYProjLinePatternOverrideByElement(regionIds, CmdCreateOpening.m_linePattern);
					}
					transaction.Commit();
					return filledRegion;
				}
				catch
				{
					transaction.RollBack();
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Loads one wall opening by GUID with a parameterized query. Only the first row is used;
		/// null is returned when no rows match. On an exception the connection is closed and the
		/// exception is thrown again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DbWallToBeOpened GetFromDB(Guid id, BimServerDB db)
		{
			try
			{
				if (db.Connection.State == ConnectionState.Closed)
				{
					db.Connection.Open();
				}
				System.Data.Common.DbCommand dbCommand = db.Connection.CreateCommand();
				dbCommand.CommandText = string.Format(StringTable.Get(10738), StringTable.Get(7890));
				SqlParameter sqlParameter = new SqlParameter(StringTable.Get(7890), SqlDbType.UniqueIdentifier);
				sqlParameter.Value = id;
				dbCommand.Parameters.Add(sqlParameter);
				IDataReader dataReader = dbCommand.ExecuteReader();
				// The reader is converted to a table and disposed before the connection is closed,
				// so parsing below works on the detached table.
				DataTable dataTable = db.DataReaderToDataTable(dataReader);
				dataReader.Dispose();
				if (db.Connection.State == ConnectionState.Open)
				{
					db.Connection.Close();
				}
				if (dataTable == null || dataTable.Rows.Count == 0)
				{
					return null;
				}
				int projectId = Convert.ToInt32(dataTable.Rows[0][StringTable.Get(6702)]);
				int wallId = Convert.ToInt32(dataTable.Rows[0][StringTable.Get(6736)]);
				int pipeId = Convert.ToInt32(dataTable.Rows[0][StringTable.Get(6752)]);
				OpeningStatus status = (OpeningStatus)dataTable.Rows[0][StringTable.Get(6768)];
				XYZ basePt = new XYZ(Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6784)]), Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6794)]), Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6804)]));
				SectionType sectionType = (SectionType)Convert.ToInt32(dataTable.Rows[0][StringTable.Get(6814)]);
				SectionParameter sp = null;
				if (sectionType == SectionType.Arc)
				{
					sp = new SectionParameter(Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6840)]));
				}
				else if (sectionType == SectionType.Rect)
				{
					double parameter = Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6840)]);
					double parameter2 = Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6864)]);
					sp = new SectionParameter(parameter, parameter2);
				}
				SectionType boxSectionType = (SectionType)Convert.ToInt32(dataTable.Rows[0][StringTable.Get(6888)]);
				BoxParameter boxParameter = null;
				if (boxSectionType == SectionType.Arc)
				{
					boxParameter = new BoxParameter(Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6920)]));
				}
				else if (boxSectionType == SectionType.Rect)
				{
					double parameter3 = Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6920)]);
					double parameter4 = Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6920)]);
					double parameter5 = Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6950)]);
					double parameter6 = Convert.ToDouble(dataTable.Rows[0][StringTable.Get(6980)]);
					boxParameter = new BoxParameter(parameter3, parameter4, parameter5, parameter6);
				}
				CutType cType = (CutType)Convert.ToInt32(dataTable.Rows[0][StringTable.Get(7010)]);
				HostType hType = (HostType)Convert.ToInt32(dataTable.Rows[0][StringTable.Get(7028)]);
				string level = Convert.ToString(dataTable.Rows[0][StringTable.Get(7048)]);
				string remark = Convert.ToString(dataTable.Rows[0][StringTable.Get(7062)]);
				// The initializer puts back the requested GUID in place of the fresh one made by
				// the constructor, and attaches this database.
				return new DbWallToBeOpened(projectId, basePt, wallId, pipeId, sp, boxParameter, cType, hType, level)
				{
					Remark = remark,
					mGuid = id,
					mDatabase = db,
					Status = status
				};
			}
			catch (Exception arg)
			{
				if (db.Connection.State == ConnectionState.Open)
				{
					db.Connection.Close();
				}
				throw arg;
			}
		}

		/// <summary>
		/// Two wall openings are equal when they share the host wall id and their base points are
		/// almost equal; GUID, section and status are not compared.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			if (obj is DbWallToBeOpened)
			{
				DbWallToBeOpened dbWallToBeOpened = (DbWallToBeOpened)obj;
				if (dbWallToBeOpened.mPt.IsAlmostEqualTo(mPt) && dbWallToBeOpened.mHostId == mHostId)
				{
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
