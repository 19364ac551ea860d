/*
 * Places air-terminal annotations in the active Revit view, one round after another, until the
 * user cancels. Execute first loads the two tag families and applies the form's font settings. In
 * each round one transaction selects terminals, picks the reference terminal and writes its
 * parameters, previews and picks the leader position, then creates the tags and leader detail
 * lines and aligns the tags. A second transaction then groups those lines. The fields pass state
 * from step to step within a round: the reference element, the picked anchor and directions, the
 * measured tag width, the tags made and the lines waiting to be grouped.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelviVio.LIB;
using WelviVio.Controls;
using Assist;
using WelviVio.HVAC.LevelIndependentTag;
using WelviVio;
using WelviVio.Revit;

namespace WelviVio.HVAC.DuctTerminalTag
{
    public class DuctTerminalTagOperate
    {
        /// <summary>
        /// Created in UserSelectDuctTerminal, not in the constructor, so every step that reads it
        /// must run after the selection step.
        /// </summary>
        UIDocument _uiDoc;
        Document _doc;
        FrmDuctTerminalTag _frm;
        /// <summary>
        /// Terminals chosen in the current round; their count becomes the quantity text, and the
        /// reference pick is limited to them.
        /// </summary>
        List<Element> _collEle = new List<Element>();
        /// <summary>
        /// The single terminal that all tags are attached to and whose parameters are written
        /// before tagging.
        /// </summary>
        Element _eleRef = null;
        /// <summary>
        /// Anchor of the tag block, read from the leader preview after the point pick.
        /// </summary>
        XYZ _tagLoaction = new XYZ();
        /// <summary>
        /// Leader directions from the preview; they are compared with the view's up and right
        /// directions to choose tag slots.
        /// </summary>
        DirectionVector _dirVector = new DirectionVector();
        /// <summary>
        /// Leader and box lines from the preview; each becomes a detail curve that is later
        /// grouped.
        /// </summary>
        List<Line> _locationLines = new List<Line>();
        /// <summary>
        /// Detail curves awaiting grouping; cleared at each reference pick and in Execute's
        /// finally, so a failed round leaves none for the next.
        /// </summary>
        public ElementSet newgrpElements = new ElementSet();
        /// <summary>
        /// Tags of the current placement; emptied before each placement so temporary measuring tags
        /// and final tags never mix.
        /// </summary>
        List<IndependentTag> tagList = new List<IndependentTag>();
        /// <summary>
        /// Width of one tag column in millimetres, set by GetTagRelateDimension; it is 0 until the
        /// first measurement.
        /// </summary>
        double _tagSize_width = 0.0;
        /// <summary>
        /// Font height factor: a third of the form's font height, left at 1.0 while the form gives
        /// a non-positive height or ratio.
        /// </summary>
        double _fontH = 1.0;
        double _grF = 1.0;
        double _distance = 0.0;
        /// <summary>
        /// Length of the preview's vertical leader segment, in millimetres.
        /// </summary>
        double _verticalLineLength = 0.0;
        /// <summary>
        /// Shared by all three transactions so Execute's finally can roll back whichever one a
        /// cancel or error left open.
        /// </summary>
        Transaction _trans;
        FamilySymbol _mf25Symbol;
        FamilySymbol _mf27Symbol;
        /// <summary>
        /// The one horizontal leader line used for aligning tags; null when there is no such line
        /// or more than one.
        /// </summary>
        ObmeMex _localLine;

        public DuctTerminalTagOperate(Document doc, FrmDuctTerminalTag frm)
        {
            _doc = doc;
            _frm = frm;
        }

        public void Execute()
        {
            // Runs once before the loop, so the tag families are loaded and their fonts set before
            // any tag of theirs is placed.
            DuctTerminalTagInfo();
            while (true)
            {
                try
                {
                    // One pass is one round; an Esc during any pick throws
                    // OperationCanceledException out of the round.
                    MarkPositonAndModelParameter();
                    // Grouping runs in its own transaction, after the round's tags and lines have
                    // been committed.
                    CreatFamily();
                    _doc.Regenerate();
                    continue;
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException e)
                {
                    e.ToString();
                    // UserSelectDuctTerminal sets this flag at the start of every round, so a
                    // cancel from its picks or later ones ends the command; while the flag is
                    // false the loop starts a new round instead.
                    if (_frm.contorProcess)
                    {
                        break;
                    }
                    continue;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    // Any other failure abandons the round, and the next pass starts with a fresh
                    // selection.
                    continue;
                }
                finally
                {
                    if (_trans != null)
                    {
                        // A transaction still Started or in Error here belongs to the round that
                        // just failed; rolling it back removes its half-made parameters, tags and
                        // lines.
                        if (_trans.GetStatus() == TransactionStatus.Started || _trans.GetStatus() == TransactionStatus.Error)
                        {
                            _trans.RollBack();
                        }
                    }
                    newgrpElements.Clear();
                }
            }
        }

        private void SetTagAlign()
        {
            // Without exactly one horizontal leader line there is nothing to align against, so the
            // tags keep their computed points.
            if (_localLine == null || tagList == null || tagList.Count < 1)
            {
                return;
            }
            MarkOperation markOperation = new MarkOperation();
            foreach (IndependentTag tag in tagList)
            {
                // Every tag is aligned against the same horizontal line and anchor point.
                markOperation.SetAlignStyle(tag, _localLine, _tagLoaction, "对齐风口标注");
            }
        }

        private void CreatFamily()
        {
            _trans = new Transaction(_doc, "创建风口标注组");
            _trans.Start();
            // Groups the detail curves collected by CreatLineForGroup in the previous transaction.
            CerateTagLinesGroup();
            _trans.Commit();
        }

        private void MarkPositonAndModelParameter()
        {
            _trans = new Transaction(_doc, "风口标注");
            _trans.Start();
            // The order matters: the reference pick writes the values the tags show, the preview
            // measures those tags' text, and the final tags use the anchor and width the preview
            // produced.
            UserSelectDuctTerminal();
            UserPickDuctTerminalPosition();
            AddMarkLines();
            CreatTagLines();
            CreatLineForGroup();
            SetTagAlign();
            _trans.Commit();
        }

        private void DuctTerminalTagInfo()
        {
            _trans = new Transaction(_doc, "编辑风口标注字体");
            _trans.Start();
            EditSymbolRelatedFont();
            _trans.Commit();
            // Font editing runs after the commit, outside the transaction that loaded the
            // families.
            EditFontStyle();
        }

        private void UserSelectDuctTerminal()
        {
            // With this flag set, a cancel raised from the picks below makes Execute stop instead
            // of starting a new round.
            _frm.contorProcess = true;
            _uiDoc = new UIDocument(_doc);
            while (true)
            {
                // An existing selection is reused and filtered to air terminals. If it holds none,
                // the selection is cleared and the next pass picks by rectangle.
                if (_uiDoc.Selection.GetElementIds().Count > 0)
                {
                    _collEle = allDuctTerminal(_uiDoc.Selection.GetElementIds().ToList());
                }
                else
                {
                    _collEle = _uiDoc.Selection.PickElementsByRectangle(new DuctTerminalFilter(), "请框选风口构件").ToList();
                }
                if (_collEle.Count == 0)
                {
                    _uiDoc.Selection.SetElementIds(new List<ElementId>());
                    continue;
                }
                // ParameterSynchroniCheckSelect returns true for any selection, so the loop ends
                // as soon as at least one terminal is collected.
                if (!ParameterSynchroniCheckSelect())
                {
                    BelbeTec.Show("标注的风口参数必须一致");
                    continue;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 选中的风口是否可以标注
        /// </summary>
        /// <returns></returns>
        private bool ParameterSynchroniCheckSelect()
        {
            return true;
        }

        /// <summary>
        /// 选中的风口参数必须一致
        /// </summary>
        /// <returns></returns>
        private bool ParameterSynchroniCheck()
        {
            // The first terminal's type name is the reference, and every terminal, the first
            // included, must show the same text; this needs a non-empty _collEle, because
            // ElementAt(0) throws on an empty list.
            string sizepa = _collEle.ElementAt(0).GetParameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString();
            foreach (Element ele in _collEle)
            {
                if (sizepa != ele.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查风口的所有参数
        /// </summary>
        /// <returns></returns>
        private bool ParameterSynchroniCheckAll()
        {
            string sizepa = _collEle.ElementAt(0).GetParameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString();
            // A type name containing "x" has each terminal's width and height compared as one
            // "w*h" string, e.g. "400*200"; a name containing the supply word compares diameters
            // instead. A name matching both is checked both ways, and one matching neither passes.
            if (sizepa.Contains("x"))
            {
                string sizeAll = _collEle.ElementAt(0).GetParameter("风口宽度").AsValueString()
                    + "*" + _collEle.ElementAt(0).GetParameter("风口高度").AsValueString();
                foreach (Element ele in _collEle)
                {
                    if (sizeAll != ele.GetParameter("风口宽度").AsValueString()
                        + "*" + ele.GetParameter("风口高度").AsValueString())
                    {
                        return false;
                    }
                }
            }
            if (sizepa.Contains("送风"))
            {
                string sizeAll = _collEle.ElementAt(0).GetParameter("风口直径").AsValueString();
                foreach (Element ele in _collEle)
                {
                    if (sizeAll != ele.GetParameter("风口直径").AsValueString())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 检查风口的系统类型是否一致
        /// </summary>
        /// <returns></returns>
        private bool ParameterSynchroniCheckFanKou()
        {
            // Same pattern as ParameterSynchroniCheck, but compares the system type text of every
            // terminal with that of the first.
            string sizepa = _collEle.ElementAt(0).GetParameter("系统类型").AsValueString();
            foreach (Element ele in _collEle)
            {
                if (sizepa != ele.GetParameter("系统类型").AsValueString())
                {
                    return false;
                }
            }
            return true;
        }
        private void UserPickDuctTerminalPosition()
        {
            // The filter limits the pick to terminals already collected in this round.
            Reference pickRef = _uiDoc.Selection.PickObject(ObjectType.Element, new ElemInElementsFilter(_collEle), "拾取要标注的风口构件");
            _eleRef = _doc.GetElement(pickRef.ElementId);
            // Writes the count and separator onto this element before any tag is made, so the tags
            // read the current values.
            CommonEditTagContext();
        }

        private void AddMarkLines()
        {
            // Chooses both whether the preview draws a leader box and which slot layout
            // CreatFamilyLineTag uses.
            bool isLine = _frm.markSetting.DrawLineBox == "绘制引线框" ? true : false;
            using (DuctTerminalTagLinesJin ductMarkJin = new DuctTerminalTagLinesJin(_uiDoc, 0, isLine))/*隔0单位向右，是否绘制引出框*/
            {
                // Measured before the preview starts, so _tagSize_width reflects this element's
                // current tag text.
                GetTagRelateDimension();
                ductMarkJin.tagContentChecked = _frm.chkName.Checked || _frm.chkAirAmount.Checked;
                // The cast requires a point-based terminal; the leader starts at its insertion
                // point.
                ductMarkJin.StartPoint = ((LocationPoint)_eleRef.Location).Point;//***very important ，设置线对象的起点
                // The returned point is discarded; the anchor, directions and lines are read from
                // the preview once the pick ends.
                _uiDoc.Selection.PickPoint("拾取标注线引出位置");
                _tagLoaction = ductMarkJin.TagLocation;
                _dirVector = ductMarkJin.directionVector;
                // Multiplying by 304.8 turns the preview's length in feet into millimetres, the
                // unit CreatPointForTagLocation works in; e.g. 1.5 ft gives 457.2 mm.
                _verticalLineLength = ductMarkJin.verticalLineLength * 304.8;
                _locationLines = ductMarkJin.resultLines;
                _localLine = CreateObmeMexBetween_0_90_180_270_line(_locationLines);
                ductMarkJin.Dispose();
            }
        }

        /// <summary>
        /// 注意线的顺序是 0 90  180  270
        /// </summary>
        /// <param name="lines">得到的引出线组</param>
        /// <returns></returns>
        private ObmeMex CreateObmeMexBetween_0_90_180_270_line(List<Line> lines)
        {
            ObmeMex lineTempResult = null;
            int horizontalCount = 0;
            XYZ xyzTem = new XYZ(1, 0, 0);
            foreach (var ele in lines)
            {
                ObmeMex lineTemp = new ObmeMex(ele.GetHYEndPoint(0), ele.GetHYEndPoint(1));
                XYZ xyzTemp = lineTemp.LineVector;
                // A line counts as horizontal when its direction is within 0.0001 of world +X or
                // −X; vertical and sloped segments are ignored.
                if (xyzTemp.IsAlmostEqualTo(xyzTem, 0.0001) || xyzTemp.IsAlmostEqualTo(-1 * xyzTem, 0.0001))
                {
                    lineTempResult = lineTemp;
                    horizontalCount++;
                }
            }
            // Zero or several horizontal lines both give null, and SetTagAlign then skips
            // alignment.
            if (horizontalCount != 1)
            {
                lineTempResult = null;
            }
            return lineTempResult;
        }

        /// <summary>
        /// 创建标注
        /// </summary>
        private void CreatTagLines()
        {
            CreatFamilyLineTag();
        }

        /// <summary>
        /// 标注线 属于一个整体 属于一个Group
        /// </summary>
        private void CreatLineForGroup()
        {
            for (int i = 0; i < _locationLines.Count; i++)
            {
                // Each preview line becomes a detail curve in the active view and joins the set
                // that is grouped later.
                DetailCurve detaile = _doc.CreatHYDetailCurve(_locationLines.ElementAt(i));
                newgrpElements.Insert(detaile);
                int styleIndex = 0;
                // The first style whose category hash equals the fixed value below is applied; if
                // none matches, the curve keeps its default style.
                while (styleIndex < RevitVersionFuncs.LineStyles(_doc, detaile).Size)
                {
                    GraphicsStyle gs = RevitVersionFuncs.LineStyles(_doc, detaile)[styleIndex] as GraphicsStyle;
                    int lineCategoryHash = -2000042;
                    if (gs.GraphicsStyleCategory.GetHashCode() == lineCategoryHash)
                    {
                        detaile.LineStyle = gs;
                        break;
                    }
                    styleIndex++;
                }
            }
        }

        /// <summary>
        /// 添加组
        /// </summary>
        public void CerateTagLinesGroup()
        {
            // A round that made no leader lines creates no group.
            if (newgrpElements.Size < 1)
            {
                return;
            }
            Element marknewGroup = RevitVersionFuncs.NewGroup(_doc, newgrpElements);
            // The group gets the same mark type as the tags, so it is recorded with the same
            // annotation kind.
            AssociationMarkInfo.WriteMarkInfoToElement(marknewGroup, MarkType.FanKoubiaozhuDimension);
        }

        /// <summary>
        ///  返回标注区域的一半尺寸
        /// </summary>
        /// <returns></returns>
        private double GetTagRegionSize()
        {
            // The first terminal's type name decides whether the supply-type branch or the height
            // branch supplies the value returned.
            string sizepa = _collEle.ElementAt(0).GetParameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString();
            double sizeWidthMM = 0;
            double sizeHigthMM = 0;
            if (sizepa.Contains("送风") && _eleRef.GetParameter("直径") != null)
            {
                sizeWidthMM = _eleRef.GetParameter("直径").AsDouble() / 2;
            }
            else if (sizepa.Contains("送风") && _eleRef.GetParameter("瓶颈高度") != null)
            {
                sizeWidthMM = _eleRef.GetParameter("瓶颈高度").AsDouble() / 2;
            }
            else
            {
                foreach (Parameter parameter in (_collEle.ElementAt(0) as FamilyInstance).Symbol.Parameters)
                {
                    if (parameter.Definition.Name == "瓶颈高度")
                    {
                        sizeWidthMM = Convert.ToDouble(parameter.AsValueString()) / 2;
                        break;
                    }
                }
            }
            if (!sizepa.Contains("送风") && _eleRef.GetParameter("瓶颈高度") != null)
            {
                sizeHigthMM = _eleRef.GetParameter("瓶颈高度").AsDouble() / 2;
            }
            if (!sizepa.Contains("送风") && _eleRef.GetParameter("瓶颈宽度") != null)
            {
                sizeHigthMM = _eleRef.GetParameter("瓶颈宽度").AsDouble() / 2;
            }
            else
            {
                foreach (Parameter parameter in (_collEle.ElementAt(0) as FamilyInstance).Symbol.Parameters)
                {
                    if (parameter.Definition.Name == "瓶颈宽度")
                    {
                        sizeWidthMM = Convert.ToDouble(parameter.AsValueString()) / 2;
                        break;
                    }
                }
            }
            return sizepa.Contains("送风") ? sizeWidthMM : sizeHigthMM;
        }

        /// <summary>
        /// 设置线的对象 主要 引出框都在一组线中 设置完毕 开始创建线对象
        /// 添加整体Group
        /// </summary>
        private void CreatFamilyLineTag()
        {
            // Slots in the box layout: 0 and 1 form the first column (outer and inner row along
            // the leader), and 2 and 3 form the column beside it. By default name→0, count→1,
            // size→2 and air volume→3.
            if (_frm.markSetting.DrawLineBox == "绘制引线框")
            {
                /************根据预览框选风口位置＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊*/
                int start = 0;
                int changeName = 1;
                int changeSize = 2;
                int changeAmount = 3;
                // With neither name nor air volume, only size and count are placed, in slots 1 and
                // 2 of the single-column case.
                if (!_frm.chkName.Checked && !_frm.chkAirAmount.Checked)
                {
                    changeName = 2;
                    changeSize = 1;
                }
                // When the leader points against the view's up direction (angle over 90°) the rows
                // swap so the name stays on the upper row in the view, e.g. name slot 0 becomes 1
                // and count 1 becomes 0.
                if (_dirVector.VerticalVector.AngleTo(_doc.ActiveView.UpDirection) > Math.PI / 2)
                {
                    if (!_frm.chkName.Checked && !_frm.chkAirAmount.Checked)
                    {
                        changeName = 1;
                        changeSize = 2;
                    }
                    else
                    {
                        start = 1;
                        changeName = 0;
                        changeSize = 3;
                        changeAmount = 2;
                    }
                }
                tagList.Clear();/*清空标注的List*/
                // When the leader points against the view's right direction the columns swap, e.g.
                // name 0 becomes 2 and size 2 becomes 0; if both directions are reversed, the name
                // takes slot 3.
                if (_dirVector.HorizontalVector.AngleTo(_doc.ActiveView.RightDirection) > Math.PI / 2)
                {
                    if (!_frm.chkName.Checked && !_frm.chkAirAmount.Checked)
                    {
                        changeName = 2;
                        changeSize = 1;
                        if (_dirVector.VerticalVector.AngleTo(_doc.ActiveView.UpDirection) > Math.PI / 2)
                        {
                            changeName = 1;
                            changeSize = 2;
                        }
                    }
                    else
                    {
                        start = 2;
                        changeName = 3;
                        changeSize = 0;
                        changeAmount = 1;
                        if (_dirVector.VerticalVector.AngleTo(_doc.ActiveView.UpDirection) > Math.PI / 2)
                        {
                            start = 3;
                            changeName = 2;
                            changeSize = 1;
                            changeAmount = 0;
                        }
                    }
                }
                /************根据预览框选风口位置＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊*/
                if (_frm.chkName.Checked)
                {
                    CreatFamliyCommonTag(start);
                }
                CreatFamliySizeTag(changeSize);
                // The count tag takes the slot held in changeName.
                CreatFamliyCountTag(changeName);
                if (_frm.chkAirAmount.Checked)/*标记:风量*/
                {
                    CreatFamliyAmountTag(changeAmount);
                }
            }
            else/*无引线框*/
            {
                tagList.Clear();
                // Without a box there are two rows: slot 0 sits above the anchor along the
                // leader's vertical direction and slot 1 below; they are swapped when that
                // direction points down in the view.
                int start = 0;/*从上往下开始 编号上0*/
                int end = 1;
                if (_dirVector.VerticalVector.AngleTo(_doc.ActiveView.UpDirection) > Math.PI / 2)
                {
                    start = 1;
                    end = 0;
                }
                // Each of the four checkbox combinations places exactly two tags: a first-row tag
                // chosen by the options, and a count or air-volume tag below it.
                if (!_frm.chkName.Checked && !_frm.chkAirAmount.Checked)
                {
                    CreatFamliySizeTag(start);
                    CreatFamliyCountTag(end);
                }
                if (_frm.chkName.Checked && !_frm.chkAirAmount.Checked)
                {
                    CreatFamliyTagSplite(start);
                    CreatFamliyCountTag(end);
                }
                if (!_frm.chkName.Checked && _frm.chkAirAmount.Checked)
                {
                    CreatFamliyMidSize(start);
                    CreatFamliyAmountTag(end);
                }
                if (_frm.chkName.Checked && _frm.chkAirAmount.Checked)
                {
                    CreatFamliyTagSplite(start);
                    CreatFamliyAmount(end);
                }
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        /// <param name="order"></param>
        private void CreatFamliyCommonTag(int order)
        {
            // Each tag method finds or loads its tag type, creates a horizontal, leaderless
            // category tag on the reference terminal at its slot point, switches the tag to that
            // type, records it for alignment and marks it as an air-terminal annotation.
            FamilySymbol fml = GetOrLoadFamliyTag("符号", "MF-25东华标记（直接文字无引线）.rfa", "东华风口");
            IndependentTag tag = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(_eleRef), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, CreatPointForTagLocation(order));
            tag.ChangeTypeId(fml.Id);
            tagList.Add(tag);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.FanKoubiaozhuDimension);/*风口标注*/
        }

        /// <summary>
        /// 尺寸
        /// </summary>
        /// <param name="order"></param>
        private void CreatFamliySizeTag(int order)
        {
            FamilySymbol fml = GetOrLoadFamliyTag("符号", "MF-25东华标记（直接文字无引线）.rfa", "风口尺寸");
            IndependentTag tag = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(_eleRef), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, CreatPointForTagLocation(order));
            tag.ChangeTypeId(fml.Id);
            tagList.Add(tag);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.FanKoubiaozhuDimension);
        }

        /// <summary>
        /// 个数
        /// </summary>
        /// <param name="order"></param>
        private void CreatFamliyCountTag(int order)
        {
            FamilySymbol fml = GetOrLoadFamliyTag("符号", "MF-25东华标记（直接文字无引线）.rfa", "注释");
            IndependentTag tag = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(_eleRef), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, CreatPointForTagLocation(order));
            tag.ChangeTypeId(fml.Id);
            tagList.Add(tag);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.FanKoubiaozhuDimension);
        }

        /// <summary>
        /// 大小
        /// </summary>
        /// <param name="order"></param>
        private void CreatFamliyMidSize(int order)
        {
            // The separator setting picks between the slash family and the plain family; the type
            // name is the same in both.
            FamilySymbol fml = _frm.markSetting.Splite == "斜杠" ? GetOrLoadFamliyTag("符号", "MF-28东华标记名称/风量（斜线分隔带引线）.rfa", "东华风口大小")
                : GetOrLoadFamliyTag("符号", "MF-25东华标记（直接文字无引线）.rfa", "东华风口大小");
            IndependentTag tag = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(_eleRef), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, CreatPointForTagLocation(order));
            tag.ChangeTypeId(fml.Id);
            tagList.Add(tag);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.FanKoubiaozhuDimension);
        }

        /// <summary>
        /// 风量
        /// </summary>
        private void CreatFamliyAmountTag(int order)
        {
            FamilySymbol fml = GetOrLoadFamliyTag("符号", "MF-25东华标记（直接文字无引线）.rfa", "东华风口风量");
            IndependentTag tag = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(_eleRef), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, CreatPointForTagLocation(order));
            tag.ChangeTypeId(fml.Id);
            tagList.Add(tag);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.FanKoubiaozhuDimension);
        }

        /// <summary>
        /// 名称加斜线
        /// </summary>
        private void CreatFamliyTagSplite(int order)
        {
            // Same family choice as CreatFamliyMidSize, using the combined name and air-volume
            // type.
            FamilySymbol fml = (_frm.markSetting.Splite == "斜杠" ? GetOrLoadFamliyTag("符号", "MF-28东华标记名称/风量（斜线分隔带引线）.rfa", "东华风口名称风量(斜杠)")
                : GetOrLoadFamliyTag("符号", "MF-25东华标记（直接文字无引线）.rfa", "东华风口名称风量(斜杠)"));
            IndependentTag tag = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(_eleRef), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, CreatPointForTagLocation(order));
            tag.ChangeTypeId(fml.Id);
            tagList.Add(tag);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.FanKoubiaozhuDimension);
        }

        /// <summary>
        /// 风量+大小
        /// </summary>
        private void CreatFamliyAmount(int order)
        {
            FamilySymbol fml = _frm.markSetting.Splite == "斜杠" ? GetOrLoadFamliyTag("符号", "MF-28东华标记名称/风量（斜线分隔带引线）.rfa", "东华风口风量大小(斜杠)")
                : GetOrLoadFamliyTag("符号", "MF-25东华标记（直接文字无引线）.rfa", "东华风口风量大小(斜杠)");
            IndependentTag tag = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(_eleRef), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, CreatPointForTagLocation(order));
            tag.ChangeTypeId(fml.Id);
            tagList.Add(tag);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.FanKoubiaozhuDimension);
        }

        /// <summary>
        /// 根据预览的顺序创建点的位置 影响到了标注的最终显示效果
        /// </summary>
        /// <param name="order"></param>
        private XYZ CreatPointForTagLocation(int order)
        {
            // A slot with no case here, e.g. 0 or 3 in the two-tag box layout, returns the zero
            // point.
            XYZ resultxyz = new XYZ();
            if (_frm.markSetting.DrawLineBox == "绘制引线框")
            {
                if (!_frm.chkName.Checked && !_frm.chkAirAmount.Checked)
                {
                    switch (order)
                    {
                        case 1:
                            // Offsets are in millimetres scaled by Scale/100 before conversion;
                            // e.g. width 1600 and vertical length 300 at 1:100 give 800 mm across
                            // and 450 mm up, and at 1:50 both are halved.
                            resultxyz = _tagLoaction + _dirVector.HorizontalVector * AssistFunc.mmToFeet(_tagSize_width / 2) * _doc.ActiveView.Scale / 100
                                + _dirVector.VerticalVector * AssistFunc.mmToFeet(_verticalLineLength * 3.0 / 2) * _doc.ActiveView.Scale / 100;
                            break;
                        case 2:
                            resultxyz = _tagLoaction + _dirVector.HorizontalVector * AssistFunc.mmToFeet(_tagSize_width / 2) * _doc.ActiveView.Scale / 100
                                + _dirVector.VerticalVector * AssistFunc.mmToFeet(_verticalLineLength / 2) * _doc.ActiveView.Scale / 100;
                            break;
                    }
                }
                else
                {
                    switch (order)
                    {
                        case 0:
                            resultxyz = _tagLoaction + _dirVector.HorizontalVector * AssistFunc.mmToFeet(_tagSize_width / 2) * _doc.ActiveView.Scale / 100
                                + _dirVector.VerticalVector * AssistFunc.mmToFeet(_verticalLineLength * 3.0 / 2) * _doc.ActiveView.Scale / 100;
                            break;
                        case 1:
                            resultxyz = _tagLoaction + _dirVector.HorizontalVector * AssistFunc.mmToFeet(_tagSize_width / 2) * _doc.ActiveView.Scale / 100
                                + _dirVector.VerticalVector * AssistFunc.mmToFeet(_verticalLineLength / 2) * _doc.ActiveView.Scale / 100;
                            break;
                        case 2:
                            // Adding one more column width places slots 2 and 3 beside slots 0 and
                            // 1.
                            resultxyz = _tagLoaction + _dirVector.HorizontalVector * AssistFunc.mmToFeet(_tagSize_width / 2 + _tagSize_width) * _doc.ActiveView.Scale / 100
                                + _dirVector.VerticalVector * AssistFunc.mmToFeet(_verticalLineLength * 3.0 / 2) * _doc.ActiveView.Scale / 100;
                            break;
                        case 3:
                            resultxyz = _tagLoaction + _dirVector.HorizontalVector * AssistFunc.mmToFeet(_tagSize_width / 2 + _tagSize_width) * _doc.ActiveView.Scale / 100
                                + _dirVector.VerticalVector * AssistFunc.mmToFeet(_verticalLineLength / 2) * _doc.ActiveView.Scale / 100;
                            break;
                    }
                }
            }
            else/*无引线框*/
            {
                switch (order)
                {
                    case 0:
                        // The vertical offset is the font factor times 200 plus the lead distance;
                        // e.g. factor 1 and distance 50 give 250 mm at 1:100, above for slot 0 and
                        // below for slot 1.
                        resultxyz = _tagLoaction + _dirVector.HorizontalVector * AssistFunc.mmToFeet(_tagSize_width / 2) * _doc.ActiveView.Scale / 100
                            + _dirVector.VerticalVector * AssistFunc.mmToFeet(_fontH * 200 + _distance) * _doc.ActiveView.Scale / 100;
                        break;
                    case 1:
                        resultxyz = _tagLoaction + _dirVector.HorizontalVector * AssistFunc.mmToFeet(_tagSize_width / 2) * _doc.ActiveView.Scale / 100
                            - _dirVector.VerticalVector * AssistFunc.mmToFeet(_fontH * 200 + _distance) * _doc.ActiveView.Scale / 100;
                        break;
                    default:
                        break;
                }
            }
            return resultxyz;
        }

        /// <summary>
        /// 先创建标注读取文字长度 计算标注宽度 再删除标注
        /// </summary>
        private void GetTagRelateDimension()
        {
            // Creates the real tags only to read their text; their points come from the width and
            // directions left by the previous round, which does not matter because they are
            // deleted below.
            CreatFamilyLineTag();/*获取了需要的标注线信息*/
            List<int> collIntTags = new List<int>();
            // The width is never based on fewer than 10 bytes, even when every tag text is
            // shorter.
            int charNumber = 10;
            foreach (IndependentTag tag in tagList)
            {
                if (charNumber < tag.TagText.GetStringByteLength())
                {
                    charNumber = tag.TagText.GetStringByteLength();/*动态的长度 随着txt上的长度会变化 要在预览上面体现出来*/
                }
                collIntTags.Add(tag.Id.IntegerValue);
            }
            // Stored in shared static fields; leadDistance is reset to 0.0 here, replacing the
            // value CommonEditTagContext set earlier in the round.
            MarkDuctTerminalUtility.tagBytes = charNumber;
            MarkDuctTerminalUtility.leadDistance = 0.0;
            // E.g. 14 bytes with factor 1, width ratio 0.7 and lead ratio 1 gives 14 × 160 × 0.7 =
            // 1568 mm.
            _tagSize_width = charNumber * 160 * _fontH * _grF * _frm.commFont.LeadRotia;/*一个宽度 主要是和标注内容有关系*/
            tagList.Clear();
            // The ids were collected first and the list cleared, so the deletions do not touch
            // tagList.
            foreach (int inTag in collIntTags)
            {
                _doc.DeleteElement(_doc.GetElement(new ElementId(inTag)));
            }
        }

        /// <summary>
        /// 编辑标注文本内容
        /// </summary>
        private void CommonEditTagContext()
        {
            newgrpElements.Clear();
            // Both values must be positive to replace the factors; otherwise the previous or
            // default values stay. E.g. a font height of 3.5 gives 3.5 / 3 ≈ 1.167.
            if (_frm.commFont.FontHeight > 0.0 && _frm.commFont.FontGWRotia > 0.0)
            {
                _fontH = _frm.commFont.FontHeight / 3.0;
                _grF = _frm.commFont.FontGWRotia;
            }
            _distance = _frm.commFont.LeadDistance;
            MarkDuctTerminalUtility.fontHigtht = _fontH;
            MarkDuctTerminalUtility.fontWidth = _grF * _frm.commFont.LeadRotia;
            MarkDuctTerminalUtility.leadDistance = _distance;
            // A sub-transaction inside the round's open transaction, so these writes roll back
            // with the round if it fails.
            using (SubTransaction subTrans = new SubTransaction(_doc))
            {
                subTrans.Start();
                _eleRef.GetParameter("东华风口").Set(_eleRef.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString());
                // Any separator setting containing the slash word is written as "/"; any other
                // setting text is written unchanged.
                if (_frm.markSetting.Splite.Contains("斜杠"))
                {
                    _eleRef.GetParameter("分隔符").Set("/");
                }
                else
                {
                    _eleRef.GetParameter("分隔符").Set(_frm.markSetting.Splite);
                }
                // The count of selected terminals plus a unit suffix, e.g. 6 terminals give "6个".
                _eleRef.GetParameter("注释").Set(_collEle.Count.ToString() + "个");/*风口个数*/
                subTrans.Commit();
            }
        }

        /// <summary>
        /// 获取已载入的标注族类型 未载入时从族库载入
        /// </summary>
        /// <param name="firstFolderName"></param>
        /// <param name="fmlname"></param>
        /// <param name="tagType"></param>
        private FamilySymbol GetOrLoadFamliyTag(string firstFolderName, string fmlname, string tagType)
        {
            FamilySymbol fml = null;
            // The library path is built from the product family folder, the document's Revit
            // version number, the subfolder and the file name.
            string Sourcepath = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(_doc),
                    firstFolderName, fmlname);
            Family fml_load = null;
            SubTransaction t1 = null;
            try
            {
                /*判断是否已经载入,已经载入 GET*/
                foreach (Element ele in HYElementFilter.GetElementByCategory(_doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctTerminalTags))
                {
                    // A loaded symbol matches only when its family name equals the file name
                    // without extension and its type name equals tagType.
                    if ((ele as FamilySymbol).Family.Name == Path.GetFileNameWithoutExtension(fmlname) && ele.Name == tagType)
                    {
                        return fml = ele as FamilySymbol;
                    }
                }
                /*暂未载入*/
                t1 = new SubTransaction(_doc);
                t1.Start();
                // Loading runs in its own sub-transaction; a failure is swallowed and the finally
                // rolls back anything not committed.
                _doc.LoadFamily(Sourcepath, out fml_load);
                t1.Commit();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (t1 != null)
                {
                    if (t1.GetStatus() != TransactionStatus.Committed)
                    {
                        t1.RollBack();
                    }
                }
            }
            // Returns null when no loaded symbol matched and the load produced no family, or the
            // loaded family has no type of that name.
            if (fml_load != null)
            {
                foreach (FamilySymbol fsb in fml_load.GetSymbols())
                {
                    if (fsb.Name == tagType)
                    {
                        fml = fsb;
                        break;
                    }
                }
            }
            return fml;
        }

        /// <summary>
        /// 编辑类型参数
        /// </summary>
        private void EditSymbolRelatedFont()
        {
            // Both families are found or loaded once per Execute, and their symbols are kept for
            // EditFontStyle.
            _mf25Symbol = GetOrLoadFamliyTag("符号", "MF-25东华标记（直接文字无引线）.rfa", "东华风口");
            _mf27Symbol = GetOrLoadFamliyTag("符号", "MF-28东华标记名称/风量（斜线分隔带引线）.rfa", "东华风口名称风量(斜杠)");
        }

        /// <summary>
        /// 编辑族字体风格
        /// </summary>
        private void EditFontStyle()
        {
            MarkOperation markOperation = new MarkOperation();
            // The form's font settings are copied field by field into a new CommonFont that is
            // passed to both family edits.
            CommonFont commFont=new CommonFont()
            {
                Font = _frm.commFont.Font,
                FontHeight = _frm.commFont.FontHeight,
                Align = _frm.commFont.Align,
                FontGWRotia = _frm.commFont.FontGWRotia,
                LeadDistance = _frm.commFont.LeadDistance,
                LeadRotia = _frm.commFont.LeadRotia,
                Presice = _frm.commFont.Presice,
                TubeDistance = _frm.commFont.TubeDistance
            };
            // A family that could not be found or loaded is skipped.
            if (_mf25Symbol != null)
                markOperation.EditHYFamilyFont(_mf25Symbol.Family, commFont,false);
            if (_mf27Symbol != null)
                markOperation.EditHYFamilyFont(_mf27Symbol.Family, commFont, false);
        }

        private List<Element> allDuctTerminal(List<ElementId> selectedIds)
        {
            List<Element> eles = new List<Element>();
            foreach (ElementId eleId in selectedIds)
            {
                Element temp = _doc.GetElement(eleId);
                // Keeps only elements in the air-terminal category; other selected elements are
                // dropped, so a selection without terminals yields an empty list.
                if (temp.Category.Id.IntegerValue == ((int)BuiltInCategory.OST_DuctTerminal))
                {
                    eles.Add(temp);
                }
            }
            return eles;
        }
    }
}
