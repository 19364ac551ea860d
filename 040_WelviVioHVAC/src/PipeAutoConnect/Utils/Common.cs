/*
 * Static helpers for joining cable trays in a Revit document with elbow, tee and cross fittings,
 * plus the geometric checks and orderings that prepare the trays for them. The tee and cross
 * builders first call SeparateCableTray to split a through tray at the intersection point. They
 * then take the connector nearest that point on each piece, check that the trays are perpendicular
 * and that every connector is free, set the fitting type, and ask Revit to create the fitting.
 * Replaced trays come back through ref parameters, so callers must go on with the updated
 * references. The only shared state is the Approximate tolerance. The methods that change the
 * model need an open Revit transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

using WelviVio.Revit;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    /// <summary>
    /// Stateless holder of static methods; Approximate is the only member shared across them.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// 允许0.01长度的误差
        /// 不知道然么设置比较合理
        /// </summary>
        public const double Approximate = 0.01;

        /// <summary>
        /// Revit内置方法的直段添加弯头
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ct1"></param>
        /// <param name="connector1"></param>
        /// <param name="connector2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool NewElbowFittingByRevitCommand(Document doc, HYCableTray<CableTray> ct1, Connector connector1, Connector connector2)
        {
            // True only when Revit hands back a fitting instance.
            bool bol = false;
            // The elbow family is taken from ct1's tray type, so the type must be set before
            // NewElbowFitting reads it.
            doc.ApplyTrayFittingType(CableTrayFittingType.HorizontalElbow, ct1);
            FamilyInstance fit = doc.Create.NewElbowFitting(connector1, connector2);
            if (fit != null)
            {
                bol = true;
            }
            return bol;
        }

        /// <summary>
        /// Revit内置方法的T型直段交叉
        /// 
        /// </summary>
        /// <param name="myCustomCableTray">人工后线桥</param>
        /// <param name="myCustomCableTray1">CableTray1</param>
        /// <param name="myCustomCableTray2">CableTray2</param>
        /// <param name="myCustomCableTray3">人工前线桥</param>
        /// <param name="doc"></param>
        /// <param name="intersectionPoint">交点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool NewTeeFittingByRevitCommand(Document doc, XYZ intersectionPoint, HYCableTray<CableTray> myCustomCableTray, ref HYCableTray<CableTray> myCustomCableTray1, HYCableTray<CableTray> myCustomCableTray2, ref HYCableTray<CableTray> myCustomCableTray3)
        {
            bool bol = false;
            //强制连接，可能要重新排序，让末尾的人工后电缆桥架param1移动
            myCustomCableTray3 = SeparateCableTray(ref myCustomCableTray1, myCustomCableTray2, intersectionPoint);
            if (myCustomCableTray3 == null)
            {
                throw new MyException("无法识别电缆桥架的方向，请检查电缆桥架的方向");
            }
            // Each tray contributes the end nearest the intersection. After a split, both halves
            // have an end at the cut point.
            Connector connector1 = myCustomCableTray.GetCloseConnector(intersectionPoint);
            Connector connector2 = myCustomCableTray1.GetCloseConnector(intersectionPoint);
            Connector connector3 = myCustomCableTray3.GetCloseConnector(intersectionPoint);
            //电缆桥架1与电缆桥架3不是垂直方向
            if (!Common.IsMeetVertical(connector1, connector3))
            {
                throw new MyException("无法识别电缆桥架的方向，请检查电缆桥架的方向");
            }
            // Connectors already joined to something cannot take a new fitting, so the call stops
            // with a message before any fitting is created.
            if (connector1 == null || connector2 == null || connector3 == null || connector1.IsConnected || connector2.IsConnected || connector3.IsConnected)
            {
                throw new MyException("未找到未连接的连接件，请检查电缆桥是否呗使用");
            }
            //创建三通需要提前设置上下配
            doc.ApplyTrayFittingType(CableTrayFittingType.HorizontalTee, myCustomCableTray);
            // Revit treats the first two connectors as the straight run and the third as the
            // branch. That is why the two run ends come first here and the branch end comes last.
            FamilyInstance fit = doc.Create.NewTeeFitting(connector2, connector3, connector1);
            if (fit != null)
            {
                bol = true;
            }
            return bol;
        }
        /// <summary>
        /// Revit内置方法的十字直段交叉
        /// 
        /// </summary>
        /// <param name="myCustomCableTray">人工后线桥</param>
        /// <param name="myCustomCableTray1">CableTray1</param>
        /// <param name="myCustomCableTray2">CableTray2</param>
        /// <param name="myCustomCableTray3">人工前线桥</param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool NewCrossFittingByRevitCommand(Document doc, ref HYCableTray<CableTray> myCustomCableTray, HYCableTray<CableTray> myCustomCableTray1, ref HYCableTray<CableTray> myCustomCableTray2, HYCableTray<CableTray> myCustomCableTray3, ref HYCableTray<CableTray> myCustomCableTray4, ref HYCableTray<CableTray> myCustomCableTray5)
        {
            bool bol = false;
            // The crossing point is computed from the two main trays. Without one, the trays
            // cannot be crossed, so the call stops with a message.
            XYZ intersectionPoint = myCustomCableTray.IntersectionPoint(myCustomCableTray2.CableTray);
            if (intersectionPoint == null)
            {
                throw new MyException("无法识别电缆桥架的方向，请检查电缆桥架的方向");
            }
            // Each main tray is split at the crossing when its partner argument is the same
            // element. The ref argument keeps one half and the out-slot receives the other. For
            // example, a tray running from x=0 to x=10 crossed at x=4 yields pieces on either side
            // of x=4.
            myCustomCableTray4 = SeparateCableTray(ref myCustomCableTray, myCustomCableTray1, intersectionPoint);
            myCustomCableTray5 = SeparateCableTray(ref myCustomCableTray2, myCustomCableTray3, intersectionPoint);
            Connector connector1 = myCustomCableTray.GetCloseConnector(intersectionPoint);
            Connector connector2 = myCustomCableTray4.GetCloseConnector(intersectionPoint);
            // Connector pairs (1,2) and (3,4) each lie on one straight run, which is the order
            // NewCrossFitting expects: first run, then second run.
            Connector connector3 = myCustomCableTray2.GetCloseConnector(intersectionPoint);
            Connector connector4 = myCustomCableTray5.GetCloseConnector(intersectionPoint);
            //无法判定相邻线桥垂直返回
            if (!Common.IsMeetVertical(connector1, connector3))
            {
                throw new MyException("无法识别电缆桥架的方向，请检查电缆桥架的方向");
            }
            // The null and connected checks come after all four lookups, so the message covers any
            // of the four ends.
            if (connector1 == null || connector2 == null || connector3 == null || connector4 == null || connector1.IsConnected || connector2.IsConnected || connector3.IsConnected || connector4.IsConnected)
            {
                throw new MyException("未找到未连接的连接件，请检查电缆桥是否呗使用");
            }
            //设置为十字类型
            doc.ApplyTrayFittingType(CableTrayFittingType.HorizontalCross, myCustomCableTray);
            FamilyInstance fit = doc.Create.NewCrossFitting(connector1, connector2, connector3, connector4);
            if (fit != null)
            {
                bol = true;
            }
            return bol;
        }

        /// <summary>
        /// 移动管件后移回以刷新模型
        /// 
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fitting"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RefreshModel(Document doc, FamilyInstance fitting)
        {
            // 在这里执行对fitting的操作，使用doc.Regenerate()刷新模型
            XYZ point = (fitting.Location as LocationPoint).Point;
            // newPosition is a translation of (-0.001, 0, 0) whatever the location is. For
            // example, point (5,2,0) minus (5.001,2,0) gives (-0.001,0,0).
            XYZ newPosition = point - new XYZ(point.X + 0.001, point.Y, point.Z);
            ElementTransformUtils.MoveElement(doc, fitting.Id, newPosition);
            // Regenerating between the two moves makes Revit recompute the fitting and its
            // connections at the shifted spot before it is put back.
            doc.Regenerate();
            // Moving by the negated vector returns the fitting to its exact starting point, so the
            // net displacement is zero.
            ElementTransformUtils.MoveElement(doc, fitting.Id, -newPosition);
            doc.Regenerate();

        }

        #region MyRegion

        /// <summary>
        /// 电缆桥架是否垂直相交
        /// </summary>
        /// <param name="cableTray"></param>
        /// <param name="cableTrayOther"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsVerticalIntersection(HYCableTray<CableTray> cableTray, HYCableTray<CableTray> cableTrayOther)
        {
            bool bol = false;
            // Only directions are compared: each vector runs from end 0 to end 1 of the location
            // curve, and positions do not enter.
            Curve c1 = cableTray.GetLocationCurve();
            Curve c2 = cableTrayOther.GetLocationCurve();
            XYZ v1 = c1.GetHYEndPoint(1) - c1.GetHYEndPoint(0);
            XYZ v2 = c2.GetHYEndPoint(1) - c2.GetHYEndPoint(0);
            // AngleTo returns a value in [0, π], so both orientations of a perpendicular pair give
            // about π/2. The 0.001 tolerance here is in radians, not the Approximate constant.
            if (Math.Abs(v1.AngleTo(v2) - Math.PI / 2) < 0.001)
            {
                bol = true;
            }
            return bol;
        }

        /// <summary>
        /// 电缆桥架桥架宽度排序
        /// </summary>
        /// <param name="cts"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HYCableTray<CableTray>[] GetTrayWidthSort(params HYCableTray<CableTray>[] cts)
        {
            // Bubble sort by width, smallest first. It sorts the passed array in place and returns
            // that same array. Because it swaps only on strictly greater widths, trays of equal
            // width keep their input order. For example, widths 300, 100, 200 become 100, 200,
            // 300.
            for (int i = 0; i < cts.Length - 1; i++)
            {
                for (int j = 0; j < cts.Length - 1 - i; j++)
                {
                    if (cts[j].CableTray.Width > cts[j + 1].CableTray.Width)
                    {
                        HYCableTray<CableTray> hacableTray = cts[j];
                        cts[j] = cts[j + 1];
                        cts[j + 1] = hacableTray;
                    }
                }
            }
            return cts;
        }

        /// <summary>
        /// 强制分割电缆分割
        /// </summary>
        /// <param name="myCustomCableTray1">当前的电缆桥架</param>
        /// <param name="myCustomCableTray2">相交的电缆桥架</param>
        /// <param name="intersectionPoint">交点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HYCableTray<CableTray> SeparateCableTray(ref HYCableTray<CableTray> myCustomCableTray1, HYCableTray<CableTray> myCustomCableTray2, XYZ intersectionPoint)
        {
            HYCableTray<CableTray> intersectionHYCableTray = null;
            // Matching UniqueId means both arguments wrap the same model element, so that element
            // crosses the point and has to be cut into two pieces.
            if (myCustomCableTray1.CableTray.UniqueId == myCustomCableTray2.CableTray.UniqueId)
            {
                IList<CableTray> CableTrays = new List<CableTray>();
                // Separate is expected to return at least two trays. Index 0 replaces the caller's
                // tray and index 1 is returned as the opposite side.
                CableTrays = myCustomCableTray1.Separate(intersectionPoint);
                myCustomCableTray1 = new HYCableTray<CableTray>(CableTrays[0]);
                intersectionHYCableTray = new HYCableTray<CableTray>(CableTrays[1]);
            }
            else
            {
                // For distinct elements, the second tray is accepted as the continuation only when
                // it is collinear or parallel. A perpendicular second tray leaves the result null.
                if (myCustomCableTray1.IsCableTrayOnLine(myCustomCableTray2.CableTray) || myCustomCableTray1.IsParallel(myCustomCableTray2.CableTray))
                {
                    intersectionHYCableTray = new HYCableTray<CableTray>(myCustomCableTray2.CableTray);
                }
            }
            return intersectionHYCableTray;
        }

        /// <summary>
        /// 两个线缆桥架是否垂直
        /// </summary>
        /// <param name="connector1"></param>
        /// <param name="connector2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMeetVertical(Connector connector1, Connector connector2)
        {
            bool bol = false;
            Transform transform1 = connector1.CoordinateSystem;
            Transform transform2 = connector2.CoordinateSystem;
            // The Z axis of the first connector must match the X axis of the second in either
            // sign. Both bases are unit vectors, so Approximate here works as a direction
            // tolerance.
            if (transform1.BasisZ.IsAlmostEqualTo(transform2.BasisX, Approximate) || transform1.BasisZ.IsAlmostEqualTo(-transform2.BasisX, Approximate))
            {
                bol = true;
            }
            return bol;
        }

        /// <summary>
        /// Puts the pair that forms one straight line (collinear or parallel) first and the
        /// remaining tray last. When the first tray lines up with neither other tray, the other two
        /// are assumed to be the line pair and the first becomes the last entry. This is the
        /// run-then-branch order the tee and cross builders use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IList<CableTray> GetStraightLineCableTray(HYCableTray<CableTray> myCustomCableTray, 
            HYCableTray<CableTray> myCustomCableTray1, HYCableTray<CableTray> myCustomCableTray2)
        {
            IList<CableTray> cableTrays = new List<CableTray>();
            if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray1.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray1.CableTray))
            {
                cableTrays.Add(myCustomCableTray.CableTray);
                cableTrays.Add(myCustomCableTray1.CableTray);
                cableTrays.Add(myCustomCableTray2.CableTray);
            }
            else if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray2.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray2.CableTray))
            {
                cableTrays.Add(myCustomCableTray.CableTray);
                cableTrays.Add(myCustomCableTray2.CableTray);
                cableTrays.Add(myCustomCableTray1.CableTray);

            }
            else
            {
                cableTrays.Add(myCustomCableTray1.CableTray);
                cableTrays.Add(myCustomCableTray2.CableTray);
                cableTrays.Add(myCustomCableTray.CableTray);
            }
            return cableTrays;
        }

        /// <summary>
        /// 水平布局不管方向是否相反，以左到右的顺序
        /// </summary>
        /// <param name="myCustomCableTray"></param>
        /// <param name="myCustomCableTray1"></param>
        /// <param name="myCustomCableTray2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<CableTray> OrderHorizontalCableTrayPosition(
            HYCableTray<CableTray> myCustomCableTray,
            HYCableTray<CableTray> myCustomCableTray1,
            HYCableTray<CableTray> myCustomCableTray2)
        {
            IList<CableTray> cableTrays = new List<CableTray>();
            // Here the order is branch first, then the line pair. For example, if trays A and B
            // are collinear and C is not, the result is C, A, B.
            if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray1.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray1.CableTray))
            {
                cableTrays.Add(myCustomCableTray2.CableTray);
                cableTrays.Add(myCustomCableTray.CableTray);
                cableTrays.Add(myCustomCableTray1.CableTray);
            }
            else if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray2.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray2.CableTray))
            {
                cableTrays.Add(myCustomCableTray1.CableTray);
                cableTrays.Add(myCustomCableTray.CableTray);
                cableTrays.Add(myCustomCableTray2.CableTray);

            }
            else
            {
                // When no pair involving the first tray lines up, the input order is kept.
                cableTrays.Add(myCustomCableTray.CableTray);
                cableTrays.Add(myCustomCableTray1.CableTray);
                cableTrays.Add(myCustomCableTray2.CableTray);
            }
            return cableTrays;
        }
        /// <summary>
        /// 按顺序按顺序排线桥
        /// 从左到右
        /// 不管是否方向相反
        /// </summary>
        /// <param name="cableTrays"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<CableTray> OrderCableTrayPosition(IList<CableTray> cableTrays)
        {
            // At least three trays are read before the count is checked. With a count other than 3
            // or 4, the result is an empty list.
            IList<CableTray> ordercableTrays = new List<CableTray>();
            HYCableTray<CableTray> myCustomCableTray = new HYCableTray<CableTray>(cableTrays[0]);
            HYCableTray<CableTray> myCustomCableTray1 = new HYCableTray<CableTray>(cableTrays[1]);
            HYCableTray<CableTray> myCustomCableTray2 = new HYCableTray<CableTray>(cableTrays[2]);
            if (3 == cableTrays.Count)
            {
                // When all three lie in one plane, the horizontal ordering is used: branch, then
                // line pair.
                if (myCustomCableTray.IsSamePlan(myCustomCableTray1.CableTray) && myCustomCableTray.IsSamePlan(myCustomCableTray2.CableTray))
                {
                    ordercableTrays = OrderHorizontalCableTrayPosition(myCustomCableTray, myCustomCableTray1, myCustomCableTray2);
                }
                else if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray1.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray1.CableTray)
                    || myCustomCableTray.IsSamePlan(myCustomCableTray1.CableTray))
                {
                    ordercableTrays.Add(myCustomCableTray2.CableTray);
                    ordercableTrays.Add(myCustomCableTray.CableTray);
                    ordercableTrays.Add(myCustomCableTray1.CableTray);
                }
                else if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray2.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray2.CableTray)
                 || myCustomCableTray.IsSamePlan(myCustomCableTray2.CableTray))
                {
                    ordercableTrays.Add(myCustomCableTray1.CableTray);
                    ordercableTrays.Add(myCustomCableTray.CableTray);
                    ordercableTrays.Add(myCustomCableTray2.CableTray);

                }
                else
                {
                    // Returns the caller's own list instance rather than a copy, so changes made
                    // to the result show up in the input.
                    ordercableTrays = cableTrays;
                }
            }
            else if (4 == cableTrays.Count)
            {
                HYCableTray<CableTray> myCustomCableTray3 = new HYCableTray<CableTray>(cableTrays[3]);
                // Four trays with one vertical (Z-axis) tray and three horizontal trays in a
                // common plane: the three are ordered line pair first, then branch, and the
                // vertical tray is appended last. The next three branches test each other tray as
                // the vertical one.
                if (myCustomCableTray.IsZAxis() && myCustomCableTray1.IsXYPlan() && myCustomCableTray1.IsSamePlan(myCustomCableTray2.CableTray) && myCustomCableTray1.IsSamePlan(myCustomCableTray3.CableTray))
                {
                    ordercableTrays = GetStraightLineCableTray(myCustomCableTray1, myCustomCableTray2, myCustomCableTray3);
                    ordercableTrays.Add(myCustomCableTray.CableTray);
                }
                else if (myCustomCableTray1.IsZAxis() && myCustomCableTray.IsXYPlan() && myCustomCableTray.IsSamePlan(myCustomCableTray2.CableTray) && myCustomCableTray.IsSamePlan(myCustomCableTray3.CableTray))
                {
                    ordercableTrays = GetStraightLineCableTray(myCustomCableTray, myCustomCableTray2, myCustomCableTray3);
                    ordercableTrays.Add(myCustomCableTray1.CableTray);
                }
                else if (myCustomCableTray2.IsZAxis() && myCustomCableTray.IsXYPlan() && myCustomCableTray.IsSamePlan(myCustomCableTray1.CableTray) && myCustomCableTray.IsSamePlan(myCustomCableTray3.CableTray))
                {
                    ordercableTrays = GetStraightLineCableTray(myCustomCableTray, myCustomCableTray1, myCustomCableTray3);
                    ordercableTrays.Add(myCustomCableTray2.CableTray);
                }
                else if (myCustomCableTray3.IsZAxis() && myCustomCableTray.IsXYPlan() && myCustomCableTray.IsSamePlan(myCustomCableTray1.CableTray) && myCustomCableTray.IsSamePlan(myCustomCableTray2.CableTray))
                {
                    ordercableTrays = GetStraightLineCableTray(myCustomCableTray, myCustomCableTray1, myCustomCableTray2);
                    ordercableTrays.Add(myCustomCableTray3.CableTray);
                }
                else if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray1.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray1.CableTray))
                {
                    ordercableTrays = cableTrays;
                }
                else if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray2.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray2.CableTray))
                {
                    ordercableTrays.Add(myCustomCableTray.CableTray);
                    ordercableTrays.Add(myCustomCableTray2.CableTray);
                    ordercableTrays.Add(myCustomCableTray1.CableTray);
                    ordercableTrays.Add(myCustomCableTray3.CableTray);

                }
                else if (myCustomCableTray.IsCableTrayOnLine(myCustomCableTray3.CableTray) || myCustomCableTray.IsParallel(myCustomCableTray3.CableTray))
                {
                    ordercableTrays.Add(myCustomCableTray.CableTray);
                    ordercableTrays.Add(myCustomCableTray3.CableTray);
                    ordercableTrays.Add(myCustomCableTray1.CableTray);
                    ordercableTrays.Add(myCustomCableTray2.CableTray);
                }
                else
                {
                    // When no pairing with the first tray is found, the last three are ordered by
                    // GetStraightLineCableTray and the first tray is appended.
                    ordercableTrays = GetStraightLineCableTray(myCustomCableTray1, myCustomCableTray2, myCustomCableTray3);
                    ordercableTrays.Add(myCustomCableTray.CableTray);
                }
            }
            return ordercableTrays;
        }

        /// <summary>
        /// 是否方案创建线缆弯头
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="hyct"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNoFitting(Document doc, CableTray hyct)
        {
            bool bol = false;
            // The family name of the tray's type is read from its built-in family-name parameter.
            string str = (doc.GetElement(hyct.GetTypeId()) as CableTrayType).get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM)
                .AsString();
            // A type whose family name is exactly the literal "无" counts as having no fitting
            // family; any other value, including a different spelling, gives false.
            if (str == "无")
            {
                bol = true;
            }

            return bol;
        }
        /// <summary>
        /// 判断线缆桥架类型是否相同
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="cableTrays"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSameCableTrayType(Document doc, IList<CableTray> cableTrays)
        {
            bool IsSame = true;
            // The first tray is the reference, so the list must hold at least one tray; a single
            // tray returns true.
            CableTrayType cableTrayType = doc.GetElement(cableTrays[0].GetTypeId()) as CableTrayType;
            string temp0 = cableTrayType.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM).AsString();
            string temp1 = cableTrayType.Name;
            for (int j = 1; j < cableTrays.Count; j++)
            {
                //后确认桥架族类型是否相同
                string temp2 = (doc.GetElement(cableTrays[j].GetTypeId()) as CableTrayType)
                 .get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM).AsString();
                string temp3 = (doc.GetElement(cableTrays[j].GetTypeId()) as CableTrayType).Name;
                // Both the family name and the type name must match. The loop stops at the first
                // tray where either one differs.
                if (temp0 != temp2 || temp1 != temp3)
                {
                    IsSame = false;
                    break;
                }
            }
            return IsSame;
        }
        /// <summary>
        /// 获取线缆桥架另端的连接件
        /// </summary>
        /// <param name="hyct"></param>
        /// <param name="connector"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetOtherConnector(HYCableTray<CableTray> hyct, Connector connector)
        {
            Connector connector2 = null;
            // The start connector is returned whenever its origin is farther than Approximate from
            // the given one; otherwise the end connector is. For example, with ends at (0,0,0) and
            // (10,0,0) and a given connector at (10,0,0), the start is returned.
            if (!hyct.CustomConnectorStart.Connector.Origin.IsAlmostEqualTo(connector.Origin, Approximate))
            {
                connector2 = hyct.CustomConnectorStart.Connector;
            }
            else
            {
                connector2 = hyct.CustomConnectorEnd.Connector;
            }
            return connector2;
        }

        /// <summary>
        /// 两根电缆桥架是否可以创建弯头
        /// </summary>
        /// <param name="ct1"></param>
        /// <param name="connector1"></param>
        /// <param name="ct2"></param>
        /// <param name="connector2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMeetCreateFitting(
            HYCableTray<CableTray> ct1, Connector connector1,
            HYCableTray<CableTray> ct2, Connector connector2)
        {
            bool bol = false;
            Connector connectorCt1 = GetOtherConnector(ct1, connector1);
            Connector connectorCt2 = GetOtherConnector(ct2, connector2);
            // Each vector points from the joining end toward the tray's far end, so it shows where
            // the tray goes away from the joint.
            XYZ v1 = (connectorCt1.Origin - connector1.Origin).Normalize();
            XYZ v2 = (connectorCt2.Origin - connector2.Origin).Normalize();
            // For example, one tray ends at (10,0,0) coming from (0,0,0), so v1 is (-1,0,0). The
            // other leaves (10,0,0) toward (10,10,0), so v2 is (0,1,0). The angle is π/2, so an
            // elbow is allowed.
            double angle = v1.AngleTo(v2);
            // The allowed range is from π/2 (with 0.001 rad slack below it) up to but not
            // including π. Acute angles fold the trays back onto each other, and exactly π means
            // they are straight in line.
            if (angle > Math.PI / 2 || Math.Abs(Math.PI / 2 - angle) < 0.001)
            {
                if (angle < Math.PI)
                {
                    bol = true;
                }
            }
            return bol;
        }

        #endregion
    }

    /// <summary>
    /// Exception type these helpers throw with a user-facing message when the tray geometry or
    /// connectors do not allow a fitting.
    /// </summary>
    public class MyException : Exception
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MyException(string message) : base(message)
        {
        }
    }
}
