/*
 * Aligns a branch of ducts and then rebuilds the fittings between them. A branch search starts
 * from a chosen duct and returns a tree of nodes, and the fittings in that tree that need rework
 * are collected into a list. For each collected fitting, the fitting and the duct fittings
 * attached to it are deleted. The ducts that met there are moved, either to a top, centre or
 * bottom height or to an edge line. The ducts are then joined again with new fittings, and the
 * model is regenerated before the next fitting is handled. Every offset change runs inside a
 * SubTransaction, so callers must already have a Transaction open on the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.DataModel;
using Autodesk.Revit.Attributes;
using WeldeRex;
using Mechanical = Autodesk.Revit.DB.Mechanical;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管对齐
    /// </summary>
    public partial class HYDuctAlignment
    {
        //根据按钮位置对校后的连接件进行调整
        private List<Duct> ReorderDuctsForAlignment(ElementNode e, List<Duct> ductList, ref List<XYZ> xyzs,ref string checkRes)
        {
            // Reorders ductList and xyzs in step so that the duct found on e's preview chain comes
            // first; any branch that reorders needs at least three entries in both lists.
            List<Duct> resDucts = new List<Duct>();
            List<XYZ> resXyzs = new List<XYZ>();
            
            // The reference duct is read from e.Preview, or one step further back from
            // e.Preview.Preview when the first preview element is not a duct.
            Duct duct = null;
            if (e.Preview.Element is Mechanical.Duct)
            {
                duct = e.Preview.Element as Mechanical.Duct;
            }
            else if (e.Preview.Preview.Element is Mechanical.Duct)
            {
                duct = e.Preview.Preview.Element as Mechanical.Duct;
            }
            if (duct!=null)
            {
                // The duct is already first, so both lists come back untouched and xyzs keeps its
                // original reference.
                if (duct.Id == ductList.ElementAt(0).Id)
                {
                    checkRes = WelviVio_Language_Tip.ADVANCED_FUNECTION1;
                    return ductList;
                }
                else if(duct.Id == ductList.ElementAt(1).Id)
                {
                    // A match at index 1 swaps the first two entries, so ducts [A,B,C] become
                    // [B,A,C], and the points follow the same order.
                    resDucts.Add(ductList.ElementAt(1));
                    resDucts.Add(ductList.ElementAt(0));
                    resDucts.Add(ductList.ElementAt(2));

                    resXyzs.Add(xyzs.ElementAt(1));
                    resXyzs.Add(xyzs.ElementAt(0));
                    resXyzs.Add(xyzs.ElementAt(2));
                    checkRes = WelviVio_Language_Tip.ADVANCED_FUNECTION1;
                }
                else 
                {
                    // Any other id is treated as index 2 and rotated to the front, so [A,B,C]
                    // becomes [C,A,B]; only this branch reports ADVANCED_FUNECTION2.
                    resDucts.Add(ductList.ElementAt(2));
                    resDucts.Add(ductList.ElementAt(0));
                    resDucts.Add(ductList.ElementAt(1));
                    resXyzs.Add(xyzs.ElementAt(2));
                    resXyzs.Add(xyzs.ElementAt(0));
                    resXyzs.Add(xyzs.ElementAt(1));
                    checkRes = WelviVio_Language_Tip.ADVANCED_FUNECTION2;
                }
            }
            else 
            {
                // With no duct in the preview chain, the lists come back as they are and checkRes
                // is left unchanged.
                return ductList;
            }
            // xyzs is replaced only on the two reordering branches, so callers see ducts and
            // points in matching order.
            xyzs = resXyzs;
            return resDucts;
        }

        private List<Mechanical.Duct> CreateEmptyDuctList(ElementNode e, List<Duct> ductList)
        {
            // Both arguments are ignored, and the result is always a new empty list.
            return new List<Duct>();
        }

        /// <summary>
        /// 获取风管对齐所用的管件族类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private FamilySymbol GetDuctAlignmentFittingSymbol(Document doc ,int type)
        {
            FamilySymbol resFamilySymbol = null;
            //获取族库数据读取器
            HVACDataReader reader = new HVACDataReader(doc);
            HVACUserSetting hvacUserSetting = new HVACUserSetting();
            //矩形弯头 椭圆弯头
            string[] m_ductFittingText = new string[4];
            // The four-slot array is replaced by the names from the user setting, so that setting
            // must supply at least four entries.
            m_ductFittingText = hvacUserSetting.GetDuctAlignmentPipingFittingText();
            DbFamily rectangularBendFamily = null;
            // The first scan handles types 1 and 2; for types 3 and 4 it finds nothing and leaves
            // the family null for the second scan.
            foreach (var item in reader.GetFamilyAllInfoList((int)FamilyType.DuctFitting))
            {
                if (item.Name == m_ductFittingText[0] && type == 1)
                {
                    rectangularBendFamily = item;
                    break;
                }
                if (item.Name == m_ductFittingText[1] && type == 2)
                {
                    rectangularBendFamily = item;
                    break;
                }
            }
            // The second scan over the same list handles types 3 and 4; type must lie between 1
            // and 4, and a family with the configured name must exist, because the load below
            // needs a found family.
            foreach (var item in reader.GetFamilyAllInfoList((int)FamilyType.DuctFitting))
            {
                if (item.Name == m_ductFittingText[2] && type == 3)
                {
                    rectangularBendFamily = item;
                    break;
                }
                if (item.Name == m_ductFittingText[3] && type == 4)
                {
                    rectangularBendFamily = item;
                    break;
                }
            }
            // Only the first symbol of the loaded family is returned; if the family has no
            // symbols, the result is null.
            foreach (var item in rectangularBendFamily.Load(doc).GetSymbols())
            {
                resFamilySymbol = item;
                break;
            }
            return resFamilySymbol;
        }

        #region 风管对齐
        /// <summary>
        /// 风管上部对齐
        /// </summary>
        /// <param name="ducttop"></param>
        /// <param name="ducts"></param>
        public bool DuctAlignmentTop(double ducttop , IList<Mechanical.Duct> ducts)
        {
            // All ducts are wrapped first, then every offset is written inside one SubTransaction,
            // which Revit allows only while a Transaction is open on the document.
            SubTransaction sub = null;
            try
            {
                // An empty list throws here and is caught below, so the method returns false
                // before anything is started.
                if (ducts.Count < 1)
                    throw new ArgumentNullException(nameof(ducts));
                Document doc = ducts[0].Document;
                double offset = 0;
                //偏移量
                HYPiping<Mechanical.Duct>[] pipe = new HYPiping<Mechanical.Duct>[ducts.Count];
                for (int i = 0; i < ducts.Count; i++)
                {
                    pipe[i] = new HYPiping<Mechanical.Duct>(ducts[i]);
                }
                sub = new SubTransaction(doc);
                sub.Start();
                for (int i = 0; i < pipe.Count(); i++)
                {
                    // ducttop is the target top elevation and SetOffSet places the centre, so half
                    // the height is subtracted: a top of 10 with a height of 2 gives an offset of
                    // 9.
                    double height = pipe[i].GetHeightOrDiameter() / 2;
                    //高度
                    offset = ducttop - height;
                    pipe[i].SetOffSet(offset);
                }
                bool result = true;
                sub.Commit();
                return result;
            }
            catch (Exception)
            {
                // Any failure ends here and returns false, including one thrown by SetOffSet
                // partway through the loop.
                return false;
            }
            finally
            {
                // If Commit was not reached, the SubTransaction is still Started and is rolled
                // back, which undoes offsets already written to earlier ducts.
                if (null != sub && TransactionStatus.Started == sub.GetStatus())
                    sub.RollBack();
            }
        }

        /// <summary>
        /// 风管中心对齐
        /// </summary>
        public bool DuctAlignmentMiddle(double duct, IList<Mechanical.Duct> ducts)
        {
            // Uses the same transaction pattern as DuctAlignmentTop, but the value becomes the
            // centre offset of every duct directly, with no correction for size.
            SubTransaction sub = null;
            try
            {
                if (ducts.Count < 1)
                    throw new ArgumentNullException(nameof(ducts));
                Document doc = ducts[0].Document;
                HYPiping<Mechanical.Duct>[] pipe = new HYPiping<Mechanical.Duct>[ducts.Count];
                for (int i = 0; i < ducts.Count; i++)
                {
                    pipe[i] = new HYPiping<Mechanical.Duct>(ducts[i]);
                }
                sub = new SubTransaction(doc);
                sub.Start();
                for (int i = 0; i < pipe.Count(); i++)
                {
                    pipe[i].SetOffSet(duct);
                }
                bool result = true;
                sub.Commit();
                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (null != sub && TransactionStatus.Started == sub.GetStatus())
                    sub.RollBack();
            }
        }

        /// <summary>
        /// 风管下部对齐
        /// </summary>
        public bool DuctAlignmentBottom(double bottomHeight, IList<Mechanical.Duct> ducts)
        {
            SubTransaction sub = null;
            try
            {
                if (ducts.Count < 1)
                    throw new ArgumentNullException(nameof(ducts));
                Document doc = ducts[0].Document;
                //偏移量
                double offset = 0;
                HYPiping<Mechanical.Duct>[] pipe = new HYPiping<Mechanical.Duct>[ducts.Count];
                for (int i = 0; i < ducts.Count; i++)
                {
                    pipe[i] = new HYPiping<Mechanical.Duct>(ducts[i]);
                }
                sub = new SubTransaction(doc);
                sub.Start();
                for (int i = 0; i < pipe.Count(); i++)
                {
                    // The bottom elevation plus half the height gives the centre: a bottom of 10
                    // with a height of 2 gives an offset of 11.
                    double height = pipe[i].GetHeightOrDiameter() / 2;
                    //高度
                    offset = bottomHeight + height;
                    pipe[i].SetOffSet(offset);
                }
                bool result = true;
                sub.Commit();
                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (null != sub && TransactionStatus.Started == sub.GetStatus())
                    sub.RollBack();
            }
        }
        #endregion

        #region 获取需要对齐的所有风管
        //先找出skl上面主体
        public List<Mechanical.Duct> GetNeedAlignmentDucts(Element elem)
        {
            //考虑 主干 支干 三通 四通 情况 
            List<Connector> allConnectors = BradaDor.GetElementAllConnector(elem);
            // Collects the ducts around elem by looking at most one element away: a duct joined
            // directly to elem is taken as it is, otherwise the ducts on the other connectors of
            // the joined element are taken.
            List<Mechanical.Duct> resDucts = new List<Mechanical.Duct>();
            foreach (var item in allConnectors)
            {
                // Open connectors of elem return null and add nothing.
                var cons = BradaDor.GetConnectConnector(item);
                if (cons != null)
                {
                    //管道 如果存在管道则为主管 如果不是管道则几通
                    if (cons.Owner is Mechanical.Duct)
                    {
                        resDucts.Add(cons.Owner as Mechanical.Duct);
                        continue;
                    }
                    else
                    {
                        // The connector leading back to elem is skipped so the walk does not
                        // return to its start; nothing removes duplicates, so a duct reached by
                        // two paths appears twice.
                        foreach (var itemCons in BradaDor.GetElementAllConnector(cons.Owner))
                        {
                            if (itemCons == cons) continue;
                            if ((BradaDor.GetConnectConnector(itemCons) != null) && (BradaDor.GetConnectConnector(itemCons).Owner is Mechanical.Duct))
                                resDucts.Add(BradaDor.GetConnectConnector(itemCons).Owner as Mechanical.Duct);
                        }
                    }
                }
            }
            return resDucts;
        }
        #endregion

        #region 删除管件及其相连的管件
        private void DeleteElementWithFittings(Document doc, Element skl)
        {
            // Deletes skl together with every duct-fitting family instance attached directly to
            // one of its connectors; ducts and other attached elements are kept.
            List<Element> elements = new List<Element>();
            elements.Add(skl);
            List<Connector> connectors = new List<Connector>();
            foreach (var item in BradaDor.GetElementAllConnector(skl))
            {
                // An open connector on skl has nothing attached and is skipped.
                var cons = BradaDor.GetConnectConnector(item);
                if (cons == null) continue;
                Autodesk.Revit.DB.Element owner = cons.Owner;
                if (owner != null)
                {
                    if (owner is FamilyInstance && owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
                    {
                        elements.Add(owner);
                    }

                }
            }
            // Deletion starts only after the gathering loop, so all connector lookups on skl are
            // finished before any element is removed.
            foreach (var item in elements)
            {
                doc.DeleteElement(item);
            }
        }
        #endregion

        #region 根据传入的线覆盖附近的所有风管
        /// <summary>
        /// 风管进行对齐操作
        ///
        /// 需要适用于：垂直 水平 和三通变为四通 直接变为四通 一个变为两个
        /// 原理：根据三个连接件进行判断
        ///1.当前主干相对于对齐的管道的位置
        ///2.判断 有几个管道进行对齐  两个管道直接连接无需添加变径管
        ///3.连接时关注是两个三通在skl的两侧还是一侧（原理：找出预览管道（两个管道另一端不相交），否则没有预览管道）
        ///获取管道连接件
        ///获取对齐管道a b 两相交连接件
        ///判断偏移量（依次对连接件施加偏移指导位置点击的精准度问题）
        ///
        ///附加功能 就是将所有的风管进行对齐
        /// </summary>
        /// <param name="ductStart"></param>
        /// <param name="model"></param>
        /// <param name="high"></param>
        public void DuctBranchAlignment(Mechanical.Duct ductStart, int model, double high)
        {
            //先找出skl上面主体
            Document doc = ductStart.Document;
            // model picks the rule for high: 1 aligns tops, 2 centres and 3 bottoms. With any
            // other value nothing is aligned or reconnected, but fittings that have two or more
            // ducts around them are still deleted.
            List<Mechanical.Duct> ducts = new List<Mechanical.Duct>();
            // SearchBranch builds an ElementNode tree from ductStart, and CollectAlignmentNodes
            // flattens the fittings in that tree that need rework.
            SearchBranch search = new SearchBranch(ductStart);
            search.DoSearch();
            ElementNode rootNode = search.GetListRoot();
            List<ElementNode> lis = new List<ElementNode>();
            CollectAlignmentNodes(rootNode, ref lis);
            new HYDuctConnect();
            // When no fitting qualifies, only ductStart itself is moved.
            if (lis.Count == 0)
            {
                ducts.Add(ductStart);
                if (model == 1)
                    DuctAlignmentTop(high, ducts);
                if (model == 2)
                    DuctAlignmentMiddle(high, ducts);
                if (model == 3)
                    DuctAlignmentBottom(high, ducts);
                return;
            }
            //找出所有的风管
            foreach (var itemConnectorKey in lis)
            {
                var itemConnectorKey2 = itemConnectorKey.Element;
                //根据中心点位置去相交线定位
                XYZ itemPosition = (itemConnectorKey2.Location as LocationPoint).Point;
                List<Mechanical.Duct> previewDucts = GetNeedAlignmentDucts(itemConnectorKey2);
                // A fitting with fewer than two ducts around it is left in place.
                if (previewDucts.Count >=2) 
                    DeleteElementWithFittings(doc, itemConnectorKey2);
                //获取需要删除的三通
                //处理完连接件
                //连接管道与三通 a地方多了两个连接件
                List<XYZ> connectors = new List<XYZ>();
                // For each duct with exactly two end connectors, the end nearer the old fitting is
                // recorded; this happens before any offset change, so the points hold the original
                // positions.
                foreach (var item in previewDucts)
                {
                    //添加连接件依序号(主风管连接端 和其他几通连接端) 
                    //先拿到连接件
                    List<Connector> allCons = BradaDor.GetConnectorEnd(item);
                    if (allCons.Count == 2)
                    {
                        if (allCons.ElementAt(0).Origin.DistanceTo(itemPosition) < allCons.ElementAt(1).Origin.DistanceTo(itemPosition))
                        {
                            connectors.Add(allCons.ElementAt(0).Origin);
                        }
                        else
                        {
                            connectors.Add(allCons.ElementAt(1).Origin);
                        }
                    }
                }
                // Ducts are moved first and reconnected second. Two ducts get a transition or an
                // elbow at the old fitting point, and three or four ducts are passed to
                // CreateTeeFittings with the recorded end points and the node.
                if (model == 1)
                {
                    DuctAlignmentTop(high, previewDucts);
                    if (previewDucts.Count == 2)
                        CreateFittingBetweenDucts(previewDucts, itemPosition);
                    if (previewDucts.Count == 3)
                        CreateTeeFittings(previewDucts, connectors, itemConnectorKey);
                    if (previewDucts.Count == 4)
                        CreateTeeFittings(previewDucts, connectors, itemConnectorKey);
                }
                if (model == 2) 
                {
                    DuctAlignmentMiddle(high, previewDucts);
                    if (previewDucts.Count == 2)
                        CreateFittingBetweenDucts(previewDucts, itemPosition);
                    if (previewDucts.Count == 3)
                        CreateTeeFittings(previewDucts, connectors, itemConnectorKey);
                    if (previewDucts.Count == 4)
                        CreateTeeFittings(previewDucts, connectors, itemConnectorKey);
                }
                if (model == 3) 
                {
                    DuctAlignmentBottom(high, previewDucts);
                    if (previewDucts.Count == 2)
                        CreateFittingBetweenDucts(previewDucts, itemPosition);
                    if (previewDucts.Count == 3)
                        CreateTeeFittings(previewDucts, connectors, itemConnectorKey);
                    if (previewDucts.Count == 4)
                        CreateTeeFittings(previewDucts, connectors, itemConnectorKey);
                }
                // Regenerating after each node lets the next node's connector lookups see the new
                // geometry and connections.
                doc.Regenerate();
            }
        }

        /// <summary>
        /// 搜索需要对齐的风管管件节点
        /// </summary>
        /// <returns></returns>
        private List<ElementNode> CollectAlignmentNodes(ElementNode e, ref List<ElementNode> resLis)
        {
            // Walks the node tree depth first, through Next and then each SubElementNode, and
            // appends qualifying duct fittings to resLis, which is also returned.
            var elementBuildCategoryType = (BuiltInCategory)(e.Element.Category.Id.IntegerValue);
            if (e == null)
            {
                return resLis;
            }
            if (elementBuildCategoryType == BuiltInCategory.OST_DuctFitting)
            {
                //连接件为垂直状态时不处理
                List<Connector> totalAllConnector = BradaDor.GetElementAllConnector(e.Element);
                bool isVertion = true;
                // If any connector of a fitting has a Z direction component that is not exactly
                // zero, the method returns at once. Neither that fitting nor anything after it
                // through Next or SubElementNode is then visited.
                foreach (var item in totalAllConnector)
                {
                    if (item.CoordinateSystem.BasisZ.Z != 0)
                    {
                        isVertion = false;
                        return resLis;
                    }
                }
                if (isVertion)
                {
                    SoldeDexorHelper addInfomationp2 = new SoldeDexorHelper();
                    int connectCount = BradaDor.GetElementAllConnector(e.Element).Count;
                    var allCons = BradaDor.GetElementAllConnector(e.Element);
                    bool isAlign = false; bool isEquelmentType = false;
                    // isAlign can become true only for a two-connector fitting with both ends
                    // connected.
                    if (connectCount == 2 && allCons.ElementAt(0).IsConnected && allCons.ElementAt(1).IsConnected)
                    {
                        isAlign = addInfomationp2.twoConnectorIsAlign(allCons.ElementAt(0), allCons.ElementAt(1));
                        if (isAlign == true && BradaDor.GetConnectConnector(allCons.ElementAt(0)).Owner is Mechanical.Duct && BradaDor.GetConnectConnector(allCons.ElementAt(1)).Owner is Mechanical.Duct)
                            isEquelmentType = true;
                    }
                    // Net rule: a fitting is skipped only when it has two connected connectors
                    // that twoConnectorIsAlign accepts and at least one neighbour is not a duct.
                    // An aligned fitting between two ducts, any three- or four-way fitting and any
                    // fitting that is not aligned are all added.
                    if ((connectCount == 3) || (connectCount == 4) || (isAlign == false) || (isEquelmentType == true))
                    {
                        resLis.Add(e);
                    }
                }
            }
            if (e.Next != null)
            {
                CollectAlignmentNodes(e.Next, ref resLis);
            }
            if (e.SubElementNode != null)
            {
                foreach (var item in e.SubElementNode)
                {
                    CollectAlignmentNodes(item, ref resLis);
                }
            }
            return resLis;
        }

        /// <summary>
        /// 主要用来解决 1对1 的情况 预览连接
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="xyz"></param>
        private void CreateFittingBetweenDucts(List<Mechanical.Duct> ducts,XYZ xyz)
        {
            // Any count other than two does nothing. The connector of each duct nearest xyz is
            // used: parallel ducts get a transition fitting, and all others get an elbow fitting.
            if (ducts.Count == 2) 
            {
                Mechanical.Duct ductVertructFirst = ducts.ElementAt(0);
                Mechanical.Duct ductVertructSecond = ducts.ElementAt(1);
                HYPiping<Mechanical.Duct> pipe1 = new HYPiping<Mechanical.Duct>(ductVertructFirst);
                HYPiping<Mechanical.Duct> pipe2 = new HYPiping<Mechanical.Duct>(ductVertructSecond);
                Connector cons1 = pipe1.GetCloseConnector(xyz,false);
                Connector cons2 = pipe2.GetCloseConnector(xyz,false);
                if (pipe1.IsParallel(pipe2.Piping))
                {
                    ductVertructFirst.Document.Create.NewTransitionFitting(cons1, cons2);
                }
                else
                {
                    ductVertructFirst.Document.Create.NewElbowFitting(cons1, cons2);
                }
            }
        }
        #endregion

        #region 根据传入的线覆盖附近的所有风管
        /// <summary>
        /// 风管进行对齐操作
        ///
        /// 需要适用于：垂直 水平 和三通变为四通 直接变为四通 一个变为两个
        /// 原理：根据三个连接件进行判断
        ///1.当前主干相对于对齐的管道的位置
        ///2.判断 有几个管道进行对齐  两个管道直接连接无需添加变径管
        ///3.连接时关注是两个三通在skl的两侧还是一侧（原理：找出预览管道（两个管道另一端不相交），否则没有预览管道）
        ///获取管道连接件
        ///获取对齐管道a b 两相交连接件
        ///判断偏移量（依次对连接件施加偏移指导位置点击的精准度问题）
        ///
        ///附加功能 就是将所有的风管进行对齐
        /// </summary>
        /// <param name="ductStart"></param>
        /// <param name="line"></param>
        /// <param name="xyz"></param>
        public void DuctBranchAlignment(Mechanical.Duct ductStart, Line line,XYZ xyz)
        {
            // Follows the same walk as the other overload, but nodes come from
            // CollectAlignedElements, and each duct is aligned to line through DuctAlignmentEdge
            // instead of by an offset.
            SearchBranch search = new SearchBranch(ductStart);
            search.DoSearch();
            ElementNode rootNode = search.GetListRoot();
            List<ElementNode> lis = new List<ElementNode>();
            CollectAlignedElements(rootNode, ref lis);

            HYPiping<Mechanical.Duct> pipe = new HYPiping<Mechanical.Duct>(ductStart);
            XYZ XYZ1 = pipe.GetLocationCurve().GetEndPoint(0);
            XYZ XYZ2 = pipe.GetLocationCurve().GetEndPoint(1);
            // The duct and the pick point are flattened to z = 0, so the side test is purely
            // horizontal.
            XYZ cloneXYZ1 = new XYZ(XYZ1.X, XYZ1.Y, 0);
            XYZ cloneXYZ2 = new XYZ(XYZ2.X, XYZ2.Y, 0);
            ObmeMex lineAFirst = new ObmeMex(cloneXYZ1, cloneXYZ2);
            XYZ pickPointXY = new XYZ(xyz.X, xyz.Y, 0);
            XYZ projectA = lineAFirst.GetProject(pickPointXY);
            // deviation is the unit horizontal direction from ductStart's axis toward the picked
            // side: a duct from (0,0) to (10,0) picked at (4,3) projects to (4,0) and gives
            // (0,1,0).
            XYZ deviation = (pickPointXY - projectA).Normalize();

            if (lis.Count == 0)
            {
                DuctAlignmentEdge(line, ductStart, xyz);
                return;
            }
            //找出所有的风管
            foreach (var itemConnectorKey in lis)
            {
                var itemConnectorKey2 = itemConnectorKey.Element;
                //根据中心点位置去相交线定位
                XYZ itemPosition = (itemConnectorKey2.Location as LocationPoint).Point;
                List<Mechanical.Duct> previewDucts = GetNeedAlignmentDucts(itemConnectorKey2);
                // Unlike the other overload, the fitting is deleted whatever the number of ducts
                // around it.
                DeleteElementWithFittings(ductStart.Document, itemConnectorKey2);
                //获取需要删除的三通
                //处理完连接件
                //连接管道与三通 a地方多了两个连接件
                List<XYZ> connectors = new List<XYZ>();

                foreach (var item in previewDucts)
                {
                    //添加连接件依序号(主风管连接端 和其他几通连接端) 
                    //先拿到连接件
                    List<Connector> allCons = BradaDor.GetConnectorEnd(item);
                    if (allCons.Count == 2)
                    {
                        if (allCons.ElementAt(0).Origin.DistanceTo(itemPosition) < allCons.ElementAt(1).Origin.DistanceTo(itemPosition))
                        {
                            connectors.Add(allCons.ElementAt(0).Origin);
                        }
                        else
                        {
                            connectors.Add(allCons.ElementAt(1).Origin);
                        }
                    }
                    HYPiping<Mechanical.Duct> ip2 = new HYPiping<Mechanical.Duct>(item);
                    XYZ XYZ1Second = ip2.GetLocationCurve().GetEndPoint(0);
                    XYZ XYZ2Second = ip2.GetLocationCurve().GetEndPoint(1);
                    XYZ cloneXYZ1Second = new XYZ(XYZ1Second.X, XYZ1Second.Y, 0);
                    XYZ cloneXYZ2Second = new XYZ(XYZ2Second.X, XYZ2Second.Y, 0);
                    ObmeMex lineAFirstSecond = new ObmeMex(cloneXYZ1Second, cloneXYZ2Second);
                    //判断平行
                    if (ip2.IsParallel(ductStart))
                    {
                        if (ip2.Piping != ductStart)
                        {
                            // For another parallel duct, xyz moves to that duct's flattened
                            // midpoint, shifted by half of GetWeightOrDiameter() toward the picked
                            // side. A midpoint of (10,5,0), deviation (0,1,0) and a value of 2
                            // give (10,6,0). xyz keeps this value for later ducts, so ductStart is
                            // aligned with the original pick only if no other parallel duct came
                            // first.
                            xyz = ((lineAFirstSecond.Line.GetHYEndPoint(0) + lineAFirstSecond.Line.GetHYEndPoint(1)) / 2) + (deviation * (ip2.GetWeightOrDiameter() /2));
                        }
                        DuctAlignmentEdge(line, item, xyz);
                        // Regenerating after each duct lets the next parallel duct see the updated
                        // model.
                        ductStart.Document.Regenerate();
                    }
                }
                // In this overload only the two-duct case gets a new fitting.
                if (previewDucts.Count == 2)
                    CreateFittingBetweenDucts(previewDucts, itemPosition);
            }
        }
        #endregion
    }
}
