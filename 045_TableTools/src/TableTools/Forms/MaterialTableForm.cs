/*
 * Edits one material program in a modal dialog: its name and description, which statistical
 * categories are checked, a table layout hosted from a separate embedded form, and up to four
 * type, condition and value filters. On load, the program is read from the settings file by id,
 * and the category and element-type lists are read from an XML configuration file chosen by
 * subject type. That configuration file is copied from the application root when it is missing.
 * The category list box is handed to the embedded table form, so both work on the same control.
 * Closing with OK validates the inputs and saves them through the importer, and any failed check
 * keeps the dialog open.
 */
namespace TableTools.Forms
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using WeldeRex;
    using System.Xml;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Revit.UI;
    using MaterialImport;

    public class MaterialTableForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Command data passed to every MaterialTableImporter created here and to the embedded
        /// table form.
        /// </summary>
        private ExternalCommandData m_cmdData;
        /// <summary>
        /// Embedded form placed on tabPage1; its TheTableInfos is what gets copied into the program
        /// and saved on OK.
        /// </summary>
        private MaterialTableCommonForm m_TableCommonControl;
        private DataDefine.MaterialProgramInfos._Tag_TemplateType m_TemplateType;
        /// <summary>
        /// Id used both to load and to save the program; the constructor replaces an empty id, so
        /// it is never empty after construction.
        /// </summary>
        private string m_ProgramID;
        /// <summary>
        /// Program loaded in LoadIni, or a blank one when loading fails; the Refresh methods update
        /// it in place before it is saved.
        /// </summary>
        private DataDefine.MaterialProgramInfos m_MaterialProgramInfos;
        /// <summary>
        /// Categories read from the configuration file. Entries from the statistical list get empty
        /// attribute lists, and entries from the built-in list carry attribute names; the same list
        /// is passed to the embedded form.
        /// </summary>
        private List<DataDefine.CombinationOfAttributes> m_CombinationOfAttributesList;
        /// <summary>
        /// Filter groups read from the configuration file: each group's name fills the four type
        /// combos, and its property list fills the matching condition combo.
        /// </summary>
        private List<CategoryGroup> m_ElementTypeList;
        private SubjectType m_SubjectType;
        private string m_TableSettingFile;
        /// <summary>
        /// Source name taken from the loaded table head and passed to the embedded form; stays
        /// empty when no program could be loaded.
        /// </summary>
        private string m_TableSource;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckedListBox checkedListBoxCategroy;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.ComboBox EType4Value;
        private System.Windows.Forms.ComboBox EType3Value;
        private System.Windows.Forms.ComboBox EType2Value;
        private System.Windows.Forms.ComboBox EType1Value;
        private System.Windows.Forms.ComboBox EType4Condition;
        private System.Windows.Forms.ComboBox EType4;
        private System.Windows.Forms.ComboBox EType3Condition;
        private System.Windows.Forms.ComboBox EType3;
        private System.Windows.Forms.ComboBox EType2Condition;
        private System.Windows.Forms.ComboBox EType2;
        private System.Windows.Forms.ComboBox EType1Condition;
        private System.Windows.Forms.ComboBox EType1;
        private System.Windows.Forms.Label labelType4;
        private System.Windows.Forms.Label labelType3;
        private System.Windows.Forms.Label labelType2;
        private System.Windows.Forms.Label labelType1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TextBox textBoxProjectMasterDescription;
        private System.Windows.Forms.TextBox textBoxProjectMasterName;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Button reverseButton;
        private System.Windows.Forms.Button noneButton;
        private System.Windows.Forms.Button allButton;

        /// <summary>
        /// m_TableCommonControl is only assigned in LoadIni, so reading this before the form's Load
        /// event has run dereferences null.
        /// </summary>
        public DataDefine.TableInfos TheTableInfos
        {
            get
            {
                return m_TableCommonControl.TheTableInfos;
            }
        }

        /// <summary>
        /// Fields are set before InitializeComponent, but nothing is read from the settings file
        /// until the Load event runs.
        /// </summary>
        public MaterialTableForm(ExternalCommandData cmdData, string tableSettingFile, DataDefine.MaterialProgramInfos._Tag_TemplateType templateType, SubjectType subjectType, string programId)
        {
            m_CombinationOfAttributesList = new List<DataDefine.CombinationOfAttributes>();
            m_ElementTypeList = new List<CategoryGroup>();
            m_TableSettingFile = "";
            m_TableSource = "";

            m_cmdData = cmdData;
            m_TableSettingFile = tableSettingFile;
            m_TemplateType = templateType;
            m_SubjectType = subjectType;
            m_ProgramID = programId;
            // An empty id is replaced by a new GUID string, so a program opened without an id is
            // saved under a fresh, distinct id.
            if (m_ProgramID.CompareTo("") == 0)
            {
                m_ProgramID = Guid.NewGuid().ToString();
            }
            InitializeComponent();
        }
        /// <summary>
        /// LoadIni must run first because it fills every tab. For mark-graphic subjects the filter
        /// tab is then removed from view, but its combos still exist and are still read by
        /// RefreshFilterSetting.
        /// </summary>
        private void MaterialTableForm_Load(object sender, EventArgs e)
        {
            LoadIni();
            if (m_SubjectType == SubjectType.T_MaterialMarkGraphic)
            {
                tabControl1.Controls.Remove(tabPage4);
            }
        }

        /// <summary>
        /// Only an OK result triggers validation and saving; closing with Cancel saves nothing. On
        /// failure the close is cancelled, and an empty errorInfo keeps the dialog open without
        /// showing a message.
        /// </summary>
        private void MaterialTableForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                string errorInfo = "";
                if (!RefreshSettingData(ref errorInfo))
                {
                    if (errorInfo.CompareTo("") != 0)
                    {
                        MessageBox.Show(errorInfo, ExternalInterface.TheName);
                    }
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// When the selected item is unchecked, that category's attributes are removed from every
        /// effective head cell of the loaded program's table. Checking an item removes nothing.
        /// </summary>
        private void CheckedListBoxCategroy_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckedListBox theCategory = (sender as CheckedListBox);
            if (!theCategory.GetItemChecked(theCategory.SelectedIndex))
            {
                string categoryName = theCategory.GetItemText(theCategory.SelectedItem);
                foreach (DataDefine.TableHeadCell theCell in this.m_MaterialProgramInfos.TableInfos.Head.GetEffectiveRow())
                {
                    theCell.Key.RemoveAttributesByCategory(categoryName);
                }
            }
        }
        /// <summary>
        /// Checks every category item; SetItemChecked leaves the selection unchanged.
        /// </summary>
        private void allButton_Click(object sender, EventArgs e)
        {
            for (int index = 0; index < checkedListBoxCategroy.Items.Count; index++)
            {
                checkedListBoxCategroy.SetItemChecked(index, true);
            }
        }

        private void noneButton_Click(object sender, EventArgs e)
        {
            for (int index = 0; index < checkedListBoxCategroy.Items.Count; index++)
            {
                checkedListBoxCategroy.SetItemChecked(index, false);
            }
        }

        /// <summary>
        /// Flips each item independently, e.g. checked, unchecked, checked becomes unchecked,
        /// checked, unchecked.
        /// </summary>
        private void reverseButton_Click(object sender, EventArgs e)
        {
            for (int index = 0; index < checkedListBoxCategroy.Items.Count; index++)
            {
                bool IsChecked = !checkedListBoxCategroy.GetItemChecked(index);
                checkedListBoxCategroy.SetItemChecked(index, IsChecked);
            }
        }

        /// <summary>
        /// Finds the filter group whose name equals the combo text exactly and replaces the
        /// condition choices with that group's property list. When no group matches, the previous
        /// condition choices stay.
        /// </summary>
        private void EType1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = m_ElementTypeList.FindIndex(o => o.Name.CompareTo(EType1.Text) == 0);
            if (index == -1)
            {
                return;
            }

            EType1Condition.Items.Clear();
            foreach (string info in m_ElementTypeList[index].GetCategories())
            {
                EType1Condition.Items.Add(info);
            }
        }

        /// <summary>
        /// Same as the first row's handler, for the second filter row.
        /// </summary>
        private void EType2_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = m_ElementTypeList.FindIndex(o => o.Name.CompareTo(EType2.Text) == 0);
            if (index == -1)
            {
                return;
            }

            EType2Condition.Items.Clear();
            foreach (string info in m_ElementTypeList[index].GetCategories())
            {
                EType2Condition.Items.Add(info);
            }
        }

        /// <summary>
        /// Same as the first row's handler, for the third filter row.
        /// </summary>
        private void EType3_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = m_ElementTypeList.FindIndex(o => o.Name.CompareTo(EType3.Text) == 0);
            if (index == -1)
            {
                return;
            }

            EType3Condition.Items.Clear();
            foreach (string info in m_ElementTypeList[index].GetCategories())
            {
                EType3Condition.Items.Add(info);
            }
        }

        /// <summary>
        /// Same as the first row's handler, for the fourth filter row.
        /// </summary>
        private void EType4_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = m_ElementTypeList.FindIndex(o => o.Name.CompareTo(EType4.Text) == 0);
            if (index == -1)
            {
                return;
            }

            EType4Condition.Items.Clear();
            foreach (string info in m_ElementTypeList[index].GetCategories())
            {
                EType4Condition.Items.Add(info);
            }
        }

        /// <summary>
        /// Order matters here. The program must exist, loaded or blank, before the check states are
        /// read and before the embedded form receives its TableInfos. The list box must be filled
        /// before it is handed to that form. The type combos must hold their items before the saved
        /// filter texts are applied to them.
        /// </summary>
        private void LoadIni()
        {
            MaterialTableImporter theParameterImport = new MaterialTableImporter(m_cmdData);

            // On success the loaded program, its table source name and its name and description
            // fill the form. On failure a blank program is used, so the same code paths run for a
            // new program.
            if (theParameterImport.LoadMaterialProgram(m_TableSettingFile, m_ProgramID, ref m_MaterialProgramInfos))
            {
                m_TableSource = m_MaterialProgramInfos.TableInfos.Head.TableSourceInfo.Name;
                textBoxProjectMasterName.Text = m_MaterialProgramInfos.Name;
                textBoxProjectMasterDescription.Text = m_MaterialProgramInfos.Describe;
            }
            else
            {
                m_MaterialProgramInfos = new DataDefine.MaterialProgramInfos();
                textBoxProjectMasterName.Text = "";
                textBoxProjectMasterDescription.Text = "";
            }

            if (LoadCombination())
            {
                foreach (DataDefine.CombinationOfAttributes info in m_CombinationOfAttributesList)
                {
                    // Only categories with at least one attribute are listed. This drops every
                    // statistical-list entry, because those are built with empty attribute lists.
                    if (info.AttributesName.Count >= 1)
                    {
                        // The saved check state wins when a saved category has the same name;
                        // otherwise the item starts checked. For example, with a saved list
                        // holding only "Pipe" unchecked, "Pipe" shows unchecked and "Duct" shows
                        // checked. With an empty saved list, every item is checked.
                        bool IsChecked = true;
                        if (m_MaterialProgramInfos.StatisticalCategoryList.Count > 0)
                        {
                            int NameIndex = m_MaterialProgramInfos.StatisticalCategoryList.FindIndex(o => o.m_Name.CompareTo(info.CategoryName) == 0);
                            if (NameIndex != -1)
                            {
                                IsChecked = m_MaterialProgramInfos.StatisticalCategoryList[NameIndex].m_Checked;
                            }
                        }
                        checkedListBoxCategroy.Items.Add(info.CategoryName, IsChecked);
                    }
                }
            }

            // TopLevel false is required before a Form can be added as a child control; Dock Fill
            // and no border make it fill the tab page.
            m_TableCommonControl = new MaterialTableCommonForm(m_cmdData, m_MaterialProgramInfos.TableInfos, checkedListBoxCategroy, m_CombinationOfAttributesList, m_TemplateType, m_TableSource, m_SubjectType);
            m_TableCommonControl.TopLevel = false;
            m_TableCommonControl.Dock = DockStyle.Fill;
            m_TableCommonControl.FormBorderStyle = FormBorderStyle.None;
            // Index 0 is tabPage3, the first page added to the tab control, so the dialog opens on
            // the name and description page.
            this.tabControl1.SelectedIndex = 0;
            this.tabPage1.Controls.Add(m_TableCommonControl);
            m_TableCommonControl.Show();


            if (LoadElementType())
            {
                // Only the first four saved filters map to rows; any further entries are not
                // shown, and they are dropped on the next save. Each type's Text is set before its
                // condition's Text. On a drop-down-list combo, a matching Text selects that item
                // and raises SelectedIndexChanged, which fills the condition choices that the next
                // line selects from.
                for (int index = 0; index < m_MaterialProgramInfos.FilterTypeList.Count; index++)
                {
                    DataDefine.MaterialProgramInfos.FilterType info = m_MaterialProgramInfos.FilterTypeList[index];
                    switch (index)
                    {
                        case 0:
                            EType1.Text = info.m_Type;
                            EType1Condition.Text = info.m_Condition;
                            EType1Value.Text = info.m_Value;
                            break;
                        case 1:
                            EType2.Text = info.m_Type;
                            EType2Condition.Text = info.m_Condition;
                            EType2Value.Text = info.m_Value;
                            break;
                        case 2:
                            EType3.Text = info.m_Type;
                            EType3Condition.Text = info.m_Condition;
                            EType3Value.Text = info.m_Value;
                            break;
                        case 3:
                            EType4.Text = info.m_Type;
                            EType4Condition.Text = info.m_Condition;
                            EType4Value.Text = info.m_Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks and saves in a fixed order: name, then at least one checked category, then a
        /// non-empty table head, then the filters, and only then the save. The first failure
        /// returns false with its message. Categories are written to the program before the table
        /// check, so a later failure leaves them updated in memory but unsaved.
        /// </summary>
        private bool RefreshSettingData(ref string errorInfo)
        {
            if (!RefreshBasicSetting(ref errorInfo))
            {
                return false;
            }

            List<DataDefine.MaterialProgramInfos.StatisticalCategory> theCategoryList = new List<DataDefine.MaterialProgramInfos.StatisticalCategory>();
            // Becomes true if any item is checked. For example, three items all unchecked yield
            // CheckNoSelectedCategory, and an empty list box fails the same way.
            bool IsChecked = false;
            for (int index = 0; index < checkedListBoxCategroy.Items.Count; index++)
            {
                DataDefine.MaterialProgramInfos.StatisticalCategory category = new DataDefine.MaterialProgramInfos.StatisticalCategory();
                category.m_Name = checkedListBoxCategroy.GetItemText(checkedListBoxCategroy.Items[index]);
                category.m_Checked = checkedListBoxCategroy.GetItemChecked(index);
                if (category.m_Checked)
                {
                    IsChecked = true;
                }
                theCategoryList.Add(category);
            }

            if (!IsChecked)
            {
                errorInfo = DataDefine.MaterialProgramInfos.CheckNoSelectedCategory;
                return false;
            }
            // The full list is stored, unchecked items included, so LoadIni can restore each
            // item's state on the next open.
            this.m_MaterialProgramInfos.StatisticalCategoryList = theCategoryList;
            if (this.m_TableCommonControl.TheTableInfos.Head.IsNull())
            {
                errorInfo = DataDefine.MaterialProgramInfos.CheckNoDataTable;
                return false;
            }

            this.m_MaterialProgramInfos.TableInfos = m_TableCommonControl.TheTableInfos;
            RefreshFilterSetting();

            MaterialTableImporter theParameterImport = new MaterialTableImporter(m_cmdData);
            theParameterImport.SaveMaterialProgram(m_MaterialProgramInfos, m_TableSettingFile, m_ProgramID);

            return true;
        }

        /// <summary>
        /// Passes GetProgramInfoList the subject type and whether the table head came from Excel.
        /// It then requires a non-blank name: the name is trimmed, so whitespace alone fails with
        /// CheckNoInputName. The description is stored untrimmed. The id is set so the save writes
        /// under the same program id.
        /// </summary>
        private bool RefreshBasicSetting(ref string errorInfo)
        {
            bool hasExportFromExcel = false;
            if (this.m_MaterialProgramInfos.TableInfos.Head.HeadType == DataDefine.TableHead._Tag_HeadType.HT_EXCEL)
            {
                hasExportFromExcel = true;
            }
            TableInterface.GetProgramInfoList(m_SubjectType, hasExportFromExcel, m_cmdData);

            string name = textBoxProjectMasterName.Text.Trim();
            if (name.CompareTo("") == 0)
            {
                errorInfo = DataDefine.MaterialProgramInfos.CheckNoInputName;
                return false;
            }

            this.m_MaterialProgramInfos.Name = name;
            m_MaterialProgramInfos.Describe = textBoxProjectMasterDescription.Text;
            m_MaterialProgramInfos.Id = m_ProgramID;

            return true;
        }

        /// <summary>
        /// Reads the four rows in order and keeps only those where type, condition and the trimmed
        /// value are all non-empty. Kept rows are compacted: if rows 1 and 3 are filled, they are
        /// saved as entries 0 and 1 and reappear in rows 1 and 2 on the next load.
        /// </summary>
        private void RefreshFilterSetting()
        {
            List<DataDefine.MaterialProgramInfos.FilterType> theList = new List<DataDefine.MaterialProgramInfos.FilterType>();
            string Type = EType1.Text;
            string Condition = EType1Condition.Text;
            string Value = EType1Value.Text.Trim();
            DataDefine.MaterialProgramInfos.FilterType typeInfo = new DataDefine.MaterialProgramInfos.FilterType();
            if (CheckSetting(Type, Condition, Value, ref typeInfo))
            {
                theList.Add(typeInfo);
            }

            Type = EType2.Text;
            Condition = EType2Condition.Text;
            Value = EType2Value.Text.Trim();
            DataDefine.MaterialProgramInfos.FilterType typeInfo1 = new DataDefine.MaterialProgramInfos.FilterType();
            if (CheckSetting(Type, Condition, Value, ref typeInfo1))
            {
                theList.Add(typeInfo1);
            }

            Type = EType3.Text;
            Condition = EType3Condition.Text;
            Value = EType3Value.Text.Trim();
            DataDefine.MaterialProgramInfos.FilterType typeInfo2 = new DataDefine.MaterialProgramInfos.FilterType();
            if (CheckSetting(Type, Condition, Value, ref typeInfo2))
            {
                theList.Add(typeInfo2);
            }

            Type = EType4.Text;
            Condition = EType4Condition.Text;
            Value = EType4Value.Text.Trim();
            DataDefine.MaterialProgramInfos.FilterType typeInfo3 = new DataDefine.MaterialProgramInfos.FilterType();
            if (CheckSetting(Type, Condition, Value, ref typeInfo3))
            {
                theList.Add(typeInfo3);
            }

            // Clear followed by AddRange replaces the program's existing list in place rather than
            // assigning a new one.
            this.m_MaterialProgramInfos.FilterTypeList.Clear();
            this.m_MaterialProgramInfos.FilterTypeList.AddRange(theList);
        }

        /// <summary>
        /// Fills info only when all three strings are non-empty; otherwise it leaves info untouched
        /// and returns false. The caller drops that row.
        /// </summary>
        private bool CheckSetting(string type, string condition, string value, ref DataDefine.MaterialProgramInfos.FilterType info)
        {
            if (type.CompareTo("") != 0 && condition.CompareTo("") != 0 && value.CompareTo("") != 0)
            {
                info.m_Type = type;
                info.m_Condition = condition;
                info.m_Value = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses the configuration file under the working location by subject type: mark graphic,
        /// count, or the table default. When that file is absent, the matching default is copied
        /// from the application root first. The path is returned whether or not the copy worked,
        /// and loading it later reports any problem.
        /// </summary>
        private string CopyIni_Incident()
        {
            string theFile = "";
            if (m_SubjectType == SubjectType.T_MaterialMarkGraphic)
            {
                theFile = WelviVio.LIB.Product.WorkingLocation + DataDefine.MaterialProgramInfos.MarkGraphicConfigureFile;
            }
            else if (m_SubjectType == SubjectType.T_MaterialCount)
            {
                theFile = WelviVio.LIB.Product.WorkingLocation + DataDefine.MaterialProgramInfos.CountNumberConfigureFile;
            }
            else
            {
                theFile = WelviVio.LIB.Product.WorkingLocation + DataDefine.MaterialProgramInfos.TableConfigureFile;
            }

            if (!File.Exists(theFile))
            {
                string ResourceFile = "";
                if (m_SubjectType == SubjectType.T_MaterialMarkGraphic)
                {
                    ResourceFile = Assist.AssistFunc.GetAppRootPath() + DataDefine.MaterialProgramInfos.MarkGraphicCategoryListFile;
                }
                else if (m_SubjectType == SubjectType.T_MaterialCount)
                {
                    ResourceFile = Assist.AssistFunc.GetAppRootPath() + DataDefine.MaterialProgramInfos.CountNumberCategoryListFile;
                }
                else
                {
                    ResourceFile = Assist.AssistFunc.GetAppRootPath() + DataDefine.MaterialProgramInfos.CategoryListFile;
                }

                Copy_Incident(ResourceFile, theFile);
            }
            return theFile;

        }

        /// <summary>
        /// File.Copy does not overwrite here. Any exception is swallowed, so a missing source shows
        /// up only when the caller fails to load the target file.
        /// </summary>
        private void Copy_Incident(string resourceFile, string theFile)
        {
            try
            {
                File.Copy(resourceFile, theFile);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends to m_CombinationOfAttributesList without clearing it, so it relies on running
        /// once per form. A file that fails to load shows CheckIniFileReadError with the path and
        /// returns false, and the category list then stays empty.
        /// </summary>
        private bool LoadCombination()
        {
            string ininFile = CopyIni_Incident();
            XmlDocument xml = new XmlDocument();

            try
            {
                xml.Load(ininFile);
            }
            catch (Exception info)
            {
                info.ToString();
                MessageBox.Show(DataDefine.MaterialProgramInfos.CheckIniFileReadError + ininFile, ExternalInterface.TheName);
                return false;
            }

            // Both list tags must be present, because their child nodes are read directly.
            // Statistical entries take their category name from the node text and get no
            // attributes.
            XmlNode StatisticalCategoryList = xml.SelectSingleNode(DataDefine.MaterialProgramInfos.StatisticalCategoryListTag);
            {
                foreach (XmlNode theNode in StatisticalCategoryList.ChildNodes)
                {
                    List<string> attributes = new List<string>();
                    List<string> families = new List<string>();
                    DataDefine.CombinationOfAttributes combinationOfAttributes = new DataDefine.CombinationOfAttributes(theNode.InnerText, attributes, families);
                    m_CombinationOfAttributesList.Add(combinationOfAttributes);
                }
            }
            // Each built-in entry takes its category name from an attribute and collects each
            // child's attribute-name attribute, in file order, as its attribute list.
            XmlNode BuildtinCategoryList = xml.SelectSingleNode(DataDefine.MaterialProgramInfos.BuildtinCategoryListTag);
            {
                foreach (XmlNode theNode in BuildtinCategoryList.ChildNodes)
                {
                    string CategoryName = (theNode as XmlElement).GetAttribute(DataDefine.MaterialProgramInfos.CategoryAttrib);
                    XmlNodeList categoryInfo = theNode.ChildNodes;
                    List<string> attributes = new List<string>();
                    foreach (XmlNode categoryNode in categoryInfo)
                    {
                        string AttributeName = (categoryNode as XmlElement).GetAttribute(DataDefine.MaterialProgramInfos.AttributeNameAttrib);
                        attributes.Add(AttributeName);
                    }
                    List<string> families = new List<string>();
                    DataDefine.CombinationOfAttributes combinationOfAttributes = new DataDefine.CombinationOfAttributes(CategoryName, attributes, families);
                    m_CombinationOfAttributesList.Add(combinationOfAttributes);
                }
            }


            return true;
        }

        /// <summary>
        /// Loads the same configuration file again, separately from LoadCombination. A missing
        /// group tag is allowed: the type combos stay empty and the method still returns true. Only
        /// an unreadable file shows an error and returns false.
        /// </summary>
        private bool LoadElementType()
        {
            string ininFile = CopyIni_Incident();
            XmlDocument m_xmlDocument = new XmlDocument();

            try
            {
                m_xmlDocument.Load(ininFile);
            }
            catch (Exception info)
            {
                info.ToString();
                MessageBox.Show(DataDefine.MaterialProgramInfos.CheckIniFileReadError + ininFile, ExternalInterface.TheName);
                return false;
            }

            XmlNode FamilyCategoryPropertyGroup = m_xmlDocument.SelectSingleNode(DataDefine.MaterialProgramInfos.FamilyCategoryPropertyGroupTag);
            if (FamilyCategoryPropertyGroup != null)
            {
                // Each group's name comes from its category attribute, and its properties come
                // from the text of its child nodes.
                foreach (XmlNode theNode in FamilyCategoryPropertyGroup.ChildNodes)
                {
                    string FamilyCategoryName = (theNode as XmlElement).GetAttribute(DataDefine.MaterialProgramInfos.CategoryAttrib);
                    XmlNodeList attributeInfo = theNode.ChildNodes;
                    List<string> attributes = new List<string>();
                    {
                        foreach (XmlNode attributeNode in attributeInfo)
                        {
                            string AttributeName = (attributeNode as XmlNode).InnerText;
                            attributes.Add(AttributeName);
                        }
                    }
                    CategoryGroup combinationOfAttributes = new CategoryGroup(FamilyCategoryName, attributes);
                    m_ElementTypeList.Add(combinationOfAttributes);
                }

                // Every group name is added to all four type combos, so the four filter rows offer
                // the same choices.
                foreach (var info in this.m_ElementTypeList)
                {
                    this.EType1.Items.Add(info.Name);
                    this.EType2.Items.Add(info.Name);
                    this.EType3.Items.Add(info.Name);
                    this.EType4.Items.Add(info.Name);
                }
            }


            return true;
        }

        /// <summary>
        /// Releases designer components when disposing explicitly, then lets the base form dispose
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout and wires the event handlers. OK and Cancel carry
        /// DialogResult values, so clicking either closes the form and FormClosing sees which one
        /// was used. CancelButton also maps Escape to Cancel. Type combos and condition combos are
        /// drop-down lists, while value combos accept typed text.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialTableForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.textBoxProjectMasterDescription = new System.Windows.Forms.TextBox();
            this.textBoxProjectMasterName = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.reverseButton = new System.Windows.Forms.Button();
            this.noneButton = new System.Windows.Forms.Button();
            this.allButton = new System.Windows.Forms.Button();
            this.checkedListBoxCategroy = new System.Windows.Forms.CheckedListBox();
            this.labelCategory = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.EType4Value = new System.Windows.Forms.ComboBox();
            this.EType3Value = new System.Windows.Forms.ComboBox();
            this.EType2Value = new System.Windows.Forms.ComboBox();
            this.EType1Value = new System.Windows.Forms.ComboBox();
            this.EType4Condition = new System.Windows.Forms.ComboBox();
            this.EType4 = new System.Windows.Forms.ComboBox();
            this.EType3Condition = new System.Windows.Forms.ComboBox();
            this.EType3 = new System.Windows.Forms.ComboBox();
            this.EType2Condition = new System.Windows.Forms.ComboBox();
            this.EType2 = new System.Windows.Forms.ComboBox();
            this.EType1Condition = new System.Windows.Forms.ComboBox();
            this.EType1 = new System.Windows.Forms.ComboBox();
            this.labelType4 = new System.Windows.Forms.Label();
            this.labelType3 = new System.Windows.Forms.Label();
            this.labelType2 = new System.Windows.Forms.Label();
            this.labelType1 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(604, 336);
            this.buttonOK.Name = StringResources.StringResources.DIS4yb8Uth(5812);
            this.buttonOK.Size = new System.Drawing.Size(75, 24);
            this.buttonOK.TabIndex = 22;
            this.buttonOK.Text = StringResources.StringResources.DIS4yb8Uth(1060);
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(697, 336);
            this.buttonCancel.Name = StringResources.StringResources.DIS4yb8Uth(5824);
            this.buttonCancel.Size = new System.Drawing.Size(75, 24);
            this.buttonCancel.TabIndex = 23;
            this.buttonCancel.Text = StringResources.StringResources.DIS4yb8Uth(362);
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(1, 3);
            this.tabControl1.Name = StringResources.StringResources.DIS4yb8Uth(5844);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(775, 331);
            this.tabControl1.TabIndex = 24;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.textBoxProjectMasterDescription);
            this.tabPage3.Controls.Add(this.textBoxProjectMasterName);
            this.tabPage3.Controls.Add(this.labelDescription);
            this.tabPage3.Controls.Add(this.labelName);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = StringResources.StringResources.DIS4yb8Uth(5868);
            this.tabPage3.Size = new System.Drawing.Size(767, 305);
            this.tabPage3.TabIndex = 3;
            this.tabPage3.Text = StringResources.StringResources.DIS4yb8Uth(5904);
            // 
            // textBoxProjectMasterDescription
            // 
            this.textBoxProjectMasterDescription.ImeMode = System.Windows.Forms.ImeMode.OnHalf;
            this.textBoxProjectMasterDescription.Location = new System.Drawing.Point(104, 72);
            this.textBoxProjectMasterDescription.Multiline = true;
            this.textBoxProjectMasterDescription.Name = StringResources.StringResources.DIS4yb8Uth(5916);
            this.textBoxProjectMasterDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxProjectMasterDescription.Size = new System.Drawing.Size(251, 167);
            this.textBoxProjectMasterDescription.TabIndex = 3;
            // 
            // textBoxProjectMasterName
            // 
            this.textBoxProjectMasterName.ImeMode = System.Windows.Forms.ImeMode.OnHalf;
            this.textBoxProjectMasterName.Location = new System.Drawing.Point(103, 24);
            this.textBoxProjectMasterName.Name = StringResources.StringResources.DIS4yb8Uth(5940);
            this.textBoxProjectMasterName.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textBoxProjectMasterName.Size = new System.Drawing.Size(252, 21);
            this.textBoxProjectMasterName.TabIndex = 2;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(36, 69);
            this.labelDescription.Name = StringResources.StringResources.DIS4yb8Uth(2916);
            this.labelDescription.Size = new System.Drawing.Size(41, 12);
            this.labelDescription.TabIndex = 1;
            this.labelDescription.Text = StringResources.StringResources.DIS4yb8Uth(5970);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(36, 27);
            this.labelName.Name = StringResources.StringResources.DIS4yb8Uth(2892);
            this.labelName.Size = new System.Drawing.Size(65, 12);
            this.labelName.TabIndex = 0;
            this.labelName.Text = StringResources.StringResources.DIS4yb8Uth(5980);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.reverseButton);
            this.tabPage2.Controls.Add(this.noneButton);
            this.tabPage2.Controls.Add(this.allButton);
            this.tabPage2.Controls.Add(this.checkedListBoxCategroy);
            this.tabPage2.Controls.Add(this.labelCategory);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = StringResources.StringResources.DIS4yb8Uth(5994);
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(767, 305);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = StringResources.StringResources.DIS4yb8Uth(6050);
            // 
            // reverseButton
            // 
            this.reverseButton.Location = new System.Drawing.Point(490, 113);
            this.reverseButton.Name = StringResources.StringResources.DIS4yb8Uth(6062);
            this.reverseButton.Size = new System.Drawing.Size(75, 23);
            this.reverseButton.TabIndex = 4;
            this.reverseButton.Text = StringResources.StringResources.DIS4yb8Uth(6102);
            this.reverseButton.UseVisualStyleBackColor = true;
            this.reverseButton.Click += new System.EventHandler(this.reverseButton_Click);
            // 
            // noneButton
            // 
            this.noneButton.Location = new System.Drawing.Point(490, 78);
            this.noneButton.Name = StringResources.StringResources.DIS4yb8Uth(6114);
            this.noneButton.Size = new System.Drawing.Size(75, 23);
            this.noneButton.TabIndex = 3;
            this.noneButton.Text = StringResources.StringResources.DIS4yb8Uth(6150);
            this.noneButton.UseVisualStyleBackColor = true;
            this.noneButton.Click += new System.EventHandler(this.noneButton_Click);
            // 
            // allButton
            // 
            this.allButton.Location = new System.Drawing.Point(490, 43);
            this.allButton.Name = StringResources.StringResources.DIS4yb8Uth(6160);
            this.allButton.Size = new System.Drawing.Size(75, 23);
            this.allButton.TabIndex = 2;
            this.allButton.Text = StringResources.StringResources.DIS4yb8Uth(6194);
            this.allButton.UseVisualStyleBackColor = true;
            this.allButton.Click += new System.EventHandler(this.allButton_Click);
            // 
            // checkedListBoxCategroy
            // 
            this.checkedListBoxCategroy.CheckOnClick = true;
            this.checkedListBoxCategroy.FormattingEnabled = true;
            this.checkedListBoxCategroy.Location = new System.Drawing.Point(31, 43);
            this.checkedListBoxCategroy.Name = StringResources.StringResources.DIS4yb8Uth(6206);
            this.checkedListBoxCategroy.Size = new System.Drawing.Size(445, 244);
            this.checkedListBoxCategroy.TabIndex = 1;
            this.checkedListBoxCategroy.SelectedIndexChanged += new System.EventHandler(this.CheckedListBoxCategroy_SelectedIndexChanged);
            // 
            // labelCategory
            // 
            this.labelCategory.AutoSize = true;
            this.labelCategory.Location = new System.Drawing.Point(28, 23);
            this.labelCategory.Name = StringResources.StringResources.DIS4yb8Uth(2868);
            this.labelCategory.Size = new System.Drawing.Size(65, 12);
            this.labelCategory.TabIndex = 0;
            this.labelCategory.Text = StringResources.StringResources.DIS4yb8Uth(6244);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = StringResources.StringResources.DIS4yb8Uth(6258);
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(767, 305);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = StringResources.StringResources.DIS4yb8Uth(6298);
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.EType4Value);
            this.tabPage4.Controls.Add(this.EType3Value);
            this.tabPage4.Controls.Add(this.EType2Value);
            this.tabPage4.Controls.Add(this.EType1Value);
            this.tabPage4.Controls.Add(this.EType4Condition);
            this.tabPage4.Controls.Add(this.EType4);
            this.tabPage4.Controls.Add(this.EType3Condition);
            this.tabPage4.Controls.Add(this.EType3);
            this.tabPage4.Controls.Add(this.EType2Condition);
            this.tabPage4.Controls.Add(this.EType2);
            this.tabPage4.Controls.Add(this.EType1Condition);
            this.tabPage4.Controls.Add(this.EType1);
            this.tabPage4.Controls.Add(this.labelType4);
            this.tabPage4.Controls.Add(this.labelType3);
            this.tabPage4.Controls.Add(this.labelType2);
            this.tabPage4.Controls.Add(this.labelType1);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = StringResources.StringResources.DIS4yb8Uth(6310);
            this.tabPage4.Size = new System.Drawing.Size(767, 305);
            this.tabPage4.TabIndex = 2;
            this.tabPage4.Text = StringResources.StringResources.DIS4yb8Uth(6340);
            // 
            // EType4Value
            // 
            this.EType4Value.FormattingEnabled = true;
            this.EType4Value.ImeMode = System.Windows.Forms.ImeMode.OnHalf;
            this.EType4Value.Location = new System.Drawing.Point(114, 249);
            this.EType4Value.Name = StringResources.StringResources.DIS4yb8Uth(6352);
            this.EType4Value.Size = new System.Drawing.Size(220, 20);
            this.EType4Value.TabIndex = 15;
            // 
            // EType3Value
            // 
            this.EType3Value.FormattingEnabled = true;
            this.EType3Value.ImeMode = System.Windows.Forms.ImeMode.OnHalf;
            this.EType3Value.Location = new System.Drawing.Point(115, 182);
            this.EType3Value.Name = StringResources.StringResources.DIS4yb8Uth(6392);
            this.EType3Value.Size = new System.Drawing.Size(220, 20);
            this.EType3Value.TabIndex = 14;
            // 
            // EType2Value
            // 
            this.EType2Value.FormattingEnabled = true;
            this.EType2Value.ImeMode = System.Windows.Forms.ImeMode.OnHalf;
            this.EType2Value.Location = new System.Drawing.Point(114, 114);
            this.EType2Value.Name = StringResources.StringResources.DIS4yb8Uth(6432);
            this.EType2Value.Size = new System.Drawing.Size(220, 20);
            this.EType2Value.TabIndex = 13;
            // 
            // EType1Value
            // 
            this.EType1Value.FormattingEnabled = true;
            this.EType1Value.ImeMode = System.Windows.Forms.ImeMode.OnHalf;
            this.EType1Value.Location = new System.Drawing.Point(115, 51);
            this.EType1Value.Name = StringResources.StringResources.DIS4yb8Uth(6472);
            this.EType1Value.Size = new System.Drawing.Size(220, 20);
            this.EType1Value.TabIndex = 12;
            // 
            // EType4Condition
            // 
            this.EType4Condition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EType4Condition.FormattingEnabled = true;
            this.EType4Condition.Location = new System.Drawing.Point(270, 214);
            this.EType4Condition.Name = StringResources.StringResources.DIS4yb8Uth(6512);
            this.EType4Condition.Size = new System.Drawing.Size(121, 20);
            this.EType4Condition.TabIndex = 11;
            // 
            // EType4
            // 
            this.EType4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EType4.FormattingEnabled = true;
            this.EType4.Location = new System.Drawing.Point(114, 214);
            this.EType4.Name = StringResources.StringResources.DIS4yb8Uth(6560);
            this.EType4.Size = new System.Drawing.Size(121, 20);
            this.EType4.TabIndex = 10;
            this.EType4.SelectedIndexChanged += new System.EventHandler(this.EType4_SelectedIndexChanged);
            // 
            // EType3Condition
            // 
            this.EType3Condition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EType3Condition.FormattingEnabled = true;
            this.EType3Condition.Location = new System.Drawing.Point(270, 149);
            this.EType3Condition.Name = StringResources.StringResources.DIS4yb8Uth(6598);
            this.EType3Condition.Size = new System.Drawing.Size(121, 20);
            this.EType3Condition.TabIndex = 9;
            // 
            // EType3
            // 
            this.EType3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EType3.FormattingEnabled = true;
            this.EType3.Location = new System.Drawing.Point(114, 149);
            this.EType3.Name = StringResources.StringResources.DIS4yb8Uth(6646);
            this.EType3.Size = new System.Drawing.Size(121, 20);
            this.EType3.TabIndex = 8;
            this.EType3.SelectedIndexChanged += new System.EventHandler(this.EType3_SelectedIndexChanged);
            // 
            // EType2Condition
            // 
            this.EType2Condition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EType2Condition.FormattingEnabled = true;
            this.EType2Condition.Location = new System.Drawing.Point(270, 83);
            this.EType2Condition.Name = StringResources.StringResources.DIS4yb8Uth(6684);
            this.EType2Condition.Size = new System.Drawing.Size(121, 20);
            this.EType2Condition.TabIndex = 7;
            // 
            // EType2
            // 
            this.EType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EType2.FormattingEnabled = true;
            this.EType2.Location = new System.Drawing.Point(114, 83);
            this.EType2.Name = StringResources.StringResources.DIS4yb8Uth(6732);
            this.EType2.Size = new System.Drawing.Size(121, 20);
            this.EType2.TabIndex = 6;
            this.EType2.SelectedIndexChanged += new System.EventHandler(this.EType2_SelectedIndexChanged);
            // 
            // EType1Condition
            // 
            this.EType1Condition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EType1Condition.FormattingEnabled = true;
            this.EType1Condition.Location = new System.Drawing.Point(270, 19);
            this.EType1Condition.Name = StringResources.StringResources.DIS4yb8Uth(6770);
            this.EType1Condition.Size = new System.Drawing.Size(121, 20);
            this.EType1Condition.TabIndex = 5;
            // 
            // EType1
            // 
            this.EType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EType1.FormattingEnabled = true;
            this.EType1.Location = new System.Drawing.Point(114, 19);
            this.EType1.Name = StringResources.StringResources.DIS4yb8Uth(6818);
            this.EType1.Size = new System.Drawing.Size(121, 20);
            this.EType1.TabIndex = 4;
            this.EType1.SelectedIndexChanged += new System.EventHandler(this.EType1_SelectedIndexChanged);
            // 
            // labelType4
            // 
            this.labelType4.AutoSize = true;
            this.labelType4.Location = new System.Drawing.Point(31, 217);
            this.labelType4.Name = StringResources.StringResources.DIS4yb8Uth(2530);
            this.labelType4.Size = new System.Drawing.Size(29, 12);
            this.labelType4.TabIndex = 3;
            this.labelType4.Text = StringResources.StringResources.DIS4yb8Uth(6856);
            // 
            // labelType3
            // 
            this.labelType3.AutoSize = true;
            this.labelType3.Location = new System.Drawing.Point(31, 152);
            this.labelType3.Name = StringResources.StringResources.DIS4yb8Uth(4586);
            this.labelType3.Size = new System.Drawing.Size(29, 12);
            this.labelType3.TabIndex = 2;
            this.labelType3.Text = StringResources.StringResources.DIS4yb8Uth(6856);
            // 
            // labelType2
            // 
            this.labelType2.AutoSize = true;
            this.labelType2.Location = new System.Drawing.Point(31, 87);
            this.labelType2.Name = StringResources.StringResources.DIS4yb8Uth(4048);
            this.labelType2.Size = new System.Drawing.Size(29, 12);
            this.labelType2.TabIndex = 1;
            this.labelType2.Text = StringResources.StringResources.DIS4yb8Uth(6856);
            // 
            // labelType1
            // 
            this.labelType1.AutoSize = true;
            this.labelType1.Location = new System.Drawing.Point(31, 22);
            this.labelType1.Name = StringResources.StringResources.DIS4yb8Uth(3012);
            this.labelType1.Size = new System.Drawing.Size(65, 12);
            this.labelType1.TabIndex = 0;
            this.labelType1.Text = StringResources.StringResources.DIS4yb8Uth(6864);
            // 
            // MaterialTableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(779, 370);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.StringResources.DIS4yb8Uth(2044))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.StringResources.DIS4yb8Uth(6878);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.StringResources.DIS4yb8Uth(4932);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MaterialTableForm_FormClosing);
            this.Load += new System.EventHandler(this.MaterialTableForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Pairs a filter group name with its property names. The constructors copy the given list
        /// into a list the group owns, but GetCategories returns that internal list itself, so
        /// changes made through it show up in the group.
        /// </summary>
        private class CategoryGroup
        {
            private string m_Name;
            private List<string> m_PropertyList;

            public string Name
            {
                get { return m_Name; }
            }

            public List<string> GetCategories()
            {
                return m_PropertyList;
            }

            /// <summary>
            /// Duplicates another group's name and copies its property list, so the two groups do
            /// not share a list.
            /// </summary>
            public CategoryGroup(CategoryGroup one)
            {
                m_Name = "";
                m_PropertyList = new List<string>();
                this.m_Name = one.m_Name;
                this.m_PropertyList.Clear();
                this.m_PropertyList.AddRange(one.m_PropertyList);
            }

            public CategoryGroup(string name, List<string> attributeslist)
            {
                m_Name = "";
                m_PropertyList = new List<string>();
                this.m_Name = name;
                this.m_PropertyList.Clear();
                this.m_PropertyList.AddRange(attributeslist);
            }
        }
    }
}
