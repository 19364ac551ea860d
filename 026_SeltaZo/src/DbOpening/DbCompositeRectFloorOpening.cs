/*
 * Handles a rectangular opening through a floor: it fits the rectangle to a set of points, places
 * and sizes the opening family instance, draws a wireframe preview, fills shared parameters and
 * writes to and reads from XML. GetCompositeOpeningData writes position, cut size and cut element
 * into the rectangular profile held in m_profile, and the placement, preview and outline methods
 * read that profile back. Placement and the preview without an extension take their size from the
 * m_dPoleSize text "widthXheight". Each method that writes to the model opens and closes its own
 * transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using SeltaZo.OpeningEX;
using SeltaZo.OpeningProfile;
using SeltaZo.Public;
using AlriNo.Public;
using NorvaDor;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;

namespace SeltaZo.DbOpening
{
    public class DbCompositeRectFloorOpening : DbCompositeOpening
    {
        /// <summary>
        /// Places the opening family on the host floor at the profile position and returns it
        /// through elem3D; elem2D is always null. It returns false when the scene has no 2D opening
        /// view or the family symbol cannot be resolved, and on an exception it rolls back and
        /// returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CreateOpeningFamilyInstance(ViewScene ViewScene, out Autodesk.Revit.DB.Element elem3D, out Element elem2D, string strFloorLevel)
        {
            elem2D = null;
            elem3D = null;
            View viewOpening2D = ViewScene.m_viewOpening2D;
            if (viewOpening2D == null)
            {
                elem3D = null;
                return false;
            }
            Document Doc = viewOpening2D.Document;
            OpeningXData openingData = new OpeningXData();
            GetOpeningXDataBase(ref openingData);
            Transaction tranFamilyInstanceWall = new Transaction(Doc, FixArchKernel.GetCurRuntimeRes(5514));
            try
            {
                FamilySymbolOperator familySymbolOperator = new FamilySymbolOperator(Doc, this);
                // The symbol is resolved before the transaction starts, so this early return never
                // leaves a started transaction open.
                if (!familySymbolOperator.DoCalculate())
                {
                    return false;
                }
                FamilySymbol familySymbol = familySymbolOperator.GetFamilySymble();
                tranFamilyInstanceWall.Start();
                OpeningProfileRect openingProfileRect = base.m_profile as OpeningProfileRect;
                Floor hostElem = Doc.GetElement(m_strHostUniqueId) as Floor;
                Level level = Doc.GetElement(hostElem.LevelId) as Level;
                // Revit needs the symbol activated before an instance of it can be placed.
                UnifiedModified.ActivateFamilySymbol(familySymbol);
                FamilyInstance FamilyInstance = Doc.Create.NewFamilyInstance(openingProfileRect.m_position, familySymbol, hostElem, level, StructuralType.NonStructural);
                var offset = 0.0;
                var offset1 = 0.0;
                // m_dPoleSize is split on 'X': "400X300" gives offset = 300 (height) and offset1 =
                // 400 (width).
                offset = double.Parse(openingProfileRect.m_dPoleSize.Split('X')[1]);
                offset1 = double.Parse(openingProfileRect.m_dPoleSize.Split('X')[0]);
                // The two size parameters are looked up by names from runtime resource entries;
                // the second part of the size goes to the first parameter and the first part to
                // the second.
                FamilyInstance.GetParameter(FixArchKernel.GetCurRuntimeRes(58)).Set(offset);
                FamilyInstance.GetParameter(FixArchKernel.GetCurRuntimeRes(46)).Set(offset1);
                // The axis runs from one unit above the insertion point down to it, so the
                // instance turns by m_angle about the vertical line through its own position.
                Line axis = Line.CreateBound(openingProfileRect.m_position + XYZ.BasisZ, openingProfileRect.m_position);
                ElementTransformUtils.RotateElement(Doc, FamilyInstance.Id, axis, openingProfileRect.m_angle);
                openingData.m_dHeight = offset;
                openingData.m_dWidth = offset1;
                openingData.m_eOpeningProfile = 1;
                // The XData goes onto the instance inside the same transaction, so it is committed
                // or rolled back together with the placement.
                openingData.WriteOpeningXData(FamilyInstance);
                tranFamilyInstanceWall.Commit();
                elem3D = FamilyInstance as Element;
            }
            catch (Exception)
            {
                elem3D = null;
                tranFamilyInstanceWall.RollBack();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The family name must be set before the base loader runs, because the base call loads the
        /// family under that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool LoadOpeningFamily(Document doc, ref FamilySymbol familySymbol)
        {
            SetFamilyName(FixArchKernel.GetCurRuntimeRes(5788));
            return base.LoadOpeningFamily(doc, ref familySymbol);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsNeedCreateFamily()
        {
            return false;
        }

        /// <summary>
        /// Builds the preview as two rectangles of model lines, one m_offset above the profile
        /// position and one m_offset + m_dHostWidth below it, so together they bracket the floor
        /// thickness. Both sets of line ids are grouped into one element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CreateOpeningPreviewInstance(out Element elemPreview, PreViewScene preViewScene)
        {
            OpeningProfileRect openingProfileRect = m_profile as OpeningProfileRect;
            XYZ position = openingProfileRect.m_position;
            bool isStarted = false;
            Transaction transaction = new Transaction(preViewScene.m_doc, FixArchKernel.GetCurRuntimeRes(5588));
            try
            {
                XYZ topCenter = position + XYZ.BasisZ * preViewScene.m_offset;
                XYZ topPt1;
                XYZ topPt2;
                XYZ topPt3;
                XYZ topPt4;
                // With an extension the rectangle is the cut size grown by m_dExtendDist on every
                // side: for a cut of 2 by 1 with an extension of 0.5, pt1 lies at (-1.5, -1) from
                // the center and the outline measures 3 by 2.
                if (openingProfileRect.m_dExtendDist != 0.0)
                {
                    topPt1 = topCenter + XYZ.BasisX.Negate() * (openingProfileRect.m_cutWidth / 2.0 + openingProfileRect.m_dExtendDist) + XYZ.BasisY.Negate() * (openingProfileRect.m_cutHeight / 2.0 + openingProfileRect.m_dExtendDist);
                    topPt2 = topPt1 + XYZ.BasisX * (openingProfileRect.m_cutWidth + openingProfileRect.m_dExtendDist * 2.0);
                    topPt3 = topPt2 + XYZ.BasisY * (openingProfileRect.m_cutHeight + openingProfileRect.m_dExtendDist * 2.0);
                    topPt4 = topPt1 + XYZ.BasisY * (openingProfileRect.m_cutHeight + openingProfileRect.m_dExtendDist * 2.0);
                }
                else
                {
                    // With no extension the outline comes from the m_dPoleSize text: the first
                    // part runs along world X and the second along world Y.
                    topPt1 = topCenter + XYZ.BasisX.Negate() * (double.Parse(openingProfileRect.m_dPoleSize.Split('X')[0]) / 2.0) + XYZ.BasisY.Negate() * (double.Parse(openingProfileRect.m_dPoleSize.Split('X')[1]) / 2.0);
                    topPt2 = topPt1 + XYZ.BasisX * double.Parse(openingProfileRect.m_dPoleSize.Split('X')[0]);
                    topPt3 = topPt2 + XYZ.BasisY * double.Parse(openingProfileRect.m_dPoleSize.Split('X')[1]);
                    topPt4 = topPt1 + XYZ.BasisY * double.Parse(openingProfileRect.m_dPoleSize.Split('X')[1]);
                }
                // lstLineIds collects the lines of both rectangles, so the group holds the top and
                // bottom outlines. The corners go pt1, pt2, pt3, pt4 around the rectangle, and
                // that order is passed to CreateModelLine.
                List<ElementId> lstLineIds = new List<ElementId>();
                List<XYZ> lstPts = new List<XYZ>();
                lstPts.Add(topPt1);
                lstPts.Add(topPt2);
                lstPts.Add(topPt3);
                lstPts.Add(topPt4);
                Autodesk.Revit.DB.SketchPlane sketchPlane = null;
                if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, XYZ.BasisZ, topCenter, ref sketchPlane) || sketchPlane == null)
                {
                    elemPreview = null;
                    return false;
                }
                if (!CommonInterface.CreateModelLine(lstPts, preViewScene.m_doc, sketchPlane, ref lstLineIds, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }
                XYZ pt = position + XYZ.BasisZ.Negate() * (preViewScene.m_offset + m_dHostWidth);
                XYZ bottomPt1;
                XYZ bottomPt2;
                XYZ bottomPt3;
                XYZ bottomPt4;
                if (openingProfileRect.m_dExtendDist != 0.0)
                {
                    bottomPt1 = pt + XYZ.BasisX.Negate() * (openingProfileRect.m_cutWidth / 2.0 + openingProfileRect.m_dExtendDist) + XYZ.BasisY.Negate() * (openingProfileRect.m_cutHeight / 2.0 + openingProfileRect.m_dExtendDist);
                    bottomPt2 = bottomPt1 + XYZ.BasisX * (openingProfileRect.m_cutWidth + openingProfileRect.m_dExtendDist * 2.0);
                    bottomPt3 = bottomPt2 + XYZ.BasisY * (openingProfileRect.m_cutHeight + openingProfileRect.m_dExtendDist * 2.0);
                    bottomPt4 = bottomPt1 + XYZ.BasisY * (openingProfileRect.m_cutHeight + openingProfileRect.m_dExtendDist * 2.0);
                }
                else
                {
                    bottomPt1 = pt + XYZ.BasisX.Negate() * (double.Parse(openingProfileRect.m_dPoleSize.Split('X')[0]) / 2.0) + XYZ.BasisY.Negate() * (double.Parse(openingProfileRect.m_dPoleSize.Split('X')[1]) / 2.0);
                    bottomPt2 = bottomPt1 + XYZ.BasisX * double.Parse(openingProfileRect.m_dPoleSize.Split('X')[0]);
                    bottomPt3 = bottomPt2 + XYZ.BasisY * double.Parse(openingProfileRect.m_dPoleSize.Split('X')[1]);
                    bottomPt4 = bottomPt1 + XYZ.BasisY * double.Parse(openingProfileRect.m_dPoleSize.Split('X')[1]);
                }
                // The point list is cleared and reused for the bottom rectangle, but lstLineIds is
                // kept so the ids keep adding up.
                lstPts.Clear();
                lstPts.Add(bottomPt1);
                lstPts.Add(bottomPt2);
                lstPts.Add(bottomPt3);
                lstPts.Add(bottomPt4);
                sketchPlane = null;
                if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, XYZ.BasisZ, pt, ref sketchPlane) || sketchPlane == null)
                {
                    elemPreview = null;
                    return false;
                }
                if (!CommonInterface.CreateModelLine(lstPts, preViewScene.m_doc, sketchPlane, ref lstLineIds, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }
                // Only the group creation runs inside this transaction; the sketch planes and
                // lines come from the CommonInterface calls made before it starts.
                transaction.Start();
                isStarted = true;
                elemPreview = preViewScene.m_doc.Create.NewGroup(lstLineIds);
                transaction.Commit();
                return true;
            }
            catch (Exception)
            {
                // isStarted keeps RollBack from being called on a transaction that never started,
                // for example when the failure happened while the lines were being built.
                if (isStarted)
                {
                    transaction.RollBack();
                }
                elemPreview = null;
                return false;
            }
        }

        /// <summary>
        /// The base shared parameters, the specialty value and the size value all go into one
        /// transaction. If either parameter is missing on the element it is skipped. Any exception
        /// rolls all of them back without being reported to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AddSharedParameters(Element elem, string strFloorLevel)
        {
            Transaction transaction = new Transaction(elem.Document, FixArchKernel.GetCurRuntimeRes(5678));
            try
            {
                transaction.Start();
                base.AddSharedParameters(elem, strFloorLevel);
                Parameter parameter = elem.GetParameter(m_strSharedParaOpeningMajor);
                string strSpecialty;
                if (parameter != null)
                {
                    strSpecialty = m_strSpecialty;
                    parameter.Set(strSpecialty);
                }
                parameter = elem.GetParameter(m_strSharedParaOpeningSize);
                if (parameter != null)
                {
                    // The size text is a resource prefix followed by GetOpeningSize(false).
                    strSpecialty = FixArchKernel.GetCurRuntimeRes(5718) + GetOpeningSize(false);
                    parameter.Set(strSpecialty);
                }
                transaction.Commit();
            }
            catch
            {
                transaction.RollBack();
            }
        }

        /// <summary>
        /// Equals and GetHashCode both defer to the base so the pair stays consistent.
        /// </summary>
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

        /// <summary>
        /// The base writes its own data first, and a false result from it stops the export. Each
        /// child opening in m_lstDbFamilyOpening is then written as its own child element; a child
        /// whose export fails is left out, and the export still returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Export2XmlNode(XmlElement xmlNode)
        {
            try
            {
                if (!base.Export2XmlNode(xmlNode))
                {
                    return false;
                }
                XmlDocument ownerDocument = xmlNode.OwnerDocument;
                foreach (DbOpeningBase item in m_lstDbFamilyOpening)
                {
                    XmlElement xmlElement = ownerDocument.CreateElement(FixArchKernel.GetCurRuntimeRes(1198));
                    if (item.Export2XmlNode(xmlElement))
                    {
                        xmlNode.AppendChild(xmlElement);
                    }
                }
                return true;
            }
            catch
            {
                xmlNode = null;
                return false;
            }
        }

        /// <summary>
        /// Reading is left entirely to the base, and any exception from it becomes a false result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ImportByXmlNode(XmlNode xmlNode, Document doc)
        {
            try
            {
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

        /// <summary>
        /// Fits an axis-aligned box around the points in X and Y and ignores Z. Points (0,0),
        /// (4,0), (4,2) and (0,2) give a center of (2,1,0), a cut width of 4 and a cut height of 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetCompositeOpeningData(List<XYZ> lstPt, Document doc)
        {
            // The minimums start at double.MaxValue and the maximums at double.MinValue, so the
            // first point replaces all four.
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;
            XYZ orgProfile;
            XYZ thruProfile;
            XYZ centerPoit;
            Autodesk.Revit.DB.Element elemByUniqueId;
            Floor floor;
            XYZ openingPosition;
            foreach (XYZ item in lstPt)
            {
                if (Geometry.LessThan(item.X, minX))
                {
                    minX = item.X;
                }
                if (Geometry.LessThan(maxX, item.X))
                {
                    maxX = item.X;
                }
                if (Geometry.LessThan(item.Y, minY))
                {
                    minY = item.Y;
                }
                if (Geometry.LessThan(maxY, item.Y))
                {
                    maxY = item.Y;
                }
            }
            orgProfile = new XYZ(minX, minY, 0.0);
            thruProfile = new XYZ(maxX, maxY, 0.0);
            centerPoit = (orgProfile + thruProfile) / 2.0;
            // If the host is missing, is not a Floor, or yields no opening position, the method
            // returns early and leaves the profile as it was.
            elemByUniqueId = CommonInterface.GetElemByUniqueId(doc, m_strHostUniqueId);
            if (elemByUniqueId == null)
            {
                return;
            }
            floor = elemByUniqueId as Floor;
            if (floor == null)
            {
                return;
            }
            // The opening is placed where CommonInterface.GetOpeningPosition puts the box center
            // for this floor, not at the flat center itself.
            openingPosition = CommonInterface.GetOpeningPosition(centerPoit, floor);
            if (openingPosition == null)
            {
                return;
            }
            OpeningProfileRect openingProfileRect = m_profile as OpeningProfileRect;
            openingProfileRect.m_position = openingPosition;
            openingProfileRect.m_cutWidth = thruProfile.X - orgProfile.X;
            openingProfileRect.m_cutHeight = thruProfile.Y - orgProfile.Y;
            openingProfileRect.m_cutElement = CommonInterface.GetElemByUniqueId(doc, m_strCutUniqueId);
            // The profile direction is set to vertical because the cut goes through the floor.
            openingProfileRect.m_directionProfile = XYZ.BasisZ;
        }

        /// <summary>
        /// Appends the profile outline, mapped into 3D, to lstOutLineView3DPt; points already in
        /// the list are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetProfileOutLine3D(ref List<XYZ> lstOutLineView3DPt, ref Transform transform, bool isAddExtend, XYZ location = null)
        {
            List<XYZ> lstProfilePt = new List<XYZ>();
            // The profile gives its outline in local XOY coordinates; isAddExtend controls whether
            // the extension distance is included.
            m_profile.GetProfileOutLineOnXOY(ref lstProfilePt, isAddExtend);
            // When no transform is passed in, an identity transform is built and handed back
            // through the ref parameter. A transform from the caller keeps its axes, but its
            // origin is overwritten.
            if (transform == null)
            {
                transform = Transform.CreateRotation(XYZ.BasisZ, 0.0);
                transform.BasisY = XYZ.BasisY;
                transform.BasisZ = XYZ.BasisZ;
                transform.BasisX = XYZ.BasisX;
            }
            // With no position the method returns before adding any points, though the caller may
            // already have received a newly built transform.
            if (base.m_profile.m_position == null)
            {
                return;
            }
            // With the identity axes and a position of (10,5,3), the local point (1,0,0) becomes
            // (11,5,3).
            transform.Origin = base.m_profile.m_position;
            foreach (XYZ item in lstProfilePt)
            {
                lstOutLineView3DPt.Add(transform.OfPoint(item));
            }
        }
    }
}
