/*
 * Draws the jig geometry into the family document opened by JigCreator and gives it a named family
 * type. CreateJIGFamily finds a named sheet view in that document and, in one transaction, adds
 * detail curves and text notes. It then adds the type, rolling back everything if the type cannot
 * be added. All input coordinates are moved so the base point becomes the origin and are divided
 * by the active project view's scale. Text notes get a type in the family document that copies the
 * font, size, width scale and underline of each note's project text type; these copies are created
 * on demand and reused by name. SymbolName exposes the created type name so JigCreator can find
 * the symbol after loading.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

using Assist;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using static SPCommonFuncs.SPRevitCommonFunc;
using JigGeometry = NorvaDor.Geometry;


namespace TalreTor
{
    /// <summary>
    /// 族创建主函数
    /// </summary>
    public class JigFamilyCreator
    {
        /// <summary>
        /// 外部命令数据
        /// </summary>
        private ExternalCommandData _commandData;

        /// <summary>
        /// 族文档
        /// </summary>
        private Document _geomDoc;

        /// <summary>
        /// 获取类型名称
        /// </summary>
        public string SymbolName => _symbolName;

        /// <summary>
        /// 文字类型
        /// </summary>
        private TextNoteType _textNodeType;

        /// <summary>
        /// 当前族类型名
        /// </summary>
        private string _symbolName = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandData">CMD程序集信息</param>
        /// <param name="familyDocument">放置几何图形的文档</param>
        public JigFamilyCreator(ExternalCommandData commandData,
            Document familyDocument)
        {
            // The family document is owned by JigCreator, which saves and closes it after this
            // class has drawn into it.
            _commandData = commandData;
            _geomDoc = familyDocument;
        }

        /// <summary>
        /// 生成拖动族
        /// </summary>
        /// <param name="curveInfoList">边界结果</param>
        /// <param name="textInfoList">文字结果</param>
        /// <param name="ptBase">基础坐标</param>
        /// <param name="message">信息</param>
        /// <returns></returns>
        public Result CreateJIGFamily(
            List<JigEdgeInfo> curveInfoList,
            List<JigTextInfo> textInfoList,
            XYZ ptBase,
            ref string message
            )
        {
            // Returns Failed without setting message when the named sheet view is missing.
            Result rvt = Result.Failed;

            View pjView = null;

            // 查找指定名称的图纸视图
            FilteredElementCollector viewSheets = new FilteredElementCollector(_geomDoc);

            viewSheets.OfClass(typeof(ViewSheet));

            FilteredElementIterator viewSheetIter = viewSheets.GetElementIterator();

            viewSheetIter.Reset();

            while (viewSheetIter.MoveNext())
            {
                if (!(viewSheetIter.Current is ViewSheet viewSheet))
                    continue;
                // The sheet name comparison is case-sensitive and the first match wins.
                if (viewSheet.Name.CompareTo(GetWord(1954)) == 0)
                {
                    pjView = viewSheet;
                    break;
                }
            }

            if (pjView == null)
                return rvt;

            Transaction transaction = new Transaction(_geomDoc);
            transaction.Start(GetWord(1973));

            // Multiply applies the right-hand transform first, so points are translated by -ptBase
            // and then scaled. For ptBase (100,0,0) and view scale 100, point (500,200,0) becomes
            // (400,200,0) and then (4,2,0).
            Transform basePtTransform = Assist.RevitVersionFuncs.CreateTranslation(-ptBase);
            Transform t = Transform.Identity;
            // The scale comes from the project's active view, not from the family document, so the
            // jig is drawn at paper size for that view.
            int sc = _commandData.Application.ActiveUIDocument.ActiveView.Scale;
            Transform tscale = t.ScaleBasis(1.0 / sc);
            tscale = tscale.Multiply(basePtTransform);

            AddDetailCurve(curveInfoList, tscale, pjView);
            AddTextNote(textInfoList, tscale, pjView);
            // Curves and text already added are discarded by the rollback when the type cannot be
            // created.
            if (AddSymbols(ref _symbolName, ref message) != Result.Succeeded)
            {
                transaction.RollBack();
                return rvt;
            }

            transaction.Commit();

            rvt = Result.Succeeded;
            return rvt;
        }

        /// <summary>
        /// 生成详图线
        /// </summary>
        /// <param name="curveInfoList">线信息</param>
        /// <param name="transform">平移变换</param>
        /// <param name="view">生成详图对应的视图</param>
        private void AddDetailCurve(
            List<JigEdgeInfo> curveInfoList,
            Transform transform,
            View view)
        {
            CurveArray curveArrray = new CurveArray();

            foreach (var item in curveInfoList)
            {
                // Each edge has its own try block, so a failing edge is dropped while the rest are
                // still drawn.
                try
                {
                    // Z is flattened before the degenerate-length check, so edges that differ only
                    // in height are skipped.
                    XYZ pt1 = TransformTo0Z(item.StartPoint);
                    XYZ pt2 = TransformTo0Z(item.EndPoint);
                    if (pt1.IsAlmostEqualTo(pt2))
                        continue;
                    XYZ p1 = JigGeometry.TransformPoint(pt1, transform);
                    XYZ p2 = JigGeometry.TransformPoint(pt2, transform);

                    if (item.IsArc)
                    {
                        //xyz 圆心，转角
                        XYZ pOrigin = null;
                        double radius = 0.0;
                        double ang1 = 0.0;
                        double ang2 = 0.0;
                        // The bulge gives the arc's centre, radius and end angles; half the angle
                        // between the ends, rotated from the start vector about Z, gives a point
                        // on the arc's middle.
                        JigGeometry.GetArcInfoWithBulge(p1, p2, item.Bulge,
                            ref pOrigin, ref radius,
                            ref ang1, ref ang2);

                        double angle = JigGeometry.BetweenTheAngles(ang1, ang2, true) / 2;

                        var vec = p1 - pOrigin;
                        var midpt = pOrigin + JigGeometry.RotateTo(vec, angle, XYZ.BasisZ);

                        // 添加到模型族里的非平面图形
                        Arc arc3 = RevitDocumentExtension.CreatHYArc(
                            _commandData.Application.ActiveUIDocument.Document, p1, p2, midpt);

                        curveArrray.Append(arc3);
                    }
                    else
                    {
                        // 创建线段
                        Line line = Line.CreateBound(p1, p2);

                        curveArrray.Append(line);
                    }
                }
                catch(Exception ex)
                {
                    ex.ToString();
                }
            }

            // 当曲线数目大于0时
            if(curveArrray.Size > 0)
            {
                // 创建详图线
                _geomDoc.FamilyCreate.NewDetailCurveArray(view, curveArrray);
            }
        }

        /// <summary>
        /// 生成文字
        /// </summary>
        /// <param name="textInfoList">文字信息</param>
        /// <param name="transform">平移变换</param>
        /// <param name="view">放置视图</param>
        private void AddTextNote(
            List<JigTextInfo> textInfoList,
            Transform transform,
            View view)
        {
            foreach (var item in textInfoList)
            {
                try
                {
                    XYZ p1 = JigGeometry.TransformPoint(item.Origin, transform);
                    XYZ baseVec = item.BaseVec;
                    TextAlignFlags textFlag = item.TextAlign;
                    string text = item.StrText;

                    // The width factor is multiplied by 100 here and divided by 100 again below,
                    // so textWidth equals width factor × text size × view scale / 100.
                    double widthScal =
                        item.theTextNoteType.get_Parameter(
                            BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble() * 100;

                    double textSize = item.theTextNoteType.get_Parameter(
                        BuiltInParameter.TEXT_SIZE).AsDouble();

                    double textWidth =
                        widthScal / 100 *
                        textSize *
                        (double)view.Scale / 100;

                    // Allows two widths per character. For width factor 0.7, size 0.01, view scale
                    // 100 and five characters: 0.7 × 0.01 × 100 / 100 = 0.007, then 5 × 2 × 0.007
                    // = 0.07.
                    double lineWidth = item.StrText.Length * 2 * textWidth;

                    // 添加到族文档里的非平面图形
                    TextNote nodeText = _geomDoc.GetTextNode(
                        view,
                        p1,
                        baseVec,
                        XYZ.BasisZ,
                        lineWidth,
                        textFlag,
                        text
                        );

                    // Replaces the note's type with a family-document type matching the project
                    // type, since project types do not exist in the family document.
                    nodeText.TextNoteType = GetOrCteNoteInFamily(item.theTextNoteType);
                }
                catch (Exception ex)
                {
                    // A failure on one note skips only that note.
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// 获取族里对应的字体类型
        /// </summary>
        /// <param name="textNote"></param>
        /// <returns></returns>
        private TextNoteType GetOrCteNoteInFamily(TextNoteType textNote)
        {
            // Types are matched by a derived name, the project type's name plus a fixed suffix, so
            // each project type is copied once and reused by later notes.
            string originName = GetWord(1995);

            string typeName = $"{textNote.Name}{GetWord(2008)}";

            TextNoteType copyTextType = null;

            // 查找族文档内的文字类型
            FilteredElementCollector eles = new FilteredElementCollector(
                _geomDoc);

            eles.OfClass(typeof(TextNoteType));

            FilteredElementIterator iter = eles.GetElementIterator();

            iter.Reset();

            while (iter.MoveNext())
            {
                if (!(iter.Current is TextNoteType textType))
                    continue;
                if (textType.Name.CompareTo(typeName) == 0)
                {
                    copyTextType = textType;
                    break;
                }
                
                // While scanning, the first type with the fixed original name is cached in
                // _textNodeType across calls as the source to duplicate.
                if(_textNodeType == null)
                if(textType.Name.CompareTo(originName) == 0)
                    _textNodeType = textType;
            }

            if(copyTextType == null)
            {
                // The duplicate starts from the cached type and then receives width scale, font,
                // size and underline from the project type; other settings keep the cached type's
                // values.
                copyTextType = _textNodeType.Duplicate(typeName) as TextNoteType;

                double param_width =
                        textNote.get_Parameter(
                            BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();

                copyTextType.get_Parameter(
                            BuiltInParameter.TEXT_WIDTH_SCALE).Set(param_width);

                string param_font =
                        textNote.get_Parameter(
                            BuiltInParameter.TEXT_FONT).AsString();

                copyTextType.get_Parameter(
                            BuiltInParameter.TEXT_FONT).Set(param_font);

                double param_size =
                        textNote.get_Parameter(
                            BuiltInParameter.TEXT_SIZE).AsDouble();

                copyTextType.get_Parameter(
                            BuiltInParameter.TEXT_SIZE).Set(param_size);

                int param_size2 =
                        textNote.get_Parameter(
                            BuiltInParameter.TEXT_STYLE_UNDERLINE).AsInteger();

                copyTextType.get_Parameter(
                            BuiltInParameter.TEXT_STYLE_UNDERLINE).Set(param_size2);
            }

            return copyTextType;
        }

        /// <summary>
        /// 转到XOY平面
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        private XYZ TransformTo0Z(XYZ vec)
        {
            // Drops Z so all geometry lies in the XY plane of the sheet view.
            return new XYZ(
                vec.X, vec.Y, 0);
        }

        /// <summary>
        /// 添加族类型，并获取类型名
        /// </summary>
        /// <param name="symbolName"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public Result AddSymbols(ref string symbolName,
            ref string message)
        {
            // The type name is fixed, so a second call on the same document would try to create a
            // duplicate name, and the failure is reported through message.
            string typeName = GetWord(2024);

            try
            {
                // 新建族类型并设为当前类型
                FamilyManager famManager = _geomDoc.FamilyManager;

                FamilyType symbol = famManager.NewType(typeName);

                // Making the new type current ensures the saved family carries this type when it
                // is loaded.
                famManager.CurrentType = symbol;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }

            // symbolName is set only on success; CreateJIGFamily passes _symbolName here, which
            // SymbolName exposes.
            symbolName = typeName;
            return Result.Succeeded;
        }
    }
}
