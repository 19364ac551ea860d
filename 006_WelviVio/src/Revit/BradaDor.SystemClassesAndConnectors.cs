/*
 * Static Revit MEP helpers for the partial class BradaDor, plus one instance method. One group
 * finds an element by name in a category. Another maps a system-name string to a display string or
 * to an MEPSystemClassification by comparing it with StringTable entries. The largest group walks
 * the ConnectorManager of a FamilyInstance, or of a Pipe, and returns the first, the lowest, or
 * all connectors that match a domain, flow direction or connection state. Methods keep no shared
 * state. ConnectPipeToEquipment builds on GetElementConnector(FamilyInstance, Domain) to choose an
 * equipment connector before joining it to a pipe end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using StringProtection;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        /// <summary>
        /// 获取空间属性类型的对象
        /// </summary>
        /// <param name="steName">空间属性名称</param>
        /// <param name="doc">项目文档</param>
        /// <returns></returns>
        public static Element GetSpaceTypeElment(string steName, Document doc)
        {
            try
            {
                // The collector scans the whole document, limited to one built-in category given
                // by its raw integer value, and keeps element instances and types alike. The first
                // element whose Name equals steName under ordinal, case-sensitive string equality
                // is returned. If nothing matches, the result stays null. Any exception from the
                // collector or from Name reaches the caller unchanged.
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                collector.OfCategory((BuiltInCategory)(-2008119));
                Element spaceType = null;
                foreach (Element e in collector)
                {
                    if (e.Name == steName)
                    {
                        spaceType = e;
                        break;
                    }
                }
                return spaceType;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 将英文管道分类标记转为中文的分类
        /// </summary>
        /// <param name="enName">管道分类的英文名称</param>
        /// <returns>Type: string, 返回管道分类的中文名称</returns>
        public static string GetPipeSystemClassicCH(string enName)
        {
            string result = "";
            string name = enName;
            // Each branch compares the input with one StringTable entry and, on a match, returns
            // the entry paired with it. The first match in chain order wins. Keys 1028, 2074, 2496
            // and 2548 are also compared in GetMEPSystemClassificationByName, so those names are
            // recognised by both methods.
            if (name == StringTable.Get(14060))
            {
                result = StringTable.Get(1666);
            }
            else if (name == StringTable.Get(14102))
            {
                result = StringTable.Get(1678);
            }
            else if (name == StringTable.Get(14142))
            {
                result = StringTable.Get(1706);
            }
            else if (name == StringTable.Get(14178))
            {
                result = StringTable.Get(2560);
            }
            else if (name == StringTable.Get(14218))
            {
                result = StringTable.Get(2576);
            }
            else if (name == StringTable.Get(14268))
            {
                result = StringTable.Get(1690);
            }
            else if (name == StringTable.Get(1028))
            {
                result = StringTable.Get(2196);
            }
            else if (name == StringTable.Get(2074))
            {
                result = StringTable.Get(2204);
            }
            else if (name == StringTable.Get(14304))
            {
                result = StringTable.Get(2594);
            }
            else if (name == StringTable.Get(14328))
            {
                result = StringTable.Get(1654);
            }
            else if (name == StringTable.Get(2496))
            {
                result = StringTable.Get(1722);
            }
            else if (name == StringTable.Get(14362))
            {
                result = StringTable.Get(1642);
            }
            else if (name == StringTable.Get(14396))
            {
                result = StringTable.Get(930);
            }
            else if (name == StringTable.Get(2548))
            {
                result = StringTable.Get(1734);
            }
            else
            {
                // Input that matches no entry comes back unchanged, so callers always get either a
                // paired table value or their own text.
                result = enName;
            }
            return result;
        }

        /// <summary>
        /// 根据管系统名称获取管系统分类
        /// </summary>
        /// <param name="name">管系统名称</param>
        /// <returns></returns>
        public static MEPSystemClassification GetMEPSystemClassificationByName(string name)
        {
            // UndefinedSystemType is the default when no entry matches. The 14840 branch also sets
            // UndefinedSystemType, so a caller cannot tell a recognised name from an unknown one
            // by the result alone.
            MEPSystemClassification result = MEPSystemClassification.UndefinedSystemType;
            string text = name;
            if (text == StringTable.Get(14440))
            {
                // The numeric casts produce the enum member that has that underlying value.
                // Changing a number changes the classification returned for that name, even though
                // no member name appears here.
                result = (MEPSystemClassification)32;
            }
            else if (text == StringTable.Get(14476))
            {
                result = (MEPSystemClassification)14;
            }
            else if (text == StringTable.Get(14506))
            {
                result = (MEPSystemClassification)15;
            }
            else if (text == StringTable.Get(14540))
            {
                result = (MEPSystemClassification)13;
            }
            else if (text == StringTable.Get(14560))
            {
                result = (MEPSystemClassification)5;
            }
            else if (text == StringTable.Get(2224))
            {
                result = (MEPSystemClassification)20;
            }
            else if (text == StringTable.Get(2262))
            {
                result = (MEPSystemClassification)19;
            }
            else if (text == StringTable.Get(2050))
            {
                result = MEPSystemClassification.ExhaustAir;
            }
            else if (text == StringTable.Get(14586))
            {
                result = (MEPSystemClassification)11;
            }
            else if (text == StringTable.Get(2298))
            {
                result = (MEPSystemClassification)24;
            }
            else if (text == StringTable.Get(2330))
            {
                result = (MEPSystemClassification)26;
            }
            else if (text == StringTable.Get(2366))
            {
                result = (MEPSystemClassification)25;
            }
            else if (text == StringTable.Get(2410))
            {
                result = (MEPSystemClassification)23;
            }
            else if (text == StringTable.Get(1028))
            {
                result = (MEPSystemClassification)28;
            }
            else if (text == StringTable.Get(2074))
            {
                result = (MEPSystemClassification)29;
            }
            else if (text == StringTable.Get(14608))
            {
                result = (MEPSystemClassification)12;
            }
            else if (text == StringTable.Get(2090))
            {
                result = (MEPSystemClassification)4;
            }
            else if (text == StringTable.Get(2442))
            {
                result = (MEPSystemClassification)22;
            }
            else if (text == StringTable.Get(14630))
            {
                result = (MEPSystemClassification)30;
            }
            else if (text == StringTable.Get(14660))
            {
                result = (MEPSystemClassification)6;
            }
            else if (text == StringTable.Get(14688))
            {
                result = (MEPSystemClassification)31;
            }
            else if (text == StringTable.Get(14722))
            {
                result = (MEPSystemClassification)21;
            }
            else if (text == StringTable.Get(2110))
            {
                result = MEPSystemClassification.ReturnAir;
            }
            else if (text == StringTable.Get(2464))
            {
                result = MEPSystemClassification.ReturnHydronic;
            }
            else if (text == StringTable.Get(2496))
            {
                result = MEPSystemClassification.DomesticHotWater;
            }
            else if (text == StringTable.Get(14752))
            {
                result = (MEPSystemClassification)10;
            }
            else if (text == StringTable.Get(14772))
            {
                result = (MEPSystemClassification)18;
            }
            else if (text == StringTable.Get(2132))
            {
                result = MEPSystemClassification.SupplyAir;
            }
            else if (text == StringTable.Get(2516))
            {
                result = MEPSystemClassification.SupplyHydronic;
            }
            else if (text == StringTable.Get(14786))
            {
                result = (MEPSystemClassification)27;
            }
            else if (text == StringTable.Get(14818))
            {
                result = (MEPSystemClassification)9;
            }
            else if (text == StringTable.Get(14840))
            {
                result = MEPSystemClassification.UndefinedSystemType;
            }
            else if (text == StringTable.Get(2548))
            {
                result = MEPSystemClassification.DomesticColdWater;
            }
            return result;
        }

        /// <summary>
        /// 管件到连接件的距离
        /// </summary>
        /// <param name="fi">管件</param>
        /// <param name="point">空间点</param>
        public static double GetPointToFamilyInstance(FamilyInstance fi, XYZ point)
        {
            // The instance must be placed by a point, because the cast to LocationPoint yields
            // null for other locations and .Point then throws. The distance is measured from that
            // insertion point, not from any connector, in Revit internal length units.
            return (fi.Location as LocationPoint).Point.DistanceTo(point);
        }

        /// <summary>
        /// 获取元素的连接点
        /// </summary>
        /// <param name="elem">族实例</param>
        /// <returns>Type: Connector, 元素的连接点</returns>
        public static Connector GetElementConnector(Element elem)
        {
            ConnectorSetIterator connectorSetIterator = null;
            Connector result = null;
            // Only a FamilyInstance is searched. Any other element, including null, returns null.
            if (elem is FamilyInstance)
            {
                // The first non-null connector in the set's iteration order is returned. Which
                // connector that is depends on the order the ConnectorSet yields, not on domain or
                // position.
                ConnectorSet connectors = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                connectorSetIterator = connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;
                    if (connector != null)
                    {
                        result = connector;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取元素的流出端连接点（元素可以是管道、电气连接件、风管或者其他）
        /// </summary>
        /// <param name="elem">Type: Element</param>
        /// <returns>Type: Connector（流出端连接点）</returns>
        public static Connector GetElementOutConnector(Element elem, Domain domain)
        {
            ConnectorSetIterator connectorSetIterator = null;
            Connector result = null;
            if (elem is FamilyInstance)
            {
                ConnectorManager connectorManager = (elem as FamilyInstance).MEPModel.ConnectorManager;
                // A null ConnectorManager yields null instead of an exception. This guard sits
                // after MEPModel is read.
                if (connectorManager == null)
                {
                    return null;
                }
                ConnectorSet connectors = connectorManager.Connectors;
                connectorSetIterator = connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;
                    // The domain and the Out direction must both match. For a fitting with several
                    // outlets in one domain, only the first Out connector met is returned.
                    if (connector != null && domain == connector.Domain && connector.Direction == FlowDirectionType.Out)
                    {
                        result = connector;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取元素的连接点
        /// </summary>
        /// <param name="elem">Type: Element</param>
        /// <param name="domain">Type: Domain</param>
        public static Connector GetElementConnector(Domain domain, Element elem)
        {
            ConnectorSetIterator connectorSetIterator = null;
            Connector result = null;
            if (elem is FamilyInstance)
            {
                // This overload takes the domain first, which separates it from
                // GetElementConnector(FamilyInstance, Domain). That overload returns a list of
                // every matching connector, while this one returns only the first of any
                // direction.
                ConnectorManager connectorManager = (elem as FamilyInstance).MEPModel.ConnectorManager;
                if (connectorManager == null)
                {
                    return null;
                }
                ConnectorSet connectors = connectorManager.Connectors;
                connectorSetIterator = connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;
                    // Only the domain is checked, so the result may be an In, Out or bidirectional
                    // connector.
                    if (connector != null && domain == connector.Domain)
                    {
                        result = connector;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 设置注释参数值
        /// </summary>
        /// <param name="fInstance">族实例</param>
        /// <param name="beUse">是否采用注释</param>
        /// <returns></returns>
        public static bool SetAnnotationProportation(FamilyInstance fInstance, bool beUse)
        {
            if (fInstance == null)
            {
                return false;
            }
            // The built-in parameter is given by its raw integer value. False is returned when the
            // instance is null, or when the parameter is absent or read-only, and nothing is
            // written in those cases.
            Parameter parameter = fInstance.GetParameter((BuiltInParameter)(-1114242));
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }
            // The flag is stored as an integer, 1 for true and 0 for false. The return value is
            // whatever Parameter.Set reports, so a rejected value also gives false.
            int value = 0;
            if (beUse)
            {
                value = 1;
            }
            return parameter.Set(value);
        }

        /// <summary>
        /// 获取元素的流入端连接点（元素可以是管道、电气连接件、风管或者其他）
        /// </summary>
        /// <param name="elem">Type: Element</param>
        /// <param name="domain">Type: Domain</param>
        /// <returns>Type: Connector（流入端连接点）</returns>
        public static Connector GetElementInConnector(Element elem, Domain domain)
        {
            ConnectorSetIterator connectorSetIterator = null;
            Connector result = null;
            if (elem is FamilyInstance)
            {
                ConnectorSet connectors = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                connectorSetIterator = connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;
                    // This mirrors GetElementOutConnector but looks for the In direction. It has
                    // no null guard on ConnectorManager.
                    if (connector != null && domain == connector.Domain && connector.Direction == FlowDirectionType.In)
                    {
                        result = connector;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取元素的未连接的连接点
        /// </summary>
        /// <param name="elem">Type: Element</param>
        /// <returns>Type: Connector（未连接的连接点）</returns>
        public static Connector GetElementUnConnector(Element elem)
        {
            ConnectorSetIterator connectorSetIterator = null;
            Connector result = null;
            if (elem is FamilyInstance)
            {
                ConnectorSet connectors = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                connectorSetIterator = connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;
                    // IsConnected is false for an open end, so the result is the first open
                    // connector in set order. If every connector is joined, the result is null.
                    if (connector != null && !connector.IsConnected)
                    {
                        result = connector;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取元素的未连接的连接点
        /// </summary>
        /// <param name="elem">Type: Element</param>
        /// <returns>Type: Connector（未连接的连接点）</returns>
        public static Connector GetElementRelDownUnConnector(Element elem)
        {
            ConnectorSetIterator connectorSetIterator = null;
            Connector result = null;
            // Starting at double.MaxValue makes the first unconnected connector always qualify.
            // Later ones replace it when their Z is lower or equal.
            double lowestZ = double.MaxValue;
            if (elem is FamilyInstance)
            {
                ConnectorSet connectors = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                connectorSetIterator = connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;
                    // Because the test uses >=, a tie goes to the connector met later. For
                    // example, with unconnected origins at Z = 3.0, 1.0 and 1.0, lowestZ goes 3.0,
                    // then 1.0, then stays 1.0, and the third connector is returned. Connected
                    // connectors are skipped whatever their height.
                    if (connector != null && !connector.IsConnected && lowestZ >= connector.Origin.Z)
                    {
                        lowestZ = connector.Origin.Z;
                        result = connector;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取元素的所有的连接点
        /// </summary>
        /// <param name="elem">Type: Element</param>
        /// <returns>Type: List&lt;Connector&gt;（所有连接点）</returns>
        public static List<Connector> GetElementAllConnector(Element elem)
        {
            ConnectorSetIterator connectorSetIterator = null;
            List<Connector> list = new List<Connector>();
            if (elem is FamilyInstance)
            {
                ConnectorManager connectorManager = (elem as FamilyInstance).MEPModel.ConnectorManager;
                if (connectorManager == null)
                {
                    // A missing ConnectorManager, like a non-FamilyInstance element, yields an
                    // empty list rather than null, so callers can iterate the result directly.
                    return list;
                }
                ConnectorSet connectors = connectorManager.Connectors;
                connectorSetIterator = connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;
                    if (connector != null)
                    {
                        list.Add(connector);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 获取管道的已连接的连接点
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <returns>已连接的连接点集合</returns>
        public static List<Connector> GetPipeConnConnector(Pipe pipe)
        {
            // A Pipe exposes its ConnectorManager directly, without going through MEPModel. A pipe
            // joined at both ends yields two connectors, and an unjoined pipe yields an empty
            // list.
            ConnectorSetIterator connectorSetIterator = pipe.ConnectorManager.Connectors.ForwardIterator();
            List<Connector> list = new List<Connector>();
            while (connectorSetIterator.MoveNext())
            {
                Connector connector = connectorSetIterator.Current as Connector;
                if (connector.IsConnected)
                {
                    list.Add(connector);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取元素的所有连接点
        /// </summary>
        /// <param name="elem">Type: FamilyInstance</param>
        /// <returns>Type: List&lt;Connector&gt;（指定专业的连接点）</returns>
        public static List<Connector> GetElementConnector(FamilyInstance elem, Domain domain)
        {
            ConnectorSetIterator connectorSetIterator = null;
            List<Connector> list = new List<Connector>();
            // A null instance gives an empty list. Otherwise every connector in the given domain
            // is collected in set order, whatever its direction or connection state.
            if (elem != null)
            {
                ConnectorSet connectors = elem.MEPModel.ConnectorManager.Connectors;
                connectorSetIterator = connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector connector = connectorSetIterator.Current as Connector;
                    if (connector != null && connector.Domain == domain)
                    {
                        list.Add(connector);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 管道与族管件连接（仅能保证坐标一致）
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public bool ConnectPipeToEquipment(FamilyInstance elem, Pipe pipe)
        {
            // The pipe is wrapped in HYPiping, whose StartConnector and EndConnector give the
            // pipe's two end connectors.
            bool result = false;
            HYPiping<Pipe> hypiping = new HYPiping<Pipe>(pipe);
            // Only piping-domain connectors of the equipment are considered, taken from the list
            // overload in set order.
            foreach (Connector item in BradaDor.GetElementConnector(elem, Domain.DomainPiping))
            {
                // The first equipment connector whose PipeSystemType equals that of the pipe's
                // start connector is used, and the loop stops there. If none matches, nothing is
                // connected and false is returned.
                if (item.PipeSystemType == hypiping.StartConnector.Connector.PipeSystemType)
                {
                    // When the equipment connector lies at the pipe's start point, the start end
                    // is joined. Otherwise the end connector is joined without its origin being
                    // compared. ConnectTo modifies the model, so the call must run inside an open
                    // transaction.
                    if (item.Origin.IsAlmostEqualTo(hypiping.StartConnector.Origin))
                    {
                        item.ConnectTo(hypiping.StartConnector.Connector);
                    }
                    else
                    {
                        item.ConnectTo(hypiping.EndConnector.Connector);
                    }
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
