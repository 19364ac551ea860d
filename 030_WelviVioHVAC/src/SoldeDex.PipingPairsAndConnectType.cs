/*
 * Joins pipes in a Revit document in pairs. For each pair it picks an outcome from a position code
 * and then makes transition, elbow, tee or cross fittings between them, and in some cases new link
 * pipes. ConnectPipingPairs walks the caller's list two entries at a time, asks the first pipe how
 * it sits against the second, and branches on that code. Cases 11 and 21 first call
 * SelectConnectType, which uses GetPlanarFace to take one end face from each pipe and compares
 * their outlines as polygons. When flange symbols are mapped to a pair, a GroupValueManage step
 * runs after the fittings, and a failed step throws. Pipes from each pair are gathered into the
 * caller's resultPipes list, which is cleared first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using ZalreNor.TopologySuite;

namespace WelviVio.HVAC
{
	public partial class SoldeDex
	{
		/// <summary>
		/// Connects pipingPairs[0] with [1], [2] with [3], and so on. Returns true once at least
		/// one pair has gone through the switch, and throws when fewer than two pipings are given.
		/// Exceptions from any step, including failed flange steps, leave the method, so later
		/// pairs are not processed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ConnectPipingPairs(IList<HYPiping<Pipe>> pipingPairs, Document doc, ref IList<Pipe> resultPipes, bool extraFlag = false, double extraValue = 0.0, Dictionary<HYPiping<Pipe>, List<FamilySymbol>> flangeSymbolMap = null)
		{
			bool isConnected = false;
			// resultPipes is cleared before the count check, so even a call that throws for too
			// few pipings leaves it empty.
			resultPipes.Clear();
			IList<HYPiping<Pipe>> pipings = pipingPairs;
			bool hasPair = pipings.Count > 1;
			if (hasPair)
			{
				try
				{
					// One scratch list is reused for every fitting call, and each helper receives
					// the pipes to join in a set order. The tee and cross helpers take it by ref,
					// so its contents after those calls are what gets copied into resultPipes.
					IList<Pipe> pipes = new List<Pipe>();
					// Steps by two, so entries i and i + 1 form one pair.
					for (int i = 0; i < pipings.Count; i += 2)
					{
						List<FamilySymbol> flangeSymbols = null;
						// The lookup uses the caller's entry pipings[i] as key, not the wrappers
						// made below, so a map must be keyed by the first entry of each pair. A
						// missing, empty or null map leaves flangeSymbols null, and every flange
						// step for the pair is skipped.
						bool hasSymbols = flangeSymbolMap != null && flangeSymbolMap.Count > 0 && flangeSymbolMap.ContainsKey(pipings[i]);
						if (hasSymbols)
						{
							flangeSymbols = flangeSymbolMap[pipings[i]];
						}
						// Fresh wrappers around the caller's pipes. The pair list built from them
						// is what the offset-point, connection-point and elbow-pipe helpers
						// receive.
						HYPiping<Pipe> firstPiping = new HYPiping<Pipe>(pipings[i].Piping);
						HYPiping<Pipe> secondPiping = new HYPiping<Pipe>(pipings[i + 1].Piping);
						pipes.Clear();
						IList<HYPiping<Pipe>> pipingPair = new List<HYPiping<Pipe>>();
						pipingPair.Add(firstPiping);
						pipingPair.Add(secondPiping);
						// The code returned here decides which case runs; a value outside the
						// listed cases does nothing for this pair.
						int position = firstPiping.CheckPipingsPosition(secondPiping.Piping);
						List<HYPiping<Pipe>> elbowPipings = null;
						switch (position)
						{
							case 10:
								// Diameters are compared exactly. Equal sizes are merged into the
								// first pipe, which alone goes into the results; any difference,
								// however small, takes the transition path.
								if (firstPiping.Piping.Diameter == secondPiping.Piping.Diameter)
								{
									firstPiping.Combine(secondPiping.Piping);
									resultPipes.Add(firstPiping.Piping);
								}
								else
								{
									pipes.Add(firstPiping.Piping);
									pipes.Add(secondPiping.Piping);
									this.NewTransitionFitting(pipes, 1);
									// The document is regenerated after the transition so later
									// geometry reads see the new fitting.
									doc.Regenerate();
									foreach (Pipe connectedPipe in pipes)
									{
										resultPipes.Add(connectedPipe);
									}
								}
								bool needsTransitionFlange = flangeSymbols != null && flangeSymbols.Count > 0;
								if (needsTransitionFlange)
								{
									// The flange point is the origin of the first connector that
									// GetAppropriateConnector returns on the second pipe when
									// asked about the first, read after the merge or transition.
									GroupValueManage transitionFlange = new GroupValueManage(doc, secondPiping.Piping, secondPiping.GetAppropriateConnector(firstPiping.Piping)[0].Origin, 100.0, flangeSymbols);
									bool transitionFlangeFailed = !transitionFlange.Go();
									if (transitionFlangeFailed)
									{
										throw new Exception("法兰连接失败");
									}
								}
								break;
							case 11:
								{
									// Each pipe's end face (see GetPlanarFace) goes to
									// SelectConnectType. A Cross or Parallel relation of the two
									// outlines sends the pair to a transition fitting; any other
									// relation leads to an offset link or a rotated link.
									PlanarFace firstFace = SoldeDex.GetPlanarFace(firstPiping.Piping);
									PlanarFace secondFace = SoldeDex.GetPlanarFace(secondPiping.Piping);
									TopologyRelateKindEnum relateKind = SoldeDex.SelectConnectType(firstFace, secondFace, doc, firstPiping.Piping, secondPiping.Piping);
									bool isCrossOrParallel = relateKind.Equals(TopologyRelateKindEnum.Cross) || relateKind.Equals(TopologyRelateKindEnum.Parallel);
									if (isCrossOrParallel)
									{
										pipes.Add(firstPiping.Piping);
										pipes.Add(secondPiping.Piping);
										this.NewTransitionFitting(pipes, 1);
									}
									else
									{
										// The offset path needs both a non-empty point list and
										// IsTwoPipeNeedYZWConnect true against the fixed
										// tolerance; otherwise the rotated-link path below is
										// tried.
										IList<XYZ> offsetPoints = firstPiping.GetAppAndEndPoint(secondPiping.Piping);
										bool needsOffsetConnect = firstPiping.IsTwoPipeNeedYZWConnect(secondPiping.Piping, 0.16404199475065617);
										bool canOffsetConnect = offsetPoints != null && offsetPoints.Count > 0 && needsOffsetConnect;
										if (canOffsetConnect)
										{
											Pipe offsetPipe = null;
											// The point that lies on one pipe decides which pipe
											// gets the tee (or, at its end, an elbow). The new link pipe copies the other
											// pipe's type and is joined to that other pipe with an
											// elbow.
											bool endOnFirst = firstPiping.IsPointOnPipingCurve(offsetPoints[1]);
											// Where offsetPoints[1] is an end of its run (the runs' ends lie across
											// from each other), the link is joined there by an elbow: a tee needs
											// the run on both sides.
											bool offsetAtRunEnd = (endOnFirst ? firstPiping : secondPiping).GetCloseConnector(offsetPoints[1]).Origin.IsAlmostEqualTo(offsetPoints[1]);
											if (endOnFirst)
											{
												// Here offsetPoints[1] is on the first pipe. The
												// link from offsetPoints[0] to offsetPoints[1] takes
												// the second pipe's type, and the second pipe gets
												// an elbow to it.
												offsetPipe = BradaDor.NewPipe(secondPiping.Piping, offsetPoints[0], offsetPoints[1]);
												pipes.Add(offsetPipe);
												pipes.Add(secondPiping.Piping);
												this.NewElbowFitting(pipes, true);
												// Only the second pipe is recorded from the elbow
												// step; the link is recorded through the tee or
												// end-elbow step that follows.
												resultPipes.Add(secondPiping.Piping);
												pipes.Clear();
												pipes.Add(offsetPipe);
												// The same pipe is added twice so the tee helper
												// splits it at the branch point and joins both
												// halves to the link (at its end: an elbow).
												pipes.Add(firstPiping.Piping);
												pipes.Add(firstPiping.Piping);
												if (offsetAtRunEnd)
												{
													// Dropping the second copy leaves [link, first pipe]
													// for a plain elbow.
													pipes.RemoveAt(2);
													this.NewElbowFitting(pipes, true);
												}
												else
												{
													this.NewTeeFitting(ref pipes, true);
												}
												foreach (Pipe connectedPipe in pipes)
												{
													resultPipes.Add(connectedPipe);
												}
												bool needsOffsetFlange = flangeSymbols != null && flangeSymbols.Count > 0;
												if (needsOffsetFlange)
												{
													// The flange goes on the link at offsetPoints[0],
													// the end away from the tee or elbow on the first
													// pipe.
													GroupValueManage offsetFlange = new GroupValueManage(doc, offsetPipe, offsetPoints[0], 50.0, flangeSymbols);
													bool offsetFlangeFailed = !offsetFlange.Go();
													if (offsetFlangeFailed)
													{
														throw new Exception("法兰连接失败");
													}
												}
											}
											else
											{
												// Mirror of the branch above with the pipes swapped.
												// offsetPoints[1] lies on the second pipe, so the
												// link copies the first pipe's type and takes an
												// elbow to it, and the tee or end elbow goes on the
												// second pipe.
												offsetPipe = BradaDor.NewPipe(firstPiping.Piping, offsetPoints[0], offsetPoints[1]);
												pipes.Add(offsetPipe);
												pipes.Add(firstPiping.Piping);
												this.NewElbowFitting(pipes, true);
												resultPipes.Add(firstPiping.Piping);
												pipes.Clear();
												pipes.Add(offsetPipe);
												pipes.Add(secondPiping.Piping);
												pipes.Add(secondPiping.Piping);
												if (offsetAtRunEnd)
												{
													pipes.RemoveAt(2);
													this.NewElbowFitting(pipes, true);
												}
												else
												{
													this.NewTeeFitting(ref pipes, true);
												}
												foreach (Pipe connectedPipe in pipes)
												{
													resultPipes.Add(connectedPipe);
												}
												bool needsOffsetFlange = flangeSymbols != null && flangeSymbols.Count > 0;
												if (needsOffsetFlange)
												{
													// Here the flange is placed at offsetPoints[1], the
													// link's end on the second pipe, rather than
													// offsetPoints[0].
													GroupValueManage offsetFlange = new GroupValueManage(doc, offsetPipe, offsetPoints[1], 50.0, flangeSymbols);
													bool offsetFlangeFailed = !offsetFlange.Go();
													if (offsetFlangeFailed)
													{
														throw new Exception("法兰连接失败");
													}
												}
											}
										}
										else
										{
											// Rotated-link path: it needs at least two connectors
											// back, and the midpoint of the first two anchors the
											// new link.
											IList<Connector> nearConnectors = firstPiping.GetAppropriateConnector(secondPiping.Piping);
											bool hasNearConnectors = nearConnectors != null && nearConnectors.Count > 1;
											if (hasNearConnectors)
											{
												// The link first runs between the midpoint's
												// projections onto the two pipes, then is turned
												// about the midpoint so it meets both pipes at an
												// angle set by dAngle.
												XYZ midPoint = (nearConnectors[0].Origin + nearConnectors[1].Origin) / 2.0;
												XYZ firstProject = firstPiping.GetProject(midPoint, true);
												XYZ secondProject = secondPiping.GetProject(midPoint, true);
												Pipe linkPipe = BradaDor.NewPipe(firstPiping.Piping, firstProject, secondProject);
												HYPiping<Pipe> linkPiping = new HYPiping<Pipe>(linkPipe);
												XYZ firstDirection = (firstPiping.GetLocationCurve() as Line).Direction.Normalize();
												XYZ linkDirection = (secondProject - firstProject).Normalize();
												// The axis is normal to the plane of the first pipe
												// and the link, so rotating about it keeps the link
												// in that plane.
												XYZ rotationAxis = firstDirection.CrossProduct(linkDirection);
												// The rotation is π/2 − dAngle. For example, dAngle
												// = π/3 gives π/6, a 30° turn away from the
												// straight-across link, and dAngle = π/2 gives no
												// turn.
												double rotationAngle = Math.PI / 2 - this.dAngle;
												// A trial copy of the link's curve is rotated and
												// made unbound, so the direction of turn can be
												// tested before the element itself is moved.
												Curve rotatedCurve = (linkPipe.Location as LocationCurve).Curve.CreateTransformed(Transform.CreateRotationAtPoint(rotationAxis, rotationAngle, midPoint));
												rotatedCurve.MakeUnbound();
												XYZ firstEnd = this.GetNearerEndPoint(firstPiping.Piping, midPoint);
												XYZ secondEnd = this.GetNearerEndPoint(secondPiping.Piping, midPoint);
												// Each test segment runs from the pipe's end nearer
												// the midpoint to the projection, which is the
												// stretch the turned link should cross.
												Line firstSegment = Line.CreateBound(firstEnd, firstProject);
												Line secondSegment = Line.CreateBound(secondEnd, secondProject);
												IntersectionResultArray secondIntersections = null;
												IntersectionResultArray firstIntersections = null;
												rotatedCurve.Intersect(secondSegment, out secondIntersections);
												rotatedCurve.Intersect(firstSegment, out firstIntersections);
												// The turn is kept only if the trial line meets each
												// segment exactly once. A null result or any other
												// count flips the sign, turning the other way; the
												// flipped angle is not tested again.
												bool needsReverse = firstIntersections == null || secondIntersections == null || 1 != firstIntersections.Size || 1 != secondIntersections.Size;
												if (needsReverse)
												{
													rotationAngle = -rotationAngle;
												}
												Line rotationLine = Line.CreateUnbound(midPoint, rotationAxis);
												// The real link element is now rotated about an
												// unbound line through midPoint along the axis, by
												// the angle chosen above.
												ElementTransformUtils.RotateElement(doc, linkPipe.Id, rotationLine, rotationAngle);
												pipes.Add(firstPiping.Piping);
												pipes.Add(linkPiping.Piping);
												// The first pipe and the link are joined and
												// regenerated before the second elbow, so the second
												// join sees the link as left by the first.
												this.NewElbowFitting(pipes, true);
												doc.Regenerate();
												foreach (Pipe connectedPipe in pipes)
												{
													resultPipes.Add(connectedPipe);
												}
												pipes.Clear();
												pipes.Add(secondPiping.Piping);
												pipes.Add(linkPiping.Piping);
												this.NewElbowFitting(pipes, true);
												doc.Regenerate();
												resultPipes.Add(secondPiping.Piping);
												bool needsLinkFlange = flangeSymbols != null && flangeSymbols.Count > 0;
												if (needsLinkFlange)
												{
													// The flange goes on the link at secondProject, the
													// end first placed on the second pipe's line.
													GroupValueManage linkFlange = new GroupValueManage(doc, linkPiping.Piping, secondProject, 50.0, flangeSymbols);
													bool linkFlangeFailed = !linkFlange.Go();
													if (linkFlangeFailed)
													{
														throw new Exception("法兰连接失败");
													}
												}
											}
										}
									}
									break;
								}
							case 12:
								// Both pipes form the scratch list. crossPoint is taken from the
								// pipes as they stand, before any fitting is made.
								pipes.Add(firstPiping.Piping);
								pipes.Add(secondPiping.Piping);
								XYZ crossPoint = firstPiping.IntersectionPoint(secondPiping.Piping);
								// A direct elbow is used when HasMinimumPipeAngle89 passes.
								// Failing that, HasMinimumPipeAngle60 must pass for a 45° elbow
								// joint between the nearest end points; a pair failing both checks
								// throws.
								bool canUseElbow = this.HasMinimumPipeAngle89(pipes);
								if (canUseElbow)
								{
									this.NewElbowFitting(pipes, true);
								}
								else
								{
									bool cannotConnect = !this.HasMinimumPipeAngle60(pipes);
									if (cannotConnect)
									{
										throw new Exception("该两个立管暂时不能连接");
									}
									SoldeDexorHelper connectorHelper = new SoldeDexorHelper();
									List<XYZ> elbowPoints = this.GetNearestEndPoints(pipes);
									// elbowPoints is indexed in step with pipes, so elbowPoints[0]
									// goes with pipes[0] and elbowPoints[1] with pipes[1].
									connectorHelper.connect45Elbow(pipes[0], elbowPoints[0], pipes[1], elbowPoints[1], doc);
								}
								foreach (Pipe connectedPipe in pipes)
								{
									resultPipes.Add(connectedPipe);
								}
								bool needsElbowFlange = flangeSymbols != null && flangeSymbols.Count > 0;
								if (needsElbowFlange)
								{
									// The flange goes on the first pipe at crossPoint, whichever
									// elbow path was taken.
									GroupValueManage elbowFlange = new GroupValueManage(doc, firstPiping.Piping, crossPoint, 50.0, flangeSymbols);
									bool elbowFlangeFailed = !elbowFlange.Go();
									if (elbowFlangeFailed)
									{
										throw new Exception("法兰连接失败");
									}
								}
								break;
							case 13:
								pipes.Add(firstPiping.Piping);
								pipes.Add(secondPiping.Piping);
								// The branch pipe may be null. The tee is still requested with
								// only the two pipes, and the flange step is then skipped.
								Pipe branchPipe = SoldeDex.GetPointOnPipe(pipes);
								// teePoint is taken before the tee is made, from the two pipes as
								// passed in.
								XYZ teePoint = firstPiping.IntersectionPoint(secondPiping.Piping);
								bool hasBranchPipe = branchPipe != null;
								if (hasBranchPipe)
								{
									pipes.Add(branchPipe);
								}
								this.NewTeeFitting(ref pipes, true);
								foreach (Pipe connectedPipe in pipes)
								{
									resultPipes.Add(connectedPipe);
								}
								bool needsTeeFlange = hasBranchPipe && flangeSymbols != null && flangeSymbols.Count > 0;
								if (needsTeeFlange)
								{
									GroupValueManage teeFlange = new GroupValueManage(doc, branchPipe, teePoint, 50.0, flangeSymbols);
									bool teeFlangeFailed = !teeFlange.Go();
									if (teeFlangeFailed)
									{
										throw new Exception("法兰连接失败");
									}
								}
								break;
							case 14:
								// Each pipe is listed twice so the cross helper gets four entries,
								// two per run.
								pipes.Add(firstPiping.Piping);
								pipes.Add(firstPiping.Piping);
								pipes.Add(secondPiping.Piping);
								pipes.Add(secondPiping.Piping);
								this.NewCrossFitting(ref pipes, true);
								foreach (Pipe connectedPipe in pipes)
								{
									resultPipes.Add(connectedPipe);
								}
								bool needsCrossFlange = flangeSymbols != null && flangeSymbols.Count > 0;
								if (needsCrossFlange)
								{
									// pipes[0] is read after NewCrossFitting, so it is whatever
									// the helper left in the first slot, not necessarily the
									// original first pipe. The point is recomputed from the two
									// wrappers at this moment.
									GroupValueManage crossFlange = new GroupValueManage(doc, pipes[0], firstPiping.IntersectionPoint(secondPiping.Piping), 50.0, flangeSymbols);
									bool crossFlangeFailed = !crossFlange.Go();
									if (crossFlangeFailed)
									{
										throw new Exception("法兰连接失败");
									}
								}
								break;
							case 20:
								{
									// Case 20 first tries an offset link from
									// GetOffsetConnectionPoints. A null or empty list falls back
									// to a bridge between the projections of a connector midpoint,
									// and if fewer than two connectors come back, nothing is made
									// for this pair.
									IList<XYZ> offsetConnectionPoints = this.GetOffsetConnectionPoints(pipingPair);
									bool hasOffsetConnectionPoints = offsetConnectionPoints != null && offsetConnectionPoints.Count > 0;
									if (hasOffsetConnectionPoints)
									{
										Pipe connectPipe = null;
										// The pipe holding offsetConnectionPoints[1] gets the tee.
										// The link copies the other pipe's type and joins that
										// other pipe with an elbow.
										bool connectEndOnFirst = firstPiping.IsPointOnPipingCurve(offsetConnectionPoints[1]);
										if (connectEndOnFirst)
										{
											connectPipe = BradaDor.NewPipe(secondPiping.Piping, offsetConnectionPoints[0], offsetConnectionPoints[1]);
											pipes.Add(connectPipe);
											pipes.Add(secondPiping.Piping);
											this.NewElbowFitting(pipes, true);
											resultPipes.Add(secondPiping.Piping);
											pipes.Clear();
											pipes.Add(connectPipe);
											pipes.Add(firstPiping.Piping);
											pipes.Add(firstPiping.Piping);
											this.NewTeeFitting(ref pipes, true);
											foreach (Pipe connectedPipe in pipes)
											{
												resultPipes.Add(connectedPipe);
											}
										}
										else
										{
											connectPipe = BradaDor.NewPipe(firstPiping.Piping, offsetConnectionPoints[0], offsetConnectionPoints[1]);
											pipes.Add(connectPipe);
											pipes.Add(firstPiping.Piping);
											this.NewElbowFitting(pipes, true);
											resultPipes.Add(firstPiping.Piping);
											pipes.Clear();
											pipes.Add(connectPipe);
											pipes.Add(secondPiping.Piping);
											pipes.Add(secondPiping.Piping);
											this.NewTeeFitting(ref pipes, true);
											foreach (Pipe connectedPipe in pipes)
											{
												resultPipes.Add(connectedPipe);
											}
										}
									}
									else
									{
										IList<Connector> parallelConnectors = firstPiping.GetAppropriateConnector(secondPiping.Piping);
										bool hasParallelConnectors = parallelConnectors != null && parallelConnectors.Count > 1;
										if (hasParallelConnectors)
										{
											XYZ parallelMidPoint = (parallelConnectors[0].Origin + parallelConnectors[1].Origin) / 2.0;
											XYZ parallelFirstProject = firstPiping.GetProject(parallelMidPoint, true);
											XYZ parallelSecondProject = secondPiping.GetProject(parallelMidPoint, true);
											// Unlike the rotated link in case 11, this bridge
											// stays straight across between the two projections,
											// with an elbow at each end.
											HYPiping<Pipe> bridgePiping = new HYPiping<Pipe>(BradaDor.NewPipe(firstPiping.Piping, parallelFirstProject, parallelSecondProject));
											pipes.Add(firstPiping.Piping);
											pipes.Add(bridgePiping.Piping);
											this.NewElbowFitting(pipes, true);
											doc.Regenerate();
											resultPipes.Add(firstPiping.Piping);
											pipes.Clear();
											pipes.Add(secondPiping.Piping);
											pipes.Add(bridgePiping.Piping);
											this.NewElbowFitting(pipes, true);
											doc.Regenerate();
											foreach (Pipe connectedPipe in pipes)
											{
												resultPipes.Add(connectedPipe);
											}
										}
									}
									break;
								}
							case 21:
								{
									PlanarFace firstFace = SoldeDex.GetPlanarFace(firstPiping.Piping);
									PlanarFace secondFace = SoldeDex.GetPlanarFace(secondPiping.Piping);
									// As in case 11, the end-face relation decides. Cross or
									// Parallel gives a transition fitting; otherwise an L-shaped
									// pair of new pipes comes from GetAppAndEndPoint, or, failing
									// that, a two-pipe bend from GetConnectionPoints.
									TopologyRelateKindEnum relateKind = SoldeDex.SelectConnectType(firstFace, secondFace, doc, firstPiping.Piping, secondPiping.Piping);
									bool isCrossOrParallel = relateKind.Equals(TopologyRelateKindEnum.Cross) || relateKind.Equals(TopologyRelateKindEnum.Parallel);
									if (isCrossOrParallel)
									{
										pipes.Add(firstPiping.Piping);
										pipes.Add(secondPiping.Piping);
										this.NewTransitionFitting(pipes, 1);
									}
									else
									{
										IList<XYZ> endPoints = firstPiping.GetAppAndEndPoint(secondPiping.Piping);
										bool hasEndPoints = endPoints != null && endPoints.Count > 0;
										if (hasEndPoints)
										{
											// turnPoint takes X and Y from endPoints[1] and Z from
											// endPoints[0]. Example: endPoints[0] = (0,0,3) and
											// endPoints[1] = (5,2,0) give turnPoint (5,2,3). The
											// pipe from endPoints[0] then runs level at Z 3, and
											// the one from endPoints[1] runs straight up at (5,2).
											XYZ turnPoint = new XYZ(endPoints[1].X, endPoints[1].Y, endPoints[0].Z);
											bool endOnFirstPiping = firstPiping.IsPointOnPipingCurve(endPoints[1]);
											// Where endPoints[1] is an end of its run (the runs' ends lie across
											// from each other), the turn pipe is joined there by an elbow: a tee
											// needs the run on both sides.
											bool turnAtRunEnd = (endOnFirstPiping ? firstPiping : secondPiping).GetCloseConnector(endPoints[1]).Origin.IsAlmostEqualTo(endPoints[1]);
											if (endOnFirstPiping)
											{
												// The rise and turn pipes copy the type of the pipe
												// that does not take the tee. That pipe is joined by
												// elbows, and the pipe holding endPoints[1] is split
												// by a tee (or joined by an elbow at its end).
												Pipe risePipe = BradaDor.NewPipe(secondPiping.Piping, endPoints[0], turnPoint);
												Pipe turnPipe = BradaDor.NewPipe(secondPiping.Piping, endPoints[1], turnPoint);
												// Joins go in order: the other pipe to the first new
												// pipe, then the two new pipes at turnPoint. Each is
												// regenerated before the next join.
												pipes.Add(secondPiping.Piping);
												pipes.Add(risePipe);
												this.NewElbowFitting(pipes, true);
												doc.Regenerate();
												resultPipes.Add(secondPiping.Piping);
												pipes.Clear();
												pipes.Add(risePipe);
												pipes.Add(turnPipe);
												this.NewElbowFitting(pipes, true);
												doc.Regenerate();
												resultPipes.Add(turnPipe);
												pipes.Clear();
												pipes.Add(firstPiping.Piping);
												pipes.Add(firstPiping.Piping);
												pipes.Add(turnPipe);
												if (turnAtRunEnd)
												{
													// Removing the first copy leaves [pipe, turn pipe]
													// for a single elbow at the run end.
													pipes.RemoveAt(0);
													this.NewElbowFitting(pipes, true);
												}
												else
												{
													this.NewTeeFitting(ref pipes, true);
												}
												foreach (Pipe connectedPipe in pipes)
												{
													resultPipes.Add(connectedPipe);
												}
												bool needsRiseFlange = flangeSymbols != null && flangeSymbols.Count > 0;
												if (needsRiseFlange)
												{
													// The flange goes on the first new pipe at
													// endPoints[0], where it meets the pipe joined by
													// elbow.
													GroupValueManage riseFlange = new GroupValueManage(doc, risePipe, endPoints[0], 100.0, flangeSymbols);
													bool riseFlangeFailed = !riseFlange.Go();
													if (riseFlangeFailed)
													{
														throw new Exception("法兰连接失败");
													}
												}
											}
											else
											{
												// Mirror of the branch above. endPoints[1] lies on
												// the second pipe, so the new pipes copy the first
												// pipe's type, and the first pipe gets the elbow.
												Pipe risePipe = BradaDor.NewPipe(firstPiping.Piping, endPoints[0], turnPoint);
												Pipe turnPipe = BradaDor.NewPipe(firstPiping.Piping, endPoints[1], turnPoint);
												pipes.Add(firstPiping.Piping);
												pipes.Add(risePipe);
												this.NewElbowFitting(pipes, true);
												doc.Regenerate();
												resultPipes.Add(firstPiping.Piping);
												pipes.Clear();
												pipes.Add(risePipe);
												pipes.Add(turnPipe);
												this.NewElbowFitting(pipes, true);
												doc.Regenerate();
												resultPipes.Add(turnPipe);
												pipes.Clear();
												pipes.Add(secondPiping.Piping);
												pipes.Add(secondPiping.Piping);
												pipes.Add(turnPipe);
												if (turnAtRunEnd)
												{
													pipes.RemoveAt(0);
													this.NewElbowFitting(pipes, true);
												}
												else
												{
													this.NewTeeFitting(ref pipes, true);
												}
												foreach (Pipe connectedPipe in pipes)
												{
													resultPipes.Add(connectedPipe);
												}
												bool needsRiseFlange = flangeSymbols != null && flangeSymbols.Count > 0;
												if (needsRiseFlange)
												{
													GroupValueManage riseFlange = new GroupValueManage(doc, risePipe, endPoints[0], 50.0, flangeSymbols);
													bool riseFlangeFailed = !riseFlange.Go();
													if (riseFlangeFailed)
													{
														throw new Exception("法兰连接失败");
													}
												}
											}
										}
										else
										{
											// Fallback with three points: two new pipes run from
											// connectionPoints[0] and connectionPoints[1] and meet
											// at connectionPoints[2]. Both copy the first pipe's
											// type.
											IList<XYZ> connectionPoints = this.GetConnectionPoints(pipingPair);
											bool hasConnectionPoints = connectionPoints != null && connectionPoints.Count > 0;
											if (hasConnectionPoints)
											{
												Pipe firstBendPipe = BradaDor.NewPipe(firstPiping.Piping, connectionPoints[0], connectionPoints[2]);
												Pipe secondBendPipe = BradaDor.NewPipe(firstPiping.Piping, connectionPoints[1], connectionPoints[2]);
												// Which bend pipe meets the first pipe depends on
												// whether connectionPoints[0] is on the first pipe's
												// line. If it is, the chain is first pipe,
												// firstBendPipe, secondBendPipe, second pipe; if
												// not, the two bend pipes swap places.
												bool startsOnFirst = firstPiping.IsPointOnPipingLine(connectionPoints[0]);
												if (startsOnFirst)
												{
													pipes.Add(firstPiping.Piping);
													pipes.Add(firstBendPipe);
													this.NewElbowFitting(pipes, true);
													doc.Regenerate();
													resultPipes.Add(firstPiping.Piping);
													pipes.Clear();
													pipes.Add(firstBendPipe);
													pipes.Add(secondBendPipe);
													this.NewElbowFitting(pipes, true);
													doc.Regenerate();
													resultPipes.Add(firstBendPipe);
													pipes.Clear();
													pipes.Add(secondBendPipe);
													pipes.Add(secondPiping.Piping);
													this.NewElbowFitting(pipes, true);
													doc.Regenerate();
													foreach (Pipe connectedPipe in pipes)
													{
														resultPipes.Add(connectedPipe);
													}
													bool needsBendFlange = flangeSymbols != null && flangeSymbols.Count > 0;
													if (needsBendFlange)
													{
														// The flange goes on the bend pipe that meets the
														// second pipe, at its own start point
														// connectionPoints[1].
														GroupValueManage bendFlange = new GroupValueManage(doc, secondBendPipe, connectionPoints[1], 50.0, flangeSymbols, true);
														bool bendFlangeFailed = !bendFlange.Go();
														if (bendFlangeFailed)
														{
															throw new Exception("法兰连接失败");
														}
													}
												}
												else
												{
													pipes.Add(firstPiping.Piping);
													pipes.Add(secondBendPipe);
													this.NewElbowFitting(pipes, true);
													doc.Regenerate();
													resultPipes.Add(firstPiping.Piping);
													pipes.Clear();
													pipes.Add(firstBendPipe);
													pipes.Add(secondBendPipe);
													this.NewElbowFitting(pipes, true);
													doc.Regenerate();
													resultPipes.Add(secondBendPipe);
													pipes.Clear();
													pipes.Add(firstBendPipe);
													pipes.Add(secondPiping.Piping);
													this.NewElbowFitting(pipes, true);
													doc.Regenerate();
													foreach (Pipe connectedPipe in pipes)
													{
														resultPipes.Add(connectedPipe);
													}
													bool needsBendFlange = flangeSymbols != null && flangeSymbols.Count > 0;
													if (needsBendFlange)
													{
														// Here firstBendPipe is the one meeting the second
														// pipe, so the flange sits at connectionPoints[0].
														GroupValueManage bendFlange = new GroupValueManage(doc, firstBendPipe, connectionPoints[0], 50.0, flangeSymbols);
														bool bendFlangeFailed = !bendFlange.Go();
														if (bendFlangeFailed)
														{
															throw new Exception("法兰连接失败");
														}
													}
												}
											}
										}
									}
									break;
								}
							case 22:
								// CreateElbowPipes supplies the new pipings. Index 0 is elbowed to
								// the first pipe and index 1 to the second, each in its own call.
								elbowPipings = this.CreateElbowPipes(pipingPair, doc);
								pipes.Add(firstPiping.Piping);
								pipes.Add(elbowPipings[0].Piping);
								this.NewElbowFitting(pipes, true);
								resultPipes.Add(firstPiping.Piping);
								pipes.Clear();
								pipes.Add(secondPiping.Piping);
								pipes.Add(elbowPipings[1].Piping);
								this.NewElbowFitting(pipes, true);
								foreach (Pipe connectedPipe in pipes)
								{
									resultPipes.Add(connectedPipe);
								}
								bool needsPairFlange = flangeSymbols != null && flangeSymbols.Count > 0;
								if (needsPairFlange)
								{
									// The flange goes on the second pipe, at the connector that
									// GetDistanceConnector picks for the point
									// GetDefferentPlaneInstersection finds between the second pipe
									// and elbowPipings[1].
									GroupValueManage pairFlange = new GroupValueManage(doc, secondPiping.Piping, secondPiping.GetDistanceConnector(secondPiping.GetDefferentPlaneInstersection(elbowPipings[1].Piping)).Origin, 100.0, flangeSymbols);
									bool pairFlangeFailed = !pairFlange.Go();
									if (pairFlangeFailed)
									{
										throw new Exception("法兰连接失败");
									}
								}
								break;
							case 23:
								elbowPipings = this.CreateElbowPipes(pipingPair, doc);
								// The first pipe takes a tee if either end of elbowPipings[0] lies
								// on its curve. Otherwise the first pipe takes an elbow and the
								// second pipe takes the tee.
								bool teeOnFirst = firstPiping.IsPointOnPipingCurve(elbowPipings[0].StartConnector.Origin) || firstPiping.IsPointOnPipingCurve(elbowPipings[0].EndConnector.Origin);
								if (teeOnFirst)
								{
									pipes.Add(firstPiping.Piping);
									pipes.Add(firstPiping.Piping);
									pipes.Add(elbowPipings[0].Piping);
									this.NewTeeFitting(ref pipes, true);
									foreach (Pipe connectedPipe in pipes)
									{
										resultPipes.Add(connectedPipe);
									}
									pipes.Clear();
									pipes.Add(secondPiping.Piping);
									pipes.Add(elbowPipings[1].Piping);
									this.NewElbowFitting(pipes, true);
									doc.Regenerate();
									bool needsTeeElbowFlange = flangeSymbols != null && flangeSymbols.Count > 0;
									if (needsTeeElbowFlange)
									{
										XYZ secondStartDirection = secondPiping.StartConnector.Direction;
										XYZ firstStartDirection = firstPiping.StartConnector.Direction;
										double startAngle = secondStartDirection.AngleTo(firstStartDirection);
										// The angle between the two start connector directions is
										// compared for exact equality with π/2, so a pair that is
										// only nearly perpendicular goes to the else branch. In
										// the perpendicular branch, a failed flange on the second
										// pipe is retried on elbowPipings[1] at the intersection
										// point before throwing.
										bool isPerpendicular = startAngle == Math.PI / 2;
										if (isPerpendicular)
										{
											GroupValueManage pipingFlange = new GroupValueManage(doc, secondPiping.Piping, secondPiping.GetDistanceConnector(secondPiping.GetDefferentPlaneInstersection(elbowPipings[1].Piping)).Origin, 100.0, flangeSymbols, false);
											bool pipingFlangeFailed = !pipingFlange.Go();
											if (pipingFlangeFailed)
											{
												GroupValueManage elbowPipeFlange = new GroupValueManage(doc, elbowPipings[1].Piping, secondPiping.GetDefferentPlaneInstersection(elbowPipings[1].Piping), 100.0, flangeSymbols);
												bool elbowPipeFlangeFailed = !elbowPipeFlange.Go();
												if (elbowPipeFlangeFailed)
												{
													throw new Exception("法兰连接失败");
												}
											}
										}
										else
										{
											GroupValueManage pipingFlange = new GroupValueManage(doc, secondPiping.Piping, secondPiping.GetDistanceConnector(secondPiping.GetDefferentPlaneInstersection(elbowPipings[1].Piping)).Origin, 100.0, flangeSymbols);
											bool pipingFlangeFailed = !pipingFlange.Go();
											if (pipingFlangeFailed)
											{
												throw new Exception("法兰连接失败");
											}
										}
									}
								}
								else
								{
									pipes.Add(firstPiping.Piping);
									pipes.Add(elbowPipings[0].Piping);
									this.NewElbowFitting(pipes, true);
									pipes.Clear();
									pipes.Add(secondPiping.Piping);
									pipes.Add(secondPiping.Piping);
									pipes.Add(elbowPipings[1].Piping);
									this.NewTeeFitting(ref pipes, true);
									foreach (Pipe connectedPipe in pipes)
									{
										resultPipes.Add(connectedPipe);
									}
									bool needsBranchTeeFlange = flangeSymbols != null && flangeSymbols.Count > 0;
									if (needsBranchTeeFlange)
									{
										GroupValueManage branchTeeFlange = new GroupValueManage(doc, secondPiping.Piping, secondPiping.GetDistanceConnector(secondPiping.GetDefferentPlaneInstersection(elbowPipings[1].Piping)).Origin, 100.0, flangeSymbols);
										bool branchTeeFlangeFailed = !branchTeeFlange.Go();
										if (branchTeeFlangeFailed)
										{
											throw new Exception("法兰连接失败");
										}
									}
								}
								break;
							case 24:
								// Both pipes take tees. Each is listed twice with its new piping,
								// as elsewhere, so the helper splits it where that piping meets
								// it.
								elbowPipings = this.CreateElbowPipes(pipingPair, doc);
								pipes.Add(firstPiping.Piping);
								pipes.Add(firstPiping.Piping);
								pipes.Add(elbowPipings[0].Piping);
								this.NewTeeFitting(ref pipes, true);
								foreach (Pipe connectedPipe in pipes)
								{
									resultPipes.Add(connectedPipe);
								}
								pipes.Clear();
								pipes.Add(secondPiping.Piping);
								pipes.Add(secondPiping.Piping);
								pipes.Add(elbowPipings[1].Piping);
								this.NewTeeFitting(ref pipes, true);
								foreach (Pipe connectedPipe in pipes)
								{
									resultPipes.Add(connectedPipe);
								}
								bool needsSecondTeeFlange = flangeSymbols != null && flangeSymbols.Count > 0;
								if (needsSecondTeeFlange)
								{
									// The flange goes on elbowPipings[1] at its intersection with
									// the second pipe.
									GroupValueManage secondTeeFlange = new GroupValueManage(doc, elbowPipings[1].Piping, secondPiping.GetDefferentPlaneInstersection(elbowPipings[1].Piping), 50.0, flangeSymbols);
									bool secondTeeFlangeFailed = !secondTeeFlange.Go();
									if (secondTeeFlangeFailed)
									{
										throw new Exception("法兰连接失败");
									}
								}
								break;
						}
						// Set after each pair passes the switch, whatever the case did.
						isConnected = true;
					}
				}
				catch (Exception ex)
				{
					// Rethrows, so the caller sees every failure, and resultPipes keeps whatever
					// was added before it.
					throw ex;
				}
			}
			else
			{
				// Reached with zero or one piping.
				throw new Exception("请选择两个管道！");
			}
			return isConnected;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PlanarFace GetPlanarFace(Element pipe)
		{
			// ComputeReferences is set so the faces read from this geometry carry references.
			Options options = new Options();
			options.ComputeReferences = true;
			// Scans every solid in the pipe's geometry and returns the first planar face whose
			// normal is parallel to the pipe's location line, that is, an end face. If no such
			// face is found, it returns null.
			foreach (GeometryObject geometryObject in pipe.get_Geometry(options))
			{
				Solid solid = geometryObject as Solid;
				bool isSolid = solid != null;
				if (isSolid)
				{
					IEnumerator faceEnumerator = solid.Faces.GetEnumerator();
					while (faceEnumerator.MoveNext())
					{
						Face face = (Face)faceEnumerator.Current;
						PlanarFace planarFace = face as PlanarFace;
						Line line = ((LocationCurve)pipe.Location).Curve as Line;
						bool isPlanar = planarFace != null;
						if (isPlanar)
						{
							bool isEndFace = planarFace.FaceNormal.IsParallelTo(line.Direction);
							if (isEndFace)
							{
								return planarFace;
							}
						}
					}
				}
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TopologyRelateKindEnum SelectConnectType(PlanarFace planarFaceOne, PlanarFace planarFaceTwo, Document doc, Element hyDuct, Element hyDuct1)
		{
			// Only hyDuct's direction is used, for the view plane below. The rotation comes from
			// planarFaceOne alone and is applied to both faces, so both outlines are compared in
			// one frame.
			XYZ direction = (((LocationCurve)hyDuct.Location).Curve as Line).Direction;
			Plane plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
			// Projects face one's normal onto the horizontal plane through the origin.
			XYZ projectedNormal = SoldeDex.CalcProjPointByPlane(planarFaceOne.FaceNormal, plane);
			// Slope of the face normal out of the XY plane, taken as negative (0 for a level
			// pipe). The rotation below is π/2 minus this angle, which lays the face flat.
			double angleOnPlaneTo = -planarFaceOne.FaceNormal.AngleTo(projectedNormal);
			XYZ rotationAxis;
			// A normal that is already level equals its projection, and their cross product would
			// be the zero vector, so the axis is taken against BasisZ instead.
			bool isParallel = planarFaceOne.FaceNormal.IsParallelTo(projectedNormal);
			if (isParallel)
			{
				rotationAxis = planarFaceOne.FaceNormal.CrossProduct(XYZ.BasisZ);
			}
			else
			{
				rotationAxis = planarFaceOne.FaceNormal.CrossProduct(projectedNormal);
			}
			// Example: a level pipe along X has normal (1,0,0), giving angle 0 and axis
			// (1,0,0)×(0,0,1) = (0,−1,0). A π/2 turn about that axis takes the normal to (0,0,1),
			// laying the face flat. The rotation is about the origin, as no point is passed.
			Transform transform = Transform.CreateRotation(rotationAxis, Math.PI / 2 - angleOnPlaneTo);
			// The plane is normal to hyDuct's line and passes through the active view's origin.
			// Both faces go through GetPolygonDataFromFilledRegion with this plane and the same
			// transform.
			Plane viewPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(direction, doc.ActiveView.Origin);
			VelbeNex.RevitTopologySuite.RevitPolygonDataBean firstPolygon = SoldeDex.GetPolygonDataFromFilledRegion(planarFaceOne, viewPlane, transform);
			VelbeNex.RevitTopologySuite.RevitPolygonDataBean secondPolygon = SoldeDex.GetPolygonDataFromFilledRegion(planarFaceTwo, viewPlane, transform);
			TopologyRelateKindEnum relateKind = default(TopologyRelateKindEnum);
			// A failed relate yields Disjoint, which ConnectPipingPairs handles like any relation
			// other than Cross or Parallel.
			bool relateFailed = !new VelbeNex.RevitTopologySuite.RevitPolygonRelateOperater().TryGetPolygonRelate(firstPolygon, secondPolygon, out relateKind);
			TopologyRelateKindEnum result;
			if (relateFailed)
			{
				result = TopologyRelateKindEnum.Disjoint;
			}
			else
			{
				result = relateKind;
			}
			return result;
		}
	}
}
