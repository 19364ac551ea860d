/*
 * Connects pairs of picked pipes, a main line then a branch, inside one manual transaction that
 * stays open across all picks. Each pass refuses parallel pairs and passes both pipes with their
 * clicked points to SoldeDexorHelper.TPipeConnectRPipe. Esc ends the loop and commits every
 * connection made; any other exception shows its message and rolls them all back.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;
using System;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
	[Autodesk.Revit.Attributes.TransactionAttribute(TransactionMode.Manual)]
	[Autodesk.Revit.Attributes.RegenerationAttribute(RegenerationOption.Manual)]
	public class HengLiXiuJianSpider : IExternalCommand
	{
		public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// Without authorization for the public module the command fails before a transaction
			// exists, so the model is untouched.
			if (!WelviVio.LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(WelviVio.LIB.EMIModuleType.EMI_Module_PublicModule))
			{
				return Autodesk.Revit.UI.Result.Failed;
			}
			Transaction tran = null;
			try
			{
				UIApplication uiapp = commandData.Application;
				Autodesk.Revit.ApplicationServices.Application doc_app = uiapp.Application;
				Document doc = uiapp.ActiveUIDocument.Document;
				UIDocument uidoc = commandData.Application.ActiveUIDocument;
				tran = new Autodesk.Revit.DB.Transaction(doc, "恒力修剪");
				tran.Start();
				ISelectionFilter f = new PipeFilter();
				Selection selection = uidoc.Selection;
				while (true)
				{
					try
					{
						Reference rs1 = selection.PickObject(ObjectType.Element, f, "请选择干线");
						Reference rs2 = selection.PickObject(ObjectType.Element, f, "请选择支线");
						// The clicked points, not just the elements, go to the helper, so where
						// the user clicks on each pipe affects the connection.
						XYZ p1 = rs1.GlobalPoint;
						XYZ p2 = rs2.GlobalPoint;
						Autodesk.Revit.DB.Plumbing.Pipe p3 = doc.GetElement(rs1) as Autodesk.Revit.DB.Plumbing.Pipe;
						Autodesk.Revit.DB.Plumbing.Pipe p4 = doc.GetElement(rs2) as Autodesk.Revit.DB.Plumbing.Pipe;
						HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> bp = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(p4);
						if (bp.IsParallel(p3))
						{
							BelbeTec.Show("不支持平行连接！");
							// A parallel pair ends the whole picking loop, not just this pass, and
							// the connections made so far are still committed.
							break;
						}
						else
						{
							SoldeDexorHelper helper = new SoldeDexorHelper();
							string mess = "";
							// The riser is always passed first; when both pipes are risers no
							// branch matches and that pair is skipped without a message.
							if (BradaDor.isRiserPipe(p4) && !BradaDor.isRiserPipe(p3))
							{
								helper.TPipeConnectRPipe(p4, p2, p3, p1, doc, ref mess, false);
							}
							else if (BradaDor.isRiserPipe(p3) && !BradaDor.isRiserPipe(p4))
							{
								helper.TPipeConnectRPipe(p3, p1, p4, p2, doc, ref mess, false);
							}
							else if (!BradaDor.isRiserPipe(p3) && !BradaDor.isRiserPipe(p4))
							{
								helper.TPipeConnectRPipe(p3, p1, p4, p2, doc, ref mess, false);
							}
							doc.Regenerate();
							if (mess != "")
							{
								BelbeTec.Show(mess);
							}
						}
					}
					catch (Autodesk.Revit.Exceptions.OperationCanceledException)
					{
						break;
					}
				}
				tran.Commit();
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "连接失败", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				CommitTransaction(tran, commit: false);
				return Autodesk.Revit.UI.Result.Failed;
			}
			finally
			{
				CommitTransaction(tran);
			}
		}

		/// <summary>
		/// Only a transaction still Started is committed or rolled back as asked, and one in Error
		/// is rolled back; after the explicit Commit on success, the call in finally finds it
		/// already ended and does nothing.
		/// </summary>
		private void CommitTransaction(Transaction tran, bool commit = true)
		{
			if (tran == null)
			{
				return;
			}
			TransactionStatus status = TransactionStatus.Uninitialized;
			status = tran.GetStatus();
			if (status == TransactionStatus.Started)
			{
				if (commit)
				{
					tran.Commit();
				}
				else
				{
					tran.RollBack();
				}
			}
			else if (status == TransactionStatus.Error)
			{
				tran.RollBack();
			}
		}
	}
}
