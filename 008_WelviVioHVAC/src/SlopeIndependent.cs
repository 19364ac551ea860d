/*
 * Places an independent slope tag on a pipe the user picks, driven by the settings on a
 * FrmSlopeIndependent form. SetJigAndLayTag runs the whole flow: pick a pipe, build an XArrowJig,
 * pick an offset point until the slope text is valid, derive the offset and family symbol from the
 * jig state, create and retype the tag, then write tag text or unit settings to the document. The
 * fields _hyPipe and arrowJig carry the picked pipe and the jig between the helpers.
 * ShowArrowJigStyle must run only after _hyPipe is set.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using WelviVio.Revit;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Builds on IndependentBase, which supplies Doc, Sel, UiDoc and the Revit application objects
    /// used below.
    /// </summary>
    public class SlopeIndependent : IndependentBase
    {
        /// <summary>
        /// Source of every user choice read here: the slope combo box, the stream and in-line radio
        /// buttons, and markSetting with its Style and SlopeStyle.
        /// </summary>
        FrmSlopeIndependent _frmSlopeIndependent;
        /// <summary>
        /// Replaced by a new jig on each SetJigAndLayTag call and disposed in that call's finally
        /// block. Its JigStage, MoveVec, IsLeft and IsVertical later select the tag position and
        /// family symbol.
        /// </summary>
        XArrowJig arrowJig;
        /// <summary>
        /// Holds the pipe picked in SetJigAndLayTag. ShowArrowJigStyle reads its slope end points.
        /// </summary>
        HYPiping<Pipe> _hyPipe;

        /// <summary>
        /// The jig passed in is stored, but SetJigAndLayTag overwrites it before it is used.
        /// </summary>
        public SlopeIndependent(XArrowJig jig, FrmSlopeIndependent frm, Document doc, Selection sel, UIApplication uiApp, UIDocument uiDoc)
            : base(doc, sel, uiApp, uiDoc)
        {
            arrowJig = jig;
            _frmSlopeIndependent = frm;
            
        }

        #region 拾取算法
        /// <summary>
        /// 拾取元素,生成Independent Tag
        /// </summary>
        public void SetJigAndLayTag()
        {
            // Lets form changes restyle the live jig through OnUpdateJigStage. Nothing here
            // removes the handler, so each call adds one more subscription.
            _frmSlopeIndependent.SlopeIndependentEvent += new FrmSlopeIndependent.SlopeIndependentDelegate(OnUpdateJigStage);

            //选择拾取的对象
            Reference _Ref = Sel.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new PipeFilter(), "");
            HYPiping<Pipe> _pipeElement = new HYPiping<Pipe>(Doc .GetElement (_Ref ) as Pipe);
            // Must be assigned before ShowArrowJigStyle runs inside the try block, because that
            // method dereferences _hyPipe.
            _hyPipe = _pipeElement;

            // Read once here. The "read from project" test below uses it twice, and it counts only
            // when it has a nonzero value.
            Parameter para = Doc.GetElement(_Ref).GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);

            // The jig receives the picked point, the connector chosen by GetOrigingPt, and a flag.
            // The flag is true only when "读取工程" is selected and the pipe has a nonzero slope. It
            // also gets the vector between the pipe's two slope end points and the stream option.
            arrowJig = new XArrowJig(
             this.UiDoc,
             _Ref.GlobalPoint,
             GetOrigingPt(_pipeElement),
              _frmSlopeIndependent.cboSlope.SelectedItem != null
                && _frmSlopeIndependent.cboSlope.SelectedItem.ToString() == "读取工程"
                && para != null && para.HasValue && para.AsDouble() != 0,
                _pipeElement.GetSlopPipeEndPoint()[0] - _pipeElement.GetSlopPipeEndPoint()[1],
               _frmSlopeIndependent.rbnStream.Checked
             );



            try
            {
                ShowArrowJigStyle();//设置箭头的样式
                XYZ pickPoint = null;
                // The point is picked again while the combo text fails validation. Each failure
                // shows a message and refocuses the combo box, so only the last pick is kept.
                do
                {
                    pickPoint = arrowJig.PickArrowPoint("请指定引线的偏移点:");
                } while (!IsConvertDoubleSlopeValue(_frmSlopeIndependent.cboSlope.Text));//重复拾取,保证输入值为数字



                // If the jig produced no offset in stream mode, and the project slope is not being
                // read, GetMoveVec derives MoveVec and IsLeft from the picked point.
                if (arrowJig.MoveVec.GetLength() == 0 && _frmSlopeIndependent.rbnStream.Checked)
                {
                    if (!(_frmSlopeIndependent.cboSlope.SelectedItem != null
                    && _frmSlopeIndependent.cboSlope.SelectedItem.ToString() == "读取工程" 
                    && para != null && para.HasValue && para.AsDouble() != 0))
                    {
                        GetMoveVec(pickPoint, _pipeElement, _Ref);
                    }
                }

                //设置标注符号属性值
                IndependentTag tag;
                // The symbol is resolved before the tag is created because its name depends on the
                // final jig state (MoveVec, IsLeft, IsVertical).
                ElementId newTypeId = GetFamilySymbol(_pipeElement.Piping).Id ;


                //生成Tag
                if (arrowJig.JigStage == XArrowJig.EStage.eAllArrowPtOnLine || arrowJig.JigStage == XArrowJig.EStage.eHaltArrowPtOnLine)
                {
                    tag = Assist.RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(_pipeElement.Piping), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, _Ref.GlobalPoint);
                }
                else
                {
                    tag = Assist.RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(_pipeElement.Piping), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, _Ref.GlobalPoint + arrowJig.MoveVec);
                }
                // Runs after the tag exists. It writes the TagText parameter or, in "读取工程" mode,
                // changes the document's slope units.
                SetPipeDiameterValue(_pipeElement.Piping);
                //更改Tag标记以转换箭头样式
                tag.ChangeTypeId(newTypeId);
                //保存标记数据，用于重新定位标注时使用
                AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.SlopeIndependent );
                //更新标注符号
                Doc.Regenerate();
            }
            finally
            {
                // Disposes the jig even when picking or tag creation throws.
                if (null != arrowJig)
                {
                    arrowJig.Dispose();
                }
            }
        }


        /// <summary>
        /// 保存坡度值，需要在生成独立标注之后调用此方法。
        /// </summary>
        /// <param name="_pipeElement"></param>
        private void SetPipeDiameterValue(Pipe _pipeElement)
        {
            // The diameter is assumed to be present and is read without a null check. TagText is
            // looked up by name and may be missing.
            Parameter _pipeDiameter = _pipeElement.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            Parameter _pipeDiameterConvert = _pipeElement.GetParameter("TagText");
            //读取管道直径值
            double dblOriginalDiameterValue = _pipeDiameter.AsDouble();
            //保存直径值
            if (_pipeDiameterConvert != null)
            {
                // The raw internal value from AsDouble is written as text, with no unit
                // conversion.
                _pipeDiameterConvert.Set((dblOriginalDiameterValue).ToString());
            }
            // Outside "读取工程" mode the same TagText parameter is overwritten with slope text. The
            // diameter therefore survives only when the project slope is read.
            if (!(_frmSlopeIndependent.cboSlope.SelectedItem != null 
                    && _frmSlopeIndependent.cboSlope.SelectedItem.ToString() == "读取工程"))
            {
                // The slope is written only when the pipe has a TagText parameter.
                Parameter _pipeSlopeConvert = _pipeElement.GetParameter("TagText");
                // The selected combo item takes priority; the typed text is used only when nothing
                // is selected.
                if (_pipeSlopeConvert != null && _frmSlopeIndependent.cboSlope.SelectedItem != null)
                {
                    _pipeSlopeConvert.Set(RiseToString(_frmSlopeIndependent.cboSlope.SelectedItem.ToString()));
                }
                else if (_pipeSlopeConvert != null)
                {
                    _pipeSlopeConvert.Set(RiseToString(_frmSlopeIndependent.cboSlope.Text));
                }
            }
            else
            {
                // In project mode TagText keeps the diameter, and only the slope display units
                // change.
                SetSlope();
            }
        }
        #endregion
       
        #region 保存数据
        
        /// <summary>
        /// 验证字符为数字
        /// </summary>
        /// <returns></returns>
        private bool IsConvertDoubleSlopeValue(string ext)
        {
            // The "读取工程" option is accepted as valid without parsing.
            if (ext == "读取工程")
            {
                return true;
            }
            bool flg = true;
            try
            {
                // Zero and positive numbers pass. For example, "-1" gives false with a message,
                // and "abc" makes Double.Parse throw, which also gives false with the same
                // message.
                if (Double.Parse(ext) >= 0)
                {
                    flg = true;
                }
                else
                {
                    flg = false;
                }
            }
            catch (Exception)
            {
                BelbeTec.Information(new MarkText().IndependentTagBase_SetJigAndLayTag_Jig在直径与坡度之间偏移距离不能为数字_请检查);
                _frmSlopeIndependent.cboSlope.Focus();
                return false;
            }
            if (!flg)
            {
                BelbeTec.Information(new MarkText().IndependentTagBase_SetJigAndLayTag_Jig在直径与坡度之间偏移距离不能为数字_请检查);
                _frmSlopeIndependent.cboSlope.Focus();
            }
            return flg;

        }

        /// <summary>
        ///更改标注单位系统 
        /// </summary>
        private void SetSlope()
        {
            // Each branch builds the same FormatOptions (accuracy 0.01, no suppression, prefix or
            // grouping) and changes only the unit. The 小数 branch uses percentage. A SlopeStyle
            // that matches no branch leaves the document units untouched.
            if (_frmSlopeIndependent.markSetting.SlopeStyle == new MarkText().IndependentTagBase_SetJigAndLayTag_百分比)
            {
                Units u = Doc.GetUnits();
                FormatOptions fm = new FormatOptions(DisplayUnitType.DUT_PER_MILLE, UnitSymbolType.UST_PER_MILLE);
                fm.UseDefault = false;
                fm.Accuracy = 0.01;
                fm.SuppressTrailingZeros = false;
                fm.SuppressLeadingZeros = false;
                fm.UsePlusPrefix = false;
                fm.UseDigitGrouping = false;
                fm.SuppressSpaces = false;
                u.SetFormatOptions(UnitType.UT_Piping_Slope, fm);
                Doc.SetUnits(u);
            }
            else if (_frmSlopeIndependent.markSetting.SlopeStyle == new MarkText().IndependentTagBase_SetJigAndLayTag_千分比)
            {
                Units u = Doc.GetUnits();
                FormatOptions fm = new FormatOptions(DisplayUnitType.DUT_PER_MILLE, UnitSymbolType.UST_PER_MILLE);
                fm.UseDefault = false;
                fm.Accuracy = 0.01;
                fm.SuppressTrailingZeros = false;
                fm.SuppressLeadingZeros = false;
                fm.UsePlusPrefix = false;
                fm.UseDigitGrouping = false;
                fm.SuppressSpaces = false;
                u.SetFormatOptions(UnitType.UT_Piping_Slope, fm);
                Doc.SetUnits(u);
            }
            else if (_frmSlopeIndependent.markSetting.SlopeStyle  == new MarkText().IndependentTagBase_SetJigAndLayTag_小数)
            {
                Units u = Doc.GetUnits();
                FormatOptions fm = new FormatOptions(DisplayUnitType.DUT_PERCENTAGE, UnitSymbolType.UST_PERCENT);
                fm.UseDefault = false;
                fm.Accuracy = 0.01;
                fm.SuppressTrailingZeros = false;
                fm.SuppressLeadingZeros = false;
                fm.UsePlusPrefix = false;
                fm.UseDigitGrouping = false;
                fm.SuppressSpaces = false;
                u.SetFormatOptions(UnitType.UT_Piping_Slope, fm);
                Doc.SetUnits(u);
            }
        }

        /// <summary>
        /// 把坡度数据转换为对应格式的数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string RiseToString(string data)
        {
            if (_frmSlopeIndependent.markSetting.SlopeStyle == new MarkText().IndependentTagBase_SetJigAndLayTag_百分比)
            {
                return data;
            }
            else if (_frmSlopeIndependent.markSetting.SlopeStyle == new MarkText().IndependentTagBase_SetJigAndLayTag_小数)
            {
                return (Convert.ToDouble(data) * 100).ToString() + new MarkText().IndependentTagBase_SetJigAndLayTag_小数;
            }
            else if (_frmSlopeIndependent.markSetting.SlopeStyle  == new MarkText().IndependentTagBase_SetJigAndLayTag_千分比)
            {
                return (Convert.ToDouble(data) * 1000).ToString() + new MarkText().IndependentTagBase_SetJigAndLayTag_千分比;
            }
            return data;
        }
        #endregion
       
        #region 描述信息
        /// <summary>
        /// 操作有关数据
        /// </summary>
        private void GetMoveVec(XYZ point, HYPiping<Pipe> _hyPipe, Reference _Ref)
        {
            // Projects the picked point onto the pipe curve and takes a vector from
            // BradaDor.GetVectorByHorizontal of the pipe's start-to-end direction.
            LocationCurve lstSp = _hyPipe.Piping.Location as LocationCurve;
            XYZ pipeLat = lstSp.Curve.Project(point).XYZPoint;
            XYZ dir = BradaDor.GetVectorByHorizontal((lstSp.Curve.GetHYEndPoint(1) - lstSp.Curve.GetHYEndPoint(0)).Normalize());

            //防止Vec方向反相
            if ((Math.Abs((point - new XYZ(pipeLat.X, pipeLat.Y, 0)).Normalize().X - dir.X) >= 0.0001 ||
                        Math.Abs((point - new XYZ(pipeLat.X, pipeLat.Y, 0)).Normalize().Y - dir.Y) >= 0.0001))
            {
                dir = -1 * dir;
            }
            // The offset length comes from the jig's verticalNum.
            arrowJig.MoveVec = dir * arrowJig.verticalNum;

            //坡度说明左右
            if (arrowJig.MoveVec.Y == 0)
            {
                if ((point - _Ref.GlobalPoint).Y > 0)
                {
                    arrowJig.IsLeft = false;
                }
                else
                {
                    arrowJig.IsLeft = true;
                }
            }
            else
            {
                if ((point - _Ref.GlobalPoint).X > 0)
                {
                    arrowJig.IsLeft = false;
                }
                else
                {
                    arrowJig.IsLeft = true;
                }
            }
        }

        /// <summary>
        /// 求管道两个端点中坐标较大的一个
        /// </summary>
        /// <param name="_pipeElement"></param>
        /// <returns></returns>
        private XYZ GetOrigingPt(HYPiping<Pipe> _pipeElement)
        {
            // X decides unless the connectors differ in X by 0.001 or less; then the larger Y
            // wins. For example, start (0,0) and end (0.0005,5) fall to the Y test and return end.
            // On a tie in Y, the start connector is returned.
            if (Math.Abs(_pipeElement.EndConnector.Origin.X - _pipeElement.StartConnector.Origin.X) > 0.001)
            {
                if (_pipeElement.EndConnector.Origin.X > _pipeElement.StartConnector.Origin.X)
                {
                    return _pipeElement.EndConnector.Origin;
                }
                else
                {
                    return _pipeElement.StartConnector.Origin;
                }
            }
            else
            {
                if (_pipeElement.EndConnector.Origin.Y > _pipeElement.StartConnector.Origin.Y)
                {
                    return _pipeElement.EndConnector.Origin;
                }
                else
                {
                    return _pipeElement.StartConnector.Origin;
                }
            }
        }

        /// <summary>
        /// 根据名称创建FamilySymbol
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private FamilySymbol GetFamilySymbol(Pipe e)
        {
            FamilySymbol familySymbol = null;
            LevelIndependentTag.LevelIndependentTagOperate levelIndependentTag = new LevelIndependentTag.LevelIndependentTagOperate(Doc);
            // The stream radio button picks between the two naming schemes passed to
            // GetFamilySymbolyByName.
            if (_frmSlopeIndependent.rbnStream.Checked)
            {
                familySymbol = Stream(levelIndependentTag);
            }
            else
            {
                familySymbol = NotStream(levelIndependentTag);
            }           
            return familySymbol;
        }

        /// <summary>
        /// 生成带流线的箭头Family
        /// </summary>
        /// <param name="levelIndependentTag"></param>
        /// <returns></returns>
        private FamilySymbol  Stream(LevelIndependentTag.LevelIndependentTagOperate levelIndependentTag)
        {
            string type = "";
            string depend = "";
            // With the 设计说明 style, type is the 坡度 text and depend is 右偏 when IsLeft, else 左偏. If
            // Style matches neither branch, type and depend stay unset.
            if (_frmSlopeIndependent.markSetting.Style == new MarkText().MarkTemplateData_DefaultMark_设计说明)
            {
                type = new MarkText().IndependentTagBase_SetJigAndLayTag_坡度;
                if (arrowJig.IsLeft)
                {
                    depend = new MarkText().IndependentTagBase_SetJigAndLayTag_右偏;
                }
                else
                {
                    depend = new MarkText().IndependentTagBase_SetJigAndLayTag_左偏;
                }
            }
            else if (_frmSlopeIndependent.markSetting.Style == new MarkText().MarkTemplateData_DefaultMark_工程标注)
            {
                type = new MarkText().IndependentTagBase_SetJigAndLayTag_坡度工程;
                // With the 工程标注 style, depend joins a direction part and a label part. The
                // direction part is 右 or 左 from the sign of MoveVec.X when the jig is vertical,
                // and from MoveVec.Y otherwise. The label part is 标注2 when IsLeft and 标注
                // otherwise.
                if (arrowJig.IsVertical)
                {
                    if (arrowJig.MoveVec.X > 0)
                    {
                        depend = depend + new MarkText().IndependentTagBase_SetJigAndLayTag_右;
                    }
                    else
                    {
                        depend = depend + new MarkText().IndependentTagBase_SetJigAndLayTag_左;
                    }
                    if (arrowJig.IsLeft)
                    {
                        depend = depend + new MarkText().IndependentTagBase_SetJigAndLayTag_标注2;
                    }
                    else
                    {
                        depend = depend + new MarkText().IndependentTagBase_SetJigAndLayTag_标注;
                    }
                }
                else
                {
                    if (arrowJig.MoveVec.Y > 0)
                    {
                        depend = depend + new MarkText().IndependentTagBase_SetJigAndLayTag_右;
                    }
                    else
                    {
                        depend = depend + new MarkText().IndependentTagBase_SetJigAndLayTag_左;
                    }
                    if (arrowJig.IsLeft)
                    {
                        depend = depend + new MarkText().IndependentTagBase_SetJigAndLayTag_标注2;
                    }
                    else
                    {
                        depend = depend + new MarkText().IndependentTagBase_SetJigAndLayTag_标注;
                    }
                }
            }

            // Looks the symbol up in the HVAC tag set by the type and depend names built above.
            // The result is returned as-is, and the caller reads its Id.
            FamilySymbol returnValue = levelIndependentTag.GetFamilySymbolyByName(LevelIndependentTag.LevelIndependentTagBase.HVAC, type, depend);
            Doc.Regenerate();
            return returnValue;
        }

        /// <summary>
        /// 获取FamilySymbol的类型名称
        /// </summary>
        /// <returns></returns>
        private string GetFamilySymbolNameNoStream()
        {
            // Outside "读取工程" mode the name is always the same as the 百分比 case. In project mode a
            // SlopeStyle matching no branch leaves Text empty.
            string Text = "";
            if (_frmSlopeIndependent.cboSlope.SelectedItem != null &&
                       _frmSlopeIndependent.cboSlope.SelectedItem.ToString() == "读取工程")
            {
                if (_frmSlopeIndependent.markSetting.SlopeStyle == new MarkText().IndependentTagBase_SetJigAndLayTag_百分比)
                {
                    Text = new MarkText().GenerateGeneralHeadingsInfo_Bross_2;
                }
                else if (_frmSlopeIndependent.markSetting.SlopeStyle == new MarkText().IndependentTagBase_SetJigAndLayTag_千分比)
                {
                    Text = new MarkText().SetPipeDiameterValue_String_1;
                }
                else if (_frmSlopeIndependent.markSetting.SlopeStyle == new MarkText().IndependentTagBase_SetJigAndLayTag_小数)
                {
                    Text = new MarkText().SetPipeDiameterValue_String_1_2;
                }
            }
            else
            {
                Text = new MarkText().GenerateGeneralHeadingsInfo_Bross_2;
            }
            return Text;
        }
        /// <summary>
        /// 获取FamilySymbol的名称
        /// </summary>
        /// <returns></returns>
        private string GetFamilySymbolNameStream()
        {
            // Concatenates three parts: direction, style and offset side. In the vertical case
            // MoveVec.X > 0 gives the "__" text, while in the horizontal case MoveVec.Y > 0 gives
            // "__1". The two mappings are reversed.
            string Text = "";
            if (arrowJig.IsVertical)
            {
                if (arrowJig.MoveVec.X > 0)
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag__;
                }
                else
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag__1;
                }
                if (_frmSlopeIndependent.markSetting.Style == new MarkText().MarkTemplateData_DefaultMark_设计说明)
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag__2;
                }
                else
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag__3;
                }
                if (arrowJig.IsLeft)
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag_右偏;
                }
                else
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag_左偏;
                }
            }
            else
            {
                if (arrowJig.MoveVec.Y > 0)
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag__1;
                }
                else
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag__;
                }
                if (_frmSlopeIndependent.markSetting.Style == new MarkText().MarkTemplateData_DefaultMark_设计说明)
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag__2;
                }
                else
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag__3;
                }
                if (arrowJig.IsLeft)
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag_右偏;
                }
                else
                {
                    Text += new MarkText().IndependentTagBase_SetJigAndLayTag_左偏;
                }
            }
            return Text;
        }
        /// <summary>
        /// 生成不带流线的箭头Family
        /// </summary>
        /// <param name="levelIndependentTag"></param>
        /// <returns></returns>
        private FamilySymbol NotStream(LevelIndependentTag.LevelIndependentTagOperate levelIndependentTag)
        {
            // The unstreamed lookup uses the slope-style name as type and the jig-dependent name
            // as depend.
            string type = GetFamilySymbolNameNoStream();
            string depend = GetFamilySymbolNameStream();

            FamilySymbol returnValue = levelIndependentTag.GetFamilySymbolyByName(LevelIndependentTag.LevelIndependentTagBase.HVAC, type, depend);
            Doc.Regenerate();
            return returnValue;
        }

        /// <summary>
        /// 显示箭头Jig样式
        /// </summary>
        private void ShowArrowJigStyle()
        {
            // Returns early only when no jig exists. Otherwise the stage is chosen from Style
            // (设计说明 or any other) and the in-line radio button, giving four combinations.
            if (null == arrowJig) return;
            if (_frmSlopeIndependent.markSetting.Style == new MarkText().MarkTemplateData_DefaultMark_设计说明)
            {
                if (_frmSlopeIndependent.rbnInLine.Checked)
                {
                    arrowJig.JigStage = XArrowJig.EStage.eAllArrowPtOnLine;
                }
                else
                {
                    arrowJig.JigStage = XArrowJig.EStage.eAllArrowPtOffLine;
                }
            }
            else
            {
                if (_frmSlopeIndependent.rbnInLine.Checked)
                {
                    arrowJig.JigStage = XArrowJig.EStage.eHaltArrowPtOnLine;
                }
                else
                {
                    arrowJig.JigStage = XArrowJig.EStage.eHalfArrowPtOffLine;
                }
            }
            // These two values are refreshed on every call so that form changes reach the jig.
            // This requires _hyPipe to be set already.
            arrowJig.isReadProject = _frmSlopeIndependent.cboSlope.SelectedItem != null && _frmSlopeIndependent.cboSlope.SelectedItem.ToString() == "读取工程";
            arrowJig.direction = _hyPipe.GetSlopPipeEndPoint()[0] - _hyPipe.GetSlopPipeEndPoint()[1];
        }

        /// <summary>
        /// 更改箭头Jig
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUpdateJigStage(object sender, EventArgs e)
        {
            // Raised by the form's SlopeIndependentEvent, subscribed in SetJigAndLayTag.
            ShowArrowJigStyle();            
        }

        #endregion
    }

}
