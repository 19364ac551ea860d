/*
 * Lets the user pick or collect MEP devices (mechanical equipment, sprinklers, fire alarm
 * devices), reads a range radius from a named parameter on each one, and draws a full circular
 * detail curve centred on the device with a line style applied. For each element, the creation
 * methods run in a fixed order: first delete the curves recorded by the last run (DeleteTags),
 * then read the radius, draw the arc, resolve and set the line style, regenerate, and record the
 * new curve id in extensible storage (RecordLastTimeTags). Because the record written by one run
 * is what the next run deletes, repeated runs replace a device's circle instead of stacking
 * copies. All edits happen inside SubTransactions, so callers must already have a Transaction open
 * on the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;


using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    /// <summary>
    /// Holds no fields; the only state shared between its methods is the extensible-storage schema,
    /// identified by one GUID that both RecordLastTimeTags and DeleteTags look up.
    /// </summary>
    public class CreateProtectRange
    {
        #region 框选选择gps图块

        /// <summary>
        /// 框选选择
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public IList<Element> GeteElementByRectangle(Document doc, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            // Stays null for any scenario other than HyGPS or HyDQ, so callers receive null rather
            // than an empty list in that case.
            IList<Element> collection = null;

            if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyGPS)
            {
                collection = GetGPSElementByRectangle(doc);
            }
            else if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyDQ)
            {
                collection = GetDQElementByRectangle(doc);
            }

            return collection;
        }

        /// <summary>
        /// 框选选择
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public IList<Element> GetGPSElementByRectangle(Document doc)
        {
            UIDocument uidoc = new UIDocument(doc);
            GPSMassSelectionFilter selectionFilter = new GPSMassSelectionFilter();
            // The user drags a rectangle in the active view, and only elements the filter accepts
            // are returned; the prompt text comes from the resource helper. If the user cancels,
            // Revit raises an OperationCanceledException instead of returning.
            return uidoc.Selection.PickElementsByRectangle(selectionFilter, LanguageResourceHelper.GetString("PICKPICK"));
        }

        #endregion

        #region 框选选择火灾报警设备

        /// <summary>
        /// 框选选择火灾报警设备
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public IList<Element> GetDQElementByRectangle(Document doc)
        {
            UIDocument uidoc = new UIDocument(doc);
            DQMassSelectionFilter selectionFilter = new DQMassSelectionFilter();
            // Same rectangle pick as the GPS variant, but DQMassSelectionFilter limits the result
            // to fire alarm devices.
            return uidoc.Selection.PickElementsByRectangle(selectionFilter, LanguageResourceHelper.GetString("DQSELED"));
        }

        #endregion

        #region 获取视口下所有元素

        /// <summary>
        /// 获取视图内的所有机械设备、喷头和火灾报警设备
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public IList<Element> GetElementByView(Document doc, View view)
        {
            ElementCategoryFilter eleInstanceFilter = new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment);
            ElementCategoryFilter pipeInstanceFilter = new ElementCategoryFilter(BuiltInCategory.OST_Sprinklers);
            ElementCategoryFilter pipeFittingInstanceFilter = new ElementCategoryFilter(BuiltInCategory.OST_FireAlarmDevices);

            // An element passes if it belongs to any one of the three categories.
            LogicalOrFilter orFilter = new LogicalOrFilter(new List<ElementFilter>() { eleInstanceFilter, pipeInstanceFilter, pipeFittingInstanceFilter });

            // Because the collector is scoped to view.Id, only elements visible in that view are
            // returned, and family types are excluded so that every result is a placed instance.
            return new FilteredElementCollector(doc, view.Id).WherePasses(orFilter).WhereElementIsNotElementType().ToElements();
        }

        #endregion

        #region 选中元素实例创建DetailCurve

        /// <summary>
        /// 选中元素创建DetailCurve
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="view">视图(最终放的视图)</param>
        /// <param name="collection">元素集合</param>
        public List<DetailCurve> CreatDetailCurve(Document doc, View view, IList<Element> collection, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            //获取共享参数路径
            string sharedParamPath = System.IO.Path.Combine(Product.WorkingLocation, LanguageResourceHelper.GetString("SHARPARA"));

            List<DetailCurve> result = new List<DetailCurve>();

            foreach (Element elem in collection)
            {
                #region 创建前删除同类型的detailCurve

                // Previously recorded curves for this element are removed before anything is
                // drawn; without this step each run would add another circle around the same
                // device.
                using (SubTransaction subTran = new SubTransaction(doc))
                {
                    subTran.Start();
                    DeleteTags(doc, elem);//记录删除标签
                    subTran.Commit();
                }

                #endregion

                #region 创建DetailCurve

                // Returns 0.0 when the element lacks the scenario's range parameter.
                double radius = this.GetDetailCurveRadius(elem, rangeCheckApplicatScenarios);

                //判断半径是否为0,避免镜像对象不存在半径参数的情况
                if (radius >= 0.328)
                {
                    // Radii below 0.328 are skipped, including the 0.0 returned when no parameter
                    // was found. Such elements produce no curve, so the result can be shorter than
                    // the input collection.
                    DetailCurve detailCurve = CreateDetailCurve(doc, view, elem, radius);

          

                    ElementId lineTypeId = null;

                    // Only the line style id passed back through the out parameter is used
                    // afterwards; the constructed object itself is not read again.
                    DefinitionLineType lineType = new DefinitionLineType(doc, elem, detailCurve, out lineTypeId);
                  
                    using (SubTransaction subtrans = new SubTransaction(doc))
                    {
                        subtrans.Start();
                        // BUILDING_CURVE_GSTYLE is the curve's line style parameter, so this
                        // assigns the style resolved above.
                        detailCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(lineTypeId);
                        subtrans.Commit();
                    }

                  
                    // Regenerates the document after the style change, before the curve is
                    // recorded against the element.
                    doc.Regenerate();

                    // Writes only this new curve's id, replacing any earlier record on the
                    // element; DeleteTags reads this record at the start of the next run.
                    this.RecordLastTimeTags(doc, elem, new List<Element> { detailCurve });

                    result.Add(detailCurve);
                }

                #endregion
            }
            // Contains only the curves actually created, in the same order as the input elements.
            return result;
        }

        #endregion

        #region 选中元素实例创建DetailCurve(用户只在楼层平面上绘制DetailCurve)

        /// <summary>
        /// 选中元素创建DetailCurve
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="collection">元素集合</param>
        public List<DetailCurve> CreatActiveViewDetailCurve(Document doc, IList<Element> collection, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            //获取共享参数路径
            string sharedParamPath = System.IO.Path.Combine(Product.WorkingLocation, LanguageResourceHelper.GetString("SHARPARA"));

            List<DetailCurve> result = new List<DetailCurve>();

            foreach (Element elem in collection)
            {
                #region 创建前删除同类型的detailCurve
                
                // Follows the same delete-first step as CreatDetailCurve so that repeated runs do
                // not stack circles.
                using (SubTransaction subTran = new SubTransaction(doc))
                {
                    subTran.Start();
                    DeleteTags(doc, elem);//记录删除标签
                    subTran.Commit();
                }

                #endregion

                #region 创建DetailCurve
                double radius = this.GetDetailCurveRadius(elem, rangeCheckApplicatScenarios);

                //判断半径是否为0,避免镜像对象不存在半径参数的情况
                if (radius >= 0.328)
                {
                    // Differs from CreatDetailCurve only here: the curve is drawn through
                    // CreateActiveViewDetailCurve, which takes no view argument.
                    DetailCurve detailCurve = CreateActiveViewDetailCurve(doc, elem, radius);



                    ElementId lineTypeId = null;

                    DefinitionLineType lineType = new DefinitionLineType(doc, elem, detailCurve, out lineTypeId);

                    using (SubTransaction subtrans = new SubTransaction(doc))
                    {
                        subtrans.Start();
                        // Applies the resolved line style to the new curve.
                        detailCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(lineTypeId);
                        subtrans.Commit();
                    }


                    doc.Regenerate();

                    // Replaces the element's stored record with this curve's id for the next run's
                    // cleanup.
                    this.RecordLastTimeTags(doc, elem, new List<Element> { detailCurve });

                    result.Add(detailCurve);
                }

                #endregion
            }
            return result;
        }

        #endregion


        /// <summary>
        /// 选中设备元素获得该构件的半径
        /// </summary>
        /// <param name="elem">单个元素</param>
        public double GetDetailCurveRadius(Element elem, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            // The default of 0.0 falls below the 0.328 threshold used by the callers, so an
            // element without a usable parameter gets no curve.
            double radius = 0.0;


            // For HyGPS, the SBRANGE-named parameter is checked first, and RANGE is used only when
            // SBRANGE is missing or empty. The value is taken as stored, with no scaling.
            if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyGPS)
            {
                //给水排水族
                if (IsParamExist(elem, LanguageResourceHelper.GetString("SBRANGE")) == true && GetParameterByName(elem, LanguageResourceHelper.GetString("SBRANGE")).HasValue == true)
                {
                    radius = GetParameterByName(elem, LanguageResourceHelper.GetString("SBRANGE")).AsDouble();
                }

                //暖通族
                else if (IsParamExist(elem, LanguageResourceHelper.GetString("RANGE")) == true && GetParameterByName(elem, LanguageResourceHelper.GetString("RANGE")).HasValue == true)
                {
                    radius = GetParameterByName(elem, LanguageResourceHelper.GetString("RANGE")).AsDouble();
                }
            }
            else if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyDQ)
            {
                //电气族
                if (IsParamExist(elem, LanguageResourceHelper.GetString("RANGE")) == true && GetParameterByName(elem, LanguageResourceHelper.GetString("RANGE")).HasValue == true)
                {
                    // For HyDQ, the stored value is multiplied by the number of feet in a metre
                    // (1/0.3048). For example, 2.5 becomes about 8.202 and therefore passes the
                    // 0.328 threshold.
                    radius = GetParameterByName(elem, LanguageResourceHelper.GetString("RANGE")).AsDouble() * 3.2808398950131235;
                }
            }
          
            return radius;
        }



        #region 创建分享参数

        /// <summary>
        /// 创建分享参数
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sharedParamPath"></param>
        /// <param name="elem"></param>
        /// <param name="detailCurve"></param>
        public void CreateSharedParames(Document doc, string sharedParamPath, Element elem, DetailCurve detailCurve)
        {
            // Defines a text shared parameter bound to the element's category. It then writes the
            // curve id as text into the first parameter on the element that carries the generated
            // name.
            SharedParameters sharedParam = new SharedParameters();
            Category category = elem.Category;
            // The parameter name is built from two lookup strings placed around the category name,
            // so each category gets its own parameter name.
            string paramName = Resources.StringLookup.i0JGt2lvaG(1476) + elem.Category.Name + Resources.StringLookup.i0JGt2lvaG(1486);
            ParameterType paramType = ParameterType.Text;
            sharedParam.DefineSharedParameters(new UIDocument(doc).Application, sharedParamPath, category, paramName, paramType);

            //创建属性参数值
            IList<Parameter> paramSet = elem.GetParameters(paramName);

            // If the parameter is still not found on the element after definition, nothing is
            // written.
            if (paramSet.Count != 0)
            {
                //对符族属性赋值
                paramSet[0].Set(detailCurve.Id.ToString());
            }
        }

        #endregion


        #region 通过名称获取族参数

        /// <summary>
        /// 通过名称获取族参数
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="strParamName"></param>
        /// <returns></returns>
        public Parameter GetParameterByName(Element elem, string strParamName)
        {
            // Returns null when no parameter has this name. Callers that dereference the result
            // should check IsParamExist or HasValue first, as GetDetailCurveRadius does.
            Parameter paramResult = null;
            //根据参数名称获取参数
            IList<Parameter> paramSet = elem.GetParameters(strParamName);
            if (paramSet.Count != 0)
            {
                // When several parameters share the name, the first one in the list is used.
                paramResult = paramSet.ElementAt(0);
            }
            return paramResult;
        }

        #endregion

        #region 判断是否存在该族参数

        /// <summary>
        /// 判断是否存在该族参数
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="strParamName"></param>
        /// <returns></returns>
        public bool IsParamExist(Element elem, string strParamName)
        {
            // Checks only whether a parameter with this name exists, not whether it holds a value.
            IList<Parameter> paramSet = elem.GetParameters(strParamName);
            if (paramSet.Count != 0)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 选中元素创建DetailCurve

        /// <summary>
        /// 选中元素创建DetailCurve
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        public DetailCurve CreateDetailCurve(Document doc, View view, Element elem, double radius)
        {
            // Stays null when the element's location is neither a curve nor a point, for example
            // when there is no location at all.
            DetailCurve detCurveIns = null;

            XYZ insert = null;//插入点
            Location location = elem.Location;

            if (location is LocationCurve)
            {
                LocationCurve lc = location as LocationCurve;
                // Uses the midpoint of the location curve. For example, endpoints (0,0,0) and
                // (10,4,0) give a centre of (5,2,0).
                insert = (lc.Curve.GetEndPoint(0) + lc.Curve.GetEndPoint(1)) / 2.0;

                using (SubTransaction subtrans1 = new SubTransaction(doc))
                {
                    subtrans1.Start();
                    // The arguments describe a full turn, from 0 to 2π, of the given radius about
                    // the insert point, using the X and Y axes.
                    Arc arc = doc.CreatHYArc(insert, radius, 0, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
                    // Detail curves are view-specific, so the circle appears only in the view
                    // passed in.
                    detCurveIns = doc.Create.NewDetailCurve(view, arc);
                    subtrans1.Commit();
                }
            }
            else if (location is LocationPoint)
            {
                // Point-located devices are centred directly on their insertion point.
                insert = (location as LocationPoint).Point;
                using (SubTransaction subtrans2 = new SubTransaction(doc))
                {
                    subtrans2.Start();
                    Arc arc = doc.CreatHYArc(insert, radius, 0, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
                    detCurveIns = doc.Create.NewDetailCurve(view, arc);
                    subtrans2.Commit();
                }
            }
            return detCurveIns;
        }
        #endregion

        #region 选中元素创建DetailCurve(用户只在楼层平面上绘制DetailCurve)

        /// <summary>
        /// 选中元素创建DetailCurve
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        public DetailCurve CreateActiveViewDetailCurve(Document doc, Element elem, double radius)
        {
            // Same centre logic as CreateDetailCurve, but the curve is created through
            // doc.CreatHYDetailCurve with no view argument.
            DetailCurve detCurveIns = null;

            XYZ insert = null;//插入点
            Location location = elem.Location;
        
            if (location is LocationCurve)
            {
                LocationCurve lc = location as LocationCurve;
                // Midpoint of the location curve's two endpoints.
                insert = (lc.Curve.GetEndPoint(0) + lc.Curve.GetEndPoint(1)) / 2.0;

                using (SubTransaction subtrans1 = new SubTransaction(doc))
                {
                    subtrans1.Start();
                    Arc arc = doc.CreatHYArc(insert, radius, 0, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
                    // The arc is passed without a view, unlike the NewDetailCurve call in
                    // CreateDetailCurve.
                    detCurveIns = doc.CreatHYDetailCurve(arc);
                    subtrans1.Commit();
                }
            }
            else if (location is LocationPoint)
            {
                insert = (location as LocationPoint).Point;
                using (SubTransaction subtrans2 = new SubTransaction(doc))
                {
                    subtrans2.Start();
                    Arc arc = doc.CreatHYArc(insert, radius, 0, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
                    // Point-located devices use their insertion point as the circle centre.
                    detCurveIns = doc.CreatHYDetailCurve(arc);
                    subtrans2.Commit();
                }
            }
            return detCurveIns;
        }
        #endregion

        #region 元素创建DetailCurve前删除上版DetailCurve

        /// <summary>
        /// 元素创建DetailCurve前删除上版DetailCurve
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view">要进行创建的平面视图</param>
        public void DeletOldDetailCurve(Document doc, View view, Element elem, DetailCurve detailCurve)
        {
            //删除类型参数
            string paramName = Resources.StringLookup.i0JGt2lvaG(1476) + elem.Category.Name + Resources.StringLookup.i0JGt2lvaG(1486);

            //读取类型参数
            Parameter paramSet = GetParameterByName(elem, paramName);
            // A value on the parameter means curve ids were stored before. Without one, the new id
            // is simply stored as the first entry.
            if (paramSet.HasValue)
            {
                // Stored ids are compared as text, so each item must match an ElementId's ToString
                // form exactly.
                string[] items = paramSet.AsString().Split((new char[] { ',' }), StringSplitOptions.RemoveEmptyEntries);

                foreach (string str in items)
                {
                    // The collector is rebuilt for every stored id and scans all curve elements in
                    // the view, so the cost grows with the number of ids times the number of
                    // curves.
                    FilteredElementCollector collector = new FilteredElementCollector(doc, view.Id);
                    IList<ElementId> ids = collector.OfClass(typeof(CurveElement)).ToElementIds().ToList();

                    foreach (ElementId id in ids)
                    {
                        if (id.ToString().Equals(str))
                        {
                            using (SubTransaction sunTrans = new SubTransaction(doc))
                            {
                                sunTrans.Start();
                                doc.Delete(id);//删除实例
                                sunTrans.Commit();
                                // At most one element is deleted per stored id; the scan for that
                                // id stops after the first match.
                                break;
                            }
                        }
                    }
                }
                Parameter param = GetParameterByName(elem, paramName);
                string str1 = param.AsString();
                // The new id is appended after the existing list with a lookup-string separator,
                // so the list grows by one id per call.
                param.Set(str1 + Resources.StringLookup.i0JGt2lvaG(1756) + detailCurve.Id.ToString());
            }
            else
            {
                //设置参数值
                Parameter get = GetParameterByName(elem, paramName);
                // First recording: the parameter holds just the new curve's id.
                get.Set(detailCurve.Id.ToString());//保存ID
            }
        }

        #endregion

        #region 创建之前判断元素是否绑定了detailCurve（活动视图内）

        /// <summary>
        /// 元素创建DetailCurve前删除上版DetailCurve
        /// </summary>
        /// <param name="doc"></param>
        public void DeletActiveViewOldDetailCurve(Document doc, Element elem, DetailCurve detailCurve)
        {
            //删除类型参数
            string paramName = Resources.StringLookup.i0JGt2lvaG(1476) + elem.Category.Name + Resources.StringLookup.i0JGt2lvaG(1486);

            //读取类型参数
            Parameter paramSet = GetParameterByName(elem, paramName);
            // Same logic as DeletOldDetailCurve, but curves are searched in the document's active
            // view instead of a passed view.
            if (paramSet.HasValue)
            {
                string[] items = paramSet.AsString().Split((new char[] { ',' }), StringSplitOptions.RemoveEmptyEntries);

                foreach (string str in items)
                {
                    // Depends on doc.ActiveView at call time, so the same element can match
                    // different curves depending on which view is active.
                    FilteredElementCollector collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
                    IList<ElementId> ids = collector.OfClass(typeof(CurveElement)).ToElementIds().ToList();

                    foreach (ElementId id in ids)
                    {
                        if (id.ToString().Equals(str))
                        {
                            using (SubTransaction sunTrans = new SubTransaction(doc))
                            {
                                sunTrans.Start();
                                doc.Delete(id);//删除实例
                                sunTrans.Commit();
                                // Stops after the first matching curve for this id.
                                break;
                            }
                        }
                    }
                }
                Parameter param = GetParameterByName(elem, paramName);
                string str1 = param.AsString();
                // Appends the new curve id to the stored list.
                param.Set(str1 + Resources.StringLookup.i0JGt2lvaG(1756) + detailCurve.Id.ToString());
            }
            else
            {
                //设置参数值
                Parameter get = GetParameterByName(elem, paramName);
                // Stores the new id as the only entry.
                get.Set(detailCurve.Id.ToString());//保存ID
            }
        }

        #endregion

        #region 获取平面视图

        /// <summary>
        /// 获取楼层平面视图类型
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public ViewFamilyType GetFloorPlanViewFamilyType(Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(ViewFamilyType));
            // First throws InvalidOperationException if the document has no floor plan view family
            // type; otherwise the first one found is used.
            return collector.Cast<ViewFamilyType>().First(type => type.ViewFamily == ViewFamily.FloorPlan);//找到楼层平面类型
        }

        /// <summary>
        /// 获取所有楼层平面视图
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public List<View> GetFloorPlanViews(Document doc)
        {

            // Only views using this one floor-plan type are collected; floor plans based on
            // another floor-plan ViewFamilyType are not included.
            ViewFamilyType flpvfType = GetFloorPlanViewFamilyType(doc);
            List<View> floorplanviews = new List<View>();
            FilteredElementCollector co = new FilteredElementCollector(doc);
            IList<Element> coviews = co.OfClass(typeof(View)).ToElements();
            if (coviews != null)  
            {
                //判断视图类型是否为楼层平面
                foreach (Element ele in coviews)
                {
                    // OfClass(typeof(View)) guarantees every collected element casts to View.
                    View view=ele as View;
                    // Matching is done on the view's type id, not on its ViewType.
                    if (view.GetTypeId() == flpvfType.Id)
                    {
                        floorplanviews.Add(view);
                    }
                }
            }
            return floorplanviews;
        }
        #endregion

        #region 设备和相关DetailCurve绑定

        /// <summary>
        /// 设备元素和DetailCurve绑定关系并记录到扩展数据
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <param name="newgrpElements"></param>
        public void RecordLastTimeTags(Document doc, Element elem, List<Element> newgrpElements)
        {
            // Builds one string in which every id is preceded by a lookup-string separator.
            // DeleteTags later splits this string into separate ids.
            StringBuilder stb = new StringBuilder();
            foreach (Element ele in newgrpElements)
            {
                stb.Append(Resources.StringLookup.i0JGt2lvaG(1762) + ele.Id.IntegerValue.ToString());
            }


            // The same GUID appears in DeleteTags; changing it in one place would stop the next
            // run from finding earlier records.
            Guid schemaGuid = new Guid(Resources.StringLookup.i0JGt2lvaG(1498));

            //如果有这个唯一视图命名的Schema已经存在
            Schema schema = null;
            // A schema is registered once and then reused; it has public read and write access and
            // a single string field.
            if (Schema.Lookup(schemaGuid) == null)
            {
                SchemaBuilder builder = new SchemaBuilder(schemaGuid);

                builder.SetReadAccessLevel(AccessLevel.Public);
                builder.SetWriteAccessLevel(AccessLevel.Public);
                builder.SetSchemaName(Resources.StringLookup.i0JGt2lvaG(1574));
                builder.SetDocumentation(Resources.StringLookup.i0JGt2lvaG(1768));

                builder.AddSimpleField(Resources.StringLookup.i0JGt2lvaG(1574), typeof(String));
                schema = builder.Finish();
            }
            else
            {
                schema = Schema.Lookup(schemaGuid);
            }

            // A fresh entity replaces any earlier entity of this schema on the target, so only the
            // latest group of ids is kept.
            Entity entity = new Entity(schema);
            Field idList = schema.GetField(Resources.StringLookup.i0JGt2lvaG(1574));
            entity.Set<String>(Resources.StringLookup.i0JGt2lvaG(1574), stb.ToString());


            // When the element comes from a linked document, the record is stored on the host
            // document's active view instead of on the element.
            if (elem.Document.IsLinked)
            {
                doc.ActiveView.SetEntity(entity);
            }
            else
            {
                elem.SetEntity(entity);
            }

        }

        /// <summary>
        /// 删除扩展数据中记录的标签
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="element"></param>
        public void DeleteTags(Document doc, Element element)
        {
            // Returns without deleting anything when the schema is not registered, the element
            // carries no entity of it, or the stored string is empty.
            Guid schemaGuid = new Guid(Resources.StringLookup.i0JGt2lvaG(1498));
            if (Schema.Lookup(schemaGuid) == null)
            {
                return;
            }

            Entity entity = element.GetEntity(Schema.Lookup(schemaGuid));

            // GetEntity returns an entity whose Schema is null when the element holds no data for
            // this schema.
            if (entity.Schema == null)
            {
                return;
            }
            String tagIds = entity.Get<String>(Schema.Lookup(schemaGuid).GetField(Resources.StringLookup.i0JGt2lvaG(1574)));
            if (String.IsNullOrEmpty(tagIds))
            {
                return;
            }

            // Splits on '@' and drops empty pieces. For example, "@123@456" yields the ids 123 and
            // 456.
            string[] strArr = tagIds.Split((new char[] { '@' }), StringSplitOptions.RemoveEmptyEntries);

            foreach (string str in strArr)
            {
                Int32 intGrpId;
                // Pieces that do not parse as integers are skipped.
                if (int.TryParse(str, out intGrpId))
                {
                    var eleId = new ElementId(intGrpId);
                    Element el = doc.GetElement(eleId);

                    // Ids whose elements no longer exist, for example because they were deleted by
                    // hand, are ignored.
                    if (el != null)
                    {
                        doc.DeleteElement(el);
                    }
                }
            }
        }

        #endregion

        #region 类内选择器

        /// <summary>
        /// GPS框选选择器
        /// </summary>
        public class GPSMassSelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Accepts only mechanical equipment and sprinklers, comparing category ids through
            /// their integer values.
            /// </summary>
            public bool AllowElement(Element elem)
            {
                if (elem.Category.Id.IntegerValue == (Int32)BuiltInCategory.OST_MechanicalEquipment || elem.Category.Id.IntegerValue == (Int32)BuiltInCategory.OST_Sprinklers)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Returning false means only whole elements can be picked, never sub-element
            /// references.
            /// </summary>
            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }


        /// <summary>
        /// 火灾报警设备框选选择器
        /// </summary>
        public class DQMassSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                // Accepts only fire alarm devices.
                if (elem.Category.Id.IntegerValue == (Int32)BuiltInCategory.OST_FireAlarmDevices)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                // Only whole elements can be picked, never references.
                return false;
            }
        }
        #endregion

    }
}
