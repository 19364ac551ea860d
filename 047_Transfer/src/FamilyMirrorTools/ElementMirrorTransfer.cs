/*
 * Copies selected family instances, room, space and area tags, independent tags and dimensions to
 * new positions in the same Revit document, where each position comes from mapping the original
 * through a caller-supplied Transform. The constructor fixes the shared state once: the transform,
 * a distance tolerance, the active view's height, geometry options and whether copies must be
 * mirrored. TransferFamilies, RecreateTags and RecreateDimensions are the entry points. Each maps
 * points with returntemp, which keeps the original Z, and then finds the matching host, room or
 * face near the mapped spot in the active view. New instances are then rotated or mirrored to
 * match the source's orientation, and finally receive its parameters.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using RoomFilter = Autodesk.Revit.DB.Architecture.RoomFilter;
using SpaceFilter = Autodesk.Revit.DB.Mechanical.SpaceFilter;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;

using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

using Assist;
using Transfer;
using Transfer.Utils;
using Transfer.CommonUnit;

namespace FamilyMirrorTools
{
    /// <summary>
    /// Holds the document, the transform and the search settings that every copy operation in one
    /// run relies on; the constructor must run before any entry point.
    /// </summary>
    class ElementMirrorTransfer
    {
        /// <summary>
        /// Supplies the active UI document, its active view and the application object used for
        /// geometry options.
        /// </summary>
        private ExternalCommandData m_commandData;
        private Document m_doc;
        /// <summary>
        /// Height above the active view's level up to which FilterByViewRange keeps candidates;
        /// read from Common.GetViewHeight in the constructor.
        /// </summary>
        private double viewHeight;
        /// <summary>
        /// Maps source positions to target positions; applied only through returntemp and
        /// TransformDirection.
        /// </summary>
        private Transform mTransform;
        /// <summary>
        /// True when the transformed X and Y axes no longer meet at a right angle as measured in
        /// the constructor; it flips mirroring and rotation decisions in AdjustFreeInstance,
        /// AdjustHostedInstance and TransformCurveInfo.
        /// </summary>
        private bool mNeedMirror;
        /// <summary>
        /// Mode chosen by the caller: 0 also copies instances as free ones, and 5 places hosted
        /// copies on a host face instead of by host element.
        /// </summary>
        private int m_commandType;
        /// <summary>
        /// Geometry options shared by FindElementOnLine and FindHostFace; ComputeReferences must
        /// stay on, because FindHostFace returns the faces' Reference objects for face-based
        /// placement.
        /// </summary>
        private Options mOpts;
        /// <summary>
        /// Largest distance at which the nearest-element, parallel-curve and nearest-face searches
        /// accept a candidate; anything farther away is treated as not found.
        /// </summary>
        private double mDeviation;

        /// <summary>
        /// Takes the command data, the transform and the search tolerance, and reads the document
        /// and view height from the active UI document, so one must be open.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ElementMirrorTransfer(ExternalCommandData commandData, Transform transform, double deviation)
        {
            viewHeight = -1;
            m_commandData = commandData;
            m_doc = m_commandData.Application.ActiveUIDocument.Document;
            // The -1 set just above stays only if this assignment is skipped; in normal flow it is
            // always replaced here.
            viewHeight = Transfer.Utils.Common.GetViewHeight(m_doc, m_commandData.Application.ActiveUIDocument.ActiveView);
            mTransform = transform;
            mDeviation = deviation;

            // Maps the unit axes as directions so the angle test below ignores any shift in the
            // transform.
            Autodesk.Revit.DB.XYZ tempX = TransformDirection(XYZ.BasisX);
            Autodesk.Revit.DB.XYZ tempY = TransformDirection(XYZ.BasisY);

            double xangle = Transfer.Utils.Geometry.getAngle(XYZ.Zero, tempX);
            double yangle = Transfer.Utils.Geometry.getAngle(XYZ.Zero, tempY);

            // A right angle between the mapped axes leaves mNeedMirror false; any other result,
            // for example when BetweenTheAngles measures the mapped X to Y turn the other way
            // round, sets it true.
            if (Transfer.Utils.Geometry.IsEqual(Transfer.Utils.Geometry.BetweenTheAngles(xangle, yangle, true), Math.PI / 2))
            {
                mNeedMirror = false;
            }
            else
            {
                mNeedMirror = true;
            }

            // Non-visible objects are included so that host faces hidden in the view can still be
            // searched, and the options are bound to the active view so the geometry matches what
            // that view shows.
            mOpts = m_commandData.Application.Application.Create.NewGeometryOptions();
            mOpts.IncludeNonVisibleObjects = true;
            mOpts.ComputeReferences = true;
            mOpts.View = m_commandData.Application.ActiveUIDocument.Document.ActiveView;
        }

        /// <summary>
        /// Entry point for family instances: with commandType 0 every selected instance is first
        /// copied as a free instance and then the hosted pass runs; with any other value only the
        /// hosted pass runs. Any exception turns the whole call into Result.Failed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Result TransferFamilies(ICollection<ElementId> selections, int commandType)
        {
            try
            {
                m_commandType = commandType;
                if (m_commandType == 0)
                {
                    TransferFreeFamilies(selections);
                }

                Result result = TransferHostedFamilies(selections);
                // Regenerates once after all copies so later reads of the document see every new
                // instance.
                Transfer.Utils.Common.UpdateModel(m_commandData.Application.ActiveUIDocument, false);
                return result;
            }
            catch (System.Exception ex)
            {
                return Result.Failed;
            }
        }

        /// <summary>
        /// Recreates each selected tag next to the matching mapped element. The type test is by
        /// exact runtime class, so only these four tag classes are handled and other elements are
        /// skipped. A failure on one tag is swallowed and the loop goes on, so the method reports
        /// Succeeded whatever happened to the individual tags.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Result RecreateTags(ICollection<ElementId> selections)
        {
            foreach (ElementId id in selections)
            {
                try
                {
                    Element ele = m_doc.GetElement(id);
                    if (ele.GetType() == typeof(RoomTag))
                    {
                        CreateRoomTag(ele as RoomTag);
                    }
                    else if (ele.GetType() == typeof(SpaceTag))
                    {
                        CreateSpaceTag(ele as SpaceTag);
                    }
                    else if (ele.GetType() == typeof(AreaTag))
                    {
                        CreateAreaTag(ele as AreaTag);
                    }
                    else if (ele.GetType() == typeof(IndependentTag))
                    {
                        CreateIndependentTag(ele as IndependentTag);
                    }
                }
                catch (System.Exception ex)
                {
                }
            }
            Transfer.Utils.Common.UpdateModel(m_commandData.Application.ActiveUIDocument, false);
            return Result.Succeeded;
        }

        /// <summary>
        /// Rebuilds each selected linear dimension at the mapped position in the active view,
        /// keeping its DimensionType. Dimensions with no curve or a non-Line curve are skipped, as
        /// are those whose references cannot be rebuilt into at least two.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Result RecreateDimensions(ICollection<ElementId> selections)
        {
            View view = m_commandData.Application.ActiveUIDocument.ActiveView;
            foreach (ElementId id in selections)
            {
                try
                {
                    Element ele = m_doc.GetElement(id);
                    if (ele.GetType() != typeof(Dimension))
                    {
                        continue;
                    }

                    Dimension dim = (ele as Dimension);
                    if (null == dim.Curve)
                    {
                        continue;
                    }
                    if (dim.Curve.GetType() != typeof(Line))
                    {
                        continue;
                    }

                    ReferenceArray array = dim.References;
                    ReferenceArray newArray = new ReferenceArray();
                    if (!BuildTransferredReferences(array, ref newArray))
                    {
                        continue;
                    }

                    Line line = (dim.Curve as Line);
                    // Both end points of the dimension line are mapped with Z kept, and the new
                    // line through them becomes the placement line for NewDimension.
                    Autodesk.Revit.DB.XYZ tempPoint1 = returntemp(line.GetHYEndPoint(0));
                    Autodesk.Revit.DB.XYZ tempPoint2 = returntemp(line.GetHYEndPoint(1));
                    Line tempLine = ObmeMexEx.HYGetBound(tempPoint1, tempPoint2);
                    m_doc.Create.NewDimension(view, tempLine, newArray, dim.DimensionType);
                }
                catch (System.Exception ex)
                {
                }
            }
            Transfer.Utils.Common.UpdateModel(m_commandData.Application.ActiveUIDocument, false);
            return Result.Succeeded;
        }

        /// <summary>
        /// Copies only instances that report a host; the new copy is placed on the element found at
        /// the mapped host position. Parameters are copied only when CopyHostedInstance succeeded,
        /// so a failed copy leaves no partial parameter work. The method itself always returns
        /// Succeeded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Result TransferHostedFamilies(ICollection<ElementId> selections)
        {
            foreach (ElementId id in selections)
            {
                FamilyInstance inst = m_doc.GetElement(id) as FamilyInstance;
                if (inst != null)
                {
                    Result result = Result.Failed;
                    List<ElementId> ids = new List<ElementId>();
                    Element hostEle = null;
                    // TryGetHost leaves hostEle null and returns false for hostless instances, so
                    // result stays Failed and the instance is skipped.
                    if (TryGetHost(inst, ref hostEle))
                    {
                        result = CopyHostedInstance(inst, hostEle, ref ids);
                    }

                    if (result == Result.Succeeded)
                    {
                        CopyParametersToInstances(inst, ids);
                    }
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Copies every selected FamilyInstance as a free, level-based instance and then copies the
        /// source's parameters onto whatever ids come back; an empty list means nothing is copied.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Result TransferFreeFamilies(ICollection<ElementId> selections)
        {
            foreach (ElementId id in selections)
            {
                FamilyInstance inst = m_doc.GetElement(id) as FamilyInstance;
                if (inst != null)
                {
                    List<ElementId> ids = CopyFreeInstance(inst);
                    CopyParametersToInstances(inst, ids);
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Places one copy of a hosted instance and adds its id to ids. It returns Failed when
        /// there is no point location, no host near the mapped point, the class is not exactly
        /// FamilyInstance, or placement throws, and Cancelled when the symbol is missing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Result CopyHostedInstance(Element srcEle, Element destEle, ref List<ElementId> ids)
        {
            FamilyInstance srcInst = srcEle as FamilyInstance;
            LocationPoint loc = srcEle.Location as LocationPoint;
            if (loc == null)
            {
                return Result.Failed;
            }

            Autodesk.Revit.DB.XYZ point = returntemp(loc.Point);
            // FindHostElement may move point by the gap between the mapped old host and the host
            // actually found, so the copy stays at the same place relative to its new host.
            Element host = FindHostElement(destEle, ref point);
            if (host == null)
            {
                return Result.Failed;
            }

            if (srcEle.GetType() == typeof(FamilyInstance))
            {

                FamilySymbol operationType = srcInst.Symbol;
                if (operationType == null)
                {
                    return Result.Cancelled;
                }

                FamilyInstance copiedFamily = null;
                try
                {
                    // Every mode except 5 places by host element on the source's level and then
                    // fixes orientation with AdjustHostedInstance after regenerating, because the
                    // new instance's rotation and facing are read there.
                    if (m_commandType != 5)
                    {
                        ElementId elementId = srcInst.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM).AsElementId();
                        Level level = m_doc.GetElement(elementId) as Level;

                        WelviVio.Revit.UnifiedModified.ActivateFamilySymbol(operationType);
                        FamilyInstance inst = m_commandData.Application.ActiveUIDocument.Document.Create.NewFamilyInstance(point, operationType, host, level, srcInst.StructuralType);
                        Transfer.Utils.Common.UpdateModel(m_commandData.Application.ActiveUIDocument, false);
                        copiedFamily = AdjustHostedInstance(inst, srcInst);
                    }
                    else
                    {
                        // Hand crossed with facing gives the third axis of the instance; mapped as
                        // a direction, it selects host faces whose normal lies along it, in either
                        // sign, in FindHostFace.
                        Autodesk.Revit.DB.XYZ hand = srcInst.HandOrientation.CrossProduct(srcInst.FacingOrientation);
                        hand = TransformDirection(hand);
                        Reference refer = FindHostFace(host, point, hand);

                        Autodesk.Revit.DB.XYZ handDirection = TransformDirection(srcInst.HandOrientation);
                        WelviVio.Revit.UnifiedModified.ActivateFamilySymbol(operationType);
                        // Face-based placement passes the mapped hand orientation directly, so no
                        // later mirror or rotation step is applied in this mode.
                        copiedFamily = m_commandData.Application.ActiveUIDocument.Document.Create.NewFamilyInstance(refer, point, handDirection, operationType);
                    }
                }
                catch (System.Exception)
                {
                    return Result.Failed;
                }

                if (copiedFamily == null)
                {
                    return Result.Failed;
                }
                ids.Add(copiedFamily.Id);
            }
            else
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Places a level-based copy at the mapped location point on the source's level and orients
        /// it with AdjustFreeInstance. The result holds at most one id; a missing symbol, a thrown
        /// exception or a null adjusted instance gives an empty list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<ElementId> CopyFreeInstance(FamilyInstance inst)
        {
            List<ElementId> ids = new List<ElementId>();
            LocationPoint loc = inst.Location as LocationPoint;
            Autodesk.Revit.DB.XYZ point = returntemp(loc.Point);
            FamilySymbol operationType = inst.Symbol;
            if (operationType == null)
            {
                return ids; 
            }

            FamilyInstance copiedFamily = null;
            try
            {
                ElementId elementId = inst.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM).AsElementId();
                Level level = m_doc.GetElement(elementId) as Level;

                WelviVio.Revit.UnifiedModified.ActivateFamilySymbol(operationType);
                FamilyInstance copied = m_commandData.Application.ActiveUIDocument.Document.Create.NewFamilyInstance(point, operationType, level, inst.StructuralType);
                // Regeneration comes before AdjustFreeInstance, which reads the new instance's
                // location to build its rotation axis.
                Transfer.Utils.Common.UpdateModel(m_commandData.Application.ActiveUIDocument, false);
                copiedFamily = AdjustFreeInstance(copied, inst);
            }
            catch (System.Exception)
            {
                return ids;
            }

            if (copiedFamily == null)
            {
                return ids;
            }
            ids.Add(copiedFamily.Id);
            
            return ids;
        }

        /// <summary>
        /// Finds the room that a line through the mapped tag point along Z crosses, then tags that
        /// room in the active view at the room's own location point. The source tag's offset from
        /// its room is therefore not kept. Returns false when no room is hit or creation yields
        /// null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CreateRoomTag(RoomTag src)
        {
            LocationPoint sourceLoc = src.Location as LocationPoint;
            XYZ sourcePoint = sourceLoc.Point;

            Line line = ObmeMexEx.HYGetUnBound(returntemp(sourcePoint), XYZ.BasisZ);
            Element targetRoom = FindRoom(line);
            if (targetRoom == null)
            {
                return false;
            }

            Room targetRm = targetRoom as Room;
            LinkElementId targetRmId = new LinkElementId(targetRm.Id);
            LocationPoint tagLoc = targetRm.Location as LocationPoint;
            XYZ tagPt = tagLoc.Point;
            UV pos = new UV(tagPt.X, tagPt.Y);
            RoomTag newTag = m_doc.Create.NewRoomTag(targetRmId, pos, m_commandData.Application.ActiveUIDocument.ActiveView.Id);
            if (newTag == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same approach as CreateRoomTag, but for MEP spaces: the new tag sits at the space's
        /// location point in the active view.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CreateSpaceTag(SpaceTag src)
        {
            LocationPoint sourceLoc = src.Location as LocationPoint;
            XYZ sourcePoint = sourceLoc.Point;

            Line line = ObmeMexEx.HYGetUnBound(returntemp(sourcePoint), XYZ.BasisZ);

            Element targetSpace = FindSpace(line);
            if (targetSpace == null)
            {
                return false;
            }

            Space targetSpce = targetSpace as Space;
            LocationPoint tagLoc = targetSpce.Location as LocationPoint;
            XYZ tagPt = tagLoc.Point;
            UV pos = new UV(tagPt.X, tagPt.Y);
            SpaceTag newTag = m_doc.Create.NewSpaceTag(targetSpce, pos, m_commandData.Application.ActiveUIDocument.ActiveView);
            if (newTag == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same approach for areas, with one more condition: NewAreaTag needs a plan view, so a
        /// non-plan active view returns false before anything is created.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CreateAreaTag(AreaTag src)
        {
            LocationPoint sourceLoc = src.Location as LocationPoint;
            XYZ sourcePoint = sourceLoc.Point;

            Line line = ObmeMexEx.HYGetUnBound(returntemp(sourcePoint), XYZ.BasisZ);
            Element targetArea = FindArea(line);
            if (targetArea == null)
            {
                return false;
            }

            Area srcArea = targetArea as Area;
            LocationPoint tagLoc = srcArea.Location as LocationPoint;
            XYZ tagPt = tagLoc.Point;
            UV pos = new UV(tagPt.X, tagPt.Y);
            ViewPlan view = m_commandData.Application.ActiveUIDocument.ActiveView as ViewPlan;
            if (view == null)
            {
                return false;
            }
            AreaTag newTag = m_doc.Create.NewAreaTag(view, srcArea, pos);
            if (newTag == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tags the element of the same exact class nearest to the mapped position of the
        /// originally tagged element. The head is placed at the mapped head position, with the
        /// source's leader setting, orientation and tag type. Only tagged elements with a
        /// LocationPoint are handled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CreateIndependentTag(IndependentTag src)
        {
            Element tagged = src.GetTaggedLocalElement();
            Autodesk.Revit.DB.Location loc = tagged.Location;
            if (loc == null)
            {
                return false;
            }
            if (loc.GetType() != typeof(LocationPoint))
            {
                return false;
            }
            Autodesk.Revit.DB.XYZ point = (loc as LocationPoint).Point;
            Autodesk.Revit.DB.XYZ hostPoint = returntemp(point);
            Autodesk.Revit.DB.XYZ handOrFacing = Autodesk.Revit.DB.XYZ.Zero;
            // handOrFacing starts at zero and FindNearestPointElement only adds an offset to it, so
            // its value is not used here; only the returned element matters.
            Element host = FindNearestPointElement(tagged.GetType(), hostPoint, ref handOrFacing);
            if (host == null)
            {
                return false;
            }

            Autodesk.Revit.DB.XYZ headPoint = src.TagHeadPosition;
            Autodesk.Revit.DB.XYZ hostHeadPoint = returntemp(headPoint);

            View view = m_commandData.Application.ActiveUIDocument.ActiveView;
            IndependentTag newTag = RevitVersionFuncs.NewTag(m_doc, view, new Reference(host), src.HasLeader, TagMode.TM_ADDBY_CATEGORY, src.TagOrientation, hostHeadPoint);
            if (newTag == null)
            {
                return false;
            }

            // NewTag uses tagging by category, which picks a default tag type, so the source's
            // type is applied afterwards.
            newTag.ChangeTypeId(src.GetTypeId());

            return true;
        }

        /// <summary>
        /// Works out the copy's final rotation and whether it needs a facing mirror, then rotates
        /// it about a Z-direction line through the copy's location. The extra rotation val is the
        /// angle between the source facing and the mapped facing, added to the source rotation.
        /// When mNeedMirror is set, the mirrored flag is inverted and half a turn is added. For
        /// example, an unmirrored source under a mirroring transform ends up mirrored once and
        /// rotated by its angle plus PI.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FamilyInstance AdjustFreeInstance(FamilyInstance copied, FamilyInstance src)
        {
            FamilyInstance finalFamily = copied;
            LocationPoint srcLoc = src.Location as LocationPoint;
            Line line = ObmeMexEx.HYGetUnBound((copied.Location as LocationPoint).Point, XYZ.BasisZ);
            Autodesk.Revit.DB.XYZ srcFacingTemp = src.FacingOrientation;
            Autodesk.Revit.DB.XYZ srcFacingTemp2 = TransformDirection(srcFacingTemp);
            double angleTemp1 = Transfer.Utils.Geometry.getAngle(XYZ.Zero, srcFacingTemp);
            double angleTemp2 = Transfer.Utils.Geometry.getAngle(XYZ.Zero, srcFacingTemp2);
            double val = Transfer.Utils.Geometry.BetweenTheAngles(angleTemp1, angleTemp2, true);

            double srcRotation = Transfer.Utils.Geometry.formatAngle(srcLoc.Rotation + val);
            bool srcFacing = src.Mirrored;
            if (mNeedMirror)
            {
                srcFacing = !srcFacing;
                srcRotation = Transfer.Utils.Geometry.formatAngle(srcRotation + Math.PI);
            }

            if (srcFacing)
            {
                // If the mirror cannot be made, the unmirrored copy is kept and still rotated, so
                // a result is always returned.
                finalFamily = MirrorInstance(copied, true);
                if (finalFamily == null)
                {
                    finalFamily = copied;
                }
            }

            ElementTransformUtils.RotateElement(m_doc, finalFamily.Id, line, srcRotation);
            return finalFamily;
        }

        /// <summary>
        /// Chooses zero, one or two mirrors for a freshly hosted copy by comparing its rotation
        /// with the rotation the source should have after mapping. With mNeedMirror the target
        /// facing is the mapped facing turned by PI and a facing mirror is pre-selected. The
        /// rotations count as equal within 0.0001. Example: mNeedMirror true, rotations differ,
        /// source not mirrored; facing toggles twice to false and hand becomes true, so one hand
        /// mirror is applied.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FamilyInstance AdjustHostedInstance(FamilyInstance copied, FamilyInstance src)
        {
            LocationPoint copiedLoc = copied.Location as LocationPoint;
            LocationPoint srcLoc = src.Location as LocationPoint;
            Autodesk.Revit.DB.XYZ srcFacing = TransformDirection(src.FacingOrientation).Normalize();
            double copiedRotation = copiedLoc.Rotation;
            double srcRotation = srcLoc.Rotation;
            bool finalFacing = false;
            bool finalHand = false;

            if (mNeedMirror)
            {
                Autodesk.Revit.DB.XYZ mirFacing = Transfer.Utils.Geometry.RotateTo(srcFacing, Math.PI, XYZ.BasisZ);
                double angleTemp1 = Transfer.Utils.Geometry.getAngle(XYZ.Zero, mirFacing);
                double val1 = Transfer.Utils.Geometry.BetweenTheAngles(Transfer.Utils.Geometry.getAngle(XYZ.Zero, src.FacingOrientation), angleTemp1, true);
                srcRotation = Transfer.Utils.Geometry.formatAngle(srcRotation + val1);
                finalFacing = !finalFacing;
            }
            else 
            {
                double angleTemp1 = Transfer.Utils.Geometry.getAngle(XYZ.Zero, srcFacing);
                double val1 = Transfer.Utils.Geometry.BetweenTheAngles(Transfer.Utils.Geometry.getAngle(XYZ.Zero, src.FacingOrientation), angleTemp1, true);
                srcRotation = Transfer.Utils.Geometry.formatAngle(srcRotation + val1);
            }

            // Matching rotations mean only a source mirror remains to be copied, done across the
            // facing plane; different rotations mean the host flipped the copy, which the hand
            // mirror, alone or together with a facing mirror, corrects.
            if (Transfer.Utils.Geometry.Lessthan_Or_Equal(Math.Abs(copiedRotation - srcRotation), 0.0001))
            {
                if (src.Mirrored)
                {
                    finalFacing = !finalFacing;
                }
            }
            else
            {
                if (src.Mirrored)
                {
                    finalHand = !finalHand;
                }
                else
                {
                    finalFacing = !finalFacing;
                    finalHand = !finalHand;
                }
            }

            FamilyInstance finalFamily = copied;
            if (finalFacing && finalHand)
            {
                // The second mirror acts on the result of the first, so its plane is built from
                // the already mirrored instance's facing.
                FamilyInstance after = MirrorInstance(copied, true);
                finalFamily = MirrorInstance(after, false);

            }
            else if (finalFacing)
            {
                finalFamily = MirrorInstance(copied, true);
            }
            else if (finalHand)
            {
                finalFamily = MirrorInstance(copied, false);
            }

            return finalFamily;
        }

        /// <summary>
        /// Mirrors an instance across a vertical plane through its location point: bFacing true
        /// uses the facing direction as the plane normal, false uses facing turned a quarter turn
        /// about Z. Returns whatever MirrorOperater produces, which callers treat as the new
        /// instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FamilyInstance MirrorInstance(FamilyInstance src, bool bFacing)
        {
            Plane plane = null;
            if (bFacing)
            {
                plane = CreateValidPlane(src, 0);
            }
            else
            {
                plane = CreateValidPlane(src, Math.PI / 2);
            }

            return Transfer.CommonUnit.MirrorOperater.MirrorParasiticElement(m_doc, src, plane, false, true);
        }

        /// <summary>
        /// Finds the element that plays the role of ele after the transform, dispatching on the
        /// exact class of ele's Location. Curve locations are matched by overlapping or nearby
        /// parallel curves, point locations by nearest point, and anything else by a Z-direction
        /// line through point crossing an upward face. point is adjusted in place by the first two
        /// searches; a Location of null throws here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FindHostElement(Element ele, ref Autodesk.Revit.DB.XYZ point)
        {
            Element host = null;
            Autodesk.Revit.DB.Location loc = ele.Location;
            if (loc.GetType() == typeof(LocationCurve))
            {
                LocationCurve locationCurve = loc as LocationCurve;
                FindCurveInfo eachLocationInfo = TransformCurveInfo(locationCurve.Curve);
                host = FindOverlappingCurveElement(ele.GetType(), eachLocationInfo, ref point);
            }
            else if (loc.GetType() == typeof(LocationPoint))
            {
                LocationPoint locationPt = loc as LocationPoint;
                Autodesk.Revit.DB.XYZ psPoint = returntemp(locationPt.Point);
                host = FindNearestPointElement(ele.GetType(), psPoint, ref point);
            }
            else
            {
                Line line = ObmeMexEx.HYGetUnBound(point, XYZ.BasisZ);
                host = FindElementOfType(ele.GetType(), line);
            }

            return host;
        }

        /// <summary>
        /// Searches elements of the exact class in the active view, inside its view range. An
        /// element whose location equals point within tolerance is returned at once and
        /// handOrFacing is left unchanged. Otherwise the closest within mDeviation wins, and later
        /// ties replace earlier ones. Example: mDeviation 0.5, candidates at 0.3 then 0.2 away; the
        /// second is chosen and handOrFacing gains the vector from point to it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FindNearestPointElement(System.Type type, Autodesk.Revit.DB.XYZ point, ref Autodesk.Revit.DB.XYZ handOrFacing)
        {
            IList<Element> eles = new FilteredElementCollector(m_doc, m_commandData.Application.ActiveUIDocument.ActiveView.Id).OfClass(type).ToElements();

            List<Element> newEles = new List<Element>();
            FilterByViewRange(eles, ref newEles);

            double distanceTemp = mDeviation;
            Element retElement = null;
            Autodesk.Revit.DB.XYZ pointTemp = null;
            foreach (Element ele in newEles)
            {
                LocationPoint locationPoint = ele.Location as LocationPoint;
                if (locationPoint != null)
                {
                    double distance = locationPoint.Point.DistanceTo(point);

                    if (locationPoint.Point.IsAlmostEqualTo(point))
                    {
                        return ele;
                    }
                    else
                    {
                        if (Transfer.Utils.Geometry.Lessthan_Or_Equal(distance, distanceTemp))
                        {
                            distanceTemp = distance;
                            pointTemp = locationPoint.Point;
                            retElement = ele;
                        }
                    }
                }
            }

            if (retElement != null)
            {
                // The offset is added rather than assigned, so callers that pass a position get it
                // shifted by the found element's displacement from the searched point.
                handOrFacing = handOrFacing + (pointTemp - point);
            }

            return retElement;
        }

        /// <summary>
        /// Looks for a curve element of the same exact class that overlaps the mapped curve at
        /// point, returning the first such element at once. Otherwise it keeps the parallel
        /// candidate whose distance from IsParallel2ndOverlap is smallest and within mDeviation,
        /// and shifts point by GetOffset towards that curve so hosted copies follow the nearby
        /// host.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FindOverlappingCurveElement(System.Type type, FindCurveInfo curveInfo, ref Autodesk.Revit.DB.XYZ point)
        {
            IList<Element> eles = new FilteredElementCollector(m_doc, m_commandData.Application.ActiveUIDocument.ActiveView.Id).OfClass(type).ToElements();

            List<Element> newEles = new List<Element>();
            FilterByViewRange(eles, ref newEles);

            double distanceTemp = mDeviation;
            Element retElement = null;
            FindCurveInfo retCurveInfo = null;
            foreach (Element ele in newEles)
            {
                LocationCurve locationCurve = ele.Location as LocationCurve;   
                if (locationCurve != null)
                {
                    FindCurveInfo eachLocationInfo = new FindCurveInfo(locationCurve.Curve);
                    if (eachLocationInfo.IsOverlap(curveInfo, point))
                    {
                        return ele;
                    }
                    else
                    {
                        double val = 0.0;
                        if (eachLocationInfo.IsParallel2ndOverlap(curveInfo, point, ref val))
                        {
                            if (Transfer.Utils.Geometry.Lessthan_Or_Equal(val, distanceTemp))
                            {
                                distanceTemp = val;
                                retCurveInfo = eachLocationInfo;
                                retElement = ele;
                            }
                        }
                    }
                }
            }

            if (retElement != null)
            {
                point = point + curveInfo.GetOffset(retCurveInfo, point);
            }

            return retElement;
        }

        /// <summary>
        /// Returns the first element of the exact class in the active view whose upward planar face
        /// is crossed by line; no view-range filtering is applied here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FindElementOfType(System.Type type, Line line)
        {
            IList<Element> eles = new FilteredElementCollector(m_doc, m_commandData.Application.ActiveUIDocument.ActiveView.Id).OfClass(type).ToElements();
            return FindElementOnLine(eles, line);
        }

        /// <summary>
        /// Collects rooms visible in the active view and returns the first whose geometry an upward
        /// face crossed by line belongs to, or null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FindRoom(Line line)
        {
            FilteredElementCollector collector = new FilteredElementCollector(m_doc, m_commandData.Application.ActiveUIDocument.ActiveView.Id);
            RoomFilter filter = new RoomFilter();
            collector.WherePasses(filter);
            IList<Element> eles = collector.ToElements();

            return FindElementOnLine(eles, line);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FindSpace(Line line)
        {
            FilteredElementCollector collector = new FilteredElementCollector(m_doc, m_commandData.Application.ActiveUIDocument.ActiveView.Id);
            SpaceFilter filter = new SpaceFilter();
            collector.WherePasses(filter);
            IList<Element> eles = collector.ToElements();

            return FindElementOnLine(eles, line);
        }

        /// <summary>
        /// Keeps elements whose bounding box in the active view overlaps the band from the view's
        /// level elevation up to that elevation plus viewHeight, with both ends excluded. Example:
        /// level 0, height 10; a box from 0 to 3 is kept, a box from -5 to 0 or from 10 to 12 is
        /// dropped. The active view must have a generating level.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FilterByViewRange(IList<Element> source, ref List<Element> target)
        {
            double viewElevation = m_commandData.Application.ActiveUIDocument.ActiveView.GenLevel.Elevation;
            double viewTop = viewElevation + viewHeight;
            foreach (Element ele in source)
            {
                BoundingBoxXYZ bounding = ele.get_BoundingBox(m_commandData.Application.ActiveUIDocument.ActiveView);
                if (!Transfer.Utils.Geometry.Lessthan_Or_Equal(bounding.Max.Z, viewElevation) &&
                    !Transfer.Utils.Geometry.Greaterthan_Or_Equal(bounding.Min.Z, viewTop))
                {
                    target.Add(ele);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FindArea(Line line)
        {
            FilteredElementCollector collector = new FilteredElementCollector(m_doc, m_commandData.Application.ActiveUIDocument.ActiveView.Id);
            AreaFilter filter = new AreaFilter();
            collector.WherePasses(filter);
            IList<Element> eles = collector.ToElements();

            return FindElementOnLine(eles, line);
        }

        /// <summary>
        /// Scans elements in collector order and returns the first one having a solid with a planar
        /// face whose normal is +Z and which line overlaps. Faces pointing down or sideways, and
        /// non-solid geometry, are ignored; null means no hit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FindElementOnLine(IList<Element> eles, Line line)
        {
            foreach (Element ele in eles)
            {
                // The geometry is copied into a list first so the face loop below works on a plain
                // collection.
                IEnumerator<GeometryObject> iter = ele.get_Geometry(mOpts).GetEnumerator();
                List<GeometryObject> geometries = new List<GeometryObject>();
                while (iter.MoveNext())
                {
                    geometries.Add(iter.Current);
                }

                foreach (GeometryObject geometry in geometries)
                {
                    Solid solid = geometry as Solid;
                    if (solid == null)
                    {
                        continue;
                    }

                    foreach (Face face in solid.Faces)
                    {
                        if (face.GetType() != typeof(PlanarFace))
                        {
                            continue;
                        }

                        PlanarFace plane = face as PlanarFace;

                        if (plane.ComputeNormal(new UV(plane.Origin.X, plane.Origin.Y)).IsAlmostEqualTo(XYZ.BasisZ))
                        {
                            IntersectionResultArray results;
                            SetComparisonResult comparisonResult = plane.Intersect(line, out results);
                            if (comparisonResult == SetComparisonResult.Overlap)
                            {
                                return ele;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Picks a planar face of the host whose normal lies along handOrFacing in either direction
        /// and onto which point projects. A face at distance zero is returned at once; otherwise
        /// the nearest within mDeviation is kept, with later ties winning. Returns null when no
        /// face qualifies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Reference FindHostFace(Element eleHost, Autodesk.Revit.DB.XYZ point, Autodesk.Revit.DB.XYZ handOrFacing)
        {
            IEnumerator<GeometryObject> iter = eleHost.get_Geometry(mOpts).GetEnumerator();
            List<GeometryObject> geometries = new List<GeometryObject>();
            while (iter.MoveNext())
            {
                geometries.Add(iter.Current);
            }

            double distanceTemp = mDeviation;
            Reference refTemp = null;
            
            foreach (GeometryObject geometry in geometries)
            {
                Solid solid = geometry as Solid;
                if (solid == null)
                {
                    continue;
                }

                foreach (Face face in solid.Faces)
                {
                    if (face.GetType() != typeof(PlanarFace))
                    {
                        continue;
                    }

                    PlanarFace plane = face as PlanarFace;
                    IntersectionResult results = plane.Project(point);
                    if (results != null)
                    {
                        if ((plane.FaceNormal().IsAlmostEqualTo(handOrFacing) || plane.FaceNormal().IsAlmostEqualTo(-handOrFacing)))
                        {
                            if (Transfer.Utils.Geometry.IsEqual(results.Distance, 0))
                            {
                                return plane.Reference;
                            }
                            else
                            {
                                if (Transfer.Utils.Geometry.Lessthan_Or_Equal(results.Distance, distanceTemp))
                                {
                                    distanceTemp = results.Distance;
                                    refTemp = plane.Reference;
                                }
                            }
                        }
                    }
                }
            }

            return refTemp;
        }

        /// <summary>
        /// Maps a point through mTransform but keeps the original Z, so every target position stays
        /// at the source's elevation; for example, a point at height 3 maps to some new X and Y at
        /// height 3.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.XYZ returntemp(Autodesk.Revit.DB.XYZ self)
        {
            Autodesk.Revit.DB.XYZ shift = Transfer.Utils.Geometry.TransformPoint(self, mTransform);
            return new Autodesk.Revit.DB.XYZ(shift.X, shift.Y, self.Z);
        }

        /// <summary>
        /// Maps a vector by mapping both its tip and the origin and subtracting; if the mapping
        /// only shifted points by (10,0,0), BasisX would give (11,0,0) minus (10,0,0), which is
        /// (1,0,0) again. Z is unchanged, like returntemp.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.XYZ TransformDirection(Autodesk.Revit.DB.XYZ direction)
        {
            Autodesk.Revit.DB.XYZ origin = returntemp(Autodesk.Revit.DB.XYZ.Zero);
            return returntemp(direction) - origin;
        }

        /// <summary>
        /// Builds the mapped version of a host curve for matching: end points are mapped, and for
        /// arcs the centre is rebuilt from the bulge, mapped, and a new bulge is computed from the
        /// mapped points. Lines keep a bulge of 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FindCurveInfo TransformCurveInfo(Autodesk.Revit.DB.Curve curve)
        {
            FindCurveInfo currCurveInfo = new FindCurveInfo(curve);
            Autodesk.Revit.DB.XYZ point1Temp = returntemp(currCurveInfo.StartPoint);
            Autodesk.Revit.DB.XYZ point2Temp = returntemp(currCurveInfo.EndPoint);
            double bulge = 0.0;
            FindCurveInfo finalCurveInfo = null;
            if (currCurveInfo.IsArc)
            {
                Autodesk.Revit.DB.XYZ center = null;
                Transfer.Utils.Geometry.GetCenterWithBulge(currCurveInfo.StartPoint, currCurveInfo.EndPoint, currCurveInfo.Bulge, ref center);
                Autodesk.Revit.DB.XYZ centerTemp = returntemp(center);
                // Under mNeedMirror the mapped start and end are swapped before the bulge is
                // recomputed, so the arc description is built running from the mapped end back to
                // the mapped start.
                if (mNeedMirror)
                {
                    bulge = Transfer.Utils.Geometry.GetBulge(point2Temp, point1Temp, centerTemp, true);
                    finalCurveInfo = new FindCurveInfo(point2Temp, point1Temp, bulge);
                }
                else
                {
                    bulge = Transfer.Utils.Geometry.GetBulge(point1Temp, point2Temp, centerTemp, true);
                    finalCurveInfo = new FindCurveInfo(point1Temp, point2Temp, bulge);
                }
            }
            else
            {
                finalCurveInfo = new FindCurveInfo(point1Temp, point2Temp, bulge);
            }

            return finalCurveInfo;
        }

        /// <summary>
        /// Rebuilds the references of a dimension one by one: each reference with a global point is
        /// mapped, its owner's counterpart is found with FindHostElement, and a matching reference
        /// on it is appended. References without a global point, or without a counterpart, are
        /// dropped. Fewer than two results return false, since a dimension needs at least two
        /// references.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool BuildTransferredReferences(ReferenceArray array, ref ReferenceArray newArray)
        {
            foreach(Reference refer in array)
            {
                ElementId id = refer.ElementId;
                Element ele = m_doc.GetElement(id);
                if (refer.GlobalPoint != null)
                {
                    Autodesk.Revit.DB.XYZ point = returntemp(refer.GlobalPoint);
                    Element newHost = FindHostElement(ele, ref point);
                    if (newHost != null)
                    {
                        Reference newRefer = FindMatchingReference(newHost, refer);
                        if (newRefer != null)
                        {
                            newArray.Append(newRefer);
                        }
                    }
                }
            }
            if (newArray.Size < 2) 
            {
                return false;
            }
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Reference FindMatchingReference(Element ele, Reference refer)
        {
            return null;
        }

        /// <summary>
        /// Builds a plane through the instance's location point whose normal is its facing turned
        /// by angle about Z. Returns null when facing or the point location is missing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Plane CreateValidPlane(FamilyInstance srcInt, double angle)
        {
            Plane retPlane = null;
            Autodesk.Revit.DB.XYZ facingOrientation = srcInt.FacingOrientation;
            if (facingOrientation == null)
            {
                return retPlane;
            }

            LocationPoint loc = srcInt.Location as LocationPoint;
            if (loc == null)
            {
                return retPlane;
            }

            Autodesk.Revit.DB.XYZ point = loc.Point;

            retPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(Transfer.Utils.Geometry.RotateTo(facingOrientation, angle, XYZ.BasisZ), point);
            return retPlane;
        }

        /// <summary>
        /// Reports whether srcEle is a FamilyInstance with a host, writing that host to the ref
        /// argument only on success; otherwise host keeps its incoming value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool TryGetHost(Element srcEle, ref Element host)
        {
            Element hostEle = null;
            FamilyInstance inst = srcEle as FamilyInstance;
            if (inst != null)
            {
                hostEle = inst.Host;
            }

            if (hostEle == null)
            {
                return false;
            }
            else
            {
                host = hostEle;
            }

            return true;
        }

        /// <summary>
        /// Copies the source instance's parameters onto each new instance whose id still resolves
        /// to a FamilyInstance; an empty id list does nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyParametersToInstances(FamilyInstance firstInst, List<ElementId> ids)
        {
            foreach(ElementId id in ids)
            {
                FamilyInstance tempInst = m_doc.GetElement(id) as FamilyInstance;
                if (tempInst != null)
                {
                    ParameterCopier.CopyParameters(firstInst, ref tempInst);
                }
            }
        }
    }
}
