/*
 * Helpers for joining Revit pipes: attaching pipes to accessory instances, placing elbow fittings
 * where two pipes meet, and reshaping or splitting pipes around a shared intersection so they can
 * be rejoined. Most routines take the first two pipes of a list and find an intersection point
 * with the HYPiping and ObmeMex helpers. They then pick connectors or new end points relative to
 * that point, and BradaDor changes pipe ends, builds new pipes or splits them. CreatSlopPipe and
 * CreatConnPipe form a pair: the first disconnects pipes and records the neighbouring connectors,
 * and the second later reconnects those connectors to pipe ends found at matching positions. The
 * routines that edit the model need an open Revit transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// Builds a pipe that bridges two pipings near point, and hands back its end points through
        /// startPoint and endPoint. Each end lies offset along its own piping, on the side away
        /// from the other piping. Example: point at the origin, the second piping on the Y axis,
        /// and the first piping from (1,0,0) to (5,0,0). The end (5,0,0) is farther from line2 than
        /// the start, so slop1 becomes (1,0,0), and with offset 2 startPoint is (2,0,0).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Pipe CreatePipeBetweenConnectors(WelviVio.Revit.HYPiping<Pipe> firstPiping, WelviVio.Revit.HYPiping<Pipe> secondPiping, XYZ point, Pipe pipe, double offset, ref XYZ startPoint, ref XYZ endPoint)
        {
            WelviVio.Revit.ObmeMex line1 = new WelviVio.Revit.ObmeMex(firstPiping.StartConnector.Origin, firstPiping.EndConnector.Origin);
            WelviVio.Revit.ObmeMex line2 = new WelviVio.Revit.ObmeMex(secondPiping.StartConnector.Origin, secondPiping.EndConnector.Origin);

            // The default direction points from the end toward the start; it is kept when the end
            // is the nearer one to the other piping's line. In both branches the direction ends up
            // pointing away from the other piping.
            XYZ slop1 = (firstPiping.StartConnector.Origin - firstPiping.EndConnector.Origin).Normalize();
            if (line2.Line.Distance(firstPiping.EndConnector.Origin) > line2.Line.Distance(firstPiping.StartConnector.Origin))
            {
                slop1 = (firstPiping.EndConnector.Origin - firstPiping.StartConnector.Origin).Normalize();
            }

            // Same choice for the second piping, measured against the first piping's line.
            XYZ slop2 = (secondPiping.StartConnector.Origin - secondPiping.EndConnector.Origin).Normalize();
            if (line1.Line.Distance(secondPiping.EndConnector.Origin) > line1.Line.Distance(secondPiping.StartConnector.Origin))
            {
                slop2 = (secondPiping.EndConnector.Origin - secondPiping.StartConnector.Origin).Normalize();
            }

            // 根据偏移量计算出合适的点位置
            startPoint = point.Add(offset * slop1);
            // The new pipe comes from BradaDor.NewPipe, using pipe and the two offset points.
            endPoint = point.Add(offset * slop2);
            return WelviVio.Revit.BradaDor.NewPipe(pipe, startPoint, endPoint);
        }

        /// <summary>
        /// 为风管主管添加附件
        /// </summary>
        /// <param name="lldu">风管元素数组</param>
        /// <param name="intersectionPoint">两根风管的交叉点</param>
        /// <param name="fi">附件实例数组</param>
        /// <param name="doc">项目文</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NewDuctAccessory(List<WelviVio.Revit.HYPiping<Pipe>> lldu, XYZ intersectionPoint, ICollection<ElementId> fi, Document doc)
		{
			// At least two pipings are needed; only the first two are used.
			if (lldu.Count < 2)
			{
				throw new ArgumentNullException(StringTable.Decryptor.m9JtkDngqg(4918));
			}
			WelviVio.Revit.HYPiping<Pipe> ff = lldu[0];
			WelviVio.Revit.HYPiping<Pipe> ductf = lldu[1];
			WelviVio.Revit.ConnectHelper connectHelper = new WelviVio.Revit.ConnectHelper();
			// On each piping, the connector chosen is the one GetCloseConnector picks for the
			// intersection point; these are the ends that get joined to the accessories.
			Connector ductConnector = ff.GetCloseConnector(intersectionPoint, false);
			Connector ductConnector2 = ductf.GetCloseConnector(intersectionPoint, false);
			ConnectorSetIterator iterator = null;
			IList<Connector> lscon = new List<Connector>();
			// Gathers unconnected piping-domain connectors from every accessory instance, skipping
			// duplicates. Each id must resolve to a FamilyInstance, or the cast yields null and
			// the member access throws.
			if (fi.Count > 0)
			{
				foreach (ElementId id in fi)
				{
					iterator = (doc.GetElementById(id) as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
					int j = 0;
					while (iterator.MoveNext())
					{
						j++;
						Connector con = iterator.Current as Connector;
						if (con != null && !con.IsConnected && !lscon.Contains(con) && con.Domain == Domain.DomainPiping)
						{
							lscon.Add(con);
						}
						// j is counted before this test, so at most eleven connectors of each
						// instance are examined.
						if (j > 10)
						{
							break;
						}
					}
				}
			}
			// If fi is empty or no free piping connector was found, lscon is empty and
			// getthenearstConnector throws. Both lookups search the same list, so each piping end
			// is matched to whichever free accessory connector lies nearest to it.
			Connector conPiping = getthenearstConnector(ductConnector, lscon);
			Connector conAccessory = getthenearstConnector(ductConnector2, lscon);
			XYZ fitVec = null;
			// Direction from the second piping's end to the first piping's end, used only for the
			// nudges below.
			fitVec = (ductConnector.Origin - ductConnector2.Origin).Normalize();
			ductConnector.ConnectTo(conPiping);
			// The document is regenerated after each connection, so the second connection and the
			// moves see the updated model.
			doc.Regenerate();
			ductConnector2.ConnectTo(conAccessory);
			doc.Regenerate();
			// Each element is moved by 1E-06 along fitVec and then straight back, so positions end
			// where they started but the elements are moved after the new connections exist.
			ElementTransformUtils.MoveElements(doc, fi, fitVec * 1E-06);
			ElementTransformUtils.MoveElements(doc, fi, -1.0 * fitVec * 1E-06);
			ElementTransformUtils.MoveElement(doc, ductf.Piping.Id, fitVec * 1E-06);
			ElementTransformUtils.MoveElement(doc, ductf.Piping.Id, -1.0 * fitVec * 1E-06);
			doc.Regenerate();
		}

        /// <summary>
        /// Returns the connector whose origin is closest to conn's origin. Ties go to the first in
        /// list order: distances [3, 1, 1] return index 1. An empty list makes FindIndex return -1,
        /// and ElementAt then throws ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Connector getthenearstConnector(Connector conn, IList<Connector> connectors)
		{
			List<double> dis = new List<double>();
			foreach (Connector temp in connectors)
			{
				dis.Add(conn.Origin.DistanceTo(temp.Origin));
			}
			int v = dis.FindIndex(delegate(double distance)
			{
				return distance == dis.Min();
			});
			return connectors.ElementAt(v);
		}

        /// <summary>
        /// Places an elbow between the first two pipes when they meet within a 0.03 tolerance and
        /// both chosen connectors are free. Returns false, without an error, when there is no
        /// intersection or a connector is missing or already joined.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewElbowFitting(IList<Pipe> pipes, bool beReginerate = true)
		{
			bool iscreat = false;
			try
			{
				if (pipes.Count < 2)
				{
					throw new ArgumentNullException(StringTable.Decryptor.m9JtkDngqg(4398), StringTable.Decryptor.m9JtkDngqg(4410));
				}
				Document doc = pipes[0].Document;
				WelviVio.Revit.HYPiping<Pipe> fPiping = new WelviVio.Revit.HYPiping<Pipe>(pipes[0]);
				WelviVio.Revit.HYPiping<Pipe> ffPiping = new WelviVio.Revit.HYPiping<Pipe>(pipes[1]);
				XYZ int1 = fPiping.IntersectionPoint(ffPiping.Piping, 0.03);
				if (int1 != null)
				{
					Connector firstConn = null;
					Connector secondConn = null;
					// GetConnectorsByDiameter fills firstConn and secondConn for the intersection
					// point; either may stay null.
					GetConnectorsByDiameter(fPiping, ffPiping, int1, ref firstConn, ref secondConn);
					if (firstConn != null && secondConn != null && !firstConn.IsConnected && !secondConn.IsConnected)
					{
						doc.Create.NewElbowFitting(firstConn, secondConn);
						iscreat = true;
					}
				}
				// Callers placing several elbows can pass false and regenerate once at the end.
				if (beReginerate)
				{
					doc.Regenerate();
				}
				return iscreat;
			}
			catch (Exception)
			{
				iscreat = false;
				throw new Exception(StringTable.Decryptor.m9JtkDngqg(4428));
			}
		}

        /// <summary>
        /// Same as NewElbowFitting, except that each pipe's connector is simply the one nearest the
        /// intersection point, and the document is always regenerated.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewElbowFitting2(IList<Pipe> pipes)
		{
			bool iscreat = false;
			try
			{
				if (pipes.Count < 2)
				{
					throw new ArgumentNullException(StringTable.Decryptor.m9JtkDngqg(4398), StringTable.Decryptor.m9JtkDngqg(4410));
				}
				Document doc = pipes[0].Document;
				WelviVio.Revit.HYPiping<Pipe> fPiping = new WelviVio.Revit.HYPiping<Pipe>(pipes[0]);
				WelviVio.Revit.HYPiping<Pipe> ffPiping = new WelviVio.Revit.HYPiping<Pipe>(pipes[1]);
				XYZ int1 = fPiping.IntersectionPoint(ffPiping.Piping, 0.03);
				if (int1 != null)
				{
					Connector connector = fPiping.GetNearConnectorToPoint(int1);
					Connector connector2 = ffPiping.GetNearConnectorToPoint(int1);
					if (connector != null && connector2 != null && !connector.IsConnected && !connector2.IsConnected)
					{
						doc.Create.NewElbowFitting(connector, connector2);
						iscreat = true;
					}
				}
				doc.Regenerate();
				return iscreat;
			}
			catch (Exception)
			{
				iscreat = false;
				throw new Exception(StringTable.Decryptor.m9JtkDngqg(4428));
			}
		}

        /// <summary>
        /// Makes a pipe between the points that OnPipeIntersectionPoint gives for pnt on each of
        /// the first two pipes, then copies the first pipe's diameter onto it. pipes must hold at
        /// least two entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Pipe CreatVertailPipe(IList<Pipe> pipes, XYZ pnt)
		{
			XYZ int1 = OnPipeIntersectionPoint(pipes[0], pnt);
			XYZ int2 = OnPipeIntersectionPoint(pipes[1], pnt);
			Pipe newPipe = WelviVio.Revit.BradaDor.NewPipe(pipes[0], int1, int2);
			double dia1 = pipes[0].GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
			newPipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(dia1);
			return newPipe;
		}

        /// <summary>
        /// Moves one end of pipe to InterPnt and returns the pipe that BradaDor.ChangePipeSlop
        /// leaves in p1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Pipe GetNewPipe(Pipe pipe, XYZ InterPnt)
		{
			Pipe p1 = pipe;
			WelviVio.Revit.HYPiping<Pipe> pipe1 = new WelviVio.Revit.HYPiping<Pipe>(pipe);
			Connector conn1 = pipe1.StartConnector.Connector;
			Connector conn2 = pipe1.EndConnector.Connector;
			XYZ pnt1 = pipe1.StartConnector.Origin;
			XYZ pnt2 = pipe1.EndConnector.Origin;
			// With both ends free, the end nearer InterPnt moves: with the start at 0, the end at
			// 10 and InterPnt at 3 along the pipe, the start is replaced.
			if (!conn1.IsConnected && !conn2.IsConnected)
			{
				if (InterPnt.DistanceTo(pnt1) < InterPnt.DistanceTo(pnt2))
				{
					pnt1 = InterPnt;
				}
				else
				{
					pnt2 = InterPnt;
				}
			}
			else
			{
				// Otherwise a connected end is kept and the other end moves. When both ends are
				// connected this branch runs, so the end point moves.
				if (conn1.IsConnected)
				{
					pnt2 = InterPnt;
				}
				else if (conn2.IsConnected)
				{
					pnt1 = InterPnt;
				}
			}
			WelviVio.Revit.BradaDor.ChangePipeSlop(ref p1, pnt1, pnt2);
			return p1;
		}
        /// <summary>
        /// Detaches every connected connector of the given pipes and returns the partner
        /// connectors, one per detached connection. CreatConnPipe uses this list to reconnect after
        /// the pipes are reshaped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<Connector> CreatSlopPipe(IList<Pipe> pipes)
		{
			IList<Connector> listChangeConn = new List<Connector>();
			foreach (Pipe pipe in pipes)
			{
				foreach (Connector connector in pipe.ConnectorManager.Connectors)
				{
					if (connector.IsConnected)
					{
						Connector current = connector;
						Connector con2 = WelviVio.Revit.BradaDor.GetConnectConnector(current);
						current.DisconnectFrom(con2);
						listChangeConn.Add(con2);
					}
				}
			}
			return listChangeConn;
		}

        /// <summary>
        /// Reconnects each recorded connector to any connector of the given pipes at the same spot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreatConnPipe(IList<Connector> listConn, IList<Pipe> pipes)
		{
			foreach (Pipe pipe in pipes)
			{
				foreach (Connector conn1 in listConn)
				{
					foreach (Connector connector in pipe.ConnectorManager.Connectors)
					{
						if (conn1.Origin.IsAlmostEqualTo(connector.Origin))
						{
							conn1.ConnectTo(connector);
						}
						// The second test scales the whole origin vector, so its reach grows with
						// distance from the model origin. For example, (100,0,0) scaled by 0.99 is
						// (99,0,0) and matches a connector there, while near the origin only
						// almost-equal points match.
						if (conn1.Origin.Multiply(0.99).IsAlmostEqualTo(connector.Origin) || conn1.Origin.Multiply(1.001).IsAlmostEqualTo(connector.Origin))
						{
							conn1.ConnectTo(connector);
						}
					}
				}
			}
		}
        /// <summary>
        /// Reslopes two pipes so they meet at one raised or lowered corner. index picks the pipe
        /// whose slope sets the corner height, and resindex is the other of the first two. Any
        /// index other than 0 or 1 returns null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<Pipe> GetSlopElbowPipe(IList<Pipe> pipes, int index)
		{
			IList<Pipe> listElbowSlopPipes = new List<Pipe>();
			//如果目标不为1穿管或0穿管返回null
			if (index != 0 && index != 1)
			{
				return null;
			}
			Document doc = pipes[index].Document;
			IList<XYZ> pnts1 = WelviVio.Revit.BradaDor.GetElementEndPoint(pipes[index]);
			WelviVio.Revit.ObmeMex line1 = new WelviVio.Revit.ObmeMex(pnts1[0], pnts1[1]);
			int resindex = 0;
			if (index == 0)
			{
				resindex = 1;
			}
			IList<XYZ> slopes2 = WelviVio.Revit.BradaDor.GetElementEndPoint(pipes[resindex]);
			Line hLine1 = doc.CreatObmeMex(slopes2[0], slopes2[1], true);
			// The intersection comes from line1 and the line CreatObmeMex builds from the other
			// pipe's ends with the true flag.
			XYZ int1 = line1.IntersectionPoint(hLine1, true);
			IList<XYZ> pipePnts1 = WelviVio.Revit.BradaDor.OrderPipePoint(pipes[index], int1);
			IList<XYZ> pipePnts2 = WelviVio.Revit.BradaDor.OrderPipePoint(pipes[resindex], int1);
			// The corner keeps the intersection's X and Y, and its Z is set to the first ordered
			// point of the index pipe plus the slope value. Both pipes then run from their first
			// ordered point to this corner.
			double slopValue = WelviVio.Revit.BradaDor.GetSlopValue(pipePnts1[0], pipePnts1[1], int1);
			int1 = new XYZ(int1.X, int1.Y, pipePnts1[0].Z + slopValue);
			Pipe p1 = pipes[index];
			Pipe p2 = pipes[resindex];
			WelviVio.Revit.BradaDor.ChangePipeSlop(ref p1, pipePnts1[0], int1);
			WelviVio.Revit.BradaDor.ChangePipeSlop(ref p2, pipePnts2[0], int1);
			listElbowSlopPipes.Add(p1);
			listElbowSlopPipes.Add(p2);
			return listElbowSlopPipes;
		}

        /// <summary>
        /// Prepares a tee: pnt is where pipe1 meets the line built from pipe2's ends. The pipe that
        /// pnt lies on is split at its intersection point, and the other pipe is reshaped to end
        /// there. Returns null when pnt lies on neither pipe.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<Pipe> GetSlopTeePipe(IList<Pipe> pipes)
		{
			IList<Pipe> ps = new List<Pipe>();
			Pipe pipe = pipes[0];
			Pipe pipe2 = pipes[1];
			Document doc = pipe.Document;
			IList<XYZ> pipeEnds = WelviVio.Revit.BradaDor.GetElementEndPoint(pipe);
			WelviVio.Revit.ObmeMex line1 = new WelviVio.Revit.ObmeMex(pipeEnds[0], pipeEnds[1]);
			IList<XYZ> pipe2Ends = WelviVio.Revit.BradaDor.GetElementEndPoint(pipe2);
			WelviVio.Revit.ObmeMex line2 = new WelviVio.Revit.ObmeMex(pipe2Ends[0], pipe2Ends[1]);
			Line hLine1 = doc.CreatObmeMex(pipe2Ends[0], pipe2Ends[1], true);
			XYZ pnt = line1.IntersectionPoint(hLine1, true);
			bool beonendline1 = line1.IsPointOnLine(pnt);
			bool beonendline2 = line2.IsPointOnLine(pnt);
			XYZ int1 = null;
			IList<Pipe> tempps = new List<Pipe>();
			if (!beonendline1 && !beonendline2)
			{
				return null;
			}
			// When pnt is on pipe1, the list gets the reshaped pipe2 followed by the two pieces of
			// pipe1.
			if (beonendline1)
			{
				int1 = OnPipeIntersectionPoint(pipe, pnt);
				IList<XYZ> pipePnts2 = WelviVio.Revit.BradaDor.OrderPipePoint(pipe2, pnt);
				WelviVio.Revit.BradaDor.ChangePipeSlop(ref pipe2, pipePnts2[0], int1);
				ps.Add(pipe2);
				WelviVio.Revit.HYPiping<Pipe> pipeed1 = new WelviVio.Revit.HYPiping<Pipe>(pipe);
				tempps = pipeed1.Separate(int1);
				ps.Add(tempps[0]);
				ps.Add(tempps[1]);
			}
			// When pnt is on both lines, this block also runs and the list ends with six entries.
			if (beonendline2)
			{
				int1 = OnPipeIntersectionPoint(pipe2, pnt);
				IList<XYZ> pipePnts = WelviVio.Revit.BradaDor.OrderPipePoint(pipe, pnt);
				WelviVio.Revit.BradaDor.ChangePipeSlop(ref pipe, pipePnts[0], int1);
				ps.Add(pipe);
				WelviVio.Revit.HYPiping<Pipe> pipeed = new WelviVio.Revit.HYPiping<Pipe>(pipe2);
				tempps = pipeed.Separate(int1);
				ps.Add(tempps[0]);
				ps.Add(tempps[1]);
			}
			return ps;
		}

        /// <summary>
        /// Returns line.GetVertial(interPipe) for the line through the pipe's two curve points
        /// taken from BradaDor.GetElementCurve.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public XYZ OnPipeIntersectionPoint(Pipe pipe, XYZ interPipe)
		{
			XYZ startPoint = WelviVio.Revit.BradaDor.GetElementCurve(pipe, 0);
			XYZ endPoint = WelviVio.Revit.BradaDor.GetElementCurve(pipe, 1);
			WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(startPoint, endPoint);
			return line.GetVertial(interPipe);
		}
        /// <summary>
        /// Returns the largest diameter parameter in the list, or 0.0 for an empty list. For
        /// diameters 0.1, 0.25 and 0.2 the result is 0.25; the first pass only seeds maxdia with
        /// the first diameter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetMaxDiameter(IList<Pipe> listPipe)
		{
			double maxdia = 0.0;
			int num1 = 0;
			double dia1 = 0.0;
			foreach (Pipe temp in listPipe)
			{
				if (num1 == 0)
				{
					maxdia = temp.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
					num1++;
				}
				dia1 = temp.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
				maxdia = ((dia1 > maxdia) ? dia1 : maxdia);
			}
			return maxdia;
		}

        /// <summary>
        /// Prepares a four-way crossing: pipe2 is resloped toward the crossing point on pipe1, then
        /// both pipes are split there. The result holds pipe1's two pieces and then pipe2's two.
        /// index must be 0 or 1 (otherwise null), and null is also returned when the lines do not
        /// intersect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<Pipe> GetSlopFourPipe(IList<Pipe> pipes, int index)
		{
			IList<Pipe> ps = new List<Pipe>();
			if (index != 0 && index != 1)
			{
				return null;
			}
			int index2 = 0;
			if (index == 0)
			{
				index2 = 1;
			}
			Pipe pipe1 = pipes[index];
			Pipe pipe2 = pipes[index2];
			Document doc = pipe1.Document;
			IList<XYZ> pipe1Ends = WelviVio.Revit.BradaDor.GetElementEndPoint(pipe1);
			WelviVio.Revit.ObmeMex line1 = new WelviVio.Revit.ObmeMex(pipe1Ends[0], pipe1Ends[1]);
			IList<XYZ> pipe2Ends = WelviVio.Revit.BradaDor.GetElementEndPoint(pipe2);
			Line hLine1 = doc.CreatObmeMex(pipe2Ends[0], pipe2Ends[1], true);
			// Unlike the elbow and tee routines, this intersection call passes no extra flag.
			XYZ int1 = line1.IntersectionPoint(hLine1);
			if (int1 == null)
			{
				return null;
			}
			XYZ int2 = OnPipeIntersectionPoint(pipe1, int1);
			IList<XYZ> pipePnts2 = WelviVio.Revit.BradaDor.GetSlopPoint(pipe2, int2);
			WelviVio.Revit.BradaDor.ChangePipeSlop(ref pipe2, pipePnts2[0], pipePnts2[1]);
			IList<Pipe> tempps = new List<Pipe>();
			WelviVio.Revit.HYPiping<Pipe> pipeed = new WelviVio.Revit.HYPiping<Pipe>(pipe1);
			tempps = pipeed.Separate(int2);
			ps.Add(tempps[0]);
			ps.Add(tempps[1]);
			WelviVio.Revit.HYPiping<Pipe> pipeed2 = new WelviVio.Revit.HYPiping<Pipe>(pipe2);
			tempps = pipeed2.Separate(int2);
			ps.Add(tempps[0]);
			ps.Add(tempps[1]);
			return ps;
		}

        /// <summary>
        /// Classifies how the first two pipes relate and returns one of several fixed strings,
        /// writing the point used for the decision into pnt. The collinear and parallel cases
        /// return before pnt is touched. If no case matches, "" is returned and pnt is left null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetSlopConnStyle(IList<Pipe> pipes, ref XYZ pnt)
		{
			string s = "";
			Pipe pipe1 = pipes[0];
			Pipe pipe2 = pipes[1];
			Document doc = pipe1.Document;
			IList<XYZ> poi1 = WelviVio.Revit.BradaDor.GetElementEndPoint(pipe1);
			WelviVio.Revit.ObmeMex line1 = new WelviVio.Revit.ObmeMex(poi1[0], poi1[1]);
			Line l1 = doc.CreatObmeMex(poi1[0], poi1[1], true);
			IList<XYZ> poi2 = WelviVio.Revit.BradaDor.GetElementEndPoint(pipe2);
			WelviVio.Revit.ObmeMex line2 = new WelviVio.Revit.ObmeMex(poi2[0], poi2[1]);
			Line hLine1 = doc.CreatObmeMex(poi2[0], poi2[1], true);
			if (line1.IsLineOnLine(hLine1))
			{
				return StringTable.Decryptor.m9JtkDngqg(4946);
			}
			if (line1.IsParallel(hLine1, 0.0001))
			{
				return StringTable.Decryptor.m9JtkDngqg(4954);
			}
			// For the first intersection found: both pipes near their end gives the 4962 string,
			// one pipe near its end gives 4970, and neither gives 4978.
			pnt = line1.IntersectionPoint(hLine1);
			if (pnt != null)
			{
				if (line1.IsNearEndPoint(pnt) && line2.IsNearEndPoint(pnt))
				{
					return StringTable.Decryptor.m9JtkDngqg(4962);
				}
				if (line1.IsNearEndPoint(pnt) || line2.IsNearEndPoint(pnt))
				{
					return StringTable.Decryptor.m9JtkDngqg(4970);
				}
				return StringTable.Decryptor.m9JtkDngqg(4978);
			}
			// If that fails, intersections with one line extended are tried in turn, first from
			// line1 and then from line2. A hit near the extending line's end gives 4962, and any
			// other hit gives 4970.
			pnt = line1.IntersectionPoint(true, hLine1);
			if (pnt != null && line1.IsNearEndPoint(pnt))
			{
				return StringTable.Decryptor.m9JtkDngqg(4962);
			}
			if (pnt == null)
			{
				pnt = line2.IntersectionPoint(true, l1);
				if (pnt != null && line2.IsNearEndPoint(pnt))
				{
					return StringTable.Decryptor.m9JtkDngqg(4962);
				}
			}
			if (pnt != null)
			{
				return StringTable.Decryptor.m9JtkDngqg(4970);
			}
			// Last attempt is the same intersection call the elbow routine uses; a hit gives the
			// 4962 string.
			pnt = line1.IntersectionPoint(hLine1, true);
			if (pnt != null)
			{
				return StringTable.Decryptor.m9JtkDngqg(4962);
			}
			return s;
		}

        /// <summary>
        /// Creates an elbow between the first two pipes, each wrapped together with its matching
        /// point from xyzs, using a 0.001 intersection tolerance. Returns null when the pipes do
        /// not intersect. It throws when a connector is missing or already joined, and any
        /// exception reaches the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FamilyInstance NewElbowFitting(IList<Pipe> pipes, IList<XYZ> xyzs)
		{
			FamilyInstance elbow = null;
			try
			{
				if (pipes.Count < 2 || xyzs.Count < 2)
				{
					throw new ArgumentNullException(StringTable.Decryptor.m9JtkDngqg(4486), StringTable.Decryptor.m9JtkDngqg(4410));
				}
				Document doc = pipes[0].Document;
				WelviVio.Revit.HYPiping<Pipe> fiPipings = new WelviVio.Revit.HYPiping<Pipe>(pipes[0], xyzs[0]);
				WelviVio.Revit.HYPiping<Pipe> ffiPiping = new WelviVio.Revit.HYPiping<Pipe>(pipes[1], xyzs[1]);
				XYZ interpoint = fiPipings.IntersectionPoint(ffiPiping.Piping, 0.001);
				if (interpoint != null)
				{
					Connector firstconn = null;
					Connector lastconn = null;
					GetConnectorsByDiameter(fiPipings, ffiPiping, interpoint, ref firstconn, ref lastconn);
					if (firstconn != null && lastconn != null && !firstconn.IsConnected && !lastconn.IsConnected)
					{
						elbow = doc.Create.NewElbowFitting(firstconn, lastconn);
					}
					else
					{
						throw new Exception(StringTable.Decryptor.m9JtkDngqg(4986));
					}
				}
				return elbow;
			}
			catch (Exception ex)
			{
				elbow = null;
				throw ex;
			}
		}
    }
}
