/*
 * Places and styles annotation tags for pipes, ducts and air terminals in the active Revit
 * document. Text size is measured by creating a temporary text note inside a SubTransaction that
 * is then rolled back. That size, the user's font settings from UserSetting and the active view
 * scale give the offsets used to move tags relative to pipes, leaders and detail lines. Other
 * methods rewrite text fonts inside loaded tag families and reload them, set unit display formats,
 * register shared parameters from a file, and find or duplicate text note and dimension types. The
 * SubTransaction-based measurements, the type edits and the unit setters need the caller to have a
 * Transaction open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System.Text.RegularExpressions;
using WelviVio.Revit;
using WelviVio.LIB;


using System.Linq;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Keeps no fields; each method creates its own UserSetting and gets a CommonFont from it, so
    /// any state lives in those objects rather than in this class.
    /// </summary>
    public class MarkOperation
    {
        /// <summary>
        /// Returns the family names that SetActiveDocAllLoadedTags matches against the document's
        /// loaded families.
        /// </summary>
        List<string> GetHYTagNames()
        {
            UserSetting userSetting = new UserSetting();
            return userSetting.GetTagNameList();
        }

        /// <summary>
        /// 编辑文档中所有符合条件的族
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="beOnlyFont"></param>
        public void SetActiveDocAllLoadedTags(Document doc, bool beOnlyFont = false)
        {
            UserSetting userSetting = new UserSetting();
            CommonFont commonFont = userSetting.GetFontSetting();
            // Families are matched below by exact, case-sensitive name through List.Contains.
            List<string> tagStyles = GetHYTagNames();
            //列出文档中所有的族
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(Family));
            try
            {
                // An empty collector result ends the method without touching any family.
                IList<Element> elements = collector.ToElements();
                if (elements == null ||elements.Count < 1)
                {
                    return;
                }
                foreach (var e in elements)
                {
                    // Each matching family is opened, edited and reloaded by EditHYFamilyFont.
                    // That method rethrows, so the first failing family ends the loop here, the
                    // remaining families are skipped, and the exception is caught and discarded
                    // below.
                    if (e is Family && tagStyles.Contains(e.Name))
                    {
                        EditHYFamilyFont(e as Family, commonFont, beOnlyFont);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// 获取标记文字的宽度与高度
        /// </summary>
        /// <param name="tagText"></param>
        /// <param name="doc"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public TextNote GetTagTextWidthAndHeight(string tagText, Document doc, ref double width, ref double height)
        {
            // The temporary text note, and any text type created or edited by
            // GetSpecialTextNodeType, exist only inside this SubTransaction. Rolling it back
            // removes them, so only the width and height survive. Starting a SubTransaction
            // requires an open Transaction on doc.
            SubTransaction tran = new SubTransaction(doc);
            TextNote textNote = null;
            try
            {
                tran.Start();
                var textPoint = new XYZ(0, 0, 0);
                TextNoteType tntType = GetSpecialTextNodeType(doc);
                textNote = UnifiedModified.HYCreatTextNote(doc, tagText, textPoint, tntType);
                // Regenerate makes the new note's geometry current, so its width and height can be
                // read before the rollback.
                doc.Regenerate();
                // The 304.8 feet-to-millimetres factor combined with the view scale; at 1:100 this
                // is 30480.
                double fontScale = doc.ActiveView.Scale * 304.8; //当前视图的缩放比例 
                // Width is converted from feet to millimetres and does not include the view scale.
                width = UnifiedModified.GetTextNoteWidth(doc, textNote) * 304.8;
                // Height is scaled by the view, converted to millimetres and padded by 10%. For
                // example, a Height of 0.01 at 1:100 gives 0.01 × 30480 × 1.1 ≈ 335.3.
                height = textNote.Height * fontScale * 1.1;
                tran.RollBack();
            }
            catch (Exception ex)
            {
                // On failure the subtransaction is rolled back if it is still started. Width and
                // height keep whatever was assigned before the failure, so callers that passed 0
                // can still see 0.
                ex.Message.ToString();
                if (tran != null && tran.GetStatus() == TransactionStatus.Started)
                {
                    tran.RollBack();
                }
            }
            // The returned note was created inside the rolled-back subtransaction; every caller in
            // this file reads only the width and height.
            return textNote;
        }

        /// <summary>
        /// 获取标记文字与管道的距离.
        /// 精细模式:管道半径+间距(mm)/304.8+标记文字高度*0.2312
        /// 其他模式:间距(mm)/304.8+标记文字高度*0.2312
        /// </summary>
        /// <returns></returns>
        public double GetDistanceTagToPipe(Pipe pipe, string tagText)
        {
            // The result is in feet.
            double distance = 0; //单位(ft)

            Document doc = pipe.Document;
            View activeView = doc.ActiveView;
            UserSetting userSetting = new UserSetting();
            CommonFont fontSetting = userSetting.GetFontSetting();
            // The stored gap is multiplied by 30 through GetTansferDistance's default factor. A
            // setting of 1 becomes 30, which is 30 / 304.8 ≈ 0.098 ft below.
            fontSetting.TubeDistance = GetTansferDistance(fontSetting.TubeDistance);
            double sacle = doc.ActiveView.Scale / 100;

            double tagTextWidth = 0;
            double tagTextHeight = 0;
            // Only the measured height is used from this call.
            GetTagTextWidthAndHeight(tagText, doc, ref tagTextWidth, ref tagTextHeight);
            // Height in millimetres becomes feet and is reduced to 80%; a measured 335.3 gives
            // 335.3 / 304.8 × 0.8 ≈ 0.88 ft.
            tagTextHeight = tagTextHeight / 304.8 * 0.8; //unit:mm to ft 

            HYPiping<Pipe> pipeWrapper = new HYPiping<Pipe>(pipe);
            // Half the pipe diameter from HYPiping is added only at the Fine detail level.
            if (activeView.DetailLevel == ViewDetailLevel.Fine)
            {
                // With the numbers above this is radius + 0.098 + 0.2312 × 0.88 ≈ radius + 0.302
                // ft.
                distance = pipeWrapper.GetDiameter() / 2 + fontSetting.TubeDistance / 304.8 + 0.23120000000000002 * tagTextHeight;
            }
            else
            {
                distance = fontSetting.TubeDistance / 304.8 + 0.23120000000000002 * tagTextHeight;
            }

            return distance;
        }

        /// <summary>
        /// 获取leader上标记文字与管道的距离
        /// 2015-2018:间延(mm)/304.8+标记文字宽度*0.231200
        /// 2019:间延(mm)/304.8+标记文字宽度*0.408
        /// </summary>
        /// <returns></returns>
        public double GetDistanceTagToLeader(Document doc, string tagText)
        {
            // Stays 0 for any RevitVersion.Version other than 2015 through 2019.
            double distance = 0;

            View activeView = doc.ActiveView;
            UserSetting userSetting = new UserSetting();
            CommonFont fontSetting = userSetting.GetFontSetting();
            // The gap setting is multiplied by 30, as in GetDistanceTagToPipe.
            fontSetting.LeadDistance = GetTansferDistance(fontSetting.LeadDistance);
            double tagTextWidth = 0;
            double tagTextHeight = 0;
            GetTagTextWidthAndHeight(tagText, doc, ref tagTextWidth, ref tagTextHeight);
            // Unlike GetDistanceTagToPipe, the height is not reduced to 80% here.
            tagTextHeight = tagTextHeight / 304.8; //unit:mm to ft 
            // Scale factor relative to 1:100: 1 at 1:100, 0.5 at 1:50 and 2 at 1:200.
            double sacle = doc.ActiveView.Scale / 100.0;

            if (RevitVersion.Version == "2015" || RevitVersion.Version == "2016" || RevitVersion.Version == "2017" || RevitVersion.Version == "2018")
            {
                // Example at 1:100 with LeadDistance 2: 2 × 30 / 304.8 ≈ 0.197 ft, plus 0.2312 ×
                // the height in feet.
                distance = fontSetting.LeadDistance / 304.8 * sacle + 0.23120000000000002 * tagTextHeight;
            }
            else if(RevitVersion.Version == "2019")
            {
                // Uses the same gap term, with the height weighted by 0.408 instead.
                distance = fontSetting.LeadDistance / 304.8 * sacle + 0.408 * tagTextHeight;
            }

            return distance;
        }

        /// <summary>
        /// 获取在标记带有引线时，水平引线的距离
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public double GetLeaderDistance(Document doc)
        {
            View activeView = doc.ActiveView;
            UserSetting userSetting = new UserSetting();
            CommonFont fontSetting = userSetting.GetFontSetting();
            // Applies the same ×30 transfer and view scaling as GetDistanceTagToLeader, without
            // the text-height term.
            fontSetting.LeadDistance = GetTansferDistance(fontSetting.LeadDistance);
            double sacle = doc.ActiveView.Scale / 100.0;

            // Example: LeadDistance 1 at 1:200 gives 30 / 304.8 × 2 ≈ 0.197 ft.
            return fontSetting.LeadDistance / 304.8 * sacle;
        }

        /// <summary>
        /// 获取在标记带有引线时，标记文字的整个长度
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public double GetCreatTagLength(string strText, Document doc)
        {
            // The width comes from GetTagTextWidthAndHeight, in millimetres.
            double originWidth = 0;
            double originTextHeight = 0;
            GetTagTextWidthAndHeight(strText, doc, ref originWidth, ref originTextHeight);
            UserSetting userSetting = new UserSetting();
            CommonFont fontSetting = userSetting.GetFontSetting();
            // The width is scaled by the user's LeadRotia and then by 0.8; 200 mm with LeadRotia
            // 1.2 gives 192.
            originWidth *= fontSetting.LeadRotia * 0.8;

            return originWidth;
        }
        
        /// <summary>
        /// 得到转换后距离,放大30倍
        /// </summary>
        /// <param name="oriDistance"></param>
        /// <returns></returns>
        private double GetTansferDistance(double oriDistance, int factor=30)
        {
            // Plain multiplication with no rounding; 2.5 with the default factor gives 75.
            return oriDistance * factor;
        }

        #region lineleaderAssess
        /// <summary>
        /// Returns the text note type named HY-仿宋-标注, duplicating the first text note type under
        /// that name when none exists. In both cases it overwrites the type's font, size and width
        /// scale from the user's font setting, so it must run inside an open transaction. When
        /// called from the measuring methods, the duplicate and the edits are undone with their
        /// SubTransaction.
        /// </summary>
        public TextNoteType GetSpecialTextNodeType(Document doc)
        {
            //找到对应的textNodeType
            ICollection<Element> TextTypeCollector = new FilteredElementCollector(doc)
                .OfClass(typeof(TextNoteType))
                .ToElements();

            // Exact, case-sensitive name match; the first match wins.
            TextNoteType ItemToEdit = null;
            foreach (Element elem in TextTypeCollector)
            {
                if (elem.Name.Equals("HY-仿宋-标注"))
                {
                    ItemToEdit = elem as TextNoteType;
                    break;
                }

            }

            // Type of New Text Element to be created
            UserSetting userSetting = new UserSetting();
            CommonFont fontSetting = userSetting.GetFontSetting();
            string familyTypeName = "HY-仿宋-标注";
            if (ItemToEdit == null)
            {
                // First() throws InvalidOperationException if the document has no text note types.
                // The copy takes its other properties from whichever type the collector lists
                // first.
                ItemToEdit = (TextTypeCollector.First() as TextNoteType).Duplicate(familyTypeName) as TextNoteType;
                this.SetTextNoteTypeProperty(ItemToEdit, fontSetting);
            }
            else
            {
                // An existing type is re-set on every call, so changed user settings take effect
                // on the next measurement.
                this.SetTextNoteTypeProperty(ItemToEdit, fontSetting);
            }
            return ItemToEdit;
        }

        /// <summary>
        /// 设置textnote类型对象的属性，字体，大小，宽度系数,以及宽度系数
        /// </summary>
        /// <param name="tNoteType"></param>
        /// <param name="commonFont"></param>
        private void SetTextNoteTypeProperty(TextNoteType tNoteType, CommonFont commonFont)
        {
            // The font name is written as given. TEXT_SIZE stores a length in Revit's internal
            // feet, which is why the conversion factor below is applied.
            tNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).Set(commonFont.Font);
            // This is the ratio of the Product constants BASESCALE and FEETTOMM; their values
            // decide how FontHeight maps to the stored size.
            double scaleTmp = Product.BASESCALE / Product.FEETTOMM;
            tNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(commonFont.FontHeight * scaleTmp);
            tNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(commonFont.FontGWRotia);
            tNoteType.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_MARK).Set(1);
        }

        /// <summary>
        /// 获得标记的包围矩形四个点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public List<XYZ> GetTagBoxPoints(Document doc, IndependentTag tag)
        {
            // Hosts other than FamilyInstance, Duct or Pipe leave this list empty.
            List<XYZ> listPoints = new List<XYZ>();
            XYZ tagHeadPoint = tag.TagHeadPosition;
            Element hostElement = tag.GetTaggedLocalElement();
            double tagWidth = 0;
            double tagHeight = 0;
            // Width and height come from a text note rebuilt from tag.TagText, not from the tag's
            // own extents.
            this.GetTagWidthAndHeight(tag, ref tagWidth, ref tagHeight);
            if (hostElement is FamilyInstance)
            {
                // Horizontal tags on family instances span their width along X and their height
                // along Y.
                if (tag.TagOrientation == TagOrientation.Horizontal)
                {
                    listPoints = this.GetBoxPoints(tagHeadPoint, XYZ.BasisX, XYZ.BasisY, tagWidth, tagHeight);
                }
                else
                {
                    // Vertical tags swap the axes, so the width runs along Y.
                    listPoints = this.GetBoxPoints(tagHeadPoint, XYZ.BasisY, XYZ.BasisX, tagWidth, tagHeight);
                }
            }
            else if (hostElement is Autodesk.Revit.DB.Mechanical.Duct)
            {
                XYZ direction = new HYPiping<Autodesk.Revit.DB.Mechanical.Duct>(hostElement as Autodesk.Revit.DB.Mechanical.Duct).PipeVector;
                // This is the plan perpendicular to the curve direction; for direction (1,0,0),
                // (1,0,0) × (0,0,-1) = (0,1,0).
                XYZ yVector = direction.CrossProduct(new XYZ(0, 0, -1)).Normalize();
                listPoints = this.GetBoxPoints(tagHeadPoint, direction, yVector, tagWidth, tagHeight);
            }
            else if (hostElement is Pipe)
            {
                XYZ direction = new HYPiping<Pipe>(hostElement as Pipe).PipeVector;
                XYZ yVector = direction.CrossProduct(new XYZ(0, 0, -1)).Normalize();
                listPoints = this.GetBoxPoints(tagHeadPoint, direction, yVector, tagWidth, tagHeight);
            }
            // The corners come in GetBoxPoints order, with the tag head taken as the box centre.
            return listPoints;
        }

        //获得标记的长度与高度
        private void GetTagWidthAndHeight(IndependentTag tag, ref double textWidth, ref double textHeight)
        {
            // Uses the same temporary-note approach as GetTagTextWidthAndHeight. Here the width
            // stays in the units GetTextNoteWidth returns, and the height is multiplied only by
            // the view scale, with no 304.8 factor and no 10% padding. Its numbers therefore
            // cannot be swapped for that method's.
            Document doc = tag.Document;
            SubTransaction tran = new SubTransaction(doc);
            TextNote textNote = null;
            try
            {
                tran.Start();
                var textPoint = new XYZ(0, 0, 0);
                TextNoteType tntType = this.GetSpecialTextNodeType(doc);
                textNote = UnifiedModified.HYCreatTextNote(doc, tag.TagText, textPoint, tntType);
                doc.Regenerate();
                double fontScale = doc.ActiveView.Scale; //当前视图的缩放比例 
                textWidth = UnifiedModified.GetTextNoteWidth(doc, textNote);
                textHeight = textNote.Height * fontScale;
                tran.RollBack();
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                // A failure leaves both ref values as they were last assigned.
                if (tran != null && tran.GetStatus() == TransactionStatus.Started)
                {
                    tran.RollBack();
                }
            }
        }

        /// <summary>
        /// Corners run +x+y, +x−y, −x−y, −x+y around the centre. With the centre at the origin,
        /// unit X and Y vectors, width 4 and height 2, they are (2,1), (2,−1), (−2,−1), (−2,1).
        /// Width and height are multiplied by the vectors' lengths, so non-unit vectors stretch the
        /// box.
        /// </summary>
        private List<XYZ> GetBoxPoints(XYZ centerPoint, XYZ xVector, XYZ yVector, double width, double height)
        {
            XYZ pnt1 = centerPoint.Add(xVector * width / 2).Add(yVector * height / 2);
            XYZ pnt2 = centerPoint.Add(xVector * width / 2).Subtract(yVector * height / 2);
            XYZ pnt3 = centerPoint.Subtract(xVector * width / 2).Subtract(yVector * height / 2);
            XYZ pnt4 = centerPoint.Subtract(xVector * width / 2).Add(yVector * height / 2);
            return new List<XYZ>() { pnt1, pnt2, pnt3, pnt4 };
        }
        /// <summary>
        /// Opens the family as a family document, edits the type of each text element there, and
        /// loads the result back into the project through HYFamilyOptions.
        /// </summary>
        public void EditHYFamilyFont(Family family, CommonFont commonFont, bool beOnlyFont=false)
        {
            try
            {
                Document doc = family.Document;
                // Changes made in fdoc reach the project only through the LoadFamily call below.
                Document fdoc = family.Document.EditFamily(family);

                var collector = new FilteredElementCollector(fdoc);
                collector.OfClass(typeof(TextElement));
                // Several text elements can share one type, so the same type may be set more than
                // once, each time with the same values.
                using (var it = collector.GetEnumerator())
                {
                    it.Reset();
                    while (it.MoveNext())
                    {
                        var curve = it.Current as TextElement;
                        TextElementType symbol = curve.Symbol;
                        Parameter p = symbol.GetParameter(BuiltInParameter.TEXT_FONT);
                        if (p != null)
                        {
                            // The font is applied whenever the type has the parameter.
                            p.Set(commonFont.Font);
                        }
                        // When beOnlyFont is true, size and width scale are left as they are in
                        // the family.
                        if (!beOnlyFont)
                        {
                            p = symbol.GetParameter(BuiltInParameter.TEXT_SIZE);
                            if (p != null)
                            {
                                // FontHeight in millimetres becomes feet; 3.5 gives about 0.01148.
                                p.Set(Convert.ToDouble(commonFont.FontHeight)/ 304.8);
                            }
                            p = symbol.GetParameter(BuiltInParameter.TEXT_WIDTH_SCALE);
                            if (p != null)
                            {
                                p.Set(Convert.ToDouble(commonFont.FontGWRotia));
                            }
                        }
                    }
                }
                fdoc.LoadFamily(doc, new HYFamilyOptions());
            }
            catch (Exception)
            {
                // Rethrown to the caller; SetActiveDocAllLoadedTags catches it and stops its loop.
                throw;
            }

        }
        
        #endregion

        #region AddShareProject
        /// <summary>
        /// 设置文档长度标记的精度
        /// 精度为"0.000"时为0.001，否则为0.01
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="accuracyStr"></param>
        public void SetMarkAccuracy(Document doc, string accuracyStr)
        {
            // Changes only the UT_Length formatting, which is shown in metres with no unit symbol.
            // SetUnits needs an open transaction.
            Autodesk.Revit.DB.Units docUnits = doc.GetUnits();
            Autodesk.Revit.DB.FormatOptions newOp = docUnits.GetFormatOptions((UnitType.UT_Length));
            newOp.DisplayUnits = DisplayUnitType.DUT_METERS;

            // Only the exact string "0.000" selects 0.001; anything else, such as "0.00" or "0.0",
            // gives 0.01.
            double dAccuracy = accuracyStr.Equals("0.000") ? 0.001 : 0.01;
            newOp.Accuracy = dAccuracy;

            newOp.UnitSymbol = UnitSymbolType.UST_NONE;

            // Trailing zeros are kept, so at 0.001 a 1.5 m length displays as 1.500.
            newOp.SuppressTrailingZeros = false;
            newOp.SuppressLeadingZeros = false;
            newOp.UsePlusPrefix = false;
            newOp.UseDigitGrouping = false;
            newOp.SuppressSpaces = false;

            // The modified options take effect only after both SetFormatOptions and SetUnits.
            docUnits.SetFormatOptions(UnitType.UT_Length, newOp);
            doc.SetUnits(docUnits);
        }

        /// <summary>
        /// 设置文档管道尺寸的精度
        /// 单位：mm
        /// 精度为0.01
        /// </summary>
        /// <param name="doc"></param>
        public void SetDiameterAccuracy(Document doc)
        {
            // Pipe sizes are shown in millimetres at 0.01, with no symbol.
            Autodesk.Revit.DB.Units docUnits = doc.GetUnits();
            Autodesk.Revit.DB.FormatOptions newOp = docUnits.GetFormatOptions((UnitType.UT_PipeSize));
            newOp.DisplayUnits = DisplayUnitType.DUT_MILLIMETERS;

            newOp.Accuracy = 0.01;
            newOp.UnitSymbol = UnitSymbolType.UST_NONE;

            // Unlike lengths, trailing zeros are suppressed here, so 25.00 displays as 25 and
            // 25.50 as 25.5.
            newOp.SuppressTrailingZeros = true;
            newOp.SuppressLeadingZeros = false;
            newOp.UsePlusPrefix = false;
            newOp.UseDigitGrouping = false;
            newOp.SuppressSpaces = false;

            docUnits.SetFormatOptions(UnitType.UT_PipeSize, newOp);
            doc.SetUnits(docUnits);
        }

        /// <summary>
        /// 设置风管尺寸以mm显示，根据设置决定是否带单位符号
        /// </summary>
        /// <param name="doc"></param>
        public void SetDuctDiameterUnit(Document doc)
        {
            // Duct sizes are shown in millimetres; whether a symbol appears depends on the
            // DuctSuffix setting.
            Autodesk.Revit.DB.Units docUnits = doc.GetUnits();
            Autodesk.Revit.DB.FormatOptions newOp = docUnits.GetFormatOptions((UnitType.UT_HVAC_DuctSize));
            UserSetting userSetting = new UserSetting();
            string unitToken = userSetting.GetDuctMarkSetting().DuctSuffix;

            newOp.DisplayUnits = DisplayUnitType.DUT_MILLIMETERS;
            // This is an exact match on "mm"; any other suffix, such as "MM", shows no symbol.
            if (unitToken == "mm")
            {
                newOp.UnitSymbol = UnitSymbolType.UST_MM;
            }
            else
            {
                newOp.UnitSymbol = UnitSymbolType.UST_NONE;
            }

            newOp.SuppressTrailingZeros = true;
            newOp.SuppressLeadingZeros = false;
            newOp.UsePlusPrefix = false;
            newOp.UseDigitGrouping = false;
            newOp.SuppressSpaces = false;

            docUnits.SetFormatOptions(UnitType.UT_HVAC_DuctSize, newOp);
            doc.SetUnits(docUnits);
            // Regenerates the document after the units change, which also needs the caller's open
            // transaction.
            doc.Regenerate();
        }

        /// <summary>
        /// 添加共享参数
        /// </summary>
        /// <param name="uiApp"></param>
        public void AddAllShareParametes(UIApplication uiApp)
        {
            // Registers every shared parameter batch from MarkTagShareParam.txt inside one
            // SubTransaction. Either all five batches commit, or an exception rolls them all back.
            SubTransaction tran = new SubTransaction(uiApp.ActiveUIDocument.Document);
            try
            {
                tran.Start();
                string sharePara = Path.Combine(Product.DataLocation, "MarkTagShareParam.txt");
                // Without the file nothing is registered, and the empty subtransaction is rolled
                // back.
                if (!File.Exists(sharePara))
                {
                    tran.RollBack();
                    return;
                }
                string groupName = "管道标记";
                List<string> parameterNames = null;
                CategorySet categorySet = null;

                // Each call replaces categorySet and parameterNames with new objects, so batches 0
                // to 4 do not accumulate. Each batch is passed to BradaDor.SetInstanceParameter
                // under group 管道标记.
                GetCategorySetAndParameterNames(uiApp, ref categorySet, ref parameterNames, 0);
                BradaDor.SetInstanceParameter(uiApp, sharePara, groupName, parameterNames, categorySet, true);

                GetCategorySetAndParameterNames(uiApp, ref categorySet, ref parameterNames, 1);
                BradaDor.SetInstanceParameter(uiApp, sharePara, groupName, parameterNames, categorySet, true);


                GetCategorySetAndParameterNames(uiApp, ref categorySet, ref parameterNames, 2);
                BradaDor.SetInstanceParameter(uiApp, sharePara, groupName, parameterNames, categorySet, true);

                GetCategorySetAndParameterNames(uiApp, ref categorySet, ref parameterNames, 3);
                BradaDor.SetInstanceParameter(uiApp, sharePara, groupName, parameterNames, categorySet, true);

                GetCategorySetAndParameterNames(uiApp, ref categorySet, ref parameterNames, 4);
                BradaDor.SetInstanceParameter(uiApp, sharePara, groupName, parameterNames, categorySet, true);
                // Commits only after all five batches have been passed without an exception.
                tran.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                tran.RollBack();
            }
        }

        /// <summary>
        /// 获取不同的类型对应的相应类型的共享参数的类型与名称
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="categories"></param>
        /// <param name="listParameterNames"></param>
        /// <param name="typeNum"></param>
        private void GetCategorySetAndParameterNames(UIApplication uiApp, ref CategorySet categories,
            ref List<string> listParameterNames, int typeNum)
        {
            // Both ref outputs are always replaced, so any values passed in are ignored.
            categories = uiApp.Application.Create.NewCategorySet();
            Category category = null;
            listParameterNames = new List<string>();
            // typeNum 0 to 4 selects a batch; any other value leaves an empty category set and
            // name list.
            switch (typeNum)
            {
                //风管,水管,风口
                case 0:
                    {
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves);
                        categories.Insert(category);
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_PipeCurves);
                        categories.Insert(category);
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_DuctTerminal);
                        categories.Insert(category);

                        listParameterNames.Add("分隔符");
                    }
                    break;
                //风口
                case 1:
                    {
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_DuctTerminal);
                        categories.Insert(category);

                        listParameterNames.Add("风口名称");
                        listParameterNames.Add("风口数量");
                    }
                    break;
                //管道
                case 2:
                    {
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_PipeCurves);
                        categories.Insert(category);

                        listParameterNames.Add("直径前缀");
                        listParameterNames.Add("壁厚");
                        listParameterNames.Add("内径前缀");
                        listParameterNames.Add("外径前缀");
                        listParameterNames.Add("连字符");
                        listParameterNames.Add("管道坡度");
                        listParameterNames.Add("管道顶部高程");
                        listParameterNames.Add("管道底部高程");

                    }
                    break;
                //风管
                case 3:
                    {
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves);
                        categories.Insert(category);

                        listParameterNames.Add("顶绝对高程");
                        listParameterNames.Add("底绝对高程");
                    }
                    break;
                //风管,水管,风口尺寸
                case 4:
                    {
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves);
                        categories.Insert(category);
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_PipeCurves);
                        categories.Insert(category);
                        // This category is addressed by a numeric BuiltInCategory value rather
                        // than a named member.
                        category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item((BuiltInCategory)(-2008130));
                        categories.Insert(category);

                        listParameterNames.Add("标高后缀");
                        listParameterNames.Add("标高前缀");
                        listParameterNames.Add("绝对标高");
                        listParameterNames.Add("尺寸前缀");
                    }
                    break;
                default:
                    break;
            }
        }



        #region 2020-12-25
        /// <summary>
        /// 添加参数，根据类型判断
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="shareType"></param>
        public void AddShareParameters(UIApplication uiApp, ShareParamType shareType)
        {
            // Single-category counterpart of AddAllShareParametes. The names come from
            // GetDuctShareNames, GetPipeShareNames or GetTerminalShareNames, depending on
            // shareType.
            SubTransaction tran = new SubTransaction(uiApp.ActiveUIDocument.Document);
            try
            {
                tran.Start();
                string sharePara = Path.Combine(Product.DataLocation, "MarkTagShareParam.txt");
                string groupName = "管道标记";
                List<string> listParameterNames = null;
                BuiltInCategory buildInCategory = BuiltInCategory.INVALID;
                switch (shareType)
                {
                    case ShareParamType.Duct:
                        {
                            listParameterNames = this.GetDuctShareNames();
                            buildInCategory = BuiltInCategory.OST_DuctCurves;
                        }
                        break;
                    case ShareParamType.Pipe:
                        {
                            listParameterNames = this.GetPipeShareNames();
                            buildInCategory = BuiltInCategory.OST_PipeCurves;
                        }
                        break;
                    case ShareParamType.Terminal:
                        {
                            listParameterNames = this.GetTerminalShareNames();
                            buildInCategory = BuiltInCategory.OST_DuctTerminal;
                        }
                        break;
                    // Any other shareType leaves the name list null and the category INVALID.
                    default:
                        break;
                }
                // A missing file skips registration but, unlike AddAllShareParametes, still
                // commits the subtransaction.
                if (File.Exists(sharePara))
                {
                    BradaDor.SetInstanceParameter(uiApp, sharePara, groupName, listParameterNames, buildInCategory, true);
                }
                tran.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                tran.RollBack();
            }
        }

        /// <summary>
        /// Each name here also appears in batch 2 or batch 4 of GetCategorySetAndParameterNames.
        /// The list mixes pipe-only names with the elevation names shared with ducts.
        /// </summary>
        private List<string> GetPipeShareNames()
        {
            return new List<string>() { "直径前缀", "壁厚", "内径前缀", "外径前缀", "连字符", "标高后缀", "标高前缀", "管道坡度", "绝对标高" };
        }

        /// <summary>
        /// These are the three elevation names from batch 4.
        /// </summary>
        private List<string> GetDuctShareNames()
        {
            return new List<string>() { "标高后缀", "标高前缀", "绝对标高" };
        }

        /// <summary>
        /// These are the same two names as batch 1.
        /// </summary>
        private List<string> GetTerminalShareNames()
        {
            return new List<string>() { "风口名称", "风口数量" };
        }
        #endregion

        #endregion

        #region 修改风口标记的引线
        /// <summary>
        /// 根据详图线获取直线
        /// </summary>
        /// <param name="detailCurve"></param>
        /// <returns></returns>
        public ObmeMex GetLineByDetailCurve(DetailCurve detailCurve)
        {
            // End indices 0 and 1 give the curve's start and end, and the ObmeMex keeps that
            // order; SetAlignStyle reorders its own copies with OrderLinePoints.
            XYZ pStart = RevitDocumentExtension.GetHYEndPoint(detailCurve.GeometryCurve, 0);
            XYZ pEnd = RevitDocumentExtension.GetHYEndPoint(detailCurve.GeometryCurve, 1);
            return new ObmeMex(pStart, pEnd);
        }

        /// <summary>
        /// 根据标记类型设置标记文字的位置，使其与线对齐
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="obmeMex"></param>
        /// <param name="basePoint"></param>
        /// <param name="tagType"></param>
        public void SetAlignStyle(IndependentTag tag, ObmeMex obmeMex, XYZ basePoint, string tagType)
        {
            // Picks a point on the line according to the user's Align setting, then applies an
            // offset along the line built from the measured text width and GetDevision.
            Document doc = tag.Document;
            XYZ startPoint = obmeMex.StartPoint;
            XYZ endPoint = obmeMex.EndPoint;
            // After this, startPoint is the end nearer basePoint, so 始端对齐 aligns to that end.
            OrderLinePoints(ref startPoint, ref endPoint, basePoint);
            XYZ normalVector = obmeMex.GetProject(tag.TagHeadPosition);
            double tagWidth = 0;
            double tagHeight = 0;
            string tagText = tag.TagText;
            bool bPipe = tagType == "水管" ? true : false;
            GetTagTextWidthAndHeight(tagText, doc, ref tagWidth, ref tagHeight);
            
            // Applies the version-specific width correction from GetWidthByRevitVersion.
            tagWidth = GetWidthByRevitVersion(doc,tagWidth);

            string mark = "/";
            // Counts the slash characters in the tag text; Regex treats "/" literally.
            int count = Regex.Matches(tagText, mark).Count;
            
            // Zero slashes leave the width unchanged and one slash subtracts 60. Two or more
            // subtract 120 each, so two slashes subtract 240 and three subtract 360.
            if (count <= 1)
            {
                tagWidth -= count * 60;
            }
            else
            {
                tagWidth -= Regex.Matches(tagText, mark).Count * 120;
            }

            UserSetting userSetting = new UserSetting();
            HYRotateFamilyInstance r = new HYRotateFamilyInstance();
            XYZ movePoint;
            CommonFont fontSetting = userSetting.GetFontSetting();
            // 609.6 is 2 × 304.8, so this is minus half the width converted from millimetres to
            // feet; a width of 600 gives about −0.984.
            double textdis = -tagWidth / 609.6;
            // Unit vector from start to end, used by 末端对齐 and by the centre cases, where textdis
            // is 0.
            XYZ alignVector = endPoint.Subtract(startPoint).Normalize();
            switch (fontSetting.Align)
            {
                // The Align setting is matched by exact string; any unrecognised value falls
                // through to the centre placement.
                case "始端对齐":
                    movePoint = startPoint.Subtract(normalVector);
                    // Reversed to point from the end toward the start for start alignment.
                    alignVector = startPoint.Subtract(endPoint).Normalize();
                    // Adds the GetDevision margin, converted from millimetres to feet and scaled
                    // to the view. For 风管 at 1:100 this is 110 / 304.8 ≈ 0.361, so a 600-wide text
                    // gives −0.984 + 0.361 ≈ −0.623.
                    textdis = textdis + GetDevision(tagType, "始端对齐") / 304.8 * doc.ActiveView.Scale / 100;
                    break;
                // Centre alignment uses the midpoint with no offset along the line.
                case "中心对齐":
                    movePoint = ((startPoint.Add(endPoint)) / 2).Subtract(normalVector);
                    textdis = 0;
                    break;
                // End alignment keeps alignVector pointing from start to end; for 水管 the margin is
                // 110 mm.
                case "末端对齐":
                    movePoint = endPoint.Subtract(normalVector);
                    textdis = textdis + GetDevision(tagType, "末端对齐") / 304.8 * doc.ActiveView.Scale / 100;
                    break;
                default:
                    movePoint = ((startPoint.Add(endPoint)) / 2).Subtract(normalVector);
                    textdis = 0;
                    break;
            }
            // The first call takes the chosen point; the second takes the offset vector, which is
            // zero in the centre cases.
            r.MoveElement(movePoint, tag);
            // This second move runs along the line direction.
            r.MoveElement(alignVector * textdis, tag);
        }

        /// <summary>
        /// Chooses the point the same way as SetAlignStyle. The follow-up offsets, however, run
        /// along the direction of movePoint taken as a vector from the origin, not along the line.
        /// </summary>
        public void SetAlignStyleRiserPipe(IndependentTag tag, ObmeMex obmeMex, XYZ basePoint, string tagType)
        {
            Document doc = tag.Document;
            XYZ startPoint = obmeMex.StartPoint;
            XYZ endPoint = obmeMex.EndPoint;
            OrderLinePoints(ref startPoint, ref endPoint, basePoint);
            XYZ normalVector = obmeMex.GetProject(tag.TagHeadPosition);
            double tagWidth = 0;
            double tagHeight = 0;
            string tagText = tag.TagText;
            bool bPipe = tagType == "水管" ? true : false;
            GetTagTextWidthAndHeight(tagText, doc, ref tagWidth, ref tagHeight);
            
            tagWidth = GetWidthByRevitVersion(doc, tagWidth);

            string mark = "/";
            int count = Regex.Matches(tagText, mark).Count;

            if (count <= 1)
            {
                tagWidth -= count * 60;
            }
            else
            {
                tagWidth -= Regex.Matches(tagText, mark).Count * 120;
            }

            UserSetting userSetting = new UserSetting();
            HYRotateFamilyInstance r = new HYRotateFamilyInstance();
            XYZ movePoint;
            CommonFont fontSetting = userSetting.GetFontSetting();
            // The same minus-half-width value as in SetAlignStyle; no alignVector is computed
            // here.
            double textdis = -tagWidth / 609.6;
            switch (fontSetting.Align)
            {
                case "始端对齐":
                    movePoint = startPoint.Subtract(normalVector);
                    textdis = textdis + GetDevision(tagType, "始端对齐") / 304.8 * doc.ActiveView.Scale / 100;
                    break;
                case "中心对齐":
                    movePoint = ((startPoint.Add(endPoint)) / 2).Subtract(normalVector);
                    textdis = 0;
                    break;
                case "末端对齐":
                    movePoint = endPoint.Subtract(normalVector);
                    textdis = textdis + GetDevision(tagType, "末端对齐") / 304.8 * doc.ActiveView.Scale / 100;
                    break;
                default:
                    movePoint = ((startPoint.Add(endPoint)) / 2).Subtract(normalVector);
                    textdis = 0;
                    break;
            }
            r.MoveElement(movePoint, tag);
            // Both follow-up calls use the unit direction of movePoint. The first has length −0.5,
            // and the second has length textdis, which is 0 in the centre cases.
            r.MoveElement(-movePoint.Normalize() * 0.5, tag);
            r.MoveElement(movePoint.Normalize() * textdis, tag);
        }

        /// <summary>
        /// 获取标记对应的尺寸标注类型
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public DimensionType GetDimensionTypeByName(Document doc)
        {
            // Returns the dimension type named after the current font and height, creating it from
            // a base type when it is missing. Only a newly created type has its parameters set.
            UserSetting userSetting = new UserSetting();
            CommonFont fontSetting = userSetting.GetFontSetting();
            //创建dimensionType名称：前缀+字体名称+字体大小，如HY-仿宋 3.5mm
            string ctName = "HY-" + fontSetting.Font + " " + fontSetting.FontHeight + "mm";
            //可能存在的基础对象，如果为null,则会从HY-尺寸标注和第一个尺寸标注中获取基础对象
            string baseDimensionTypeName = "对角线";
            List<Element> listElem = null;
            DimensionType baseType = null;
            bool bCopy = true;
            // bCopy starts true and stays true only when SearchDimesionTypeByName had to duplicate
            // a type.
            DimensionType ct = this.SearchDimesionTypeByName(ctName, doc, ref listElem, ref baseType, baseDimensionTypeName, ref bCopy);
            doc.Regenerate();
            // An existing type with the target name is returned untouched, even if its settings
            // differ from the current font.
            if (bCopy)
            {
                // Parameters addressed by numeric BuiltInParameter values are each set only when
                // the type has them.
                Parameter pLbArrowDisplay = ct.GetParameter((BuiltInParameter)(-1006432));
                if (pLbArrowDisplay != null)
                {
                    pLbArrowDisplay.Set(1);
                }

                Parameter p = ct.GetParameter(BuiltInParameter.TEXT_FONT);
                if (p != null)
                {
                    p.Set(fontSetting.Font);
                }

                p = ct.GetParameter(BuiltInParameter.TEXT_SIZE);
                if (p != null)
                {
                    // Converts the font height from millimetres to feet.
                    p.Set(fontSetting.FontHeight / 304.8);
                }
                Parameter leaderScaleRatio = ct.GetParameter((BuiltInParameter)(-1006429));
                if (leaderScaleRatio != null)
                {
                    leaderScaleRatio.Set(1);
                }
                Parameter leaderDistance = ct.GetParameter((BuiltInParameter)(-1006401));
                if (leaderDistance != null)
                {
                    // LeadDistance is used as stored, without the ×30 from GetTansferDistance, and
                    // divided by 304.8 like the font height.
                    leaderDistance.Set(fontSetting.LeadDistance / 304.8);
                }
                Parameter bLbLeader = ct.GetParameter((BuiltInParameter)(-1006304));
                if (bLbLeader != null)
                {
                    bLbLeader.Set(0);
                }
            }
            return ct;
        }

        /// <summary>
        /// Looks up dtName and, if it is missing, duplicates a base type under that name. The
        /// search order is: exact dtName; then the first Linear type whose name contains
        /// copyBaseName; then the type named HY-尺寸标注; then the first Linear type in collector
        /// order.
        /// </summary>
        public DimensionType SearchDimesionTypeByName(string dtName, Document doc, ref List<Element> listElem,
            ref DimensionType baseType, string copyBaseName, ref bool ifCopy)
        {
            DimensionType dimensionType = null;
            IList<Element> elemList = new FilteredElementCollector(doc).OfClass(typeof(DimensionType)).ToElements();
            baseType = null;
            foreach (Element e in elemList)
            {
                if (e.Name == dtName)
                {
                    dimensionType = e as DimensionType;
                    // ifCopy is assigned only here; on the duplicate path it keeps the caller's
                    // value.
                    ifCopy = false;
                    return dimensionType;
                }
            }
            foreach (Element e in elemList)
            {
                if (!string.IsNullOrEmpty(copyBaseName) && e.Name.Contains(copyBaseName))
                {
                    DimensionType dt = e as DimensionType;
                    if (dt.StyleType == DimensionStyleType.Linear)
                    {
                        baseType = dt;
                        dimensionType = dt;
                        break;
                    }
                }
            }
            string cmpNameStyle = "HY-尺寸标注";
            // This exact-name fallback applies only when the copyBaseName search found nothing,
            // and it does not check StyleType.
            if (dimensionType == null && baseType == null)
            {
                foreach (Element e in elemList)
                {
                    if (e.Name == cmpNameStyle)
                    {
                        dimensionType = e as DimensionType;
                        break;
                    }
                }
            }
            if (dimensionType == null)
            {
                if (baseType == null)
                {
                    foreach (Element e in elemList)
                    {
                        DimensionType dt = e as DimensionType;
                        if (dt.StyleType == DimensionStyleType.Linear)
                        {
                            dimensionType = dt;
                            break;
                        }
                    }
                }
                else
                {
                    dimensionType = baseType;
                }
            }
            // The duplicate takes dtName, and the base type itself is left unchanged.
            dimensionType = dimensionType.Duplicate(dtName) as DimensionType;
            return dimensionType;
        }

        //根据标记文字获取新的标记文字,小数点后的0去掉
        public static string GetNewTagText(string tagText)
        {
            // Trims trailing zeros from decimals in the tag text. With a single '.', everything
            // from the dot on goes through TrimEndZero, so "DN25.00" gives "DN25" and "2.50mm"
            // gives "2.5mm". Text with no dot, or text that starts with a dot, is returned
            // unchanged.
            string newTagText = tagText;
            int startIndex = tagText.LastIndexOf(".");
            int findIndex = tagText.IndexOf(".");
            if (startIndex > 0 && findIndex > 0)
            {
                if (startIndex == findIndex)
                {
                    string temp2 = tagText.Substring(0, findIndex);
                    string temp3 = tagText.Substring(findIndex);
                    temp3 = TrimEndZero(temp3);
                    newTagText = temp2 + temp3;
                }
                else
                {
                    // With two or more dots the text is split at the first and last dots. temp2 is
                    // before the first dot, temp3 runs from the first up to the last, and temp4
                    // runs from the last on; only temp4 goes through TrimEndZero.
                    string temp2 = tagText.Substring(0, findIndex);
                    string temp3 = tagText.Substring(findIndex, startIndex - findIndex);
                    string temp4 = tagText.Substring(startIndex);
                    int startPoint = 0;
                    // Finds the first '0' in the middle segment that is directly followed by a
                    // character other than '0', and drops everything up to and including it. If
                    // there is none, startPoint stays 0 and the segment is kept whole.
                    for (int j = 0; j < temp3.Length; j++)
                    {
                        if (temp3[j] == '0' && j + 1 < temp3.Length && temp3[j + 1] != '0')
                        {
                            startPoint = j + 1;
                            break;
                        }
                    }
                    temp3 = temp3.Substring(startPoint);
                    temp4 = TrimEndZero(temp4);
                    newTagText = temp2 + temp3 + temp4;
                }
            }
            return newTagText;
        }

        /// <summary>
        /// 去除个字符串末尾的0
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string TrimEndZero(string str)
        {
            // Splits the input at its last digit. The part up to and including that digit has
            // trailing '0' characters trimmed, and the non-digit suffix after it is kept, so
            // ".50mm" gives ".5" + "mm". Input with no digit comes back unchanged, and an empty
            // input gives an empty string.
            string tempStr1 = str;
            string tempStr2 = string.Empty;
            if (!string.IsNullOrEmpty(str))
            {
                int t = -1;
                for (int i = str.Length - 1; i >= 0; i--)
                {
                    // Int32.TryParse on a single character succeeds only for the digits 0 to 9.
                    if (Int32.TryParse(str[i].ToString(), out t))
                    {
                        // When the last character is itself a digit, no suffix is split off and
                        // the whole string is trimmed.
                        if (i < str.Length - 1)
                        {
                            tempStr1 = str.Substring(0, i + 1);
                            tempStr2 = str.Substring(i + 1);
                            break;
                        }
                        break;
                    }
                }
                tempStr1 = tempStr1.TrimEnd(new char[] { '0' });
                //去掉多余的小数点 
                if (tempStr1 == ".")
                {
                    // A lone "." left after trimming, as from ".00", is removed too, so only the
                    // suffix remains.
                    tempStr1 = tempStr1.TrimEnd(new char[] { '.' });
                }
            }
            return tempStr1 + tempStr2;
        }
        /// <summary>
        /// Returns the margin in millimetres that is added to the offset for start or end
        /// alignment, per tag type; for example, 风口 with 末端对齐 gives 170.
        /// </summary>
        private double GetDevision(string tagType, string align)
        {
            double ans = 0;
            // Any other tag type or alignment, including 中心对齐, returns 0.
            switch (tagType)
            {
                case "风管":
                    switch (align)
                    {
                        case "始端对齐":
                            ans = 110;
                            break;
                        case "末端对齐":
                            ans = 140;
                            break;
                        default:
                            break;
                    }
                    break;
                case "水管":
                    switch (align)
                    {
                        case "始端对齐":
                            ans = 50;
                            break;
                        case "末端对齐":
                            ans = 110;
                            break;
                        default:
                            break;
                    }
                    break;
                case "水管标高":
                    switch (align)
                    {
                        case "始端对齐":
                            ans = 130;
                            break;
                        case "末端对齐":
                            ans = 170;
                            break;
                        default:
                            break;
                    }
                    break;
                case "风口":
                    switch (align)
                    {
                        case "始端对齐":
                            ans = 135;
                            break;
                        case "末端对齐":
                            ans = 170;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return ans;
        }
        /// <summary>
        /// 根据revit版本设置标记文字的长度
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public double GetWidthByRevitVersion(Document doc, double width)
        {
            //新版本的revit，文字标记的长度加上与视图比例相关的修正值
            if (RevitVersion.Version == "2016" || RevitVersion.Version == "2017" || RevitVersion.Version=="2018")
            {
                // Scale is an int, so this is integer division: 1:100 adds 150, 1:75 adds 200, and
                // 1:33 adds 454 after truncation.
                width += 15000/doc.ActiveView.Scale;
            }
            //老版本文字长度乘以95
            else if (RevitVersion.Version == "2015" || RevitVersion.Version == "2014")
            {
                // Versions 2014 and 2015 multiply the measured width by 95; any other version
                // returns the width unchanged.
                width = width * 95;
            }
            return width;
        }
        /// <summary>
        /// Swaps the points so startPoint is the one nearer basePoint, keeping the order when the
        /// distances are equal. Example: start (10,0,0), end (0,0,0) and base (1,0,0) give d1 = 9
        /// &gt; d2 = 1, so they swap.
        /// </summary>
        private void OrderLinePoints(ref XYZ startPoint, ref XYZ endPoint, XYZ basePoint)
        {
            double d1 = startPoint.DistanceTo(basePoint);
            double d2 = endPoint.DistanceTo(basePoint);
            XYZ exchangePoint = null;
            if (d1 > d2)
            {
                exchangePoint = startPoint;
                startPoint = endPoint;
                endPoint = exchangePoint;
            }
        }
        #endregion
    }
}
