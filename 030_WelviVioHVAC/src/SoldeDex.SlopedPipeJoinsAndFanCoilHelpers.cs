/*
 * Builds and joins Revit pipes for fan-coil hookups and for sloped pipe junctions. The fan-coil
 * helpers run a short pipe out of a unit's connector to its extend point, then continue with
 * elbow-joined segments, through an optional turn point, to a point on a face. They can also slide
 * a main pipe along its axis or lengthen it so it reaches those points. The sloped-pipe joiner
 * projects two pipes to plan, finds where they cross, and picks one of four outcomes from the gap
 * there: a direct elbow, re-sloping one pipe, refusal, or a bridging pipe. Several methods change
 * the model and call doc.Regenerate before later steps read new geometry, so they run inside an
 * open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
	public partial class SoldeDex
	{
		//管路设备连接
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Pipe CreateConnectingPipe(Document doc, Pipe pipe, FanCoilParameter fc)
		{
			// Connector.Radius doubled gives the diameter, and every segment made here uses it, so
			// each elbow joins pipes of equal size.
			double pipeDiameter = fc.Connector.Radius * 2;
			// The first segment always runs from the unit's connection point to its extend point,
			// built from the given pipe.
			Pipe targetPipe = BradaDor.NewPipe(pipe, fc.ConnPoint, fc.ExtendPoint);
			SetPipeDiameter(targetPipe, pipeDiameter);
			bool ok = ConnectPipeToConnector(targetPipe, fc.Connector);
			Pipe nextPipe = null;

			// When the extend point already sits on the face point (within 0.0001), the first
			// segment is also the last, and no elbow is added.
			if (fc.ExtendPoint.IsAlmostEqualTo(fc.PointOnFace, 0.0001))
			{
				nextPipe = targetPipe;
			}
			else if (fc.TurnPoint == null)
			{
				// With no turn point, a face point lying on the first segment's line or its
				// extension means the straight pipe already heads there, so no collinear second
				// segment is created.
				ObmeMex line = new ObmeMex(fc.ConnPoint, fc.ExtendPoint);
				if (line.IsPointOnLine(fc.PointOnFace) || line.IsPointOnLineExtension(fc.PointOnFace))
					nextPipe = targetPipe;
				else
				{
					// Otherwise a second segment runs from the extend point to the face point,
					// with an elbow at the extend point.
					nextPipe = BradaDor.NewPipe(pipe, fc.ExtendPoint, fc.PointOnFace);
					SetPipeDiameter(nextPipe, pipeDiameter);
					ConnectWithElbow(targetPipe, nextPipe, fc.ExtendPoint, fc.ExtendPoint);
				}
				// Regenerate so the new pipes and fittings have current geometry before the caller
				// uses the returned pipe.
				doc.Regenerate();
			}
			else
			{
				// With a turn point, the route has three segments (connection to extend, extend to
				// turn, turn to face) and elbows at the extend and turn points. The returned pipe
				// is the last segment, the one ending at the face point.
				var extendPipe = BradaDor.NewPipe(pipe, fc.ExtendPoint, fc.TurnPoint);
				SetPipeDiameter(extendPipe, pipeDiameter);
				ConnectWithElbow(targetPipe, extendPipe, fc.ExtendPoint, fc.ExtendPoint);

				nextPipe = BradaDor.NewPipe(pipe, fc.TurnPoint, fc.PointOnFace);
				SetPipeDiameter(nextPipe, pipeDiameter);
				ConnectWithElbow(nextPipe, extendPipe, fc.TurnPoint, fc.TurnPoint);

				doc.Regenerate();
			}
			return nextPipe;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Pipe CreateOffsetPipe(Pipe pipe, FanCoilParameter fc, bool isLine = false, double extendDistance = 0)
		{
			Pipe targetPipe = null;

			double pipeDiameter = fc.Connector.Radius * 2;
			// Both ends move by the same offset along the connection-to-extend direction, so the
			// segment slides without changing length. An extendDistance of 0 leaves the original
			// points.
			targetPipe = BradaDor.NewPipe(pipe, OffsetPoint(fc.ConnPoint, (fc.ExtendPoint - fc.ConnPoint).Normalize(), extendDistance),
				OffsetPoint(fc.ExtendPoint, (fc.ExtendPoint - fc.ConnPoint).Normalize(), extendDistance));
			SetPipeDiameter(targetPipe, pipeDiameter);
			// With isLine set, the join is handed to ConnectPipeWithValve instead of a direct
			// connector link.
			ConnectPipeToConnector(targetPipe, fc.Connector, isLine, extendDistance);
			return targetPipe;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ConnectPipeToConnector(Pipe pipe, Autodesk.Revit.DB.Connector connect, bool isLine = false, double extendDistance = 0d)
		{
			Document doc = connect.Owner.Document;
			bool ok = true;
			//构建基于管线连接器的HYPiping<Pipe>
			HYPiping<Pipe> currentPiping = new HYPiping<Pipe>(pipe);
			if (isLine)
			{
				ConnectPipeWithValve(connect.Owner as FamilyInstance, currentPiping.Piping, isLine, extendDistance, doc);
				return ok;
			}

			// Connects whichever pipe end is nearer the target connector; on a tie the start end
			// wins. Example: start 2 ft away, end 0.5 ft away, so the end connector is used.
			var conn = currentPiping.StartConnector.Origin.DistanceTo(connect.Origin) > currentPiping.EndConnector.Origin.DistanceTo(connect.Origin) ? currentPiping.EndConnector.Connector : currentPiping.StartConnector.Connector;
			conn.ConnectTo(connect);
			return ok;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private XYZ OffsetPoint(XYZ origin, XYZ dir, double distance)
		{
			// The distance is divided by 1000 and passed through UnitConvert.LengthToStd before it
			// scales dir. With a unit-length dir, the point moves by exactly that converted
			// length.
			return origin + dir * UnitConvert.LengthToStd(distance / 1000);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Pipe CreatePipeBetween(Pipe pipe, XYZ ptStart, XYZ ptEnd, double diameter)
		{
			// Creates a pipe from the given pipe between two points and applies the requested
			// diameter.
			Pipe result = BradaDor.NewPipe(pipe, ptStart, ptEnd);
			SetPipeDiameter(result, diameter);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<FanCoilParameter> CollectFanCoilsFromIndex(Document doc, IList<FanCoilParameter> fanCoils, int i)
		{
			IList<FanCoilParameter> rt = new List<FanCoilParameter>();
			// Collects consecutive fan coils from index i and stops at the first one whose
			// IndexOfElement is 1 or less; that one is excluded. Example: indexes [3,2,1,4] from
			// i=0 give the first two. An i at or past the end gives an empty list.
			for (int j = i; j < fanCoils.Count; j++)
			{
				if (j < fanCoils.Count)
				{
					if (fanCoils[j].IndexOfElement <= 1)
					{
						break;
					}
					rt.Add(fanCoils[j]);
				}
			}
			return rt;
		}

		//管线坡度连接相关
		//1.两根倾斜管线，用弯头连接
		/// <summary>
		/// 使用弯头将两根倾斜的管线连接
		/// <para>两根粗细相同的管线，支持直接用弯头连接</para>
		/// <para>两根粗细不同的管线，调整其中一根高程，使弯头两端接口大小相同</para>
		/// <para>若上述方案无法满足的情况，需要使用该方法</para>
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IList<Pipe> ElbowSlopePipeConnector(Pipe pipe1, Pipe pipe2, ref string connMSG)
		{
			IList<Pipe> returnObj = null;
			if (pipe1 == null || pipe2 == null)
			{
				connMSG = "传入管线对象为null";
				return returnObj;
			}
			Document doc = pipe1.Document;

			// Connector origins give the real end points of each pipe, slope included.
			HYPiping<Pipe> P1 = new HYPiping<Pipe>(pipe1);
			XYZ p1s = P1.StartConnector.Origin;
			XYZ p1e = P1.EndConnector.Origin;

			HYPiping<Pipe> P2 = new HYPiping<Pipe>(pipe2);
			XYZ p2s = P2.StartConnector.Origin;
			XYZ p2e = P2.EndConnector.Origin;

			//投影成2d直线
			ObmeMex line1 = new ObmeMex(new XYZ(p1s.X, p1s.Y, 0), new XYZ(p1e.X, p1e.Y, 0));
			line1.MakeUnBound();

			ObmeMex line2 = new ObmeMex(new XYZ(p2s.X, p2s.Y, 0), new XYZ(p2e.X, p2e.Y, 0));
			line2.MakeUnBound();

			var intersectPlanPoint = line1.IntersectionPoint(line2.Line, 10 / 304.8);

			//不相交则直接返回
			if (intersectPlanPoint == null)
			{
				connMSG = "连接的连个管线不相交";
				return returnObj;
			}

			// Unbounded 3D lines are used so that projecting the plan crossing yields the point on
			// each pipe's own sloped line nearest it. dis is the distance between those two
			// points.
			ObmeMex l1 = new ObmeMex(p1s, p1e);
			l1.MakeUnBound();

			ObmeMex l2 = new ObmeMex(p2s, p2e);
			l2.MakeUnBound();

			//各自投影到平面交点上的点
			var l1project = l1.GetProject(intersectPlanPoint);
			var l2project = l2.GetProject(intersectPlanPoint);
			var dis = l1project.DistanceTo(l2project);

			//获得对应的连接器
			var p1conn = p1s.DistanceTo(l1project) > p1e.DistanceTo(l1project) ? P1.EndConnector.Connector : P1.StartConnector.Connector;
			var p2conn = p2s.DistanceTo(l2project) > p2e.DistanceTo(l2project) ? P2.EndConnector.Connector : P2.StartConnector.Connector;
			var dn1 = P1.GetDiameter();
			var dn2 = P2.GetDiameter();

			// Within 5 mm the two pipes are treated as already meeting, and an elbow is placed
			// directly between the facing connectors.
			if (dis <= 5 / 304.8)
			{
				doc.Create.NewElbowFitting(p1conn, p2conn);

				returnObj = new List<Pipe>();
				returnObj.Add(pipe1);
				returnObj.Add(pipe2);

				return returnObj;
			}
			else if (dis <= dn1 / 2 + dn2 / 2)
			{
				XYZ firstPoint;
				// firstPoint is pipe1's far end, the one farther from the projection, so it is
				// kept as the fixed anchor of the new slope.
				if (p1s.DistanceTo(l1project) > p1e.DistanceTo(l1project))
				{
					firstPoint = p1s;
				}
				else
				{
					firstPoint = p1e;
				}
				WelviVio.Revit.BradaDor.ChangePipeSlop(ref pipe1, firstPoint, l2project);
				// Regenerate so the new slope of pipe1 is in place before the elbow is fitted to
				// it.
				doc.Regenerate();
				ConnectWithElbow(pipe1, pipe2, l2project, l2project);

				returnObj = new List<Pipe>();
				returnObj.Add(pipe1);
				returnObj.Add(pipe2);

				return returnObj;
			}
			else if (dis <= dn1 + dn2)
			{
				connMSG = "管顶连接位置处距离过大，暂时无法连接，请尝试两三通替代方案";
				return returnObj;
			}
			else
			{
				// Larger gaps are bridged by a new pipe from l1project to l2project, with pipe1's
				// system type, pipe type and diameter dn1, on the active view's level, and an
				// elbow at each end. The returned list holds only the two input pipes, not the
				// bridge.
				Pipe ex = doc.CreatHYPipe(GetPipingSystemType(pipe1), GetPipeType(pipe1), doc.ActiveView.GenLevel, l1project, l2project, dn1);
				doc.Regenerate();
				ConnectWithElbow(ex, pipe1, l1project, l1project);
				ConnectWithElbow(ex, pipe2, l2project, l2project);

				returnObj = new List<Pipe>();
				returnObj.Add(pipe1);
				returnObj.Add(pipe2);

				return returnObj;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private PipingSystemType GetPipingSystemType(Pipe pipe)
		{
			// The system type is read from the pipe's MEPSystem, so the pipe is expected to belong
			// to a piping system.
			return pipe.Document.GetElementById((pipe.MEPSystem as PipingSystem).GetTypeId()) as PipingSystemType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private PipeType GetPipeType(Pipe pipe)
		{
			return pipe.PipeType;
		}

		//三通连接过渡
		/// <summary>
		/// 使用自适应管件连接三根倾斜的管线
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IList<Pipe> TeeSlopePipeConnector(Pipe pipe1, Pipe pipe2, Pipe pipe3, ref string connMSG)
		{
			// The list holds the three input pipes in the given order. The same list is passed to
			// NewTeeFittingConn and returned, and connMSG can be set either by the symbol lookup
			// or by the fitting step.
			IList<Pipe> returnObj = new List<Pipe>();
			returnObj.Add(pipe1);
			returnObj.Add(pipe2);
			returnObj.Add(pipe3);

			ConnectPipeManage connPipeMange = new ConnectPipeManage();
			string familySymbolName = connPipeMange.GetFamilySymbolName(ConnectPipeStyle.Tee);
			FamilySymbol fs = connPipeMange.GetFamilySymbolByName(familySymbolName, pipe1.Document, ref connMSG);

			NewTeeFittingConn(returnObj, fs, ref connMSG);
			return returnObj;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private XYZ RotateConnectionPoints(Document doc, ref Pipe currentPipe, IList<AutoConnectParameter> autoConnectParameter, XYZ currentStartPoint, int adaptivePipePoint, XYZ adaptivePipeStartPoint)
		{
			Pipe retPipe = currentPipe;
			XYZ startPoint = currentStartPoint;

			foreach (var para in autoConnectParameter)
			{
			}
			doc.Regenerate();
			currentPipe = retPipe;
			return startPoint;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private XYZ ResolveConnectionPoint(Document doc, ref Pipe currentPipe, IList<AutoConnectParameter> autoConnectParameter, XYZ currentStartPoint, int adaptivePipePoint, XYZ adaptivePipeStartPoint, XYZ firstPoint = null)
		{
			var retPipe = currentPipe;
			var startPoint = currentStartPoint;
			int index = 0;
			for (int i = 0; i < autoConnectParameter.Count; i++)
			{
				if (autoConnectParameter[0].IndexOfElement == autoConnectParameter[i].IndexOfElement)
				{
					index = i;
				}
			}
			if (index != 0)
			{
				var piece1 = doc.GetElementById(autoConnectParameter[0].ElementId);
				var piece2 = doc.GetElementById(autoConnectParameter[index].ElementId);
				ConnectHelper helper = new ConnectHelper();
				List<AutoConnectParameter> pipeSet = new List<AutoConnectParameter>();
				IList<Pipe> pipes = new List<Pipe> { piece1 as Pipe, piece2 as Pipe };
				Pipe pipe1 = pipes[0];
				Pipe pipe2 = pipes[1];
			}
			else
			{
				ConnectHelper helper = new ConnectHelper();
			}
			currentPipe = retPipe;
			return startPoint;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PipeSystemType GetConnPipeSystemType(Pipe pipe, FamilyInstance fi)
		{
			// Only the pipe's first End connector is matched. UndefinedSystemType comes back when
			// fi has no free connector that fits.
			var plConns = GetPipeConnectors(pipe);
			var plInFiConn = GetMatchedConnector(plConns[0], fi);
			if (plInFiConn == null) return PipeSystemType.UndefinedSystemType;
			return plInFiConn.PipeSystemType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Pipe ExtendPipeToTurnPoints(Pipe pipe, IList<AutoConnectParameter> connp)
		{
			Pipe retPipe = null;
			HYPiping<Pipe> hPipe = new HYPiping<Pipe>(pipe);


			List<XYZ> endExstPoints = new List<XYZ>();
			List<XYZ> projectPoints = new List<XYZ>();
			List<XYZ> nPoints = new List<XYZ>();

			foreach (var ac in connp)
			{
				if (ac.TurnPoint != null)
				{
					endExstPoints.Add(hPipe.GetProject(ac.TurnPoint));
					projectPoints.Add(hPipe.GetLineProject(ac.TurnPoint));
				}
				else
				{
					endExstPoints.Add(hPipe.GetProject(ac.ExtendPoint));
					projectPoints.Add(hPipe.GetLineProject(ac.ExtendPoint));
				}
			}

			//获得需要延长的新端点新端点
			bool isExistingEnd = false;
			foreach (var projectPoint in projectPoints)
			{
				isExistingEnd = false;
				foreach (var exstPoint in endExstPoints)
				{
					if (exstPoint.IsAlmostEqualTo(projectPoint))
					{
						isExistingEnd = true;
					}
				}
				if (!isExistingEnd)
				{
					nPoints.Add(projectPoint);
				}
			}

			//分别计算获得离得最近的点，然后进行pipe转移
			if (nPoints.Count > 0)
			{
				XYZ ptStart = hPipe.StartConnector.Origin;
				XYZ ptEnd = hPipe.EndConnector.Origin;
				XYZ dir = (ptEnd - ptStart).Normalize();
				foreach (var np in nPoints)
				{
					if (ptStart.DistanceTo(np) < ptEnd.DistanceTo(np))
					{
						if ((ptStart - np).Normalize().IsAlmostEqualTo(dir))
						{
							ptStart = np;
						}
					}
					else
					{
						if ((np - ptEnd).Normalize().IsAlmostEqualTo(dir))
						{
							ptEnd = np;
						}
					}
				}
				retPipe = hPipe.Extend(ptStart, ptEnd);
			}
			else
			{
				retPipe = pipe;
			}
			return retPipe;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Pipe ExtendPipeToFanCoilPoints(Pipe pipe, IList<FanCoilParameter> connp)
		{
			Pipe retPipe = null;
			HYPiping<Pipe> hPipe = new HYPiping<Pipe>(pipe);


			List<XYZ> endExstPoints = new List<XYZ>();
			List<XYZ> projectPoints = new List<XYZ>();
			List<XYZ> nPoints = new List<XYZ>();

			foreach (var ac in connp)
			{
				if (ac.TurnPoint != null)
				{
					endExstPoints.Add(hPipe.GetProject(ac.TurnPoint));
					projectPoints.Add(hPipe.GetLineProject(ac.TurnPoint));
				}
				else
				{
					endExstPoints.Add(hPipe.GetProject(ac.ExtendPoint));
					projectPoints.Add(hPipe.GetLineProject(ac.ExtendPoint));
				}
			}

			//获得需要延长的新端点新端点
			bool isExistingEnd = false;
			foreach (var projectPoint in projectPoints)
			{
				isExistingEnd = false;
				foreach (var exstPoint in endExstPoints)
				{
					if (exstPoint.IsAlmostEqualTo(projectPoint))
					{
						isExistingEnd = true;
					}
				}
				if (!isExistingEnd)
				{
					nPoints.Add(projectPoint);
				}
			}

			//分别计算获得离得最近的点，然后进行pipe转移
			if (nPoints.Count > 0)
			{
				XYZ ptStart = hPipe.StartConnector.Origin;
				XYZ ptEnd = hPipe.EndConnector.Origin;
				XYZ dir = (ptEnd - ptStart).Normalize();
				foreach (var np in nPoints)
				{
					if (ptStart.DistanceTo(np) < ptEnd.DistanceTo(np))
					{
						if ((ptStart - np).Normalize().IsAlmostEqualTo(dir))
						{
							ptStart = np;
						}
					}
					else
					{
						if ((np - ptEnd).Normalize().IsAlmostEqualTo(dir))
						{
							ptEnd = np;
						}
					}
				}
				retPipe = hPipe.Extend(ptStart, ptEnd);
			}
			else
			{
				retPipe = pipe;
			}
			return retPipe;
		}

		/// <summary>
		/// 获得与管线pipeConn相同系统类的匹配接口
		/// </summary>
		/// <param name="pipeConn">需要进行匹配的管线接口</param>
		/// <param name="fi">被匹配的设备图元</param>
		/// <returns>返回匹配的连接器，不存在则返回null</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Autodesk.Revit.DB.Connector GetMatchedConnector(Autodesk.Revit.DB.Connector pipeConn, FamilyInstance fi)
		{
			Autodesk.Revit.DB.Connector rt = null;
			var value = GetConnectorsByDomain(fi, Domain.DomainPiping);
			foreach (var conn in value)
			{
				// A connector matches when its system type equals the pipe's, or when it is
				// OtherPipe and the pipe is neither supply nor return hydronic. The first
				// unconnected match in iteration order is returned; connected matches are skipped.
				if (conn.PipeSystemType == pipeConn.PipeSystemType || (conn.PipeSystemType == PipeSystemType.OtherPipe && pipeConn.PipeSystemType != PipeSystemType.SupplyHydronic && pipeConn.PipeSystemType != PipeSystemType.ReturnHydronic))
				{
					if (!conn.IsConnected)
					{
						rt = conn;
						break;
					}
				}
			}
			return rt;
		}

		/// <summary>
		/// 根据选择的domain类别，获得指定图元的所有连接器
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<Autodesk.Revit.DB.Connector> GetConnectorsByDomain(FamilyInstance fi, Domain domain)
		{
			ConnectorSetIterator csi = null;

			IList<Autodesk.Revit.DB.Connector> rt = new List<Autodesk.Revit.DB.Connector>();
			// A null instance yields an empty list, and the result keeps the connector set's
			// iteration order.
			if (fi != null)
			{
				csi = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
				while (csi.MoveNext())
				{
					var conn = csi.Current as Autodesk.Revit.DB.Connector;
					if (conn != null && conn.Domain == domain)
					{
						rt.Add(conn);
					}
				}
			}
			return rt;
		}

		/// <summary>
		/// 根据pipe，获得其默认的两个接口连接关系
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<Autodesk.Revit.DB.Connector> GetPipeConnectors(Pipe pipe)
		{
			IList<Autodesk.Revit.DB.Connector> rt = new List<Autodesk.Revit.DB.Connector>();
			var csi = pipe.ConnectorManager.Connectors.ForwardIterator();
			while (csi.MoveNext())
			{
				var conn = csi.Current as Autodesk.Revit.DB.Connector;
				if (conn != null)
				{
					// Only End-type connectors are kept, giving the pipe's two ends.
					if (conn.ConnectorType == ConnectorType.End)
					{
						rt.Add(conn);
					}
				}
			}
			return rt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool NewBeatchPipeEquipment(FamilyInstance familyInstance, ref IList<Autodesk.Revit.DB.Plumbing.Pipe> pipes, string equipmentType, FamilySymbol familySymbol)
		{
			SubTransaction sub = null;
			try
			{
				// Fails at once when there are no pipes or no family instance.
				if (pipes == null || pipes.Count < 1 || familyInstance == null)
				{
					throw new ArgumentNullException("管线数量小于1", "familyInstance");
				}
				Document doc = pipes[0].Document;
				IList<Autodesk.Revit.DB.Connector> connectors = new WelviVio.Revit.ConnectHelper().GetHYElementConnector(familyInstance, Domain.DomainPiping);
				IList<WelviVio.Revit.HYPiping<Pipe>> pipezs = new List<WelviVio.Revit.HYPiping<Pipe>>();
				IList<Pipe> newLink = new List<Pipe>();
				// The sub-transaction wraps both routing and connecting and commits only after
				// both finish. The finally block rolls it back if it was not committed, so an
				// exception undoes the partial changes. A sub-transaction needs an enclosing open
				// transaction.
				sub = new SubTransaction(doc);
				sub.Start();

				// RoutePipesWithElbows receives the instance's piping connectors and the pipes,
				// plus the message to use when only already-connected connectors remain.
				pipezs = RoutePipesWithElbows(connectors, pipes, doc, "新建失败！仅存在已连接器可用！");

				// ConnectPipingPairs gets pipes by reference, so the caller's list may change, and
				// its result becomes the return value.
				bool ok = ConnectPipingPairs(pipezs, doc, ref pipes, false, 0d, null);
				sub.Commit();
				return ok;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (sub != null && sub.GetStatus() != TransactionStatus.Committed)
				{
					sub.RollBack();
				}
			}
		}
	}
}
