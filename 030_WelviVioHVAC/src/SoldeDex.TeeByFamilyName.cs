/*
 * Connects three pipes with a tee fitting: two run pipes that lie on one line, and a branch pipe
 * that meets them. Both TeeFittingConnPipe overloads run the same steps. They check the input and
 * find where the branch meets the run, splitting the run there when the first two entries are one
 * pipe. Then they place the named fitting symbol at that point, size it, and turn it until its
 * connectors face the pipe ends before joining them. When the sizes of the far run end and the
 * tee's out connector differ, a transition fitting is added between them. With no symbol name,
 * NewSomeConnect joins the pipes instead, and the ref overload also hands the resulting pipes back
 * through its list.
 */
using System;
using System.Collections.Generic;
using WelviVio.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit.RevitExtension;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管的连接管理
    /// </summary>
    public partial class SoldeDex
    {
        #region 三通管件连接三个风管，这三个风管应当是两个共线,一个垂直于这条直线 当两个共线时 应当把这两个合并 。
        /// <param name="pipes">三个基础风管，这三个风管应当是两个共线,一个垂直于这条直线 当两个共线时 应当把这两个合并 </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance TeeFittingConnPipe(ref IList<Autodesk.Revit.DB.Plumbing.Pipe> pipes, string fsName, ref string connMSG)
        {

            // Returns the placed fitting, or null on most early exits, where connMSG carries the
            // reason; the caller's list is replaced only at the very end, after every connection
            // is made.
            FamilyInstance ret_fi = null;
            try
            {

                // Exactly three pipes are needed: entries 0 and 1 form the straight run and entry
                // 2 is the branch.
                if (pipes.Count != 3)
                {
                    connMSG = WSConstant.Instance.hy9528;
                    return ret_fi;
                }

                //记录连接完成后的风管创建，主要用于生成行为的记录
                List<Autodesk.Revit.DB.Plumbing.Pipe> ret_pipes = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                //初始的风管信息参数设置                
                Document doc = pipes[0].Document;
                // p0 and p1 are the run and p2 the branch; p11 later holds the run piece on the
                // far side of the tee, either the second run pipe or the second half of a split
                // pipe.
                HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p0 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipes[0]);
                HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p1 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipes[1]);
                HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p2 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipes[2]);
                HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p11 = null;
                //第p0 风管基礎參數設置
                XYZ p0s = p0.StartConnector.Origin;
                XYZ p0e = p0.EndConnector.Origin;
                ObmeMex obmemex1 = new ObmeMex(p0s, p0e);
                //第p1风管基础参数设置
                XYZ p2s = p2.StartConnector.Origin;
                XYZ p2e = p2.EndConnector.Origin;
                ObmeMexEx.HYGetBound(p2s, p2e);
                /*** 如果用户《选择第二条风管》不在第一条风管上 ***/
                if (!p0.IsPipingOnLine(p1.Piping))
                {
                    // The second run pipe must lie on the line of the first, otherwise there is no
                    // straight run to put a tee into.
                    connMSG = WSConstant.Instance.hy9532;
                    return ret_fi;
                }
                /**
                * 如果《用户选择的两条风管》是同一条那么提示是一样的风管
                * 
                */
                if (p0.Piping.UniqueId == p2.Piping.UniqueId)
                {
                    // The branch may not be the same element as the first run pipe.
                    connMSG = WSConstant.Instance.hy9533;
                    return ret_fi;
                }
                //计算打断的点 -小数点四位数
                XYZ temp_point = p0.IntersectionPoint(p2.Piping, 0.016404199475065617);
                if (temp_point == null)
                {
                    connMSG = WSConstant.Instance.hy9536;
                    return ret_fi;
                }

                // hyrotateFI is reused below for moving the pipes, moving the fitting and twisting
                // it.
                HYRotateFamilyInstance hyrotateFI = new HYRotateFamilyInstance();
                //当用户选中的是同一条风管的时候需要使用两根风管来执行
                if (p0.Piping.UniqueId == p1.Piping.UniqueId)
                {
                    //风管被分割 但是不分离
                    if (!p0.IsPointOnPipingCurve(temp_point))
                    {
                        connMSG = "要分割的点不在风管的曲线上";
                        return ret_fi;
                    }
                    List<Autodesk.Revit.DB.Plumbing.Pipe> temp_pipes = new List<Autodesk.Revit.DB.Plumbing.Pipe>();

                    // When the user picked one pipe twice as the run, it is split at the meeting
                    // point; ps[0] becomes the first run piece and ps[1] the far piece, so the
                    // rest of the method always works with two run pipes.
                    List<Autodesk.Revit.DB.Plumbing.Pipe> ps = p1.Separate(temp_point);
                    p0 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(ps[0]);
                    p11 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(ps[1]);
                    //两根风管在绘制以前在一个位置，所以对于横切的风管来说不存在移动相关的问题所以要去排除掉移动的问题
                    hyrotateFI.MovePiping(p0.Piping);
                    hyrotateFI.MovePiping(p11.Piping);
                }
                else
                {
                    // With two separate run pipes nothing is split and p11 is just the second run
                    // pipe.
                    p11 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(p1.Piping);
                }
                //生成管件的接口
                //获取 pipe2 离 交点最近的连接件
                Connector connmin = p0.GetCloseConnector(temp_point);
                // connmin and connmin1 are the run ends nearest the meeting point and connmax is
                // the branch end nearest it; these are the three connectors the tee will be joined
                // to.
                XYZ mincloseP = p0.GetDistancePoint(temp_point);//得到这个连接件在风管哪一端
                //------
                Connector connmin1 = p11.GetCloseConnector(temp_point);
                XYZ mincloseP1 = p11.GetDistancePoint(temp_point);//得到这个连接件在风管哪一端
                //获取 离当前连接件最近的 尺寸相同的连接件。（需要保证c1方向指向交点的方向）
                Connector connmax = p2.GetCloseConnector(temp_point);//对于p2的连接件不需要考虑是否有两个相同尺寸的连接件
                XYZ mincloseP2 = p2.GetDistancePoint(temp_point);//得到这个连接件在风管哪一端  
                //判断风管连接件是否可以继续连接，风管必须同端口连接
                if (connmin.IsConnected || connmin1.IsConnected || connmax.IsConnected)
                {
                    // If any of the three chosen ends is already connected, the method stops with
                    // null, since each one must be free to take a tee connector.
                    connMSG = WSConstant.Instance.hy9534;
                    return null;
                }
                // The two run ends must face each other, their directions opposite within 0.005,
                // as two pieces of one straight run do where they meet.
                if (!connmin.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1.0 * connmin1.CoordinateSystem.BasisZ, 0.005))
                {
                    connMSG = WSConstant.Instance.hy9537;
                    return ret_fi;
                }
                //得到三通管件
                //得到管件族的士类型    
                ConnectPipeManage pipeConnManage = new ConnectPipeManage();
                // With a null or empty family name no tee is placed: NewSomeConnect gets the first
                // run pipe, the branch and the far run piece, and the method returns null.
                if (String.IsNullOrEmpty(fsName))
                {
                    IList<Autodesk.Revit.DB.Plumbing.Pipe> temp_pipes = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                    temp_pipes.Add(p0.Piping);
                    temp_pipes.Add(p2.Piping);
                    temp_pipes.Add(p11.Piping);
                    NewSomeConnect(temp_pipes);//执行三根风管连接到一起的动作
                    return null;//当不创建管轉支架的时候，调用三通的打断功能
                }
                // GetFamilySymbolByName receives connMSG by ref, so any message about a missing
                // symbol comes from it; nothing is written here.
                FamilySymbol fs = pipeConnManage.GetFamilySymbolByName(fsName, doc, ref connMSG);
                if (fs == null)
                {
                    return ret_fi;
                }
                UnifiedModified.ActivateFamilySymbol(fs);
                // The symbol is activated before placement, and the document is regenerated right
                // after so the new fitting's connectors have positions and directions to read.
                ret_fi = doc.Create.NewFamilyInstance(temp_point, fs, StructuralType.NonStructural);
                //注意必须生成一次，因为在没有管件的情况|获取三通管件的角度情况下，程序没有任何的角度参考
                doc.Regenerate();

                // angles is π minus the angle between the run end's and the branch end's
                // directions; for a branch at right angles to the run this gives π − π/2 = π/2,
                // which SetParameterValue writes to the fitting.
                double angles = Math.PI - connmin.CoordinateSystem.BasisZ.AngleTo(connmax.CoordinateSystem.BasisZ);
                WelviVio.Revit.ConnectHelper ConnectHelper = new WelviVio.Revit.ConnectHelper();
                // The main connector is meant to face the first run pipe, the out connector the
                // far run piece and the side connector the branch; out and side are picked
                // relative to the main connector's direction.
                Connector mainconn = ConnectHelper.GetTeeMainConnector(ret_fi);//第一个端口的位置一般是设计的主连接件的位置
                Connector out1Conn = ConnectHelper.GetTeeOutConnector(ret_fi, mainconn.CoordinateSystem.BasisZ);//第二个端口相当于三位坐标系中的y的正方向
                Connector out2Conn = ConnectHelper.GetTeeSideConnector(ret_fi, mainconn.CoordinateSystem.BasisZ);//第三个端口相当于z轴的正方向

                SetParameterValue(ret_fi, angles);
                //风管的管管需要适配最大的那个风管
                double c0di = p0.GetDiameter(), c2di = p1.GetDiameter();
                Autodesk.Revit.DB.Plumbing.Pipe temp_tpipe = c0di > c2di ? p0.Piping : p1.Piping;

                this.TrySetFittingDiameter(ret_fi, temp_tpipe, 0);
                this.TrySetFittingDiameter(ret_fi, temp_tpipe, 1);
                this.TrySetFittingDiameter(ret_fi, p2.Piping, 2);//三通管件族 需要保证长方向和控者方向相等 20181224

                // The fitting is moved using the main connector's direction and regenerated before
                // any turning, so the connector directions read below are current.
                hyrotateFI.MoveFamilyInstance(ret_fi, mainconn.CoordinateSystem.BasisZ);
                doc.Regenerate();

                // Here the placed fitting is returned with hy9540 and without any connection made.
                if (connmin == null || mainconn == null)
                {
                    connMSG = WSConstant.Instance.hy9540;
                    return ret_fi;
                }

                XYZ v = null;
                Line lineRotate = null;
                double dAngle = 0;
                // First turn: unless the main connector already lines up with the run end, the
                // fitting is rotated about an axis through the meeting point until the main
                // connector faces opposite the run end.
                if (!AreConnectorsAligned(connmin, mainconn))
                {
                    double tempangle = connmin.CoordinateSystem.BasisZ.AngleTo(mainconn.CoordinateSystem.BasisZ);
                    // For parallel or opposite directions the cross product is zero and cannot be
                    // an axis, so the vertical axis is used instead.
                    if (tempangle == 0 || tempangle == Math.PI)
                    {
                        v = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        v = connmin.CoordinateSystem.BasisZ.CrossProduct(mainconn.CoordinateSystem.BasisZ);
                    }
                    lineRotate = ObmeMexEx.HYGetBound(temp_point, temp_point + v);
                    // dAngle is measured about v, from the run end's direction to the reverse of
                    // the main connector's direction.
                    dAngle = WelviVio.Revit.BradaDor.GetTwoVectorAngle(connmin.CoordinateSystem.BasisZ, (-1.0) * mainconn.CoordinateSystem.BasisZ, v);
                    if (dAngle > 0.0001)//如果角度过小就不旋转
                    {
                        ElementTransformUtils.RotateElement(doc, ret_fi.Id, lineRotate, dAngle);
                        doc.Regenerate();//外部一定需要执行1次，是必需的
                        if (!connmin.CoordinateSystem.BasisZ.IsAlmostEqualTo(-mainconn.CoordinateSystem.BasisZ))//如果没有相反，继续旋转到相反的方向
                        {
                            // If turning by dAngle went the wrong way, a further turn of 2π −
                            // 2·dAngle leaves a net turn of 2π − dAngle, the same as −dAngle; for
                            // example dAngle 0.5 gives a second turn of 2π − 1.0 and a net −0.5
                            // rad.
                            ElementTransformUtils.RotateElement(doc, ret_fi.Id, lineRotate, Math.PI * 2 - dAngle * 2);
                            doc.Regenerate();
                        }
                    }
                }

                ///*********************************************************/
                ///内部需要两次，因为更随位置不同，需要生成一次以后才可以获得正确的位置旋转方向
                v = out1Conn.CoordinateSystem.BasisZ;
                // Second turn: the fitting spins about the out connector's direction through the
                // meeting point, which keeps the run connectors on the run while the side
                // connector swings toward the branch.
                lineRotate = ObmeMexEx.HYGetBound(temp_point, temp_point + v);
                int i = 0;
                // Each pass reads fresh connector directions after Regenerate and converts the
                // radian result to degrees for RotateElem. It stops once the branch end and side
                // connector line up within 0.008, or after 11 turns, because i is checked only
                // after it is raised.
                while (!AreConnectorsAlignedWithin(connmax, out2Conn, 0.008))
                {
                    double radian = GetProjectedTwistAngle(out1Conn.CoordinateSystem.BasisZ, out2Conn.CoordinateSystem.BasisZ, (-1.0) * connmax.CoordinateSystem.BasisZ);
                    hyrotateFI.RotateElem(ret_fi, temp_point, v, radian * 180 / Math.PI);
                    doc.Regenerate();
                    i++;
                    if (i > 10) break;
                }
                //生成三通
                connmin.ConnectTo(mainconn);//先连接三通管件的主管件  
                IList<Autodesk.Revit.DB.Plumbing.Pipe> pipesreducer = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                pipesreducer.Add(p0.Piping);
                pipesreducer.Add(p11.Piping);
                pipeConnManage.SetPipeReduceFitting(pipesreducer);
                // Radii are compared exactly: equal sizes join the far run end straight to the out
                // connector, and any difference goes through a transition fitting.
                if (connmin1.Radius == out1Conn.Radius) //生成重心
                {
                    connmin1.ConnectTo(out1Conn);
                }
                else
                {
                    //当风管尺寸不同的时候调用此功能完成重心的生成，并且删除一个风管的附着构建,不对重心接头的位置进行控制，因为这时候重心接头已经和三通的管件连接在一起不需要再控制
                    Autodesk.Revit.DB.Plumbing.Pipe pt = null;
                    // CreateStubPipe makes a temporary pipe at the out connector and returns a
                    // free connector of it, giving NewTransitionFitting two connectors to join;
                    // the stub, returned through pt, is deleted right after and the document
                    // regenerated.
                    Connector c_conn_noconn = CreateStubPipe(p0.Piping, out1Conn, ref pt);                  
                    FamilyInstance temp_fis = doc.Create.NewTransitionFitting(c_conn_noconn, connmin1);
                    RevitDocumentExtension.DeleteElement(doc, pt);
                    doc.Regenerate();
                    //连接偏心重力接头的连接件必须进行大小重管的连接件来生成
                    Connector c_out = FindOppositeConnector(ret_fi, connmin1);
                    Connector c_in = FindOppositeConnector(temp_fis, out1Conn);
                    if (c_out != null && c_in != null)
                    {
                        c_out.ConnectTo(c_in);
                    }
                }
                connmax.ConnectTo(out2Conn);//连接三通管件的支管
                //***设置图形保证连接所生成的管体和风管一致
                hyrotateFI.MovePiping(p0.Piping);
                hyrotateFI.MovePiping(p2.Piping);
                hyrotateFI.MovePiping(p11.Piping);
                doc.Regenerate();
                //--用于变换连接以后生成记录存储生成的风管的ID
                ret_pipes.Add(p0.Piping);
                ret_pipes.Add(p11.Piping);
                ret_pipes.Add(p2.Piping);
                //完成生成记录替换原始记录
                pipes = ret_pipes;

            }
            catch (System.Exception Ex)
            {
                // Any exception clears the result and is thrown on to the caller.
                ret_fi = null;
                throw Ex;
            }
            return ret_fi;
        }

        /// <param name="pipes">三个基础风管，这三个风管应当是两个共线,一个垂直于这条直线 当两个共线时 应当把这两个合并 </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance TeeFittingConnPipe(IList<Autodesk.Revit.DB.Plumbing.Pipe> pipes, string fsName, ref string connMSG)
        {

            // Runs the same steps as the ref overload, but the caller's list is never reassigned,
            // so after a split the caller must find the new run pieces some other way.
            FamilyInstance ret_fi = null;
            try
            {

                // Entries 0 and 1 are the run, entry 2 the branch; any other count ends with
                // hy9528.
                if (pipes.Count != 3)
                {
                    connMSG = WSConstant.Instance.hy9528;
                    return ret_fi;
                }

                //初始的风管信息参数设置                
                Document doc = pipes[0].Document;
                HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p0 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipes[0]);
                HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p1 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipes[1]);
                HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p2 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipes[2]);
                HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> p11 = null;
                //第一条风管基礎參數設置
                XYZ p0s = p0.StartConnector.Origin;
                XYZ p0e = p0.EndConnector.Origin;
                ObmeMex obmemex1 = new ObmeMex(p0s, p0e);
                //第p1风管基础参数设置
                XYZ p2s = p2.StartConnector.Origin;
                XYZ p2e = p2.EndConnector.Origin;
                ObmeMexEx.HYGetBound(p2s, p2e);
               /*** 如果用户《选择第二条风管》不在第一条风管上 ***/
                if (!p0.IsPipingOnLine(p1.Piping))
                {
                    connMSG = WSConstant.Instance.hy9532;
                    return ret_fi;
                }
               /**
               * 如果《用户选择的两条风管》是同一条那么提示是一样的风管
               * 
               */
                if (p0.Piping.UniqueId == p2.Piping.UniqueId)
                {
                    connMSG = WSConstant.Instance.hy9533;
                    return ret_fi;
                }
               //计算打断的点 -小数点四位数
                XYZ temp_point = p0.IntersectionPoint(p2.Piping, 0.016404199475065617);
                if (temp_point == null)
                {
                    connMSG = WSConstant.Instance.hy9536;
                    return ret_fi;
                }

                HYRotateFamilyInstance hyrotateFI = new HYRotateFamilyInstance();
                //当用户选中的是同一条风管的时候需要使用两根风管来执行
                if (p0.Piping.UniqueId == p1.Piping.UniqueId)
                {
                    //风管被分割 但是不分离
                    if (!p0.IsPointOnPipingCurve(temp_point))
                    {
                        connMSG = "要分割的点不在风管的曲线上";
                        return ret_fi;
                    }
                    List<Autodesk.Revit.DB.Plumbing.Pipe> temp_pipes = new List<Autodesk.Revit.DB.Plumbing.Pipe>();

                    // Splitting happens only when entries 0 and 1 are one pipe, and only after the
                    // point is confirmed on its curve.
                    List<Autodesk.Revit.DB.Plumbing.Pipe> ps = p1.Separate(temp_point);
                    p0 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(ps[0]);
                    p11 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(ps[1]);
                    //两根风管在绘制以前在一个位置，所以对于横切的风管来说不存在移动相关的问题所以要去排除掉移动的问题
                    hyrotateFI.MovePiping(p0.Piping);
                    hyrotateFI.MovePiping(p11.Piping);
                }
                else
                {
                    p11 = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(p1.Piping);
                }     
                //生成管件的接口
                //获取 pipe2 离 交点最近的连接件
                Connector connmin = p0.GetCloseConnector(temp_point);
                XYZ mincloseP = p0.GetDistancePoint(temp_point);//得到这个连接件在风管哪一端
                //------
                Connector connmin1 = p11.GetCloseConnector(temp_point);
                XYZ mincloseP1 = p11.GetDistancePoint(temp_point);//得到这个连接件在风管哪一端
                //获取 离当前连接件最近的 尺寸相同的连接件。（需要保证c1方向指向交点的方向）
                Connector connmax = p2.GetCloseConnector(temp_point);//对于p2的连接件不需要考虑是否有两个相同尺寸的连接件
                XYZ mincloseP2 = p2.GetDistancePoint(temp_point);//得到这个连接件在风管哪一端  
                //判断风管连接件是否可以继续连接，风管必须同端口连接
                if (connmin.IsConnected || connmin1.IsConnected || connmax.IsConnected)
                {
                    connMSG = WSConstant.Instance.hy9534;
                    return null;
                }
                if (!connmin.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1.0 * connmin1.CoordinateSystem.BasisZ, 0.005))
                {
                    connMSG = WSConstant.Instance.hy9537;
                    return ret_fi;
                }
                //得到三通管件
                //得到管件族的士类型    
                ConnectPipeManage pipeConnManage = new ConnectPipeManage();
                // A null or empty fsName ends here after NewSomeConnect, returning null even
                // though the pipes were joined.
                if (String.IsNullOrEmpty(fsName))
                {
                    IList<Autodesk.Revit.DB.Plumbing.Pipe> temp_pipes = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                    temp_pipes.Add(p0.Piping);
                    temp_pipes.Add(p2.Piping);
                    temp_pipes.Add(p11.Piping);
                    NewSomeConnect(temp_pipes);//执行三根风管连接到一起的动作
                    return null;//当不创建管轉支架的时候，调用三通的打断功能
                }
                FamilySymbol fs = pipeConnManage.GetFamilySymbolByName(fsName, doc,ref connMSG);
                if (fs == null)
                {
                    return ret_fi;
                }
                UnifiedModified.ActivateFamilySymbol(fs);
                ret_fi = doc.Create.NewFamilyInstance(temp_point, fs, StructuralType.NonStructural);
                //注意必须生成一次，因为在没有管件的情况|获取三通管件的角度情况下，程序没有任何的角度参考
                doc.Regenerate();

                // Taken from the run and branch end directions, which do not depend on how the
                // fitting is later turned.
                double angles = Math.PI - connmin.CoordinateSystem.BasisZ.AngleTo(connmax.CoordinateSystem.BasisZ);
                WelviVio.Revit.ConnectHelper ConnectHelper = new WelviVio.Revit.ConnectHelper();
                Connector mainconn =ConnectHelper.GetTeeMainConnector(ret_fi);//第一个端口的位置一般是设计的主连接件的位置
                Connector out1Conn = ConnectHelper.GetTeeOutConnector(ret_fi, mainconn.CoordinateSystem.BasisZ);//第二个端口相当于三位坐标系中的y的正方向
                Connector out2Conn = ConnectHelper.GetTeeSideConnector(ret_fi, mainconn.CoordinateSystem.BasisZ);//第三个端口相当于z轴的正方向

                SetParameterValue(ret_fi, angles);
                //风管的管管需要适配最大的那个风管
                double c0di = p0.GetDiameter(), c2di = p1.GetDiameter();
                // Run connectors follow p0 only when it is strictly wider than p1.
                Autodesk.Revit.DB.Plumbing.Pipe temp_tpipe = c0di > c2di ? p0.Piping : p1.Piping;

                this.TrySetFittingDiameter(ret_fi, temp_tpipe, 0);
                this.TrySetFittingDiameter(ret_fi, temp_tpipe, 1);
                this.TrySetFittingDiameter(ret_fi, p2.Piping, 2);//三通管件族 需要保证长方向和控者方向相等 20181224

                hyrotateFI.MoveFamilyInstance(ret_fi, mainconn.CoordinateSystem.BasisZ);
                doc.Regenerate();

                if (connmin == null || mainconn == null)
                {
                    connMSG = WSConstant.Instance.hy9540;
                    return ret_fi;
                }
                
                XYZ v = null;
                Line lineRotate = null;
                double dAngle = 0;
                if (!AreConnectorsAligned(connmin, mainconn))
                {
                    double tempangle = connmin.CoordinateSystem.BasisZ.AngleTo(mainconn.CoordinateSystem.BasisZ);
                    if (tempangle == 0 || tempangle == Math.PI)
                    {
                        v = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        v = connmin.CoordinateSystem.BasisZ.CrossProduct(mainconn.CoordinateSystem.BasisZ);
                    }
                    lineRotate = ObmeMexEx.HYGetBound(temp_point, temp_point + v);
                    dAngle = WelviVio.Revit.BradaDor.GetTwoVectorAngle(connmin.CoordinateSystem.BasisZ, (-1.0) * mainconn.CoordinateSystem.BasisZ, v);
                    if (dAngle > 0.0001)//如果角度过小就不旋转
                    {
                        ElementTransformUtils.RotateElement(doc, ret_fi.Id, lineRotate, dAngle);
                        doc.Regenerate();//外部一定需要执行1次，是必需的
                        if (!connmin.CoordinateSystem.BasisZ.IsAlmostEqualTo(-mainconn.CoordinateSystem.BasisZ))//如果没有相反，继续旋转到相反的方向
                        {
                            // Reverses the first turn and applies it the other way, a net turn of
                            // −dAngle.
                            ElementTransformUtils.RotateElement(doc, ret_fi.Id, lineRotate, Math.PI * 2 - dAngle * 2);
                            doc.Regenerate();
                        }
                    }
                }
               
                ///*********************************************************/
                ///内部需要两次，因为更随位置不同，需要生成一次以后才可以获得正确的位置旋转方向
                v = out1Conn.CoordinateSystem.BasisZ;
                lineRotate = ObmeMexEx.HYGetBound(temp_point, temp_point + v);
                int i = 0;
                // At most 11 corrective twists about the out connector's axis, each followed by
                // Regenerate.
                while (!AreConnectorsAlignedWithin(connmax, out2Conn, 0.008))
                {
                    double radian = GetProjectedTwistAngle(out1Conn.CoordinateSystem.BasisZ, out2Conn.CoordinateSystem.BasisZ, (-1.0) * connmax.CoordinateSystem.BasisZ);
                    hyrotateFI.RotateElem(ret_fi, temp_point, v, radian * 180 / Math.PI);
                    doc.Regenerate();
                    i++;
                    if (i > 10) break;
                }
                //生成三通
                connmin.ConnectTo(mainconn);//先连接三通管件的主管件  
                IList<Autodesk.Revit.DB.Plumbing.Pipe> pipesreducer = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                pipesreducer.Add(p0.Piping);    
                pipesreducer.Add(p11.Piping);  
                pipeConnManage.SetPipeReduceFitting(pipesreducer);
                // Exact radius equality decides between a direct join and a transition fitting.
                if (connmin1.Radius ==out1Conn.Radius) //生成重心
                {
                    connmin1.ConnectTo(out1Conn);
                }
                else
                {
                    //当风管尺寸不同的时候调用此功能完成重心的生成，并且删除一个风管的附着构建,不对重心接头的位置进行控制，因为这时候重心接头已经和三通的管件连接在一起不需要再控制
                    Autodesk.Revit.DB.Plumbing.Pipe pt = null;
                     // The temporary stub gives the transition fitting a free connector at the
                     // tee's out end and is deleted once the transition exists.
                     Connector c_conn_noconn = CreateStubPipe(p0.Piping, out1Conn, ref pt);
                    FamilyInstance temp_fis = doc.Create.NewTransitionFitting(c_conn_noconn, connmin1);
                    RevitDocumentExtension.DeleteElement(doc, pt);
                    doc.Regenerate();
                    //连接偏心重力接头的连接件必须进行大小重管的连接件来生成
                    Connector c_out = FindOppositeConnector(ret_fi, connmin1);
                    Connector c_in = FindOppositeConnector(temp_fis, out1Conn);
                    if (c_out != null && c_in != null)
                    {
                        c_out.ConnectTo(c_in);
                    }
                }
                connmax.ConnectTo(out2Conn);//连接三通管件的支管
                //***设置图形保证连接所生成的管体和风管一致
                hyrotateFI.MovePiping(p0.Piping);
                hyrotateFI.MovePiping(p2.Piping);
                hyrotateFI.MovePiping(p11.Piping);

                doc.Regenerate();

            }
            catch (System.Exception Ex)
            {
                ret_fi = null;
                throw Ex;
            }
            // A full pass returns the placed fitting, now joined to the run pipes and the branch.
            return ret_fi;
        }

        /// <summary>
        /// 获取向量之间的夹角
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetProjectedTwistAngle(XYZ EndPoint, XYZ StartPoint, XYZ v)
        {
            // EndPoint acts as the twist axis, the out connector's direction in the callers, and
            // the other two vectors are compared in the plane across it.
            double Angle = WelviVio.Revit.BradaDor.GetTwoVectorAngle(EndPoint, StartPoint, EndPoint.CrossProduct(StartPoint));
            // For unit vectors E and S at angle θ, S/cosθ − E has zero dot product with E, so it
            // is the part of S across E scaled by 1/cosθ; for example E=(1,0,0), S=(0.6,0.8,0)
            // gives S/0.6 − E = (0,1.333,0).
            XYZ projectedStart = (1 / Math.Cos(Angle)) * StartPoint - EndPoint;
            double angleToV = WelviVio.Revit.BradaDor.GetTwoVectorAngle(EndPoint, v, EndPoint.CrossProduct(v));
            // Scales v by 1/cos(angleToV) in the same way, so only its part across EndPoint
            // remains.
            XYZ projectedV = (1 / Math.Cos(angleToV)) * v - EndPoint;
            // The result is the angle about EndPoint from the projected StartPoint to the
            // projected v; callers pass the side connector direction and the reversed branch
            // direction, so it is how far the tee must twist.
            return WelviVio.Revit.BradaDor.GetTwoVectorAngle(projectedStart, projectedV, projectedStart.CrossProduct(projectedV));
        }

        #endregion


    }
}
