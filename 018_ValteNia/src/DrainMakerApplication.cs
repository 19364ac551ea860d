using System;
using System.Collections.Generic;
using System.Linq;
using ZalreNor.WinForm;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ValteNia
{
    /// <summary>
    /// Holds the points picked for one ditch run (draw type 0, 1 or 2) in an InputDataStack and
    /// turns the finished run into elements of the document.
    /// </summary>
    public class DrainMakerApplication
    {
        /// <summary>
        /// Set at each run's start and once a width was measured from two picks: a cancel then closes the run (the
        /// form's pick buttons clear it before their Esc, which measures the width).
        /// </summary>
        public static bool UseMessageTag = false;

        private UIApplication uiApp;
        private Document doc;
        private int drawType;
        private InputDataStack inputDataStack;
        /// <summary>
        /// Slope tag lines and texts drawn by ApplyCheckedOption; they join the ditch group.
        /// </summary>
        private List<Element> tagElements = new List<Element>();

        public DrainMakerApplication(UIApplication uiApp, Document doc, int drawType)
        {
            this.uiApp = uiApp;
            this.doc = doc;
            this.drawType = drawType;
            this.inputDataStack = new InputDataStack(doc);
            UseMessageTag = true;
        }

        public XYZ GetEndPointNow()
        {
            return inputDataStack.GetEndPoint();
        }

        /// <summary>
        /// Null closes off the current run: its last corner is marked as the end.
        /// </summary>
        public void AddOnePoint(OneInputDataPacker onePoint)
        {
            if (onePoint == null)
            {
                inputDataStack.SetEnd(true);
                return;
            }
            inputDataStack.AddOnePoint(onePoint);
        }

        /// <summary>
        /// The checked option of the form: every segment of the run gets a slope tag with the
        /// slope entered on the form.
        /// </summary>
        public void ApplyCheckedOption()
        {
            TwoInputDataPakcer segment;
            for (int i = 0; (segment = inputDataStack.GetTwoInputDataPacker(i)) != null; i++)
            {
                SlopeTagMaker slopeTagMaker = new SlopeTagMaker(doc, segment);
                slopeTagMaker.DrawTag();
                tagElements.AddRange(slopeTagMaker.ThislstElement);
            }
        }

        /// <summary>
        /// Places one ditch family instance along each segment of the run (length, width and depth
        /// from the segment) and groups them with the slope tags. The family is taken from the
        /// document, else loaded from the family folder; when neither has it the user is told and
        /// nothing is placed. The progress form is made here and closed by the caller.
        /// </summary>
        public void SetFamilies(ref ProcessBarForm progressBarForm, IntPtr handle)
        {
            List<TwoInputDataPakcer> segments = new List<TwoInputDataPakcer>();
            TwoInputDataPakcer segment;
            for (int i = 0; (segment = inputDataStack.GetTwoInputDataPacker(i)) != null; i++)
            {
                segments.Add(segment);
            }
            if (segments.Count == 0)
            {
                return;
            }
            string familyName = StaticRescource.GetStrArrayUseFamilyNames()[segments[0].GetFamilyFileIndex(0)];
            FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.FamilyName == familyName || s.Name == familyName);
            if (symbol == null)
            {
                Transaction loadTrans = new Transaction(doc, StaticRescource.StrMessage_NowLoadFamily);
                loadTrans.Start();
                if (doc.LoadFamilySymbol(StaticRescource.GetStrUseFamilyPath() + "\\" + familyName + StaticRescource.StrRfa, familyName, out symbol))
                {
                    loadTrans.Commit();
                }
                else
                {
                    loadTrans.RollBack();
                    WelviVio.Controls.BelbeTec.Show(StaticRescource.GetStrWarning() + familyName);
                    return;
                }
            }
            progressBarForm = new ProcessBarForm();
            progressBarForm.SetText(StaticRescource.StrMessage_NowCreatingFamily);
            progressBarForm.SetProcessBarMax(segments.Count);
            if (handle != IntPtr.Zero) progressBarForm.Show(new WindowHandle(handle));
            else progressBarForm.Show();
            List<ElementId> groupIds = new List<ElementId>();
            Transaction trans = new Transaction(doc, StaticRescource.StrMessage_NowCreatingFamily);
            trans.Start();
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            for (int i = 0; i < segments.Count; i++)
            {
                XYZ start = segments[i].GetPoint(0);
                XYZ end = segments[i].GetPoint(1);
                Dictionary<UseParameterEnum, double> parameters = segments[i].GetParameters(1);
                FamilyInstance instance = doc.Create.NewFamilyInstance(start, symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                SetValue(instance, StaticRescource.StrLength, start.DistanceTo(end));
                SetValue(instance, StaticRescource.StrWidth, parameters[UseParameterEnum.Width]);
                SetValue(instance, StaticRescource.Strheight, parameters[UseParameterEnum.Depth]);
                double angle = XYZ.BasisX.AngleOnPlaneTo(end - start, XYZ.BasisZ);
                ElementTransformUtils.RotateElement(doc, instance.Id, Line.CreateBound(start, start + XYZ.BasisZ), angle);
                groupIds.Add(instance.Id);
                progressBarForm.SetProcessBarNowValue(i + 1);
            }
            groupIds.AddRange(tagElements.Where(e => e != null).Select(e => e.Id));
            doc.Create.NewGroup(groupIds);
            trans.Commit();
        }

        private static void SetValue(Element element, string parameterName, double value)
        {
            foreach (Parameter parameter in element.LookupParameters(parameterName))
            {
                if (!parameter.IsReadOnly)
                {
                    parameter.Set(value);
                }
            }
        }

        public void DeleteAllDetailCurves()
        {
            inputDataStack.DeleteAllDetailCurves();
        }
    }
}
