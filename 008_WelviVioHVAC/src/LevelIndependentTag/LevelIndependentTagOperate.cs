using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelviVio.HVAC.LevelIndependentTag
{
    /// <summary>
    /// 独立管道标注绘制的逻辑类
    /// </summary>
    public class LevelIndependentTagOperate
    {
        /// <summary>
        /// 引线线型所属类别的编号
        /// </summary>
        private const int LeaderLineStyleCategoryId = -2000042;

        /// <summary>
        /// Set only by the command constructor; every pick goes through its Selection, so an
        /// instance built from a Document alone cannot run the picking steps.
        /// </summary>
        UIDocument uiDoc;
        Document doc;
        /// <summary>
        /// Leader geometry waiting to become detail curves: GroupAndDefineGroup fills it with one
        /// main line plus one tick per pipe, and each CreatePipeLevelLinesJin run replaces it with
        /// its resultLines; MarkLine draws whatever it holds at the moment it is called.
        /// </summary>
        List<Line> eLines;
        /// <summary>
        /// Every detail curve drawn in a pass is inserted here so CreateMarkGroup can put them all
        /// into one group; Execute's finally block empties it after each pass, whether the pass
        /// succeeded or not.
        /// </summary>
        ElementSet Eles;
        /// <summary>
        /// Tag type applied to every tag, real or temporary, through ChangeTypeId(sym.Id); Choice
        /// and MarkSinglePipe3D set it from TempTagType2 before any tag is made, and a null lookup
        /// result makes the later sym.Id access throw.
        /// </summary>
        FamilySymbol sym = null;
        List<Element> pileDetailGroup = null;
        /// <summary>
        /// The working anchor point. It starts as the pick point, the midpoint of the first framed
        /// pipe, or the second point of the two-point line, is then overwritten with TagLocation
        /// from CreatePipeLevelLinesJin, and NoMarkProperties and CreateDetailLine move it to pipe
        /// midpoints; tag positions, projections and interpolated elevations all read its current
        /// value.
        /// </summary>
        XYZ loca1;
        /// <summary>
        /// The pipe the single-pipe path tags; NoMarkPipeOffSet reads it for elevation
        /// interpolation and TempTagLocated2's projection branch reads its diameter, so it must be
        /// the pipe being tagged when those run.
        /// </summary>
        Element singlePipe = null;
        /// <summary>
        /// The outer transaction of the current step. Execute's finally block looks only at this
        /// field, so once DuctMarkSimplePlane has moved on to its second transaction, only that one
        /// can be rolled back; the first has committed by then.
        /// </summary>
        Transaction transaction;
        CommonFont Font;
        FrmLevelIndependentTag FormLevelIndTag;
        PipeLevelTagSet PipeLevelTag;
        ExternalCommandData commandData;
        /// <summary>
        /// Flattened, view-right-oriented line of a pipe, built by TransferPipeLocationToObmemex.
        /// Several methods overwrite it, and TempTagLocated2's projection branch and the multi-pipe
        /// CreatePipeLevelLinesJin read whichever pipe it was last set to.
        /// </summary>
        ObmeMex obmemex;
        PipeOffsetMarkSet PipeOffsetMark;
        /// <summary>
        /// Copied from CreatePipeLevelLinesJin after the user picks; its HorizontalVector and
        /// VerticalVector are the axes along which TempTagLocated2, CreateDetailLine, MarkToElement
        /// and DrawTagLines offset tags and lines.
        /// </summary>
        DirectionVector directionTube;
        /// <summary>
        /// Unit vector in plan from the first pipe's foot point toward loca1, set by
        /// GroupAndDefineGroup and handed to the multi-pipe CreatePipeLevelLinesJin as
        /// mutilDirection.
        /// </summary>
        XYZ mutiDirection;
        /// <summary>
        /// This and textOrVerticalScale are read only by DrawTagLines; with both at 1 that method
        /// lays lines out at their nominal millimetre sizes.
        /// </summary>
        double tagTextWidth = 1;
        double textOrVerticalScale = 1;
        /// <summary>
        /// Font.LeadDistance, treated as millimetres because it always passes through mmToFeet; it
        /// is also copied into MarkPipeLevelUtility.leadDistance and sets the gap between pipe and
        /// text and between stacked tags.
        /// </summary>
        private double distancToPipe;
        /// <summary>
        /// Groups of framed pipes built by NoMarkProperties, one inner list per group;
        /// PickPipesByRectangle clears it so groups from an earlier pass are not tagged again.
        /// </summary>
        private List<List<Element>> resultResidueElements = null;
        /// <summary>
        /// Integer ids of the framed pipes still to be grouped; LockElementIds fills it and
        /// NoMarkProperties removes ids until it is empty.
        /// </summary>
        List<int> residueElementIds;
        /// <summary>
        /// Measures tag text and applies alignment; only the command constructor creates it.
        /// </summary>
        MarkOperation markOpe;
        /// <summary>
        /// 模型标注宽度
        /// </summary>
        double tmpMarkWidth;
        /// <summary>
        /// 模型标注字高
        /// </summary>
        double tmpMarkTextHeight;
        /// <summary>
        /// 对齐方式
        /// </summary>
        string align = string.Empty;

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="Doc"></param>
        public LevelIndependentTagOperate(Document Doc)
        {
            // Only doc and the working collections are set here; uiDoc, commandData, the form,
            // Font and markOpe stay null, so this instance suits the public family lookups, which
            // read no field but doc, and not Execute or any picking step.
            eLines = new List<Line>();
            Eles = new ElementSet();
            pileDetailGroup = new List<Element>();
            resultResidueElements = new List<List<Element>>();
            doc = Doc;
            residueElementIds = new List<int>();
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="commandData">API外部命令传参</param>
        /// <param name="frmLevIndTag">窗体传参</param>
        public LevelIndependentTagOperate(ExternalCommandData commandData, FrmLevelIndependentTag frmLevIndTag)
        {
            eLines = new List<Line>();
            Eles = new ElementSet();
            pileDetailGroup = new List<Element>();
            resultResidueElements = new List<List<Element>>();

            this.commandData = commandData;
            this.FormLevelIndTag = frmLevIndTag;
            // The document is taken from the active UI document; scale, up and right directions
            // are still read from doc.ActiveView each time they are needed.
            uiDoc = this.commandData.Application.ActiveUIDocument;
            doc = uiDoc.Document;
            residueElementIds = new List<int>();
            markOpe = new MarkOperation();
            // Font holds the form's distances, ratios, precision and alignment that drive every
            // size computed below.
            this.Font = frmLevIndTag.CommomFont;
        }

        /// <summary>
        /// 独立管道标注执行方法
        /// </summary>
        /// <param name="isPlane">是否为平面图标注圈选</param>
        public void Execute(bool isPlane)
        {
            // Repeats placement until the user cancels. A cancel leaves only while the form's
            // ContorlProcess flag is true, and GetMarkOfTubeMarkSetting sets that flag at the
            // start of each pass; otherwise the form controls are reset and the loop goes on. Any
            // other exception is swallowed and a new pass begins.
            while (true)
            {
                try
                {
                    if (isPlane)
                    {//多管标注
                        DuctMarkSimplePlane();
                    }
                    else
                    {//单管标注
                        DuctMarkSinglePipeInPlan();
                    }
                    // Reached only when the whole pass finished; after an exception the finally
                    // block runs without this regeneration.
                    doc.Regenerate();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException ae)
                {
                    ae.ToString();
                    if (FormLevelIndTag.ContorlProcess)
                    {
                        return;
                    }
                    else
                    {
                        ContorlFormControlsDisable();
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                }
                finally
                {
                    // A transaction left Started or in Error by an exception is rolled back so the
                    // next pass can open a new one, since Revit allows one open transaction per
                    // document at a time. Committed transactions are left alone, and Eles is
                    // emptied so curves from this pass never join the next group.
                    if (transaction != null)
                    {
                        if (transaction.GetStatus() == TransactionStatus.Started || transaction.GetStatus() == TransactionStatus.Error)
                        {
                            transaction.RollBack();
                        }
                    }
                    Eles.Clear();
                }
            }
        }

        /// <summary>
        /// 独立管道标注精度设置
        /// </summary>
        private void MarkOperationSetPip()
        {
            // Opens a full Transaction of its own, so it can run only while no other transaction
            // is open on doc, for example not between Start and Commit of the shared transaction
            // field; the using block disposes it even if SetMarkAccuracy throws.
            using (Transaction transAcc = new Transaction(doc, ClsRevitMEPAPIIdVersion.strLevelIndependentTagTransaction))
            {
                transAcc.Start();
                markOpe.SetMarkAccuracy(doc, FormLevelIndTag.CommomFont.Presice);
                transAcc.Commit();
            }
        }

        /// <summary>
        /// 发生异常时，表单相关控件相关属性的设置
        /// </summary>
        private void ContorlFormControlsDisable()
        {
            // After the form disables its controls, the two placement options are either both
            // cleared, when either one is disabled, or, when both are enabled and neither is
            // checked, rdoOnLine is checked as the default.
            FormLevelIndTag.ContorlDisable();
            if (FormLevelIndTag.rdoOnLine.Enabled == false || FormLevelIndTag.rdoBelowLine.Enabled == false)
            {
                FormLevelIndTag.rdoOnLine.Checked = false;
                FormLevelIndTag.rdoBelowLine.Checked = false;
                return;
            }

            if (FormLevelIndTag.rdoOnLine.Checked == false && FormLevelIndTag.rdoBelowLine.Checked == false)
            {
                FormLevelIndTag.rdoOnLine.Checked = true;
            }
        }


        /// <summary>
        /// 单管标注操作
        /// </summary>
        private void DuctMarkSinglePipeInPlan()
        {
            // The transaction must be open before IndependentTageMarkInSide, whose SubTransaction
            // needs an enclosing transaction, and the pipe and pick point must be set before
            // MarkSinglePipe3D projects loca1 onto it. A cancel during the pick throws out of here
            // with the transaction still started, and Execute rolls it back.
            transaction = new Transaction(doc, ClsRevitMEPAPIIdVersion.strLevelIndependentTagTransaction);
            transaction.Start();
            GetMarkOfTubeMarkSetting();
            singlePipe = SinglePipeClick(out loca1);
            IndependentTageMarkInSide(new List<Element>() { singlePipe });
            // MarkSinglePipe3D chooses its own tag type and reads tmpMarkTextHeight as any earlier
            // measurement on this instance left it, zero before any measurement, since nothing in
            // this path measures text.
            MarkSinglePipe3D(Font.TubeDistance);
            transaction.Commit();
        }

        /// <summary>
        /// 多管标注操作
        /// </summary>
        private void DuctMarkSimplePlane()
        {
            // The first transaction reads settings, picks and sizes (Choice), creates the tags and
            // draws eLines as detail curves. Grouping runs in a second transaction only after the
            // first has committed, so the curves in Eles are committed elements when they are
            // grouped.
            transaction = new Transaction(doc, ClsRevitMEPAPIIdVersion.strLevelIndependentTagTransaction);
            transaction.Start();
            #region 获得标注的数据
            GetMarkOfTubeMarkSetting();
            #endregion
            #region 计算标注起点
            Choice();
            #endregion
            #region  对所选管道进行标注
            GroupAndResultMark();
            #endregion
            #region 创建引线
            // When the two-point path ran, DuctLineMarkClick has already drawn
            // GroupAndDefineGroup's lines; by now eLines holds the resultLines from
            // CreatePipeLevelLinesJin, so this call draws those as well.
            MarkLine();
            #endregion
            transaction.Commit();

            transaction = new Transaction(doc, ClsRevitMEPAPIIdVersion.strLevelIndependentTagTagAllMarkTransaction);
            transaction.Start();
            #region 将引线成组
            CreateMarkGroup();
            #endregion
            transaction.Commit();
        }

        /// <summary>
        /// 取得标注族类型并根据标注设置选择管道
        /// </summary>
        private void Choice()
        {
            // sym is set first because every later step that makes a tag, including the temporary
            // ones used to measure text, applies sym.Id. TagModel selects the single-pipe setup;
            // otherwise the multi-pipe selection runs.
            sym = TempTagType2(PipeOffsetMark.Content);
            if (PipeLevelTag.TagModel)
            {
                GetMarkOfTubeMarkSettingSigle();
                return;
            }
            DuctMarkSimpleModel();
        }

        /// <summary>
        /// 根据标注设置对话框的内容获得标注需要的信息
        /// </summary>
        private void GetMarkOfTubeMarkSetting()
        {
            // Re-read at the start of every pass, so each pass uses the form's settings as they
            // are at that moment; it also sets ContorlProcess, which decides whether a later
            // cancel ends Execute.
            PipeLevelTag = FormLevelIndTag.pipeLevTagSet;
            PipeOffsetMark = FormLevelIndTag.PipeOffsetMarkSetting;

            FormLevelIndTag.ContorlProcess = true;

            //观察的距离
            distancToPipe = Font.LeadDistance;
            //获取对齐方式
            align = Font.Align;
            //获取全局变量观察线距离
            MarkPipeLevelUtility.leadDistance = distancToPipe;
        }

        /// <summary>
        /// 单管标注时根据标注设置进行的一些参数的初始化操作
        /// </summary>
        private void GetMarkOfTubeMarkSettingSigle()
        {
            // This branch is taken only when both type and style are off. It pre-applies
            // parameters twice, around the obmemex computation, before the text is measured.
            if (PipeLevelTag.TagModel == true && PipeLevelTag.TagType == false && PipeLevelTag.TagStyle == false)
            {
                singlePipe = SinglePipeClick(out loca1);
                IndependentTageMarkInSide(new List<Element>() { singlePipe });
                // obmemex is taken from the picked pipe so that TempTagLocated2's projection
                // branch, used when type and style are both off, has a line to project loca1 onto.
                obmemex = TransferPipeLocationToObmemex(singlePipe);
                IndependentTageMarkInSide(new List<Element>() { singlePipe });
                string strinTag = SetInputTagText(new List<Element>() { singlePipe });
                // GetTagTextWidthAndHeight fills the two fields through ref; the longest tag text
                // is measured so the sizes fit every tag.
                markOpe.GetTagTextWidthAndHeight(strinTag, doc, ref tmpMarkWidth, ref tmpMarkTextHeight);
                //如果是2022或者2024版本文字的实际长度与所测量的存在误差因而添加相应的误差进行纠正
                if (RevitVersion.GetVersionNumber(doc) == Assist.RevitVersionFuncs.getVersion2022() || RevitVersion.GetVersionNumber(doc) == Assist.RevitVersionFuncs.getVersion2024())
                {
                    // On these two versions the measured width is replaced by an estimate:
                    // characters × text height × Font.FontGWRotia × 0.36. A 5-character text 3.5
                    // high with ratio 0.7 gives 5 × 3.5 × 0.7 × 0.36 = 4.41.
                    tmpMarkWidth = strinTag.Length * tmpMarkTextHeight * Font.FontGWRotia * 0.36;
                }
                // Sizes are rescaled to a scale-100 basis: width × 100 / scale, and height × 0.8 ×
                // 100 / scale. At scale 50 a width of 4.41 becomes 8.82 and a height of 3.5
                // becomes 0.8 × 3.5 × 2 = 5.6.
                tmpMarkWidth = (tmpMarkWidth * 100) / doc.ActiveView.Scale;
                tmpMarkTextHeight = (0.8 * tmpMarkTextHeight * 100) / doc.ActiveView.Scale;
            }
            else
            {
                LevelIndependentTageMarkPlane();
            }
        }

        /// <summary>
        /// 多管标注时选择管道并计算标注文字尺寸
        /// </summary>
        private void DuctMarkSimpleModel()
        {
            // TagStyle picks pipes with a drawn two-point line and lays out leaders with
            // CreatePipeLevelLinesJin; otherwise pipes are framed by a rectangle, no
            // CreatePipeLevelLinesJin runs, and loca1 ends at the first pipe's midpoint.
            if (PipeLevelTag.TagStyle == true)
            {
                DuctLineMarkClick();
                // An empty selection only shows a message and returns early, skipping text
                // measurement and leader layout.
                if (pileDetailGroup.Count < 1)
                {
                    BelbeTec.Show("请重新选择标注管道左右边界线！");
                    return;
                }
                LayoutMultiPipeTagLines();
            }
            else
            {
                pileDetailGroup = PickPipesByRectangle();
                if (pileDetailGroup.Count < 1)
                {
                    BelbeTec.Show("请重新选择标注管道左右边界线！");
                    return;
                }
                IndependentTageMarkInSide(pileDetailGroup);
                // The ids are recorded right after the parameters are written, before any tag
                // exists, so NoMarkProperties can later consume them group by group.
                residueElementIds = LockElementIds();
                // The first framed pipe becomes singlePipe and supplies obmemex, from which the
                // anchor point is derived.
                singlePipe = pileDetailGroup.ElementAt(0);
                obmemex = TransferPipeLocationToObmemex(pileDetailGroup.ElementAt(0));
                loca1 = (obmemex.StartPoint + obmemex.EndPoint) / 2;//获取直线的中点，方便后面标注与线的定位点
                string strinTag = SetInputTagText(pileDetailGroup);
                markOpe.GetTagTextWidthAndHeight(strinTag, doc, ref tmpMarkWidth, ref tmpMarkTextHeight);
                //如果是2022或者2024版本文字的实际长度与所测量的存在误差因而添加相应的误差进行纠正
                if (RevitVersion.GetVersionNumber(doc) == Assist.RevitVersionFuncs.getVersion2022() || RevitVersion.GetVersionNumber(doc) == Assist.RevitVersionFuncs.getVersion2024())
                {
                    tmpMarkWidth = strinTag.Length * tmpMarkTextHeight * Font.FontGWRotia * 0.36;
                }
                tmpMarkWidth = (tmpMarkWidth * 100) / doc.ActiveView.Scale;
                tmpMarkTextHeight = (0.8 * tmpMarkTextHeight * 100) / doc.ActiveView.Scale;
            }
        }

        /// <summary>
        /// 点选单根管道
        /// </summary>
        /// <param name="pickPoint">点选的位置</param>
        /// <returns>返回选中的管道</returns>
        private Element SinglePipeClick(out XYZ pickPoint)
        {
            // PickObject accepts only what PipeFilter allows; pressing Esc raises
            // OperationCanceledException, which propagates to Execute. GlobalPoint is where the
            // pick hit the element, and later code projects it onto the pipe's line.
            Reference reference = uiDoc.Selection.PickObject(ObjectType.Element, new PipeFilter(), "请选择管道");
            pickPoint = reference.GlobalPoint;
            return doc.GetElement(reference.ElementId);
        }

        /// <summary>
        /// 框选多根管道
        /// </summary>
        /// <returns>返回框选到的管道</returns>
        private List<Element> PickPipesByRectangle()
        {
            // Clears the previous pass's groups before selecting; an empty rectangle returns an
            // empty list.
            resultResidueElements.Clear();
            return uiDoc.Selection.PickElementsByRectangle(new PipeFilter(), "请框选管道").ToList();
        }

        /// <summary>
        /// 通过两点连线选择与之相交的管道并创建引线
        /// </summary>
        private void DuctLineMarkClick()
        {
            Selection selection = uiDoc.Selection;
            // The collector is scoped to the active view, and hidden pipes are skipped below, so
            // only pipes visible in the view are tested against the drawn line.
            FilteredElementCollector collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
            List<Element> viewPipes = collector.OfClass(typeof(Pipe)).ToElements().ToList();
            XYZ startPoint = selection.PickPoint("请指定第一点");
            XYZ endPoint;
            // The DrawLineJin lives only during the second pick and receives the first point as
            // its StartPoint before that pick starts.
            using (DrawLineJin lineJin = new DrawLineJin(uiDoc, null))
            {
                lineJin.StartPoint = startPoint;
                endPoint = selection.PickPoint("请指定第二点");
                lineJin.Dispose();
            }
            List<Element> crossPipes = new List<Element>();
            foreach (Element pipe in viewPipes)
            {
                if (!pipe.IsHidden(doc.ActiveView))
                {
                    LocationCurve location = pipe.Location as LocationCurve;
                    XYZ pipeStart = location.Curve.GetEndPoint(0);
                    XYZ pipeEnd = location.Curve.GetEndPoint(1);
                    // Each pipe's model end points are passed to the crossing test unchanged,
                    // without flattening.
                    if (BradaDor.IsLineSegmentCross(startPoint, endPoint, pipeStart, pipeEnd))
                    {
                        crossPipes.Add(pipe);
                    }
                }
            }
            // The second point becomes the anchor; SortDistance then orders the crossed pipes by
            // their plan distance from it, farthest first, so pileDetailGroup[0] is the pipe
            // farthest from where the line ended.
            loca1 = endPoint;
            pileDetailGroup = ConvertDic(SortDistance(crossPipes));
            if (pileDetailGroup.Count < 1)
            {
                return;
            }
            // GroupAndDefineGroup needs the sorted group and the anchor set above; its lines are
            // drawn at once, and LayoutMultiPipeTagLines later replaces eLines with the
            // CreatePipeLevelLinesJin result.
            eLines = GroupAndDefineGroup();
            MarkLine();
        }

        /// <summary>
        /// 单管标注的引线布置
        /// </summary>
        private void LevelIndependentTageMarkPlane()
        {
            // Same pick, parameter write and text measurement as the other single-pipe setup,
            // followed by a CreatePipeLevelLinesJin run in which the user places the tag.
            singlePipe = SinglePipeClick(out loca1);
            IndependentTageMarkInSide(new List<Element>() { singlePipe });
            string strinTag = SetInputTagText(new List<Element>() { singlePipe });
            markOpe.GetTagTextWidthAndHeight(strinTag, doc, ref tmpMarkWidth, ref tmpMarkTextHeight);
            //如果是2022或者2024版本文字的实际长度与所测量的存在误差因而添加相应的误差进行纠正
            if (RevitVersion.GetVersionNumber(doc) == Assist.RevitVersionFuncs.getVersion2022() || RevitVersion.GetVersionNumber(doc) == Assist.RevitVersionFuncs.getVersion2024())
            {
                tmpMarkWidth = strinTag.Length * tmpMarkTextHeight * Font.FontGWRotia * 0.36;
            }
            // lineLenght and fontHigtht use the width and height before they are rescaled below,
            // so these two statements must stay above the rescaling. At scale 100, a width of 4.41
            // with LeadRotia 1.2 gives 0.95 × 4.41 × 1.2 = 5.0274.
            MarkPipeLevelUtility.lineLenght = 0.95 * tmpMarkWidth * Font.LeadRotia * 100 / doc.ActiveView.Scale;
            MarkPipeLevelUtility.fontHigtht = (0.8 * tmpMarkTextHeight * 100) / doc.ActiveView.Scale;
            tmpMarkWidth = (tmpMarkWidth * 100) / doc.ActiveView.Scale;
            tmpMarkTextHeight = (0.8 * tmpMarkTextHeight * 100) / doc.ActiveView.Scale;
            obmemex = TransferPipeLocationToObmemex(singlePipe);
            using (CreatePipeLevelLinesJin pipeMarkJin = new CreatePipeLevelLinesJin(uiDoc, doc.ActiveView, obmemex, true, PipeLevelTag.TagType, PipeLevelTag.TagStyle))
            {
                // Half of the RBS_PIPE_DIAMETER_PARAM value, in Revit internal units (feet).
                pipeMarkJin.movingDistance = singlePipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble() / 2;
                pipeMarkJin.StartPoint = loca1;

                pipeMarkJin.selectedElements = new List<Element>() { singlePipe };

                string strPromptInfo = PipeLevelTag.TagStyle ? "指定管道尺寸平齐线条的位置！" : "选择下一个标记的位置！";
                // PickPoint blocks while pipeMarkJin is alive; the picked point itself is
                // discarded, and the results are read back from TagLocation, directionVector and
                // resultLines.
                this.uiDoc.Selection.PickPoint(strPromptInfo);//用户指定文字角度线的方向和距离

                loca1 = pipeMarkJin.TagLocation;
                directionTube = pipeMarkJin.directionVector;
                eLines = pipeMarkJin.resultLines;
                pipeMarkJin.Dispose();
            }
        }

        /// <summary>
        /// 多管标注的引线布置
        /// </summary>
        private void LayoutMultiPipeTagLines()
        {
            // Relies on state left by DuctLineMarkClick: pileDetailGroup sorted farthest first,
            // obmemex set to the first pipe by GroupAndDefineGroup, loca1 at the second picked
            // point, and mutiDirection. The sizing below repeats that of the single-pipe layout.
            IndependentTageMarkInSide(pileDetailGroup);
            string strinTag = SetInputTagText(pileDetailGroup);
            markOpe.GetTagTextWidthAndHeight(strinTag, doc, ref tmpMarkWidth, ref tmpMarkTextHeight);
            //如果是2022或者2024版本文字的实际长度与所测量的存在误差因而添加相应的误差进行纠正
            if (RevitVersion.GetVersionNumber(doc) == Assist.RevitVersionFuncs.getVersion2022() || RevitVersion.GetVersionNumber(doc) == Assist.RevitVersionFuncs.getVersion2024())
            {
                tmpMarkWidth = strinTag.Length * tmpMarkTextHeight * Font.FontGWRotia * 0.36;
            }
            // These static MarkPipeLevelUtility values are written before pipeMarkJin is
            // constructed, so they are in place while the user picks.
            MarkPipeLevelUtility.lineLenght = 0.95 * tmpMarkWidth * Font.LeadRotia * 100 / doc.ActiveView.Scale;
            MarkPipeLevelUtility.fontHigtht = (0.8 * tmpMarkTextHeight * 100) / doc.ActiveView.Scale;
            tmpMarkWidth = (tmpMarkWidth * 100) / doc.ActiveView.Scale;
            tmpMarkTextHeight = (0.8 * tmpMarkTextHeight * 100) / doc.ActiveView.Scale;
            using (CreatePipeLevelLinesJin pipeMarkJin = new CreatePipeLevelLinesJin(uiDoc, doc.ActiveView, obmemex, false, PipeLevelTag.TagType, PipeLevelTag.TagStyle))
            {
                pipeMarkJin.selectedElements = pileDetailGroup;
                pipeMarkJin.StartPoint = loca1;
                pipeMarkJin.mutilDirection = mutiDirection;
                this.uiDoc.Selection.PickPoint("指定管道尺寸平齐线条的位置！");
                loca1 = pipeMarkJin.TagLocation;
                directionTube = pipeMarkJin.directionVector;
                eLines = pipeMarkJin.resultLines;
                pipeMarkJin.Dispose();
            }
        }

        /// <summary>
        /// 根据引线集合创建详图线并设置线型
        /// </summary>
        private void MarkLine()
        {
            // Each line becomes a detail curve through the CreatHYDetailCurve extension and joins
            // Eles. Its style becomes the first line style whose GraphicsStyleCategory hash code
            // equals LeaderLineStyleCategoryId; when none matches, the curve keeps the style it
            // was created with. An empty eLines draws nothing.
            for (int i = 0; i < eLines.Count; i++)
            {
                DetailCurve detailCurve = doc.CreatHYDetailCurve(eLines.ElementAt(i));
                Eles.Insert(detailCurve);
                for (int j = 0; j < Assist.RevitVersionFuncs.LineStyles(doc, detailCurve).Size; j++)
                {
                    GraphicsStyle style = Assist.RevitVersionFuncs.LineStyles(doc, detailCurve)[j] as GraphicsStyle;
                    int categoryCode = LeaderLineStyleCategoryId;
                    if (style.GraphicsStyleCategory.GetHashCode() == categoryCode)
                    {
                        detailCurve.LineStyle = style;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 按数量和长度绘制标注横线
        /// </summary>
        /// <param name="lineCount">横线数量</param>
        /// <param name="lineLength">横线长度</param>
        private void DrawTagLines(int lineCount, double lineLength)
        {
            // Line i starts i steps from loca1 along VerticalVector, each step
            // mmToFeet(tagTextWidth × (400 + distancToPipe × 100)) × scale / 100, and runs
            // lineLength, scaled the same way, along HorizontalVector. With both factors at 1,
            // distancToPipe 2 and scale 100, the step is 600 mm; at scale 50 it is 300 mm.
            // directionTube must already be set.
            for (int i = 0; i < lineCount; i++)
            {
                XYZ lineStart = loca1 + i * AssistFunc.mmToFeet(tagTextWidth * (400 + distancToPipe * 100)) * directionTube.VerticalVector * (doc.ActiveView.Scale / 100d);
                XYZ lineEnd = lineStart + AssistFunc.mmToFeet(tagTextWidth * textOrVerticalScale * lineLength) * directionTube.HorizontalVector * (doc.ActiveView.Scale / 100d);
                DetailCurve detailCurve = doc.CreatHYDetailCurve(ObmeMexEx.HYGetBound(lineStart, lineEnd));
                Eles.Insert(detailCurve);
                for (int j = 0; j < Assist.RevitVersionFuncs.LineStyles(doc, detailCurve).Size; j++)
                {
                    GraphicsStyle style = Assist.RevitVersionFuncs.LineStyles(doc, detailCurve)[j] as GraphicsStyle;
                    int categoryCode = LeaderLineStyleCategoryId;
                    if (style.GraphicsStyleCategory.GetHashCode() == categoryCode)
                    {
                        detailCurve.LineStyle = style;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 将创建的引线成组
        /// </summary>
        private void CreateMarkGroup()
        {
            // Returns without creating a group when no curve was drawn; otherwise the new group
            // receives the same CommonMark info as the tags.
            if (Eles.Size < 1)
            {
                return;
            }
            AssociationMarkInfo.WriteMarkInfoToElement(Assist.RevitVersionFuncs.NewGroup(doc, Eles), MarkType.CommonMark);
        }

        /// <summary>
        /// 根据管道标注设置的结果进行标注
        /// </summary>
        private void GroupAndResultMark()
        {
            // Mirrors the branch taken in Choice: TagModel leads to the single-pipe tag, otherwise
            // to the per-pipe tags, so the state each branch reads has been prepared.
            if (PipeLevelTag.TagModel == true)
            {
                MarkToElement();
                return;
            }
            CreateDetailLine();
        }

        /// <summary>
        /// 多管标注信息的绘制
        /// </summary>
        private void CreateDetailLine()
        {
            int liCount = 0; //记录收集到几条管道
            //计算 单管模型是否有标高偏移数据，若有则显示标注值若无则不显示任何内容
            liCount = ElementTagText(pileDetailGroup);
            Autodesk.Revit.DB.Element prjElement = null;
            MarkOperation markUpExamine = new MarkOperation();
            #region 直接放置标注包括类型和样式是复合标识
            if (true == PipeLevelTag.TagType)
            {
                // Tags are stacked along VerticalVector: tag i sits at loca1 +
                // TempTagLocated2(...) + i × mmToFeet(tmpMarkTextHeight + 2 × distancToPipe) ×
                // scale / 100. With height 2.8, distancToPipe 2 and scale 100 the step is 6.8 mm,
                // so the third tag (i = 2) is 13.6 mm past the first.
                for (int i = 0; i < pileDetailGroup.Count; i++)
                {
                    prjElement = pileDetailGroup.ElementAt(i);  //管道
                    IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(prjElement), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal,
                    loca1 + TempTagLocated2(distancToPipe, liCount) + i * (AssistFunc.mmToFeet((tmpMarkTextHeight + distancToPipe * 2))) * directionTube.VerticalVector * (double)doc.ActiveView.Scale / 100);
                    tag.ChangeTypeId(sym.Id);
                    AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.CommonMark);
                    // Alignment runs only when MarkPipeLevelUtility.leaderLines holds exactly one
                    // line per pipe, pairing tag i with leader line i; with any other count the
                    // tags keep their computed positions.
                    if (MarkPipeLevelUtility.leaderLines.Count == pileDetailGroup.Count)
                    {
                        ObmeMex obmeMex = new ObmeMex(MarkPipeLevelUtility.leaderLines[i]);
                        markUpExamine.SetAlignStyle(tag, obmeMex, loca1, "在引线处");
                    }
                }
            }
            #endregion
            #region 仅标注样式
            if (false == PipeLevelTag.TagType && true == PipeLevelTag.TagStyle)
            {//主要是解决下面标注与上面标注部分标注相反的问题
                int flg = 0;
                // When VerticalVector points more than 90° away from the view's up direction, the
                // stack is shifted one step back (flg = −1) and then half a text height forward.
                // With a 6.8 mm step and height 2.8, tag 0 sits at −6.8 + 1.4 = −5.4 mm along
                // VerticalVector.
                if (directionTube.VerticalVector.AngleTo(doc.ActiveView.UpDirection) > Math.PI / 2)
                {
                    flg = -1;
                    for (int i = 0; i < pileDetailGroup.Count; i++)
                    {
                        prjElement = pileDetailGroup.ElementAt(i);  //管道
                        XYZ xyzTemp = loca1 + TempTagLocated2(distancToPipe, liCount) + (flg + i) * (AssistFunc.mmToFeet((tmpMarkTextHeight + distancToPipe * 2))) * directionTube.VerticalVector * (double)doc.ActiveView.Scale / 100
                            + AssistFunc.mmToFeet(tmpMarkTextHeight * 0.5) * directionTube.VerticalVector * (double)doc.ActiveView.Scale / 100;
                        IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pileDetailGroup.ElementAt(i)), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal,
                        xyzTemp);
                        tag.ChangeTypeId(sym.Id);
                        AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.CommonMark);
                        if (MarkPipeLevelUtility.leaderLines.Count == pileDetailGroup.Count)
                        {
                            ObmeMex obmeMex = new ObmeMex(MarkPipeLevelUtility.leaderLines[i]);
                            markUpExamine.SetAlignStyle(tag, obmeMex, loca1, "在引线处");
                        }
                    }
                }
                else
                {
                    // Here flg stays 0, so positions match the stack used when TagType is on.
                    for (int i = 0; i < pileDetailGroup.Count; i++)
                    {
                        prjElement = pileDetailGroup.ElementAt(i);  //管道
                        IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pileDetailGroup.ElementAt(i)), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal,
                        loca1 + TempTagLocated2(distancToPipe, liCount) + (flg + i) * (AssistFunc.mmToFeet((tmpMarkTextHeight + distancToPipe * 2))) * directionTube.VerticalVector * (double)doc.ActiveView.Scale / 100);
                        tag.ChangeTypeId(sym.Id);
                        AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.CommonMark);
                        if (MarkPipeLevelUtility.leaderLines.Count == pileDetailGroup.Count)
                        {
                            ObmeMex obmeMex = new ObmeMex(MarkPipeLevelUtility.leaderLines[i]);
                            markUpExamine.SetAlignStyle(tag, obmeMex, loca1, "在引线处");
                        }
                    }
                }
            }
            #endregion
            #region 仅仅标注类型
            if (false == PipeLevelTag.TagType && false == PipeLevelTag.TagStyle)
            {
                // With both options off, the framed pipes are split into groups by
                // NoMarkProperties, and each pipe is tagged beside its own line instead of being
                // stacked along a leader.
                NoMarkProperties();
                foreach (var singleLine in resultResidueElements)
                {
                    // Within a group, loca1 moves to the midpoint of the shortest pipe; among
                    // pipes of equal length the first keeps the anchor, because the test is
                    // strict.
                    double distance = double.MaxValue;
                    foreach (var currentElement in singleLine)
                    {
                        obmemex = TransferPipeLocationToObmemex(currentElement);
                        if (obmemex.Line.Length < distance)
                        {
                            distance = obmemex.Line.Length;
                            //让原点位置一开始移动到线的中点
                            loca1 = (obmemex.StartPoint + obmemex.EndPoint) / 2;
                        }
                    }
                    foreach (var currentElement in singleLine)
                    {
                        obmemex = TransferPipeLocationToObmemex(currentElement);
                        singlePipe = currentElement;
                        // These tags use TempTagLocated2's projection branch, which reads obmemex,
                        // loca1 and singlePipe. That is why all three are reassigned right
                        // before this point.
                        IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(currentElement), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal,
                        TempTagLocated2(Font.TubeDistance, 0));
                        tag.ChangeTypeId(sym.Id);
                        AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.CommonMark);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 单管标注
        /// </summary>
        private void MarkToElement()
        {
            // With type or style on, the tag is offset from loca1, the TagLocation from
            // CreatePipeLevelLinesJin; with both off it is placed beside the pipe by
            // TempTagLocated2's projection branch, with Font.TubeDistance as the gap.
            if (PipeLevelTag.TagType == true || PipeLevelTag.TagStyle == true)
            {
                int liCount = 0;
                IndependentTag tag = null;
                liCount = ElementTagText(new List<Element>() { singlePipe }); //计算 单管模型是否有标高偏移数据，若有则显示标注值若无则不显示任何内容
                XYZ temp = TempTagLocated2(distancToPipe, liCount);

                XYZ pointTag = loca1 + temp;
                // In style-only mode with VerticalVector more than 90° from up, the tag is pulled
                // back by mmToFeet(0.5 × height + 2 × distancToPipe) × scale / 100; height 2.8 and
                // distance 2 at scale 100 give 5.4 mm.
                if (false == PipeLevelTag.TagType && true == PipeLevelTag.TagStyle && directionTube.VerticalVector.AngleTo(doc.ActiveView.UpDirection) > Math.PI / 2)
                {
                    pointTag = pointTag - AssistFunc.mmToFeet(0.5 * tmpMarkTextHeight + distancToPipe * 2) * directionTube.VerticalVector * (double)doc.ActiveView.Scale / 100;
                }
                tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(singlePipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal,
                pointTag);
                tag.ChangeTypeId(sym.Id);
                AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.CommonMark);
                // Only the first leader line is used for alignment, and only when at least one
                // exists.
                if (tag != null)
                {
                    MarkOperation markUpExamine3 = new MarkOperation();
                    if (MarkPipeLevelUtility.leaderLines.Count > 0)
                    {
                        ObmeMex obmeMex = new ObmeMex(MarkPipeLevelUtility.leaderLines.First());
                        markUpExamine3.SetAlignStyle(tag, obmeMex, loca1, "在引线处");
                    }
                }
            }
            else
            {
                IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(singlePipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal,
                TempTagLocated2(Font.TubeDistance, 0));
                tag.ChangeTypeId(sym.Id);
                AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.CommonMark);
            }
        }

        /// <summary>
        /// 计算标注内容的最大长度
        /// </summary>
        /// <param name="pileDetailGroup">获得要标注的element的集合</param>
        /// <returns>返回标注内容的最大长度</returns>
        private int ElementTagText(List<Element> pileDetailGroup)
        {
            // Measures by creating a tag for each pipe at loca1 with type sym, reading its TagText
            // length and deleting it again, so an open transaction and sym are required; the text
            // reflects the parameters IndependentTageMarkInSide wrote. Returns the largest length,
            // 0 for an empty list.
            int longTwo = 0;
            for (int j = 0; j < pileDetailGroup.Count; j++)
            {
                IndependentTag tagtwo = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pileDetailGroup.ElementAt(j)), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal,
                loca1);
                tagtwo.ChangeTypeId(sym.Id);
                if (longTwo < tagtwo.TagText.Length)
                {
                    longTwo = tagtwo.TagText.Length;
                }
                doc.DeleteElement(tagtwo);
            }
            return longTwo;
        }

        /// <summary>
        /// 返回最长的标注内容
        /// </summary>
        /// <param name="pileDetailGroup">储存element的集合</param>
        /// <returns>返回标注内容</returns>
        private string SetInputTagText(List<Element> pileDetailGroup)
        {
            // Same temporary-tag approach, but returns the text itself; on equal lengths the first
            // pipe's text wins because the comparison is strict, and an empty list returns an
            // empty string. Texts of lengths 6, 8 and 8 return the second.
            int longOne = 0;
            string str = "";
            for (int j = 0; j < pileDetailGroup.Count; j++)
            {
                IndependentTag tagtwo = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pileDetailGroup.ElementAt(j)), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal,
                loca1);
                tagtwo.ChangeTypeId(sym.Id);
                if (longOne < tagtwo.TagText.Length)
                {
                    longOne = tagtwo.TagText.Length;
                    str = tagtwo.TagText;
                }
                doc.DeleteElement(tagtwo);
            }
            return str;
        }

        /// <summary>
        /// 计算标注文字相对于标注原点的偏移
        /// </summary>
        /// <param name="distance">模型线的距离</param>
        /// <param name="count">标注文字长度</param>
        /// <returns>返回点的位置</returns>
        private XYZ TempTagLocated2(double distance, int count)
        {
            // With type or style on, the result is an offset to add to loca1: along
            // HorizontalVector mmToFeet(tmpMarkWidth × LeadRotia / 2 − zhongjian × 40), along
            // VerticalVector mmToFeet(tmpMarkTextHeight / 4 + distance), both × scale / 100. At
            // scale 100, width 120, LeadRotia 1, height 2.8 and distance 2 give 20 mm and 2.7 mm;
            // if HorizontalVector points more than 90° from right, zhongjian is 0.5 and the first
            // part becomes 40 mm.
            double zhongjian;
            if (PipeLevelTag.TagType || PipeLevelTag.TagStyle)
            {
                zhongjian = 1;
                if (directionTube.HorizontalVector.AngleTo(doc.ActiveView.RightDirection) > Math.PI / 2)
                {
                    zhongjian = 0.5;
                }
                return AssistFunc.mmToFeet(tmpMarkWidth * Font.LeadRotia / 2 - zhongjian * 40) * directionTube.HorizontalVector * (double)doc.ActiveView.Scale / 100 + AssistFunc.mmToFeet(0.5 * this.tmpMarkTextHeight / 2 + distance) * directionTube.VerticalVector * (double)doc.ActiveView.Scale / 100;
            }
            else
            {
                // With both options off, the result is an absolute point, not an offset: loca1 is
                // projected onto obmemex, and the perpendicular from
                // BradaDor.GetVectorByHorizontal is flipped whenever stepping along it lowers Y,
                // so it never points toward −Y.
                XYZ projectionPoint = obmemex.GetProject(loca1);
                //定义管道平行于右方向偏移一段距离位置的点
                XYZ pipeHorRightNeedMovePoint = obmemex.EndPoint - obmemex.StartPoint;
                pipeHorRightNeedMovePoint = BradaDor.GetVectorByHorizontal(pipeHorRightNeedMovePoint.Normalize());

                if (projectionPoint.Y > (projectionPoint + pipeHorRightNeedMovePoint * 2).Y)
                {
                    pipeHorRightNeedMovePoint = -1 * pipeHorRightNeedMovePoint;
                }
                // Millimetres become feet through / 25.4 / 12 and are scaled by the plan scale /
                // 100; at Fine detail the pipe radius, already in feet, is added. Distance 2 and
                // height 2.8 give (2 + 0.7) / 304.8 ≈ 0.00886 ft at scale 100.
                double moveDis = doc.ActiveView.DetailLevel == Autodesk.Revit.DB.ViewDetailLevel.Fine ?
                (singlePipe as Autodesk.Revit.DB.Plumbing.Pipe).Diameter / 2 + ((distance + 0.5 * this.tmpMarkTextHeight / 2) / 12 / 25.4) * (BradaDor.GetViewPlanScale(doc) / 100d) : (distance + 0.5 * this.tmpMarkTextHeight / 2) / 12 / 25.4 * (BradaDor.GetViewPlanScale(doc) / 100d);
                if (!PipeLevelTag.tagLocation) //当勾选标记在下面时，移动的方向是向下面移动
                {
                    // Placing the tag on the other side adds a fixed extra amount, scaled the same
                    // way, and then moves against the perpendicular.
                    moveDis = moveDis + 0.09865824782951856 * (BradaDor.GetViewPlanScale(doc) / 100d);
                    return projectionPoint - moveDis * pipeHorRightNeedMovePoint;
                }
                else
                {
                    return projectionPoint + moveDis * pipeHorRightNeedMovePoint;
                }
            }
        }

        /// <summary>
        /// 每根引出线在平面图标注内容需要偏移的距离坐标
        /// </summary>
        /// <param name="xyz">标注原点坐标值</param>
        /// <param name="distance">标注需要偏移的距离</param>
        /// <returns>返回偏移后的坐标点</returns>
        private XYZ TempTagLocated3(XYZ xyz, int distance)
        {
            // Shifts xyz along HorizontalVector by 0.6 × |lineLenght − distance| / 2 mm × scale /
            // 100: backward for "默认中间", forward for "居中", and not at all for "在引线处" or any other
            // value. lineLenght 5 and distance 3 give 1, so the shift is 0.6 mm at scale 100.
            XYZ pp = XYZ.Zero;
            double distancefirst = Math.Abs((MarkPipeLevelUtility.lineLenght - distance) / 2);
            switch (align)
            {
                case "默认中间":
                    pp = xyz - 0.6 * directionTube.HorizontalVector * AssistFunc.mmToFeet(distancefirst) * (double)doc.ActiveView.Scale / 100;
                    break;
                case "居中":
                    pp = xyz + 0.6 * directionTube.HorizontalVector * AssistFunc.mmToFeet(distancefirst) * (double)doc.ActiveView.Scale / 100;
                    break;
                case "在引线处":
                    pp = xyz;
                    break;
                default:
                    pp = xyz;
                    break;
            }
            return pp;
        }

        /// <summary>
        /// 取得符合设定参数的标注族类型
        /// </summary>
        /// <param name="pipeorientation">标高标注内容设置</param>
        /// <returns>返回样板族名称的类型</returns>
        private FamilySymbol TempTagType2(string pipeorientation)
        {
            // Three settings choose among six families: Content "标准" or empty picks a SquareFrame
            // family, any other Content a RoundedFrame one; Suffix "标准" picks the 公式 family, any
            // other Suffix the 文字 one; for 公式 families a four-character Font.Presice picks the
            // 专用精度 variant. Empty Content, Suffix "标准" and a four-character Presice give
            // SquareFrame_ZH标高公式_默认专用精度.
            if (pipeorientation == "标准" || string.IsNullOrEmpty(pipeorientation))
            {
                if (PipeOffsetMark.Suffix.Equals("标准"))
                {
                    if (Font.Presice.Length != 4)
                    {
                        return GetFamilySymbolyByName("标注", "SquareFrame_ZH标高公式_默认");
                    }
                    else
                    {
                        return GetFamilySymbolyByName("标注", "SquareFrame_ZH标高公式_默认专用精度");
                    }
                }
                else
                {
                    return GetFamilySymbolyByName("标注", "SquareFrame_ZH标高文字_默认");
                }
            }
            else
            {
                if (PipeOffsetMark.Suffix.Equals("标准"))
                {
                    if (Font.Presice.Length != 4)
                    {
                        return GetFamilySymbolyByName("标注", "RoundedFrame_ZH标高公式_默认");
                    }
                    else
                    {
                        return GetFamilySymbolyByName("标注", "RoundedFrame_ZH标高公式_默认专用精度");
                    }
                }
                else
                {
                    return GetFamilySymbolyByName("标注", "RoundedFrame_ZH标高文字_默认");
                }
            }
        }

        /// <summary>
        /// 通过给类型名称、族名称字符串获得显示在族中的族类型
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="familyName">族名称</param>
        /// <returns>返回族类型</returns>
        public FamilySymbol GetFamilySymbolyByName(string typeName, string familyName)
        {
            // Returns the first loaded pipe tag type whose family name matches; only when none
            // exists is the file loaded from Product.FamilyLocation / version / typeName /
            // familyName.rfa inside a SubTransaction, so an outer transaction must be open.
            // Exceptions are swallowed, an uncommitted sub-transaction is rolled back, and null is
            // returned when nothing was found or loaded.
            FamilySymbol symbol = null;
            string fsName = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), typeName, familyName + ".rfa");
            Family family = null;
            SubTransaction transaction = null;

            try
            {
                List<Element> listSymbol = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_PipeTags).ToList();

                foreach (Element e in listSymbol)
                {
                    // The family is found by its name (the callers give it without ".rfa"; its file,
                    // loaded below when it is missing, is the name and ".rfa").
                    if ((e as FamilySymbol).Family.Name == familyName)
                    {
                        return symbol = e as FamilySymbol;
                    }
                }
                transaction = new SubTransaction(doc);
                transaction.Start();
                doc.LoadFamily(fsName, out family);
                transaction.Commit();
            }
            catch (Exception e)
            {
                e.ToString();
            }
            finally
            {
                if (transaction != null && transaction.GetStatus() != TransactionStatus.Committed)
                {
                    transaction.RollBack();
                }
            }
            if (family != null)
            {
                // Takes the first type the loaded family yields; a family without types leaves
                // symbol null.
                foreach (FamilySymbol proto in family.GetSymbols())
                {
                    symbol = proto;
                    break;
                }
            }
            return symbol;
        }

        /// <summary>
        /// 通过给类型名称、族名称和族类型名称字符串获得显示在族中的族类型
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="familyName">族名称</param>
        /// <param name="symbolName">符号名称</param>
        /// <returns>返回族类型</returns>
        public FamilySymbol GetFamilySymbolyByName(string typeName, string familyName, string symbolName)
        {
            FamilySymbol symbol = null;
            // Here familyName includes its file extension: the path uses it as given, and family
            // comparisons use the part before the first '.', so it must contain a '.'. Type names
            // are compared after both sides replace "管道标注公式" with "公式" and "精度标注文字" with "文字", so
            // either spelling finds the same type. Loading uses DefaultFamilyLoadOptions.
            string fsName = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), typeName, familyName);
            Family family = null;
            SubTransaction transaction = null;

            try
            {
                List<Element> listSymbol = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_PipeTags).ToList();

                foreach (Element e in listSymbol)
                {
                    if ((e as FamilySymbol).Family.Name == familyName.Substring(0, familyName.IndexOf('.')))
                    {
                        if ((e as FamilySymbol).Name.Replace("管道标注公式", "公式").Replace("精度标注文字", "文字") == symbolName.Replace("管道标注公式", "公式").Replace("精度标注文字", "文字"))
                        {
                            return symbol = e as FamilySymbol;
                        }
                    }
                }
                transaction = new SubTransaction(doc);
                transaction.Start();
                doc.LoadFamily(fsName, new FamilyLoadOptionsSupport.DefaultFamilyLoadOptions(), out family);
                transaction.Commit();
            }
            catch (Exception e)
            {
                e.ToString();
            }
            finally
            {
                if (transaction != null && transaction.GetStatus() != TransactionStatus.Committed)
                {
                    transaction.RollBack();
                }
            }
            // After a load, the type is chosen by the same family and normalized type-name test;
            // when none matches, null is returned even though the family is now loaded.
            if (family != null)
            {
                foreach (FamilySymbol proto in family.GetSymbols())
                {
                    if (proto.Family.Name == familyName.Substring(0, familyName.IndexOf('.')) && proto.Name.Replace("管道标注公式", "公式").Replace("精度标注文字", "文字") == symbolName.Replace("管道标注公式", "公式").Replace("精度标注文字", "文字"))
                    {
                        symbol = proto;
                        break;
                    }
                }
            }
            return symbol;
        }

        /// <summary>
        /// 通过给类型名称、族名称和族类型名称字符串获得显示在族中的族类型
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="familyName">族名称</param>
        /// <param name="symbolName">符号名称</param>
        /// <param name="isSplit">是否拆分标高</param>
        /// <returns>返回族类型</returns>
        public FamilySymbol GetDuctTagByName(string typeName, string familyName, string symbolName, bool isSplit = false)
        {
            // With isSplit, four 标高 family names and "RoundedFrame_ZH标高文字_默认" are swapped for
            // 中心线圆管 families; without isSplit the name is kept. "RoundedFrame_ZH标高文字_默认" with
            // isSplit becomes "RounedFrame_ZH中心线圆管文字". The resulting name drives both the file
            // path and the family-name match.
            FamilySymbol symbol = null;
            if (familyName == "SquareFrame_ZH标高公式" & isSplit)
            {
                familyName = "SquareFrame_ZH中心线圆管公式";
            }
            else if (familyName == "RoundedFrame_ZH标高公式" & isSplit)
            {
                familyName = "RounedFrame_ZH中心线圆管公式";
            }
            else if (familyName == "SquareFrame_ZH标高文字" & isSplit)
            {
                familyName = "SquareFrame_ZH中心线圆管文字";
            }
            else if (familyName == "RoundedFrame_ZH标高文字" & isSplit)
            {
                familyName = "RounedFrame_ZH中心线圆管文字";
            }
            else if (familyName == "RoundedFrame_ZH标高文字_默认" & isSplit)
            {
                familyName = "RounedFrame_ZH中心线圆管文字";
            }
            string fsName = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), typeName, familyName + ".rfa");
            Family family = null;
            SubTransaction transaction = null;

            try
            {
                // Searches duct tag types rather than pipe tag types and needs an exact match of
                // both family name and type name; loading, rollback and the null result follow the
                // other lookups.
                List<Element> listSymbol = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctTags).ToList();

                foreach (Element e in listSymbol)
                {
                    if ((e as FamilySymbol).Family.Name == familyName)
                    {
                        if ((e as FamilySymbol).Name == symbolName)
                        {
                            return symbol = e as FamilySymbol;
                        }
                    }
                }
                transaction = new SubTransaction(doc);
                transaction.Start();
                doc.LoadFamily(fsName, out family);
                transaction.Commit();
            }
            catch (Exception e)
            {
                e.ToString();
            }
            finally
            {
                if (transaction != null && transaction.GetStatus() != TransactionStatus.Committed)
                {
                    transaction.RollBack();
                }
            }
            if (family != null)
            {
                foreach (FamilySymbol proto in family.GetSymbols())
                {
                    if (proto.Family.Name == familyName)
                    {
                        if (proto.Name == symbolName)
                        {
                            symbol = proto;
                            break;
                        }
                    }
                }
            }
            return symbol;
        }

        /// <summary>
        /// 根据传入的element获得一个有方向的线
        /// </summary>
        /// <param name="singlePipe">单一类型的管道</param>
        /// <returns>返回带方向的管道线</returns>
        private ObmeMex TransferPipeLocationToObmemex(Element singlePipe)
        {
            // Drops Z from both end points and orders them so the direction lies within 90° of the
            // view's right direction; exactly 90° keeps the model order. With right = (1,0,0), a
            // pipe from (10,0) to (0,0) has direction (−10,0), at 180°, so the result runs from
            // (0,0) to (10,0).
            LocationCurve location = singlePipe.Location as LocationCurve;
            XYZ start = location.Curve.GetEndPoint(0);
            XYZ end = location.Curve.GetEndPoint(1);
            XYZ startPoint = new XYZ(start.X, start.Y, 0);
            XYZ endPoint = new XYZ(end.X, end.Y, 0);
            ObmeMex obmemex;
            if ((endPoint - startPoint).AngleTo(doc.ActiveView.RightDirection) <= Math.PI / 2)
            {
                obmemex = new ObmeMex(startPoint, endPoint);
            }
            else
            {
                obmemex = new ObmeMex(endPoint, startPoint);
            }
            return obmemex;
        }

        /// <summary>
        /// 将管道按与标注原点的距离由远到近排序
        /// </summary>
        /// <param name="singlePipes">单管储存集合</param>
        /// <returns>按照距离由大到小顺序排列好的集合</returns>
        private Dictionary<Element, double> SortDistance(List<Element> singlePipes)
        {
            // Distance is measured in plan from the flattened loca1 to its foot on each pipe's
            // unbounded line, then entries are ordered largest first: distances 3, 1 and 2 give
            // the order 3, 2, 1. A pipe whose line passes through loca1 yields two coincident
            // points, which Line.CreateBound rejects with an exception.
            Dictionary<Element, double> ds = new Dictionary<Element, double>();
            XYZ point = new XYZ(loca1.X, loca1.Y, 0);
            foreach (var pipe in singlePipes)
            {
                ObmeMex obmeMex = TransferPipeLocationToObmemex(pipe);
                obmeMex.MakeUnBound();
                XYZ pointProjection = obmeMex.GetProject(point);
                double dis = Line.CreateBound(point, pointProjection).Length;
                ds.Add(pipe, dis);
            }
            return ds.OrderByDescending(e => e.Value).ToDictionary(e => e.Key, e => e.Value);
        }

        /// <summary>
        /// 将符合距离大小的element元素放到一个新集合里
        /// </summary>
        /// <param name="ds">获得按距离大小排好序的dictionary集合</param>
        /// <returns>最终返回为边界管道的集合</returns>
        private List<Element> ConvertDic(Dictionary<Element, double> ds)
        {
            // Keeps only the keys, in the dictionary's enumeration order, which callers use as the
            // farthest-first order from SortDistance.
            List<Element> result = new List<Element>();
            foreach (KeyValuePair<Element, double> kvp in ds)
            {
                result.Add(kvp.Key);
            }
            return result;
        }

        /// <summary>
        /// 计算多管标注的引线
        /// </summary>
        /// <returns>返回引线集合</returns>
        private List<Line> GroupAndDefineGroup()
        {
            //存储所有的引线
            List<Line> eLines = new List<Line>();
            // The first pipe, farthest from loca1, fixes the main leader: loca1 is projected onto
            // its unbounded line, and the leader runs in plan from 200 mm × scale / 100 beyond
            // that foot on the far side back to loca1. At scale 100 it overshoots the far pipe by
            // 200 mm; at scale 50 by 100 mm.
            obmemex = TransferPipeLocationToObmemex(pileDetailGroup.ElementAt(0));
            obmemex.MakeUnBound();
            XYZ pProtect = obmemex.GetProject(loca1);
            XYZ S = pProtect - (loca1 - pProtect).Normalize() * AssistFunc.mmToFeet(200) * (double)doc.ActiveView.Scale / 100;
            Line hX = ObmeMexEx.HYGetBound(new XYZ(S.X, S.Y, 0), new XYZ(loca1.X, loca1.Y, 0));
            XYZ prin = (new XYZ(obmemex.EndPoint.X, obmemex.EndPoint.Y, 0) - new XYZ(obmemex.StartPoint.X, obmemex.StartPoint.Y, 0)).Normalize();
            XYZ tep = new XYZ(loca1.X, loca1.Y, 0) - new XYZ(pProtect.X, pProtect.Y, 0);
            tep = tep.Normalize();
            mutiDirection = tep;
            eLines.Add(hX); //添加第一根直线

            XYZ dirTemp;
            // Ticks slant between pipe and leader direction: pipe direction minus the leader
            // direction when the leader is within 90° of up, plus it otherwise. With the pipe
            // along (1,0,0) and the leader (0,1,0), dirTemp is (1,−1,0) normalized, a 45° tick.
            if (tep.AngleTo(doc.ActiveView.UpDirection) < Math.PI / 2)
            {
                dirTemp = (prin - tep).Normalize();
            }
            else
            {
                dirTemp = (prin + tep).Normalize();
            }
            // Each pipe gets a tick 300 mm × scale / 100 long, centred where its unbounded line
            // meets the main leader by IntersectionPoint; the result holds the main line first,
            // then one tick per pipe in group order.
            foreach (var item in pileDetailGroup)
            {
                ObmeMex obmemex1 = TransferPipeLocationToObmemex(item);
                obmemex1.MakeUnBound();
                XYZ pp = obmemex1.IntersectionPoint(hX);
                eLines.Add(Line.CreateBound(pp - (AssistFunc.mmToFeet(150)) * (double)doc.ActiveView.Scale / 100 * dirTemp, pp + (AssistFunc.mmToFeet(150)) * (double)doc.ActiveView.Scale / 100 * dirTemp));//添加相交直线
            }
            return eLines;
        }

        /// <summary>
        /// 绘制标注前对管道的标注参数进行设置
        /// </summary>
        /// <param name="eles">要设置的element元素</param>
        private void IndependentTageMarkInSide(List<Element> eles)
        {
            // All parameter writes share one SubTransaction, so an outer Transaction must already
            // be open. For each pipe the prefix is written first, then the unit, then the
            // elevation step chosen by Content, which may overwrite "EL值" again.
            using (SubTransaction tran = new SubTransaction(doc))
            {
                tran.Start();
                foreach (Element item in eles)
                {
                    AntiCodePath(item);//置前缀
                    TitleTopUnit(item);//置后缀
                    if (PipeOffsetMark.Content == "标准" || string.IsNullOrEmpty(PipeOffsetMark.Content))
                    {
                        NoMarkPipeOffSet(item);//标注精度设置
                    }
                    else
                    {
                        MarkPipeOffset(item);
                    }
                }
                tran.Commit();
            }
        }

        /// <summary>
        /// 对文字做前缀的设置
        /// </summary>
        /// <param name="item">document下的element元素</param>
        private void AntiCodePath(Element item)
        {
            // Any Prefix containing "EL" is written as "EL " with a trailing space; any other
            // prefix is written unchanged, so "ELEV" becomes "EL ".
            if (PipeOffsetMark.Prefix.Contains("EL"))
            {
                item.GetParameter("EL值").Set("EL ");
            }
            else
            {
                item.GetParameter("EL值").Set(PipeOffsetMark.Prefix);
            }
        }

        /// <summary>
        /// 对文字做单位的设置
        /// </summary>
        /// <param name="item">document下的element元素</param>
        private void TitleTopUnit(Element item)
        {
            // The unit is written only when UnitVisible is "显示单位"; otherwise "单位" keeps whatever
            // value the pipe already had.
            if (PipeOffsetMark.UnitVisible == "显示单位")
            {
                item.GetParameter("单位").Set(PipeOffsetMark.Suffix);
            }
        }

        /// <summary>
        /// 标高精度设置
        /// </summary>
        /// <param name="item">element元素</param>
        private void NoMarkPipeOffSet(Element item)
        {
            // Default elevation is the reference level's elevation plus the pipe's LevelOffset, in
            // internal units.
            double levelPipe = (item as Autodesk.Revit.DB.Plumbing.Pipe).ReferenceLevel.GetParameter(BuiltInParameter.LEVEL_ELEV).AsDouble();
            double offsetPipe = (item as MEPCurve).LevelOffset;
            double Offset = levelPipe + offsetPipe;
            // For a single-pipe tag the elevation is interpolated at the point on singlePipe
            // nearest loca1: level + start offset + (distance from start / length) × (end offset −
            // start offset). Offsets 3 and 5 on a 10-long pipe, at 4 from the start, give level +
            // 3.8. At the start point this is skipped, which also avoids building a zero-length
            // line.
            if (PipeLevelTag.TagModel)
            {
                double OffsetStart = item.GetParameter(BuiltInParameter.RBS_START_OFFSET_PARAM).AsDouble();
                double OffsetEnd = item.GetParameter(BuiltInParameter.RBS_END_OFFSET_PARAM).AsDouble();
                ObmeMex l1 = new ObmeMex((singlePipe.Location as LocationCurve).Curve.GetEndPoint(0), (singlePipe.Location as LocationCurve).Curve.GetEndPoint(1));
                XYZ point = l1.GetProject(loca1);
                if (point.IsAlmostEqualTo(l1.StartPoint, 0.00001) == false)
                {
                    Line l2 = Line.CreateBound(l1.StartPoint, point);
                    Offset = levelPipe + OffsetStart + l2.Length / l1.Line.Length * (OffsetEnd - OffsetStart);
                }
                else
                {
                    Offset = levelPipe + OffsetStart;
                }
            }
            // The value goes into "标准" only when that parameter exists and is writable; a missing
            // or read-only parameter is skipped without error.
            Parameter element = item.GetParameter("标准");
            if (element != null)
            {
                if (!element.IsReadOnly)
                {
                    element.Set(Offset);
                }
            }
            // Whatever the sign of Offset after rounding to seven places, "EL值" ends as "EL ",
            // replacing the prefix AntiCodePath just wrote.
            if (Math.Abs(Math.Round(Offset, 7)) <= 0.0000001)
            {
                item.GetParameter("EL值").Set("EL ");
            }
            if (Math.Round(Offset, 7) > 0.0000001)
            {
                item.GetParameter("EL值").Set("EL ");
            }
            if (Math.Round(Offset, 7) < -0.0000001)
            {
                item.GetParameter("EL值").Set("EL ");
            }
        }

        /// <summary>
        /// 标高文字标注设置
        /// </summary>
        /// <param name="item">传入的element</param>
        private void MarkPipeOffset(Element item)
        {
            // Uses LevelOffset alone, rounded to seven places. Near zero, "EL" is appended to the
            // current "EL值"; when positive, ".EL" is appended unless the value is blank, in which
            // case it is written back unchanged; when negative, the AntiCodePath value stays. With
            // prefix "H": zero gives "HEL", positive gives "H.EL".
            double t = (item as MEPCurve).LevelOffset;
            if (Math.Abs(Math.Round(t, 7)) <= 0.0000001)
            {
                item.GetParameter("EL值").Set(item.GetParameter("EL值").AsString() + "EL");
            }
            if (Math.Round(t, 7) > 0.0000001)
            {
                if (string.IsNullOrEmpty(item.GetParameter("EL值").AsString().Trim()))
                {
                    item.GetParameter("EL值").Set(item.GetParameter("EL值").AsString());
                }
                else
                {
                    item.GetParameter("EL值").Set(item.GetParameter("EL值").AsString() + ".EL");
                }
            }
        }

        /// <summary>
        /// 单管时标注功能实现
        /// </summary>
        /// <param name="distancToPipe">管道和标注信息的距离</param>
        /// <returns>返回标注的信息</returns>
        public IndependentTag MarkSinglePipe3D(double distancToPipe)
        {
            try
            {
                // Chooses the tag type itself, so it runs without Choice; it needs singlePipe and
                // loca1 set and an open transaction.
                sym = TempTagType2(PipeOffsetMark.Content);
                //Find the location of the connector on the curve-based element least equal to the input point (use project on to curve method)
                LocationCurve crv = singlePipe.Location as LocationCurve;
                // loca1 is projected onto the pipe's own curve in 3D; the perpendicular is then
                // built and flipped toward non-negative Y, as in TempTagLocated2.
                XYZ ptProject = crv.Curve.Project(loca1).XYZPoint;
                //定义管道平行于右方向偏移一段距离位置的点
                XYZ pipeHorRightNeedMovePoint = crv.Curve.GetHYEndPoint(1) - crv.Curve.GetHYEndPoint(0);
                pipeHorRightNeedMovePoint = BradaDor.GetVectorByHorizontal(pipeHorRightNeedMovePoint.Normalize());

                if (ptProject.Y > (ptProject + pipeHorRightNeedMovePoint * 2).Y)
                {
                    pipeHorRightNeedMovePoint = -1 * pipeHorRightNeedMovePoint;
                }

                // The plan offset is distancToPipe + 200 + half the text height, in millimetres,
                // converted to feet and scaled by the plan scale / 100; Fine detail adds the
                // radius. distancToPipe 3 and height 2.8 at scale 100 give 204.4 / 304.8 ≈ 0.671
                // ft.
                double moveDis = (doc.ActiveView.DetailLevel == ViewDetailLevel.Fine) ?
                (singlePipe as Autodesk.Revit.DB.Plumbing.Pipe).Diameter / 2 + ((distancToPipe + 200 + this.tmpMarkTextHeight / 2) / 12 / 25.4) * (BradaDor.GetViewPlanScale(doc) / 100d) : (distancToPipe + 200 + this.tmpMarkTextHeight / 2) / 12 / 25.4 * (BradaDor.GetViewPlanScale(doc) / 100d);
                XYZ r2 = null;
                #region 确定标注的位置
                // In section views the tag moves along Z instead, scaled by the view's own Scale,
                // and the radius is not added at either detail level.
                if (doc.ActiveView.ViewType == ViewType.Section)//如果是剖面图
                {
                    if (PipeLevelTag.tagLocation) //当勾选标记在上面时，移动的方向是向上面移动
                    {
                        r2 = doc.ActiveView.DetailLevel == ViewDetailLevel.Fine
                            ? new XYZ(ptProject.X, ptProject.Y, ptProject.Z + ((distancToPipe + 200 + this.tmpMarkTextHeight / 2) / 12 / 25.4) * doc.ActiveView.Scale / 100)
                            : new XYZ(ptProject.X, ptProject.Y, ptProject.Z + (distancToPipe + 200 + this.tmpMarkTextHeight / 2) / 12 / 25.4 * doc.ActiveView.Scale / 100);
                    }
                    else //当勾选标记在下面时，移动的方向是向下面移动
                    {
                        r2 = doc.ActiveView.DetailLevel == ViewDetailLevel.Fine
                            ? new XYZ(ptProject.X, ptProject.Y, ptProject.Z - ((distancToPipe + 200 + this.tmpMarkTextHeight / 2) / 12 / 25.4) * doc.ActiveView.Scale / 100)
                            : new XYZ(ptProject.X, ptProject.Y, ptProject.Z - (distancToPipe + 200 + this.tmpMarkTextHeight / 2) / 12 / 25.4 * doc.ActiveView.Scale / 100);
                    }
                }
                else//不是剖面图时
                {
                    if (PipeLevelTag.tagLocation) //当勾选标记在上面时，移动的方向是向上面移动
                    {
                        r2 = ptProject + moveDis * pipeHorRightNeedMovePoint;
                    }
                    else //当勾选标记在下面时，移动的方向是向下面移动
                    {
                        r2 = ptProject - moveDis * pipeHorRightNeedMovePoint;
                    }

                }
                #endregion
                IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(singlePipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, r2);
                tag.ChangeTypeId(sym.Id);
                AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.CommonMark);
                return tag;
            }
            catch (Exception ae)
            {
                // The exception is rethrown, so a failure reaches Execute, which rolls back the
                // transaction still open.
                ae.ToString();
                throw;
            }
        }


        /// <summary>
        /// 锁定不参与标注信息的element
        /// </summary>
        private void LockElement()
        {
        }

        /// <summary>
        /// 锁对象元素id
        /// </summary>
        /// <returns>返回锁对象元素的集合</returns>
        private List<int> LockElementIds()
        {
            // Ids are collected in group order as IntegerValue; NoMarkProperties turns them back
            // into ElementIds.
            List<int> ElementLockIds = new List<int>();
            foreach (Element item in pileDetailGroup)
            {
                ElementLockIds.Add(item.Id.IntegerValue);
            }
            return ElementLockIds;
        }

        /// <summary>
        /// 将剩余管道按共线分组
        /// </summary>
        private void NoMarkProperties()
        {
            // Recursive grouping that consumes residueElementIds: each call takes the first
            // remaining pipe as reference, gathers the remaining pipes parallel or antiparallel to
            // it, itself included, and the recursion ends when the list is empty. It overwrites
            // loca1 and obmemex as it goes.
            if (residueElementIds.Count == 0)
            {
                return;
            }
            Element item = doc.GetElement(new ElementId(residueElementIds.ElementAt(0)));
            List<Element> siglePehsMarkProp = new List<Element>();
            Line currentZhuGuan = ((item as Autodesk.Revit.DB.Plumbing.Pipe).Location as LocationCurve).Curve as Line;
            foreach (var residueElementId in residueElementIds)
            {
                Autodesk.Revit.DB.Plumbing.Pipe otherPehs = doc.GetElement(new ElementId(residueElementId)) as Autodesk.Revit.DB.Plumbing.Pipe;
                Line otherZhuGuan = ((otherPehs as Autodesk.Revit.DB.Plumbing.Pipe).Location as LocationCurve).Curve as Line;
                if (currentZhuGuan.Direction.IsAlmostEqualTo(otherZhuGuan.Direction) || currentZhuGuan.Direction.IsAlmostEqualTo(-otherZhuGuan.Direction))
                {
                    siglePehsMarkProp.Add(otherPehs);
                }
            }
            // loca1 moves to the midpoint of the shortest parallel pipe; because the test is <=, a
            // later pipe of equal length takes the anchor.
            double distance = double.MaxValue;
            foreach (var currentElement in siglePehsMarkProp)
            {
                obmemex = TransferPipeLocationToObmemex(currentElement);
                if (obmemex.Line.Length <= distance)
                {
                    distance = obmemex.Line.Length;
                    //让原点位置一开始移动到线的中点
                    loca1 = (obmemex.StartPoint + obmemex.EndPoint) / 2;
                }
            }
            // A pipe joins the group when the foot of loca1 on its unbounded line lies on its
            // segment, as IsPointOnLine decides; joined ids are removed so the next call starts
            // from what is left. For parallel A (length 10) and B (length 6), loca1 goes to B's
            // midpoint, and A joins only if its segment spans that foot.
            List<Element> dizhuanjiao = new List<Element>();
            foreach (var currentElement in siglePehsMarkProp)
            {
                ObmeMex prin = TransferPipeLocationToObmemex(currentElement);
                prin.MakeUnBound();
                XYZ point = prin.GetProject(loca1);
                obmemex = TransferPipeLocationToObmemex(currentElement);
                if (obmemex.IsPointOnLine(point))
                {
                    dizhuanjiao.Add(currentElement);
                    residueElementIds.Remove(currentElement.Id.IntegerValue);
                }
            }
            resultResidueElements.Add(dizhuanjiao);
            NoMarkProperties();
        }

        /// <summary>
        /// 文字精度的设置
        /// </summary>
        private void MarkTextOperation()
        {
            // Finds or loads the two text families inside its own transaction and commits it
            // before MarkFamilySettingSure edits their fonts, so no transaction on doc is open
            // during that edit.
            transaction = new Transaction(doc, ClsRevitMEPAPIIdVersion.strMarkSettingTransaction);
            transaction.Start();
            Family familyH = GetFamilySymbolyByName("标注", "SquareFrame_ZH标高文字_默认").Family;
            Family familyY = GetFamilySymbolyByName("标注", "RoundedFrame_ZH标高文字_默认").Family;
            transaction.Commit();
            MarkFamilySettingSure(familyH, familyY);
        }

        /// <summary>
        /// 文字标注的取值设置
        /// </summary>
        /// <param name="familyHorstraight">直线类型的矩形族</param>
        /// <param name="familyVerticaCircular">曲线类型的圆角族</param>
        private void MarkFamilySettingSure(Family familyHorstraight, Family familyVerticaCircular)
        {
            // Copies the form's eight font settings into a new CommonFont and applies that copy to
            // both families with the third argument false; the form's own object is not passed on.
            MarkOperation markUpExamine2 = new MarkOperation();
            CommonFont Comm = new CommonFont();
            Comm.Font = FormLevelIndTag.CommomFont.Font;
            Comm.FontHeight = FormLevelIndTag.CommomFont.FontHeight;
            Comm.Align = FormLevelIndTag.CommomFont.Align;
            Comm.FontGWRotia = FormLevelIndTag.CommomFont.FontGWRotia;
            Comm.LeadDistance = FormLevelIndTag.CommomFont.LeadDistance;
            Comm.LeadRotia = FormLevelIndTag.CommomFont.LeadRotia;
            Comm.Presice = FormLevelIndTag.CommomFont.Presice;
            Comm.TubeDistance = FormLevelIndTag.CommomFont.TubeDistance;
            markUpExamine2.EditHYFamilyFont(familyHorstraight, Comm, false);
            markUpExamine2.EditHYFamilyFont(familyVerticaCircular, Comm, false);
        }
    }
}
