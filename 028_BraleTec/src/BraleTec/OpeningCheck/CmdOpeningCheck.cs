/*
 * Runs an opening check. After a license check the user picks an XML file, and openings are
 * imported from it into a linked list. A preview element is built for each opening inside one
 * transaction group. A modeless report form then stays open while Revit repeats a rectangle pick.
 * When a pick is cancelled or fails, the form is closed and the whole group is rolled back. The
 * static window handle is set in CheckOpening before BuildPreViewRvtElement reads it to parent its
 * progress dialog.
 */
using System;
using ZalreNor.WinForm;
using SeltaZo;
using SeltaZo.DataEnum;
using SeltaZo.DbOpening;
using SeltaZo.Public;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Document = Autodesk.Revit.DB.Document;
using View = Autodesk.Revit.DB.View;
using WelviVio.ProgressBar;
using System.Collections.Generic;
using WelviVio.LIB;
using Assist;
 

namespace BraleTec.OpeningCheck
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public class CmdOpeningCheck : IExternalCommand
	{
		/// <summary>
		/// Static, so it is created once from the Revit process main window and reused by later
		/// runs of the command and by the static preview builder.
		/// </summary>
		public static WindowHandle m_HWndRevit = null; //Form的父窗体，设为Revit进程,能够用Alt-Tab来切换到Form
		/// <summary>
		/// Kept so that CheckOpening can reach the active selection after Execute has returned
		/// control to it.
		/// </summary>
		ExternalCommandData m_cmdData;


		public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
		{
			bool  isSucceed = false;
			if (Product.IsMEIPRO())
			{
				isSucceed = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.OpeningCheck);

			}
			else
			{
				isSucceed = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.OpeningCheck);
			}

			// If the license check fails, the command reports Failed before any dialog is shown or
			// the document is touched.
			if (!isSucceed)
			{
				return Autodesk.Revit.UI.Result.Failed;
			}

			UIDocument uiDoc = cmdData.Application.ActiveUIDocument;
			Document doc = uiDoc.Document;
			m_cmdData = cmdData;
			SelecteXmlPathForm form = new SelecteXmlPathForm(ESelecteXmlPathForm.eCheckOpening);
			if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				return Autodesk.Revit.UI.Result.Cancelled;
			}
			DbOpeningImpExpManager dbMgr = new DbOpeningImpExpManager(form.XmlPathName);
			LinkedList<DbOpeningBase> dbOpenings = null;
			// If the import fails, the command returns Cancelled rather than Failed, so nothing is
			// checked and no transaction is ever started.
			if (!dbMgr.ImportOpeningByXml(out dbOpenings, doc))
			{
				return Autodesk.Revit.UI.Result.Cancelled;
			}
			CheckOpening(uiDoc, dbOpenings);
			return Autodesk.Revit.UI.Result.Succeeded;
		}

		private void CheckOpening(UIDocument uiDoc, LinkedList<DbOpeningBase> dbOpenings)
		{
			Document doc = uiDoc.Document;
			ViewScene viewScene = new ViewScene();
			viewScene.m_viewOpening2D = doc.ActiveView;

			GraphicsStyle lineStyle = CommonInterface.GetLineStyle(doc, "洞口预览线样式", new Color(0, 255, 0), 5);
			if (lineStyle == null)
				return;

			// 100 / 304.8 converts 100 mm into Revit's internal feet, which is about 0.328 ft.
			PreViewScene preViewScene = new PreViewScene(doc, lineStyle.Id, 100 / 304.8);

			if (lineStyle == null)
				return;
			View activeView = uiDoc.ActiveView;


			if (m_HWndRevit == null)
				m_HWndRevit = new WindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
			CommonInterface.SetView3DChanged(uiDoc);
			// Every transaction committed inside this group is undone when the group is rolled
			// back, so the preview elements do not outlive the check.
			using (TransactionGroup trans = new TransactionGroup(doc))
			{
				trans.Start("洞口检查");
				// A false result means the opening list was null or the user stopped the progress
				// bar, so the group is rolled back and no report is shown.
				if (!BuildPreViewRvtElement(dbOpenings, preViewScene))
				{
					trans.RollBack();
					return;
				}
				OpeningCheckReportForm openingCheckReportForm = new OpeningCheckReportForm(uiDoc, dbOpenings, m_HWndRevit);
				if (m_HWndRevit.Handle != System.IntPtr.Zero) openingCheckReportForm.Show(m_HWndRevit); else openingCheckReportForm.Show();
				Selection selection = m_cmdData.Application.ActiveUIDocument.Selection;

				// The picked elements are discarded, so the only way out of this loop is the
				// exception thrown when the rectangle pick is cancelled or fails.
				while (true)
				{
					try
					{
						List<Element> es = new List<Element>();
						// Setting an empty element list clears the current selection before each
						// new pick.
						RevitVersionFuncs.SetSelection(uiDoc.Selection, es);
						uiDoc.RefreshActiveView();
						selection.PickElementsByRectangle("");
					}
					catch (Exception)
					{
						// The form is closed only if it has not already been closed by the user.
						if (!openingCheckReportForm.m_bFormClose)
						{
							openingCheckReportForm.Close();
						}
						trans.RollBack();
						return;
					}
				}
			}
		}

		// 绘制预览实体
		private static bool BuildPreViewRvtElement(LinkedList<DbOpeningBase> dbOpenings, PreViewScene preViewScene)
		{
			if (dbOpenings == null)
				return false;
			// The progress maximum equals the number of openings, and the bar advances one step
			// for each opening.
			ProgressBarForm progressBarForm = new ProgressBarForm(dbOpenings.Count, System.Windows.Forms.ProgressBarStyle.Blocks, true);
			progressBarForm.Text = "生成洞口预览实体";
			progressBarForm.ShowInTaskbar = false;
			if (m_HWndRevit.Handle != System.IntPtr.Zero) progressBarForm.Show(m_HWndRevit); else progressBarForm.Show();
			foreach (DbOpeningBase op in dbOpenings)
			{
				Element dataEntity = null;
				// If no preview element is created, the opening's m_idModelGroup keeps whatever
				// value it already had.
				op.CreateOpeningPreviewInstance(out dataEntity, preViewScene);
				if (dataEntity != null)
				{
					op.m_idModelGroup = dataEntity.Id;
				}
				progressBarForm.RefreshProgressBar();
				// Returning false here makes CheckOpening roll back the transaction group, which
				// discards the previews already built.
				if (progressBarForm.m_stopTag)
					return false;

			}
			progressBarForm.Dispose();
			return true;
		}
	}
}
