/*
 * Holds plain data carriers and XML-backed stores for a Revit add-in. TagMarkInfo and PipeInfo
 * only pair a view, pipe or element node with points or id strings. RecordSystemElements keeps one
 * XML record per project, copied from a template in the install folder when absent, and reads or
 * appends element ids keyed by system name, saving after each append. The two Garage classes each
 * seed a user-data XML file from a default copy on first use, load it once in the constructor, and
 * later rewrite the whole root from a list and save it back.
 */
using Autodesk.Revit.DB;
using WelviVio.BIM;
using WelviVio.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace WelviVio.DataModel
{
    /// <summary>
    /// Groups a view, a pipe and a list of points; points starts as an empty list so callers can
    /// add to it without a null check.
    /// </summary>
    public class TagMarkInfo
    {
        private View currentView;
        private Autodesk.Revit.DB.Plumbing.Pipe currentPipe;
        public List<XYZ> points;

        public View view
        {
            get
            {
                return this.currentView;
            }
            set
            {
                this.currentView = value;
            }
        }

        public Autodesk.Revit.DB.Plumbing.Pipe tagPipe
        {
            get
            {
                return this.currentPipe;
            }
            set
            {
                this.currentPipe = value;
            }
        }

        public TagMarkInfo()
        {
            this.points = new List<XYZ>();
        }
    }

    public class RecordSystemElements
    {
        private string projectName;
        private string templatePath;
        private string recordPath;
        private string fileSuffix;
        private XmlDocument document;

        /// <summary>
        /// For project "P1" the record path is the install location, then BIMData, then P1, then
        /// the file 数据统计_, because fileSuffix starts with a backslash. LoadDocument has to run last
        /// because it reads recordPath.
        /// </summary>
        public RecordSystemElements(string projectName)
        {
            this.projectName = "";
            this.templatePath = WelviVio.LIB.Product.InstallLocation + "\\BIM数据统计.xml";
            this.recordPath = "";
            this.fileSuffix = "\\数据统计_";
            this.projectName = projectName;
            this.recordPath = Path.Combine(WelviVio.LIB.Product.InstallLocation, "BIMData", this.projectName + this.fileSuffix);
            this.LoadDocument();
        }

        /// <summary>
        /// When no record exists, the parent folder is created and the template is copied first, so
        /// the document is always loaded from recordPath and later saves go to the same file.
        /// </summary>
        private void LoadDocument()
        {
            if (File.Exists(this.recordPath))
            {
                this.document = new XmlDocument();
                this.document.Load(this.recordPath);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(this.recordPath));
            File.Copy(this.templatePath, this.recordPath);
            this.document = new XmlDocument();
            this.document.Load(this.recordPath);
        }

        /// <summary>
        /// Walks every child of 元素名称集合 and keeps the 元素ID of those whose 所属系统名称 equals sysName
        /// exactly. When nothing matches it returns null rather than an empty list, so callers must
        /// test for null.
        /// </summary>
        public List<string> GetAllRecordInfo(string sysName)
        {
            List<string> elementIds = new List<string>();
            XmlNode xmlNode;
            try
            {
                xmlNode = this.document.SelectSingleNode("BIM数据统计/元素名称集合");
                foreach (object childNode in xmlNode.ChildNodes)
                {
                    XmlElement xmlElement = childNode as XmlElement;
                    string attribute = xmlElement.GetAttribute("所属系统名称");
                    if (sysName.Equals(attribute))
                    {
                        elementIds.Add(xmlElement.GetAttribute("元素ID"));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            if (elementIds.Count > 0)
            {
                return elementIds;
            }
            return null;
        }

        /// <summary>
        /// Appends one 静态元素数据 element per id without checking for existing entries, so writing an
        /// id twice stores it twice and GetAllRecordInfo then returns it twice. The file is saved
        /// once, after all ids are added.
        /// </summary>
        public void WriteElementsID(string sysName, List<string> elemIDSet)
        {
			try
			{ 
            XmlNode xmlNode = this.document.SelectSingleNode("BIM数据统计/元素名称集合");

            foreach (string elemID in elemIDSet)
            {
                XmlElement xmlElement = this.document.CreateElement("静态元素数据");
                xmlElement.SetAttribute("所属系统名称", sysName);
                xmlElement.SetAttribute("元素ID", elemID);
                xmlNode.AppendChild(xmlElement);
            }
            this.document.Save(this.recordPath);
			} catch (Exception)
			{
				throw;
			}
		}
	}

	/// <summary>
	/// Plain holder tying an element node to its id and its parent's id, both kept as strings.
	/// </summary>
	public class PipeInfo
	{
		private WelviVio.Revit.ElementNode elementNode;
		private string elemId;
		private string parentId;

		public string ParentId
		{
			get
			{
				return this.parentId;
			}
			set
			{
				this.parentId = value;
			}
		}

		public string ElemId
		{
			get
			{
				return this.elemId;
			}
			set
			{
				this.elemId = value;
			}
		}

		public WelviVio.Revit.ElementNode ENode
		{
			get
			{
				return this.elementNode;
			}
			set
			{
				this.elementNode = value;
			}
		}

		public PipeInfo()
		{
		}
	}

	public class GarageElectricalRoomAuxiliary
	{
		private XmlDocument document;

		private XmlNode rootNode;

		private string defaultFilePath;

		private string userFilePath;

		/// <summary>
		/// If the user file is missing, the default file's text is written to it first. rootNode
		/// must be set before FileContainData runs, because that method reads it.
		/// </summary>
		public GarageElectricalRoomAuxiliary()
		{
			this.defaultFilePath = Path.Combine(WelviVio.LIB.Product.DataLocation, "导管综合房间关键词.xml");
			this.userFilePath = Path.Combine(WelviVio.LIB.Product.UserDataLocation, "导管综合房间关键词.xml");
			if (!File.Exists(this.userFilePath))
			{
				File.AppendAllText(this.userFilePath, File.ReadAllText(this.defaultFilePath));
			}
			this.document = new XmlDocument();
			this.document.Load(this.userFilePath);
			this.rootNode = this.document.DocumentElement;
			this.FileContainData();
		}

		/// <summary>
		/// Acts only when the user root has no children. It then copies each default child's KID,
		/// KeyName, TypeID and TypeName into a new 机房要素 element and saves. A default child that
		/// lacks one of these attributes throws on .Value.
		/// </summary>
		public void FileContainData()
		{
			if (this.rootNode.ChildNodes.Count <= 0)
			{
				XmlDocument defaultDocument = new XmlDocument();
				defaultDocument.Load(this.defaultFilePath);
				XmlNode XmlNodes = defaultDocument.DocumentElement;
				if (XmlNodes != null)
				{
					foreach (XmlNode XmlNode in XmlNodes.ChildNodes)
					{
						XmlElement XmlElement = this.document.CreateElement("机房要素");
						XmlElement.SetAttribute("KID", XmlNode.Attributes["KID"].Value);
						XmlElement.SetAttribute("KeyName", XmlNode.Attributes["KeyName"].Value);
						XmlElement.SetAttribute("TypeID", XmlNode.Attributes["TypeID"].Value);
						XmlElement.SetAttribute("TypeName", XmlNode.Attributes["TypeName"].Value);
						this.rootNode.AppendChild(XmlElement);
					}
					this.document.Save(this.userFilePath);
				}
			}
		}

		/// <summary>
		/// Builds one ElectricalRoomType per root child, in file order, from the same four
		/// attributes.
		/// </summary>
		public List<ElectricalRoomType> LoadRoomTypeData()
		{
			List<ElectricalRoomType> ElectricalRoomTypes = new List<ElectricalRoomType>();
			foreach (XmlNode node in this.rootNode.ChildNodes)
			{
				ElectricalRoomType ERT = new ElectricalRoomType()
				{
					KeyId = node.Attributes["KID"].Value,
					KeyName = node.Attributes["KeyName"].Value,
					TypeID = node.Attributes["TypeID"].Value,
					TypeName = node.Attributes["TypeName"].Value
				};
				ElectricalRoomTypes.Add(ERT);
			}
			return ElectricalRoomTypes;
		}

		/// <summary>
		/// Reloads the default file on every call and returns only its first child's values. The
		/// default root therefore needs at least one child.
		/// </summary>
		public ElectricalRoomType GetBackupRoomTypeDefaultData()
		{
			XmlDocument defaultDocument = new XmlDocument();
			defaultDocument.Load(this.defaultFilePath);
			XmlNode XmlNodes = defaultDocument.DocumentElement;
			ElectricalRoomType electricalRoomType = new ElectricalRoomType()
			{
				KeyId = XmlNodes.ChildNodes[0].Attributes["KID"].Value,
				KeyName = XmlNodes.ChildNodes[0].Attributes["KeyName"].Value,
				TypeID = XmlNodes.ChildNodes[0].Attributes["TypeID"].Value,
				TypeName = XmlNodes.ChildNodes[0].Attributes["TypeName"].Value
			};
			return electricalRoomType;
		}

		/// <summary>
		/// RemoveAll clears the root's children and attributes before one element per item is
		/// appended. Saving an empty list leaves the root empty, so the next constructor call
		/// refills it from the defaults through FileContainData.
		/// </summary>
		public void SaveSpaceKeyword(List<ElectricalRoomType> listRoomType)
		{
			this.document.DocumentElement.RemoveAll();
			foreach (ElectricalRoomType ERT in listRoomType)
			{
				XmlElement XmlElement = this.document.CreateElement("机房要素");
				XmlElement.SetAttribute("KID", ERT.KeyId);
				XmlElement.SetAttribute("KeyName", ERT.KeyName);
				XmlElement.SetAttribute("TypeID", ERT.TypeID);
				XmlElement.SetAttribute("TypeName", ERT.TypeName);
				this.rootNode.AppendChild(XmlElement);
			}
			this.document.Save(this.userFilePath);
		}
	}

	/// <summary>
	/// Seeds and loads its file the same way as the room keyword store, but it never refills an
	/// empty root.
	/// </summary>
	public class GarageLineSetAuxiliary
	{
		private XmlDocument document;

		private XmlNode rootNode;

		private string defaultFilePath;

		private string userFilePath;

		public GarageLineSetAuxiliary()
		{
			this.defaultFilePath = Path.Combine(WelviVio.LIB.Product.DataLocation, "导管综合线路设置.xml");
			this.userFilePath = Path.Combine(WelviVio.LIB.Product.UserDataLocation, "导管综合线路设置.xml");
			if (!File.Exists(this.userFilePath))
			{
				File.AppendAllText(this.userFilePath, File.ReadAllText(this.defaultFilePath));
			}
			this.document = new XmlDocument();
			this.document.Load(this.userFilePath);
			this.rootNode = this.document.DocumentElement;
		}

		/// <summary>
		/// ID and 灯的个数 are parsed outside the try, so a bad value there throws. For 最大, "0" or "-3"
		/// becomes "∞", "12.5" stays "12.5", and a missing or unparsable value also becomes "∞"
		/// through the catch.
		/// </summary>
		public List<GarageLineSetting> LoadGarageLineData()
		{
			List<GarageLineSetting> GarageLineSettings = new List<GarageLineSetting>();
			foreach (XmlNode node in this.rootNode.ChildNodes)
			{
				GarageLineSetting GLS = new GarageLineSetting()
				{
					ID = Convert.ToInt32(node.Attributes["ID"].Value),
					Min = node.Attributes["最小"].Value
				};
				try
				{
					double maxValue = Convert.ToDouble(node.Attributes["最大"].Value);
					if (maxValue <= 0)
					{
						GLS.Max = "∞";
					}
					else
					{
						GLS.Max = maxValue.ToString();
					}
				}
				catch (Exception)
				{
					GLS.Max = "∞";
				}
				int lightCount = Convert.ToInt32(node.Attributes["灯的个数"].Value);
				GLS.LightCount = lightCount;
				GarageLineSettings.Add(GLS);
			}
			return GarageLineSettings;
		}

		/// <summary>
		/// With beLayStyle true, IDs above 20 are skipped. With false, IDs below 20 are skipped. ID
		/// 20 is kept in both cases, so ID 15 appears only for true and ID 25 only for false.
		/// </summary>
		public List<GarageLineSetting> GetGarageLineInfosByLayStyle(bool beLayStyle)
		{
			List<GarageLineSetting> GarageLineSettings = new List<GarageLineSetting>();
			foreach (XmlNode node in this.rootNode.ChildNodes)
			{
				GarageLineSetting GLS = new GarageLineSetting()
				{
					ID = Convert.ToInt32(node.Attributes["ID"].Value)
				};
				// ID is read first so rows can be filtered out before their other attributes are
				// parsed.
				if (beLayStyle && GLS.ID > 20 || !beLayStyle && GLS.ID < 20)
				{
					continue;
				}
				GLS.Min = node.Attributes["最小"].Value;
				try
				{
					double maxValue = Convert.ToDouble(node.Attributes["最大"].Value);
					if (maxValue > 0)
					{
						GLS.Max = maxValue.ToString();
					}
					else
					{
						GLS.Max = "∞";
					}
				}
				catch (Exception)
				{
					GLS.Max = "∞";
				}
				int lightCount = Convert.ToInt32(node.Attributes["灯的个数"].Value);
				GLS.LightCount = lightCount;
				GarageLineSettings.Add(GLS);
			}
			return GarageLineSettings;
		}

		public void SaveGarageLine(List<GarageLineSetting> listGarageLine)
		{
			this.document.DocumentElement.RemoveAll();
			foreach (GarageLineSetting GLS in listGarageLine)
			{
				XmlElement XmlElement = this.document.CreateElement("线路灯安装设置");
				XmlElement.SetAttribute("ID", GLS.ID.ToString());
				XmlElement.SetAttribute("最小", GLS.Min.ToString());
				if (!string.IsNullOrEmpty(GLS.Max))
				{
					XmlElement.SetAttribute("最大", GLS.Max.ToString());
				}
				XmlElement.SetAttribute("灯的个数", GLS.LightCount.ToString());
				this.rootNode.AppendChild(XmlElement);
			}
			this.document.Save(this.userFilePath);
		}
	}
}
