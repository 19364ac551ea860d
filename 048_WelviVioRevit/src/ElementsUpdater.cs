/*
 * Pushes pipe diameters from a list of update records into a Revit document. UpdateElementInfo
 * trims the document title and hands it to the virtual Update. Update opens one transaction,
 * checks each record's title against that title, looks the element up by id and passes
 * pipe-category elements to UpdatePipe. UpdatePipe writes the diameter, then resizes the connector
 * on each element joined to the pipe, found through GetConnectors and GetConnectConnector.
 * Subclasses share the document, the record list and FailedString, which holds the reason text on
 * a title mismatch, missing input or an exception.
 */
using System;
using System.Collections.Generic;


using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class ElementsUpdater
    {
        /// <summary>
        /// Records to apply, read by Update in list order; each carries a document title, an
        /// element id and the values to write.
        /// </summary>
        protected List<HYUpdateElementInfo> nodesToUpdate;

        protected Document document;

        /// <summary>
        /// Set on a title mismatch, incomplete input or an exception; a failure caused only by the
        /// commit or the rollback leaves it unchanged.
        /// </summary>
        public string FailedString { get; set; }

        public ElementsUpdater(Document doc, List<HYUpdateElementInfo> listNodes)
        {
            document = doc;
            nodesToUpdate = listNodes;

        }
        /// <summary>
        /// Applies every record inside one transaction. Records whose id no longer resolves are
        /// skipped, and only pipe-curve elements are changed; elements of other categories are
        /// passed over without any error.
        /// </summary>
        protected virtual bool Update(string docTitle)
        {
            bool succeeded =true;
          

            // 处理管网数据
            Transaction transaction = new Transaction(document, "Update pipe DN");
            transaction.Start();
            try
            {
                foreach (HYUpdateElementInfo info in nodesToUpdate)
                {
                    // One record for another document aborts the whole run. Nothing changed
                    // earlier in this pass is kept, because the finally block rolls back the
                    // uncommitted transaction.
                    if (info.DocumentTitle == docTitle)
                    {
                        ElementId eId = new ElementId(info.ElementID);
                        Element ele = document.GetElement(eId);

                        if (ele == null)
                        {
                            continue;
                        }

                        if (CheckCategory(ele, BuiltInCategory.OST_PipeCurves))
                        {
                            succeeded &= UpdatePipe(ele, info);
                        }
                    }
                    else
                    {
                        FailedString = "文档标题不匹配";
                        succeeded = false;
                        return false;
                    }
                }

                // Regenerating before the commit brings the model up to date with the new
                // diameters and connector sizes. The value returned is then the commit status
                // alone, which replaces any earlier per-pipe result.
                document.Regenerate();
                succeeded = transaction.Commit() == TransactionStatus.Committed;
            }
            catch (Exception e)
            {
                FailedString = e.ToString();
                succeeded = false;
            }
            finally
            {
                if (transaction != null)
                {
                    if (transaction.HasStarted())
                    {
                        // Also reached after an early return or an exception, so a transaction that never
                        // committed is always rolled back and the run reported as failed.
                        if (transaction.GetStatus() != TransactionStatus.Committed)
                        {
                            transaction.RollBack();
                            succeeded = false;
                        }
                    }
                }
            }
            return succeeded;
        }
        public bool UpdateElementInfo()
        {
            bool succeeded=false;

            string docTitle = document.Title;
            // Cuts the title at the last occurrence of the linked-document marker so that it
            // matches the titles stored in the records. For example, "Tower- 已链接" becomes "Tower".
            // A title that starts with the marker (index 0) is kept as it is.
            if (docTitle.LastIndexOf("- 已链接") > 0)
            {
                docTitle = docTitle.Substring(0, docTitle.LastIndexOf("- 已链接"));
            }



            // A null or empty record list is reported as incomplete input, and no transaction is
            // opened.
            if (document != null && nodesToUpdate != null && nodesToUpdate.Count > 0)
            {
                succeeded = Update(docTitle);
            }
            else
            {
                FailedString = "提交数据不完整";
                succeeded = false;
            }
            return succeeded;
        }
        /// <summary>
        /// Finds the connector on another element that this one is joined to. It walks AllRefs and
        /// returns the first connector whose owner has a different UniqueId and whose type is End,
        /// Curve or FabricationHanger. It returns null for a null or unconnected connector, or when
        /// no reference qualifies.
        /// </summary>
        protected Connector GetConnectConnector(Connector connector)
        {
            Connector result = null;
            if (connector != null)
            {
                if (connector.IsConnected)
                {
                    ConnectorSetIterator connectorSetIterator = connector.AllRefs.ForwardIterator();
                    while (connectorSetIterator.MoveNext())
                    {
                        if (connectorSetIterator.Current is Connector connector2)
                        {
                            if (connector2.Owner.UniqueId != connector.Owner.UniqueId)
                            {
                                if (connector2.ConnectorType == ConnectorType.End || connector2.ConnectorType == ConnectorType.Curve || connector2.ConnectorType == ConnectorType.FabricationHanger)
                                {
                                    result = connector2;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Checks family instances with an MEP model, then MEP systems, then MEP curves such as
        /// pipes. A family instance without an MEP model, or any other kind of element, yields
        /// null.
        /// </summary>
        protected ConnectorSet GetConnectors(Element element)
        {
            if (element == null)
            {
                return null;
            }
            if (element is FamilyInstance familyInstance)
            {
                if (familyInstance.MEPModel != null)
                {
                    return familyInstance.MEPModel.ConnectorManager.Connectors;
                }
            }
            if (element is MEPSystem mEPSystem)
            {
                return mEPSystem.ConnectorManager.Connectors;
            }
            if (element is MEPCurve mEPCurve)
            {
                return mEPCurve.ConnectorManager.Connectors;
            }
            return null;
        }
        /// <summary>
        /// True when the element's category id equals the document's category for the given
        /// built-in category. A null element gives false.
        /// </summary>
        protected bool CheckCategory(Element elem, BuiltInCategory buildInCatID)
        {
            if (elem == null)
                return false;
            Category cat = elem.Document.Settings.Categories.get_Item(buildInCatID);
            return elem.Category.Id == cat.Id;
        }
        /// <summary>
        /// Does nothing unless PipeDN is positive. PipeDN is read as millimetres and divided by
        /// 304.8 mm per foot to get Revit's internal feet. For DN 100 the diameter is about 0.328
        /// ft, and each joined connector gets half of that, about 0.164 ft, as its radius. Every
        /// shown path returns true.
        /// </summary>
        protected bool UpdatePipe(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool succeeded = true;
            //属性上的DN

            if (eleInfo.PipeDN > 0)
            {
                Parameter para = ele.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                if (para != null)
                {
                    para.Set(eleInfo.PipeDN / 304.8);
                }

                ConnectorSetIterator connectorSetIterator = GetConnectors(ele).ForwardIterator();

                // 迭代管线的端点

                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;

                    // 判断端点是否已连接

                    if (connector.IsConnected)
                    {
                        //获取端点所连接的对象端点

                        Connector connectConnector = GetConnectConnector(connector);
                        // Gives the connector on the other side of each joint the same size as the
                        // pipe.
                        connectConnector.Radius = eleInfo.PipeDN / 304.8 / 2.0;
                    }
                }
            }


            return succeeded;
        }
        #region project global value

        /// <summary>
        /// 设置Revit参数值
        /// </summary>
        protected void SetValue(Element elem, BuiltInParameter builtInParam, double valueImperial)
        {
            Parameter para = elem.GetParameter(builtInParam);
            if (para != null)
            {
                para.Set(valueImperial);
            }
        }

        /// <summary>
        /// 设置公制下显示的长度
        /// </summary>
        protected void SetDistance(Element elem, BuiltInParameter builtInParam, double value)
        {
            // Converts metres to internal units through UnitConvert before writing, so callers
            // pass metric values.
            double feet = DistanceToStd(value);
            SetValue(elem, builtInParam, feet);
        }

        /// <summary>
        /// 获取Revit内部参数值
        /// </summary>
        protected double GetValue(Element elem, BuiltInParameter builtInParam)
        {
            Parameter para = elem.GetParameter(builtInParam);
            if (para == null)
            {
                // A missing parameter reads as 0, which cannot be told apart from a stored zero.
                return 0;
            }
            return para.AsDouble();
        }

        /// <summary>
        /// 公制m数值对应Revit内参值(英尺)
        /// </summary>
        protected double DistanceToStd(double meters)
        {
            return UnitConvert.CovertToAPI(meters, DisplayUnitType.DUT_METERS);
        }


        /// <summary>
        /// 获取构件连接件集合管理
        /// </summary>
        protected ConnectorManager GetElementConnectorManager(Element element)
        {
            // Family instances supply the manager of their MEP model; every other element is cast
            // to MEPCurve.
            ConnectorManager connectorManager = null;
            if (element is FamilyInstance)
                connectorManager = (element as FamilyInstance).MEPModel.ConnectorManager;
            else
                connectorManager = (element as MEPCurve).ConnectorManager;
            return connectorManager;
        }

        /// <summary>
        /// 获取构件连接件集合
        /// </summary>
        protected List<Connector> GetElementConnectors(Element element)
        {
            ConnectorManager connectorManager = GetElementConnectorManager(element);
            if (connectorManager == null)
                return null;
            List<Connector> connectors = new List<Connector>();
            foreach (Connector connector in connectorManager.Connectors)
            {
                // Keeps only HVAC and piping connectors and drops those of any other domain.
                if (connector.Domain == Domain.DomainHvac || connector.Domain == Domain.DomainPiping)
                    connectors.Add(connector);
            }
            return connectors;
        }
        #endregion
    }

}
