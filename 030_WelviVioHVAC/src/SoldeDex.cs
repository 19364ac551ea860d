/*
 * Connects Revit pipes with fittings in three ways: a takeoff where one pipe's line meets another,
 * a tee placed into a pipe that is split where it crosses a second pipe, and two elbows joined by
 * a new pipe between a vertical pipe and a plane pipe. The tee path runs from NewUnionFittings
 * through GetElementByCollision, GetPipeTypeLabel, CheckFittingClearance, a SubTransaction that
 * holds the split and AlignFittingToPlane, then connector joining and CenterFittingOnJoint. The
 * methods create, rotate, move and delete elements, so they must run inside an open Revit
 * transaction. Most methods report failure through a ref msg string and a false return, while the
 * NewTakeOffFitting overloads rethrow any failure as a plain exception.
 */
#region 命名空间引用
using WelviVio.Controls;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Document = Autodesk.Revit.DB.Document;
#endregion

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道连接类
    /// </summary>
    public partial class SoldeDex
    {
        #region 字段
        /// <summary>
        /// 水平管道和过渡管道的夹角
        /// </summary>
        public double dAngle;
        /// <summary>
        /// 是否是组命令（当我执行组命令时不再生成应为连接方式Message提示框）
        /// </summary>
        public bool bIsGroupReCmdValue;

        /// <summary>
        /// Both constructors set this to 1.
        /// </summary>
        private int connectionMode;
        private IList<Pipe> selectedPipes;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public SoldeDex()
        {
            // The default angle is a right angle, PI/2 radians.
            this.dAngle = Math.PI / 2;
            this.connectionMode = 1;
            this.selectedPipes = new List<Pipe>();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dAngle">角度</param>
        public SoldeDex(double dAngle)
        {
            this.dAngle = Math.PI / 2;
            this.connectionMode = 1;
            this.selectedPipes = new List<Pipe>();
            // This overwrites the PI/2 default, so dAngle ends as the caller's value, e.g. PI/3
            // stays PI/3, with no range check.
            this.dAngle = dAngle;
        }
        #endregion

        #region 私有方法：连接回馈信息Messege窗口
        /// <summary>
        /// 连接回馈信息Messege窗口
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private DialogResult ShowYesNoCancelQuestion(string o)
        {
            // Yes/No/Cancel lets the caller tell "stop" apart from "skip". The BelbeTec
            // variant below offers only Yes/No.
            return MessageBox.Show($"{ o }\nDo you want to Connect next ?"
                , "Connet pipes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// 连接回馈信息BelbeTec窗口
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private DialogResult ShowYesNoQuestion(string o)
        {
            // Same prompt text as the MessageBox variant, but shown through BelbeTec.Show with no
            // caption argument.
            return BelbeTec.Show($"{ o }\nDo you want to Connect next ?"
               , MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
        #endregion

        #region 函数级方法：新建旁通（立管中间连接）
        /// <summary>
        /// 新建水平管道旁通
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        public bool NewTakeOffFitting(IList<Pipe> pipes)
        {
            bool isConnected = false;

            try
            {
                // Only the first two pipes are used and any further entries are ignored. The check
                // sits inside the try, so its ArgumentNullException is replaced by the plain
                // exception thrown in the catch.
                if (pipes.Count < 2)
                {
                    throw new ArgumentNullException("Need two pipes", "PipeConnectMethod");
                }

                // 当前文档
                Document doc = pipes[0].Document;

                // 第一管道
                HYPiping<Pipe> Piping1 = new HYPiping<Pipe>(pipes[0]);
                // 第二管道
                HYPiping<Pipe> Piping2 = new HYPiping<Pipe>(pipes[1]);

                // 两管道相交点
                XYZ InstersectionPoint = Piping1.IntersectionPoint(Piping2.Piping);

                // A null point means the two pipe lines do not meet, and the method returns false
                // without creating anything.
                if (InstersectionPoint != null)
                {
                    // 管道1包含连接点
                    if (Piping1.IsPointOnPipingCurve(InstersectionPoint))
                    {
                        // Pipe 1's curve holds the point, so Pipe 2's connector nearest that point
                        // is attached onto Pipe 1 as a takeoff. Pipe 1 is tested first, so it
                        // becomes the main pipe when both curves hold the point.
                        doc.Create.NewTakeoffFitting(Piping2.GetAppropriateConnector(InstersectionPoint), Piping1.Piping);
                        isConnected = true;
                    }
                    // 管道2包含连接点
                    else if (Piping2.IsPointOnPipingCurve(InstersectionPoint))
                    {
                        doc.Create.NewTakeoffFitting(Piping1.GetAppropriateConnector(InstersectionPoint), Piping2.Piping);
                        isConnected = true;
                    }
                }

                // False when there is no meeting point or it lies on neither curve.
                return isConnected;
            }
            catch (Exception) // 连接失败
            {
                isConnected = false;
                // Every failure, including the count check, reaches the caller as a plain
                // Exception with this message, and the original exception is not attached as its
                // inner exception.
                throw new Exception("Faild to connect");
            }
        }

        /// <summary>
        /// 新建水平管道旁通 默认三通
        /// </summary>
        /// <param name="pipes">连接管道合集</param>
        /// <param name="xyzs">连接需要的点集合</param>
        public FamilyInstance NewTakeOffFitting(IList<Pipe> pipes, IList<XYZ> xyzs)
        {
            FamilyInstance tee = null;

            try
            {
                // Both lists need two entries, and points pair with pipes by index: xyzs[0] with
                // pipes[0], xyzs[1] with pipes[1].
                if (pipes.Count < 2 || xyzs.Count < 2)
                {
                    throw new ArgumentNullException("Need two pipes", "PipeConnectMethod");
                }

                // 当前文档
                Document doc = pipes[0].Document;

                // 第一管道
                HYPiping<Pipe> Piping1 = new HYPiping<Pipe>(pipes[0], xyzs[0]);
                // 第二管道
                HYPiping<Pipe> Piping2 = new HYPiping<Pipe>(pipes[1], xyzs[1]);

                // 两管道相交点
                XYZ InstersectionPoint = Piping1.IntersectionPoint(Piping2.Piping);

                // With no meeting point the method returns null and creates no fitting.
                if (InstersectionPoint != null)
                {
                    Pipe piping = null;
                    Connector connector = null;
                    // 管道1包含连接点
                    if (Piping1.IsPointOnPipingCurve(InstersectionPoint))
                    {
                        piping = Piping1.Piping;
                        connector = Piping2.GetAppropriateConnector(InstersectionPoint);

                    }
                    // 管道2包含连接点
                    else if (Piping2.IsPointOnPipingCurve(InstersectionPoint))
                    {
                        piping = Piping2.Piping;
                        connector = Piping1.GetAppropriateConnector(InstersectionPoint);
                    }

                    // The pipe whose curve holds the point receives the other pipe's nearest
                    // connector, as in the first overload.
                    tee = doc.Create.NewTakeoffFitting(connector, piping);
                }

                // Null when the pipe lines do not meet.
                return tee;
            }
            catch (Exception) // 连接失败
            {
                tee = null;
                throw new Exception("Faild to connect");
            }
        }

        /// <summary>
        /// 获取风管或管道的配件名称
        /// </summary>
        /// <param name="o">管道或风管</param>
        /// <returns></returns>
        private string GetPipeTypeLabel(Pipe o)
        {
            // This fallback label is returned when the pipe has no type.
            string value = "TeeFab_ST_G80__C319G";

            if (o.PipeType != null)
            {
                // The label starts as the type's own name, so a name that contains none of the
                // markers below is returned unchanged.
                value = o.PipeType.Name;
                // 钢塑复合直管
                if (value.Contains("0F") || value.Contains("1F"))
                {
                    // Markers are tested in this order and the first match wins: a name containing
                    // both "2F" and "5F" gets the 2F label. "0F", "1F" and "8F" all map to the
                    // same label as the fallback.
                    value = "TeeFab_ST_G80__C319G";
                }
                // 热镀锌钢管
                else if (value.Contains("2F"))
                {
                    value = "TeeFab_SS_G80__C319G";
                }
                // 钢塑复合弯管
                else if (value.Contains("3F"))
                {
                    value = "TeeFab_STW_G80__C319G";
                }
                // 钢塑复合弯管
                else if (value.Contains("4F"))
                {
                    value = "TeeFab_SSW_G80__C319G";
                }
                // 无缝钢管直管
                else if (value.Contains("5F"))
                {
                    value = "TeeFab_WT_G80__C319G";
                }
                // 无缝钢管弯管
                else if (value.Contains("6F"))
                {
                    value = "TeeFab_WTW_G80__C319G";
                }
                // 镀锌钢板风管
                else if (value.Contains("7F"))
                {
                    value = "TeeFab_GT_G80__C319G";
                }
                // 镀锌钢板弯风管
                else if (value.Contains("8F"))
                {
                    value = "TeeFab_ST_G80__C319G";
                }
            }

            return value;
        }

        /// <summary>
        /// 分割管道中间旁通链接
        /// </summary>
        /// <param name="separatePipe"></param>
        /// <param name="pipe"></param>
        /// <param name="doc"></param>
        /// <param name="unitVector"></param>
        /// <param name="msg"></param>
        /// <param name="pipes"></param>
        /// <returns></returns>
        public bool NewUnionFittings(Pipe separatePipe, Pipe pipe, Document doc, XYZ unitVector
            , ref string msg, ref List<Pipe> pipes)
        {
            // 所有碰撞过滤到的管道
            List<ElementId> elemList = GetElementByCollision(separatePipe,
                BuiltInCategory.OST_PipeCurves, doc);

            // The method continues only when pipe's geometry intersects separatePipe. Otherwise it
            // returns false with msg unchanged, so a pair that does not touch, or was already
            // split and joined, is skipped.
            if (!elemList.Contains(pipe.Id)) // 避免重复分割连接
            {
                return false;
            }

            // 分割准备管道信息(1)
            HYPiping<Pipe> separatedPiping = new HYPiping<Pipe>(separatePipe);
            // 被连接管道信息(2)
            HYPiping<Pipe> ConnectPiping = new HYPiping<Pipe>(pipe);
            ObmeMex separatedLine = new ObmeMex(separatedPiping.StartConnector.Origin, separatedPiping.EndConnector.Origin);
            ObmeMex connectLine = new ObmeMex(ConnectPiping.StartConnector.Origin, ConnectPiping.EndConnector.Origin);

            // 标准1与标准2异面点，作为族插入点
            XYZ intersectionPoint = separatedPiping.GetDefferentPlaneInstersection(pipe);

            // Null when the two pipes have no such point. The fitting is placed at this point, and
            // nothing has been created before this check.
            if (intersectionPoint == null)
            {
                msg = "Two types of pipes do not have intersections";
                return false;
            }

            #region 放置旁通三通
            SubTransaction st = null;
            FamilyInstance newFi = null;
            try
            {
                // 放置三通连接件
                string family = GetPipeTypeLabel(separatePipe);

                // 查找风管连接件TeeFab_Tee_0800x250_1000x250_0800x250 风管三通
                FamilySymbol ts = BradaDor.GetFamilySymbolByName("丝接弯头三通_C319G", family, doc, ref msg);
                // The lookup reports its own reason through msg, and nothing has been created yet.
                if (ts == null)
                {
                    return false;
                }
                // A symbol must be activated before an instance of it can be placed.
                ts.Activate();
                newFi = doc.Create.NewFamilyInstance(intersectionPoint, ts,
                    StructuralType.NonStructural);
                // Regenerating here makes the new instance's connectors and parameters reflect the
                // placement before they are read.
                doc.Regenerate();

                // 1.族实例变图(强制刷新)
                List<Connector> connectorList = new List<Connector>();
                foreach (Connector item in newFi.GetConnectors())
                {
                    connectorList.Add(item);
                }
                // Only the first two connectors, in the order GetConnectors yields them, are used
                // as the ends that join the two split segments.
                Connector connectorA = connectorList[0];
                Connector connectorB = connectorList[1];

                // The two ends take their radii from separatePipe's start and end connectors, read
                // before the pipe is split.
                connectorA.Radius = separatedPiping.StartConnector.Connector.Radius;
                connectorB.Radius = separatedPiping.EndConnector.Connector.Radius;

                // *重要：三通系统族大小尺寸
                if (!CheckFittingClearance(newFi, intersectionPoint, separatedPiping.StartConnector.Origin,
                    separatedPiping.EndConnector.Origin, doc, pipe, ref msg))
                {
                    // CheckFittingClearance has already deleted the instance and set msg when it
                    // fails.
                    return false;
                }

                // 2.分割主立管(非强制刷新)
                st = new SubTransaction(doc);
                st.Start();
                // The ref list is overwritten here. On failure the caller's list is null; on
                // success it holds the two segments as pipes[0] and pipes[1].
                pipes = separatedPiping.Separate(intersectionPoint);

                if (pipes == null)
                {
                    msg = "Faild to connect!";
                    // Rollback undoes only the split. The fitting was placed before the
                    // subtransaction started, so it is deleted separately.
                    st.RollBack();
                    doc.Delete(newFi.Id);
                    return false;
                }

                // 3.分割管段连接
                HYPiping<Pipe> linePiping1 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> linePiping2 = new HYPiping<Pipe>(pipes[1]);

                // 3.1.找到离第一管端点近的的连接件
                Connector line1Connector = linePiping1.GetCloseConnector(intersectionPoint, false);
                // These are each segment's ends at the split point. line1Connector is also used to
                // orient the fitting.
                Connector line2Connector = linePiping2.GetCloseConnector(intersectionPoint, false);

                // 连接件与管段对应，否则继续执行
                if (!AlignFittingToPlane(newFi, pipe, unitVector, doc, line1Connector, pipes[0]))
                {
                    msg = "Faild to connect!";
                    st.RollBack();
                    doc.Delete(newFi.Id);
                    return false;
                }
                // The split and rotation are committed before the connections are made, so they
                // stay if connecting later throws.
                st.Commit();

                // 3.2.两管道连接 避免扭转180
                if (connectorA.CoordinateSystem.BasisZ.IsAlmostEqualTo(-line1Connector.CoordinateSystem.BasisZ))
                {
                    // Connectors that face each other have opposite Z bases. If connectorA already
                    // faces segment 1 it takes segment 1 and connectorB takes segment 2; otherwise
                    // the pair is swapped, so the fitting is not joined twisted by 180 degrees.
                    connectorA.ConnectTo(line1Connector);
                    connectorB.ConnectTo(line2Connector);
                }
                else
                {
                    connectorB.ConnectTo(line1Connector);
                    connectorA.ConnectTo(line2Connector);
                }

                // Regenerating after connecting updates connector origins before the fitting is
                // re-centred.
                doc.Regenerate();

                // 3.3.微调族实例定位于分割线段的中点()
                CenterFittingOnJoint(newFi, doc, connectorA, connectorB);
            }
            catch (Exception exs) // 连接失败
            {
                msg = exs.Message;
                // Cleanup runs only while the subtransaction is still open. A failure before it
                // starts or after it commits only sets msg and returns false.
                if (st != null && st.GetStatus() == TransactionStatus.Started)
                {
                    st.RollBack();
                    if (newFi != null && newFi.IsValidObject)
                    {
                        doc.Delete(newFi.Id);
                    }
                }
                return false;
            }
            #endregion

            // True only after the split, the alignment, both connections and the re-centring have
            // finished.
            return true;
        }

        /// <summary>
        /// 开启获取碰撞交互器
        /// </summary>
        /// <param name="tagElement">标签</param>
        /// <param name="needElement">需要检查碰撞的类型</param>
        /// <param name="doc">当前文档</param>
        /// <returns></returns>
        public List<ElementId> GetElementByCollision(Element tagElement
          , BuiltInCategory needElement, Document doc)
        {
            List<ElementId> elements = new List<ElementId>();

            // 创建元素碰撞过滤器对象
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // 过滤器：与元素相交
            ElementIntersectsElementFilter filter = new ElementIntersectsElementFilter(tagElement);

            // The collector starts from every element in the document, and the intersection filter
            // keeps only those whose geometry intersects tagElement.
            collector.WherePasses(filter);

            foreach (Element ele in collector)
            {
                // Category ids are compared by integer value against the BuiltInCategory. With
                // OST_PipeCurves, pipes are kept and intersecting fittings or ducts are dropped.
                if (ele.Category.Id.IntegerValue == (int)needElement)
                {
                    elements.Add(ele.Id);
                }
            }

            // The list is empty when nothing of the category intersects.
            return elements;
        }

        /// <summary>
        /// 分割管段的连接（族实例的微调+2个连接件+碰撞检查）
        /// </summary>
        /// <param name="fi">插入的族实例</param>
        /// <param name="dPoint1">插入定位点</param>
        /// <param name="point2">线——起点</param>
        /// <param name="point3">线——终点</param>
        /// <param name="doc"></param>
        /// <param name="connectPipe">被连接管道</param>
        /// <param name="msg">返回信息</param>
        /// <returns></returns>
        private bool CheckFittingClearance(FamilyInstance fi, XYZ dPoint1, XYZ point2, XYZ point3
            , Document doc, Pipe connectPipe, ref string msg)
        {
            double dMiddleDiameter = 0;

            // 管道直径调整
            if (fi.GetParameter("DN内径") != null)
            {
                // This copies connectPipe's DN内径 onto the fitting. It reads connectPipe's
                // parameter without a null check, so the pipe must have one whenever the fitting
                // does.
                fi.GetParameter("DN内径").Set(connectPipe.GetParameter("DN内径").AsDouble());

                // Half the diameter counts toward the required clearance.
                dMiddleDiameter += fi.GetParameter("DN内径").AsDouble() / 2;
            }

            // 丝头/ 承插连接L4参数
            if (fi.GetParameter("L4") != null)
            {
                dMiddleDiameter += fi.GetParameter("L4").AsDouble();
            }

            // 法兰阀门连接L1参数
            if (fi.GetParameter("法兰阀门连接L1") != null)
            {
                dMiddleDiameter += fi.GetParameter("法兰阀门连接L1").AsDouble();
            }

            // The total is halved. With DN内径 0.1, L4 0.05 and no flange parameter, (0.05 + 0.05) /
            // 2 = 0.05, so the insertion point must be more than 0.05 from both ends of the pipe
            // being split.
            dMiddleDiameter /= 2;

            // 三通中间部分太小，无法完成连接
            if (dPoint1.DistanceTo(point2) <= dMiddleDiameter ||
                dPoint1.DistanceTo(point3) <= dMiddleDiameter)
            {
                // The instance is deleted here, so callers must not delete it again after a false
                // return.
                doc.Delete(fi.Id);
                msg = $"The connector intermediate part is too small to complete the connection!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 立管分割后二次连接（族实例刷新+3个连接件+碰撞检查）
        /// </summary>
        /// <param name="newFi">插入的族实例</param>
        /// <param name="connectPipe">被连接管道</param>
        /// <param name="dPoint1">连接方向</param>
        /// <param name="doc">当前doc文档</param>
        /// <param name="line1Connector">需要匹配连接的连接件</param>
        /// <param name="targetPipe">分割后的目标管段</param>
        /// <returns></returns>
        private bool AlignFittingToPlane(FamilyInstance newFi, Pipe connectPipe, XYZ dPoint1,
            Document doc, Connector line1Connector, Pipe targetPipe)
        {
            HYPiping<Pipe> connectPiping = new HYPiping<Pipe>(connectPipe);
            ObmeMex connectLine = new ObmeMex(connectPiping.StartConnector.Origin,
                connectPiping.EndConnector.Origin);

            // *重要：确保族放置番草是正确的
            LocationPoint aLocationPoint = newFi.Location as LocationPoint;
            // The location is copied once before any rotation, and the vertical and hand axes
            // below are built through this point.
            XYZ temp = new XYZ(aLocationPoint.Point.X, aLocationPoint.Point.Y,
                aLocationPoint.Point.Z);

            // 1.1立管连接：120度固定三通（0.7-major 1.6-insulation）
            if (BradaDor.isRiserPipe(connectPipe))
            {
                // 立管自身定位轴
                Line lineAxial = Line.CreateUnbound(temp, newFi.HandOrientation);
                // 连接管路旋转对齐（立管）
                ElementTransformUtils.RotateElement(doc, newFi.Id, lineAxial, Math.PI / 2);

                // 以target立管自身定位轴旋转（使得newFi的扫描方向与dPoint1对齐）
                double angleAxial = 0;
                // The angle is measured from the fitting's normal, HandOrientation ×
                // FacingOrientation, to the requested direction dPoint1.
                angleAxial = BradaDor.GetTwoXYVectorAngle(
                    newFi.HandOrientation.CrossProduct(newFi.FacingOrientation), dPoint1);

                // 新增族实例与Init形成
                ElementTransformUtils.RotateElement(doc, newFi.Id, connectLine.Line, angleAxial);

                // 微调若方向不对准，旋转180f
                if (!(newFi.HandOrientation.CrossProduct(newFi.FacingOrientation))
                        .IsAlmostEqualTo(dPoint1.Normalize(), 0.0001))
                {
                    // The computed turn may go the wrong way. A half turn about the same axis
                    // reverses the normal, and the final check decides the result.
                    ElementTransformUtils.RotateElement(doc, newFi.Id, connectLine.Line, Math.PI);
                }
            }
            // 1.2平面管道连接管（新建族实例depth自定义调整12）
            else if (!BradaDor.isRiserPipe(targetPipe))
            {
                // 2.1重新定义立管扫描方向(自定义不用镜像120度)
                XYZ dPoint2 = new XYZ(0, 0, 1);
                // 自身垂直轴
                Line lineAxial = Line.CreateUnbound(temp, dPoint2);

                // 2.2水平管段对准120度三通
                double angleAxial = 0;
                // This branch runs when neither pipe is a riser. The rotation is about a vertical
                // axis through the insertion point and turns HandOrientation toward segment 1's
                // connector direction at the split.
                angleAxial = BradaDor.GetTwoXYVectorAngle(
                    newFi.HandOrientation, line1Connector.CoordinateSystem.BasisZ);
                ElementTransformUtils.RotateElement(doc, newFi.Id, lineAxial, angleAxial);

                // 2.3连接件对齐
                XYZ normal = newFi.HandOrientation.CrossProduct(newFi.FacingOrientation);
                // The axis is built from HandOrientation after the first rotation, so the half
                // turn keeps the hand direction and only reverses the normal.
                Line target = Line.CreateUnbound(temp, newFi.HandOrientation);
                if (!normal.IsAlmostEqualTo(dPoint1.Normalize(), 0.0001))
                {
                    ElementTransformUtils.RotateElement(doc, newFi.Id, target, Math.PI);
                }
            }
            // 1.3立管连接平面管（新建族实例depth一致-立管自有depth）
            else
            {
                // 3.1重新定义立管扫描方向(自定义不用镜像)
                XYZ dPoint2 = new XYZ(0, 0, 1);
                // 自身垂直轴
                Line lineAxial = Line.CreateUnbound(temp, dPoint2);

                // 3.2水平管段对准连接件
                double angleAxial = 0;
                // This branch runs when connectPipe is not a riser but targetPipe is.
                // FacingOrientation is turned about the vertical toward connectPipe's start
                // connector direction, then a quarter turn about connectPipe's line follows.
                angleAxial = BradaDor.GetTwoXYVectorAngle(newFi.FacingOrientation,
                    connectPiping.StartConnector.Connector.CoordinateSystem.BasisZ);
                // 微调：先与管段方向对正:要与管段连接可调1f
                ElementTransformUtils.RotateElement(doc, newFi.Id, lineAxial, angleAxial);

                // 3.3微调：管路旋转对齐
                ElementTransformUtils.RotateElement(doc, newFi.Id, connectLine.Line, Math.PI / 2);

                // 3.4连接件翻转对齐
                if (!(newFi.HandOrientation.CrossProduct(newFi.FacingOrientation))
                       .IsAlmostEqualTo(dPoint1.Normalize(), 0.0001))
                {
                    ElementTransformUtils.RotateElement(doc, newFi.Id, connectLine.Line, Math.PI);
                }
            }

            // 二次验证
            if ((newFi.HandOrientation.CrossProduct(newFi.FacingOrientation))
                .IsAlmostEqualTo(dPoint1.Normalize(), 0.0001))
            {
                // This is the same test as the flips: the normal must equal dPoint1 normalised
                // within 0.0001. A false result makes NewUnionFittings roll back and delete the
                // fitting.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 二次连接微调(120-三通)
        /// </summary>
        /// <param name="newFi"></param>
        /// <param name="doc"></param>
        /// <param name="connectorA"></param>
        /// <param name="connectorB"></param>
        private void CenterFittingOnJoint(FamilyInstance newFi, Document doc
            , Connector connectorA, Connector connectorB)
        {
            // 确保族放置方向是正确的
            LocationPoint aLocationPoint = newFi.Location as LocationPoint;
            // The location is copied before the move and serves both to choose the end and to
            // compute the offset.
            XYZ temp = new XYZ(aLocationPoint.Point.X, aLocationPoint.Point.Y,
                aLocationPoint.Point.Z);

            // 以第一连接件为中心
            XYZ endPointB = temp.IsAlmostEqualTo(connectorA.Origin) ? connectorB.Origin :
                connectorA.Origin;

            // 定义出速了线段中点
            XYZ midPoint = (temp.Add(endPointB)) / 2;

            // 实现三通的位置微调（经常产生对不齐情况）
            XYZ vecTrans = new XYZ(midPoint.X - temp.X, midPoint.Y - temp.Y, midPoint.Z - temp.Z);
            // The fitting moves halfway toward the chosen connector. With the location at (0,0,0)
            // and connectorA at (0.2,0,0), the midpoint is (0.1,0,0) and the move is (0.1,0,0);
            // connectorB is chosen only when the location coincides with connectorA.
            newFi.Location.Move(vecTrans);
            // Regenerating updates the moved fitting and its connected segments.
            doc.Regenerate();
        }

        /// <summary>
        /// 函数级方法：新建立管弯头连接方法（未分割主线）
        /// </summary>
        /// <param name="verticalPipe">立管</param>
        /// <param name="planePipe">平面管道</param>
        /// <param name="midPipe">弯头管道</param>
        /// <param name="doc">项目文档</param>
        /// <param name="msg">连接状态回馈</param>
        /// <returns></returns>
        public bool NewElbowConnect(Pipe verticalPipe,
            Pipe planePipe, Pipe midPipe, Document doc, ref string msg)
        {
            // 立管信息(1)
            HYPiping<Pipe> verticalPiping = new HYPiping<Pipe>(verticalPipe);
            // 平面管道信息(2)
            HYPiping<Pipe> planePiping = new HYPiping<Pipe>(planePipe);
            // 弯头管道信息(3)
            HYPiping<Pipe> midPiping = new HYPiping<Pipe>(midPipe);

            // Each line runs between a pipe's end connectors. Their lengths set the limits checked
            // below and are measured once, before any pipe is moved.
            ObmeMex verticalLine = new ObmeMex(verticalPiping.StartConnector.Origin,
                verticalPiping.EndConnector.Origin);
            ObmeMex planeLine = new ObmeMex(planePiping.StartConnector.Origin,
                planePiping.EndConnector.Origin);

            // 1.立管与平面管道是否相交,若不相交就——New Connect
            XYZ pInter = verticalLine.IntersectionPoint(planeLine.Line, true);

            // If the vertical and plane lines do not meet, the method fails with msg set.
            if (pInter != null)
            {
                // 2.找最大半径（以较小管道D计算）一般情况D相等最好
                if (verticalPipe.GetParameter("DN内径") != null && planePipe.GetParameter("DN内径") != null
                && midPipe.GetParameter("DN内径") != null)
                {
                    // 想对众多，小比较少—D小
                    Pipe smallPipe = (verticalPipe.GetParameter("DN内径").AsDouble() <
                            planePipe.GetParameter("DN内径").AsDouble()) ? verticalPipe : planePipe;
                    // 尽管进行估值小管道都可以计算出L
                    double smallDL = (smallPipe.GetParameter("DN内径").AsDouble()) * 4;

                    // 检查当前长度均大于L
                    if (verticalLine.Line.Length > smallDL && planeLine.Line.Length > smallDL)
                    {
                        // 3.载入哪部分管道需移动？算出移动长度（以立管D进行移动最合理 PN内径）
                        XYZ verPoint = new XYZ();
                        // smallPipe is the vertical pipe when its DN内径 is strictly smaller,
                        // otherwise the plane pipe, ties included. smallDL is four times that
                        // diameter, e.g. DN 0.25 gives 1.0, and both lines had to be longer than
                        // it to reach this point.
                        XYZ planePoint = new XYZ();
                        // CreatePipeBetweenConnectors returns the new intermediate pipe and fills
                        // verPoint and planePoint, whose nearest connectors on that pipe are
                        // joined below.
                        Pipe midMovePipe = CreatePipeBetweenConnectors(verticalPiping, planePiping,
                           pInter, smallPipe, smallDL, ref verPoint, ref planePoint);

                        // 4.1需求移动量检查
                        HYPiping<Pipe> newMidMovePiping = new HYPiping<Pipe>(midMovePipe);
                        // This is the distance between the new pipe and midPipe, compared below
                        // with the mean of their two DN内径 values.
                        double dMidMoveToSource = newMidMovePiping.GetDPPipeDistance(midPipe);

                        // 4.2依据立管移动（返回返回较大管道D）
                        double dNewV = (midMovePipe.GetParameter("DN内径").AsDouble() + midPipe.GetParameter("DN内径").AsDouble()) / 2;

                        // 需求移动量比计算移动量小 注意判断2
                        if (dMidMoveToSource < dNewV)
                        {
                            XYZ oldCenter = newMidMovePiping.GetDefferentPlaneInstersection(midPipe);
                            XYZ newCenter = midPiping.GetDefferentPlaneInstersection(midMovePipe);
                            // The new pipe is pushed by the shortfall along the direction between
                            // the two points: with a mean of 0.2 and a distance of 0.1, the move
                            // is 0.1.
                            XYZ moveVec = (oldCenter - newCenter).Normalize() * (dNewV - dMidMoveToSource);
                            midMovePipe.Location.Move(moveVec);

                            // 判断移动拉伸线段（重新计算smallDL）
                            smallDL += ((dNewV - dMidMoveToSource) / Math.Sin(Math.PI / 4));
                            // This rejects when either line is too short, and it deletes the
                            // moved pipe that GetMoveConnectorPipe produced.
                            if (verticalLine.Line.Length < smallDL || planeLine.Line.Length < smallDL)
                            {
                                // smallDL grew by shortfall / sin 45°, about 1.414 × shortfall, so
                                // a shortfall of 0.1 adds about 0.141. The compared lengths are
                                // the ones measured before the move.
                                msg = "Faild to connect!";
                                doc.Delete(midMovePipe.Id);
                                return false;
                            }
                        }

                        // L大进行修正5.1找到离第一管端点近的的连接件
                        Connector movingConnector = newMidMovePiping.GetCloseConnector(verPoint, false);
                        // These are the ends of the new pipe nearest verPoint and planePoint. Each
                        // one is paired with the vertical or plane pipe's connector nearest
                        // pInter.
                        Connector movingPlaneConnector = newMidMovePiping.GetCloseConnector(planePoint, false);
                        // 5.2找到目标连接件
                        Connector nmV = verticalPiping.GetCloseConnector(pInter, false);
                        Connector nmP = planePiping.GetCloseConnector(pInter, false);

                        // 6.观察中间件方向选择连接方向（转盘）
                        doc.Create.NewElbowFitting(nmV, movingConnector);
                        // Two elbows are created, one at each end of the new pipe, and Regenerate
                        // updates the joined geometry before the method returns true.
                        doc.Create.NewElbowFitting(nmP, movingPlaneConnector);
                        doc.Regenerate();

                        return true;
                    }
                    else
                    {
                        // Reached when either line is no longer than four diameters.
                        msg = "Faild to connect!";
                        return false;
                    }
                }
                else
                {
                    // Reached when any of the three pipes lacks DN内径.
                    msg = "Faild to connect!";
                    return false;
                }
            }
            else
            {
                msg = "Faild to connect!";
                return false;
            }
        }
        #endregion
    }
}
