/*
 * Builds pipe fittings between two Revit pipes through the document's creation API: single elbows,
 * reducing transitions, and two-elbow links that add a new pipe between the pair. Each method
 * works on pipes[0] and pipes[1] and wraps them in HYPiping objects to pick the connectors to
 * join. It then checks geometry, diameter or free connectors, as each case needs, before calling
 * NewElbowFitting or NewTransitionFitting. Overloads with a ref connMSG mostly report a refused
 * case by setting a string-table message and returning null, while the others throw. Methods that
 * add a pipe do so inside a SubTransaction that the finally block rolls back unless Commit was
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// 创建弯通
        /// </summary>
        /// <param name="pipes">管道集合</param>
        /// <param name="xyzs">管路延长点集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewElbowFitting(IList<Pipe> pipes, IList<XYZ> xyzs, ref string connMSG)
        {
            // Stays null on every refused case, so a null result together with connMSG tells the
            // caller why no elbow was made.
            FamilyInstance fitting = null;

            try
            {
                // Only the first two pipes and the first two points are used; xyzs[i] goes with
                // pipes[i] when the HYPiping objects are built below.
                if (pipes.Count < 2 || xyzs.Count < 2)
                {
                    connMSG = StringTable.Decryptor.GetString(5002);
                    return fitting;
                }

                Document doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0], xyzs[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1], xyzs[1]);

                // The meeting point of the two pipings, found within a 0.001 tolerance, drives
                // both the connector choice and the elbow, so a null result stops here.
                XYZ interPnt = hYPiping0.IntersectionPoint(hYPiping1.Piping, 0.001);

                if (interPnt == null)
                {
                    connMSG = StringTable.Decryptor.GetString(5032);
                    return fitting;
                }

                // An elbow needs one connector from each pipe, each chosen with respect to the
                // same intersection point.
                Connector connector0 = hYPiping0.GetAppropriateConnector(interPnt);
                Connector connector1 = hYPiping1.GetAppropriateConnector(interPnt);

                if (connector0 == null || connector1 == null)
                {
                    connMSG = StringTable.Decryptor.GetString(5082);
                    return fitting;
                }

                // BasisZ is the direction each connector faces out of its pipe end, so the angle
                // below is measured between the two outward directions, not between the pipe
                // bodies.
                XYZ axis0 = connector0.CoordinateSystem.BasisZ;
                XYZ axis1 = connector1.CoordinateSystem.BasisZ;

                // The normal passed is the normalized cross product of the two axes, and the
                // radian result is turned into degrees. Worked: axes (1,0,0) and (0,-1,0), the
                // ends of a square corner, lie 90 degrees apart and pass; axes (1,0,0) and
                // (-0.999,0.044,0) lie about 177.5 degrees apart.
                double angle = BradaDor.GetTwoVectorAngle(axis0, axis1, axis0.CrossProduct(axis1).Normalize()) * 180 / Math.PI;

                // Below 90 degrees the outward axes point more alike than apart, meaning the pipes
                // would need a turn sharper than a right angle; that case is refused.
                if (angle < 90)
                {
                    connMSG = StringTable.Decryptor.GetString(5106);
                    return fitting;
                }

                // Between 175 and 180 degrees the pipes are nearly in line, a turn of under 5
                // degrees, which gets its own message.
                if (angle > 175 && angle < 180)
                {
                    connMSG = StringTable.Decryptor.GetString(5140);
                    return fitting;
                }

                // Exactly 180 means opposite outward axes, so the pipes lie in one straight line;
                // only an exact floating-point 180 reaches this branch.
                if (angle == 180)
                {
                    connMSG = StringTable.Decryptor.GetString(5176);
                    return fitting;
                }

                // Connection state is tested last, after all geometry checks; an elbow is only
                // requested when both chosen ends are free.
                if (connector0.IsConnected || connector1.IsConnected)
                {
                    connMSG = StringTable.Decryptor.GetString(5252);
                    return fitting;
                }

                // The document picks the elbow type itself here; the named overload below replaces
                // the Symbol afterwards.
                fitting = doc.Create.NewElbowFitting(connector0, connector1);
                return fitting;
            }
            catch (Exception ex)
            {
                fitting = null;
                throw ex;
            }
        }

        /// <summary>
        /// 创建弯头
        /// </summary>
        /// <param name="pipes">管道集合</param>
        /// <param name="xyzs">管路延长点集合</param>
        /// <param name="elbowName">族类型名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewElbowFitting(IList<Pipe> pipes, IList<XYZ> xyzs, string elbowName, ref string connMSG)
        {
            FamilyInstance fitting = null;

            try
            {
                if (pipes.Count < 2 || xyzs.Count < 2)
                {
                    connMSG = StringTable.Decryptor.GetString(5002);
                    return fitting;
                }

                Document doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0], xyzs[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1], xyzs[1]);

                XYZ interPnt = hYPiping0.IntersectionPoint(hYPiping1.Piping, 0.001);

                if (interPnt == null)
                {
                    connMSG = StringTable.Decryptor.GetString(5032);
                    return fitting;
                }

                Connector connector0 = hYPiping0.GetAppropriateConnector(interPnt);
                Connector connector1 = hYPiping1.GetAppropriateConnector(interPnt);

                if (connector0 == null || connector1 == null)
                {
                    connMSG = StringTable.Decryptor.GetString(5082);
                    return fitting;
                }

                XYZ axis0 = connector0.CoordinateSystem.BasisZ;
                XYZ axis1 = connector1.CoordinateSystem.BasisZ;

                double angle = BradaDor.GetTwoVectorAngle(axis0, axis1, axis0.CrossProduct(axis1).Normalize()) * 180 / Math.PI;

                if (angle < 90)
                {
                    connMSG = StringTable.Decryptor.GetString(5106);
                    return fitting;
                }

                if (angle > 175 && angle < 180)
                {
                    connMSG = StringTable.Decryptor.GetString(5140);
                    return fitting;
                }

                if (angle == 180)
                {
                    connMSG = StringTable.Decryptor.GetString(5176);
                    return fitting;
                }

                if (connector0.IsConnected || connector1.IsConnected)
                {
                    connMSG = StringTable.Decryptor.GetString(5252);
                    return fitting;
                }

                // The checks up to here match the overload above; from here the family name
                // decides what is built.
                HVAC.ConnectPipeManage manage = new ConnectPipeManage();
                // An empty or null name hands both pipes to NewSomeConnect and returns null
                // whatever that call does, so null alone does not mean failure here.
                if (string.IsNullOrEmpty(elbowName))
                {
                    this.NewSomeConnect(pipes);
                    return null;
                }

                // connMSG is tested right after the lookup, so callers pass it in empty; any
                // message left in it stops the method before an elbow is made.
                FamilySymbol elbowFamilySymbol = manage.GetFamilySymbolByName(elbowName, doc, ref connMSG);
                if (!string.IsNullOrEmpty(connMSG))
                {
                    return fitting;
                }

                // A null symbol with no message leaves fitting null and nothing is created.
                if (elbowFamilySymbol != null)
                {
                    // The elbow is made with the document's default type first and then switched
                    // to the named symbol.
                    fitting = doc.Create.NewElbowFitting(connector0, connector1);
                    fitting.Symbol = elbowFamilySymbol;
                }

                return fitting;
            }
            catch (Exception ex)
            {
                // The original exception is dropped; the caller receives a new Exception holding
                // only a string-table message.
                ex.ToString();
                fitting = null;
                throw new Exception(StringTable.Decryptor.GetString(5290));
            }
        }

        /// <summary>
        /// 创建变径，常见于点击生成Transition按钮生成
        /// </summary>
        /// <param name="pipes">管道集合</param>
        /// <param name="beReginerate"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewTransitionFitting(IList<Pipe> pipes, int beReginerate = 1)
        {
            bool resultFlag = false;

            try
            {
                // Fewer than two pipes throws ArgumentNullException with string-table texts, which
                // the catch below rethrows.
                if (pipes.Count < 2)
                {
                    throw new ArgumentNullException(StringTable.Decryptor.GetString(4398), StringTable.Decryptor.GetString(4410));
                }

                Document doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1]);

                IList<Connector> connectors = new List<Connector>();
                // The list assigned on the line above is replaced at once; index 0 is read as the
                // connector of pipes[0] and index 1 as that of pipes[1].
                connectors = hYPiping0.GetAppropriateConnector(pipes[1]);

                // All five conditions must hold; otherwise nothing is created and false is
                // returned without an exception. Equal radii are not tested in this overload.
                if (connectors.Count > 1 && connectors[0] != null && connectors[1] != null && !connectors[0].IsConnected && !connectors[1].IsConnected)
                {
                    doc.Create.NewTransitionFitting(connectors[0], connectors[1]);
                    resultFlag = true;
                }

                // Any value other than 1 skips Regenerate, letting a caller that makes several
                // transitions regenerate once afterwards.
                if (beReginerate == 1)
                {
                    doc.Regenerate();
                }

                return resultFlag;
            }
            catch (Exception ex)
            {
                resultFlag = false;
                throw ex;
            }
        }

        /// <summary>
        /// 创建变径，常见于点击生成Transition按钮生成
        /// </summary>
        /// <param name="pipes">管道集合</param>
        /// <param name="resultFlag"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTransitionFitting(IList<Pipe> pipes, bool resultFlag)
        {
            FamilyInstance fitting = null;

            try
            {
                if (pipes.Count < 2)
                {
                    throw new ArgumentNullException(StringTable.Decryptor.GetString(4398), StringTable.Decryptor.GetString(4410));
                }

                Document doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1]);

                IList<Connector> connectors = new List<Connector>();
                connectors = hYPiping0.GetAppropriateConnector(pipes[1]);

                // Fewer than two connectors, or a missing or taken connector, each throw a
                // different string-table message; only the equal-radius case returns without an
                // exception.
                if (connectors.Count > 1)
                {
                    if (connectors[0] != null && connectors[1] != null && !connectors[0].IsConnected && !connectors[1].IsConnected)
                    {
                        // Equal radii mean no size change, so null is returned and no fitting is
                        // made.
                        if (connectors[0].Radius == connectors[1].Radius)
                        {
                            return null;
                        }

                        fitting = doc.Create.NewTransitionFitting(connectors[0], connectors[1]);
                    }
                    else
                    {
                        throw new Exception(StringTable.Decryptor.GetString(4986));
                    }
                }
                else
                {
                    throw new Exception(StringTable.Decryptor.GetString(5338));
                }

                return fitting;
            }
            catch (Exception ex)
            {
                fitting = null;
                throw ex;
            }
        }

        /// <summary>
        /// 创建变径，常见于点击生成Transition按钮生成
        /// </summary>
        /// <param name="pipes">管路集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTransitionFitting(IList<Pipe> pipes, ref string connMSG)
        {
            FamilyInstance fitting = null;

            try
            {
                // Exactly two pipes are required here, not at least two as in the overloads above.
                if (pipes.Count != 2)
                {
                    connMSG = StringTable.Decryptor.GetString(5356);
                    return fitting;
                }

                Document doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1]);

                // Diameters are compared exactly; equal sizes need no reducer, so the method stops
                // with a message before any connector lookup.
                if (hYPiping0.GetDiameter() == hYPiping1.GetDiameter())
                {
                    connMSG = StringTable.Decryptor.GetString(5392);
                    return fitting;
                }

                // A transition only joins pipes that are parallel and on one line; parallel but
                // offset pipes are refused here, and those are the ones NewBackFitting accepts.
                if (!hYPiping0.IsParallel(hYPiping1.Piping) || !hYPiping0.IsPipingOnLine(hYPiping1.Piping))
                {
                    connMSG = StringTable.Decryptor.GetString(5432);
                    return fitting;
                }

                IList<Connector> connectors = new List<Connector>();
                connectors = hYPiping0.GetAppropriateConnector(pipes[1]);

                if (connectors.Count > 1)
                {
                    if (connectors[0] != null && connectors[1] != null && !connectors[0].IsConnected && !connectors[1].IsConnected)
                    {
                        // This repeats the size test at connector level; when it trips, null comes
                        // back without setting connMSG.
                        if (connectors[0].Radius == connectors[1].Radius)
                        {
                            return null;
                        }

                        fitting = doc.Create.NewTransitionFitting(connectors[0], connectors[1]);
                    }
                    else
                    {
                        // Missing or taken ends are reported through connMSG rather than thrown,
                        // unlike the overload above.
                        connMSG = StringTable.Decryptor.GetString(4986);
                        return fitting;
                    }
                }
                else
                {
                    connMSG = StringTable.Decryptor.GetString(5338);
                    return fitting;
                }

                return fitting;
            }
            catch (Exception ex)
            {
                fitting = null;
                throw ex;
            }
        }

        /// <summary>
        /// 创建变径
        /// </summary>
        /// <param name="pipes">管路集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTransitionFitting(IList<Pipe> pipes, string fsName, ref string connMSG)
        {
            FamilyInstance fitting = null;

            try
            {
                if (pipes.Count != 2)
                {
                    connMSG = StringTable.Decryptor.GetString(5356);
                    return fitting;
                }

                Document doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1]);

                if (hYPiping0.GetDiameter() == hYPiping1.GetDiameter())
                {
                    connMSG = StringTable.Decryptor.GetString(5392);
                    return fitting;
                }

                if (!hYPiping0.IsParallel(hYPiping1.Piping) || !hYPiping0.IsPipingOnLine(hYPiping1.Piping))
                {
                    connMSG = StringTable.Decryptor.GetString(5432);
                    return fitting;
                }

                // Validation up to here matches the overload above; the family name is only looked
                // up after the geometry passes.
                HVAC.ConnectPipeManage manage = new ConnectPipeManage();
                // An empty name delegates to NewSomeConnect and returns null, as in the named
                // elbow overload.
                if (string.IsNullOrEmpty(fsName))
                {
                    this.NewSomeConnect(pipes);
                    return null;
                }

                // Unlike the named elbow overload, a message set by this lookup does not stop the
                // method; the connector checks below still run and may overwrite connMSG.
                FamilySymbol transitionFamilySymbol = manage.GetFamilySymbolByName(fsName, doc, ref connMSG);

                IList<Connector> connectors = new List<Connector>();
                connectors = hYPiping0.GetAppropriateConnector(pipes[1]);

                if (connectors.Count > 1)
                {
                    if (connectors[0] != null && connectors[1] != null && !connectors[0].IsConnected && !connectors[1].IsConnected)
                    {
                        if (connectors[0].Radius == connectors[1].Radius)
                        {
                            return null;
                        }

                        // With no symbol found, no transition is created and fitting stays null.
                        if (transitionFamilySymbol != null)
                        {
                            fitting = doc.Create.NewTransitionFitting(connectors[0], connectors[1]);
                            fitting.Symbol = transitionFamilySymbol;
                        }
                    }
                    else
                    {
                        connMSG = StringTable.Decryptor.GetString(4986);
                        return fitting;
                    }
                }
                else
                {
                    connMSG = StringTable.Decryptor.GetString(5338);
                    return fitting;
                }

                return fitting;
            }
            catch (Exception ex)
            {
                fitting = null;
                throw ex;
            }
        }

        /// <summary>
        /// 创建连接靠的近的垂直管路的水平弯
        /// </summary>
        /// <param name="pipes">管路集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewLHWFitting(IList<Pipe> pipes)
        {
            bool resultFlag = false;
            Document doc = null;
            SubTransaction subTransaction = null;

            try
            {
                if (pipes.Count < 2)
                {
                    throw new ArgumentNullException(StringTable.Decryptor.GetString(4398), StringTable.Decryptor.GetString(4410));
                }

                doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1]);

                // Everything after this point runs inside a sub-transaction; the finally block
                // rolls it back if Commit was not reached, which removes the bridging pipe when an
                // exception occurs.
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();

                IList<Connector> connectors = new List<Connector>();
                // The method relies on this list holding two entries; their origins become the two
                // ends of the new pipe.
                connectors = hYPiping0.GetAppropriateConnector(hYPiping1.Piping);

                // BradaDor.NewPipe is given pipes[0] and the two connector origins; the new pipe's
                // end connectors are then matched to those origins.
                HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(BradaDor.NewPipe(hYPiping0.Piping, connectors[0].Origin, connectors[1].Origin));

                Connector connector1 = null;
                Connector connector2 = null;
                Connector connector3 = null;
                Connector connector4 = null;

                // The new pipe's start may sit at either origin, so ends are paired by position:
                // the end on connectors[0]'s origin gets the first elbow, the other end the
                // second. Example: if the start lies at connectors[1]'s origin, the else branch
                // pairs connectors[0] with the end connector.
                if (connectors[0].Origin.IsAlmostEqualTo(hYPiping.StartConnector.Origin))
                {
                    connector1 = connectors[0];
                    connector2 = hYPiping.StartConnector.Connector;
                    connector3 = connectors[1];
                    connector4 = hYPiping.EndConnector.Connector;
                }
                else
                {
                    connector1 = connectors[0];
                    connector2 = hYPiping.EndConnector.Connector;
                    connector3 = connectors[1];
                    connector4 = hYPiping.StartConnector.Connector;
                }

                // Both elbows need all four connectors present and free; if any is taken, no elbow
                // is made and false is returned.
                if (connector1 != null && !connector1.IsConnected && connector2 != null && !connector2.IsConnected && connector3 != null && !connector3.IsConnected && connector4 != null && !connector4.IsConnected)
                {
                    doc.Create.NewElbowFitting(connector1, connector2);
                    doc.Create.NewElbowFitting(connector3, connector4);
                    resultFlag = true;
                }

                // Regenerate runs and the sub-transaction commits even when the elbows were
                // skipped, so in that case the bridging pipe stays in the model.
                doc.Regenerate();
                subTransaction.Commit();
                return resultFlag;
            }
            catch (Exception)
            {
                // Any failure, including the argument check, is replaced by one string-table
                // exception; the finally block then rolls back the sub-transaction if it had
                // started.
                resultFlag = false;
                throw new Exception(StringTable.Decryptor.GetString(4428));
            }
            finally
            {
                if (subTransaction != null)
                {
                    TransactionStatus curTransStatus;

                    curTransStatus = subTransaction.GetStatus();

                    // Any status other than Committed, as after a throw before Commit, leads to
                    // RollBack.
                    if (TransactionStatus.Committed != curTransStatus)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// 创建连接靠的近的垂直管路的水平弯
        /// </summary>
        /// <param name="pipes">管路集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<FamilyInstance> NewLHWFitting(IList<Pipe> pipes, bool resultFlag)
        {
            IList<FamilyInstance> fittings = new List<FamilyInstance>();

            Document doc = null;
            SubTransaction subTransaction = null;

            try
            {
                if (pipes.Count < 2)
                {
                    throw new ArgumentNullException(StringTable.Decryptor.GetString(4398), StringTable.Decryptor.GetString(4410));
                }

                doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1]);

                subTransaction = new SubTransaction(doc);
                subTransaction.Start();

                IList<Connector> connectors = new List<Connector>();
                connectors = hYPiping0.GetAppropriateConnector(hYPiping1.Piping);

                HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(BradaDor.NewPipe(hYPiping0.Piping, connectors[0].Origin, connectors[1].Origin));

                Connector connector1 = null;
                Connector connector2 = null;
                Connector connector3 = null;
                Connector connector4 = null;

                if (connectors[0].Origin.IsAlmostEqualTo(hYPiping.StartConnector.Origin))
                {
                    connector1 = connectors[0];
                    connector2 = hYPiping.StartConnector.Connector;
                    connector3 = connectors[1];
                    connector4 = hYPiping.EndConnector.Connector;
                }
                else
                {
                    connector1 = connectors[0];
                    connector2 = hYPiping.EndConnector.Connector;
                    connector3 = connectors[1];
                    connector4 = hYPiping.StartConnector.Connector;
                }

                // Here taken connectors throw instead of returning false, so the rollback removes
                // the bridging pipe; a committed result always has both elbows.
                if (connector1 != null && !connector1.IsConnected && connector2 != null && !connector2.IsConnected && connector3 != null && !connector3.IsConnected && connector4 != null && !connector4.IsConnected)
                {
                    fittings.Add(doc.Create.NewElbowFitting(connector1, connector2));
                    fittings.Add(doc.Create.NewElbowFitting(connector3, connector4));
                }
                else
                {
                    throw new Exception(StringTable.Decryptor.GetString(4986));
                }

                // Unlike the bool overload, no Regenerate is called before Commit.
                subTransaction.Commit();

                return fittings;
            }
            catch (Exception ex)
            {
                fittings = null;
                // The exception passes on unchanged to the caller after the finally block has
                // rolled back the sub-transaction.
                throw ex;
            }
            finally
            {
                if (subTransaction != null)
                {
                    TransactionStatus curTransStatus;

                    curTransStatus = subTransaction.GetStatus();

                    if (TransactionStatus.Committed != curTransStatus)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// 创建连接靠的近的垂直管路的返弯
        /// </summary>
        /// <param name="pipes">管路集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<FamilyInstance> NewBackFitting(IList<Pipe> pipes, ref string connMSG)
        {
            IList<FamilyInstance> fittings = new List<FamilyInstance>();

            Document doc = null;
            SubTransaction subTransaction = null;

            try
            {
                // Every refusal in this method returns null with connMSG set; those after the
                // sub-transaction starts are also rolled back by the finally block.
                if (pipes.Count != 2)
                {
                    connMSG = StringTable.Decryptor.GetString(5476);
                    return null;
                }

                doc = pipes[0].Document;

                HYPiping<Pipe> hYPiping0 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> hYPiping1 = new HYPiping<Pipe>(pipes[1]);

                // A return bend joins pipes that are parallel but offset: collinear pipes are
                // refused first, then non-parallel ones.
                if (hYPiping0.IsPipingOnLine(hYPiping1.Piping))
                {
                    connMSG = StringTable.Decryptor.GetString(5538);
                    return null;
                }

                if (!hYPiping0.IsParallel(hYPiping1.Piping))
                {
                    connMSG = StringTable.Decryptor.GetString(5582);
                    return null;
                }

                subTransaction = new SubTransaction(doc);
                subTransaction.Start();

                IList<Connector> hConnectors = new List<Connector>();
                hConnectors = hYPiping0.GetAppropriateConnector(hYPiping1.Piping);

                // hConnectors[0] is the chosen end of pipe 0 and hConnectors[1] that of pipe 1;
                // hconnector2 and hconnector4 are the opposite ends of each pipe, found by
                // comparing against the start connector.
                Connector hconnector1 = hConnectors[0];
                Connector hconnector2 = null;
                if (hConnectors[0].Origin.IsAlmostEqualTo(hYPiping0.StartConnector.Origin))
                {
                    hconnector2 = hYPiping0.EndConnector.Connector;
                }
                else
                {
                    hconnector2 = hYPiping0.StartConnector.Connector;
                }

                Connector hconnector3 = hConnectors[1];
                Connector hconnector4 = null;
                if (hConnectors[1].Origin.IsAlmostEqualTo(hYPiping1.StartConnector.Origin))
                {
                    hconnector4 = hYPiping1.EndConnector.Connector;
                }
                else
                {
                    hconnector4 = hYPiping1.StartConnector.Connector;
                }

                // vector0 points along pipe 0 toward its chosen end, vector1 along pipe 1 away
                // from its chosen end. Example: pipe 0 from (0,0,0) to (10,0,0) with chosen end
                // (10,0,0), pipe 1 from (12,2,0) to (20,2,0) with chosen end (12,2,0): both
                // vectors are (1,0,0).
                XYZ vector0 = hconnector1.Origin - hconnector2.Origin;
                vector0 = vector0.Normalize();

                XYZ vector1 = hconnector4.Origin - hconnector3.Origin;
                vector1 = vector1.Normalize();

                // The vectors match only when pipe 1 carries on in the direction pipe 0 is
                // heading; pipes running back alongside each other give opposite vectors and are
                // refused.
                if (!vector0.IsAlmostEqualTo(vector1))
                {
                    connMSG = StringTable.Decryptor.GetString(5644);
                    return null;
                }

                // Builds a direction at 45 degrees between pipe 0's outward axis and the offset
                // toward pipe 1. In the example the axis is (1,0,0), (2,2,0) crossed with it gives
                // (0,0,-1), normal is (0,1,0), and normal1 is (0.707,0.707,0).
                XYZ connLoaction = hconnector1.CoordinateSystem.BasisZ;
                XYZ vector2 = (hconnector3.Origin - hconnector1.Origin).CrossProduct(connLoaction).Normalize();
                XYZ normal = connLoaction.CrossProduct(vector2).Normalize();
                XYZ normal1 = connLoaction.Add(normal).Normalize();
                // A line of length 3 along that direction from pipe 0's end is tested against the
                // line through pipe 1's two ends at tolerance 0.0003; in the example both segments
                // share (12,2,0).
                Line newLine = Line.CreateBound(hconnector1.Origin, hconnector1.Origin + 3 * normal1);
                ObmeMex obmeMex = new ObmeMex(Line.CreateBound(hconnector3.Origin, hconnector4.Origin));
                XYZ interPnt = obmeMex.IntersectionPoint(newLine, 0.0003);

                // A null result stops the method with a message before any pipe is added.
                if (interPnt == null)
                {
                    connMSG = StringTable.Decryptor.GetString(5706);
                    return null;
                }

                // The crossing may not lie farther from pipe 0's end than pipe 1's far end does;
                // in the example 2.83 against about 10.2 passes.
                if (hconnector1.Origin.DistanceTo(interPnt) > hconnector1.Origin.DistanceTo(hconnector4.Origin))
                {
                    connMSG = StringTable.Decryptor.GetString(5758);
                    return null;
                }

                HVAC.ConnectPipeManage manage = new ConnectPipeManage();

                // The elbow family name is read and applied to both pipes inside the
                // sub-transaction, so a later refusal rolls back whatever this changed in the
                // document.
                string elbowName = manage.GetFamilySymbolName(HVAC.ConnectPipeStyle.Elbow);
                manage.SetPipeElbowFitting(pipes, elbowName);

                double d1 = hYPiping0.GetDiameter();
                double d2 = hYPiping1.GetDiameter();
                // dM is the larger diameter, and the offset from GetDistance must be at least 1.5
                // times it. Example: diameters 0.5 and 0.33 need a distance of 0.75 or more.
                double dM = d1 > d2 ? d1 : d2;

                if (hYPiping0.GetDistance(hYPiping1.Piping) < 1.5 * dM)
                {
                    connMSG = StringTable.Decryptor.GetString(5786);
                    return null;
                }

                // The 45-degree pipe runs from pipe 0's end to the crossing point and is built
                // from the smaller-diameter pipe: pipe 1 when d1 > d2, else pipe 0.
                HYPiping<Pipe> hYPipingT = new HYPiping<Pipe>(BradaDor.NewPipe(d1 > d2 ? hYPiping1.Piping : hYPiping0.Piping, hconnector1.Origin, interPnt));

                Connector connector1 = null;
                Connector connector2 = null;
                Connector connector3 = null;
                Connector connector4 = null;
                // Ends are paired by position as in NewLHWFitting: the end on hconnector1's origin
                // gets the first elbow, and the other end is joined to pipe 1's chosen end.
                if (hConnectors[0].Origin.IsAlmostEqualTo(hYPipingT.StartConnector.Origin))
                {
                    connector1 = hconnector1;
                    connector2 = hYPipingT.StartConnector.Connector;
                    connector3 = hconnector3;
                    connector4 = hYPipingT.EndConnector.Connector;
                }
                else
                {
                    connector1 = hconnector1;
                    connector2 = hYPipingT.EndConnector.Connector;
                    connector3 = hconnector3;
                    connector4 = hYPipingT.StartConnector.Connector;
                }

                if (connector1 != null && !connector1.IsConnected && connector2 != null && !connector2.IsConnected && connector3 != null && !connector3.IsConnected && connector4 != null && !connector4.IsConnected)
                {
                    fittings.Add(doc.Create.NewElbowFitting(connector1, connector2));
                    fittings.Add(doc.Create.NewElbowFitting(connector3, connector4));
                    // Once both elbows exist, both get the same symbol, looked up by the elbow
                    // name read earlier.
                    FamilySymbol familySymbol = manage.GetFamilySymbolByName(elbowName, doc, ref connMSG);
                    fittings[0].Symbol = familySymbol;
                    fittings[1].Symbol = familySymbol;
                }
                else
                {
                    // A taken connector returns null with a message; the finally block then rolls
                    // back the new pipe.
                    connMSG = StringTable.Decryptor.GetString(4986);
                    return null;
                }

                subTransaction.Commit();

                return fittings;
            }
            catch (Exception ex)
            {
                fittings = null;
                throw ex;
            }
            finally
            {
                if (subTransaction != null)
                {
                    TransactionStatus curTransStatus;

                    curTransStatus = subTransaction.GetStatus();

                    if (TransactionStatus.Committed != curTransStatus)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }
    }
}
