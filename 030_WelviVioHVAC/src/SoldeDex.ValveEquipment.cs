/*
 * Connects the piping connectors of family instances to parallel main pipes. It draws short branch
 * pipes, optionally with flexible hoses and valve groups, and records each connection as a
 * main/branch pair that ConnectPipingPairs then joins. The connector routines walk each connector
 * against a working copy of the pipes and match on pipe system type. They use only unconnected
 * connectors and drop a main pipe once it is used, so within one call each main feeds at most one
 * connector. The ValveEquipmentConn overloads run inside a SubTransaction that finally rolls back
 * unless it was committed. The multi-unit overload pairs units that face each other across the
 * main, handles groups in order of Position, and re-finds the main pipes after each group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.LIB;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System.Windows.Forms;
using WelviVio.Revit;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using System.Runtime.CompilerServices;
namespace WelviVio.HVAC
{
	public partial class SoldeDex
	{
		/// <summary>
		/// Returns a flat list in which each main piping is followed by the branch built for it, so
		/// the entries come in pairs. It returns null when either input is null or empty. In mode 1
		/// it also returns null as soon as an angle check fails, and the pairs already found are
		/// discarded. Mode 0 uses a fixed 0.2 offset; mode 1 uses the per-system distance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<HYPiping<Pipe>> ConnectPipesToConnectors(IList<Connector> connectors, IList<Pipe> pipes, Document doc, bool bFlex, double flexLength, int mode = 0)
		{
			IList<HYPiping<Pipe>> result = new List<HYPiping<Pipe>>();
			bool noConnectors;
			if (connectors != null)
			{
				noConnectors = connectors.Count < 1;
			}
			else
			{
				noConnectors = true;
			}
			// noConnectors is true when connectors is null or empty; together with the pipe check this
			// takes the null return for empty input.
			if (!(noConnectors ? true : (pipes == null ? true : pipes.Count < 1)))
			{
				// Working copy so a used main pipe can be removed without changing the caller's
				// list; removing inside the foreach works only because the loop breaks right
				// after.
				IList<Pipe> remainingPipes = new List<Pipe>();
				foreach (Pipe pipe in pipes)
				{
					remainingPipes.Add(pipe);
				}
				FamilyInstance owner = null;
				foreach (Connector connector in connectors)
				{
					owner = (connector.Owner as FamilyInstance);
					foreach (Pipe mainPipe in remainingPipes)
					{
						HYPiping<Pipe> piping = new HYPiping<Pipe>(mainPipe);
						// Match rule: same system type, or an OtherPipe connector paired with any
						// pipe that is neither supply nor return hydronic.
						if (connector.PipeSystemType == piping.GetConnectorPipingSystemType().pipeSystemType || (connector.PipeSystemType == PipeSystemType.OtherPipe && piping.GetConnectorPipingSystemType().pipeSystemType != PipeSystemType.SupplyHydronic && piping.GetConnectorPipingSystemType().pipeSystemType != PipeSystemType.ReturnHydronic))
						{
							// A connector that is already connected is skipped for every pipe, so
							// it gets no branch.
							if (!connector.IsConnected)
							{
								double distance = 0.2;
								if (mode == 1)
								{
									distance = GetDistanceSystemTypeSet(connector.PipeSystemType);
								}
								// Hoses apply only to supply and return hydronic connectors; for
								// any other system bFlex is overridden to false.
								bool useFlex = bFlex;
								if (connector.PipeSystemType != PipeSystemType.SupplyHydronic && connector.PipeSystemType != PipeSystemType.ReturnHydronic)
								{
									useFlex = false;
								}
								// The branch runs from the offset point to the connector point,
								// and both helpers get the same useFlex and flexLength so the gap
								// left for a hose is consistent.
								Pipe newPipe = BradaDor.NewPipe(piping.Piping, GetOffsetPointFromConnector(connector, distance, useFlex, flexLength), GetConnectorPoint(connector, useFlex, flexLength));
								ApplyConnectorSizeToPipe(connector, newPipe);
								// Regenerate so the new pipe's size and connectors are current
								// before it is joined to the owner.
								doc.Regenerate();
								ConnectPipeWithValve(owner, newPipe, useFlex, flexLength, doc);
								if (mode == 1)
								{
									bool canConnect = false;
									// In mode 1 the pair records the piping returned by the angle
									// check, which need not be the new pipe itself.
									HYPiping<Pipe> connectedPiping = CheckPipingsAngleOrCanConnect(piping, new HYPiping<Pipe>(newPipe), doc, ref canConnect);
									if (!canConnect)
									{
										return null;
									}
									result.Add(piping);
									result.Add(connectedPiping);
									remainingPipes.Remove(mainPipe);
									break;
								}
								else
								{
									result.Add(piping);
									result.Add(new HYPiping<Pipe>(newPipe));
									remainingPipes.Remove(mainPipe);
									break;
								}
							}
						}
					}
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// Uses the same matching as ConnectPipesToConnectors, but the branch ends exactly at the
		/// connector origin and is joined by ConnectPipeToElement, with no hose or valve handling.
		/// It does not check its inputs for null or empty. It returns null only in mode 1 when an
		/// angle check fails; otherwise it returns the main/branch pairs, which may be empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<HYPiping<Pipe>> ConnectPipesAtOrigins(IList<Connector> connectors, IList<Pipe> pipes, Document doc, int mode = 0)
		{
			IList<HYPiping<Pipe>> result = new List<HYPiping<Pipe>>();
			IList<Pipe> remainingPipes = new List<Pipe>();
			foreach (Pipe pipe in pipes)
			{
				remainingPipes.Add(pipe);
			}
			FamilyInstance owner = null;
			foreach (Connector connector in connectors)
			{
				XYZ origin = connector.Origin;
				owner = (connector.Owner as FamilyInstance);
				foreach (Pipe mainPipe in remainingPipes)
				{
					HYPiping<Pipe> piping = new HYPiping<Pipe>(mainPipe);
					if (connector.PipeSystemType == piping.GetConnectorPipingSystemType().pipeSystemType || (connector.PipeSystemType == PipeSystemType.OtherPipe && piping.GetConnectorPipingSystemType().pipeSystemType != PipeSystemType.SupplyHydronic && piping.GetConnectorPipingSystemType().pipeSystemType != PipeSystemType.ReturnHydronic))
					{
						if (!connector.IsConnected)
						{
							double distance = 0.2;
							if (mode == 1)
							{
								distance = GetDistanceSystemTypeSet(connector.PipeSystemType);
							}
							// The start point lies distance along the connector's direction, for
							// example 0.2 in mode 0, and the end point is the connector origin.
							XYZ point = GetPointAlongConnector(connector, distance);
							Pipe newPipe = BradaDor.NewPipe(piping.Piping, point, origin);
							ApplyConnectorSizeToPipe(connector, newPipe);
							doc.Regenerate();
							ConnectPipeToElement(owner, newPipe);
							if (mode == 1)
							{
								bool canConnect = false;
								HYPiping<Pipe> connectedPiping = CheckPipingsAngleOrCanConnect(piping, new HYPiping<Pipe>(newPipe), doc, ref canConnect);
								if (!canConnect)
								{
									return null;
								}
								result.Add(piping);
								result.Add(connectedPiping);
								remainingPipes.Remove(mainPipe);
								break;
							}
							else
							{
								result.Add(piping);
								result.Add(new HYPiping<Pipe>(newPipe));
								remainingPipes.Remove(mainPipe);
								break;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Connects one unit to the main pipes with rigid branches and valve groups. A return of
		/// false or an exception leaves the SubTransaction uncommitted, so finally rolls back every
		/// branch and valve placed so far. Throws ArgumentNullException when pipes is null or empty
		/// or fi is null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ValveEquipmentConn(FamilyInstance fi, Document doc, IList<Pipe> pipes, double distance, List<FamilySymbol> fsList)
		{
			SubTransaction subTransaction = null;
			XYZ point = null;
			try
			{
				bool noPipes;
				if (pipes != null)
				{
					noPipes = pipes.Count < 1;
				}
				else
				{
					noPipes = true;
				}
				if (noPipes || fi == null)
				{
					throw new ArgumentNullException(MessageCatalog.StringTable.m9JtkDngqg(7840), MessageCatalog.StringTable.m9JtkDngqg(4410));
				}
				subTransaction = new SubTransaction(doc);
				subTransaction.Start();
				ConnectHelper connectHelper = new ConnectHelper();
				IList<Connector> connectors = connectHelper.GetHYElementConnector(fi, Domain.DomainPiping);
				IList<HYPiping<Pipe>> pipingPairs = new List<HYPiping<Pipe>>();
				IList<Pipe> remainingPipes = new List<Pipe>();
				foreach (Pipe pipe in pipes)
				{
					remainingPipes.Add(pipe);
				}
				foreach (Connector connector in connectors)
				{
					foreach (Pipe pipe2 in remainingPipes)
					{
						HYPiping<Pipe> piping = new HYPiping<Pipe>(pipe2);
						if (connector.PipeSystemType == piping.GetConnectorPipingSystemType().pipeSystemType || (connector.PipeSystemType == PipeSystemType.OtherPipe && piping.GetConnectorPipingSystemType().pipeSystemType != PipeSystemType.SupplyHydronic && piping.GetConnectorPipingSystemType().pipeSystemType != PipeSystemType.ReturnHydronic))
						{
							if (!connector.IsConnected)
							{
								// The branch length comes from the per-system setting for this
								// connector's system type.
								double pipeDistance = this.GetDistanceSystemTypeSet(connector.PipeSystemType);
								point = GetPointAlongConnector(connector, pipeDistance);
								// The branch starts at the connector. It is then joined at
								// whichever end coincides with the connector origin, because the
								// order of the new pipe's start and end is not assumed.
								Pipe branchPipe = BradaDor.NewPipe(piping.Piping, connector, point);
								ApplyConnectorSizeToPipe(connector, branchPipe);
								doc.Regenerate();
								HYPiping<Pipe> newPiping = new HYPiping<Pipe>(branchPipe);
								if (newPiping.StartConnector.Origin.IsAlmostEqualTo(connector.Origin))
								{
									newPiping.StartConnector.Connector.ConnectTo(connector);
								}
								else
								{
									newPiping.EndConnector.Connector.ConnectTo(connector);
								}
								// fsList is read by position: entries 0 and 1 for supply hydronic,
								// 2 and 3 for return hydronic, with null entries skipped. A
								// hydronic connector therefore needs at least four entries, or the
								// indexer throws. Other systems get no valves.
								List<FamilySymbol> valveSymbols = new List<FamilySymbol>();
								if (connector.PipeSystemType == PipeSystemType.SupplyHydronic)
								{
									if (fsList[0] != null)
									{
										valveSymbols.Add(fsList[0]);
									}
									if (fsList[1] != null)
									{
										valveSymbols.Add(fsList[1]);
									}
								}
								else if (connector.PipeSystemType == PipeSystemType.ReturnHydronic)
								{
									if (fsList[2] != null)
									{
										valveSymbols.Add(fsList[2]);
									}
									if (fsList[3] != null)
									{
										valveSymbols.Add(fsList[3]);
									}
								}
								if (valveSymbols.Count > 0)
								{
									// Builds the valve group on the new branch at the connector
									// origin. If Go fails, the exception below leaves the
									// sub-transaction uncommitted, so everything is rolled back.
									GroupValueManage groupValueManage = new GroupValueManage(doc, newPiping.Piping, connector.Origin, 100.0, valveSymbols);
									if (!groupValueManage.Go())
									{
										throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(7420));
									}
									// Once the valves are inserted, the piece returned by
									// GetEndPipe, not the original branch, is checked against the
									// main and recorded in the pair.
									HYPiping<Pipe> endPiping = new HYPiping<Pipe>(groupValueManage.GetEndPipe());
									bool canConnect = false;
									HYPiping<Pipe> item = this.CheckPipingsAngleOrCanConnect(piping, endPiping, doc, ref canConnect);
									if (!canConnect)
									{
										return false;
									}
									pipingPairs.Add(piping);
									pipingPairs.Add(item);
								}
								else
								{
									bool canConnect = false;
									HYPiping<Pipe> item2 = this.CheckPipingsAngleOrCanConnect(piping, newPiping, doc, ref canConnect);
									if (!canConnect)
									{
										return false;
									}
									pipingPairs.Add(piping);
									pipingPairs.Add(item2);
								}
								// Each main is used for one connector only; the break also keeps
								// the removal from disturbing the enumeration.
								remainingPipes.Remove(pipe2);
								break;
							}
						}
					}
				}
				// ConnectPipingPairs takes the pairs collected above and may replace pipes through
				// ref. The commit follows whatever it returns, so a false result still keeps the
				// branches.
				bool result = this.ConnectPipingPairs(pipingPairs, doc, ref pipes, false, 0.0, null);
				subTransaction.Commit();
				return result;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (subTransaction != null && subTransaction.GetStatus() != TransactionStatus.Committed)
				{
					subTransaction.RollBack();
				}
			}
		}

		/// <summary>
		/// Flex-capable variant. It filters the unit's connectors down to the unconnected ones and
		/// lets TryConnectPipes build branches, hoses and valve groups and collect main/branch
		/// pairs. It then joins the pairs, passing on the valve groups that failed to place, keyed
		/// by main piping. When TryConnectPipes returns false nothing is committed and finally
		/// rolls back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ValveEquipmentConn(FamilyInstance fi, Document doc, IList<Pipe> pipes, double distance, List<FamilySymbol> fsList, bool bFlex, double flexLength)
		{
			SubTransaction subTransaction = null;
			try
			{
				bool noPipes;
				if (pipes != null)
				{
					noPipes = pipes.Count < 1;
				}
				else
				{
					noPipes = true;
				}
				if (noPipes || fi == null)
				{
					throw new ArgumentNullException(MessageCatalog.StringTable.m9JtkDngqg(7840), MessageCatalog.StringTable.m9JtkDngqg(4410));
				}
				subTransaction = new SubTransaction(doc);
				subTransaction.Start();
				ConnectHelper connectHelper = new ConnectHelper();
				IList<Connector> connectors = connectHelper.GetHYElementConnector(fi, Domain.DomainPiping);
				connectors = this.GetUnconnectedConnectors(connectors);
				IList<HYPiping<Pipe>> pipingPairs = new List<HYPiping<Pipe>>();
				Dictionary<HYPiping<Pipe>, List<FamilySymbol>> dictionary = new Dictionary<HYPiping<Pipe>, List<FamilySymbol>>();
				if (this.TryConnectPipes(connectors, pipes, doc, bFlex, flexLength, fsList, ref pipingPairs, connectHelper, ref dictionary, 0))
				{
					bool result = this.ConnectPipingPairs(pipingPairs, doc, ref pipes, bFlex, flexLength, dictionary);
					subTransaction.Commit();
					return result;
				}
				return false;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (subTransaction != null && subTransaction.GetStatus() != TransactionStatus.Committed)
				{
					subTransaction.RollBack();
				}
			}
		}

		/// <summary>
		/// Returns false when connectors or pipes are null or empty, or when any angle check fails.
		/// Otherwise it returns true, even if no connector matched and pipingPairs stayed empty.
		/// Pairs are appended to the caller's list, so an early false leaves partial pairs that the
		/// caller's rollback discards.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool TryConnectPipes(IList<Connector> connectors, IList<Pipe> pipes, Document doc, bool bFlex, double flexLength, List<FamilySymbol> familySymbols, ref IList<HYPiping<Pipe>> pipingPairs, ConnectHelper connectHelper, ref Dictionary<HYPiping<Pipe>, List<FamilySymbol>> failedValveGroups, int mode = 0)
		{
			IList<Pipe> remainingPipes = new List<Pipe>();
			bool result;
			if (connectors != null)
			{
				result = (connectors.Count >= 1);
			}
			else
			{
				result = false;
			}
			if (!result || pipes == null || pipes.Count < 1)
			{
				return false;
			}
			foreach (Pipe pipe in pipes)
			{
				remainingPipes.Add(pipe);
			}
			foreach (Connector connector in connectors)
			{
				foreach (Pipe pipe2 in remainingPipes)
				{
					HYPiping<Pipe> hypiping = new HYPiping<Pipe>(pipe2);
					if (connector.PipeSystemType == hypiping.GetConnectorPipingSystemType().pipeSystemType || (connector.PipeSystemType == PipeSystemType.OtherPipe && hypiping.GetConnectorPipingSystemType().pipeSystemType != PipeSystemType.SupplyHydronic && hypiping.GetConnectorPipingSystemType().pipeSystemType != PipeSystemType.ReturnHydronic))
					{
						if (!connector.IsConnected)
						{
							HYPiping<Pipe> newPiping = null;
							// Builds the branch, with a hose when the connector is hydronic and
							// bFlex is set, and joins it to the connector; newPiping receives the
							// result.
							this.CreatePipeAndConnect(bFlex, flexLength, connector, hypiping, ref newPiping, doc, connectHelper);
							List<FamilySymbol> valveSymbols = new List<FamilySymbol>();
							if (connector.PipeSystemType == PipeSystemType.SupplyHydronic)
							{
								if (familySymbols[0] != null)
								{
									valveSymbols.Add(familySymbols[0]);
								}
								if (familySymbols[1] != null)
								{
									valveSymbols.Add(familySymbols[1]);
								}
							}
							else if (connector.PipeSystemType == PipeSystemType.ReturnHydronic)
							{
								if (familySymbols[2] != null)
								{
									valveSymbols.Add(familySymbols[2]);
								}
								if (familySymbols[3] != null)
								{
									valveSymbols.Add(familySymbols[3]);
								}
							}
							if (valveSymbols.Count > 0)
							{
								GroupValueManage groupValueManage = new GroupValueManage(doc, newPiping.Piping, connector.Origin, 100.0, valveSymbols, false);
								Pipe endPipe = null;
								if (!groupValueManage.Go())
								{
									// A failed valve group does not stop the run. Its symbols are
									// recorded under the main piping, overwriting any earlier
									// entry for that key, and the plain branch stands in as the
									// end pipe.
									failedValveGroups[hypiping] = valveSymbols;
									endPipe = newPiping.Piping;
								}
								else
								{
									endPipe = groupValueManage.GetEndPipe();
								}
								HYPiping<Pipe> endPiping = new HYPiping<Pipe>(endPipe);
								bool canConnect = false;
								HYPiping<Pipe> item = this.CheckPipingsAngleOrCanConnect(hypiping, endPiping, doc, ref canConnect);
								if (!canConnect)
								{
									return false;
								}
								pipingPairs.Add(hypiping);
								pipingPairs.Add(item);
							}
							else
							{
								bool canConnect = false;
								HYPiping<Pipe> item2 = this.CheckPipingsAngleOrCanConnect(hypiping, newPiping, doc, ref canConnect);
								if (!canConnect)
								{
									return false;
								}
								pipingPairs.Add(hypiping);
								pipingPairs.Add(item2);
							}
							// Remove the used main and break at once, so the enumeration over
							// remainingPipes is never resumed after the change.
							remainingPipes.Remove(pipe2);
							break;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Builds the branch between the connector and the main side and returns it through
		/// newPiping. Only supply or return hydronic connectors with bFlex set get a hose: the pipe
		/// then stops short of the connector and a hose family fills the gap between them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreatePipeAndConnect(bool bFlex, double flexLength, Connector connector, HYPiping<Pipe> mainPiping, ref HYPiping<Pipe> newPiping, Document doc, ConnectHelper connectHelper)
		{
			double pipeDistance = GetDistanceSystemTypeSet(connector.PipeSystemType);
			if (bFlex && (connector.PipeSystemType == PipeSystemType.SupplyHydronic || connector.PipeSystemType == PipeSystemType.ReturnHydronic))
			{
				// The pipe runs from the flex-adjusted connector point to the offset point,
				// leaving the hose's length free at the connector side.
				Pipe pipe = BradaDor.NewPipe(mainPiping.Piping, GetConnectorPoint(connector, bFlex, flexLength), GetOffsetPointFromConnector(connector, pipeDistance, bFlex, flexLength));
				ApplyConnectorSizeToPipe(connector, pipe);
				doc.Regenerate();
				newPiping = new HYPiping<Pipe>(pipe);
				Connector pipeConnector = null;
				FamilyInstance familyInstance = null;
				FamilySymbol symbol = this.FindOrLoadFamilySymbol(MessageCatalog.StringTable.m9JtkDngqg(8504), MessageCatalog.StringTable.m9JtkDngqg(8514), doc);
				UnifiedModified.ActivateFamilySymbol(symbol);
				List<XYZ> hosePoints = new List<XYZ>();
				// The end facing the connector is the one whose distance from the connector origin
				// equals the hose length within 0.001. The hose length is flexLength divided by
				// 1000 and converted by UnitConvert.LengthToStd; for example, flexLength 300
				// passes 0.3 to the conversion. If the start does not match, the end connector is
				// used.
				if (Math.Abs(newPiping.StartConnector.Origin.DistanceTo(connector.Origin) - UnitConvert.LengthToStd(flexLength / 1000.0)) < 0.001)
				{
					pipeConnector = newPiping.StartConnector.Connector;
				}
				else
				{
					pipeConnector = newPiping.EndConnector.Connector;
				}
				// The hose is placed at the midpoint of the gap: a connector origin of (0,0,0) and
				// a pipe end of (2,0,0) give (1,0,0).
				hosePoints.Add((pipeConnector.Origin - connector.Origin) / 2.0 + connector.Origin);
				// Each placed instance gets the length parameter; familyInstance keeps the last
				// one, which is the one rotated and connected below.
				foreach (object placed in connectHelper.LayFamilyInstance(hosePoints, symbol, StructuralType.NonStructural, doc))
				{
					familyInstance = (placed as FamilyInstance);
					familyInstance.GetParameter(MessageCatalog.StringTable.m9JtkDngqg(8522)).Set(UnitConvert.LengthToStd(flexLength / 1000.0));
				}
				// Rotates the hose about its placement point so its axis follows the
				// connector-to-pipe direction.
				this.RotateFamilyToOrientation((pipeConnector.Origin - connector.Origin).Normalize(), doc, familyInstance, connectHelper, hosePoints.FirstOrDefault<XYZ>());
				// Regenerate after the rotation so the hose's connector origins are final before
				// the nearest-connector lookups.
				doc.Regenerate();
				connectHelper.GetHYElementConnector(familyInstance, Domain.DomainPiping).GetNearestConnector(pipeConnector.Origin).ConnectTo(pipeConnector);
				connectHelper.GetHYElementConnector(familyInstance, Domain.DomainPiping).GetNearestConnector(connector.Origin).ConnectTo(connector);
				return;
			}
			// Rigid case: the branch starts at the connector and runs to the offset point, and the
			// end that coincides with the connector origin is connected.
			Pipe pipe2 = BradaDor.NewPipe(mainPiping.Piping, connector, GetOffsetPointFromConnector(connector, pipeDistance, bFlex, flexLength));
			ApplyConnectorSizeToPipe(connector, pipe2);
			doc.Regenerate();
			newPiping = new HYPiping<Pipe>(pipe2);
			if (newPiping.StartConnector.Origin.IsAlmostEqualTo(connector.Origin))
			{
				newPiping.StartConnector.Connector.ConnectTo(connector);
				return;
			}
			newPiping.EndConnector.Connector.ConnectTo(connector);
		}

		/// <summary>
		/// Connects several units to a set of parallel main pipes, pairing units that face each
		/// other across the main. Throws if any pipe is not parallel to the first. Returns false as
		/// soon as a single unit fails, false for an empty unit list, and true once at least one
		/// group has been processed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ValveEquipmentConn(IList<FamilyInstance> familyInstances, Document doc, IList<Pipe> pipes, double distance, List<FamilySymbol> fsList)
		{
			bool result = false;
			IList<HYPiping<Pipe>> mainPipings = new List<HYPiping<Pipe>>();
			List<ObmeMex> mainLines = new List<ObmeMex>();
			List<XYZ> mainEndPoints = new List<XYZ>();
			foreach (Pipe piping in pipes)
			{
				HYPiping<Pipe> item = new HYPiping<Pipe>(piping);
				mainPipings.Add(item);
			}
			HYPiping<Pipe> hypiping = null;
			// The outer loop body runs once: the first main piping becomes the reference hypiping,
			// which is used below for the facing tests and the distances.
			foreach (HYPiping<Pipe> hypiping2 in mainPipings)
			{
				hypiping = hypiping2;
				foreach (HYPiping<Pipe> hypiping3 in mainPipings)
				{
					if (!hypiping2.IsParallel(hypiping3.Piping))
					{
						throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(8288));
					}
					ObmeMex mainLine = new ObmeMex(hypiping3.StartConnector.Origin, hypiping3.EndConnector.Origin);
					mainLines.Add(mainLine);
					// Records one end per main. When a pipe's start connector faces the same way
					// as the reference's start, its end origin is kept; otherwise its start origin
					// is kept. Parallel mains drawn in opposite directions thus record matching
					// ends.
					if (!hypiping3.StartConnector.Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(hypiping2.StartConnector.Connector.CoordinateSystem.BasisZ))
					{
						mainEndPoints.Add(hypiping3.StartConnector.Origin);
					}
					else
					{
						mainEndPoints.Add(hypiping3.EndConnector.Origin);
					}
				}
				break;
			}
			IList<EquipmentCoilDouble> coilGroups = new List<EquipmentCoilDouble>();
			// Each unit i is paired with at most one later unit j. An unpaired last unit is added
			// on the step before it, and only when it was not already paired; a single unit is
			// added on its own step.
			for (int i = 0; i < familyInstances.Count; i++)
			{
				bool isPaired = false;
				for (int j = i + 1; j < familyInstances.Count; j++)
				{
					if (!this.IsInstanceAlreadyCoiled(coilGroups, familyInstances[i]) && !this.IsInstanceAlreadyCoiled(coilGroups, familyInstances[j]) && this.AreEquipmentsFacingAcrossPipe(familyInstances[i], familyInstances[j], hypiping))
					{
						coilGroups.Add(new EquipmentCoilDouble(familyInstances[i], familyInstances[j], true, this.GetDistanceToPipe(familyInstances[i], hypiping)));
						isPaired = true;
						break;
					}
				}
				if (!isPaired && !this.IsInstanceAlreadyCoiled(coilGroups, familyInstances[i]))
				{
					coilGroups.Add(new EquipmentCoilDouble(familyInstances[i], null, false, this.GetDistanceToPipe(familyInstances[i], hypiping)));
				}
				if (!isPaired && i == familyInstances.Count - 2 && !this.IsInstanceAlreadyCoiled(coilGroups, familyInstances[i + 1]))
				{
					coilGroups.Add(new EquipmentCoilDouble(familyInstances[i + 1], null, false, this.GetDistanceToPipe(familyInstances[i + 1], hypiping)));
				}
			}
			// Groups are processed in ascending Position; each group was built with
			// GetDistanceToPipe of its first unit.
			coilGroups = coilGroups.OrderBy(c => c.Position).ToList<EquipmentCoilDouble>();
			foreach (EquipmentCoilDouble equipmentCoilDouble in coilGroups)
			{
				// A double group is connected through CreatePipeConnections. A single unit goes
				// through the one-unit overload, whose failure ends the loop with false while
				// groups already connected stay in place.
				if (equipmentCoilDouble.IsDouble)
				{
					// The previous group may have split the mains, so the main pipings are rebuilt
					// from the current list before each double group.
					mainPipings.Clear();
					foreach (Pipe pipe2 in pipes)
					{
						mainPipings.Add(new HYPiping<Pipe>(pipe2));
					}
					IList<HYPiping<Pipe>> pipingPairs = this.CreatePipeConnections(equipmentCoilDouble, mainPipings, fsList);
					Document document = (equipmentCoilDouble.ElemFirst as Element).Document;
					// Uses the document of the group's first unit, and the joined result may
					// replace pipes through ref.
					this.ConnectPipingPairs(pipingPairs, document, ref pipes, false, 0.0, null);
				}
				else if (!this.ValveEquipmentConn(equipmentCoilDouble.ElemFirst as FamilyInstance, doc, pipes, distance, fsList))
				{
					return false;
				}
				// The mains are re-found after each group. For each recorded line, the first
				// current pipe lying on that line with an end at a recorded end point is kept.
				IList<Pipe> foundPipes = new List<Pipe>();
				foreach (ObmeMex obmemex in mainLines)
				{
					foreach (Pipe pipe3 in pipes)
					{
						bool found = false;
						HYPiping<Pipe> hypiping4 = new HYPiping<Pipe>(pipe3);
						if (obmemex.IsLineOnLine(hypiping4.GetLocationCurve() as Line))
						{
							foreach (XYZ endPoint in mainEndPoints)
							{
								if (endPoint.IsAlmostEqualTo(hypiping4.StartConnector.Origin) || endPoint.IsAlmostEqualTo(hypiping4.EndConnector.Origin))
								{
									foundPipes.Add(pipe3);
									found = true;
									break;
								}
							}
							if (found)
							{
								break;
							}
						}
					}
				}
				// The list is replaced only when every recorded line found a pipe; otherwise the
				// current pipes are kept for the next group.
				if (foundPipes.Count == mainLines.Count)
				{
					pipes = foundPipes;
				}
				// result becomes true after any processed group, so it stays false only when there
				// are no units.
				result = true;
			}
			return result;
		}
	}
}
