/*
 * Keeps project information entries in an XML settings file and pushes them onto the Revit project
 * information element. The string constructor loads the file and caches the children of Root in
 * xnl. The read, update, add and delete methods work on that list and the in-memory document
 * together, and nothing reaches disk until SaveFile runs. SetProjectShareParam binds entries not
 * yet present on the project information element as shared parameters, and SetProjectParam writes
 * values onto matching parameters.
 */
using WelviVio.LIB;
using System;
using System.Dynamic;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
namespace WelviVio.DataModel
{
    /// <summary>
    /// 工程信息存储于暖通工程设定
    /// </summary>
    public class ProInfoOperate
    {
        /// <summary>
        /// Shared by all instances and set once by the static constructor; the .txt file is read
        /// and written as XML.
        /// </summary>
        static string _xmlPath;

        string strSharePath;

        public List<string> listTypeName;

        /// <summary>
        /// Left null by the parameterless constructor; only the string constructor loads this
        /// document and fills xnl.
        /// </summary>
        XmlDocument _xmlDoc;

        List<XmlElement> xnl;

        static ProInfoOperate()
        {
            _xmlPath = Product.InstallLocation + "\\01_Settings\\Mech_Set\\ProInfo\\ProDefault.txt";
        }

        public ProInfoOperate()
        {
            strSharePath = Product.InstallLocation + "\\02_Data\\HYProSharedParameters.txt";
        }

        public ProInfoOperate(string info)
        { 
            strSharePath = Product.InstallLocation + "\\02_Data\\HYProSharedParameters.txt";
            _xmlDoc = XMLOperating.LoadXml(_xmlPath);
            // xnl is filled here and kept in step with the document by AddProInfo and the
            // delete methods.
            this.xnl = XMLOperating.GetAllElements(_xmlDoc, "//Root");
        }

        /// <summary>
        ///  获取所有工程信息
        /// </summary>
        /// <returns></returns>
        public List<HYProjectInfo> GetAllInfo()
        {
            List<HYProjectInfo> list_proInfo = new List<HYProjectInfo>();
            // An empty or missing Value falls back to the name: Name="A" with Value="" yields
            // ParamValue "A".
            foreach (XmlElement xn1 in xnl)
            {
                HYProjectInfo proInfo = new HYProjectInfo();
                proInfo.TypeName = xn1.GetAttribute("TypeName");
                proInfo.ParamName = xn1.GetAttribute("Name");
                string value = xn1.GetAttribute("Value");
                if (string.IsNullOrEmpty(value))
                {
                    proInfo.ParamValue = proInfo.ParamName;
                }
                else
                {
                    proInfo.ParamValue = value;
                }
                list_proInfo.Add(proInfo);
            }

            return list_proInfo;
        }

        /// <summary>
        /// 保存文本
        /// </summary>
        public void SaveFile()
        {
            // Writes pending edits from ModifyParamValue, UpdateInfo, AddProInfo and the delete
            // methods back to the shared path.
            XMLOperating.SaveXml(_xmlDoc, _xmlPath);
        }

        /// <summary>
        /// 修改工程参数值
        /// </summary>
        /// <param name="xmlElem">元素</param>
        /// <param name="paramValue">参数值</param>
        public void ModifyParamValue(XmlElement xmlElem,string paramValue)
        {
            // Edits the element in memory only, so SaveFile is needed to persist it; the element
            // must belong to this instance's document for SaveFile to include it.
            xmlElem.SetAttribute("Value", paramValue);
        }

        /// <summary>
        /// 通过参数名称进行删除
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="paramName"></param>
        public void DeleteByParamName(string typeName, string paramName)
        {
            XmlElement xmlElem = null;
            // Only the first entry matching both type name and parameter name is removed from Root
            // and from xnl, so duplicates added by AddProInfo need one call each.
            foreach (XmlElement xn1 in xnl)
            {
                string typeNameCur = xn1.GetAttribute("TypeName");
                string paramNameCur = xn1.GetAttribute("Name");
                if (typeNameCur == typeName && paramNameCur == paramName)
                {
                    xmlElem = xn1;
                    break;
                }
            }
            _xmlDoc.SelectSingleNode("//Root").RemoveChild(xmlElem);
            xnl.Remove(xmlElem);
        }

        /// <summary>
        /// 通过类型名称进行删除节点
        /// </summary>
        /// <param name="typeName"></param>
        public void DeleteByTypeName(string typeName)
        {
            // Iterating xnl rather than the document keeps the loop valid while nodes leave Root;
            // xnl itself is pruned only after the loop, because changing it inside the foreach
            // would break the enumeration.
            foreach (XmlElement xn1 in xnl)
            {
                if (xn1.GetAttribute("TypeName") == typeName)
                {
                    // Matching entries are removed from the document here and from the list
                    // after the loop.
                    _xmlDoc.SelectSingleNode("//Root").RemoveChild(xn1);
                }
            }
            xnl.RemoveAll(e => e.GetAttribute("TypeName") == typeName);
        }
        
        /// <summary>
        /// 添加工程参数
        /// </summary>
        /// <param name="hyProInfo"></param>
        /// <returns></returns>
        public bool AddProInfo(HYProjectInfo hyProInfo)
        {
            // No check for an existing type and name pair, so a repeat adds a second entry;
            // UpdateInfo and DeleteByParamName then act on the earlier one.
            XmlElement xn1 = _xmlDoc.CreateElement("ParamInfo");
            xn1.SetAttribute("TypeName", hyProInfo.TypeName);
            xn1.SetAttribute("Name", hyProInfo.ParamName);
            xn1.SetAttribute("Value", hyProInfo.ParamValue);
            _xmlDoc.SelectSingleNode("//Root").AppendChild(xn1);
            xnl.Add(xn1);
            return true;
        }

        /// <summary>
        /// 更新参数：类型名+参数名
        /// </summary>
        /// <param name="hyProInfo"></param>
        /// <returns></returns>
        public bool UpdateInfo(HYProjectInfo hyProInfo)
        {
            // Sets Value on the first entry matching both names; returns true whether or not one
            // was found, and the change stays in memory until SaveFile.
            foreach (XmlElement xn1 in xnl)
            {
                string typeName1 = xn1.GetAttribute("TypeName");
                string paramName1 = xn1.GetAttribute("Name");
                if (typeName1 == hyProInfo.TypeName && paramName1 == hyProInfo.ParamName)
                {
                    xn1.SetAttribute("Value", hyProInfo.ParamValue);
                    break;
                }
            }
            return true;
        }
        
        /// <summary>
        /// 给项目设置共享参数
        /// </summary>
        public string SetProjectShareParam(Autodesk.Revit.UI.UIApplication uiApp)
        {
            DefinitionFile defFile = WelviVio.Revit.BradaDor.OpenShareParamFile(uiApp, strSharePath);
            // A null definition file stops the method with an error message instead of the bool
            // text.
            if (defFile == null)
            {
                return "读取文本失败！";
            }
            CategorySet blackCategorySet = Revit.BradaDor.GetBDCategorySet(uiApp, BuiltInCategory.OST_ProjectInformation);
            InstanceBinding projBinding = Revit.BradaDor.CreatElemBinding(uiApp, blackCategorySet, string.Empty) as InstanceBinding;
            List<string> list_HYVPara = new List<string>();
            foreach (XmlElement xn1 in xnl)
            {
                list_HYVPara.Add(xn1.GetAttribute("Name"));
            }
            
            // listResult holds the entry names from the file that are not yet among the project
            // information element's parameters, and only those go to SetShareParameter. Example:
            // file names A and B, with A already present, give [B].
            List<string> listSharePara = GetEqipAllParamsName(uiApp);
            List<string> listResult = GetSharePara(listSharePara, list_HYVPara);
            bool result = Revit.BradaDor.SetShareParameter(uiApp, defFile, HYParameterNames.MECH_FILL_HEADER, listResult, projBinding, BuiltInParameterGroup.PG_DATA);

            // bool.ToString yields "True" or "False", so callers get either that text or the
            // failure message above.
            return result.ToString();
        }

        /// <summary>
        /// 获取项目信息类别下所有的共享参数名称
        /// </summary>
        /// <param name="uiApp"></param>
        /// <returns></returns>
        private List<string> GetEqipAllParamsName(Autodesk.Revit.UI.UIApplication uiApp)
        {
            List<string> listSharePara = new List<string>();
            FilteredElementCollector collector = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);
            collector.OfCategory(BuiltInCategory.OST_ProjectInformation);
            
            // Reads the first project information element found and gathers the name of every
            // parameter on it, built-in ones included.
            foreach (Autodesk.Revit.DB.Parameter para in collector.First().Parameters)
            {
                listSharePara.Add(para.Definition.Name);
            }
            return listSharePara;
        }

        public void SetProjectParam(UIApplication uiApp, List<HYProjectInfo> listProInfo)
        {
            FilteredElementCollector collector = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);
            collector.OfCategory(BuiltInCategory.OST_ProjectInformation);
            
            // Every parameter whose definition name equals an entry's ParamName receives that
            // entry's value as a string; with repeated names the last matching entry wins.
            // Changing the document needs an open Revit transaction from the caller.
            foreach (Autodesk.Revit.DB.Parameter para in collector.First().Parameters)
            {
                foreach (HYProjectInfo info in listProInfo)
                {
                    if (para.Definition.Name == info.ParamName)
                    {
                        para.Set(info.ParamValue);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the items of the second list that are absent from the first, keeping order and
        /// repeats. SetProjectShareParam passes the element's names first and the file's names
        /// second.
        /// </summary>
        private List<string> GetSharePara(List<string> list_hvPara, List<string> list_eqipPara)
        {
            List<string> listSharePara = new List<string>();
            foreach (string str in list_eqipPara)
            {
                if (!list_hvPara.Contains(str))
                {
                    listSharePara.Add(str);
                }
            }
            return listSharePara;
        }
    }
}
