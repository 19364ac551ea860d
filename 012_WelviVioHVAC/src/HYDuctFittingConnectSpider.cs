/*
 * Runs a Revit external command that, once the Product or EMIAutorizeCheck gate passes, shows a
 * modeless ConnDuctFrom window owned by the Revit main window, hands control to ConnectDucs until
 * its Execute returns, then closes the window. Two near-identical private routines take a first
 * duct, prompt for the further ducts a selection style needs, and check shapes and diameters. They
 * then pick a family symbol from the duct type's routing preferences or by name through
 * ConnectDuctManage, and ask HYDuctConnect to build the fitting. Both extend the caller's lists in
 * place, read the doc field set by Execute, and return a message string.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio;
using WelviVio.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
	/// <summary>
	/// Manual transaction mode means Revit opens no transaction around this command, so every
	/// doc.Create, doc.Delete and Symbol assignment in the routines below needs a transaction that
	/// is already open when it runs.
	/// </summary>
	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
	public class HYDuctFittingConnectSpider : IExternalCommand
	{
		/// <summary>
		/// Application handle captured in Execute and passed on to ConnectDucs, which receives it
		/// together with the open form.
		/// </summary>
		private UIApplication uiapp;

		/// <summary>
		/// Both creation routines read this field for GetElement, Create, Delete and Regenerate
		/// rather than taking a document parameter, so Execute must have set it before either runs.
		/// </summary>
		private Document doc;

		/// <summary>
		/// Selection of the active UI document, cleared in Execute; the creation routines take
		/// their own Selection parameter of the same name, which hides this field inside them.
		/// </summary>
		private Selection sec;

		/// <summary>
		/// Static, so it is shared by every run of the command within the Revit process and is
		/// built only while it is still null; later runs reuse the handle captured the first time.
		/// </summary>
		public static HYWindowHandle hWndRevit;

		/// <summary>
		/// Binds the ANSI entry point of user32 SendMessage; the call is synchronous and does not
		/// return until the target window procedure has handled the message.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Returns Failed without touching the document when both licence checks fail, and
		/// Succeeded whenever control reaches the end, whatever ConnectDucs did in between.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The licence gate runs before the null check, so a null commandData yields Failed
			// when both checks fail and only reaches the ArgumentNullException when one of them
			// passes.
			if (!Product.IsMEIPRO() && !EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.MEI_22))
			{
				return Result.Failed;
			}
			if (commandData == null)
			{
				throw new ArgumentNullException("commandData", "Input parameter is null.");
			}
			uiapp = commandData.Application;
			doc = uiapp.ActiveUIDocument.Document;
			sec = uiapp.ActiveUIDocument.Selection;
			// Clearing the selection first means later picks start from an empty selection rather
			// than whatever the user had highlighted before starting the command.
			Assist.RevitVersionFuncs.ClearSelection(sec);
			if (hWndRevit == null)
			{
				// The add-in runs inside the Revit process, so the process main window handle is
				// the Revit main window; it is wrapped once and then cached in the static field.
				hWndRevit = new HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
			}
			// The form receives the document and the window handle; Show is modeless, so it
			// returns at once and execution continues while the form stays on screen.
			ConnDuctFrom connDuctFrom = new ConnDuctFrom(doc, hWndRevit);
			// With a non-zero handle the form is owned by the Revit window and stays above it; a
			// zero handle falls back to an unowned window.
			if (hWndRevit.Handle != IntPtr.Zero) connDuctFrom.Show(hWndRevit); else connDuctFrom.Show();
			// The message number is sent as is, with both parameters zero; because SendMessage
			// blocks, the Revit window has processed it before ConnectDucs starts.
			int wMsg = 7;
			SendMessage(hWndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
			ConnectDucs connectDucs = new ConnectDucs(uiapp, connDuctFrom);
			connectDucs.Execute();
			// The form is closed only after ConnectDucs.Execute returns, so it remains available
			// to ConnectDucs for its whole run.
			connDuctFrom.Close();
			return Result.Succeeded;
		}

		/// <summary>
		/// Prompts for the extra ducts a fitting needs, validates them, finds a family symbol and
		/// asks HYDuctConnect to build the fitting. Precondition: oDucts holds the first duct, and
		/// points its pick point where the style uses points; both lists are extended in place.
		/// Judging by the prompt each code selects, GetDuctShape returns 1 for round, 0 for
		/// rectangular and 2 for oval ducts. Returns an early message, or the text the helpers left
		/// in ok.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string CreateConnDucts(IList<Duct> oDucts, IList<XYZ> points, Selection sec, ConnSelectStyle styleSelectDuct, ConnectDuctStyle styleCreateFitDuct, bool ifAutoChangeFitDuct)
		{
			// ok is passed by ref into every helper, so whatever the last helper wrote there
			// becomes the return value unless an early return fires first.
			string ok = "";
			HYDuctConnect hYDuctConnect = new HYDuctConnect();
			ISelectionFilter filter = new DuctFilter();
			Reference val = null;
			FamilyInstance val2 = null;
			ConnectDuctManage connectDuctManage = new ConnectDuctManage();
			// An empty list stops before any pick, because everything below reads oDucts[0].
			if (oDucts.Count < 1)
			{
				return "请先选择一根风管";
			}
			// Only the first duct's shape is read here; the ducts picked later are compared with
			// it through ValidateDuctShape, except in the CLICK_TWO_SUB_DUCTS case.
			int ductShape = connectDuctManage.GetDuctShape(oDucts[0]);
			string text = "";
			FamilySymbol val3 = null;
			Element val4 = null;
			// Each case picks a different number of extra ducts: three for CLICK_THREE_SUB_DUCTS,
			// two for CLICK_THREE_DUCTS and one for every other style. A style with no case falls
			// through and returns ok unchanged, which is still empty.
			switch (styleSelectDuct)
			{
			case ConnSelectStyle.CLICK_ONE_DUCT:
			{
				// Any shape code other than 0, 1 or 2 returns before the user is asked to pick
				// anything.
				switch (ductShape)
				{
				case 1:
					text = "请选择圆形风管，实现变径";
					break;
				case 0:
					text = "请选择矩形风管，实现变径";
					break;
				case 2:
					text = "请选择椭圆形风管，实现变径";
					break;
				default:
					return "无法实现变径，变径只适用于圆形、矩形、椭圆形风管";
				}
				// PickObject accepts only elements passing DuctFilter; if the user cancels, Revit
				// throws OperationCanceledException, and nothing in this method catches it.
				val = sec.PickObject(ObjectType.Element, filter, text);
				// The pick's GlobalPoint is stored next to the duct, so index i of points belongs
				// to index i of oDucts as long as the two lists started aligned.
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管！";
				}
				// In auto mode the first elbow routing rule only proves that a fitting family
				// exists; val3 is then reset to null, so NewElbowFitting gets no explicit symbol
				// and the Symbol override after creation is skipped.
				if (ifAutoChangeFitDuct)
				{
					// GetNumberOfRules is checked first so that GetRule is never asked for index 0
					// of an empty elbow group.
					val3 = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Elbows) > 0 ? RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) as FamilySymbol : null;
					if (val3 == null)
					{
						return "没有连接件族";
					}
					val3 = null;
				}
				else
				{
					// Style and shape must agree: the three arc styles need shape 1, and the two
					// styles in the next check need shape 0.
					if ((styleCreateFitDuct == ConnectDuctStyle.圆弧风管 || styleCreateFitDuct == ConnectDuctStyle.圆弧加长风管 || styleCreateFitDuct == ConnectDuctStyle.圆弧加长风管_个数) && ductShape != 1)
					{
						return "所选风管类型与所选类型不统一";
					}
					if ((styleCreateFitDuct == ConnectDuctStyle.圆锥帽钩 || styleCreateFitDuct == ConnectDuctStyle.圆锥帽钩直角) && ductShape != 0)
					{
						return "所选风管类型与所选类型不统一";
					}
					if (styleCreateFitDuct == ConnectDuctStyle.圆弧加长风管 || styleCreateFitDuct == ConnectDuctStyle.圆弧加长风管_个数)
					{
						// When the caller passes one duct and one point, the pick above makes both
						// counts exactly 2; any extra items passed in by the caller end the
						// command here.
						if (oDucts.Count != 2 || points.Count != 2)
						{
							return "只能选择两根风管实现圆弧加长风管";
						}
						HYPiping<Duct> hYPiping = new HYPiping<Duct>(oDucts[0]);
						HYPiping<Duct> hYPiping2 = new HYPiping<Duct>(oDucts[1]);
						ObmeMex obmeMex = new ObmeMex(hYPiping.EndConnector.Origin, hYPiping.StartConnector.Origin);
						ObmeMex obmeMex2 = new ObmeMex(hYPiping2.EndConnector.Origin, hYPiping2.StartConnector.Origin);
						// The two duct axes are built from end to start connector and must pass
						// obmeMex.IsVertical against the second line.
						if (!obmeMex.IsVertical(obmeMex2.Line))
						{
							return "请在同一条垂直线上的风管实现圆弧加长风管";
						}
					}
					// GetFittingNames must yield exactly one name for the chosen style; both an
					// empty result and several names abort.
					connectDuctManage = new ConnectDuctManage();
					List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
					if (fittingNames.Count != 1)
					{
						return "没找到匹配的变径！";
					}
					// A missing family leaves val3 null with a message in ok, and the code still
					// goes on to NewElbowFitting with that null symbol.
					val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				}
				val2 = hYDuctConnect.NewElbowFitting(oDucts, points, val3, ref ok);
				// With both a fitting and an explicit symbol, the symbol is forced onto the
				// instance and the document regenerated so the model reflects the new type. With
				// no symbol (auto mode or a failed lookup), regeneration happens whether or not a
				// fitting came back. A symbol with no fitting regenerates nothing.
				if (val2 != null && val3 != null)
				{
					val2.Symbol = val3;
					doc.Regenerate();
				}
				if (val3 == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_TWO_DUCTS:
			{
				val = sec.PickObject(ObjectType.Element, filter, "请选择另一根风管实现三通");
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管！";
				}
				// For round and rectangular ducts the caller's style is replaced by the matching
				// tee style, so the two checks that follow can only fail for an oval duct, which
				// keeps the incoming style.
				if (ductShape == 1)
				{
					styleCreateFitDuct = ConnectDuctStyle.圆三通;
				}
				if (ductShape == 0)
				{
					styleCreateFitDuct = ConnectDuctStyle.矩形三通;
				}
				if (styleCreateFitDuct == ConnectDuctStyle.圆三通 && ductShape != 1)
				{
					return "选择的三种风管需都为圆形";
				}
				if (styleCreateFitDuct == ConnectDuctStyle.矩形三通 && ductShape != 0)
				{
					return "选择的三种风管需都为矩形";
				}
				if (ifAutoChangeFitDuct)
				{
					// Junction rules are tried in order until one yields a part of the wanted
					// PartType; rules whose MEPPartId is null are not looked up.
					int numberOfRules = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions);
					for (int i = 0; i < numberOfRules; i++)
					{
						if (oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId != null)
						{
							val4 = RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId);
						}
						if (val4 == null)
						{
							continue;
						}
						// The symbol is activated before placement because Revit does not place an
						// instance of an inactive family symbol.
						UnifiedModified.ActivateFamilySymbol(val4 as FamilySymbol);
						// A throwaway instance is placed at the origin on the active view's level
						// only so that its MechanicalFitting PartType can be read.
						FamilyInstance val5 = doc.Create.NewFamilyInstance(new XYZ(0.0, 0.0, 0.0), val4 as FamilySymbol, val4, doc.ActiveView.GenLevel, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
						// The first part whose PartType equals either of the two values becomes
						// the candidate; its probe instance is deleted before the loop breaks.
						if ((val5.MEPModel as MechanicalFitting).PartType == (PartType)11 || (val5.MEPModel as MechanicalFitting).PartType == (PartType)10)
						{
							val3 = val4 as FamilySymbol;
							doc.Delete(val5.Id);
							break;
						}
						// A non-matching probe is deleted as well, so the search leaves no extra
						// elements behind on either path.
						doc.Delete(val5.Id);
					}
					if (val3 == null)
					{
						return "没有连接件族";
					}
					// As with elbows, the found symbol only proves availability and is cleared, so
					// NewTakeOffFitting receives null and regeneration follows unconditionally.
					val3 = null;
				}
				else
				{
					connectDuctManage = new ConnectDuctManage();
					List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
					if (fittingNames.Count != 1)
					{
						return "没找到匹配的三通！";
					}
					val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				}
				val2 = hYDuctConnect.NewTakeOffFitting(oDucts, points, val3, ref ok);
				if (val2 != null && val3 != null)
				{
					val2.Symbol = val3;
					doc.Regenerate();
				}
				if (val3 == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_THREE_DUCTS:
			{
				val = sec.PickObject(ObjectType.Element, filter, "请选择前一根风管实现四通");
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				val = sec.PickObject(ObjectType.Element, filter, "请选择另一根风管实现四通");
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管！";
				}
				// These six styles need shape 1; the three styles in the else-if need shape 0, and
				// any other style passes without a shape check.
				if (styleCreateFitDuct == ConnectDuctStyle.圆四通连接 || styleCreateFitDuct == ConnectDuctStyle.拱肩板 || styleCreateFitDuct == ConnectDuctStyle.拱肩板45度 || styleCreateFitDuct == ConnectDuctStyle.矩形四通 || styleCreateFitDuct == ConnectDuctStyle.圆形四通 || styleCreateFitDuct == ConnectDuctStyle.直接连接四通)
				{
					if (ductShape != 1)
					{
						return "选择的四种风管需都为圆形";
					}
				}
				else if ((styleCreateFitDuct == ConnectDuctStyle.矩圆四通三矩形 || styleCreateFitDuct == ConnectDuctStyle.矩圆四通矩形四通 || styleCreateFitDuct == ConnectDuctStyle.圆矩四通Y形变径) && ductShape != 0)
				{
					return "选择的四种风管需都为圆形";
				}
				List<string> list = new List<string>();
				if (ifAutoChangeFitDuct)
				{
					int numberOfRules = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions);
					// Same probe-and-delete search as the tee case, but a part matches only when
					// its PartType equals the single value 6.
					for (int j = 0; j < numberOfRules; j++)
					{
						if (oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, j).MEPPartId != null)
						{
							val4 = RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, j).MEPPartId);
						}
						if (val4 != null)
						{
							UnifiedModified.ActivateFamilySymbol(val4 as FamilySymbol);
							FamilyInstance val6 = doc.Create.NewFamilyInstance(new XYZ(0.0, 0.0, 0.0), val4 as FamilySymbol, val4, doc.ActiveView.GenLevel, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
							if ((val6.MEPModel as MechanicalFitting).PartType == (PartType)6)
							{
								val3 = val4 as FamilySymbol;
								doc.Delete(val6.Id);
								break;
							}
							doc.Delete(val6.Id);
						}
					}
					if (val3 == null)
					{
						return "没有连接件族";
					}
					list.Add((val4 as FamilySymbol).Family.Name);
					list.Add((val4 as FamilySymbol).Family.Name);
					list.Add((val4 as FamilySymbol).Family.Name);
					// The three family names added just above are discarded: list ends up null, so
					// the tee builders receive a null name list in auto mode.
					list = null;
				}
				else
				{
					list = connectDuctManage.GetFittingNames(styleCreateFitDuct);
				}
				// A style not listed in this switch leaves val2 null and calls no builder.
				switch (styleCreateFitDuct)
				{
				case ConnectDuctStyle.圆四通连接:
				case ConnectDuctStyle.拱肩板:
				case ConnectDuctStyle.拱肩板45度:
				case ConnectDuctStyle.矩圆四通三矩形:
				case ConnectDuctStyle.矩圆四通矩形四通:
					// BradaDor.IsRiserDuct on index 2 (the second pick when the caller passed one
					// duct) chooses NewTeeFittingHT over NewTeeFittingT.
					if (BradaDor.IsRiserDuct(oDucts[2]))
					{
						val2 = hYDuctConnect.NewTeeFittingHT(oDucts, points, list, ref ok);
					}
					else
					{
						val2 = hYDuctConnect.NewTeeFittingT(oDucts, points, list, ref ok);
					}
					break;
				case ConnectDuctStyle.直接连接四通:
				case ConnectDuctStyle.圆矩四通Y形变径:
					val2 = hYDuctConnect.NewTeeFittingY(oDucts, points, list, ref ok);
					break;
				case ConnectDuctStyle.矩形四通:
				case ConnectDuctStyle.圆形四通:
					// For these two styles the riser test is made on the first duct instead,
					// choosing between NewTeeFittingHF and NewTeeFittingF.
					if (BradaDor.IsRiserDuct(oDucts[0]))
					{
						val2 = hYDuctConnect.NewTeeFittingHF(oDucts, points, list, ref ok);
					}
					else
					{
						val2 = hYDuctConnect.NewTeeFittingF(oDucts, points, list, ref ok);
					}
					break;
				}
				// && binds tighter than ||, so this regenerates when list is null (auto mode) or
				// when a builder returned a fitting from a name list; a null result from a name
				// list skips regeneration.
				if (val2 != null && list != null || list == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_THREE_SUB_DUCTS:
			{
				val = sec.PickObject(ObjectType.Element, filter, "请选择前一根风管实现带支管变径");
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				// Both branches pick two more ducts and differ only in their prompt text, so with
				// one duct passed in this case always ends with four ducts and four points.
				if (styleCreateFitDuct != ConnectDuctStyle.圆Y形变径)
				{
					val = sec.PickObject(ObjectType.Element, filter, "请选择另一支风管实现带支管变径");
					oDucts.Add(doc.GetElement(val) as Duct);
					points.Add(val.GlobalPoint);
					val = sec.PickObject(ObjectType.Element, filter, "请选择另一根风管实现带支管变径");
					oDucts.Add(doc.GetElement(val) as Duct);
					points.Add(val.GlobalPoint);
				}
				else
				{
					val = sec.PickObject(ObjectType.Element, filter, "请选择第二根风管实现带支管变径");
					oDucts.Add(doc.GetElement(val) as Duct);
					points.Add(val.GlobalPoint);
					val = sec.PickObject(ObjectType.Element, filter, "请选择第三根风管实现带支管变径");
					oDucts.Add(doc.GetElement(val) as Duct);
					points.Add(val.GlobalPoint);
				}
				// Four ducts reach the four-way branch of ValidateDuctShape; a caller passing more
				// than one duct would exceed it and get the mismatch message.
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管！";
				}
				if (styleCreateFitDuct == ConnectDuctStyle.带支管变径圆和圆带支管变径 || styleCreateFitDuct == ConnectDuctStyle.带支管变径圆和矩带支管变径 || styleCreateFitDuct == ConnectDuctStyle.带支管变径Y形)
				{
					if (ductShape != 1)
					{
						return "选择的三种风管需都为圆形";
					}
				}
				else if ((styleCreateFitDuct == ConnectDuctStyle.圆Y形变径 || styleCreateFitDuct == ConnectDuctStyle.带支管变径圆矢和矩带支管变径 || styleCreateFitDuct == ConnectDuctStyle.带支管变径矩形和圆带支管变径) && ductShape != 0)
				{
					return "选择的三种风管需都为矩形";
				}
				List<string> list = new List<string>();
				if (ifAutoChangeFitDuct)
				{
					// Auto mode takes the part of the first Crosses routing rule; only its
					// existence matters, and list becomes null so the cross builders receive no
					// names.
					val3 = RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Crosses, 0).MEPPartId) as FamilySymbol;
					if (val3 == null)
					{
						return "没有连接件族";
					}
					list = null;
				}
				else
				{
					list = connectDuctManage.GetFittingNames(styleCreateFitDuct);
				}
				switch (styleCreateFitDuct)
				{
				case ConnectDuctStyle.带支管变径圆和圆带支管变径:
				case ConnectDuctStyle.带支管变径圆和矩带支管变径:
				case ConnectDuctStyle.带支管变径Y形:
				case ConnectDuctStyle.带支管变径矩形和圆带支管变径:
				case ConnectDuctStyle.带支管变径圆矢和矩带支管变径:
					val2 = hYDuctConnect.NewCrossFitting(oDucts, points, list, ref ok);
					break;
				case ConnectDuctStyle.圆Y形变径:
					val2 = hYDuctConnect.NewCrossFittingY(oDucts, points, list, ref ok);
					break;
				}
				// Same precedence as in the tee case: regenerate in auto mode, or when a cross
				// fitting was built from a name list.
				if (val2 != null && list != null || list == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_ONE_DUCT_VARIABLE:
			{
				switch (ductShape)
				{
				case 1:
					text = "请选择圆形风管实现自动等角变径";
					break;
				case 0:
					text = "请选择矩形风管实现自动等角变径";
					break;
				case 2:
					text = "请选择椭圆形风管实现自动等角变径";
					break;
				default:
					return "无法自动等角变径，自动等角变径只适用于圆形、矩形、椭圆形风管";
				}
				// No pick point is recorded in this case; the transition is built from the ducts
				// alone.
				val = sec.PickObject(ObjectType.Element, filter, text);
				oDucts.Add(doc.GetElement(val) as Duct);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管";
				}
				// Two ducts whose diameters match within 1E-06 are rejected before any family
				// lookup takes place.
				if (DuplicateRoundDuctByDiameter(oDucts))
				{
					return "请选择非同径风管实现交叉四通";
				}
				// As in the tee case, shapes 1 and 0 force the matching transition style, so the
				// later style checks can only fail for shape 2.
				if (ductShape == 1)
				{
					styleCreateFitDuct = ConnectDuctStyle.圆变径;
				}
				if (ductShape == 0)
				{
					styleCreateFitDuct = ConnectDuctStyle.矩形变径;
				}
				if (ifAutoChangeFitDuct)
				{
					// The first Transitions routing rule is read only when the group has at least
					// one rule; otherwise val3 is null and the command reports a missing family.
					val3 = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Transitions) > 0 ? RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol : null;
					if (val3 == null)
					{
						return "没有连接件族";
					}
					val3 = null;
				}
				else
				{
					if (styleCreateFitDuct == ConnectDuctStyle.圆变径 && ductShape != 1)
					{
						return "所选风管类型与所选类型不统一";
					}
					if (styleCreateFitDuct == ConnectDuctStyle.矩形变径 && ductShape != 0)
					{
						return "所选风管类型与所选类型不统一";
					}
					connectDuctManage = new ConnectDuctManage();
					List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
					if (fittingNames.Count != 1)
					{
						return "没找到匹配的变径！";
					}
					val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				}
				// The same true flag is passed by both transition cases; the creation and
				// regeneration rules match the elbow case.
				val2 = hYDuctConnect.NewTransitionFitting(oDucts, true, val3, ref ok);
				if (val2 != null && val3 != null)
				{
					val2.Symbol = val3;
					doc.Regenerate();
				}
				if (val3 == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_TWO_SUB_DUCTS:
			{
				// Rectangular and oval ducts share one prompt; after the pick only the diameter
				// test runs, with no ValidateDuctShape call in this case.
				switch (ductShape)
				{
				case 1:
					text = "请选择圆形风管实现交叉四通";
					break;
				case 0:
				case 2:
					text = "请选择矩形风管或椭圆形实现交叉四通";
					break;
				default:
					return "无法实现交叉四通，交叉四通只适用于圆形、矩形、椭圆形风管";
				}
				val = sec.PickObject(ObjectType.Element, filter, text);
				oDucts.Add(doc.GetElement(val) as Duct);
				// This returns early when both ducts have the same diameter. Only ducts of
				// different sizes go on to the transition.
				if (DuplicateRoundDuctByDiameter(oDucts))
				{
					ok = "请选择非同径风管实现交交叉四通";
					return ok;
				}
				if (ifAutoChangeFitDuct)
				{
					// The rule group is selected by an enum value cast from an integer; only the
					// first rule's part is read, and only its presence is kept.
					val3 = RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule((RoutingPreferenceRuleGroupType)7, 0).MEPPartId) as FamilySymbol;
					if (val3 == null)
					{
						return "没有连接件族";
					}
					val3 = null;
				}
				else
				{
					connectDuctManage = new ConnectDuctManage();
					List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
					if (fittingNames.Count != 1)
					{
						return "没找到匹配的交叉四通！";
					}
					val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				}
				// Creation and regeneration follow the same rules as the variable transition case,
				// including the true flag.
				val2 = hYDuctConnect.NewTransitionFitting(oDucts, true, val3, ref ok);
				if (val2 != null && val3 != null)
				{
					val2.Symbol = val3;
					doc.Regenerate();
				}
				if (val3 == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_TAKEOFF:
			{
				val = sec.PickObject(ObjectType.Element, filter, "请选择风管实现变径管");
				oDucts.Add(doc.GetElement(val) as Duct);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管";
				}
				if (ductShape == 1)
				{
					styleCreateFitDuct = ConnectDuctStyle.下三通连接接圆风管;
				}
				if (ductShape == 0)
				{
					styleCreateFitDuct = ConnectDuctStyle.下三通连接接矩形风管;
				}
				if (styleCreateFitDuct == ConnectDuctStyle.下三通连接接圆风管 && ductShape != 1)
				{
					return "选择的风管需都为圆形";
				}
				if (styleCreateFitDuct == ConnectDuctStyle.下三通连接接矩形风管 && ductShape != 0)
				{
					return "选择的风管需都为矩形";
				}
				// Unlike the other cases, this routing check runs whatever ifAutoChangeFitDuct
				// says, and it acts only as a gate: val3 is overwritten by the name lookup below.
				val3 = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Transitions) > 0 ? RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol : null;
				if (val3 == null)
				{
					return "没有连接件族";
				}
				connectDuctManage = new ConnectDuctManage();
				List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
				if (fittingNames.Count != 1)
				{
					return "没找到匹配的下三通！";
				}
				val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				// A failed name lookup returns whatever GetFamilySymbol wrote into ok.
				if (val3 == null)
				{
					return ok;
				}
				// NewLHWFitting returns a list of instances; regeneration happens only when at
				// least one came back.
				IList<FamilyInstance> fittings = hYDuctConnect.NewLHWFitting(oDucts, true, val3, ref ok);
				if (fittings != null && fittings.Count > 0)
				{
					doc.Regenerate();
				}
				break;
			}
			}
			// Reached only when no early return fired; the result is whatever the helpers left in
			// ok, which stays empty if none of them wrote to it.
			return ok;
		}

		/// <summary>
		/// Follows CreateConnDucts for every selection style: same picks, same checks, same symbol
		/// search and same return convention. It differs only in the CLICK_THREE_DUCTS and
		/// CLICK_THREE_SUB_DUCTS dispatch, where two tee styles and one cross style fetch dedicated
		/// name lists and call IsConnecteddByRoundAngleTee, IsConnecteddByYShapeTee or
		/// IsConnecteddByCross.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string CreateDuctFittings(IList<Duct> oDucts, IList<XYZ> points, Selection sec, ConnSelectStyle styleSelectDuct, ConnectDuctStyle styleCreateFitDuct, bool ifAutoChangeFitDuct)
		{
			string ok = "";
			HYDuctConnect hYDuctConnect = new HYDuctConnect();
			ISelectionFilter filter = new DuctFilter();
			Reference val = null;
			FamilyInstance val2 = null;
			ConnectDuctManage connectDuctManage = new ConnectDuctManage();
			if (oDucts.Count < 1)
			{
				return "请先选择一根风管";
			}
			// The first duct's shape code drives the prompts and style checks in every case below,
			// exactly as in CreateConnDucts.
			int ductShape = connectDuctManage.GetDuctShape(oDucts[0]);
			string text = "";
			FamilySymbol val3 = null;
			Element val4 = null;
			switch (styleSelectDuct)
			{
			case ConnSelectStyle.CLICK_ONE_DUCT:
			{
				switch (ductShape)
				{
				case 1:
					text = "请选择圆形风管，实现变径";
					break;
				case 0:
					text = "请选择矩形风管，实现变径";
					break;
				case 2:
					text = "请选择椭圆形风管，实现变径";
					break;
				default:
					return "无法实现变径，变径只适用于圆形、矩形、椭圆形风管";
				}
				val = sec.PickObject(ObjectType.Element, filter, text);
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管！";
				}
				if (ifAutoChangeFitDuct)
				{
					// The elbow group is checked for rules before index 0 is read; the symbol
					// found is then used only as an existence test.
					val3 = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Elbows) > 0 ? RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) as FamilySymbol : null;
					if (val3 == null)
					{
						return "没有连接件族";
					}
					val3 = null;
				}
				else
				{
					if ((styleCreateFitDuct == ConnectDuctStyle.圆弧风管 || styleCreateFitDuct == ConnectDuctStyle.圆弧加长风管 || styleCreateFitDuct == ConnectDuctStyle.圆弧加长风管_个数) && ductShape != 1)
					{
						return "所选风管类型与所选类型不统一";
					}
					if ((styleCreateFitDuct == ConnectDuctStyle.圆锥帽钩 || styleCreateFitDuct == ConnectDuctStyle.圆锥帽钩直角) && ductShape != 0)
					{
						return "所选风管类型与所选类型不统一";
					}
					if (styleCreateFitDuct == ConnectDuctStyle.圆弧加长风管 || styleCreateFitDuct == ConnectDuctStyle.圆弧加长风管_个数)
					{
						if (oDucts.Count != 2 || points.Count != 2)
						{
							return "只能选择两根风管实现圆弧加长风管";
						}
						// Both duct axes run from end connector to start connector and must pass
						// the IsVertical test against each other before an extended arc fitting is
						// attempted.
						HYPiping<Duct> hYPiping = new HYPiping<Duct>(oDucts[0]);
						HYPiping<Duct> hYPiping2 = new HYPiping<Duct>(oDucts[1]);
						ObmeMex obmeMex = new ObmeMex(hYPiping.EndConnector.Origin, hYPiping.StartConnector.Origin);
						ObmeMex obmeMex2 = new ObmeMex(hYPiping2.EndConnector.Origin, hYPiping2.StartConnector.Origin);
						if (!obmeMex.IsVertical(obmeMex2.Line))
						{
							return "请在同一条垂直线上的风管实现圆弧加长风管";
						}
					}
					connectDuctManage = new ConnectDuctManage();
					List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
					if (fittingNames.Count != 1)
					{
						return "没找到匹配的变径！";
					}
					val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				}
				// val3 is null here in auto mode, so NewElbowFitting picks the fitting itself and
				// no symbol override follows.
				val2 = hYDuctConnect.NewElbowFitting(oDucts, points, val3, ref ok);
				if (val2 != null && val3 != null)
				{
					val2.Symbol = val3;
					doc.Regenerate();
				}
				if (val3 == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_TWO_DUCTS:
			{
				val = sec.PickObject(ObjectType.Element, filter, "请选择另一根风管实现三通");
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管！";
				}
				if (ductShape == 1)
				{
					styleCreateFitDuct = ConnectDuctStyle.圆三通;
				}
				if (ductShape == 0)
				{
					styleCreateFitDuct = ConnectDuctStyle.矩形三通;
				}
				if (styleCreateFitDuct == ConnectDuctStyle.圆三通 && ductShape != 1)
				{
					return "选择的三种风管需都为圆形";
				}
				if (styleCreateFitDuct == ConnectDuctStyle.矩形三通 && ductShape != 0)
				{
					return "选择的三种风管需都为矩形";
				}
				if (ifAutoChangeFitDuct)
				{
					int numberOfRules = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions);
					for (int i = 0; i < numberOfRules; i++)
					{
						if (oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId != null)
						{
							val4 = RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId);
						}
						if (val4 == null)
						{
							continue;
						}
						UnifiedModified.ActivateFamilySymbol(val4 as FamilySymbol);
						// Probe instance placed at the origin on the active view's level; it
						// exists only so its PartType can be read and is deleted right after.
						FamilyInstance val5 = doc.Create.NewFamilyInstance(new XYZ(0.0, 0.0, 0.0), val4 as FamilySymbol, val4, doc.ActiveView.GenLevel, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
						if ((val5.MEPModel as MechanicalFitting).PartType == (PartType)11 || (val5.MEPModel as MechanicalFitting).PartType == (PartType)10)
						{
							val3 = val4 as FamilySymbol;
							doc.Delete(val5.Id);
							break;
						}
						doc.Delete(val5.Id);
					}
					if (val3 == null)
					{
						return "没有连接件族";
					}
					val3 = null;
				}
				else
				{
					connectDuctManage = new ConnectDuctManage();
					List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
					if (fittingNames.Count != 1)
					{
						return "没找到匹配的三通！";
					}
					val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				}
				// The tee builder receives the explicit symbol only in name mode; in auto mode it
				// gets null.
				val2 = hYDuctConnect.NewTakeOffFitting(oDucts, points, val3, ref ok);
				if (val2 != null && val3 != null)
				{
					val2.Symbol = val3;
					doc.Regenerate();
				}
				if (val3 == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_THREE_DUCTS:
			{
				// The two picks give three ducts when the caller passed one, which
				// ValidateDuctShape then compares as a triple.
				val = sec.PickObject(ObjectType.Element, filter, "请选择前一根风管实现四通");
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				val = sec.PickObject(ObjectType.Element, filter, "请选择另一根风管实现四通");
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管！";
				}
				if (styleCreateFitDuct == ConnectDuctStyle.圆四通连接 || styleCreateFitDuct == ConnectDuctStyle.拱肩板 || styleCreateFitDuct == ConnectDuctStyle.拱肩板45度 || styleCreateFitDuct == ConnectDuctStyle.矩形四通 || styleCreateFitDuct == ConnectDuctStyle.圆形四通 || styleCreateFitDuct == ConnectDuctStyle.直接连接四通)
				{
					if (ductShape != 1)
					{
						return "选择的四种风管需都为圆形";
					}
				}
				else if ((styleCreateFitDuct == ConnectDuctStyle.矩圆四通三矩形 || styleCreateFitDuct == ConnectDuctStyle.矩圆四通矩形四通 || styleCreateFitDuct == ConnectDuctStyle.圆矩四通Y形变径) && ductShape != 0)
				{
					return "选择的四种风管需都为圆形";
				}
				List<string> list = new List<string>();
				if (ifAutoChangeFitDuct)
				{
					int numberOfRules = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions);
					for (int j = 0; j < numberOfRules; j++)
					{
						if (oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, j).MEPPartId != null)
						{
							val4 = RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, j).MEPPartId);
						}
						if (val4 != null)
						{
							UnifiedModified.ActivateFamilySymbol(val4 as FamilySymbol);
							FamilyInstance val6 = doc.Create.NewFamilyInstance(new XYZ(0.0, 0.0, 0.0), val4 as FamilySymbol, val4, doc.ActiveView.GenLevel, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
							MechanicalFitting mechanicalFitting = val6.MEPModel as MechanicalFitting;
							// Unlike the matching loop in CreateConnDucts, an instance whose
							// MEPModel is not a MechanicalFitting is skipped here instead of being
							// dereferenced.
							if (mechanicalFitting != null && mechanicalFitting.PartType == (PartType)6)
							{
								val3 = val4 as FamilySymbol;
								doc.Delete(val6.Id);
								break;
							}
							doc.Delete(val6.Id);
						}
					}
					if (val3 == null)
					{
						return "没有连接件族";
					}
					list.Add((val4 as FamilySymbol).Family.Name);
					list.Add((val4 as FamilySymbol).Family.Name);
					list.Add((val4 as FamilySymbol).Family.Name);
					// As in CreateConnDucts, the names just added are dropped and the builders see
					// a null list in auto mode.
					list = null;
				}
				else
				{
					list = connectDuctManage.GetFittingNames(styleCreateFitDuct);
				}
				switch (styleCreateFitDuct)
				{
				case ConnectDuctStyle.圆四通连接:
					// For this style the list is replaced by GetRoundAngleTeeNames, including in
					// auto mode where it had just been set to null.
					list = connectDuctManage.GetRoundAngleTeeNames();
					// The return value of IsConnecteddByRoundAngleTee is not stored, so val2 stays
					// null; any message still reaches ok by ref.
					hYDuctConnect.IsConnecteddByRoundAngleTee(oDucts, points, list, ref ok);
					break;
				case ConnectDuctStyle.矩形四通:
					// The riser test on the first duct chooses NewTeeFittingHF over
					// NewTeeFittingF, as in CreateConnDucts.
					if (BradaDor.IsRiserDuct(oDucts[0]))
					{
						val2 = hYDuctConnect.NewTeeFittingHF(oDucts, points, list, ref ok);
					}
					else
					{
						val2 = hYDuctConnect.NewTeeFittingF(oDucts, points, list, ref ok);
					}
					break;
				case ConnectDuctStyle.圆形四通:
					// For this style the name list comes from GetYShapeTeeNames and, as above, the
					// helper's result is not kept in val2.
					list = connectDuctManage.GetYShapeTeeNames();
					hYDuctConnect.IsConnecteddByYShapeTee(oDucts, points, list, ref ok);
					break;
				case ConnectDuctStyle.拱肩板:
				case ConnectDuctStyle.拱肩板45度:
				case ConnectDuctStyle.矩圆四通三矩形:
				case ConnectDuctStyle.矩圆四通矩形四通:
					if (BradaDor.IsRiserDuct(oDucts[2]))
					{
						val2 = hYDuctConnect.NewTeeFittingHT(oDucts, points, list, ref ok);
					}
					else
					{
						val2 = hYDuctConnect.NewTeeFittingT(oDucts, points, list, ref ok);
					}
					break;
				case ConnectDuctStyle.直接连接四通:
				case ConnectDuctStyle.圆矩四通Y形变径:
					val2 = hYDuctConnect.NewTeeFittingY(oDucts, points, list, ref ok);
					break;
				}
				// For the two IsConnectedd styles val2 is null and list holds the replacement
				// names, so this regenerates only if that replacement list came back null.
				if (val2 != null && list != null || list == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_THREE_SUB_DUCTS:
			{
				val = sec.PickObject(ObjectType.Element, filter, "请选择前一根风管实现带支管变径");
				oDucts.Add(doc.GetElement(val) as Duct);
				points.Add(val.GlobalPoint);
				// Both branches pick two more ducts and differ only in their prompts, giving four
				// ducts and four points when one was passed in.
				if (styleCreateFitDuct != ConnectDuctStyle.圆Y形变径)
				{
					val = sec.PickObject(ObjectType.Element, filter, "请选择另一支风管实现带支管变径");
					oDucts.Add(doc.GetElement(val) as Duct);
					points.Add(val.GlobalPoint);
					val = sec.PickObject(ObjectType.Element, filter, "请选择另一根风管实现带支管变径");
					oDucts.Add(doc.GetElement(val) as Duct);
					points.Add(val.GlobalPoint);
				}
				else
				{
					val = sec.PickObject(ObjectType.Element, filter, "请选择第二根风管实现带支管变径");
					oDucts.Add(doc.GetElement(val) as Duct);
					points.Add(val.GlobalPoint);
					val = sec.PickObject(ObjectType.Element, filter, "请选择第三根风管实现带支管变径");
					oDucts.Add(doc.GetElement(val) as Duct);
					points.Add(val.GlobalPoint);
				}
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管！";
				}
				if (styleCreateFitDuct == ConnectDuctStyle.带支管变径圆和圆带支管变径 || styleCreateFitDuct == ConnectDuctStyle.带支管变径圆和矩带支管变径 || styleCreateFitDuct == ConnectDuctStyle.带支管变径Y形)
				{
					if (ductShape != 1)
					{
						return "选择的三种风管需都为圆形";
					}
				}
				else if ((styleCreateFitDuct == ConnectDuctStyle.圆Y形变径 || styleCreateFitDuct == ConnectDuctStyle.带支管变径圆矢和矩带支管变径 || styleCreateFitDuct == ConnectDuctStyle.带支管变径矩形和圆带支管变径) && ductShape != 0)
				{
					return "选择的三种风管需都为矩形";
				}
				List<string> list = new List<string>();
				if (ifAutoChangeFitDuct)
				{
					val3 = RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Crosses, 0).MEPPartId) as FamilySymbol;
					if (val3 == null)
					{
						return "没有连接件族";
					}
					list = null;
				}
				else
				{
					list = connectDuctManage.GetFittingNames(styleCreateFitDuct);
				}
				switch (styleCreateFitDuct)
				{
				case ConnectDuctStyle.带支管变径圆和圆带支管变径:
					// This style swaps in GetRoundAngleCrossNames and calls IsConnecteddByCross,
					// whose result is not kept, so val2 stays null.
					list = connectDuctManage.GetRoundAngleCrossNames();
					hYDuctConnect.IsConnecteddByCross(oDucts, points, list, ref ok);
					break;
				case ConnectDuctStyle.带支管变径圆和矩带支管变径:
				case ConnectDuctStyle.带支管变径Y形:
				case ConnectDuctStyle.带支管变径矩形和圆带支管变径:
				case ConnectDuctStyle.带支管变径圆矢和矩带支管变径:
					// The remaining four branch styles go to NewCrossFitting with the name list,
					// or with null in auto mode.
					val2 = hYDuctConnect.NewCrossFitting(oDucts, points, list, ref ok);
					break;
				case ConnectDuctStyle.圆Y形变径:
					val2 = hYDuctConnect.NewCrossFittingY(oDucts, points, list, ref ok);
					break;
				}
				// For the IsConnecteddByCross style regeneration runs only if
				// GetRoundAngleCrossNames returned null; otherwise it follows the same rule as the
				// other crosses.
				if (val2 != null && list != null || list == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_ONE_DUCT_VARIABLE:
			{
				switch (ductShape)
				{
				case 1:
					text = "请选择圆形风管实现自动等角变径";
					break;
				case 0:
					text = "请选择矩形风管实现自动等角变径";
					break;
				case 2:
					text = "请选择椭圆形风管实现自动等角变径";
					break;
				default:
					return "无法自动等角变径，自动等角变径只适用于圆形、矩形、椭圆形风管";
				}
				val = sec.PickObject(ObjectType.Element, filter, text);
				oDucts.Add(doc.GetElement(val) as Duct);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管";
				}
				// Equal diameters within 1E-06 stop the command before any transition family is
				// looked up.
				if (DuplicateRoundDuctByDiameter(oDucts))
				{
					return "请选择非同径风管实现交叉四通";
				}
				if (ductShape == 1)
				{
					styleCreateFitDuct = ConnectDuctStyle.圆变径;
				}
				if (ductShape == 0)
				{
					styleCreateFitDuct = ConnectDuctStyle.矩形变径;
				}
				if (ifAutoChangeFitDuct)
				{
					val3 = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Transitions) > 0 ? RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol : null;
					if (val3 == null)
					{
						return "没有连接件族";
					}
					val3 = null;
				}
				else
				{
					if (styleCreateFitDuct == ConnectDuctStyle.圆变径 && ductShape != 1)
					{
						return "所选风管类型与所选类型不统一";
					}
					if (styleCreateFitDuct == ConnectDuctStyle.矩形变径 && ductShape != 0)
					{
						return "所选风管类型与所选类型不统一";
					}
					connectDuctManage = new ConnectDuctManage();
					List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
					if (fittingNames.Count != 1)
					{
						return "没找到匹配的变径！";
					}
					val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				}
				val2 = hYDuctConnect.NewTransitionFitting(oDucts, true, val3, ref ok);
				if (val2 != null && val3 != null)
				{
					val2.Symbol = val3;
					doc.Regenerate();
				}
				if (val3 == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_TWO_SUB_DUCTS:
			{
				switch (ductShape)
				{
				case 1:
					text = "请选择圆形风管实现交叉四通";
					break;
				case 0:
				case 2:
					text = "请选择矩形风管或椭圆形实现交叉四通";
					break;
				default:
					return "无法实现交叉四通，交叉四通只适用于圆形、矩形、椭圆形风管";
				}
				val = sec.PickObject(ObjectType.Element, filter, text);
				oDucts.Add(doc.GetElement(val) as Duct);
				// Only diameters are compared in this case; no ValidateDuctShape call precedes the
				// fitting lookup.
				if (DuplicateRoundDuctByDiameter(oDucts))
				{
					ok = "请选择非同径风管实现交交叉四通";
					return ok;
				}
				if (ifAutoChangeFitDuct)
				{
					val3 = RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule((RoutingPreferenceRuleGroupType)7, 0).MEPPartId) as FamilySymbol;
					if (val3 == null)
					{
						return "没有连接件族";
					}
					val3 = null;
				}
				else
				{
					connectDuctManage = new ConnectDuctManage();
					List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
					if (fittingNames.Count != 1)
					{
						return "没找到匹配的交叉四通！";
					}
					val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				}
				val2 = hYDuctConnect.NewTransitionFitting(oDucts, true, val3, ref ok);
				if (val2 != null && val3 != null)
				{
					val2.Symbol = val3;
					doc.Regenerate();
				}
				if (val3 == null)
				{
					doc.Regenerate();
				}
				break;
			}
			case ConnSelectStyle.CLICK_TAKEOFF:
			{
				val = sec.PickObject(ObjectType.Element, filter, "请选择风管实现变径管");
				oDucts.Add(doc.GetElement(val) as Duct);
				if (!ValidateDuctShape(oDucts))
				{
					return "请选择相同类型风管";
				}
				if (ductShape == 1)
				{
					styleCreateFitDuct = ConnectDuctStyle.下三通连接接圆风管;
				}
				if (ductShape == 0)
				{
					styleCreateFitDuct = ConnectDuctStyle.下三通连接接矩形风管;
				}
				if (styleCreateFitDuct == ConnectDuctStyle.下三通连接接圆风管 && ductShape != 1)
				{
					return "选择的风管需都为圆形";
				}
				if (styleCreateFitDuct == ConnectDuctStyle.下三通连接接矩形风管 && ductShape != 0)
				{
					return "选择的风管需都为矩形";
				}
				// The Transitions rule only gates the command; val3 is replaced by the name lookup
				// below.
				val3 = oDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Transitions) > 0 ? RevitDocumentExtension.GetElementById(doc, oDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol : null;
				if (val3 == null)
				{
					return "没有连接件族";
				}
				connectDuctManage = new ConnectDuctManage();
				List<string> fittingNames = connectDuctManage.GetFittingNames(styleCreateFitDuct);
				if (fittingNames.Count != 1)
				{
					return "没找到匹配的下三通！";
				}
				val3 = connectDuctManage.GetFamilySymbol(fittingNames[0], doc, ref ok);
				if (val3 == null)
				{
					return ok;
				}
				// Several instances may come back; the document is regenerated only for a
				// non-empty result.
				IList<FamilyInstance> list = hYDuctConnect.NewLHWFitting(oDucts, true, val3, ref ok);
				if (list != null && list.Count > 0)
				{
					doc.Regenerate();
				}
				break;
			}
			}
			// Returns the text the helpers left in ok, or an empty string if none of them wrote to
			// it.
			return ok;
		}

		/// <summary>
		/// Compares the Shape that HYPiping reports for two, three or four ducts; comparing
		/// neighbours is enough because equality carries along the chain. Any other count,
		/// including a single duct or five or more, returns false, which the callers report as a
		/// type mismatch.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ValidateDuctShape(IList<Duct> oDucts)
		{
			if (oDucts.Count == 2)
			{
				HYPiping<Duct> hYPiping = new HYPiping<Duct>(oDucts[0]);
				HYPiping<Duct> hYPiping2 = new HYPiping<Duct>(oDucts[1]);
				if (hYPiping.Shape == hYPiping2.Shape)
				{
					return true;
				}
				return false;
			}
			// Example: round, round, rectangular passes the first comparison and fails the second,
			// so this branch returns false.
			if (oDucts.Count == 3)
			{
				HYPiping<Duct> hYPiping3 = new HYPiping<Duct>(oDucts[0]);
				HYPiping<Duct> hYPiping4 = new HYPiping<Duct>(oDucts[1]);
				HYPiping<Duct> hYPiping5 = new HYPiping<Duct>(oDucts[2]);
				if (hYPiping3.Shape == hYPiping4.Shape && hYPiping4.Shape == hYPiping5.Shape)
				{
					return true;
				}
				return false;
			}
			if (oDucts.Count == 4)
			{
				HYPiping<Duct> hYPiping6 = new HYPiping<Duct>(oDucts[0]);
				HYPiping<Duct> hYPiping7 = new HYPiping<Duct>(oDucts[1]);
				HYPiping<Duct> hYPiping8 = new HYPiping<Duct>(oDucts[2]);
				HYPiping<Duct> hYPiping9 = new HYPiping<Duct>(oDucts[3]);
				if (hYPiping6.Shape == hYPiping7.Shape && hYPiping7.Shape == hYPiping8.Shape && hYPiping8.Shape == hYPiping9.Shape)
				{
					return true;
				}
				return false;
			}
			// Reached only for counts outside 2 to 4.
			return false;
		}

		/// <summary>
		/// Returns true when the first two ducts' GetDiameter values differ by less than 1E-06,
		/// with no shape check of its own. For example, 0.5 and 0.5000004 differ by 4E-07 and count
		/// as equal. Only indexes 0 and 1 are read, so at least two ducts must be present, and any
		/// further ducts are ignored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool DuplicateRoundDuctByDiameter(IList<Duct> oDucts)
		{
			HYPiping<Duct> hYPiping = new HYPiping<Duct>(oDucts[0]);
			HYPiping<Duct> hYPiping2 = new HYPiping<Duct>(oDucts[1]);
			// Taking the absolute difference makes the result the same whichever duct comes first.
			if (Math.Abs(hYPiping.GetDiameter() - hYPiping2.GetDiameter()) < 1E-06)
			{
				return true;
			}
			return false;
		}
	}
}
