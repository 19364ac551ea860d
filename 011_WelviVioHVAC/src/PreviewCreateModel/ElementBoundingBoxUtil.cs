/*
 * Computes view-specific bounding boxes of Revit elements: a single element's box, the per-axis
 * union of many boxes, or a box measured along a reference direction. For the directional box,
 * GetTransMaxBox calls GetTransformedElems to copy the elements into the document of the element
 * given at construction and rotate the copies, then GetGroupBox reads the copies' boxes in the
 * stored view and deletes the copies, and the merged result is mapped back through the inverse
 * rotation. The stored view and element are shared by every method, and m_linkMatrix must be set
 * by the caller before elements from a linked document are processed. Copying, rotating and
 * deleting change the model, so a Revit transaction must be open.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC.PreviewCreateModel
{
    public class ElementBoundingBoxUtil
    {      
        #region 成员变量
        /// <summary>
        /// Placement of the linked document in the host; applied only when an element's document is
        /// linked, otherwise points and copies are used as they are.
        /// </summary>
        public Transform m_linkMatrix;
        private View m_view;
        private Element m_elem;
        #endregion

        #region 构造方法
        public ElementBoundingBoxUtil(Element elem, View view)
        {
            m_view = view;
            m_elem = elem;
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 获取包围盒
        /// </summary>
        /// <returns></returns>
        public BoundingBoxXYZ GetEleBox()
        {
            return m_elem.get_BoundingBox(m_view);
        }

        /// <summary>
        /// 获取指定对象的包围盒
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public BoundingBoxXYZ GetEleBox(Element elem)
        {
            return elem.get_BoundingBox(m_view);
        }

        /// <summary>
        /// 获取最大包围盒
        /// </summary>
        /// <param name="lstelem"></param>
        /// <returns></returns>
        public BoundingBoxXYZ GetMaxBox(List<Element> lstelem)
        {
            // If the list is empty or no element has a box in the view, this box is returned with
            // its Min and Max never assigned.
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            XYZ min = null;
            XYZ max = null;
            foreach (Element element in lstelem)
            {
                BoundingBoxXYZ tempBox = GetEleBox(element);
                if (tempBox == null)
                {
                    continue;
                }
                // The first element with a box seeds the running box, and later boxes only widen
                // it on each axis.
                if (min == null && max == null)
                {
                    min = tempBox.Min;
                    max = tempBox.Max;
                }
                else
                {
                    if (tempBox.Min.X < min.X || tempBox.Min.Y < min.Y || tempBox.Min.Z < min.Z)
                    {
                        // Each axis takes its own minimum, so corners can come from different
                        // boxes: (0,0,0)-(1,1,1) with (-1,2,0)-(2,3,1) gives min (-1,0,0) and max
                        // (2,3,1).
                        min = new XYZ(Math.Min(tempBox.Min.X, min.X), Math.Min(tempBox.Min.Y, min.Y), Math.Min(tempBox.Min.Z, min.Z));
                    }

                    if (tempBox.Max.X > max.X || tempBox.Max.Y > max.Y || tempBox.Max.Z > max.Z)
                    {
                        max = new XYZ(Math.Max(tempBox.Max.X, max.X), Math.Max(tempBox.Max.Y, max.Y), Math.Max(tempBox.Max.Z, max.Z));
                    }
                }
            }
            if (max != null && min != null)
            {                
                box.Min = min;
                box.Max = max;
            }
            return box;
        }
        /// <summary>
        ///  获取整体包围盒（旋转，不平行坐标轴）
        /// </summary>
        /// <param name="lstelem"></param>
        /// <param name="normal"></param>
        /// <returns></returns>
        public BoundingBoxXYZ GetTransMaxBox(List<Element> lstelem, XYZ normal)
        {
            Transform trans = null;
            var transElements = GetTransformedElems(lstelem, normal, out trans);
            BoundingBoxXYZ maxBox = VelbeNex.BoundingBoxUtility.BoundingBoxUtilityMethod.
                BoundingBoxesMerge(GetGroupBox(transElements));
            if (trans != null)
            {
                // Only the two corners are rotated back, so the returned Min and Max are the
                // original-frame positions of opposite corners of the rotated box, not an
                // axis-aligned box around the elements.
                maxBox.Min = trans.Inverse.OfPoint(maxBox.Min);
                maxBox.Max = trans.Inverse.OfPoint(maxBox.Max);
            }
            return maxBox;
        }

        /// <summary>
        /// 获取多对象的包围盒合集，并删除这些对象
        /// </summary>
        /// <param name="lstElem"></param>
        /// <returns></returns>
        public List<BoundingBoxXYZ> GetGroupBox(List<Element> lstElem)
        {
            List<BoundingBoxXYZ> lstBox = new List<BoundingBoxXYZ>();
            foreach (Element element in lstElem)
            {
                BoundingBoxXYZ box = GetEleBox(element);
                if (box != null)
                {
                    lstBox.Add(box);
                }
                // Every element in the list is deleted, whether or not it had a box, so this is
                // only meant for the temporary copies.
                element.Document.Delete(element.Id);
            }
            return lstBox;
        }

        /// <summary>
        /// 获取复制的对象并旋转到与坐标轴对齐的位置
        /// </summary>
        /// <param name="lstOldElem"></param>
        /// <param name="Normal"></param>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public List<Element> GetTransformedElems(List<Element> lstOldElem, XYZ Normal, out Transform matrix)
        {
            List<Element> lstElements = new List<Element>();
            matrix = null;
            Normal = Normal.Normalize();
            XYZ direction = null;
            XYZ point = null;
            // The first element with a curve or point location supplies the reference direction
            // and the rotation point; the rest are ignored here.
            foreach (Element ele in lstOldElem)
            {
                if(ele.Location is LocationCurve)
                {
                    direction = ((ele.Location as LocationCurve).Curve as Line).Direction.Normalize();
                    point = (ele.Location as LocationCurve).Curve.GetEndPoint(0);
                    if (ele.Document.IsLinked && m_linkMatrix != null)
                    {
                        direction = m_linkMatrix.OfVector(direction).Normalize();
                        point = m_linkMatrix.OfPoint(point);
                    }
                    break;
                }
                else if (ele.Location is LocationPoint)
                {
                    direction = ((m_elem.Location as LocationCurve).Curve as Line).Direction.Normalize();
                    point = (ele.Location as LocationPoint).Point;
                    if (ele.Document.IsLinked && m_linkMatrix != null)
                    {
                        point = m_linkMatrix.OfPoint(point);
                    }
                    break;
                }
            }            
            // AngleOnPlaneTo measures counterclockwise about the normal from direction to X, so
            // rotating by it lands direction on X: with a Z normal, direction at 45° gives 7π/4,
            // and 45° + 315° = 360°.
            double angle = direction.AngleOnPlaneTo(XYZ.BasisX, Normal.Normalize());
            if (direction.IsAlmostEqualTo(XYZ.BasisX) || direction.IsAlmostEqualTo(-XYZ.BasisX)
                || direction.IsAlmostEqualTo(XYZ.BasisY) || direction.IsAlmostEqualTo(-XYZ.BasisY))
            {
                // Directions already on the X or Y axis need no rotation, so the copies stay in
                // place and the inverse transform is the identity.
                angle = 0;
            }
            // Only the start point and direction of this short line matter; it is the axis
            // RotateElements turns about, matching the rotation in matrix.
            Line axis = Line.CreateBound(point, point + Normal.Multiply(0.01));
            matrix = Transform.CreateRotationAtPoint(Normal.Normalize(), angle, point);
            List<ElementId> ids = new List<ElementId>();
            foreach (Element ele in lstOldElem)
            {
                ids.Add(ele.Id);
            }
            Document doc = lstOldElem.First().Document; 
            Document doc2 = m_elem.Document;
            List<ElementId> lstNewElem = new List<ElementId>();
            if (doc.IsLinked)
            {
                // 增加变换矩阵
                Transform transformMat = Transform.Identity;
                if (m_linkMatrix != null)
                {
                    transformMat = m_linkMatrix;
                }

                // Elements from a linked document are copied into the host through the link
                // transform, or identity when no link matrix is set, so the copies sit where the
                // link shows them.
                lstNewElem = Assist.RevitVersionFuncs.CopyElements(doc, ids, doc2, transformMat).ToList();
            }
            else
            {
                // Copies are made in m_elem's document with zero offset, so they overlap the
                // originals until rotated.
                lstNewElem = ElementTransformUtils.CopyElements(doc2, ids, XYZ.Zero).ToList(); ;
            }
            // The copies are rotated by the same angle and point as matrix, so their view boxes
            // are axis-aligned in the rotated frame.
            ElementTransformUtils.RotateElements(doc2, lstNewElem, axis, angle);
            foreach (ElementId id in lstNewElem)
            {
                lstElements.Add(doc2.GetElement(id));
            }
            return lstElements;
        }
        #endregion
    }
}
