/*
 * Saves and loads schedule table layouts as XML, and lists schedule programs and header family
 * types for the Revit add-in. WriteTableSetting turns a TableInfos into a ProgramSetting document
 * holding basic settings, header cells, column widths and row heights. ReadTableSetting parses the
 * same shape back and resolves the saved text type name against the active document through
 * GetTextNoteType. The static WriteHeadCell and ReadHeadCell helpers carry the per-cell part in
 * both directions. GetProgramInfoList and RemoveProgram work on a separate Programs file with
 * several ProgramSetting entries, while GetSymbolTypeHeadInfos and GetHeadSymbolTypeList read the
 * family library database and create family symbols in the active document.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WeldeRex;
using TableTools.DataDefine;
using static TableTools.DataDefine.MaterialProgramInfos;

namespace TableTools.Creator
{
    /// <summary>
    /// 明细表创建类
    /// </summary>
    public class TableCreator
    {
        /// <summary>
        /// Gives GetTextNoteType and GetSymbolTypeHeadInfos their route to the active document and
        /// the running Revit version; both dereference it, so it must hold a value before either
        /// runs.
        /// </summary>
        protected ExternalCommandData m_Revit;      ///< Revit外部扩展数据

        /// <summary>
        /// 构造函数
        /// </summary>
        public TableCreator()
        {

        }

        /// <summary>
        /// Row height is twice the size stored in the type's TEXT_SIZE parameter, in Revit internal
        /// units; for example, a size of 0.01 gives a row height of 0.02.
        /// </summary>
        public double GetTableRowHeight(TextNoteType textNoteType)
        {
            Parameter param = textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE);
            // A text type without a size parameter cannot give a height, so the method throws
            // instead of returning zero.
            if (null == param) 
            {
                throw new Exception("文字类型中不存在大小参数");
            }

            return param.AsDouble() * 2;
        }

        /// <summary>
        /// 明细表导出配置文件中读取方案列表信息,编辑方案时
        /// </summary>
        /// <param name="tableSettingFile">导出明细表配置文件</param>
        /// <param name="isExcelTemplate">是否是读取Excel导出方案库，true代表excel导出方案</param>
        /// <returns>所有的方案列表信息</returns>
        public List<BasicInfo> GetProgramInfoList(string tableSettingFile, bool isExcelTemplate)
        {
            List<BasicInfo> programList = new List<BasicInfo>();

            //读取配置文件信息
            XmlDocument xmlDoc = new XmlDocument();   //定义xmlDoc工作空间 
            // A file that is missing or malformed throws here, and the exception is not caught, so
            // it reaches the caller.
            xmlDoc.Load(tableSettingFile);          //装载配置文件到当前xml对象中 

            // The file is expected to have a Programs root whose children each wrap one
            // ProgramSetting element; without that root the result is an empty list.
            XmlNode program = xmlDoc.SelectSingleNode("Programs");
            if (null == program)
            {
                return programList;
            }

            foreach (XmlNode item in program.ChildNodes)
            {
                XmlElement element = item.SelectSingleNode("ProgramSetting") as XmlElement;

                BasicInfo info = new BasicInfo();
                // An entry with no ProgramSetting child, or with a HeadType that is not a number,
                // throws inside this block and is skipped silently, so one bad entry does not stop
                // the rest from being listed.
                try
                {
                    // HeadType holds the enum's integer value; Excel programs are kept only when
                    // isExcelTemplate is true, and family programs only when it is false, so each
                    // call returns one of the two kinds.
                    TableHead._Tag_HeadType head_type = (TableHead._Tag_HeadType)Convert.ToInt32(element.GetAttribute("HeadType"));
                    if ((isExcelTemplate && head_type == TableHead._Tag_HeadType.HT_EXCEL)
                        || (!isExcelTemplate && head_type == TableHead._Tag_HeadType.HT_FAMILY))
                    {
                        info.m_Name = element.GetAttribute("Name");
                        info.m_Describe = element.GetAttribute("Describe");
                        info.m_Id = element.GetAttribute("ProgramId");
                        programList.Add(info);
                    }
                }
                catch (Exception)
                {

                }
            }

            return programList;
        }

        /// <summary>
        /// 移除一个明细表方案
        /// </summary>
        /// <param name="tableSettingFile">表类型配置文件</param>
        /// <param name="programId">方案ID</param>
        public void RemoveProgram(string tableSettingFile,string programId)
        {
            XmlDocument xmlDoc = new XmlDocument();   //定义xmlDoc工作空间 
            xmlDoc.Load(tableSettingFile);          //装载配置文件到当前xml对象中 

            // Unlike GetProgramInfoList, a missing Programs root or an entry without
            // ProgramSetting is not checked here, so either one throws to the caller.
            XmlNode program = xmlDoc.SelectSingleNode("Programs");
            foreach (XmlNode item in program.ChildNodes)
            {
                XmlElement element = item.SelectSingleNode("ProgramSetting") as XmlElement;
                // CompareTo returns 0 for equal strings under the current culture; only the first
                // entry with a matching ProgramId is removed.
                if (element.GetAttribute("ProgramId").CompareTo(programId) == 0)
                {
                    program.RemoveChild(item);
                    // Leaving the loop right after RemoveChild stops the foreach from going on
                    // over the child list it has just changed.
                    break;
                }
            }

            // A failed save is swallowed and its message is kept only in a local, so the caller
            // gets no sign that the entry is still in the file.
            try
            {
                //最后保存XML
                xmlDoc.Save(tableSettingFile);
            }
            catch (Exception e)
            {
                string errMsg = e.Message;
            }
        }

        /// <summary>
        /// 往配置文件中写入一个表格信息
        /// </summary>
        /// <param name="tableInfos">表格信息</param>
        /// <param name="tableSettingFile">表类型配置文件</param>
        public void WriteTableSetting(TableInfos tableInfos, string tableSettingFile)
        {
            // A fresh document is built instead of editing the existing file, so saving replaces
            // the whole content of tableSettingFile.
            XmlDocument xmlDoc = new XmlDocument();   //定义xmlDoc工作空间 
            //创建类型声明节点  
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            // XmlDocument.Save writes the file in the encoding named in this declaration.
            node.InnerText = "version=\"1.0\" encoding=\"gb2312\"";
            xmlDoc.AppendChild(node);

            //1、创建根节点
            XmlElement xmlRoot = xmlDoc.CreateElement("", "ProgramSetting", "");
            // ReadTableSetting accepts a file only when this Type attribute equals ProArt, so both
            // sides must keep the same value.
            xmlRoot.SetAttribute("Type", "ProArt");
            xmlDoc.AppendChild(xmlRoot);

            //2、创建基本信息
            XmlElement xmlBasicInfo = xmlDoc.CreateElement("BasicInfo");
            // The head type is stored as its integer value, and the bool as True or False, which
            // Convert.ToBoolean parses back when reading.
            xmlBasicInfo.SetAttribute("HeadType", ((int)tableInfos.TableHeadType).ToString());
            xmlBasicInfo.SetAttribute("AutoCellsSize", tableInfos.AutoCellsSize.ToString());
            xmlBasicInfo.SetAttribute("TextType", tableInfos.FontName());
            // Margins, widths and heights are written with the current culture's number format,
            // and ReadTableSetting parses them with the current culture as well, so a file reads
            // back correctly under the same decimal separator.
            xmlBasicInfo.SetAttribute("HMargin", tableInfos.HMargin.ToString());
            xmlBasicInfo.SetAttribute("VMargin", tableInfos.VMargin.ToString());
            xmlRoot.AppendChild(xmlBasicInfo);

            //3、创建表头信息
            XmlElement xmlTableHeadInfo = xmlDoc.CreateElement("TableHeadInfo");
            List<TableHeadCell> tableHeadInfos = tableInfos.Head.TableHeadInfos;
            // The reader uses CellNumber as its loop count, so it must equal the number of Cell
            // children appended by WriteHeadCellList.
            xmlTableHeadInfo.SetAttribute("CellNumber", tableHeadInfos.Count.ToString());
            WriteHeadCellList(xmlDoc, tableHeadInfos, ref xmlTableHeadInfo);
            xmlRoot.AppendChild(xmlTableHeadInfo);

            //4.1 创建列宽信息
            XmlElement xmlCellWidthInfos = xmlDoc.CreateElement("TableCellWidthInfos");
            List<double> tableCellWidthInfos = tableInfos.Head.GetCellWidthList();
            xmlCellWidthInfos.SetAttribute("CellNumber", tableCellWidthInfos.Count.ToString());
            for (int i = 0; i < tableCellWidthInfos.Count; ++i)
            {
                double width = tableCellWidthInfos[i];
                // Element names are 1-based: three widths are written as Width1, Width2 and
                // Width3, and the reader looks them up by those same names.
                XmlElement xmlWidth = xmlDoc.CreateElement("Width" + (i + 1).ToString());
                xmlWidth.InnerText = width.ToString();
                xmlCellWidthInfos.AppendChild(xmlWidth);
            }
            xmlRoot.AppendChild(xmlCellWidthInfos);

            //4.2 创建行高信息
            XmlElement xmlCellHeightInfos = xmlDoc.CreateElement("TableCellHeightInfos");
            List<double> tableCellHeightInfos = tableInfos.Head.GetCellHeightList();
            xmlCellHeightInfos.SetAttribute("CellNumber", tableCellHeightInfos.Count.ToString());
            for (int i = 0; i < tableCellHeightInfos.Count; ++i)
            {
                double height = tableCellHeightInfos[i];
                XmlElement xmlHeight = xmlDoc.CreateElement("Height" + (i + 1).ToString());
                xmlHeight.InnerText = height.ToString();
                xmlCellHeightInfos.AppendChild(xmlHeight);
            }
            xmlRoot.AppendChild(xmlCellHeightInfos);

            // Unlike RemoveProgram, a save failure is shown to the user, and the method then returns normally.
            try
            {
                //最后保存XML
                xmlDoc.Save(tableSettingFile);
            }
            catch (Exception e)
            {
                string errMsg = e.Message;
                MessageBox.Show(errMsg, "提示");
            }
        }

        /// <summary>
        /// 从配置文件中读取一个表格信息
        /// </summary>
        /// <param name="tableSettingFile">表格配置文件</param>
        /// <returns>返回表格信息</returns> 
        public TableInfos ReadTableSetting(string tableSettingFile)
        {
            XmlDocument xmlDoc = new XmlDocument();

            // A file that cannot be loaded or parsed gives an empty TableInfos instead of an
            // exception.
            try
            {
                xmlDoc.Load(tableSettingFile);          //装载表格配置文件到当前xml对象中 
            }
            catch (Exception)
            {
                return new TableInfos();
            }

            XmlNode xmlRoot = xmlDoc.SelectSingleNode("ProgramSetting");
            string type = "";
            // When the ProgramSetting root is missing, xmlRoot is null, the attribute read throws,
            // and the catch returns an empty TableInfos.
            try
            {
                XmlElement xmlRootElement = (xmlRoot as XmlElement);
                type = xmlRootElement.GetAttribute("Type");
            }
            catch (Exception)
            {
                return new TableInfos();
            }

            // Any other Type also gives an empty TableInfos; past this check, missing elements or
            // bad numbers are not caught and throw to the caller.
            if (type.CompareTo("ProArt") == 0)
            {
                XmlElement xme = xmlRoot.SelectSingleNode("BasicInfo") as XmlElement;
                TableHead._Tag_HeadType tableHeadType = (TableHead._Tag_HeadType)Convert.ToInt32(xme.GetAttribute("HeadType"));
                bool isAutoCellsSize = Convert.ToBoolean(xme.GetAttribute("AutoCellsSize"));
                string fontName = xme.GetAttribute("TextType");
                // Looked up by name in the active document; the result is null when no text type
                // with that name exists there.
                TextNoteType textNoteType = GetTextNoteType(fontName);
                
                double hmargin = Convert.ToDouble(xme.GetAttribute("HMargin"));
                double vmargin = Convert.ToDouble(xme.GetAttribute("VMargin"));

                //读取标题头信息
                List<TableHeadCell> tableHeadInfos = new List<TableHeadCell>();
                ReadHeadCellList(xmlRoot.SelectSingleNode("TableHeadInfo") as XmlElement, ref tableHeadInfos);

                //读取列宽信息
                XmlElement xmlCellWidthInfos = xmlRoot.SelectSingleNode("TableCellWidthInfos") as XmlElement;
                List<double> tableCellWidthInfos = new List<double>();
                // The count comes from the attribute, not from the children present: with
                // CellNumber 3, Width1 to Width3 are read, and a missing one throws on a null
                // element.
                int numberOfCellWidth = Convert.ToInt32(xmlCellWidthInfos.GetAttribute("CellNumber"));
                for (int i = 0; i < numberOfCellWidth; ++i)
                {
                    XmlElement xmlWidth = xmlCellWidthInfos.SelectSingleNode("Width" + (i + 1).ToString()) as XmlElement;
                    tableCellWidthInfos.Add(Convert.ToDouble(xmlWidth.InnerText));
                }

                //读取行高信息
                XmlElement xmlCellHeightInfos = xmlRoot.SelectSingleNode("TableCellHeightInfos") as XmlElement;
                List<double> tableCellHeightInfos = new List<double>();
                int numberOfCellHeight = Convert.ToInt32(xmlCellHeightInfos.GetAttribute("CellNumber"));
                for (int i = 0; i < numberOfCellHeight; ++i)
                {
                    XmlElement xmlHeight = xmlCellHeightInfos.SelectSingleNode("Height" + (i + 1).ToString()) as XmlElement;
                    tableCellHeightInfos.Add(Convert.ToDouble(xmlHeight.InnerText));
                }


                TableSourceInfo sourceInfo = new TableSourceInfo();
                // The width and height counts read above serve as the column and row counts of the
                // head, and the source info is a new default object.
                TableHead tableHead = new TableHead(tableHeadType, sourceInfo, tableHeadInfos, numberOfCellHeight, numberOfCellWidth,
                                                    tableCellHeightInfos,tableCellWidthInfos);
                return new TableInfos(tableHead, null,
                                    textNoteType, hmargin, vmargin, isAutoCellsSize);
            }
            else
            {
                return new TableInfos();
            }
        }

        /// <summary>
        /// 写入表头单元格列表
        /// </summary>
        /// <param name="xmlDoc">xml文档</param>
        /// <param name="cellList">表头单元格列表</param>
        /// <param name="curElement">写入的父节点</param>
        protected static void WriteHeadCellList(XmlDocument xmlDoc, List<TableHeadCell> cellList, ref XmlElement curElement)
        {
            // Each cell becomes a 1-based CellN element holding its Mapping, then ColIndex and
            // RowIndex, the shape ReadHeadCellList expects.
            for (int i = 0; i < cellList.Count; ++i)
            {
                TableHeadCell cell = cellList[i];
                XmlElement xmlCell = xmlDoc.CreateElement("Cell" + (i + 1).ToString());

                //单元格映射信息
                XmlElement xmlMapping = null;
                WriteHeadCellMapping(xmlDoc, cell, out xmlMapping);
                xmlCell.AppendChild(xmlMapping);

                //列索引
                XmlElement xmlColIndex = xmlDoc.CreateElement("ColIndex");
                // The index lists also store their length in a CellNumber attribute; a cell
                // covering columns 2 and 3 writes CellNumber 2 with Col1 2 and Col2 3.
                xmlColIndex.SetAttribute("CellNumber", cell.ColIndex.Count.ToString());
                for (int j = 0; j < cell.ColIndex.Count; ++j)
                {
                    int colIndex = cell.ColIndex[j];
                    XmlElement xmlCol = xmlDoc.CreateElement("Col" + (j + 1).ToString());
                    xmlCol.InnerText = colIndex.ToString();
                    xmlColIndex.AppendChild(xmlCol);
                }
                xmlCell.AppendChild(xmlColIndex);

                //行索引
                XmlElement xmlRowIndex = xmlDoc.CreateElement("RowIndex");
                xmlRowIndex.SetAttribute("CellNumber", cell.RowIndex.Count.ToString());
                for (int j = 0; j < cell.RowIndex.Count; ++j)
                {
                    int rowIndex = cell.RowIndex[j];
                    XmlElement xmlRow = xmlDoc.CreateElement("Row" + (j + 1).ToString());
                    xmlRow.InnerText = rowIndex.ToString();
                    xmlRowIndex.AppendChild(xmlRow);
                }
                xmlCell.AppendChild(xmlRowIndex);

                curElement.AppendChild(xmlCell);
            }
        }

        /// <summary>
        /// 写入表头单元格映射信息
        /// </summary>
        /// <param name="xmlDoc">xml文档</param>
        /// <param name="cell">表头单元格</param>
        /// <param name="xeMapping">返回的映射节点</param>
        protected static void WriteHeadCellMapping(XmlDocument xmlDoc, TableHeadCell cell, out XmlElement xeMapping)
        {
            // The result has a Key element, holding Name and Combinations, followed by a Value
            // element; ReadHeadCellMapping walks this same tree.
            xeMapping = xmlDoc.CreateElement("Mapping");

            //键信息
            TableHeadCellKey cellKey = cell.Key;
            XmlElement xmlKey = xmlDoc.CreateElement("Key");
            // ReadHeadCellMapping does not read KeyType back; it rebuilds the key from Name and
            // Combinations alone.
            xmlKey.SetAttribute("KeyType", cellKey.KeyType().ToString());

            XmlElement xmlName = xmlDoc.CreateElement("Name");
            xmlName.InnerText = cellKey.KeyName;
            xmlKey.AppendChild(xmlName);

            //属性组合
            XmlElement xmlCombinations = xmlDoc.CreateElement("Combinations");
            // Each combination records a category name and two lists, attribute names and
            // delimiter symbols, each with its own count attribute.
            xmlCombinations.SetAttribute("CombinationNumber", cellKey.CombinationOfAttributes.Count.ToString());
            for (int i = 0; i < cellKey.CombinationOfAttributes.Count; ++i)
            {
                string categoryName = cellKey.CombinationOfAttributes[i].CategoryName;
                XmlElement xmlCombination = xmlDoc.CreateElement("Combination" + (i + 1).ToString());
                xmlCombination.SetAttribute("CategoryName", categoryName);

                List<string> attributesName = cellKey.CombinationOfAttributes[i].AttributesName;
                xmlCombination.SetAttribute("AttributeNumber", attributesName.Count.ToString());
                for (int j = 0; j < attributesName.Count; ++j)
                {
                    string attributeName = attributesName[j];
                    XmlElement xmlAttribute = xmlDoc.CreateElement("Attribute" + (j + 1).ToString());
                    xmlAttribute.SetAttribute("AttributeName", attributeName);
                    xmlCombination.AppendChild(xmlAttribute);
                }

                List<string> delimiters = cellKey.CombinationOfAttributes[i].Delimiter;
                // The delimiter count is stored apart from the attribute count, so the file format
                // puts no fixed link between the two lengths.
                xmlCombination.SetAttribute("DelimiterNumber", delimiters.Count.ToString());
                for (int j = 0; j < delimiters.Count; ++j)
                {
                    string delimiter = delimiters[j];
                    XmlElement xmlDelimiter = xmlDoc.CreateElement("Delimiter" + (j + 1).ToString());
                    xmlDelimiter.SetAttribute("Symbol", delimiter);
                    xmlCombination.AppendChild(xmlDelimiter);
                }

                xmlCombinations.AppendChild(xmlCombination);
            }
            xmlKey.AppendChild(xmlCombinations);
            xeMapping.AppendChild(xmlKey);

            //值信息
            XmlElement xmlValue = xmlDoc.CreateElement("Value");
            // The cell's display text is kept as element text, so it can hold characters that
            // attribute values would need escaped.
            xmlValue.InnerText = cell.Value;
            xeMapping.AppendChild(xmlValue);
        }

        /// <summary>
        /// 读取表头单元格列表
        /// </summary>
        /// <param name="curElement">表头信息节点</param>
        /// <param name="cellList">返回的表头单元格列表</param>
        protected static void ReadHeadCellList(XmlElement curElement, ref List<TableHeadCell> cellList)
        {
            // The loop runs by the CellNumber attribute; a missing CellN element or a count that
            // is not a number throws, and nothing in the read path catches it.
            int numberOfCell = Convert.ToInt32(curElement.GetAttribute("CellNumber"));
            for (int i = 0; i < numberOfCell; ++i)
            {
                XmlElement xmlCell = curElement.SelectSingleNode("Cell" + (i + 1).ToString()) as XmlElement;

                //单元格映射信息
                TableHeadCellKey cellKey = null;
                string cellValue = "";
                // The key is set through out and the value through ref; the empty string given
                // here is replaced by the Value text.
                ReadHeadCellMapping(xmlCell, out cellKey, ref cellValue);

                //列索引
                List<int> colIndexList = new List<int>();
                XmlElement xmlColIndex = xmlCell.SelectSingleNode("ColIndex") as XmlElement;
                int numberOfCol = Convert.ToInt32(xmlColIndex.GetAttribute("CellNumber"));
                for (int j = 0; j < numberOfCol; ++j)
                {
                    XmlElement xmlCol = xmlColIndex.SelectSingleNode("Col" + (j + 1).ToString()) as XmlElement;
                    colIndexList.Add(Convert.ToInt32(xmlCol.InnerText));
                }

                //行索引
                List<int> rowIndexList = new List<int>();
                XmlElement xmlRowIndex = xmlCell.SelectSingleNode("RowIndex") as XmlElement;
                int numberOfRow = Convert.ToInt32(xmlRowIndex.GetAttribute("CellNumber"));
                for (int j = 0; j < numberOfRow; ++j)
                {
                    XmlElement xmlRow = xmlRowIndex.SelectSingleNode("Row" + (j + 1).ToString()) as XmlElement;
                    rowIndexList.Add(Convert.ToInt32(xmlRow.InnerText));
                }

                // Every cell read back gets the CIT_Text info type, whatever type it had when
                // written.
                TableHeadCell cell = new TableHeadCell(rowIndexList, colIndexList, cellValue, cellKey, TableHeadCell.CellInfoType.CIT_Text);
                cellList.Add(cell);
            }
        }

        /// <summary>
        /// 读取表头单元格映射信息
        /// </summary>
        /// <param name="curElement">单元格节点</param>
        /// <param name="cellKey">返回的单元格键</param>
        /// <param name="cellValue">返回的单元格值</param>
        protected static void ReadHeadCellMapping(XmlElement curElement, out TableHeadCellKey cellKey, ref string cellValue)
        {
            XmlElement xmlMapping = curElement.SelectSingleNode("Mapping") as XmlElement;

            //键信息
            XmlElement xmlKey = xmlMapping.SelectSingleNode("Key") as XmlElement;
            // A Key with no Name child throws here, because the as-cast gives null before
            // InnerText is read.
            string keyName = (xmlKey.SelectSingleNode("Name") as XmlElement).InnerText;

            //属性组合
            List<CombinationOfAttributes> combinations = new List<CombinationOfAttributes>();
            XmlElement xmlCombinations = xmlKey.SelectSingleNode("Combinations") as XmlElement;
            // With CombinationNumber 2, the elements Combination1 and Combination2 are read in
            // order, each rebuilt from its own counts.
            int numberOfCombination = Convert.ToInt32(xmlCombinations.GetAttribute("CombinationNumber"));
            for (int i = 0; i < numberOfCombination; ++i)
            {
                XmlElement xmlCombination = xmlCombinations.SelectSingleNode("Combination" + (i + 1).ToString()) as XmlElement;
                string categoryName = xmlCombination.GetAttribute("CategoryName");

                List<string> attributesName = new List<string>();
                int numberOfAttribute = Convert.ToInt32(xmlCombination.GetAttribute("AttributeNumber"));
                for (int j = 0; j < numberOfAttribute; ++j)
                {
                    // Attribute names are read from the AttributeName attribute of the numbered
                    // elements, in the order WriteHeadCellMapping wrote them.
                    string attributeName = (xmlCombination.SelectSingleNode("Attribute" + (j + 1).ToString()) as XmlElement).GetAttribute("AttributeName");
                    attributesName.Add(attributeName);
                }

                List<string> delimiters = new List<string>();
                int numberOfDelimiter = Convert.ToInt32(xmlCombination.GetAttribute("DelimiterNumber"));
                for (int j = 0; j < numberOfDelimiter; ++j)
                {
                    string delimiter = (xmlCombination.SelectSingleNode("Delimiter" + (j + 1).ToString()) as XmlElement).GetAttribute("Symbol");
                    delimiters.Add(delimiter);
                }

                CombinationOfAttributes combination = new CombinationOfAttributes(categoryName, attributesName, delimiters);
                combinations.Add(combination);
            }
            // Delimiters read here are passed to CombinationOfAttributes in stored order, matching
            // the writer's list order.
            cellKey = new TableHeadCellKey(keyName, combinations);

            //值信息
            XmlElement xmlValue = xmlMapping.SelectSingleNode("Value") as XmlElement;
            // The cell value comes from the Value element's text, so an empty Value element gives
            // an empty string.
            cellValue = xmlValue.InnerText;
        }

        /// <summary>
        /// 根据TextNoteType名称找到对应的TextNoteType
        /// </summary>
        /// <param name="textNoteType">文字类型</param>
        /// <returns>返回找到的文字类型没有则返回null</returns>
        protected TextNoteType GetTextNoteType(string textNoteType)
        {
            TextNoteType headTextNoteType = null;
            // Scans every TextNoteType in the active document and returns the first whose Name
            // compares equal under the current culture; a null or unmatched name gives null.
            FilteredElementCollector filter = new FilteredElementCollector(m_Revit.Application.ActiveUIDocument.Document);
            filter.OfClass(typeof(TextNoteType));
            foreach (TextNoteType item in filter)
            {
                if (item.Name.CompareTo(textNoteType) == 0)
                {
                    headTextNoteType = item;
                    break;
                }
            }

            return headTextNoteType;
        }

        /// <summary>
        /// 获取标题头构件类型信息
        /// </summary>
        /// <param name="symbolTypeName">族构件类型名称</param>
        /// <param name="strDbPath">数据库路径</param>
        protected SymbolTypeHeadInfos GetSymbolTypeHeadInfos(string symbolTypeName, string strDbPath)
        {
            SymbolTypeHeadInfos headInfos = new SymbolTypeHeadInfos();

            try
            {
                // Opens the structure family library database for the running Revit version and
                // takes the category stored under strDbPath.
                FamilyLibDatabase db = FamilyLibDatabase.GetSqliteDB(SubjectType.STRCTURE,m_Revit.Application.Application.VersionNumber);
                DbCategory parent = db.CategoryTable[strDbPath];
                List<DbFamily> families = (List<DbFamily>)parent.GetAllFamilies(false, CheckType.LOAD_FROM_3D_SQLITE);
                foreach (var item in families)
                {
                    List<string> typeNames = db.TypeTable[item];
                    foreach (var type in typeNames)
                    {
                        // Type names with no database record are skipped rather than treated as
                        // errors.
                        DbFamilySymbol symbol = db.TypeTable[item, type];
                        if (null == symbol)
                        {
                            continue;
                        }

                        //找到一个相同族名称的族类型即退出
                        if (type.CompareTo(symbolTypeName) == 0)
                        {
                            List<string> colNames = new List<string>();

                            // Create brings the type into the active document, so the stored Id
                            // and Name refer to the document's FamilySymbol, not the database
                            // record.
                            FamilySymbol famSym = symbol.Create(m_Revit.Application.ActiveUIDocument.Document);
                            headInfos.m_SymbolId = famSym.Id;
                            headInfos.m_Name = famSym.Name;
                            headInfos.m_DbPath = strDbPath;
                            headInfos.m_Image = item.Image;
                            // The column name list is left empty here; only identity, path and
                            // image are filled in.
                            headInfos.m_ColNames = colNames;
                            // break leaves only the type loop; the remaining families are still
                            // scanned, and a later type with the same name creates another symbol
                            // and overwrites these fields.
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any failure the info gathered so far is returned, which is the default object
                // when no type had matched yet.
                return headInfos;
            }
            return headInfos;
        }

        /// <summary>
        /// 获得表头类型族构件列表
        /// </summary>
        public static List<SymbolTypeHeadInfos> GetHeadSymbolTypeList(ExternalCommandData cmdData, string strDbPath)
        {
            // Unlike the instance methods, this static one takes the command data as a parameter
            // instead of reading m_Revit.
            List<SymbolTypeHeadInfos> headList = new List<SymbolTypeHeadInfos>();
            try
            {
                FamilyLibDatabase db = FamilyLibDatabase.GetSqliteDB(SubjectType.STRCTURE,cmdData.Application.Application.VersionNumber);
                DbCategory parent = db.CategoryTable[strDbPath];
                List<DbFamily> families = (List<DbFamily>)parent.GetAllFamilies(false, CheckType.LOAD_FROM_3D_SQLITE);
                foreach (var item in families)
                {
                    List<string> typeNames = db.TypeTable[item];
                    foreach (var type in typeNames)
                    {
                        DbFamilySymbol symbol = db.TypeTable[item, type];
                        if (null == symbol)
                        {
                            continue;
                        }

                        List<string> colNames = new List<string>();

                        // Every type with a database record is created in the active document, not
                        // only a chosen one, and each gives one entry in the list.
                        FamilySymbol famSym = symbol.Create(cmdData.Application.ActiveUIDocument.Document);
                        SymbolTypeHeadInfos headInfos = new SymbolTypeHeadInfos();
                        headInfos.m_SymbolId = famSym.Id;
                        headInfos.m_Name = famSym.Name;
                        headInfos.m_DbPath = strDbPath;
                        headInfos.m_Image = item.Image;
                        headInfos.m_ColNames = colNames;

                        headList.Add(headInfos);
                    }
                }

                // An empty result with families present means no family gave a type record, which
                // the message treats as needing a server download; with no families at all it asks
                // for the library to be updated.
                if (headList.Count == 0)
                {
                    if(families.Count > 0)
                    {
                        MessageBox.Show("[构件库]中路径：" + strDbPath + "下有构件，但需要从服务器下载,需要登录并下载更新标签[构件库]", "提示");
                    }
                    else
                    {
                        MessageBox.Show("[构件库]中路径：" + strDbPath + "下没有构件，需要登录并下载更新标签[构件库]", "提示");
                    }
                }
            }
            catch (Exception)
            {
                // Any exception returns the list built so far and skips the messages above.
                return headList;
            }
            return headList;
        }
    }
}
