/*
 * Saves the state of a form and a list of registered controls to an XML file, and later restores
 * it, using WinFormRemindManger to turn the form into an XML node and back. The constructors set
 * the folder, the keyword and the control list, and build the helper from them.
 * GetControlInfoToXml loads or creates the file under the "Root" element, replaces a matching
 * child with the new node or appends it, then saves. SetControlInfoToForm reads the same file and
 * lets the helper fill the form. Neither method throws; both return false on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalreNor.WinForm.WinFormRemindSuit;
using ZalreNor.XmlUtility;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace VelbeNex.FormUtility
{
	/// <summary> 窗体中控件信息管理 </summary>
	public class ControlInfoManager
	{
		#region 参数

		// 表示窗体的变量
		private Form m_WinForm;
		// 关联控件
		private List<KeyValuePair<ControlPacker, bool>> m_lstControlGroup = new List<KeyValuePair<ControlPacker, bool>>();
		// 中间层类
		private WinFormRemindManger m_formHelper;

		#endregion

		#region 变量

		// xml文件名
		public string StrFileName { get; set; } = "ControlInfo.xml";

		/// <summary>
		/// Root element name passed to XmlHelper; the reading and writing code must use the same
		/// value.
		/// </summary>
		private string m_strDefaultXmlRootName = "Root";		// 根节点命名
		/// <summary>
		/// Attribute that acts as the key: a saved child whose attribute of this name has the same
		/// value as the new node's is replaced without comparing InnerText.
		/// </summary>
		private string m_strDefaultXmlNameName = "Name";		// 存储类型节点属性名称

		/// <summary>
		/// The file path is built by plain concatenation with StrFileName, so this folder must end
		/// with a separator: "Data" would give "DataControlInfo.xml".
		/// </summary>
		private string m_strXmlSaveFolder;		// 存储位置
		private string m_strKeyString;		// 关键词

		#endregion

		#region 构造方法

		/// <summary> 含有关联窗体的构造方法 </summary>
		/// <param name="inputForm"> 关联窗体 </param>
		/// <param name="inputKeyString"> 关键词（关键词不同文件名必须不同） </param>
		public ControlInfoManager(Form inputForm, string inputKeyString = null, string inputSavePath = null)
		{
			m_WinForm = inputForm;
			m_strKeyString = inputKeyString;
			// Default folder, used unless inputSavePath is non-null.
			m_strXmlSaveFolder = WelviVio.LIB.Product.UserDataLocation;

			m_formHelper = new WinFormRemindManger(inputForm, m_strKeyString);

			if (inputSavePath != null)
				m_strXmlSaveFolder = inputSavePath;
		}

		/// <summary> 含有关联窗体及关联列表的构造方法 </summary>
		/// <param name="inputForm"> 关联窗体 </param>
		/// <param name="inputControlGroup"> 关联控件列表 </param>
		/// <param name="inputKeyString"> 关键词（关键词不同文件名必须不同） </param>
		public ControlInfoManager(Form inputForm, List<KeyValuePair<Control, bool>> inputControlGroup, string inputKeyString = null, string inputSavePath = null)
		{
			m_WinForm = inputForm;
			// Wraps each Control in a new ControlPacker and keeps its bool flag; a null list makes
			// Select throw.
			m_lstControlGroup = inputControlGroup.Select(a => new KeyValuePair<ControlPacker, bool>(
					new ControlPacker() { UseControl = a.Key },
					a.Value)).ToList();
			m_strKeyString = inputKeyString;
			m_strXmlSaveFolder = WelviVio.LIB.Product.UserDataLocation;

			m_formHelper = new WinFormRemindManger(inputForm, m_lstControlGroup, m_strKeyString);

			if (inputSavePath != null)
				m_strXmlSaveFolder = inputSavePath;
		}

		/// <summary> 含有关联窗体及关联列表的构造方法 </summary>
		/// <param name="inputForm"> 关联窗体 </param>
		/// <param name="inputControlGroup"> 关联控件列表 </param>
		/// <param name="inputKeyString"> 关键词（关键词不同文件名必须不同） </param>
		public ControlInfoManager(Form inputForm, List<KeyValuePair<ControlPacker, bool>> inputControlGroup, string inputKeyString = null, string inputSavePath = null)
		{
			m_WinForm = inputForm;
			// The caller's list is kept by reference, so AddControl also changes the caller's
			// list, and changes the caller makes show up here.
			m_lstControlGroup = inputControlGroup;
			m_strKeyString = inputKeyString;
			m_strXmlSaveFolder = WelviVio.LIB.Product.UserDataLocation;

			m_formHelper = new WinFormRemindManger(inputForm, m_lstControlGroup, m_strKeyString);

			if (inputSavePath != null)
				m_strXmlSaveFolder = inputSavePath;
		}

		#endregion

		#region 中间层类使用

		/// <summary> 添加新的式样控件 </summary>
		/// <param name="inputControl"> 待添加的控件 </param>
		/// <param name="ifIsSpecialValue"> 是否将控件识别为数值框使用 </param>
		public void AddControl(Control inputControl, bool ifIsSpecialValue = false)
		{
			// Null controls are ignored, so they never reach the list that SetControlInfoToForm
			// walks.
			if (inputControl == null) return;
			m_lstControlGroup.Add(new KeyValuePair<ControlPacker, bool>(
				new ControlPacker() { UseControl = inputControl },
				ifIsSpecialValue));
		}

		/// <summary> 添加新的式样控件 </summary>
		/// <param name="inputControl"> 待添加的控件 </param>
		/// <param name="ifIsSpecialValue"> 是否将控件识别为数值框使用 </param>
		public void AddControl(ControlPacker inputControl, bool ifIsSpecialValue = false)
		{
			if (inputControl == null) return;
			m_lstControlGroup.Add(new KeyValuePair<ControlPacker, bool>(inputControl, ifIsSpecialValue));
		}

		/// <summary> 保存窗体数据到xml文件中 </summary>
		/// <returns> 是否成功 </returns>
		public bool GetControlInfoToXml()
		{
			XmlNode newRootNode = null;
			XmlElement preRootNode = null;
			bool ifNodeReplaceTag = false;
			// Reading and writing use this same concatenated path.
			var strFileLocation = m_strXmlSaveFolder + StrFileName;
			try
			{
				// 确定和操作当前xml文件
				XmlHelper preXmlHelper = new XmlHelper(strFileLocation, m_strDefaultXmlRootName);
				preRootNode = preXmlHelper.XmlRootNode;
				// The new node is built in the document that owns the existing root, because
				// ReplaceChild and AppendChild only accept nodes from the same XmlDocument.
				var doc = preRootNode.OwnerDocument;
				// 取当前窗体信息
				if (!m_formHelper.TrySaveFormToXmlNode(ref doc, ref newRootNode))
					return false;

				// 检查节点属性和名字
				for (int i = 0; i < preRootNode.ChildNodes.Count; i++)
				{
					// Only children with as many attributes as the new node are compared.
					var childAttList = preRootNode.ChildNodes[i].Attributes;

					// 检验节点特有属性
					if (childAttList.Count != newRootNode.Attributes.Count)
						continue;
					// Attributes are compared by position. A name mismatch skips that position. If
					// the key attribute's value differs, this child is abandoned. If the key
					// matches, or the InnerText matches at a position whose names match, the child
					// is replaced. Example: saved Name="A" and new Name="A" means replaced; saved
					// Name="B" means kept.
					for (int AttributeCounter = 0; AttributeCounter < newRootNode.Attributes.Count; AttributeCounter++)
					{
						if (!childAttList[AttributeCounter].Name
							.Equals(newRootNode.Attributes[AttributeCounter].Name))
							continue;
						// 若为关键词检查关键词
						if (childAttList[AttributeCounter].Name.Equals(m_strDefaultXmlNameName))
							if (!childAttList[AttributeCounter].Value.Equals(newRootNode.Attributes[AttributeCounter].Value))
								break;
						// 若特有属性一致，再进行InnerText检验
						if (childAttList[AttributeCounter].Name.Equals(m_strDefaultXmlNameName)
							|| preRootNode.ChildNodes[i].InnerText.Equals(newRootNode.InnerText))
						{
							ifNodeReplaceTag = true;
							// The break only leaves the attribute loop; the outer loop continues
							// with the next child.
							preRootNode.ReplaceChild(newRootNode, preRootNode.ChildNodes[i]);
							break;
						}
					}
				}

				// When no child matched, the node is added as a new entry, so each distinct key
				// gets its own child.
				if (!ifNodeReplaceTag)
				{
					preRootNode.AppendChild(newRootNode);
				}

				doc.Save(strFileLocation);

			}
			catch (Exception)
			{
				// Any exception, from file access, XML parsing or the helper, gives false;
				// failures before Save leave the file unchanged.
				return false;
			}
			return true;
		}

		/// <summary> 根据xml设置窗体内容 </summary>
		/// <returns> </returns>
		public bool SetControlInfoToForm()
		{
			// 确定和操作当前xml文件
			List<Control> lstNonSaveControl;
			// Same result, with the list of unfilled controls discarded.
			return SetControlInfoToForm(out lstNonSaveControl);
		}

		/// <summary> 根据xml设置窗体内容 </summary>
		/// <param name="lstNonSavedControl"> 用于接收未赋值的控件类 </param>
		/// <returns> </returns>
		public bool SetControlInfoToForm(out List<Control> lstNonSavedControl)
		{
			XmlElement preRootNode = null;
			var strFileLocation = m_strXmlSaveFolder + StrFileName;

			lstNonSavedControl = new List<Control>();
			// The form comes first, then each non-null packer's control. This full list is
			// reported as unfilled on every failure path.
			var lstControl = new List<Control>();
			lstControl.Add(m_WinForm);
			foreach (var item in m_lstControlGroup)
			{
				if (item.Key != null)
					lstControl.Add(item.Key.UseControl);
			}

			// With no saved file nothing is read, and every control counts as unfilled.
			if (!File.Exists(strFileLocation))
			{
				lstNonSavedControl = lstControl;
				return false;
			}
			// 确定和操作当前xml文件
			try
			{
				XmlHelper preXmlHelper = new XmlHelper(strFileLocation, m_strDefaultXmlRootName);
				preRootNode = preXmlHelper.XmlRootNode;
				if (preRootNode == null)
				{
					lstNonSavedControl = lstControl;
					return false;
				}
				// The list starts empty, so after this call it holds only what the helper adds.
				return m_formHelper.TryRendXmlToForm(preRootNode, ref lstNonSavedControl);
			}
			catch (Exception)
			{
				lstNonSavedControl = lstControl;
				return false;
			}
		}

		#endregion
	}
}
