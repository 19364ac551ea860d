/*
 * Moves a picked duct to a reference elevation or a reference line, chosen by the alignmentType
 * string. Mode codes 1, 2 and 3 are sent to HYDuctAlignment.DuctBranchAlignment with a top, middle
 * or bottom elevation. That elevation comes from a picked base duct when isUserDate is false, and
 * from height when it is true. In the "选择管段上的一点线" mode, the user picks edges on two ducts instead.
 * The target duct is aligned only when the direction lines built from those picks are parallel.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Attributes;
using WelviVio.Revit;
using Autodesk.Revit.UI.Selection;
using WelviVio.HVAC;
using Autodesk.Revit.DB.Electrical;
using System.Diagnostics.CodeAnalysis;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    public class DuctAlignment
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ductAlignment(Document doc, string alignmentType, bool isUserDate, Autodesk.Revit.UI.Selection.Selection sel, double height)
        {
            Reference reference = null;
            // The edge-based mode is handled separately below, and every other string goes through
            // the elevation modes.
            if (alignmentType != "选择管段上的一点线")
            {
                if (!isUserDate)
                {
                    HYDuctAlignment hy = new HYDuctAlignment();
                    if (alignmentType == "直接对齐管线")
                    {
                        Duct duct = null;
                        ISelectionFilter selFilter = new DuctSelectionFilter();
                        reference = sel.PickObject(ObjectType.Element, selFilter, "选择基准管线;");
                        duct = doc.GetElement(reference) as Duct;
                        HYPiping<Duct> hYPiping = new HYPiping<Duct>(duct);
                        // The top elevation is LevelOffset plus half the height or diameter, so a
                        // size of 0.5 with LevelOffset 3.0 gives 3.25.
                        double topElevation = hYPiping.GetHeightOrDiameter() / 2.0 + duct.LevelOffset;
                        Duct pipe = null;
                        reference = sel.PickObject(ObjectType.Element, selFilter, "选择要对齐的管线;");
                        pipe = doc.GetElement(reference) as Duct;
                        hy.DuctBranchAlignment(pipe, 1, topElevation);
                    }
                    if (alignmentType == "拔立齐")
                    {
                        ISelectionFilter selFilter2 = new DuctSelectionFilter();
                        reference = sel.PickObject(ObjectType.Element, selFilter2, "选择基准管线;");
                        Duct duct2 = doc.GetElement(reference) as Duct;
                        new HYPiping<Duct>(duct2);
                        // Mode 2 uses LevelOffset itself, with no size adjustment.
                        double middleElevation = duct2.LevelOffset;
                        reference = sel.PickObject(ObjectType.Element, selFilter2, "选择要对齐的管线;");
                        Duct pipe2 = doc.GetElement(reference) as Duct;
                        hy.DuctBranchAlignment(pipe2, 2, middleElevation);
                    }
                    if (alignmentType == "底标齐")
                    {
                        ISelectionFilter selFilter3 = new DuctSelectionFilter();
                        reference = sel.PickObject(ObjectType.Element, selFilter3, "选择基准管线;");
                        Duct duct3 = doc.GetElement(reference) as Duct;
                        HYPiping<Duct> hYPiping2 = new HYPiping<Duct>(duct3);
                        // The bottom elevation is LevelOffset minus half the size, so 3.0 - 0.25
                        // gives 2.75.
                        double bottomElevation = duct3.LevelOffset - hYPiping2.GetHeightOrDiameter() / 2.0;
                        Duct pipe3 = null;
                        reference = sel.PickObject(ObjectType.Element, selFilter3, "选择要对齐的管线;");
                        pipe3 = doc.GetElement(reference) as Duct;
                        hy.DuctBranchAlignment(pipe3, 3, bottomElevation);
                    }
                }
                // Because isUserDate is a bool, exactly one of the two branches runs.
                if (isUserDate)
                {
                    HYDuctAlignment hy2 = new HYDuctAlignment();
                    Duct pipe4;
                    if (alignmentType == "直接对齐管线")
                    {
                        ISelectionFilter selFilter4 = new DuctSelectionFilter();
                        pipe4 = null;
                        reference = sel.PickObject(ObjectType.Element, selFilter4, "选择要对齐的管线;");
                        pipe4 = (doc.GetElement(reference) as Duct);
                        // height is passed unchanged, so the caller supplies the top, middle or
                        // bottom value that matches codes 1, 2 and 3.
                        hy2.DuctBranchAlignment(pipe4, 1, height);
                    }
                    if (alignmentType == "拔立齐")
                    {
                        ISelectionFilter selFilter5 = new DuctSelectionFilter();
                        pipe4 = null;
                        reference = sel.PickObject(ObjectType.Element, selFilter5, "选择要对齐的管线;");
                        pipe4 = (doc.GetElement(reference) as Duct);
                        hy2.DuctBranchAlignment(pipe4, 2, height);
                    }
                    if (alignmentType == "底标齐")
                    {
                        ISelectionFilter selFilter6 = new DuctSelectionFilter();
                        pipe4 = null;
                        reference = sel.PickObject(ObjectType.Element, selFilter6, "选择要对齐的管线;");
                        pipe4 = (doc.GetElement(reference) as Duct);
                        hy2.DuctBranchAlignment(pipe4, 3, height);
                    }
                }
            }
            if (alignmentType == "选择管段上的一点线")
            {
                Duct duct4 = null;
                XYZ xYZ = null;
                ISelectionFilter selFilter7 = new DuctSelectionFilter();
                new ElementContainsLocationCurveFilter();
                // Picking an Edge rather than the element gives a reference that carries
                // GlobalPoint, the clicked point on the duct.
                reference = sel.PickObject(
                    ObjectType.Edge, selFilter7, "选择基准管线要求线；");
                XYZ globalPoint = reference.GlobalPoint;
                HYPiping<Duct> hYPiping3 = new HYPiping<Duct>(
                    doc.GetElement(reference) as Duct);
                // The direction runs from the end connector to the start connector and is
                // normalized to unit length.
                XYZ pointSecond = (hYPiping3.StartConnector.Origin - hYPiping3.EndConnector.Origin).Normalize();
                // The line begins at the clicked point and runs 1.0 unit along the base duct's
                // direction.
                Line line = new ObmeMex(globalPoint, globalPoint + 1.0 * pointSecond).Line;
                reference = sel.PickObject(
                    ObjectType.Edge, selFilter7, "选择要对齐的管线和要求线;");
                duct4 = (doc.GetElement(reference) as Duct);
                xYZ = reference.GlobalPoint;
                HYPiping<Duct> hYPiping4 = new HYPiping<Duct>(duct4);
                XYZ pointSecond2 = (hYPiping4.StartConnector.Origin - hYPiping4.EndConnector.Origin).Normalize();
                // line2 also starts at the first clicked point, so it differs from line only in
                // direction.
                Line line2 = new ObmeMex(globalPoint, globalPoint + 1.0 * pointSecond2).Line;
                // If the lines are not parallel within the 0.0001 tolerance, no duct is moved and
                // a message is shown.
                if (new ObmeMex(line).IsParallel(line2, 0.0001))
                {
                    // The target duct is aligned to the base line, using the point clicked on the
                    // target duct.
                    new HYDuctAlignment().DuctBranchAlignment(duct4, line, xYZ);
                    return;
                }
                BelbeTec.Show("选择的要求线和与要对齐的管线不平行；");
            }
        }
    }
}
