/*
 * Builds the body of a material quantity table from imported rows, and reads and writes material
 * counting programs kept as XML under a MaterialCounting root element. BuildTableBody walks every
 * imported row against an ordered list of header keys. Each key yields one cell: a single key
 * copies one named cell, and a composite key joins several attribute values chosen by the row's
 * category. LoadMaterialProgram finds the program whose Program element has a matching Id and
 * parses its categories, table head layout and filters into a MaterialProgramInfos.
 * ReadCategoriesAndFilters builds on that load, and SaveMaterialProgram writes the same element
 * layout back.
 */
#region 命名空间
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Architecture;
using System.Windows.Forms;
using System.Xml;
using TableTools;
using TableTools.Creator;
using TableTools.DataDefine;
#endregion
namespace MaterialImport
{
	/// <summary>
	/// Turns header keys plus imported rows into table bodies, and moves program settings between
	/// XML files and MaterialProgramInfos objects.
	/// </summary>
	internal class MaterialTableImporter : TableCreator
	{
		#region 自定义函数
		/// <summary>
		/// Keeps the command data in the m_Revit field for use by the table-creation code.
		/// </summary>
		public MaterialTableImporter(ExternalCommandData cmd)
		{
			this.m_Revit = cmd;
		}
		/// <summary>
		/// Returns null when there are no keys. Otherwise it returns one body row per entry in
		/// TableData, each holding exactly one cell per key in key order, so columns stay aligned
		/// with the header.
		/// </summary>
		public TableBody BuildTableBody(List<TableHeadCellKey> ForMaterialKeyList, ImportMaterialTableInfos strc_TableInfos)
		{
			if (ForMaterialKeyList.Count == 0)
				return null;
			List<TableBodyRow> bodyRowList = new List<TableBodyRow>();
			foreach(ImportTableRow rw in strc_TableInfos.TableData)
			{
				List<TableBodyCell> bodyCellList = new List<TableBodyCell>();
				string file_category = rw.Category;
				for(int cc = 0; cc < ForMaterialKeyList.Count; ++cc)
				{
					TableHeadCellKey key = ForMaterialKeyList[cc];
					string key_name = key.KeyName;
					TableBodyCell cell;
					if (key.KeyType() == TableHeadCellKey._Tag_KeyType.HT_SINGLE)
					{
						// A key with no matching cell in this row still gets an empty text cell,
						// so later columns do not shift left.
						int cellindex = rw.FindCellByCellName(key_name);
						if (cellindex == -1)
						{
							cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, "");
						}
						else
						{
							ImportTableCell imp = rw.Row[cellindex];
							if (imp.CellType == _Tag_ImportCellValueType.CVT_STRING)
							{
								cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, imp.CellValue);
							}
							else if (imp.CellType == _Tag_ImportCellValueType.CVT_LEGEND_NAME)
							{
								// Both legend helpers as shown always return a symbol cell
								// carrying the name, so the null fallback to a null-typed cell
								// does not trigger with them.
								cell = CreateLegendCell(imp.CellValue);
								if (cell == null)
									cell = new TableBodyCell(TableBodyCell._tagDataType._DT_NULL, "");
							}
							else if (imp.CellType == _Tag_ImportCellValueType.CVT_SYSFAMILY_LEGEND_NAME)
							{
								cell = CreateSysFamilyLegendCell(imp.CellValue);
								if (cell == null)
									cell = new TableBodyCell(TableBodyCell._tagDataType._DT_NULL, "");
							}
							else
							{
								// Any other imported cell type aborts the whole body build, not
								// just this cell.
								throw new Exception("未知的表头单元格数据类型");
							}
						}
					}
					else if (key.KeyType() == TableHeadCellKey._Tag_KeyType.HT_COMPOSITE)
					{
						int cellindex;
						string head_value = "";
						List<string> name_list = new List<string>();
						List<string> second_delimi = new List<string>();
						// Fills the attribute names and their second-level delimiters for this
						// row's category; delimiter j follows value j.
						key.FindAttributes2ndDelimitersByCategory(file_category, ref name_list, ref second_delimi);
						for (int j = 0; j < name_list.Count; ++j)
						{
							string n = name_list[j];
							cellindex = rw.FindCellByCellName(n);
							if (cellindex != -1)
							{
								ImportTableCell imp = rw.Row[cellindex];
								// A delimiter follows each found value except the one for the last
								// name. With names A, B, C, delimiters "-" and "/", and values 1,
								// 2, 3, the result is "1-2/3". If B is absent the result is "1-3",
								// because A's delimiter was already added.
								if (j == name_list.Count - 1)
								{
									head_value += imp.CellValue;
								}
								else
								{
									head_value += (imp.CellValue + second_delimi[j]);
								}
							}
						}
						cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, head_value);
					}
					else
					{
						// Key types other than single and composite produce an empty text cell.
						cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, "");
					}
					bodyCellList.Add(cell);
				}
				
				TableBodyRow bodyRow = new TableBodyRow(bodyCellList);
				bodyRowList.Add(bodyRow);
			}
			return new TableBody(bodyRowList);


		}
		private TableBodyCell CreateLegendCell(string legendname)
		{
			return new TableBodyCell(TableBodyCell._tagDataType._DT_SYMBOL, legendname);
		}
		private TableBodyCell CreateSysFamilyLegendCell(string legendname)
		{
			return new TableBodyCell(TableBodyCell._tagDataType._DT_SYMBOL, legendname);
		}
		/// <summary>
		/// Returns false when the program cannot be loaded or has no table infos. The first three
		/// lists are appended to, not cleared. filter_list is replaced with the loaded list.
		/// </summary>
		public bool ReadCategoriesAndFilters(string protocol_path
			, string source_key
			, ref List<string> categoryname_list
			, ref List<CombinationOfAttributes> combination_list
			, ref List<MaterialProgramInfos.FilterType> filter_list
			, ref string categoryname)
		{
			MaterialProgramInfos info = null;
			if (!LoadMaterialProgram(protocol_path, source_key, ref info) || info == null)
				return false;
			// Only categories marked checked are collected; later steps use this list to keep
			// combinations.
			foreach (MaterialProgramInfos.StatisticalCategory sc in info.StatisticalCategoryList)
			{
				if (sc.m_Checked == true)
					categoryname_list.Add(sc.m_Name);
			}
			TableInfos tableInfos = info.TableInfos;
			if (tableInfos.IsNull())
			{
				return false;
			}
			List<TableHeadCell> row_list = tableInfos.Head.GetEffectiveRow();
			foreach (TableHeadCell cell in row_list)
			{
				// Only composite header cells carry attribute combinations. A combination is kept
				// only if its category is checked. The first one for a category is added, and
				// later ones append their attribute names to it.
				if (cell.Key.KeyType() == TableHeadCellKey._Tag_KeyType.HT_COMPOSITE)
				{
					foreach (CombinationOfAttributes coa in cell.Key.CombinationOfAttributes)
					{
						int index;
						// Matching uses string.CompareTo, which compares with the current culture
						// and counts 0 as equal.
						index = categoryname_list.FindIndex(s => { return s.CompareTo(coa.CategoryName) == 0; });
						if (index != -1)
						{
							index = combination_list.FindIndex(a => { return a.CategoryName.CompareTo(coa.CategoryName) == 0; });
							if (index == -1)
							{
								combination_list.Add(coa);
							}
							else
							{
								combination_list[index].AttributesName.AddRange(coa.AttributesName);
							}
						}
					}
				}
			}
			filter_list = info.FilterTypeList;
			return true;
		}
		#region 读取明细表导入模型数据需要读取的参数信息
		/// <summary>
		/// 读取明细表导入模型数据需要读取的参数信息
		/// </summary>
		/// <param name="path">导入方案的路径</param>
		/// <param name="protocol_id">工程量统计方案的ID</param>
		public bool LoadMaterialProgram(string path, string protocol_id, ref MaterialProgramInfos info)
		{
			// On any failure the method returns false and leaves info untouched. info is set only
			// on the success path.
			XmlDocument doc = new XmlDocument();
			try
			{
				// A missing file or malformed XML makes Load throw, which is turned into a false
				// result.
				doc.Load(path);
			}
			catch (Exception)
			{
				return false;
			}
			// Relative to the document, this selects the root element only when it is named
			// MaterialCounting.
			XmlNode node = doc.SelectSingleNode("MaterialCounting");
			if (node == null)
			{
				return false;
			}

			XmlNodeList node_list = node.ChildNodes;
			XmlNode sel_node = null;
			// Each child of the root must contain a Program element. The first child whose Id
			// matches wins, and no match leads to the false return at the end.
			foreach (XmlNode protocol_node in node_list)
			{
				XmlElement ele = protocol_node.SelectSingleNode("Program") as XmlElement;
				string id = ele.GetAttribute("Id");
				if (id.CompareTo(protocol_id) == 0)
				{
					sel_node = protocol_node;
					break;
				}
			}
			if (sel_node != null)
			{
				XmlElement ele = sel_node.SelectSingleNode("Program") as XmlElement;
				string name = ele.GetAttribute("Name")
					, describle = ele.GetAttribute("Describe");
					
				string id = ele.GetAttribute("Id");
				XmlNodeList statistical_category_stringlist = (sel_node.SelectSingleNode("StatisticalCategoryList") as XmlElement).ChildNodes;
				List<MaterialProgramInfos.StatisticalCategory> statisticalList = new List<MaterialProgramInfos.StatisticalCategory>();
				foreach (object o in statistical_category_stringlist)
				{
					XmlElement ele2 = o as XmlElement;
					string str = ele2.GetAttribute("Name");
					// Convert.ToBoolean accepts "True" or "False", the form that
					// SaveMaterialProgram writes with bool.ToString. Other text throws.
					bool check = Convert.ToBoolean(ele2.GetAttribute("Checked"));
					MaterialProgramInfos.StatisticalCategory cate = new MaterialProgramInfos.StatisticalCategory();
					cate.m_Name = str;
					cate.m_Checked = check;
					statisticalList.Add(cate);
				}

				XmlElement el = (sel_node.SelectSingleNode("TableInfos") as XmlElement).SelectSingleNode("Table") as XmlElement;
				// The head type is stored as the integer value of the enum.
				TableHead._Tag_HeadType headType = (TableHead._Tag_HeadType)Convert.ToInt32(el.GetAttribute("HeadType"));
				bool autocellsize = Convert.ToBoolean(el.GetAttribute("AutoCellsSize"));
				string fontname = el.GetAttribute("FontName");
				TextNoteType textnotetype = GetTextNoteType(fontname);
				double HMargin = Convert.ToDouble(el.GetAttribute("HMargin"));
				double VMargin = Convert.ToDouble(el.GetAttribute("VMargin"));

				XmlElement sourceinfo_elem = el.SelectSingleNode("SourceInfo") as XmlElement;
				string source_name = sourceinfo_elem.GetAttribute("Name");
				int sheet_index = Convert.ToInt32(sourceinfo_elem.GetAttribute("SheetIndex"));
				// The attribute names are spelled exactly as SaveMaterialProgram writes them, so
				// both sides must change together.
				int bodystart_index = Convert.ToInt32(sourceinfo_elem.GetAttribute("BadyStartRowNumber"));
				int bodyend_index = Convert.ToInt32(sourceinfo_elem.GetAttribute("BadyEndRowNumber"));
				TableSourceInfo tableSouceInfo = new TableSourceInfo(source_name, sheet_index, bodystart_index, bodyend_index);

				List<TableHeadCell> list = new List<TableHeadCell>();
				ReadHeadCellList(el.SelectSingleNode("TableHeadInfos") as XmlElement, ref list);

				XmlElement Comlu = el.SelectSingleNode("ColumnWidthList") as XmlElement;
				List<double> ColumnWidthList = new List<double>();
				// Count gives how many numbered children follow, starting at 1; a Count of 3 reads
				// ColWidth_1 through ColWidth_3.
				int colcount = Convert.ToInt32(Comlu.GetAttribute("Count"));
				for (int i = 0; i < colcount; ++i)
				{
					XmlElement width_element = Comlu.SelectSingleNode("ColWidth_" + (i + 1).ToString()) as XmlElement;
					ColumnWidthList.Add(Convert.ToDouble(width_element.InnerText));
				}

				XmlElement rowhightlist = el.SelectSingleNode("RowHightList") as XmlElement;
				List<double> RowHightList = new List<double>();
				int rowcount = Convert.ToInt32(rowhightlist.GetAttribute("Count"));
				for (int i = 0; i < rowcount; ++i)
				{
					XmlElement hight_element = rowhightlist.SelectSingleNode("RowHight_" + (i + 1).ToString()) as XmlElement;
					RowHightList.Add(Convert.ToDouble(hight_element.InnerText));
				}

				// The head's row and column counts come from the Count attributes of the height
				// and width lists.
				TableHead head = new TableHead(headType, tableSouceInfo, list, rowcount, colcount, RowHightList, ColumnWidthList);
				// The table infos are built with a null body, because the program stores only head
				// and layout data.
				TableInfos tabInfo = new TableInfos(head, null, textnotetype, HMargin, VMargin, autocellsize);

				XmlNodeList filter_list = (sel_node.SelectSingleNode("FilteList") as XmlElement).ChildNodes;
				List<MaterialProgramInfos.FilterType> flist = new List<MaterialProgramInfos.FilterType>();
				foreach (object o in filter_list)
				{
					XmlElement ele2 = o as XmlElement;
					MaterialProgramInfos.FilterType filter = new MaterialProgramInfos.FilterType();
					filter.m_Type = ele2.GetAttribute("Type");
					filter.m_Condition = ele2.GetAttribute("Condition");
					filter.m_Value = ele2.GetAttribute("Value");
					flist.Add(filter);
				}

				info = new MaterialProgramInfos(name, describle, id, tabInfo, statisticalList, flist);
				return true;
			}
			return false;
		}
		#endregion
		/// <summary>
		/// Rewrites one program in the XML file, replacing the program whose Program Id matches or
		/// appending a new one. It creates the file when it does not exist. An existing file that
		/// fails to load or lacks the root makes the method return without writing anything.
		/// </summary>
		public void SaveMaterialProgram(MaterialProgramInfos info, string protocolpath, string protocol_id)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = null;
			XmlNode ProtocolNode = null;
			if (File.Exists(protocolpath))
			{
				try
				{
					doc.Load(protocolpath);
				}
				catch (Exception)
				{
					return;
				}
				root = doc.SelectSingleNode("MaterialCounting") as XmlElement;
				if (root == null)
				{
					return;
				}
				XmlNodeList node_list = root.ChildNodes;
				foreach(XmlNode pro_n in node_list)
				{
					XmlElement ele = pro_n.SelectSingleNode("Program") as XmlElement;
					string id = ele.GetAttribute("Id");
					if (id.CompareTo(protocol_id) == 0)
					{
						ProtocolNode = pro_n;
						break;
					}
				}
			}
			else
			{
				// A new document gets an XML declaration and a MaterialCounting root with Version
				// 1.
				XmlNode docNode = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
				docNode.InnerText = "version=\"1.0\" encoding=\"UTF-8\"";
				doc.AppendChild(docNode);
				root = doc.CreateElement("", "MaterialCounting", "");
				root.SetAttribute("Version", "1");
				doc.AppendChild(root);
			}


			TableInfos infos = info.TableInfos;

			// Replacing the matched node in place keeps the program's position among its siblings.
			// Without a match, the new element goes at the end.
			XmlElement protocolEle = doc.CreateElement("", "MaterialProtocol", "");
			if (ProtocolNode == null)
			{
				root.AppendChild(protocolEle);
			}
			else
			{
				root.ReplaceChild(protocolEle, ProtocolNode);
			}

			//工程量统计方案参数
			XmlElement protocol = doc.CreateElement("Program");
			protocol.SetAttribute("Name", info.Name);
			protocol.SetAttribute("Describe", info.Describe);
			protocol.SetAttribute("Id", info.Id);
			// The head type is written here from the head and again on the Table element from
			// TableHeadType. LoadMaterialProgram reads only the one on Table.
			int headtype = (int)info.TableInfos.Head.HeadType;
			protocol.SetAttribute("HeadType", headtype.ToString());
			protocolEle.AppendChild(protocol);

			//统计分类
			XmlElement statisticalCategory = doc.CreateElement("StatisticalCategoryList");
			foreach (MaterialProgramInfos.StatisticalCategory s_cate in info.StatisticalCategoryList)
			{
				XmlElement ele1 = doc.CreateElement("StatisticalCategory");
				ele1.SetAttribute("Name", s_cate.m_Name);
				ele1.SetAttribute("Checked", s_cate.m_Checked.ToString());
				statisticalCategory.AppendChild(ele1);
			}
			protocolEle.AppendChild(statisticalCategory);

			//导入生成包含构件信息的明细表的参数
			XmlElement table = doc.CreateElement("TableInfos");
			//小分类表格参数
			XmlElement headtable = doc.CreateElement("Table");
			headtable.SetAttribute("HeadType", ((int)infos.TableHeadType).ToString());
			headtable.SetAttribute("AutoCellsSize", infos.AutoCellsSize.ToString());
			headtable.SetAttribute("FontName", infos.FontName());
			headtable.SetAttribute("HMargin", infos.HMargin.ToString());
			headtable.SetAttribute("VMargin", infos.VMargin.ToString());
			//数据来源
			XmlElement headsource = doc.CreateElement("SourceInfo");
			headsource.SetAttribute("Name", infos.Head.TableSourceInfo.Name);
			headsource.SetAttribute("SheetIndex", infos.Head.TableSourceInfo.SheetIndex.ToString());
			headsource.SetAttribute("BadyStartRowNumber", infos.Head.TableSourceInfo.BadyStartRowNumber.ToString());
			headsource.SetAttribute("BadyEndRowNumber", infos.Head.TableSourceInfo.BadyEndRowNumber.ToString());
			headtable.AppendChild(headsource);
			//表头单元格信息
			XmlElement tableheadinfos = doc.CreateElement("TableHeadInfos");
			List<TableHeadCell> hcell_list = infos.Head.TableHeadInfos;
			tableheadinfos.SetAttribute("Count", hcell_list.Count.ToString());
			WriteHeadCellList(doc, hcell_list, ref tableheadinfos);
			headtable.AppendChild(tableheadinfos);
			//行高列宽
			XmlElement comWidth = doc.CreateElement("ColumnWidthList");
			// Writes Count followed by children numbered from 1, the layout the load loop expects.
			List<double> ColumnWidthList = infos.Head.GetCellWidthList();
			comWidth.SetAttribute("Count", ColumnWidthList.Count.ToString());
			for (int i = 0; i < ColumnWidthList.Count; ++i)
			{
				double width = ColumnWidthList[i];
				XmlElement width_element = doc.CreateElement("ColWidth_" + (i + 1).ToString());
				width_element.InnerText = width.ToString();
				comWidth.AppendChild(width_element);
			}
			headtable.AppendChild(comWidth);
			XmlElement rowhight = doc.CreateElement("RowHightList");
			List<double> RowHightList = infos.Head.GetCellHeightList();
			rowhight.SetAttribute("Count", RowHightList.Count.ToString());
			for (int i = 0; i < RowHightList.Count; ++i)
			{
				double hight = RowHightList[i];
				XmlElement hight_element = doc.CreateElement("RowHight_" + (i + 1).ToString());
				hight_element.InnerText = hight.ToString();
				rowhight.AppendChild(hight_element);
			}
			headtable.AppendChild(rowhight);


			table.AppendChild(headtable);
			protocolEle.AppendChild(table);

			//统计转换方式
			XmlElement filterlist = doc.CreateElement("FilteList");
			foreach (MaterialProgramInfos.FilterType f_type in info.FilterTypeList)
			{
				XmlElement e_type = doc.CreateElement("Filter");
				e_type.SetAttribute("Type", f_type.m_Type);
				e_type.SetAttribute("Condition", f_type.m_Condition);
				e_type.SetAttribute("Value", f_type.m_Value);
				filterlist.AppendChild(e_type);
			}
			protocolEle.AppendChild(filterlist);

			// A failed save is reported to the user with the exception's message.
			try
			{
				// A failed save only shows a message box. The method returns normally, so the
				// caller gets no signal that the file was not written.
				doc.Save(protocolpath);

			}
			catch (Exception ex)
			{
				string str = ex.Message;
				System.Windows.Forms.MessageBox.Show(str);
			}
		}
		#endregion
	}
}
