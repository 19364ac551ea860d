/*
 * Creates Revit tags and detail-line leaders for ducts, air terminals and pipes, and keeps an XML
 * settings file in the user data folder. Public methods prompt for an element, a branch (walked by
 * SearchBranch and flattened by mainToList) or a crossing segment. They place tags at offsets
 * scaled by the view and switch each tag to a type found or loaded by the GetTag helpers. Leader
 * lines are grouped, and the group id is written into the element's DataM text, which TagToPipe
 * reads back. Only the ExternalCommandData constructor sets the document fields, and edits need
 * the caller's open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using Autodesk.Revit.DB.ExtensibleStorage;
using WelviVio.LIB;
using System.Xml;
using System.IO;
using WelviVio.Controls;
using Assist;

namespace WelviVio.DataModel
{
    /// <summary>
    /// Instance state is set once in a constructor and then read by the marking methods; nothing
    /// here resets it between calls, so one instance keeps the document it was built with.
    /// </summary>
    public class HYTagOperate
    {
        #region 定义局部变量
        /// <summary>
        /// Set only by the ExternalCommandData constructor; the other handles below are derived
        /// from it at that moment.
        /// </summary>
        private ExternalCommandData commandData;
        private UIApplication uiapp;
        /// <summary>
        /// PipeIsRiser tests this for null to decide whether the view-direction riser check runs,
        /// so instances built without command data treat only zero-length pipes as risers.
        /// </summary>
        private UIDocument uidoc;
        /// <summary>
        /// Target of every query and edit in the marking methods; it stays null after the
        /// parameterless constructor, so those methods need the other constructor.
        /// </summary>
        private Document doc;
        /// <summary>
        /// Used for every pick prompt and for clearing the selection before the duct and terminal
        /// workflows start.
        /// </summary>
        private Selection sel;
        /// <summary>
        /// Folder handed to BradaDor.SetInstanceParameter by SetRoute, SetSystemNumRoute and
        /// GetDataM.
        /// </summary>
        private string liteFolder;
        /// <summary>
        /// User copy of DataManage.xml; GetNodeValue, SetNodeValue and SaveXml all work against it.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Public image folder path; GetTerminalImagePath builds the same folder itself from
        /// Product.InstallLocation.
        /// </summary>
        public string imagePath;
        /// <summary>
        /// Loaded only by the parameterless constructor, so it is null on instances built from
        /// command data.
        /// </summary>
        private XmlDocument xd;
        /// <summary>
        /// Tag type name used for pipe system text; it is both the symbol searched for by GetTag
        /// and the value passed to BradaDor.DeleteTagOfElement.
        /// </summary>
        private string doTagText;
        #endregion

        #region 公共构造函数
        /// <summary>
        /// Prepares only the XML settings; no Revit document is attached, so methods that touch doc
        /// can't run on an instance made this way.
        /// </summary>
        public HYTagOperate()
        {
            liteFolder = Product.InstallLocation + @"\Properties\SettingLite\";
            filePath = Product.UserDataLocation + @"\DataManage.xml";
            imagePath = Product.InstallLocation + @"\Properties\Image\";
            doTagText = "PipeSystemText";
            // The installed default is copied into the user folder only when no user copy exists
            // yet, so earlier user edits are kept and the installed file is not read again.
            if (!File.Exists(filePath))
            {
                File.Copy(Product.InstallLocation + @"\Properties\SettingLite\DataManage.xml", filePath, true);
            }
            // Loaded once here; later SetNodeValue calls change only this in-memory document until
            // SaveXml writes it back.
            xd = XMLOperating.LoadXml(filePath);
        }
        /// <summary>
        /// Leaves xd unloaded: on such an instance GetNodeValue returns "", SetNodeValue does
        /// nothing because its catch absorbs the null access, and SaveXml throws.
        /// </summary>
        public HYTagOperate(ExternalCommandData commandData)
        {
            liteFolder = Product.InstallLocation + @"\Properties\SettingLite\";
            filePath = Product.UserDataLocation + @"\DataManage.xml";
            imagePath = Product.InstallLocation + @"\Properties\Image\";
            doTagText = "PipeSystemText";
            this.commandData = commandData;
            this.uiapp = commandData.Application;
            // ActiveUIDocument is read once at construction; the fields keep pointing at that
            // document afterwards.
            this.uidoc = uiapp.ActiveUIDocument;
            this.doc = uidoc.Document;
            this.sel = uidoc.Selection;
        }
        #endregion
        #region 获得图片路径
        /// <summary>
        /// Builds &lt;install&gt;\Properties\Image\&lt;name&gt;.png; for name "valve" the result
        /// ends in \Properties\Image\valve.png. The file's existence is not checked.
        /// </summary>
        public string GetTerminalImagePath(string name)
        {
            return string.Format(Product.InstallLocation + @"\Properties\Image\{0}.png", name);
        }
        #endregion
        #region 设置节点值，并保存

        /// <summary>
        /// Looks up childName as an XPath under the node after the document's first child (the root
        /// element when the file opens with an XML declaration) and sets one attribute on it. A
        /// missing node makes the cast give null and the exception is swallowed, so the call
        /// silently does nothing; the change is in memory only until SaveXml.
        /// </summary>
        public void SetNodeValue(string childName, string valueName, string vValue)
        {
            try
            {
                (xd.FirstChild.NextSibling.SelectSingleNode(childName) as XmlElement).SetAttribute(valueName, vValue);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reads one attribute through the same lookup as SetNodeValue. A missing attribute gives
        /// "" from GetAttribute and a missing node or unloaded document gives "" from the catch, so
        /// callers can't tell these cases from a stored empty value.
        /// </summary>
        public string GetNodeValue(string childName, string cValue)
        {
            try
            {
                return (xd.FirstChild.NextSibling.SelectSingleNode(childName) as XmlElement).GetAttribute(cValue);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Writes the in-memory document over the user copy. Errors reach the caller through the
        /// rethrow; true is returned only after Save completed.
        /// </summary>
        public bool SaveXml()
        {
            bool result = false;
            try
            {
                xd.Save(filePath);
                result = true;
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }
        #endregion
        #region 风管
        /// <summary>
        /// Swaps a rectangular duct's width and height. Both are read in Revit's internal feet,
        /// multiplied by 304.8 and rounded to whole millimetres, then passed to
        /// ModifyDuctWidthHeight height first and width second. For a 0.5 ft by 0.25 ft duct, 152.4
        /// rounds to 152 and 76.2 to 76, so the call receives (76, 152).
        /// </summary>
        public bool WHExchange(Duct duct)
        {
            ConnectorSet connectorset = duct.ConnectorManager.Connectors;
            // Every connector must be rectangular; the first one that isn't shows a message and
            // returns false before any size is changed.
            foreach (Autodesk.Revit.DB.Connector c in connectorset)
            {
                if (c.Shape != Autodesk.Revit.DB.ConnectorProfileType.Rectangular)
                {
                    BelbeTec.Show("仅支持矩形风管宽高交换");
                    return false;
                }
            }
            int duct_width = Convert.ToInt32(duct.GetDuctWidthorDiameter() * 304.8);
            int duct_height = Convert.ToInt32(duct.GetDuctHeightorDiameter() * 304.8);
            return duct.ModifyDuctWidthHeight(duct_height, duct_width);
        }

        /// <summary>
        /// 加载风管标记族
        /// </summary>
        public bool HYLoadFamily(string markType, string familyName)
        {
            // Resolves the file name to a full path through UnifiedModified.GetMarkFamilyPath and
            // returns Document.LoadFamily's result, which is false when nothing new was loaded,
            // for example when a family of that name is already in the document.
            string uiPath = UnifiedModified.GetMarkFamilyPath(doc, familyName);
            return doc.LoadFamily(uiPath);
        }

        /// <summary>
        /// Calls BradaDor.SetInstanceParameter for duct curves with the settings folder and the
        /// name DataM. MarkDuctTag runs it before marking, and the duct paths below read and append
        /// to each duct's DataM parameter.
        /// </summary>
        private bool SetRoute()
        {
            return BradaDor.SetInstanceParameter(uiapp, liteFolder, "Shared File Path", "DataM", BuiltInCategory.OST_DuctCurves, false);
        }
        /// <summary>
        /// Same call for duct terminals; MarkTerminalTag runs it before it reads and writes the
        /// terminal's DataM parameter.
        /// </summary>
        private bool SetSystemNumRoute()
        {
            return BradaDor.SetInstanceParameter(uiapp, liteFolder, "Shared File Path", "DataM", BuiltInCategory.OST_DuctTerminal, false);
        }
        /// <summary>
        /// Same call for pipe curves; both MarkMultiplyPipe overloads run it before they write each
        /// pipe's DataM parameter.
        /// </summary>
        private bool GetDataM()
        {
            return BradaDor.SetInstanceParameter(uiapp, liteFolder, "Shared File Path", "DataM", BuiltInCategory.OST_PipeCurves, false);
        }

        /// <summary>
        /// Picks the tag type name for the chosen markers and, only when that name contains
        /// "&gt;=", appends a suffix chosen by offsetStyle: "2" adds 中, "1" adds 0, "3" adds 下, and
        /// any other style adds nothing.
        /// </summary>
        private string MarkTdefaultString(List<string> tagName, string markType, string offsetStyle)
        {
            string defaultString = GetDefaultString(tagName, markType);
            if (defaultString.Contains(">="))
            {
                switch (offsetStyle)
                {
                    case "2":
                        {
                            defaultString += "中";
                        }
                        break;
                    case "1":
                        {
                            defaultString += "0";
                        }
                        break;
                    case "3":
                        {
                            defaultString += "下";
                        }
                        break;
                }
            }
            return defaultString;
        }

        private string GetDefaultString(List<string> tagName, string markModel)
        {
            string defaultString = "";
            if (markModel == "双倍宽")
            {
                // Each branch fixes the presence of all three markers, so the order of tests
                // doesn't change the result. Example: tagName {"@FLWD", "@QYLL"} fails this test
                // because @QYLL must be absent, then matches the fifth test and gives
                // 双倍宽竖管风量，横线旁风速.
                if (tagName.Contains("@FLWD") && !tagName.Contains("@FLRC") && !tagName.Contains("@QYLL"))
                {
                    defaultString = "双倍宽竖管风量，横线旁风速";
                }
                else if (!tagName.Contains("@FLWD") && tagName.Contains("@FLRC") && !tagName.Contains("@QYLL"))
                {
                    defaultString = "双倍宽竖管系统缩写，横线旁风量";
                }
                else if (!tagName.Contains("@FLWD") && !tagName.Contains("@FLRC") && tagName.Contains("@QYLL"))
                {
                    defaultString = "双倍宽竖管系统缩写，横线旁风速";
                }
                else if (tagName.Contains("@FLWD") && tagName.Contains("@FLRC") && !tagName.Contains("@QYLL"))
                {
                    defaultString = "双倍宽竖管风量，横线旁系统缩写";
                }
                else if (tagName.Contains("@FLWD") && !tagName.Contains("@FLRC") && tagName.Contains("@QYLL"))
                {
                    defaultString = "双倍宽竖管风量，横线旁风速";
                }
                else if (tagName.Contains("@FLWD") && tagName.Contains("@FLRC") && tagName.Contains("@QYLL"))
                {
                    defaultString = "双倍宽竖管风量，横线旁系统缩写";
                }
                else if (!tagName.Contains("@FLWD") && tagName.Contains("@FLRC") && tagName.Contains("@QYLL"))
                {
                    defaultString = "双倍宽竖管系统缩写，横线旁风速";
                }
                else if (string.IsNullOrEmpty(defaultString))
                {
                    defaultString = "双倍宽竖管系统缩写，横线旁风速";
                }
            }
            else if (markModel == "单倍宽")
            {
                if (tagName.Contains("@FLWD") && !tagName.Contains("@FLRC"))
                {
                    defaultString = "单倍宽竖管风量";
                }
                else if (!tagName.Contains("@FLWD") && tagName.Contains("@FLRC"))
                {
                    defaultString = "单倍宽竖管系统缩写";
                }
                else if (tagName.Contains("@FLWD") && tagName.Contains("@FLRC"))
                {
                    defaultString = "单倍宽竖管风量系统缩写";
                }
                else if (string.IsNullOrEmpty(defaultString))
                {
                    defaultString = "单倍宽竖管系统缩写";
                }
            }
            return defaultString;
        }

        /// <summary>
        /// Returns the integer id of a tag type named currString in markType's tag category. It
        /// tries three sources in turn: types already in the document, then the whole family file
        /// from GetMarkFamilyPath loaded and searched again, then LoadFamilySymbol for that one
        /// type. Returns 0 when all three miss. When several types share the name, the last one the
        /// collector yields wins, because the loop doesn't stop at the first match.
        /// </summary>
        private int GetTag(MarkTagType markType, string currString, string familyName)
        {
            string markFamilyPath = UnifiedModified.GetMarkFamilyPath(doc, familyName);
            int doTaggId = 0;
            try
            {
                FilteredElementCollector collector = GetTag(markType);
                foreach (Element mark in collector)
                {
                    if (mark.Name == currString)
                        doTaggId = mark.Id.IntegerValue;
                }
                // The collector is rebuilt after the load because the earlier one was gathered
                // before the new types existed.
                if (doTaggId == 0)
                {
                    doc.LoadFamily(markFamilyPath);
                    collector = GetTag(markType);
                    foreach (Element mark in collector)
                    {
                        if (mark.Name == currString)
                            doTaggId = mark.Id.IntegerValue;
                    }
                }
                // Last attempt: load only the named type from the file. A false result or a null
                // symbol leaves the id at 0.
                if (doTaggId == 0)
                {
                    FamilySymbol fs = null;
                    if (doc.LoadFamilySymbol(markFamilyPath, currString, out fs))
                    {
                        if (fs != null)
                        {
                            doTaggId = fs.Id.IntegerValue;
                        }
                    }
                }

            }
            catch (Exception)
            {

                throw;
            }
            return doTaggId;
        }

        /// <summary>
        /// Same three-stage search as the GetTag overload that takes a family name. The only
        /// difference is that an HYFamilyOptions instance goes to LoadFamilySymbol, and that
        /// load-options object governs how a family already in the document is treated on reload.
        /// </summary>
        private int GetCurrentTagByName(MarkTagType markType, string currString, string familyName)
        {
            string markFamilyPath = UnifiedModified.GetMarkFamilyPath(doc, familyName);
            int doTaggId = 0;
            try
            {
                FilteredElementCollector collector = GetTag(markType);
                foreach (Element mark in collector)
                {
                    if (mark.Name == currString)
                        doTaggId = mark.Id.IntegerValue;
                }
                if (doTaggId == 0)
                {
                    doc.LoadFamily(markFamilyPath);
                    collector = GetTag(markType);
                    foreach (Element mark in collector)
                    {
                        if (mark.Name == currString)
                            doTaggId = mark.Id.IntegerValue;
                    }
                }
                if (doTaggId == 0)
                {
                    FamilySymbol fs = null;
                    if (doc.LoadFamilySymbol(markFamilyPath, currString, new HYFamilyOptions(), out fs))
                    {
                        if (fs != null)
                        {
                            doTaggId = fs.Id.IntegerValue;
                        }
                    }
                }

            }
            catch (Exception)
            {

                throw;
            }
            return doTaggId;
        }

        /// <summary>
        /// Two-stage search: existing types first, then a family file named after the type itself,
        /// GetMarkTagPath(markType) followed by currString and ".rfa". The markType name therefore
        /// picks the folder, and no single-type load follows, so 0 comes back if that file lacks a
        /// type named currString.
        /// </summary>
        private int GetTag(MarkTagType markType, string currString)
        {
            string markFamilyPath = UnifiedModified.GetMarkTagPath(markType.ToString());
            int doTaggId = 0;
            try
            {
                FilteredElementCollector collector = GetTag(markType);
                foreach (Element mark in collector)
                {
                    if (mark.Name == currString)
                        doTaggId = mark.Id.IntegerValue;
                }
                if (doTaggId == 0)
                {
                    doc.LoadFamily(markFamilyPath + currString + ".rfa");
                    collector = GetTag(markType);
                    foreach (Element mark in collector)
                    {
                        if (mark.Name == currString)
                            doTaggId = mark.Id.IntegerValue;
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
            return doTaggId;
        }

        /// <summary>
        /// Loads the fixed family for markType when no tag type named currString is present yet. It
        /// doesn't check that the loaded family contains that type and returns nothing;
        /// CreatMarkTag calls it just before the GetTag search.
        /// </summary>
        private void LoadFamily(MarkTagType markType, string currString)
        {
            UnifiedModified.GetMarkTagPath(markType.ToString());
            int doTaggId = 0;
            try
            {
                FilteredElementCollector collector = GetTag(markType);
                foreach (Element mark in collector)
                {
                    if (mark.Name == currString)
                        doTaggId = mark.Id.IntegerValue;
                }
                if (doTaggId == 0)
                {
                    switch (markType)
                    {
                        case MarkTagType.duct:
                            {
                                doc.LoadFamily(UnifiedModified.GetMarkFamilyPath(doc, "HY_噪音标记_保存.rfa"));
                            }
                            break;
                        case MarkTagType.pipe:
                            {
                                doc.LoadFamily(UnifiedModified.GetMarkFamilyPath(doc, "HY_噪音水管标记_保存.rfa"));
                            }
                            break;
                        case MarkTagType.terminal:
                            {
                                doc.LoadFamily(UnifiedModified.GetMarkFamilyPath(doc, "HY_风口标记_保存.rfa"));
                            }
                            break;
                    }

                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Returns all FamilySymbol tag types of the category for markType: duct tags, pipe tags or
        /// duct-terminal tags. The search overloads call it again after every load so that newly
        /// loaded types are seen.
        /// </summary>
        private FilteredElementCollector GetTag(MarkTagType markType)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            switch (markType)
            {
                case MarkTagType.duct:
                    collector = HYElementFilter.GetElementsOfType(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctTags);
                    break;
                case MarkTagType.pipe:
                    collector = HYElementFilter.GetElementsOfType(doc, typeof(FamilySymbol), BuiltInCategory.OST_PipeTags);
                    break;
                case MarkTagType.terminal:
                    collector = HYElementFilter.GetElementsOfType(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctTerminalTags);
                    break;
            }
            return collector;
        }

        /// <summary>
        /// Prompts for one duct or pipe through SearchBranch.PickFirstElement, walks the connected
        /// network from it and returns the root ElementNode. For terminal it returns null without
        /// prompting, and mainToList then hands back its list unchanged.
        /// </summary>
        private ElementNode SearchBranch(MarkTagType markType)
        {
            WelviVio.Revit.SearchBranch sb = null;
            switch (markType)
            {
                case MarkTagType.duct:
                    sb = new WelviVio.Revit.SearchBranch(WelviVio.Revit.ElementType.Duct, uidoc);
                    sb.PickFirstElement(new DuctFilter(), "选择一根管道对其进行连接分支");
                    break;
                case MarkTagType.pipe:
                    sb = new WelviVio.Revit.SearchBranch(WelviVio.Revit.ElementType.Pipe, uidoc);
                    sb.PickFirstElement(new PipeFilter(), "选择一根管道对其进行连接分支");
                    break;
                case MarkTagType.terminal:
                    return null;
            }
            sb.DoSearch();
            return sb.GetListRoot();
        }

        /// <summary>
        /// 搜索管道分支
        /// </summary>
        /// <param name="type">风管或水管</param>
        /// <returns></returns>
        private ElementNode SearchBranch(string type)
        {
            // Picks the element with PickObject and builds SearchBranch from the element itself.
            // Callers here pass only 风管 (MarkAutoDuct) or 水管 (MarkAutoPipe); a cancelled pick
            // throws Revit's OperationCanceledException out to them.
            WelviVio.Revit.SearchBranch sb = null;
            switch (type)
            {
                case "风管":
                    Reference pickref = uidoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new DuctFilter(), "选择一根管道对其进行连接分支");
                    sb = new WelviVio.Revit.SearchBranch(doc.GetElement(pickref));
                    break;
                case "水管":
                    Reference pickrefPipe = uidoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new PipeFilter(), "选择一根管道对其进行连接分支");
                    sb = new WelviVio.Revit.SearchBranch(doc.GetElement(pickrefPipe));
                    break;
            }
            sb.DoSearch();
            return sb.GetListRoot();
        }

        /// <summary>
        /// Flattens the branch tree depth-first into list, keeping only ducts or only pipes per
        /// markType; fittings and other nodes are walked but not added. Each node is added first,
        /// then the whole Next chain is visited, then each SubElementNode, so for a main A→B with
        /// branch C off A the order is A, B, C. Recursion depth grows with the length of the Next
        /// chain, and terminal returns null.
        /// </summary>
        private List<ElementNode> mainToList(ElementNode en, MarkTagType markType, ref List<ElementNode> list)
        {
            if (en == null)
                return list;//如果管道为空，返回记录集            
            switch (markType)
            {
                case MarkTagType.duct:
                    {
                        if (en.Element is Duct)
                        {
                            list.Add(en);
                        }
                    }
                    break;
                case MarkTagType.pipe:
                    {
                        if (en.Element is Pipe)
                        {
                            list.Add(en);
                        }
                    }
                    break;
                case MarkTagType.terminal:
                    return null;
            }
            mainToList(en.Next, markType, ref list);//遍历当前管道，将主管线上遍历到的管道加入列表
            if (en.SubElementNode != null)
            {
                foreach (ElementNode subNode in en.SubElementNode)
                {
                    mainToList(subNode, markType, ref list);
                }
            }
            return list;//返回管道记录集
        }
        #endregion
        #region 风管侧类型
        /// <summary>
        /// 标记风管规格
        /// </summary>
        public void MarkDuctTag(string markModel, string markStyle, List<string> listTagName, double distancToDuct, double minLength, string offsetStyle, bool isDelete)
        {
            // Clearing the selection, preparing DataM on ducts and loading the duct tag family all
            // happen before any prompt, so they run even when markModel matches neither case and
            // nothing gets tagged.
            RevitVersionFuncs.ClearSelection(sel);
            SetRoute();
            HYLoadFamily(MarkTagType.duct.ToString(), "HY_噪音标记_保存.rfa");
            // markModel picks the workflow: 单倍宽 walks a whole branch through MarkAutoDuct and 单根
            // tags one picked duct. markStyle then picks the tag layout inside each workflow.
            switch (markModel)
            {
                case "单倍宽":
                    {
                        MarkAutoDuct(listTagName, distancToDuct, minLength, markStyle, offsetStyle, isDelete);
                    }
                    break;
                case "单根":
                    {
                        MarkManualDuct(markStyle, listTagName, distancToDuct, offsetStyle, isDelete);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 标记风管规格
        /// </summary>
        public IList<IndependentTag> MarkAutoDuct(List<String> tagName, double tagDis, double minLength, string markStyle, string offsetStyle, bool isDelete)
        {
            try
            {
                // Prompts for a duct and walks its branch; only Duct nodes reach list.
                ElementNode en = SearchBranch("风管");
                List<ElementNode> list = new List<ElementNode>();
                list = mainToList(en, MarkTagType.duct, ref list);
                IList<IndependentTag> tagArr = new List<IndependentTag>();
                List<string> tList = null;
                foreach (ElementNode item in list)
                {
                    Duct duct = item.Element as Duct;
                    // The two points returned by BradaDor.GetElementCurve with 0 and 1 are the
                    // ones compared below for slope and for length.
                    XYZ ductMiddlePoint0 = BradaDor.GetElementCurve(duct, 0);
                    XYZ ductMiddlePoint1 = BradaDor.GetElementCurve(duct, 1);
                    // The skip happens before any deletion, so a sloped duct (ends differing in Z
                    // by more than 0.001 ft) keeps its earlier tags.
                    if (Math.Abs(ductMiddlePoint0.Z - ductMiddlePoint1.Z) > 0.001)//如果是垂直风管不标注，直接跳过循环
                    {
                        continue;
                    }
                    BradaDor.SetSystemSimple(doc, duct);
                    // Old tags and DataM groups are removed before the length test, so a duct too
                    // short to tag still loses its earlier tag.
                    if (isDelete)
                    {
                        BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_DuctTags, duct);
                        BradaDor.DeleteDLGroups(doc, duct, "DataM");
                    }
                    // minLength is in millimetres, and dividing by 304.8 compares it with the
                    // point distance in feet. With minLength 500, a duct shorter than about 1.64
                    // ft is skipped.
                    if (ductMiddlePoint0.DistanceTo(ductMiddlePoint1) < minLength / 304.8)
                    {
                        continue;
                    }
                    // hVector is the duct direction turned toward +X. vVector starts as the
                    // perpendicular from BradaDor.GetVectorByHorizontal and is flipped below.
                    XYZ hVector = GetPositiveHVector(duct);
                    XYZ vVector = BradaDor.GetVectorByHorizontal(hVector);
                    XYZ sPoint = null;
                    XYZ ePoint = null;
                    // sPoint and ePoint give the direction for the side test. They are the node's
                    // in and out connectors when both are known, otherwise the one known connector
                    // plus HYPiping.GetDistancePoint from it, otherwise the duct's own start and
                    // end connectors.
                    if (item.ConnectorIn != null && item.ConnectorOut != null)
                    {
                        sPoint = item.ConnectorIn.Origin;
                        ePoint = item.ConnectorOut.Origin;
                    }
                    else if (item.ConnectorIn != null)
                    {
                        sPoint = item.ConnectorIn.Origin;
                        ePoint = new HYPiping<Duct>(duct).GetDistancePoint(sPoint);
                    }
                    else if (item.ConnectorOut != null)
                    {
                        ePoint = item.ConnectorOut.Origin;
                        sPoint = new HYPiping<Duct>(duct).GetDistancePoint(ePoint);
                    }
                    else
                    {
                        HYPiping<Duct> vPiping = new HYPiping<Duct>(duct);
                        sPoint = vPiping.StartConnector.Origin;
                        ePoint = vPiping.EndConnector.Origin;
                    }
                    if (BradaDor.JudgePointLineSite(sPoint + 2 * vVector, sPoint, ePoint) != "左")//如果左右位置确定不是左边，则侧类型反向
                    {
                        vVector = -1 * vVector;
                    }
                    XYZ tBase64StringVertical = new XYZ(0, 1, 0);//上标
                    // The 0.001 radian margin keeps a vVector lying at right angles to +Y from
                    // flipping on rounding error; such a vector keeps the direction the side test
                    // gave it.
                    if (vVector.AngleTo(tBase64StringVertical) - vVector.AngleTo(-tBase64StringVertical) > 0.001)//标注位置在下方时侧类型反向
                    {
                        vVector = -1 * vVector;
                    }
                    // outline is the distance from the duct axis to the tag point: half the duct
                    // width plus (200 + tagDis) mm scaled by the view scale over 100. For width
                    // 0.5 ft, tagDis 100 and scale 100, that is 0.25 + 300/304.8 ≈ 1.23 ft. Only
                    // the millimetre part is scaled, not the half width.
                    double outline = duct.GetDuctWidthorDiameter() * 0.5 + (200 + tagDis) / 304.8 * (doc.GetViewPlanScale() / 100d);
                    // Each style decides where tags go and how many there are; a markStyle
                    // matching no case adds nothing for this duct.
                    switch (markStyle)
                    {
                        case "双倍宽":
                            {
                                // One point, mid-duct and outline along vVector. The tag is
                                // created there, switched to the chosen type, and then has its
                                // head moved back along hVector by the tag text's byte length
                                // times 75 mm, scaled. For a length of 10 at scale 100 the head
                                // moves 750 mm, about 2.46 ft, to the left of the point.
                                foreach (XYZ mark in GetMarkPointForSite(item, outline, hVector, vVector, "2"))
                                {
                                    IndependentTag markDuct = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(duct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, mark);
                                    markDuct.ChangeTypeId(new ElementId(GetTag(MarkTagType.duct, MarkTdefaultString(tagName, "双倍宽", offsetStyle), "HY_噪音标记_保存.rfa")));
                                    XYZ markLocation = mark - (markDuct.TagText.GetStringByteLength() * 75 / 304.8) * (doc.GetViewPlanScale() / 100d) * hVector;
                                    markDuct.TagHeadPosition = markLocation;
                                    tagArr.Add(markDuct);
                                }
                            }
                            break;
                        case "":
                            {
                                // Same head shift as above, but the point is the duct midpoint
                                // itself, so the tag sits on the duct.
                                foreach (XYZ mark in GetMarkPointForDuct(item, hVector))
                                {
                                    IndependentTag markDuct = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(duct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, mark);
                                    markDuct.ChangeTypeId(new ElementId(GetTag(MarkTagType.duct, MarkTdefaultString(tagName, "双倍宽", offsetStyle), "HY_噪音标记_保存.rfa")));
                                    XYZ markLocation = mark - (markDuct.TagText.GetStringByteLength() * 75 / 304.8) * (doc.GetViewPlanScale() / 100d) * hVector;
                                    markDuct.TagHeadPosition = markLocation;
                                    tagArr.Add(markDuct);
                                }
                            }
                            break;
                        case "单倍宽":
                            {
                                // Single-line layout: one tag plus an underline and leader drawn
                                // by DrawTag. The vVector worked out above isn't passed; DrawTag
                                // takes its own from GetPositiveVVector.
                                tList = new List<string>();
                                tList.Insert(0, MarkTdefaultString(tagName, "双倍宽", offsetStyle));
                                DrawTag(tList, item, hVector, ref tagArr, outline);
                            }
                            break;
                        case "JS":
                            {
                                tList = new List<string>();
                                tList.Insert(0, MarkTdefaultString(tagName, "双倍宽", offsetStyle));
                                DrawTag(tList, item, hVector, ref tagArr, outline);
                            }
                            break;
                        case "2.5":
                            {
                                // Two-line layout: the second entry is the 单倍宽 name for the same
                                // markers, placed under the first. The point moves a further 400
                                // mm out, and this extra 400 mm is not scaled by the view.
                                tList = new List<string>();
                                tList.Insert(0, MarkTdefaultString(tagName, "双倍宽", offsetStyle));
                                tList.Insert(1, GetDefaultString(tagName, "单倍宽"));
                                DrawTag(tList, item, hVector, ref tagArr, outline + 400 / 304.8);
                            }
                            break;
                        case "JS2.5":
                                {
                                    tList = new List<string>();
                                    tList.Insert(0, MarkTdefaultString(tagName, "双倍宽", offsetStyle));
                                    tList.Insert(1, GetDefaultString(tagName, "单倍宽"));
                                    DrawTag(tList, item, hVector, ref tagArr, outline + 400 / 304.8);
                                }
                                break;
                    }
                }
                // An empty result only informs the user; the empty list is still returned.
                if (tagArr.Count == 0)
                {
                    BelbeTec.Information("无任何符合规则的标注!");
                }
                return tagArr;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Tags one duct picked through NRDuctFilter. The click point is projected onto the duct
        /// axis and its Z is set to 0 before any offset is added.
        /// </summary>
        private void MarkManualDuct(string markStyle, List<string> listTagName, double distancToDuct, string offsetStyle, bool isDelete)
        {
            Reference elementRef = sel.PickObject(ObjectType.Element, new NRDuctFilter(), "选择需要标记风管");
            Autodesk.Revit.DB.Mechanical.Duct element = doc.GetElement(elementRef) as Autodesk.Revit.DB.Mechanical.Duct;
            BradaDor.SetSystemSimple(doc, element);
            if (isDelete)
            {
                BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_DuctTags, element);
                BradaDor.DeleteDLGroups(doc, element, "DataM");
            }
            Curve hCurve = GetElementCurve(element);
            // Offsets below are multiplied by viewScale; at a scale of 50 it is 0.5 and every
            // offset halves.
            double viewScale = doc.GetViewPlanScale() / 100.0;
            XYZ vvector = GetPositiveVVector(element);
            XYZ hvector = GetPositiveHVector(element);
            XYZ pickPoint = hCurve.Project(elementRef.GlobalPoint).XYZPoint;
            pickPoint = new Autodesk.Revit.DB.XYZ(pickPoint.X, pickPoint.Y, 0.0);
            Autodesk.Revit.DB.XYZ markPoint = new Autodesk.Revit.DB.XYZ(0.0, 0.0, 0.0);
            string markText = MarkTdefaultString(listTagName, "双倍宽", offsetStyle);
            Autodesk.Revit.DB.XYZ drawPoint = new Autodesk.Revit.DB.XYZ(0.0, 0.0, 0.0);
            IList<string> tagList = new List<string>();
            IList<string> tagList1 = new List<string>();
            IndependentTag markduct = null;
            Autodesk.Revit.DB.XYZ taglocation = null;
            switch (markStyle)
            {
                case "双倍宽":
                    {
                        // Unlike MarkAutoDuct, the half width is scaled along with the 200 mm
                        // here. Width 0.5 ft at scale 100 gives (0.25 + 200/304.8) × 1 ≈ 0.91 ft
                        // along vvector from the pick point.
                        markPoint = pickPoint + (element.GetDuctWidthorDiameter() * 0.5 + 200.0 / 304.8) * viewScale * vvector;
                        markduct = CreatMarkTag(element, markPoint, markText, MarkTagType.duct, "HY_噪音标记_保存.rfa");
                        // Same head shift rule as the branch workflow: 75 mm per unit of the
                        // text's byte length, scaled, moved against hvector.
                        taglocation = markPoint - (markduct.TagText.GetStringByteLength()) * 75 / 304.8 * (doc.GetViewPlanScale() / 100d) * hvector;
                        markduct.TagHeadPosition = taglocation;
                        break;
                    }
                case "":
                    {
                        markPoint = pickPoint;
                        markduct = CreatMarkTag(element, markPoint, markText, MarkTagType.duct, "HY_噪音标记_保存.rfa");
                        taglocation = markPoint - (markduct.TagText.GetStringByteLength()) * 75 / 304.8 * (doc.GetViewPlanScale() / 100d) * hvector;
                        markduct.TagHeadPosition = taglocation;
                        break;
                    }
                case "单倍宽":
                    {
                        // These layouts ask for a second point where the tag goes instead of
                        // offsetting from the duct; DrawTag(Duct) runs the leader to the duct-axis
                        // projection of the underline start.
                        drawPoint = sel.PickPoint("请选择标记位置");
                        tagList = new List<string>();
                        tagList.Insert(0, MarkTdefaultString(listTagName, "双倍宽", offsetStyle));
                        DrawTag(element, vvector, hvector, tagList, drawPoint);
                        break;
                    }
                case "JS":
                    {
                        // The JS layouts pass the pick Reference instead, so the leader ends at
                        // the projection of the point originally clicked on the duct.
                        drawPoint = sel.PickPoint("请选择标记位置");
                        tagList1 = new List<string>();
                        tagList1.Insert(0, MarkTdefaultString(listTagName, "双倍宽", offsetStyle));
                        DrawTag(elementRef, vvector, hvector, tagList1, drawPoint);
                        break;
                    }
                case "2.5":
                    {
                        drawPoint = sel.PickPoint("请选择标记位置");
                        tagList = new List<string>();
                        tagList.Insert(0, MarkTdefaultString(listTagName, "双倍宽", offsetStyle));
                        tagList.Insert(1, GetDefaultString(listTagName, "单倍宽"));
                        DrawTag(element, vvector, hvector, tagList, drawPoint);
                        break;
                    }
                case "JS2.5":
                    {
                        drawPoint = sel.PickPoint("请选择标记位置");
                        tagList1 = new List<string>();
                        tagList1.Insert(0, MarkTdefaultString(listTagName, "双倍宽", offsetStyle));
                        tagList1.Insert(1, GetDefaultString(listTagName, "单倍宽"));
                        DrawTag(elementRef, vvector, hvector, tagList1, drawPoint);
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws the branch-mode layout for one duct: an upper tag, an optional lower tag, an
        /// underline sized to the wider text, and a leader from the underline's left end back to
        /// the duct. All lines are grouped and the group id is appended to the duct's DataM.
        /// </summary>
        private void DrawTag(List<string> tagNames, ElementNode node, XYZ hVector, ref IList<IndependentTag> tagArr, double outline)
        {
            Duct duct = node.Element as Duct;
            XYZ vVector = GetPositiveVVector(duct);
            // Mode "2" gives a single point, outline along vVector from the duct midpoint.
            IList<XYZ> markPoints = GetMarkPointForSite(node, outline, hVector, vVector, "2");
            XYZ positiveHVector = GetPositiveHVector(duct);
            ElementSet lineSet = new ElementSet();
            foreach (XYZ markPoint in markPoints)
            {
                IndependentTag upTag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(duct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, markPoint);
                upTag.ChangeTypeId(new ElementId(GetTag(MarkTagType.duct, tagNames[0], "HY_噪音标记_保存.rfa")));
                // Width estimate: text byte length times 70 mm, scaled. A 12-byte text at scale
                // 100 gives 840 mm, about 2.76 ft.
                double tagLength = upTag.TagText.GetStringByteLength() * 70 / 304.8 * (doc.GetViewPlanScale() / 100d);
                // The underline and the lower tag sit fixed, view-scaled distances below markPoint
                // along vVector, and the lower tag is exactly twice as far down as the underline.
                XYZ linePoint = markPoint - 0.6561679790026247 * (doc.GetViewPlanScale() / 100d) * vVector;
                XYZ downPoint = markPoint - 1.3123359580052494 * (doc.GetViewPlanScale() / 100d) * vVector;
                IndependentTag downTag = null;
                // tagNames[1] is used only when present and non-empty; tagLength then becomes the
                // larger of the two widths so that both heads line up.
                if (tagNames.Count > 1 && !string.IsNullOrEmpty(tagNames[1]))
                {
                    downTag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(duct), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, downPoint);
                    downTag.ChangeTypeId(new ElementId(GetTag(MarkTagType.duct, tagNames[1], "HY_噪音标记_保存.rfa")));
                    double downLength = downTag.TagText.GetStringByteLength() * 70 / 304.8 * (doc.GetViewPlanScale() / 100d);
                    tagLength = tagLength > downLength ? tagLength : downLength;
                }
                // Heads are moved tagLength to the left of their points, while the underline spans
                // tagLength on each side of linePoint.
                upTag.TagHeadPosition = markPoint - tagLength * positiveHVector;
                tagArr.Add(upTag);
                if (tagNames.Count > 1 && !string.IsNullOrEmpty(tagNames[1]))
                {
                    downTag.TagHeadPosition = downPoint - tagLength * positiveHVector;
                    tagArr.Add(downTag);
                }
                XYZ leftPoint = linePoint - tagLength * positiveHVector;
                // Z is dropped so the detail lines lie in the view plane; the leader runs from the
                // underline's left end to its projection on the duct axis.
                leftPoint = new XYZ(leftPoint.X, leftPoint.Y, 0);
                XYZ rightPoint = linePoint + tagLength * positiveHVector;
                rightPoint = new XYZ(rightPoint.X, rightPoint.Y, 0);
                XYZ curvePoint = GetProPointToCurve(duct, leftPoint);
                curvePoint = new XYZ(curvePoint.X, curvePoint.Y, 0);
                lineSet.Insert(BradaDor.DrawDetailLine(doc, leftPoint, rightPoint));
                lineSet.Insert(BradaDor.DrawDetailLine(doc, leftPoint, curvePoint));
            }
            SetDuctDataM(lineSet, duct);
        }

        /// <summary>
        /// Manual-mode layout at a picked point, where tags stay where they were created. tagLength
        /// is the raw byte-length value, multiplied by 140 mm and the scale for the underline
        /// length; a value of 8 at scale 100 gives 1120 mm, about 3.67 ft, running along hVector
        /// from a point a fixed distance below markPoint.
        /// </summary>
        private void DrawTag(Duct duct, XYZ vVector, XYZ hVector, IList<string> tagNames, XYZ markPoint)
        {
            double viewScale = doc.GetViewPlanScale() / 100d;
            double tagLength = CreatMarkTag(duct, markPoint, tagNames[0], MarkTagType.duct, "HY_噪音标记_保存.rfa").TagText.GetStringByteLength();
            if (tagNames.Count > 1 && !string.IsNullOrEmpty(tagNames[1]))
            {
                XYZ downPoint = markPoint - 1.3123359580052494 * viewScale * vVector;
                double downLength = CreatMarkTag(duct, downPoint, tagNames[1], MarkTagType.duct, "HY_噪音标记_保存.rfa").TagText.GetStringByteLength();
                tagLength = tagLength > downLength ? tagLength : downLength;
            }
            ElementSet lineSet = new ElementSet();
            XYZ endPoint = markPoint - 0.5249343832020997 * viewScale * vVector + tagLength * 140d / 304.8 * viewScale * hVector;
            XYZ startPoint = markPoint - 0.5249343832020997 * viewScale * vVector;
            // The leader ends at the duct-axis projection of the underline start, flattened to Z =
            // 0.
            XYZ curvePoint = GetProPointToCurve(duct, startPoint);
            curvePoint = new XYZ(curvePoint.X, curvePoint.Y, 0);
            endPoint = new XYZ(endPoint.X, endPoint.Y, 0);
            startPoint = new XYZ(startPoint.X, startPoint.Y, 0);
            lineSet.Insert(BradaDor.DrawDetailLine(doc, endPoint, startPoint));
            lineSet.Insert(BradaDor.DrawDetailLine(doc, startPoint, curvePoint));
            SetDuctDataM(lineSet, duct);
        }

        /// <summary>
        /// Same as the Duct overload except for two things: the underline sits a slightly larger
        /// fixed distance below markPoint, and the leader ends at the duct-axis projection of the
        /// point clicked when the duct was picked.
        /// </summary>
        private void DrawTag(Reference elementRef, XYZ vVector, XYZ hVector, IList<string> tagNames, XYZ markPoint)
        {
            Duct duct = doc.GetElement(elementRef) as Duct;
            XYZ curvePoint = GetProPointToCurve(duct, elementRef.GlobalPoint);
            curvePoint = new XYZ(curvePoint.X, curvePoint.Y, 0);
            double viewScale = doc.GetViewPlanScale() / 100d;
            double tagLength = CreatMarkTag(duct, markPoint, tagNames[0], MarkTagType.duct, "HY_噪音标记_保存.rfa").TagText.GetStringByteLength();
            if (tagNames.Count > 1 && !string.IsNullOrEmpty(tagNames[1]))
            {
                XYZ downPoint = markPoint - 1.3123359580052494 * viewScale * vVector;
                double downLength = CreatMarkTag(duct, downPoint, tagNames[1], MarkTagType.duct, "HY_噪音标记_保存.rfa").TagText.GetStringByteLength();
                tagLength = tagLength > downLength ? tagLength : downLength;
            }
            ElementSet lineSet = new ElementSet();
            XYZ endPoint = markPoint - 0.5905511811023622 * viewScale * vVector + tagLength * 140d / 304.8 * viewScale * hVector;
            XYZ startPoint = markPoint - 0.5905511811023622 * viewScale * vVector;
            endPoint = new XYZ(endPoint.X, endPoint.Y, 0);
            startPoint = new XYZ(startPoint.X, startPoint.Y, 0);
            lineSet.Insert(BradaDor.DrawDetailLine(doc, endPoint, startPoint));
            lineSet.Insert(BradaDor.DrawDetailLine(doc, startPoint, curvePoint));
            SetDuctDataM(lineSet, duct);
        }

        /// <summary>
        /// Groups the lines with CreatHYGroup and appends "|" plus the group id to the duct's DataM
        /// text. An empty value becomes "|512", and "|512" later becomes "|512|730". The duct must
        /// carry a DataM parameter; otherwise dataM is null and AsString throws. Returns true
        /// whenever it returns.
        /// </summary>
        private bool SetDuctDataM(ElementSet lineSet, Duct duct)
        {
            Group group = null;
            group = doc.CreatHYGroup(lineSet);
            Parameter dataM = duct.GetParameter("DataM");
            string dataMValue = dataM.AsString() + "|" + group.Id.ToString();
            dataM.Set(dataMValue);
            return true;
        }
        #endregion
        #region 风口
        /// <summary>
        /// Tags one picked air terminal with two or three stacked tags and an elbow leader, after
        /// removing its earlier terminal tags and DataM groups. Tag types come from GetCurrentTag,
        /// which loads HY_风口标记.rfa as needed.
        /// </summary>
        public void MarkTerminalTag(bool beHaveFlow, bool bHasPrefix)
        {
            RevitVersionFuncs.ClearSelection(sel);
            DuctTerminalFilter dtf = new DuctTerminalFilter();
            SetSystemNumRoute();
            Reference pickObject = sel.PickObject(ObjectType.Element, dtf, "请拾取风口");
            FamilyInstance fi = doc.GetElement(pickObject) as FamilyInstance;
            BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_DuctTerminalTags, fi);
            BradaDor.DeleteDLGroups(doc, fi, "DataM");
            Parameter dataM = fi.GetParameter("DataM");
            XYZ point = (fi.Location as LocationPoint).Point;
            // The tag point is snapped with Nearest and then given the terminal's own Z, so the
            // leader runs level from the terminal.
            XYZ markPoint = sel.PickPoint(ObjectSnapTypes.Nearest, "选择风口标记位置");
            markPoint = new XYZ(markPoint.X, markPoint.Y, point.Z);
            XYZ vvector = new XYZ(0, 1, 0);
            XYZ hvector = new XYZ(1, 0, 0);
            double viewscale = doc.GetViewPlanScale() / 100d;
            int tagwordlength = 0;
            XYZ markPoint1 = markPoint;
            IndependentTag markDuct_current = null;
            IndependentTag markDuct_flow = null;
            IndependentTag markDuct_pressure = null;
            // With flow there are three tags: current (with or without prefix, per bHasPrefix) at
            // the point, flow 400 mm above and pressure 400 mm below along +Y, all scaled. Without
            // flow only current and flow are made. tagwordlength keeps the largest byte length
            // among them.
            if (beHaveFlow)
            {
                if (bHasPrefix)
                    markDuct_current = GetCurrentTag(fi, markPoint1, "current", MarkTagType.terminal);
                else
                    markDuct_current = GetCurrentTag(fi, markPoint1, "currentnopre", MarkTagType.terminal);
                tagwordlength = markDuct_current.TagText.GetStringByteLength();
                markPoint1 = markPoint + 400 * viewscale / 304.8 * vvector;
                markDuct_flow = GetCurrentTag(fi, markPoint1, "flow", MarkTagType.terminal);//风口流量
                tagwordlength = tagwordlength > markDuct_flow.TagText.GetStringByteLength() ? tagwordlength : markDuct_flow.TagText.GetStringByteLength();
                markPoint1 = markPoint - 400 * viewscale / 304.8 * vvector;
                markDuct_pressure = GetCurrentTag(fi, markPoint1, "pressure", MarkTagType.terminal);//风口的静压,当前系统压力
                tagwordlength = tagwordlength > markDuct_pressure.TagText.GetStringByteLength() ? tagwordlength : markDuct_pressure.TagText.GetStringByteLength();
            }
            else
            {
                if (bHasPrefix)
                    markDuct_current = GetCurrentTag(fi, markPoint1, "current", MarkTagType.terminal);
                else
                    markDuct_current = GetCurrentTag(fi, markPoint1, "currentnopre", MarkTagType.terminal);
                tagwordlength = markDuct_current.TagText.GetStringByteLength();
                markPoint1 = markPoint + 400 * viewscale / 304.8 * vvector;
                markDuct_flow = GetCurrentTag(fi, markPoint1, "flow", MarkTagType.terminal);//风口流量
                tagwordlength = tagwordlength > markDuct_flow.TagText.GetStringByteLength() ? tagwordlength : markDuct_flow.TagText.GetStringByteLength();
            }
            // The block goes to the side of the picked point: left of the terminal when
            // markPoint.X < point.X, otherwise right. It is moved by tagwordlength × 75 mm,
            // scaled; a length of 12 at scale 100 moves it 900 mm, about 2.95 ft.
            if (markPoint.X < point.X)
            {
                markPoint1 = markPoint - tagwordlength * 75 / 304.8 * viewscale * hvector;
            }
            else
            {
                markPoint1 = markPoint + tagwordlength * 75 / 304.8 * viewscale * hvector;
            }
            // UnifiedModified.GetDuctTerminalTagSize supplies the vertical spacings in
            // millimetres. With flow it must hold at least two values, and without flow at least
            // one.
            List<double> tagsize = UnifiedModified.GetDuctTerminalTagSize();
            if (beHaveFlow)
            {
                // Final stack with flow: pressure tagsize[0] below the shifted point, current
                // tagsize[0] above and flow tagsize[1] above. Without flow, current goes
                // tagsize[0] below and flow tagsize[0] above.
                markDuct_pressure.TagHeadPosition = markPoint1 - tagsize[0] * viewscale / 304.8 * vvector;
                markDuct_current.TagHeadPosition = markPoint1 + tagsize[0] * viewscale / 304.8 * vvector;
                markDuct_flow.TagHeadPosition = markPoint1 + tagsize[1] * viewscale / 304.8 * vvector;
            }
            else
            {
                markDuct_current.TagHeadPosition = markPoint1 - tagsize[0] * viewscale / 304.8 * vvector;
                markDuct_flow.TagHeadPosition = markPoint1 + tagsize[0] * viewscale / 304.8 * vvector;
            }
            XYZ plinePoint1 = null;
            ElementSet elementSetTag = new ElementSet();
            // Leader from the terminal's location to markPoint, then a horizontal line on the same
            // side twice as long as the tag shift (150 mm per byte against 75).
            elementSetTag.Insert(BradaDor.DrawDetailLine(doc, point, markPoint));
            if (markPoint.X < point.X)
            {
                plinePoint1 = markPoint - tagwordlength * 150 / 304.8 * viewscale * hvector;
                elementSetTag.Insert(BradaDor.DrawDetailLine(doc, markPoint, plinePoint1));
            }
            else
            {
                plinePoint1 = markPoint + tagwordlength * 150 / 304.8 * viewscale * hvector;
                elementSetTag.Insert(BradaDor.DrawDetailLine(doc, markPoint, plinePoint1));
            }
            Group tagPersonGroup = doc.CreatHYGroup(elementSetTag);
            // DataM is overwritten with only the new group id, with no leading separator, unlike
            // the duct paths which append; for group 730 it reads "730".
            dataM.Set(tagPersonGroup.Id.ToString());
        }

        /// <summary>
        /// Creates a tag on elem at markPoint and switches it to the type named tagName in HY_风口标记.
        /// GetFamilySymbol returns null when that type can't be found, and reading symbol.Id then
        /// throws.
        /// </summary>
        private IndependentTag GetCurrentTag(Element elem, XYZ markPoint, string tagName, MarkTagType markType)
        {
            FamilySymbol symbol = GetFamilySymbol("Tag", "HY_风口标记.rfa", tagName);
            IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(elem), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, markPoint);
            tag.ChangeTypeId(symbol.Id);
            return tag;
        }

        /// <summary>
        /// Finds a duct-terminal tag type by family and type name, loading the family from
        /// FamilyLocation\&lt;Revit version&gt;\folderName\familyFileName when it is absent. The
        /// family name is the file name up to its first dot, so HY_风口标记.rfa gives HY_风口标记. Returns
        /// null when no type matches.
        /// </summary>
        private FamilySymbol GetFamilySymbol(string folderName, string familyFileName, string symbolName)
        {
            FamilySymbol symbol = null;
            string familyPath = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), folderName, familyFileName);
            Family family = null;
            SubTransaction subTransaction = null;
            try
            {
                // Both the family name and the type name must match, so a same-named type in
                // another terminal tag family is ignored.
                foreach (Element item in HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctTerminalTags))
                {
                    if ((item as FamilySymbol).Family.Name == familyFileName.Substring(0, familyFileName.IndexOf(".")) && item.Name == symbolName)
                    {
                        return symbol = item as FamilySymbol;
                    }
                }
                // The load runs in a SubTransaction, which needs the caller's transaction to be
                // open; it is committed straight after LoadFamily.
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                doc.LoadFamily(familyPath, out family);
                subTransaction.Commit();
                if (!family.IsValidObject)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Any failure during the lookup or the load is swallowed. The finally block rolls
                // the sub-transaction back if it was started but neither committed nor rolled
                // back, and the search below then works with whatever family it holds, giving null
                // if there is none.
                if (subTransaction != null && subTransaction.GetStatus() != TransactionStatus.Committed && subTransaction.GetStatus() != TransactionStatus.RolledBack)
                {
                    subTransaction.RollBack();
                }
            }
            // Stops at the first type of the loaded family whose name equals symbolName.
            if (family != null)
            {
                foreach (FamilySymbol fs in family.GetSymbols())
                {
                    if (fs.Name == symbolName)
                    {
                        symbol = fs;
                        break;
                    }
                }
            }
            return symbol;
        }

        /// <summary>
        /// Loads the fixed family for markType if needed, creates a tag at markPoint, and switches
        /// it to the type named currString through the three-stage GetTag search with familyName.
        /// </summary>
        private IndependentTag CreatMarkTag(Element elem, XYZ markPoint, string currString, MarkTagType markType, string familyName)
        {
            LoadFamily(markType, currString);
            IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(elem), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, markPoint);
            tag.ChangeTypeId(new ElementId(GetTag(markType, currString, familyName)));
            return tag;
        }
        #endregion
        #region 水管
        /// <summary>
        /// Tags one picked pipe at the clicked spot. When isDelete is set, it first removes the
        /// pipe's earlier tags and DataM groups through BradaDor.
        /// </summary>
        public IndependentTag MarkSinglePipe(string tagName, double distancToPipe, string upMiddleDown, bool isDelete)
        {
            try
            {
                Reference elementRef = sel.PickObject(ObjectType.Element, new PipeFilter(), "请选择要标记的管道");
                Pipe element = doc.GetElement(elementRef) as Pipe;
                BradaDor.SetSystemSimple(doc, element);
                if (isDelete)
                {
                    BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_PipeTags, element, doTagText, false);
                    BradaDor.DeleteDLGroups(doc, element, "DataM", true);
                }
                LocationCurve hCurve = element.Location as LocationCurve;
                XYZ pickPoint = hCurve.Curve.Project(elementRef.GlobalPoint).XYZPoint;
                // vVector is the plan perpendicular to the pipe, flipped below so that its Y is
                // not negative. A pipe running along Y gives a perpendicular along X, which keeps
                // its direction.
                XYZ vVector = BradaDor.GetVectorByHorizontal((hCurve.Curve.GetHYEndPoint(1) - hCurve.Curve.GetHYEndPoint(0)).Normalize());
                if (pickPoint.Y > (pickPoint + 2 * vVector).Y)
                    vVector = -1 * vVector;
                // outline = (radius + (distancToPipe + 125) mm) × scale/100, so here the radius is
                // scaled too. A 0.1 ft pipe with distancToPipe 0 at scale 100 gives 0.05 +
                // 125/304.8 ≈ 0.46 ft.
                double outline = (element.Diameter / 2 + (distancToPipe + 125) / 304.8) * (doc.GetViewPlanScale() / 100d);
                XYZ markPoint = null;
                // "2" puts the tag above the pipe, "0" on it and "1" below it; any other value
                // leaves markPoint null when NewTag is called.
                if (upMiddleDown == "2")
                {
                    markPoint = pickPoint + outline * vVector;
                }
                else if (upMiddleDown == "0")
                {
                    markPoint = pickPoint;
                }
                else if (upMiddleDown == "1")
                {
                    markPoint = pickPoint - outline * vVector;
                }
                IndependentTag markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(element), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, markPoint);//标记水管立管
                // The type comes from the three-stage search against HY_噪音水管标记_保存.rfa.
                markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, tagName, "HY_噪音水管标记_保存.rfa")));
                return markPipe;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same as MarkSinglePipe, but with isDelete it removes only tags, not DataM groups. Only
        /// "2" and "0" set a point, so "1" leaves markPoint null.
        /// </summary>
        public IndependentTag MarkSinglePipe3D(string tagName, double distancToPipe, string upMiddleDown, bool isDelete)
        {
            try
            {
                Reference elementRef = sel.PickObject(ObjectType.Element, new PipeFilter(), "请选择要标记的管道");
                Pipe element = doc.GetElement(elementRef) as Pipe;
                BradaDor.SetSystemSimple(doc, element);
                if (isDelete)
                {
                    BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_PipeTags, element, doTagText, false);
                }
                LocationCurve hCurve = element.Location as LocationCurve;
                XYZ pickPoint = hCurve.Curve.Project(elementRef.GlobalPoint).XYZPoint;
                XYZ vVector = BradaDor.GetVectorByHorizontal((hCurve.Curve.GetHYEndPoint(1) - hCurve.Curve.GetHYEndPoint(0)).Normalize());
                if (pickPoint.Y > (pickPoint + 2 * vVector).Y)
                    vVector = -1 * vVector;
                double outline = (element.Diameter / 2 + (distancToPipe + 125) / 304.8) * (doc.GetViewPlanScale() / 100d);
                XYZ markPoint = null;
                if (upMiddleDown == "2")
                {
                    markPoint = pickPoint + outline * vVector;
                }
                else if (upMiddleDown == "0")
                {
                    markPoint = pickPoint;
                }
                IndependentTag markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(element), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, markPoint);
                markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, tagName, "HY_噪音水管标记_保存.rfa")));
                return markPipe;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 可能会标记出来较多点同时重叠,所以使用这个方法标记(效果并不是很好)。
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="distancToPipe">距离要转化为mm</param>
        /// <returns></returns>
        public IList<IndependentTag> MarkAutoPipe(string tagName, double distancToPipe, double distanceToTag, string upMiddleDown)
        {
            try
            {
                // Uses the MarkTagType overload, which picks through
                // SearchBranch.PickFirstElement.
                ElementNode en = SearchBranch(MarkTagType.pipe);
                List<ElementNode> list = new List<ElementNode>();
                list = mainToList(en, MarkTagType.pipe, ref list);
                IList<IndependentTag> tagArr = new List<IndependentTag>();
                foreach (ElementNode item in list)
                {
                    Pipe pipe = item.Element as Pipe;
                    // Pipes with zero length, or running along the view direction, are skipped
                    // before anything is changed.
                    if (PipeIsRiser(pipe))
                        continue;
                    BradaDor.SetSystemSimple(doc, pipe);
                    // This overload has no 125 mm allowance: (radius + distancToPipe mm) ×
                    // scale/100.
                    double outliner = (pipe.Diameter / 2 + distancToPipe / 304.8) * (doc.GetViewPlanScale() / 100d);

                    // Old tags are always removed in this overload; there is no flag to keep them.
                    BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_PipeTags, pipe, doTagText, false);

                    XYZ pipeVector = null;
                    XYZ hVector = null;
                    XYZ sPoint = null;
                    XYZ ePoint = null;
                    if (item.ConnectorIn != null && item.ConnectorOut != null)
                    {
                        sPoint = item.ConnectorIn.Origin;
                        ePoint = item.ConnectorOut.Origin;
                    }
                    else if (item.ConnectorIn != null)
                    {
                        sPoint = item.ConnectorIn.Origin;
                        ePoint = new HYPiping<Pipe>(pipe).GetDistancePoint(sPoint);
                    }
                    else if (item.ConnectorOut != null)
                    {
                        ePoint = item.ConnectorOut.Origin;
                        sPoint = new HYPiping<Pipe>(pipe).GetDistancePoint(ePoint);
                    }
                    else
                    {
                        HYPiping<Pipe> vPiping = new HYPiping<Pipe>(pipe);
                        sPoint = vPiping.StartConnector.Origin;
                        ePoint = vPiping.EndConnector.Origin;
                    }
                    // Here hVector is the perpendicular to the pipe and pipeVector runs from
                    // sPoint to ePoint; both go to GetMarkPointForPipeSite.
                    pipeVector = (ePoint - sPoint).Normalize();
                    hVector = BradaDor.GetVectorByHorizontal(pipeVector);
                    if (BradaDor.JudgePointLineSite(sPoint + 2 * hVector, sPoint, ePoint) != "左")//如果左右位置确定不是左边，则侧类型反向
                    {
                        hVector = -1 * hVector;
                    }
                    XYZ tBase64StringVertical = new XYZ(0, 1, 0);//上标
                    // Unlike the duct branch there is no margin: a perpendicular lying exactly
                    // along X keeps its side-test direction, and any lean toward -Y flips it.
                    if (hVector.AngleTo(tBase64StringVertical) > hVector.AngleTo(-tBase64StringVertical))//标注位置在下方时侧类型反向
                    {
                        hVector = -1 * hVector;
                    }

                        // distanceToTag is in millimetres and becomes the spacing in feet. Each
                        // point gets a tag whose type comes from the two-stage GetTag, which loads
                        // <tagName>.rfa from the pipe tag folder.
                        foreach (XYZ markPoint in GetMarkPointForPipeSite(item, distanceToTag / 304.8, outliner, pipeVector, hVector, upMiddleDown))
                        {
                            IndependentTag markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, markPoint);
                            markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, tagName)));
                            tagArr.Add(markPipe);
                        }

                }
                return tagArr;
            }
            catch(Exception ex)
            {
                throw ex;
            }
                
        }

        /// <summary>
        /// Tags each qualifying pipe of a picked branch once, at its midpoint, offset per
        /// upMiddleDown. The filters run in order: risers first, then (after the optional deletion)
        /// length below minLength mm or diameter below minDia mm, then, when isMarkbyBJ is set,
        /// pipes that pipeIsDark rejects.
        /// </summary>
        public IList<IndependentTag> MarkAutoPipe(string tagName, double distancToPipe, string upMiddleDown,bool beDelTag,bool isMarkbyBJ,double minLength, double minDia=8)
        {
            try
            {
                ElementNode en = SearchBranch("水管");
                List<ElementNode> list = new List<ElementNode>();
                list = mainToList(en, MarkTagType.pipe, ref list);
                IList<IndependentTag> tagArr = new List<IndependentTag>();

                foreach (ElementNode item in list)
                {
                    Pipe pipe = item.Element as Pipe;
                    if (PipeIsRiser(pipe))
                        continue;
                    BradaDor.SetSystemSimple(doc, pipe);
                    // Same offset as MarkSinglePipe: (radius + (distancToPipe + 125) mm) ×
                    // scale/100.
                    double outliner = (pipe.Diameter / 2 + (distancToPipe + 125) / 304.8) * (doc.GetViewPlanScale() / 100d);
                    if (beDelTag)
                    {
                        BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_PipeTags, pipe, doTagText, false);
                        BradaDor.DeleteDLGroups(doc, pipe, "DataM", true);
                    }
                    // pipe_Length holds the diameter. With minLength 1000, pipes shorter than
                    // about 3.28 ft are skipped; with the default minDia 8, diameters below about
                    // 0.026 ft are skipped.
                    double pipeLength = pipe.GetParameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble();
                    double pipe_Length = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                    if (pipeLength < minLength / 304.8 || pipe_Length < minDia / 304.8)
                        continue;
                    // With isMarkbyBJ, a pipe is tagged only when pipeIsDark returns true for it;
                    // the others are passed over after any deletion has already run.
                    if (isMarkbyBJ && !pipeIsDark(pipe))
                    {
                        continue;
                    }

                    XYZ pipeVector = null;
                    XYZ hVector = null;
                    XYZ sPoint = null;
                    XYZ ePoint = null;
                    if (item.ConnectorIn != null && item.ConnectorOut != null)
                    {
                        sPoint = item.ConnectorIn.Origin;
                        ePoint = item.ConnectorOut.Origin;
                    }
                    else if (item.ConnectorIn != null)
                    {
                        sPoint = item.ConnectorIn.Origin;
                        ePoint = new HYPiping<Pipe>(pipe).GetDistancePoint(sPoint);
                    }
                    else if (item.ConnectorOut != null)
                    {
                        ePoint = item.ConnectorOut.Origin;
                        sPoint = new HYPiping<Pipe>(pipe).GetDistancePoint(ePoint);
                    }
                    else
                    {
                        HYPiping<Pipe> vPiping = new HYPiping<Pipe>(pipe);
                        sPoint = vPiping.StartConnector.Origin;
                        ePoint = vPiping.EndConnector.Origin;
                    }
                    pipeVector = (ePoint - sPoint).Normalize();
                    hVector = BradaDor.GetVectorByHorizontal(pipeVector);
                    if (BradaDor.JudgePointLineSite(sPoint + 2 * hVector, sPoint, ePoint) != "左")//如果左右位置确定不是左边，则侧类型反向
                    {
                        hVector = -1 * hVector;
                    }
                    XYZ tBase64StringVertical = new XYZ(0, 1, 0);//上标
                    if (hVector.AngleTo(tBase64StringVertical) > hVector.AngleTo(-tBase64StringVertical))//标注位置在下方时侧类型反向
                    {
                        hVector = -1 * hVector;
                    }

                    // The perpendicular goes into GetMarkPointForSite's vVector slot, so the
                    // single midpoint is moved across the pipe by outliner.
                    foreach (XYZ markPoint in GetMarkPointForSite(item, outliner, pipeVector, hVector, upMiddleDown))
                    {
                        IndependentTag markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, markPoint);
                        markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, tagName, "HY_噪音水管标记_保存.rfa")));
                        tagArr.Add(markPipe);
                    }

                }
                if (tagArr.Count == 0)
                {
                    BelbeTec.Information("无任何符合规则的标注!");
                }
                return tagArr;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 标记多根水管
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="distanceToTag"></param>
        /// <param name="drawSlash"></param>
        /// <param name="upMiddleDown"></param>
        /// <param name="isMarkMultiDisance"></param>
        /// <param name="markMultiDistance"></param>
        /// <param name="isDelete"></param>
        public void MarkMultiplyPipe(string tagName, double distanceToTag, bool drawSlash, string upMiddleDown, bool isMarkMultiDisance, double markMultiDistance, bool isDelete)
        {
            try
            {
                // Tags several pipes crossed by a picked segment with a column of tags, each with
                // its own underline, plus one shared leader. The second picked point anchors the
                // column.
                Autodesk.Revit.DB.XYZ lastPoint = new Autodesk.Revit.DB.XYZ();
                IList<Pipe> selectPipes = GetPipesOnCommand(out lastPoint);//获得所框选的管
                // An empty pick shows a message and asks once more; the retry's result is used as
                // it comes.
                if (selectPipes.Count <= 0)
                {
                    BelbeTec.Show("未选中管道，请重新选择");
                    selectPipes = GetPipesOnCommand(out lastPoint);
                }
                // GetPipesByMarking returns the same pipes in the same order.
                IList<Pipe> filterPipes = GetPipesByMarking(selectPipes);
                GetDataM();
                List<Pipe> pipes = new List<Pipe>();
                // pipes is sorted nearest first, by the distance from the anchor to its projection
                // on each pipe. The nearest pipe sets the column direction, and the farthest
                // receives the shared leader.
                pipes = filterPipes.OrderBy(o => ((o.Location as LocationCurve).Curve.Project(lastPoint).XYZPoint.DistanceTo(lastPoint))).ToList();
                Autodesk.Revit.DB.XYZ markpoint = (pipes.ElementAt<Pipe>(0).Location as LocationCurve).Curve.Project(lastPoint).XYZPoint;
                // markhVector points from the anchor's projection on the nearest pipe toward the
                // anchor, in plan, since both points share lastPoint's Z.
                Autodesk.Revit.DB.XYZ markhVector = (lastPoint - new Autodesk.Revit.DB.XYZ(markpoint.X, markpoint.Y, lastPoint.Z)).Normalize();
                if (isMarkMultiDisance)
                {
                    // Optional fixed distance: the anchor moves markMultiDistance mm from the
                    // nearest pipe along markhVector, without view scaling.
                    lastPoint = markpoint + markhVector * (markMultiDistance / 304.8);
                }
                // pipeDic is filled farthest first by plan distance to the anchor, and both loops
                // below read it in that order, so the first row at the anchor belongs to the
                // farthest pipe.
                Dictionary<Pipe, double> pipeDic = GetPipeListByDistance(filterPipes, lastPoint);
                // Rows are 450 mm apart, scaled per row; at scale 100 with five pipes, the last
                // tag sits 4 × 450 mm, about 5.91 ft, from the anchor.
                double dis = 450 / 304.8;
                int count = 1;//作为判断是第几行的指针
                Autodesk.Revit.DB.XYZ tagPoint = new Autodesk.Revit.DB.XYZ();
                IndependentTag markPipe = null;
                IList<IndependentTag> tagPipes = new List<IndependentTag>();
                int tagWidth = 0;
                ElementSet tagPipesElements = new ElementSet();//记录标记集在一起，用以成组
                Autodesk.Revit.DB.XYZ leadPoint = new Autodesk.Revit.DB.XYZ();
                int tagGap = 1;
                int maxTagWidth = 0;
                foreach (var kv in pipeDic)
                {
                    Pipe pipe = kv.Key;
                    BradaDor.SetSystemSimple(doc, pipe);
                    if (isDelete)
                    {
                        BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_PipeTags, pipe, doTagText, false);
                        BradaDor.DeleteDLGroups(doc, pipe, "DataM", true);
                    }
                    // First pass: create each tag and record the widest text so that all
                    // underlines can share one length.
                    if (tagGap == 1)
                    {
                        tagPoint = lastPoint;//设置标记标注坐标
                        markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, tagPoint);
                        markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, tagName)));//修改标记族类型
                        tagWidth = markPipe.TagText.GetStringByteLength();//得到标记宽度
                        if (tagWidth >= maxTagWidth)
                        {
                            maxTagWidth = tagWidth;
                        }
                    }
                    else
                    {
                        tagPoint += dis * (doc.GetViewPlanScale() / 100d) * markhVector;//设置标记标注坐标
                        tagPoint = new Autodesk.Revit.DB.XYZ(tagPoint.X, tagPoint.Y, 0);
                        markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, tagPoint);
                        markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, tagName)));//修改标记族类型
                        tagWidth = markPipe.TagText.GetStringByteLength();//得到标记宽度
                        if (tagWidth >= maxTagWidth)
                        {
                            maxTagWidth = tagWidth;
                        }
                    }
                    tagGap++;
                }
                // Second pass: recompute the same row points and draw each pipe's underline and
                // optional slash with the shared width. leadPoint ends up as the left end of the
                // last row's underline.
                foreach (var kv in pipeDic)
                {
                    Pipe pipe = kv.Key;
                    if (count == 1)
                    {
                        tagPoint = lastPoint;
                    }
                    else
                    {
                        tagPoint += dis * (doc.GetViewPlanScale() / 100d) * markhVector;
                        tagPoint = new Autodesk.Revit.DB.XYZ(tagPoint.X, tagPoint.Y, 0);
                    }
                    foreach (DetailLine leadLine in DrawTagLeadLine(pipe, tagPoint, markhVector, maxTagWidth, drawSlash, upMiddleDown, tagName))
                    {
                        tagPipesElements.Insert(leadLine);
                    }
                    leadPoint = GetLeadLinePoint(pipe, tagPoint, markhVector, maxTagWidth, upMiddleDown, tagName)[0];
                    tagPipes.Add(markPipe);
                    count++;
                }
                // Shared leader from the last underline's left end to its projection on the
                // farthest pipe. It is extended 170 mm past that point, without scaling, and
                // flattened to Z = 0.
                Autodesk.Revit.DB.XYZ startPoint = new Autodesk.Revit.DB.XYZ(leadPoint.X, leadPoint.Y, 0);
                Autodesk.Revit.DB.XYZ endPoint = new HYPiping<Pipe>(pipes.ElementAt<Pipe>(pipes.Count - 1)).GetProject(startPoint);
                endPoint = new Autodesk.Revit.DB.XYZ(endPoint.X, endPoint.Y, 0);
                Autodesk.Revit.DB.XYZ vector = (endPoint - startPoint).Normalize();
                endPoint = endPoint + vector * 170 / 304.8;
                tagPipesElements.Insert(BradaDor.DrawDetailLine(doc, startPoint, endPoint));
                // All underlines, slashes and the leader form one group, and its id is appended to
                // every tagged pipe's DataM, so each of those pipes names the shared group.
                Group groupElement = doc.CreatHYGroup(tagPipesElements);//创建成组

                foreach (var kv in pipeDic)
                {
                    Parameter dataM = kv.Key.GetParameter("DataM");
                    string pipeDataM = dataM.AsString();
                    pipeDataM = pipeDataM + "|" + groupElement.Id.ToString();
                    dataM.Set(pipeDataM);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 标记多根水管
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="distanceToTag">float</param>
        /// <param name="drawSlash"></param>
        /// <param name="upMiddleDown"></param>
        /// <param name="isDelete"></param>
        /// <param name="isTagDis"></param>
        public void MarkMultiplyPipe(string tagName, double distanceToTag, bool drawSlash, string upMiddleDown, bool isDelete, bool isTagDis)
        {
            try
            {
                // Column variant that also asks for a point on the first pipe. The direction from
                // the anchor toward that point, along the nearest pipe, sets where underlines
                // extend, and tag heads are realigned before the lines are drawn.
                Autodesk.Revit.DB.XYZ lastPoint = new Autodesk.Revit.DB.XYZ();
                IList<Pipe> selectPipes = GetPipesOnCommand(out lastPoint);//获得所框选的管
                if (selectPipes.Count <= 0)
                {
                    BelbeTec.Show("未选中管道，请重新选择");
                    selectPipes = GetPipesOnCommand(out lastPoint);
                }
                IList<Pipe> filterPipes = GetPipesByMarking(selectPipes);
                // beginPoint is picked after the crossing segment; its projection onto the nearest
                // pipe fixes the direction along the pipe.
                XYZ beginPoint = sel.PickPoint("请选择第一根管道");
                GetDataM();
                List<Pipe> pipes = new List<Pipe>();
                pipes = filterPipes.OrderBy(o => ((o.Location as LocationCurve).Curve.Project(lastPoint).XYZPoint.DistanceTo(lastPoint))).ToList();
                LocationCurve firstcurve = (pipes.ElementAt<Pipe>(0).Location as LocationCurve);
                HYPiping<Pipe> firstPipe = new HYPiping<Pipe>(pipes.ElementAt<Pipe>(0));
                // Asks again while beginPoint projects to the same spot as the anchor on the
                // nearest pipe. When the two points coincide, the loop ends and GetPositiveHVector
                // gives the direction instead.
                while (firstPipe.GetProject(beginPoint, true).IsAlmostEqualTo(firstPipe.GetProject(lastPoint, true)))
                {
                    if (beginPoint.IsAlmostEqualTo(lastPoint))
                    {
                        break;
                    }
                    BelbeTec.Information("选择的第一根管道与最后一根管道平行，请重新选择第一根管道");
                    beginPoint = sel.PickPoint("请选择第一根管道");
                }
                
                Autodesk.Revit.DB.XYZ markpoint = firstcurve.Curve.Project(lastPoint).XYZPoint;
                Autodesk.Revit.DB.XYZ markhVector = new Autodesk.Revit.DB.XYZ();
                if (beginPoint.IsAlmostEqualTo(lastPoint))
                {
                    markhVector = GetPositiveHVector(pipes.ElementAt<Pipe>(0));
                }
                else
                {
                    markhVector = (firstPipe.GetProject(beginPoint, true) - firstPipe.GetProject(lastPoint, true)).Normalize();
                }
                // Flattened and normalised again so that later offsets stay in plan.
                markhVector = new Autodesk.Revit.DB.XYZ(markhVector.X, markhVector.Y, 0).Normalize();
                Autodesk.Revit.DB.XYZ markvVector = (lastPoint - new Autodesk.Revit.DB.XYZ(markpoint.X, markpoint.Y, lastPoint.Z)).Normalize();
                if (isTagDis)
                {
                    // Neither term is scaled by the view: distanceToTag is converted from
                    // millimetres and the radius is already in feet.
                    lastPoint = markpoint + markvVector * (distanceToTag/ 304.8 + (pipes.ElementAt<Pipe>(0).Diameter / 2));//取垂直向量为倍乘的距离
                }
                Dictionary<Pipe, double> pipeDic = GetPipeListByDistance(filterPipes, lastPoint);
                // Rows here are 500 mm apart, scaled by the view.
                double dis = 500 / 304.8;
                Autodesk.Revit.DB.XYZ tagPoint = new Autodesk.Revit.DB.XYZ();
                IndependentTag markPipe = null;
                IList<IndependentTag> tagPipes = new List<IndependentTag>();
                int tagWidth = 0;
                ElementSet tagPipesElements = new ElementSet();//记录标记集在一起，用以成组
                int tagGap = 1;
                int maxTagWidth = 0;
                foreach (var kv in pipeDic)
                {
                    Pipe pipe = kv.Key;
                    BradaDor.SetSystemSimple(doc, pipe);
                    if (isDelete)
                    {
                        BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_PipeTags, pipe, doTagText, false);
                        // TagToPipe removes the groups listed in the pipe's DataM that record this
                        // pipe's id, or the first listed group that records no ids at all.
                        TagToPipe(doc,pipe,"DataM");
                    }
                    if (tagGap == 1)
                    {
                        tagPoint = lastPoint;//设置标记标注坐标
                        markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, tagPoint);
                        markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, tagName, "HY_噪音水管标记_保存.rfa")));//修改标记族类型
                        tagWidth = markPipe.TagText.GetStringByteLength();//得到标记宽度
                        if (tagWidth >= maxTagWidth)
                        {
                            maxTagWidth = tagWidth;
                        }
                    }
                    else
                    {
                        tagPoint += dis * (doc.GetViewPlanScale() / 100d) * markvVector;//设置标记标注坐标
                        tagPoint = new Autodesk.Revit.DB.XYZ(tagPoint.X, tagPoint.Y, 0);
                        markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, tagPoint);
                        markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, tagName, "HY_噪音水管标记_保存.rfa")));//修改标记族类型
                        tagWidth = markPipe.TagText.GetStringByteLength();//得到标记宽度
                        if (tagWidth >= maxTagWidth)
                        {
                            maxTagWidth = tagWidth;
                        }
                    }
                    tagPipes.Add(markPipe);//将所标记点加入到tagPipes
                    tagGap++;
                }
                // One byte of margin is added. The anchor then moves along markhVector by
                // maxTagWidth × 70 mm, unscaled, and GetPipePointOnDraw pushes it clear of pipe
                // ends; a widest text of 9 gives 10 × 70 = 700 mm, about 2.30 ft.
                maxTagWidth += 1;
                lastPoint = lastPoint + markhVector * (maxTagWidth * 70 / 304.8);
                lastPoint = GetPipePointOnDraw(pipeDic, markhVector, markvVector, lastPoint, maxTagWidth);
                HYPiping<Pipe> pipe2 = new HYPiping<Pipe>(filterPipes[0]);
                // Every tag head is slid along the first selected pipe until it lines up with the
                // adjusted anchor, keeping its row offset.
                ReAdjuestTagPoint(ref tagPipes, lastPoint, pipe2);
                foreach (DetailLine vdDetailLine in DrawLeadLine(tagPipes, markhVector, markvVector, maxTagWidth, drawSlash, upMiddleDown, pipes))//加标记线
                {
                    tagPipesElements.Insert(vdDetailLine);
                }
                Group groupElement = doc.CreatHYGroup(tagPipesElements);//创建成组
                string groupIds = "";
                foreach (var kv in pipeDic)
                {
                    Parameter dataM = kv.Key.GetParameter("DataM");
                    string pipeDataM = dataM.AsString();
                    // With isDelete, DataM is replaced by just "|" plus the new id; otherwise the
                    // id is appended. groupIds gathers "|" plus each pipe id, such as "|101|102",
                    // and is stored on the group for TagToPipe to read.
                    if (isDelete)
                    {
                    pipeDataM = "|" + groupElement.Id.ToString();
                    }
                    else
                    {
                    pipeDataM = pipeDataM + "|" + groupElement.Id.ToString();
                    }
                    dataM.Set(pipeDataM);
                    groupIds = groupIds + "|" + kv.Key.Id.ToString();
                }
                saveGroupId1(groupElement, groupIds);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Stores admitId as the only string field of a fixed extensible-storage schema on the
        /// group, creating the schema on first use with public read and write access. GetGroupId
        /// must use the same GUID and field name to read it back. SetEntity replaces any earlier
        /// entity of this schema on the group.
        /// </summary>
        private void saveGroupId1(Element groupElement, string admitId)
        {
            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(new System.Guid("09A936BE-8D25-47E8-BB91-4B87379DE526"));
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(new System.Guid("09A936BE-8D25-47E8-BB91-4B87379DE526"));
                schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                schemaBuilder.SetVendorId("HY");
                schemaBuilder.AddSimpleField("jg_concentratedLine", typeof(string));
                schemaBuilder.SetSchemaName("jg_concentratedLines");
                schema = schemaBuilder.Finish();
            }
            Autodesk.Revit.DB.ExtensibleStorage.Entity entity = new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);
            Autodesk.Revit.DB.ExtensibleStorage.Field field = schema.GetField("jg_concentratedLine");
            entity.Set<string>(field, admitId);
            groupElement.SetEntity(entity);
        }

        /// <summary>
        /// Reads that field back, creating the schema first if the session has none yet, so that
        /// GetEntity has a schema to query; a group without the entity yields "".
        /// </summary>
        private string GetGroupId(Element groupElement)
        {
            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(new System.Guid("09A936BE-8D25-47E8-BB91-4B87379DE526"));
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(new System.Guid("09A936BE-8D25-47E8-BB91-4B87379DE526"));
                schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                schemaBuilder.SetVendorId("HY");
                schemaBuilder.AddSimpleField("jg_concentratedLine", typeof(string));
                schemaBuilder.SetSchemaName("jg_concentratedLines");
                schema = schemaBuilder.Finish();
            }
            Autodesk.Revit.DB.ExtensibleStorage.Entity entity = groupElement.GetEntity(schema);
            if (!entity.IsValid())
            {
                return "";
            }
            return entity.Get<string>(schema.GetField("jg_concentratedLine"));
        }

        /// <summary>
        /// Deletes detail groups tied to elem through its paramName text. A listed group with no
        /// stored pipe ids is deleted and the method stops there; any other listed group is deleted
        /// only when its stored ids include elem's id.
        /// </summary>
        private void TagToPipe(Document doc, Element elem, string paramName)
        {
            Parameter dataM = elem.GetParameter(paramName);
            List<Element> groups = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);
            if (dataM != null && dataM.HasValue)
            {
                // The value is split on "|", the separator the writers use. Each piece is then
                // compared whole against a group id.
                List<string> groupIds = dataM.AsString().Split(new char[] { '|' }).ToList();
                foreach (Element group in groups)
                {
                    if (groupIds.Contains(group.Id.ToString()))
                    {
                        // Example: for DataM "|301|305", where group 305 stores "|101|102", the
                        // group is deleted when elem's id is 101 or 102.
                        string admitIds = GetGroupId(group);
                        if (admitIds == "")
                        {
                            doc.DeleteElement(group);
                            return;
                        }
                        if (admitIds.Split(new char[] { '|' }).ToList().Contains(elem.Id.ToString()))
                        {
                            doc.DeleteElement(group);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks for two points and returns the pipes of the active view whose end-to-end segment
        /// crosses the segment between them, as BradaDor.IsLineSegmentCross judges it. point
        /// receives the second pick, which callers use as the tag anchor.
        /// </summary>
        private IList<Pipe> GetPipesOnCommand(out XYZ point)
        {
            IList<Element> vElements = new FilteredElementCollector(doc, doc.ActiveView.Id)
                 .OfClass(typeof(Pipe))
                 .ToElements();
            XYZ firstPoint = sel.PickPoint("请选择第一点");
            XYZ secondPoint = sel.PickPoint("请选择第二点");
            IList<Pipe> pipes = new List<Pipe>();
            foreach (Element item in vElements)
            {
                Pipe pipe = item as Pipe;
                // Pipes that IsHidden reports as hidden in the active view are left out.
                if (pipe.IsHidden(doc.ActiveView))
                    continue;
                LocationCurve hCurve = pipe.Location as LocationCurve;
                XYZ pipe1 = hCurve.Curve.GetEndPoint(0);
                XYZ pipe2 = hCurve.Curve.GetEndPoint(1);
                if (BradaDor.IsLineSegmentCross(firstPoint, secondPoint, pipe1, pipe2))
                {
                    pipes.Add(pipe);
                }
            }
            point = secondPoint;
            return pipes;
        }

        /// <summary>
        /// Returns the origin of each of the pipe's connectors, in the order the ConnectorManager
        /// yields them.
        /// </summary>
        private List<XYZ> getPipeConnectH(Pipe pipe)
        {
            List<XYZ> points = new List<XYZ>();
            foreach (Connector item in pipe.ConnectorManager.Connectors)
            {
                XYZ point = item.Origin;
                points.Add(point);
            }
            return points;
        }

        /// <summary>
        /// 获得横平向管道和竖直向管道集合。
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        private IList<Pipe> GetPipesByMarking(IList<Pipe> pipes)
        {
            // Returns the input pipes in the same order. pipes[0] is read first, so an empty list
            // throws ArgumentOutOfRangeException, which the catch rethrows.
            IList<Pipe> pipesRes = new List<Pipe>();          
            try
            {
                GetElementHVector(pipes[0]);
                foreach (Pipe item in pipes)
                {
                    Autodesk.Revit.DB.XYZ pipeHVector = GetElementHVector(item);
                    pipesRes.Add(item);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return pipesRes;
        }

        /// <summary>
        /// True when lastPoint lies on the same side of every pipe, per
        /// BradaDor.JudgePointLineSite. Each pipe's ends are first ordered to run the way the first
        /// pipe runs in plan, swapping them when the direction is more than 90° off. The loop stops
        /// at the first disagreement.
        /// </summary>
        private bool PipeRightJudge(IList<Pipe> pipes, Autodesk.Revit.DB.XYZ lastPoint)
        {
            bool isRighted = true;
            Autodesk.Revit.DB.XYZ pipeHVector = GetElementHVector(pipes[0]);
            string curve = "";
            foreach (Pipe item in pipes)
            {
                LocationCurve hCurve = item.Location as LocationCurve;
                Autodesk.Revit.DB.XYZ sPoint = hCurve.Curve.GetHYEndPoint(0);
                sPoint = new Autodesk.Revit.DB.XYZ(sPoint.X, sPoint.Y, 0);
                Autodesk.Revit.DB.XYZ ePoint = hCurve.Curve.GetHYEndPoint(1);
                ePoint = new Autodesk.Revit.DB.XYZ(ePoint.X, ePoint.Y, 0);
                Autodesk.Revit.DB.XYZ pipeVector = (ePoint - sPoint).Normalize();
                if (pipeHVector.AngleTo(pipeVector) > Math.PI / 2)
                {
                    sPoint = hCurve.Curve.GetHYEndPoint(1);
                    ePoint = hCurve.Curve.GetHYEndPoint(0);
                }
                // The first pipe's answer is the reference that every other pipe must match.
                if (curve == "")
                {
                    curve = BradaDor.JudgePointLineSite(lastPoint, ePoint, sPoint);
                }
                else
                {
                    if (curve == BradaDor.JudgePointLineSite(lastPoint, ePoint, sPoint))
                    {
                        continue;
                    }
                    else
                    {
                        isRighted = false;
                        break;
                    }
                }

            }
            return isRighted;
        }

        /// <summary>
        /// 将管线按照距离由远及近排序
        /// </summary>
        /// <param name="list"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public Dictionary<Pipe, double> GetPipeListByDistance(IList<Pipe> list, Autodesk.Revit.DB.XYZ point)
        {
            // Maps each pipe to its plan distance from point through GetVerticalDistane, then
            // re-inserts the pipes by descending distance. A pipe listed twice makes
            // Dictionary.Add throw. Distances {A: 2, B: 5, C: 3} give the order B, C, A.
            Dictionary<Pipe, double> dicDis = new Dictionary<Pipe, double>();
            Dictionary<Pipe, double> sortedDic = new Dictionary<Pipe, double>();
            foreach (Pipe item in list)
            {
                dicDis.Add(item, GetVerticalDistane(item, point));
            }
            foreach (var v in dicDis.OrderByDescending(p => p.Value))
            {
                sortedDic.Add(v.Key, v.Value);
            }
            return sortedDic;
        }
        #endregion
        #region 水管侧类型
        /// <summary>
        /// Tags one pipe with the system-text type in the active view, with bDel deciding deletion.
        /// It forwards a fixed spacing of 10 mm instead of dDis, so even with globPoint set, a pipe
        /// no longer than 10 mm gets no tag. Any exception gives null.
        /// </summary>
        public List<IndependentTag> MarkSinglePipeSystemText(Autodesk.Revit.DB.Plumbing.Pipe pipe, double dDis, string szText, bool bDel, Autodesk.Revit.DB.XYZ globPoint)
        {
            try
            {
                return MarkPipeSystemText(pipe, 10, szText, false, bDel, globPoint);
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Finds every pipe in the document whose calculated size text equals the given pipe's. It
        /// gathers tag points for each in the active view with deletion on, then creates the tags
        /// through doTag.
        /// </summary>
        public List<IndependentTag> MarkSamePipeSystemText(Autodesk.Revit.DB.Plumbing.Pipe pipe, double dDis, string szText)
        {
            try
            {
                // The comparison is on AsValueString text, so it follows how the document formats
                // that size for display.
                string doStrPipe = pipe.GetParameter(BuiltInParameter.RBS_CALCULATED_SIZE).AsValueString();
                List<Element> vElements = new FilteredElementCollector(doc).OfClass(typeof(Pipe)).OfCategory(BuiltInCategory.OST_PipeCurves).ToElements().ToList();
                List<IndependentTag> tagArr = new List<IndependentTag>();
                List<TagMarkInfo> lstTagMarkPts = new List<TagMarkInfo>();
                foreach (Element element in vElements)
                {
                    Pipe tagPipe = element as Pipe;
                    string str = tagPipe.GetParameter(BuiltInParameter.RBS_CALCULATED_SIZE).AsValueString();
                    if (doStrPipe == str)
                    {
                        lstTagMarkPts = CalculateTagMarkPoints(lstTagMarkPts, tagPipe, dDis, szText, false, true);
                    }
                }
                foreach (TagMarkInfo tagMarkInfo in lstTagMarkPts)
                {
                    Pipe markpipe = tagMarkInfo.tagPipe;
                    List<XYZ> lstPt = tagMarkInfo.points;
                    doTag(lstPt, markpipe, tagMarkInfo.view);
                }
                return tagArr;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gathers tag points for one pipe after optionally renaming its system type's abbreviation
        /// and, with bDel, removing its old tags. A null pipe or a riser leaves the list unchanged.
        /// </summary>
        public List<TagMarkInfo> CalculateTagMarkPoints(List<TagMarkInfo> lstTagMarkPts, Pipe pe, double dDis, string szText, bool bIsAllView, bool bDel, XYZ globPoint = null)
        {
            if (null == pe || PipeIsRiser(pe))
                return lstTagMarkPts;

            // dDis arrives in millimetres and is converted to feet.
            dDis = dDis / 304.8;
            if (szText != null && !string.IsNullOrEmpty(szText))
            {
                // A non-empty szText is written to the abbreviation of the pipe's system type,
                // which every pipe of that type shares; the document is regenerated so that tag
                // text made afterwards reflects it.
                Element pipeSystem = doc.GetElementById(pe.MEPSystem.GetTypeId());
                pipeSystem.get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM).Set(szText);
                doc.Regenerate();
            }
            BradaDor.SetSystemSimple(doc, pe);

            if (bDel)
                BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_PipeTags, pe, doTagText, true);
            //得到直线的起始点的方向
            LocationCurve width = pe.Location as LocationCurve;
            Autodesk.Revit.DB.XYZ pipeS = width.Curve.GetHYEndPoint(0);
            Autodesk.Revit.DB.XYZ pipeE = width.Curve.GetHYEndPoint(1);
            double dLineLength = pipeS.DistanceTo(pipeE);
            Autodesk.Revit.DB.XYZ vlinevector = (pipeE - pipeS).Normalize();

            Autodesk.Revit.DB.XYZ vVVertical = BradaDor.GetVectorByHorizontal(vlinevector);
            if (pipeS.Y > (pipeS + 2 * vVVertical).Y)// 如果侧向是在下方则反向
                vVVertical *= -1;
            // A pipe no longer than the spacing gets no points, although the renaming and deletion
            // above have already happened.
            if (dLineLength <= dDis)
            {
                return lstTagMarkPts;
            }
            // Points are centred along the pipe: the first sits at (remainder + spacing)/2 from
            // the start. For a 10 ft pipe and 3 ft spacing, 10 % 3 = 1, so the points fall at 2, 5
            // and 8 ft; 11 is past the end, which leaves 2 ft clear at both ends.
            double current = (dLineLength % dDis + dDis) / 2;//得到起始标注点
            List<Autodesk.Revit.DB.XYZ> pointList = new List<Autodesk.Revit.DB.XYZ>();
            TagMarkInfo tagInfo = new TagMarkInfo();
            if (null == globPoint)
            {
                //得到起至点之间的标注点集
                pointList.Add(pipeS + current * vlinevector);
                while (current + dDis < dLineLength)
                {
                    current = current + dDis;
                    pointList.Add(pipeS + current * vlinevector);
                }
            }
            else
            {
                // With globPoint, the only point is its projection onto the pipe axis.
                pointList.Add(width.Curve.Project(globPoint).XYZPoint);
            }
            // bIsAllView adds tagInfo once for each non-template floor plan in which the pipe is
            // visible; otherwise it adds it once, for the active view.
            if (bIsAllView)
            {
                List<Element> elements = new FilteredElementCollector(doc)
                   .OfClass(typeof(ViewPlan))
                   .ToElements().ToList();
                foreach (Element item in elements)
                {
                    if (item is ViewPlan)
                    {
                        ViewPlan viewPlan = item as ViewPlan;
                        if (viewPlan.ViewType == ViewType.FloorPlan && !viewPlan.IsTemplate && pipeIsInCurrView(doc, viewPlan, pe))
                        {
                            tagInfo.view = viewPlan;
                            tagInfo.tagPipe = pe;
                            tagInfo.points = pointList;
                            lstTagMarkPts.Add(tagInfo);
                        }
                    }
                }
            }
            else
            {
                tagInfo.view = doc.ActiveView;
                tagInfo.tagPipe = pe;
                tagInfo.points = pointList;
                lstTagMarkPts.Add(tagInfo);
            }
            return lstTagMarkPts;
        }

        /// <summary>
        /// Creates one system-text tag per point in cuView and records each with
        /// AssociationMarkInfo as PIPESYSTEMSYMBOL. The type comes from the three-stage GetTag with
        /// doTagText.
        /// </summary>
        private List<IndependentTag> doTag(List<XYZ> pointList, Pipe pe, Autodesk.Revit.DB.View cuView)
        {
            List<IndependentTag> tagArr = new List<IndependentTag>();
            foreach (Autodesk.Revit.DB.XYZ vPoint in pointList)
            {
                IndependentTag markPipe = RevitVersionFuncs.NewTag(doc, cuView, new Reference(pe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, vPoint);
                markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, doTagText, "HY_噪音水管标记_保存.rfa")));
                WelviVio.HVAC.AssociationMarkInfo.WriteMarkInfoToElement(markPipe, WelviVio.HVAC.MarkType.PIPESYSTEMSYMBOL);
            }
            return tagArr;
        }

        /// <summary>
        /// Creates tags for precomputed entries while refreshing the progress form. When the form's
        /// stop flag is set, the passed transaction is rolled back and the method returns, which
        /// undoes every tag made so far in that transaction. An exception ends the loop and is
        /// discarded.
        /// </summary>
        public void MarkAllPipeSystemText(List<TagMarkInfo> lstTagMarks, double dDis, WelviVio.ProgressBar.ProgressBarForm progressBar, Transaction ts)
        {
            try
            {
                foreach (TagMarkInfo tagMarkInfo in lstTagMarks)
                {
                    progressBar.Text = "正在标注...";
                    progressBar.RefreshProgressBar();
                    if (progressBar.m_stopTag)//强制结束
                    {
                        ts.RollBack();
                        return;
                    }
                    Pipe markpipe = tagMarkInfo.tagPipe;
                    List<XYZ> lstPt = tagMarkInfo.points;
                    doTag(lstPt, markpipe, tagMarkInfo.view);
                }

            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }


        /// <summary>
        /// Same point calculation as CalculateTagMarkPoints, but it tags at once and returns the
        /// tags. All-view tags use the three-stage GetTag, while the active-view branch uses
        /// GetCurrentTagByName, which reloads with HYFamilyOptions.
        /// </summary>
        private List<IndependentTag> MarkPipeSystemText(Autodesk.Revit.DB.Plumbing.Pipe pipe, double dDis, string szText, bool bIsAllView, bool bDel, Autodesk.Revit.DB.XYZ globPoint = null)
        {
            List<IndependentTag> tagArr = new List<IndependentTag>();
            if (null == pipe || PipeIsRiser(pipe))
                return tagArr;

            dDis = dDis / 304.8;
            if (szText != null && !string.IsNullOrEmpty(szText))
            {
                Element pipeSystem = doc.GetElementById(pipe.MEPSystem.GetTypeId());
                pipeSystem.get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM).Set(szText);
                doc.Regenerate();
            }
            BradaDor.SetSystemSimple(doc, pipe);

            if (bDel)
                BradaDor.DeleteTagOfElement(doc, BuiltInCategory.OST_PipeTags, pipe, doTagText, true);
            //得到直线的起始点的方向
            LocationCurve pipeWidth = pipe.Location as LocationCurve;
            Autodesk.Revit.DB.XYZ pipeS = pipeWidth.Curve.GetHYEndPoint(0);
            Autodesk.Revit.DB.XYZ pipeE = pipeWidth.Curve.GetHYEndPoint(1);
            double dLineLength = pipeS.DistanceTo(pipeE);
            Autodesk.Revit.DB.XYZ vlinevector = (pipeE - pipeS).Normalize();

            Autodesk.Revit.DB.XYZ vVVertical = BradaDor.GetVectorByHorizontal(vlinevector);
            if (pipeS.Y > (pipeS + 2 * vVVertical).Y)// 如果侧向是在下方则反向
                vVVertical *= -1;
            if (dLineLength <= dDis)
            {
                return tagArr;
            }
            double current = (dLineLength % dDis + dDis) / 2;//得到起始标注点
            List<Autodesk.Revit.DB.XYZ> pointList = new List<Autodesk.Revit.DB.XYZ>();

            if (null == globPoint)
            {
                //得到起至点之间的标注点集
                pointList.Add(pipeS + current * vlinevector);
                while (current + dDis < dLineLength)
                {
                    current = current + dDis;
                    pointList.Add(pipeS + current * vlinevector);
                }
            }
            else
            {
                pointList.Add(pipeWidth.Curve.Project(globPoint).XYZPoint);
            }

            if (bIsAllView)
            {
                List<Element> elements = new FilteredElementCollector(doc)
                   .OfClass(typeof(ViewPlan))
                   .ToElements().ToList();
                foreach (Element item in elements)
                {
                    if (item is ViewPlan)
                    {
                        ViewPlan viewPlan = item as ViewPlan;
                        if (viewPlan.ViewType == ViewType.FloorPlan && !viewPlan.IsTemplate && pipeIsInCurrView(doc, viewPlan, pipe))
                        {
                            foreach (Autodesk.Revit.DB.XYZ vPoint in pointList)
                            {
                                IndependentTag markPipe = RevitVersionFuncs.NewTag(doc, viewPlan, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, vPoint);
                                markPipe.ChangeTypeId(new ElementId(GetTag(MarkTagType.pipe, doTagText, "HY_噪音水管标记_保存.rfa")));
                                tagArr.Add(markPipe);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (Autodesk.Revit.DB.XYZ vPoint in pointList)
                {
                    IndependentTag markPipe = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, vPoint);
                    markPipe.ChangeTypeId(new ElementId(GetCurrentTagByName(MarkTagType.pipe, doTagText, "HY_噪音水管标记_保存.rfa")));
                    tagArr.Add(markPipe);
                }
            }
            return tagArr;
        }

        /// <summary>
        /// Checks membership by collecting the pipe-curve instances that a collector scoped to
        /// cuView returns and comparing integer ids; every call scans the view again.
        /// </summary>
        private bool pipeIsInCurrView(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.View cuView, Autodesk.Revit.DB.Element pipe)
        {
            ElementCategoryFilter filter = new ElementCategoryFilter(BuiltInCategory.OST_PipeCurves);

            IList<Element> filterPipes = new FilteredElementCollector(doc, cuView.Id)
                                                               .WherePasses(filter)
                                                               .WhereElementIsNotElementType()
                                                               .ToElements();
            foreach (Element item in filterPipes)
            {
                if (item.Id.IntegerValue.Equals(pipe.Id.IntegerValue))
                    return true;
            }

            return false;
        }
        #endregion
        #region 共有方法
        /// <summary>
        /// 判断管道是否是竖管
        /// </summary>
        /// <param name="vPipe"></param>
        /// <returns></returns>
        private bool PipeIsRiser(Pipe vPipe)
        {
            // A missing length value counts as zero, and a zero-length pipe is reported as a riser
            // so that callers skip it.
            Autodesk.Revit.DB.Parameter vPipeParameter = vPipe.GetParameter(BuiltInParameter.CURVE_ELEM_LENGTH);
            double vLength = 0;
            if (vPipeParameter.HasValue)
            {
                vLength = vPipeParameter.AsDouble();
            }

            //如果管道长度为0跳过处理
            if (vLength == 0)
                return true;
            //排除立管
            if (uidoc != null)
            {
                // Only instances built from command data have uidoc, so on others only the
                // zero-length test applies. A pipe counts as a riser when its direction matches
                // the view direction or its reverse within 0.001, which in a plan view means a
                // vertical pipe.
                Autodesk.Revit.DB.XYZ normal = uidoc.ActiveView.ViewDirection.Normalize();
                Autodesk.Revit.DB.XYZ pipeStart = ((vPipe.Location as LocationCurve).Curve).GetHYEndPoint(0);
                Autodesk.Revit.DB.XYZ pipeEnd = ((vPipe.Location as LocationCurve).Curve).GetHYEndPoint(1);
                Autodesk.Revit.DB.XYZ pipeLinearity = (pipeStart - pipeEnd).Normalize();
                if (normal.IsAlmostEqualTo(pipeLinearity, 0.001) || normal.IsAlmostEqualTo(-1 * pipeLinearity, 0.001))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any end is open, when an end meets a three- or four-connector fitting, or when
        /// it meets a two-connector fitting whose ends have different radii. Only such pipes are
        /// tagged when tagging by this filter. Owners that are not family instances, such as
        /// other pipes or the piping system, are skipped.
        /// </summary>
        private bool pipeIsDark(Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            foreach (Connector connector in pipe.ConnectorManager.Connectors)
            {
                if (!connector.IsConnected)
                    return true;
                foreach (Connector con in connector.AllRefs)
                {
                    Element owner = con.Owner;
                    if (owner.Id != pipe.Id && owner is FamilyInstance)
                    {
                        ConnectorSet connectors = (owner as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                        if (connectors.Size == 3 || connectors.Size == 4)
                        {
                            //如果管线连接类型为三通或其他，则认为是竖管
                            return true;
                        }
                        else if (connectors.Size == 2)
                        {
                            //如果管线连接类型为两通，则需要判断两端管径是否相同，如果相同则认为是正常管线，否则为竖管
                            double diameter = 0;
                            // diameter starts at 0, the first connector stores its radius, and the
                            // second is compared with it. Radii 0.05 and 0.05 pass; 0.05 and
                            // 0.0375 return true. Fittings with any other connector count never
                            // decide the result.
                            int conCount = 1;
                            foreach (Connector vConnector in connectors)
                            {
                                if (conCount != 1)
                                {
                                    if (vConnector.Radius != diameter)
                                    {
                                        return true;
                                    }
                                }
                                if (vConnector.Radius != diameter)
                                {
                                    diameter = vConnector.Radius;
                                }
                                conCount++;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reports a zero-length pipe as true like PipeIsRiser, but leaves the riser test to
        /// BradaDor.isRiserPipe instead of the view direction.
        /// </summary>
        private bool PipeBeDark(Pipe vPipe)
        {
            Autodesk.Revit.DB.Parameter vPipeParameter = vPipe.GetParameter(BuiltInParameter.CURVE_ELEM_LENGTH);
            double vLength = 0;
            if (vPipeParameter.HasValue)
            {
                vLength = vPipeParameter.AsDouble();
            }

            //如果管道长度为0跳过处理
            if (vLength == 0)
                return true;
            if (BradaDor.isRiserPipe(vPipe))//排除立管
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the anchor so that the underline start, tagWidth × 70 mm scaled back along
        /// hVector, clears the pipe ends. For each pipe whose projection of that start HYPiping
        /// reports as on the curve's extension, the start is moved by the vector from that
        /// projection to the nearer end connector. Moves add up over the pipes, and the result is
        /// the moved start pushed forward by the same width again.
        /// </summary>
        private Autodesk.Revit.DB.XYZ GetPipePointOnDraw(Dictionary<Pipe, double> pipeDic, Autodesk.Revit.DB.XYZ hVector, Autodesk.Revit.DB.XYZ vVector, Autodesk.Revit.DB.XYZ point, int tagWidth)
        {
            vVector = vVector.Normalize();
            int viewScale = doc.GetViewPlanScale();
            Autodesk.Revit.DB.XYZ startPoint = point - tagWidth * 70 / 304.8 * (viewScale / 100d) * hVector;
            foreach (var kv in pipeDic)
            {
                HYPiping<Pipe> piping = new HYPiping<Pipe>(kv.Key);
                Autodesk.Revit.DB.XYZ projectPoint = piping.GetProject(startPoint, true);
                if (piping.IsPointOnPipingCurveExtension(projectPoint))
                {
                    // The nearer connector is chosen by distance from the projection, and a tie
                    // goes to the start connector.
                    if (projectPoint.DistanceTo(piping.StartConnector.Origin) > projectPoint.DistanceTo(piping.EndConnector.Origin))
                    {
                        startPoint += piping.EndConnector.Origin - projectPoint;
                    }
                    else
                    {
                        startPoint += piping.StartConnector.Origin - projectPoint;
                    }
                }
            }
            point = startPoint + tagWidth * 70 / 304.8 * (viewScale / 100d) * hVector;
            return point;
        }

        /// <summary>
        /// 重新调整点的位置
        /// </summary>
        /// <param name="markPipes"></param>
        /// <param name="lastPoint"></param>
        /// <param name="pipeLary"></param>
        private void ReAdjuestTagPoint(ref IList<IndependentTag> markPipes, Autodesk.Revit.DB.XYZ lastPoint, HYPiping<Pipe> pipeLary)
        {
            // Moves each head by the difference between the anchor's and the head's projections on
            // pipeLary, so that all heads share the anchor's position along that pipe while
            // keeping their distance from it.
            foreach (IndependentTag markPipe in markPipes)
            {
                Autodesk.Revit.DB.XYZ tagPoint = markPipe.TagHeadPosition;
                Autodesk.Revit.DB.XYZ tagVector = pipeLary.GetProject(lastPoint, true) - pipeLary.GetProject(tagPoint, true);
                tagPoint += tagVector;
                markPipe.TagHeadPosition = tagPoint;
            }
        }

        /// <summary>
        /// Draws an underline for every tag, optional slashes across every pipe, and one leader to
        /// the farthest pipe. isLeft (from HYCreatePipeHelper.judgePointIsAnotherLine on the first
        /// pipe and the first head) together with upMiddleDown decides whether underlines sit above
        /// or below the heads, using one of two fixed, scaled offsets.
        /// </summary>
        private List<DetailLine> DrawLeadLine(IList<IndependentTag> markPipes, XYZ hVector, XYZ vVector, int tagLength, bool drawSlash, string upMiddleDown, List<Pipe> pipes)
        {
            List<DetailLine> vdDetailLines = new List<DetailLine>();
            int viewScale = doc.GetViewPlanScale();
            XYZ markVdPipePoint = new XYZ();
            Boolean isLeft = new HYCreatePipeHelper().judgePointIsAnotherLine(((pipes[0].Location) as LocationCurve).Curve as Autodesk.Revit.DB.Line, markPipes[0].TagHeadPosition);
            foreach (IndependentTag markPipe in markPipes)
            {
                Autodesk.Revit.DB.XYZ oldmarkPoint = markPipe.TagHeadPosition;
                if (isLeft)
                {
                    if (upMiddleDown == "1")
                    {
                        oldmarkPoint += 0.6069553805774278 * (viewScale / 100d) * vVector;
                    }
                    else
                    {
                        oldmarkPoint -= 0.5741469816272966 * (viewScale / 100d) * vVector;
                    }

                }
                else
                {
                    if (upMiddleDown == "1")
                    {
                        oldmarkPoint -= 0.5741469816272966 * (viewScale / 100d) * vVector;
                    }
                    else
                    {
                        oldmarkPoint += 0.6069553805774278 * (viewScale / 100d) * vVector;
                    }
                }
                // Each underline is 2 × tagLength × 70 mm long, scaled and centred on the moved
                // head; markVdPipePoint keeps the left end of the last tag's line for the leader.
                Autodesk.Revit.DB.XYZ leftmarkPipePoint = oldmarkPoint - tagLength * 70 / 304.8 * (viewScale / 100d) * hVector;
                Autodesk.Revit.DB.XYZ rightmarkPipePoint = oldmarkPoint + tagLength * 70 / 304.8 * (viewScale / 100d) * hVector;
                DetailLine markPipeCircleLeft = BradaDor.DrawDetailLine(doc, leftmarkPipePoint, rightmarkPipePoint);
                vdDetailLines.Add(markPipeCircleLeft);
                markVdPipePoint = leftmarkPipePoint;
            }
            if (drawSlash)
            {
                foreach (Pipe pipe in pipes)
                {
                    Autodesk.Revit.DB.XYZ vdPipePoint = GetElementCurve(pipe).Project(markVdPipePoint).XYZPoint;
                    // Slash: a short diagonal across each pipe at the projection of that point,
                    // spanning ±(V − H) × scale/600; at scale 100 each end lies 1/6 ft along each
                    // unit vector from the centre.
                    Autodesk.Revit.DB.XYZ leftmarkPipePoint = vdPipePoint + (GetPositiveVVector(pipe) - GetPositiveHVector(pipe)) * (viewScale / 600d);
                    Autodesk.Revit.DB.XYZ rightmarkPipePoint = vdPipePoint - (GetPositiveVVector(pipe) - GetPositiveHVector(pipe)) * (viewScale / 600d);
                    DetailLine markPipeCircleLeft = BradaDor.DrawDetailLine(doc, rightmarkPipePoint, leftmarkPipePoint);
                    vdDetailLines.Add(markPipeCircleLeft);
                }
            }
            Autodesk.Revit.DB.XYZ markPoint = markVdPipePoint;
            markPoint = new Autodesk.Revit.DB.XYZ(markPoint.X, markPoint.Y, 0);
            // The leader runs to the farthest projection among the pipes and is extended 100 mm
            // past it, unscaled.
            Autodesk.Revit.DB.XYZ vdLastPipePoint = GetLastPipePoint(pipes, markVdPipePoint);
            vdLastPipePoint = new Autodesk.Revit.DB.XYZ(vdLastPipePoint.X, vdLastPipePoint.Y, 0);
            Autodesk.Revit.DB.XYZ vector = (vdLastPipePoint - markPoint).Normalize();
            vdLastPipePoint = vdLastPipePoint + vector * 100 / 304.8;
            DetailLine vdDetailLine = BradaDor.DrawDetailLine(doc, markPoint, vdLastPipePoint);
            vdDetailLines.Add(vdDetailLine);
            return vdDetailLines;
        }

        /// <summary>
        /// Returns the projection of point onto whichever pipe axis lies farthest from it, starting
        /// from the first pipe's projection; ties keep the earlier pipe, and an empty list returns
        /// null.
        /// </summary>
        private Autodesk.Revit.DB.XYZ GetLastPipePoint(List<Pipe> pipes, Autodesk.Revit.DB.XYZ point)
        {
            Autodesk.Revit.DB.XYZ lastPoint = new Autodesk.Revit.DB.XYZ();
            if (pipes.Count == 0)
            {
                return null;
            }
            HYPiping<Pipe> firstPipe = new HYPiping<Pipe>(pipes.ElementAt<Pipe>(0));
            lastPoint = GetElementCurve(firstPipe.Piping).Project(point).XYZPoint;
            double maxDistance = point.DistanceTo(lastPoint);
            foreach (Pipe pipe in pipes)
            {
                Autodesk.Revit.DB.XYZ projectPoint = GetElementCurve(pipe).Project(point).XYZPoint;
                if (point.DistanceTo(projectPoint) > maxDistance)
                {
                    maxDistance = point.DistanceTo(projectPoint);
                    lastPoint = projectPoint;
                }
            }
            return lastPoint;
        }

        /// <summary>
        /// Draws one underline between the points GetLeadLinePoint returns. With drawSlash it adds
        /// a diagonal across the pipe at the projection of the left end, spanning ±(vVector −
        /// hVector) × scale/300, which at scale 100 is 1/3 ft per unit vector. hVector is taken
        /// from GetPositiveHVector of elem.
        /// </summary>
        public IList<DetailLine> DrawTagLeadLine(Element elem, Autodesk.Revit.DB.XYZ markPoint, Autodesk.Revit.DB.XYZ vVector, double tagLength, bool drawSlash, string upMiddleDown,string tagName)
        {
            IList<DetailLine> lines = new List<DetailLine>();
            Autodesk.Revit.DB.XYZ hVector = GetPositiveHVector(elem);
            int viewScale = doc.GetViewPlanScale();
            Autodesk.Revit.DB.XYZ markPoint1 = this.GetLeadLinePoint(elem, markPoint, vVector, tagLength, upMiddleDown, tagName)[1];
            Autodesk.Revit.DB.XYZ markPoint2 = this.GetLeadLinePoint(elem, markPoint, vVector, tagLength, upMiddleDown, tagName)[0];
            lines.Add(BradaDor.DrawDetailLine(doc, markPoint2, markPoint1));
            if (drawSlash)
            {
                Autodesk.Revit.DB.XYZ pointToPipeCurve = GetElementCurve(elem).Project(markPoint2).XYZPoint;
                markPoint1 = pointToPipeCurve + (vVector - hVector) * (viewScale / 300d);
                markPoint2 = pointToPipeCurve - (vVector - hVector) * (viewScale / 300d);
                lines.Add(BradaDor.DrawDetailLine(doc, markPoint2, markPoint1));
            }
            return lines;
        }

        /// <summary>
        /// Returns the [left, right] ends of a tag's underline, in plan. isLeft and upMiddleDown
        /// pick one of two fixed, scaled offsets from markPoint along ±vVector. The right end is
        /// tagLength × 70 mm scaled along hVector; the left end uses 85 mm per unit for 管径-长度-绝热层
        /// and 70 otherwise. Example: tagLength 10 at scale 100 gives 700 mm to the right and, for
        /// that name, 850 mm to the left. elem must be a Pipe whose curve is a Line.
        /// </summary>
        public IList<Autodesk.Revit.DB.XYZ> GetLeadLinePoint(Element elem, Autodesk.Revit.DB.XYZ markPoint, Autodesk.Revit.DB.XYZ vVector, double tagLength, String upMiddleDown, string tagName)
        {
            List<Autodesk.Revit.DB.XYZ> lineArr = new List<Autodesk.Revit.DB.XYZ>();
            int viewScale = doc.GetViewPlanScale();
            Autodesk.Revit.DB.XYZ hVector = GetPositiveHVector(elem);
            Boolean isLeft = new HYCreatePipeHelper().judgePointIsAnotherLine((((elem as Pipe).Location) as LocationCurve).Curve as Autodesk.Revit.DB.Line, markPoint);
            Autodesk.Revit.DB.XYZ linePoint = null;
            if (upMiddleDown == "1")
            {
                if (isLeft)
                {
                    linePoint = markPoint + 0.5872703412073491 * (viewScale / 100d) * vVector;
                }
                else
                {
                    linePoint = markPoint - 0.5872703412073491 * (viewScale / 100d) * vVector;
                }
            }
            else
            {
                if (isLeft)
                {
                    linePoint = markPoint - 0.5413385826771653 * (viewScale / 100d) * vVector;
                }
                else
                {
                    linePoint = markPoint + 0.5413385826771653 * (viewScale / 100d) * vVector;
                }
            }
            Autodesk.Revit.DB.XYZ rightPoint = linePoint + tagLength * 70d / 304.8 * (viewScale / 100d) * hVector;
            rightPoint = new Autodesk.Revit.DB.XYZ(rightPoint.X, rightPoint.Y, 0);
            int gap = 70;
            if (tagName == "管径-长度-绝热层")
            {
                gap = 85;
            }
            else if (tagName == "管径-长度-绝热层-工程用途" || tagName == "管径-长度-绝热层-工程用途-工程编码" || tagName == "管径-长度-绝热层-工程用途-工程编码-编码")
            {
                gap = 70;
            }
            Autodesk.Revit.DB.XYZ leftPoint = linePoint - tagLength * gap / 304.8 * (viewScale / 100d) * hVector;
            leftPoint = new Autodesk.Revit.DB.XYZ(leftPoint.X, leftPoint.Y, 0);
            lineArr.Insert(0, leftPoint);
            lineArr.Insert(1, rightPoint);
            return lineArr;
        }

        /// <summary>
        /// Same as the other overload, but the caller's hVector is used for both the underline and
        /// the slash.
        /// </summary>
        public IList<DetailLine> DrawTagLeadLine(Element elem, Autodesk.Revit.DB.XYZ markPoint, Autodesk.Revit.DB.XYZ vVector, Autodesk.Revit.DB.XYZ hVector, double tagLength, bool drawSlash, string upMiddleDown, string tagName)
        {
            IList<DetailLine> lines = new List<DetailLine>();
            int viewScale = doc.GetViewPlanScale();
            Autodesk.Revit.DB.XYZ markPoint1 = this.GetLeadLinePoint(elem, markPoint, vVector, hVector, tagLength, upMiddleDown, tagName)[1];
            Autodesk.Revit.DB.XYZ markPoint2 = this.GetLeadLinePoint(elem, markPoint, vVector, hVector, tagLength, upMiddleDown, tagName)[0];
            lines.Add(BradaDor.DrawDetailLine(doc, markPoint2, markPoint1));
            if (drawSlash)
            {
                Autodesk.Revit.DB.XYZ pointToPipeCurve = GetElementCurve(elem).Project(markPoint2).XYZPoint;
                markPoint1 = pointToPipeCurve + (vVector - hVector) * (viewScale / 300d);
                markPoint2 = pointToPipeCurve - (vVector - hVector) * (viewScale / 300d);
                lines.Add(BradaDor.DrawDetailLine(doc, markPoint2, markPoint1));
            }
            return lines;
        }

        /// <summary>
        /// Same offsets as the other overload, but with the caller's hVector and a symmetric 70 mm
        /// per unit on both sides.
        /// </summary>
        public IList<Autodesk.Revit.DB.XYZ> GetLeadLinePoint(Element elem, Autodesk.Revit.DB.XYZ markPoint, Autodesk.Revit.DB.XYZ vVector, Autodesk.Revit.DB.XYZ hVector, double tagLength, String upMiddleDown, string tagName)
        {
            List<Autodesk.Revit.DB.XYZ> lineArr = new List<Autodesk.Revit.DB.XYZ>();
            int viewScale = doc.GetViewPlanScale();
            Boolean isLeft = new HYCreatePipeHelper().judgePointIsAnotherLine((((elem as Pipe).Location) as LocationCurve).Curve as Autodesk.Revit.DB.Line, markPoint);
            Autodesk.Revit.DB.XYZ linePoint = null;
            if (upMiddleDown == "1")
            {
                if (isLeft)
                {
                    linePoint = markPoint + 0.5872703412073491 * (viewScale / 100d) * vVector;
                }
                else
                {
                    linePoint = markPoint - 0.5872703412073491 * (viewScale / 100d) * vVector;
                }
            }
            else
            {
                if (isLeft)
                {
                    linePoint = markPoint - 0.5413385826771653 * (viewScale / 100d) * vVector;
                }
                else
                {
                    linePoint = markPoint + 0.5413385826771653 * (viewScale / 100d) * vVector;
                }
            }
            Autodesk.Revit.DB.XYZ rightPoint = linePoint + tagLength * 70d / 304.8 * (viewScale / 100d) * hVector;
            rightPoint = new Autodesk.Revit.DB.XYZ(rightPoint.X, rightPoint.Y, 0);
            Autodesk.Revit.DB.XYZ leftPoint = linePoint - tagLength * 70d / 304.8 * (viewScale / 100d) * hVector;
            leftPoint = new Autodesk.Revit.DB.XYZ(leftPoint.X, leftPoint.Y, 0);
            lineArr.Insert(0, leftPoint);
            lineArr.Insert(1, rightPoint);
            return lineArr;
        }

        /// <summary>
        /// Returns one point at the curve's parametric midpoint: moved outline along vVector for
        /// "2", kept in place for "0", moved against vVector for "1". Any other mode yields a list
        /// holding null.
        /// </summary>
        private IList<XYZ> GetMarkPointForSite(ElementNode node, double outline, XYZ hVector, XYZ vVector, string upMiddleDown)
        {
            List<XYZ> pointList = new List<XYZ>();
            LocationCurve locationCurve = node.Element.Location as LocationCurve;
            XYZ markPoint = null;
            if (upMiddleDown == "2")
            {
                markPoint = locationCurve.Curve.Evaluate(0.5, true) + outline * vVector;
            }
            else if (upMiddleDown == "0")
            {
                markPoint = locationCurve.Curve.Evaluate(0.5, true);
            }
            else if (upMiddleDown == "1")
            {
                markPoint = locationCurve.Curve.Evaluate(0.5, true) - outline * vVector;
            }
            pointList.Add(markPoint);
            return pointList;
        }

        /// <summary>
        /// Spaced tag points start one spacing in from the In connector (without one, from the
        /// pipe's end that pipeVector leaves) and step along the pipe while still inside its length. A pipe no longer than the spacing gets a single point at
        /// its midpoint instead. An unknown mode adds a null point.
        /// </summary>
        private IList<XYZ> GetMarkPointForPipeSite(ElementNode node, double distance, double outline, XYZ pipeVector, XYZ hVector, string upMiddleDown)
        {
            List<XYZ> pointList = new List<XYZ>();
            LocationCurve locationCurve = node.Element.Location as LocationCurve;
            // Example: a 10 ft pipe with 3 ft spacing gets points at 3, 6 and 9 ft from
            // startPoint, while a 3 ft pipe takes the midpoint branch.
            XYZ startPoint = node.ConnectorIn != null ? node.ConnectorIn.Origin : locationCurve.Curve.Evaluate(0.5, true) - locationCurve.Curve.Length / 2 * pipeVector;
            double current = distance;
            double length = locationCurve.Curve.Length;
            if (length <= distance)
            {
                XYZ markPoint = null;
                if (upMiddleDown == "2")
                {
                    markPoint = locationCurve.Curve.Evaluate(0.5, true) + outline * hVector;
                }
                else if (upMiddleDown == "0")
                {
                    markPoint = locationCurve.Curve.Evaluate(0.5, true);
                }
                else if (upMiddleDown == "1")
                {
                    markPoint = locationCurve.Curve.Evaluate(0.5, true) - outline * hVector;
                }
                pointList.Add(markPoint);
            }
            else if (length > distance)
            {
                for (; length > current; current += distance)
                {
                    XYZ markPoint = null;
                    if (upMiddleDown == "2")
                    {
                        markPoint = startPoint + current * pipeVector + outline * hVector;
                    }
                    else if (upMiddleDown == "0")
                    {
                        markPoint = startPoint + current * pipeVector;
                    }
                    else if (upMiddleDown == "1")
                    {
                        markPoint = startPoint + current * pipeVector - outline * hVector;
                    }
                    pointList.Add(markPoint);
                }
            }
            return pointList;
        }

        /// <summary>
        /// Offset-free form of the same spacing rule; it reads node.ConnectorIn directly, so the
        /// node must have an in connector.
        /// </summary>
        private IList<XYZ> GetMarkPointForPipe(ElementNode node, double distance, XYZ pipeVector)
        {
            List<XYZ> pointList = new List<XYZ>();
            LocationCurve locationCurve = node.Element.Location as LocationCurve;
            XYZ startPoint = node.ConnectorIn.Origin;
            double current = distance;
            double length = locationCurve.Curve.Length;
            if (length <= distance)
            {
                XYZ markPoint = null;
                markPoint = locationCurve.Curve.Evaluate(0.5, true);
                pointList.Add(markPoint);
            }
            else if (length > distance)
            {
                for (; length > current; current += distance)
                {
                    XYZ markPoint = null;
                    markPoint = startPoint + current * pipeVector;
                    pointList.Add(markPoint);
                }
            }
            return pointList;
        }

        /// <summary>
        /// Returns the curve's parametric midpoint as the only point.
        /// </summary>
        private IList<XYZ> GetMarkPointForDuct(ElementNode node, XYZ hVector)
        {
            List<XYZ> pointList = new List<XYZ>();
            LocationCurve locationCurve = node.Element.Location as LocationCurve;
            XYZ markPoint = null;
            markPoint = locationCurve.Curve.Evaluate(0.5, true);
            pointList.Add(markPoint);
            return pointList;
        }

        /// <summary>
        /// Plan direction from the curve's start to its end with Z dropped, as a unit vector. Its
        /// sign isn't normalised, so pipes drawn in opposite directions give opposite vectors.
        /// </summary>
        public Autodesk.Revit.DB.XYZ GetElementHVector(Element elem)
        {
            Autodesk.Revit.DB.XYZ hVector = new Autodesk.Revit.DB.XYZ();
            Autodesk.Revit.DB.Curve curve = GetElementCurve(elem);
            Autodesk.Revit.DB.XYZ sPoint = curve.GetHYEndPoint(0);
            sPoint = new Autodesk.Revit.DB.XYZ(sPoint.X, sPoint.Y, 0); Autodesk.Revit.DB.XYZ ePoint = curve.GetHYEndPoint(1);
            ePoint = new Autodesk.Revit.DB.XYZ(ePoint.X, ePoint.Y, 0);
            //水平向量相同
            hVector = (ePoint - sPoint).Normalize();
            return hVector;
        }

        /// <summary>
        /// Plan direction turned so that it points toward +X; for a curve along Y, where both
        /// angles to +X match within 0.0001, it is turned toward +Y. Example: start (5,0) and end
        /// (0,0) give (-1,0,0), which is flipped to (1,0,0).
        /// </summary>
        public Autodesk.Revit.DB.XYZ GetPositiveHVector(Element elem)
        {
            Autodesk.Revit.DB.XYZ hVector = new Autodesk.Revit.DB.XYZ();
            Autodesk.Revit.DB.Curve curve = GetElementCurve(elem);
            Autodesk.Revit.DB.XYZ sPoint = curve.GetHYEndPoint(0);
            sPoint = new Autodesk.Revit.DB.XYZ(sPoint.X, sPoint.Y, 0); Autodesk.Revit.DB.XYZ ePoint = curve.GetHYEndPoint(1);
            ePoint = new Autodesk.Revit.DB.XYZ(ePoint.X, ePoint.Y, 0);
            //水平向量相同
            hVector = (ePoint - sPoint).Normalize();
            Autodesk.Revit.DB.XYZ vector = new Autodesk.Revit.DB.XYZ(1, 0, 0);
            if (vector.AngleTo(hVector) > vector.AngleTo((-1) * hVector))
            {
                hVector = -1 * hVector;
            }
            else if (Math.Abs(vector.AngleTo(hVector) - vector.AngleTo((-1) * hVector)) < 0.0001)
            {
                if (sPoint.Y > ePoint.Y)
                {
                    hVector = -1 * hVector;
                }
            }
            return hVector;
        }

        /// <summary>
        /// Plan perpendicular from BradaDor.GetVectorByHorizontal, turned toward +Y. When it lies
        /// along X (angles to +Y equal within 0.001), it is flipped only if the start lies above
        /// the end in Y.
        /// </summary>
        public Autodesk.Revit.DB.XYZ GetPositiveVVector(Element elem)
        {
            Autodesk.Revit.DB.Curve curve = GetElementCurve(elem);
            Autodesk.Revit.DB.XYZ sPoint = curve.GetHYEndPoint(0);
            sPoint = new Autodesk.Revit.DB.XYZ(sPoint.X, sPoint.Y, 0);
            Autodesk.Revit.DB.XYZ ePoint = curve.GetHYEndPoint(1);
            ePoint = new Autodesk.Revit.DB.XYZ(ePoint.X, ePoint.Y, 0);
            Autodesk.Revit.DB.XYZ hVector = BradaDor.GetVectorByHorizontal((ePoint - sPoint).Normalize());
            Autodesk.Revit.DB.XYZ vector = new Autodesk.Revit.DB.XYZ(0, 1, 0);
            if (vector.AngleTo(hVector) > vector.AngleTo((-1) * hVector))
            {
                hVector = -1 * hVector;
            }
            else if (Math.Abs(vector.AngleTo(hVector) - vector.AngleTo((-1) * hVector)) < 0.001)
            {
                if (sPoint.Y > ePoint.Y)
                {
                    hVector = -1 * hVector;
                }
            }
            return hVector;
        }

        /// <summary>
        /// Works only for elements placed by a curve; for point-placed elements the cast gives null
        /// and reading Curve throws NullReferenceException.
        /// </summary>
        public Autodesk.Revit.DB.Curve GetElementCurve(Element elem)
        {
            return (elem.Location as LocationCurve).Curve;
        }

        /// <summary>
        /// Closest point on the element's curve, with Z set to 0; for a bounded curve, a point
        /// beyond an end projects onto that end.
        /// </summary>
        public Autodesk.Revit.DB.XYZ GetProPointToCurve(Element elem, Autodesk.Revit.DB.XYZ point)
        {
            Autodesk.Revit.DB.XYZ pipePoint = new Autodesk.Revit.DB.XYZ();
            pipePoint = GetElementCurve(elem).Project(point).XYZPoint;
            pipePoint = new Autodesk.Revit.DB.XYZ(pipePoint.X, pipePoint.Y, 0);
            return pipePoint;
        }

        /// <summary>
        /// Plan distance from point to the pipe axis. Both ends and the point are flattened to Z =
        /// 0, and the distance is measured to the point that ObmeMex's GetProject returns. elem
        /// must be a Pipe.
        /// </summary>
        public double GetVerticalDistane(Element elem, Autodesk.Revit.DB.XYZ point)
        {
            Autodesk.Revit.DB.Curve curve = ((elem as Pipe).Location as LocationCurve).Curve;
            Autodesk.Revit.DB.XYZ p = new Autodesk.Revit.DB.XYZ(point.X, point.Y, 0);
            Autodesk.Revit.DB.XYZ p0 = curve.GetHYEndPoint(0);
            Autodesk.Revit.DB.XYZ p1 = curve.GetHYEndPoint(1);
            return new ObmeMex(new Autodesk.Revit.DB.XYZ(p0.X, p0.Y, 0), new Autodesk.Revit.DB.XYZ(p1.X, p1.Y, 0)).GetProject(p).DistanceTo(p);
        }
        /// <summary>
        /// 判断垂直方向向量是否正确
        /// </summary>
        /// <param name="point"></param>
        /// <param name="vec"></param>
        /// <returns></returns>
        public Autodesk.Revit.DB.XYZ GetVector(Autodesk.Revit.DB.XYZ point, Autodesk.Revit.DB.XYZ vec)
        {
            // Flips vec when stepping 2 × vec from point raises X or lowers Y, that is when vec.X
            // > 0 or vec.Y < 0. Examples: (0,-1) becomes (0,1), (-1,0) stays, and (1,1) becomes
            // (-1,-1).
            Autodesk.Revit.DB.XYZ vector = vec;
            Autodesk.Revit.DB.XYZ secondPoint = point.Add(vec * 2);
            if (secondPoint.X > point.X || secondPoint.Y < point.Y)
            {
                vector = -vec;
            }
            return vector;
        }
        #endregion

        /// <summary>
        /// Selects the tag category, the fixed fallback family and the search branch in the
        /// helpers. The member names also reach GetMarkTagPath through ToString, so renaming one
        /// changes the folder that is looked up.
        /// </summary>
        public enum MarkTagType
        {
            duct = 0,
            pipe = 1,
            terminal = 2,
        }
    }
}
