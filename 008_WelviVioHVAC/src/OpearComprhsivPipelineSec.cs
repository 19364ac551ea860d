/*
 * Annotates a pipeline cross-section in the active Revit view: pipes, ducts, cable trays and
 * conduits seen end-on receive leader tags carrying system, size and elevation text, and chains of
 * dimensions measure their spacing across and up the view against walls, floors, ceilings and
 * levels. Execute is the entry point: it gathers elements from a user pick or from the whole view
 * and thins out duplicates. GetRefPlaneDim then lays out text columns and places the tags, and
 * CreateMarkDimHorizontal and CreateMarkDimVertical build reference planes and dimensions from
 * them. Text widths are measured by creating and deleting temporary text notes, and tag families
 * and dimension types are loaded or copied from template files when the document lacks them. Edits
 * run in sub-transactions, so the caller must already hold an open transaction on the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using ElementType = Autodesk.Revit.DB.ElementType;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using Transfer;
using WelviVio;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using WelviVio.MEP;
using WelviVio.Controls;
using ResourceStrings;


namespace WelviVio.HVAC
{
    public partial class OpearComprhsivPipelineSec
    {
        private Document m_document;
        private UIDocument m_uidocument;
        private ExternalCommandData m_commandData;
        /// <summary>
        /// Gap in millimetres between the reference point and the first dimension line; every use
        /// converts it with NumbericTools.mmToFeet, so 50 mm becomes about 0.164 ft.
        /// </summary>
        private double m_dMarginDim;
        /// <summary>
        /// Extra offset in millimetres of the second, outer dimension line beyond the first; the
        /// document constructor multiplies it by 1.5, so in normal use it is 375 mm.
        /// </summary>
        private double m_dHeightMarLine;
        /// <summary>
        /// Revit version string of the document; GetNotOffsetXYZ switches on it, and the text-width
        /// code converts it with Convert.ToInt32 to choose how widths are scaled.
        /// </summary>
        private string m_strRevitVersionNumber;
        private UserSetting m_settings;
        /// <summary>
        /// Per-category switches read from the user settings at the start of Execute; Pipe,
        /// Conduit, Duct and CableTray choose centre-line planes over edge planes, and BeOffset
        /// turns off the vertical dimensions and turns on elevation text, so Execute must run
        /// before any method that reads this field.
        /// </summary>
        private TubeSynthesize tubeSynthesize;
        /// <summary>
        /// Vertical reference planes created by the horizontal dimension pass (bUp true);
        /// CreateMarkDimHorizontal reads, thins and dimensions them, and nothing in this class
        /// clears the list between runs.
        /// </summary>
        List<ReferencePlane> m_listRefPlane = new List<ReferencePlane>();
        /// <summary>
        /// Horizontal reference planes created by the vertical dimension pass;
        /// CreateMarkDimVertical resets this list before collecting into it.
        /// </summary>
        List<ReferencePlane> m_listRefPlaneHori = new List<ReferencePlane>();

        /// <summary>
        /// Leaves the document, UI document and command data unset, so only members that do not
        /// touch m_document can be called on an instance built this way.
        /// </summary>
        public OpearComprhsivPipelineSec()
        {
            m_dMarginDim = 50;
            m_dHeightMarLine = 250;
            m_strRevitVersionNumber = "";
            m_settings = new UserSetting();
        }

        /// <summary>
        /// Binds the instance to a document and the active UI document taken from the command data,
        /// reads the version string once, and sets the outer dimension offset to 250 × 1.5 = 375
        /// mm.
        /// </summary>
        public OpearComprhsivPipelineSec(Document document, ExternalCommandData commandData)
        {
            m_dMarginDim = 50;
            m_dHeightMarLine = 250;
            m_strRevitVersionNumber = "";
            m_settings = new UserSetting();
            m_document = document;
            m_uidocument = commandData.Application.ActiveUIDocument;
            m_commandData = commandData;
            m_strRevitVersionNumber = RevitVersion.GetVersionNumber(m_document);
            m_dHeightMarLine = 1.5 * m_dHeightMarLine;
        }


        /// <summary>
        /// Chooses the base tag family name from the element's class, the direction key and whether
        /// the leader-line option is ticked; "横" selects the first variant and any other key the
        /// second. Any element that is not a pipe, duct or cable tray, conduits included, yields an
        /// empty string.
        /// </summary>
        public string GetFamilyNameAndSymbolName(Element elePipeOrDuct, string strDir, FormPipeSection pipesectionform)
        {
            string strFamilyName = string.Empty;
            if (elePipeOrDuct is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                if (strDir.Equals("横"))
                {
                    if (pipesectionform.rdoLineOn.Checked)
                        strFamilyName = "水管索引标注引线_横_带线1";
                    else
                        strFamilyName = "水管索引标注引线_横_无线1";
                }
                else
                {
                    if (pipesectionform.rdoLineOn.Checked)
                        strFamilyName = "水管索引标注引线_竖_带线1";
                    else
                        strFamilyName = "水管索引标注引线_竖_无线1";
                }
            }
            else if (elePipeOrDuct is Autodesk.Revit.DB.Mechanical.Duct)
            {
                if (strDir.Equals("横"))
                {
                    if (pipesectionform.rdoLineOn.Checked)
                    {
                        strFamilyName = "风管索引标注引线_横_带线1";
                    }
                    else
                    {
                        strFamilyName = "风管索引标注引线_横_无线1";
                    }
                }
                else
                {
                    if (pipesectionform.rdoLineOn.Checked)
                    {
                        strFamilyName = "风管索引标注引线_竖_带线1";
                    }
                    else
                    {
                        strFamilyName = "风管索引标注引线_竖_无线1";
                    }
                }
            }
            else if (elePipeOrDuct is Autodesk.Revit.DB.Electrical.CableTray)
            {
                if (strDir.Equals("横"))
                {
                    if (pipesectionform.rdoLineOn.Checked)
                    {
                        strFamilyName = "电缆桥架索引标注引线_横_带线1";
                    }
                    else
                    {
                        strFamilyName = "电缆桥架索引标注引线_横_无线1";
                    }
                }
                else
                {
                    if (pipesectionform.rdoLineOn.Checked)
                    {
                        strFamilyName = "电缆桥架索引标注引线_竖_带线1";
                    }
                    else
                    {
                        strFamilyName = "电缆桥架索引标注引线_竖_无线1";
                    }
                }
            }
            return strFamilyName;
        }

        /// <summary>
        /// Loads a family file into the document inside a sub-transaction and hands the family back
        /// through the ref parameter. A false result from LoadFamily or any exception rolls back
        /// and returns false; CreatTag ignores the flag and tests the family for null instead. The
        /// outer try also catches a failure while creating or starting the sub-transaction.
        /// </summary>
        private static bool GetFamilyByName(ref Family family, Document doc_, string familyFilePath)
        {
            try
            {
                SubTransaction transaction = new SubTransaction(doc_);
                try
                {
                    transaction.Start();
                    if (doc_.LoadFamily(familyFilePath, out family) == false)
                    {
                        transaction.RollBack();
                        return false;
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.RollBack();
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the orthogonal projection of a point onto a plane by reflecting it across the
        /// plane and averaging the point with its mirror image. For the plane z = 0, the point (1,
        /// 2, 4) reflects to (1, 2, -4), and the average (1, 2, 0) lies on the plane.
        /// </summary>
        public static XYZ GetProjectPointByPlane(XYZ ptTest, Plane pl)
        {
            Transform tf = Transform.CreateReflection(pl);
            var ptProj = tf.OfPoint(ptTest);
            ptProj = (ptTest + ptProj) * 0.5;
            return ptProj;
        }

        /// <summary>
        /// Entry point for one run: collects the pipelines and structure elements, places tags
        /// through GetRefPlaneDim, then adds dimensions when the form asks for them. The order
        /// matters, because GetRefPlaneDim also yields the centre points the vertical dimensions
        /// are aligned to.
        /// </summary>
        public void Execute(FormPipeSection pipesectionform)
        {
            // Settings are read again on every run, so changes the user makes between runs take
            // effect.
            tubeSynthesize = m_settings.GetTubeSynthesize();
            List<Element> ltEleccAboutPipe = new List<Element>();
            List<Element> ltEleccAboutWall = new List<Element>();
            // Flag value 2 means the user picks elements; any other value annotates everything the
            // active view shows.
            if (pipesectionform.selStyleFlag == 2)
            {
                OperateElemsFilter operFilter = new OperateElemsFilter();
                // The filter limits what can be picked; cancelling the pick throws from
                // PickObjects and ends the run before anything is changed.
                var referenceList = m_uidocument.Selection.PickObjects(ObjectType.Element, operFilter, "请选择管线");
                foreach (var eachReference in referenceList)
                {
                    Element element = m_document.GetElement(eachReference);
                    if (element == null) continue;
                    // Only pipes, ducts and cable trays count as pipelines in pick mode, conduits
                    // are not taken, and picks that are neither a pipeline nor a wall, floor,
                    // ceiling or level are dropped.
                    if (element is Autodesk.Revit.DB.Plumbing.Pipe || element is Autodesk.Revit.DB.Mechanical.Duct || element is Autodesk.Revit.DB.Electrical.CableTray)
                    {
                        ltEleccAboutPipe.Add(element);
                    }
                    else
                    {
                        if (element is Wall || element is Floor || element is Ceiling || element is Level)
                        {
                            ltEleccAboutWall.Add(element);
                        }
                    }
                }
                // Keeps only pipelines that run along the view direction, then drops any that lie
                // on the same line as one already kept, so each run of pipe is tagged once.
                ltEleccAboutPipe = FirstElemConnectgFilte(m_document, ltEleccAboutPipe);
                RemoveTheSameElemsByStep(ref ltEleccAboutPipe);
            }
            else
            {
                // Whole-view mode first deletes the dimensions and tags already in the view so
                // that a second run does not stack new annotation on the old; pick mode leaves
                // existing annotation alone. This mode does not apply the view-direction filter
                // used in pick mode.
                DeleteOldComprhsivTag();
                ltEleccAboutPipe = GetElemsOfComprhsivPipeline(pipesectionform, m_document, true);
                RemoveTheSameElemsByStep(ref ltEleccAboutPipe);
                ltEleccAboutWall = GetElemsOfComprhsivPipeline(pipesectionform, m_document, false);
            }

            // With no pipelines nothing is tagged or dimensioned, though the version-specific step
            // at the end still runs.
            if (ltEleccAboutPipe.Count > 0)
            {
                XYZ ptCenterX;
                XYZ ptCenterY;
                // Places every tag and returns the midpoint between the two extreme points of the
                // pipeline group; the out points mark where the upper and lower text columns
                // ended.
                XYZ ptCenterIntersect = GetRefPlaneDim(m_document, ltEleccAboutPipe, ltEleccAboutWall, out ptCenterX, out ptCenterY, pipesectionform);

                if (pipesectionform.chkDimensionPosition.Checked)
                {
                    //根据得到的横向和纵向进行标注
                    List<Element> ltEleccAllPipeWall = new List<Element>();
                    ltEleccAllPipeWall.AddRange(ltEleccAboutPipe);
                    ltEleccAllPipeWall.AddRange(ltEleccAboutWall);
                    ElementSort eleSort = new ElementSort(m_document);
                    // Pipelines whose section points coincide within 0.0001 ft are reduced to one,
                    // so dimensions get one reference per position.
                    List<Element> ltEleccPrWushu = Op_461TupuTagNumInterval(ltEleccAboutPipe);

                    //横向标注
                    CreateMarkDimHorizontal(eleSort.RowSort(ltEleccPrWushu), eleSort, ltEleccAllPipeWall, ltEleccAllPipeWall, pipesectionform);
                    // When the elevation option in the settings is on, tags already show
                    // elevations, so the vertical chains are skipped; otherwise one chain is drawn
                    // on each side, aligned to the end points of the two text columns.
                    if (!tubeSynthesize.BeOffset)
                    {
                        //竖向标注
                        CreateMarkDimVertical(eleSort.ColSort(ltEleccPrWushu, true, ptCenterIntersect), true, eleSort, ltEleccAboutWall, ptCenterX, pipesectionform);
                        CreateMarkDimVertical(eleSort.ColSort(ltEleccPrWushu, false, ptCenterIntersect), false, eleSort, ltEleccAboutWall, ptCenterY, pipesectionform);
                    }
                }
            }

            // For Revit 2016 only, finds the viewer element whose name equals the active view's
            // name and hides then immediately unhides it in that view, which leaves its visibility
            // as it was.
            if (m_commandData.Application.Application.VersionNumber == "2016")
            {
                View view = m_uidocument.ActiveView;
                FilteredElementCollector collector = new FilteredElementCollector(m_document);
                collector.OfCategory(BuiltInCategory.OST_Viewers);
                Element ele = null;
                foreach (Element e in collector)
                {
                    if (e.CanBeHidden(view))
                    {
                        if (e.Name.Equals(view.Name))
                        {
                            ele = e;
                            break;
                        }
                    }
                }
                if (ele != null)
                {
                    List<ElementId> eleSet = new List<ElementId>();
                    eleSet.Add(ele.Id);
                    view.HideElements(eleSet);
                    view.UnhideElements(eleSet);
                }
            }
        }

        /// <summary>
        /// Deletes every dimension and every duct, pipe and cable tray tag owned by the active
        /// view, including ones this tool did not create; conduit tags are not touched.
        /// </summary>
        private void DeleteOldComprhsivTag()
        {
            //删除原有的尺寸标注
            List<ElementId> listEleTertmpString = new FilteredElementCollector(m_document, m_document.ActiveView.Id)
            .OfCategory(BuiltInCategory.OST_Dimensions).ToElementIds().ToList<ElementId>();
            m_document.Delete(listEleTertmpString);

            //删除原有的风管标记
            List<ElementId> listEleDims = new FilteredElementCollector(m_document, m_document.ActiveView.Id)
                .OfCategory(BuiltInCategory.OST_DuctTags).ToElementIds().ToList<ElementId>();
            m_document.Delete(listEleDims);

            //删除原有的管道标记
            List<ElementId> eletaglist = new FilteredElementCollector(m_document, m_document.ActiveView.Id)
                .OfCategory(BuiltInCategory.OST_PipeTags).ToElementIds().ToList<ElementId>();
            m_document.Delete(eletaglist);

            //删除原有的桥架标记
            List<ElementId> linkElementIds = new FilteredElementCollector(m_document, m_document.ActiveView.Id)
                    .OfCategory(BuiltInCategory.OST_CableTrayTags).ToElementIds().ToList<ElementId>();
            m_document.Delete(linkElementIds);
        }

        /// <summary>
        /// Keeps the first element of each group of collinear elements, where collinear means
        /// ObmeMex.IsLineOnLine is true for their end-point lines, and removes elements with no
        /// location curve. With pipes A, B and C where B lies on A's line, the result is A and C.
        /// The list passed in is shortened in place while it is scanned, and the ref parameter is
        /// then pointed at the new list.
        /// </summary>
        private void RemoveTheSameElemsByStep(ref List<Element> ltEles)
        {
            if (ltEles == null || ltEles.Count < 1)
                return;
            List<Element> listEleNew = new List<Element>();

            for (int i = 0; i < ltEles.Count; i++)
            {
                // Elements later than i that sit on element i's line are removed from ltEles, so
                // the outer loop never reaches them and they never enter listEleNew.
                ObmeMex ptLine1 = GetStartEndLine(ltEles[i]);
                if (ptLine1 == null)
                {
                    ltEles.RemoveAt(i);
                    continue;
                }
                listEleNew.Add(ltEles[i]);
                for (int j = i + 1; j < ltEles.Count; j++)
                {
                    ObmeMex ptLine2 = GetStartEndLine(ltEles[j]);
                    if (ptLine2 == null)
                    {
                        ltEles.RemoveAt(j);
                        j--;
                        continue;
                    }
                    if (ptLine1.IsLineOnLine(ptLine2.Line))
                    {
                        ltEles.RemoveAt(j);
                        j--;
                        continue;
                    }
                }
            }

            ltEles = listEleNew;
        }

        /// <summary>
        /// Wraps the two end points of an element's location curve in an ObmeMex; returns null for
        /// elements located by a point or with no location, which callers treat as a signal to drop
        /// the element.
        /// </summary>
        private WelviVio.Revit.ObmeMex GetStartEndLine(Element e)
        {
            LocationCurve lc = e.Location as LocationCurve;
            if (lc == null)
            {
                return null;
            }
            return new WelviVio.Revit.ObmeMex(lc.Curve.GetHYEndPoint(0), lc.Curve.GetHYEndPoint(1));
        }

        /// <summary>
        /// Projects each element to its section point with GetElemLoc and keeps an element only
        /// when no earlier kept element has a point within 0.0001 ft of it. The surviving elements
        /// keep the order of the input list.
        /// </summary>
        private List<Element> Op_461TupuTagNumInterval(List<Element> eles)
        {
            List<Element> lspeleccTempPr = new List<Element>();
            Dictionary<Element, XYZ> dictEleSPLine = GetElemLoc(m_document, eles);
            Dictionary<Element, XYZ> pTestFenceEleSPLine = new Dictionary<Element, XYZ>();
            foreach (var kv_tt in dictEleSPLine)
            {
                if (!pTestFenceEleSPLine.Any(a => a.Value.IsAlmostEqualTo(kv_tt.Value, 0.0001)))
                {
                    pTestFenceEleSPLine.Add(kv_tt.Key, kv_tt.Value);
                    lspeleccTempPr.Add(kv_tt.Key);
                }
            }
            return lspeleccTempPr;
        }

        /// <summary>
        /// Builds one vertical dimension chain on the left side when bUp is true and on the right
        /// side otherwise. It creates horizontal reference planes at the pipelines' lower edges or
        /// centres, thins them to one per millimetre, adds the structure references, and dimensions
        /// them along a line offset from InterSectPt. A second chain farther out dimensions the
        /// structure references alone.
        /// </summary>
        private bool CreateMarkDimVertical(List<List<Element>> ltEleccSort, bool bUp, ElementSort eleSort, List<Element> eleWallSelec, XYZ InterSectPt, FormPipeSection pipesectionform)
        {
            m_listRefPlaneHori = new List<ReferencePlane>();
            ReferenceArray refArray = new ReferenceArray();
            List<double> lstd = new List<double>();
            ObmeMex obmemex = null;
            ObmeMex obmemex2 = null;
            // A zero point means no usable centre was found, so the view origin is used as the
            // anchor instead.
            if (InterSectPt.IsAlmostEqualTo(new XYZ(0, 0, 0)))
            {
                InterSectPt = m_document.ActiveView.Origin;
            }
            // Both lines run parallel to the view's up direction. The inner one sits 50 mm from
            // the anchor; the outer one sits a further 375 mm scaled by view scale over 100, so at
            // 1:100 it is 50 + 375 = 425 mm, about 1.394 ft, from the anchor, and at 1:200 it is
            // 50 + 750 mm.
            if (bUp)
            {
                obmemex = new ObmeMex(InterSectPt + -NumbericTools.mmToFeet(m_dMarginDim) * m_document.ActiveView.RightDirection, InterSectPt + -NumbericTools.mmToFeet(m_dMarginDim) * m_document.ActiveView.RightDirection + m_document.ActiveView.UpDirection);
                obmemex2 = new ObmeMex(InterSectPt + -(NumbericTools.mmToFeet(m_dMarginDim) + NumbericTools.mmToFeet(m_dHeightMarLine) * m_document.ActiveView.Scale / 100) * m_document.ActiveView.RightDirection, InterSectPt + -(NumbericTools.mmToFeet(m_dMarginDim) + NumbericTools.mmToFeet(m_dHeightMarLine) * m_document.ActiveView.Scale / 100) * m_document.ActiveView.RightDirection + m_document.ActiveView.UpDirection);
            }
            else
            {
                obmemex = new ObmeMex(InterSectPt + NumbericTools.mmToFeet(m_dMarginDim) * m_document.ActiveView.RightDirection, InterSectPt + NumbericTools.mmToFeet(m_dMarginDim) * m_document.ActiveView.RightDirection + m_document.ActiveView.UpDirection);
                obmemex2 = new ObmeMex(InterSectPt + (NumbericTools.mmToFeet(m_dMarginDim) + NumbericTools.mmToFeet(m_dHeightMarLine) * m_document.ActiveView.Scale / 100) * m_document.ActiveView.RightDirection, InterSectPt + (NumbericTools.mmToFeet(m_dMarginDim) + NumbericTools.mmToFeet(m_dHeightMarLine)  * m_document.ActiveView.Scale / 100) * m_document.ActiveView.RightDirection + m_document.ActiveView.UpDirection);
            }
           
            foreach (List<Element> tempEleSort in ltEleccSort)
            {
                if (tempEleSort != null && tempEleSort.Count() > 0)
                {
                    // Reverses the group in place, which also changes the list the caller handed
                    // in.
                    tempEleSort.Reverse();
                }
                foreach (Element ele in tempEleSort)
                {
                    if (ele is Autodesk.Revit.DB.Plumbing.Pipe)
                    {
                        if (tubeSynthesize.Pipe)
                        {
                            // lstd collects the Z values already used, so two pipelines at the
                            // same height produce only one reference plane.
                            CalculatePointVer(obmemex, ele, eleSort, refArray, false, lstd);
                        }
                        else
                        {
                            CreatRefAndTagVer(obmemex, ele, eleSort, refArray, false, lstd);
                        }
                    }
                    else if (ele is Autodesk.Revit.DB.Electrical.Conduit)
                    {
                        if (tubeSynthesize.Conduit)
                        {
                            CalculatePointVer(obmemex, ele, eleSort, refArray, false, lstd);
                        }
                        else
                        {
                            CreatRefAndTagVer(obmemex, ele, eleSort, refArray, false, lstd);
                        }
                    }else if (ele is Autodesk.Revit.DB.Mechanical.Duct)
                    {
                        if (tubeSynthesize.Duct)
                        {
                            CalculatePointVer(obmemex, ele, eleSort, refArray, false, lstd);
                        }
                        else
                        {
                            CreatRefAndTagVer(obmemex, ele, eleSort, refArray, false, lstd);
                        }
                    }
                    else if (ele is Autodesk.Revit.DB.Electrical.CableTray)
                    {
                        if (tubeSynthesize.CableTray)
                        {
                            CalculatePointVer(obmemex, ele, eleSort, refArray, false, lstd);
                        }
                        else
                        {
                            CreatRefAndTagVer(obmemex, ele, eleSort, refArray, false, lstd);
                        }
                    }
                }
                // Only the first group produced by ColSort is processed; the loop stops after it.
                break;
            }
            ReferenceArray refArrayTemp = new ReferenceArray();
            // The chain's references are rebuilt from the thinned horizontal planes, so whatever
            // the helpers did with refArray is replaced here.
            m_listRefPlaneHori = OperateListReferenceRelationship(m_listRefPlaneHori);
            refArray = ArrayListToReferenceArray(m_listRefPlaneHori);
            // Structure references go into both arrays: the inner chain measures pipelines against
            // structure, the outer chain structure alone.
            foreach (Reference re in eleSort.GetUpAndDownReference(eleWallSelec))
            {
                refArray.Append(re);
                refArrayTemp.Append(re);
            }
            // A dimension needs at least two references; with fewer nothing is created and false
            // is returned.
            if (refArray.Size < 2)
            {
                return false;
            }
            // Regenerates so the newly created planes are up to date before they are referenced by
            // the dimension.
            m_document.Regenerate();
            DimensionType dimType = GetDimensionTypeByName(m_document, pipesectionform);
            Dimension dim = m_document.Create.NewDimension(m_document.ActiveView, obmemex.Line, refArray, dimType);
            RevitDimensionExtension.ResetDimTextPos(dim);
            SetDimensionDimTextPosition(dim);

            // The outer chain is attempted with a single reference too, and any failure from
            // NewDimension is swallowed, so the inner chain stands on its own.
            if (refArrayTemp.Size >= 1)
            {
                try
                {
                    Dimension dim2 = m_document.Create.NewDimension(m_document.ActiveView, obmemex2.Line, refArrayTemp, dimType);
                    RevitDimensionExtension.ResetDimTextPos(dim2);
                    SetDimensionDimTextPosition(dim2);
                }
                catch (Exception) { }
            }
            m_document.Regenerate();
            return true;
        }

        /// <summary>
        /// Finds or creates the dimension type named from the chosen font and text height; font
        /// "Arial" and height "3.5" give "索引引线标注_Arial_3.5mm". Only when the search reports the
        /// type as new are its parameters filled from the form and the lead distance setting, so an
        /// existing type keeps whatever values it already has.
        /// </summary>
        public DimensionType GetDimensionTypeByName(Document doc, FormPipeSection pipesectionform)
        {
            CommonFont setting = new UserSetting().GetFontSetting();
            //检查是否存在标注类型
            string strName = "索引引线标注_" + pipesectionform.cmbTextFont.Text + "_" + pipesectionform.cmbTextHeight.Text + "mm";
            string strDimTypeName = "索引引线标注_2.5mm";
            List<Element> eleTemp = null;
            DimensionType dimType = null;
            bool bnew = true;
            DimensionType type = new MarkOperation().SearchDimesionTypeByName(strName, doc, ref eleTemp, ref dimType, strDimTypeName, ref bnew);
            doc.Regenerate();
            if (bnew)
            {
                Parameter param = type.GetParameter((BuiltInParameter)(-1006432));
                if (param != null)
                {
                    param.Set(1);
                }

                param = type.GetParameter((BuiltInParameter)(-1006300));
                if (param != null)
                {
                    param.Set(pipesectionform.cmbTextFont.Text);
                }

                param = type.GetParameter((BuiltInParameter)(-1006301));
                if (param != null)
                {
                    // Text height is entered in millimetres and stored in feet: 3.5 / 304.8 ≈
                    // 0.01148 ft.
                    param.Set((Convert.ToDouble(pipesectionform.cmbTextHeight.Text) / 304.8));
                }

                param = type.GetParameter((BuiltInParameter)(-1006429));
                if (param != null)
                {
                    param.Set(1);
                }

                param = type.GetParameter((BuiltInParameter)(-1006401));
                if (param != null)
                {
                    // The lead distance from the font settings is converted from millimetres to
                    // feet the same way.
                    param.Set((Convert.ToDouble(setting.LeadDistance) / 304.8));
                }

                param = type.GetParameter((BuiltInParameter)(-1006304));
                if (param != null)
                {
                    param.Set(0);
                }
            }
            return type;
        }

        /// <summary>
        /// Thins a list of parallel reference planes to one per position: every plane's free end is
        /// projected onto an axis through the first plane's free end along its normal, and a later
        /// plane within 1 mm of an earlier one is dropped. Planes projecting to 0, 0.5 and 10 mm
        /// keep the first and third. Lists with fewer than two planes are returned unchanged, and
        /// the input list itself is shortened in place.
        /// </summary>
        private List<ReferencePlane> OperateListReferenceRelationship(List<ReferencePlane> lsTemp)
        {
            List<ReferencePlane> _TempList = new List<ReferencePlane>();

            if (lsTemp == null || lsTemp.Count < 2)
            {
                return lsTemp;
            }
            ObmeMex horizontalLine = CreateLine(lsTemp[0]);
            if (horizontalLine == null)
                return lsTemp;
            for (int i = 0; i < lsTemp.Count; i++)
            {
                _TempList.Add(lsTemp[i]);
                XYZ pt1 = horizontalLine.GetProject(lsTemp[i].FreeEnd);
                for (int j = i + 1; j < lsTemp.Count; j++)
                {
                    XYZ pt2 = horizontalLine.GetProject(lsTemp[j].FreeEnd);
                    if (pt1.DistanceTo(pt2) < NumbericTools.mmToFeet(1))
                    {
                        lsTemp.RemoveAt(j);
                        j--;
                    }
                }
            }
            return _TempList;
        }

        /// <summary>
        /// Turns reference planes into a ReferenceArray using the version-specific helper; a null
        /// or empty list gives an empty array, never null.
        /// </summary>
        private ReferenceArray ArrayListToReferenceArray(List<ReferencePlane> lsTemp)
        {
            ReferenceArray _TempArray = new ReferenceArray();
            if (lsTemp == null || lsTemp.Count < 1)
            {
                return _TempArray;
            }
            foreach (ReferencePlane item in lsTemp)
            {
                _TempArray.Append(Assist.RevitVersionFuncs.GetReference(item));
            }
            return _TempArray;
        }

        /// <summary>
        /// Builds an unbound line through the plane's free end along its normal, so projections
        /// onto it measure how far apart parallel planes are; a null plane gives null.
        /// </summary>
        private ObmeMex CreateLine(ReferencePlane result)
        {
            ObmeMex line = null;
            if (result == null)
            {
                return line;
            }
            XYZ nor = result.Normal;
            line = new ObmeMex(result.FreeEnd, result.FreeEnd.Add(nor));
            line.MakeUnBound();
            return line;
        }

        /// <summary>
        /// Builds the horizontal dimension chain above the group: the line runs along the view's
        /// right direction, 50 mm above the point GetDirectionInstance returns for the structure
        /// elements along the up direction. References are the pipeline planes, the left and right
        /// outer references of the elements, and the thinned vertical planes. If no start point is
        /// found, or fewer than two references result, no dimension is made and false is returned.
        /// </summary>
        private bool CreateMarkDimHorizontal(List<List<Element>> ltEleccSort, ElementSort eleSort, List<Element> eleRefSelec, List<Element> eleWallSelec, FormPipeSection pipesectionform)
        {
            ReferenceArray refArray = new ReferenceArray();

            XYZ ptStartDirec = eleSort.GetDirectionInstance(eleWallSelec, m_document.ActiveView.UpDirection, true);
            if (ptStartDirec == null)
                return false;
            // The offsets are added to world Z rather than along the view's up direction, so the
            // line is only above the group when the view's up direction is world Z.
            ObmeMex hline = new ObmeMex(new XYZ(ptStartDirec.X, ptStartDirec.Y, ptStartDirec.Z + NumbericTools.mmToFeet(m_dMarginDim)), new XYZ(ptStartDirec.X, ptStartDirec.Y, ptStartDirec.Z + NumbericTools.mmToFeet(m_dMarginDim)) + m_document.ActiveView.RightDirection);
            ObmeMex hline2 = new ObmeMex(new XYZ(ptStartDirec.X, ptStartDirec.Y, ptStartDirec.Z + NumbericTools.mmToFeet(m_dMarginDim) + NumbericTools.mmToFeet(m_dHeightMarLine)), new XYZ(ptStartDirec.X, ptStartDirec.Y, ptStartDirec.Z + NumbericTools.mmToFeet(m_dMarginDim) + NumbericTools.mmToFeet(m_dHeightMarLine)) + m_document.ActiveView.RightDirection);
        
            // True only while the first group is processed, so pipes and conduits in edge-plane
            // mode get planes only in the first row, while ducts and cable trays get them in every
            // row.
            bool bftdir = true;
            foreach (List<Element> eles in ltEleccSort)
            {
                foreach (Element ele in eles)
                {
                    if (ele is Autodesk.Revit.DB.Plumbing.Pipe)
                    {
                        if (tubeSynthesize.Pipe)
                            CalculatePointVer(hline, ele, eleSort, refArray, true);
                        else if (bftdir)
                            CreatRefAndTagVer(hline, ele, eleSort, refArray, true);
                    }else if (ele is Autodesk.Revit.DB.Electrical.Conduit)
                    {
                        if (tubeSynthesize.Conduit)
                            CalculatePointVer(hline, ele, eleSort, refArray, true);
                        else if (bftdir)
                            CreatRefAndTagVer(hline, ele, eleSort, refArray, true);
                    }
                    else if (ele is Autodesk.Revit.DB.Mechanical.Duct)
                    {
                        if (tubeSynthesize.Duct)
                            CalculatePointVer(hline, ele, eleSort, refArray, true);
                        else
                            CreatRefAndTagVer(hline, ele, eleSort, refArray, true);
                    }
                    else if (ele is Autodesk.Revit.DB.Electrical.CableTray)
                    {
                        if (tubeSynthesize.CableTray)
                            CalculatePointVer(hline, ele, eleSort, refArray, true);
                        else
                            CreatRefAndTagVer(hline, ele, eleSort, refArray, true);
                    }
                }
                bftdir = false;
            }
            ReferenceArray refArrayTemp = new ReferenceArray();

            List<Reference> lsTemp = eleSort.GetLeftAndRightReference(eleRefSelec);
            if (lsTemp != null)
            {
                foreach (Reference re in lsTemp)
                {
                    refArray.Append(re);
                }
            }

            // The planes are hidden in every view whose type is the first floor-plan view type, so
            // the helper planes show only where they are dimensioned.
            m_listRefPlane = OperateListReferenceRelationship(m_listRefPlane);
            var floorplanviews = GetFloorPlanViews(m_document);
            foreach (var plane in m_listRefPlane)
            {
                ElementSet eleSet = new ElementSet();
                eleSet.Insert(plane);
                foreach (var view in floorplanviews)
                {
                    view.HideHYElements(eleSet);
                }
            }
            ReferenceArray refArrayPlane = ArrayListToReferenceArray(m_listRefPlane);
            if (refArrayPlane != null && refArrayPlane.Size > 0)
            {
                foreach (Reference re in refArrayPlane)
                {
                    refArray.Append(re);
                }
            }
            if (refArray.Size < 2)
            {
                return false;
            }
            DimensionType dimType = GetDimensionTypeByName(m_document, pipesectionform);
            Dimension dim = m_document.Create.NewDimension(m_document.ActiveView, hline.Line, refArray, dimType);
            RevitDimensionExtension.ResetDimTextPos(dim);
            SetDimensionDimTextPosition(dim);

            if (refArrayTemp.Size > 0)
            {
                Dimension dim2 = m_document.Create.NewDimension(m_document.ActiveView, hline2.Line, refArrayTemp, DefualtDimType());
                RevitDimensionExtension.ResetDimTextPos(dim2);
                SetDimensionDimTextPosition(dim2);
            }
            m_document.Regenerate();
            return true;
        }

        /// <summary>
        /// Sets one parameter of the dimension's type to 1; because it is a type parameter, the
        /// change reaches every dimension that shares the type. A missing parameter is skipped
        /// silently.
        /// </summary>
        private void SetDimensionDimTextPosition(Dimension dim)
        {
            Parameter para = dim.DimensionType.GetParameter((BuiltInParameter)(-1006432));
            if (para == null)
            {
                return;
            }
            para.Set(1);
        }

        /// <summary>
        /// Returns every view whose type id equals the first floor-plan view family type found, so
        /// floor plans of other view types are not included. GetFloorPlanViewFamilyType uses First,
        /// which throws when the document has no floor-plan view type.
        /// </summary>
        public List<View> GetFloorPlanViews(Document doc)
        {
            var viewFamilyType = GetFloorPlanViewFamilyType(doc);
            List<View> collection = new List<View>();
            // new a collector
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // search all the views
            IList<Element> views = collector.OfClass(typeof(View)).ToElements();
            if (views != null)
            {
                foreach (Element e in views)
                {
                    Autodesk.Revit.DB.View v = e as Autodesk.Revit.DB.View;
                    if (v.GetTypeId() == viewFamilyType.Id)
                        collection.Add(v);
                }
            }
            return collection;
        }

        /// <summary>
        /// Returns the first ViewFamilyType of the floor-plan family; enumeration order decides
        /// which one when there are several.
        /// </summary>
        public ViewFamilyType GetFloorPlanViewFamilyType(Document doc)
        {
            var collection = new FilteredElementCollector(doc);
            collection.OfClass(typeof(ViewFamilyType));
            return collection.Cast<ViewFamilyType>().First(type => type.ViewFamily == ViewFamily.FloorPlan);
        }

        /// <summary>
        /// Copies a ReferenceArray into a list by walking its enumerator, keeping the array's
        /// order.
        /// </summary>
        private List<Reference> ArrayReferenceToListReference(ReferenceArray lsTemp)
        {
            List<Reference> _TempList = new List<Reference>();
            System.Collections.IEnumerator it = lsTemp.GetEnumerator();
            it.Reset();
            while (it.MoveNext())
            {
                _TempList.Add(it.Current as Reference);
            }
            return _TempList;
        }

        /// <summary>
        /// Creates reference planes at the edges of one pipeline. pt is the point GetDLineP derives
        /// from the dimension line and the pipeline's end points, moved into link coordinates for
        /// linked elements. With bUp true, two planes spanning the up and view directions are
        /// placed tempHeight to either side along the right direction; otherwise one plane spanning
        /// the right and view directions is placed tempHeight below pt, only when values is given
        /// and holds no Z within 0.00001 of it.
        /// </summary>
        private void CreatRefAndTagVer(ObmeMex hline, Element ele, ElementSort eleSort, ReferenceArray refArray, bool bUp, List<double> values = null)
        {
            XYZ pt = BradaDor.GetDLineP(hline.StartPoint, hline.EndPoint, ((LocationCurve)ele.Location).Curve.GetEndPoint(0), ((LocationCurve)ele.Location).Curve.GetEndPoint(1));
            if (ele.Document.IsLinked)
            {
                pt = RevitUtility.GetLinkedDocument(m_document, ele.Id).GetPointInLinkDocument(pt);
            }
            double tempHeight = eleSort.GetRadiusOrHeight(ele, bUp);
            // The 0.005 ft steps only fix each plane's orientation through three points; their
            // length does not affect where the plane lies.
            XYZ vecUpDis = 0.005 * m_document.ActiveView.UpDirection;
            XYZ vecRightDis = 0.005 * m_document.ActiveView.ViewDirection;
            XYZ vecStartDis = 0.005 * m_document.ActiveView.RightDirection;
            if (bUp)
            {
                XYZ pt1 = pt + tempHeight * m_document.ActiveView.RightDirection; ;
                XYZ pt2 = pt1 + vecUpDis;
                XYZ pt3 = pt1 + vecUpDis + vecRightDis;
                ReferencePlane refPlane = m_document.ActiveView.Document.Create.NewReferencePlane2(pt1, pt2, pt3, m_document.ActiveView);
                m_listRefPlane.Add(refPlane);

                XYZ pt11 = pt - tempHeight * m_document.ActiveView.RightDirection;
                XYZ pt22 = pt11 + vecUpDis;
                XYZ pt33 = pt11 + vecUpDis + vecRightDis;
                refPlane = m_document.ActiveView.Document.Create.NewReferencePlane2(pt11, pt22, pt33, m_document.ActiveView);
                m_document.Regenerate();
                m_listRefPlane.Add(refPlane);
            }
            else
            {
                XYZ pt1 = pt - tempHeight * m_document.ActiveView.UpDirection;
                XYZ pt2 = pt1 + vecStartDis;
                XYZ pt3 = pt1 + vecStartDis + vecRightDis;
                if (values != null)
                {
                    // The Z check is the de-duplication rule: two pipelines with the same lower
                    // edge share one horizontal plane, and without values no horizontal plane is
                    // created.
                    if (!values.Any(a => Math.Abs(a - pt1.Z) < 0.00001))
                    {
                        ReferencePlane refPlane = m_document.ActiveView.Document.Create.NewReferencePlane2(pt1, pt2, pt3, m_document.ActiveView);
                        m_document.Regenerate();
                        values.Add(pt1.Z);
                        m_listRefPlaneHori.Add(refPlane);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the centre-line counterpart of CreatRefAndTagVer: with bUp true one plane
        /// through pt spanning the up and view directions; otherwise a short detail line marks the
        /// centre and a plane spanning the right and view directions is added when its Z is new. A
        /// duplicate Z or a null values list returns before the final regenerate.
        /// </summary>
        private void CalculatePointVer(ObmeMex hline, Element ele, ElementSort eleSort, ReferenceArray refArray, bool bUp, List<double> values = null)
        {
            XYZ pt = BradaDor.GetDLineP(hline.StartPoint, hline.EndPoint, ((LocationCurve)ele.Location).Curve.GetEndPoint(0), ((LocationCurve)ele.Location).Curve.GetEndPoint(1));
            if (ele.Document.IsLinked)
            {
                LinkedDocument linkedDoc = RevitUtility.GetLinkedDocument(m_document, ele.Id);
                pt = linkedDoc.GetPointInLinkDocument(pt);
            }
            double tempHeight = eleSort.GetRadiusOrHeight(ele, bUp);
            ReferencePlane refPlane = null;
            if (bUp)
            {
                var pt1 = pt;
                var pt2 = pt + 0.005 * m_document.ActiveView.UpDirection;
                var pt3 = pt + 0.005 * m_document.ActiveView.UpDirection + 0.005 * m_document.ActiveView.ViewDirection;
                refPlane = m_document.ActiveView.Document.Create.NewReferencePlane2(pt1, pt2, pt3, m_document.ActiveView);
                m_listRefPlane.Add(refPlane);
            }
            else
            {
                // The 0.005 ft detail line with the "工业标注线" style is drawn even when its Z is a
                // duplicate and no plane is made.
                var dc = m_document.Create.NewDetailCurve(m_document.ActiveView, new ObmeMex(pt, pt + 0.005 * m_document.ActiveView.RightDirection).Line);
                ((CurveElement)dc).LineStyle = m_document.GetElement(DefinitionLineType.ReturnLineStyleId(m_document, dc, "工业标注线"));
                if (values != null && !values.Any(a => Math.Abs(a - pt.Z) < 0.00001))
                {
                    var pt1 = pt;
                    var rVector = m_document.ActiveView.RightDirection;
                    var vVector = m_document.ActiveView.ViewDirection;
                    var pt2 = pt + 0.005 * rVector;
                    var pt3 = pt + 0.005 * rVector + 0.005 * vVector;
                    refPlane = m_document.ActiveView.Document.Create.NewReferencePlane2(pt1, pt2, pt3, m_document.ActiveView);
                    values.Add(pt.Z);
                    m_listRefPlaneHori.Add(refPlane);
                }
                else
                {
                    return;
                }
            }
            m_document.Regenerate();
        }

        /// <summary>
        /// Returns the document's dimension type named "索引引线标注_2.5mm", copying it from the template
        /// file when no type of that name exists; the result can be null if the copy fails.
        /// </summary>
        private DimensionType DefualtDimType()
        {
            double scale = m_document.ActiveView.Scale;
            string strDimTypeName = "索引引线标注_2.5mm";
            string strDimDefultName = "对角线 - 尺寸界线 5mm";
            DimensionType dimType_find = null;

            FilteredElementCollector collector = new FilteredElementCollector(m_document);
            var dimTypes = collector.OfClass(typeof(DimensionType)).ToElements();
            foreach (Element e in dimTypes)
            {
                if (e.Name == strDimTypeName)
                {
                    dimType_find = e as DimensionType;
                    break;
                }
            }


            if (dimType_find == null)
            {
                dimType_find = CopyDimTypeFromTemplate(strDimTypeName, strDimDefultName);
            }


            return dimType_find;
        }

        /// <summary>
        /// Opens the version-specific template "族图元标记.rte" under the product family folder, finds
        /// the dimension type named strLabel and the element type named strMark, and copies both
        /// into the current document in one sub-transaction. Both must exist, otherwise null is
        /// returned. The return value is the first element copied from the dimension type, and a
        /// failed copy rolls back and also returns null.
        /// </summary>
        private DimensionType CopyDimTypeFromTemplate(string strLabel, string strMark)
        {
            DimensionType newType = null;
            string sFamilyPath = "";
            string strversion = WelviVio.Revit.RevitVersion.GetVersionNumber(m_document);
            sFamilyPath = System.IO.Path.Combine(WelviVio.LIB.Product.FamilyLocation, strversion, "Template", "族图元标记.rte");

            Document doc = null;
            if (System.IO.File.Exists(sFamilyPath) == false)
            {
                return null;
            }
            doc = m_document.Application.OpenDocumentFile(sFamilyPath);

            Element eleTypeTemplate = null;
            FilteredElementCollector fecDimType = new FilteredElementCollector(doc);
            foreach (Element ele in fecDimType.OfClass(typeof(DimensionType)).ToElements())
            {
                if (ele.Name == strLabel)
                {
                    eleTypeTemplate = ele;
                    break;
                }
            }

            Element eleMarkTypeTemplate = null;
            FilteredElementCollector elts = new FilteredElementCollector(doc);
            foreach (Element ele in elts.OfClass(typeof(ElementType)).ToElements())
            {
                if (ele.Name == strMark)
                {
                    eleMarkTypeTemplate = ele;
                    break;
                }
            }

            if (eleTypeTemplate == null || eleMarkTypeTemplate == null)
            {
                return null;
            }

            List<ElementId> idsFrom = new List<ElementId>();
            idsFrom.Add(eleTypeTemplate.Id);
            List<ElementId> idsFrom2 = new List<ElementId>();
            idsFrom2.Add(eleMarkTypeTemplate.Id);

            SubTransaction transaction = new SubTransaction(m_document);
            transaction.Start();

            try
            {
                //复制两个标记到文档
                CopyPasteOptions options = new CopyPasteOptions();
                ICollection<ElementId> ins = ElementTransformUtils.CopyElements(doc, idsFrom, m_document, Transform.Identity, options);
                ElementTransformUtils.CopyElements(doc, idsFrom2, m_document, Transform.Identity, options);
                transaction.Commit();

                //取得转后的对象
                if (ins.Count > 0)
                {
                    newType = m_document.GetElement(ins.ElementAt(0)) as DimensionType;
                }
            }
            catch
            {
                transaction.RollBack();
            }
            doc.Close();
            return newType;
        }

        /// <summary>
        /// Returns the text note type with exactly this name, falling back to a copy from the
        /// template file; null when neither exists.
        /// </summary>
        public Autodesk.Revit.DB.TextNoteType GetTextNoteTypeByName(Autodesk.Revit.DB.Document document, string name)
        {
            Autodesk.Revit.DB.TextNoteType result = null;
            FilteredElementCollector elements = new FilteredElementCollector(document);
            List<Element> list = elements.OfClass(typeof(Autodesk.Revit.DB.TextNoteType)).ToElements().ToList();
            foreach (Autodesk.Revit.DB.TextNoteType noteType in list)
            {
                if (noteType.Name.Equals(name))
                {
                    result = noteType;
                    break;
                }
            }
            if (result == null)
            {
                result = CopyTypeFromTemplate(document, typeof(Autodesk.Revit.DB.TextNoteType), name, "") as Autodesk.Revit.DB.TextNoteType;
            }
            return result;
        }

        /// <summary>
        /// Generic form of the template copy for any type class: finds the strLabel element of
        /// targetType and, when strMark is not blank, an element type named strMark. With a mark
        /// both are copied and the first copied id from the label is returned; with a blank mark
        /// only the label type is copied. Null comes back when the template file is missing,
        /// nothing matches, or the copy throws.
        /// </summary>
        public Autodesk.Revit.DB.Element CopyTypeFromTemplate(Autodesk.Revit.DB.Document doc, Type targetType, string strLabel, string strMark)
        {
            string sFamilyPath = "";
            string strversion = WelviVio.Revit.RevitVersion.GetVersionNumber(doc);
            sFamilyPath = System.IO.Path.Combine(WelviVio.LIB.Product.FamilyLocation, strversion, "Template", "族图元标记.rte");

            Autodesk.Revit.DB.Document doc_template = null;
            if (System.IO.File.Exists(sFamilyPath) == false)
            {
                return null;
            }
            doc_template = doc.Application.OpenDocumentFile(sFamilyPath);

            Autodesk.Revit.DB.Element eleTypeTemplate = null;
            FilteredElementCollector fecDimType = new FilteredElementCollector(doc_template);
            foreach (Autodesk.Revit.DB.Element ele in fecDimType.OfClass(targetType).ToElements())
            {
                if (ele.Name == strLabel)
                {
                    eleTypeTemplate = ele;
                    break;
                }
            }
            Autodesk.Revit.DB.Element eleMarkTypeTemplate = null;
            if (strMark.Trim() != "")
            {
                FilteredElementCollector elts = new FilteredElementCollector(doc_template);
                foreach (Autodesk.Revit.DB.Element ele in elts.OfClass(typeof(ElementType)).ToElements())
                {
                    if (ele.Name == strMark)
                    {
                        eleMarkTypeTemplate = ele;
                        break;
                    }
                }
            }
            if (eleTypeTemplate == null && eleMarkTypeTemplate == null)
            {
                return null;
            }
            Autodesk.Revit.DB.Element newEle = null;
            if (eleMarkTypeTemplate != null)
            {
                List<ElementId> idsFrom = new List<ElementId>();
                idsFrom.Add(eleTypeTemplate.Id);
                List<ElementId> idsFrom2 = new List<ElementId>();
                idsFrom2.Add(eleMarkTypeTemplate.Id);

                SubTransaction transaction = new SubTransaction(doc);
                transaction.Start();

                try
                {
                    //复制两个标记到文档
                    CopyPasteOptions options = new CopyPasteOptions();
                    ICollection<ElementId> ins = ElementTransformUtils.CopyElements(doc_template, idsFrom, doc, Transform.Identity, options);
                    ElementTransformUtils.CopyElements(doc_template, idsFrom2, doc, Transform.Identity, options);
                    transaction.Commit();
                    //取得转后的对象
                    if (ins.Count > 0)
                    {
                        newEle = doc.GetElement(ins.ElementAt(0));
                    }
                }
                catch
                {
                    transaction.RollBack();
                }
            }
            else
            {
                List<ElementId> idsFrom = new List<ElementId>();
                idsFrom.Add(eleTypeTemplate.Id);

                SubTransaction transaction = new SubTransaction(doc);
                transaction.Start();

                try
                {
                    CopyPasteOptions options = new CopyPasteOptions();
                    ICollection<ElementId> ins = ElementTransformUtils.CopyElements(doc_template, idsFrom, doc, Transform.Identity, options);
                    transaction.Commit();
                    //取得转后的对象
                    if (ins.Count > 0)
                    {
                        newEle = doc.GetElement(ins.ElementAt(0));
                    }
                }
                catch
                {
                    transaction.RollBack();
                }
            }
            doc_template.Close();
            return newEle;
        }

        /// <summary>
        /// Gives the offset added to the insertion point of temporary text notes: 100 mm (about
        /// 0.328 ft) along the view's up direction for "2018" and "2019", the same distance
        /// downwards for "2014", and zero for "2016" and every other version string.
        /// </summary>
        private XYZ GetNotOffsetXYZ()
        {
            XYZ xyz = new XYZ();
            switch (m_strRevitVersionNumber)
            {
                case "2018":
                case "2019":
                    {
                        xyz = 100 / 304.8 * m_document.ActiveView.UpDirection;
                        break;
                    }
                case "2016":
                    {
                        xyz = new XYZ(0, 0, 0);
                        break;
                    }
                case "2014":
                    {
                        xyz = -(100 / 304.8) * m_document.ActiveView.UpDirection;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return xyz;
        }

        /// <summary>
        /// Lays out and places the tags. Pipelines are split into two groups by their horizontal
        /// position; the first group's text columns grow to the left of the left extreme point and
        /// the second group's to the right of the right one, and each element gets a tag whose
        /// elbow and end come from those columns. The out points are the outer ends of the two
        /// column stacks, and the return value is the midpoint of the two extreme points, or null
        /// as soon as a tag cannot be created.
        /// </summary>
        private XYZ GetRefPlaneDim(Document doc, List<Element> eleSelec, List<Element> eleWallSelec, out XYZ ptCenterX, out XYZ ptCenterY, FormPipeSection pipesectionform)
        {
            List<Element> ltTempCommonCheck = new List<Element>();

            // Duplicates at the same section point are removed first, so each position is tagged
            // once.
            eleSelec = Op_461TupuTagNumInterval(eleSelec);

            ltTempCommonCheck.AddRange(eleSelec);
            ElementSort eleSort = new ElementSort(m_document);

            // The text height from the form, such as 3.5, doubles as the spacing unit for every
            // column gap; non-numeric text makes double.Parse throw.
            double dMarWallLen = double.Parse(pipesectionform.cmbTextHeight.Text);
            List<Wall> wallHori = new List<Wall>();
            foreach (var ele in ltTempCommonCheck)
            {
                if (ele is Wall)
                {
                    // A wall is treated as horizontal when its orientation is parallel or opposite
                    // to the view's right direction within 0.00001 rad.
                    if (Math.Abs((ele as Wall).Orientation.AngleTo(m_document.ActiveView.RightDirection)) < 0.00001 || Math.Abs((ele as Wall).Orientation.AngleTo(m_document.ActiveView.RightDirection) - Math.PI) < 0.00001)
                        wallHori.Add(ele as Wall);
                }
            }
            // The extreme points GetDirectionInstance returns towards +RightDirection and
            // −RightDirection; the left side's columns start at ptCenterY1 and the right side's at
            // ptCenterX1.
            XYZ ptCenterX1 = eleSort.GetDirectionInstance(ltTempCommonCheck, m_document.ActiveView.RightDirection, false);
            XYZ ptCenterY1 = eleSort.GetDirectionInstance(ltTempCommonCheck, -m_document.ActiveView.RightDirection, false);
            bool bftX = false;
            bool blast = false;
            if (wallHori.Count > 0) //有墙在里头
            {
                // Horizontal walls can push the start points farther out and set the flags that
                // widen gaps in the size and system columns.
                OperateWallConsider(eleSort, wallHori, ref ptCenterX1, ref ptCenterY1, ref bftX, ref blast);
            }

            // dicFirst holds each element's section point, pipedic its horizontal measure, and
            // pMostLower the lowest point, which every tag row is stacked down from.
            Dictionary<Element, XYZ> dicFirst = GetElemLocProj(m_document, ltTempCommonCheck);
            Dictionary<Element, double> pipedic = GetElemSPLine(m_document, dicFirst);
            //最下边管线的点
            XYZ pMostLower = GetMinXYZ(doc, dicFirst);

            Dictionary<Element, double> pipedic1;
            Dictionary<Element, double> pipedic2;
            // pipedic1 holds the half with the smaller measures and goes to the left columns;
            // pipedic2 holds the rest and goes to the right.
            getPipeSPLine(pipedic, out pipedic1, out pipedic2);

            Dictionary<Element, XYZ> dictXUp = GetTagStartPos(doc, pMostLower, dicFirst, pipedic1, dMarWallLen);
            Dictionary<Element, XYZ> dictXDown = GetTagStartPos(doc, pMostLower, dicFirst, pipedic2, dMarWallLen);
            // The temporary text notes use a type with the chosen height, width factor 0.7 and the
            // chosen font, so measured widths match the final tag text.
            TextNoteType txttype = RevitDocumentExtension.GetTextNoteType(doc, double.Parse(pipesectionform.cmbTextHeight.Text), 0.7, pipesectionform.cmbTextFont.Text);

            XYZ ptUpSize;
            XYZ ptDownSize;
            XYZ ptUpLevel;
            XYZ ptDownSystem;
            // On the left the columns are laid out outward from the group: elevation text, then
            // size, then system, each starting where the previous one ended. GetSystemTextPos
            // overwrites ptUpLevel with its own end point.
            GetLevelTextPos(doc, ptCenterY1, dictXUp, txttype, true, out ptUpLevel, false, pipesectionform);
            Dictionary<Element, XYZ> dictUpSize = GetSizeTextPos(doc, ptUpLevel, dictXUp, txttype, true, out ptUpSize, bftX, dMarWallLen);
            Dictionary<Element, XYZ> dictUpEnd = GetSystemTextPos(doc, ptUpSize, dictXUp, txttype, true, out ptUpLevel, false, dMarWallLen, pipesectionform);
            // When no system positions come back, the size column's positions serve as tag ends.
            if (dictUpEnd.Count == 0)
            {
                dictUpEnd = dictUpSize;
            }
            // On the right the order is reversed: system, then size, then elevation, whose end
            // points become tag ends unless it returns nothing.
            GetSystemTextPos(doc, ptCenterX1, dictXDown, txttype, false, out ptDownSystem, blast, dMarWallLen, pipesectionform);
            Dictionary<Element, XYZ> dictDownSize = GetSizeTextPos(doc, ptDownSystem, dictXDown, txttype, false, out ptDownSize, false, dMarWallLen);
            Dictionary<Element, XYZ> dictDownEnd = GetLevelTextPosEnd(doc, ptDownSize, dictXDown, txttype, false, out ptDownSize, false, dMarWallLen, pipesectionform);
            if (dictDownEnd.Count == 0)
            {
                dictDownEnd = dictDownSize;
            }
            ptCenterX = ptUpLevel;
            ptCenterY = ptDownSize;

            double dMaxLenUp = 0;
            double dMaxLenDown = 0;
            double[] dArrayLenUp = new double[dictXUp.Count];
            double[] dArrayLenDown = new double[dictXDown.Count];
            // Lengths are stored in the same order the dictionaries are enumerated, so index in
            // the loops below pairs each element with its own length.
            GetHoriLineLen(pipesectionform, ref dMaxLenUp, ref dArrayLenUp, dictXUp);
            GetHoriLineLen(pipesectionform, ref dMaxLenDown, ref dArrayLenDown, dictXDown);

            if (dictXUp.Count != 0)
            {
                double dMinValue = 0;
                int index = 0;
                foreach (var kvStart in dictXUp)
                {
                    foreach (var kvEnd in dictUpEnd)
                    {
                        if (kvStart.Key == kvEnd.Key)
                        {
                            // Each left-side element is tagged with "横" as direction; a failed tag
                            // makes the whole method return null at once, and tags already placed
                            // remain.
                            if (CreatTag(kvStart.Key, pipesectionform, kvStart.Value, kvEnd.Value, "横", ref dMinValue, dMaxLenUp, dArrayLenUp[index]))
                            {
                                break;
                            }
                            return null;
                        }
                    }
                    index++;
                }
            }
            if (dictXDown.Count != 0)
            {
                double dMinValue = 0;
                int index = 0;
                foreach (var kvStart in dictXDown)
                {
                    foreach (var kvEnd in dictDownEnd)
                    {
                        if (kvStart.Key == kvEnd.Key)
                        {
                            // Right-side tags use the direction key returned by the string lookup,
                            // which selects the non-"横" family variant unless it equals "横".
                            if (CreatTag(kvStart.Key, pipesectionform, kvStart.Value, kvEnd.Value, ResourceStrings.StringLookup.eCLVzwms7H(9094), ref dMinValue, dMaxLenDown, dArrayLenDown[index]))
                            {
                                break;
                            }
                            return null;
                        }
                    }
                    index++;
                }
            }

            // This midpoint is what ColSort receives in Execute to split the vertical chains.
            return (ptCenterX1 + ptCenterY1) / 2;
        }

        /// <summary>
        /// Creates one leader tag. The tag family is named from the base family, font and height,
        /// and is produced from a template by EditFamily and loaded when absent. The tag type is
        /// named from the chosen label parts and the leader length, and duplicated when missing.
        /// Type parameters for leader length, gaps and arrow are set, then a tag is placed at pEnd
        /// with a free leader to the element's midpoint. Returns false when the family or type name
        /// cannot be found; linked elements return true with no tag.
        /// </summary>
        public bool CreatTag(Element elem, FormPipeSection pipesectionform, XYZ pElbow, XYZ pEnd, string strDir, ref double dMinValue, double dMaxLen, double dElemLen)
        {
            string FamilyTypeName = GetFamilyNameAndSymbolName(elem, strDir, pipesectionform);
            //1.加载族
            string strTemp = FamilyTypeName + "_" + pipesectionform.cmbTextFont.Text + "_" + pipesectionform.cmbTextHeight.Text;
            Family fam = Assist.ElementFiltering.FindFamily(m_document, strTemp);
            if (fam == null)
            {
                string strFamilyFilePath = string.Empty;
                if (EditFamily(pipesectionform, FamilyTypeName, strTemp, ref strFamilyFilePath) == false)
                {
                    return false;
                }
                GetFamilyByName(ref fam, m_document, strFamilyFilePath);
                if (fam == null)
                {
                    WelviVio.Controls.BelbeTec.Show("没有找到索引编号族，请联系管理员！");
                    return false;
                }
            }

            // Writes the elevation and prefix parameters on the element before tagging, so the
            // tag's labels read current values.
            SetTagParameters(elem, pipesectionform);
            string tagname = FamilyType(elem, pipesectionform);
            // No label option ticked gives an empty type name and no tag.
            if (tagname == "")
            {
                return false;
            }

            List<FamilySymbol> listSymbols = fam.GetSymbols();
            FamilySymbol symbol = null;
            FamilySymbol symbolLens = null;
            // Types are keyed by label and length: a 2000 mm leader gives "<label>_20". Because
            // leader length is a type parameter, each length needs its own type so tags with
            // different lengths do not overwrite each other's value.
            foreach (FamilySymbol so in listSymbols)
            {
                //设置好正确的长度类型并编辑。
                if (so.Name == (tagname + "_" + (dElemLen) / 100))
                {
                    symbolLens = so;
                    break;
                }
                if (so.Name == tagname)
                {
                    symbol = so;
                }
            }


            if (symbolLens == null)
            {
                symbolLens = symbol.Duplicate(tagname + "_" + (dElemLen) / 100) as FamilySymbol;
                fam.GetSymbols().Add(symbolLens);
            }
            //获取选中的管线元素的中线中点
            var projInfo = elem.Location as LocationCurve;
            var lineInfo = projInfo.Curve as Line;
            // The leader ends at the midpoint of the element's straight location line, projected
            // onto the plane through the view origin normal to the view direction so it lies in
            // the view plane.
            XYZ point_line = (lineInfo.GetEndPoint(0) + lineInfo.GetEndPoint(1)) / 2;

            Plane pl1 = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(m_document.ActiveView.ViewDirection, m_document.ActiveView.Origin);
            point_line = GetProjectPointByPlane(point_line, pl1);
            SubTransaction transaction = new SubTransaction(m_uidocument.Document);
            transaction.Start();

            if (symbolLens != null)
            {
                double num2 = 0.5;
                double textHeight = Convert.ToDouble(pipesectionform.cmbTextHeight.Text);
                foreach (Parameter para in symbolLens.Parameters)
                {
                    if (para.Definition.Name == "引线长度")
                    {
                        if (pipesectionform.rdoLineEnd.Checked)
                        {
                            // Leader length is converted from millimetres to feet and divided by
                            // the view scale: 2000 mm at 1:100 gives 2000 / 304.8 / 100 ≈ 0.0656
                            // ft. Line-end mode uses each element's own length, the other mode the
                            // shared maximum.
                            para.Set((dElemLen / 304.8) / m_document.ActiveView.Scale);
                        }
                        else
                        {
                            para.Set((dMaxLen / 304.8) / m_document.ActiveView.Scale);
                        }

                    }
                    if (para.Definition.Name == "下边的距离值" || para.Definition.Name == "上边的距离值")
                    {
                        // Both gap parameters are fixed at 0.5 mm, about 0.00164 ft.
                        para.Set(num2 / 304.8);
                    }
                    if (para.Definition.Name == "箭头样式")
                    {
                        ElementType tt = GetArrowStyleTypeByStyleName(pipesectionform);
                        ElementId id = tt == null ? ElementId.InvalidElementId : tt.Id;
                        // An arrow style that cannot be found is written as the invalid id.
                        para.Set(id);
                    }
                    if (para.Definition.Name == "箭头长度")
                    {
                        // Arrow length is four times the text height: 3.5 mm gives 14 mm, about
                        // 0.0459 ft.
                        double num4 = textHeight * 4 / 304.8;
                        para.Set(num4);
                    }
                }

                // Linked elements are not tagged; rolling back discards the type parameter
                // changes, yet true is returned so layout continues with the next element.
                if (elem.Document.IsLinked)
                {
                    transaction.RollBack();
                    return true;
                }
                IndependentTag tag = Assist.RevitVersionFuncs.NewTag(elem.Document, m_document.ActiveView, new Reference(elem), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, pEnd);
                tag.HasLeader = true;
                tag.LeaderEndCondition = LeaderEndCondition.Free;
                tag.LeaderEnd = point_line;
                // With the leader-line option the elbow is lowered from pElbow by 0.5 × scale /
                // 304.8 ft, which is 0.164 ft (50 mm) at 1:100; otherwise the elbow takes pEnd's
                // height so the leader reaches the text level.
                if (pipesectionform.rdoLineOn.Checked)
                {
                    tag.LeaderElbow = new XYZ(pElbow.X, pElbow.Y, pElbow.Z - (num2) *
                    m_document.ActiveView.Scale / 304.8);
                }
                else
                {
                    tag.LeaderElbow = new XYZ(pElbow.X, pElbow.Y, pEnd.Z);
                }
                tag.ChangeTypeId(symbolLens.Id);
                transaction.Commit();
            }
            else
            {
                transaction.RollBack();
            }
            return true;
        }

        #region  文本标记

        /// <summary>
        /// Works out a leader length for each element: the full tag text, system, size and
        /// elevation joined with "/", is placed as a temporary note to measure its width, and the
        /// width is turned into millimetres and rounded up to a multiple of 500. The array is
        /// filled in dictionary order, so the caller must size it to the dictionary's count. The
        /// notes are created and deleted in the caller's transaction.
        /// </summary>
        public void GetHoriLineLen(FormPipeSection pipesectionform, ref double dMaxLen, ref double[] dArrayLen, Dictionary<Element, XYZ> elemsPoint)
        {
            int i = 0;
            foreach (var elempoint in elemsPoint)
            {
                var eleTemp = elempoint.Key;

                string editor = string.Empty;
                string design = string.Empty;
                string strNum = GetLevelText(eleTemp, pipesectionform);
                GetElemNum(eleTemp, out editor, out design);
                string strTubeNum = editor + "/" + design + "/" + strNum;
                TextNoteType txttype = RevitDocumentExtension.GetTextNoteType(m_document, double.Parse(pipesectionform.cmbTextHeight.Text), 0.7, pipesectionform.cmbTextFont.Text);
                TextNote txt = UnifiedModified.HYCreatTextNote(m_document, strTubeNum, XYZ.Zero, txttype);
                m_document.Regenerate();
                var width = UnifiedModified.GetTextNoteWidth(m_document, txt);

                var height = ((TextElement)txt).Height;
                var scale = m_document.ActiveView.Scale;
                var len1 = width;
                RevitDocumentExtension.DeleteElement(m_document, m_document.GetElement(((Element)txt).Id));
                m_document.Regenerate();
                double temp = 0;
                // Line-end mode takes (width − 2) × 304.8 rounded down, the other mode (width + 1)
                // × 304.8 rounded up; a width of 3 ft in the latter gives 1219.2, then 1220 mm.
                if (pipesectionform.rdoLineEnd.Checked)
                {
                    temp = (len1 - 2) * 304.8;
                    temp = Math.Floor(temp);
                }
                else
                {
                    temp = (len1 + 1) * 304.8;
                    temp = Math.Ceiling(temp);
                }
                // Rounds up to the next 500 mm: 1220 leaves a remainder of 220, so 280 is added,
                // giving 1500.
                double temp1 = temp % 500;
                if (temp1 != 0)
                {
                    double tempsub = 500 - temp1;
                    temp += tempsub;
                }

                dArrayLen[i] = temp;
                // Line-end mode keeps the smaller running value and the other mode the larger; in
                // line-end mode CreatTag uses each element's own length rather than this value.
                if (pipesectionform.rdoLineEnd.Checked)
                {
                    dMaxLen = dMaxLen < temp ? dMaxLen : temp;
                }
                else
                {
                    dMaxLen = dMaxLen > temp ? dMaxLen : temp;
                }

                i++;
            }
        }

        #endregion

        /// <summary>
        /// Builds the tag type name from three optional parts: system label, "_管径" for size and an
        /// elevation suffix. A pipe with system (abbreviated), size and a bottom datum gives
        /// "给水排水族标记&lt;缩写&gt;_管径_管底标高". Ducts use the same system labels as pipes, cable trays use
        /// their own, and any datum text other than the bottom and top choices gives "_管中标高".
        /// Nothing ticked, or a conduit, gives an empty string.
        /// </summary>
        public string FamilyType(Element elem, FormPipeSection pipesectionform)
        {
            string strTemp = string.Empty;
            string systemtemp = string.Empty;
            string strsize = string.Empty;
            string stralt = string.Empty;

            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                if (pipesectionform.chkSystemType.Checked)
                {
                    if (pipesectionform.rdoPipeAbbr.Checked)
                    {
                        systemtemp = "给水排水族标记<缩写>";
                    }
                    else
                    {
                        systemtemp = "给水排水族标记<全称>";
                    }
                }
                if (pipesectionform.chkPipeDia.Checked)
                {
                    strsize = "_管径";
                }
                if (pipesectionform.chkLevel.Checked)
                {
                    if (pipesectionform.cmbPipeLevelDatum.Text == "管底标高")
                    {
                        stralt = "_管底标高";
                    }
                    else if (pipesectionform.cmbPipeLevelDatum.Text == "管顶标高")
                    {
                        stralt = "_管顶标高";
                    }
                    else
                    {
                        stralt = "_管中标高";
                    }
                }

            }
            else if (elem is Autodesk.Revit.DB.Mechanical.Duct)
            {
                if (pipesectionform.chkSystemType.Checked)
                {
                    if (pipesectionform.rdoDuctAbbr.Checked)
                    {
                        systemtemp = "给水排水族标记<缩写>";
                    }
                    else
                    {
                        systemtemp = "给水排水族标记<全称>";
                    }
                }
                if (pipesectionform.chkPipeDia.Checked)
                {
                    strsize = "_管径";
                }
                if (pipesectionform.chkLevel.Checked)
                {
                    if (pipesectionform.cmbDuctLevelDatum.Text == "管底标高")
                    {
                        stralt = "_管底标高";
                    }
                    else if (pipesectionform.cmbDuctLevelDatum.Text == "管顶标高")
                    {
                        stralt = "_管顶标高";
                    }
                    else
                    {
                        stralt = "_管中标高";
                    }
                }
            }
            else if (elem is Autodesk.Revit.DB.Electrical.CableTray)
            {
                if (pipesectionform.chkSystemType.Checked)
                {
                    if (pipesectionform.rdoCableTrayType.Checked)
                    {
                        systemtemp = "桥架族标记<类型>";
                    }
                    else
                    {
                        systemtemp = "桥架族标记<型号>";
                    }
                }
                if (pipesectionform.chkPipeDia.Checked)
                {
                    strsize = "_管径";
                }
                if (pipesectionform.chkLevel.Checked)
                {
                    if (pipesectionform.cmbCableTrayLevelDatum.Text == "管底标高")
                    {
                        stralt = "_管底标高";
                    }
                    else if (pipesectionform.cmbCableTrayLevelDatum.Text == "管顶标高")
                    {
                        stralt = "_管顶标高";
                    }
                    else
                    {
                        stralt = "_管中标高";
                    }
                }
            }
            strTemp = systemtemp + strsize + stralt;
            return strTemp;
        }

        /// <summary>
        /// Returns the first element type of any class whose name equals the chosen arrow style
        /// text, or null when none matches or the search throws.
        /// </summary>
        private ElementType GetArrowStyleTypeByStyleName(FormPipeSection e)
        {
            try
            {
                FilteredElementCollector elements = new FilteredElementCollector(m_document);
                List<ElementType> arrowStyleList = elements.OfClass(typeof(ElementType)).Cast<ElementType>().ToList();
                return arrowStyleList.Find(delegate (ElementType type)
                {
                    if (type.Name == e.cmbArrowStyle.Text)
                    {
                        return true;
                    }
                    return false;
                });
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        #region 将标记族加载到项目中

        /// <summary>
        /// Opens the base tag family for this version, sets the height and font parameters of its
        /// first text type whose name contains "文字" (the same two parameter ids
        /// GetDimensionTypeByName fills), and saves it, overwriting any earlier copy, as &lt;new
        /// name&gt;.rfa in a version folder under the all-users profile. The saved path comes back
        /// through the ref parameter for loading. An exception during editing or saving rolls back,
        /// closes the family without saving and returns false; a failure while opening the file is
        /// not caught.
        /// </summary>
        public bool EditFamily(FormPipeSection pipesectionform, string strFamilyName, string strNewFamilyName, ref string m_strFamilySaveFullPath)
        {
            var path = Path.Combine(WelviVio.LIB.Product.FamilyLocation, WelviVio.Revit.RevitVersion.GetVersionNumber(m_document), "族标记", strFamilyName + ".rfa");
            var doc_family = m_document.Application.OpenDocumentFile(path);
            var collector = new FilteredElementCollector(doc_family);
            var firstElement = collector.OfClass(typeof(View)).ToElements().First();
            var transaction = new Transaction(doc_family, "FirstTransaction");
            try
            {

                transaction.Start();
                //找到文字类型
                FilteredElementCollector elts = new FilteredElementCollector(doc_family);
                var type = elts.OfClass(typeof(TextElementType)).ToElements().ToList().Find(p => p.Name.Contains("文字")) as TextElementType;
                var height = type.GetParameter((BuiltInParameter)(-1006301));
                var height1 = Convert.ToDouble(pipesectionform.cmbTextHeight.Text);
                // The form's height in millimetres is stored in feet, for example 3.5 / 304.8.
                height.Set(height1 / 304.8);
                var typeName = type.GetParameter((BuiltInParameter)(-1006300));
                var typeName1 = pipesectionform.cmbTextFont.Text;
                typeName.Set(typeName1);
                transaction.Commit();

                SaveAsOptions options = new SaveAsOptions();
                options.OverwriteExistingFile = true;
                var userSetting= new DirectoryInfo(Environment.GetEnvironmentVariable("ALLUSERSPROFILE")).FullName + @"\WELVIVIO\Families\";
                string strFolder =userSetting + RevitVersion.GetVersionNumber(m_document) + @"\";
                if (!Directory.Exists(strFolder))
                {
                    Directory.CreateDirectory(strFolder);
                }
               
                m_strFamilySaveFullPath = strFolder + strNewFamilyName + ".rfa";
                doc_family.SaveAs(m_strFamilySaveFullPath, options);

                doc_family.Close(false);
            }
            catch (Exception)
            {
                transaction.RollBack();
                doc_family.Close(false);
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Keeps only elements whose curve runs along the view direction within 0.1 rad (about
        /// 5.7°) either way, that is pipelines cut by the section. A pipe perpendicular to the view
        /// plane has angle 0 and is kept; one lying in the view plane has angle π/2 and is dropped.
        /// Each element must have a location curve.
        /// </summary>
        private List<Element> FirstElemConnectgFilte(Document doc, List<Element> eleSelec)
        {
            List<Element> ltTempEleTestCanNOtFind = new List<Element>();
            foreach (var ele in eleSelec)
            {
                XYZ ptDirec = (ele.Location as LocationCurve).Curve.GetEndPoint(0) - (ele.Location as LocationCurve).Curve.GetEndPoint(1);
                if (Math.Abs(ptDirec.Normalize().AngleTo(doc.ActiveView.ViewDirection)) <= 0.1
                    || Math.Abs(ptDirec.Normalize().AngleTo(doc.ActiveView.ViewDirection) - Math.PI) <= 0.1)
                {
                    ltTempEleTestCanNOtFind.Add(ele);
                }
            }
            return ltTempEleTestCanNOtFind;
        }

        /// <summary>
        /// The pipelines (pipes, ducts, trays, conduits) or the structure (walls, floors,
        /// ceilings, levels) seen in the active view, for marking the whole section.
        /// </summary>
        private List<Element> GetElemsOfComprhsivPipeline(FormPipeSection form, Document doc, bool bPipeline)
        {
            // Both lists come from the active view only and exclude element types.
            return bPipeline ? GetPipelineElems(doc, false) : GetStructureElems(doc, false);
        }

        /// <summary>
        /// Collects pipes, ducts, cable trays and conduits as instances, from the whole document
        /// when bAllViews is true and otherwise only those visible in the active view.
        /// </summary>
        private List<Element> GetPipelineElems(Document doc, bool bAllViews, ElementId viewId = null)
        {
            FilteredElementCollector collector;
            if (bAllViews)
            {
                collector = new FilteredElementCollector(doc);
            }
            else
            {
                collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
            }
            ElementCategoryFilter pipeFilter = new ElementCategoryFilter(BuiltInCategory.OST_PipeCurves);
            ElementCategoryFilter ductFilter = new ElementCategoryFilter(BuiltInCategory.OST_DuctCurves);
            ElementCategoryFilter cableTrayFilter = new ElementCategoryFilter(BuiltInCategory.OST_CableTray);
            ElementCategoryFilter conduitFilter = new ElementCategoryFilter(BuiltInCategory.OST_Conduit);
            LogicalOrFilter orFilter = new LogicalOrFilter(new List<ElementFilter> { pipeFilter, ductFilter, cableTrayFilter, conduitFilter });
            return collector.WherePasses(orFilter).WhereElementIsNotElementType().ToElements().ToList();
        }

        /// <summary>
        /// Same collection for walls, floors, ceilings and levels, the structure that dimension
        /// chains end on.
        /// </summary>
        private List<Element> GetStructureElems(Document doc, bool bAllViews)
        {
            FilteredElementCollector collector;
            if (bAllViews)
            {
                collector = new FilteredElementCollector(doc);
            }
            else
            {
                collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
            }
            ElementCategoryFilter wallFilter = new ElementCategoryFilter(BuiltInCategory.OST_Walls);
            ElementCategoryFilter floorFilter = new ElementCategoryFilter(BuiltInCategory.OST_Floors);
            ElementCategoryFilter ceilingFilter = new ElementCategoryFilter(BuiltInCategory.OST_Ceilings);
            ElementCategoryFilter levelFilter = new ElementCategoryFilter(BuiltInCategory.OST_Levels);
            LogicalOrFilter orFilter = new LogicalOrFilter(new List<ElementFilter> { wallFilter, floorFilter, ceilingFilter, levelFilter });
            return collector.WherePasses(orFilter).WhereElementIsNotElementType().ToElements().ToList();
        }

        /// <summary>
        /// Maps each element to the point GetDLineP derives from an unbound axis through the view
        /// origin along the right direction and the element's end points; for a linked element the
        /// point is moved into link coordinates. An element listed twice makes Dictionary.Add
        /// throw.
        /// </summary>
        private Dictionary<Element, XYZ> GetElemLocProj(Document doc, List<Element> eles)
        {
            Dictionary<Element, XYZ> dictEleTest = new Dictionary<Element, XYZ>();
            WelviVio.Revit.ObmeMex xaxis = new WelviVio.Revit.ObmeMex(doc.ActiveView.Origin, doc.ActiveView.Origin + doc.ActiveView.RightDirection);
            xaxis.MakeUnBound();
            foreach (Element ele in eles)
            {
                var v1 = ((LocationCurve)(ele.Location)).Curve.GetEndPoint(0);
                var v2 = ((LocationCurve)(ele.Location)).Curve.GetEndPoint(1);
                //3D坐标点映射到2D坐标
                XYZ temppoint = BradaDor.GetDLineP(xaxis.StartPoint, xaxis.EndPoint, v1, v2);
             
                if (ele.Document.IsLinked)
                {
                    XYZ updoc = RevitUtility.GetLinkedDocument(doc, ele.Id).GetPointInLinkDocument(temppoint);
                    dictEleTest.Add(ele, updoc);
                }
                else
                {
                    dictEleTest.Add(ele, temppoint);
                }
            }
            return dictEleTest;
        }

        /// <summary>
        /// Same computation as GetElemLocProj, used where only point identity matters for duplicate
        /// removal.
        /// </summary>
        private Dictionary<Element, XYZ> GetElemLoc(Document doc, List<Element> eles)
        {
            Dictionary<Element, XYZ> dictEleLoc = new Dictionary<Element, XYZ>();
            WelviVio.Revit.ObmeMex xaxis = new WelviVio.Revit.ObmeMex(doc.ActiveView.Origin, doc.ActiveView.Origin + doc.ActiveView.RightDirection);
            xaxis.MakeUnBound();
            foreach (Element ele in eles)
            {
                XYZ temppoint = BradaDor.GetDLineP(xaxis.StartPoint, xaxis.EndPoint, ((LocationCurve)(ele.Location)).Curve.GetEndPoint(0), ((LocationCurve)(ele.Location)).Curve.GetEndPoint(1));
                if (ele.Document.IsLinked)
                {
                    dictEleLoc.Add(ele, RevitUtility.GetLinkedDocument(doc, ele.Id).GetPointInLinkDocument(temppoint));
                }
                else
                {
                    dictEleLoc.Add(ele, temppoint);
                }
            }
            return dictEleLoc;
        }

        /// <summary>
        /// Gives each point a horizontal measure. First each point's distance from a vertical line
        /// through the view origin is taken and the largest is found; every point is then measured
        /// again against a vertical line shifted that far along −RightDirection. The result keeps
        /// the input order; empty input makes ElementAt throw.
        /// </summary>
        private Dictionary<Element, double> GetElemSPLine(Document doc, Dictionary<Element, XYZ> eles)
        {
            Dictionary<Element, double> dectT = new Dictionary<Element, double>();
            Dictionary<Element, double> dectTEch = new Dictionary<Element, double>();
            WelviVio.Revit.ObmeMex yaxis = new WelviVio.Revit.ObmeMex(doc.ActiveView.Origin, doc.ActiveView.Origin + doc.ActiveView.UpDirection);
            yaxis.MakeUnBound();
            double tempdx;
            foreach (var e in eles)
            {
                tempdx = yaxis.GetDistance(e.Value);
                dectTEch.Add(e.Key, tempdx);

            }
            dectTEch = dectTEch.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
            var sec = dectTEch.ElementAt(0);
            XYZ down = doc.ActiveView.Origin - doc.ActiveView.RightDirection * sec.Value;
            XYZ Yaxis_up1 = doc.ActiveView.Origin - doc.ActiveView.RightDirection * sec.Value + doc.ActiveView.UpDirection;
            WelviVio.Revit.ObmeMex results = new WelviVio.Revit.ObmeMex(down, Yaxis_up1);
            results.MakeUnBound();
            foreach (var e in eles)
            {
                tempdx = results.GetDistance(e.Value);
                dectT.Add(e.Key, tempdx);

            }
            return dectT;
        }

        /// <summary>
        /// Splits the measures at the midpoint of their range. Values 1, 2, 4 and 5 give a midpoint
        /// of 3, so pipedic1 is {1, 2} in ascending order and pipedic2 is {5, 4} in descending
        /// order. Values exactly on the midpoint join the smaller group, or pipedic2 on a tie: with
        /// 1, 3 and 5 the groups {1} and {5} tie, so 3 goes into pipedic2. Empty input makes Min
        /// throw.
        /// </summary>
        private static void getPipeSPLine(Dictionary<Element, double> eles, out Dictionary<Element, double> pipedic1, out Dictionary<Element, double> pipedic2)
        {
            double minpipe = eles.Min(p => p.Value);
            double maxpipe = eles.Max(p => p.Value);

            double tempdx = (maxpipe + minpipe) / 2;

            Dictionary<Element, double> dictEleTest = new Dictionary<Element, double>();
            Dictionary<Element, double> dictEleTest1 = new Dictionary<Element, double>();

            foreach (var e in eles)
            {
                if (e.Value > tempdx)
                    dictEleTest.Add(e.Key, e.Value);
                else if (e.Value < tempdx)
                    dictEleTest1.Add(e.Key, e.Value);

            }
            if (eles.Count > 0)
            {
                if (dictEleTest1.Count < dictEleTest.Count)
                {
                    foreach (var e in eles)
                    {
                        if (e.Value == tempdx)
                            dictEleTest1.Add(e.Key, e.Value);
                    }
                }
                else
                {
                    foreach (var e in eles)
                    {
                        if (e.Value == tempdx)
                            dictEleTest.Add(e.Key, e.Value);
                    }
                }
            }
            pipedic1 = dictEleTest1.OrderBy(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
            pipedic2 = dictEleTest.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// Returns the point with the lowest Z, the first one on ties, or null for an empty
        /// dictionary.
        /// </summary>
        private XYZ GetMinXYZ(Document doc, Dictionary<Element, XYZ> dictPointtemp)
        {
            XYZ XYZTemp = null;
            foreach (var kv in dictPointtemp)
            {
                if (XYZTemp == null)
                {
                    XYZTemp = kv.Value;
                }
                if (XYZTemp.Z > kv.Value.Z)
                {
                    XYZTemp = kv.Value;
                }
            }
            return XYZTemp;
        }

        /// <summary>
        /// Finds, among horizontal walls, the face point farthest towards −RightDirection and the
        /// one farthest towards +RightDirection: a later point replaces the current one when it
        /// lies within 90° of that direction from it. When the wall point lies beyond the existing
        /// extreme point on its side, it replaces it and the matching flag is set; bftX then widens
        /// the left size column gap and blast the right system column gap.
        /// </summary>
        private void OperateWallConsider(ElementSort eleSort, List<Wall> wallHori, ref XYZ ptCenterX1, ref XYZ ptCenterY1, ref bool bftX, ref bool blast)
        {
            XYZ ptCenterXtemp = null;
            XYZ ptCenterYtemp = null;

            foreach (var ele in wallHori)
            {
                XYZ ptTe = eleSort.GetFacePoint(ele, -m_document.ActiveView.RightDirection);
                if (ptTe == null)
                    continue;
                if (ptCenterYtemp == null)
                    ptCenterYtemp = ptTe;
                else
                {
                    if (ptTe.Subtract(ptCenterYtemp).Normalize().AngleTo(-m_document.ActiveView.RightDirection) <= Math.PI / 2)
                        ptCenterYtemp = ptTe;

                }
            }
            foreach (var ele in wallHori)
            {
                XYZ ptTe = eleSort.GetFacePoint(ele, m_document.ActiveView.RightDirection);
                if (ptTe == null)
                    continue;
                if (ptCenterXtemp == null)
                    ptCenterXtemp = ptTe;
                else
                {
                    if (ptTe.Subtract(ptCenterXtemp).Normalize().AngleTo(m_document.ActiveView.RightDirection) <= Math.PI / 2)
                        ptCenterXtemp = ptTe;
                }
            }
            if (ptCenterYtemp != null && (ptCenterYtemp.Subtract(ptCenterY1).Normalize().AngleTo(-m_document.ActiveView.RightDirection) <= Math.PI / 2))
            {
                ptCenterY1 = ptCenterYtemp;
                bftX = true;
            }
            if (ptCenterXtemp != null && (ptCenterXtemp.Subtract(ptCenterX1).AngleTo(m_document.ActiveView.RightDirection) <= Math.PI / 2))
            {
                ptCenterX1 = ptCenterXtemp;
                blast = true;
            }
        }

        /// <summary>
        /// Lays out the size column. The size text of each element is measured with a temporary
        /// note inside sub-transactions, and widths are sorted widest first. On the left side every
        /// entry starts at a shared left edge and ptEnd is that edge; on the right side the column
        /// starts 100 mm past ptBase and every entry is placed at its far edge, which is also
        /// ptEnd. Each result keeps the element's own Z, and the results come back widest first.
        /// </summary>
        private Dictionary<Element, XYZ> GetSizeTextPos(Document doc, XYZ ptBase, Dictionary<Element, XYZ> dictElePos, TextNoteType txttype, bool bUp, out XYZ ptEnd, bool bWall, double dTextHeight)
        {
            string editor;
            string design;
            Dictionary<Element, double> dictWidth = new Dictionary<Element, double>();
            Dictionary<Element, XYZ> dictResult = new Dictionary<Element, XYZ>();
            XYZ ptStart = new XYZ();
            foreach (var kv in dictElePos)
            {
                XYZ ptText = new XYZ(ptBase.X, ptBase.Y, kv.Value.Z);
                GetElemNum(kv.Key, out editor, out design);
                TextNote txt;
                using (SubTransaction transaction = new SubTransaction(doc))
                {
                    transaction.Start();
                    txt = UnifiedModified.HYCreatTextNote(doc, design, ptText + GetNotOffsetXYZ(), txttype);
                    transaction.Commit();
                }
                doc.Regenerate();
                if (txt != null)
                {
                    using (SubTransaction transaction = new SubTransaction(doc))
                    {
                        double width = UnifiedModified.GetTextNoteWidth(m_document, txt);
                        // From version 2016 the width is divided by the view scale, earlier by
                        // scale / 100.
                        double widthScale = Convert.ToInt32(m_strRevitVersionNumber) >= 2016 ? width / m_document.ActiveView.Scale : width / (m_document.ActiveView.Scale / 100d);
                        dictWidth.Add(kv.Key, widthScale);
                        transaction.Start();
                        doc.Delete(txt.Id);
                        transaction.Commit();
                    }
                }
            }
            dictWidth = dictWidth.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
            double tempValueTag = 50;
            // The integer value of a view parameter multiplies the widths; as tempValueTag / 50 ×
            // 50 cancels, the factor is that value times the width. With value 100 and a widest
            // text of 0.01 ft, the column spans 1 ft beyond its 100 mm gap.
            double dDetailLevel = doc.ActiveView.GetParameter((BuiltInParameter)(-1005150)).AsInteger();
            double dMaxWidth = dictWidth.FirstOrDefault().Value;
            if (bUp)
            {
                ptStart = ptBase - (100 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
                ptEnd = ptStart;
            }
            else
            {
                ptStart = ptBase + 100 / 304.8 * doc.ActiveView.RightDirection;
                ptEnd = ptStart + dDetailLevel / tempValueTag * 50 * dMaxWidth * doc.ActiveView.RightDirection;
            }
            foreach (var kvWidth in dictWidth)
            {
                foreach (var kv in dictElePos)
                {
                    if (kvWidth.Key == kv.Key)
                    {
                        if (bUp)
                        {
                            dictResult.Add(kv.Key, new XYZ(ptStart.X, ptStart.Y, kv.Value.Z));
                        }
                        else
                        {
                            dictResult.Add(kv.Key, new XYZ(ptEnd.X, ptEnd.Y, kv.Value.Z));
                        }
                        break;
                    }
                }
            }
            return dictResult;
        }

        /// <summary>
        /// Lays out the elevation column on the right. Elements without elevation text are skipped,
        /// so with the elevation option off the result is empty and the caller falls back to the
        /// size positions. In line-end mode the right side starts 150 mm past ptBase; otherwise the
        /// gap is textHeight² × 150 mm, so a height of 3.5 gives 1837.5 mm, about 6.03 ft. On the
        /// left side the bWall choice uses textHeight × 100 mm, 350 mm for 3.5, instead.
        /// </summary>
        private Dictionary<Element, XYZ> GetLevelTextPosEnd(Document doc, XYZ ptBase, Dictionary<Element, XYZ> dictElePos, TextNoteType txttype, bool bUp, out XYZ ptEnd, bool bWall, double dTextHeight, FormPipeSection pipesectionform)
        {
            string strLevel = "";
            Dictionary<Element, double> dictWidth = new Dictionary<Element, double>();
            Dictionary<Element, XYZ> dictResult = new Dictionary<Element, XYZ>();
            XYZ ptStart = new XYZ();
            foreach (var kv in dictElePos)
            {
                XYZ ptText = new XYZ(ptBase.X, ptBase.Y, kv.Value.Z);
                strLevel = GetLevelText(kv.Key, pipesectionform);
                if (string.IsNullOrEmpty(strLevel))
                    continue;
                TextNote txt;
                using (SubTransaction transaction = new SubTransaction(doc))
                {
                    transaction.Start();
                    txt = UnifiedModified.HYCreatTextNote(doc, strLevel, ptText + GetNotOffsetXYZ(), txttype);
                    transaction.Commit();
                }
                doc.Regenerate();
                if (txt != null)
                {
                    using (SubTransaction transaction = new SubTransaction(doc))
                    {
                        double width = UnifiedModified.GetTextNoteWidth(m_document, txt);
                        double widthScale = Convert.ToInt32(m_strRevitVersionNumber) >= 2016 ? width / m_document.ActiveView.Scale : width / (m_document.ActiveView.Scale / 100d);
                        dictWidth.Add(kv.Key, widthScale);
                        transaction.Start();
                        doc.Delete(txt.Id);
                        transaction.Commit();
                    }
                }
            }
            dictWidth = dictWidth.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
            double tempValueTag = 50;
            double dDetailLevel = doc.ActiveView.GetParameter((BuiltInParameter)(-1005150)).AsInteger();
            double dMaxWidth = dictWidth.FirstOrDefault().Value;
            if (pipesectionform.rdoLineEnd.Checked)
            {
                if (bUp)
                {
                    ptStart = ptBase - dDetailLevel / tempValueTag * 50 * dMaxWidth * doc.ActiveView.RightDirection;
                    ptEnd = ptStart;
                }
                else
                {
                    ptStart = ptBase + 150 / 304.8 * doc.ActiveView.RightDirection;
                    ptEnd = ptStart + dDetailLevel / tempValueTag * 50 * dMaxWidth * doc.ActiveView.RightDirection;
                }
            }
            else if (bUp)
            {
                if (bWall)
                {
                    ptStart = ptBase - (dTextHeight * 100 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
                }
                else
                {
                    ptStart = ptBase - (dTextHeight * dTextHeight * 150 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
                }
                ptEnd = ptStart;
            }
            else
            {
                ptStart = ptBase + dTextHeight * dTextHeight * 150 / 304.8 * doc.ActiveView.RightDirection;
                ptEnd = ptStart + dDetailLevel / tempValueTag * 50 * dMaxWidth * doc.ActiveView.RightDirection;
            }
            foreach (var kvWidth in dictWidth)
            {
                foreach (var kv in dictElePos)
                {
                    if (kvWidth.Key == kv.Key)
                    {
                        strLevel = GetLevelText(kv.Key, pipesectionform);
                        if (!string.IsNullOrEmpty(strLevel))
                        {
                            if (bUp)
                            {
                                dictResult.Add(kv.Key, new XYZ(ptStart.X, ptStart.Y, kv.Value.Z));
                            }
                            else
                            {
                                dictResult.Add(kv.Key, new XYZ(ptEnd.X, ptEnd.Y, kv.Value.Z));
                            }
                            break;
                        }
                    }
                }
            }
            return dictResult;
        }

        /// <summary>
        /// Lays out the system column from each element's system text, measured the same way. ptEnd
        /// lies 100 mm plus the widest width out, or 500 mm on the right side when no wall flag is
        /// set. Right-side entries are stored at start + 50 × own width; the start already includes
        /// the parameter value × (widest − own), so with a value of 50 every entry lands on one
        /// shared far edge.
        /// </summary>
        private Dictionary<Element, XYZ> GetSystemTextPos(Document doc, XYZ ptBase, Dictionary<Element, XYZ> dictElePos, TextNoteType txttype, bool bUp, out XYZ ptEnd, bool bWall, double dTextHeight, FormPipeSection pipesectionform)
        {
            string editor;
            string design;
            Dictionary<Element, double> dictWidth = new Dictionary<Element, double>();
            Dictionary<Element, XYZ> dictResult = new Dictionary<Element, XYZ>();
            XYZ ptStart = new XYZ();
            foreach (var kv in dictElePos)
            {
                XYZ ptText = new XYZ(ptBase.X, ptBase.Y, kv.Value.Z);
                GetElemNum(kv.Key, out editor, out design);
                TextNote txt;
                using (SubTransaction transaction = new SubTransaction(doc))
                {
                    transaction.Start();
                    txt = UnifiedModified.HYCreatTextNote(doc, editor, ptText + GetNotOffsetXYZ(), txttype);
                    transaction.Commit();
                }
                doc.Regenerate();
                if (txt != null)
                {
                    using (SubTransaction transaction = new SubTransaction(doc))
                    {
                        double width = UnifiedModified.GetTextNoteWidth(m_document, txt);
                        double widthScale = Convert.ToInt32(m_strRevitVersionNumber) >= 2016 ? width / m_document.ActiveView.Scale : width / (m_document.ActiveView.Scale / 100d);
                        dictWidth.Add(kv.Key, widthScale);
                        transaction.Start();
                        doc.Delete(txt.Id);
                        transaction.Commit();
                    }
                }
            }
            dictWidth = dictWidth.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
            double tempValueTag = 50;
            double dDetailLevel = doc.ActiveView.GetParameter((BuiltInParameter)(-1005150)).AsInteger();
            double dMaxWidth = dictWidth.FirstOrDefault().Value;
            if (bUp)
            {
                ptEnd = ptBase - (100 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
            }
            else if (bWall)
            {
                ptEnd = ptBase + (100 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
            }
            else
            {
                ptEnd = ptBase + (500 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
            }
            foreach (var kvWidth in dictWidth)
            {
                if (pipesectionform.rdoLineEnd.Checked)
                {
                    if (bUp)
                    {
                        ptStart = ptBase - dDetailLevel / tempValueTag * 50 * dMaxWidth * doc.ActiveView.RightDirection;
                    }
                    else
                    {
                        ptStart = ptBase + dDetailLevel / tempValueTag * 50 * (dMaxWidth - kvWidth.Value) * doc.ActiveView.RightDirection;
                    }
                }
                else if (bUp)
                {
                    // Outside line-end mode the left side leaves a gap of textHeight² × 150 mm; on
                    // the right the wall flag shrinks it to textHeight × 100 mm.
                    ptStart = ptBase - (dTextHeight * dTextHeight * 150 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
                }
                else if (bWall)
                {
                    ptStart = ptBase + (dTextHeight * 100 / 304.8 + dDetailLevel / tempValueTag * 50 * (dMaxWidth - kvWidth.Value)) * doc.ActiveView.RightDirection;
                }
                else
                {
                    ptStart = ptBase + (dTextHeight * dTextHeight * 150 / 304.8 + dDetailLevel / tempValueTag * 50 * (dMaxWidth - kvWidth.Value)) * doc.ActiveView.RightDirection;
                }
                foreach (var kv in dictElePos)
                {
                    if (kvWidth.Key == kv.Key)
                    {
                        XYZ ptText = new XYZ(ptStart.X, ptStart.Y, kv.Value.Z);
                        if (bUp)
                        {
                            dictResult.Add(kvWidth.Key, ptText);
                        }
                        else
                        {
                            dictResult.Add(kvWidth.Key, ptText + 50 * kvWidth.Value * doc.ActiveView.RightDirection);
                        }
                        break;
                    }
                }
            }
            return dictResult;
        }

        /// <summary>
        /// Lays out the elevation column on the left. ptEnd lies 500 mm plus the widest width
        /// beyond ptBase on the left side, or 100 mm on the right. Left entries start at ptBase −
        /// (500 mm + value × own width), so every text ends 500 mm from ptBase; right entries are
        /// offset by the width difference and stored at their far edge like the system column.
        /// Elements with no elevation text get no entry.
        /// </summary>
        private Dictionary<Element, XYZ> GetLevelTextPos(Document doc, XYZ ptBase, Dictionary<Element, XYZ> dictElePos, TextNoteType txttype, bool bUp, out XYZ ptEnd, bool bWall, FormPipeSection pipesectionform)
        {
            string strLevel = "";
            Dictionary<Element, double> dictWidth = new Dictionary<Element, double>();
            Dictionary<Element, XYZ> dictResult = new Dictionary<Element, XYZ>();
            XYZ ptStart = new XYZ();
            foreach (var kv in dictElePos)
            {
                XYZ ptText = new XYZ(ptBase.X, ptBase.Y, kv.Value.Z);
                strLevel = GetLevelText(kv.Key, pipesectionform);
                if (string.IsNullOrEmpty(strLevel))
                    continue;
                TextNote txt;
                using (SubTransaction transaction = new SubTransaction(doc))
                {
                    transaction.Start();
                    txt = UnifiedModified.HYCreatTextNote(doc, strLevel, ptText + GetNotOffsetXYZ(), txttype);
                    transaction.Commit();
                }
                doc.Regenerate();
                if (txt != null)
                {
                    using (SubTransaction transaction = new SubTransaction(doc))
                    {
                        double width = UnifiedModified.GetTextNoteWidth(m_document, txt);
                        double widthScale = Convert.ToInt32(m_strRevitVersionNumber) >= 2016 ? width / m_document.ActiveView.Scale : width / (m_document.ActiveView.Scale / 100d);
                        dictWidth.Add(kv.Key, widthScale);
                        transaction.Start();
                        doc.Delete(txt.Id);
                        transaction.Commit();
                    }
                }
            }
            dictWidth = dictWidth.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
            double tempValueTag = 50;
            double dDetailLevel = doc.ActiveView.GetParameter((BuiltInParameter)(-1005150)).AsInteger();
            double dMaxWidth = dictWidth.FirstOrDefault().Value;
            if (bUp)
            {
                ptEnd = ptBase - (500 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
            }
            else
            {
                ptEnd = ptBase + (100 / 304.8 + dDetailLevel / tempValueTag * 50 * dMaxWidth) * doc.ActiveView.RightDirection;
            }
            foreach (var kvWidth in dictWidth)
            {
                if (bUp)
                {
                    ptStart = ptBase - (500 / 304.8 + dDetailLevel / tempValueTag * 50 * kvWidth.Value) * doc.ActiveView.RightDirection;
                }
                else
                {
                    ptStart = ptBase + (100 / 304.8 + dDetailLevel / tempValueTag * 50 * (dMaxWidth - kvWidth.Value)) * doc.ActiveView.RightDirection;
                }
                foreach (var kv in dictElePos)
                {
                    if (kvWidth.Key == kv.Key)
                    {
                        XYZ ptText = new XYZ(ptStart.X, ptStart.Y, kv.Value.Z);
                        strLevel = GetLevelText(kvWidth.Key, pipesectionform);
                        if (!string.IsNullOrEmpty(strLevel))
                        {
                            if (bUp)
                            {
                                dictResult.Add(kvWidth.Key, ptText);
                            }
                            else
                            {
                                dictResult.Add(kvWidth.Key, ptText + 50 * kvWidth.Value * doc.ActiveView.RightDirection);
                            }
                            break;
                        }
                    }
                }
            }
            return dictResult;
        }

        /// <summary>
        /// Gives each element its tag row, in the order of dictEleSort: the point is moved down by
        /// its height above the lowest point, then by one step plus one step per earlier row. A
        /// step is the parameter value / 50 × textHeight × 100 / 304.8; a height of 3.5 and a value
        /// of 50 make 1.148 ft, so rows sit 1.148, 2.297 ft and so on below the lowest point when
        /// the view's up direction is world Z.
        /// </summary>
        private Dictionary<Element, XYZ> GetTagStartPos(Document doc, XYZ ptLowest, Dictionary<Element, XYZ> dictElePos, Dictionary<Element, double> dictEleSort, double dTextHeight)
        {
            Dictionary<Element, XYZ> dictResult = new Dictionary<Element, XYZ>();
            double tempValueTag = 50;
            double dDetailLevel = doc.ActiveView.GetParameter((BuiltInParameter)(-1005150)).AsInteger();
            int index = 0;
            foreach (var kvSort in dictEleSort)
            {
                foreach (var kvPos in dictElePos)
                {
                    if (kvSort.Key == kvPos.Key)
                    {
                        XYZ pt = kvPos.Value;
                        XYZ ptNew = pt - doc.ActiveView.UpDirection * (index * (dTextHeight * 100 / 304.8) * (dDetailLevel / tempValueTag) + dDetailLevel / tempValueTag * dTextHeight * 100 / 304.8 + pt.Z - ptLowest.Z);
                        dictResult.Add(kvSort.Key, ptNew);
                        index++;
                        break;
                    }
                }
            }
            return dictResult;
        }

        /// <summary>
        /// Draws a detail line in the "工业标注线" style between the start and end points of each
        /// element found in both dictionaries; a line that cannot be created is skipped.
        /// </summary>
        private void DrawLineBetweenXYZ(Document doc, Dictionary<Element, XYZ> dictStart, Dictionary<Element, XYZ> dictEnd)
        {
            foreach (var kvStart in dictStart)
            {
                foreach (var kvEnd in dictEnd)
                {
                    if (kvStart.Key == kvEnd.Key)
                    {
                        using (SubTransaction transaction = new SubTransaction(doc))
                        {
                            transaction.Start();
                            try
                            {
                                var dc = doc.Create.NewDetailCurve(doc.ActiveView, Line.CreateBound(kvStart.Value, kvEnd.Value));
                                ((CurveElement)dc).LineStyle = m_document.GetElement(DefinitionLineType.ReturnLineStyleId(m_document, dc, "工业标注线"));
                            }
                            catch (Exception)
                            {
                            }
                            transaction.Commit();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Produces the two text parts of a tag. editor is a number or name (pipes, ducts and
        /// conduits get "L" appended when it has none; cable trays use the element's own name), and
        /// design is the size text with 'm' characters trimmed from its ends, so "100 mm" becomes
        /// "/100 " for a pipe. When a conduit's value is null, editor falls back to another
        /// built-in parameter's value.
        /// </summary>
        private void GetElemNum(Element e, out string editor, out string design)
        {
            var num = string.Empty;
            var editorString = string.Empty;
            var sep = new char[] { 'm' };
            if (e is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                num = e.GetParameter((BuiltInParameter)(-1140334)).AsValueString().Trim();
                if (!num.Contains("L"))
                    num += "L";
                editorString += "/" + e.GetParameter((BuiltInParameter)(-1140225)).AsValueString().Trim().Trim(sep);
            }
            else if (e is Autodesk.Revit.DB.Electrical.CableTray)
            {
                num = (e as Autodesk.Revit.DB.Electrical.CableTray).GetParameter((BuiltInParameter)(-1002052)).Element.Name;
                editorString += e.GetParameter((BuiltInParameter)(-1140122)).AsValueString().Trim(sep).Trim();
                editorString += "/" + e.GetParameter((BuiltInParameter)(-1140121)).AsValueString().Trim(sep);
            }
            else if (e is Autodesk.Revit.DB.Mechanical.Duct)
            {
                num = e.GetParameter((BuiltInParameter)(-1140333)).AsValueString().Trim();
                if (!num.Contains("L"))
                    num += "L";
                Autodesk.Revit.DB.Parameter para = e.GetParameter((BuiltInParameter)(-1114101));
                Autodesk.Revit.DB.Parameter para1 = e.GetParameter((BuiltInParameter)(-1114103));
                // A duct reports two values joined by "/" when the first parameter exists,
                // otherwise a single value with a leading "/".
                if (para != null)
                {
                    editorString += para.AsValueString().Trim(sep).Trim();
                    editorString += "/" + e.GetParameter((BuiltInParameter)(-1114102)).AsValueString().Trim(sep).Trim();
                }
                else if (para1 != null)
                {
                    editorString += "/" + para1.AsValueString().Trim().Trim(sep);
                }
            }
            else if (e is Autodesk.Revit.DB.Electrical.Conduit)
            {
                num = e.GetParameter((BuiltInParameter)(-1140128)).AsString();
                num = num == null ? num : num.ToString();
                if (num != null && !(num.Contains("L")))
                    num += "L";
                editorString += "/" + e.GetParameter((BuiltInParameter)(-1140123)).AsValueString().Trim().Trim(sep);
            }
            editor=num == null ? e.GetParameter((BuiltInParameter)(-1140362)).AsValueString() : num;
            design = editorString;
        }

        /// <summary>
        /// Returns the elevation text shown in a tag, empty unless the BeOffset setting is on. For
        /// a pipe the offset plus or minus half the diameter gives top or bottom: offset 10 ft and
        /// diameter 0.5 ft give 10.25 or 9.75 ft. Ducts and cable trays read a named top or bottom
        /// parameter and otherwise keep the offset parameter; conduits get no text.
        /// </summary>
        private string GetLevelText(Element e, FormPipeSection form)
        {
            string strLevel = "";
            if (!tubeSynthesize.BeOffset)
            {
                return strLevel;
            }
            Parameter para = e.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM);
            if (e is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                double dOffset = para.AsDouble();
                Parameter paraDiameter = e.GetParameters(ResourceStrings.StringLookup.eCLVzwms7H(9342)).FirstOrDefault();
                double dTop = dOffset + paraDiameter.AsDouble() / 2;
                double dBottom = dOffset - paraDiameter.AsDouble() / 2;
                if (form.cmbPipeLevelDatum.Text.Contains("管顶"))
                {
                    strLevel = FormatLevelText(dTop);
                }
                else if (form.cmbPipeLevelDatum.Text.Contains("管底"))
                {
                    strLevel = FormatLevelText(dBottom);
                }
                else if (form.cmbPipeLevelDatum.Text.Contains(ResourceStrings.StringLookup.eCLVzwms7H(2326)))
                {
                    strLevel = FormatLevelText(dOffset);
                }
            }
            else if (e is Autodesk.Revit.DB.Mechanical.Duct)
            {
                if (form.cmbDuctLevelDatum.Text.Contains("管顶"))
                {
                    para = e.GetParameters("管顶标高").FirstOrDefault();
                }
                else if (form.cmbDuctLevelDatum.Text.Contains("管底"))
                {
                    para = e.GetParameters("管底标高").FirstOrDefault();
                }
            }
            else if (e is Autodesk.Revit.DB.Electrical.CableTray)
            {
                if (form.cmbCableTrayLevelDatum.Text.Contains("管顶"))
                {
                    para = e.GetParameters("管顶标高").FirstOrDefault();
                }
                else if (form.cmbCableTrayLevelDatum.Text.Contains("管底"))
                {
                    para = e.GetParameters("管底标高").FirstOrDefault();
                }
            }
            if (e is Autodesk.Revit.DB.Mechanical.Duct || e is Autodesk.Revit.DB.Electrical.CableTray)
            {
                if (para != null && para.HasValue)
                {
                    strLevel = FormatLevelText(para.AsDouble());
                }
            }
            return strLevel;
        }

        /// <summary>
        /// Converts feet to metres with three decimals, 10.25 ft giving "3.124", and prefixes one
        /// of three looked-up strings chosen by whether the value is above zero, equal to zero or
        /// below it; a negative value keeps its own minus sign after the prefix.
        /// </summary>
        private string FormatLevelText(double dValue)
        {
            string strValue = (dValue * 0.3048).ToString("0.000");
            if (Transfer.Utils.Geometry.LessThan(0d, dValue))
            {
                return ResourceStrings.StringLookup.eCLVzwms7H(9350) + strValue;
            }
            if (Transfer.Utils.Geometry.IsEqual(dValue, 0d))
            {
                return ResourceStrings.StringLookup.eCLVzwms7H(9358) + strValue;
            }
            return ResourceStrings.StringLookup.eCLVzwms7H(3246) + strValue;
        }

        /// <summary>
        /// 取得管道的标高
        /// </summary>
        /// <param name="e"></param>
        /// <param name="form"></param>
        private void SetTagParameters(Element e, FormPipeSection form)
        {
            try
            {
                double dLevel = 0d;
                if (e is Autodesk.Revit.DB.Plumbing.Pipe)
                {
                    double num2 = 0d;
                    double num3 = 0d;
                    double num4 = 0d;
                    Parameter parameter = e.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                    if (parameter != null)
                    {
                        num4 = parameter.AsDouble();
                    }
                    parameter = e.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                    // dLevel stays in feet for the centre datum but becomes metres for top and
                    // bottom; only its sign is used below, and both units share it.
                    dLevel = parameter.AsDouble();
                    if (parameter != null)
                    {
                        num2 = Transfer.Utils.Common.FeetToMM(parameter.AsDouble() + (num4 / 2.0)) / 1000.0;
                        num3 = Transfer.Utils.Common.FeetToMM(parameter.AsDouble() - (num4 / 2.0)) / 1000.0;
                        string strTop = num2.ToString("0.000");
                        string strBottom = num3.ToString("0.000");
                        Guid guidTop = new Guid("e772a4b4-57c3-40b2-bed2-301fc73a37ae");
                        parameter = e.get_Parameter(guidTop);
                        if (parameter != null)
                        {
                            parameter.Set(strTop);
                        }
                        Guid guidBottom = new Guid("9af7a0fb-7657-4e89-92e7-45d762491ad7");
                        parameter = e.get_Parameter(guidBottom);
                        if (parameter != null)
                        {
                            parameter.Set(strBottom);
                        }
                    }
                    var strPrefixValue = GetPipePrefix(e as Autodesk.Revit.DB.Plumbing.Pipe);
                    Guid guidPrefix = new Guid("158ce8b3-e69b-48ad-8617-da37f229fabd");
                    parameter = e.get_Parameter(guidPrefix);
                    if (parameter != null)
                    {
                        parameter.Set(strPrefixValue);
                    }
                    if (form.cmbPipeLevelDatum.Text.Contains("管顶"))
                    {
                        dLevel = num2;
                    }
                    else if (form.cmbPipeLevelDatum.Text.Contains("管底"))
                    {
                        dLevel = num3;
                    }
                }
                else if (e is Autodesk.Revit.DB.Mechanical.Duct)
                {
                    string strToo = new UserSetting().GetDuctMarkSetting().DuctPrefix;
                    Autodesk.Revit.DB.Parameter para0 = e.GetParameters("注释").FirstOrDefault();
                    if (para0 != null)
                    {
                        para0.Set(strToo);
                    }
                    if (form.cmbDuctLevelDatum.Text.Contains("管顶"))
                    {
                        Autodesk.Revit.DB.Parameter paraTop = e.GetParameters("管顶标高").FirstOrDefault();
                        if (paraTop != null)
                        {
                            dLevel = paraTop.AsDouble();
                        }
                    }
                    else if (form.cmbDuctLevelDatum.Text.Contains("管底"))
                    {
                        Autodesk.Revit.DB.Parameter para = e.GetParameters("管底标高").FirstOrDefault();
                        if (para != null)
                        {
                            dLevel = para.AsDouble();
                        }
                    }
                    else
                    {
                        Autodesk.Revit.DB.Parameter para = e.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM);
                        if (para != null)
                        {
                            dLevel = para.AsDouble();
                        }
                    }
                }
                else if (e is Autodesk.Revit.DB.Electrical.CableTray)
                {
                    string CableTrayPrefix = form.cmbCableTrayPrefix.Text;
                    Autodesk.Revit.DB.Parameter para0 = e.GetParameters("注释").FirstOrDefault();
                    if (para0 != null)
                    {
                        para0.Set(CableTrayPrefix);
                    }
                    if (form.cmbCableTrayLevelDatum.Text.Contains("管顶"))
                    {
                        Autodesk.Revit.DB.Parameter para = e.GetParameters("管顶标高").FirstOrDefault();
                        if (para != null)
                        {
                            dLevel = para.AsDouble();
                        }
                    }
                    else if (form.cmbCableTrayLevelDatum.Text.Contains("管底"))
                    {
                        Autodesk.Revit.DB.Parameter para = e.GetParameters("管底标高").FirstOrDefault();
                        if (para != null)
                        {
                            dLevel = para.AsDouble();
                        }
                    }
                    else
                    {
                        Autodesk.Revit.DB.Parameter para = e.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM);
                        if (para != null)
                        {
                            dLevel = para.AsDouble();
                        }
                    }
                }
                Guid guidLevel = new Guid("d910c9f2-6192-4df0-88cd-8c69f19ac867");
                Autodesk.Revit.DB.Parameter para1 = e.get_Parameter(guidLevel);
                if (para1 != null)
                {
                    var strLevelPrefix = "";
                    // With the sign option on, a negative elevation gets "-" and zero gets "±";
                    // positive values get no sign.
                    if (form.chkLevelShow.Checked)
                    {
                        if (Transfer.Utils.Geometry.LessThan(dLevel, 0d))
                        {
                            strLevelPrefix = "-";
                        }
                        else if (Transfer.Utils.Geometry.IsEqual(dLevel, 0d))
                        {
                            strLevelPrefix = "±";
                        }
                    }
                    if (e is Autodesk.Revit.DB.Plumbing.Pipe)
                    {
                        if (form.cmbPipePrefix.Text == "--空--")
                        {
                            para1.Set("");
                        }
                        else
                        {
                            para1.Set(form.cmbPipePrefix.Text + strLevelPrefix);
                        }
                    }
                    else if (e is Autodesk.Revit.DB.Mechanical.Duct)
                    {
                        if (form.cmbDuctPrefix.Text == "--空--")
                        {
                            para1.Set("");
                        }
                        else
                        {
                            para1.Set(form.cmbDuctPrefix.Text + strLevelPrefix);
                        }
                    }
                    else if (e is Autodesk.Revit.DB.Electrical.CableTray)
                    {
                        if (form.cmbCableTrayPrefix.Text == "--空--")
                        {
                            para1.Set("");
                        }
                        else
                        {
                            para1.Set(form.cmbCableTrayPrefix.Text + strLevelPrefix);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns the prefix of the first configured entry whose material name appears in the
        /// pipe's type name, for example an entry "PVC" matching type "PVC pipe"; "--空--" when
        /// nothing matches.
        /// </summary>
        private string GetPipePrefix(Autodesk.Revit.DB.Plumbing.Pipe e)
        {
            UserSetting userSetting = new UserSetting();
            //获取当前管类型名称
            var config = userSetting.GetAllPrefixSetting();
            string PrefixValue = "--空--";
            string pipeTypeName = GetPipeTypeName(e);
            foreach (var v in config)
            {
                if (pipeTypeName.Contains(v.MaterialName))
                {
                    PrefixValue = v.PrefixValue;
                    break;
                }
            }
            return PrefixValue;
        }

        private string GetPipeTypeName(Autodesk.Revit.DB.Plumbing.Pipe e)
        {
            Document doc = e.Document;
            return e.PipeType.Name;
        }
    }
}
