/*
 * Joins four pipes with a cross (four-way) fitting inside a Revit sub-transaction, and reports why
 * through connMSG whenever it gives up. Pipes 1 and 3 must intersect; each of legs 2 and 4 comes
 * either from splitting pipe 1 or 3 at that point, when the same pipe is passed twice, or from a
 * separate pipe that passes the on-line check. The fitting is created only if all four connectors
 * nearest the intersection are free and the legs of pipes 1 and 3 are perpendicular. A private
 * helper picks one end point of an MEP curve by its distance to a given point.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using WelviVio;
using WelviVio.Revit;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewCrossFitting(IList<Pipe> pipes, IList<XYZ> xyzs, ref System.String connMSG)
        {
            FamilyInstance newCrossFit = null;

            // Declared outside the try so the finally block can roll back whatever was started.
            SubTransaction st = null;
            try
            {
                // This returns before the sub-transaction starts, so there is nothing to roll
                // back; xyzs is not count-checked and needs at least four entries, or the indexing
                // below throws.
                if (pipes.Count != 4)
                {
                    connMSG = "请选择4个水管和XYZ数组，每个管对应一个交点！";
                    return null;
                }
                Document doc = pipes[0].Document;
                // Each pipe is paired with the point at the same index.
                WelviVio.Revit.HYPiping<Pipe> HYPiping1 = new WelviVio.Revit.HYPiping<Pipe>(pipes[0], xyzs[0]);
                WelviVio.Revit.HYPiping<Pipe> HYPiping2 = new WelviVio.Revit.HYPiping<Pipe>(pipes[1], xyzs[1]);
                WelviVio.Revit.HYPiping<Pipe> HYPiping3 = new WelviVio.Revit.HYPiping<Pipe>(pipes[2], xyzs[2]);
                WelviVio.Revit.HYPiping<Pipe> HYPiping4 = new WelviVio.Revit.HYPiping<Pipe>(pipes[3], xyzs[3]);

                // These stay null unless a leg is found, and a null leg leads to the final "not in
                // the middle" message.
                WelviVio.Revit.HYPiping<Pipe> hyPipe2 = null; WelviVio.Revit.HYPiping<Pipe> hyPipe4 = null;

                st = new SubTransaction(doc);
                st.Start();
                //1、先获取交点
                XYZ intersection13 = HYPiping1.IntersectionPoint(HYPiping3.Piping, 0.001);

                // Returning inside the try still runs the finally block, which rolls back because
                // the status is not Committed.
                if (intersection13 == null)
                {
                    connMSG = "管道一(第一根)与管中心不相交，需先删除原有管道，缩短管长到直接相交，执行后再重做三通！";
                    return newCrossFit;
                }

                //2、再切分管道
                if (HYPiping1.Piping.UniqueId == HYPiping2.Piping.UniqueId)
                {
                    // When the same pipe is given as both first and second, it is split at the
                    // intersection and element [1] of the result becomes the second leg.
                    hyPipe2 = new WelviVio.Revit.HYPiping<Pipe>(HYPiping1.Separate(intersection13)[1], xyzs[1]);
                }
                else
                {
                    // A distinct second pipe is used only if IsPipingOnLine accepts it; otherwise
                    // hyPipe2 stays null.
                    if (HYPiping1.IsPipingOnLine(HYPiping2.Piping))
                    {
                        hyPipe2 = new WelviVio.Revit.HYPiping<Pipe>(HYPiping2.Piping, xyzs[1]);
                    }
                }

                if (HYPiping3.Piping.UniqueId == HYPiping4.Piping.UniqueId)
                {
                    hyPipe4 = new WelviVio.Revit.HYPiping<Pipe>(HYPiping3.Separate(intersection13)[1], xyzs[3]);
                }
                else
                {
                    if (HYPiping3.IsPipingOnLine(HYPiping4.Piping))
                    {
                        hyPipe4 = new WelviVio.Revit.HYPiping<Pipe>(HYPiping4.Piping, xyzs[3]);
                    }
                }

                // This re-checks the leg against pipe 1, including a piece produced by the split
                // above.
                if (hyPipe2 != null && !HYPiping1.IsPipingOnLine(hyPipe2.Piping))
                {
                    connMSG = "请选择第二根管不在第一根管管中心线上的管，管的个数只能是2根！";
                    return newCrossFit;
                }
                if (hyPipe4 != null && !HYPiping3.IsPipingOnLine(hyPipe4.Piping))
                {
                    connMSG = "请选择第四根管不在不在第三根管管中心线上的管，管的个数只能是4根！";
                    return newCrossFit;
                }

                //3、创建四通
                if (hyPipe2 != null && hyPipe4 != null)
                {
                    //4个连接件相对交点的连接件
                    Connector conn1 = HYPiping1.GetAppropriateConnector(intersection13);
                    Connector mConn2 = hyPipe2.GetAppropriateConnector(intersection13);
                    Connector conn3 = HYPiping3.GetAppropriateConnector(intersection13);
                    Connector mConn4 = hyPipe4.GetAppropriateConnector(intersection13);
                    // All four connectors must exist and be unconnected, otherwise the fitting is
                    // not attempted.
                    if (conn1 != null && !conn1.IsConnected && mConn2 != null && !mConn2.IsConnected && conn3 != null && !conn3.IsConnected && mConn4 != null && !mConn4.IsConnected)
                    {
                        // The connector Z axes give the directions of the two legs at the
                        // intersection.
                        XYZ vector11 = conn1.CoordinateSystem.BasisZ;
                        XYZ vector13 = conn3.CoordinateSystem.BasisZ;
                        XYZ vector1V31 = vector11.CrossProduct(vector13);
                        // The angle, measured with the cross product as reference normal, must
                        // equal π/2 within 1e-5 rad; e.g. 1.5708 differs from 1.5707963 by about
                        // 3.7e-6 and passes.
                        if (Math.Abs(BradaDor.GetTwoVectorAngle(vector11, vector13, vector1V31) - Math.PI / 2) > 0.00001)
                        {
                            connMSG = "不是竖向连接！";
                            return newCrossFit;
                        }
                        //使用NewCrossFitting创建四通
                        newCrossFit = doc.Create.NewCrossFitting(conn1, mConn2, conn3, mConn4);
                    }
                    else
                    {
                        connMSG = "管道交点连接状态不适合创建四通！";
                        return newCrossFit;
                    }
                }
                else
                {
                    connMSG = "管道选中一根或者多根管不在管线中间！";
                    return newCrossFit;
                }
                // Commit is reached only on the success path, so every other exit leaves the
                // sub-transaction uncommitted.
                st.Commit();
                return newCrossFit;
            }
            catch (Exception ex)
            {
                newCrossFit = null;
                throw ex;
            }
            finally
            {
                // This rolls back on early returns and on exceptions alike, since only the success
                // path commits.
                if (st != null && TransactionStatus.Committed != st.GetStatus())
                {
                    st.RollBack();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetNearerEndPoint(MEPCurve mEPCurve, XYZ OtherPoint)
        {
            XYZ endPointSelected = null;
            // The element's location is treated as a LocationCurve, so the element must be
            // curve-based.
            LocationCurve lcTemp = mEPCurve.Location as LocationCurve;
            XYZ firstPntTemp = lcTemp.Curve.GetEndPoint(0);
            XYZ secondPntTemp = lcTemp.Curve.GetEndPoint(1);
            double distance1E = OtherPoint.DistanceTo(firstPntTemp);
            double distance2E = OtherPoint.DistanceTo(secondPntTemp);
            // End 0 is chosen only when it lies strictly farther from OtherPoint than end 1; on a
            // tie, or when end 0 is closer, end 1 is returned.
            if (distance1E > distance2E)
            {
                endPointSelected = firstPntTemp;
            }
            else
            {
                endPointSelected = secondPntTemp;
            }
            return endPointSelected;
        }


    }
}
