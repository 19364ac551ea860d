/*
 * Lets the user draw a chain of detail lines in a plan view while a modeless form shows the
 * running length and enclosed area in metres. Execute opens the form, starts one transaction, then
 * loops picking end points with TelviNex.XLineJig, drawing each segment and collecting it in an
 * ElementSet. Closing the chain back on its first point places a text note with both totals. At
 * the end the form's checkbox decides whether DeleteDetailLine removes the drawn lines before the
 * commit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.Revit;
using Math = System.Math;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

namespace WelviVio.Plumbing;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class DrawLineAndWriteLength : IExternalCommand
{
	/// <summary>
	/// Kept between runs; built from the current process's main window on the first run only, then
	/// used as the form's owner and as the focus message target.
	/// </summary>
	public static HYWindowHandle hWndRevit;

	[DllImport("user32.dll", EntryPoint = "SendMessageA")]
	public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

	public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
	{
		Transaction transaction = null;
		UIApplication app = commandData.Application;
		Autodesk.Revit.ApplicationServices.Application application = app.Application;
		Document document = app.ActiveUIDocument.Document;
		UIDocument activeUIDocument = commandData.Application.ActiveUIDocument;
		List<ViewType> list = new List<ViewType>();
		list.Add(ViewType.FloorPlan);
		list.Add(ViewType.CeilingPlan);
		list.Add(ViewType.EngineeringPlan);
		if (!BradaDor.ViewCheck(activeUIDocument, list, false, ""))
		{
			return Result.Cancelled;
		}
		if (hWndRevit == null)
		{
			hWndRevit = new HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
		}
		FormAllLineLength formAllLineLength = new FormAllLineLength();
		ElementSet elementSet = new ElementSet();
		UserSetting userSetting = new UserSetting();
		bool deleteLinesSetting = Convert.ToBoolean(userSetting.GetValue("线长度", "周长是否添加尺寸"));
		if (hWndRevit.Handle != IntPtr.Zero) formAllLineLength.Show(hWndRevit); else formAllLineLength.Show();
		int wmSetFocus = 7;
		// Sends WM_SETFOCUS (7) to the Revit main window so input goes back to Revit after the
		// modeless form appears.
		SendMessage(hWndRevit.Handle, wmSetFocus, IntPtr.Zero, IntPtr.Zero);
		formAllLineLength.textBox1.Text = "0";
		formAllLineLength.textBox2.Text = "0";
		formAllLineLength.checkBox1.Checked = deleteLinesSetting;
		transaction = new Transaction(document, "HY画线标注长度");
		transaction.Start();
		Autodesk.Revit.UI.Selection.Selection selection = activeUIDocument.Selection;
		try
		{
			XYZ xYZ = selection.PickPoint("请选择起点");
			// Copy of the start point; an end point landing on it again closes the chain and leads
			// to the text note pick.
			XYZ oldPoint = new XYZ(xYZ.X, xYZ.Y, xYZ.Z);
			double totalLength = 0.0;
			double area = 0.0;
			int segmentCount = 0;
			Line line = null;
			Line line2 = null;
			List<XYZ> points = new List<XYZ>();
			points.Add(xYZ);
			using TelviNex.XLineJig xLineJig = new TelviNex.XLineJig(activeUIDocument);
			while (true)
			{
				// Any exception in a step, including ESC during a pick, is swallowed and ends the
				// loop, so the save, cleanup and commit below still run.
				try
				{
					if (!formAllLineLength.Visible)
					{
						break;
					}
					TelviNex.ViewAssist.ViewValidating(activeUIDocument.Document, activeUIDocument.ActiveView);
					xLineJig.StartPoint = xYZ;
					XYZ xYZ2 = xLineJig.PickEndPoint(xYZ, "请选择终点");
					if (xYZ.IsAlmostEqualTo(xYZ2))
					{
						MessageBox.Show("Please pick a different point.", "程序提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						break;
					}
					points.Add(xYZ2);
					DetailLine detailLine = BradaDor.DrawDetailLine(document, xYZ, xYZ2);
					elementSet.Insert(detailLine);
					segmentCount++;
					// Each segment is converted from feet to metres and rounded before summing,
					// e.g. 10 ft adds 3.048.
					totalLength += Math.Round((detailLine.Location as LocationCurve).Curve.Length * 0.3048, 3);
					// Odd segments go to line and even ones to line2, so both are set from the
					// second segment on and the area is refreshed after each later segment.
					if (segmentCount % 2 == 0)
					{
						line2 = ((detailLine.Location as LocationCurve).Curve as Line);
					}
					else if (segmentCount % 2 == 1)
					{
						line = ((detailLine.Location as LocationCurve).Curve as Line);
					}
					if (segmentCount >= 2 && line2 != null && line != null)
					{
						_ = Math.Round(line.Length * 0.3048, 3);
						_ = Math.Round(line2.Length * 0.3048, 3);
						line.Direction.AngleTo(line2.Direction);
						// Area uses every point picked so far, converted from square feet by
						// 0.3048 squared.
						area = Math.Round(BradaDor.CalArea(points) * 0.3048 * 0.3048, 3);
						formAllLineLength.textBox2.Text = area.ToString();
					}
					xYZ = xYZ2;
					formAllLineLength.textBox1.Text = totalLength.ToString();
					if (!oldPoint.IsAlmostEqualTo(xYZ2))
					{
						continue;
					}
					XYZ xYZ3 = selection.PickPoint("请选择文字标注位置");
					document.GetTextNode(document.ActiveView, xYZ3, XYZ.BasisX, XYZ.BasisY, 0.24384000000000003, TextAlignFlags.TEF_ALIGN_LEFT, "总长度=" + totalLength + "m       总面积=" + area + "m²");
				}
				catch
				{
				}
				break;
			}
			bool deleteLines = formAllLineLength.checkBox1.Checked;
			// The checkbox state is written back to the same setting key it was read from.
			userSetting.WriteValue("线长度", "周长是否添加尺寸", deleteLines.ToString());
			DeleteDetailLine(deleteLines, elementSet, app);
			formAllLineLength.Close();
			document.Regenerate();
			transaction.Commit();
			return Result.Succeeded;
		}
		catch (OperationCanceledException)
		{
			// This path has no commit, so the finally block rolls back the transaction along with
			// any deletions made here.
			bool deleteLines = formAllLineLength.checkBox1.Checked;
			formAllLineLength.Close();
			DeleteDetailLine(deleteLines, elementSet, app);
			return Result.Succeeded;
		}
		catch (Exception)
		{
			formAllLineLength.Close();
			return Result.Failed;
		}
		finally
		{
			if (transaction != null && transaction.GetStatus() != TransactionStatus.Committed)
			{
				formAllLineLength.Close();
				transaction.RollBack();
			}
		}
	}

	/// <summary>
	/// Deletes each element in the set from the active document and returns true; returns false,
	/// changing nothing, when the flag is off or the set is empty. Needs an open transaction.
	/// </summary>
	private bool DeleteDetailLine(bool istrue, ElementSet elementSet, UIApplication app)
	{
		if (!istrue)
		{
			return false;
		}
		if (elementSet.Size < 1)
		{
			return false;
		}
		IEnumerator enumerator = elementSet.GetEnumerator();
		bool hasNext = enumerator.MoveNext();
		while (hasNext)
		{
			Element element = enumerator.Current as Element;
			app.ActiveUIDocument.Document.Delete(element.Id);
			hasNext = enumerator.MoveNext();
		}
		return true;
	}
}
