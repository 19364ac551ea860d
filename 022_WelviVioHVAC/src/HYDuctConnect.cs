/*
 * Creates Revit duct fittings between two selected ducts and checks whether a duct terminal or
 * flange instance lies within a duct's end or side face. The takeoff and elbow methods follow the
 * same steps: wrap each duct in HYPiping, find where the two duct lines meet, choose the connector
 * on each duct at that point, then call the document's fitting factory if both connectors are
 * free. Overloads that take a FamilySymbol first switch each duct's routing to that family and
 * regenerate before the geometry queries. The ref-string overloads report each failed check
 * through connMSG and return null or false instead of throwing. The terminal checks run in order:
 * JudgeFamilyInstanceConn sets a position code, the coverage checks test it against the duct's
 * size, and MoveTerminal uses the same code to place the terminal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

using WelviVio.Revit;
using WelviVio.Controls;



namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管连接类
    /// </summary>
    #region HYDuctConnect
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public partial class HYDuctConnect
    {
        #region Field

        /// <summary>
        /// Angle in radians; the constructor sets it to a right angle.
        /// </summary>
        public double dAngle;
        public bool bIsRect;
        public bool bIsYZW;
        int connectType = 1;
        static double AlignmentTolerance;

        #endregion

        #region Constructure

        // HYDuctConnect类的构造函数
        /// <summary>
        /// 构造函数，在里面进行与该功能有关的初始化操作
        /// </summary>
        public HYDuctConnect()
        {
            // π/2 radians is 90 degrees.
            dAngle = Math.PI / 2;
        }
        #endregion

        #region Method

        //三个NewTakeOffFitting方法
        //tap
        /// <summary>
        /// 创建TakeOffFitting对象的函数，返回是否创建成功
        /// </summary>
        /// <param name="ducts">风管集合，这s两个风管相连，第零个风管作为主风管，第一个作为三通的支路风管 </param>
        public bool NewTakeOffFitting(IList<Duct> ducts)
        {
            //Flag of fitting
            bool createSuccessfully = false;


            // Every exception here, including the count check below, is caught and replaced by a
            // generic fitting-creation error, so callers only ever see that message.
            try
            {
                // Only the first two ducts are used; any further entries are ignored.
                if (ducts.Count < 2)
                {
                    throw new ArgumentNullException(FamilyNamesHelper.SCount_2, FamilyNamesHelper.c_ArguementNullMessage);
                }

                Document doc = ducts[0].Document;

                HYPiping<Duct> hyDuct1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(ducts[1]);


                // A null result means the two duct lines have no meeting point; the method then
                // returns false and changes nothing.
                XYZ IntersectionPoint = hyDuct1.IntersectionPoint(hyDuct2.Piping);
                if (IntersectionPoint != null)
                {
                    Connector thisConn = null;
                    Duct 主风管 = null;
                    // The duct whose curve contains the meeting point becomes the main duct, and
                    // the other duct's connector at that point becomes the branch. Duct 1 is
                    // tested first, so it wins if both contain the point.
                    if (hyDuct1.IsPointOnPipingCurve(IntersectionPoint))
                    {
                        thisConn = hyDuct2.GetAppropriateConnector(IntersectionPoint);
                        主风管 = hyDuct1.Piping;
                    }
                    else if (hyDuct2.IsPointOnPipingCurve(IntersectionPoint))
                    {
                        thisConn = hyDuct1.GetAppropriateConnector(IntersectionPoint);
                        主风管 = hyDuct2.Piping;
                    }
                    if (null != thisConn && null != 主风管)
                    {
                        // A branch connector that is already joined is left alone, and the method
                        // returns false.
                        if (!thisConn.IsConnected)
                        {
                            // Inserts a takeoff (tap) on the main duct at the branch connector.
                            doc.Create.NewTakeoffFitting(thisConn, 主风管);

                            createSuccessfully = true;
                        }
                    }
                }
                return createSuccessfully;
            }
            catch (Exception e)
            {
                e.ToString();
                createSuccessfully = false;
                throw new Exception(FamilyNamesHelper.s_Fitting_Creating_Error);
            }
        }

        /// <summary>
        /// 创建TakeOffFitting对象的函数，它指定fs参数，指定连接件族样式
        /// </summary>
        /// <param name="ducts">风管集合，这s两个风管相连，第零个风管作为主风管，第一个作为三通的支路风管</param>
        /// <param name="xyzs">点坐标集合</param>
        /// <param name="fs">连接件族类型</param>
        /// <returns></returns>
        public FamilyInstance NewTakeOffFitting(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs)
        {
            FamilyInstance createFitting = null;
            try
            {
                // Each point in xyzs is paired by index with the duct of the same index when the
                // HYPiping wrappers are built.
                if (ducts.Count < 2 || xyzs.Count < 2)
                {
                    throw new ArgumentNullException(FamilyNamesHelper.SCountAnd2, FamilyNamesHelper.c_ArguementNullMessage);
                }
                Document doc = ducts[0].Document;
                HYPiping<Duct> hyDuct1 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(ducts[1], xyzs[1]);

                // Both ducts are switched to the given takeoff family before the fitting is
                // created.
                hyDuct1.ChangeFirstTakeOff(fs);
                hyDuct2.ChangeFirstTakeOff(fs);
                // Regenerating makes the model reflect the routing change before the intersection
                // and connector queries read geometry.
                doc.Regenerate();
                XYZ IntersectionPoint = hyDuct1.IntersectionPoint(hyDuct2.Piping);
                // When the duct lines do not meet, the method returns null without throwing; only
                // the connector failure below raises an error.
                if (IntersectionPoint != null)
                {
                    Duct mainDuct = null;
                    Connector branchConnector = null;
                    if (hyDuct1.IsPointOnPipingCurve(IntersectionPoint))
                    {
                        mainDuct = hyDuct1.Piping;
                        branchConnector = hyDuct2.GetAppropriateConnector(IntersectionPoint);
                    }
                    else if (hyDuct2.IsPointOnPipingCurve(IntersectionPoint))
                    {
                        mainDuct = hyDuct2.Piping;
                        branchConnector = hyDuct1.GetAppropriateConnector(IntersectionPoint);
                    }
                    if (null != branchConnector && null != mainDuct && false == branchConnector.IsConnected)
                    {
                        createFitting = doc.Create.NewTakeoffFitting(branchConnector, mainDuct);
                    }
                    else
                    {
                        // Raised when no main/branch pair was found or the branch connector is
                        // already joined.
                        throw new Exception(FamilyNamesHelper.s_Fitting_Not_Found_Match_Connector + "\n＊选择与给定连接件类型匹配的风管。");
                    }
                }
                return createFitting;
            }
            catch (Exception e)
            {
                createFitting = null;
                throw e;
            }
        }

        /// <summary>
        /// 创建TakeOffFitting对象的函数，它指定fs参数，指定连接件族样式
        /// </summary>
        /// <param name="ducts">风管集合，这s两个风管相连，第零个风管作为主风管，第一个作为三通的支路风管</param>
        /// <param name="xyzs">点坐标集合</param>
        /// <param name="fs">连接件族类型</param>
        /// <param name="connMSG">连接信息</param>
        /// <returns></returns>
        public FamilyInstance NewTakeOffFitting(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs, ref string connMSG)
        {
            FamilyInstance createFitting = null;
            try
            {
                //1.前提判断
                if (ducts.Count != 2 || xyzs.Count != 2)
                {
                    connMSG = "管道数量或连接数量不正确，请选择两根管道及所需连接件类型。";
                    return createFitting;
                }

                Document doc = ducts[0].Document;
                HYPiping<Duct> hyDuct1 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(ducts[1], xyzs[1]);

                // Picking the same duct twice is detected by comparing UniqueId.
                if (hyDuct1.Piping.UniqueId.Equals(hyDuct2.Piping.UniqueId))
                {
                    connMSG = "连接失败。\n请选择两根不同的管道。";
                    return createFitting;
                }

                // Lines built from each duct's start and end connector origins; a takeoff is only
                // allowed when the two lines are perpendicular.
                ObmeMex obmeMex1 = new ObmeMex(hyDuct1.StartConnector.Origin, hyDuct1.EndConnector.Origin);
                ObmeMex obmeMex2 = new ObmeMex(hyDuct2.StartConnector.Origin, hyDuct2.EndConnector.Origin);
                if (!obmeMex1.IsVertical(obmeMex2.Line))
                {
                    connMSG = "连接失败。\n规定风管三通，两风管必须垂直。";
                    return createFitting;
                }

                //2 如果未指定风管三通连接件
                if (null == fs)
                {
                    // With no family given, the ducts are handed to NewSomeConnect and null is
                    // returned with connMSG left unchanged.
                    NewSomeConnect(ducts);
                    return null;
                }
                // Both switches must succeed; if only the first succeeds, the change already made
                // to duct 1 is not undone here.
                bool c1 = hyDuct1.ChangeFirstTakeOff(fs);
                bool c2 = hyDuct2.ChangeFirstTakeOff(fs);
                if (!c1 || !c2)
                {
                    connMSG = "连接失败。\n未能成功更改风管连接类型，请检查连接类型。";
                    return createFitting;
                }


                doc.Regenerate();
                //3 创建连接
                XYZ IntersectionPoint = hyDuct1.IntersectionPoint(true, hyDuct2.Piping);
                // This overload uses the intersection query with the extra true argument. A null
                // result is reported as having no valid connection point.
                if (null == IntersectionPoint)
                {
                    connMSG = "连接失败。\n延长风管找不到有效连接点。";
                    return createFitting;
                }
                Duct mainDuct = null;
                Connector branchConnector = null;
                // The same main/branch choice applies as in the other overloads: duct 1 is main if
                // its curve holds the point.
                if (hyDuct1.IsPointOnPipingCurve(IntersectionPoint))
                {
                    mainDuct = hyDuct1.Piping;
                    branchConnector = hyDuct2.GetAppropriateConnector(IntersectionPoint);
                }
                else if (hyDuct2.IsPointOnPipingCurve(IntersectionPoint))
                {
                    mainDuct = hyDuct2.Piping;
                    branchConnector = hyDuct1.GetAppropriateConnector(IntersectionPoint);
                }
                if (null == mainDuct || null == branchConnector)
                {
                    connMSG = "连接失败。\n请检查风管是否有效。";
                    return createFitting;
                }
                if (branchConnector.IsConnected)
                {
                    connMSG = "连接失败。\n管道已存在相关连接。";
                    return createFitting;
                }
                // On success, connMSG is not written, so it keeps whatever value the caller passed
                // in.
                createFitting = doc.Create.NewTakeoffFitting(branchConnector, mainDuct);



                return createFitting;
            }
            catch (Exception e)
            {
                createFitting = null;
                throw e;
            }
        }
        // 弯头
        /// <summary>
        /// 创建弯头的函数，它不指定弯头连接族类型
        /// </summary>
        /// <param name="ducts">风管集合，这s两个风管相连</param>
        public bool NewElbowFitting(IList<Duct> ducts)
        {
            bool createSuccessfully = false;
            try
            {
                // Any exception in this method, including this one, is replaced by the generic
                // creation error in the catch block.
                if (ducts.Count < 2)
                {
                    throw new ArgumentNullException(FamilyNamesHelper.SCount_2, FamilyNamesHelper.c_ArguementNullMessage);
                }

                Document doc = ducts[0].Document;

                HYPiping<Duct> hyDuct1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(ducts[1]);


                XYZ IntersectionPoint = hyDuct1.IntersectionPoint(hyDuct2.Piping);
                if (IntersectionPoint != null)
                {
                    // Both ducts give their connector at the meeting point; an elbow needs both to
                    // be free.
                    Connector connector1 = hyDuct1.GetAppropriateConnector(IntersectionPoint);
                    Connector connector2 = hyDuct2.GetAppropriateConnector(IntersectionPoint);
                    if (null != connector1 && null != connector2)
                    {
                        if (!connector1.IsConnected && !connector2.IsConnected)
                        {
                            doc.Create.NewElbowFitting(connector1, connector2);

                            createSuccessfully = true;
                        }
                    }
                }
                // Regeneration runs even when no elbow was created.
                doc.Regenerate();
                return createSuccessfully;
            }
            catch (Exception)
            {
                createSuccessfully = false;
                throw new Exception(FamilyNamesHelper.s_Fitting_Creating_Error);
            }
        }

        /// <summary>
        /// 创建弯头的函数，它不指定弯头连接族类型
        /// </summary>
        /// <param name="ducts">风管集合，这s两个风管相连</param>
        /// <param name="connMSG">连接信息</param>
        public bool NewElbowFitting(IList<Duct> ducts, ref string connMSG)
        {
            try
            {
                // Exactly two ducts are required here, unlike the at-least-two check in the
                // throwing overload.
                if (ducts.Count != 2)
                {
                    connMSG = "管道数量或连接数量不正确，请选择两根管道及所需连接件类型。";
                    return false;
                }

                Document doc = ducts[0].Document;
                HYPiping<Duct> hyDuct1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(ducts[1]);

                //3 创建连接
                XYZ IntersectionPoint = hyDuct1.IntersectionPoint(hyDuct2.Piping);
                if (null == IntersectionPoint)
                {
                    connMSG = "连接失败。\n延长风管找不到有效连接点。";
                    return false;
                }
                Connector hyDuctConn1 = hyDuct1.GetAppropriateConnector(IntersectionPoint);
                Connector hyDuctConn2 = hyDuct2.GetAppropriateConnector(IntersectionPoint);
                if (null == hyDuctConn1 || null == hyDuctConn2)
                {
                    connMSG = "连接失败。\n请检查风管是否有效。";
                    return false;
                }
                if (hyDuctConn1.IsConnected || hyDuctConn2.IsConnected)
                {
                    connMSG = "连接失败。\n管道已存在相关连接。";
                    return false;
                }
                // If the fitting factory throws, the catch block replaces the error with the
                // generic message and connMSG is not set.
                doc.Create.NewElbowFitting(hyDuctConn1, hyDuctConn2);
                bool createSuccessfully = true;

                doc.Regenerate();
                return createSuccessfully;
            }
            catch (Exception)
            {
                throw new Exception(FamilyNamesHelper.s_Fitting_Creating_Error);
            }
        }


        /// <summary>
        /// 判定风管末端/法兰是否被风管封堵
        /// </summary>
        /// <param name="duct">风管对象</param>
        /// <param name="terminal">待判定的风管末端</param>
        /// <param name="connType"></param>
        /// <returns></returns>
        public string CheckTerminalBeCovered(Duct duct, FamilyInstance terminal, ref int connType, bool beOnConn = true)
        {
            //返回字符串集合，包含错误字符串
            List<string> rsList = BuildMessages(beOnConn);
            // The terminal's HVAC connector is compared against this duct; connType is written
            // through by JudgeFamilyInstanceConn.
            HYPiping<Duct> hyduct = new HYPiping<Duct>(duct);
            Connector fiConn = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);

            // With beOnConn set, a terminal connector that is not rectangular is rejected before
            // any geometry test.
            if (beOnConn && ConnectorProfileType.Rectangular != fiConn.Shape)
            {
                return "请选择圆形连接件。";
            }
            //判定风管末端的类型
            if (!JudgeFamilyInstanceConn(hyduct, fiConn, ref connType))
            {
                // rsList[0] is the direction-error message for the chosen shape mode.
                return rsList[0];
            }

            string rsString = "";
            // 11 is an end connection (terminal axis along the duct), 33 is an upward-facing
            // terminal below the duct start, and 22 is a horizontal terminal at right angles to
            // the duct. An empty return string means the terminal fits.
            switch (connType)
            {
                case 11://终端
                    rsString = CheckEndCoverage(fiConn, hyduct, true);
                    break;
                case 33://top
                    rsString = CheckSideCoverage(fiConn, hyduct, true, beOnConn);
                    break;
                case 22://left
                    rsString = CheckSideCoverage(fiConn, hyduct, false, beOnConn);
                    break;
                default:
                    rsString = rsList[0];
                    break;
            }

            return rsString;
        }

        /// <summary>
        /// 移动连接件
        /// </summary>
        /// <param name="duct"></param>
        public void MoveTerminal(Duct duct, FamilyInstance terminal, int connType)
        {
            // connType must be 11, 22 or 33, as set by JudgeFamilyInstanceConn; any other value
            // leaves disPoint null before the subtraction below.
            Connector FIConnector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            // 1.对象Duct
            HYPiping<Duct> hyduct = new HYPiping<Duct>(duct);
            XYZ ductStart = hyduct.StartConnector.Origin;
            XYZ ductEnd = hyduct.EndConnector.Origin;
            // The duct axis is made unbounded so projections past the duct ends still land on the
            // line.
            ObmeMex ductLine = new ObmeMex(ductStart, ductEnd);
            ductLine.MakeUnBound();
            // 2.计算差距
            double more = hyduct.GetDiameter()*1.5;

            // 3.计算移动目标点
            XYZ disPoint = null;
            switch (connType)
            {
                case 11: //终端
                    // Chooses the duct end nearer the terminal; on a tie the start connector is
                    // used. The target is that end's origin pushed along the end connector's Z
                    // axis by 'more'. For example, with a diameter of 1.0 ft, more is 1.5 ft.
                    Connector connEnd = ductStart.DistanceTo(FIConnector.Origin) > ductEnd.DistanceTo(FIConnector.Origin) ? hyduct.EndConnector.Connector : hyduct.StartConnector.Connector;
                    disPoint = connEnd.Origin.Add(connEnd.CoordinateSystem.BasisZ * (more));
                    break;
                case 22://yzw or zs
                case 33:
                    // Projects the terminal origin onto the duct axis, then steps back against the
                    // terminal connector's Z axis by 'more'.
                    disPoint = ductLine.GetProject(FIConnector.Origin).Add(FIConnector.CoordinateSystem.BasisZ * (-1) * more);
                    break;
            }

            HYRotateFamilyInstance rfi = new HYRotateFamilyInstance();
            //
            //移动
            //
            XYZ offPoint = disPoint.Subtract(FIConnector.Origin);
            rfi.MoveElem(offPoint, terminal);
        }


        /// <summary>
        ///  获得常用信息字符串
        /// </summary>
        /// <param name="isO">true为圆形，false为矩形</param>
        /// <returns></returns>
        List<string> BuildMessages(bool isO)
        {
            List<string> rs = new List<string>();

            string s1 = string.Empty, s2 = string.Empty;

            // isO true gives the round-mode direction and diameter messages. False gives the
            // rectangular direction message and an empty second entry, and callers treat an empty
            // return as success.
            if (isO)
            {
                s1 = "边界判定及连接失败:\n圆形族方向错误";
                s2 = "边界判定及连接失败:\n圆形直径大于风管";
            }
            else
            {
                s1 = "边界判定及连接失败:\n矩形族方向错误";
                s2 = "";
            }
            rs.Add(s1);
            rs.Add(s2);

            return rs;
        }




        /// <summary>
        /// 判定终端连接件的方向是否正确
        /// </summary>
        /// <param name="fiConn"></param>
        /// <param name="hyduct"></param>
        /// <returns></returns>
        string CheckEndCoverage(Connector fiConn, HYPiping<Duct> hyduct, bool bl = true)
        {
            List<string> rsi = BuildMessages(bl);

            XYZ famPoint = fiConn.Origin;
            XYZ startPoint = hyduct.StartConnector.Origin;
            XYZ endPoint = hyduct.EndConnector.Origin;
            // Uses the duct end nearer the terminal; on a tie the start end is used.
            Connector conn = startPoint.DistanceTo(famPoint) > endPoint.DistanceTo(famPoint) ? hyduct.EndConnector.Connector : hyduct.StartConnector.Connector;

            double afirm = 0.0001;
            // The terminal connector must face the chosen duct end, so its Z axis must be opposite
            // to that end's Z axis within 0.0001.
            if (!fiConn.CoordinateSystem.BasisZ.IsAlmostEqualTo((-1) * conn.CoordinateSystem.BasisZ, afirm))
            {
                return rsi[0];
            }
            ObmeMex line = new ObmeMex(startPoint, endPoint);
            line.MakeUnBound();
            // A terminal wider or taller than the duct end must sit exactly on the duct axis,
            // otherwise the second message is returned.
            if (fiConn.Width > conn.Width || fiConn.Height > conn.Height)
            {
                if (!line.IsPointOnCurveLine(famPoint))
                {
                    return rsi[1];
                }
            }
            // pointb keeps the axis point's X and Y and takes the terminal's Z. d1 is the
            // horizontal offset from the axis and h12 the vertical offset.
            XYZ point = line.GetProject(famPoint);
            XYZ pointb = new XYZ(point.X, point.Y, famPoint.Z);
            double d1 = famPoint.DistanceTo(pointb); //沿连接件Z轴方向
            double h12 = pointb.DistanceTo(point); //垂直风管的方向
            // Half the spare width and height. For example, a 1.0 by 0.5 duct end and a 0.6 by 0.3
            // terminal give w1 = 0.2 and h1 = 0.1. Offsets of 0.15 and 0.05 pass; a horizontal
            // offset of 0.25 fails.
            double w1 = (conn.Width - fiConn.Width) / 2; //沿连接件Z轴方向
            double h1 = (conn.Height - fiConn.Height) / 2; //垂直风管的方向
            if (h1 < h12 || w1 < d1)
            {
                return rsi[0];
            }
            return "";
        }
        /// <summary>
        /// 判定是否含上三通
        /// </summary>
        /// <param name="fiConn"></param>
        /// <param name="hyduct"></param>
        /// <returns></returns>
        string CheckSideCoverage(Connector fiConn, HYPiping<Duct> hyduct, bool bl = false, bool beOn = true)
        {
            List<string> rsi = BuildMessages(beOn);

            // Sizes are always read from the duct's end connector, whichever end is nearer the
            // terminal.
            Connector conn = hyduct.EndConnector.Connector;
            if (beOn)
            {
                // In beOn mode the terminal's height is compared with the duct width for code 33
                // (bl true) and with the duct height for code 22.
                if (bl)
                {
                    if (conn.Width < fiConn.Height)
                    {
                        return rsi[1];
                    }
                }
                else
                {
                    if (conn.Height < fiConn.Height)
                    {
                        return rsi[1];
                    }
                }
            }

            // The offsets are measured the same way as in CheckEndCoverage: d1 is horizontal and
            // h12 is vertical, relative to the unbounded duct axis.
            XYZ famPoint = fiConn.Origin;
            XYZ startPoint = hyduct.StartConnector.Origin;
            XYZ endPoint = hyduct.EndConnector.Origin;

            ObmeMex line = new ObmeMex(startPoint, endPoint);
            line.MakeUnBound();
            XYZ linePoint = line.GetProject(famPoint);
            XYZ pointb = new XYZ(linePoint.X, linePoint.Y, famPoint.Z);
            double d1 = famPoint.DistanceTo(pointb);//沿风管末端Z轴方向
            double h12 = pointb.DistanceTo(linePoint);//垂直风管末端的方向

            if (beOn)
            {
                // Half the spare width or height, with a 5% allowance below. For example, duct
                // width 1.0 and terminal height 0.4 give 0.3, so d1 up to 0.315 passes.
                double wDuctConn = (conn.Width - fiConn.Height) / 2;
                double hDuctConn = (conn.Height - fiConn.Height) / 2;

                if (bl)//detect  d-wdct
                {

                    if (d1 > wDuctConn * 1.05)
                    {
                        return rsi[0];
                    }
                }
                else
                {
                    if (h12 > hDuctConn * 1.05)
                    {
                        return rsi[0];
                    }
                }
            }
            else
            {
                // Outside beOn mode, round pairs are tested on the radius difference and
                // rectangular pairs as in beOn mode. Mixed shapes skip the offset test and return
                // success.
                if (conn.Shape == ConnectorSharp.Round && fiConn.Shape == ConnectorSharp.Round)
                {
                    // For example, duct radius 0.5 and terminal radius 0.2 allow d1 up to 0.315.
                    double rConn = conn.Radius - (fiConn.Radius);
                    if (d1 > rConn * 1.05)
                    {
                        return rsi[0];
                    }
                }
                else if (conn.Shape == ConnectorSharp.Rect && fiConn.Shape == ConnectorSharp.Rect)
                {
                    double wDuctConn = (conn.Width - fiConn.Height) / 2;
                    double hDuctConn = (conn.Height - fiConn.Height) / 2;

                    if (bl)//detect  d-wdct
                    {
                        if (d1 > wDuctConn * 1.05)
                        {
                            return rsi[0];
                        }
                    }
                    else
                    {
                        if (h12 > hDuctConn * 1.05)
                        {
                            return rsi[0];
                        }
                    }
                }
            }
            return "";

        }
        /// <summary>
        /// 判定风管末端连接件与原风管位置关系
        /// </summary>
        /// <param name="hyDuct">风管</param>
        /// <param name="fiConn">风管末端连接件</param>
        /// <param name="connType">位置关系</param>
        /// <returns></returns>
        public bool JudgeFamilyInstanceConn(HYPiping<Duct> hyDuct, Connector fiConn, ref int connType)
        {
            // connType stays -1 when no case matches and the method returns false.
            connType = -1;

            // Unit vector from the end connector toward the start connector; its sign does not
            // matter because both directions are tested.
            XYZ ductDirection = hyDuct.StartConnector.Origin.Subtract(hyDuct.EndConnector.Origin).Normalize();
            XYZ fiDirection = fiConn.CoordinateSystem.BasisZ;


            double AP容差 = 0.0001;
            //Detect终端 Conn的 Z轴方向是否沿风管方向
            if (fiDirection.IsAlmostEqualTo(ductDirection, AP容差) || fiDirection.IsAlmostEqualTo((-1) * ductDirection, AP容差))
            {
                connType = 11;
                return true;
            }
            //detect左三通/zs Conn的 Z轴 方向是否垂直风管方向
            XYZ up = new XYZ(0, 0, 1);
            // Code 33 needs the terminal axis pointing straight up and the terminal origin below
            // the duct start's elevation.
            if (fiDirection.IsAlmostEqualTo(up, AP容差) && ((fiConn.Origin.Z < hyDuct.StartConnector.Origin.Z)))
            {
                connType = 33;
                return true;
            }
            //detect上三通/yzw Conn的 Z轴 方向是否垂直风管方向且向上
            XYZ toDirection = fiDirection.CrossProduct(ductDirection).Normalize();
            if (toDirection.IsAlmostEqualTo(up, AP容差) || toDirection.IsAlmostEqualTo((-1) * up, AP容差))
            {
                connType = 22;
                return true;
            }
            return false;
        }
        #region 弯头转换（不建议使用）
        /// <summary>
        /// 创建弯头的函数，该函数让用户指定生成的弯头的类型
        /// </summary>
        /// <param name="ducts">风管集合，这个集合中存放两根风管</param>
        /// <param name="fs">连接件族类</param>
        public FamilyInstance NewElbowFitting(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs)
        {
            // doc is declared outside the try so the finally block can delete the temporary
            // instance.
            FamilyInstance createFitting = null;
            FamilyInstance tempFamilyInstance = null;
            Document doc = null;
            try
            {
                if (ducts.Count < 2 || xyzs.Count < 2)
                {
                    throw new ArgumentNullException(FamilyNamesHelper.SCountAnd2, FamilyNamesHelper.c_ArguementNullMessage);
                }
                doc = ducts[0].Document;
                HYPiping<Duct> hyDuct1 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(ducts[1], xyzs[1]);

                #region 判断连接件是否存在,不存在则创建
                //判断连接件是否存在,不存在则创建
                //实例化一个弯管实体并获取此实例的尺寸形状

                UnifiedModified.ActivateFamilySymbol(fs);

                // A throwaway instance is placed at the origin only to read its connector shape.
                tempFamilyInstance = doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), fs, StructuralType.NonStructural);

                // Regenerate so the new instance's connectors can be read.
                doc.Regenerate();


                Connector connTemp = new ConnectHelper().GetHYElementConnector(tempFamilyInstance);
                //判断管道和弯管连接部分尺寸是否一致

                if (hyDuct1.StartConnector.Connector.Shape != connTemp.Shape || hyDuct2.StartConnector.Connector.Shape != connTemp.Shape)
                {
                    throw new Exception("水管直径与连接件不匹配。");
                }
                #endregion

                //更改风管
                hyDuct1.ChangeFirstElbow(fs);
                hyDuct2.ChangeFirstElbow(fs);



                // This uses the overload with the piping first and true second. A null point
                // returns null without an error.
                XYZ IntersectionPoint = hyDuct1.IntersectionPoint(hyDuct2.Piping, true);
                if (IntersectionPoint != null)
                {
                    // GetCloseConnector with false selects each duct's connector near the meeting
                    // point; both must exist and be free.
                    Connector connector1 = hyDuct1.GetCloseConnector(IntersectionPoint, false);
                    Connector connector2 = hyDuct2.GetCloseConnector(IntersectionPoint, false);
                    if (null != connector1 && null != connector2 && !connector1.IsConnected && !connector2.IsConnected)
                    {
                        createFitting = doc.Create.NewElbowFitting(connector1, connector2);
                    }
                    else
                    {
                        throw new Exception(FamilyNamesHelper.s_Fitting_Not_Found_Match_Connector + "\n＊选择与给定连接件类型匹配的风管。");
                    }
                }
                return createFitting;
            }
            catch (Exception e)
            {
                createFitting = null;
                throw e;
            }
            finally
            {
                if (tempFamilyInstance != null)
                {
                    // Runs on success and on failure, so the temporary instance never stays in the
                    // model after this method.
                    doc.DeleteElement(tempFamilyInstance);
                }
            }
        }
        /// <summary>
        /// 创建弯头的函数，该函数让用户指定生成的弯头的类型
        /// </summary>
        /// <param name="ducts">风管集合，这个集合中存放两根风管</param>
        /// <param name="fs">连接件族类</param>
        /// <param name="connMSG">连接信息</param>
        public FamilyInstance NewElbowFitting(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs, ref string connMSG)
        {
            FamilyInstance createFitting = null;
            FamilyInstance tempFamilyInstance = null;
            Document doc = null;
            try
            {
                // Each failed check writes connMSG and returns null. Unexpected exceptions are
                // shown in a message box instead of being thrown.
                if (ducts.Count != 2 || xyzs.Count != 2)
                {
                    connMSG = "管道数量或连接数量不正确，请选择两根管道及所需连接件类型。";
                    return createFitting;
                }
                doc = ducts[0].Document;

                HYPiping<Duct> hyDuct1 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(ducts[1], xyzs[1]);

                if (hyDuct1.Piping.UniqueId.Equals(hyDuct2.Piping.UniqueId))
                {
                    connMSG = "连接失败。\n请选择两根不同的管道。";
                    return createFitting;
                }
                //风管是否平行
                if (hyDuct1.IsParallel(hyDuct2.Piping))
                {
                    connMSG = "连接失败。\n两风管不能平行。";
                    return createFitting;
                }

                #region 判断连接件是否存在,不存在则创建
                //实例化一个弯管实体并获取此实例的尺寸形状
                if (null == fs)
                {
                    // With no family given, the ducts go to NewSomeConnect and null is returned
                    // without setting connMSG.
                    NewSomeConnect(ducts);
                    return null;
                }

                UnifiedModified.ActivateFamilySymbol(fs);

                // A temporary instance, used only to read the elbow family's connector shape.
                tempFamilyInstance = doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), fs, StructuralType.NonStructural);

                doc.Regenerate();

                Connector connTemp = new ConnectHelper().GetHYElementConnector(tempFamilyInstance);

                //判断管道和弯管连接部分尺寸是否一致
                if (hyDuct1.StartConnector.Connector.Shape != connTemp.Shape || hyDuct2.StartConnector.Connector.Shape != connTemp.Shape)
                {
                    connMSG = "连接失败。\n风管连接件与风管规格不匹配。";
                    // The temporary instance is deleted on this early return as well as on the
                    // normal path below, so it does not stay in the model.
                    if (null != tempFamilyInstance)
                    {
                        doc.DeleteElement(tempFamilyInstance);
                    }
                    return createFitting;
                }
                if (null != tempFamilyInstance)
                {
                    doc.DeleteElement(tempFamilyInstance);
                }
                #endregion
                //如果连接件存在
                //更改风管
                bool changeSuccess1 = hyDuct1.ChangeFirstElbow(fs);
                bool changeSuccess2 = hyDuct2.ChangeFirstElbow(fs);
                if (!changeSuccess1 || !changeSuccess2)
                {
                    connMSG = "连接失败。\n未能成功更改风管连接类型，请检查连接类型。";
                    return createFitting;
                }


                XYZ IntersectionPoint = hyDuct1.IntersectionPoint(hyDuct2.Piping, true);
                if (null == IntersectionPoint)
                {
                    connMSG = "连接失败。\n延长风管找不到有效连接点。";
                    return createFitting;
                }



                // Connectors are chosen from the meeting point together with each duct's picked
                // point, not only from the meeting point.
                Connector connector1 = PickConnectorAtPoint(IntersectionPoint, xyzs[0], hyDuct1);
                Connector connector2 = PickConnectorAtPoint(IntersectionPoint, xyzs[1], hyDuct2);
                if (null == connector1 || null == connector2)
                {
                    connMSG = "连接失败。\n请检查风管是否有效。";
                    return createFitting;
                }
                if (connector1.IsConnected || connector2.IsConnected)
                {
                    connMSG = "连接失败。\n管道已存在相关连接。";
                    return createFitting;
                }

                // Angle between the two connectors' Z axes, in degrees. It must lie in [89.5,
                // 178): 90° passes, while 45° and 180° (facing straight at each other) are
                // refused.
                double dToAngle = connector1.CoordinateSystem.BasisZ.AngleTo(connector2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                if (dToAngle < 89.5 || dToAngle >= 178)
                {
                    connMSG = "连接失败。\n风管夹角过小，仅面输送风管的弯头。";
                    return createFitting;
                }

                createFitting = doc.Create.NewElbowFitting(connector1, connector2);



                return createFitting;
            }
            catch (Exception e)
            {
                e.ToString();
                // Any exception is shown to the user and null is returned, so this overload never
                // throws to the caller and connMSG is not set.
                BelbeTec.Show("弯头生成错误。不可将两平行风管生成弯头。"); return null;
            }
        }

        //替换点的Z坐标
        XYZ ChangeXYZFeetAcc(XYZ pt, double vFeet)
        {
            // Keeps X and Y and replaces Z. For example, (3, 4, 0) with 10 gives (3, 4, 10).
            return new XYZ(pt.X, pt.Y, vFeet);
        }
        #endregion

        #endregion


    }
    #endregion
}
