using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using ElementType = Autodesk.Revit.DB.ElementType;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB;
using WelviVio.Revit;
using Transfer.Utils;
using Autodesk.Revit.DB.Structure;
using Assist;
using Autodesk.Revit.DB.Electrical;
using Color = System.Drawing.Color;
using Autodesk.Revit.DB.Mechanical;
using static WelviVio.Revit.RevitDocumentExtension;
using WelviVio.HVAC.LevelIndependentTag;

namespace WelviVio.HVAC.MultipePipeDim
{
    /// <summary>
    /// 竖管标注
    /// </summary>
    public class MultipePipeIndependent : IndependentBase
    {
        #region 变量
        public XYZ GlobalPoint;
        /// <summary>
        /// 临时要素组集合
        /// </summary>
        ElementSet newgrpElement = new ElementSet();

        /// <summary>
        /// 字体高度和宽度
        /// </summary>
        private double fontHigtht = 1.0, fontWidth = 1.0;
        /// <summary>
        /// 选中点所在的工作平面
        /// </summary>
        private Plane workplane;

        /// <summary>
        /// 用户设置选项
        /// </summary>
        private UserSetting userSetting;
        /// <summary>
        /// 字体设置
        /// </summary>
        private CommonFont txtFontSetting;
        /// <summary>
        /// 标注设置
        /// </summary>
        private DuctMarkSet ductMarkSetting;


        /// <summary>
        /// 线2,如果两条线重合，则为NULL
        /// </summary>
        public Revit.ObmeMex SecondLine { get; set; }

        /// <summary>
        /// 点击标注的第二个点
        /// </summary>
        public XYZ MarkPoint { get; set; }


        /// <summary>
        /// 标记向量
        /// </summary>
        public XYZ VVector { get; set; }


        /// <summary>
        /// 生成标注需要的数据
        /// </summary>
        public List<DimData> ListDuctOrPipe { get; set; }

        XYZ vDirectionSecond;

        private DirectionVector vDir;

        /// <summary>
        /// 选中的类型
        /// </summary>
        MultipePipeDimData multipePipeDimData;
        /// <summary>
        /// 标准区设置
        /// </summary>
        TubeSynthesize tubeSynthe;
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sel"></param>
        /// <param name="uiApp"></param>
        /// <param name="uiDoc"></param>
        /// <param name="workPlane"></param>
        /// <param name="multipePipeDimData"></param>
        /// <param name="newgrpElements"></param>
        /// <param name="fontHigtht"></param>
        /// <param name="fontWidth"></param>
        public MultipePipeIndependent(Document doc, Selection sel, UIApplication uiApp, UIDocument uiDoc, Plane workPlane, MultipePipeDimData multipePipeDimData, ElementSet newgrpElements, double fontHigtht, double fontWidth) : base(doc, sel, uiApp, uiDoc)
        {
            newgrpElement = new ElementSet();
            this.fontHigtht = 1;
            this.fontWidth = 1;
            // Every later choice reads this object: line type, text position, level type, font
            // name, text height and arrow style.
            this.multipePipeDimData = multipePipeDimData;
            // The field now refers to the caller's own ElementSet, so anything CreatLeaderLine or
            // CreatArcFilledRegion inserts becomes visible to the caller through that same
            // instance.
            newgrpElement = newgrpElements;
            this.fontHigtht = fontHigtht;
            this.fontWidth = fontWidth;
            // Settings are read once here. tubeSynthe.BeOffset later decides whether OffSetStrSet
            // returns any elevation text at all.
            userSetting = new UserSetting();
            txtFontSetting = userSetting.GetFontSetting();
            ductMarkSetting = userSetting.GetDuctMarkSetting();
            workplane = workPlane;
            revitVer = RevitVersion.GetVersionNumber(doc);
            tubeSynthe = userSetting.GetTubeSynthesize();
        }


        #region 方法
        /// <summary>
        /// 标注逻辑
        /// </summary>
        /// <param name="firstLine"></param>
        /// <returns></returns>
        public bool SetDuctsTag(Revit.ObmeMex firstLine)
        {
            // This value is treated as millimetres: ReselectingParaTypeButton_Click converts it
            // from DUT_MILLIMETERS to internal units.
            double fontHeight = this.fontHigtht;
            double minLen = 2000 * 1.0;

            List<Revit.ObmeMex> listLeadLine = null;
            List<Revit.ObmeMex> listLeadLTagLine = null;
            List<Autodesk.Revit.DB.Arc> listArcs = null;
            XYZ vVector = null;
            Revit.ObmeMex secondLine = null;
            Revit.ObmeMex mainLine = null;
            // The helper is built from the current values of ListDuctOrPipe, SecondLine and
            // MarkPoint, so the caller must assign these before calling SetDuctsTag. Its results
            // are read only after the pick below returns.
            using (MultipePipeLinesJin updatetJin = new MultipePipeLinesJin(this.UiDoc, this.workplane, multipePipeDimData, ListDuctOrPipe, SecondLine, MarkPoint, minLen, fontHeight))
            {
                try
                {
                    // The returned point is not kept, and the lead lines are taken from the helper
                    // afterwards. Pressing Escape, or any other failure of the pick, throws; the
                    // catch turns that into false before any tag is created.
                    Sel.PickPoint(GlobalLanguageConvertHelper.MarkDimensionView.Main_Move());
                }
                catch
                {
                    return false;
                }
                listLeadLine = updatetJin.LeadLines;
                listLeadLTagLine = updatetJin.LeadLTagLines;
                listArcs = updatetJin.LeadCurves;
                vVector = updatetJin.vVector;
                mainLine = updatetJin.MainLine;

                // secondLine stays null unless the helper reports one, and a null secondLine skips
                // the reordering step below.
                if (updatetJin.ExistSecondLine)
                {
                    secondLine = updatetJin.SecondLine;
                }
                updatetJin.Dispose();
            }
            if (multipePipeDimData.LineType.Contains("双线"))
            {
                // Indexes 0 and 1 are read below, so at least two tag lines are required.
                if (secondLine != null && secondLine.Line != null && listLeadLTagLine.Count > 1)
                {
                    XYZ newPoint = mainLine.EndPoint;//或走向起点
                    if (Geometry.LessThan(newPoint.DistanceTo(listLeadLTagLine[1].StartPoint), mainLine.StartPoint.DistanceTo(listLeadLTagLine[1].StartPoint)))
                    {
                        newPoint = mainLine.StartPoint;
                    }
                    if (Geometry.LessThan(newPoint.DistanceTo(listLeadLTagLine[1].StartPoint), newPoint.DistanceTo(listLeadLTagLine[0].StartPoint)))
                    {
                        ListDuctOrPipe.Reverse();
                    }
                }
            }
            if (listLeadLine.Count == 0)
            {
                return false;
            }
            // AngleOnPlaneTo gives a value from 0 to 2π, measured from the view's up direction to
            // the reversed first tag-line vector. GetFamilyNameAndSymbolName treats values below π
            // as the "Left" families and the rest as "Right"; for example, π/2 picks a Left
            // variant and 3π/2 a Right one.
            double dAngle = Doc.ActiveView.UpDirection.AngleOnPlaneTo(-listLeadLTagLine[0].LineVector, -Doc.ActiveView.ViewDirection);
            // The helper's lead lines become the per-element lines, and its MainLine is passed as
            // the base line that CreatMultiDims uses for elbows and horizontal line length.
            ReselectingParaTypeButton_Click(ListDuctOrPipe, listLeadLine, vVector, fontHeight, minLen, dAngle, firstLine, mainLine);
            return true;
        }
        /// <summary>
        /// 找族名称
        /// </summary>
        /// <param name="elePipeOrDuct">管道或者是风管</param>
        /// <param name="dAngle"></param>
        /// <param name="multipePipeDimData"></param>
        /// <returns></returns>
        public string GetFamilyNameAndSymbolName(Element elePipeOrDuct, double dAngle, MultipePipeDimData multipePipeDimData)
        {
            // Any element that is not a Pipe, Duct or CableTray gets an empty name.
            // FindFirstTagType still builds a family name from that empty string.
            string simName = string.Empty;
            if (elePipeOrDuct is Pipe)
            {
                // The angle split mirrors the one in SetDuctsTag: below π gives the Left resource,
                // π or more gives the Right resource.
                if (dAngle < Math.PI)
                {
                    // This is an exact comparison with the single character for "above". Other
                    // methods use Contains, so a longer TextPosition value falls into the "Down"
                    // branch here.
                    if (multipePipeDimData.TextPosition == "上")
                    {
                        simName = AddInResource.IndepSim_PipeUpMarkLeft;
                    }
                    else
                    {
                        simName = AddInResource.IndepSim_PipeDownMarkLeft;
                    }
                }
                else
                {
                    if (multipePipeDimData.TextPosition == "上")
                    {
                        simName = AddInResource.IndepSim_PipeUpMarkRight;
                    }
                    else
                    {
                        simName = AddInResource.IndepSim_PipeDownMarkRight;
                    }
                }
            }
            else if (elePipeOrDuct is Duct)
            {
                if (dAngle < Math.PI)
                {
                    if (multipePipeDimData.TextPosition == "上")
                    {
                        simName = AddInResource.IndepSim_DuctUpMarkLeft;
                    }
                    else
                    {
                        simName = AddInResource.IndepSim_DuctDownMarkLeft;
                    }
                }
                else
                {
                    if (multipePipeDimData.TextPosition == "上")
                    {
                        simName = AddInResource.IndepSim_DuctUpMarkRight;
                    }
                    else
                    {
                        simName = AddInResource.IndepSim_DuctDownMarkRight;
                    }
                }
            }
            else if (elePipeOrDuct is CableTray)
            {
                if (dAngle < Math.PI)
                {
                    if (multipePipeDimData.TextPosition == "上")
                    {
                        simName = AddInResource.IndepSim_CableTrayUpMarkLeft;
                    }
                    else
                    {
                        simName = AddInResource.IndepSim_CableTrayDownMarkLeft;
                    }
                }
                else
                {
                    if (multipePipeDimData.TextPosition == "上")
                    {
                        simName = AddInResource.IndepSim_CableTrayUpMarkRight;
                    }
                    else
                    {
                        simName = AddInResource.IndepSim_CableTrayDownMarkRight;
                    }
                }
            }
            return simName;
        }

        /// <summary>
        /// 调用族
        /// </summary>
        /// <param name="family"></param>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool MultiPipeLoadFamily(ref Family family, Document doc, string path)
        {
            try
            {
                // A SubTransaction can only start inside an open Transaction. Any exception,
                // including one thrown during rollback, is caught by the outer handler and turned
                // into false.
                SubTransaction subtrans = new SubTransaction(doc);
                try
                {
                    subtrans.Start();
                    // If LoadFamily reports false, the sub-transaction is rolled back.
                    // FindFirstTagType ignores this bool and checks the family reference instead.
                    if (!doc.LoadFamily(path, out family))
                    {
                        subtrans.RollBack();
                        return false;
                    }
                    subtrans.Commit();
                }
                catch (System.Exception ex)
                {
                    subtrans.RollBack();
                    return false;
                }
            }
            catch (System.Exception ee)
            {
                return false;
            }
            return true;
        }
        //初始化要生成的引出线
        private void CreatLeaderLine(List<Revit.ObmeMex> mainLine)
        {
            // A null or empty list adds nothing to the group set.
            if (mainLine == null || mainLine.Count < 1)
            {
                return;
            }

            foreach (Revit.ObmeMex item in mainLine)
            {
                // Each line becomes one detail curve, and each curve is inserted into the shared
                // newgrpElement set.
                DetailCurve dc = Doc.CreatHYDetailCurve(item.Line);
                newgrpElement.Insert(dc);
            }
        }
        //创建填充引出线
        private void CreatArcFilledRegion(List<Arc> arcs)
        {
            // Arcs are consumed in pairs, so an odd count creates nothing at all, not even the
            // complete pairs.
            if (arcs == null || arcs.Count < 1 || arcs.Count % 2 != 0)
            {
                return;
            }

            List<Arc> listCreatRegion = null;
            // The pairs are (0,1), (2,3) and so on, and each pair becomes one round filled region.
            // For example, four arcs give two regions.
            for (int i = 0; i < arcs.Count; i = i + 2)
            {
                listCreatRegion = new List<Arc>();
                listCreatRegion.Add(arcs[i]);
                listCreatRegion.Add(arcs[i + 1]);

                FilledRegion fRegion = FilledRegionManage.CreatRoundFilledRegion(Doc, listCreatRegion);

                newgrpElement.Insert(fRegion);
            }
        }
        //找第一个标注的文字
        private string GetTagTextWidth(Element elePipeOrDuct, FamilySymbol targetSymbol)
        {
            // The element must have a LocationCurve. Otherwise GetLocationLine returns null and
            // the endpoint read on the next line throws outside the try.
            string s = "";
            Curve c = GetLocationLine(elePipeOrDuct);
            // The midpoint of the element's curve is only a placement point for the throwaway tag;
            // where the tag ends up has no effect on its text.
            XYZ tmpPoint = (c.GetEndPoint(0) + c.GetEndPoint(1)) / 2;
            SubTransaction subTrans = new SubTransaction(Doc);
            try
            {
                subTrans.Start();
                XYZ l = tmpPoint;
                // The tag exists only long enough to read its text. The regenerate is what fills
                // in TagText for the new type, and the rollback removes the tag again.
                IndependentTag tmpTag = RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(elePipeOrDuct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, l);
                tmpTag.ChangeTypeId(targetSymbol.Id);
                Doc.Regenerate();
                s = tmpTag.TagText;
                subTrans.RollBack();
            }
            catch (Exception ee)
            {
                ee.ToString();
                // Rollback happens only while the sub-transaction is still started. The method
                // then returns an empty string.
                if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                {
                    subTrans.RollBack();
                }
            }

            return s;
        }
        /// <summary>
        /// 获取管线的曲线
        /// </summary>
        /// <param name="e">需要获取曲线的管线</param>
        /// <returns>返回获取的曲线</returns>
        private Curve GetLocationLine(Element e)
        {
            Curve c = null;
            try
            {
                // For a point-based or absent location, `as` yields null and reading .Curve
                // throws. The empty catch turns that into a null return.
                c = (e.Location as LocationCurve).Curve;
            }
            catch
            { }
            return c;
        }
        /// <summary>
        /// Set in the constructor from RevitVersion.GetVersionNumber. retPDZM reads the static
        /// RevitVersion.Version instead of this field.
        /// </summary>
        public string revitVer = "";
        private void ReselectingParaTypeButton_Click(List<DimData> listPipeOrDuct, List<Revit.ObmeMex> mainLine, XYZ vSpace, double fontHeight, double minLen, double dAngle, Revit.ObmeMex firstLine, Revit.ObmeMex mainLine2)
        {
            fontHeight = UnitConvert.CovertToAPI(fontHeight, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS);

            // longTag ends up as the largest rounded text width in millimetres across all
            // elements, and every tag then shares it.
            double longTag = 0;
            double[] strTextWidth = new double[listPipeOrDuct.Count];
            // 获取标注横向长度，取最大值
            for (int i = 0; i < listPipeOrDuct.Count; i++)
            {
                // Element i is paired with lead line Count-1-i, so the lead-line list must be at
                // least as long as the element list. With three elements, element 0 uses
                // mainLine[2] and element 2 uses mainLine[0].
                GetTagTextWidth(mainLine[listPipeOrDuct.Count - 1 - i], listPipeOrDuct[i].Element, dAngle, ref strTextWidth, ref longTag, i);
            }
            //创建多管标注    
            for (int i = 0; i < listPipeOrDuct.Count; i++)
            {
                // The second pass uses the same reversed pairing as the measuring pass and the
                // common longTag, so all tags resolve to the same width-suffixed type.
                CreatMultiDims(mainLine[listPipeOrDuct.Count - 1 - i], listPipeOrDuct[i].Element, dAngle, mainLine2, longTag, firstLine);

            }

        }


        /// <summary>
        /// 创建水平线
        /// </summary>
        /// <param name="lineToLevel"></param>
        /// <param name="offLen"></param>
        /// <returns></returns>
        private ObmeMex UpdateOffSetHoriLine(ObmeMex lineToLevel, double offLen)
        {
            // The new end point lies offLen back from StartPoint, against the normalized
            // LineVector. For example, a start at (0,0,0) with a vector along +X and offLen 2
            // gives an end at (-2,0,0).
            XYZ vec = (lineToLevel.StartPoint - lineToLevel.LineVector.Normalize() * offLen);
            return new ObmeMex(lineToLevel.StartPoint, vec);
        }
        //创建临时标注-以便找出文字标注长度
        private void GetTagTextWidth(ObmeMex lineToLevel, Element elePipeOrDuct, double angle, ref double[] strTextWidth, ref double longTag, int i)
        {
            XYZ p1 = lineToLevel.EndPoint;
            XYZ p2 = lineToLevel.StartPoint;
            // 查找第一个符合要求的标注
            // 创建标注常规标注族
            FamilySymbol idimtype = null;
            // If no matching tag type exists, the method returns early. strTextWidth[i] then stays
            // 0 and longTag is unchanged.
            if (!FindFirstTagType(ref idimtype, elePipeOrDuct, angle))
            {
                return;
            }

            TextNote t;
            IndependentTag tag = null;
            // strLTextHeight must parse as a number, or double.Parse throws. The 0.7 is the width
            // factor passed to the text note type lookup.
            TextNoteType defaultTextType = RevitDocumentExtension.GetTextNoteType(Doc, double.Parse(multipePipeDimData.strLTextHeight), 0.7, multipePipeDimData.strTextFont);
            // For these two category ids the text is built from parameters: system type, diameter
            // and elevation joined with dashes. No tag is created in this branch, so tag stays
            // null.
            if (elePipeOrDuct.Category.Id.IntegerValue == -2008160 ||
                elePipeOrDuct.Category.Id.IntegerValue == -2008161)
            {
                string pipeSystemType = string.Empty;
                string strPipeDim = string.Empty;

                string offSetStr = OffSetStrSet(elePipeOrDuct);
                //拼装完整的字符串
                ParDiameterOfElePara(elePipeOrDuct, out pipeSystemType, out strPipeDim);
                string strLine = pipeSystemType + "-" + strPipeDim + "-" + offSetStr;
                t = UnifiedModified.HYCreatTextNote(Doc, strLine, XYZ.Zero, defaultTextType);
            }
            else
            {
                //在标高中创建标高引注
                if (multipePipeDimData.TextPosition.Contains("上"))
                { tag = RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(elePipeOrDuct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, p2); }
                else
                {
                    //管道长度
                    double pipeLen = p1.DistanceTo(p2);
                    tag = RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(elePipeOrDuct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, p2 - lineToLevel.LineVector * (pipeLen + 0.5 * Doc.ActiveView.Scale / 304.8));
                }
                // 修改选用的标注族
                tag.ChangeTypeId(idimtype.Id);

                //文字标注生成一个tagText，借用此tagText，获取它的长度。
                t = UnifiedModified.HYCreatTextNote(Doc, tag.TagText, XYZ.Zero, defaultTextType);
            }

            //更新文档
            Doc.Regenerate();
            // 获取文字标注的长度
            double objWidth = UnifiedModified.GetTextNoteWidth(Doc, t);

            // The temporary tag and text note are deleted directly in the caller's transaction,
            // not in a sub-transaction. The second regenerate then clears them from the view.
            if (tag != null)
            {
                RevitDocumentExtension.DeleteElement(Doc, Doc.GetElement(tag.Id));
            }
            RevitDocumentExtension.DeleteElement(Doc, Doc.GetElement(t.Id));
            Doc.Regenerate();

            //长度转换为以mm为单位
            double fObjwigth = objWidth * 304.8;
            //向上取整，并为300的整数倍
            fObjwigth = Math.Ceiling(fObjwigth);
            // Rounding up to the next multiple of 300 mm, traced with numbers: 0.5 ft becomes
            // 152.4, then 153, remainder 153, plus 147, giving 300. 1.2 ft becomes 365.76, then
            // 366, remainder 66, plus 234, giving 600. An exact 300 or a 0 is left unchanged.
            double q = fObjwigth % 300;
            if (q != 0)
            {
                double k = 300 - q;
                fObjwigth = fObjwigth + k;
            }
            strTextWidth[i] = fObjwigth;
            // Only the maximum is kept, so one long label widens every tag in the group.
            longTag = longTag > fObjwigth ? longTag : fObjwigth;
        }
        //创建多管标注
        private void CreatMultiDims(ObmeMex lineToLevel, Element elePipeOrDuct, double angle, Revit.ObmeMex BaseLine, double longTag, Revit.ObmeMex firstLine)
        {
            XYZ p1 = lineToLevel.EndPoint;
            XYZ p2 = lineToLevel.StartPoint;
            // 查找第一个符合要求的标注
            // 创建标注常规标注族
            FamilySymbol symbol = null;
            // Passing longTag makes FindFirstTagType look for, or create, a type whose name ends
            // in "_" + longTag/100; for example, a longTag of 600 gives "_6".
            if (!FindFirstTagType(ref symbol, elePipeOrDuct, angle, longTag))
            {
                return;
            }
            // The tag and all later type-parameter edits sit in this sub-transaction. It is
            // committed at the end, or rolled back entirely for linked elements.
            SubTransaction subTrans = new SubTransaction(UiDoc.Document);
            subTrans.Start();

            IndependentTag tag1 = null;


            //在标高中创建标高引注
            if (multipePipeDimData.TextPosition.Contains("上"))
            { tag1 = RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(elePipeOrDuct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, p2); }
            else
            {
                //管道长度
                double pipeLen = p1.DistanceTo(p2);
                tag1 = RevitVersionFuncs.NewTag(Doc, Doc.ActiveView, new Reference(elePipeOrDuct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, p2 - lineToLevel.LineVector * (pipeLen + 0.5 * Doc.ActiveView.Scale / 304.8));

            }
            tag1.HasLeader = true;
            // The element's location must be a straight Line. An arc location gives null here, and
            // single-line mode then reads its Direction.
            Line pLine = (elePipeOrDuct.Location as LocationCurve).Curve as Line;
            // This is an exact comparison, unlike the Contains check in SetDuctsTag. In
            // double-line mode every tag shares the elbow at firstLine.EndPoint.
            if (multipePipeDimData.LineType.Equals("双线"))
            {
                tag1.LeaderElbow = firstLine.EndPoint;
            }
            else
            {
                // IsParallelTo also accepts the opposite direction. Elements not parallel to the X
                // axis keep whatever elbow Revit assigns.
                if (pLine.Direction.IsParallelTo(XYZ.BasisX))
                {
                    // The elbow sits half a scale-millimetre back along the base line vector. At a
                    // scale of 100 that is 50 mm in model units.
                    tag1.LeaderElbow = p2 - BaseLine.LineVector * 0.5 * Doc.ActiveView.Scale / 304.8;
                }
            }
            // 修改选用的标注族
            tag1.ChangeTypeId(symbol.Id);
            // These are type parameters, so the edits change every tag that uses this
            // width-suffixed type, not only the new tag.
            if (symbol != null)
            {
                double gap = 0.500; //控制短距离文字标注预留空间
                //修改文字段注的族参数
                foreach (Autodesk.Revit.DB.Parameter p in symbol.Parameters)
                {
                    //文字长度    
                    if (p.Definition.Name == "文字长度")
                    {
                        if (multipePipeDimData.TextPosition.Contains("上"))
                        {
                            // When the text is above, the text length is the shared longTag
                            // converted from model millimetres to paper feet. For example, 600 mm
                            // at a scale of 100 gives 600/304.8/100 ≈ 0.0197 ft, which is 6 mm on
                            // paper.
                            p.Set(longTag / 304.8 / Doc.ActiveView.Scale);

                        }
                        else
                        {
                            //引起线长度
                            double dis = p1.DistanceTo(p2);
                            // When the text is below, the text length follows this element's own
                            // lead line length (in feet) divided by the view scale.
                            p.Set(dis / Doc.ActiveView.Scale);
                        }

                    }
                    //水平文字长变
                    else if (p.Definition.Name == "水平文字长度" || p.Definition.Name == "水平文字长度_Default")
                    {
                        // The horizontal text length is fixed at 0.5 mm, stored in feet.
                        p.Set(gap / 304.8);
                    }
                    //箭头样式
                    else if (p.Definition.Name == "类型")
                    {
                        ElementType tt = GetTaggedArrowStyle();
                        // If no element type has the configured arrow style name, the parameter is
                        // set to InvalidElementId.
                        ElementId elementId = null == tt ? ElementId.InvalidElementId : tt.Id;
                        p.Set(elementId);
                    }
                    //文字大小
                    else if (p.Definition.Name == "文字大小")
                    {
                        // The tag's text size is four times the dialog height, in millimetres,
                        // converted to feet. A height of "3" gives 12 mm, which is about 0.0394
                        // ft.
                        double d = double.Parse(multipePipeDimData.strLTextHeight) * 4 / 304.8;
                        p.Set(d);
                    }
                    else if (p.Definition.Name == "水平线长度")
                    {
                        // tagLen is the type's current value in millimetres, and lineLen is the
                        // base line length in metres. For example, a 50 ft base line is 15.24 m;
                        // with font height 3 that maps to 102 mm, which replaces the current value
                        // only if it is larger.
                        double tagLen = p.AsDouble() * 304.8;
                        double lineLen = BaseLine.StartPoint.DistanceTo(BaseLine.EndPoint) * 304.8 / 1000;//单位m
                        double hideLineLen = GetHideHoriLen(lineLen, double.Parse(multipePipeDimData.strLTextHeight));
                        hideLineLen = hideLineLen >= tagLen ? hideLineLen : tagLen;
                        p.Set(hideLineLen / 304.8);
                    }
                }
                // For an element from a linked document, the rollback removes the tag and undoes
                // all the parameter edits.
                if (elePipeOrDuct.Document.IsLinked)
                {
                    subTrans.RollBack();
                    return;
                }
            }
            subTrans.Commit();
        }

        /// <summary>
        /// 获取水平引出线的长度
        /// </summary>
        /// <param name="dLineLen"></param>
        /// <param name="dFontHeight"></param>
        /// <returns></returns>
        public double GetHideHoriLen(double dLineLen, double dFontHeight)
        {
            double dHideLen = 0;
            // Banding is on the line length in metres: below 10 or above 100 gives 77; then 102,
            // 124, 143 and 159 for each 10 m band up to 50; and 223 from 50 to 100 inclusive. A 35
            // m line gives 143. A NaN length fails every comparison and returns 0.
            if (dLineLen < 10 || dLineLen > 100)
            {
                dHideLen = GetLineLen(dFontHeight, 77d);
            }
            else if (dLineLen >= 10 && dLineLen < 20)
            {
                dHideLen = GetLineLen(dFontHeight, 102d);
            }
            else if (dLineLen >= 20 && dLineLen < 30)
            {
                dHideLen = GetLineLen(dFontHeight, 124d);
            }
            else if (dLineLen >= 30 && dLineLen < 40)
            {
                dHideLen = GetLineLen(dFontHeight, 143d);
            }
            else if (dLineLen >= 40 && dLineLen < 50)
            {
                dHideLen = GetLineLen(dFontHeight, 159d);
            }
            else if (dLineLen >= 50 && dLineLen <= 100)
            {
                dHideLen = GetLineLen(dFontHeight, 223d);
            }
            return dHideLen;
        }

        /// <summary>
        /// Scales a base length by font height. Heights of 3 or less keep the base value. Exactly 4
        /// or 5 multiply it by 1.3. Anything else, such as 3.5, 4.5 or 6, multiplies it by 1.8. For
        /// example, base 102 with height 4 gives 132.6, and with height 3.5 gives 183.6.
        /// </summary>
        public double GetLineLen(double dFontHeight, double dBaseValue)
        {
            double dLineLen = 0;
            if (dFontHeight <= 3)
            {
                dLineLen = dBaseValue;
            }
            else if (dFontHeight == 4 || dFontHeight == 5)
            {
                dLineLen = dBaseValue * 1.3;
            }
            else
            {
                dLineLen = dBaseValue * 1.8;
            }
            return dLineLen;
        }

        /// <summary>
        /// 找类型样式
        /// </summary>
        /// <returns></returns>
        private ElementType GetTaggedArrowStyle()
        {
            try
            {
                var collector = new FilteredElementCollector(Doc);
                // Every ElementType in the document is collected. Find returns the first one whose
                // name equals ArrowStyle, so among duplicate names the collector's order decides.
                // Returns null when nothing matches or when any exception occurs.
                List<ElementType> allCurveCategory = collector.OfClass(typeof(ElementType)).Cast<ElementType>().ToList();
                return allCurveCategory.Find(ee => ee.Name == multipePipeDimData.ArrowStyle);
            }
            catch (Exception e1)
            {
                return null;
            }
        }
        /// <summary>
        /// 标高偏移量
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="mainLine"></param>
        /// <param name="vSpace"></param>
        /// <param name="fontHeight"></param>
        /// <param name="stringWidth"></param>
        private void AjustPos(IndependentTag tag, Revit.ObmeMex mainLine, XYZ vSpace, double fontHeight, ref double stringWidth)
        {
            HYRotateFamilyInstance rotateEle = new HYRotateFamilyInstance();
            MarkOperation markOp = new MarkOperation();
            // The move along the tag's main line uses this unit direction from its start to its
            // end.
            XYZ _vector = mainLine.EndPoint.Subtract(mainLine.StartPoint).Normalize();
            //度量尺寸
            stringWidth = 0; double highTag = 0;
            GetTagTextWidthAndHeight(tag.TagText, Doc, ref stringWidth, ref highTag);
            //预留空间
            int iScale = Doc.ActiveView.Scale;
            // A margin of five millimetres per unit of scale is added; at a scale of 100 that is
            // 500.
            stringWidth = stringWidth + 5 * iScale;
            //ft转换
            double cTagWidht = retPDZM(Doc, stringWidth) / 2;
            cTagWidht = Transfer.Utils.Common.MMToFeet(cTagWidht);
            highTag = Transfer.Utils.Common.MMToFeet(highTag);
            //向上
            if (multipePipeDimData.TextPosition.Contains("上"))
            {
                // With the text above, the tag moves along the line by half its width plus 3 mm
                // per unit of scale. It then moves sideways by half the text height: against
                // vSpace, or toward the view's down direction in double-line mode.
                fontHeight = Transfer.Utils.Common.MMToFeet(3 * iScale);
                double totalSpace = cTagWidht + fontHeight;
                rotateEle.MoveElement(totalSpace * _vector.Normalize(), tag);
                XYZ vDir = -vSpace;

                if (multipePipeDimData.LineType.Contains("双线"))
                {
                    vDir = -Doc.ActiveView.UpDirection.Normalize();
                }


                rotateEle.MoveElement(vDir * highTag / 2, tag);
            }
            else
            {
                // With the text below, only the along-line shift by half the padded width is
                // applied.
                rotateEle.MoveElement(cTagWidht * _vector.Normalize(), tag);
            }
        }
        /// <summary>
        /// 获取标注文字的宽度和高度
        /// </summary>
        /// <param name="tagText"></param>
        /// <param name="doc"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void GetTagTextWidthAndHeight(string tagText, Document doc, ref double width, ref double height)
        {
            // Both outputs are reset first, so they read as zero if MarkOperation leaves them
            // unchanged.
            height = 0;
            width = 0;
            new MarkOperation().GetTagTextWidthAndHeight(tagText, doc, ref width, ref height);
            // As a side effect, the userSetting field is replaced by a fresh instance. The width
            // is then scaled by the font's LeadRotia and by 0.8.
            userSetting = new UserSetting();
            CommonFont fontSetting = userSetting.GetFontSetting();
            width = width * fontSetting.LeadRotia * 0.8;
        }
        /// <summary>
        /// 返回标高字符串
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string OffSetStrSet(Element path)
        {
            string strReturn = "";
            //pipeLevel:1,管顶 2. 中心 3. 管底
            if (!tubeSynthe.BeOffset)
            {
                return strReturn;
            }
            //中心
            Parameter pOffset = path.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM);

            if (path is Pipe)
            {
                double offset = pOffset.AsDouble();
                //管外径
                Parameter pPipeDn1 = path.GetParameters("外径").FirstOrDefault();
                // Half the outer diameter, read from the parameter named "外径", is added for the
                // top of the pipe and subtracted for the bottom. That parameter must exist on
                // pipes.
                double pipeDiameterLF = offset + pPipeDn1.AsDouble() * .5;
                double pipeDiameterLB = offset - pPipeDn1.AsDouble() * .5;

                //管顶
                if (multipePipeDimData.PipeLevelType.Contains("管顶"))
                {
                    if (Geometry.LessThan(0, pipeDiameterLF))
                    {
                        // Feet are converted to metres, and the format "0.00m" keeps the m as a
                        // literal. An offset of 10 ft gives "DN3.05m". Zero and positive values
                        // get the DN prefix; negative values get none, so -2 ft gives "-0.61m".
                        strReturn = "DN" + (pipeDiameterLF * 0.3048).ToString("0.00" + "m");
                    }
                    else if (Geometry.IsEqual(pipeDiameterLF, 0))
                    {
                        strReturn = "DN" + (pipeDiameterLF * 0.3048).ToString("0.00" + "m");
                    }
                    else
                    {
                        strReturn = "" + (pipeDiameterLF * 0.3048).ToString("0.00" + "m");
                    }
                }
                //管底
                else if (multipePipeDimData.PipeLevelType.Contains("管底"))
                {
                    if (Geometry.LessThan(0, pipeDiameterLB))
                    {
                        strReturn = "DN" + (pipeDiameterLB * 0.3048).ToString("0.00" + "m");
                    }
                    else if (Geometry.IsEqual(pipeDiameterLB, 0))
                    {
                        strReturn = "DN" + (pipeDiameterLB * 0.3048).ToString("0.00" + "m");
                    }
                    else
                    {
                        strReturn = "" + (pipeDiameterLB * 0.3048).ToString("0.00" + "m");
                    }
                }
                else if (multipePipeDimData.PipeLevelType.Contains("中心"))
                {
                    if (Geometry.LessThan(0, offset))
                    {
                        strReturn = "DN" + (offset * 0.3048).ToString("0.00" + "m");
                    }
                    else if (Geometry.IsEqual(offset, 0))
                    {
                        strReturn = "DN" + (offset * 0.3048).ToString("0.00" + "m");
                    }
                    else
                    {
                        strReturn = "" + (offset * 0.3048).ToString("0.00" + "m");
                    }
                }
            }
            else if (path is Duct)
            {
                //取顶/底高程
                if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                {
                    // Ducts and cable trays read top or bottom elevation from parameters looked up
                    // by name. A missing parameter yields null, which gives an empty result below.
                    pOffset = path.GetParameters("顶高程").FirstOrDefault();
                }
                else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                {
                    pOffset = path.GetParameters("底高程").FirstOrDefault();
                }
            }
            else if (path is CableTray)
            {
                if (multipePipeDimData.CableTrayLevelType.Contains("管顶"))
                {
                    pOffset = path.GetParameters("顶高程").FirstOrDefault();
                }
                else if (multipePipeDimData.CableTrayLevelType.Contains("管底"))
                {
                    pOffset = path.GetParameters("底高程").FirstOrDefault();
                }
            }

            ///风管电缆桥架的处理
            if (path is Duct || path is CableTray)
            {
                // A null parameter, or one without a value, leaves the result empty. Otherwise the
                // same DN and metre formatting used for pipes applies.
                if (pOffset != null && pOffset.HasValue)
                {
                    double lfValue = pOffset.AsDouble();
                    if (Geometry.LessThan(0, lfValue))
                    {
                        strReturn = "DN" + (lfValue * 0.3048).ToString("0.00" + "m");
                    }
                    else if (Geometry.IsEqual(lfValue, 0))
                    {
                        strReturn = "DN" + (lfValue * 0.3048).ToString("0.00" + "m");
                    }
                    else
                    {
                        strReturn = "" + (lfValue * 0.3048).ToString("0.00" + "m");
                    }
                }
            }

            return strReturn;
        }
        //拼装管系统类型&&直径
        private void ParDiameterOfElePara(Element path, out string systemType, out string diameter)
        {
            //管道系统类型
            string strSystype = "";
            string diameterValue = "";
            // Trim('m') strips any run of m characters from both ends, so a value string such as
            // 100mm becomes 100.
            char[] charFilterDiameter = { 'm' };
            if (path is Pipe)
            {
                strSystype = path.GetParameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).AsValueString().Trim();
                // A trailing dash is appended only when the system type has no dash anywhere in
                // it.
                if (!strSystype.Contains("-"))
                {
                    strSystype = strSystype + "-";
                }
                diameterValue += "DN" + path.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsValueString().Trim().Trim(charFilterDiameter);
            }
            else if (path is CableTray)
            {
                // For cable trays, the type's name stands in for a system type, and the size is
                // written as width X height.
                strSystype = path.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM)
                             .Element.Name;
                diameterValue += path.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsValueString().Trim(charFilterDiameter).Trim()
                   + "X" +
                   path.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsValueString().Trim(charFilterDiameter);
            }
            else if (path is Duct)
            {
                strSystype = path.GetParameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM).AsValueString().Trim();
                if (!strSystype.Contains("-"))
                {
                    strSystype = strSystype + "-";
                }
                Parameter pDiameter = path.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                Parameter pDuctDiameter = path.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                // A duct with a width parameter is written as width X height; otherwise, if it has
                // a diameter parameter, as DN plus the diameter.
                if (pDiameter != null)
                {
                    diameterValue += pDiameter.AsValueString().Trim(charFilterDiameter).Trim()
              + "X" +
              path.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsValueString().Trim(charFilterDiameter).Trim();
                }
                else if (pDuctDiameter != null)
                {
                    diameterValue += "DN" + pDuctDiameter.AsValueString().Trim().Trim(charFilterDiameter);
                }
            }
            else if (path is Conduit)
            {
                strSystype = path.GetParameter(BuiltInParameter.RBS_CTC_SERVICE_TYPE).AsString();
                strSystype = strSystype == null ? null : strSystype.ToString();
                if (strSystype != null && !strSystype.Contains("-"))
                {
                    strSystype = strSystype + "-";
                }
                diameterValue += "DN" + path.GetParameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM).AsValueString().Trim().Trim(charFilterDiameter);
            }
            systemType = strSystype == null ? path.GetParameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM).AsValueString() : strSystype;
            // The diameter part always ends with a dash, even when it is empty for an unrecognised
            // element type.
            diameter = diameterValue + "-";
        }

        /// <summary>
        /// 按Revit版本修正文字宽度
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="targetWidth"></param>
        /// <returns></returns>
        private double retPDZM(Document doc, double targetWidth)
        {
            // The correction depends on the static RevitVersion.Version string. For 2016 to 2018
            // the view scale is added, so 300 at a scale of 100 becomes 400. For 2014 and 2015 the
            // width is multiplied by 95. Any other version returns the width unchanged.
            if (WelviVio.Revit.RevitVersion.Version == "2016" || WelviVio.Revit.RevitVersion.Version == "2017" || WelviVio.Revit.RevitVersion.Version == "2018")
            {
                targetWidth = targetWidth + doc.ActiveView.Scale;
            }
            else if (WelviVio.Revit.RevitVersion.Version == "2014" || WelviVio.Revit.RevitVersion.Version == "2015")
            {
                targetWidth = targetWidth * 95;
            }
            return targetWidth;
        }
        /// <summary>
        /// 字符串真实长度
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns></returns>
        public static double GetStringLength(string strInput)
        {
            if (string.IsNullOrEmpty(strInput))
            { return 0; }
            // Null or empty input returns 0. ASCIIEncoding writes every character outside ASCII as
            // byte 63, the question mark, so such characters, and a literal question mark, count
            // 1.5 each, while every other byte counts 1.
            double length = 0.0d;
            ASCIIEncoding ascii = new ASCIIEncoding();
            foreach (byte b in ascii.GetBytes(strInput))//以ascii编码格式读取字节(bytes)数据<英文为一个字节,中文为两个字节>
            {
                if (b == 63)//去除类似于？、！、&等字符的估值宽度
                    length += 1.5;
                else
                    length += 1;
            }
            return length;
        }
        /// <summary>
        /// 查找第一个符合规格的标注
        /// </summary>
        /// <param name="targetSymbol"></param>
        /// <param name="elementPipeOrDuct"></param>
        /// <param name="dAngle"></param>
        /// <param name="longtag2"></param>
        /// <returns></returns>
        private bool FindFirstTagType(ref FamilySymbol targetSymbol, Element elementPipeOrDuct, double dAngle, double longtag2 = 0)
        {
            string strFamilyName = string.Empty;
            string strFamilyType = string.Empty;
            string strNewFamilyName = string.Empty;
            string strEndOne = "";
            string strEndTwo = "";
            string strEndThree = "";

            Document doc = UiDoc.ActiveView.Document;
            // 找标注族
            strFamilyName = GetFamilyNameAndSymbolName(elementPipeOrDuct, dAngle, multipePipeDimData);
            strNewFamilyName = strFamilyName + "_" + multipePipeDimData.strTextFont + "_" + multipePipeDimData.strLTextHeight;
            Family family = VelbeNex.ElementFilterUtility.ElementFilter.FindFamily(doc, strNewFamilyName);
            // When that copy is not yet loaded, EditFamily writes it to disk and it is then
            // loaded. On later runs with the same settings, FindFamily finds it directly.
            if (family == null)
            {
                string m_strFamilyPath = Path.Combine(WeldeRex.FamilyLibDatabase.GetDefFamilyLibPath(), @"地铁标注\" + WelviVio.Revit.RevitVersion.Version + @"\" + strFamilyName + ".rfa");
                string strSavePath = string.Empty;
                if (!EditFamily(strFamilyName, strNewFamilyName, ref strSavePath))
                {
                    return false;
                }
                // The bool result is ignored. A null family after loading shows a message to the
                // user and fails the lookup.
                MultiPipeLoadFamily(ref family, doc, strSavePath);
                if (family == null)
                {
                    WelviVio.Controls.BelbeTec.Show(" 载入标注族时出错，请检查安装文件夹下是否存在该族，或使用 HVAC-定义-族库定义 重新下载族库。 ");
                    return false;
                }
            }
            //找族类型
            if (elementPipeOrDuct is Pipe)
            {
                if (multipePipeDimData.SystemType)//------管道系统类型
                {
                    if (multipePipeDimData.PipeSystem == "消防")
                    { strEndOne = "消防水"; }
                    else
                    { strEndOne = "风管系统类型"; }

                }
                if (multipePipeDimData.PipeDiameter)//------直径
                {
                    strEndTwo = "管颈";
                }
                if (multipePipeDimData.Level)//------标高
                {
                    if (multipePipeDimData.PipeLevelType == "管底")
                    { strEndThree = "管底"; }
                    else if (multipePipeDimData.PipeLevelType == "中心")
                    { strEndThree = "中心"; }
                    else
                    { strEndThree = "管顶"; }
                }
            }
            ///风管的处理
            else if (elementPipeOrDuct is Duct)
            {
                if (multipePipeDimData.SystemType)//------风管系统类型
                {
                    if (multipePipeDimData.DuctSystem == "消防")
                    {
                        strEndOne = "消防水";
                    }
                    else { strEndOne = "风管系统类型"; }
                }
                if (multipePipeDimData.PipeDiameter)//------直径
                {
                    strEndTwo = "管颈";
                }
                if (multipePipeDimData.Level)//------标高
                {
                    if (multipePipeDimData.DuctLevelType == "管底") { strEndThree = "管底"; }
                    else if (multipePipeDimData.DuctLevelType == "中心") { strEndThree = "中心"; }
                    else { strEndThree = "管顶"; }
                }
            }

            ///桥架的处理
            else if (elementPipeOrDuct is CableTray)
            {
                if (multipePipeDimData.SystemType)////电缆桥架类型
                {
                    if (multipePipeDimData.CableTraySystem == "消防")
                    {
                        strEndOne = "桥架宽度x桥架高度";
                    }
                    else { strEndOne = "风管系统类型"; }
                }
                if (multipePipeDimData.PipeDiameter)//------直径
                {
                    strEndTwo = "管颈";
                }
                if (multipePipeDimData.Level)//------标高
                {
                    if (multipePipeDimData.CableTrayLevelType == "管底") { strEndThree = "管底"; }
                    else if (multipePipeDimData.CableTrayLevelType == "中心") { strEndThree = "中心"; }
                    else { strEndThree = "管顶"; }
                }
            }
            else
            { return true; }
            strFamilyType = strEndOne + strEndTwo + strEndThree;
            //查找符合要求的类型
            List<FamilySymbol> listIDimTypes = family.GetSymbols();
            FamilySymbol idimtype2 = null;
            // A zero longtag2 means the measuring pass, which requires an exact type name match.
            // Both callers pass targetSymbol in as null, and the checks below rely on that.
            if (longtag2 == 0)
            {
                foreach (FamilySymbol item in listIDimTypes)
                {
                    if (item.Name == strFamilyType)
                    {
                        targetSymbol = item;
                        break;
                    }
                }
                if (targetSymbol == null)
                {
                    return false;
                }
            }
            else
            {
                foreach (FamilySymbol item in listIDimTypes)
                {
                    // The wanted name is the base name plus "_" + longtag2/100. Because longTag is
                    // a multiple of 300, the suffix reads "_3", "_6", "_9" and so on.
                    if (item.Name == strFamilyType + "_" + (longtag2 / 100.0))
                    {
                        targetSymbol = item;
                        break;
                    }
                    else if (item.Name == strFamilyType)
                    {
                        idimtype2 = item;
                    }
                }
                if (targetSymbol == null)
                {
                    if (idimtype2 == null)
                    {
                        return false;
                    }
                    // If only the plain type exists, it is duplicated under the suffixed name.
                    // Duplication needs an open transaction, and the CreatMultiDims
                    // sub-transaction provides one.
                    targetSymbol = idimtype2.Duplicate(strFamilyType + "_" + (longtag2 / 100.0)) as FamilySymbol;
                    family.GetSymbols().Add(targetSymbol);
                }
            }


            return true;
        }
        /// <summary>
        ///  修改族类型
        /// </summary>
        /// <param name="strFamilyName"></param>
        /// <param name="strNewFamilyName"></param>
        /// <param name="m_strFamilySaveFullPath"></param>
        /// <returns></returns>
        public bool EditFamily(string strFamilyName, string strNewFamilyName, ref string m_strFamilySaveFullPath)
        {
            // 内建族族路径
            string strDefaultIDimFullPath = Path.Combine(LIB.Product.FamilyLocation, WelviVio.Revit.RevitVersion.GetVersionNumber(Doc), "地铁标注", strFamilyName + ".rfa");

            // The library family is opened as a separate document from the version-specific
            // folder, under the path built on the line above.
            Document docTarFamily = Doc.Application.OpenDocumentFile(strDefaultIDimFullPath);

            // 获取标注常规标注的类型
            var collector = new FilteredElementCollector(docTarFamily);
            View typeView = collector.OfClass(typeof(View)).First() as View;
            Transaction tran = new Transaction(docTarFamily, "替换族");
            try
            {
                tran.Start();
                FilteredElementCollector coll = new FilteredElementCollector(docTarFamily);
                // The text type is matched by a name containing "地铁标注-多管标注". If none exists,
                // reading its parameter throws, and the catch rolls back, closes the family and
                // returns false.
                TextElementType textElementType = coll.OfClass(typeof(TextElementType)).Cast<TextElementType>().ToList().Find(ee => ee.Name.Contains("地铁标注-多管标注"));
                //文字大小主体
                Parameter pPar2 = textElementType.GetParameter(BuiltInParameter.TEXT_SIZE);
                // The dialog height in millimetres becomes the TEXT_SIZE in feet; for example,
                // "3.5" gives about 0.0115 ft.
                double tHeightt = (double.Parse(multipePipeDimData.strLTextHeight)) / 304.8;
                pPar2.Set(tHeightt);

                Parameter pPar3 = textElementType.GetParameter(BuiltInParameter.TEXT_FONT);
                string texttt = multipePipeDimData.strTextFont;
                pPar3.Set(texttt);

                tran.Commit();
                SaveAsOptions saveAsOptions = new SaveAsOptions();

                saveAsOptions.OverwriteExistingFile = true;
                // The copy goes to a version-named folder under TEMP, which is created if it is
                // missing. An existing file with the same name is overwritten.
                string strTempDir = new DirectoryInfo(Environment.GetEnvironmentVariable("TEMP")).FullName + @"\" + WelviVio.Revit.RevitVersion.GetVersionNumber(Doc) + @"\";
                if (!Directory.Exists(strTempDir))
                {
                    Directory.CreateDirectory(strTempDir);
                }
                // The file is named after strNewFamilyName. Revit names a loaded family after its
                // file, which is how FindFirstTagType later finds it by that name.
                m_strFamilySaveFullPath = strTempDir + strNewFamilyName + ".rfa";
                docTarFamily.SaveAs(m_strFamilySaveFullPath, saveAsOptions);
                docTarFamily.Close(false);
            }
            catch (Exception ex)
            {
                tran.RollBack();
                docTarFamily.Close(false);
                return false;
            }
            return true;
        }

        /// <summary>
        ///  获取自定义族类型
        /// </summary>
        /// <returns>实例族类型</returns>
        public FamilySymbol GetFamilySymbol(string typeName, string familyName, string symbolName, bool isSplit = false)
        {
            FamilySymbol targetFamilySymbol = null;
            // When isSplit is set, several base names are swapped for their fire-protection
            // variants. Both "标注多管00_竖管_带直径" and "标注多管_竖管1" map to the same variant.
            if (familyName == "标注多管00_竖管多管" && isSplit)
            {
                familyName = "标注多管00_竖管多管_消防";
            }
            else if (familyName == "标注多管000_竖管多管_带标高" && isSplit)
            {
                familyName = "标注多管000_竖管多管_带标高_消防";
            }
            else if (familyName == "标注多管00_竖管_带标高" && isSplit)
            {
                familyName = "标注多管00_竖管_带标高_消防";
            }
            else if (familyName == "标注多管00_竖管_带直径" && isSplit)
            {
                familyName = "标注多管00_竖管_带直径_消防";
            }
            else if (familyName == "标注多管_竖管1" && isSplit)
            {
                familyName = "标注多管00_竖管_带直径_消防";
            }
            string m_strFamilyPath = Path.Combine(LIB.Product.FamilyLocation, WelviVio.Revit.RevitVersion.GetVersionNumber(Doc), typeName, familyName);
            Family targetFamily = null;
            SubTransaction tg1 = null;
            try
            {
                //先利用过滤器查找
                var families = HYElementFilter.GetElementByCategory(Doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctTags);
                foreach (Element family in families)
                {
                    if ((family as FamilySymbol).Family.Name == familyName.Substring(0, familyName.IndexOf("_")) && (family as FamilySymbol).Name == symbolName)
                    {
                        return targetFamilySymbol = family as FamilySymbol;
                    }
                }
                // Only when no match is already loaded is the file loaded, inside a
                // sub-transaction that needs an open outer transaction.
                tg1 = new SubTransaction(Doc);
                tg1.Start();
                Doc.LoadFamily(m_strFamilyPath, out targetFamily);
                tg1.Commit();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Whatever happens in the try, a sub-transaction that did not commit is rolled
                // back here.
                if (tg1 != null && tg1.GetStatus() != TransactionStatus.Committed)
                {
                    tg1.RollBack();
                }
            }
            // The newly loaded family is searched with the same name rule. The method returns null
            // if nothing matches.
            if (targetFamily != null)
            {
                foreach (FamilySymbol item in targetFamily.GetSymbols())
                {
                    if (item.Family.Name == familyName.Substring(0, familyName.IndexOf("_")) && item.Name == symbolName)
                    {
                        targetFamilySymbol = item;
                        break;
                    }
                }
            }
            return targetFamilySymbol;

        }

        /// <summary>
        /// 获取族的名字和symbol名字
        /// </summary>
        /// <param name="elePipeOrDuct"></param>
        /// <param name="strFamilyName"></param>
        /// <param name="strSymbol"></param>
        /// <returns></returns>
        public bool GetFamilyNameAndSymbolName(Element elePipeOrDuct, ref string strFamilyName, ref string strSymbol)
        {
            // The family is chosen by line mode and element type. A duct that has a parameter
            // named "直径" uses the multi-pipe family in both modes. Any element other than a duct,
            // pipe or cable tray returns false and leaves both names unchanged.
            if (multipePipeDimData.LineType.Contains("双线"))
            {
                if (elePipeOrDuct is Duct)
                {
                    if (elePipeOrDuct.GetParameters("直径").Count > 0)
                    {
                        strFamilyName = "标注多管00_竖管多管";
                    }
                    else
                    {
                        strFamilyName = "标注多管00_竖管_带标高";
                    }
                }
                else if (elePipeOrDuct is Pipe)
                {
                    strFamilyName = "标注多管000_竖管多管_带标高";
                }
                else if (elePipeOrDuct is CableTray)
                {
                    strFamilyName = "标注多管00_桥架_带标高";
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (elePipeOrDuct is Duct)
                {
                    if (elePipeOrDuct.GetParameters("直径").Count > 0)
                    {
                        strFamilyName = "标注多管00_竖管多管";
                    }
                    else
                    {
                        strFamilyName = "标注多管00_竖管_带直径";
                    }
                }
                else if (elePipeOrDuct is Pipe)
                {
                    strFamilyName = "标注多管_竖管";
                }
                else if (elePipeOrDuct is CableTray)
                {
                    strFamilyName = "标注多管_竖管_带直径";
                }
                else
                {
                    return false;
                }
            }

            // With none of the three content options selected there is nothing to show, and false
            // is returned. The branches that follow cover the remaining combinations, with all
            // three options on handled by the final else.
            if (multipePipeDimData.SystemType == false &&
                multipePipeDimData.PipeDiameter == false &&
                multipePipeDimData.Level == false)
            {
                return false;
            }
            else if (multipePipeDimData.SystemType == true &&
                     multipePipeDimData.PipeDiameter == false &&
                     multipePipeDimData.Level == false)
            {
                if (elePipeOrDuct is Duct)
                {
                    strSymbol = "风管系统类型";
                }
                else if (elePipeOrDuct is Pipe)
                {
                    strSymbol = "管道系统类型";
                }
                else if (elePipeOrDuct is CableTray)
                {
                    strSymbol = "桥架宽度x桥架高度";
                }
            }
            else if (multipePipeDimData.SystemType == false &&
                     multipePipeDimData.PipeDiameter == true &&
                     multipePipeDimData.Level == false)
            {
                if (elePipeOrDuct is Duct)
                {
                    strSymbol = "管颈";
                }
                else if (elePipeOrDuct is Pipe)
                {
                    strSymbol = "管颈_带直径";
                }
                else if (elePipeOrDuct is CableTray)
                {
                    strSymbol = "工程直径";
                }
            }
            else if (multipePipeDimData.SystemType == false &&
                     multipePipeDimData.PipeDiameter == false &&
                      multipePipeDimData.Level == true)
            {
                if (elePipeOrDuct is Duct)
                {
                    if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                    {
                        strSymbol = "管颈_带标高_管顶";
                    }
                    else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                    {
                        strSymbol = "管颈_带标高_管底";
                    }
                    else
                    {
                        strSymbol = "管颈_带标高";
                    }
                }
                else if (elePipeOrDuct is Pipe)
                {
                    if (multipePipeDimData.PipeLevelType.Contains("管顶"))
                    {
                        strSymbol = "管颈_带标高_管顶";
                    }
                    else if (multipePipeDimData.PipeLevelType.Contains("管底"))
                    {
                        strSymbol = "管颈_带标高_管底";
                    }
                    else
                    {
                        strSymbol = "管颈_带标高";
                    }
                }
                else if (elePipeOrDuct is CableTray)
                {
                    // For cable trays, this method reads DuctLevelType, not CableTrayLevelType, to
                    // decide between top, bottom and plain variants.
                    if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                    {
                        strSymbol = "工程直径_标高_管顶";
                    }
                    else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                    {
                        strSymbol = "工程直径_标高_管底";
                    }
                    else
                    {
                        strSymbol = "工程直径_标高";
                    }
                }
            }
            else if (multipePipeDimData.SystemType == true &&
                     multipePipeDimData.PipeDiameter == true &&
                     multipePipeDimData.Level == false)
            {
                if (elePipeOrDuct is Duct)
                {
                    strSymbol = "系统类型_管颈";
                }
                else if (elePipeOrDuct is Pipe)
                {
                    strSymbol = "系统类型_管颈";
                }
                else if (elePipeOrDuct is CableTray)
                {
                    strSymbol = "系统类型_直径";
                }
            }
            else if (multipePipeDimData.SystemType == true &&
                     multipePipeDimData.PipeDiameter == false &&
                      multipePipeDimData.Level == true)
            {
                if (elePipeOrDuct is Duct)
                {
                    if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                    {
                        strSymbol = "系统类型_管颈_管顶";
                    }
                    else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                    {
                        strSymbol = "系统类型_管颈_管底";
                    }
                    else
                    {
                        strSymbol = "系统类型_管颈";
                    }
                }
                else if (elePipeOrDuct is Pipe)
                {
                    if (multipePipeDimData.PipeLevelType.Contains("管顶"))
                    {
                        strSymbol = "系统类型_管颈_管顶";
                    }
                    else if (multipePipeDimData.PipeLevelType.Contains("管底"))
                    {
                        strSymbol = "系统类型_管颈_管底";
                    }
                    else
                    {
                        strSymbol = "系统类型_管颈";
                    }
                }
                else if (elePipeOrDuct is CableTray)
                {
                    if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                    {
                        strSymbol = "系统类型_工程直径_管顶";
                    }
                    else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                    {
                        strSymbol = "系统类型_工程直径_管底";
                    }
                    else
                    {
                        strSymbol = "系统类型_工程直径";
                    }
                }
            }
            else if (multipePipeDimData.SystemType == false &&
                     multipePipeDimData.PipeDiameter == true &&
                      multipePipeDimData.Level == true)
            {
                if (elePipeOrDuct is Duct)
                {
                    if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                    {
                        strSymbol = "管颈_带直径_管顶";
                    }
                    else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                    {
                        strSymbol = "管颈_带直径_管底";
                    }
                    else
                    {
                        strSymbol = "管颈_带直径";
                    }
                }
                else if (elePipeOrDuct is Pipe)
                {
                    if (multipePipeDimData.PipeLevelType.Contains("管顶"))
                    {
                        strSymbol = "管颈_带直径_管顶";
                    }
                    else if (multipePipeDimData.PipeLevelType.Contains("管底"))
                    {
                        strSymbol = "管颈_带直径_管底";
                    }
                    else
                    {
                        strSymbol = "管颈_带直径";
                    }
                }
                else if (elePipeOrDuct is CableTray)
                {
                    if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                    {
                        strSymbol = "管颈_带直径_管顶";
                    }
                    else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                    {
                        strSymbol = "管颈_带直径_管底";
                    }
                    else
                    {
                        strSymbol = "管颈_带直径";
                    }
                }
            }
            else
            {
                if (elePipeOrDuct is Duct)
                {
                    if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                    {
                        strSymbol = "系统类型_管颈_管顶";
                    }
                    else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                    {
                        strSymbol = "系统类型_管颈_管底";
                    }
                    else
                    {
                        strSymbol = "系统类型_管颈";
                    }
                }
                else if (elePipeOrDuct is Pipe)
                {
                    if (multipePipeDimData.PipeLevelType.Contains("管顶"))
                    {
                        strSymbol = "系统类型_管颈_管顶";
                    }
                    else if (multipePipeDimData.PipeLevelType.Contains("管底"))
                    {
                        strSymbol = "系统类型_管颈_管底";
                    }
                    else
                    {
                        strSymbol = "系统类型_管颈";
                    }
                }
                else if (elePipeOrDuct is CableTray)
                {
                    if (multipePipeDimData.DuctLevelType.Contains("管顶"))
                    {
                        strSymbol = "系统类型_工程直径_管顶";
                    }
                    else if (multipePipeDimData.DuctLevelType.Contains("管底"))
                    {
                        strSymbol = "系统类型_工程直径_管底";
                    }
                    else
                    {
                        strSymbol = "系统类型_工程直径";
                    }
                }
            }

            return true;
        }


        /// <summary>
        ///v为XY平面z为0的向量，是线得到的垂直线，也是引出线的方向向量
        /// </summary>
        /// <param name="obmeMex"></param>
        /// <returns></returns>
        private XYZ TransDirctionInStandardPlane(Revit.ObmeMex obmeMex)
        {
            XYZ vNew = new XYZ();
            // 将起终点投影到平面上
            XYZ p1 = GetProject(obmeMex.StartPoint, workplane);
            XYZ p2 = GetProject(obmeMex.EndPoint, workplane);
            // 得到投影后的向量
            vNew = (p2 - p1).Normalize();
            // 判定方向
            XYZ right = Doc.ActiveView.RightDirection;
            // 标准方向的方向向量
            if (Math.Abs(right.AngleTo(vNew) - right.AngleTo(-1 * vNew)) > 0.0001 && right.AngleTo(vNew) > right.AngleTo(-1 * vNew))
            {
                vNew = -1 * vNew;
            }
            else if (Math.Abs(right.AngleTo(vNew) - right.AngleTo(-1 * vNew)) < 0.0001)
            {
                // The angle lies between 0 and 2π. Values above π are folded down by π. A folded
                // value below π/2 flips the vector.
                double dAngle = (p1 - p2).AngleOnPlaneTo(-Doc.ActiveView.UpDirection, Doc.ActiveView.ViewDirection);
                if (Geometry.LessThan(Math.PI, dAngle))
                {
                    dAngle = dAngle - Math.PI;
                }
                if (Geometry.LessThan(dAngle, Math.PI / 2) && Geometry.LessThan(-Math.PI / 2, dAngle))
                {
                    vNew = -1 * vNew;
                }
            }
            return vNew;
        }






        /// <summary>
        /// 投影平面上的点，对于pickpoint函数，不支持非关联平面
        /// </summary>
        /// <param name="p"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static XYZ GetProject(XYZ p, Plane plane)
        {
            // A null plane gives null instead of a point.
            if (plane == null)
            {
                return null;
            }
            XYZ tmp = plane.Origin;
            XYZ tmp1 = plane.XVec;
            XYZ tmp2 = plane.YVec;
            XYZ tmp3 = plane.Normal;
            // These expand to the orthogonal projection p − n·(n·(p−o))/|n|², so the normal need
            // not be unit length. For example, with origin (0,0,0) and normal (0,0,1), a point
            // (2,3,5) maps to (2,3,0). A zero normal divides by zero.
            double x = (tmp3.X * tmp3.Y * tmp.Y + tmp3.Y * tmp3.Y * p.X - tmp3.X * tmp3.Y * p.Y + tmp3.X * tmp3.Z * tmp.Z + tmp3.Z * tmp3.Z * p.X - tmp3.X * tmp3.Z * p.Z + tmp3.X * tmp3.X * tmp.X) / (tmp3.X * tmp3.X + tmp3.Y * tmp3.Y + tmp3.Z * tmp3.Z);
            double y = (tmp3.Y * tmp3.Z * tmp.Z + tmp3.Z * tmp3.Z * p.Y - tmp3.Y * tmp3.Z * p.Z + tmp3.Y * tmp3.X * tmp.X + tmp3.X * tmp3.X * p.Y - tmp3.X * tmp3.Y * p.X + tmp3.Y * tmp3.Y * tmp.Y) / (tmp3.X * tmp3.X + tmp3.Y * tmp3.Y + tmp3.Z * tmp3.Z);
            double z = (tmp3.X * tmp.X * tmp3.Z + tmp3.X * tmp3.X * p.Z - tmp3.X * p.X * tmp3.Z + tmp3.Y * tmp.Y * tmp3.Z + tmp3.Y * tmp3.Y * p.Z - tmp3.Y * p.Y * tmp3.Z + tmp3.Z * tmp3.Z * tmp.Z) / (tmp3.X * tmp3.X + tmp3.Y * tmp3.Y + tmp3.Z * tmp3.Z);
            return new XYZ(x, y, z);
        }

        /// <summary>
        /// Returns true only when the name, ignoring letter case, is exactly "xy". A null name
        /// throws.
        /// </summary>
        private bool IsXyOrYx(string name)
        {
            if (!name.ToLower().Equals("xy"))
            {
                return false;
            }
            return true;
        }




        #endregion

    }
}
