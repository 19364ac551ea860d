/*
 * Collects equipment family instances from the host model and from each loaded link, and
 * classifies them by rules read from an XML configuration. The constructor captures the host
 * document and its link instances, then loads the rule list once. GetEquips later runs every rule
 * against the host first and then against each link. For each rule it gathers elements of the
 * rule's category inside a picked box, across the active level, or across the whole document. It
 * keeps only those whose family name matches the rule's pattern, and stores each match in the
 * caller's MEPData with its kind and the link instance it came from.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using WELVIVIO = WelviVio;
using LIB = WelviVio.LIB;
using SeltaZo.DataEnum;
using SeltaZo.Public;
using BraleTec.Public;
using BraleTec.ConfigForm;
using EquipRules;
using GeometryHelpers;
using OpeningUtilities;

namespace BraleTec.EquipCollector
{
    public class EquipMentCollector
    {
        /// <summary>
        /// Host document passed to the constructor; GetEquips searches it before any link.
        /// </summary>
        private Document m_doc;
        /// <summary>
        /// Rules loaded by ReadEquipXml; the list stays empty when the configuration file is
        /// missing, and GetEquips then adds nothing.
        /// </summary>
        private List<CategoryRule> m_listCategoryInfo;
        /// <summary>
        /// Link instances are captured once at construction, so links added to the model later are
        /// not searched by this object.
        /// </summary>
        private List<RevitLinkInstance> m_linkInsList;

        public EquipMentCollector(Document doc)
        {
            m_doc = doc;

            m_linkInsList = CommonInterface.GetLinkRevitIns(doc);

            m_listCategoryInfo = new List<CategoryRule>();

            // Runs after the list is created because it fills m_listCategoryInfo; its boolean
            // result is ignored.
            ReadEquipXml();
        }

        public void GetEquips(ref MEPData mepData, OpeningSelectForm openingSelectForm,
                              ExternalCommandData cmdData, PickedBox pickedBox)
        {
            // Host elements get a null link instance, which is how their binding data differs from
            // that of linked elements.
            GetCurFileEquips(ref mepData, m_doc, null, openingSelectForm, cmdData, pickedBox);

            foreach (RevitLinkInstance item in m_linkInsList)
            {
                Document linkDoc = item.GetLinkDocument();
                // GetLinkDocument gives null for an unloaded link, so such links are skipped
                // rather than searched.
                if (linkDoc == null)
                {
                    continue;
                }

                GetCurFileEquips(ref mepData, linkDoc, item, openingSelectForm, cmdData, pickedBox);
            }
        }

        private void GetCurFileEquips(ref MEPData mepData, Document doc, RevitLinkInstance linkInstance, OpeningSelectForm selectForm, ExternalCommandData cmdData, PickedBox pickedBox)
        {
            // This initial value is never kept as is: every element that gets past the switch sets
            // it, and unknown kinds skip the element.
            EEquipType equipType = EEquipType.eMechanicalEquipment;
            foreach (var item in m_listCategoryInfo)
            {
                string curElemDes = item.NamePattern;
                // Box and level modes need a vertical extent, while the whole-document mode
                // ignores it, so zero is passed there; the value depends only on the active view
                // but is recomputed for every rule.
                double span = (selectForm.IsSelectBox == true || selectForm.IsSelectLevel == true) ? GetLevelHeight(cmdData) : 0;
                var elemArray = GetElemArray(selectForm, cmdData, doc, item.Category, span, pickedBox);

                foreach (var item1 in elemArray)
                {
                    FamilyInstance fi = item1 as FamilyInstance;

                    if (fi != null)
                    {
                        string szFamilyName = GetFamilySymbolName(fi);
                        // Regex.IsMatch is unanchored, so a pattern matches anywhere in the family
                        // name unless it uses ^ or $; an invalid pattern throws ArgumentException
                        // here.
                        if (!Regex.IsMatch(szFamilyName, curElemDes))
                        {
                            continue;
                        }

                        // Kind strings are compared exactly and case-sensitively; three different
                        // kinds share the mechanical type, and any other kind drops the element.
                        switch (item.EquipKind)
                        {
                            case "electrical":
                                equipType = EEquipType.eElectricalEquipment;

                                break;
                            case "mechani":
                            case "plumbing":
                            case "heating":
                                equipType = EEquipType.eMechanicalEquipment;
                                break;

                            case "structfi":
                                equipType = EEquipType.eWaterCollectorEquipment;
                                break;
                            default:
                                continue;
                        }

                        // The stored link instance is null for host elements and the source link
                        // otherwise.
                        StructFiBindingData bindingData = new StructFiBindingData(equipType, linkInstance);
                        mepData.m_dictionaryEquip.Add(fi, bindingData);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the height from the active view's level to the next level up. Example: with
        /// elevations listed as 0, 10, 20 and the active level at 10, the index is 1 and the span
        /// is 20 − 10 = 10. The active elevation must appear in the list by exact double equality;
        /// when it is missing (index −1) or is the last entry (index 2 of 3 here), the fixed 13 is
        /// returned instead.
        /// </summary>
        private double GetLevelHeight(ExternalCommandData cmdData)
        {
            var floorHis =
                OpeningHelper.GetLevelElevations(cmdData.Application.ActiveUIDocument.Document);

            var curFloor =
                floorHis.IndexOf(cmdData.Application.ActiveUIDocument.Document.ActiveView.GenLevel.Elevation);

            double span = 0;
            if (curFloor >= 0 && curFloor < floorHis.Count - 1)
            {
                span = floorHis[curFloor + 1] - floorHis[curFloor];
            }
            else
            {
                span = 13;
            }

            return span;
        }

        private FilteredElementCollector GetFilterCollector(OpeningSelectForm selectForm, ExternalCommandData cmdData,
                                          Document doc, FilteredElementCollector collector, double span
                                          , PickedBox pickedBox)
        {
            if (selectForm.IsSelectBox == true)
            {
                var box = new BoundingBoxXYZ();
                box.Max = pickedBox.Max;
                box.Min = pickedBox.Min;

                double maxX = 0;
                double maxY = 0;
                double minX = 0;
                double minY = 0;
                GetMaxMinXY(box, ref maxX, ref maxY, ref minX, ref minY);

                box.Max = new XYZ(maxX, maxY, 0);
                box.Min = new XYZ(minX, minY, 0);

                collector = SolidHelper
                                  .FilterByIntersectingSolid(
                                       cmdData.Application
                                        .ActiveUIDocument
                                        .Document,
                                         SolidHelper
                                          .CreateRectangularExtrusion(
                                           cmdData.Application
                                            .ActiveUIDocument
                                            .Document,
                                           box, span,
                                           cmdData.Application
                                            .ActiveUIDocument
                                            .Document
                                            .ActiveView.GenLevel
                                            .Elevation),
                                         collector);
            }

            if (selectForm.IsSelectLevel == true)
            {
                var box = cmdData
                     .Application
                     .ActiveUIDocument
                     .Document
                     .ActiveView
                     .CropBox;

                double maxX = 1000000;
                double maxY = 1000000;
                double minX = -1000000;
                double minY = -1000000;

                box.Max = new XYZ(maxX, maxY, 0);
                box.Min = new XYZ(minX, minY, 0);

                collector = SolidHelper
                                  .FilterByIntersectingSolid(
                                       cmdData.Application
                                        .ActiveUIDocument
                                        .Document,
                                         SolidHelper
                                          .CreateRectangularExtrusion(
                                           cmdData.Application
                                            .ActiveUIDocument
                                            .Document,
                                           box, span,
                                           cmdData.Application
                                            .ActiveUIDocument
                                            .Document
                                            .ActiveView.GenLevel
                                            .Elevation),
                                         collector);
            }

            return collector;
        }

        /// <summary>
        /// Picks elements of one category in doc by the form's selection mode, and box mode wins
        /// when both flags are set. Box mode limits the result to the picked rectangle. Level mode
        /// uses a near-unbounded rectangle, so only the vertical band of height span from the
        /// active level limits it. Otherwise every non-type element of the category is returned.
        /// </summary>
        private IList<Element> GetElemArray(OpeningSelectForm selectForm, ExternalCommandData cmdData,
                                          Document doc, BuiltInCategory filterCategory
                                          , double span, PickedBox pickedBox)
        {
            if (selectForm.IsSelectBox == true)
            {
                var box = new BoundingBoxXYZ();
                box.Max = pickedBox.Max;
                box.Min = pickedBox.Min;

                double maxX = 0;
                double maxY = 0;
                double minX = 0;
                double minY = 0;

                // The picked corners may come in any order, so each axis is sorted first; Z is
                // then flattened to 0 because height comes from the level elevation and span
                // instead.
                GetMaxMinXY(box, ref maxX, ref maxY, ref minX, ref minY);

                box.Max = new XYZ(maxX, maxY, 0);
                box.Min = new XYZ(minX, minY, 0);

                // The extrusion uses the active document, and the query uses doc.
                return SolidHelper
                            .CollectIntersectingElements(doc,
                            SolidHelper.CreateRectangularExtrusion(cmdData.Application.ActiveUIDocument.Document, box, span,
                            cmdData.Application.ActiveUIDocument.Document.ActiveView.GenLevel.Elevation), filterCategory)
                            .ToElements();
            }
            else if (selectForm.IsSelectLevel == true)
            {
                // The crop box object is used only as a container here; both of its corners are
                // overwritten below.
                var box = cmdData.Application.ActiveUIDocument.Document.ActiveView.CropBox;

                // A square 2,000,000 units across, so in practice only the vertical band restricts
                // level mode.
                double maxX = 1000000;
                double maxY = 1000000;
                double minX = -1000000;
                double minY = -1000000;

                box.Max = new XYZ(maxX, maxY, 0);
                box.Min = new XYZ(minX, minY, 0);

                return SolidHelper
                  .CollectIntersectingElements(doc,
                  SolidHelper.CreateRectangularExtrusion(cmdData.Application.ActiveUIDocument.Document, box, span,
                  cmdData.Application.ActiveUIDocument.Document.ActiveView.GenLevel.Elevation),
                  filterCategory).ToElements();
            }
            else
            {
                // WhereElementIsNotElementType drops family types, leaving placed instances and
                // other non-type elements of the category.
                FilteredElementCollector tempCollector = new FilteredElementCollector(doc);
                tempCollector.OfCategory(filterCategory).WhereElementIsNotElementType();
                return tempCollector.ToElements();
            }
        }

        /// <summary>
        /// Writes the larger and smaller coordinate of each axis into the ref outputs, whichever
        /// corner holds them. Example: Max (5, 2) and Min (1, 8) give maxX 5, minX 1, maxY 8, minY
        /// 2. Equal coordinates fall to the else branch and give the same value for both bounds.
        /// </summary>
        private void GetMaxMinXY(BoundingBoxXYZ box, ref double maxX, ref double maxY
                                 , ref double minX, ref double minY)
        {
            if (box.Max.X > box.Min.X)
            {
                maxX = box.Max.X;
                minX = box.Min.X;
            }
            else
            {
                minX = box.Max.X;
                maxX = box.Min.X;
            }

            if (box.Max.Y > box.Min.Y)
            {
                maxY = box.Max.Y;
                minY = box.Min.Y;
            }
            else
            {
                minY = box.Max.Y;
                maxY = box.Min.Y;
            }
        }

        /// <summary>
        /// Loads rules from DesignInput/ConstEquipCategory.xml under the product data location.
        /// Returns false only when the file is missing. Any parse or attribute error is caught, a
        /// message is shown and true is still returned, and the rules read before the failure are
        /// kept.
        /// </summary>
        private bool ReadEquipXml()
        {
            // file exists
            string szConfigFileName = LIB.Product.DataLocation + "DesignInput/ConstEquipCategory.xml";
            if (!File.Exists(szConfigFileName))
            {
                return false;
            }

            // read
            XmlReader xmlReader = null;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreComments = true;
                xmlReader = XmlReader.Create(szConfigFileName, xmlReaderSettings);
                xmlDoc.Load(xmlReader);

                // If this node is missing, the null result throws in the loop below and lands in
                // the catch.
                XmlNode xmlNodePart = xmlDoc.SelectSingleNode("data/equipconfig");

                foreach (XmlNode item in xmlNodePart.ChildNodes)
                {
                    // Each child needs category, name and type attributes; a missing one throws
                    // NullReferenceException, which the catch handles.
                    string strCategory = item.Attributes["category"].Value;
                    // The category attribute must hold the integer value of a BuiltInCategory, and
                    // a non-numeric value throws FormatException; the cast itself accepts any
                    // integer, even one with no named member.
                    BuiltInCategory categroy = (BuiltInCategory)Convert.ToInt32(strCategory);
                    string name = item.Attributes["name"].Value;
                    string type = item.Attributes["type"].Value;

                    // The name attribute becomes the regex pattern and the type attribute becomes
                    // the kind string switched on in GetCurFileEquips.
                    CategoryRule equipInfo = new CategoryRule(categroy, name, type);
                    if (equipInfo == null)
                    {
                        WELVIVIO::Controls.BelbeTec.Show($"ref9aiGeKyFNJGqUxTe7" +
                            $"adPkER4y9QiK2vjYw5N8" +
                            $"9nP6t1vhdCEIkHhSUnFcbHosb1XN$catList.xml" +
                            $"^+{strCategory}");
                    }
                    else
                    {
                        m_listCategoryInfo.Add(equipInfo);
                    }
                }
            }
            catch (Exception)
            {
                // Closes the reader here and nulls it so the close after the try block does not
                // run a second time.
                if (xmlReader != null)
                {
                    xmlReader.Close();
                    xmlReader = null;
                }

                WELVIVIO::Controls.BelbeTec.Show($"6WJrxXSEomoYgQDnPFQ" +
                    $"Ru3brCcI9KcVx2aqv");
            }

            if (xmlReader != null)
            {
                xmlReader.Close();
            }

            return true;
        }

        /// <summary>
        /// Walks instance, symbol and family to return the family name, or an empty string when any
        /// of them is null; that empty string is then tested against the rule's pattern like any
        /// other name.
        /// </summary>
        private string GetFamilySymbolName(FamilyInstance familyInstance)
        {
            if (familyInstance == null)
            {
                return "";
            }

            FamilySymbol symbol = familyInstance.Symbol;
            if (symbol == null)
            {
                return "";
            }

            Family family = symbol.Family;
            if (family == null)
            {
                return "";
            }

            return family.Name;
        }
    }
}
