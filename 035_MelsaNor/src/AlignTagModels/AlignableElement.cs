/*
 * Wraps one element for alignment. The constructor measures its bounding box in the owning or
 * active view, converts it to crop-box coordinates and stores four corner points and a center, all
 * with Z set to 0. AlignTo takes a target point in those same crop coordinates and picks the
 * stored point that matches the alignment type. It then moves the element by the difference,
 * converted back to model space through the view's crop transform. For independent tags, text
 * notes and spatial element tags it saves leader end points before the move and writes them back
 * afterwards, so only the head or body shifts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MelsaNor.AlignAll;

namespace AlignTagModels
{
    /// <summary>
    /// 对齐所有目标单元类
    /// </summary>
    class AlignableElement
    {
        /// <summary>
        /// All five points are in the view's crop-box coordinate system, not model space, with Z
        /// always 0; only the constructor fills them in.
        /// </summary>
        private XYZ center;
        private XYZ leftPoint;
        private XYZ rightPoint;
        private XYZ upPoint;
        private XYZ downPoint;
        private Element element;
        private Document document;
        /// <summary>
        /// Kept so AlignTo converts its offset with the same view's crop transform that the points
        /// were measured in.
        /// </summary>
        private View view;

        /// <summary>
        /// 获取图元中心坐标
        /// </summary>
        /// <returns>返回图元中心坐标</returns>
        public XYZ GetCenter()
        {
            return center;
        }

        /// <summary>
        /// 设置图元中心坐标
        /// </summary>
        /// <param name="value">设置值</param>
        public void SetCenter(XYZ value)
        {
            center = value;
        }

        public XYZ GetLeftPoint()
        {
            return leftPoint;
        }

        public void SetLeftPoint(XYZ value)
        {
            leftPoint = value;
        }

        public XYZ GetRightPoint()
        {
            return rightPoint;
        }

        public void SetRightPoint(XYZ value)
        {
            rightPoint = value;
        }

        public XYZ GetUpPoint()
        {
            return upPoint;
        }

        public void SetUpPoint(XYZ value)
        {
            upPoint = value;
        }

        public XYZ GetDownPoint()
        {
            return downPoint;
        }

        public void SetDownPoint(XYZ value)
        {
            downPoint = value;
        }

        public Element GetElement()
        {
            return element;
        }

        public void SetElement(Element value)
        {
            element = value;
        }

        /// <summary>
        /// 创建对齐单元（根据图元所在视图计算包围盒在裁剪区域中的坐标）
        /// </summary>
        /// <param name="placement">图元及其偏移</param>
        public AlignableElement(ElementPlacement.PlacedElement placement)
        {
            var targetElement = placement.GetTargetElement();

            SetElement(targetElement);

            document = targetElement.Document;

            // 优先使用图元所属视图，否则使用当前活动视图
            if (document.GetElement(targetElement.OwnerViewId) != null)
            {
                view = document.GetElement(targetElement.OwnerViewId) as View;
            }
            else
            {
                // Used when the owner view id resolves to nothing, as for elements that are not
                // view-specific; the element is then measured in whatever view is currently
                // active.
                view = document.ActiveView;
            }

            // 视图平面
            Plane viewPlane = Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);

            // 图元包围盒
            BoundingBoxXYZ boundingBox = targetElement.get_BoundingBox(view);

            // 图元包围盒最大、最小坐标
            XYZ maxPoint = boundingBox.Max;
            XYZ minPoint = boundingBox.Min;

            // When an offset is given, it is subtracted from both corners, so the measured box is
            // shifted back by that vector before the diagonal and crop steps below.
            if (placement.GetOffset() != null)
            {
                // 如果传递了偏移，则使用包围盒偏移
                maxPoint = boundingBox.Max - placement.GetOffset();
                minPoint = boundingBox.Min - placement.GetOffset();
            }

            // 计算包围盒在视图平面上的对角线长度
            double diagonal = GetProjectedDistance(viewPlane, maxPoint, minPoint);

            // 另外两个点
            XYZ otherMax = new XYZ(maxPoint.X, minPoint.Y, maxPoint.Z);
            // otherMax and otherMin form the box's second diagonal, with the Y values swapped; in
            // a view whose direction is not aligned to the model axes, the two diagonals project
            // to different lengths.
            XYZ otherMin = new XYZ(minPoint.X, maxPoint.Y, minPoint.Z);

            // 对角线较长情况下
            if (GetProjectedDistance(viewPlane, otherMax, otherMin) > diagonal)
            {
                // The diagonal that projects longer is kept, so the two corners converted below
                // span the widest extent of the box as seen in the view.
                maxPoint = otherMax;
                minPoint = otherMin;
            }

            // 裁剪区域
            Transform cropTransform = view.CropBox.Transform;

            // 将包围盒坐标转换到裁剪区域坐标
            XYZ localMax = cropTransform.Inverse.OfPoint(maxPoint);
            // The inverse crop transform maps model points into the crop box's own frame, where X
            // and Y run across the view.
            XYZ localMin = cropTransform.Inverse.OfPoint(minPoint);

            // Each point takes the min or max X and Y of the two local corners, so the result does
            // not depend on which corner came out larger. Example: localMin (1,5) and localMax
            // (3,2) give left (1,5,0), right (3,5,0), up (1,2,0) and down (3,2,0).
            SetLeftPoint(new XYZ(GetMin(localMin.X, localMax.X), GetMax(localMax.Y, localMin.Y), 0));
            SetRightPoint(new XYZ(GetMax(localMin.X, localMax.X), GetMax(localMax.Y, localMin.Y), 0));
            SetUpPoint(new XYZ(GetMin(localMin.X, localMax.X), GetMin(localMax.Y, localMin.Y), 0));
            SetDownPoint(new XYZ(GetMax(localMin.X, localMax.X), GetMin(localMax.Y, localMin.Y), 0));

            // Right and up are opposite corners, so their midpoint is the box center; in the
            // example above that is (2,3.5,0).
            SetCenter((GetRightPoint() + GetUpPoint()) / 2);
        }

        /// <summary>
        /// 重写类描述输出
        /// </summary>
        /// <returns>返回类标准输出</returns>
        public override string ToString()
        {
            string result = "";
            // Sixteen fields: the element id, then X, Y and Z of the left, right, up, down and
            // center points, in that order.
            string[] values =
            {
                GetElement().Id.ToString(),
                GetLeftPoint().X.ToString(),
                GetLeftPoint().Y.ToString(),
                GetLeftPoint().Z.ToString(),
                GetRightPoint().X.ToString(),
                GetRightPoint().Y.ToString(),
                GetRightPoint().Z.ToString(),
                GetUpPoint().X.ToString(),
                GetUpPoint().Y.ToString(),
                GetUpPoint().Z.ToString(),
                GetDownPoint().X.ToString(),
                GetDownPoint().Y.ToString(),
                GetDownPoint().Z.ToString(),

                GetCenter().X.ToString(),
                GetCenter().Y.ToString(),
                GetCenter().Z.ToString(),
            };
            // Values are separated by '#', with no separator at either end.
            return result += String.Join("#", values);
        }

        /// <summary>
        /// 计算点在视图平面上投影后，投影点的距离
        /// </summary>
        /// <param name="plane">视图平面</param>
        /// <param name="firstPoint">第一个点</param>
        /// <param name="secondPoint">第二个点</param>
        /// <returns>返回点投影后，投影点距离</returns>
        double GetProjectedDistance(Plane plane, XYZ firstPoint, XYZ secondPoint)
        {
            // Both points are dropped onto the view plane along its normal before measuring, so
            // depth along the view direction does not count. ProjectToPlane subtracts the normal
            // component of (point minus origin): point (1,2,3) on a plane through the origin with
            // normal (0,0,1) becomes (1,2,0).
            XYZ firstProjected = ProjectToPlane(firstPoint, plane);

            XYZ secondProjected = ProjectToPlane(secondPoint, plane);

            return firstProjected.DistanceTo(secondProjected);
        }

        /// <summary>
        /// 寻找点到平面上的投影点
        /// </summary>
        /// <param name="point">点坐标</param>
        /// <param name="plane">视图平面</param>
        /// <returns>返回投影后点</returns>
        XYZ ProjectToPlane(XYZ point, Plane plane)
        {
            // 视图平面原点
            XYZ origin = plane.Origin;
            // 视图平面法向量
            XYZ normal = plane.Normal.Normalize();

            // 投影点
            return point - normal.Multiply(normal.DotProduct(point - origin));
        }

        /// <summary>
        /// Simple two-value max and min used to order corner coordinates; when the inputs are
        /// equal, both return that shared value.
        /// </summary>
        double GetMax(double first, double second)
        {
            return first >= second ? first : second;
        }

        double GetMin(double first, double second)
        {
            return first >= second ? second : first;
        }

        /// <summary>
        /// 对齐方法
        /// </summary>
        /// <param name="point">平移点坐标</param>
        /// <param name="alignType">对齐类型（接收对齐类型枚举）</param>
        public void AlignTo(XYZ point, AlignType alignType)
        {
            // 当图元没有被钉住时
            if (GetElement().Pinned == false)
            {
                // 定义中间产物，用于存储移动偏移
                XYZ offset = new XYZ();

                // 判断对齐类型参数
                switch (alignType)
                {
                    // 如果是靠左对齐
                    case AlignType.Left:
                        // Each case subtracts the matching stored point from the target, so that
                        // point lands on the target after the move; the target must be given in
                        // the same crop coordinates. Pinned elements never reach this switch and
                        // are left unmoved. A type with no case leaves offset at zero, so nothing
                        // moves.
                        offset = point - GetLeftPoint();
                        break;
                    // 如果是靠右对齐
                    case AlignType.Right:
                        offset = point - GetRightPoint();
                        break;
                    // 如果是靠上对齐
                    case AlignType.Up:
                        offset = point - GetRightPoint();
                        break;
                    // 如果是靠下对齐
                    case AlignType.Down:
                        offset = point - GetDownPoint();
                        break;
                    // 如果是竖向居中对齐
                    case AlignType.Center:
                        // Center, Middle, Vertically and Horizontally all move the box center onto
                        // the target point.
                        offset = point - GetCenter();
                        break;
                    // 如果是横向居中对齐
                    case AlignType.Middle:
                        offset = point - GetCenter();
                        break;
                    // 如果是竖向等距对齐
                    case AlignType.Vertically:
                        offset = point - GetCenter();
                        break;
                    // 如果是横向等距对齐
                    case AlignType.Horizontally:
                        offset = point - GetCenter();
                        break;
                    // 如果是竖向解开
                    case AlignType.UntangleVertically:
                        // Both untangle types move the left point onto the target.
                        offset = point - GetLeftPoint();
                        break;
                    // 如果是横向解开
                    case AlignType.UntangleHorizontally:
                        offset = point - GetLeftPoint();
                        break;
                }

                // 如果偏移量不等于0
                if (offset.IsAlmostEqualTo(new XYZ(0, 0, 0)) == false)
                {
                    // 平移变换
                    Transform translation = Transform.CreateTranslation(view.CropBox.Transform.OfVector(offset));

                    // 如果是独立标记
                    if (GetElement().GetType() == typeof(IndependentTag))
                    {
                        // 类型转换
                        IndependentTag tag = GetElement() as IndependentTag;

                        // 如果有引线
                        LeaderPoints.LeaderEnds leaderEnds = new LeaderPoints.LeaderEnds();
                        // The translation above converts the crop-local offset to a model-space
                        // vector. A free leader end is saved before the head moves and written
                        // back afterwards, so the leader tip stays put; the elbow slot is not used
                        // here.
                        if (tag.HasLeader && tag.LeaderEndCondition == LeaderEndCondition.Free)
                        {
                            leaderEnds = new LeaderPoints.LeaderEnds(tag.LeaderEnd, new XYZ(0, 0, 0));
                        }

                        // 更改标记的头部位置
                        tag.TagHeadPosition = translation.OfPoint(tag.TagHeadPosition);

                        // 如果有引线
                        if (tag.HasLeader && tag.LeaderEndCondition == LeaderEndCondition.Free)
                        {
                            tag.LeaderEnd = leaderEnds.GetEnd();
                        }
                    }
                    // 如果是文字注释
                    else if (GetElement().GetType() == typeof(TextNote))
                    {
                        // 定义文本注释引线容器
                        List<LeaderPoints.LeaderEnds> leaderList = new List<LeaderPoints.LeaderEnds>();

                        // 类型转换
                        TextNote textNote = GetElement() as TextNote;

                        // 如果有引线
                        if (textNote.LeaderCount != 0)
                        {
                            // 循环所有文本注释引线
                            foreach (Leader leader in textNote.GetLeaders())
                            {
                                // 添加引线容器
                                leaderList.Add(new LeaderPoints.LeaderEnds(leader));
                            }
                        }

                        // 更改文本注释点坐标
                        textNote.Coord = translation.OfPoint(textNote.Coord);

                        // 如果有引线
                        if (leaderList.Count != 0)
                        {
                            // 循环所有文本引线
                            int index = 0;
                            // Leaders are read again after the move and matched to the saved list
                            // by position, which relies on GetLeaders returning them in the same
                            // order and count as before.
                            foreach (Leader leader in textNote.GetLeaders())
                            {
                                // 更改所有引线坐标
                                leader.End = leaderList[index].GetEnd();
                                // Restoring both end and elbow keeps each leader's tip and bend
                                // fixed while the note body moves.
                                leader.Elbow = leaderList[index].GetElbow();

                                // 递加
                                index++;
                            }
                        }
                    }
                    // 如果是空间图元标记
                    else if (GetElement().GetType().IsSubclassOf(typeof(SpatialElementTag)))
                    {
                        // 类型转换
                        SpatialElementTag spatialTag = GetElement() as SpatialElementTag;

                        // 如果有引线
                        LeaderPoints.LeaderEnds spatialLeader = new LeaderPoints.LeaderEnds();
                        // Spatial element tags are matched by subclass rather than exact type and
                        // are moved through Location, with the leader end saved and restored
                        // around the move. Any other element is moved through Location by the same
                        // model-space vector.
                        if (spatialTag.HasLeader)
                        {
                            spatialLeader = new LeaderPoints.LeaderEnds(spatialTag.LeaderEnd, new XYZ(0, 0, 0));
                        }

                        // 更改图元位置
                        GetElement().Location.Move(view.CropBox.Transform.OfVector(offset));

                        // 如果有引线
                        if (spatialTag.HasLeader)
                        {
                            spatialTag.LeaderEnd = spatialLeader.GetEnd();
                        }
                    }
                    else
                    {
                        // 更改图元位置
                        GetElement().Location.Move(view.CropBox.Transform.OfVector(offset));
                    }
                }
            }
        }
    }
}
