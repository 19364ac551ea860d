/*
 * Lets the user box-select crossing MEP runs in the active view and bends one run around the other
 * with an offset segment, inside one transaction kept open across repeated picks. Execute loops on
 * rectangle selection, takes the first intersecting pair and their crossing point, and asks
 * SelectElementToBypass which run to reroute. GetWidth and GetHeight supply the dialog defaults,
 * and HasRoutingFitting checks that the rerouted run's type resolves a FamilySymbol before a
 * per-kind helper's NewPipePIANYI does the reroute. Cancelling a pick ends the loop and commits
 * every reroute made so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
	/// <summary>
	/// Manual transaction mode means Execute must start, commit or roll back its own Transaction.
	/// </summary>
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class AutoRoundBeam : IExternalCommand
	{
		/// <summary>
		/// Starts at true, so element kinds other than pipe, duct, conduit and cable tray pass
		/// unchecked. For pipes and ducts, the type's first elbow routing rule must name a
		/// FamilySymbol, and any exception while reading it counts as false.
		/// </summary>
		private bool HasRoutingFitting(Element e)
		{
			bool result = true;
			if (e is Pipe)
			{
				_ = (e as Pipe).PipeType.RoutingPreferenceManager;
				try
				{
					if (!(RevitDocumentExtension.GetElementById(e.Document, (e as Pipe).PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) is FamilySymbol))
					{
						result = false;
					}
				}
				catch
				{
					result = false;
				}
			}
			else if (e is Duct)
			{
				_ = (e as Duct).DuctType.RoutingPreferenceManager;
				try
				{
					if (!(RevitDocumentExtension.GetElementById(e.Document, (e as Duct).DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) is FamilySymbol))
					{
						result = false;
					}
				}
				catch
				{
					result = false;
				}
			}
			else if (e is Conduit)
			{
				// Goes from the element's type to an id held in a type parameter and requires that
				// id to resolve to a FamilySymbol. This branch has no try/catch, so an exception
				// here reaches Execute's general catch and fails the command.
				if (!(RevitDocumentExtension.GetElementById(e.Document, RevitDocumentExtension.GetElementById(e.Document, (e as Conduit).get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId()).get_Parameter((BuiltInParameter)(-1114394)).AsElementId()) is FamilySymbol))
				{
					result = false;
				}
			}
			else if (e is CableTray && !(RevitDocumentExtension.GetElementById(e.Document, RevitDocumentExtension.GetElementById(e.Document, (e as CableTray).get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId()).get_Parameter((BuiltInParameter)(-1114393)).AsElementId()) is FamilySymbol))
			{
				result = false;
			}
			return result;
		}

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			Transaction transaction = null;
			if (commandData == null)
			{
				throw new ArgumentNullException("commandData");
			}
			UIDocument activeUIDocument = commandData.Application.ActiveUIDocument;
			Document document = activeUIDocument.Document;
			Selection selection = activeUIDocument.Selection;
			// The view-type check runs before any transaction exists, so returning Cancelled here
			// leaves nothing to roll back.
			List<ViewType> viewTypes = BradaDor.ListViewNeed(2);
			if (!BradaDor.ViewCheck(activeUIDocument, viewTypes))
			{
				return Result.Cancelled;
			}
			try
			{
				Assist.RevitVersionFuncs.ClearSelection(selection);
				string transactionName = "自动绕梁";
				// One transaction spans the whole pick loop, so all reroutes in a session are
				// committed or rolled back together.
				transaction = new Transaction(document, transactionName);
				transaction.Start();
				IList<Element> pickedElements = new List<Element>();
				ISelectionFilter selectionFilter = new DuctSideAirVent.ElemSJPYSelectionFilter(false);
				// Leaves the loop only by break: when the user cancels a pick, or when the routing
				// check fails.
				while (true)
				{
					try
					{
						IList<Element> picked = selection.PickElementsByRectangle(selectionFilter, "框选两根管道(管)，再右击执行命令");
						pickedElements = picked;
						// An empty pick shows a message and prompts again instead of ending the
						// command.
						if (picked.Count < 1)
						{
							BelbeTec.Information("未选中元素,请框选两根相交的管道(管)");
							continue;
						}
						Element first = null;
						Element second = null;
						bool found = false;
						XYZ intersection = null;
						// Takes the first pair that IsElementIntersectsElement accepts and ignores
						// the remaining picks. The found flag stops the outer loop as well.
						for (int i = 0; i < pickedElements.Count; i++)
						{
							for (int j = 1; j < pickedElements.Count; j++)
							{
								if (BradaDor.IsElementIntersectsElement(pickedElements.ElementAt(i), pickedElements.ElementAt(j)))
								{
									first = pickedElements.ElementAt(i);
									second = pickedElements.ElementAt(j);
									found = true;
									// Both locations are read as straight lines, and the crossing
									// point comes from intersecting the first line with the line
									// returned by getIntersectLine.
									Line firstLine = (first.Location as LocationCurve).Curve as Line;
									Line secondLine = (second.Location as LocationCurve).Curve as Line;
									ObmeMex obmeMex = new ObmeMex(firstLine);
									intersection = obmeMex.IntersectionPoint(BradaDor.getIntersectLine(firstLine, secondLine));
									break;
								}
							}
							if (found)
							{
								break;
							}
						}
						// Needs two distinct elements and a crossing point; otherwise a message is
						// shown and the user picks again.
						if (first != null && second != null && first.Id != second.Id && intersection != null)
						{
							Element bypassElement = SelectElementToBypass(first, second);
							Element otherElement = null;
							// Because the two ids differ, otherElement is whichever of the pair
							// was not chosen for rerouting.
							if (bypassElement.Id != first.Id)
							{
								otherElement = first;
							}
							else if (bypassElement.Id != second.Id)
							{
								otherElement = second;
							}
							double otherHeight = GetHeight(otherElement);
							double otherWidth = GetWidth(otherElement);
							double bypassHeight = GetHeight(bypassElement);
							string typeName = "管道";
							if (bypassElement is CableTray)
							{
								typeName = "电缆桥架";
							}
							// Example: if the other run is 1.0 ft wide and the bypass height is
							// 0.25 ft, the default width is 1.0 + 0.4 = 1.4.
							double defaultWidth = otherWidth + 1.6 * bypassHeight;
							// Example: if the other height is 0.5 and the bypass height is 0.25,
							// then 0.5 − 0.55 < 0, so the default offset is 0.55. A taller
							// obstacle uses its own height.
							double defaultOffset = ((otherHeight - 2.2 * bypassHeight > 0.0) ? otherHeight : (2.2 * bypassHeight));
							FormAutoRoungBeam form = new FormAutoRoungBeam(defaultWidth, defaultOffset, typeName);
							DialogResult dialogResult = form.ShowDialog();
							double width = 0.0;
							double offset = 0.0;
							double angle = 0.0;
							IList<XYZ> points = new List<XYZ>();
							if (dialogResult == DialogResult.OK)
							{
								// Dialog lengths are taken as millimetres and divided by 304.8 to
								// get Revit's internal feet (300 mm ≈ 0.984 ft). The angle is
								// passed on unchanged.
								offset = form.offSet / 304.8;
								angle = form.angle;
								width = form.width / 304.8;
								ObmeMex bypassLine = new ObmeMex((bypassElement.Location as LocationCurve).Curve as Line);
								// Pairs the crossing XY with the bypass run's own Z, so the split
								// points sit on the rerouted run even when the crossing run lies
								// at another elevation.
								double z = bypassLine.EndPoint.Z;
								points = bypassLine.GetLineXYZList(new XYZ(intersection.X, intersection.Y, z), width);
								// Both split points must lie on the bypass line. Otherwise an
								// error is shown and the loop asks for a new pick.
								if (bypassLine.IsPointOnLine(points.ElementAt(0)) && bypassLine.IsPointOnLine(points.ElementAt(1)))
								{
									if (HasRoutingFitting(bypassElement))
									{
										if (bypassElement is Pipe)
										{
											Pipe pipe = bypassElement as Pipe;
											SoldeDex pipeConnect = new SoldeDex();
											double outValue = 0.0;
											XYZ outPoint = XYZ.Zero;
											bool outFlag = false;
											// The ref outputs of each helper call are not read
											// afterwards.
											pipeConnect.NewPipePIANYI(pipe, points.ElementAt(0), points.ElementAt(1), offset, angle, "绕梁", ref outValue, ref outPoint, ref outFlag, false, true, true);
										}
										else if (bypassElement is Duct)
										{
											Duct duct = bypassElement as Duct;
											HYDuctAlignment ductAlignment = new HYDuctAlignment();
											double outValue = 0.0;
											XYZ outPoint = XYZ.Zero;
											bool outFlag = false;
											ductAlignment.NewPipePIANYI(duct, points.ElementAt(0), points.ElementAt(1), offset, angle, "绕梁", ref outValue, ref outPoint, ref outFlag, false, true);
										}
										else if (bypassElement is Conduit)
										{
											Conduit conduit = bypassElement as Conduit;
											// Conduits and cable trays share the same
											// HYCableTrayRoundBeam helper.
											HYCableTrayRoundBeam roundBeam = new HYCableTrayRoundBeam();
											double outValue = 0.0;
											XYZ outPoint = XYZ.Zero;
											bool outFlag = false;
											roundBeam.NewPipePIANYI(conduit, points.ElementAt(0), points.ElementAt(1), offset, angle, "绕梁", ref outValue, ref outPoint, ref outFlag, false, true);
										}
										else if (bypassElement is CableTray)
										{
											CableTray cableTray = bypassElement as CableTray;
											HYCableTrayRoundBeam roundBeam = new HYCableTrayRoundBeam();
											double outValue = 0.0;
											XYZ outPoint = XYZ.Zero;
											bool outFlag = false;
											roundBeam.NewPipePIANYI(cableTray, points.ElementAt(0), points.ElementAt(1), offset, angle, "绕梁", ref outValue, ref outPoint, ref outFlag, false, true);
										}
									}
									else
									{
										BelbeTec.Show("连接件未放到预定义路由中，无法执行绕梁!");
										// This break ends the session, but the commit below still
										// keeps the reroutes done earlier.
										break;
									}
								}
								else
								{
									BelbeTec.Show("输入的宽度或者偏移值过大!");
								}
							}
						}
						else
						{
							BelbeTec.Show("框选元素中没有相交的元素");
						}
					}
					catch (Autodesk.Revit.Exceptions.OperationCanceledException)
					{
						// Cancelling the rectangle pick throws this exception, which is the normal
						// way to finish the loop.
						break;
					}
				}
				transaction.Commit();
				return Result.Succeeded;
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				// A cancellation outside the pick loop still reports success. The finally block
				// then rolls back the uncommitted transaction.
				return Result.Succeeded;
			}
			catch (Exception ex)
			{
				message = ex.Message;
				return Result.Failed;
			}
			finally
			{
				// After a successful Commit the status is no longer Started, so rollback applies
				// only on early exits.
				if (transaction.GetStatus() == TransactionStatus.Started)
				{
					transaction.RollBack();
				}
			}
		}

		/// <summary>
		/// Returns false for anything that is not a pipe. For pipes it returns true when the
		/// material value string contains one of several substrings.
		/// </summary>
		private bool IsMetalPipe(Element e)
		{
			bool result = false;
			if (e is Pipe)
			{
				string material = (e as Pipe).get_Parameter((BuiltInParameter)(-1140334)).AsValueString();
				// Since && binds tighter than ||, the two exclusion checks apply only to the
				// fourth substring test.
				if (material != null && (material.Contains("管") || material.Contains("铝") || material.Contains("铜") || material.Contains("钢") && !material.Contains("角") && !material.Contains("槽")))
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns 0 for unsupported kinds. Values are in Revit internal units, as read from the
		/// element.
		/// </summary>
		private double GetWidth(Element e)
		{
			double result = 0.0;
			if (e is Pipe)
			{
				HYPiping<Pipe> piping = new HYPiping<Pipe>(e as Pipe);
				result = piping.GetDiameter();
			}
			else if (e is Duct)
			{
				HYPiping<Duct> piping = new HYPiping<Duct>(e as Duct);
				result = piping.GetWeightOrDiameter();
			}
			// Not an else-if, but the kinds are disjoint, so a pipe or duct result is never
			// overwritten.
			if (e is Conduit)
			{
				result = RevitElementExtension.GetParameter(e as Conduit, (BuiltInParameter)(-1140123)).AsDouble();
			}
			else if (e is CableTray)
			{
				result = RevitElementExtension.GetParameter(e as CableTray, (BuiltInParameter)(-1140122)).AsDouble();
			}
			return result;
		}

		/// <summary>
		/// For a conduit this reads the same parameter as GetWidth, so its height equals its width.
		/// </summary>
		private double GetHeight(Element e)
		{
			double result = 0.0;
			if (e is Pipe)
			{
				HYPiping<Pipe> piping = new HYPiping<Pipe>(e as Pipe);
				result = piping.GetDiameter();
			}
			else if (e is Duct)
			{
				HYPiping<Duct> piping = new HYPiping<Duct>(e as Duct);
				result = piping.GetHeightOrDiameter();
			}
			if (e is Conduit)
			{
				result = RevitElementExtension.GetParameter(e as Conduit, (BuiltInParameter)(-1140123)).AsDouble();
			}
			else if (e is CableTray)
			{
				result = RevitElementExtension.GetParameter(e as CableTray, (BuiltInParameter)(-1140121)).AsDouble();
			}
			return result;
		}

		/// <summary>
		/// The non-metal element is rerouted when exactly one is metal. Otherwise the narrower one
		/// is chosen, and ties choose o. Example: non-metal widths 0.5 and 0.3 return o.
		/// </summary>
		private Element SelectElementToBypass(Element e, Element o)
		{
			double firstWidth = GetWidth(e);
			double secondWidth = GetWidth(o);
			Element chosen = null;
			if (IsMetalPipe(e) && IsMetalPipe(o))
			{
				if (firstWidth < secondWidth)
				{
					chosen = e;
					return chosen;
				}
				chosen = o;
				return chosen;
			}
			if (IsMetalPipe(e) && !IsMetalPipe(o))
			{
				chosen = o;
				return chosen;
			}
			if (!IsMetalPipe(e) && IsMetalPipe(o))
			{
				chosen = e;
				return chosen;
			}
			if (!IsMetalPipe(e) && !IsMetalPipe(o))
			{
				if (firstWidth < secondWidth)
				{
					chosen = e;
					return chosen;
				}
				chosen = o;
			}
			// The four branches cover every metal/non-metal combination, so this is reached only
			// from the last branch with o assigned, and null is never returned.
			return chosen;
		}
	}
}
