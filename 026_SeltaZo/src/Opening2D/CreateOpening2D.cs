/*
 * Supplies the line style, line pattern and filled-region type used to draw 2D openings in one
 * document. Each is looked up by a fixed name and created in its own transaction only when
 * missing. Creation failures are caught and rolled back rather than thrown, and the callers get
 * the result of the lookup or partial creation.
 */
using Assist;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaZo.Opening2D
{
    /// <summary>
    /// Holds only the document given at construction; every getter queries and modifies that
    /// document.
    /// </summary>
    public class CreateOpening2D
    {
        #region 变量属性

        /// <summary>
        /// 外部数据库
        /// </summary>
        private Document m_doc = null;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc">The document.</param>
        public CreateOpening2D(Document doc)
        {
            this.m_doc = doc;
        }
        #endregion

        #region 公用函数
        /// <summary>
        /// 获取Opening2DLineStyle.
        /// </summary>
        /// <returns></returns>
        public GraphicsStyle GetOpening2DLineStyle()
        {
            string subCategoryName = "OpeningLine";
            // Without a Lines category there is nothing to attach the subcategory to, so the
            // method returns null.
            Category linesCategory = this.m_doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            if (linesCategory == null)
            {
                return null;
            }
            if (!linesCategory.SubCategories.Contains(subCategoryName))
            {
                Transaction transaction = new Transaction(this.m_doc);
                try
                {
                    transaction.Start("CreatOpening2DLine");
                    // The subcategory is created once, drawn black with a projection line weight
                    // of 10; later calls find it by name and skip this block.
                    Category newSubcategory = this.m_doc.Settings.Categories.NewSubcategory(linesCategory, subCategoryName);
                    newSubcategory.LineColor = new Autodesk.Revit.DB.Color(0, 0, 0);
                    newSubcategory.SetLineWeight(10, GraphicsStyleType.Projection);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    // The rollback runs only for a transaction that began and has not ended, so a
                    // failure in Start or after Commit does not throw again here.
                    if (transaction != null && transaction.HasStarted() && !transaction.HasEnded())
                    {
                        transaction.RollBack();
                    }
                    return null;
                }
            }
            foreach (Element element in new FilteredElementCollector(this.m_doc).OfClass(typeof(GraphicsStyle)))
            {
                GraphicsStyle graphicsStyle = element as GraphicsStyle;
                // The comparison picks the first graphics style named like the subcategory; if
                // none is found, the result is null.
                if (graphicsStyle.Name.CompareTo(subCategoryName) == 0)
                {
                    return graphicsStyle;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取Opening2DLineStylePattern.
        /// </summary>
        /// <returns></returns>
        public LinePatternElement GetOpening2DLineStylePattern()
        {
            string name = "OpeningLinePattern";
            // An existing pattern of this name is returned unchanged, even if its segments differ
            // from the ones defined below.
            LinePatternElement linePatternElement = LinePatternElement.GetLinePatternElementByName(this.m_doc, name);
            if (linePatternElement == null)
            {
                List<LinePatternSegment> list = new List<LinePatternSegment>();
                // The pattern repeats a 2 mm dash and a 1 mm space, converted to feet because
                // Revit stores lengths internally in feet.
                list.Add(new LinePatternSegment(LinePatternSegmentType.Dash, AssistFunc.mmToFeet(2.0)));
                list.Add(new LinePatternSegment(LinePatternSegmentType.Space, AssistFunc.mmToFeet(1.0)));
                LinePattern linePattern = new LinePattern(name);
                linePattern.SetSegments(list);
                Transaction transaction = new Transaction(this.m_doc);
                try
                {
                    transaction.Start("CreateLinePatternElement");
                    linePatternElement = LinePatternElement.Create(this.m_doc, linePattern);
                    transaction.Commit();
                }
                catch
                {
                    // After a rollback linePatternElement is still null, so the caller receives
                    // null.
                    transaction.RollBack();
                }
            }
            return linePatternElement;
        }

        /// <summary>
        /// 获取已经存在的FilledRegionType
        /// </summary>
        /// <returns></returns>
        public FilledRegionType GetOpening2DFilledRegionType()
        {
            string strOpeningFilledRegionTypeName = "OpeningFilledRegionType";
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(this.m_doc);
            FilteredElementCollector filteredElementCollector2 = filteredElementCollector.OfClass(typeof(FilledRegionType));
            FilledRegionType filledRegionSupport = null;
            FilledRegionType filledRegionOpening = null;
            // A single pass tracks two things: the named opening type, and a fallback type to
            // duplicate if the named one is absent.
            foreach (Element current in filteredElementCollector2)
            {
                FilledRegionType filledRegionType = current as FilledRegionType;
                // Until the named type is found, the fallback keeps moving to the type just
                // visited, so without a match it ends as the last type enumerated.
                if (filledRegionOpening == null)
                {
                    filledRegionSupport = filledRegionType;
                }
                if (filledRegionType.Name.CompareTo(strOpeningFilledRegionTypeName) == 0)
                {
                    filledRegionOpening = filledRegionType;
                    break;
                }
            }
            if (filledRegionOpening != null)
            {
                return filledRegionOpening;
            }
            // With no filled-region types at all there is nothing to duplicate.
            if (filledRegionSupport == null)
            {
                return null;
            }
            // The name passed here is not used. The first solid FillPatternElement in the document
            // is returned, or null if there is none.
            FillPatternElement fillPatternElement = this.GetFillPatternSupport("Solid fill");
            if (fillPatternElement == null)
            {
                return null;
            }
            Transaction transaction = new Transaction(this.m_doc, "CreatOpening2DFilledRegionType");
            try
            {
                transaction.Start();
                // The fallback is duplicated under the fixed name, then given the solid pattern
                // and a white colour (255, 255, 255).
                filledRegionOpening = (filledRegionSupport.Duplicate(strOpeningFilledRegionTypeName) as FilledRegionType);
                RevitVersionFuncs.SetFillPatternId(ref filledRegionOpening, fillPatternElement.Id);
                RevitVersionFuncs.SetFillRegionColor(ref filledRegionOpening, new Autodesk.Revit.DB.Color(byte.MaxValue, byte.MaxValue, byte.MaxValue));
                transaction.Commit();
            }
            catch
            {
                // If Duplicate itself throws, filledRegionOpening stays null and null is returned.
                transaction.RollBack();
            }
            return filledRegionOpening;
        }
        /// <summary>
        /// 获取FillPattern.
        /// </summary>
        /// <param name="strName">Name of the string.</param>
        /// <returns></returns>
        private FillPatternElement GetFillPatternSupport(string strName)
        {
            FilteredElementCollector source = new FilteredElementCollector(this.m_doc);
            return source.OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>().FirstOrDefault<FillPatternElement>(e => e.GetFillPattern().IsSolidFill);
        }
        #endregion
    }
}
