/*
 * Places and previews rectangular openings hosted in floors, using the rectangular profile held in
 * m_profile. CreateOpeningFamilyInstance resolves a family symbol, inserts it at the profile
 * position on the host floor, sizes and rotates it, then writes opening data onto it in one
 * transaction. CreateOpeningPreviewInstance instead draws two rotated rectangles of model lines,
 * one above and one below the insertion point, and groups them. The size comes either from the cut
 * dimensions plus an extend distance or from the "WIDTHXHEIGHT" text in m_dPoleSize, with width
 * first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Macros;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using SeltaZo.OpeningEX;
using SeltaZo.OpeningProfile;
using SeltaZo.Public;
using AlriNo.Public;

namespace SeltaZo.DbOpening
{
	/// <summary>
	/// Rectangular floor variant of DbFamilyOpening, which supplies m_profile, m_strHostUniqueId,
	/// m_dHostWidth and the base XData, parameter and XML handling.
	/// </summary>
	public class DbRectFloorOpening : DbFamilyOpening
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool CreateOpeningFamilyInstance(ViewScene ViewScene, out Element elem3D, out Element elem2D, string strFloorLevel)
		{
			elem2D = null;
			elem3D = null;
			View val = ViewScene.m_viewOpening2D;
			if (val == null)
			{
				elem3D = null;
				return false;
			}
			Document val2 = val.Document;
			OpeningXData val3 = new OpeningXData();
			// Fills the base fields of the XData record first, so that the fields set later in the
			// method are the only ones that differ.
			GetOpeningXDataBase(ref val3);
			Transaction val4 = new Transaction(val2, "创建开洞(矩形Floor)");
			try
			{
				FamilySymbolOperator val5 = new FamilySymbolOperator(val2, this);
				// If no family symbol can be resolved, the method returns before the transaction
				// starts, so nothing needs rolling back.
				if (!val5.DoCalculate())
				{
					return false;
				}
				FamilySymbol val6 = val5.GetFamilySymble();
				val4.Start();
				OpeningProfileRect val7 = m_profile as OpeningProfileRect;
				// A host that is missing or is not a Floor throws a null reference error on the
				// next line, which the catch turns into a rollback and false.
				Floor val8 = val2.GetElement(m_strHostUniqueId) as Floor;
				Level val9 = val2.GetElement(val8.LevelId) as Level;
				UnifiedModified.ActivateFamilySymbol(val6);
				FamilyInstance val13 = val2.Create.NewFamilyInstance(val7.m_position, val6, val8, val9, StructuralType.NonStructural);
				double height = 0.0;
				double width = 0.0;
				// For a pole size of "800X400", the width is 800 and the height is 400. A string
				// without an 'X' or with non-numeric parts throws here, inside the started
				// transaction.
				height = double.Parse(val7.m_dPoleSize.Split(new char[1] { 'X' })[1]);
				width = double.Parse(val7.m_dPoleSize.Split(new char[1] { 'X' })[0]);
				RevitElementExtension.GetParameter(val13, "高度").Set(height);
				RevitElementExtension.GetParameter(val13, "宽度").Set(width);
				// The axis is a vertical line through the insertion point, so the rotation turns
				// the instance in plan about its own location.
				Line val12 = Line.CreateBound(val7.m_position + XYZ.BasisZ, val7.m_position);
				ElementTransformUtils.RotateElement(val2, val13.Id, val12, val7.m_angle);
				val3.m_eOpeningProfile = 1;
				val3.m_dHeight = height;
				val3.m_dWidth = width;
				val3.m_dAngle = val7.m_angle;
				// The opening is recorded as flat at the insertion Z, so its minimum and maximum Z
				// are equal.
				val3.m_dMaxZ = val3.m_dMinZ = val7.m_position.Z;
				val3.WriteOpeningXData(val13);
				val4.Commit();
				elem3D = val13;
			}
			catch (Exception)
			{
				elem3D = null;
				val4.RollBack();
				return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool CreateOpeningPreviewInstance(out Element elemPreview, PreViewScene preViewScene)
		{
			OpeningProfileRect obj = m_profile as OpeningProfileRect;
			XYZ position = obj.m_position;
			Transaction transaction = new Transaction(preViewScene.m_doc, "生成开洞预览");
			try
			{
				XYZ origin = position + XYZ.BasisZ * preViewScene.m_offset;
				XYZ val;
				XYZ val2;
				XYZ val3;
				XYZ val4;
				// The comparison is exact: any non-zero extend switches to the cut dimensions. For
				// example, a cut width of 1.0 with an extend of 0.2 gives an X span of 1.4 centred
				// on the origin.
				if (obj.m_dExtendDist != 0.0)
				{
					// The corners are built from the lower-left corner in the order lower-left,
					// lower-right, upper-right, upper-left, which keeps the outline closed and
					// consistent.
					val = origin + XYZ.BasisX.Negate() * (obj.m_dExtendDist + obj.m_cutWidth / 2.0) + XYZ.BasisY.Negate() * (obj.m_dExtendDist + obj.m_cutHeight / 2.0);
					val2 = val + XYZ.BasisX * (obj.m_dExtendDist * 2.0 + obj.m_cutWidth);
					 val3 = val2 + XYZ.BasisY * (obj.m_dExtendDist * 2.0 + obj.m_cutHeight);
					val4 = val + XYZ.BasisY * (obj.m_dExtendDist * 2.0 + obj.m_cutHeight);
				}
				else
				{
					val = origin + XYZ.BasisX.Negate() * (double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[0]) / 2.0) + XYZ.BasisY.Negate() * (double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[1]) / 2.0);
					val2 = val + XYZ.BasisX * double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[0]);
					 val3 = val2 + XYZ.BasisY * double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[1]);
					val4 = val + XYZ.BasisY * double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[1]);
				}
				List<ElementId> list = new List<ElementId>();
				List<XYZ> pts = new List<XYZ>();
				pts.Add(val);
				pts.Add(val2);
				pts.Add(val3);
				pts.Add(val4);
				// The rotation is about +Z through the unraised position. The raised origin lies
				// on the same vertical line, so both rectangles turn about their own centres.
				Transform turn = Transform.CreateRotationAtPoint(XYZ.BasisZ, obj.m_angle, position);
				pts = pts.ConvertAll(turn.OfPoint);
				SketchPlane val5 = null;
				if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, XYZ.BasisZ, origin, ref val5) || val5 == null)
				{
					elemPreview = null;
					return false;
				}
				// The ids of the created lines accumulate in list across both calls, so the final
				// group holds both rectangles.
				if (!CommonInterface.CreateModelLine(pts, preViewScene.m_doc, val5, ref list, preViewScene.m_modelLineElemId))
				{
					elemPreview = null;
					return false;
				}

				// The lower rectangle sits below the insertion point by the preview offset plus
				// m_dHostWidth, mirroring the upper one, which sits the same offset above.
				XYZ val6 = position + XYZ.BasisZ.Negate() * (preViewScene.m_offset + m_dHostWidth);
				XYZ val7;
				XYZ val8;
				XYZ val9;
				XYZ val10;
				if (obj.m_dExtendDist != 0.0)
				{
					val7 = val6 + XYZ.BasisX.Negate() * (obj.m_dExtendDist + obj.m_cutWidth / 2.0) + XYZ.BasisY.Negate() * (obj.m_dExtendDist + obj.m_cutHeight / 2.0);
					val8 = val7 + XYZ.BasisX * (obj.m_dExtendDist * 2.0 + obj.m_cutWidth);
					val9 = val8 + XYZ.BasisY * (obj.m_dExtendDist * 2.0 + obj.m_cutHeight);
					val10 = val7 + XYZ.BasisY * (obj.m_dExtendDist * 2.0 + obj.m_cutHeight);
				}
				else
				{
					val7 = val6 + XYZ.BasisX.Negate() * (double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[0]) / 2.0) + XYZ.BasisY.Negate() * (double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[1]) / 2.0);
					val8 = val7 + XYZ.BasisX * double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[0]);
					val9 = val8 + XYZ.BasisY * double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[1]);
					val10 = val7 + XYZ.BasisY * double.Parse(obj.m_dPoleSize.Split(new char[1] { 'X' })[1]);
				}
				pts.Clear();
				pts.Add(val7);
				pts.Add(val8);
				pts.Add(val9);
				pts.Add(val10);
				pts = pts.ConvertAll(turn.OfPoint);
				val5 = null;
				if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, XYZ.BasisZ, val6, ref val5) || val5 == null)
				{
					elemPreview = null;
					return false;
				}
				if (!CommonInterface.CreateModelLine(pts, preViewScene.m_doc, val5, ref list, preViewScene.m_modelLineElemId))
				{
					elemPreview = null;
					return false;
				}
				// The local transaction wraps only the group creation. The sketch planes and lines
				// are made by CommonInterface before it starts.
				transaction.Start();
				elemPreview = preViewScene.m_doc.Create.NewGroup(list);
				transaction.Commit();
				return true;
			}
			catch (Exception)
			{
				// The rollback runs only if the failure came after Start, because rolling back an
				// unstarted transaction is invalid.
				if (transaction.GetStatus() == TransactionStatus.Started)
				{
					transaction.RollBack();
				}
				elemPreview = null;
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool LoadOpeningFamily(Document doc, ref FamilySymbol familySymbol)
		{
			// The family name must be set before the base load, which looks the family up by that
			// name.
			SetFamilyName("矩形洞口");
			return base.LoadOpeningFamily(doc, ref familySymbol);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool IsNeedCreateFamily()
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AddSharedParameters(Element elem, string strFloorLevel)
		{
			// One transaction covers the base parameters and the two opening parameters, so any
			// exception undoes all of them together.
			Transaction val = new Transaction(elem.Document, "给资源添加开洞信息");
			try
			{
				val.Start();
				base.AddSharedParameters(elem, strFloorLevel);
				Parameter parameter = RevitElementExtension.GetParameter(elem, DbOpeningBase.m_strSharedParaOpeningMajor);
				// Parameters absent from the element are skipped silently rather than treated as
				// an error.
				if (parameter != null)
				{
					parameter.Set(m_strSpecialty);
				}
				parameter = RevitElementExtension.GetParameter(elem, DbOpeningBase.m_strSharedParaOpeningSize);
				if (parameter != null)
				{
					string openingSize = GetOpeningSize(false);
					parameter.Set(openingSize);
				}
				val.Commit();
			}
			catch
			{
				val.RollBack();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Export2XmlNode(XmlElement xmlNode)
		{
			try
			{
				if (!base.Export2XmlNode(xmlNode))
				{
					return false;
				}
				return true;
			}
			catch
			{
				xmlNode = null;
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool ImportByXmlNode(XmlNode xmlNode, Document doc)
		{
			try
			{
				// All import work is delegated to the base, and any exception from it is reported
				// as false.
				if (!base.ImportByXmlNode(xmlNode, doc))
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void GetProfileOutLine3D(ref List<XYZ> lstOutLineView3DPt, ref Transform transform, bool isAddExtend, XYZ location = null)
		{
			List<XYZ> val = new List<XYZ>();
			m_profile.GetProfileOutLineOnXOY(ref val, isAddExtend);
			// A null transform is replaced with an identity transform. A caller-supplied transform
			// keeps its basis vectors, and only its origin is changed.
			if (transform == null)
			{
				transform = Transform.CreateRotation(XYZ.BasisZ, 0.0);
				transform.BasisY = XYZ.BasisY;
				transform.BasisZ = XYZ.BasisZ;
				transform.BasisX = XYZ.BasisX;
			}
			// The origin is always overwritten with the profile position, and because transform is
			// passed by ref, the caller sees the change.
			transform.Origin = m_profile.m_position;
			foreach (XYZ item in val)
			{
				// The points are appended, not substituted, so any points the caller already put
				// in the list are kept.
				lstOutLineView3DPt.Add(transform.OfPoint(item));
			}
		}
	}
}
