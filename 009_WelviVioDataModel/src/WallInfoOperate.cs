/*
 * Static helpers for wall energy data: they read region and wall heat-ratio tables and a wall
 * thickness value from XML files under the install folder, and pick wall types out of Revit walls
 * by kind and function. No state is shared between calls. Each method loads its file afresh and
 * each writing method saves before returning, so one call's edits are seen by the next.
 * SetWallTypeDefaultName joins both sides, adding a ratio entry for each document wall type the
 * table lacks.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI.Selection;
using WelviVio.BIM;
using WelviVio.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Autodesk.Revit.UI;
namespace WelviVio.DataModel
{
    /// <summary>
    /// 节能墙体属性操作类
    /// </summary>
    public class WallInfoOperate
    {
        /// <summary>
        /// The three paths are fixed at type initialisation from the install location.
        /// </summary>
        static string _wallInfoXmlPath = Product.InstallLocation + "\\02_Data\\DataModel\\WallInfo.xml";

        static string _wallRatioXmlPath = Product.InstallLocation + "\\02_Data\\DataModel\\WallHeatRatio.xml";

        static string _wallThickXmlPath = Product.InstallLocation + "\\02_Data\\DataModel\\WallThickness.xml";

        /// <summary>
        /// 获取所有区域墙体信息
        /// </summary>
        /// <returns></returns>
        public static IList<RegionArea> GetAllRegionArea()
        {
            IList<RegionArea> listRegionArea = new List<RegionArea>();
            XElement xe = XElement.Load(_wallInfoXmlPath);
            // Each child of the root becomes one RegionArea; a missing attribute throws on .Value,
            // and Convert parses the numbers with the current culture.
            foreach (XElement xe1 in xe.Elements())
            {
                RegionArea regionArea = new RegionArea();
                regionArea.RTypeId = Convert.ToInt32(xe1.Attribute("RTypeId").Value);
                regionArea.Spelling = xe1.Attribute("Spelling").Value;
                regionArea.Name = xe1.Attribute("Name").Value;
                regionArea.Latitude = Convert.ToDouble(xe1.Attribute("Latitude").Value);
                regionArea.Longitude = Convert.ToDouble(xe1.Attribute("Longitude").Value);
                regionArea.Shape3 = Convert.ToDouble(xe1.Attribute("Shape3").Value);
                regionArea.Shape4 = Convert.ToDouble(xe1.Attribute("Shape4").Value);
                listRegionArea.Add(regionArea);
            }
            return listRegionArea;
        }

        #region 墙体相关信息

        /// <summary>
        /// 选择构件筛选墙的类型
        /// </summary>
        /// <param name="listWall"></param>
        /// <param name="wKind"></param>
        /// <param name="funcNum"></param>
        /// <returns></returns>
        public static List<WallType> GetTermWallType( IList<Wall> listWall, WallKind wKind, int funcNum)
        {
            List<WallType> List_wallType = new List<WallType>();
            List<WallType> list_wallAllType = new List<WallType>();
            //获取所有墙类型
            foreach (Wall wall in listWall)
            {
                // Types are collected once each with List.Contains before filtering, so a type
                // used by many walls appears once in the result.
                if (!list_wallAllType.Contains(wall.WallType))
                    list_wallAllType.Add(wall.WallType);
            }
            //筛选层
            foreach (WallType wallType in list_wallAllType)
            {
                // A type is kept when its kind equals wKind and its FUNCTION_PARAM integer equals
                // funcNum; order follows first appearance in listWall.
                if (wallType.Kind == wKind && wallType.GetParameter(BuiltInParameter.FUNCTION_PARAM).AsInteger() == funcNum)
                {
                    List_wallType.Add(wallType);
                }
            }
            return List_wallType;
        }

        /// <summary>
        /// 筛选未选择构件的墙类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="wKind"></param>
        /// <param name="funcNum"></param>
        /// <returns></returns>
        public static List<WallType> GetTermWallType(Document doc, WallKind wKind, int funcNum)
        {
            //获取所有墙
            List<Element> listWall = HYElementFilter.GetElementByCategory(doc, typeof(Wall), BuiltInCategory.OST_Walls);
            List<WallType> List_wallType = new List<WallType>();
            List<WallType> list_wallAllType = new List<WallType>();
            bool contain = false;
            //获取所有墙类型
            foreach (Wall element in listWall)
            {
                // Distinct types are found by name here: contain is set when any collected type
                // shares the wall's type name, and it is reset after each wall. Example: walls of
                // types A, A, B give [A, B].
                if (list_wallAllType.Count < 1)
                    list_wallAllType.Add(element.WallType);
                else
                {
                    foreach (WallType item in list_wallAllType)
                    {
                        if (item.Name == element.WallType.Name)
                            contain = true;
                    }
                    if (!contain)
                        list_wallAllType.Add(element.WallType);
                    contain = false;
                }
            }
            //筛选层
            foreach (WallType wallType in list_wallAllType)
            {
                if (wallType.Kind == wKind && wallType.GetParameter(BuiltInParameter.FUNCTION_PARAM).AsInteger() == funcNum)
                {
                    List_wallType.Add(wallType);
                }
            }
            return List_wallType;
        }

        /// <summary>
        /// 获取所有墙的类型
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>

        public static List<WallType> GetDocAllWallType(Document doc)
        {
            List<WallType> wallType_list = new List<WallType>();

            //获取所有墙
            List<Element> listWall = HYElementFilter.GetElementByCategory(doc, typeof(Wall), BuiltInCategory.OST_Walls);
            //获取所有墙类型
            foreach (Element element in listWall)
            {
                var temp = element as Wall;
                // Duplicates are dropped with List.Contains on the WallType object, not by name as
                // in the document overload of GetTermWallType.
                if (!wallType_list.Contains(temp.WallType))
                    wallType_list.Add(temp.WallType);
            }
            return wallType_list;
        }

        /// <summary>
        /// 高亮显示墙构件
        /// </summary>
        /// <param name="listWall"></param>
        /// <param name="wallType"></param>
        /// <param name="sel"></param>
        public static void BrightTermWall(IList<Wall> listWall, WallType wallType, Selection sel)
        {
            foreach (Wall w in listWall)
            {
                // Walls are matched to the type by name, and each match is added to the current
                // selection through RevitVersionFuncs.
                if (w.WallType.Name == wallType.Name)
                {
                    Assist.RevitVersionFuncs.AddToSelection(sel, w);
                }
            }
        }

        /// <summary>
        /// 获取墙体热阻比对应关系
        /// </summary>
        /// <returns></returns>
        public static IList<HeatRatio> GetAllWallHeatRatio()
        {
            IList<HeatRatio> wall_heatRatio = new List<HeatRatio>();
            XElement xe = XElement.Load(_wallRatioXmlPath);
            // Each child supplies wallName as the key and ratio as the K value.
            foreach (XElement xe1 in xe.Elements())
            {
                HeatRatio hr = new HeatRatio();
                hr.WallName = xe1.Attribute("wallName").Value;
                hr.KValue = Convert.ToDouble(xe1.Attribute("ratio").Value);
                wall_heatRatio.Add(hr);
            }
            return wall_heatRatio;
        }

        /// <summary>
        /// 修改墙热阻比
        /// </summary>
        /// <param name="hr"></param>
        public static void ModifyWallHeatRatio(HeatRatio hr)
        {
            XElement xEle = XElement.Load(_wallRatioXmlPath);
            // Every entry with the given wall name is updated; if none matches, the file is
            // rewritten unchanged.
            foreach (XElement xe1 in xEle.Elements())
            {
                if (xe1.Attribute("wallName").Value == hr.WallName)
                {
                    xe1.SetAttributeValue("ratio", hr.KValue);
                }
            }
            xEle.Save(_wallRatioXmlPath);
        }

        /// <summary>
        /// 为未记录的墙体类型设置默认热阻比
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="heatRatio"></param>
        public static void SetWallTypeDefaultName(Document doc, double heatRatio)
        {
            List<WallType> wallType_list = GetDocAllWallType(doc);
            IList<HeatRatio> wall_heatRatio = GetAllWallHeatRatio();
            // The table is read once before the loop, so the check sees only entries present at
            // the start. Each missing type then loads the file, appends a Result entry and saves
            // on its own. Example: document types A, B and C, with only B recorded, add A and C,
            // each with heatRatio.
            foreach (WallType wallType in wallType_list)
            {
                bool contain = false;
                foreach (HeatRatio hr in wall_heatRatio)
                {
                    if (hr.WallName == wallType.Name)
                    {
                        contain = true;
                        break;
                    }
                }
                if (!contain)
                {
                    XElement xEle = XElement.Load(_wallRatioXmlPath);
                    XElement xe1 = new XElement("Result", new XAttribute("wallName", wallType.Name), new XAttribute("ratio", heatRatio.ToString()));
                    xEle.Add(xe1);
                    xEle.Save(_wallRatioXmlPath);
                }
            }
        }

        /// <summary>
        /// 获取墙体厚度值
        /// </summary>
        /// <returns></returns>
        public static string GetWallThickValue()
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(_wallThickXmlPath);
            // The value is the TValue attribute of the ThickValue child under the file's second
            // top-level node, returned as a string without conversion.
            return(xDoc.FirstChild.NextSibling.SelectSingleNode("ThickValue") as XmlElement).GetAttribute("TValue");
        }

        /// <summary>
        /// 保存墙体厚度值
        /// </summary>
        /// <returns></returns>
        public static void SaveWallThickValue(string tValue)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(_wallThickXmlPath);
            (xDoc.FirstChild.NextSibling.SelectSingleNode("ThickValue") as XmlElement).SetAttribute("TValue",tValue);
            // The same ThickValue element as GetWallThickValue is edited, so both agree on where
            // the value lives; the whole file is saved afterwards.
            xDoc.Save(_wallThickXmlPath);
        }

        #endregion
    }
}
