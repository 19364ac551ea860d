/*
 * Three abstract base classes wrap Revit's add-in entry points so that subclasses only implement
 * the HY-prefixed hooks. The application base stores the controlled application and runs
 * HYOnStartup. It turns a cancel into Cancelled and any other exception into Failed, passing a
 * text to BelbeTec.Information in each case. Both command bases first cache the UI application,
 * application, active UI document, document and selection from the command data, then require the
 * active view's type to be in an allowed list that FilterProcess may edit; otherwise they offer a
 * dialog of matching non-template views and return Cancelled if none is picked. The transactional
 * command then runs HYExecute inside one manual transaction that commits only on Succeeded, while
 * the other runs HYExecute with no transaction, and both call TailProcess last.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

using WelviVio.Controls;

using Application = Autodesk.Revit.ApplicationServices.Application;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.Revit
{
    /// <summary>
    /// 外部程序（IExternalApplication）模板。用于处理Revit程序的启动和关闭【等优先级的事件】。
    /// <para>适用于对Revit程序整体的设定。</para>
    /// </summary>
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public abstract class HYExternalApplication : IExternalApplication
    {
        /// <summary>
        /// 程序App
        /// </summary>
        UIControlledApplication app = null;
        /// <summary>
        /// 程序App
        /// </summary>
        public UIControlledApplication App
        {
            get
            {
                // Holds null until OnStartup has run, and afterwards the application object Revit
                // passed in.
                return app;
            }
        }

        #region 公有方法
        /// <summary>
        /// 程序启动
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnStartup(UIControlledApplication application)
        {
            // Stored before the hook runs so that HYOnStartup can reach the controlled application
            // through App.
            app = application;

            Result result = Result.Failed;
            try
            {
                result = HYOnStartup();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                BelbeTec.Information("当前操作已取消！");
                // A cancel raised anywhere inside HYOnStartup is reported to Revit as Cancelled
                // rather than Failed, after the message is shown.
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                BelbeTec.Information(ex.Message);
                return Result.Failed;
            }
            finally
            {
                // Runs on every path, including the early returns from both catch blocks; this
                // TailProcess is not virtual, so a subclass method of the same name hides it and
                // is not the one called here.
                TailProcess();
            }

            return result;
        }

        /// <summary>
        /// 程序关闭
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnShutdown(UIControlledApplication application)
        {
            // Unlike startup there is no try/catch here, so an exception from HYOnShutdown goes
            // straight back to Revit.
            return HYOnShutdown();
        }
        #endregion

        #region 虚方法
        /// <summary>
        /// 程序启动
        /// <para>外部程序启动时执行的方法</para>
        /// </summary>
        /// <returns></returns>
        public abstract Result HYOnStartup();

        /// <summary>
        /// 程序关闭
        /// <para>外部程序结束时执行的方法</para>
        /// </summary>
        /// <returns></returns>
        public abstract Result HYOnShutdown();
        #endregion

        #region 历史遗留
        /// <summary>
        /// 重载尾处理
        /// </summary>
        public void TailProcess()
        { }
        #endregion
    }

    /// <summary>
    /// 外部命令（IExternalCommand）模板。用于处理Revit命令执行的数据。
    /// <para>要求指令之间解耦。</para>
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public abstract class HYExternalCommand : IExternalCommand
    {
        /// <summary>
        /// 命令数据，固定外链内参数
        /// </summary>
        public ExternalCommandData commandData;
        /// <summary>
        /// 消息
        /// </summary>
        public string message = "";
        /// <summary>
        /// 复合数据
        /// </summary>
        public ElementSet elements;

        /// <summary>
        /// UIApp
        /// </summary>
        UIApplication revitUiApp;
        /// <summary>
        /// App
        /// </summary>
        Application revitApp;
        /// <summary>
        /// UIDoc
        /// </summary>
        UIDocument revitUiDoc;
        /// <summary>
        /// Doc
        /// </summary>
        Document revitDoc;
        /// <summary>
        /// 当前选择
        ///<para>不建议外部直接使用该功能</para>
        /// </summary>
        Selection sel;

        /// <summary>
        /// 事务名
        /// <para>不建议外部直接使用该功能</para>
        /// </summary>
        string tranName = "事务";

        #region 属性
        /// <summary>
        /// 文档
        /// </summary>
        public Document Doc
        {
            get
            {
                // Like the other properties of this class, returns the value cached at the start
                // of Execute, so it is null before the first Execute call and reflects only the
                // latest run.
                return revitDoc;
            }
        }
        
        /// <summary>
        /// 当前选择
        ///<para>不建议外部直接使用该功能</para>
        /// </summary>
        public Selection Sel
        {
            get
            {
                return sel;
            }
        }

        /// <summary>
        /// UIApp
        /// </summary>
        public UIApplication UiApp
        {
            get
            {
                return revitUiApp;
            }
        }

        /// <summary>
        /// App
        /// </summary>
        public Application App
        {
            get
            {
                return revitApp;
            }
        }

        /// <summary>
        /// 当前UIDoc
        /// </summary>
        public UIDocument UiDoc
        {
            get
            {
                return revitUiDoc;
            }
        }

        /// <summary>
        /// Replaced with a new default list at every Execute, so changes made to it before Execute
        /// are lost; FilterProcess is the point where a subclass can adjust it.
        /// </summary>
        List<ViewType> viewTypes = null;

        /// <summary>
        /// 允许的视图类型
        /// <para>若改成为空则允许所有类型</para>
        /// </summary>
        public List<ViewType> FilterViewType
        {
            get
            {
                // Returns the live list, so an override of FilterProcess can Add, Remove or Clear
                // entries and the check in Execute sees the change directly.
                return viewTypes;
            }

        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 筛选处理，当前为空
        /// </summary>
        public virtual void FilterProcess()
        { }

        /// <summary>
        /// 执行命令
        /// <para>系统调用</para>
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            #region 对象初始化
            // The parameter named message shadows the public field of the same name; this.message
            // is the field that HYExecute fills, and the parameter is the text Revit receives.
            this.commandData = commandData;
            this.elements = elements;
            revitUiApp = commandData.Application;
            revitApp = revitUiApp.Application;
            // The document, UI document and selection all come from the UI document in focus, so
            // the command acts on whichever document is active when it is run.
            revitUiDoc = revitUiApp.ActiveUIDocument;
            revitDoc = revitUiDoc.Document;
            sel = revitUiDoc.Selection;
            #endregion

            #region 视图过滤
            // Default allowed views for the transactional command: floor, ceiling and engineering
            // plans, one more type than the no-transaction command allows.
            viewTypes = new List<ViewType>()
            {
                ViewType.FloorPlan,
                ViewType.CeilingPlan,
                ViewType.EngineeringPlan
            };

            // Called after the defaults are set and before they are checked, so an override can
            // widen, narrow or clear the allowed types; the base version does nothing.
            FilterProcess();

            // An empty list skips the whole check, so any active view type is accepted.
            if (viewTypes.Count > 0)
            {
                bool IsView = false;
                //判断类型
                foreach (ViewType viewType in viewTypes)
                {
                    // Only records whether any entry matches; for example an active ceiling plan
                    // against the default list sets IsView to true and no dialog appears.
                    if (revitDoc.ActiveView.ViewType == viewType)
                    {
                        IsView = true;
                    }
                }

                //弹出选择框
                if (!IsView)
                {
                    // Gathers every element in the Views category and keeps those whose type is
                    // allowed and that are not view templates, so the dialog offers only real
                    // views the command could run in.
                    List<Element> viewElements = HYElementFilter.GetElementByCategory(Doc, BuiltInCategory.OST_Views);
                    List<View> views = new List<View>();
                    foreach (Element element in viewElements)
                    {
                        foreach (ViewType viewType in viewTypes)
                        {
                            if ((element as View).ViewType == viewType && !(element as View).IsTemplate)
                            {
                                views.Add(element as View);
                                // Stops after the first matching type, so a view is added at most
                                // once even if the allowed list holds the same type twice.
                                break;
                            }
                        }
                    }

                    ViewFormSelect viewFormSelect = new ViewFormSelect(views);
                    // Closing the dialog without OK, or confirming with no view chosen, ends the
                    // command as Cancelled before any transaction exists, so nothing needs rolling
                    // back.
                    if (viewFormSelect.ShowDialog() == DialogResult.OK && viewFormSelect.viewId !=null)
                    {
                        // The chosen view becomes the active view and the command then carries on
                        // as if it had been started there.
                        revitUiDoc.ActiveView = RevitDocumentExtension.GetElementById(Doc, viewFormSelect.viewId) as View;
                    }
                    else
                    {
                        return Result.Cancelled;
                    }
                }
            }
            #endregion

            #region 筛选通过，开始启动事务
            // A single transaction wraps everything HYExecute changes, so the whole command is
            // undone in one step on failure.
            Transaction tran = new Transaction(Doc, tranName);
            tran.Start();
            Result result = Result.Failed;

            try
            {
                // The field itself is passed by ref, so a name set by HYExecute names this
                // transaction and also stays on the instance as the starting name for later runs;
                // a null or empty value leaves the name given at Start.
                result = HYExecute(ref tranName);
                if (!string.IsNullOrEmpty(tranName))
                {
                    tran.SetName(tranName);
                }

                // Copies the text HYExecute left in the field out to Revit, but only on this
                // normal return path; the exception path sends ex.Message instead.
                message = this.message;
                return result;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                //当前强制转换为Succeeded
                result = Result.Succeeded;
                // A user cancel counts as success, so the finally block commits whatever HYExecute
                // had already changed before the cancel was raised.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // Commits only when result is Succeeded; a Failed or Cancelled return from
                // HYExecute rolls back, and so does any other exception thrown before result was
                // assigned, since result then still holds Failed.
                if (result == Result.Succeeded)
                {
                    //完成
                    tran.Commit();
                }
                else
                {
                    tran.RollBack();
                }
                // Runs after the commit or rollback, so an override of TailProcess always sees the
                // transaction already closed.
                TailProcess();
            }
            #endregion
        }
        #endregion

        #region 虚方法
        /// <summary>
        /// 指令执行时执行的方法
        /// </summary>
        /// <param name="TranName">事务名，自定义事务调整</param>
        /// <returns></returns>
        public abstract Result HYExecute(ref string TranName);

        /// <summary>
        /// 结尾处理
        /// </summary>
        public virtual void TailProcess()
        { }
        #endregion
    }

    /// <summary>
    /// 外部命令（IExternalCommand）模板。用于处理Revit停事务的命令执行的数据。
    /// <para>要求指令之间解耦。</para>
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public abstract class HYNoTranExternalCommand : IExternalCommand
    {
        /// <summary>
        /// 命令数据，固定外链内参数
        /// </summary>
        public ExternalCommandData commandData;
        /// <summary>
        /// 消息
        /// </summary>
        public string message = "";
        /// <summary>
        /// 复合数据，不要删除该参数
        /// </summary>
        public ElementSet elements;

        /// <summary>
        /// UIApp
        /// </summary>
        UIApplication revitUiApp;
        /// <summary>
        /// App
        /// </summary>
        Application revitApp;
        /// <summary>
        /// UIDoc
        /// </summary>
        UIDocument revitUiDoc;
        /// <summary>
        /// Doc
        /// </summary>
        Document revitDoc;
        /// <summary>
        /// 当前选择
        ///<para>不建议外部直接使用该功能</para>
        /// </summary>
        Selection sel;

        #region 属性
        /// <summary>
        /// 文档
        /// </summary>
        public Document Doc
        {
            get
            {
                return revitDoc;
            }
        }

        /// <summary>
        /// 当前选择
        ///<para>不建议外部直接使用该功能</para>
        /// </summary>
        public Selection Sel
        {
            get
            {
                return sel;
            }
        }

        /// <summary>
        /// UIApp
        /// </summary>
        public UIApplication UiApp
        {
            get
            {
                return revitUiApp;
            }
        }

        /// <summary>
        /// App
        /// </summary>
        public Application App
        {
            get
            {
                return revitApp;
            }
        }

        /// <summary>
        /// 当前UIDoc
        /// </summary>
        public UIDocument UiDoc
        {
            get
            {
                return revitUiDoc;
            }
        }

        /// <summary>
        /// As in the transactional command, reset at each Execute and editable only from
        /// FilterProcess.
        /// </summary>
        List<ViewType> viewTypes = null;

        /// <summary>
        /// 允许的视图类型
        /// <para>若改成为空则允许所有类型</para>
        /// </summary>
        public List<ViewType> FilterViewType
        {
            get
            {
                return viewTypes;
            }
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 筛选处理
        /// <para>重写该方法以处理</para>
        /// </summary>
        public virtual void FilterProcess()
        { }

        /// <summary>
        /// 执行命令
        /// <para>系统调用</para>
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            #region 对象初始化
            this.commandData = commandData;
            this.elements = elements;
            revitUiApp = commandData.Application;
            revitApp = revitUiApp.Application;
            revitUiDoc = revitUiApp.ActiveUIDocument;
            revitDoc = revitUiDoc.Document;
            sel = revitUiDoc.Selection;
            #endregion

            #region 视图过滤
            // Default allowed views here are only floor and ceiling plans.
            viewTypes = new List<ViewType>()
            {
                ViewType.FloorPlan,
                ViewType.CeilingPlan,
            };

            // Same hook as in the transactional command; clearing the list here skips the view
            // check.
            FilterProcess();

            if (viewTypes.Count > 0)
            {
                bool IsView = false;
                //判断类型
                foreach (ViewType viewType in viewTypes)
                {
                    if (revitDoc.ActiveView.ViewType == viewType)
                    {
                        IsView = true;
                    }
                }

                //弹出选择框
                if (!IsView)
                {
                    List<Element> viewElements = HYElementFilter.GetElementByCategory(Doc, BuiltInCategory.OST_Views);
                    List<View> views = new List<View>();
                    foreach (Element element in viewElements)
                    {
                        foreach (ViewType viewType in viewTypes)
                        {
                            if ((element as View).ViewType == viewType && !(element as View).IsTemplate)
                            {
                                views.Add(element as View);
                                break;
                            }
                        }
                    }

                    ViewFormSelect viewFormSelect = new ViewFormSelect(views);
                    if (viewFormSelect.ShowDialog() == DialogResult.OK && viewFormSelect.viewId != null)
                    {
                        revitUiDoc.ActiveView = RevitDocumentExtension.GetElementById(Doc, viewFormSelect.viewId) as View;
                    }
                    else
                    {
                        // A dismissed dialog, or OK with no view chosen, ends the command as
                        // Cancelled without HYExecute being called.
                        return Result.Cancelled;
                    }
                }
            }
            #endregion

            // No transaction is opened here, so HYExecute has to start and close its own
            // transactions for any change it makes to the document.
            Result result = Result.Failed;

            try
            {
                result = HYExecute();

                // Copies the field text out to Revit only on a normal return; a thrown exception
                // sends its message instead.
                message = this.message;

                return result;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                //当前强制转换为Succeeded
                result = Result.Succeeded;
                // Reported as success; any transactions HYExecute committed before the cancel keep
                // their changes, since this class opens none to roll back.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // TailProcess runs after every outcome, including the returns from both catch
                // blocks.
                TailProcess();
            }
        }
        #endregion

        #region 虚方法
        /// <summary>
        /// 指令执行时执行的方法
        /// </summary>
        /// <returns></returns>
        public abstract Result HYExecute();

        /// <summary>
        /// 结尾处理
        /// </summary>
        public virtual void TailProcess()
        { }
        #endregion
    }
}
