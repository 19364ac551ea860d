/*
 * Remembers which floors were checked in a CheckedListBox, for each pair of command name and Revit
 * file name, in SelectFloors.xml, and restores those checks. Both methods first copy a template
 * file from DataLocation into the user folder if the user file is absent. They then read "File"
 * elements, identified by their CommandName and FileName attributes, whose "Floor" children carry
 * a Name. Reading checks the matching items; writing replaces the pair's entry. Any exception
 * makes them return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalreNor.XmlUtility;
using System.Xml;
using System.IO;

namespace VelbeNex.FormUtility
{
	/// <summary> xml类工具，用于读取式样库文件 </summary>
	public class SelectFloorUtility
	{
		// 存储文件夹
		private static string _FileLocation = WelviVio.LIB.Product.UserDataLocation;
		// 存储文件名
		private static string _File = "SelectFloors.xml";
		// 根节点命名
		private static string _XmlRootName = "Root";
		// 程序名属性名称
		private static string _CommandNameType = "CommandName";
		// 文件名属性名称
		private static string _FileNameType = "FileName";
		// 楼层名属性名称
		private static string _SelectFloorName = "Name";
		// 文件节点命名
		private static string _FileNodeType = "File";
		// 楼层节点命名
		private static string _SelectFloorType = "Floor";

		/// <summary> 读取选择楼层并记录 </summary>
		/// <param name="strCommandName"> 程序名 </param>
		/// <param name="strRevitFile"> 当前Revit文件 </param>
		/// <param name="chkSelectFloors"> 楼层列表 </param>
		/// <returns></returns>
		public static bool ReadSelectFloorsForm(string strCommandName, string strRevitFile, CheckedListBox chkSelectFloors)
		{
			// Only the part after the last backslash is kept, e.g. "Proj\\A.rvt" becomes "A.rvt",
			// so files with the same name in different folders share one entry.
			string thisRevitFile = strRevitFile.Split('\\').Last().ToString();

			//文件判定
			var FileLocation = Path.Combine(WelviVio.LIB.Product.DataLocation, _FileLocation, _File);
			var RawFileLocation = Path.Combine(WelviVio.LIB.Product.DataLocation, _File);
			try
			{
				if (!File.Exists(FileLocation))
				{
					// The template is copied only when the user file is absent, so existing saved
					// choices are never overwritten; a missing template throws and the method
					// returns false.
					File.Copy(RawFileLocation, FileLocation);
				}

				XmlHelper helper = new XmlHelper(FileLocation, _XmlRootName);
				var rootNode = helper.XmlRootNode;
				var nodeList = helper.GetElements();
				for (int i = 0; i < nodeList.Count; i++)
				{
					var strReadCommandName = nodeList[i].GetAttribute(_CommandNameType);
					var strReadFileName = nodeList[i].GetAttribute(_FileNameType);
					// Both attributes must match exactly (case-sensitive) for an entry to be used.
					if (strCommandName.Equals(strReadCommandName) && thisRevitFile.Equals(strReadFileName))
					{
						// 创建节点列表
						List<XmlElement> PreLineNode = new List<XmlElement>();
						foreach (var item in nodeList[i].ChildNodes)
						{
							XmlElement tempNode = item as XmlElement;
							PreLineNode.Add(tempNode);
						}

						for (int k = 0; k < PreLineNode.Count; k++)
						{
							var strReadName = PreLineNode[k].GetAttribute(_SelectFloorName);
							for (int j = 0; j < chkSelectFloors.Items.Count; j++)
							{
								// Matching is done on each item's ToString text. Every item with
								// that text is checked, saved names with no item are ignored, and
								// existing checks are never cleared.
								if (strReadName.Equals(chkSelectFloors.Items[j].ToString()))
								{
									chkSelectFloors.SetItemChecked(j, true);
								}
							}

						}

					}
				}

				// If nothing ends up checked (no entry, no matching names, and nothing checked
				// beforehand), every item is checked as the default.
				if (chkSelectFloors.CheckedItems.Count < 1)
				{
					for (int j = 0; j < chkSelectFloors.Items.Count; j++)
					{
						chkSelectFloors.SetItemChecked(j, true);
					}
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary> 将选择的楼层写入到文件中 </summary>
		/// <param name="strCommandName"> 程序名 </param>
		/// <param name="strRevitFile"> 当前Revit文件 </param>
		/// <param name="chkSelectFloors"> 楼层列表 </param>
		/// <returns></returns>
		public static bool WriteSelectFloorsToFile(string strCommandName, string strRevitFile, CheckedListBox chkSelectFloors)
		{
			string thisRevitFile = strRevitFile.Split('\\').Last().ToString();

			//文件判定
			var FileLocation = Path.Combine(WelviVio.LIB.Product.DataLocation, _FileLocation, _File);
			var RawFileLocation = Path.Combine(WelviVio.LIB.Product.DataLocation, _File);
			try
			{
				if (!File.Exists(FileLocation))
				{
					File.Copy(RawFileLocation, FileLocation);
				}
				XmlHelper helper = new XmlHelper(FileLocation, _XmlRootName);
				var rootNode = helper.XmlRootNode;
				var curNode = helper.XmlCurNode;
				var doc = helper.XmlDoc;

				// 如果有相同获取删除
				var nodeList = helper.GetElements();
				for (int i = 0; i < nodeList.Count; i++)
				{
					var strReadCommandName = nodeList[i].GetAttribute(_CommandNameType);
					var strReadFileName = nodeList[i].GetAttribute(_FileNameType);
					if (strCommandName.Equals(strReadCommandName) && thisRevitFile.Equals(strReadFileName))
					{
						// Removes every entry for this command and file, so after the write only
						// the new one remains.
						rootNode.RemoveChild(nodeList[i]);
					}
				}

				// 创建节点
				XmlElement fileNode = doc.CreateElement(_FileNodeType);

				// The second call appends the already-attached fileNode again; AppendChild moves
				// it rather than duplicating it, leaving it once as the root's last child.
				addAttributeAndAppend(doc, rootNode, fileNode, _CommandNameType, strCommandName);
				addAttributeAndAppend(doc, rootNode, fileNode, _FileNameType, thisRevitFile);

				// Only checked items are written, in list order. With none checked, an empty entry
				// is saved, which the reader treats as no match and so checks every item.
				for (int i = 0; i < chkSelectFloors.Items.Count; i++)
				{
					if (chkSelectFloors.GetItemChecked(i))
					{
						XmlElement FloorNode = doc.CreateElement(_SelectFloorType);
						addAttributeAndAppend(doc, fileNode, FloorNode,
							_SelectFloorName, chkSelectFloors.Items[i].ToString());
					}
				}
				// The file is overwritten at the user path, not at the template path.
				helper.SaveXml(FileLocation);

			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary> 属性创建及节点插入统一工具 </summary>
		/// <param name="doc"></param>
		/// <param name="parentNode"></param>
		/// <param name="preNode"></param>
		/// <param name="attName"></param>
		/// <param name="attValue"></param>
		static void addAttributeAndAppend(XmlDocument doc, XmlElement parentNode, XmlElement preNode, string attName, string attValue)
		{
			XmlAttribute attribute = doc.CreateAttribute(attName);
			attribute.InnerText = attValue;
			preNode.Attributes.Append(attribute);
			// The node is appended to the parent after the attribute is set; callers pass the same
			// node repeatedly to add more attributes.
			parentNode.AppendChild(preNode);
		}
	}
}
