/*
 * Creates one text note per non-blank string in a view, then stacks the notes downward. Both
 * creation methods place every note at the origin and gather the notes in an out list; if Revit
 * throws, they return false with a null list. ArrangeTextNotes then moves each note after the
 * first by a running offset along the view's down direction, so it expects notes that still share
 * one starting point. CreateTextNotes applies a type the caller supplies, while
 * CreateSizedTextNotes makes a fresh type on each call with the requested font and size. Element
 * creation and moves need an open transaction on the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZalreNor.Math;
using VelbeNex.ElementCreatUtility.MultilineTextCreat;

namespace TextNoteCreation
{
    internal class TextNoteCreator
    {
        #region TextNOte多行文字输出 公有方法

        /// <summary>
        /// 在当前视图内为当前视图创建多行文字
        /// </summary>
        /// <param name="doc">输入文档</param>
        /// <param name="view">当前视图</param>
        /// <param name="align">多行文字对齐方式</param>
        /// <param name="textNoteType">文字类型族,不可为null,请传入当前文档有效的类型</param>
        /// <param name="textsString">传入的数组文本信息</param>
        /// <param name="multilineText">输出的结果</param>
        internal static bool CreateTextNotes(Autodesk.Revit.DB.Document doc, View view, VelbeNex.ElementCreatUtility.MultilineTextCreat.AlignType align, Autodesk.Revit.DB.TextNoteType textNoteType, List<string> textsString, out List<Autodesk.Revit.DB.TextNote> multilineText)
        {
            //数据初始化
            multilineText = new List<TextNote>();
            // A null type returns false with the out list already set to an empty list, not null.
            if (textNoteType == null)
            {
                return false;
            }

            //TextNote属性设置
            try
            {
                //TextNote多义性设置
                TextNoteOptions txtNoteOptions = new TextNoteOptions();
                FilteredElementCollector col = new FilteredElementCollector(doc);
                // The first text type found only fills TextNoteOptions; each note's type is
                // switched to textNoteType right after it is created. If the document has no text
                // type, First throws and the catch returns false.
                ElementId firstTypeId = col.OfClass(typeof(TextNoteType)).ToElementIds().ToList().First();
                txtNoteOptions.TypeId = firstTypeId;
                // Blank and whitespace-only strings are dropped before creation, so there can be
                // fewer notes than input strings; for example {"A", " ", "B"} yields two notes.
                textsString = textsString.Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
                for (int index = 0; index < textsString.Count; index++)
                {
                    TextNote textNoteCreate = TextNote.Create(doc, view.Id, XYZ.Zero, textsString[index], txtNoteOptions);
                    textNoteCreate.TextNoteType = textNoteType;
                    multilineText.Add(textNoteCreate);
                }
            }
            catch (Exception)
            {
                // The out list becomes null, but notes created before the failure are not removed
                // here.
                multilineText = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 在当前视图内为当前视图创建多行文字 文字内容每行换行
        /// </summary>
        /// <param name="doc">输入文档</param>
        /// <param name="view">当前视图</param>
        /// <param name="align">多行文字对齐方式</param>
        /// <param name="typeString">字体名称</param>
        /// <param name="fontSize">文字字体尺寸</param>
        /// <param name="textsString">传入的数组文本信息</param>
        /// <param name="multilineText">输出的结果</param>
        internal static bool CreateSizedTextNotes(Autodesk.Revit.DB.Document doc, View view, VelbeNex.ElementCreatUtility.MultilineTextCreat.AlignType align, string typeString, double fontSize, List<string> textsString, out List<Autodesk.Revit.DB.TextNote> multilineText)
        {
            try
            {
                // A size of zero or less throws inside the try, so the method's own catch turns it
                // into a false return with a null list.
                if (MathUtility.Lessthan_Or_Equal(fontSize, 0))
                {
                    throw new ArgumentOutOfRangeException();
                }

                multilineText = new List<TextNote>();

                //TextNote属性设置
                TextNoteOptions txtNoteOptions = new TextNoteOptions();
                FilteredElementCollector col = new FilteredElementCollector(doc);
                ElementId firstTypeId = col.OfClass(typeof(TextNoteType)).ToElementIds().ToList().First();
                // The Guid suffix makes each duplicated type's name unique, so repeated calls with
                // the same font and size don't collide; each call adds one more type to the
                // document.
                TextNoteType sizedType = (doc.GetElement(firstTypeId) as TextNoteType).Duplicate(typeString + " " + fontSize + " " + Guid.NewGuid().ToString("N")) as TextNoteType;
                txtNoteOptions.TypeId = sizedType.Id;
                textsString = textsString.Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
                for (int i = 0; i < textsString.Count; i++)
                {
                    // The font size and font are set on the note's type, not the note; that type
                    // is a copy made for this call, so other notes in the document keep theirs.
                    TextNote textNoteNew = TextNote.Create(doc, view.Id, XYZ.Zero, textsString[i], txtNoteOptions);
                    if (textNoteNew != null)
                    {
                        //设置字号
                        Parameter fontSizeParameter = textNoteNew.TextNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE);
                        if (fontSizeParameter != null)
                        {
                            fontSizeParameter.Set(fontSize);
                        }
                        //设置字体
                        Parameter fontParameter = textNoteNew.TextNoteType.get_Parameter(BuiltInParameter.TEXT_FONT);
                        if (fontParameter != null)
                        {
                            fontParameter.Set(typeString);
                        }
                        Parameter lineTextAlignParameter = textNoteNew.get_Parameter(BuiltInParameter.TEXT_ALIGN_HORZ);
                        if (lineTextAlignParameter != null)
                        {
                            // GetHashCode on an enum yields its underlying value, so even-valued
                            // AlignType members map to left alignment and odd ones to right; no
                            // centre alignment is produced here.
                            int enumType = (align.GetHashCode() % 2 == 0) ? HorizontalAlign.Left.GetHashCode() : HorizontalAlign.Right.GetHashCode();
                            lineTextAlignParameter.Set(enumType);
                            // A note is returned only when its alignment parameter exists;
                            // otherwise it is created but left out of multilineText.
                            multilineText.Add(textNoteNew);
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                multilineText = null;
                return false;
            }
        }

        /// <summary>
        /// 设置序号文字位置
        /// </summary>
        /// <param name="view"></param>
        /// <param name="textNote"></param>
        /// <param name="z"></param>
        internal static bool ArrangeTextNotes(Autodesk.Revit.DB.View view, List<Autodesk.Revit.DB.TextNote> textNote, double z)
        {
            if (textNote.Count.Equals(0))
            {
                return false;
            }

            if (textNote.Count.Equals(1))
            {
                // A single note is placed at the origin and given no spacing.
                textNote.First().Coord = XYZ.Zero;
                return true;
            }

                double zMove = 0;
            // Note 0 stays put, and note i moves by the sum of the gaps for notes 0..i-1, because
            // MoveElement shifts a note relative to where it is. Example: with scale 100, z 0.5
            // and heights 0.01 and 0.02, note 1 moves 0.01·100·0.875+0.5 = 1.375 and note 2 moves
            // 1.375 + 2.25 = 3.625.
            for (int i = 1; i < textNote.Count; i++)
            {
                //获取高度大小调整
                double width = GetWidthMove(textNote[i - 1], textNote[i], view, z);
                zMove += width;
                //移动文字
                XYZ moveBasisVec = -view.UpDirection;
                ElementTransformUtils.MoveElement(view.Document, textNote[i].Id, moveBasisVec.Multiply(zMove));
            }

            return true;
        }

        /// <summary>
        /// 获取文字移动距离
        /// </summary>
        private static double GetWidthMove(Autodesk.Revit.DB.TextNote preTextNote, Autodesk.Revit.DB.TextNote textNote, Autodesk.Revit.DB.View view, double z)
        {
            //上一个文字高度乘以视图比例的87.5%再加上间距
            double width = preTextNote.Height * view.Scale * 0.875 + z;
            return width;
        }

        #endregion
    }
}
