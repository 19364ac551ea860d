/*
 * Keeps track of auxiliary detail lines drawn in a Revit view, and of boost-pipe settings. Both
 * live in per-user XML files, which the constructors copy from the product data folder when they
 * are missing. The drawing methods take points from the user or from a family instance and build
 * start/end pairs, through BradaDor or the GetDLEndPoint overloads here. They then create detail
 * lines or arcs and pass each new element id, with a caller-chosen GUID, to SaveAuxiliaryLineInfo.
 * The deletion methods read those records back by GUID, match them by id text against
 * line-category elements in a document, delete the matches and drop that GUID's records. Document
 * edits are made directly, so the caller must hold an open Revit transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using WelviVio;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Controls;

namespace WelviVio.DataModel
{
    public class AuxiliaryLineOperate
    {
        /// <summary>
        /// These Revit handles are set only by the ExternalCommandData constructor. With the
        /// parameterless constructor they stay null, so the picking and drawing methods that use
        /// them need the other constructor.
        /// </summary>
        private ExternalCommandData _exCommand;
        private UIApplication _uiApplication;
        private UIDocument _uiDocument;
        private Document _currentDocument;
        private Autodesk.Revit.UI.Selection.Selection _selection;
        /// <summary>
        /// Captured once at construction. DrawCircleLine draws into this view even if the active
        /// view changes later, while DefineDetailLine reads ActiveView afresh.
        /// </summary>
        private Autodesk.Revit.DB.View _currentView;

        /// <summary>
        /// 辅助线设置XML文件
        /// </summary>
        private string xmlPath;
        /// <summary>
        /// User copy of the boost-pipe settings. Like xmlPath (the id-per-GUID registry), it is
        /// filled in by CopyAuxiliaryLineXml before any other method runs.
        /// </summary>
        private string boostXmlPath;

        /// <summary>
        /// Prepares only the XML files and captures no Revit context, so only the settings methods
        /// and those taking a Document or FamilyInstance work afterwards.
        /// </summary>
        public AuxiliaryLineOperate()
        {
            xmlPath = ""; 
            boostXmlPath = "";

            CopyAuxiliaryLineXml();
        }

        /// <summary>
        /// 辅助线绘制
        /// </summary>
        /// <param name="exCommand"></param>
        public AuxiliaryLineOperate(ExternalCommandData exCommand)
        {
            xmlPath = "";
            boostXmlPath = "";

            _exCommand = exCommand;
            // Each handle is read from the one before it, so an active UI document must exist when
            // the command runs.
            _uiApplication = _exCommand.Application;
            _uiDocument = _uiApplication.ActiveUIDocument;
            _currentDocument = _uiDocument.Document;
            _selection = _uiDocument.Selection;
            _currentView = _currentDocument.ActiveView;
            
            CopyAuxiliaryLineXml();
        }

        /// <summary>
        /// 复制辅助线配置文件到用户目录下
        /// </summary>
        private void CopyAuxiliaryLineXml()
        {
            //用户目录辅助线配置文件
            xmlPath = Path.Combine(Product.UserDataLocation, "管线辅助线配置2017.xml");
            // Built by string concatenation with a backslash. File.Copy does not create folders,
            // so the Xml_data subfolder must already exist in the user location.
            boostXmlPath = Path.Combine(new string[] { Product.UserDataLocation + @"\Xml_data\增压管线配置.xml" });

            try
            {
                //不存在则复制
                if (!File.Exists(xmlPath))
                {
                    File.Copy(Path.Combine(Product.DataLocation, "管线辅助线配置2017.xml"), xmlPath);
                }
                if (!File.Exists(boostXmlPath))
                {
                    File.Copy(Path.Combine(Product.DataLocation, @"Xml_data\增压管线配置.xml"), boostXmlPath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region 增压设备

        /// <summary>
        /// 获取增压管线设置
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, int> GetBoostSetting()
        {
            Dictionary<string, int> dicSet = new Dictionary<string, int>();

            XElement xe = XElement.Load(boostXmlPath);
            // Only direct children named BoostControl are read, and each of their attributes
            // becomes one entry. For example, BoostControl with A="3" B="5" gives {A:3, B:5}.
            foreach (var element in xe.Elements())
            {
                if (element.Name != "BoostControl")
                {
                    continue;
                }
                foreach (var att in element.Attributes())
                {
                    // Convert.ToInt32 throws on non-numeric text. Dictionary.Add throws if two
                    // BoostControl elements share an attribute name.
                    int value = Convert.ToInt32(att.Value);
                    string key = att.Name.ToString();
                    dicSet.Add(key, value);
                }

            }

            return dicSet;
        }

        /// <summary>
        /// 保存增压管线设置
        /// </summary>
        public void SaveBoostSetting(Dictionary<string, int> dicSet)
        {
            XElement xe = XElement.Load(boostXmlPath);
            foreach (var element in xe.Elements())
            {
                if (element.Name != "BoostControl")
                {
                    continue;
                }
                // Only attributes already in the file are updated. Keys with no matching attribute
                // are ignored and none are added, so the shipped file fixes which settings exist.
                foreach (var att in element.Attributes())
                {
                    foreach (var item in dicSet)
                    {
                        if (att.Name.ToString() == item.Key)
                        {
                            att.SetValue(item.Value);
                        }
                    }
                }

            }
            xe.Save(boostXmlPath);
        }
 
        /// <summary>
        /// 增压设备画半径线
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="radius"></param>
        /// <param name="alGuid"></param>
        /// <param name="listNum"></param>
        public DetailCurve DrawRangLine(FamilyInstance fi, double radius, string alGuid,int listNum = 1)
        {
            Document doc = fi.Document;

            // The instance must be placed by a point. For any other location, the cast yields null
            // and reading Point throws.
            XYZ xyz = (fi.Location as LocationPoint).Point;

            DetailCurve detailCurve = BradaDor.DrawRangLine(doc, xyz, radius);

            if (string.IsNullOrEmpty(alGuid))
            {
                // Lines drawn without a GUID share this fixed default, so one delete call with it
                // removes all of them together.
                alGuid = "97EB37A3-B128-422A-8CD9-6CA7FF060102";
            }
            SaveAuxiliaryLineInfo(detailCurve.Id, alGuid);

            // Regenerate runs after the record is saved, so the XML already lists the curve even
            // if regeneration fails.
            doc.Regenerate();

            return detailCurve;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 绘制增压半圆线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="arc"></param>
        /// <param name="els"></param>
        /// <param name="p"></param>
        private void HalfClicularLine(Document doc, Arc arc, ref ElementSet els, bool p)
        {
            // Tessellated points run from the arc's start to its end. The loops join pairs of them
            // with straight chords, stepping two points at a time from both ends of a range toward
            // its middle, and each chord is added to els for the caller.
            IList<XYZ> pointList = arc.Tessellate();

            int lowPoint, lowend, upPoint, upend;

            DetailCurve dcur = null;
            // Example with 17 points and p true: upend 4, lowend 15, upPoint 5. The first loop
            // draws only 0–4, and the second draws 5–15, 7–13 and 9–11.
            if (p)
            {
                lowPoint = 0;
                upend = pointList.Count / 4;
                lowend = pointList.Count - 2;
                upPoint = upend + 1;

                // As a do-while, each loop draws one chord before its condition is first checked.
                do
                {
                    dcur = BradaDor.DrawDetailLine(doc, pointList[lowPoint], pointList[upend]);
                    els.Insert(dcur);

                    lowPoint += 2;
                    upend -= 2;

                } while (lowPoint < upend);

                do
                {
                    dcur = BradaDor.DrawDetailLine(doc, pointList[upPoint], pointList[lowend]);
                    els.Insert(dcur);

                    upPoint += 2;
                    lowend -= 2;
                } while (upPoint < lowend);
            }
            else
            {
                // Mirror case with 17 points: lowPoint 16, upend 12, upPoint 11. The first loop
                // draws only 16–12, and the second draws 11–0, 9–2 and 7–4.
                lowPoint = pointList.Count - 1;
                upend = pointList.Count * 3 / 4;
                lowend = 0;
                upPoint = upend - 1;

                do
                {
                    dcur = BradaDor.DrawDetailLine(doc, pointList[lowPoint], pointList[upend]);
                    els.Insert(dcur);

                    lowPoint -= 2;
                    upend += 2;

                } while (upend < lowPoint);

                do
                {
                    dcur = BradaDor.DrawDetailLine(doc, pointList[upPoint], pointList[lowend]);
                    els.Insert(dcur);

                    lowend += 2;
                    upPoint -= 2;
                } while (lowend < upPoint);
            }
        }

        #endregion

        #region 辅助线实体
        /// <summary>
        /// 保存辅助线信息
        /// </summary>
        /// <param name="eID"></param>
        /// <param name="alGuid"></param>
        private void SaveAuxiliaryLineInfo(ElementId eID,string alGuid)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // The whole file is loaded and saved for each id, so drawing n lines rewrites it n
                // times. The same id may be stored more than once.
                doc.Load(xmlPath);//加载Document对象

                // The root must be named Auxiliary_Line, or root is null and AppendChild throws.
                // Each record is a child of the same name, with the id as text and the GUID as an
                // attribute.
                XmlNode root = doc.SelectSingleNode("Auxiliary_Line");//查找<Auxiliary_Line>
                XmlElement elem = doc.CreateElement("Auxiliary_Line");//创建一个<Auxiliary_Line>节点
                elem.InnerText = eID.ToString();//设置Auxiliary_Line节点的文本
                elem.SetAttribute("GUID", alGuid);//设置该节点GUID属性

                root.AppendChild(elem);//添加到<Auxiliary_Line>节点中

                doc.Save(xmlPath);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取辅助线
        /// </summary>
        /// <param name="alGuid"></param>
        /// <returns></returns>
        private List<string> GetAuxiliaryLine(string alGuid)
        {
            List<string> lists = new List<string>();
            try
            {
                XmlDocument doc = new XmlDocument();

                //加载Document对象  
                doc.Load(xmlPath);
                //得到<Auxiliary_Line>节点的所有子节点
                XmlNodeList xnl = doc.SelectSingleNode("Auxiliary_Line").ChildNodes;
            
                foreach (XmlNode item in xnl)//遍历所有子节点
                {
                    // Every child of the root must carry a GUID attribute, or the indexer returns
                    // null and this line throws. The match is exact and case-sensitive.
                    if (item.Attributes["GUID"].Value.ToString() != alGuid)
                    {
                        continue;
                    }

                    // Ids come back as the text ElementId.ToString gave when saving, so callers
                    // compare them with element ids as text.
                    lists.Add(item.InnerText);
                }

            }
            catch (Exception)
            {
                throw;
            }
            return lists;
        }

        /// <summary>
        /// 删除辅助线信息
        /// </summary>
        private void DeleteAuxiliaryLine(string alGuid)
        {
            try
            {
                // Matches are gathered first and removed afterwards, because ChildNodes is a live
                // list and removing from it during the foreach would disturb the walk.
                List<XmlNode> deleteNodeNum = new List<XmlNode>();
                XmlDocument doc = new XmlDocument();

                //加载Document对象  
                doc.Load(xmlPath);
                //得到<Auxiliary_Line>节点的所有子节点
                XmlNode xmlNode = doc.SelectSingleNode("Auxiliary_Line");
                XmlNodeList xnl = xmlNode.ChildNodes;

                foreach (XmlNode item in xnl)//遍历所有子节点
                {
                    if (item.Attributes["GUID"].Value.ToString() != alGuid)
                    {
                        continue;
                    }
                    deleteNodeNum.Add(item);
                }
                foreach (XmlNode item in deleteNodeNum)
                {
                    xmlNode.RemoveChild(item);
                }
                doc.Save(xmlPath);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 从文档中删除辅助线
        /// </summary>
        /// <param name="alGuid"></param>
        /// <returns></returns>
        public bool DeleteRangLine(Document document, string alGuid,bool returnBool)
        {
            bool result = false;
            // Returns false without touching the document when the GUID has no records. It also
            // does so when no recorded id is found among line elements, and in that case the
            // records stay in the file.
            List<string> auxLines = GetAuxiliaryLine(alGuid);
 
            if (auxLines.Count <= 0)
            {
                return false;
            }
            else
            {
                //从文档中取辅助线
                FilteredElementCollector FEC = new FilteredElementCollector(document);
                FEC.OfCategory(BuiltInCategory.OST_Lines);
                List<Element> DCur = new List<Element>();
                // Every element is compared with every stored id as text, so the cost grows with
                // elements times records.
                foreach (Element item in FEC)
                {
                    foreach (string id in auxLines)
                    {
                        if (item.Id.ToString() != id)
                        {
                            continue;
                        }
                        DCur.Add(item);
                    }
                }
                if (DCur.Count <= 0)
                {
                    return false;
                }
                else
                {
                    foreach (Element item in DCur)
                    {
                        // Elements are deleted before the records, so if a deletion throws, the
                        // file still lists the GUID's ids.
                        document.DeleteElement(item);
                    }

                    // Removes every record of the GUID, including ids that were not found in this
                    // document.
                    DeleteAuxiliaryLine(alGuid);
                    document.Regenerate();

                    result = true;
                    // The count shown is the number of matched elements, not of stored records.
                    BelbeTec.Show("已删除" + DCur.Count.ToString() + "个辅助线！");
                }
            }
            return result;
        }

        /// <summary>
        /// 从文档中删除辅助线
        /// </summary>
        /// <param name="alGuid"></param>
        /// <returns></returns>
        public void DeleteRangLine(Document document, string alGuid)
        {
            // Matches the same way as the bool overload, but tells the user when the GUID has no
            // records and returns silently when none of them is in the document.
            List<string> auxLines = GetAuxiliaryLine(alGuid);
            if (auxLines.Count <= 0)
            {
                BelbeTec.Show("该构件没有创建过辅助线！");
                return;
            }
            //从文档中取辅助线
            FilteredElementCollector FEC = new FilteredElementCollector(document);
            FEC.OfCategory(BuiltInCategory.OST_Lines);
            List<Element> DCur = new List<Element>();
            foreach (Element item in FEC)
            {
                foreach (string id in auxLines)
                {
                    if (item.Id.ToString() != id)
                    {
                        continue;
                    }
                    DCur.Add(item);
                }
            }
            if (DCur.Count <= 0)
            {
                return;
            }
            foreach (Element item in DCur)
            {
                document.DeleteElement(item);
            }

            DeleteAuxiliaryLine(alGuid);
            document.Regenerate();
        }

        /// <summary>
        /// 删除增压管线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="alGuid"></param>
        public void DeleteBoostLine(Document document, string alGuid, bool beBoostLine)
        {
            List<string> auxLines = GetAuxiliaryLine(alGuid);
            // The message appears only when beBoostLine is true. Otherwise an empty record list
            // falls through, matches nothing and returns at the DCur check with nothing changed.
            if (auxLines.Count <= 0 && beBoostLine)
            {
                BelbeTec.Show("该构件没有布置增压管！");
                return;
            }
            //从文档中取辅助线
            FilteredElementCollector FEC = new FilteredElementCollector(document);
            FEC.OfCategory(BuiltInCategory.OST_Lines);
            List<Element> DCur = new List<Element>();
            foreach (Element item in FEC)
            {
                foreach (string id in auxLines)
                {
                    if (item.Id.ToString() != id)
                    {
                        continue;
                    }
                    DCur.Add(item);
                }
            }
            if (DCur.Count <= 0)
            {
                return;
            }
            foreach (Element item in DCur)
            {
                document.DeleteElement(item);
            }

            DeleteAuxiliaryLine(alGuid);
            document.Regenerate();

        }

        /// <summary>
        /// 绘制矩形线
        /// </summary>
        public bool DrawRectangleLine(double xSide, double ySide, double xDis, double yDis, string alGuid)
        {
            // Waits for the user to drag a box. Cancelling raises Revit's
            // OperationCanceledException, which propagates out of this method.
            PickedBox pb = _selection.PickBox(PickBoxStyle.Crossing, "请选取矩形选框");

            XYZ minPoint = pb.Min;
            XYZ maxPoint = pb.Max;

            //矩形对角点
            IList<XYZ> diagonalPoint = BradaDor.GetDiagonalPoint(minPoint, maxPoint, xSide, ySide);

            //直角方向端点
            Dictionary<XYZ, XYZ> dicPoint = BradaDor.GetDLEndPoint(diagonalPoint[0], diagonalPoint[1], xDis, yDis);

            // An empty pair list means nothing is drawn or recorded, and the caller gets false.
            if (dicPoint.Count < 1)
            {
                return false;
            }

            ICollection<ElementId> eIDs = new List<ElementId>();
            foreach (KeyValuePair<XYZ, XYZ> item in dicPoint)
            {
                DetailLine det = BradaDor.DrawDetailLine(_currentDocument, item.Key, item.Value);

                // Each line is recorded under alGuid as soon as it exists, so one delete call with
                // that GUID removes the whole set.
                SaveAuxiliaryLineInfo(det.Id, alGuid);
                eIDs.Add(det.Id);
            }
            // Runs once, after all lines are created, with their collected ids.
            BradaDor.SetDetailLineView(eIDs, _exCommand);
            return true;
        }

        /// <summary>
        /// 绘制圆弧辅助线
        /// </summary>
        /// <param name="xSide"></param>
        /// <param name="ySide"></param>
        /// <param name="xDis"></param>
        /// <param name="yDis"></param>
        /// <param name="alGuid"></param>
        /// <returns></returns>
        public bool DrawRectangleArc(double xSide, double ySide, double xDis, double yDis, string alGuid)
        {
            PickedBox pb = _selection.PickBox(PickBoxStyle.Crossing, "请选取矩形选框");
            XYZ minPoint = pb.Min;
            XYZ maxPoint = pb.Max;

            //矩形对角点
            IList<XYZ> diagonalPoint = BradaDor.GetDiagonalPoint(minPoint, maxPoint, xSide, ySide);

            //直角方向端点
            IList<Dictionary<XYZ, XYZ>> dcLines = GetDLEndPoint(diagonalPoint[0], diagonalPoint[1], xDis, yDis);
            
            if (dcLines == null || dcLines.Count < 1)
            {
                return false;
            }
            ICollection<ElementId> eIDs = new List<ElementId>();
            //X方向的辅助线--半圆
            foreach (KeyValuePair<XYZ, XYZ> item in dcLines[0])
            {
                // Pairs from the X list become arcs; pairs from the Y list below stay straight.
                DetailCurve det = DrawCircleLine(item.Key, item.Value, GetRadius(item.Key, item.Value));

                SaveAuxiliaryLineInfo(det.Id, alGuid);
                eIDs.Add(det.Id);
            }
            //Y方向的辅助线
            foreach (KeyValuePair<XYZ, XYZ> item in dcLines[1])
            {
                DetailLine det = BradaDor.DrawDetailLine(_currentDocument, item.Key, item.Value);
                SaveAuxiliaryLineInfo(det.Id, alGuid);
                eIDs.Add(det.Id);
            }

            BradaDor.SetDetailLineView(eIDs, _exCommand);
            return true;
        }

        /// <summary>
        /// Twice the distance between the points, so it never falls below the half chord that
        /// GetCenterCircle takes a square root against. For example, points 10 apart give 20.
        /// </summary>
        private double GetRadius(XYZ minXyz, XYZ maxXyz)
        {
            return ((minXyz.DistanceTo(maxXyz))) * 2;
        }
        
        /// <summary>
        /// 绘制菱形辅助线
        /// </summary>
        /// <param name="xSide"></param>
        /// <param name="ySide"></param>
        /// <param name="xDis"></param>
        /// <param name="yDis"></param>
        /// <param name="alGuid"></param>
        /// <returns></returns>
        public bool DrawDiamondLine(double xSide, double ySide, double xDis, double yDis, string alGuid)
        {
            // Three sequential picks. Cancelling any of them raises Revit's cancellation exception
            // before anything is drawn.
            XYZ placePoint = _selection.PickPoint("请选择菱形点位:1");
            XYZ placePoint2 = _selection.PickPoint("请选择菱形点位:2");
            XYZ placePoint3 = _selection.PickPoint("请选择菱形点位:3");

            //菱形对角点
            IList<XYZ> diagonalPoint = BradaDor.GetDiagonalPoint(placePoint, placePoint2, placePoint3, xSide, ySide);

            //菱形延伸线端点
            Dictionary<XYZ, XYZ> dicPoint = BradaDor.GetDLEndPoint(diagonalPoint[0], diagonalPoint[1], diagonalPoint[2], xDis, yDis);
            if (dicPoint.Count < 1)
            {
                return false;
            }
            ICollection<ElementId> eIDs = new List<ElementId>();
            foreach (KeyValuePair<XYZ, XYZ> item in dicPoint)
            {
                DetailLine det = BradaDor.DrawDetailLine(_currentDocument, item.Key, item.Value);
                SaveAuxiliaryLineInfo(det.Id, alGuid);
                eIDs.Add(det.Id);
            }
            BradaDor.SetDetailLineView(eIDs,_exCommand);
            return true;
        }

        /// <summary>
        /// 绘制圆弧辅助线
        /// </summary>
        /// <param name="xSide"></param>
        /// <param name="ySide"></param>
        /// <param name="xDis"></param>
        /// <param name="yDis"></param>
        /// <param name="alGuid"></param>
        /// <returns></returns>
        public bool DrawDiamondArc(double xSide, double ySide, double xDis, double yDis, string alGuid)
        {
            XYZ placePoint = _selection.PickPoint("请选择菱形点位:1");
            XYZ placePoint2 = _selection.PickPoint("请选择菱形点位:2");
            XYZ placePoint3 = _selection.PickPoint("请选择菱形点位:3");

            //菱形对角点
            IList<XYZ> diagonalPoint = BradaDor.GetDiagonalPoint(placePoint, placePoint2, placePoint3, xSide, ySide);

            //菱形延伸线端点
            IList<Dictionary<XYZ, XYZ>> dcLines = GetDLEndPoint(diagonalPoint[0], diagonalPoint[1], diagonalPoint[2], xDis, yDis);

            if (dcLines.Count < 1 )
            {
                return false;
            }
            ICollection<ElementId> eIDs = new List<ElementId>();
            //Y方向的辅助线--半圆
            foreach (KeyValuePair<XYZ, XYZ> item in dcLines[1])
            {
                DetailCurve det = DrawCircleLine(item.Key, item.Value, GetRadius(item.Key, item.Value));
                SaveAuxiliaryLineInfo(det.Id, alGuid);
                eIDs.Add(det.Id);
            }
            //X方向的辅助线
            foreach (KeyValuePair<XYZ, XYZ> item in dcLines[0])
            {
                DetailLine det = BradaDor.DrawDetailLine(_currentDocument, item.Key, item.Value);
                SaveAuxiliaryLineInfo(det.Id, alGuid);
                eIDs.Add(det.Id);
            }
            BradaDor.SetDetailLineView(eIDs, _exCommand);
            return true;
        }

        /// <summary>
        /// 定义详图线并返回详图对象
        /// </summary>
        /// <param name="line"></param>
        /// <param name="alGuid"></param>
        /// <param name="elemId"></param>
        public string DefineDetailLine( ModelLine line, string alGuid, ref ElementId elemId)
        {
            // Returns an empty string on success and prompt text otherwise. elemId is written only
            // on success.
            if (line == null)
            {
                return "请选择详图线";
            }

            Curve crv = line.GeometryCurve;
            // A detail copy of the model line's curve is made in the current active view. Only if
            // it is a DetailLine is the model line deleted and the new id recorded.
            Element elem = _currentDocument.Create.NewDetailCurve(_currentDocument.ActiveView, crv);
            DetailLine dtln = elem as DetailLine;
            if (dtln == null)
            {
                return "请选择详图线";
            }
            _currentDocument.DeleteElement(line);

            elemId = dtln.Id;
            SaveAuxiliaryLineInfo(elemId, alGuid);

            return "";
        }

        /// <summary>
        /// 获取中心线坐标
        /// </summary>
        /// <param name="sPnt"></param>
        /// <param name="ePnt"></param>
        /// <returns></returns>
        public Autodesk.Revit.DB.XYZ GetCenterCircle(Autodesk.Revit.DB.XYZ sPnt, Autodesk.Revit.DB.XYZ ePnt, double radius, int radDir = 0)
        {
            Autodesk.Revit.DB.XYZ pcenter = null;

            Autodesk.Revit.DB.XYZ plStart = new Autodesk.Revit.DB.XYZ(sPnt.X, sPnt.Y, 0);
            Autodesk.Revit.DB.XYZ plEnd = new Autodesk.Revit.DB.XYZ(ePnt.X, ePnt.Y, 0);

            //弦方向单位向量
            Autodesk.Revit.DB.XYZ ltSp = plStart.Subtract(plEnd).Normalize();
            //Z轴正方向
            Autodesk.Revit.DB.XYZ ltSe = new Autodesk.Revit.DB.XYZ(0, 0, 1);

            //半弦长
            double sD = sPnt.DistanceTo(ePnt) / 2;
            //弦心距 
            double dK = System.Math.Sqrt(radius * radius - sD * sD);
            //求单位向量
            Autodesk.Revit.DB.XYZ unitVec = ltSp.CrossProduct(ltSe);

            //求出起始端点的中点，Z值取起点的Z值
            Autodesk.Revit.DB.XYZ xyzCenter = (sPnt.Add(ePnt)) / 2;
            xyzCenter = new Autodesk.Revit.DB.XYZ(xyzCenter.X, xyzCenter.Y, sPnt.Z);
            //根据方向求出圆心坐标
            if (radDir == 0)
                pcenter = xyzCenter.Subtract(dK * unitVec).Add(radius * unitVec);
            else
                pcenter = xyzCenter.Add(dK * unitVec).Subtract(radius * unitVec);

            return pcenter;
        }

        /// <summary>
        /// 获取直角辅助线延伸线端点
        /// </summary>
        /// <param name="minPoint">最小坐标点</param>
        /// <param name="maxPoint">最大坐标点</param>
        /// <param name="xDis">X方向延伸值</param>
        /// <param name="yDis">Y方向延伸值</param>
        /// <returns></returns>
        public IList<Dictionary<XYZ, XYZ>> GetDLEndPoint(XYZ minPoint, XYZ maxPoint, double xDis, double yDis)
        {
            IList<Dictionary<XYZ, XYZ>> dicPoints = new List<Dictionary<XYZ, XYZ>>();

            Dictionary<XYZ, XYZ> xDicPoints = new Dictionary<XYZ, XYZ>();
            Dictionary<XYZ, XYZ> yDicPoints = new Dictionary<XYZ, XYZ>();

            // Only minPoint.X and maxPoint.Y are stepped, and every output point has Z 0 whatever
            // the input heights.
            double minX = minPoint.X;
            double maxY = maxPoint.Y;

            //如果X和Y的值都不大于0那么就不能画
            if (xDis <= 0 && yDis <= 0)
            {
                // Returns null rather than empty lists, so DrawRectangleArc tests for null.
                return null;
            }
            //如果X值大于0才有必要计算
            if (xDis > 0)
            {
                // Vertical lines start at minPoint.X and continue while the next position plus one
                // more spacing stays below maxPoint.X. Example: X from 0 to 10 with xDis 3 gives
                // lines at 0, 3 and 6, each stored top end first.
                do
                {
                    XYZ xyzMinPoint = new XYZ(minX, minPoint.Y, 0);
                    XYZ xyzMaxPoint = new XYZ(minX, maxPoint.Y, 0);
                    xDicPoints.Add(xyzMaxPoint, xyzMinPoint);
                    minX += xDis;
                }
                while (minX + xDis < maxPoint.X);
            }
            //如果Y的值大于0才有必要计算
            if (yDis > 0)
            {
                // Horizontal lines step down from maxPoint.Y while above minPoint.Y. Y from 10 to
                // 0 with yDis 4 gives 10, 6 and 2, each stored left to right.
                do
                {
                    XYZ xyzMinPoint = new XYZ(minPoint.X, maxY, 0);
                    XYZ xyzMaxPoint = new XYZ(maxPoint.X, maxY, 0);
                    yDicPoints.Add(xyzMinPoint, xyzMaxPoint);
                    maxY -= yDis;
                }
                while (maxY > minPoint.Y);
            }
            // Index 0 is always the X list and index 1 the Y list, which the drawing methods rely
            // on.
            dicPoints.Insert(0, xDicPoints);
            dicPoints.Insert(1, yDicPoints);

            return dicPoints;
        }

        /// <summary>
        /// 获取菱形辅助线延伸线端点
        /// </summary>
        /// <param name="xOnePoint"></param>
        /// <param name="xTwoPoint"></param>
        /// <param name="yPoint"></param>
        /// <param name="xDis"></param>
        /// <param name="yDis"></param>
        /// <returns></returns>
        public IList<Dictionary<XYZ, XYZ>> GetDLEndPoint(XYZ xOnePoint, XYZ xTwoPoint, XYZ yPoint, double xDis, double yDis)
        {
            IList<Dictionary<XYZ, XYZ>> dicPoints = new List<Dictionary<XYZ, XYZ>>();

            Dictionary<XYZ, XYZ> xDicPoints = new Dictionary<XYZ, XYZ>();
            Dictionary<XYZ, XYZ> yDicPoints = new Dictionary<XYZ, XYZ>();

            // Spacing is measured along the two sides: xUnit runs from xOnePoint to xTwoPoint and
            // yUnit from xTwoPoint to yPoint. Points keep their own Z.
            double xDistance = xOnePoint.DistanceTo(xTwoPoint);
            double yDistance = yPoint.DistanceTo(xTwoPoint);

            XYZ xUnit = (xTwoPoint - xOnePoint).Normalize();
            XYZ yUnit = (yPoint - xTwoPoint).Normalize();

            XYZ xOneResult = new XYZ(0, 0, 0);
            XYZ yOneResult = new XYZ(0, 0, 0);

            // There is no null return here; when neither spacing is positive, both dictionaries
            // come back empty.
            double tempDis = 0;
            double tempDisY = 0;
            //如果X值大于0才有必要计算
            if (xDis > 0)
            {
                // Lines parallel to the second side step along the first side with the same
                // stopping rule as the rectangle case. Each pair is stored far end first.
                do
                {
                    xOneResult = xOnePoint + tempDis * xUnit;
                    yOneResult = xOnePoint + tempDis * xUnit + yDistance * yUnit;
                    xDicPoints.Add(yOneResult, xOneResult);
                    tempDis += xDis;
                }
                while (tempDis + xDis < xDistance);
            }
            //如果Y的值大于0才有必要计算
            if (yDis > 0)
            {
                // Both ends of the first side shift along yUnit while the offset stays below the
                // second side's length. With length 10 and yDis 4, the offsets are 0, 4 and 8.
                do
                {
                    xOneResult = xOnePoint + tempDisY * yUnit;
                    yOneResult = xTwoPoint + tempDisY * yUnit;
                    yDicPoints.Add(xOneResult, yOneResult);
                    tempDisY += yDis;
                }
                while (tempDisY < yDistance);
            }
            dicPoints.Insert(0, xDicPoints);
            dicPoints.Insert(1, yDicPoints);

            return dicPoints;
        }

        /// <summary>
        /// 绘制圆弧
        /// </summary>
        /// <param name="sPnt">开始坐标</param>
        /// <param name="ePnt">结束坐标</param>
        /// <param name="radius"></param>
        public DetailCurve DrawCircleLine(XYZ sPnt, XYZ ePnt, double radius)
        {
            // The centre is always computed with radDir 0. CreatHYArc receives both ends and that
            // centre, and the curve goes into the view captured at construction.
            XYZ pCenter = GetCenterCircle(sPnt, ePnt, radius, 0);
            Autodesk.Revit.DB.Curve curve = _currentDocument.CreatHYArc(sPnt, ePnt, pCenter);
            return _currentDocument.Create.NewDetailCurve(_currentView, curve);
        }

        #endregion
    }
}
