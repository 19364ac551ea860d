/*
 * Three Revit external commands share one flow: the user picks walls, model lines and arcs, and
 * detail lines and arcs, which SearchDataFilter limits to those five exact types. Each picked
 * element's curve becomes a Pole2D, and the poles go to a StructureLoopSearcher. The returned
 * curves are drawn as detail curves in the active view inside one transaction. CmdTestLoopOffset
 * gets loops from GetFullFloorEdgeLoops and can offset the first one by a value typed into a form.
 * CmdTestGetCells calls GetSplitCurveWithOutsetFloor, and CmdTestGetSplitCurveWithOutsetFloor
 * calls GetCellsEdgeLoops. Each command sets its Revit fields at the start of Execute, before
 * selectMultiObjs reads uiDoc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;
using TopologySearch.LoopSearch;


namespace TopologySearch
{
    /// <summary>
    /// Finds closed loops in the picked curves, optionally offsets the first loop by a distance
    /// entered in a dialog, and draws the result as detail curves in the active view.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdTestLoopOffset : IExternalCommand
    {
        /// <summary>
        /// These fields are set at the start of Execute; selectMultiObjs reads uiDoc, so it works
        /// only after that assignment.
        /// </summary>
        UIApplication uiApp;
        UIDocument uiDoc;
        Autodesk.Revit.ApplicationServices.Application app;
        Document doc;

        // 実行
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            uiApp = cmdData.Application;
            uiDoc = uiApp.ActiveUIDocument;
            app = uiApp.Application;
            doc = uiDoc.Document;

            // 基準線一括選択
            IList<Reference> refs = new List<Reference>();
            // Any exception while picking, including the one Revit raises when the user presses
            // Escape, makes selectMultiObjs return false, so the command ends as Cancelled with
            // nothing drawn.
            if (!selectMultiObjs(ref refs))
                return Result.Cancelled;

            // 必要な要素だけtを集める
            List<Curve> temp = new List<Curve>();
            foreach (Reference r in refs)
            {
                Element elem = doc.GetElement(r);
                // GetType is compared exactly, so subclasses never match. These are the same five
                // types SearchDataFilter allows, so every picked element falls into one branch.
                if (elem.GetType() == typeof(Wall))
                {
                    Wall tempWall = elem as Wall;
                    // A wall's Location is cast straight to LocationCurve, so this branch expects
                    // a wall that has a location line.
                    temp.Add(((LocationCurve)tempWall.Location).Curve);
                }
                else if (elem.GetType() == typeof(ModelLine))
                {
                    ModelLine tempLine = elem as ModelLine;
                    temp.Add(tempLine.GeometryCurve);
                }
                else if (elem.GetType() == typeof(ModelArc))
                {
                    ModelArc tempLine = elem as ModelArc;
                    temp.Add(tempLine.GeometryCurve);
                }
                else if (elem.GetType() == typeof(DetailLine))
                {
                    DetailLine tempLine = elem as DetailLine;
                    temp.Add(tempLine.GeometryCurve);
                }
                else if (elem.GetType() == typeof(DetailArc))
                {
                    DetailArc tempLine = elem as DetailArc;
                    temp.Add(tempLine.GeometryCurve);
                }
            }

            // 選ばれた要素を登録用ポール集合型に変換する。
            List<Pole2D> poleList = new List<Pole2D>();
            foreach (Curve temp2 in temp)
            {
                // Every curve here passes zero for both trailing values, whereas the other two
                // commands pass 100 mm for model lines and arcs.
                Pole2D tempPole = Pole2D.TransformWallToStructure2DPole(temp2, ElementId.InvalidElementId, 0, 0);

                poleList.Add(tempPole);
            }

            // ループ検索
            StructureLoopSearcher searcherTest = new StructureLoopSearcher(cmdData);
            // The loops are searched along the center of each pole, as chosen by SEL_Center.
            List<List<Curve>> loopTestResult = searcherTest.GetFullFloorEdgeLoops(poleList, StructureLoopSearcher.SearchEdgeLocation.SEL_Center);
            // If no loop is found, the command returns Failed before the dialog opens.
            if (1 >loopTestResult.Count)
                return Result.Failed;

            // WPFのかわりに
            OffsetTestForm newForm = new OffsetTestForm();
            // The dialog is a Windows Forms form. Any result other than OK, such as closing it,
            // cancels the command without drawing.
            if (DialogResult.OK != newForm.ShowDialog())
                return Result.Cancelled;

            // オフセット
            List<List<Curve>> offsetCurves = new List<List<Curve>>();
            // An offset of exactly zero draws every loop found, unchanged. Any other value offsets
            // only loopTestResult[0], so the other loops are not drawn.
            if (0 == newForm.Offset)
                offsetCurves = loopTestResult;
            else
                offsetCurves = searcherTest.OffsetLoop(loopTestResult[0], newForm.Offset);


            // 描画用のコレクション作成
            CurveArray curveArray = new CurveArray();
            // All loops are flattened into one CurveArray, so the loop boundaries are lost and
            // only the curves remain for drawing.
            foreach (List<Curve> curves in offsetCurves)
            {
                foreach (Curve curveTemp in curves)
                {
                    curveArray.Append(curveTemp);
                }

            }

            // 抽出カーブ描画
            if (0 < curveArray.Size)
            {
                // The transaction name is looked up by key from Common's dictionary. The
                // transaction starts only when there is something to draw, so an empty result
                // leaves the document untouched.
                Transaction trans = new Transaction(doc, Common.GetDicString(Common.GetDictionary(), "LOOPSEARCH_TITLE"));
                trans.Start();
                doc.Create.NewDetailCurveArray(uiDoc.ActiveView, curveArray);
                trans.Commit();
            }

            return Result.Succeeded;
        }

        // 一括選択
        private bool selectMultiObjs(ref IList<Reference> refs)
        {
            // Returns true only when PickObjects completes. On true, refs holds the picked
            // references; on an exception, refs is left as the caller passed it.
            try
            {
                // 選択
                refs = uiDoc.Selection.PickObjects(
                    ObjectType.Element,
                    new SearchDataFilter(),
                       Common.GetDicString(Common.GetDictionary(), "SELECT_REFERENCE_TITL"));
                return (true);
            }
            catch (Exception)
            {
                return (false);
            }
        }
    }

    /// <summary>
    /// Converts the picked elements into a pole dictionary and draws the split curves that
    /// GetSplitCurveWithOutsetFloor returns.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdTestGetCells : IExternalCommand
    {
        /// <summary>
        /// Set at the start of Execute, like the fields of the other commands, and read by
        /// selectMultiObjs through uiDoc.
        /// </summary>
        UIApplication uiApp;
        UIDocument uiDoc;
        Autodesk.Revit.ApplicationServices.Application app;
        Document doc;

        // 実行
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            uiApp = cmdData.Application;
            uiDoc = uiApp.ActiveUIDocument;
            app = uiApp.Application;
            doc = uiDoc.Document;

            // 基準線一括選択
            IList<Reference> refs = new List<Reference>();
            if (!selectMultiObjs(ref refs))
                return Result.Cancelled;

            // 選択したオブジェクトを変換
            #region S2D構造用ポールに変換
            Dictionary<Pole2D, bool> poleEx = new Dictionary<Pole2D, bool>();
            // The same 100 mm length is passed as both trailing values for model lines and arcs
            // below; detail lines and arcs get zero instead.
            double outset = Common.MMToFeet(100);
            foreach (Reference r in refs)
            {
                Element elem = doc.GetElement(r);
                if (elem.GetType() == typeof(Wall))
                {
                    // Walls use the single-argument overload, which takes only the wall, so no
                    // length is passed for them.
                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(elem as Wall);
                    // Every pole enters the dictionary with false. Dictionary.Add throws
                    // ArgumentException when a key equal to an existing one is added, so the
                    // outcome for repeated poles depends on how Pole2D defines equality.
                    poleEx.Add(temp, false);
                }
                else if (elem.GetType() == typeof(ModelLine))
                {

                    // The cast and the as operator both target ModelLine, and the type test above
                    // has already confirmed the element is exactly that type.
                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(((ModelLine)elem as ModelLine).GeometryCurve, ElementId.InvalidElementId, outset, outset);
                    poleEx.Add(temp, false);
                }
                else if (elem.GetType() == typeof(ModelArc))
                {

                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(((ModelArc)elem as ModelArc).GeometryCurve, ElementId.InvalidElementId, outset, outset);
                    poleEx.Add(temp, false);
                }
                else if (elem.GetType() == typeof(DetailLine))
                {

                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(((DetailLine)elem as DetailLine).GeometryCurve, ElementId.InvalidElementId, 0, 0);
                    poleEx.Add(temp, false);
                }
                else if (elem.GetType() == typeof(DetailArc))
                {

                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(((DetailArc)elem as DetailArc).GeometryCurve, ElementId.InvalidElementId, 0, 0);
                    poleEx.Add(temp, false);
                }
            }
            #endregion S2D構造用ポールに変換

            // ループ検索共有化
            StructureLoopSearcher searcher = new StructureLoopSearcher(cmdData);

            // 伏図内部検索（面分を検索する）
            List<Curve> loopTest2Result = new List<Curve>();
            // The searcher writes its result into loopTest2Result through the ref parameter, as a
            // single flat list of curves rather than separate loops.
            searcher.GetSplitCurveWithOutsetFloor(poleEx, ref loopTest2Result);

            // 描画用のコレクション作成
            CurveArray curveArray = new CurveArray();
            // With an empty result, this loop adds nothing, so the size check below skips the
            // transaction entirely.
            foreach (Curve curveTemp in loopTest2Result)
            {
                curveArray.Append(curveTemp);
            }

            // 抽出カーブ描画
            if (0 < curveArray.Size)
            {
                // All the curves are created in one NewDetailCurveArray call within a single
                // committed transaction, in the active view.
                Transaction trans = new Transaction(doc, Common.GetDicString(Common.GetDictionary(), "LOOPSEARCH_TITLE"));
                trans.Start();
                doc.Create.NewDetailCurveArray(uiDoc.ActiveView, curveArray);
                trans.Commit();
            }

            return Result.Succeeded;
        }

        // 一括選択
        private bool selectMultiObjs(ref IList<Reference> refs)
        {
            try
            {
                // 選択
                refs = uiDoc.Selection.PickObjects(
                    ObjectType.Element,
                    new SearchDataFilter(),
                       Common.GetDicString(Common.GetDictionary(), "SELECT_REFERENCE_TITL"));
                return (true);
            }
            catch (Exception)
            {
                return (false);
            }
        }
    }

    /// <summary>
    /// Converts the picked elements into a pole list and draws every edge loop that
    /// GetCellsEdgeLoops returns.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdTestGetSplitCurveWithOutsetFloor : IExternalCommand
    {
        UIApplication uiApp;
        UIDocument uiDoc;
        Autodesk.Revit.ApplicationServices.Application app;
        Document doc;

        // 実行
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            uiApp = cmdData.Application;
            uiDoc = uiApp.ActiveUIDocument;
            app = uiApp.Application;
            doc = uiDoc.Document;

            // 基準線一括選択
            IList<Reference> refs = new List<Reference>();
            if (!selectMultiObjs(ref refs))
                return Result.Cancelled;

            // 選択したオブジェクトを変換
            #region S2D構造用ポールに変換
            List<Pole2D> poleList2 = new List<Pole2D>();
            // The conversion matches CmdTestGetCells except that the poles are collected in a
            // List, so equal poles do not throw here.
            double outset = Common.MMToFeet(100);
            foreach (Reference r in refs)
            {
                Element elem = doc.GetElement(r);
                if (elem.GetType() == typeof(Wall))
                {
                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(elem as Wall);
                    poleList2.Add(temp);
                }
                else if (elem.GetType() == typeof(ModelLine))
                {

                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(((ModelLine)elem as ModelLine).GeometryCurve, ElementId.InvalidElementId, outset, outset);
                    poleList2.Add(temp);
                }
                else if (elem.GetType() == typeof(ModelArc))
                {

                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(((ModelArc)elem as ModelArc).GeometryCurve, ElementId.InvalidElementId, outset, outset);
                    poleList2.Add(temp);
                }
                else if (elem.GetType() == typeof(DetailLine))
                {

                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(((DetailLine)elem as DetailLine).GeometryCurve, ElementId.InvalidElementId, 0, 0);
                    poleList2.Add(temp);
                }
                else if (elem.GetType() == typeof(DetailArc))
                {

                    Pole2D temp = Pole2D.TransformWallToStructure2DPole(((DetailArc)elem as DetailArc).GeometryCurve, ElementId.InvalidElementId, 0, 0);
                    poleList2.Add(temp);
                }
            }
            #endregion S2D構造用ポールに変換

            // ループ検索共有化
            StructureLoopSearcher searcher = new StructureLoopSearcher(cmdData);

            // The second argument is passed as true; its effect is decided inside
            // GetCellsEdgeLoops.
            List<List<Curve>> curveLoops = searcher.GetCellsEdgeLoops(poleList2, true);

            // 描画用のコレクション作成
            CurveArray curveArray = new CurveArray();
            // Each loop's curves are appended in order into one array, the same way
            // CmdTestLoopOffset flattens its loops.
            foreach (List<Curve> curves in curveLoops)
            {
                foreach (Curve curveTemp in curves)
                {
                    curveArray.Append(curveTemp);
                }

            }

            // 抽出カーブ描画
            if (0 < curveArray.Size)
            {
                // This is the same drawing step as in the other two commands: one transaction, and
                // only when at least one curve exists.
                Transaction trans = new Transaction(doc, Common.GetDicString(Common.GetDictionary(), "LOOPSEARCH_TITLE"));
                trans.Start();
                doc.Create.NewDetailCurveArray(uiDoc.ActiveView, curveArray);
                trans.Commit();
            }

            return Result.Succeeded;
        }

        // 一括選択
        private bool selectMultiObjs(ref IList<Reference> refs)
        {
            // This is identical to the other commands' selectMultiObjs: any exception maps to
            // false and leaves refs unchanged.
            try
            {
                // 選択
                refs = uiDoc.Selection.PickObjects(
                    ObjectType.Element,
                    new SearchDataFilter(),
                       Common.GetDicString(Common.GetDictionary(), "SELECT_REFERENCE_TITL"));
                return (true);
            }
            catch (Exception)
            {
                return (false);
            }
        }
    }

    /// <summary>
    /// 基準線一階層用のSelectionFilter
    /// </summary>
    public class SearchDataFilter : ISelectionFilter
    {
        /// <summary>
        /// Accepts an element only when its runtime type is exactly Wall, ModelLine, ModelArc,
        /// DetailLine or DetailArc. This keeps every picked element within the branches the
        /// commands handle.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem.GetType() == typeof(Wall))
                return true;
            else if (elem.GetType() == typeof(ModelLine))
                return true;
            else if (elem.GetType() == typeof(ModelArc))
                return true;
            else if (elem.GetType() == typeof(DetailLine))
                return true;
            else if (elem.GetType() == typeof(DetailArc))
                return true;
            return false;
        }

        public bool AllowReference(Reference reference, XYZ pos)
        {
            // Returning false rejects every reference-level pick, so only whole elements that pass
            // AllowElement can be selected.
            return false;
        }
    }
}
