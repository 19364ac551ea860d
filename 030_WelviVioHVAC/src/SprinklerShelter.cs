/*
 * Post-processes the pipe fittings of a Revit sprinkler layout. It snapshots the fitting ids
 * before a layout and diffs them afterwards to find the fittings the layout created. For elbows
 * and tees whose single upward connector leads to a sprinkler, it either writes a short-segment
 * length or deletes the fitting and its transitions and rebuilds the joint through SoldeDex.
 * Element trees are walked recursively through Next and SubElementNode, and connector chains are
 * followed through transitions to reach pipes or sprinklers. The public entry points end by
 * calling SetEmptyLength on the newly created fittings and, in finally, hand the routing rules
 * back to SetRules.
 */
using System; // 引入系统命名空间以使用基本类型和功能
using WelviVio.LIB; // 引入基础库命名空间
using System.Collections.Generic; // 引入集合命名空间以使用List和其他集合类
using System.Linq; // 引入Linq命名空间以使用查询和转换功能
using System.Windows.Forms; // 引入WinForms命名空间以使用窗口和控件
using Autodesk.Revit.DB; // 引入Revit数据库命名空间以使用Revit API
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit; // 引入Revit扩展命名空间，提供与Revit交互的功能

namespace WelviVio.HVAC // 定义HVAC类所在的命名空间
{
    /// <summary>
    /// Holds only the optional list of layout elements; every other method works on the Document
    /// and nodes it is given, so one instance can serve several calls.
    /// </summary>
    public class SprinklerShelter // 定义SprinklerShelter类
    {
        /// <summary>
        /// Written to 0 next to every short-segment length write, just before SetTranteAnnotations
        /// is called on the same fitting.
        /// </summary>
        private const BuiltInParameter AnnotationParameter = (BuiltInParameter)(-1114242); // 管件标注参数

        /// <summary>
        /// Consulted only by IsShelterElement, which lets NewSomeConnect decide whether a Pipe node
        /// belongs to the layout and may be descended into.
        /// </summary>
        private List<Element> shelterElements; // 定义一个私有列表，用于存储Revit元素

        /// <summary>
        /// With an empty list IsShelterElement is always false, so NewSomeConnect stops at the
        /// first valid Pipe node it meets.
        /// </summary>
        public SprinklerShelter() // 类的构造函数
        {
            this.shelterElements = new List<Element>(); // 初始化元素列表
        }
        public SprinklerShelter(List<Element> list) // 带参数的构造函数
        {
            this.shelterElements = new List<Element>(); // 初始化元素列表
            // The caller's list reference is stored as is, so later changes the caller makes to
            // that list are seen here; a null list is accepted because IsShelterElement treats it
            // as empty.
            this.shelterElements = list; // 将传入的列表赋值给类的私有列表
        }
        /// <summary>
        /// 创建布置时用于记录事务前已经存在的管件id
        /// </summary>
        /// <param name="doc">项目文件</param>
        /// <returns>管件id</returns>
        public ICollection<ElementId> GetPriorFitting(Document doc) // 获取文档中已存在的所有管件
        {
            // Call this before the layout transaction; the returned ids are later passed as
            // priFittings so the fittings created in between can be told apart.
            return this.GetAllFamilyInstance(doc, BuiltInCategory.OST_PipeFitting); // 调用GetAllFamilyInstance方法获取管件
        }

		/// <summary>
		/// Applies SetEmptyLength to the fittings created since the priFittings snapshot; any
		/// exception is swallowed, so a failure leaves the document as SetEmptyLength left it.
		/// </summary>
		public void SetFittingEmptyLen(Document doc, ICollection<ElementId> priFittings, int nDiameter, bool bNewTran) // 设置管件的空管长度
        {
            try // 尝试执行以下代码
            {
                // Fresh snapshot after the layout; it is trimmed below to the new fittings only.
                ICollection<ElementId> fittings = this.GetAllFamilyInstance(doc, BuiltInCategory.OST_PipeFitting); // 获取现有管件
                IEnumerable<ElementId> results = new List<ElementId>(); // 初始化结果集合
                List<Element> listRemove = new List<Element>(); // 存储待移除的元素
                //查找布置时新生成的管件
				// 【布置后】存在的管件-【布置前】存在的管件=【布置时】新创建的管件
                if (priFittings != null && priFittings.Count > 0) // 如果布置前的管件列表不为空且有内容
                {
                    // The ids present both before and after; removing them from the current set
                    // leaves the difference, e.g. prior {10,11,12} and current {10,11,12,20,21}
                    // leave {20,21}.
                    results = priFittings.Intersect(fittings); // 找到在现有管件中存在的元素
                    if (results.Count() > 0) // 如果结果集合中至少有一个元素
                    {
                        foreach (var resId in results) // 遍历结果集合
                        {
                            fittings.Remove(resId); // 从管件集合中移除结果元素
                        }
                    }
                }
                // When priFittings is null or empty nothing is removed, so every fitting in the
                // document is passed on.
                WelviVio.MEP.PipeConfigurationManagement.SetEmptyLength(nDiameter, doc, fittings, bNewTran); // 设置管件为短管
            }
            catch // 捕获异常
            {
            }
        }

        /// <summary>
        /// 删除弯头和三通
        /// </summary>
        /// <param name="doc"></param>
        public void DeleteElbowAndTee(Document doc, ICollection<ElementId> priFittings) // 删除指定的弯头和三通
        {
            // Deletes every elbow and tee among the given ids; an exception stops the loop, and
            // the elements not yet reached stay undeleted with no error reported.
            try // 尝试执行以下代码
            {
                foreach (var obj in priFittings) // 遍历管件ID集合
                {
                    Element element = doc.GetElementById(obj); // 根据ID获取元素
                    // Ids of elements that are no longer valid or are not family instances are
                    // skipped rather than failing.
                    if (!(element is FamilyInstance)) // 如果元素不是家族实例
                        continue; // 跳过
                    FamilyInstance fi = element as FamilyInstance; // 将元素转换为家族实例
                    if (fi == null || fi.MEPModel == null || !(fi.MEPModel is MechanicalFitting)) // 如果家族实例为空或没有机械模型
                        continue; // 跳过
                    MechanicalFitting mf = fi.MEPModel as MechanicalFitting; // 转换为机械管件

                    // Only elbows and tees are removed; transitions, crosses and other part types
                    // are left in place.
                    if (mf.PartType == PartType.Elbow || mf.PartType == PartType.Tee) // 判断管件类型
                    {
                        doc.DeleteElement(element); // 删除管件
                    }
                }
            }
            catch { } // 捕获异常（空的catch块）
        }

        /// <summary> 找到管件需要连接的管段
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="priFittings"></param>
        /// <returns></returns>
        public List<Element> NeedConnectPipes(Document doc, ICollection<ElementId> priFittings) // 获取与管件相连的管道
        {
            // For each connector of each elbow or tee, the result of GetPipe is appended, so the
            // list may contain null entries and the same pipe more than once.
            List<Element> pipes = new List<Element>(); // 初始化管道列表
            try // 尝试执行以下代码
            {
                this.GetAllFamilyInstance(doc, BuiltInCategory.OST_PipeCurves); // 查找管道类别的实例

                foreach (var obj in priFittings) // 遍历管件集合
                {
                    Element element = doc.GetElementById(obj); // 根据ID获取元素
                    if (!(element is FamilyInstance)) // 如果不是家族实例
                        continue; // 跳过
                    FamilyInstance fi = element as FamilyInstance; // 转换为家族实例
                    if (fi == null || fi.MEPModel == null || !(fi.MEPModel is MechanicalFitting)) // 如果家族实例为空或没有机械模型
                        continue; // 跳过
                    MechanicalFitting mf = fi.MEPModel as MechanicalFitting; // 转换为机械管件

                    if (mf.PartType == PartType.Elbow || mf.PartType == PartType.Tee) // 判断管件类型
                    {
                        ConnectorSetIterator csi = null; // 连接器集合迭代器
                        // All connectors of the fitting are visited, whatever their direction.
                        csi = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator(); // 获取连接器的迭代器
                        while (csi.MoveNext()) // 遍历连接器
                        {
                            Connector connector = csi.Current as Connector; // 获取当前连接器
                            if (connector == null) // 如果连接器为空，跳过
                                continue;
                            Pipe pipe = GetPipe(connector); // 获取与此连接器相连的管道
                            pipes.Add(pipe); // 将管道添加到列表
                        }
                    }
                }
            }
            catch { } // 捕获异常
            return pipes; // 返回管道列表
        }

        /// <summary>
        /// 找到与管件连接的管段
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        private Pipe GetPipe(Connector connector) // 根据连接器获取管道
        {
            if (connector == null) // 如果连接器为空
            {
                return null;
            }
            Connector con = connector.GetConnectedConnector(); // 获取与该连接器相连的连接器
            if (con == null || con.Owner == null) // 如果没有相连的连接器，返回null
            {
                return null;
            }
            if (con.Owner is Pipe) // 如果拥有者是管道
            {
                return con.Owner as Pipe; // 返回该管道
            }
            // Only a transition is looked through; an elbow, tee or equipment on the other side
            // ends the search with null.
            if (con.Owner is FamilyInstance && (con.Owner as FamilyInstance).MEPModel is MechanicalFitting && (((con.Owner as FamilyInstance).MEPModel as MechanicalFitting)).PartType == PartType.Transition) // 如果拥有者是变径管件
            {
                foreach (Connector ct in ((con.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors)) // 遍历变径管件的连接器
                {
                    // The connector at the same point as the entry connector is skipped, so the
                    // walk leaves by the transition's other end instead of turning back.
                    if (ct != con && !ct.Origin.IsAlmostEqualTo(con.Origin, 1e-6)) // 如果连接器不是当前连接器
                    {
                        return GetPipe(ct); // 递归调用获取管道
                    }
                }
            }
            return null; // 如果未找到管道，返回null
        }

        /// <summary>
        /// 赋予管段末端信息
        /// </summary>
        /// <param name="priFittings"></param>
        public void SetAfterFitting(Document doc, ICollection<ElementId> priFittings, FamilySymbol sprinkle, PipeType pipeType, bool bNewTran, WelviVio.LIB.HYWindowHandle revHand = null) // 设置管段的末端信息
        {
            Transaction transactionSub = null; // 初始化事务
            Dictionary<int, IList<RoutingPreferenceRule>> dRule = null; // 初始化路由偏好字典
            WelviVio.ProgressBar.ProgressBarForm progress = null; // 初始化进度条
            try // 尝试执行以下代码
            {
                int diameter = WelviVio.MEP.PipeConfigurationManagement.GetSprinklerDiameter(sprinkle); // 获取喷头的直径
                // A non-positive diameter ends the method before anything is collected or changed;
                // finally then has nothing to undo.
                if (diameter <= 0) // 如果直径无效
                {
                    return; // 返回
                }
                if (revHand != null) // 如果进度条句柄不为空
                {
                    // The bar is built for four steps; each RefreshProgressBar below advances it
                    // and then m_stopTag is checked so the user can cancel between steps.
                    progress = new WelviVio.ProgressBar.ProgressBarForm(4, ProgressBarStyle.Blocks, true); // 创建进度条
                    progress.Text = "开始设置布置完管段信息"; // 设置进度条文本
                    progress.RefreshProgressBar(); // 刷新进度条
                    if (progress.m_stopTag) // 如果停止标记为真
                    {
                        return; // 返回
                    }
                }


                //找到文档中所有的管件
                ICollection<ElementId> fittings = this.GetAllFamilyInstance(doc, BuiltInCategory.OST_PipeFitting); // 获取所有管件

                //查找布置时新生成的管件
                IEnumerable<ElementId> results = new List<ElementId>(); // 初始化结果集合
                List<Element> listRemove = new List<Element>(); // 存储待移除的元素
                if (priFittings != null && priFittings.Count > 0) // 如果布置前的管件不为空且有内容
                {
                    // Same set difference as in SetFittingEmptyLen: after the removals only
                    // fittings created since the snapshot remain.
                    results = priFittings.Intersect(fittings); // 找到在现有管件中存在的元素
                    if (results.Count() > 0) // 如果结果集合中至少有一个元素
                    {
                        foreach (var resId in results) // 遍历结果集合
                        {
                            fittings.Remove(resId); // 从管件集合中移除结果元素
                        }
                    }
                }


                //连接管时使用的管段样式
                if (progress != null) // 如果进度条不为空
                {
                    progress.RefreshProgressBar(); // 刷新进度条
                    if (progress.m_stopTag) // 如果停止标记为真
                    {
                        return; // 返回
                    }
                }
                if (pipeType != null) // 如果管道类型不为空
                {
                    // dRule keeps what GetRules returned; finally hands it back through SetRules
                    // whenever both it and pipeType are non-null, including after an early return
                    // or an exception.
                    dRule = WelviVio.MEP.PipeConfigurationManagement.GetRules(pipeType, doc, bNewTran, 1); // 获取路由规则
                }


                if (progress != null) // 如果进度条不为空
                {
                    progress.RefreshProgressBar(); // 刷新进度条
                    if (progress.m_stopTag) // 如果停止标记为真
                    {
                        return; // 返回
                    }
                }
                // With bNewTran the resizing runs in its own transaction; otherwise the caller
                // must already have one open, and nothing here rolls it back.
                if (bNewTran) // 如果是新事务
                {
                    transactionSub = new Transaction(doc, "设置喷头队列管段"); // 创建新事务
                    transactionSub.Start(); // 开始事务
                    foreach (ElementId priId in fittings) // 遍历管件ID集合
                    {
                        // Returning here leaves transactionSub started but uncommitted, so finally
                        // rolls back every fitting change made so far in this loop.
                        if (progress != null && progress.m_stopTag) // 检查进度条是否已停止
                            return; // 停止后返回

                        Element element = doc.GetElementById(priId); // 根据ID获取元素
                        WelviVio.Revit.ElementNode eNode = new Revit.ElementNode(element); // 创建元素节点
                        // Each new fitting is wrapped in its own node; SetFittingSize acts only on
                        // elbows and tees whose upward connector leads to a sprinkler.
                        SetFittingSize(eNode, doc, diameter); // 设置管件大小
                    }
                    // Regenerate runs before Commit so changes made by SetFittingSize are applied
                    // to the model before the transaction closes.
                    doc.Regenerate(); // 重新生成文档
                    transactionSub.Commit(); // 提交事务
                }
                else // 如果不是新事务
                {
                    foreach (ElementId priId in fittings) // 遍历管件ID集合
                    {
                        if (progress != null && progress.m_stopTag) // 检查进度条是否已停止
                            return; // 停止后返回

                        Element element = doc.GetElementById(priId); // 根据ID获取元素
                        WelviVio.Revit.ElementNode eNode = new Revit.ElementNode(element); // 创建元素节点
                        SetFittingSize(eNode, doc, diameter); // 设置管件大小
                    }
                }


                //查找布置时管段改变后新生成的管件再次进行设置
                fittings = this.GetAllFamilyInstance(doc, BuiltInCategory.OST_PipeFitting); // 获取所有管件
                results = new List<ElementId>(); // 初始化结果集合
                listRemove = new List<Element>(); // 存储待移除的元素
                if (progress != null && progress.m_stopTag) // 检查进度条是否已停止
                    return; // 停止后返回
                if (priFittings != null && priFittings.Count > 0) // 如果布置前的管件不为空且有内容
                {
                    results = priFittings.Intersect(fittings); // 找到在现有管件中存在的元素
                    if (results.Count() > 0) // 如果结果集合中至少有一个元素
                    {
                        foreach (var resId in results) // 遍历结果集合
                        {
                            if (progress != null && progress.m_stopTag) // 检查进度条是否已停止
                                return; // 停止后返回
                            fittings.Remove(resId); // 从管件集合中移除结果元素
                        }
                    }
                }
                if (progress != null && progress.m_stopTag) // 检查进度条是否已停止
                    return; // 停止后返回
                // The diameter passed here is the one read from the sprinkler family at the start
                // of the method.
                WelviVio.MEP.PipeConfigurationManagement.SetEmptyLength(diameter, doc, fittings, bNewTran); // 设置管件的空管长度
                return; // 成功返回
            }
            catch // 捕获异常
            {
            }
            finally // 无论成功或失败都执行
            {
                if (revHand != null && progress != null) // 如果句柄和进度条都不为空
                {
                    progress.Dispose(); // 释放进度条
                }
                if (transactionSub != null && transactionSub.GetStatus() != TransactionStatus.Committed) // 如果事务未提交
                {
                    transactionSub.RollBack(); // 回滚事务
                }
                if (dRule != null && pipeType != null) // 如果路由规则和管道类型都不为空
                {
                    WelviVio.MEP.PipeConfigurationManagement.SetRules(pipeType, doc, dRule, bNewTran); // 设置回原始路由规则
                }
            }
        }

        /// <summary>
        /// Interactive variant that starts from a node tree: the sprinkler diameter comes from the
        /// first sprinkler found in the tree and the pipe type from the root element. The resizing
        /// always runs in a transaction of its own, and the new fittings it creates get
        /// SetEmptyLength afterwards.
        /// </summary>
        public void SetBlankLength(WelviVio.Revit.ElementNode eNode, Autodesk.Revit.UI.UIDocument uiDoc) // 设置空管长度
        {
            Transaction transactionSub = null; // 初始化事务
            Dictionary<int, IList<RoutingPreferenceRule>> dRule = null; // 初始化路由偏好字典
            PipeType pipeType = null; // 初始化管道类型
            try // 尝试执行以下代码
            {
                int diameter = WelviVio.MEP.PipeConfigurationManagement.GetSprinklerDiameter(GetFamilySymbol(eNode)); // 获取喷头的直径
                if (diameter <= 0) // 如果直径无效
                {
                    return; // 返回
                }

                // The root element is expected to be a Pipe; for anything else the property access
                // throws, the catch ends the method and finally still runs.
                pipeType = (eNode.Element as Pipe).PipeType; // 获取管道类型
                dRule = WelviVio.MEP.PipeConfigurationManagement.GetRules(pipeType, uiDoc.Document, true, 1); // 获取路由规则

                //查找文档中所有的管件
                ICollection<ElementId> priFittings = this.GetAllFamilyInstance(uiDoc.Document, BuiltInCategory.OST_PipeFitting); // 获取所有管件


                transactionSub = new Transaction(uiDoc.Document, "设置喷头队列管段"); // 创建新事务
                transactionSub.Start(); // 开始事务

                // Walks the tree and resizes or rebuilds each qualifying fitting; descent stops at
                // pipes not listed in shelterElements.
                NewSomeConnect(eNode, uiDoc.Document, diameter); // 设置节点上的管件
                uiDoc.Document.Regenerate(); // 重新生成文档
                transactionSub.Commit(); // 提交事务


                //查找保存数据
                ICollection<ElementId> fittings = this.GetAllFamilyInstance(uiDoc.Document, BuiltInCategory.OST_PipeFitting); // 获取所有管件
                IEnumerable<ElementId> results = new List<ElementId>(); // 初始化结果集合
                List<Element> listRemove = new List<Element>(); // 存储待移除的元素
                // Here priFittings is never null because it was just collected, so no null check
                // precedes the intersection.
                results = priFittings.Intersect(fittings); // 找到在现有管件中存在的元素
                if (results.Count() > 0) // 如果结果集合中至少有一个元素
                {
                    foreach (var resId in results) // 遍历结果集合
                    {
                        fittings.Remove(resId); // 从管件集合中移除结果元素
                    }
                }
                // true is passed, matching the transaction handling used for the resizing above.
                WelviVio.MEP.PipeConfigurationManagement.SetEmptyLength(diameter, uiDoc.Document, fittings, true); // 设置管件为短管


                return; // 成功返回
            }
            catch (Exception e) // 捕获异常
            {
                // The exception is only read and discarded; the caller receives no error.
                e.Message.ToString(); // 读取异常信息
            }
            finally // 无论成功或失败都执行
            {
                // Reached when an exception occurs between Start and Commit; the partly applied
                // changes are discarded.
                if (transactionSub != null && transactionSub.GetStatus() != TransactionStatus.Committed) // 如果事务未提交
                {
                    transactionSub.RollBack(); // 回滚事务
                }
                if (dRule != null && pipeType != null) // 如果路由规则和管道类型都不为空
                {
                    WelviVio.MEP.PipeConfigurationManagement.SetRules(pipeType, uiDoc.Document, dRule, true); // 设置回原始路由规则
                }
            }
        }

        /// <summary>
        /// 调整三通大小
        /// </summary>
        /// <param name="eNode"></param>
        /// <param name="doc"></param>
        private void ChangeTeeSize(WelviVio.Revit.ElementNode eNode, Document doc) // 调整三通大小
        {
            if (eNode != null && eNode.Element != null && eNode.Element.IsValidObject) // 检查节点是否有效
            {
                if (eNode.Element is FamilyInstance && eNode.Element is FamilyInstance && (eNode.Element as FamilyInstance).MEPModel != null && (eNode.Element as FamilyInstance).MEPModel is MechanicalFitting) // 如果是家族实例且有机械模型
                {
                    MechanicalFitting mf = (eNode.Element as FamilyInstance).MEPModel as MechanicalFitting; // 获取机械管件

                    // Only tees and crosses are resized; an elbow or transition node is passed
                    // over but its successors are still visited.
                    if (mf.PartType == PartType.Cross || mf.PartType == PartType.Tee) // 判断管件类型是否为四通或三通
                    {
                        ResizeFittingConnectors(eNode.Element as FamilyInstance, doc); // 按相连管段调整连接器尺寸
                    }
                }
                ChangeTeeSize(eNode.Next, doc); // 递归调用，继续检查下一个节点
                if (eNode.SubElementNode != null) // 如果有子节点
                {
                    foreach (WelviVio.Revit.ElementNode subNode in eNode.SubElementNode) // 遍历子节点
                    {
                        ChangeTeeSize(subNode, doc); // 递归调用，继续检查子节点
                    }
                }
            }
        }

        /// <summary> 获取各管段距指定点最近的连接器
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private List<Connector> GetCheckConnectors(List<Pipe> pipe, XYZ point) // 获取检查连接器
        {
            List<Connector> cons = new List<Connector>(); // 初始化连接器列表
            foreach (Pipe p in pipe) // 遍历管道
            {
                WelviVio.Revit.HYPiping<Pipe> hyPipe = new WelviVio.Revit.HYPiping<Pipe>(p); // 包装管道
                cons.Add(hyPipe.GetCloseConnector(point, false)); // 添加最近的连接器
            }
            return cons; // 返回连接器列表
        }

        /// <summary>
        /// 获取喷头的符号
        /// </summary>
        /// <param name="eNode"></param>
        /// <returns></returns>
        private FamilySymbol GetFamilySymbol(WelviVio.Revit.ElementNode eNode) // 获取家族符号
        {
            if (eNode != null && eNode.Element != null && eNode.Element.IsValidObject) // 检查节点是否有效
            {
                // The category is compared by its integer id against OST_Sprinklers.
                if (eNode.Element is FamilyInstance && eNode.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers) // 如果是家族实例且类别为喷头
                {
                    return (eNode.Element as FamilyInstance).Symbol; // 返回家族符号
                }
                FamilySymbol fs = GetFamilySymbol(eNode.Next); // 递归调用，获取下一个节点的家族符号
                if (fs != null) // 如果找到家族符号
                {
                    return fs; // 返回
                }
                if (eNode.SubElementNode != null) // 如果有子节点
                {
                    foreach (WelviVio.Revit.ElementNode subNode in eNode.SubElementNode) // 遍历子节点
                    {
                        FamilySymbol fsub = GetFamilySymbol(subNode); // 递归调用，获取子节点的家族符号
                        if (fsub != null) // 如果找到家族符号
                        {
                            return fsub; // 返回
                        }
                    }
                }
            }
            return null; // 如果未找到符号，返回null
        }

        /// <summary>
        /// 获取项目里所有的代表某个族的原始类
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        public ICollection<ElementId> GetAllFamilyInstance(Document doc, BuiltInCategory builtInCategory) // 获取所有家族实例
        {
            FilteredElementCollector viewCollector = new FilteredElementCollector(doc); // 创建过滤收集器
            ElementOwnerViewFilter viewFilter = new ElementOwnerViewFilter(doc.ActiveView.Id); // 创建视图过滤器(当前视图)
            return viewCollector.OfCategory(builtInCategory).OfClass(typeof(FamilyInstance)).ToElementIds(); // 返回符合该类别的家族实例ID集合
        }

        /// <summary>
        /// 判断是否为布置管段
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool IsShelterElement(Element element) // 检查是否为布置管段
        {
            // A null or empty list means no element counts as part of the layout.
            if (shelterElements == null || shelterElements.Count < 1)
            {
                return false; // 如果列表为空或计数小于1，返回false
            }
            foreach (Element ele in shelterElements) // 遍历列表中的元素
            {
                // Matching is done on integer ids; list entries that have since been deleted (not
                // valid) are skipped instead of throwing.
                if (ele.IsValidObject && ele.Id.IntegerValue == element.Id.IntegerValue) // 如果元素有效且ID匹配
                {
                    return true; // 返回true
                }
            }
            return false; // 如果未找到，返回false
        }

        /// <summary>
        /// 设置参数超过指定直径的喷淋管件大小
        /// </summary>
        /// <param name="eNode"></param>
        /// <param name="doc"></param>
        /// <param name="diameter"></param>
        private void NewSomeConnect(WelviVio.Revit.ElementNode eNode, Document doc, double diameter) // 创建与特定管件节点的新连接
        {
            if (eNode == null) // 如果节点为空，返回
                return;

            if (eNode.Element.IsValidObject && eNode.Element is Pipe && !IsShelterElement(eNode.Element)) // 如果元素是管道且不在布置管段中，返回
                return;

            // Non-fitting nodes, such as layout pipes and sprinklers, pass through SetFittingSize
            // without change.
            SetFittingSize(eNode, doc, diameter); // 设置管件大小

            NewSomeConnect(eNode.Next, doc, diameter); // 递归调用，继续处理下一个节点
            if (eNode.SubElementNode != null) // 如果有子节点
            {
                foreach (WelviVio.Revit.ElementNode subNode in eNode.SubElementNode) // 遍历子节点
                {
                    // For each child branch the walk starts at the node after the child, not at
                    // the child itself.
                    NewSomeConnect(subNode.Next, doc, diameter); // 递归调用，继续处理子节点
                }
            }
        }

        //创建堆放时需要设置修改为短管的管件长度
        public static void SetFittingLenth(FamilyInstance fitting, Document doc, double dLength) // 设置管件的长度
        {
            if (fitting == null) // 如果家族实例为空，返回
                return;
            if (fitting.MEPModel != null && fitting.MEPModel is MechanicalFitting) // 如果有机械模型
            {
                //使用新的批量设置
                WelviVio.Revit.HYRotateFamilyInstance rfi = new Revit.HYRotateFamilyInstance(); // 创建旋转实例
                MechanicalFitting mf = fitting.MEPModel as MechanicalFitting; // 获取机械管件
                // Each part type is paired with one specific family-name string; fittings of any
                // other family are left untouched.
                if (mf.PartType == PartType.Tee) // 判断管件类型是否为三通
                {
                    if (fitting.Symbol.FamilyName == "90弯头短管") // 如果家族符号为 "90弯头短管"
                    {
                        Parameter p = fitting.GetParameter(MEP.ParameterName.SHORTSEG); // 获取短管参数
                        if (p != null && !p.IsReadOnly) // 如果参数不是只读
                        {
                            if (dLength <= 0) // 如果长度小于等于0
                            {
                                // The default applies only in this branch; the elbow branch below
                                // writes whatever length it is given.
                                dLength = 20; // 设置默认长度
                            }
                            // The division by 304.8 converts millimetres to the feet Revit stores
                            // internally; for example, the default 20 gives 20 / 304.8 ≈ 0.0656
                            // ft.
                            p.Set(dLength / 304.8); // 设置新长度
                            Parameter pAnnotation = fitting.GetParameter(AnnotationParameter); // 获取标注参数
                            if (pAnnotation != null && !pAnnotation.IsReadOnly) // 如果参数不是只读
                            {
                                pAnnotation.Set(0); // 设置标注为0
                                WelviVio.MEP.PipeConfigurationManagement.SetTranteAnnotations(fitting); // 设置过渡标注
                            }
                        }
                        // The move happens whether or not the parameter could be written, as long
                        // as the family name matched.
                        rfi.MoveFamilyInstance(fitting, new XYZ(0, 1, 0)); // 移动家族实例
                    }
                }
                else if (mf.PartType == PartType.Elbow) // 判断管件类型是否为弯头
                {
                    if (fitting.Symbol.FamilyName == "90三通短管") // 如果家族符号为 "90三通短管"
                    {
                        Parameter p = fitting.GetParameter(MEP.ParameterName.SHORTSEG); // 获取短管参数
                        if (p != null && !p.IsReadOnly) // 如果参数不是只读
                        {
                            // 609.6 is twice 304.8, so half the given millimetre length is written
                            // in feet; for example, 25 gives 25 / 609.6 ≈ 0.041 ft.
                            p.Set(dLength / 609.6); // 设置新长度
                            Parameter pAnnotation = fitting.GetParameter(AnnotationParameter); // 获取标注参数
                            if (pAnnotation != null && !pAnnotation.IsReadOnly) // 如果参数不是只读
                            {
                                pAnnotation.Set(0); // 设置标注为0
                                WelviVio.MEP.PipeConfigurationManagement.SetTranteAnnotations(fitting); // 设置过渡标注
                            }
                        }
                        rfi.MoveFamilyInstance(fitting, new XYZ(0, 1, 0)); // 移动家族实例
                    }
                }
            }
        }

        /// <summary>
        /// 设置某个管件
        /// </summary>
        /// <param name="eNode"></param>
        private void SetFittingSize(WelviVio.Revit.ElementNode eNode, Document doc, double diameter) // 设置某个管件的大小
        {
            if (eNode == null || eNode.Element == null || !eNode.Element.IsValidObject) // 检查节点是否有效
                return;

            if (eNode.Element is FamilyInstance && eNode.Element is FamilyInstance && (eNode.Element as FamilyInstance).MEPModel != null && (eNode.Element as FamilyInstance).MEPModel is MechanicalFitting) // 如果是家族实例且有机械模型
            {
                //使用新的批量设置
                WelviVio.Revit.HYRotateFamilyInstance rfi = new Revit.HYRotateFamilyInstance(); // 创建旋转实例
                FamilyInstance fi = eNode.Element as FamilyInstance; // 获取家族实例
                MechanicalFitting mf = (eNode.Element as FamilyInstance).MEPModel as MechanicalFitting; // 获取机械管件

                if (mf.PartType == PartType.Tee) // 判断管件类型是否为三通
                {
                    // Tees whose vertical side does not lead to a sprinkler are left exactly as
                    // placed.
                    if (!CheckElbowConnectCool(eNode)) // 如果管件竖向未连接喷头，返回
                    {
                        return;
                    }
                    if (fi.Symbol.FamilyName == "90弯头短管") // 如果家族符号为 "90弯头短管"
                    {
                        Parameter p = fi.GetParameter(WelviVio.MEP.ParameterName.SHORTSEG); // 获取短管参数
                        if (p != null && !p.IsReadOnly) // 如果参数不是只读
                        {
                            // The sprinkler diameter is written as the segment length; for
                            // example, 25 becomes 25 / 304.8 ≈ 0.082 ft.
                            p.Set(diameter / 304.8); // 设置新长度
                            Parameter pAnnotation = fi.GetParameter(AnnotationParameter); // 获取标注参数
                            if (pAnnotation != null && !pAnnotation.IsReadOnly) // 如果参数不是只读
                            {
                                pAnnotation.Set(0); // 设置标注为0
                                WelviVio.MEP.PipeConfigurationManagement.SetTranteAnnotations(fi); // 设置过渡标注
                            }
                        }
                        rfi.MoveFamilyInstance(fi, new XYZ(0, 1, 0)); // 移动家族实例
                        return; // 返回
                    }
                    else
                    {
                        // Any tee of another family is replaced rather than resized.
                        SoldeDex tpc = new SoldeDex(); // 创建SoldeDex实例
                        // The pipes are collected and the fitting deleted before SoldeDex
                        // runs. The new connection is then built from the bare pipe ends.
                        tpc.NewSomeConnect(DeleteCoolElbow(eNode.Element as FamilyInstance, doc)); // 创建新的连接
                        return; // 返回
                    }
                }
                else if (mf.PartType == PartType.Elbow) // 判断管件类型是否为弯头
                {
                    // The same sprinkler check guards elbows, so horizontal elbows and elbows not
                    // leading to a sprinkler are unchanged.
                    if (!CheckElbowConnectCool(eNode)) // 如果管件竖向未连接喷头，返回
                    {
                        return;
                    }
                    if (fi.Symbol.FamilyName == "90三通短管") // 如果家族符号为 "90三通短管"
                    {
                        Parameter p = fi.GetParameter(WelviVio.MEP.ParameterName.SHORTSEG); // 获取短管参数
                        if (p != null && !p.IsReadOnly) // 如果参数不是只读
                        {
                            // Half the diameter in feet is written here; for example, 25 becomes
                            // 25 / 609.6 ≈ 0.041 ft.
                            p.Set(diameter / 609.6); // 设置新长度
                            Parameter pAnnotation = fi.GetParameter(AnnotationParameter); // 获取标注参数
                            if (pAnnotation != null && !pAnnotation.IsReadOnly) // 如果参数不是只读
                            {
                                pAnnotation.Set(0); // 设置标注为0
                                WelviVio.MEP.PipeConfigurationManagement.SetTranteAnnotations(fi); // 设置过渡标注
                            }
                        }
                        rfi.MoveFamilyInstance(fi, new XYZ(0, 1, 0)); // 移动家族实例
                        return; // 返回
                    }
                    else
                    {
                        SoldeDex tpc = new SoldeDex(); // 创建SoldeDex实例
                        // Same replacement path as for tees: the pipes are gathered, the fitting
                        // and its transitions are deleted, and SoldeDex joins the bare pipe ends.
                        tpc.NewSomeConnect(DeleteCoolElbow(eNode.Element as FamilyInstance, doc)); // 创建新的连接
                        return; // 返回
                    }
                }
            }
        }

        /// <summary>
        /// 删除家族三通或弯头并get管段
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private List<Pipe> DeleteCoolElbow(FamilyInstance o, Document doc) // 删除弯头或三通并获取管段
        {
            List<Pipe> listPipe = new List<Pipe>(); // 初始化管道列表
            List<Element> listFi = new List<Element>(); // 初始化待删除元素列表
            foreach (Connector con in o.MEPModel.ConnectorManager.Connectors) // 遍历家族实例的连接器
            {
                Pipe pi = GetPipeDCF(con, ref listFi); // 获取相连的管道
                if (pi != null) // 如果管道存在
                {
                    listPipe.Add(pi); // 添加到列表
                }
            }

            // The fitting is deleted first and the transitions after it; all ids were collected
            // beforehand, so the order of deletion does not affect which elements are found.
            doc.DeleteElement(o); // 删除管件
            //删除短管及中间管件
            foreach (Element ele in listFi) // 遍历待删除元素
            {
                doc.DeleteElement(ele); // 删除元素
            }
            // Regenerate runs before returning so the caller works on pipe ends with the deletions
            // already applied.
            doc.Regenerate(); // 重新生成文档
            return listPipe; // 返回管道列表
        }

        /// <summary>
        /// 按相连管段的管径调整管件连接器尺寸
        /// </summary>
        /// <param name="fitting"></param>
        /// <param name="doc"></param>
        private void ResizeFittingConnectors(FamilyInstance fitting, Document doc) // 调整管件连接器尺寸
        {
            try // 尝试执行以下代码
            {
                List<Pipe> listPipe = new List<Pipe>(); // 初始化管道列表
                List<Element> listFi = new List<Element>(); // 初始化中间管件列表
                foreach (Connector con in fitting.MEPModel.ConnectorManager.Connectors) // 遍历管件的连接器
                {
                    Pipe pi = GetPipeDCF(con, ref listFi); // 获取相连的管道
                    if (pi != null) // 如果管道存在
                    {
                        listPipe.Add(pi); // 添加到列表
                        con.Radius = pi.Diameter / 2; // 设置连接器半径
                    }
                }
                doc.Regenerate(); // 重新生成文档
            }
            catch { } // 捕获异常
        }

        /// <summary> 找到与管件连接的管段通过递归的方式
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        private Pipe GetPipeDCF(Connector connector, ref List<Element> listFi) // 根据连接器递归获取管道
        {
            if (connector == null) // 如果连接器为空
            {
                return null;
            }
            Connector con = GetConnectConnector(connector); // 获取与该连接器相连的连接器
            if (con == null || con.Owner == null) // 如果没有相连的连接器，返回null
            {
                return null;
            }
            if (con.Owner is Pipe) // 如果拥有者是管道
            {
                return con.Owner as Pipe; // 返回该管道
            }
            // A transition is added to listFi before its far side is examined, so it is recorded
            // even when no pipe lies beyond it.
            if (con.Owner is FamilyInstance && (con.Owner as FamilyInstance).MEPModel is MechanicalFitting && (((con.Owner as FamilyInstance).MEPModel as MechanicalFitting)).PartType == PartType.Transition) // 如果拥有者是变径管件
            {
                listFi.Add(con.Owner); // 添加到待删除元素列表
                foreach (Connector ct in ((con.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors)) // 遍历变径管件的连接器
                {
                    // Only the first connector at a different point is followed; a transition with
                    // more ends is searched along that one path only.
                    if (ct != con && !ct.Origin.IsAlmostEqualTo(con.Origin, 1e-6)) // 如果连接器不是当前连接器
                    {
                        return GetPipeDCF(ct, ref listFi); // 递归调用获取管道
                    }
                }
            }
            return null; // 如果未找到管道，返回null
        }

        /// <summary>
        /// 检查管件竖向连接器是否连接到喷头
        /// </summary>
        /// <param name="eNode"></param>
        /// <returns></returns>
        private bool CheckElbowConnectCool(WelviVio.Revit.ElementNode eNode) // 检查管件是否连接到喷头
        {
            //过滤水管的数量
            ConnectorSet cs = GetConnectors(eNode.Element); // 获取家族元素的连接器集
            int connectorCount = 0; // 初始化连接器计数
            Connector connectorFind = null; // 初始化待查找的连接器
            foreach (Connector con in cs) // 遍历连接器
            {
                // A connector counts only when its Z axis is within 1e-5 of (0,0,1); downward or
                // horizontal connectors are ignored, so an elbow with one up and one horizontal
                // end gives a count of 1.
                if (con.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, 1), 1e-5)) // 检查连接器的朝向
                {
                    //只查找Z向管段-》不准确
                    connectorCount++; // 增加连接器计数
                    connectorFind = con; // 设置待查找的连接器
                }
            }
            // Zero or several upward connectors, or an unconnected one, answer false without any
            // walk.
            if (connectorCount != 1 || connectorFind == null || !connectorFind.IsConnected) // 如果连接器数量不为1或待查找的连接器不存在或未连接
                return false;
            return GetPipeCool(connectorFind); // 调用递归方法判断是否连接到喷头
        }

        /// <summary> 沿连接的管段递归查找是否连接到喷头
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        private bool GetPipeCool(Connector connector) // 判断是否连接到喷头
        {
            if (connector == null) // 如果连接器为空
            {
                return false;
            }
            Connector con = GetConnectConnector(connector); // 获取与该连接器相连的连接器
            if (con == null || con.Owner == null) // 如果没有相连的连接器，返回false
            {
                return false;
            }
            if (con.Owner is FamilyInstance) // 如果拥有者是家族实例
            {
                if (((con.Owner as FamilyInstance).Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers)) //如果是喷头-》则退出
                {
                    return true; // 返回true
                }
                else if ((con.Owner as FamilyInstance).MEPModel != null && ((con.Owner as FamilyInstance).MEPModel as MechanicalFitting).PartType == PartType.Transition) // 如果拥有者是变径管件
                {
                    foreach (Connector ct in ((con.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors)) // 遍历变径管件的连接器
                    {
                        // Skipping the connector at the entry point keeps the walk moving away
                        // from where it came in instead of bouncing back.
                        if (ct != con && !ct.Origin.IsAlmostEqualTo(con.Origin, 1e-6) && GetPipeCool(ct)) // 如果连接器不是当前连接器且递归调用返回true
                        {
                            return true; // 返回true
                        }
                    }
                }
            }
            else if (con.Owner is Pipe) // 如果拥有者是管道
            {
                // A pipe normally has two end connectors, so the walk continues through the far
                // end and the recursion depth grows with each pipe or transition in the chain.
                System.Collections.IEnumerator ie = ((con.Owner as Pipe) as MEPCurve).ConnectorManager.Connectors.GetEnumerator(); // 获取管道的连接器集合
                while (ie.MoveNext()) // 遍历连接器
                {
                    Connector ct = ie.Current as Connector; // 获取当前连接器
                    if (ct != con && !ct.Origin.IsAlmostEqualTo(con.Origin, 1e-6) && GetPipeCool(ct)) // 如果连接器不是当前连接器且递归调用返回true
                    {
                        return true; // 返回true
                    }
                }
            }
            return false; // 如果未找到，返回false
        }


        #region 获取一些元素的连接器
        /// <summary>
        /// Returns the connector set of a family instance with an MEPModel, an MEP system or an MEP
        /// curve; any other element, a null element, or a family instance without an MEPModel gives
        /// null.
        /// </summary>
        public ConnectorSet GetConnectors(Element element) // 获取元素的连接器集
        {
            if (element == null) // 如果元素为空，返回null
            {
                return null;
            }
            FamilyInstance fi = element as FamilyInstance; // 转换为家族实例
            if (fi != null && fi.MEPModel != null) // 如果转换成功且有机械模型
            {
                return fi.MEPModel.ConnectorManager.Connectors; // 返回连接器集合
            }
            MEPSystem ms = element as MEPSystem; // 转换为MEP系统
            if (ms != null) // 如果转换成功
            {
                return ms.ConnectorManager.Connectors; // 返回连接器集合
            }
            MEPCurve mc = element as MEPCurve; // 转换为机械管线
            if (mc != null) // 如果转换成功
            {
                return mc.ConnectorManager.Connectors; // 返回连接器集合
            }
            return null; // 如果未找到，返回null
        }

        /// <summary> 获取指定对象连接器对应的另一端连接器
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public Connector GetConnectConnector(Connector connector) // 获取指定连接器相连的另一个连接器
        {
            Connector connectorConnect = null; // 初始化相连的连接器
            if (connector != null && connector.IsConnected) // 如果连接器不为空且已连接
            {
                ConnectorSetIterator csi = connector.AllRefs.ForwardIterator(); // 获取连接器的引用迭代器
                while (csi.MoveNext()) // 遍历连接器
                {
                    Connector mycon = csi.Current as Connector; // 当前连接器
                    // Owners are compared by UniqueId, so the connector itself and other
                    // connectors of the same element are never returned.
                    if (mycon != null && mycon.Owner.UniqueId != connector.Owner.UniqueId) // 如果连接器有效且不属于同一所有者
                    {
                        // Connector types outside these three, such as logical ones, are passed
                        // over, so a connector whose only links are of those types is treated as
                        // unconnected.
                        if (mycon.ConnectorType == ConnectorType.End || mycon.ConnectorType == ConnectorType.Curve || mycon.ConnectorType == ConnectorType.Physical) // 如果连接器类型符合条件
                        {
                            connectorConnect = mycon; // 设置找到的相连连接器
                            break; // 退出循环
                        }
                    }
                }
            }
            return connectorConnect; // 返回相连的连接器
        }
        #endregion
    }
}
