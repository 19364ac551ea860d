/*
 * Copies a set of Revit elements under a transform that is split into mirror, rotation and move
 * steps, and also supplies small comparers for sorting levels, views and points and for matching
 * values by delegate. GeneralElementsTransfer reads the transform once in its constructor into a
 * TransformPlan. TrasformGeneralElements then copies the elements onto a temporary pivot at
 * oriGeoCenter, mirrors and rotates them about that pivot, moves them into place, and deletes
 * unwanted inserts from copied walls. The pivot must be set before InitParams runs, because the
 * mirror plane and the rotation axis are built from it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using Transfer.Utils.Generics;
using PointComparison;
using Transfer.Utils;

namespace Transfer.Utils.Generics
{
    /// <summary>
    /// Equality comes from a supplied delegate. With the parameterless constructor no delegate is
    /// set, so every pair compares unequal and a Distinct over this comparer keeps all items.
    /// </summary>
    public class Comparint<T> : IEqualityComparer<T>
    {

        EqualsComparer<T> comparer;

        public Comparint()
        {

        }
        public Comparint(EqualsComparer<T> e)
        {
            comparer = e;
        }
        public bool Equals(T x, T y)
        {
            if (comparer != null)
            {
                return comparer(x, y);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Hashes by ToString text, so hash-based collections only ask the delegate about items
        /// whose text hashes match; items the delegate calls equal but whose text differs stay
        /// apart.
        /// </summary>
        public int GetHashCode(T obj)
        {
            return obj.ToString().GetHashCode();
        }
    }

    /// <summary>
    /// Sorts levels by ascending elevation.
    /// </summary>
    public class LevelComparer : IComparer<Level>
    {
        public LevelComparer()
        {
        }
        public int Compare(Level x, Level y)
        {
            return x.Elevation.CompareTo(y.Elevation);
        }
    }

    #region 視圖高度比較
    public class ViewElevationComparer : IComparer<View>
    {
        public ViewElevationComparer()
        {
        }
        /// <summary>
        /// Views are ordered by the elevation of their GenLevel.
        /// </summary>
        public int Compare(View x, View y)
        {
            return x.GenLevel.Elevation.CompareTo(y.GenLevel.Elevation);
        }
    }
    #endregion 視圖高度比較

    public class DistanceComparer : IComparer<XYZ>
    {
        private XYZ refPoint;

        public DistanceComparer(XYZ refPoint)
        {
            this.refPoint = refPoint;
        }
        /// <summary>
        /// Orders points by distance from the reference point, nearest first.
        /// </summary>
        public int Compare(XYZ pt1, XYZ pt2)
        {
            return pt1.DistanceTo(refPoint).CompareTo(pt2.DistanceTo(refPoint));
        }
    }

    /// <summary>
    /// Orders points by counterclockwise angle about the Z axis around center, measured from the
    /// direction running from center to refPoint.
    /// </summary>
    public class AngleComparer : IComparer<XYZ>
    {
        private XYZ vecRef;
        private XYZ center;

        public AngleComparer(XYZ refPoint, XYZ center)
        {
            vecRef = refPoint;
            this.center = center;
        }
        public int Compare(XYZ pt1, XYZ pt2)
        {
            XYZ vecOri = vecRef - center;
            XYZ vec1 = pt1 - center;
            XYZ vec2 = pt2 - center;
            // A point almost on the reference direction can come back within 1e-6 of 2π; snapping
            // it to 0 sorts it first instead of last. For example, 2π − 1e-7 becomes 0.
            double angle1 = vecOri.AngleOnPlaneTo(vec1, XYZ.BasisZ);
            if (Math.Abs(angle1 - 2 * Math.PI) < 0.000001)
                angle1 = 0;
            double angle2 = vecOri.AngleOnPlaneTo(vec2, XYZ.BasisZ);
            if (Math.Abs(angle2 - 2 * Math.PI) < 0.000001)
                angle2 = 0;
            return angle1.CompareTo(angle2);
        }
    }
}

namespace PointComparison
{
    class PointEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ a, XYZ b)
        {
            // Points match within 0.0001.
            return a.IsAlmostEqualTo(b, 0.0001);
        }

        public int GetHashCode(XYZ a)
        {
            // Equality uses a tolerance, so every point shares one hash
            // and matching is left to Equals.
            return 0;
        }
    }
}

namespace Transfer.SingleFloor
{
    public class GeneralElementsTransfer
    {
        #region 字段

        private ExternalCommandData cmdData;
        private Document additionDoc;
        private TransformPlan transParams;
        private List<Element> instList;
        /// <summary>
        /// Temporary pivot. The copies are first offset by this vector, so mirroring and rotating
        /// about it act like mirroring and rotating the originals about the world origin.
        /// </summary>
        private XYZ oriGeoCenter;
        #endregion

        /// <summary>
        /// Each flag defaults to true. Setting one false makes DeleteAdditionalOpenInWall remove
        /// that kind of insert from copied walls.
        /// </summary>
        public bool CoypWindows { private get; set; }
        public bool CopyDoors { private get; set; }
        public bool CopyOpenings { private get; set; }
        public GeneralElementsTransfer(ExternalCommandData cmdData, Transform transformMatrix)
        {
            instList = new List<Element>();

            // 1000 internal units (feet) along X. It is assigned before InitParams, which builds
            // the mirror plane and rotation axis from it.
            this.oriGeoCenter = XYZ.BasisX * 1000;
            //以下為Wall使用
            CoypWindows = true;
            CopyDoors = true;
            CopyOpenings = true;
            this.cmdData = cmdData;
            this.additionDoc = this.cmdData.Application.ActiveUIDocument.Document;

            InitParams(transformMatrix);
        }

        #region 公用方法
        //依轉換矩陣，複製一般物件
        public bool TrasformGeneralElements(ICollection<ElementId> elementsIdList)
        {
            //宣告文件
            Document doc = this.cmdData.Application.ActiveUIDocument.Document;
            // An empty selection counts as success, with nothing copied.
            if (elementsIdList.Count < 1)
            {
                return true;
            }
            try
            {
                // The copy is shifted by oriGeoCenter, so a point at the world origin lands on the
                // pivot.
                ICollection<ElementId> cpyIntList = ElementTransformUtils.CopyElements(doc, elementsIdList, this.oriGeoCenter);

                if (transParams.HasMirrorPlane())
                {
                    // The element count before mirroring is recorded so the mirrored elements can
                    // be picked out afterwards. If none are found the method fails; otherwise the
                    // unmirrored copies are deleted and replaced by the mirrored ids, so later
                    // steps act on them.
                    int eleCount = CommonUnit.MirrorOperater.GetElementCount(doc);
                    Assist.RevitVersionFuncs.MirrorElements(doc, cpyIntList, transParams.GetMirrorPlane(), false);
                    List<ElementId> mirIdList = CommonUnit.MirrorOperater.GetElementsIdAfter(eleCount, doc);
                    if(mirIdList.Count < 1)
                    {
                        return false;
                    }
                    foreach(ElementId eId in cpyIntList)
                    {
                        doc.Delete(eId);
                    }
                    cpyIntList.Clear();
                    foreach(ElementId eId in mirIdList)
                    {
                        cpyIntList.Add(eId);
                    }
                }
                if (transParams.HasRotation())
                {
                    ElementTransformUtils.RotateElements(doc, cpyIntList, transParams.GetRotationAxis(), transParams.GetRotationAngle());
                }
                // The final move removes the pivot offset and adds the transform origin. Example:
                // with origin (10,5,0), a copied point sitting on the pivot (1000,0,0) ends at
                // (10,5,0).
                XYZ moveVector = -this.oriGeoCenter;
                if (transParams.HasMove())
                {
                    moveVector += transParams.GetOrigin();
                }
                ElementTransformUtils.MoveElements(doc, cpyIntList, moveVector);
                // Insert cleanup runs on the final ids, after positioning.
                DeleteAdditionalOpenInWall(cpyIntList, this.CoypWindows, this.CopyDoors, this.CopyOpenings);

                Transfer.Utils.Common.UpdateModel(this.cmdData.Application.ActiveUIDocument, false);
                return true;
            }
            catch (Exception)
            {
                // Any exception in the chain returns false; copies made by earlier steps are not
                // removed here.
                return false;
            }
        }
        #endregion 公用方法

        private void InitParams(Transform transform)
        {
            Plane mirrorPlane = null;
            XYZ acceptPoint = transform.Origin;
            // A transform whose Z basis points down gets a mirror plane with normal Y through the
            // pivot, which reflects the y offset from the pivot. Other transforms get no plane,
            // and HasMirrorPlane returns false.
            if (transform.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ))
            {
                mirrorPlane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisY, oriGeoCenter);
            }
            // The rotation angle is derived from the transform's BasisX; HasRotation skips the
            // step when Geometry.IsEqual reports it equal to zero.
            double angle = Transfer.Utils.Geometry.getAngle(XYZ.Zero, transform.BasisX);
            Line ratateAxis = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetUnBound(oriGeoCenter, XYZ.BasisZ);
            // The translation is taken unchanged from transform.Origin and applied after the pivot
            // offset is removed.
            XYZ offsetVector = acceptPoint;
            transParams = new TransformPlan(mirrorPlane, angle, ratateAxis, offsetVector);
        }

        //刪除牆體預設開口
        private void DeleteAdditionalOpenInWall(ICollection<ElementId> copyIdList, bool delWindow, bool delDoor, bool delOpening)
        {
            if (copyIdList.Count == 0)
            {
                return;
            }
            Document doc = this.cmdData.Application.ActiveUIDocument.Document;
            List<ElementId> addEleIdList = new List<ElementId>();
            foreach (ElementId eId in copyIdList)
            {
                Element e = doc.GetElement(eId);
                // Exact type match: only elements whose runtime type is Wall are examined, and
                // other copied elements are ignored.
                if (e.GetType() != typeof(Wall))
                {
                    continue;
                }
                Wall wall = e as Wall;
                // A false flag collects that kind of hosted insert for deletion; a true flag keeps
                // it.
                if (delWindow == false)
                {
                    addEleIdList.AddRange(GetIllegalInst(doc, wall, typeof(FamilyInstance), BuiltInCategory.OST_Windows));
                }
                if (delDoor == false)
                {
                    addEleIdList.AddRange(GetIllegalInst(doc, wall, typeof(FamilyInstance), BuiltInCategory.OST_Doors));
                }

                if (delOpening == false)
                {
                    // Both straight and arc wall rectangular openings are collected.
                    addEleIdList.AddRange(GetIllegalInst(doc, wall, typeof(Opening), BuiltInCategory.OST_SWallRectOpening));
                    addEleIdList.AddRange(GetIllegalInst(doc, wall, typeof(Opening), BuiltInCategory.OST_ArcWallRectOpening));
                }
            }

            DeleteAddInst(doc, addEleIdList);
        }
        //移除嵌入牆中的預設開口
        private void DeleteAddInst(Document doc, List<ElementId> idArray)
        {
            if (idArray.Count == 0)
            {
                return;
            }
            // Each id is deleted separately, and a failed delete is ignored, so the remaining ids
            // are still tried.
            foreach (ElementId eId in idArray)
            {
                try
                {
                    doc.Delete(eId);
                }
                catch (Exception)
                {
                }
            }
        }
        private List<ElementId> GetIllegalInst(Document doc, Wall wall, Type eleType, BuiltInCategory buildInCat)
        {
            List<ElementId> idArray = new List<ElementId>();

            ElementCategoryFilter eleCatFilter = new ElementCategoryFilter(buildInCat);
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Searches every element of this class and category in the whole document, then keeps
            // only those hosted by the wall; this runs once per wall and per category.
            IList<Element> eleList = collector.OfClass(eleType).WherePasses(eleCatFilter).ToElements();

            // Matching is by host element id, so only inserts hosted by this wall are collected.
            foreach (Element e in eleList)
            {
                ElementId hostId = null;
                // Exact type checks: subclasses of FamilyInstance or Opening fall through to the
                // else branch and are skipped.
                if (e.GetType() == typeof(FamilyInstance))//窗實體
                {
                    // Windows and doors are compared by their host element id; an instance with no
                    // host never matches.
                    Element host = (e as FamilyInstance).Host;
                    hostId = host != null ? host.Id : null;
                }
                else if (e.GetType() == typeof(Opening))//窗預設開口 與 門預設開口
                {
                    // Openings are compared by host element id, like the family instance branch.
                    hostId = (e as Opening).Host.Id;
                }
                else
                {
                    continue;
                }
                // A null hostId never equals the wall id.
                if (wall.Id.Equals(hostId))
                {
                    idArray.Add(e.Id);
                }

            }

            return idArray;
        }

        /// <summary>
        /// Holds the steps derived from the transform; each Has check decides whether
        /// TrasformGeneralElements runs that step.
        /// </summary>
        private class TransformPlan
        {
            private Plane mirrorPlane;
            private double rotateAngle;
            private Line rotateAxis;
            private XYZ offsetVector;

            public TransformPlan(Plane mirrorPlane, double rotAngle, Line rotAxis, XYZ offsVec)
            {
                this.mirrorPlane = mirrorPlane;
                this.rotateAngle = rotAngle;
                this.rotateAxis = rotAxis;
                this.offsetVector = offsVec;
            }

            public Plane GetMirrorPlane()
            {
                return this.mirrorPlane;
            }

            public double GetRotationAngle()
            {
                return this.rotateAngle;
            }

            public Line GetRotationAxis()
            {
                return this.rotateAxis;
            }

            /// <summary>
            /// Returns the translation vector, which is the transform's origin.
            /// </summary>
            public XYZ GetOrigin()
            {
                return this.offsetVector;
            }
            public bool HasMirrorPlane()
            {
                if (this.mirrorPlane == null)
                {
                    return false;
                }
                return true;
            }
            public bool HasRotation()
            {
                if (Transfer.Utils.Geometry.IsEqual(this.rotateAngle, 0))
                {
                    return false;
                }
                return true;
            }
            public bool HasMove()
            {
                // With a zero-length offset no origin is added, but the pivot offset is still
                // removed by the final move.
                if (Transfer.Utils.Geometry.IsEqual(this.offsetVector.GetLength(), 0))
                {
                    return false;
                }
                return true;
            }
        }
    }
}
