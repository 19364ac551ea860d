/*
 * Runs an external command that spaces curve-based elements at a distance the user types, measured
 * from a picked datum element, and repeats pass after pass until the user cancels. Execute shows a
 * modeless FormGetPipeSpacingSpider and reads its radio buttons and text boxes again on each pass.
 * Each pass runs inside one Transaction and follows these steps: pick a datum and a set of
 * elements through OrderElemsBySpacing, build a datum line and the datum's size with
 * GetWeightOrDiameter, sort the elements to the two sides of that line along one shared offset
 * direction, then hand each side back to OrderElemsBySpacing to be ordered. The geometry helpers
 * flatten lines to Z = 0 or project them onto the view plane, and the static window handle is kept
 * from one run to the next.
 */
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Plumbing;
using WelviVio.Revit;
using VelbeNex;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WelviVio.HVAC
{
	/// <summary>
	/// Manual transaction mode means Revit opens no transaction for the command, so Execute
	/// creates, starts, commits and rolls back its own Transaction on every pass.
	/// </summary>
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class OrderPipesBySpacingSpider : IExternalCommand
	{
		/// <summary>
		/// Wrapper around the host process's main window handle. It is static, so the first run
		/// creates it and later runs reuse it as the owner of the dialog.
		/// </summary>
		public static HYWindowHandle hWndRevit;

		/// <summary>
		/// P/Invoke binding to the ANSI SendMessage entry point in user32.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Checks the licence, rejects views it cannot work in, shows the dialog and then loops
		/// through pick-and-order passes. It returns Failed when not authorised or in the project
		/// browser, Cancelled on a drawing sheet, and Succeeded when a cancel with EscFlag set ends
		/// the loop.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Result Execute(ExternalCommandData commandData, ref string menssage, ElementSet element)
		{
			bool isAuthorize = false;
			// The MEIPRO product flag skips the module check. Otherwise the pipe-module
			// authorization decides, and a false result returns Failed before any UI appears.
			bool IsMEIPRO = Product.IsMEIPRO();
			if (IsMEIPRO)
			{
				isAuthorize = true;
			}
			else
			{
				isAuthorize = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.Pipe);
			}
			if (!isAuthorize)
			{
				return Result.Failed;
			}
			// Fallback spacing, replaced only when one of the two spacing radio buttons is
			// checked. Unlike the text-box values, it is not divided by 304.8.
			double spacing = 3000.0;
			Document document = commandData.Application.ActiveUIDocument.Document;
			// The handle is created only once per session, on the first run that finds the field
			// null.
			if (OrderPipesBySpacingSpider.hWndRevit == null)
			{
				OrderPipesBySpacingSpider.hWndRevit = new HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
			}
			// Both view checks run before the dialog opens, so a rejected view never shows it. The
			// message texts come from the string table by index.
			if (document.ActiveView.ViewType == ViewType.ProjectBrowser)
			{
				BelbeTec.Information(B2PjQ6uFfuglwJIhcC.hP07nBOPe5KO1XnHdW.rBQpG38ghJ(2762));
				return Result.Failed;
			}
			if (document.ActiveView.ViewType == ViewType.DrawingSheet)
			{
				BelbeTec.Information(B2PjQ6uFfuglwJIhcC.hP07nBOPe5KO1XnHdW.rBQpG38ghJ(2794));
				return Result.Cancelled;
			}
			// Show rather than ShowDialog keeps the dialog modeless, so the user can keep picking
			// in the model while it stays open. It is owned by the host window only when the
			// handle is non-zero.
			FormGetPipeSpacingSpider formGetPipeSpacingSpider = new FormGetPipeSpacingSpider(OrderPipesBySpacingSpider.hWndRevit);
			if (OrderPipesBySpacingSpider.hWndRevit.Handle != IntPtr.Zero) formGetPipeSpacingSpider.Show(OrderPipesBySpacingSpider.hWndRevit); else formGetPipeSpacingSpider.Show();
			// HookStop is called on both exit paths, just before the dialog is closed.
			VelbeNex.EntQuickSel entQuickSel = new VelbeNex.EntQuickSel();
			// The same Transaction object serves every pass; each pass starts it again after the
			// previous pass committed or rolled it back.
			Transaction transaction = new Transaction(document, B2PjQ6uFfuglwJIhcC.hP07nBOPe5KO1XnHdW.rBQpG38ghJ(4554));
			try
			{
				// The loop has no exit condition; it ends only through a return inside one of the
				// cancellation handlers.
				while (true)
				{
					try
					{
						transaction.Start();
						// EscFlag is set back to true at the start of every pass. The inner cancel
						// handler ends the command only if EscFlag is still true; otherwise the
						// loop begins a new pass.
						formGetPipeSpacingSpider.EscFlag = true;
						Element datumElem = null;
						XYZ startPoint = new XYZ();
						// A fresh OrderElemsBySpacing is built on each pass, so state such as
						// PipeDiameter never carries over between passes.
						OrderElemsBySpacing orderElemsBySpacing = new OrderElemsBySpacing(commandData);
						// GetDatumLineSpider fills datumElem and startPoint as out values. When
						// either is null, the pass is rolled back without picking any elements.
						ObmeMex line_Datum = orderElemsBySpacing.GetDatumLineSpider(out datumElem, out startPoint, formGetPipeSpacingSpider);
						if (line_Datum != null)
						{
							line_Datum.MakeUnBound();
						}
						if (datumElem == null || startPoint == null)
						{
							transaction.RollBack();
						}
						else
						{
							List<Element> elems = orderElemsBySpacing.GetElementsByRectangleSpider(datumElem, startPoint, ref line_Datum, formGetPipeSpacingSpider);
							// Takes the datum out of the candidates so it is not ordered against
							// itself. The break stops after the first match, so a second entry
							// with the same id would stay in the list.
							for (int i = 0; i < elems.Count; i++)
							{
								if (elems[i].Id == datumElem.Id)
								{
									elems.Remove(elems[i]);
									break;
								}
							}
							// With nothing left to order, the pass rolls back and the loop starts
							// picking again.
							if (elems.Count <= 0)
							{
								transaction.RollBack();
							}
							else
							{
								// Millimetres typed in the text box become feet, Revit's internal
								// unit, by dividing by 304.8; for example "150" gives 150 / 304.8
								// ≈ 0.492 ft. Text that ToInt cannot read gives its default of 0.
								if (formGetPipeSpacingSpider.rbtPipeCenter.Checked)
								{
									spacing = StringExternsion.ToInt(formGetPipeSpacingSpider.hytbSpaceCenter.Text, 0) / 304.8;
								}
								else if (formGetPipeSpacingSpider.rbtPipeSide.Checked)
								{
									spacing = StringExternsion.ToInt(formGetPipeSpacingSpider.hytbSpaceSide.Text, 0) / 304.8;
								}
								// weight holds the datum's size across the spacing axis and is
								// used only by outline spacing. datumElemLine holds the line that
								// spacing type 1 tests against line_Datum.
								double weight = 0.0;
								ObmeMex datumElemLine = null;
								// This plane passes through the view origin with the view
								// direction as its normal. Vertical curves are projected onto it,
								// because flattening them to Z = 0 would collapse each one to a
								// single point.
								Plane plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(document.ActiveView.ViewDirection, document.ActiveView.Origin);
								// For a curve-based datum, the endpoints are read from its
								// location curve; when the datum lives in a linked document, they
								// first pass through the link's GetPointInLinkDocument. In
								// horizontal mode the datum's own line is flattened, or projected
								// onto the view plane when the datum is vertical, and it replaces
								// line_Datum if the picked line does not lie on it. In every mode,
								// datumElemLine ends up equal to line_Datum.
								if (datumElem is Pipe)
								{
									XYZ ptStart;
									XYZ ptEnd;
									if (datumElem.Document.IsLinked)
									{
										LinkedDocument linkedDocument = RevitUtility.GetLinkedDocument(document, datumElem.Id);
										ptStart = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0));
										ptEnd = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1));
									}
									else
									{
										ptStart = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0);
										ptEnd = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1);
									}
									if (formGetPipeSpacingSpider.radHori.Checked)
									{
										if (!this.IsVerticalCurve(datumElem))
										{
											datumElemLine = new ObmeMex(BradaDor.SetZToZero(ptStart), BradaDor.SetZToZero(ptEnd));
										}
										else
										{
											XYZ projectStart = OrderPipesBySpacingSpider.GetProjectPointByPlane(ptStart, plane);
											XYZ projectEnd = OrderPipesBySpacingSpider.GetProjectPointByPlane(ptEnd, plane);
											datumElemLine = new ObmeMex(projectStart, projectEnd);
										}
										// Replacing line_Datum here also changes the line that
										// every element is later split against and measured from.
										if (!line_Datum.IsLineOnLine(datumElemLine.Line))
										{
											line_Datum = datumElemLine;
										}
									}
									// No selected element is passed here, because only the
									// category-based branches of GetWeightOrDiameter read one.
									weight = this.GetWeightOrDiameter(datumElem, plane, null, formGetPipeSpacingSpider, document);
									datumElemLine = line_Datum;
								}
								else if (datumElem is Duct)
								{
									// The duct, cable tray and conduit branches below repeat the
									// Pipe steps unchanged.
									XYZ ptStart;
									XYZ ptEnd;
									if (datumElem.Document.IsLinked)
									{
										LinkedDocument linkedDocument = RevitUtility.GetLinkedDocument(document, datumElem.Id);
										ptStart = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0));
										ptEnd = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1));
									}
									else
									{
										ptStart = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0);
										ptEnd = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1);
									}
									if (formGetPipeSpacingSpider.radHori.Checked)
									{
										if (!this.IsVerticalCurve(datumElem))
										{
											datumElemLine = new ObmeMex(BradaDor.SetZToZero(ptStart), BradaDor.SetZToZero(ptEnd));
										}
										else
										{
											XYZ projectStart = OrderPipesBySpacingSpider.GetProjectPointByPlane(ptStart, plane);
											XYZ projectEnd = OrderPipesBySpacingSpider.GetProjectPointByPlane(ptEnd, plane);
											datumElemLine = new ObmeMex(projectStart, projectEnd);
										}
										if (!line_Datum.IsLineOnLine(datumElemLine.Line))
										{
											line_Datum = datumElemLine;
										}
									}
									weight = this.GetWeightOrDiameter(datumElem, plane, null, formGetPipeSpacingSpider, document);
									datumElemLine = line_Datum;
								}
								else if (datumElem is CableTray)
								{
									XYZ ptStart;
									XYZ ptEnd;
									if (datumElem.Document.IsLinked)
									{
										LinkedDocument linkedDocument = RevitUtility.GetLinkedDocument(document, datumElem.Id);
										ptStart = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0));
										ptEnd = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1));
									}
									else
									{
										ptStart = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0);
										ptEnd = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1);
									}
									if (formGetPipeSpacingSpider.radHori.Checked)
									{
										if (!this.IsVerticalCurve(datumElem))
										{
											datumElemLine = new ObmeMex(BradaDor.SetZToZero(ptStart), BradaDor.SetZToZero(ptEnd));
										}
										else
										{
											XYZ projectStart = OrderPipesBySpacingSpider.GetProjectPointByPlane(ptStart, plane);
											XYZ projectEnd = OrderPipesBySpacingSpider.GetProjectPointByPlane(ptEnd, plane);
											datumElemLine = new ObmeMex(projectStart, projectEnd);
										}
										if (!line_Datum.IsLineOnLine(datumElemLine.Line))
										{
											line_Datum = datumElemLine;
										}
									}
									weight = this.GetWeightOrDiameter(datumElem, plane, null, formGetPipeSpacingSpider, document);
									datumElemLine = line_Datum;
								}
								else if (datumElem is Conduit)
								{
									XYZ ptStart;
									XYZ ptEnd;
									if (datumElem.Document.IsLinked)
									{
										LinkedDocument linkedDocument = RevitUtility.GetLinkedDocument(document, datumElem.Id);
										ptStart = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0));
										ptEnd = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1));
									}
									else
									{
										ptStart = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0);
										ptEnd = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1);
									}
									if (formGetPipeSpacingSpider.radHori.Checked)
									{
										if (!this.IsVerticalCurve(datumElem))
										{
											datumElemLine = new ObmeMex(BradaDor.SetZToZero(ptStart), BradaDor.SetZToZero(ptEnd));
										}
										else
										{
											XYZ projectStart = OrderPipesBySpacingSpider.GetProjectPointByPlane(ptStart, plane);
											XYZ projectEnd = OrderPipesBySpacingSpider.GetProjectPointByPlane(ptEnd, plane);
											datumElemLine = new ObmeMex(projectStart, projectEnd);
										}
										if (!line_Datum.IsLineOnLine(datumElemLine.Line))
										{
											line_Datum = datumElemLine;
										}
									}
									weight = this.GetWeightOrDiameter(datumElem, plane, null, formGetPipeSpacingSpider, document);
									datumElemLine = line_Datum;
								}
								else if (datumElem is Wall)
								{
									// A wall datum always uses its flattened location line
									// whatever the mode, and its size is an average thickness
									// taken from volume over area.
									XYZ ptStart;
									XYZ ptEnd;
									if (datumElem.Document.IsLinked)
									{
										LinkedDocument linkedDocument = RevitUtility.GetLinkedDocument(document, datumElem.Id);
										ptStart = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0));
										ptEnd = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1));
									}
									else
									{
										ptStart = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0);
										ptEnd = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1);
									}
									datumElemLine = new ObmeMex(BradaDor.SetZToZero(ptStart), BradaDor.SetZToZero(ptEnd));
									weight = this.GetWeightOrDiameter(datumElem, plane, null, formGetPipeSpacingSpider, document);
								}
								else if (datumElem.Category.Id.IntegerValue == -2001330 || datumElem.Category.Id.IntegerValue == -2000100)
								{
									// For these two categories, the datum line starts at the
									// element's centre and runs along the first picked element's
									// direction for twice that element's length. For example, a
									// first element from (0,0,0) to (10,0,0) and a centre of
									// (5,3,0) give a far point of (25,3,0). elems[0] is also the
									// reference element for the size.
									LocationCurve firstCurve = elems[0].Location as LocationCurve;
									XYZ firstStart = firstCurve.Curve.GetHYEndPoint(0);
									XYZ firstEnd = firstCurve.Curve.GetHYEndPoint(1);
									XYZ center = new XYZ(0.0, 0.0, 0.0);
									if (datumElem.Location is LocationPoint)
									{
										center = (datumElem.Location as LocationPoint).Point;
									}
									else if (datumElem.Location is LocationCurve)
									{
										XYZ curveStart = (datumElem.Location as LocationCurve).Curve.GetEndPoint(0);
										XYZ curveEnd = (datumElem.Location as LocationCurve).Curve.GetEndPoint(1);
										center = (curveStart + curveEnd) / 2.0;
									}
									// Only the centre goes through the link transform; the
									// direction taken from elems[0] is read untransformed.
									if (datumElem.Document.IsLinked)
									{
										center = RevitUtility.GetLinkedDocument(document, datumElem.Id).GetPointInLinkDocument(center);
									}
									XYZ firstDirection = firstEnd - firstStart;
									XYZ farPoint = center + firstDirection * 2.0;
									datumElemLine = new ObmeMex(BradaDor.SetZToZero(center), BradaDor.SetZToZero(farPoint));
									weight = this.GetWeightOrDiameter(datumElem, plane, elems[0], formGetPipeSpacingSpider, document);
								}
								else if (datumElem is Floor)
								{
									// A floor datum keeps the picked line, and its size is the
									// height above level minus the level offset.
									double heightOffset = datumElem.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).AsDouble();
									double levelOffset = datumElem.get_Parameter(BuiltInParameter.ROOF_LEVEL_OFFSET_PARAM).AsDouble();
									weight = heightOffset - levelOffset;
									datumElemLine = line_Datum;
								}
								else if (datumElem.Category.Id.IntegerValue == -2001320)
								{
									// This category uses its own flattened location line in every
									// mode, with elems[0] as the reference element for the size.
									XYZ ptStart;
									XYZ ptEnd;
									if (datumElem.Document.IsLinked)
									{
										LinkedDocument linkedDocument = RevitUtility.GetLinkedDocument(document, datumElem.Id);
										ptStart = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0));
										ptEnd = linkedDocument.GetPointInLinkDocument((datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1));
									}
									else
									{
										ptStart = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(0);
										ptEnd = (datumElem.Location as LocationCurve).Curve.GetHYEndPoint(1);
									}
									datumElemLine = new ObmeMex(BradaDor.SetZToZero(ptStart), BradaDor.SetZToZero(ptEnd));
									weight = this.GetWeightOrDiameter(datumElem, plane, elems[0], formGetPipeSpacingSpider, document);
								}
								// Each dictionary maps an element to the distance from the unbound
								// datum line to the element's first endpoint. Add throws if the
								// same element appears twice in elems.
								Dictionary<Element, double> positiveElems = new Dictionary<Element, double>();
								Dictionary<Element, double> negativeElems = new Dictionary<Element, double>();
								// offsetDir is fixed by the first element that does not lie on
								// line_Datum: it is the normalised vector from the datum toward
								// that element. If every element lies on the line, the loop runs
								// to the end and keeps the last element's perpendicular, or +Z in
								// vertical mode.
								XYZ offsetDir = null;
								foreach (Element elem in elems)
								{
									Line elemLine;
									// In vertical mode, each element is represented by a
									// horizontal 5 ft line at the height midway between its
									// absolute top and bottom. For example, top 10, bottom 9 and a
									// level elevation of 3 give z = (13 + 12) / 2 = 12.5. An
									// element of any other type keeps z = 0.
									if (formGetPipeSpacingSpider.radVert.Checked)
									{
										double top = 0.0;
										double bottom = 0.0;
										double elevation = 0.0;
										if (elem is Duct)
										{
											top = elem.get_Parameter(BuiltInParameter.RBS_DUCT_TOP_ELEVATION).AsDouble();
											bottom = elem.get_Parameter(BuiltInParameter.RBS_DUCT_BOTTOM_ELEVATION).AsDouble();
											elevation = (elem as Duct).ReferenceLevel.Elevation;
										}
										else if (elem is Pipe)
										{
											// For a pipe, the offset is taken as the centre
											// height, and top and bottom lie half the outer
											// diameter above and below it.
											double middle = elem.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
											double outerDiameter = elem.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
											top = middle + outerDiameter / 2.0;
											bottom = middle - outerDiameter / 2.0;
											elevation = (elem as Pipe).ReferenceLevel.Elevation;
										}
										else if (elem is CableTray)
										{
											top = elem.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
											bottom = elem.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
											elevation = (elem as CableTray).ReferenceLevel.Elevation;
										}
										else if (elem is Conduit)
										{
											top = elem.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
											bottom = elem.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
											elevation = (elem as Conduit).ReferenceLevel.Elevation;
										}
										double z = (top + elevation + bottom + elevation) / 2.0;
										elemLine = Line.CreateBound(new XYZ(0.0, 0.0, z), new XYZ(5.0, 0.0, z));
									}
									else
									{
										// In horizontal mode, the endpoints are flattened to Z =
										// 0, except for a vertical element, whose endpoints are
										// projected onto the view plane.
										LocationCurve locationCurve = elem.Location as LocationCurve;
										XYZ lineStart;
										XYZ lineEnd;
										if (!this.IsVerticalCurve(elem))
										{
											lineStart = new XYZ(locationCurve.Curve.GetEndPoint(0).X, locationCurve.Curve.GetEndPoint(0).Y, 0.0);
											lineEnd = new XYZ(locationCurve.Curve.GetEndPoint(1).X, locationCurve.Curve.GetEndPoint(1).Y, 0.0);
										}
										else
										{
											lineStart = OrderPipesBySpacingSpider.GetProjectPointByPlane(locationCurve.Curve.GetEndPoint(0), plane);
											lineEnd = OrderPipesBySpacingSpider.GetProjectPointByPlane(locationCurve.Curve.GetEndPoint(1), plane);
										}
										elemLine = Line.CreateBound(lineStart, lineEnd);
									}
									// Stopping at the first off-line element ties offsetDir to
									// that element's side of the datum.
									if (!line_Datum.IsLineOnLine(elemLine))
									{
										offsetDir = line_Datum.GetVector(elemLine).Normalize();
										break;
									}
									if (formGetPipeSpacingSpider.radVert.Checked)
									{
										offsetDir = new XYZ(0.0, 0.0, 1.0);
									}
									else
									{
										offsetDir = OrderPipesBySpacingSpider.GetPerpendicularDirection(elemLine, document.ActiveView);
									}
								}
								if (offsetDir == null)
								{
									transaction.Commit();
								}
								else
								{
									// The clone keeps line_Datum itself unchanged. Making the
									// clone unbound lets Distance measure to the infinite line
									// rather than to the nearer end of a bounded segment.
									Line datumLine = line_Datum.Line.Clone() as Line;
									if (datumLine == null)
									{
										transaction.Commit();
									}
									else
									{
										if (datumLine.IsBound)
										{
											datumLine.MakeUnbound();
										}
										// This second loop rebuilds each elemLine exactly as the
										// first one did, then assigns the element to a side.
										foreach (Element elem in elems)
										{
											Line elemLine;
											if (formGetPipeSpacingSpider.radVert.Checked)
											{
												double top = 0.0;
												double bottom = 0.0;
												double elevation = 0.0;
												if (elem is Duct)
												{
													top = elem.get_Parameter(BuiltInParameter.RBS_DUCT_TOP_ELEVATION).AsDouble();
													bottom = elem.get_Parameter(BuiltInParameter.RBS_DUCT_BOTTOM_ELEVATION).AsDouble();
													elevation = (elem as Duct).ReferenceLevel.Elevation;
												}
												else if (elem is Pipe)
												{
													double middle = elem.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
													double outerDiameter = elem.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
													top = middle + outerDiameter / 2.0;
													bottom = middle - outerDiameter / 2.0;
													elevation = (elem as Pipe).ReferenceLevel.Elevation;
												}
												else if (elem is CableTray)
												{
													top = elem.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
													bottom = elem.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
													elevation = (elem as CableTray).ReferenceLevel.Elevation;
												}
												else if (elem is Conduit)
												{
													top = elem.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
													bottom = elem.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
													elevation = (elem as Conduit).ReferenceLevel.Elevation;
												}
												double z = (top + elevation + bottom + elevation) / 2.0;
												elemLine = Line.CreateBound(new XYZ(0.0, 0.0, z), new XYZ(5.0, 0.0, z));
											}
											else
											{
												LocationCurve locationCurve = elem.Location as LocationCurve;
												XYZ lineStart;
												XYZ lineEnd;
												if (!this.IsVerticalCurve(elem))
												{
													lineStart = new XYZ(locationCurve.Curve.GetEndPoint(0).X, locationCurve.Curve.GetEndPoint(0).Y, 0.0);
													lineEnd = new XYZ(locationCurve.Curve.GetEndPoint(1).X, locationCurve.Curve.GetEndPoint(1).Y, 0.0);
												}
												else
												{
													lineStart = OrderPipesBySpacingSpider.GetProjectPointByPlane(locationCurve.Curve.GetEndPoint(0), plane);
													lineEnd = OrderPipesBySpacingSpider.GetProjectPointByPlane(locationCurve.Curve.GetEndPoint(1), plane);
												}
												elemLine = Line.CreateBound(lineStart, lineEnd);
											}
											// An off-line element is judged by the vector from the
											// datum toward it, and an on-line element by its own
											// perpendicular. A match with offsetDir within the
											// tolerance puts the element on the positive side;
											// anything else, including the exact reverse, goes to
											// the negative side.
											if (!line_Datum.IsLineOnLine(elemLine))
											{
												XYZ direction = line_Datum.GetVector(elemLine).Normalize();
												double distance = datumLine.Distance(elemLine.GetEndPoint(0));
												if (direction.IsAlmostEqualTo(offsetDir, 0.003490658503988659))
												{
													positiveElems.Add(elem, distance);
												}
												else
												{
													negativeElems.Add(elem, distance);
												}
											}
											else
											{
												XYZ perpendicular = OrderPipesBySpacingSpider.GetPerpendicularDirection(elemLine, document.ActiveView);
												double distance = datumLine.Distance(elemLine.GetEndPoint(0));
												if (perpendicular.IsAlmostEqualTo(offsetDir, 0.003490658503988659))
												{
													positiveElems.Add(elem, distance);
												}
												else
												{
													negativeElems.Add(elem, distance);
												}
											}
										}
										// SpacingType 0 orders by centre spacing and 1 by outline
										// spacing; any other value orders nothing but the pass
										// still commits. Positive elements are ordered along
										// offsetDir and negative ones along -offsetDir, so each
										// side moves away from the datum.
										switch (formGetPipeSpacingSpider.SpacingType)
										{
										case 0:
											if (positiveElems.Count > 0)
											{
												orderElemsBySpacing.OrderByCentreSpacing(positiveElems, offsetDir, spacing);
												// PipeDiameter is cleared after the positive side
												// only; the object is discarded at the end of the
												// pass anyway.
												orderElemsBySpacing.PipeDiameter = 0.0;
											}
											if (negativeElems.Count > 0)
											{
												orderElemsBySpacing.OrderByCentreSpacing(negativeElems, -offsetDir, spacing);
											}
											break;
										case 1:
											if (positiveElems.Count > 0)
											{
												// OrderByOutlineSpacing reads PipeDiameter from the
												// shared object. It is set to half the datum's size
												// when both ends of datumElemLine lie on line_Datum
												// or the datum is one of the listed kinds, and
												// otherwise stays 0.
												if (datumElemLine != null && ((line_Datum.IsPointOnLine(datumElemLine.StartPoint) && line_Datum.IsPointOnLine(datumElemLine.EndPoint)) || datumElem is Wall || datumElem.Category.Id.IntegerValue == -2001330 || datumElem.Category.Id.IntegerValue == -2000100 || datumElem is FamilyInstance || datumElem is Floor || datumElem.Category.Id.IntegerValue == -2001320))
												{
													orderElemsBySpacing.PipeDiameter = weight / 2.0;
												}
												orderElemsBySpacing.OrderByOutlineSpacing(positiveElems, offsetDir, spacing, datumElem, formGetPipeSpacingSpider);
												orderElemsBySpacing.PipeDiameter = 0.0;
											}
											if (negativeElems.Count > 0)
											{
												if (datumElemLine != null && ((line_Datum.IsPointOnLine(datumElemLine.StartPoint) && line_Datum.IsPointOnLine(datumElemLine.EndPoint)) || datumElem is Wall || datumElem.Category.Id.IntegerValue == -2001330 || datumElem.Category.Id.IntegerValue == -2000100 || datumElem is Floor || datumElem.Category.Id.IntegerValue == -2001320))
												{
													orderElemsBySpacing.PipeDiameter = weight / 2.0;
												}
												orderElemsBySpacing.OrderByOutlineSpacing(negativeElems, -offsetDir, spacing, datumElem, formGetPipeSpacingSpider);
											}
											break;
										}
										// A pass that reaches this point commits and the loop goes
										// straight on to the next pick.
										transaction.Commit();
									}
								}
							}
						}
					}
					catch (Autodesk.Revit.Exceptions.OperationCanceledException)
					{
						// A cancel during picking still commits whatever the open pass has already
						// done, so earlier changes in that pass are kept.
						if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
						{
							transaction.Commit();
						}
						// If EscFlag is still true, the hook is stopped, the dialog closes and the
						// command reports success; otherwise the loop starts another pass.
						if (formGetPipeSpacingSpider.EscFlag)
						{
							entQuickSel.HookStop();
							formGetPipeSpacingSpider.Close();
							return Result.Succeeded;
						}
						else if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
						{
							transaction.Commit();
						}
					}
					continue;
				}
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				// This handler catches a cancellation that escapes the pass body. It commits any
				// open work, stops the hook and closes the dialog, just as the inner exit path
				// does.
				if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
				{
					transaction.Commit();
				}
				entQuickSel.HookStop();
				formGetPipeSpacingSpider.Close();
				return Result.Succeeded;
			}
		}

		/// <summary>
		/// Returns the horizontal unit normal of a line by flattening both ends to Z = 0,
		/// normalising the direction and turning it 90° counter-clockwise; for example, a direction
		/// of (1,0) gives (0,1).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static XYZ GetPerpendicularDirection(Line line, View view)
		{
			XYZ start = new XYZ(line.GetEndPoint(0).X, line.GetEndPoint(0).Y, 0.0);
			XYZ direction = new XYZ(line.GetEndPoint(1).X, line.GetEndPoint(1).Y, 0.0).Subtract(start).Normalize();
			return new XYZ(-direction.Y, direction.X, 0.0);
		}

		/// <summary>
		/// Returns twice the reference insulation thickness, one layer for each side; for example,
		/// 0.1 ft gives 0.2 ft. It returns 0 when the parameter is missing or has no value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double GetInsulationWidth(Element elem)
		{
			double result = 0.0;
			Parameter parameter = elem.GetParameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);
			if (parameter != null && parameter.HasValue)
			{
				result = (parameter.AsDouble()) * 2.0;
			}
			return result;
		}

		/// <summary>
		/// Returns the element's size in feet across the spacing axis, chosen by element type and
		/// dialog mode; unmatched types return 0. SelectElem is read only by the two point-or-curve
		/// categories and, in horizontal mode, by the last category. Some branches copy and rotate
		/// elements inside a SubTransaction, so Doc must already have an open transaction, as it
		/// does during an Execute pass.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public double GetWeightOrDiameter(Element elem, Plane plane, Element SelectElem, FormGetPipeSpacingSpider dlg, Document Doc)
		{
			double size = 0.0;
			if (elem is Duct)
			{
				// In vertical mode a duct's size is its height, top minus bottom, with insulation
				// added when the dialog asks for it.
				if (dlg.radVert.Checked)
				{
					double top = elem.get_Parameter(BuiltInParameter.RBS_DUCT_TOP_ELEVATION).AsDouble();
					double bottom = elem.get_Parameter(BuiltInParameter.RBS_DUCT_BOTTOM_ELEVATION).AsDouble();
					size = top - bottom;
					if (dlg.BeCaclInsulationThickness())
					{
						size += this.GetInsulationWidth(elem);
					}
				}
				else if (this.IsVerticalCurve(elem))
				{
					// A vertical duct seen in plan uses the distance between its flattened view
					// bounding-box corners after projecting them onto the view plane.
					BoundingBoxXYZ boundingBox = elem.get_BoundingBox(Doc.ActiveView);
					XYZ maxPoint = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, 0.0);
					XYZ minPoint = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, 0.0);
					XYZ projectMax = OrderPipesBySpacingSpider.GetProjectPointByPlane(maxPoint, plane);
					XYZ projectMin = OrderPipesBySpacingSpider.GetProjectPointByPlane(minPoint, plane);
					size = projectMax.DistanceTo(projectMin);
				}
				else if (elem.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
				{
					// The diameter is used when the duct has that parameter, and the width
					// otherwise.
					size = elem.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
				}
				else
				{
					size = elem.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
				}
			}
			else if (elem is Pipe)
			{
				Parameter parameter = elem.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
				if (parameter != null)
				{
					size = parameter.AsDouble();
				}
				// Pipe insulation is added only in vertical mode; in horizontal mode the bare
				// outer diameter is used.
				if (dlg.radVert.Checked && dlg.BeCaclInsulationThickness())
				{
					size += this.GetInsulationWidth(elem);
				}
			}
			else if (elem is CableTray)
			{
				if (dlg.radVert.Checked)
				{
					double top = elem.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
					double bottom = elem.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
					size = top - bottom;
				}
				else if (this.IsVerticalCurve(elem))
				{
					BoundingBoxXYZ boundingBox = elem.get_BoundingBox(Doc.ActiveView);
					XYZ maxPoint = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, 0.0);
					XYZ minPoint = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, 0.0);
					XYZ projectMax = OrderPipesBySpacingSpider.GetProjectPointByPlane(maxPoint, plane);
					XYZ projectMin = OrderPipesBySpacingSpider.GetProjectPointByPlane(minPoint, plane);
					size = projectMax.DistanceTo(projectMin);
				}
				else
				{
					// A cable tray without a width parameter keeps a size of 0.
					if (((elem.get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM)) != null))
					{
						size = (elem.get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM)).AsDouble();
					}
				}
			}
			else if (elem is Conduit)
			{
				size = elem.GetParameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM).AsDouble();
			}
			else if (elem is Wall)
			{
				// Average thickness from computed volume over computed area; for example, 20 ft³ /
				// 100 ft² gives 0.2 ft.
				size = elem.GetParameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble() / elem.GetParameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble();
			}
			else if (elem.Category.Id.IntegerValue == -2001330 || elem.Category.Id.IntegerValue == -2000100)
			{
				// The centre comes from the location point, or from the midpoint of a location
				// curve, and stays at the origin for any other location.
				XYZ center = new XYZ(0.0, 0.0, 0.0);
				if (elem.Location is LocationPoint)
				{
					center = (elem.Location as LocationPoint).Point;
				}
				else if (elem.Location is LocationCurve)
				{
					XYZ curveStart = (elem.Location as LocationCurve).Curve.GetEndPoint(0);
					XYZ curveEnd = (elem.Location as LocationCurve).Curve.GetEndPoint(1);
					center = (curveStart + curveEnd) / 2.0;
				}
				LocationCurve locationCurve = SelectElem.Location as LocationCurve;
				XYZ selectStart = locationCurve.Curve.GetHYEndPoint(0);
				XYZ selectEnd = locationCurve.Curve.GetHYEndPoint(1);
				XYZ direction = selectStart - selectEnd;
				// With a vertical SelectElem, the box corners are projected first onto the view
				// plane and then onto the plane through the centre whose normal is the run
				// direction, which leaves only the extent across the run.
				if (this.IsVerticalCurve(SelectElem))
				{
					BoundingBoxXYZ boundingBox = elem.get_BoundingBox(Doc.ActiveView);
					XYZ projectMax = OrderPipesBySpacingSpider.GetProjectPointByPlane(boundingBox.Max, plane);
					XYZ projectMin = OrderPipesBySpacingSpider.GetProjectPointByPlane(boundingBox.Min, plane);
					Plane sidePlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(direction, center);
					XYZ sideMax = OrderPipesBySpacingSpider.GetProjectPointByPlane(projectMax, sidePlane);
					XYZ sideMin = OrderPipesBySpacingSpider.GetProjectPointByPlane(projectMin, sidePlane);
					size = sideMax.DistanceTo(sideMin);
				}
				else if ((RevitElementExtension.IsParallelTo(direction, (XYZ.BasisX))) || (RevitElementExtension.IsParallelTo(direction, (XYZ.BasisY))))
				{
					// For a run along X or Y, the axis-aligned box already lines up with the run,
					// so projecting its flattened corners onto the plane normal to the run leaves
					// only the crossing extent. For example, a run along X and a box from (0,0) to
					// (4,2) give 2.
					BoundingBoxXYZ boundingBox = elem.get_BoundingBox(Doc.ActiveView);
					XYZ maxPoint = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, 0.0);
					XYZ minPoint = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, 0.0);
					Plane sidePlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(direction, center);
					XYZ sideMax = OrderPipesBySpacingSpider.GetProjectPointByPlane(maxPoint, sidePlane);
					XYZ sideMin = OrderPipesBySpacingSpider.GetProjectPointByPlane(minPoint, sidePlane);
					size = sideMax.DistanceTo(sideMin);
				}
				else
				{
					// For a skewed run, temporary copies of both elements are rotated about a
					// vertical axis through the centre by π/2 minus the run angle; a 30° run, for
					// example, turns by 60° to lie along Y, so the copy's bounding box lines up
					// with it. The copies are deleted before the SubTransaction commits.
					SubTransaction subTransaction = new SubTransaction(Doc);
					subTransaction.Start();
					ICollection<ElementId> source = ElementTransformUtils.CopyElement(Doc, elem.Id, center);
					Element elemCopy = Doc.GetElement(source.First<ElementId>());
					ICollection<ElementId> source2 = ElementTransformUtils.CopyElement(Doc, SelectElem.Id, center);
					Element selectCopy = Doc.GetElement(source2.First<ElementId>());
					double angle = Math.Atan2(direction.Y, direction.X);
					angle = Math.PI / 2 - angle;
					Line axis_Line = Line.CreateUnbound(center, XYZ.BasisZ);
					ElementTransformUtils.RotateElement(Doc, elemCopy.Id, axis_Line, angle);
					ElementTransformUtils.RotateElement(Doc, selectCopy.Id, axis_Line, angle);
					LocationCurve copyCurve = selectCopy.Location as LocationCurve;
					XYZ copyStart = copyCurve.Curve.GetHYEndPoint(0);
					XYZ copyEnd = copyCurve.Curve.GetHYEndPoint(1);
					XYZ copyDirection = copyStart - copyEnd;
					BoundingBoxXYZ boundingBox = elemCopy.get_BoundingBox(Doc.ActiveView);
					XYZ maxPoint = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, 0.0);
					XYZ minPoint = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, 0.0);
					Plane sidePlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(copyDirection, center);
					XYZ sideMax = OrderPipesBySpacingSpider.GetProjectPointByPlane(maxPoint, sidePlane);
					XYZ sideMin = OrderPipesBySpacingSpider.GetProjectPointByPlane(minPoint, sidePlane);
					size = sideMax.DistanceTo(sideMin);
					Doc.Delete(source);
					Doc.Delete(source2);
					subTransaction.Commit();
				}
			}
			else if (elem.Category.Id.IntegerValue == -2001320)
			{
				// In vertical mode this category's size is its height above level minus its level
				// offset.
				if (dlg.radVert.Checked)
				{
					double heightOffset = elem.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).AsDouble();
					double levelOffset = elem.get_Parameter(BuiltInParameter.ROOF_LEVEL_OFFSET_PARAM).AsDouble();
					size = heightOffset - levelOffset;
				}
				else
				{
					// In horizontal mode the run direction and centre come from the element's own
					// location curve, not from SelectElem.
					LocationCurve locationCurve = elem.Location as LocationCurve;
					XYZ curveStart = locationCurve.Curve.GetHYEndPoint(0);
					XYZ curveEnd = locationCurve.Curve.GetHYEndPoint(1);
					XYZ direction = curveStart - curveEnd;
					XYZ center = (curveStart + curveEnd) / 2.0;
					if ((RevitElementExtension.IsParallelTo(direction, (XYZ.BasisX))) || (RevitElementExtension.IsParallelTo(direction, (XYZ.BasisY))))
					{
						BoundingBoxXYZ boundingBox = elem.get_BoundingBox(Doc.ActiveView);
						XYZ maxPoint = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, 0.0);
						XYZ minPoint = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, 0.0);
						Plane sidePlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(direction, center);
						XYZ sideMax = OrderPipesBySpacingSpider.GetProjectPointByPlane(maxPoint, sidePlane);
						XYZ sideMin = OrderPipesBySpacingSpider.GetProjectPointByPlane(minPoint, sidePlane);
						size = sideMax.DistanceTo(sideMin);
					}
					else
					{
						// The same copy-and-rotate approach is used here; SelectElem's rotated
						// copy provides the normal of the measuring plane.
						SubTransaction subTransaction2 = new SubTransaction(Doc);
						subTransaction2.Start();
						ICollection<ElementId> source3 = ElementTransformUtils.CopyElement(Doc, elem.Id, center);
						Element elemCopy = Doc.GetElement(source3.First<ElementId>());
						ICollection<ElementId> source4 = ElementTransformUtils.CopyElement(Doc, SelectElem.Id, center);
						Element selectCopy = Doc.GetElement(source4.First<ElementId>());
						double angle = Math.Atan2(direction.Y, direction.X);
						angle = Math.PI / 2 - angle;
						Line axis_Line2 = Line.CreateUnbound(center, XYZ.BasisZ);
						ElementTransformUtils.RotateElement(Doc, elemCopy.Id, axis_Line2, angle);
						ElementTransformUtils.RotateElement(Doc, selectCopy.Id, axis_Line2, angle);
						LocationCurve copyCurve = selectCopy.Location as LocationCurve;
						XYZ copyStart = copyCurve.Curve.GetHYEndPoint(0);
						XYZ copyEnd = copyCurve.Curve.GetHYEndPoint(1);
						XYZ copyDirection = copyStart - copyEnd;
						BoundingBoxXYZ boundingBox = elemCopy.get_BoundingBox(Doc.ActiveView);
						XYZ maxPoint = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, 0.0);
						XYZ minPoint = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, 0.0);
						Plane sidePlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(copyDirection, center);
						XYZ sideMax = OrderPipesBySpacingSpider.GetProjectPointByPlane(maxPoint, sidePlane);
						XYZ sideMin = OrderPipesBySpacingSpider.GetProjectPointByPlane(minPoint, sidePlane);
						size = sideMax.DistanceTo(sideMin);
						Doc.Delete(source3);
						Doc.Delete(source4);
						subTransaction2.Commit();
					}
				}
			}
			return size;
		}

		/// <summary>
		/// Returns the angle in radians, in (-π, π], of the XY vector from the first point to the
		/// second, ignoring Z; for example, (0,0,0) to (0,1,0) gives π/2.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public double rotating(XYZ VectorFirst, XYZ VectorSecond)
		{
			return Math.Atan2((VectorSecond.Y - VectorFirst.Y), (VectorSecond.X - VectorFirst.X));
		}

		/// <summary>
		/// Returns true when both endpoints share X and Y within 0.0001 ft. The element must have a
		/// LocationCurve holding a Line, because any other location gives null in the casts and the
		/// call throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsVerticalCurve(Element e)
		{
			bool result = false;
			Line line = (e.Location as LocationCurve).Curve as Line;
			XYZ hyendPoint = line.GetHYEndPoint(0);
			XYZ hyendPoint2 = line.GetHYEndPoint(1);
			if ((Math.Abs(hyendPoint.X - hyendPoint2.X) < 0.0001) && (Math.Abs(hyendPoint.Y - hyendPoint2.Y) < 0.0001))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Projects a point orthogonally onto the plane by averaging it with its mirror image
		/// across the plane; for example, with the plane z = 0, the point (1,2,4) and its
		/// reflection (1,2,-4) average to (1,2,0).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ GetProjectPointByPlane(XYZ ptTest, Plane pl)
		{
			XYZ xyz = Transform.CreateReflection(pl).OfPoint(ptTest);
			xyz = (ptTest + xyz) * 0.5;
			return xyz;
		}

		/// <summary>
		/// Keeps X and Z and sets Y to 0, and passes null through unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ SetYToZero(XYZ xyz)
		{
			if (xyz == null)
			{
				return null;
			}
			return new XYZ(xyz.X, 0.0, xyz.Z);
		}
	}
}
