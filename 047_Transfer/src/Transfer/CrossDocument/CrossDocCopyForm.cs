/*
 * Lets the user pick a source Revit document for a cross-document copy, either a standard-room
 * entry from a tree read from a SQLite database or a .rvt file listed in a combo box. It then
 * shows a preview view and a checklist of that document's type names, along with a rotation angle
 * and a mirror flag. Tree leaves and combo entries map by index onto parallel lists whose Document
 * slots stay null until GetCurrentSourceDocument opens and caches them. Loading restores the last
 * choices from a text file in the temp folder. Closing writes the choices back, hands the checked
 * type names to the ElementSelector unless cancelled, and closes the documents still held in its
 * lists.
 */
using System;
using System.IO;
using System.Windows;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;

using LevelDatabase;

using Assist;
using Transfer.Utils;

using PrisaLin;

namespace Transfer.CrossDocument
{
    public class CrossDocCopyForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Index i matches DocumentList[i] and comboBox item i; the combo holds one extra last
        /// entry that opens a file dialog instead of naming a document.
        /// </summary>
        private List<string> DocumentPathNameList; //用于记录跨文档选项中的文档及相应文件名
        /// <summary>
        /// Opened documents for DocumentPathNameList, null until GetCurrentSourceDocument opens
        /// that entry.
        /// </summary>
        private List<Document> DocumentList;
        /// <summary>
        /// One standard-room record per tagged tree leaf, in the depth-first order ExpanTreeNode
        /// visits them; DocumentList2, NameList and NodePosList use the same indexes.
        /// </summary>
        private List<DbStandardRoom> RoomList;

        /// <summary>
        /// Opened standard-room documents, null until that leaf is first selected.
        /// </summary>
        private List<Document> DocumentList2;
        /// <summary>
        /// Holds each room's display name, replaced by the document's PathName once it is opened;
        /// GetSourceFileName returns it.
        /// </summary>
        private List<string> NameList;
        /// <summary>
        /// Dotted position key of each room leaf, such as "1.2.3", searched by GetNumber to map the
        /// selected node to an index.
        /// </summary>
        private List<string> NodePosList;

        UIApplication mUiApp = null;

        /// <summary>
        /// Set by the angle button and cleared by OK; read through SettingAngle.
        /// </summary>
        private bool bAngle = false;

        /// <summary>
        /// Supplies the type names of a source document and receives the checked ones when the
        /// dialog closes with any result but Cancel.
        /// </summary>
        private ElementSelector mE;

        private System.ComponentModel.IContainer components = null;
        private Assist.HYComboBox comboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_Angle;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label_Degree;
        private System.Windows.Forms.Button but_previewe;
        private System.Windows.Forms.CheckBox check_Mirror;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.RadioButton radioButton_room;
        private System.Windows.Forms.RadioButton radioButton_project;
        private System.Windows.Forms.GroupBox groupBox_Source;
        private System.Windows.Forms.GroupBox groupBox_Types;
        private System.Windows.Forms.Button button_Invert;
        private System.Windows.Forms.Button button_NoSelect;
        private System.Windows.Forms.Button cmd_Select;
        private System.Windows.Forms.CheckedListBox listBox;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.Integration.ElementHost panel;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label label_Preview;
        private System.Windows.Forms.Button btn_Delect;

        /// <summary>
        /// Only creates empty lists; nothing is loaded until the Load event runs LoadData. The
        /// angle button is hidden, so the dialog is normally closed with OK or Cancel.
        /// </summary>
        public CrossDocCopyForm(UIApplication uiApplication, ElementSelector elementSelector)
        {
            DocumentPathNameList = new List<string>();
            DocumentList = new List<Document>();
            RoomList = new List<DbStandardRoom>();

            DocumentList2 = new List<Document>();
            NameList = new List<string>();
            NodePosList = new List<string>();

            InitializeComponent();

            mUiApp = uiApplication;
            mE = elementSelector;

            but_previewe.Visible = false;
        }

        public bool SettingAngle
        {
            get { return bAngle; }
        }

        /// <summary>
        /// Converts the whole-degree text to radians, e.g. "90" gives 90/180·π ≈ 1.5708; the setter
        /// goes the other way and rounds to whole degrees, so π/4 shows as "45". The getter throws
        /// if the text is not an integer.
        /// </summary>
        public double Angle
        {
            get {
                return (Convert.ToInt32(textBox1.Text) *1.0/180.0) * Math.PI;
            }
            set {
                double dAngle = (value * 180) / Math.PI;
                textBox1.Text = dAngle.ToString("0");
            }
        }

        public bool Mirror {
            get {
                return check_Mirror.Checked;
            }
        }

        //获取源文件名
        public string GetSourceFileName()
        {
            string strFileName;
            
            // In room mode the NameList entry is the opened document's path, or the room name if
            // it was never opened. A -1 from GetNumber would make the lookup throw, so this needs
            // a validated selection such as FormClosing requires before accepting.
            if (radioButton_room.Checked)
            {
                int roomIndex = GetNumber();
                strFileName = NameList[roomIndex];
            }
            else {
                strFileName = DocumentPathNameList[comboBox.SelectedIndex];
            }
            return strFileName;
    
        }

        //显示源文档中的族类型
        private void ShowAllTypes(Document doc)
        {
            listBox.Focus();
            listBox.Items.Clear();
            if (doc == null)
            {
                return;
            }
            // Every name is added checked, so by default all types are selected; item i is the
            // i-th name because the list was just cleared.
            List<string> names = mE.GetAllTypeNames(doc);
            for (int i = 0; i < names.Count; i++)
            {
                string name = names[i];
                listBox.Items.Add(name);
                listBox.SetItemChecked(i, true);
            }
        }

        //改变源文档
        private void SelectedIndexChanged(Object sender, System.EventArgs e)
        {
            // The last combo item is the "open other" entry, not a document, so choosing it opens
            // a file dialog instead of a preview.
            if (comboBox.SelectedIndex == comboBox.Items.Count - 1)
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = "rvt";
                dlg.Filter = "Revit族文件(*.rvt)|*.rvt";

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The active document and any path already listed are rejected; the combo then
                    // stays on the "open other" entry, which FormClosing refuses.
                    if (dlg.FileName.CompareTo(mUiApp.ActiveUIDocument.Document.PathName) == 0) {
                        System.Windows.Forms.MessageBox.Show("不能选择当前使用的文档。", "注意");
                        return;
                    }
                    if (DocumentPathNameList.FindIndex(name => name.CompareTo(dlg.FileName) == 0) != -1) {
                        System.Windows.Forms.MessageBox.Show("该文档已打开。", "注意");
                        return;
                    }

                    Document doc = null;
                    try
                    {
                        doc = mUiApp.Application.OpenDocumentFile(dlg.FileName);
                    }
                    catch (Exception e1) {
                        System.Windows.Forms.MessageBox.Show("该文档已损坏或是无效的文档。", "注意");
                        return;
                    }
                    
                    if (doc != null)
                    {
                        // The path goes to the front of both lists and the combo together so their
                        // indexes stay aligned; setting index 0 raises this handler again, which
                        // takes the else branch and shows the preview and types.
                        DocumentPathNameList.Insert(0, doc.PathName);
                        DocumentList.Insert(0, doc);

                        comboBox.Items.Insert(0, doc.PathName);
                        comboBox.SelectedIndex = 0;
                    }

                }
                else {
                    // Clearing the selection re-raises the event; in project mode index -1 yields
                    // no document and the handler stops.
                    comboBox.SelectedIndex = -1;
                }
            }
            else {
                // For a real entry the document is opened if needed, then preview and types are
                // refreshed; nothing changes when opening fails.
                Document doc = GetCurrentSourceDocument();
                if (doc == null) {
                    return;
                }
                UpdateViewControl(doc);
                ShowAllTypes(doc);
            }
        }

        //获取相应选项的源文档
        private Document GetCurrentSourceDocument()
        {
            Document doc = null;
            // Documents are opened lazily and cached in their slot, so returning to an entry
            // reuses it; a failed open leaves the slot null and returns null, so the next
            // selection tries again.
            if (radioButton_room.Checked)
            {
                // -1 means a folder, a leaf without a room record, or no selection.
                int roomIndex = GetNumber();
                if (-1 == roomIndex)
                {
                    return null;
                }
                doc = DocumentList2[roomIndex];
                if (doc == null)
                {
                    try
                    {
                        DbStandardRoom root = RoomList[roomIndex];
                        doc = root.Open(mUiApp.Application);
                        DocumentList2[roomIndex] = doc;
                        // From here on GetSourceFileName reports the file path instead of the room
                        // name.
                        NameList[roomIndex] = doc.PathName;
                    }
                    catch (Exception e1) {
                        return null;
                    }
                }

                return doc;

            }
            else {
                if (comboBox.SelectedIndex == -1) {
                    return null;
                }
                // The combo index equals the list index because the extra entry is last.
                doc = DocumentList[comboBox.SelectedIndex];
                if (doc == null) {
                    try
                    {
                        doc = mUiApp.Application.OpenDocumentFile(DocumentPathNameList[comboBox.SelectedIndex]);
                        DocumentList[comboBox.SelectedIndex] = doc;
                    }
                    catch (Exception e1) {
                        return null;
                    }
                    
                } 
            }
            return doc;
            
        }

        //加载标准房间树
        private void LoadClassTree(bool isCorp)
        {
            // Any exception from the database or tree building is swallowed, leaving the tree
            // empty or partly filled without a message.
            try
            {
                // ExpanTreeNode rebuilds the four parallel room lists from scratch, so they are
                // emptied first.
                DocumentList2.Clear();
                NameList.Clear();
                RoomList.Clear();
                NodePosList.Clear();
                string strRevitVer = mUiApp.Application.VersionNumber;
                // The room tree comes from a SQLite file under \Conf\ in a folder named after the
                // running Revit version number.
                System.Windows.Forms.TreeView root = StandardRoomCategory.GetTree((RelationDatabase)RelationDatabase.GetSqliteDB("\\Conf\\" + strRevitVer + "\\standard-room.db", strRevitVer));

                treeView1.Nodes.Clear();
                foreach (TreeNode item in root.Nodes)
                {
                    // Nodes are cloned because a TreeNode already in one TreeView cannot be added
                    // to another; ExpanTreeNode then indexes each clone's leaves.
                    TreeNode n = item.Clone() as TreeNode;
                    treeView1.Nodes.Add(n);
                    ExpanTreeNode(n);
                }

                this.treeView1.ExpandAll();

                //选中第一个叶子节点
                if (treeView1.GetNodeCount(true) > 0)
                {
                    TreeNode tn = null;
                    // Selecting the first leaf raises AfterSelect, which opens and previews its
                    // document when room mode is active.
                    this.SetFirstChildNode(treeView1.Nodes[0], ref tn);
                    if (tn != null)
                    {
                        treeView1.SelectedNode = tn;
                    }
                    
                }
            }
            catch (Exception e)
            {
            }
        }

        //加载族文档
        private void LoadFamilyTree(bool InitTbl)
        {

            // Rebuilds the combo from DocumentPathNameList with a null document slot per path,
            // then appends the "open other" entry last.
            comboBox.Items.Clear();

            DocumentList.Clear();
            foreach (string strPathName in DocumentPathNameList)
            {
                Document doc = null;
                DocumentList.Add(doc);
                comboBox.Items.Add(strPathName);
            }

            comboBox.Items.Add("打开其他族文档");


            // Selecting index 0 raises SelectedIndexChanged and opens the first file. It is
            // skipped when only the "open other" entry exists, since selecting it would pop up the
            // file dialog.
            if (InitTbl && comboBox.Items.Count > 1)
            {
                comboBox.SelectedIndex = 0;
            }
        }


        //关闭已打开的族文档
        private void CloseDocument()
        {
            // Close(false) closes without saving. Slots never opened hold null, and the per-item
            // catch lets the loop go on past them and past any document that fails to close.
            foreach (Document doc in DocumentList)
            {
                try
                {
                    doc.Close(false);
                }
                catch (Exception e) {
                }
            }
            
            foreach (Document doc in this.DocumentList2)
            {
                try
                {
                    doc.Close(false);
                }
                catch (Exception e) {
                }
            }
        }

        //预览
        private void UpdateViewControl(Document doc)
        {
            // Any previous preview control is disposed before a new one is hosted or the panel is
            // cleared.
            PreviewControl ctl = panel.Child as PreviewControl;
            if (doc == null)
            {
                if (ctl != null)
                {
                    ctl.Dispose();
                    ctl = null;
                    panel.Child = null;
                }
                return;
            }

            // Retrieve a view to be the primary view for the PreviewControl.  
            FilteredElementCollector viewCollector = new FilteredElementCollector(doc);
            // Only views with CanBePrinted are candidates; allViews is a lazy query, so each of
            // the two loops below runs it again.
            viewCollector.OfClass(typeof(Autodesk.Revit.DB.View));

            // Convert the view collector to a view enumerator
            IEnumerable<Autodesk.Revit.DB.View> allViews = viewCollector.Cast<Element>().Where(e => (e as Autodesk.Revit.DB.View).CanBePrinted).Select(e => e as Autodesk.Revit.DB.View);

            // Define a preview view; start by using the first 3D view
            Autodesk.Revit.DB.View previewView = null;
            foreach (Autodesk.Revit.DB.View v in allViews)
            {
                if (v.ViewType == Autodesk.Revit.DB.ViewType.ThreeD)
                {
                    previewView = v;
                    break;
                }
            }

            // If no 3D view was available, use the first floor plan view
            if (previewView == null)
            {
                foreach (Autodesk.Revit.DB.View v in allViews)
                {
                    if (v.ViewType == Autodesk.Revit.DB.ViewType.FloorPlan)
                    {
                        previewView = v;
                        break;
                    }
                }
            }

            // If no good primary view was found, just set the preview control to show no view
            if (previewView == null)
            {
                if (ctl != null)
                {
                    ctl.Dispose();
                    ctl = null;
                    panel.Child = null;
                }
                return;
            }

            // Otherwise, instantiate a preview control to be hosted in the dialog
            if (ctl != null)
            {
                ctl.Dispose();
                panel.Child = null;
            }
            
            try
            {
                // A Revit ArgumentException here only shows a message, and the panel stays empty.
                panel.Child = new PreviewControl(doc, previewView.Id);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException excep)
            {
                excep.ToString();
                System.Windows.Forms.MessageBox.Show("生成预览图失败。");
            }

        }

        //保存数据
        public void SaveData()
        {
            // Writes one value per line: room-mode flag, path count, the paths, combo index, angle
            // text, mirror flag. LoadData reads them in the same order, so both must change
            // together. FileMode.Create overwrites the previous file.
            string SaveFilePath = Path.GetTempPath() + "copySave.txt";

            FileStream SaveFileStream = new FileStream(SaveFilePath, FileMode.Create);
            StreamWriter SaveFileWriter = new StreamWriter(SaveFileStream);

            SaveFileWriter.WriteLine(radioButton_room.Checked);
            

            SaveFileWriter.WriteLine(DocumentPathNameList.Count);

            foreach (string strFileName in DocumentPathNameList)
            {
                SaveFileWriter.WriteLine(strFileName);
            }

            SaveFileWriter.WriteLine(comboBox.SelectedIndex);
            SaveFileWriter.WriteLine(textBox1.Text);
            SaveFileWriter.WriteLine(check_Mirror.Checked);

            SaveFileWriter.Flush();
            SaveFileWriter.Close();

            SaveFileStream.Close();
        }

        //读取数据
        private void LoadData()
        {
            // Every list and the combo are emptied, so state comes only from the saved file or the
            // defaults.
            DocumentList.Clear();
            DocumentPathNameList.Clear();

            DocumentList2.Clear();
            NameList.Clear();

            RoomList.Clear();
            NodePosList.Clear();

            comboBox.Items.Clear();

            string SaveFilePath = Path.GetTempPath() + "copySave.txt";
            // Without a saved file the dialog starts in room mode with no listed paths and no
            // combo selection.
            if (!File.Exists(SaveFilePath))
            {
                SetStandardRoomSelect(true);
                LoadClassTree(true);

                LoadFamilyTree(false);
                return;
            }


            FileStream SaveFileStream = new FileStream(SaveFilePath, FileMode.Open);
            StreamReader SaveFileReader = new StreamReader(SaveFileStream);

            SaveFileReader.BaseStream.Seek(0, SeekOrigin.Begin);

            // ReadLine returns null past the end of a short file, which Convert turns into false
            // or 0.
            bool isCorp = Convert.ToBoolean(SaveFileReader.ReadLine());
            SetStandardRoomSelect(isCorp);

            LoadClassTree(radioButton_room.Checked);
            DocumentPathNameList.Clear();

            int fileCount = Convert.ToInt32(SaveFileReader.ReadLine());
            for (int i = 0; i < fileCount; i++)
            {
                string strFileName = SaveFileReader.ReadLine();
                // Paths whose files no longer exist are dropped, so the saved combo index may now
                // point at a different entry.
                if (File.Exists(strFileName))
                {
                    DocumentPathNameList.Add(strFileName);
                }
            }
            LoadFamilyTree(radioButton_project.Checked);
            int selectedIdex = Convert.ToInt32( SaveFileReader.ReadLine());
            // The saved index is restored only in project mode; an index beyond the rebuilt combo
            // falls back to the first entry when one exists.
            if (!radioButton_room.Checked)
            {
                if (selectedIdex < comboBox.Items.Count)
                {
                    comboBox.SelectedIndex = selectedIdex;
                }
                else {
                    if (comboBox.Items.Count > 1)
                    {
                        comboBox.SelectedIndex = 0;
                    }
                }
            }
            // Set directly, so textBox1_Validating does not check this text.
            textBox1.Text = SaveFileReader.ReadLine();

            check_Mirror.Checked = Convert.ToBoolean(SaveFileReader.ReadLine());

            SaveFileReader.Close();
            SaveFileStream.Close();
        }

        //窗口加载
        private void CrossDocCopyForm_Load(object sender, System.EventArgs e)
        {
            LoadData();
            // The tooltip appears after 500 ms and stays for 3000 ms.
            System.Windows.Forms.ToolTip tooltips = new System.Windows.Forms.ToolTip();
            tooltips.InitialDelay = 500;
            tooltips.AutoPopDelay = 3000;
            tooltips.ReshowDelay = 50;
            tooltips.ShowAlways = true;
            tooltips.SetToolTip(btn_Delect, "删除当前源文档类型");


        }

        //关闭窗口
        private void CrossDocCopyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A Cancel result, which Esc also gives through CancelButton, closes the opened
            // documents and saves the settings without checking the selection.
            if (this.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                CloseDocument();
                this.SaveData();
                return;
            }

            // Any other result needs a usable source; in room mode the selected node must be a
            // leaf with a room record.
            if (radioButton_room.Checked && GetNumber() == -1)
            {
                System.Windows.Forms.MessageBox.Show("选择的标准构件为空，请重新选择。", "注意");
                e.Cancel = true;
                return;
            }

            // No real document is chosen when nothing is selected or the "open other" entry is selected.
            if (!radioButton_room.Checked && (comboBox.SelectedIndex < 0 || comboBox.SelectedIndex >= comboBox.Items.Count - 1))
            {

                System.Windows.Forms.MessageBox.Show("选择的标准构件为空，请重新选择。", "注意");
                e.Cancel = true;
                return;
            }

            // The checked names are handed over and the settings saved before the source documents
            // are closed.
            mE.CheckedCategoryNames = GetCheckedTypeNames();

            this.SaveData();

            CloseDocument();
        }

        
        //获取选中的族类型
        private List<string> GetCheckedTypeNames() {
            List<string> Nameslist = new List<string>();
            for (int i = 0; i < listBox.Items.Count; ++i)
            {
                if (listBox.GetItemChecked(i))
                {
                    Nameslist.Add(listBox.GetItemText(listBox.Items[i]));
                }
            }
            return Nameslist;
        }


        //确定 角度
        private void OnAngle(object sender, System.EventArgs e)
        {
            bAngle = true;
        }

        //取消 角度
        private void Anjle_back(object sender, System.EventArgs e)
        {
            // The angle button and OK both carry DialogResult OK, so this flag records which of
            // them closed the dialog.
            bAngle = false;
        }

        //验证角度
        private void textBox1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Magnitudes over 360 are rejected, so -360 through 360 pass. Non-integer text
                // raises FormatException and gets the same message. Setting e.Cancel keeps focus
                // in the box.
                if (Geometry.GreaterThan( Math.Abs(int.Parse(textBox1.Text)), 360))
                {
                    System.Windows.Forms.MessageBox.Show("角度输入大于360度，请重新输入", "注意");
                    e.Cancel = true;
                    return;
                }
            }
            catch (FormatException ex1)
            {
                System.Windows.Forms.MessageBox.Show("角度输入大于360度，请重新输入", "注意");
                e.Cancel = true;
            }
        }

        //设置视图
        private void RadioButton_project_CheckedChanged(Object sender, System.EventArgs e)
        {

            Document doc = null;
            // Only the room radio is wired to this handler. It fires both when that radio becomes
            // checked and when it is unchecked, so one handler serves both modes.
            if (radioButton_room.Checked)
            {

                comboBox.Enabled = false;
                this.treeView1.Enabled = true;

                if (treeView1.GetNodeCount(true) > 0)
                {
                    TreeNode tn = null;
                    // Setting SelectedNode to the node already selected raises no AfterSelect, so
                    // the preview and types are refreshed explicitly below; a repeated refresh
                    // reuses the cached document.
                    this.SetFirstChildNode(treeView1.Nodes[0], ref tn);
                    if (tn != null)
                    {
                        treeView1.SelectedNode = tn;
                    }
                }
                doc = GetCurrentSourceDocument();
                UpdateViewControl(doc);
                ShowAllTypes(doc);
                
            }
            else
            {
                this.treeView1.Enabled = false;
                comboBox.Enabled = true;

                // Reselecting index 0 would raise no SelectedIndexChanged, so that case refreshes
                // directly; otherwise selecting 0 raises the event, and nothing happens when only
                // the "open other" entry exists.
                if (comboBox.SelectedIndex == 0)
                {
                    doc = GetCurrentSourceDocument();
                    UpdateViewControl(doc);
                    ShowAllTypes(doc);
                }
                else {
                    if (comboBox.Items.Count > 1)
                    {
                        comboBox.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Switches mode and enables only the matching source control; setting
        /// radioButton_room.Checked raises the mode handler whenever its value changes.
        /// </summary>
        private void SetStandardRoomSelect(bool Check) {
            if (Check)
            {
                radioButton_room.Checked = true;
                radioButton_project.Checked = false;
                comboBox.Enabled = false;

                this.treeView1.Enabled = true;
            }
            else {
                radioButton_project.Checked = true;
                radioButton_room.Checked = false;


                this.treeView1.Enabled = false;
                comboBox.Enabled = true;
            }
           
        }

        //更新视图中的树
        private void SelectedListIndex(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // A folder or a leaf without a room record yields a null document, which empties the
            // preview and the type list.
            Document doc = GetCurrentSourceDocument();
            UpdateViewControl(doc);
            ShowAllTypes(doc);
        }

        //全选
        private void cmd_Select_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < listBox.Items.Count; ++i)
            {
                this.listBox.SetItemChecked(i, true);
            }
        }

        //全不选
        private void NoSelectAll(object sender, System.EventArgs e)
        {
            for (int i = 0; i < listBox.Items.Count; ++i)
            {
                this.listBox.SetItemChecked(i, false);
            }
        }

        //反选
        private void SelectOther(object sender, EventArgs e) {
            for (int i = 0; i < listBox.Items.Count; ++i)
            {
                bool bChecked = !this.listBox.GetItemChecked(i);
                this.listBox.SetItemChecked(i, bChecked);
            }
        }

        //是否叶子节点
        private bool check_is_leaf()
        {

            TreeNode tn = this.treeView1.SelectedNode;
            if (tn == null) {
                return false;
            }
            // A node with any child counts as a folder.
            if (tn.FirstNode != null)
            {
                return false;
            }

            return true;
        }

        //获取节点
        private int GetNumber() {

            if (!check_is_leaf())
            {
                return -1;
            }
        
            // Builds the selected node's dotted key the same way ExpanTreeNode did and looks it
            // up, so the result indexes RoomList, DocumentList2 and NameList; a leaf without a
            // DbStandardRoom has no key and gives -1.
            int weishu = 0;
            string dnumber = (this.treeView1.SelectedNode.Index + 1).ToString();
            this.GetNodeInfo(this.treeView1.SelectedNode, ref weishu, ref dnumber);

            return NodePosList.FindIndex(num=>num.CompareTo(dnumber)==0);
        }

        //展开树
        private void ExpanTreeNode(TreeNode parentNode)
        {
            if (parentNode == null)
            {
                return;
            }

            // A leaf tagged with a DbStandardRoom appends one entry to each of the four parallel
            // lists at the same index, with a null document slot. Image 1 marks rooms; image 0
            // marks folders and untagged leaves.
            if (parentNode.GetNodeCount(false) == 0)
            {
                DbStandardRoom dn = parentNode.Tag as DbStandardRoom;
                if (dn == null)
                {
                    parentNode.ImageIndex = 0;
                    parentNode.SelectedImageIndex = 0;
                    return;
                }

                RoomList.Add(dn);
                string Name = dn.DbObject.Name;

                Document doc = null;
                DocumentList2.Add(doc);
                NameList.Add(Name);

                int weishu = 0;
                string dnumber = (parentNode.Index + 1).ToString();
                this.GetNodeInfo(parentNode, ref weishu, ref dnumber);

                NodePosList.Add(dnumber);

                parentNode.ImageIndex = 1;
                parentNode.SelectedImageIndex = 1;
            }
            else {

                parentNode.ImageIndex = 0;
                parentNode.SelectedImageIndex = 0;

                // Children are visited in order, so the lists follow depth-first tree order.
                foreach (TreeNode item in parentNode.Nodes)
                {
                    ExpanTreeNode(item);
                }
            }
        }

        /// <summary>
        /// This puts each ancestor's 1-based index in front, separated by a dot. For example, the
        /// third child of the second child of the first root node starts at "3", becomes "2.3",
        /// then "1.2.3", so a folder of ten or more children still gives each its own key.
        /// Top-level nodes add nothing further.
        /// </summary>
        private void GetNodeInfo(TreeNode node, ref int weishu, ref string dnumber)
        { 
            if(node == null)
                return;
            TreeNode parentNode = node.Parent;
            if (parentNode == null)
            {
                return;
            }

            weishu += 1;
            dnumber = (parentNode.Index + 1) + "." + dnumber;

            GetNodeInfo(parentNode, ref weishu, ref dnumber);
        }

        private void SetFirstChildNode(TreeNode root, ref TreeNode res)
        {
            if (root == null)
            {
                return;
            }

            // Follows FirstNode downward until a node has no children, e.g. first root, its first
            // folder, then that folder's first room; a childless first root is returned itself.
            TreeNode firstNode = root.FirstNode;

            if (firstNode == null)
            {
                res = root;
                return;
            }

            SetFirstChildNode(firstNode, ref res);
        }

        private void button_Load_Click(object sender, System.EventArgs e)
        {
            // Removes every listed path, leaving only the "open other" entry, then refreshes. In
            // project mode no entry is selected any more, so the preview and type list are
            // emptied.
            DocumentPathNameList.Clear();
            DocumentList.Clear();

            comboBox.Items.Clear();
            comboBox.Items.Add("打开其他族文档");


            Document doc = GetCurrentSourceDocument();
            this.UpdateViewControl(doc);
            this.ShowAllTypes(doc);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both the angle button and OK carry DialogResult.OK, and Cancel is the form's
        /// CancelButton. Of the two radios, only radioButton_room has a CheckedChanged handler.
        /// imageList index 0 is the folder image and 1 the room image that ExpanTreeNode assigns.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrossDocCopyForm));
            this.comboBox = new Assist.HYComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label_Angle = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label_Degree = new System.Windows.Forms.Label();
            this.but_previewe = new System.Windows.Forms.Button();
            this.check_Mirror = new System.Windows.Forms.CheckBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.radioButton_room = new System.Windows.Forms.RadioButton();
            this.radioButton_project = new System.Windows.Forms.RadioButton();
            this.groupBox_Source = new System.Windows.Forms.GroupBox();
            this.btn_Delect = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.groupBox_Types = new System.Windows.Forms.GroupBox();
            this.button_Invert = new System.Windows.Forms.Button();
            this.button_NoSelect = new System.Windows.Forms.Button();
            this.cmd_Select = new System.Windows.Forms.Button();
            this.listBox = new System.Windows.Forms.CheckedListBox();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.panel = new System.Windows.Forms.Integration.ElementHost();
            this.label_Preview = new System.Windows.Forms.Label();
            this.groupBox_Source.SuspendLayout();
            this.groupBox_Types.SuspendLayout();
            this.panelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new System.Drawing.Point(17, 292);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(181, 20);
            this.comboBox.TabIndex = 4;
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 272);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 12);
            this.label1.TabIndex = 5;
            // 
            // label_Angle
            // 
            this.label_Angle.AutoSize = true;
            this.label_Angle.Location = new System.Drawing.Point(510, 258);
            this.label_Angle.Name = "label_Angle";
            this.label_Angle.Size = new System.Drawing.Size(65, 12);
            this.label_Angle.TabIndex = 8;
            this.label_Angle.Text = "旋转角度：";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(579, 255);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(24, 21);
            this.textBox1.TabIndex = 9;
            this.textBox1.Text = "0";
            this.textBox1.Validating += new System.ComponentModel.CancelEventHandler(this.textBox1_Validating);
            // 
            // label_Degree
            // 
            this.label_Degree.AutoSize = true;
            this.label_Degree.Location = new System.Drawing.Point(609, 256);
            this.label_Degree.Name = "label_Degree";
            this.label_Degree.Size = new System.Drawing.Size(17, 12);
            this.label_Degree.TabIndex = 10;
            this.label_Degree.Text = "度";
            // 
            // but_previewe
            // 
            this.but_previewe.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.but_previewe.Location = new System.Drawing.Point(642, 253);
            this.but_previewe.Name = "but_previewe";
            this.but_previewe.Size = new System.Drawing.Size(106, 23);
            this.but_previewe.TabIndex = 11;
            this.but_previewe.Text = "设置角度";
            this.but_previewe.UseVisualStyleBackColor = true;
            this.but_previewe.Click += new System.EventHandler(this.OnAngle);
            // 
            // check_Mirror
            // 
            this.check_Mirror.AutoSize = true;
            this.check_Mirror.Location = new System.Drawing.Point(512, 285);
            this.check_Mirror.Name = "check_Mirror";
            this.check_Mirror.Size = new System.Drawing.Size(72, 16);
            this.check_Mirror.TabIndex = 12;
            this.check_Mirror.Text = "镜像";
            this.check_Mirror.UseVisualStyleBackColor = true;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(601, 308);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(70, 23);
            this.button_OK.TabIndex = 13;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.Anjle_back);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(678, 308);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(70, 23);
            this.button_Cancel.TabIndex = 14;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // radioButton_room
            // 
            this.radioButton_room.AutoSize = true;
            this.radioButton_room.Location = new System.Drawing.Point(8, 17);
            this.radioButton_room.Name = "radioButton_room";
            this.radioButton_room.Size = new System.Drawing.Size(107, 16);
            this.radioButton_room.TabIndex = 16;
            this.radioButton_room.TabStop = true;
            this.radioButton_room.Text = "标准房间";
            this.radioButton_room.UseVisualStyleBackColor = true;
            this.radioButton_room.CheckedChanged += new System.EventHandler(this.RadioButton_project_CheckedChanged);
            // 
            // radioButton_project
            // 
            this.radioButton_project.AutoSize = true;
            this.radioButton_project.Location = new System.Drawing.Point(8, 270);
            this.radioButton_project.Name = "radioButton_project";
            this.radioButton_project.Size = new System.Drawing.Size(95, 16);
            this.radioButton_project.TabIndex = 17;
            this.radioButton_project.TabStop = true;
            this.radioButton_project.Text = "其他文档";
            this.radioButton_project.UseVisualStyleBackColor = true;
            // 
            // groupBox_Source
            // 
            this.groupBox_Source.Controls.Add(this.btn_Delect);
            this.groupBox_Source.Controls.Add(this.treeView1);
            this.groupBox_Source.Controls.Add(this.radioButton_project);
            this.groupBox_Source.Controls.Add(this.comboBox);
            this.groupBox_Source.Controls.Add(this.radioButton_room);
            this.groupBox_Source.Location = new System.Drawing.Point(4, 4);
            this.groupBox_Source.Name = "groupBox_Source";
            this.groupBox_Source.Size = new System.Drawing.Size(233, 327);
            this.groupBox_Source.TabIndex = 18;
            this.groupBox_Source.TabStop = false;
            this.groupBox_Source.Text = "源文档";
            // 
            // btn_Delect
            // 
            this.btn_Delect.Image = Transfer.Properties.Resources.GetBitmap();
            this.btn_Delect.Location = new System.Drawing.Point(204, 290);
            this.btn_Delect.Name = "btn_Delect";
            this.btn_Delect.Size = new System.Drawing.Size(23, 23);
            this.btn_Delect.TabIndex = 34;
            this.btn_Delect.UseVisualStyleBackColor = true;
            this.btn_Delect.Click += new System.EventHandler(this.button_Load_Click);
            // 
            // treeView1
            // 
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList;
            this.treeView1.Location = new System.Drawing.Point(17, 40);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(210, 224);
            this.treeView1.TabIndex = 33;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SelectedListIndex);
            // 
            // imageList
            // 
            this.imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList.ImageStream");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "folder.png");
            this.imageList.Images.SetKeyName(1, "room.png");
            // 
            // groupBox_Types
            // 
            this.groupBox_Types.Controls.Add(this.button_Invert);
            this.groupBox_Types.Controls.Add(this.button_NoSelect);
            this.groupBox_Types.Controls.Add(this.cmd_Select);
            this.groupBox_Types.Controls.Add(this.listBox);
            this.groupBox_Types.Location = new System.Drawing.Point(505, 6);
            this.groupBox_Types.Name = "groupBox_Types";
            this.groupBox_Types.Size = new System.Drawing.Size(243, 241);
            this.groupBox_Types.TabIndex = 19;
            this.groupBox_Types.TabStop = false;
            this.groupBox_Types.Text = "类型";
            // 
            // button_Invert
            // 
            this.button_Invert.Location = new System.Drawing.Point(174, 96);
            this.button_Invert.Name = "button_Invert";
            this.button_Invert.Size = new System.Drawing.Size(60, 23);
            this.button_Invert.TabIndex = 4;
            this.button_Invert.Text = "反选";
            this.button_Invert.UseVisualStyleBackColor = true;
            this.button_Invert.Click += new System.EventHandler(this.SelectOther);
            // 
            // button_NoSelect
            // 
            this.button_NoSelect.Location = new System.Drawing.Point(174, 57);
            this.button_NoSelect.Name = "button_NoSelect";
            this.button_NoSelect.Size = new System.Drawing.Size(60, 23);
            this.button_NoSelect.TabIndex = 3;
            this.button_NoSelect.Text = "全不选";
            this.button_NoSelect.UseVisualStyleBackColor = true;
            this.button_NoSelect.Click += new System.EventHandler(this.NoSelectAll);
            // 
            // cmd_Select
            // 
            this.cmd_Select.Location = new System.Drawing.Point(174, 19);
            this.cmd_Select.Name = "cmd_Select";
            this.cmd_Select.Size = new System.Drawing.Size(60, 23);
            this.cmd_Select.TabIndex = 2;
            this.cmd_Select.Text = "全选";
            this.cmd_Select.UseVisualStyleBackColor = true;
            this.cmd_Select.Click += new System.EventHandler(this.cmd_Select_Click);
            // 
            // listBox
            // 
            this.listBox.CheckOnClick = true;
            this.listBox.FormattingEnabled = true;
            this.listBox.HorizontalScrollbar = true;
            this.listBox.Location = new System.Drawing.Point(8, 20);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(159, 212);
            this.listBox.TabIndex = 1;
            // 
            // panelPreview
            // 
            this.panelPreview.BackColor = System.Drawing.Color.White;
            this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPreview.Controls.Add(this.panel);
            this.panelPreview.Location = new System.Drawing.Point(242, 27);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(257, 303);
            this.panelPreview.TabIndex = 20;
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.White;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(255, 301);
            this.panel.TabIndex = 1;
            this.panel.Text = "elementHost";
            this.panel.Child = null;
            // 
            // label_Preview
            // 
            this.label_Preview.AutoSize = true;
            this.label_Preview.Location = new System.Drawing.Point(243, 6);
            this.label_Preview.Name = "label_Preview";
            this.label_Preview.Size = new System.Drawing.Size(65, 12);
            this.label_Preview.TabIndex = 21;
            this.label_Preview.Text = "预览：";
            // 
            // CrossDocCopyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(753, 340);
            this.Controls.Add(this.label_Preview);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.groupBox_Types);
            this.Controls.Add(this.groupBox_Source);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.check_Mirror);
            this.Controls.Add(this.but_previewe);
            this.Controls.Add(this.label_Degree);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label_Angle);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CrossDocCopyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "跨文档复制";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CrossDocCopyForm_FormClosing);
            this.Load += new System.EventHandler(this.CrossDocCopyForm_Load);
            this.groupBox_Source.ResumeLayout(false);
            this.groupBox_Source.PerformLayout();
            this.groupBox_Types.ResumeLayout(false);
            this.panelPreview.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
