/*
 * Runs a Revit command that switches to a usable floor plan, sets the family and output paths, and
 * shows a modeless form while the user picks points that are fed one by one into a
 * DrainMakerApplication. When picking ends, the form is closed, the chosen options and families
 * are applied, and detail curves are deleted. CmdDitchDrawE and CmdDitchDrawH each build a
 * CmdDitchDrawWSD, set its draw type to 1 or 2, and forward their Execute call to it. The draw
 * type must be set before Execute, because Execute passes it to both FormUse and
 * DrainMakerApplication when it constructs them.
 */
using WelviVio;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.ProgressBar;
using ZalreNor.WinForm;
using NorvaDor;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ValteNia
{
	[Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
	public class CmdDitchDrawWSD : Autodesk.Revit.UI.IExternalCommand
	{
		/// <summary>
		/// Draw type handed to FormUse and DrainMakerApplication: 0 when this command runs
		/// directly, 1 from CmdDitchDrawE, 2 from CmdDitchDrawH.
		/// </summary>
		private int _drawType = 0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			Autodesk.Revit.UI.UIApplication uiApp = commandData.Application;
			Autodesk.Revit.UI.UIDocument uiDoc = uiApp.ActiveUIDocument;
			Autodesk.Revit.DB.Document dbDoc = uiDoc.Document;
			Utiltiy.m_doc = dbDoc;
			BraleZa.CmdViewType cmdViewType = BraleZa.CmdViewType.FloorPlan;
			// If no usable floor plan view can be set, the command fails before any path is set or
			// any form is shown.
			if (BraleZa.SwitchView.SetUsableView(cmdViewType, commandData) != Autodesk.Revit.UI.Result.Succeeded)
			{
				return Autodesk.Revit.UI.Result.Failed;
			}
			string text = Utiltiy.GetAppRootPath();
			string versionNumber = uiApp.Application.VersionNumber;
			// Paths are built from the application root plus the running Revit version, e.g.
			// version "2020" gives root\Familys\2020\Driver; they are set before the form and
			// application objects are created.
			StaticRescource.SetStrUseFamilyPath(text + "\\Familys\\" + versionNumber + "\\Driver");
			StaticRescource.SetStrPathFamilyTemplate(text + "\\Familys\\arx10");
			StaticRescource.SetStrUsePipeFamilyPath(text + "\\Familys\\arx10\\" + versionNumber + "\\施工图");
			StaticRescource.SetStrPathOutPut(Product.UserDataLocation + "\\Data\\OutPut");
			// The main window handle is the owner of the modeless form and is also passed to
			// SetFamilies.
			IntPtr wDHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
			TelviNex.ViewAssist.ViewValidating(uiDoc.Document, uiDoc.ActiveView);
			TelviNexExtend pTelviNexExtend = new TelviNexExtend(uiDoc);
			FormUse formUse = new FormUse(wDHandle, pTelviNexExtend, _drawType);
			DrainMakerApplication drainMakerApplication = new DrainMakerApplication(uiApp, dbDoc, _drawType);
			// As on Windows, an owner without a window handle shows the form unowned (Mono's Show(owner) fails on it).
			if (wDHandle != IntPtr.Zero) formUse.Show(new WindowHandle(wDHandle));
			else formUse.Show();
			try
			{
				// Paints the modeless form before PickPoints blocks in Revit's pick prompts.
				formUse.Refresh();
				PickPoints(uiDoc, drainMakerApplication, pTelviNexExtend, formUse);
				if (formUse != null && !formUse.IsDisposed)
				{
					formUse.Close();
				}
				// The free-size flag is read from the form after it has been closed and decides
				// whether the checked option is applied.
				if (formUse.GetUseFreeSize())
				{
					drainMakerApplication.ApplyCheckedOption();
				}
				// Passed by ref as null, so it is closed only if SetFamilies created a progress
				// form.
				ProcessBarForm progressBarForm = null;
				drainMakerApplication.SetFamilies(ref progressBarForm, wDHandle);
				drainMakerApplication.DeleteAllDetailCurves();
				if (progressBarForm != null)
				{
					progressBarForm.Close();
				}
				pTelviNexExtend.Dispose();
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			catch (Exception ex)
			{
				try
				{
					pTelviNexExtend.Dispose();
					formUse.Close();
				}
				catch (Exception)
				{
				}
				// Failures are reported to Revit with their message, after a best-effort cleanup
				// whose own errors are swallowed.
				message = ex.Message;
				return Autodesk.Revit.UI.Result.Failed;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetDrawType(int m = 0)
		{
			_drawType = m;
		}

		/// <summary>
		/// Loops until a pick returns null. With no end point yet, it picks a start point and locks
		/// the form's controls; otherwise it picks from the current end point. Picks closer than
		/// the form's length limit are rejected with a message. Accepted picks are packed with the
		/// form's corner kind, parameters and family index, then added to the application. On the
		/// first cancel while UseMessageTag is false, two axis points are measured into the form
		/// instead, and the loop continues.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Autodesk.Revit.DB.XYZ PickPoints(Autodesk.Revit.UI.UIDocument uiDoc, DrainMakerApplication drainMakerApplication, TelviNexExtend pTelviNexExtend, FormUse formUse)
		{
			Autodesk.Revit.DB.XYZ point;
			do
			{
				point = null;
				// Set while a pick is pending and cleared once a pick returns null.
				formUse.IfSendEscTag = true;
				if (drainMakerApplication.GetEndPointNow() == null)
				{
					point = pTelviNexExtend.PickSrartPointEX("沟槽放坡功能：请操作鼠标绘制第1个点（ESC中断）\r\n 【绘图提示：截面绘图方向：上为北、右为东】");
					formUse.LockControles();
				}
				else
				{
					point = pTelviNexExtend.PickEndPointEX(drainMakerApplication.GetEndPointNow(), "沟槽放坡功能：请操作鼠标绘制第1个点（ESC中断）\r\n 【绘图提示：截面绘图方向：上为北、右为东】", false);
				}
				if (point != null)
				{
					// For example, with a limit of 0.5 and a distance of 0.3 from the last end
					// point, only a message is shown and the point is not added.
					if (drainMakerApplication.GetEndPointNow() != null && Geometry.LessThan(drainMakerApplication.GetEndPointNow().DistanceTo(point), formUse.NowLengthLimitValue))
					{
						BelbeTec.Show("两次点击距离过短，请重新点击下一个点！");
					}
					else
					{
						OneInputDataPacker dataPacker;
						try
						{
							dataPacker = new OneInputDataPacker(point, formUse.GetCornerKind(), formUse.GetParameters(), formUse.GetFamilyFileIndex());
						}
						catch (CornerMakerException ex)
						{
							if (ex.Message.Equals(StaticRescource.StrError_WrongParameter))
							{
								BelbeTec.Show(StaticRescource.StrMessage_WrongParameter);
								// A continue in a do-while jumps to the condition, and point is
								// non-null here, so the same pick repeats. Any other
								// CornerMakerException is rethrown to Execute's catch.
								continue;
							}
							throw;
						}
						drainMakerApplication.AddOnePoint(dataPacker);
					}
				}
				else
				{
					formUse.IfSendEscTag = false;
					if (DrainMakerApplication.UseMessageTag)
					{
						// A null entry is added when input ends; point stays null, so the loop
						// exits.
						drainMakerApplication.AddOnePoint(null);
					}
					else
					{
						formUse.Visible = false;
						// Stays -0.1 if either axis pick throws or the two points coincide, and
						// that value still reaches the combo box.
						double num = -0.1;
						Autodesk.Revit.DB.XYZ[] array = new Autodesk.Revit.DB.XYZ[2];
						for (int i = 0; i <= 1; i++)
						{
							try
							{
								if (i == 0)
								{
									array[i] = uiDoc.Selection.PickPoint("沟槽放坡功能：请点击第【1】个轴网点");
								}
								else
								{
									array[i] = pTelviNexExtend.PickEndPointEX(array[0], "沟槽放坡功能：请点击第【2】个轴网点", true);
								}
							}
							catch (Exception)
							{
								// A pick that throws, such as a cancelled pick, leaves a null
								// entry and skips the second pick.
								array[i] = null;
								break;
							}
						}
						if (array[0] != null && array[1] != null && !array[0].IsAlmostEqualTo(array[1]))
						{
							num = array[0].DistanceTo(array[1]);
						}
						else
						{
							BelbeTec.Show("请点击有效的垂直于边线的点");
						}
						// The distance is converted through FeetMMChange before it is written to
						// the combo box.
						formUse.SetComboBoxValue(Utiltiy.FeetMMChange(num, true));
						formUse.Visible = true;
						// The static flag makes the next cancel end input, and XYZ.Zero keeps the
						// loop running for another pick.
						DrainMakerApplication.UseMessageTag = true;
						point = Autodesk.Revit.DB.XYZ.Zero;
						formUse.FreeControlTag = false;
					}
				}
			}
			while (point != null);
			return point;
		}
	}
	[Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
	public class CmdDitchDrawE : Autodesk.Revit.UI.IExternalCommand
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			// Delegates to CmdDitchDrawWSD with draw type 1 and returns its result and message.
			CmdDitchDrawWSD spCmdDitchDrawWSD = new CmdDitchDrawWSD();
			spCmdDitchDrawWSD.SetDrawType(1);
			return spCmdDitchDrawWSD.Execute(commandData, ref message, elements);
		}
	}
	[Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
	public class CmdDitchDrawH : Autodesk.Revit.UI.IExternalCommand
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			// Same delegation with draw type 2.
			CmdDitchDrawWSD spCmdDitchDrawWSD = new CmdDitchDrawWSD();
			spCmdDitchDrawWSD.SetDrawType(2);
			return spCmdDitchDrawWSD.Execute(commandData, ref message, elements);
		}
	}
}
