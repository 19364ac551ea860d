/*
 * Runs duct connection commands in a loop inside Revit, with one transaction per pass, until the
 * user cancels or an operation ends the run. Each pass clears the selection and opens a
 * transaction. It then asks OperationFactory for a ConnOperation matching the form's connection
 * choice, gives it the document and form, and runs it. A successful pass regenerates and commits,
 * and a failed pass rolls back and either shows the operation's ErrorString or, with no message
 * and no picking in progress, returns false. A cancel during a pick arrives as
 * OperationCanceledException and either restarts the loop or ends it.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Assist;
using WelviVio.Controls;
using WelviVio.HVAC;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 循环执行风管连接操作
    /// </summary>
    public class ConnectDucs
    {
        /// <summary>
        /// Gets or sets the UIApp.
        /// </summary>
        public UIApplication UIApp { get; set; }

        /// <summary>
        /// Gets or sets the UIDoc.
        /// </summary>
        public UIDocument UIDoc { get; set; }

        /// <summary>
        /// Gets or sets the ConnForm.
        /// </summary>
        public ConnDuctFrom ConnForm { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectDucs"/> class.
        /// </summary>
        /// <param name="uiApp">The ui app.</param>
        /// <param name="form">The form.</param>
        public ConnectDucs(UIApplication uiApp, ConnDuctFrom form)
        {
            // The active document is captured once here, so every pass of Execute works on the
            // document that was active when this object was built, unless UIDoc is reassigned.
            UIApp = uiApp;
            UIDoc = uiApp.ActiveUIDocument;
            ConnForm = form;
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <returns></returns>
        public bool Execute()
        {
            // Holds the outcome of the latest operation; a cancel that breaks the loop returns
            // this value, so a run whose last pass succeeded reports true.
            bool result = false;
            HYDuctConnect newfitting = new HYDuctConnect();
            Transaction myTrans = null;
            ConnOperation conn = null;
            // Each pass handles one connection; the loop ends only through one of the returns or
            // the break on a cancel outside picking.
            while (true)
            {
                RevitVersionFuncs.ClearSelection(UIDoc.Selection);
                // A new transaction per pass lets each connection commit or roll back on its own
                // without touching passes already committed.
                myTrans = new Transaction(UIDoc.Document, "新建风管管件");
                myTrans.Start();
                try
                {
                    // A fresh operation is built every pass, so its duct and point lists start
                    // empty; a null result means the chosen connection has no operation and ends
                    // the run below.
                    conn = OperationFactory.GetConnectOperation(ConnForm.DuctConn, UIDoc, ConnDuctFrom.ConnPointSel);
                    //创建连接操作对象
                    if (conn != null)
                    {
                        conn.UIDoc = UIDoc;
                        // ConnOperation.Execute reads the connection style from ConnForm, so the
                        // form must be assigned before the call.
                        conn.ConnForm = ConnForm;
                        result = conn.Execute();
                        //执行操作

                        if (!result)
                        {
                            // With a message the user can retry: it is shown, the transaction is
                            // rolled back below and the loop continues.
                            if (!string.IsNullOrEmpty(conn.ErrorString))
                            {
                                //显示失败原因
                                Controls.BelbeTec.Show(conn.ErrorString, System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Information);
                            }
                            else
                            {
                                // With no message the run stops unless the form is still picking;
                                // for example, a style unmatched in CrossConnOperation.SelectDucts
                                // leaves ErrorString empty and lands here.
                                if (!ConnForm.isPicking)
                                {
                                    myTrans.RollBack();
                                    return result;
                                }
                            }

                            //回滚操作
                            if (myTrans != null)
                            {
                                // Only a Started or Error transaction is rolled back; a
                                // transaction in any other state is left as it is.
                                TransactionStatus status = 0;
                                status = myTrans.GetStatus();

                                if (status == TransactionStatus.Started)
                                {
                                    myTrans.RollBack();
                                }
                                else if (status == TransactionStatus.Error)
                                {
                                    myTrans.RollBack();
                                }
                            }
                        }
                        else
                        {
                            //成功，则提交此次事务操作
                            UIDoc.Document.Regenerate();
                            // Committing keeps this pass's fitting, and the loop then starts the
                            // next pass.
                            myTrans.Commit();
                        }
                    }
                    else
                    {
                        // A null operation shows a message, rolls back the transaction and ends
                        // the command.
                        Controls.BelbeTec.Show("暂未实现此类功能！", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                        myTrans.RollBack();
                        return false;
                    }
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException e)
                {
                    e.ToString();
                    // A cancel commits whatever the operation changed before it was cancelled.
                    myTrans.Commit();
                    //回滚操作
                    if (myTrans != null)
                    {
                        TransactionStatus status = 0;
                        status = myTrans.GetStatus();

                        if (status == TransactionStatus.Started)
                        {
                            myTrans.RollBack();
                        }
                        else if (status == TransactionStatus.Error)
                        {
                            myTrans.RollBack();
                        }
                    }

                    // Cancelling while the form is picking clears the flag and starts a new pass;
                    // any other cancel leaves the loop.
                    if (ConnForm.isPicking)
                    {
                        ConnForm.isPicking = false;
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                //捕获异常
                catch (Exception ex)
                {
                    // In a view whose name compares equal to 操作Debug the full exception goes to a
                    // Revit task dialog and the run stops; elsewhere it is shown through BelbeTec
                    // and the loop goes on.
                    if (UIDoc.ActiveView.Name.CompareTo("操作Debug") == 0)
                    {
                        TaskDialog.Show("3p", ex.ToString());
                        if (myTrans != null)
                        {
                            TransactionStatus status = 0;
                            status = myTrans.GetStatus();

                            if (status == TransactionStatus.Started)
                            {
                                myTrans.RollBack();
                            }
                            else if (status == TransactionStatus.Error)
                            {
                                myTrans.RollBack();
                            }
                        }

                        return false;
                    }

                    Controls.BelbeTec.Show(ex.ToString());
                    //回滚操作
                    if (myTrans != null)
                    {
                        TransactionStatus status = 0;
                        status = myTrans.GetStatus();

                        if (status == TransactionStatus.Started)
                        {
                            myTrans.RollBack();
                        }
                        else if (status == TransactionStatus.Error)
                        {
                            myTrans.RollBack();
                        }
                    }
                }
            }

            // Reached only after a cancel outside picking.
            return result;
        }
    }
}
