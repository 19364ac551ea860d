/*
 * Creates Revit text notes from a list of strings in a plan, section or drafting view, spaces them
 * as lines, measures the block and moves it so a chosen corner or its center lands on a given
 * point. Each public overload opens a Transaction or a SubTransaction and has TextNoteCreator
 * create the notes, either from a TextNoteType or from a font and size. It then regenerates the
 * document, lets ArrangeTextNotes apply the line spacing and calls Finish. Finish collects the
 * notes' corners into a box aligned with the view, picks the reference point for location.Align,
 * and either groups and moves the notes or shifts each note's Coord.
 */
using Autodesk.Revit.DB;
using VelbeNex.XYZUtility;
using System.Collections.Generic;

using System.Linq;

namespace VelbeNex.ElementCreatUtility.MultilineTextCreat
{
    public class MultilineText
    {
        /// <summary>
        /// 使用默认字体创建多行文字
        /// </summary>
        /// <param name="useDoc"></param>
        /// <param name="useView"></param>
        /// <param name="location">位置</param>
        /// <param name="useTextType"></param>
        /// <param name="rowPitch">行距(mm)</param>
        /// <param name="lstText"></param>
        /// <param name="dWidth"></param>
        /// <param name="dHeight"></param>
        /// <returns></returns>
        public static bool CreateMultilintText(Document useDoc, View useView, TextLocation location, TextNoteType useTextType, double rowPitch, List<string> lstText, out double dWidth, out double dHeight, bool bIfGruopTheText = true, bool ifIsSubTransaction = false)
        {
            // The spacing arrives in millimetres, as the parameter doc says, and is converted once
            // here with MMToFeet; both ArrangeTextNotes and the height sum in
            // GetBoundingBoxByBoundaryAndWidth then receive the converted value.
            rowPitch = ZalreNor.Math.UnitUtility.MMToFeet(rowPitch);
            dWidth = 0;
            dHeight = 0;
            // Declared dynamic so one variable can hold either a Transaction or a SubTransaction,
            // with Start, Commit and RollBack bound at run time to whichever type was created.
            dynamic transaction = null;

            // Only plan, section and drafting views pass; anything else, or null, returns false
            // before a transaction is opened, with both sizes left at zero.
            if (useView == null || (!(useView is ViewPlan) && !(useView is ViewSection) && !(useView is ViewDrafting)))
                return false;

            try
            {
                //启动trans
                if (!ifIsSubTransaction)
                    transaction = new Transaction(useDoc, "创建多行文字标记");
                else
                    transaction = new SubTransaction(useDoc);
                transaction.Start();

                //放置多行文字
                List<TextNote> lstCreatedText = null;
                bool bCreate = TextNoteCreation.TextNoteCreator.CreateTextNotes(useDoc, useView, location.Align, useTextType, lstText, out lstCreatedText);
                // Regenerating here lets the new notes' Width, Height and view bounding boxes be
                // read by ArrangeTextNotes and Finish within the same transaction.
                useDoc.Regenerate();

                //修改行距
                if (bCreate)
                {
                    //修改行距
                    TextNoteCreation.TextNoteCreator.ArrangeTextNotes(useView, lstCreatedText, rowPitch);
                    //设置Group
                    Finish(useDoc, lstCreatedText, location, useView, rowPitch, out dWidth, out dHeight, bIfGruopTheText);
                }
                // The commit also runs when creation reported false, giving true with zero sizes.
                // Finish catches its own exceptions and its result is not read, so a failure while
                // grouping or moving is committed too.
                transaction.Commit();
                return true;
            }
            catch (System.Exception)
            {
                //trans回滚
                if (transaction != null)
                    transaction.RollBack();
                // Only exceptions thrown outside Finish, such as during creation, arrangement or
                // Start, reach this point; the whole transaction is undone.
                return false;
            }
        }

        /// <summary>
        /// 指定字体创建多行文字
        /// </summary>
        /// <param name="useDoc"></param>
        /// <param name="useView"></param>
        /// <param name="location">位置</param>
        /// <param name="font">字体 “宋体”</param>
        /// <param name="size">文字大小</param>
        /// <param name="rowPitch">行距(mm)</param>
        /// <param name="lstText"></param>
        /// <param name="dWidth"></param>
        /// <param name="dHeight"></param>
        /// <returns></returns>
        public static bool CreateMultilintText(Document useDoc, View useView, TextLocation location,string font,double size, double rowPitch, List<string> lstText, out double dWidth, out double dHeight, bool bIfGruopTheText = true, bool ifIsSubTransaction = false)
        {
            rowPitch = ZalreNor.Math.UnitUtility.MMToFeet(rowPitch);
            dWidth = 0;
            dHeight = 0;
            dynamic transaction = null;

            if (useView == null || (!(useView is ViewPlan) && !(useView is ViewSection) && !(useView is ViewDrafting)))
                return false;

            try
            {
                //启动trans
                if (!ifIsSubTransaction)
                    transaction = new Transaction(useDoc, "创建多行文字标记");
                else
                    transaction = new SubTransaction(useDoc);
                transaction.Start();

                //放置多行文字
                List<TextNote> lstCreatedText = null;
                // The only difference from the first overload is that the notes are built from a
                // font name and a size instead of a TextNoteType.
                bool bCreate = TextNoteCreation.TextNoteCreator.CreateSizedTextNotes(useDoc, useView, location.Align, font,size, lstText, out lstCreatedText);
                useDoc.Regenerate();

                //修改行距
                if (bCreate)
                {
                    //修改行距
                    TextNoteCreation.TextNoteCreator.ArrangeTextNotes(useView, lstCreatedText, rowPitch);
                    //设置Group
                    Finish(useDoc, lstCreatedText, location, useView, rowPitch, out dWidth, out dHeight, bIfGruopTheText);
                }
                transaction.Commit();
                return true;
            }
            catch (System.Exception)
            {
                //trans回滚
                if (transaction != null)
                    transaction.RollBack();
                return false;
            }
        }

        /// <summary>
        /// 使用默认字体创建多行文字
        /// </summary>
        /// <param name="useDoc"></param>
        /// <param name="useView"></param>
        /// <param name="location">位置</param>
        /// <param name="useTextType"></param>
        /// <param name="rowPitch">行距(mm)</param>
        /// <param name="lstText"></param>
        /// <param name="dWidth"></param>
        /// <param name="dHeight"></param>
        /// <returns></returns>
        public static bool CreateMultilintText(Document useDoc, View useView, TextLocation location, TextNoteType useTextType, double rowPitch, List<string> lstText, out double dWidth, out double dHeight, out List<TextNote> lstTextNote, bool bIfGruopTheText = true, bool ifIsSubTransaction = false)
        {
            rowPitch = ZalreNor.Math.UnitUtility.MMToFeet(rowPitch);
            dWidth = 0;
            dHeight = 0;
            dynamic transaction = null;
            // Stays null unless creation succeeds, so callers get null on a rejected view, a
            // failed creation or a rollback.
            lstTextNote = null;

            if (useView == null || (!(useView is ViewPlan) && !(useView is ViewSection) && !(useView is ViewDrafting)))
                return false;

            try
            {
                //启动trans
                if (!ifIsSubTransaction)
                    transaction = new Transaction(useDoc, "创建多行文字标记");
                else
                    transaction = new SubTransaction(useDoc);
                transaction.Start();

                //放置多行文字
                List<TextNote> lstCreatedText = null;
                bool bCreate = TextNoteCreation.TextNoteCreator.CreateTextNotes(useDoc, useView, location.Align, useTextType, lstText, out lstCreatedText);
                useDoc.Regenerate();

                //修改行距
                if (bCreate)
                {
                    //修改行距
                    TextNoteCreation.TextNoteCreator.ArrangeTextNotes(useView, lstCreatedText, rowPitch);
                    //设置Group
                    Finish(useDoc, lstCreatedText, location, useView, rowPitch, out dWidth, out dHeight, bIfGruopTheText);
                    // Handed out after Finish, so the notes returned are already grouped or moved
                    // into place.
                    lstTextNote = lstCreatedText;
                }
                transaction.Commit();
                return true;
            }
            catch (System.Exception)
            {
                //trans回滚
                if (transaction != null)
                    transaction.RollBack();
                return false;
            }
        }

        #region 私有方法
        /// <summary>
        /// 完成文字标记 计算图纸尺寸
        /// </summary>
        /// <param name="useDoc"></param>
        /// <param name="location">位置</param>
        /// <param name="lstTextNote"></param>
        /// <param name="textWidth">图纸宽</param>
        /// <param name="textHeight">图纸高</param>
        private static bool Finish(Document useDoc, List<TextNote> lstTextNote, TextLocation location, View view, double rowPitch, out double textWidth, out double textHeight,bool bIfGroup)
        {
            // Zeroed first so the out values are set even if the box computation throws and the
            // catch returns false.
            textWidth = 0;
            textHeight = 0;
            try
            {
                //把文字标记加进组
                List<ElementId> lstTextNoteId = new List<ElementId>();
                for (int i = 0; i < lstTextNote.Count; i++)
                {
                    lstTextNoteId.Add(lstTextNote[i].Id);
                }

                //计算图框视角下包围盒
                BoundingBoxXYZ box = null;
                // The box is in model coordinates but lines up with the view's right and up
                // directions, so its corners are the text block's visible corners.
                GetBoundingBoxByBoundaryAndWidth(view, lstTextNote, rowPitch, out box, out textWidth, out textHeight);

                //由文字位置计算包围盒位置点
                XYZ ptRespective = GetPositionOfTextAlign(location.Align, box, view);

                //创建组
                if (bIfGroup)
                {
                    // When grouping, the group's location point is the reference, and only the
                    // group is moved, not each note.
                    Group group = useDoc.Create.NewGroup(lstTextNoteId);
                    XYZ vector2 = ptRespective - (group.Location as LocationPoint).Point;
                    // The shift works out to location.Position minus ptRespective. For example,
                    // with an alignment point at (2,3,0) and a target at (10,5,0), the group moves
                    // by (8,2,0) whatever its own location point is.
                    ElementTransformUtils.MoveElement(useDoc, group.Id, location.Position - (group.Location as LocationPoint).Point - vector2);
                }
                else
                {
                    // Without a group, the same offset is added to each note's Coord, so the notes
                    // keep their spacing relative to each other.
                    XYZ vector2 = location.Position - ptRespective;
                    foreach (var item in lstTextNote)
                    {
                        item.Coord = item.Coord + vector2;
                    }
                }

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 通过文字边框和字体宽度设置获取包围盒
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="lstText">文字参照系</param>
        /// <param name="lineSpace">行距</param>
        /// <param name="box">边框</param>
        private static void GetBoundingBoxByBoundaryAndWidth(View view, List<TextNote> lstText, double lineSpace, out BoundingBoxXYZ box, out double textWidth, out double textHeight)
        {
            box = null;
            XYZ ptMax = null;
            XYZ ptMin = null;

            // Its axes are the view's right, up and view directions, with the view origin as its
            // origin, so its Inverse takes model points into the view's own coordinates.
            Transform transInverse = Transform.CreateTranslation(XYZ.Zero);
            transInverse.BasisX = view.RightDirection;
            transInverse.BasisY = view.UpDirection;
            transInverse.BasisZ = view.ViewDirection;
            transInverse.Origin = view.Origin;

            List<KeyValuePair<TextNote, List<XYZ>>> lstDicTextBoundaryVertexes = new List<KeyValuePair<TextNote, List<XYZ>>>();
            foreach (var itemNote in lstText)
            {
                lstDicTextBoundaryVertexes.Add(GetBoundaryvertexesOfTextNoteInView(itemNote, view));
            }
            List<XYZ> lstVertexes = new List<XYZ>();
            foreach (var itemDic in lstDicTextBoundaryVertexes)
            {
                foreach (var itemVertex in itemDic.Value)
                {
                    // Expressed in view coordinates, X runs left to right and Y bottom to top
                    // across the sheet, so plain min and max over X and Y give the block's extent.
                    lstVertexes.Add(itemVertex.TransformPoint(transInverse.Inverse));
                }
            }

            List<XYZ> lstVertexx_LBToRT = new List<XYZ>();
            // Sorting by X and by Y separately lets the first and last entries supply the minimum
            // and maximum on each axis. An empty note list throws on the index below, and Finish's
            // catch absorbs it.
            lstVertexx_LBToRT = lstVertexes.OrderBy(t => t.X).ToList();
            List<XYZ> lstVertexs_LBToRT = new List<XYZ>();
            lstVertexs_LBToRT = lstVertexes.OrderBy(t => t.Y).ToList();

            // Both corners take the Z of the leftmost vertex, so the box is flat in the view plane
            // before being taken back to model coordinates.
            ptMax = new XYZ(lstVertexx_LBToRT[lstVertexx_LBToRT.Count - 1].X, lstVertexs_LBToRT[lstVertexs_LBToRT.Count - 1].Y, lstVertexx_LBToRT[0].Z);
            ptMax = ptMax.TransformPoint(transInverse);
            ptMin = new XYZ(lstVertexx_LBToRT[0].X, lstVertexs_LBToRT[0].Y, lstVertexx_LBToRT[0].Z);
            ptMin = ptMin.TransformPoint(transInverse);

            box = new BoundingBoxXYZ();
            box.Max = ptMax;
            box.Min = ptMin;

            var list = lstText.OrderBy(t=> t.Width).ToList();
            // The width is the widest note's Width scaled by the view scale, not the span of the
            // box computed above.
            textWidth = list.Last().Width * view.Scale;
            // The height adds each line's scaled height plus the gaps between lines. With Height
            // 0.01, scale 100, three notes and spacing 0.02, this gives 0.01×0.875×100×3 + 0.02×2
            // = 2.665. Only the first note's Height is used.
            textHeight = lstText.First().Height * 0.875 * view.Scale* lstText.Count + lineSpace * (lstText.Count - 1);

        }

        /// <summary>
        /// 获取文字标记在绘图区域上边框
        /// </summary>
        /// <returns></returns>
        private static KeyValuePair<TextNote, List<XYZ>> GetBoundaryvertexesOfTextNoteInView(TextNote note, View view)
        {
            // This bounding box serves only to find the note's center; a view in which the note
            // has no box would make it null.
            BoundingBoxXYZ boxNote = note.get_BoundingBox(view);
            XYZ ptCenter = (boxNote.Max + boxNote.Min) / 2;

            List<XYZ> lstPts = new List<XYZ>();
            double lengthRight = 0.5 * note.Width;
            // Despite its name, this holds half of the note's Height, measured along the view's up
            // direction.
            double lengthLeft = 0.5 * note.Height;
            lengthRight = view.Scale * lengthRight;
            lengthLeft = view.Scale * lengthLeft;

            // The offset points up and to the right. For example, Width 0.05 and Height 0.01 at
            // scale 50 give 1.25 to the right and 0.25 up.
            XYZ move = XYZ.Zero + view.UpDirection * lengthLeft + view.RightDirection * lengthRight;
            Transform transMove = Transform.CreateTranslation(move);
            Transform transInvrseMove = Transform.CreateTranslation(-move);

            // The result is two points: center plus the offset gives the upper-right corner, and
            // center minus it gives the lower-left.
            lstPts.Add(ptCenter.TransformPoint(transMove));
            lstPts.Add(ptCenter.TransformPoint(transInvrseMove));

            return new KeyValuePair<TextNote, List<XYZ>>(note, lstPts);
        }


        /// <summary>
        /// Maps an alignment to a point on the box. Because Min and Max are the lower-left and
        /// upper-right corners in view terms, the two mixed corners need projection.
        /// </summary>
        private static XYZ GetPositionOfTextAlign(AlignType align, BoundingBoxXYZ box, View view)
        {
            XYZ ptRelative = null;

            switch (align)
            {
                case AlignType.LeftTop:
                    // Projecting Min onto the horizontal line through Max gives a point at Max's
                    // height with Min's left position, which is the top-left corner.
                    ptRelative = Line.CreateUnbound(box.Max, view.RightDirection).Project(box.Min).XYZPoint;
                    return ptRelative;
                case AlignType.RightTop:
                    ptRelative = box.Max;
                    return ptRelative;
                case AlignType.LeftBottom:
                    ptRelative = box.Min;
                    return ptRelative;
                case AlignType.RightBottom:
                    // Projecting Max onto the horizontal line through Min gives a point at Min's
                    // height with Max's right position, which is the bottom-right corner.
                    ptRelative = Line.CreateUnbound(box.Min, view.RightDirection).Project(box.Max).XYZPoint;
                    return ptRelative;
                case AlignType.Center:
                    ptRelative = (box.Max + box.Min) / 2;
                    return ptRelative;

            }
            // Reached only for AlignType values not handled above, in which case the result is
            // null.
            return ptRelative;
        }
        #endregion
    }
}
