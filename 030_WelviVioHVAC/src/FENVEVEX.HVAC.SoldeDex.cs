/*
 * Helpers of SoldeDex for pipes and ducts: reading sizes, copying parameter values from one pipe
 * to another, and deciding whether two pipes can be connected. CheckPipingsAngleOrCanConnect calls
 * GetConnectorOrigin to find the free end of the second pipe. It then measures the angle at that
 * end between the second pipe's run and the first pipe, and may add a short stub pipe joined by an
 * elbow. CopyParameters and the stub creation change the document, so they need an open
 * transaction.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using WelviVio.LIB; 

namespace WelviVio.HVAC
{     
    public partial class SoldeDex
    { 

        /// <summary>
        /// 获取管道直径
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetPipeDiameter2(Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            // The value is read in Revit's internal length unit, feet.
            return pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
        }
        /// <summary>
        /// 获取风管尺寸 - duct对象的直径/宽度/高度  如果是矩形风管获取的尺寸为高
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetDuctDiameterOrHeight(Duct duct)
        { 
            double s = 0;
            // The shape of the start connector decides the size: Round gives Diameter, and every
            // other shape gives Height.
            if (new HYPiping<Duct>(duct).StartConnector.Connector.Shape == ConnectorSharp.Round)
            {
                s = duct.Diameter;
            }
            else
            {
                s = duct.Height;
            }
            return s;
        }
        /// <summary>
        /// 获取风管尺寸 - duct对象的直径/宽度/高度  如果是矩形风管获取的尺寸为宽
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetDuctDiameterOrWidth(Duct duct)
        { 
            double s = 0;
            // The same shape test as GetDuctDiameterOrHeight, but non-round ducts give Width.
            if (new HYPiping<Duct>(duct).StartConnector.Connector.Shape == ConnectorSharp.Round)
            {
                s = duct.Diameter;
            }
            else
            {
                s = duct.Width;
            }
            return s;
        } 

        /// <summary>
        /// 赋值参数
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="doc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyParameters(Pipe source, Pipe target, Autodesk.Revit.DB.Document doc)
        {
            // All writes are grouped in one subtransaction, so an error on commit can roll back
            // every write at once.
            SubTransaction subTransaction = new SubTransaction(doc);
            subTransaction.Start();
            foreach (Autodesk.Revit.DB.Parameter param in target.Parameters)
            {
                switch (param.StorageType)
                {
                    case StorageType.Double:
                        // The parameter with this built-in id is never copied.
                        if (param.Id.IntegerValue != -1114132)
                        {
                            if (!param.IsReadOnly)
                            {
                                // The source value is read by the target's Definition, so the
                                // source pipe must have a parameter with that definition.
                                param.Set(source.GetParameter(param.Definition).AsDouble());
                            }
                        }
                        break;
                    case StorageType.ElementId:
                        // The returned value is not used.
                        param.AsElementId();
                        if (!param.IsReadOnly)
                        {
                            param.Set(source.GetParameter(param.Definition).AsElementId());
                        }
                        break;
                    case StorageType.Integer:
                        if (!param.IsReadOnly)
                        {
                            param.Set(source.GetParameter(param.Definition).AsInteger());
                        }
                        break;
                    case StorageType.String:
                        // String values are copied only for shared parameters; built-in string
                        // parameters are left as they are.
                        if (!param.IsReadOnly && param.IsShared)
                        {
                            param.Set(source.GetParameter(param.Definition).AsString());
                        }
                        break;
                }

            }
            if (subTransaction.Commit() == TransactionStatus.Error)
            {
                subTransaction.RollBack();
            }
        }

        /// <summary>
        /// 检查两条管道的夹角，必要时从第二条管道的开放端新建一段管道并用弯头连接
        /// </summary>
        /// <param name="hyPipe"></param>
        /// <param name="hyPipe1"></param>
        /// <param name="doc"></param>
        /// <param name="canConn"></param> 
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HYPiping<Pipe>
            CheckPipingsAngleOrCanConnect(HYPiping<Pipe> hyPipe,
            HYPiping<Pipe> hyPipe1, Document doc, ref bool canConn)
        {
            // Parallel pipes can be connected directly, so no stub is created.
            if (hyPipe.IsParallel(hyPipe1.Piping))
            {
                canConn = true;
                return hyPipe1;
            }
            // p is the origin of the last unused connector enumerated on the second pipe, its open
            // end.
            var p = GetConnectorOrigin( hyPipe1.Piping.ConnectorManager.UnusedConnectors );

            // p1 is the other end of the second pipe, so p1 - p points from the open end back
            // along the pipe.
            var p1 = hyPipe1.EndConnector.Origin;
            if (p1.IsAlmostEqualTo(p))
                p1 = hyPipe1.StartConnector.Origin; 

            // p2 is p projected onto the first pipe and then moved to p's elevation, so the
            // direction p2 - p is horizontal.
            var p2 = hyPipe.GetProject(p, true);
            p2 = new XYZ(p2.X, p2.Y, p.Z); 
            var angle = (p2 - p).AngleTo(p1 - p);

            // AngleTo gives radians in 0..π. An angle within 0.1° of 180°, for example π exactly,
            // means the first pipe lies straight ahead of the open end.
            if (Math.Abs(180 - (angle / Math.PI) * 180) < 0.1)
            {
                canConn = true;
                return hyPipe1;
            }
            // Below about 90°, for example 45°, the first pipe lies back over the second pipe's
            // body, so canConn is false and no stub is built.
            if ((angle / Math.PI) * 180 >= 0 && (angle / Math.PI) * 180 < 89.9999998)
            {
                canConn = false;
                return hyPipe1;
            }
            canConn = true;
            // For angles from about 90° to 179.9°, p3 is ten diameters from p toward the first
            // pipe; for example, a 0.1 ft diameter gives a 1 ft stub.
            XYZ p3 = p + hyPipe1.GetDiameter() * (p2 - p).Normalize() * 10;
            Autodesk.Revit.DB.Plumbing.Pipe pipe = BradaDor.NewPipe(hyPipe1.Piping, p, p3 );
            doc.Regenerate();
            //微调一点 让生成可见的管件
            ElementTransformUtils.MoveElement(doc, pipe.Id, new XYZ(0.00001, 0.00001, 0.00001));
            // The two moves cancel out, so the stub ends where it started.
            ElementTransformUtils.MoveElement(doc, pipe.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));
            doc.Regenerate();  
            var h1 = new HYPiping<Pipe>( pipe ); 
            // The elbow joins the connectors of the two pipes that are nearest p, the shared end.
            doc.Create.NewElbowFitting(hyPipe1.GetCloseConnector(p, false), h1.GetCloseConnector(p, false)); 
            // The stub becomes the piece that the caller goes on to connect to the first pipe.
            return new HYPiping<Pipe>(pipe );
        }


        /// <summary>
        /// Returns the origin of the last connector enumerated, or null when the set is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetConnectorOrigin(ConnectorSet cs)
        {
            XYZ res = null;
            foreach (var c in cs)
            {
                res = (c as Connector).Origin; 
            }
            return res;
        }
    }



}
