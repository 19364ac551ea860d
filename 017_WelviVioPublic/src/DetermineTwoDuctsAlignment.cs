/*
 * Decides which faces of two rectangular ducts line up, measured at the end connector of the base
 * duct chosen against the other duct. The constructor picks one connector on each duct and builds
 * a frame from the base connector's coordinate system: its Z axis is matched to the given base
 * vector, ±X gives directPerpendicularToFace and Y gives normalOfTwoDucts. It then places
 * reference points on the base end face from its width and height. Each alignment property chooses
 * a test by whether the ducts count as perpendicular or parallel. Each test projects a point of
 * the other duct's end face onto a line through one reference point and accepts the pair when the
 * leftover offset points only in an allowed direction. Two methods collect the results into lists
 * of Alignments, and the command lets a user pick two ducts and shows one message per passing
 * check.
 */
using WelviVio.Public;
using WelviVio.Revit;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Public
{
    /// <summary>
    /// 判断两个风管的对齐方式
    /// </summary>
    public class DetermineTwoDuctsAlignment
    {
        //基管
        Duct baseDuct;
        //另一根风管
        Duct anotherDuct;
        //基管轴线方向
        XYZ baseVector;
        //垂直于公共面的方向
        XYZ directPerpendicularToFace;
        /// <summary>
        /// Set to the base connector's BasisY in GetDirectPerpendicularToFace; the corner formulas
        /// measure Height along this axis and Width along directPerpendicularToFace.
        /// </summary>
        XYZ normalOfTwoDucts;
        //基管公共面的那个接口
        Connector baseCloseConnector;
        //另一根管公共面的那个接口
        Connector anotherCloseConnector;
        //更高点
        XYZ Higher;
        //更低点
        XYZ Lower;
        //更左点
        XYZ Left;
        //更右点
        XYZ Right;
        //外表面的中点
        XYZ OutsideCenter;
        /// <summary>
        /// Each property getter recomputes its test on every read and stores the answer here, so
        /// these fields only hold the last computed result.
        /// </summary>
        bool isTopAlign;
        bool isBottomAlign;
        bool isVerticalMiddleAlign;
        bool isLeftAlign;
        bool isRightAlign;
        bool isHorizontalMiddleAlign;

        /// <summary>
        /// 判断两个风管的对齐方式
        /// </summary>
        /// <param name="baseVector">基准向量</param>
        /// <param name="ductA">基管</param>
        /// <param name="ductB">另一根风管</param>
        public DetermineTwoDuctsAlignment(XYZ baseVector, Duct ductA, Duct ductB)
        {
            // The whole frame and all reference points are built here, so every property reads the
            // state as it was at construction.
            baseDuct = ductA;
            anotherDuct = ductB;
            // Normalized so that the unit-vector comparisons in GetDirectPerpendicularToFace and
            // the tests work with their small tolerances.
            this.baseVector = baseVector.Normalize();
            // Must run before HigherLowerLeftRightPoint, which reads baseCloseConnector for every
            // point.
            GetConnector();
            HigherLowerLeftRightPoint();
        }

        public bool IsTopAlign
        {
            get
            {
                // The perpendicular case is checked first, so a pair that IsVertical accepts never
                // reaches the parallel test.
                if (IsVertical())
                {
                    isTopAlign = Test1();
                }
                else
                {
                    // Pairs that are neither perpendicular nor parallel return false without
                    // updating isTopAlign, which keeps its previous value.
                    if (!IsParallel())
                    {
                        return false;
                    }
                    isTopAlign = Test4();
                }
                return isTopAlign;
            }
        }

        public bool IsBottomAlign
        {
            get
            {
                if (IsVertical())
                {
                    isBottomAlign = Test3();
                }
                else
                {
                    if (!IsParallel())
                    {
                        return false;
                    }
                    isBottomAlign = Test5();
                }
                return isBottomAlign;
            }
        }

        public bool IsVerticalMiddleAlign
        {
            get
            {
                if (IsVertical())
                {
                    isVerticalMiddleAlign = Test2();
                }
                else
                {
                    if (!IsParallel())
                    {
                        return false;
                    }
                    isVerticalMiddleAlign = Test7();
                }
                return isVerticalMiddleAlign;
            }
        }

        /// <summary>
        /// The left, right and horizontal-middle checks have no perpendicular branch, so they are
        /// false for any pair that is not parallel.
        /// </summary>
        public bool IsLeftAlign
        {
            get
            {
                if (!IsParallel())
                {
                    return false;
                }
                isLeftAlign = Test6();
                return isLeftAlign;
            }
        }

        public bool IsRightAlign
        {
            get
            {
                if (!IsParallel())
                {
                    return false;
                }
                isRightAlign = Test8();
                return isRightAlign;
            }
        }

        public bool IsHorizontalMiddleAlign
        {
            get
            {
                if (!IsParallel())
                {
                    return false;
                }
                isHorizontalMiddleAlign = Test9();
                return isHorizontalMiddleAlign;
            }
        }

        /// <summary>
        /// 判断是否平行
        /// </summary>
        /// <returns>平行为true</returns>
        bool IsParallel()
        {
            // Builds a new HYPiping wrapper on every call, and each property read calls this
            // again.
            HYPiping<Duct> baseHyDuct = new HYPiping<Duct>(baseDuct);
            return baseHyDuct.IsParallel(anotherDuct);
        }

        bool IsVertical()
        {
            HYPiping<Duct> baseHyDuct = new HYPiping<Duct>(baseDuct);
            return baseHyDuct.IsVertical(anotherDuct);
        }

        /// <summary>
        /// 获取风管连接件
        /// </summary>
        void GetConnector()
        {
            HYPiping<Duct> baseHyduct = new HYPiping<Duct>(baseDuct);
            HYPiping<Duct> anotherHyduct = new HYPiping<Duct>(anotherDuct);
            // Each connector is chosen against the other duct's start connector origin, not
            // against the connector chosen for the other duct.
            baseCloseConnector = baseHyduct.GetCloseConnector(anotherHyduct.StartConnector.Origin, false);
            anotherCloseConnector = anotherHyduct.GetCloseConnector(baseHyduct.StartConnector.Origin, false);
        }

        /// <summary>
        /// 获取垂直于公共面的方向
        /// </summary>
        /// <returns>获取成功返回true，否则false</returns>
        bool GetDirectPerpendicularToFace()
        {
            directPerpendicularToFace = null;
            // normalOfTwoDucts is assigned even when the method then returns false.
            normalOfTwoDucts = baseCloseConnector.CoordinateSystem.BasisY;
            // Example: with a baseVector of (0,0,1) and a BasisZ of (0,0,1), the first branch
            // gives BasisX. With a BasisZ of (0,0,-1), the second branch gives -BasisX. A
            // baseVector tilted away from the connector axis by more than the 0.0001 tolerance
            // matches neither and fails.
            if (baseVector.Normalize().IsAlmostEqualTo(baseCloseConnector.CoordinateSystem.BasisZ, 0.0001))
            {
                directPerpendicularToFace = baseCloseConnector.CoordinateSystem.BasisX;
            }
            else if (baseVector.Normalize().IsAlmostEqualTo(-baseCloseConnector.CoordinateSystem.BasisZ, 0.0001))
            {
                directPerpendicularToFace = -baseCloseConnector.CoordinateSystem.BasisX;
            }
            else
            {
                return false;
            }
            return true;
        }

        void HigherLowerLeftRightPoint()
        {
            // On failure Higher, Lower, Left, Right and OutsideCenter keep their default null
            // values.
            if (!GetDirectPerpendicularToFace())
            {
                return;
            }
            // With origin O, d = directPerpendicularToFace, n = normalOfTwoDucts, W = 0.8 and H =
            // 0.4: Higher = O - 0.4d - 0.2n, Lower = O + 0.4d - 0.2n, Left = O + 0.4d + 0.2n,
            // Right = O + 0.4d, and OutsideCenter = O - 0.2n. Each test reads only one offset of
            // its point: the n offset for lines along Z or X, and the d offset for lines along n.
            Higher = baseCloseConnector.Origin + directPerpendicularToFace * (-baseCloseConnector.Width / 2)
                + normalOfTwoDucts * (-baseCloseConnector.Height / 2);
            Lower = baseCloseConnector.Origin + directPerpendicularToFace * (baseCloseConnector.Width / 2)
                + normalOfTwoDucts * (-baseCloseConnector.Height / 2);
            Left = baseCloseConnector.Origin + directPerpendicularToFace * (baseCloseConnector.Width / 2)
                + normalOfTwoDucts * (baseCloseConnector.Height / 2);
            Right = baseCloseConnector.Origin + directPerpendicularToFace * (baseCloseConnector.Width / 2);
            OutsideCenter = baseCloseConnector.Origin + normalOfTwoDucts * (-baseCloseConnector.Height / 2);
        }

        /// <summary>
        /// 测试是否上对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test1()
        {
            // The line runs along the connector axis through Lower, so only Lower's n offset of
            // -H/2 matters. The projection residue is perpendicular to Z, so it can only have d
            // and n parts. Example: for a base H of 0.4, the reference lies at n = -0.2. A second
            // duct with height 0.6 and origin at n = +0.1 gives a point at 0.1 - 0.3 = -0.2, so
            // the residue has no n part and the check passes.
            Line line = Line.CreateUnbound(Lower, baseCloseConnector.CoordinateSystem.BasisZ);
            var outsideMidPoint = anotherCloseConnector.Origin + normalOfTwoDucts * (-anotherCloseConnector.Height / 2);
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            // The comparison is on direction, so the allowed n error scales with the d distance. A
            // residue of 0.5 along d and 0.0001 along n passes, while 0.01 along n fails.
            return v1.IsAlmostEqualTo(directPerpendicularToFace, 0.001)
                || v1.IsAlmostEqualTo(-directPerpendicularToFace, 0.001);
        }

        /// <summary>
        /// A residue within 0.0001 of zero means the point already lies on the line, and every test
        /// treats that as aligned.
        /// </summary>
        bool IsSpecialVector(XYZ v1)
        {
            XYZ zero = new XYZ(0, 0, 0);
            if (v1.IsAlmostEqualTo(zero, 0.0001))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 测试是否下对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test3()
        {
            // Compares the +n faces, using Left at n = +H/2 and the other duct's point at
            // +Height/2. Multiplying before dividing by 2 gives the same vector as in Test1.
            Line line = Line.CreateUnbound(Left, baseCloseConnector.CoordinateSystem.BasisZ);
            var outsideMidPoint = anotherCloseConnector.Origin + normalOfTwoDucts * anotherCloseConnector.Height / 2;
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            return v1.IsAlmostEqualTo(directPerpendicularToFace, 0.001)
                || v1.IsAlmostEqualTo(-directPerpendicularToFace, 0.001);

        }

        /// <summary>
        /// 测试是否竖中对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test2()
        {
            // Compares centres: Right has an n offset of zero, and the other duct's point is its
            // connector origin.
            Line line = Line.CreateUnbound(Right, baseCloseConnector.CoordinateSystem.BasisZ);
            var outsideMidPoint = anotherCloseConnector.Origin;
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            return v1.IsAlmostEqualTo(directPerpendicularToFace, 0.001)
                || v1.IsAlmostEqualTo(-directPerpendicularToFace, 0.001);
        }

        /// <summary>
        /// 测试是否上对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test4()
        {
            // The parallel variant of Test1 uses a line along BasisX. The residue then lies in the
            // plane of Z and n, and requiring it to point along ±baseVector (±Z) leaves the n
            // offset as the only thing that can differ.
            Line line = Line.CreateUnbound(Lower, baseCloseConnector.CoordinateSystem.BasisX);
            var outsideMidPoint = anotherCloseConnector.Origin + normalOfTwoDucts * (-anotherCloseConnector.Height / 2);
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            return v1.IsAlmostEqualTo(baseVector, 0.001) || v1.IsAlmostEqualTo(-baseVector, 0.001);
        }

        /// <summary>
        /// 测试是否下对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test5()
        {
            // The parallel form of Test3 compares the +n faces through Left.
            Line line = Line.CreateUnbound(Left, baseCloseConnector.CoordinateSystem.BasisX);
            var outsideMidPoint = anotherCloseConnector.Origin + normalOfTwoDucts * anotherCloseConnector.Height / 2;
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            return v1.IsAlmostEqualTo(baseVector, 0.001) || v1.IsAlmostEqualTo(-baseVector, 0.001);
        }

        /// <summary>
        /// 测试是否竖中对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test7()
        {
            // The parallel form of Test2 compares the n offsets of the two centres through Right.
            Line line = Line.CreateUnbound(Right, baseCloseConnector.CoordinateSystem.BasisX);
            var outsideMidPoint = anotherCloseConnector.Origin;
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            return v1.IsAlmostEqualTo(baseVector, 0.001) || v1.IsAlmostEqualTo(-baseVector, 0.001);
        }

        /// <summary>
        /// 测试是否左对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test6()
        {
            // The line runs along n through Higher, so only Higher's d offset of -W/2 matters. The
            // other duct's point sits at -Width/2 along d, and the residue must point along
            // ±baseVector, so the -d sides must coincide.
            Line line = Line.CreateUnbound(Higher, normalOfTwoDucts);
            var outsideMidPoint = anotherCloseConnector.Origin + directPerpendicularToFace * (-anotherCloseConnector.Width / 2);
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            return v1.IsAlmostEqualTo(baseVector, 0.001) || v1.IsAlmostEqualTo(-baseVector, 0.001);
        }

        /// <summary>
        /// 测试是否右对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test8()
        {
            // Uses Lower's d offset of +W/2 against the other duct's point at +Width/2 along d, so
            // the +d sides must coincide.
            Line line = Line.CreateUnbound(Lower, normalOfTwoDucts);
            var outsideMidPoint = anotherCloseConnector.Origin + directPerpendicularToFace * anotherCloseConnector.Width / 2;
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            return v1.IsAlmostEqualTo(baseVector, 0.001) || v1.IsAlmostEqualTo(-baseVector, 0.001);
        }

        /// <summary>
        /// 测试是否水平中对齐
        /// </summary>
        /// <returns>平齐返回true，否则false</returns>
        bool Test9()
        {
            // OutsideCenter has a d offset of zero, and the other duct's point is its connector
            // origin, so the centres must share their d position.
            Line line = Line.CreateUnbound(OutsideCenter, normalOfTwoDucts);
            var outsideMidPoint = anotherCloseConnector.Origin;
            var s = new ObmeMex(line).GetProject(outsideMidPoint) - outsideMidPoint;
            var v1 = s.Normalize();
            if (IsSpecialVector(v1))
            {
                return true;
            }
            return v1.IsAlmostEqualTo(baseVector, 0.001) || v1.IsAlmostEqualTo(-baseVector, 0.001);
        }

        /// <summary>
        /// 获取连接方式，根据两管上下左右对齐情况获取
        /// </summary>
        /// <returns>对齐集合</returns>
        public List<Alignments> GetVerticalAlignmentsByTwoDucts()
        {
            // Adds matches in the fixed order Top, Bottom, VerticalMiddle. The list is empty when
            // none pass and can hold all three, for example for ducts of equal height with
            // matching centres.
            List<Alignments> localDimensions = new List<Alignments>();
            if (IsTopAlign)
            {
                localDimensions.Add(Alignments.Top);
            }
            if (IsBottomAlign)
            {
                localDimensions.Add(Alignments.Bottom);
            }
            if (IsVerticalMiddleAlign)
            {
                localDimensions.Add(Alignments.VerticalMiddle);
            }
            return localDimensions;
        }

        /// <summary>
        /// Does the same for Left, Right and HorizontalMiddle. The list is empty for any pair that
        /// is not parallel, since all three properties return false then.
        /// </summary>
        public List<Alignments> GetHorizontalAlignmentsByTwoDucts()
        {
            List<Alignments> localDimensions = new List<Alignments>();
            if (IsLeftAlign)
            {
                localDimensions.Add(Alignments.Left);
            }
            if (IsRightAlign)
            {
                localDimensions.Add(Alignments.Right);
            }
            if (IsHorizontalMiddleAlign)
            {
                localDimensions.Add(Alignments.HorizontalMiddle);
            }
            return localDimensions;
        }
    }

    /// <summary>
    /// 测试判断对齐
    /// </summary>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class TestDetermineTwoDuctsAlignmentCommand : HYNoTranExternalCommand
    {
        public override void FilterProcess()
        {
            // 3D and section views join the base class's plan views.
            FilterViewType.Add(ViewType.ThreeD);
            FilterViewType.Add(ViewType.Section);
            base.FilterProcess();
        }

        /// <summary>
        /// Picks two ducts through DuctFilter, with prompts taken from MessageTable, and reports
        /// each alignment in its own message box.
        /// </summary>
        public override Result HYExecute()
        {
            ISelectionFilter filter = new DuctFilter();
            Reference pickObject = Sel.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element,
                filter, MessageTable.Strings.Get(976));
            Reference pickObject2 = Sel.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element,
                filter, MessageTable.Strings.Get(998));
            Duct ductA = Doc.GetElement(pickObject) as Duct;
            Duct ductB = Doc.GetElement(pickObject2) as Duct;
            HYPiping<Duct> hYductA = new HYPiping<Duct>(ductA);
            HYPiping<Duct> hYductB = new HYPiping<Duct>(ductB);
            // Uses the same connector choice as GetConnector, so basevector is set against the
            // connector the constructor will use.
            Connector connA = hYductA.GetCloseConnector(hYductB.StartConnector.Origin, false);
            // Negating BasisZ puts GetDirectPerpendicularToFace in its second branch, so
            // directPerpendicularToFace becomes -BasisX.
            XYZ basevector =  -connA.CoordinateSystem.BasisZ;
            DetermineTwoDuctsAlignment det = new DetermineTwoDuctsAlignment(basevector, ductA, ductB);


            // Each property read reruns its test, and every passing check shows its own message.
            if (det.IsTopAlign)
            {
                MessageBox.Show(MessageTable.Strings.Get(1020));
            }
            if (det.IsBottomAlign)
            {
                MessageBox.Show(MessageTable.Strings.Get(1030));
            }
            if (det.IsVerticalMiddleAlign)
            {
                MessageBox.Show(MessageTable.Strings.Get(1040));
            }
            if (det.IsLeftAlign)
            {
                MessageBox.Show(MessageTable.Strings.Get(1054));
            }
            if (det.IsRightAlign)
            {
                MessageBox.Show(MessageTable.Strings.Get(1064));
            }
            if (det.IsHorizontalMiddleAlign)
            {
                MessageBox.Show(MessageTable.Strings.Get(1074));
            }
            // This closing message is shown whatever the results were.
            MessageBox.Show(MessageTable.Strings.Get(1088));
            return Result.Succeeded;

        }

    }
}
