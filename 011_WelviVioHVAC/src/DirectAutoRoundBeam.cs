/*
 * Reroutes one of two crossing MEP runs (pipe, duct, conduit or cable tray) vertically around the
 * other at the point where they cross. Execute opens one transaction, shows a modeless form and
 * then loops on rectangle picks until the user cancels. On each pass it finds the first
 * intersecting pair and lets GetRerouteElement choose the run to move. It sizes the detour from
 * GetDiameter and GetHeightOrDiameter, checks HasElbowFitting, and passes the work to a helper for
 * that category. All reroutes made in one session are committed together, and the window handle is
 * kept in a static field between runs.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Because the transaction mode is Manual, Execute creates, commits and rolls back its own
    /// Transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DirectAutoRoundBeam : IExternalCommand
    {
		// 定义窗口句柄
		public static LIB.HYWindowHandle hWndRevit = null;

		//导入SendMessage方法，用于UI活动指示
		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// 判断管线类型是否已设置弯头
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool HasElbowFitting(Element element)
		{
			// This starts as true, so any element kind other than the four checked here counts as
			// having an elbow.
			bool result = true;
			if (element is Pipe)
			{
				try
				{
					// Only the first rule of the Elbows routing-preference group is read. A type
					// with no such rule throws, and the catch below reports false.
					ElementId elbowId = (element as Pipe).PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId;
					// An id that resolves to nothing, or to an element that is not a FamilySymbol,
					// also means there is no usable elbow.
					if (!(element.Document.GetElementById(elbowId) is FamilySymbol))
					{
						result = false;
					}
				}
				catch
				{
					result = false;
				}
			}
			else if (element is Duct)
			{
				try
				{
					ElementId elbowId = (element as Duct).DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId;
					if (!(element.Document.GetElementById(elbowId) is FamilySymbol))
					{
						result = false;
					}
				}
				catch
				{
					result = false;
				}
			}
			else if (element is Conduit)
			{
				// Conduit and cable tray are checked through their type's default bend parameter,
				// not through routing preferences. Exceptions in this branch are not caught here
				// and reach Execute's general handler.
				Element conduitType = element.Document.GetElementById(element.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId());
				if (!(element.Document.GetElementById(conduitType.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_BEND_PARAM).AsElementId()) is FamilySymbol))
				{
					result = false;
				}
			}
			else if (element is CableTray)
			{
				Element cableTrayType = element.Document.GetElementById(element.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId());
				if (!(element.Document.GetElementById(cableTrayType.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_HORIZONTAL_BEND_PARAM).AsElementId()) is FamilySymbol))
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// 判断水管的系统类型是否属于指定系统
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsSpecialSystemPipe(Element element)
		{
			// Only pipes can match. Other element kinds, and pipes whose system type has no
			// display string, return false.
			bool result = false;
			if (element is Pipe)
			{
				string systemType = (element as Pipe).get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).AsValueString();
				if (systemType != null)
				{
					// Matches when the system-type display text contains one of four resource
					// strings and none of the exclusion strings paired with it.
					if ((systemType.Contains(ResourceStrings.StringLookup.GetString(4786)) && !systemType.Contains(ResourceStrings.StringLookup.GetString(4794)))
						|| (systemType.Contains(ResourceStrings.StringLookup.GetString(4802)) && !systemType.Contains(ResourceStrings.StringLookup.GetString(4794)))
						|| (systemType.Contains(ResourceStrings.StringLookup.GetString(4810)) && !systemType.Contains(ResourceStrings.StringLookup.GetString(4794)))
						|| (systemType.Contains(ResourceStrings.StringLookup.GetString(4818)) && !systemType.Contains(ResourceStrings.StringLookup.GetString(4826)) && !systemType.Contains(ResourceStrings.StringLookup.GetString(4794))))
					{
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Chooses which of the two crossing elements is moved. If both or neither are
		/// special-system pipes, the one with the smaller GetDiameter value is moved, and a tie
		/// goes to element2. If exactly one is special, the other one is moved. Example: two
		/// ordinary pipes of 0.25 and 0.5 return the 0.25 one. The four branches cover every case,
		/// so the result is never null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Element GetRerouteElement(Element element1, Element element2)
		{
			double value1 = GetDiameter(element1);
			double value2 = GetDiameter(element2);
			Element resultelement = null;

			if (IsSpecialSystemPipe(element1) && IsSpecialSystemPipe(element2))
			{
				if (value1 < value2)
				{
					resultelement = element1;
				}
				else
				{
					resultelement = element2;
				}
			}
			else if (IsSpecialSystemPipe(element1) && !IsSpecialSystemPipe(element2))
			{
				resultelement = element2;
			}
			else if (!IsSpecialSystemPipe(element1) && IsSpecialSystemPipe(element2))
			{
				resultelement = element1;
			}
			else if (!IsSpecialSystemPipe(element1) && !IsSpecialSystemPipe(element2))
			{
				if (value1 < value2)
				{
					resultelement = element1;
				}
				else
				{
					resultelement = element2;
				}
			}

			return resultelement;
		}

		/// <summary>
		/// Returns the pipe diameter, the duct value from the piping helper, the conduit diameter
		/// or the cable tray width. Any other element gives 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double GetDiameter(Element element)
		{
			double result = 0;
			if (element is Pipe)
			{
				// For ducts this is the diameter or, when rectangular, the width (what the run goes around);
				// conduit diameter and cable tray width replace it below.
				result = new WelviVio.Revit.HYPiping<Pipe>(element as Pipe).GetDiameter();
			}
			else if (element is Duct)
			{
				result = new WelviVio.Revit.HYPiping<Duct>(element as Duct).GetWeightOrDiameter();
			}
			// This starts a second if-chain, but the element types are mutually exclusive, so at
			// most one branch assigns.
			if (element is Conduit)
			{
				result = (element as Conduit).GetParameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM).AsDouble();
			}
			else if (element is CableTray)
			{
				result = (element as CableTray).GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
			}
			return result;
		}

		/// <summary>
		/// This is the vertical counterpart of GetDiameter. Ducts give the helper's
		/// height-or-diameter and cable trays their height; pipes and conduits still give their
		/// diameter, and other elements give 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double GetHeightOrDiameter(Element element)
		{
			double result = 0;
			if (element is Pipe)
			{
				result = new WelviVio.Revit.HYPiping<Pipe>(element as Pipe).GetDiameter();
			}
			else if (element is Duct)
			{
				result = new WelviVio.Revit.HYPiping<Duct>(element as Duct).GetHeightOrDiameter();
			}

			if (element is Conduit)
			{
				result = (element as Conduit).GetParameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM).AsDouble();
			}
			else if (element is CableTray)
			{
				result = (element as CableTray).GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
			}
			return result;
		}

		/// <summary>
		/// 横管竖向直接绕
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// This stays null until the transaction is created inside the try.
			Transaction tx = null;
			if (null == commandData)
			{
				throw new ArgumentNullException(nameof(commandData));
			}

			// 常用变量
			UIDocument uiDoc = commandData.Application.ActiveUIDocument;
			Document doc = uiDoc.Document;
			Selection selection = uiDoc.Selection;

			//限定条件
			List<ViewType> viewList = BradaDor.ListViewNeed(2);
			// If the active view type is not in the allowed list, the command ends before any form
			// or transaction exists.
			if (!BradaDor.ViewCheck(uiDoc, viewList, false, ""))
			{
				//出错则退出
				return Result.Cancelled;
			}

			// The form is modeless. Its isUp flag is read after each pick, so the user can switch
			// between raising and lowering from one reroute to the next.
			FormAllLineLength form1 = new FormAllLineLength(true);

			try
			{
				//获得焦点
				if (hWndRevit == null)
				{
					// The handle is created once and reused by later runs through the static
					// field.
					hWndRevit = new LIB.HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
				}
				//显示对话框窗口
				if (hWndRevit.Handle != IntPtr.Zero) form1.Show(hWndRevit); else form1.Show();
				//使主窗口获得焦点
				var WM_SETFOCUS = 7;
				SendMessage(hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
				//取消已选择
				Assist.RevitVersionFuncs.ClearSelection(selection);

				var transactionName = ResourceStrings.StringLookup.GetString(4566);
				tx = new Transaction(doc, transactionName);
				// One transaction spans the whole pick loop, so every reroute made before the loop
				// ends is committed or rolled back together.
				tx.Start();

				IList<Element> selectedElements = new List<Element>();
				//只选管道
				ISelectionFilter pipeANDductSelectionFilter = new DuctSideAirVent.ElemSJPYSelectionFilter(false);
				// Each pass is one rectangle pick. The loop ends only when a pick is cancelled or
				// when the moved element lacks an elbow.
				while (true)
				{
					try
					{
						//选择元素
						selectedElements = selection.PickElementsByRectangle(pipeANDductSelectionFilter, ResourceStrings.StringLookup.GetString(4578));
						// An empty pick shows a note and starts a new pick without leaving the
						// loop.
						if (selectedElements.Count < 1)
						{
							BelbeTec.Information(ResourceStrings.StringLookup.GetString(4622));
							continue;
						}

						//两根管相交
						Element element1 = null;
						Element element2 = null;
						bool isIntersect = false;
						XYZ jiaodianPoint = null;
						#region 转换过程
						// Only the first intersecting pair in selection order is used; further
						// crossings in the same rectangle are ignored.
						for (int i = 0; i < selectedElements.Count; i++)
						{
							// The inner index starts at i + 1, so each pair of distinct elements
							// is tested once.
							for (int j = i + 1; j < selectedElements.Count; j++)
							{
								if (BradaDor.IsElementIntersectsElement(selectedElements.ElementAt(i), selectedElements.ElementAt(j)))
								{
									element1 = selectedElements.ElementAt(i);
									element2 = selectedElements.ElementAt(j);
									isIntersect = true;

									var line1 = (element1.Location as LocationCurve).Curve as Line;
									var line2 = (element2.Location as LocationCurve).Curve as Line;
									// The crossing point is computed from line1 against a line
									// obtained from both curves. A location curve that is not a
									// Line casts to null here.
									jiaodianPoint = new ObmeMex(line1).IntersectionPoint(BradaDor.getIntersectLine(line1, line2));

									break;
								}
							}
							if (isIntersect)
							{
								break;
							}
						}
						#endregion

						// If no intersecting pair was found these values stay null, and the pass
						// only shows a message.
						if (element1 != null && element2 != null && element1.Id != element2.Id && jiaodianPoint != null)
						{
							var elementMax = GetRerouteElement(element1, element2);
							Element elementMin = null;

							// elementMax is the element that gets moved, and elementMin is the one
							// it goes around.
							if (elementMax.Id != element1.Id)
							{
								elementMin = element1;
							}
							else if (elementMax.Id != element2.Id)
							{
								elementMin = element2;
							}

							//起点和终点的直线距离
							double dis1AndDis2 = 3;
							double disToDis = 4.5;

							double minZhijing = GetDiameter(elementMin);
							// The span along the run must clear the other element's size plus
							// three times the moved element's size. The rise must clear the other
							// element's height plus the same margin, but is never less than 4.5
							// times the moved element's size.
							double totalOffset = GetHeightOrDiameter(elementMin) + dis1AndDis2 * GetHeightOrDiameter(elementMax);

							double xieyangjiao = 0;
							double gaodu = 0;
							// dili is the bend angle passed to every helper, and it is set so the
							// branch below always runs.
							double dili = Math.PI / 2;

							//绕弯的两个端点
							IList<XYZ> xyzList = new List<XYZ>();

							if (dili == Math.PI / 2)
							{
								xieyangjiao = minZhijing + dis1AndDis2 * GetHeightOrDiameter(elementMax);
								// Worked example: the moved run has size 0.2 and the other run has
								// size 0.5. The span is 0.5 + 3×0.2 = 1.1 and totalOffset is 1.1;
								// since 1.1 − 0.9 = 0.2 > 0.01, the rise is 1.1. If the other
								// run's size is 0.2 instead, totalOffset is 0.8, which falls below
								// 0.9, so the rise becomes 0.9.
								gaodu = totalOffset - disToDis * GetHeightOrDiameter(elementMax) <= 0.01 ? disToDis * GetHeightOrDiameter(elementMax) : totalOffset;
							}

							//按对话框选择上翻或下翻
							if (!form1.isUp)
							{
								// A downward detour is expressed as a negative rise.
								gaodu = 0 - gaodu;
							}

							ObmeMex maxLine = new ObmeMex((elementMax.Location as LocationCurve).Curve as Line);

							// The reference point takes the crossing's X and Y at the moved run's
							// end-point elevation, so for a level run it lies on that run.
							var newDongdianZ = maxLine.EndPoint.Z;

							// The first two entries of the returned list are used as the start and
							// end of the detour.
							xyzList = maxLine.GetLineXYZList(new XYZ(jiaodianPoint.X, jiaodianPoint.Y, newDongdianZ), xieyangjiao);

							//判断经过三个PI点后的长度是否足够
							if (maxLine.IsPointOnLine(xyzList.ElementAt(0)) && maxLine.IsPointOnLine(xyzList.ElementAt(1)))
							{
								// The elbow check applies only to the moved element, because only
								// that run is passed to the helpers.
								if (HasElbowFitting(elementMax))
								{
									//管道绕弯
									if (elementMax is Pipe)
									{
										double spin = 0.0;

										XYZ Dongdian = XYZ.Zero;
										bool isInsulation = false;

										var pipeConnect = new SoldeDex();
										// Every helper gets the same start and end points, rise,
										// angle and transaction name. The spin, point and
										// insulation out-values are not read afterwards.
										pipeConnect.NewPipePIANYI(elementMax as Pipe, xyzList.ElementAt(0), xyzList.ElementAt(1), gaodu, dili, ResourceStrings.StringLookup.GetString(4656), ref spin, ref Dongdian, ref isInsulation, true, true, true);
									}
									//风管绕弯
									else if (elementMax is Duct)
									{
										double spin = 0.0;

										XYZ Dongdian = XYZ.Zero;
										bool isInsulation = false;

										var ductAlignment = new HYDuctAlignment();
										ductAlignment.NewPipePIANYI(elementMax as Duct, xyzList.ElementAt(0), xyzList.ElementAt(1), gaodu, dili, ResourceStrings.StringLookup.GetString(4656), ref spin, ref Dongdian, ref isInsulation, true, true);

									}
									//线管绕弯
									else if (elementMax is Conduit)
									{
										// Conduit replaces the computed sizes: the rise is 12
										// times its diameter and the span 8 times. For a diameter
										// of 0.1 this gives a rise of 1.2 and a span of 0.8, with
										// the sign again taken from isUp.
										gaodu = 12 * (elementMax as Conduit).Diameter;
										if (!form1.isUp)
										{
											gaodu = 0 - gaodu;
										}

										// The points are recomputed because the span has changed.
										xyzList = maxLine.GetLineXYZList(new XYZ(jiaodianPoint.X, jiaodianPoint.Y, newDongdianZ), 8 * (elementMax as Conduit).Diameter);
										double spin = 0.0;

										XYZ Dongdian = XYZ.Zero;
										bool isInsulation = false;

										// The cable-tray helper class is also used for conduit.
										var cableTray = new HYCableTrayRoundBeam();
										cableTray.NewPipePIANYI(elementMax as Conduit, xyzList.ElementAt(0), xyzList.ElementAt(1), gaodu, dili, ResourceStrings.StringLookup.GetString(4656), ref spin, ref Dongdian, ref isInsulation, true, true);
									}
									//桥架绕弯
									else if (elementMax is CableTray)
									{
										// Cable tray keeps the general span but rises 6 times its
										// height, so a height of 0.5 gives a rise of 3.0.
										gaodu = 6 * GetHeightOrDiameter(elementMax as CableTray);
										if (!form1.isUp)
										{
											gaodu = 0 - gaodu;
										}

										double spin = 0.0;

										XYZ Dongdian = XYZ.Zero;
										bool isInsulation = false;

										var cableTray = new HYCableTrayRoundBeam();
										cableTray.NewPipePIANYI(elementMax as CableTray, xyzList.ElementAt(0), xyzList.ElementAt(1), gaodu, dili, ResourceStrings.StringLookup.GetString(4656), ref spin, ref Dongdian, ref isInsulation, true, true);
									}
								}
								else
								{
									BelbeTec.Show(ResourceStrings.StringLookup.GetString(4664));
									// A missing elbow ends the loop, and the transaction still
									// commits any earlier reroutes.
									break;
								}
							}
							else
							{
								BelbeTec.Show(ResourceStrings.StringLookup.GetString(4708));
							}
						}
						else
						{
							BelbeTec.Show(ResourceStrings.StringLookup.GetString(4740));
						}
					}
					catch (Autodesk.Revit.Exceptions.OperationCanceledException)
					{
						// Cancelling a pick is the normal way out: the loop ends and the reroutes
						// made so far are committed.
						break;
					}
				}
				//退出表单
				form1.Close();

				tx.Commit();
				return Result.Succeeded;
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				// A cancellation raised outside the pick loop returns Succeeded without
				// committing, and the finally block then rolls back.
				form1.Close();
				return Result.Succeeded;
			}
			catch (Exception ex)
			{
				form1.Close();
				// Any other failure is reported to Revit through message, and the finally block
				// rolls back the open transaction.
				message = ex.Message;
				return Result.Failed;
			}
			finally
			{
				// After a successful Commit the status is no longer Started, so only the failure
				// paths roll back here.
				if (TransactionStatus.Started == tx.GetStatus())
				{
					//退出表单
					form1.Close();
					tx.RollBack();
				}
			}
		}

	}
}
