/*
 * Places annotation tags on openings by letting the user box-select the filled regions drawn for
 * them in a plan view. Each selected region carries the integer id of its opening, which is
 * resolved to the opening element. The configured style then decides the output: tags with
 * leaders, one by one or all together, or a numbered table plus tags without leaders. Execute must
 * run InitSymbols before any labelling, because DeleteOldOpeningDim and both UpCreateOpeningLabel
 * overloads read and update the shared m_listTags list. Every model change runs in its own short
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit.RevitExtension;

using System.IO;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Manual transaction mode means the command opens its own transactions, which every edit below
    /// does; nothing is committed for it by the host.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]    
    public class CmdOpeningDim : IExternalCommand
    {
        #region 成员变量
        /// <summary>
        /// Line style given to the temporary cross lines; DrawCrossFlag keeps the default style
        /// while this is null.
        /// </summary>
        private GraphicsStyle m_graphicsStyleAux = null; //十字线样式
        /// <summary>
        /// Tags that already exist in the document, plus every tag this command creates, so that
        /// relabelling an opening can delete its earlier tags first.
        /// </summary>
        private List<IndependentTag> m_listTags = null; //开洞标记集合
        /// <summary>
        /// Configuration read once in the constructor and used for the label style, tag family
        /// choice, number prefix and elevation base.
        /// </summary>
        private ConfigDataOperate.OpenHoleConfigData m_OpenHoleConfigData;
        #endregion
            
        #region 外部执行命令
        /// <summary>
        /// Runs the pick-and-label loop until the user cancels a selection or a labelling step
        /// returns Cancelled, then removes the temporary line style.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            // Any exception escaping the loop deletes the temporary line style and reports Failed
            // instead of Succeeded.
            try
            {
                //switch current view to plan view
                string strView = Assist.RevitVersionFuncs.GetViewName(cmdData.Application.ActiveUIDocument.ActiveView);
                string strKeyWord = "平面";
                // The view is judged a plan view only by its name containing the keyword;
                // otherwise the command tries to switch to a view whose name contains it.
                if (strView.IndexOf(strKeyWord) < 0)
                {
                    BraleZa.CmdViewType viewType = BraleZa.CmdViewType.FloorPlan;
                    if (BraleZa.SwitchView.SetUsableViewIncludeKeyWord(viewType, cmdData, strKeyWord) != Result.Succeeded)
                    {
                        //执行当前命令需要在平面视图中进行，现在切换到平面视图失败，请检查当前项目。
                        Controls.BelbeTec.Show("执行当前命令需要在平面视图中进行，现在切换到平面视图失败，请检查当前项目。");
                        return Result.Failed;
                    }
                }
                UIDocument uiDoc = cmdData.Application.ActiveUIDocument;

                //初始化变量
                m_graphicsStyleAux = HYDrawTool.LineTypeTool.CreateLineType(uiDoc.Document, "开洞标记辅助线", new Color(255, 0, 0), 1, GraphicsStyleType.Projection);

                //初始化符号族
                InitSymbols(uiDoc.Document);
                
                //执行选择
                Result rst = Result.Cancelled;
                List<FilledRegion> lstOpeningFillRegions = new List<FilledRegion>();
                // GetOpeningRePickStatus returns true after every completed rectangle pick, even
                // an empty one, and false once the pick throws, for example when the user presses
                // Esc; that false is the normal way out of the loop.
                while (GetOpeningRePickStatus(uiDoc, lstOpeningFillRegions))
                {
                    // An empty box selection does not end the command; it simply asks for another
                    // rectangle.
                    if (lstOpeningFillRegions.Count < 1)
                    {
                        continue;
                    }
                    //执行标注
                    //根据标注条件选择标记方法
                    if (m_OpenHoleConfigData.DimHoleStyle == ConfigDataOperate.EDimHoleStyle.eDimStyleByLabel)
                    {
                        // Count is at least 1 here, so the two branches cover every case: one
                        // region prompts for a position, several are placed at a fixed offset.
                        if (lstOpeningFillRegions.Count == 1)
                        {
                            //标注单个开洞标记
                            rst = DimSingleOpeningLabel(uiDoc, lstOpeningFillRegions[0]);
                        }
                        else if (lstOpeningFillRegions.Count > 1)
                        {
                            //标注多个开洞标记
                            rst = DimMutilOpeningLabel(uiDoc, lstOpeningFillRegions);
                        }
                    }
                    else
                    {
                        //标注开洞表格
                        rst = DimOpeningTable(cmdData, lstOpeningFillRegions);
                    }
                    // Failed and Succeeded both keep the loop running so the user can pick again;
                    // only Cancelled stops it.
                    if (rst == Result.Cancelled)
                    {
                        break;
                    }
                }
                // The temporary line style is removed once the loop ends; the cross lines drawn
                // with it are already deleted by PickPointXY.
                HYDrawTool.LineTypeTool.DeleteLineType(uiDoc.Document, "开洞标记辅助线");
            }
            catch
            {
                HYDrawTool.LineTypeTool.DeleteLineType(cmdData.Application.ActiveUIDocument.Document, "开洞标记辅助线");
                return Result.Failed;
            }
            return Result.Succeeded;
        }
        #endregion
        #region 构造函数
        public CmdOpeningDim()
        {
            m_graphicsStyleAux = null;
            // The configuration file is located and loaded when the command object is created, so
            // changes to it take effect on the next run.
            string strConfigFilePath = ConfigDataOperate.InitOpenHoleDataConfigFile();
            m_OpenHoleConfigData = new ConfigDataOperate.OpenHoleConfigData(strConfigFilePath);
        }
        #endregion

        #region 公有方法
        //标注多个开洞标记
        public Result DimMutilOpeningLabel(UIDocument UIDoc, List<Element> lstOpening)
        {
            //初始化偏移量
            XYZ ptOffset = new XYZ(4, 4, 0);
            //初始化一个垂直方向的偏移量
            string strSymbolName = GetLabelSymbolName(XYZ.Zero, XYZ.Zero + ptOffset);
            //初始化符号族
            FamilySymbol fs = GetSymbol(UIDoc.Document, strSymbolName);
            if (fs == null)
            {
                return Result.Cancelled;
            }
            foreach (Element element in lstOpening)
            {
                if (DimOpeningLabel(UIDoc, element, fs) != Result.Succeeded)
                {
                    return Result.Cancelled;
                }
            }           
            return Result.Succeeded;
        }

        //标注开洞表格
        public Result DimOpeningTable(ExternalCommandData cmdData, List<Element> lstOpening)
        {
            int iRows = 0;
            int iCols = 0;
            List<TableTools.Designer.CellInfo> cellInfo = CreateTable(lstOpening, ref iRows, ref iCols);
            // Four cells are the header row alone, so fewer than five means no opening produced a
            // data row.
            if (cellInfo.Count < 5)
            {
                Controls.BelbeTec.Show("选择的开洞信息为空。");
                return Result.Cancelled;
            }

            Document doc = cmdData.Application.ActiveUIDocument.Document;
            View view = cmdData.Application.ActiveUIDocument.ActiveView;
            //获得字体
            TextNoteType textNoteType = HYElementFilter.GetElementByClass(typeof(TextNoteType), doc).Cast<TextNoteType>().FirstOrDefault();
            string strErrMsg = "";
            if (TableTools.TableInterface.DrawGeneralTable(cmdData, iRows, iCols, cellInfo, view, textNoteType, ref strErrMsg) != Result.Succeeded)
            {
                return Result.Cancelled;
            }
            // Table mode always uses this one tag family, whatever DimMajor is set to.
            FamilySymbol fs = GetSymbol(doc, "建筑专业-开洞引线_16");
            if (fs == null)
            {
                return Result.Cancelled;
            }

            //为每个开洞设置开洞编号  
            Transaction transaction = new Transaction(doc);
            transaction.Start("设置开洞风洞编号");
            try
            {                
                int nIndex = 1;
                foreach (Element element in lstOpening)
                {
                    // Numbers use the list position, e.g. prefix P gives P1, P2, P3; CreateTable
                    // counts the same way, so each opening's number matches its table row even
                    // when some rows were skipped.
                    string strParamValue = string.Format("{0}{1}", m_OpenHoleConfigData.DimPrefixItem, nIndex);
                    element.GetParameter(DbOpeningBase.m_strSharedParaTagName).Set(strParamValue);

                    nIndex++;
                }
            }
            catch
            {
                Controls.BelbeTec.Show("设置开洞编号失败，请检查当前项目。");
                // Any failure rolls back all numbers written so far, so either every opening is
                // numbered or none is.
                transaction.RollBack();
                return Result.Cancelled;
            }            
            transaction.Commit();

            //开始标注
            double dOffset = textNoteType.GetParameter(BuiltInParameter.TEXT_SIZE).AsDouble() * view.Scale;
            foreach (Element element in lstOpening)
            {
                // Earlier tags on each opening are removed before the new one is placed, so
                // rerunning the command leaves a single tag per opening.
                DeleteOldOpeningDim(doc, element.Id);
                UpCreateOpeningLabel(doc, fs, element, dOffset);
            }
            return Result.Succeeded;
        }
        #endregion

        #region 私有方法
        //框选开洞填充区域
        private bool GetOpeningRePickStatus(UIDocument uiDoc, List<FilledRegion> filledRegions)
        {
            // The configuration is reread on every pick to obtain the minimum opening size passed
            // to the selection filter.
            ConfigDataOperate.OpenHoleConfigData openHoleConfigData = new ConfigDataOperate.OpenHoleConfigData(ConfigDataOperate.InitOpenHoleDataConfigFile());
            double dMinSize = openHoleConfigData.ArchOpeningDimMinSize;
            try
            {
                OpeningFillRegionFilter vFRFilter = new OpeningFillRegionFilter(dMinSize);
                //选择
                IList<Element> listResult = uiDoc.Selection.PickElementsByRectangle(vFRFilter, "选择需要标注的开洞标记");
                //将用户选择的结果保存到当前对象
                filledRegions.Clear();
                foreach (Element ele in listResult)
                {
                    filledRegions.Add(ele as FilledRegion);
                }

                return true;
            }
            catch { }
            return false;
        }
        
        //判断开洞埴充区域的尺寸是否满足要求
        public static bool IsOpening2DRegionSizeStatify(Element OpeningFillRegion, double dMaxSize)
        {
            //获得开洞族
            Element eleOpening = GetOpeningFromFilledRegion(OpeningFillRegion.Document, OpeningFillRegion as FilledRegion);
            if (eleOpening == null)
            {
                return false;
            }
            //根据相应族名称返回族的尺寸
            FamilyInstance fi = eleOpening as FamilyInstance;
            Wall hostWall = fi.Host as Wall;
            if (hostWall != null)
            {
                // Openings in walls that belong to a group always pass without measuring.
                if (RevitOpeningTools.RevitOpeningUtils.IsElementInGroup(hostWall.Id, OpeningFillRegion.Document))
                {
                    return true;
                }
                double dOpeningSize = 0.0;
                string familyname = fi.Symbol.Family.Name;
                // IndexOf equal to 0 means the family name starts with the prefix. For example a
                // rectangle 0.5 ft high and 1 ft wide measures max = 1 ft, which is 304.8 mm and
                // passes a 300 mm limit.
                if (familyname.IndexOf(DbOpeningBase.m_strOpeningRectNameByMEP) == 0)
                {
                    //矩形开洞
                    double dHeight = fi.GetParameter(DbOpeningRect.m_strRectHeightPara).AsDouble();
                    double dWidth = fi.GetParameter(DbOpeningRect.m_strRectWidthPara).AsDouble();
                    dOpeningSize = System.Math.Max(dHeight, dWidth);
                }
                else if (familyname.IndexOf(DbOpeningBase.m_strOpeningCircleNameByMEP) == 0)
                {
                    //圆形开洞
                    dOpeningSize = fi.GetParameter(DbOpeningCircle.m_strRadiusName).AsDouble() * 2;
                }
                else
                {
                    //不是矩形也不是圆，暂时不做考虑，因为调用该方法，目的只针对矩形和圆形开洞标记。
                    return true;
                }
                dOpeningSize = Assist.AssistFunc.feetToMM(dOpeningSize);
                return dOpeningSize >= dMaxSize;
            }
            // Openings not hosted by a wall are never rejected by size.
            return true;
        }
        //获得与填充区对应的开洞
        private static Element GetOpeningFromFilledRegion(UIDocument uiDoc, FilledRegion filledRegion)
        {
            return GetOpeningFromFilledRegion(uiDoc.Document, filledRegion);
        }
        //获得与填充区对应的开洞
        private static Element GetOpeningFromFilledRegion(Document doc, FilledRegion filledRegion)
        {
            //获得开洞ID
            int idValue = RevitOpeningTools.RevitOpeningUtils.GetInteger(filledRegion, DbOpeningBase.guidOpening3D);
            if (idValue == 0)
            {
                return null;
            }
            ElementId id = new ElementId(idValue);
            Element ele = doc.GetElementById(id);            
            if (ele == null)
            {
                return null;
            }
            return ele;
        }

        //标注开洞标记
        private Result DimSingleOpeningLabel(UIDocument UIDoc, FilledRegion OpeningFillRegion)
        {
            //获得开洞元素
            Element ele = GetOpeningFromFilledRegion(UIDoc, OpeningFillRegion);
            if (ele == null)
            {
                Controls.BelbeTec.Show("当前选中的开洞标记无效。");
                return Result.Cancelled;
            }
            // Passing a null symbol makes DimOpeningLabel prompt for the label position and choose
            // the family from it.
            return DimOpeningLabel(UIDoc, ele, null);
        }

        //标注多个开洞
        private Result DimMutilOpeningLabel(UIDocument UIDoc, List<FilledRegion> lstFilledReg)
        {
            //获得过滤集合的开洞列表
            List<Element> lstOpening = new List<Element>();
            foreach (FilledRegion filledreg in lstFilledReg)
            {
                Element ele = GetOpeningFromFilledRegion(UIDoc, filledreg);
                if (ele == null)
                {
                    Controls.BelbeTec.Show("当前选中的开洞标记无效。");
                    return Result.Cancelled;
                }
                lstOpening.Add(ele);
            }
            return DimMutilOpeningLabel(UIDoc, lstOpening);
        }

        //标注开洞标记
        private Result DimOpeningLabel(UIDocument UIDoc, Element Opening, FamilySymbol defaultSym)
        {
            //判断开洞类型是否支持,暂不支持异形开洞
            if (!SetOpeningTagParameter(UIDoc.Document, Opening))
            {
                Controls.BelbeTec.Show("当前选中的开洞类型暂不支持。");
                return Result.Cancelled;
            }
            //选择开洞标记的位置
            XYZ ptOffset = null;
            // The opening is treated as point-based; its insertion point is both the leader end
            // and the reference for the pick.
            XYZ ptOpening = ((Opening.Location as LocationPoint).Point);
            FamilySymbol fs = defaultSym;
            if (fs == null)
            {
                // Both outcomes from PickLabelPositionSymbol, Cancelled after an aborted pick and
                // Failed for a missing family, become Cancelled here and stop the command loop.
                if (PickLabelPositionSymbol(UIDoc, ptOpening, ref ptOffset, ref fs) != Result.Succeeded)
                {
                    return Result.Cancelled;
                }
            }
            else
            {
                //场景：在标注多个开洞标记的时候初始化开洞符号族
                //初始化垂直方向的偏移量
                XYZ offset = new XYZ(4, 4, 0);
                //设置标注符号
                ptOffset = ptOpening + offset;
            }
            DeleteOldOpeningDim(UIDoc.Document, Opening.Id);
            UpCreateOpeningLabel(UIDoc.Document, fs, Opening, ptOpening, ptOffset);
            return Result.Succeeded;
        }

        //根据标记的位置获得族名称
        private string GetLabelSymbolName(XYZ ptOpening, XYZ ptOffset)
        {
            string strName = "";
            if (ptOffset.X > ptOpening.X)
            {
                //右上
                //先判断是否生成水平引线
                if (m_OpenHoleConfigData.DimMajor)
                {
                    strName = "建筑专业-开洞引线_16";
                }
                else
                {
                    strName = "建筑专业-开洞引线_17";
                }
            }
            else
            {
                //左上
                //先判断是否生成水平引线
                if (m_OpenHoleConfigData.DimMajor)
                {
                    strName = "建筑专业-开洞引线_43";
                }
                else
                {
                    strName = "建筑专业-开洞引线_44";
                }
            }
            return strName; 
        }

        //根据符号族的名称获得符号族
        private FamilySymbol GetSymbol(Document doc, string strSymbolName)
        {
            FamilySymbol fs = BradaDor.GetFamilySymbol(strSymbolName, doc);
            if (fs != null)
            {
                return fs;
            }
            Transaction tran = new Transaction(doc);
            tran.Start("开洞标记-放置开洞符号族");
            try
            {
                string strFilePath = Path.Combine(WelviVio.LIB.Product.FamilyLocation, RevitVersion.Version, "建筑专业", strSymbolName + ".rfa");
                // If loading succeeds but no symbol of that name is found, null is returned with
                // the transaction committed and no message shown.
                doc.LoadFamily(strFilePath);
                fs = BradaDor.GetFamilySymbol(strSymbolName, doc);
                tran.Commit();
                return fs;
            }
            catch { tran.RollBack(); }
            Controls.BelbeTec.Show("未找到名称为：" + strSymbolName + " 的族，开洞标注中断。");
            return null;
        }

        //标注矩形或圆形开洞是否合法
        private bool SetOpeningTagParameter(Document doc, Element eOpening)
        {
            Transaction transaction = new Transaction(doc);
            transaction.Start("开洞标注-设置开洞标记参数");
            try
            {
                string strText = "", strOtherText = "", strElevationText = "";
                // Only the elevation text is used; the other two outputs are discarded.
                GetOpeningTagTextInfo(eOpening, ref strText, ref strOtherText, ref strElevationText);
                //设置开洞编号
                eOpening.GetParameter("标记值").Set(strElevationText);
                transaction.Commit();
                return true;
            }
            catch
            {
                transaction.RollBack();
            }
            Controls.BelbeTec.Show("设置开洞属性失败，请检查当前开洞的类型和族。");
            return false;
        }

        //拾取标记的符号和偏移量
        private Result PickLabelPositionSymbol(UIDocument UIDoc, XYZ ptOpening, ref XYZ ptOffset, ref FamilySymbol fs)
        {
            // The picked point replaces the offset; a null result means the pick was cancelled or
            // failed.
            ptOffset = PickPointXY(UIDoc, "选择开洞标注的位置", ptOpening);
            if (ptOffset == null)
            {
                return Result.Cancelled;
            }
            //选择后根据选择的方向生成符号族
            //根据标记的位置获得族名
            string strSymbolName = GetLabelSymbolName(ptOpening, ptOffset);
            fs = GetSymbol(UIDoc.Document, strSymbolName);
            if (fs == null)
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }
        
        //标注开洞表格
        private Result DimOpeningTable(ExternalCommandData cmdData, List<FilledRegion> lstFilledReg)
        {
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            List<Element> lstOpening = GetLstOpeningFromFilledReg(doc, lstFilledReg);
            if (lstOpening.Count < 1)
            {
                Controls.BelbeTec.Show("所选开洞标记中没有可标注的开洞。");
                return Result.Cancelled;
            }
            return DimOpeningTable(cmdData, lstOpening);
        }

        //获得填充区对应的开洞列表
        private List<Element> GetLstOpeningFromFilledReg(Document doc, List<FilledRegion> lstFilledReg)
        {
            List<Element> lstOpening = new List<Element>();
            foreach (FilledRegion filledreg in lstFilledReg)
            {
                //获得开洞ID
                int idValue = RevitOpeningTools.RevitOpeningUtils.GetInteger(filledreg, DbOpeningBase.guidOpening3D);
                if (idValue == 0)
                {
                    continue;
                }
                ElementId id = new ElementId(idValue);
                Element ele = doc.GetElementById(id);
                if (ele == null)
                {
                    continue;
                }
                if (!SetOpeningTagParameter(doc, ele))
                {
                    continue;
                }
                lstOpening.Add(ele);
            }
            // Openings are sorted by their discipline text, which fixes the numbering order;
            // OrderBy is stable, so ties keep the pick order.
            return lstOpening.OrderBy(ele => ele.GetParameter(DbOpeningBase.m_strSharedParaOpeningMajor).AsString()).ToList();
        }

        //创建表格
        private List<TableTools.Designer.CellInfo> CreateTable(List<Element> lstOpening, ref int iRows, ref int iCols)
        {
            // One header row plus one row per opening, e.g. 3 openings give 4 rows by 4 columns,
            // even if some openings later produce no cells.
            iRows = lstOpening.Count + 1;   //设置列名
            iCols = 4;
            List<TableTools.Designer.CellInfo> cellInfo = new List<TableTools.Designer.CellInfo>();
            // Each cell gets its row index twice and its column index twice, followed by the text.
            cellInfo.Add(new TableTools.Designer.CellInfo(0, 0, 0, 0, "序号", TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
            cellInfo.Add(new TableTools.Designer.CellInfo(0, 0, 1, 1, "规格", TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
            cellInfo.Add(new TableTools.Designer.CellInfo(0, 0, 2, 2, "标高", TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
            cellInfo.Add(new TableTools.Designer.CellInfo(0, 0, 3, 3, "备注", TableTools.Designer.CellInfo.CellInfoType.CIT_Text));

            string strValue = "", strSize = "", strElevation = "";
            string strOtherEle = "";            //专业
            for (int i = 1; i <= lstOpening.Count; i++)
            {
                //序号
                strValue = string.Format("{0}{1}", m_OpenHoleConfigData.DimPrefixItem, i);
                strSize = strElevation = strOtherEle = "";
                // Argument order matters: the first output is the discipline text, which goes in
                // the last column, then size and elevation.
                GetOpeningTagTextInfo(lstOpening[i - 1], ref strOtherEle, ref strSize, ref strElevation);
                // A row is written only if at least one of its three texts is non-empty, which
                // leaves that table row blank.
                if (!string.IsNullOrEmpty(strOtherEle) || !string.IsNullOrEmpty(strSize) || !string.IsNullOrEmpty(strElevation))
                {
                    cellInfo.Add(new TableTools.Designer.CellInfo(i, i, 0, 0, strValue, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                    cellInfo.Add(new TableTools.Designer.CellInfo(i, i, 1, 1, strSize, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                    cellInfo.Add(new TableTools.Designer.CellInfo(i, i, 2, 2, strElevation, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                    cellInfo.Add(new TableTools.Designer.CellInfo(i, i, 3, 3, strOtherEle, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                }
            }
            return cellInfo;
        }

        //获得开洞的标识信息
        private bool GetOpeningTagTextInfo(Element eOpening, ref string strOtherText, ref string strSize, ref string strElevationText)
        {
            bool bIsRect = false;
            try
            {
                // Non-family elements throw here, are treated as not rectangular, and so use the
                // circle elevation base.
                bIsRect = (eOpening as FamilyInstance).Symbol.Name.Contains("矩形洞");
            }
            catch { }
            //开洞标记基准
            ConfigDataOperate.EOpeningLevelBase eOpeningLevelBase = bIsRect ? m_OpenHoleConfigData.RectOpeningLevelBase : m_OpenHoleConfigData.CircleOpeningLevelBase;
            

            //获得专业
            Parameter param = eOpening.GetParameter(DbOpeningBase.m_strSharedParaOpeningMajor);
            if (param == null)
            {
                return false;
            }
            //获得开洞描述参数
            Parameter paramSize = eOpening.GetParameter(DbOpeningBase.m_strSharedParaOpeningSize);
            if (paramSize == null)
            {
                return false;
            }            
            //获得标高参数
            Parameter paramElevation = null;
            // Top and centre bases choose their own parameters; any other configured base falls
            // back to the bottom elevation.
            if (eOpeningLevelBase == ConfigDataOperate.EOpeningLevelBase.eLevelBaseTop)
            {
                paramElevation = eOpening.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevTop);
            }
            else if (eOpeningLevelBase == ConfigDataOperate.EOpeningLevelBase.eLevelBaseCenter)
            {
                paramElevation = eOpening.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevCenter);
            }
            else
            {
                paramElevation = eOpening.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevBottom);
            }

            if (paramElevation == null)
            {
                return false;
            }

            // Outputs are overwritten only for parameters that hold a value, so callers must
            // preset them, as CreateTable does.
            if (param.HasValue)
            {
                strOtherText = param.AsString();
            }
            if (paramSize.HasValue)
            {
                strSize = paramSize.AsString();
            }
            if (paramElevation.HasValue)
            {
                strElevationText = paramElevation.AsString();
            }
            return true;
        }

        //标注
        private void UpCreateOpeningLabel(Document doc, FamilySymbol fs, Element oOpening, XYZ ptOpening, XYZ ptOffset)
        {
            Transaction tran = new Transaction(doc);
            tran.Start("开洞标记-标注开洞标记");
            //激活符号
            UnifiedModified.ActivateFamilySymbol(fs);
            // The symbol is activated inside the same transaction, before the tag is created.
            IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(oOpening), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, ptOffset);
            if (tag != null)
            {
                tag.ChangeTypeId(new ElementId(fs.Id.IntegerValue));
                tag.HasLeader = true;
                tag.LeaderEndCondition = LeaderEndCondition.Free;
                tag.LeaderEnd = ptOpening;
                m_listTags.Add(tag);
            }
            tran.Commit();
        }

        //为指定的开洞标注
        private void UpCreateOpeningLabel(Document doc, FamilySymbol fs, Element oOpening, double dOffset)
        {            
            FamilyInstance fi = oOpening as FamilyInstance;
            if (fi.Host == null)
            {
                return;
            }
            XYZ ptOffset = ((oOpening.Location as LocationPoint).Point);
            TagOrientation tag_orient = TagOrientation.Horizontal;
            // The start value, the opening point with horizontal orientation, stays in place when
            // the host is a curved wall.
            RestoreOffsetPointAndTagOrientation(doc, oOpening, dOffset, ref tag_orient, ref ptOffset);
            Transaction tran = new Transaction(doc);
            tran.Start("开洞标记-标注开洞标记");
            //激活符号
            UnifiedModified.ActivateFamilySymbol(fs);
            IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(oOpening), false,
                TagMode.TM_ADDBY_CATEGORY, tag_orient, ptOffset);
            if (tag != null)
            {
                tag.ChangeTypeId(new ElementId(fs.Id.IntegerValue));
                m_listTags.Add(tag);
            }
            tran.Commit();
        }

        //还原偏移点和标记的方向
        private void RestoreOffsetPointAndTagOrientation(Document doc, Element eOpening, double dOffset, ref TagOrientation tag_orient, ref XYZ ptOffset)
        {
            Element oHost = (eOpening as FamilyInstance).Host;
            XYZ ptCenter = ((eOpening.Location as LocationPoint).Point);
            if (oHost is Wall)
            {
                Wall wall = oHost as Wall;
                Curve curve = ((wall as Element).Location as LocationCurve).Curve;   
                // For example dOffset 1 ft on a 0.6 ft wall gives 1.3 ft from the opening centre.
                double dOffsetEx = dOffset + 0.5 * wall.WallType.Width;
                if (curve.GetType() == typeof(Line))
                {
                    XYZ ptStartPoint = curve.GetHYEndPoint(0);
                    XYZ ptEndPoint = curve.GetHYEndPoint(1);
                    // A wall from (0,0) to (10,2) has dx 10 > dy 2, so it counts as horizontal and
                    // the tag goes 1.3 ft in +Y; steeper walls get a vertical tag 1.3 ft in -X.
                    if (Math.Abs(ptStartPoint.X-ptEndPoint.X) > Math.Abs(ptStartPoint.Y - ptEndPoint.Y))
                    {
                        tag_orient = TagOrientation.Horizontal;
                        ptOffset = ptCenter + XYZ.BasisY * dOffsetEx;
                        return;
                    }
                    tag_orient = TagOrientation.Vertical;
                    ptOffset = ptCenter - XYZ.BasisX * dOffsetEx;
                }
            }
            else
            {
                BoundingBoxXYZ boundingBox = (eOpening as FamilyInstance).get_BoundingBox(doc.ActiveView);
                double dOffsetEx = dOffset + 0.5 * (boundingBox.Max.Y - boundingBox.Min.Y);
                tag_orient = TagOrientation.Horizontal;
                ptOffset = ptCenter + XYZ.BasisY * dOffsetEx;
            }
        }

        //初始化已存在的开洞标注标签
        private void InitSymbols(Document doc)
        {
            //获得以前的标签
            m_listTags = new List<IndependentTag>();
            foreach (Element element in HYElementFilter.GetElementByClass(typeof(IndependentTag), doc))
            {
                IndependentTag tag = element as IndependentTag;
                if (tag == null)
                {
                    continue;
                }
                if (tag.TaggedLocalElementId != null)
                {
                    m_listTags.Add(tag);
                }
            }
        }

        //删除原来存在的开洞标记 
        private void DeleteOldOpeningDim(Document doc, ElementId idOpening)
        {
            //删除开洞标记
            Transaction tran = new Transaction(doc, "删除原来的开洞标记");
            tran.Start();
            // Removing an item shifts later items down, so i is stepped back to recheck the same
            // index.
            for (int i = 0; i < m_listTags.Count; i++)
            {
                IndependentTag tag = m_listTags[i];
                if (tag.TaggedLocalElementId == idOpening)
                {
                    doc.Delete(tag.Id);
                    m_listTags.Remove(tag);
                    i--;
                }
            }
            tran.Commit();
        }
        
        //拾取XY平面点，并删除十字辅助线
        private XYZ PickPointXY(UIDocument uiDoc, string strTopTF, XYZ ptReference)
        {
            List<ElementId> ids = new List<ElementId>();
            if (ptReference != null)
            {
                //绘制标记的辅助线
                ids = DrawCrossFlag(uiDoc, ptReference);
            }
            try
            {
                XYZ ptInput = uiDoc.Selection.PickPoint(strTopTF);
                //还原
                DeleteFlag(uiDoc, ids);
                // Only X and Y come from the pick; Z is taken from the reference point so the
                // label lies at the opening's height.
                return new XYZ(ptInput.X, ptInput.Y, ptReference.Z);
            }
            catch
            {
                DeleteFlag(uiDoc, ids);
            }
            return null;
        }

        //绘制十字架标记
        private List<ElementId> DrawCrossFlag(UIDocument UIDoc, XYZ ptPos)
        {
            // Draws two diagonal detail lines through ptPos, each spanning 200 mm either side in X
            // and Y, forming an X at Z 0.
            List<ElementId> listResult = new List<ElementId>();
            Transaction tran = new Transaction(UIDoc.Document);
            tran.Start("开洞标记-绘制十字架标记");
            try
            {
                double dLength = Assist.AssistFunc.mmToFeet(200);
                CurveArray curveArray = new CurveArray();
                XYZ ptTemp = new XYZ(ptPos.X - dLength, ptPos.Y + dLength, 0);
                XYZ ptCur = new XYZ(ptPos.X + dLength, ptPos.Y - dLength, 0);
                curveArray.Append(ptTemp.HYGetBound(ptCur));
                ptTemp = new XYZ(ptPos.X + dLength, ptPos.Y + dLength, 0);
                ptCur = new XYZ(ptPos.X - dLength, ptPos.Y - dLength, 0);
                curveArray.Append(ptTemp.HYGetBound(ptCur));
                View view = UIDoc.ActiveView;
                DetailCurveArray detailCurveArray = UIDoc.Document.Create.NewDetailCurveArray(view, curveArray);
                foreach (DetailCurve curve in detailCurveArray)
                {
                    if (m_graphicsStyleAux != null)
                    {
                        curve.LineStyle = m_graphicsStyleAux;
                    }
                    listResult.Add(curve.Id);
                }
                tran.Commit();
            }
            catch { tran.RollBack(); }
            return listResult;
        }

        //删除辅助线
        private void DeleteFlag(UIDocument UIDoc, List<ElementId> listTags)
        {
            // All given ids are deleted in one transaction; an empty list commits an empty
            // transaction.
            Transaction tran = new Transaction(UIDoc.Document, "开洞标记-删除辅助线");
            tran.Start();
            foreach (ElementId item in listTags)
            {
                UIDoc.Document.Delete(item);
            }
            tran.Commit();            
        }
        #endregion
    }
}
