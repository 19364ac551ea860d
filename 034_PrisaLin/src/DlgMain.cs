/*
 * Main window of a Revit add-in for browsing and editing a library of standard rooms kept in
 * relational databases. The databases are either a local SQLite file or a MySQL server, chosen by
 * two radio buttons whose handlers refill dbs, rebuild the category tree and save the choice to a
 * config file that the Load handler reads back. Selecting a tree node sets CurrentSubject,
 * CurrentCategory and CurrentObject, and each setter runs a matching When...Change method that
 * updates buttons, the status text and the item list. Dragging a category onto a tree node, or a
 * list item onto a category node, re-parents it in the database after the user confirms. Adding,
 * deleting, editing, importing and exporting go through wrappers that run the action directly in
 * local mode, but in server mode first ask for a login and check a DbUser permission.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Assist;
using DBService;
using WelviVio.LIB.HYControls;
using LevelDatabase;
using DbObject = LevelDatabase.DbObject;
using ConfigUtils = WeldeRex.ConfigUtils;
using DbData = WeldeRex.DbData;
using LocalDbData = WeldeRex.LocalDbData;
using ServerDbData = WeldeRex.ServerDbData;

namespace PrisaLin
{
    /// <summary>
    /// 主界面窗体
    /// </summary>
    public class DlgMain : Form, IDlgBase
    {
        /// <summary>
        /// 系统唯一实例
        /// </summary>
        private static DlgMain _instance;

        /// <summary>
        /// 版本
        /// </summary>
        private string _version = "V1.3.0";

        /// <summary>
        /// 插件应用程序对象
        /// </summary>
        private Autodesk.Revit.UI.UIApplication _app;

        /// <summary>
        /// 数据集
        /// </summary>
        public List<RelationDatabase> dbs = new List<RelationDatabase>();

        /// <summary>
        /// 当前专业
        /// </summary>
        public DbSubject currentSubject;

        /// <summary>
        /// 当前大类
        /// </summary>
        public DbCategory currentCategory;

        /// <summary>
        /// 当前构件
        /// </summary>
        public DbObject currentRoom;

        /// <summary>
        /// 正在加载数据标识
        /// </summary>
        private bool miscDataLoading = false;

        /// <summary>
        /// 主程序正在初始化标识
        /// </summary>
        private bool queueInitializing = false;

        /// <summary>
        /// 创建时的初始化路径
        /// </summary>
        public string initialDirectory = "";

        /// <summary>
        /// 每次获取的构件数
        /// </summary>
        public static int pageContainment = 24;

        /// <summary>
        /// 当前数据库
        /// </summary>
        private RelationDatabase currentDB;

        private string currentPath;

        private string remoteDbFile;

        private string remoteDbName;

        private bool isRemoteChange;

        /// <summary>
        /// 标记之前选中的路线切换
        /// </summary>
        private RadioButton lastRadioButton;

        /// <summary>
        /// 是否是多人
        /// </summary>
        private bool enableLogin = false;

        /// <summary>
        /// 当前登录对象
        /// </summary>
        private DbUser currentUser;

        /// <summary>
        /// 上次选择的导入目录
        /// </summary>
        private string lastFolderPath = "";

        #region 静态访问方法

        /// <summary>
        /// 标准室窗体访问方法
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static DlgMain GetInstance(Autodesk.Revit.UI.UIApplication app)
        {
            // A new form is built when none exists yet or when the previous one was closed and
            // disposed, so callers get a usable window; while the old instance is alive, the app
            // argument of later calls is ignored and the first UIApplication stays in _app.
            if (_instance == null || _instance.IsDisposed)
            {
                _instance = new DlgMain(app);
            }
            return _instance;
        }

        #endregion

        #region 控件访问属性

        /// <summary>
        /// 分类树
        /// </summary>
        public TreeView TrCategory
        {
            get { return trCategory; }
        }

        /// <summary>
        /// 构件列表
        /// </summary>
        public ListView LvFamily
        {
            get { return lvFamily; }
        }

        /// <summary>
        /// Called by the CurrentSubject setter. It acts only for a non-null subject, so clearing
        /// the subject leaves every button as it was. For a subject it sets the state for "subject
        /// chosen, nothing below it": new categories and export are allowed, while category edit
        /// and delete and item add, delete and open stay off until a category or item is picked.
        /// </summary>
        public void WhenSubjectChange()
        {
            if (currentSubject != null)
            {
                // currentDB follows the last subject or object chosen; cbType_SelectedChanged
                // looks up category names in it.
                currentDB = CurrentSubject.Database;
                miAddFamily.Enabled = false;
                btnCreateCategory.Enabled = true;
                btnDelCategory.Enabled = false;
                btnAddFamily.Enabled = false;
                btnDelFamily.Enabled = false;
                btnEditCategory.Enabled = false;
                btnOpen.Enabled = false;
                miExport.Enabled = true;
                // The status path starts as the subject name plus a backslash; WhenFamilyChange
                // later replaces it with the full path.
                statusLabel.Text = CurrentSubject.Name + "\\";
            }
        }

        /// <summary>
        /// Called by the CurrentCategory setter. For a category it rebuilds the item list from
        /// StandardRoomCategory.GetAllRoom and enables category delete and item add. For null it
        /// only disables the add and paging buttons, and the list keeps whatever items it showed.
        /// </summary>
        public void WhenCategoryChange()
        {
            if (currentCategory != null)
            {
                try
                {
                    // Both image lists are cleared with the items because every item finds its
                    // picture by ImageKey, which is the object name; without this, images from
                    // earlier categories would pile up.
                    this.lvFamily.Items.Clear();
                    this.lvFamily.LargeImageList.Images.Clear();
                    this.lvFamily.SmallImageList.Images.Clear();
                    this.btnDelCategory.Enabled = true;
                    this.btnAddFamily.Enabled = true;
                    // This empty list is replaced at once by the result of GetAllRoom.
                    List<DbStandardRoom> rooms = new List<DbStandardRoom>();
                    StandardRoomCategory category = new StandardRoomCategory(currentCategory);
                    rooms = category.GetAllRoom();
                    // BeginUpdate and EndUpdate stop the control from redrawing once per added
                    // item.
                    lvFamily.BeginUpdate();
                    foreach (DbStandardRoom room in rooms)
                    {
                        // The image key is the object name, so two objects with one name in the
                        // same list share a single key.
                        lvFamily.LargeImageList.Images.Add(room.DbObject.Name, room.DbObject.Image);
                        lvFamily.SmallImageList.Images.Add(room.DbObject.Name, room.DbObject.Image);
                        // Sub-items are added in the order of the designer columns: name, version,
                        // date, place (the parent category name) and description. Adding them in
                        // another order would put values under the wrong headers.
                        ListViewItem item = new ListViewItem();
                        item.Text = room.DbObject.Name;
                        item.Tag = room.DbObject;
                        item.ImageKey = room.DbObject.Name;
                        ListViewItem.ListViewSubItem version = new ListViewItem.ListViewSubItem();
                        version.Text = room.DbObject.Version;
                        item.SubItems.Add(version);
                        ListViewItem.ListViewSubItem date = new ListViewItem.ListViewSubItem();
                        date.Text = room.DbObject.Date.ToString();
                        item.SubItems.Add(date);
                        ListViewItem.ListViewSubItem place = new ListViewItem.ListViewSubItem();
                        // The place column is the parent category's name, looked up by ParentId in
                        // dbs[0]; both radio-button handlers clear dbs and add one database, so
                        // this is the database the tree was built from.
                        place.Text = this.dbs[0].CategoryTable[room.DbObject.ParentId].Name;
                        item.SubItems.Add(place);
                        ListViewItem.ListViewSubItem description = new ListViewItem.ListViewSubItem();
                        description.Text = room.DbObject.Description;
                        item.SubItems.Add(description);
                        this.lvFamily.Items.Add(item);
                    }
                    lvFamily.EndUpdate();
                    lvFamily.Focus();

                    // The item context menu is attached only when the category has items, so
                    // right-clicking an empty list shows no menu.
                    if (this.lvFamily.Items.Count > 0)
                    {
                        this.lvFamily.ContextMenuStrip = this.cmsViewsListBox;
                    }
                    else
                    {
                        this.lvFamily.ContextMenuStrip = null;
                    }
                }
                catch (Exception ex)
                {
                    // Errors while loading become a message box instead of reaching the code that
                    // assigned CurrentCategory.
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // With no category, item add and the four paging buttons are turned off.
                btnAddFamily.Enabled = false;
                btnFirst.Enabled = false;
                btnPre.Enabled = false;
                btnNext.Enabled = false;
                btnLast.Enabled = false;
            }
        }

        /// <summary>
        /// Called by the CurrentObject setter. For an object it looks up the object's parent
        /// category and the first subject of the object's own database, enables delete, open and
        /// update, and writes a status path. For null those three buttons are disabled.
        /// </summary>
        public void WhenFamilyChange()
        {
            if (CurrentObject != null)
            {
                // The parent category is looked up even when the status text below does not use
                // it, so an object whose ParentId is missing from CategoryTable reaches the
                // indexer in both branches.
                DbCategory category = currentRoom.Database.CategoryTable[currentRoom.ParentId];
                currentDB = CurrentObject.Database;
                // The subject shown comes from index 0 of the object's database subject table, not
                // from the tree selection.
                DbSubject subject = currentRoom.Database.SubjectTable.AllSubject()[0];
                btnDelFamily.Enabled = true;
                btnOpen.Enabled = true;
                btnUpdate.Enabled = true;
                this.ShowType();
                // When the object was reached without a selected category, the path is subject and
                // object only; here both are turned to text through their ToString overrides
                // rather than Name.
                if (CurrentCategory == null)
                {
                    this.statusLabel.Text = subject + "\\" + CurrentObject;
                }
                else
                {
                    this.statusLabel.Text = subject.Name + "\\" + category.Name + @"\" + CurrentObject;
                }
            }
            else
            {
                btnDelFamily.Enabled = false;
                btnOpen.Enabled = false;
                btnUpdate.Enabled = false;
            }
        }

        /// <summary>
        /// 应用程序对象
        /// </summary>
        public Autodesk.Revit.UI.UIApplication UiApp
        {
            get { return _app; }
            set { _app = value; }
        }

        /// <summary>
        /// 当前专业，该属性被修改，就会触发树的改变
        /// </summary>
        public DbSubject CurrentSubject
        {
            // The setter always runs WhenSubjectChange, even when the same subject is assigned
            // again; writing the field currentSubject directly skips that refresh.
            get { return this.currentSubject; }
            set
            {
                this.currentSubject = value;
                this.WhenSubjectChange();
            }
        }

        /// <summary>
        /// 当前分类，该属性被修改，就会触发构件列表的改变
        /// </summary>
        public DbCategory CurrentCategory
        {
            get { return this.currentCategory; }
            set
            {
                // Assigning the same category again reloads the whole list, because
                // WhenCategoryChange runs on every set.
                this.currentCategory = value;
                this.WhenCategoryChange();
            }
        }

        /// <summary>
        /// 当前构件，该属性被修改，就会触发构件的改变
        /// </summary>
        public DbObject CurrentObject
        {
            get { return currentRoom; }
            set
            {
                // Code that writes the field currentRoom directly, as both radio-button handlers
                // do, does not run WhenFamilyChange, so the delete, open and update buttons keep
                // their previous state.
                this.currentRoom = value;
                this.WhenFamilyChange();
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="app"></param>
        public DlgMain(Autodesk.Revit.UI.UIApplication app)
        {
            // _app is stored before InitializeComponent; the Load handler, which later needs _app
            // through the radio-button handlers, is wired inside InitializeComponent.
            _app = app;
            InitializeComponent();
            // These handlers are wired in code, apart from the ones wired inside
            // InitializeComponent; adding any of them in the designer as well would make it run
            // twice per event.
            this.trCategory.AfterLabelEdit +=
                new NodeLabelEditEventHandler(trCategory_AfterLabelEdit);
            this.trCategory.ItemDrag += new ItemDragEventHandler(trCategory_ItemDrag);
            this.lvFamily.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);
            this.lvFamily.DragEnter += new DragEventHandler(listView_DragEnter);
            this.lvFamily.AfterLabelEdit +=
               new LabelEditEventHandler(ListForFamilyAfterEdit_LabelEdit);
            this.trCategory.DragEnter += new DragEventHandler(trCategory_DragEnter);
            this.trCategory.DragOver += new DragEventHandler(trCategory_DragOver);
            this.trCategory.MouseClick += new MouseEventHandler(trCategory_MouseClick);
            this.trCategory.DragDrop += new DragEventHandler(trCategory_DragDrop);
            this.trCategory.MouseDown += new MouseEventHandler(trCategory_MouseDown);
        }

        /// <summary>
        /// 根据记录的配置选择本地或远程数据
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void DlgMain_Load(object o, EventArgs s)
        {
            // The saved data-source choice is read and its runtime type picks the radio button.
            // Checking a radio button raises its CheckedChanged handler, and that handler does the
            // real work of loading databases and filling the tree. If the returned object is
            // neither LocalDbData nor ServerDbData, no button is checked and the tree stays empty.
            DbData data = ConfigUtils.ReadStandardRoomXmlFile("standardroom_remote.config");
            if (data is LocalDbData)
            {
                // Returning here keeps the server check from running after local has been chosen.
                rbLocal.Checked = true;
                return;
            }
            if (data is ServerDbData)
            {
                this.rbServer.Checked = true;
            }
        }

        #endregion

        #region 拖动树、拖动树接收、拖动构件、拖动构件接收

        /// <summary>
        /// The list accepts anything dragged over it as a move; only the tree's DragDrop handler
        /// acts on dropped data.
        /// </summary>
        private void listView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// A dragged tree node is passed on as the TreeNode object itself; trCategory_DragDrop
        /// reads it back by the type name "System.Windows.Forms.TreeNode".
        /// </summary>
        private void trCategory_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// Only the first selected item is dragged even when several are selected. Copy and Move
        /// are both allowed so the Move effect set by the tree's DragEnter can be accepted.
        /// </summary>
        private void listView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (this.lvFamily.SelectedItems.Count > 0)
            {
                this.lvFamily.DoDragDrop(this.lvFamily.SelectedItems[0], DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        /// <summary>
        /// DragEnter decides whether the tree takes the drop: tree nodes and list items are
        /// accepted as Move, and any other data only sets the No cursor.
        /// </summary>
        private void trCategory_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else if ((ListViewItem)e.Data.GetData(typeof(ListViewItem)) != null)
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                this.Cursor = Cursors.No;
            }
        }

        private void trCategory_DragOver(object sender, DragEventArgs e)
        {
            // DragOver only changes the cursor; the effect set in DragEnter stays in force.
            // DragDrop puts the cursor back to Default.
            this.Cursor = Cursors.Hand;
        }

        private void trCategory_DragDrop(object sender, DragEventArgs e)
        {
            // 拖动时鼠标样式
            this.Cursor = Cursors.Default;
            // Drop coordinates are in screen space, so they are converted to tree client
            // coordinates before the hit test; dropping on empty space finds no node and does
            // nothing.
            TreeView tv = (TreeView)sender;
            Point pt = tv.PointToClient(new Point(e.X, e.Y));
            TreeNode target = tv.GetNodeAt(pt);
            if (target == null)
            {
                return;
            }
            //获取当前拖动的节点
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                TreeNode movedNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                if (target == movedNode)
                {
                    return;
                }
                // Both nodes are traced to their root subject node, and a move is allowed only
                // when the two roots have the same text. For example, dragging a category from the
                // tree of subject A onto a node under subject B sets the effect to None and
                // returns.
                TreeNode rootTreeNodeOne = this.FindRoot(movedNode);
                TreeNode rootTreeNodeTwo = this.FindRoot(target);
                if (rootTreeNodeOne == null || rootTreeNodeTwo == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                if (rootTreeNodeOne.Text != rootTreeNodeTwo.Text)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                // Only a node tagged DbCategory can be moved, and only onto a node whose tag is a
                // Parent; both subject and category tags are used as Parent in this form, so a
                // category can go under a subject or under another category.
                if (movedNode.Tag is DbCategory && target.Tag is Parent)
                {
                    try
                    {
                        Parent newParent = (Parent)target.Tag;
                        DbCategory toMove = (DbCategory)movedNode.Tag;
                        // Dropping a category onto its current parent does nothing and shows no
                        // prompt.
                        if (!toMove.ParentId.Equals(newParent.Guid))
                        {
                            if (MessageBox.Show("确定要将\"" + toMove.Name + "\"移动到“"
                                + newParent.Name + "”下面吗?", "确定", MessageBoxButtons.OKCancel) == DialogResult.OK)
                            {
                                // The Limit flag is checked only after the user has confirmed the
                                // move.
                                if (toMove.Limit)
                                {
                                    MessageBox.Show("该分类被限制修改");
                                    e.Effect = DragDropEffects.None;
                                    return;
                                }
                                // The tree changes only when ReParent returns true: a clone of the
                                // dragged node, which includes its child nodes, is added under the
                                // target, the original is removed and the target is expanded.
                                if (toMove.ReParent(newParent))
                                {
                                    target.Nodes.Add(movedNode.Clone() as TreeNode);
                                    movedNode.Remove();
                                    target.ExpandAll();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from ReParent is shown and the drop effect is reset to
                        // None.
                        MessageBox.Show(ex.Message);
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            else
            {
                // For list items only category nodes are valid targets; dropping an item onto a
                // subject root node does nothing.
                if (target.Tag is DbCategory)
                {
                    // DragEnter accepts only TreeNode or ListViewItem data, so when the TreeNode
                    // test fails the payload is read as a ListViewItem whose Tag is a DbObject.
                    ListViewItem item = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
                    Parent parent = (Parent)target.Tag;
                    DbObject old = (DbObject)item.Tag;
                    Parent oldparent = null;
                    // Objects may not move between databases: the object's database must equal the
                    // database of the target category.
                    if (!old.Database.Equals(parent.Database))
                    {
                        MessageBox.Show("您不能将构建拖动到其它项目专业下面", "确定");
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    // oldparent is what the list currently shows, the selected category or the
                    // subject when none is selected; after a move the list is reloaded from it so
                    // the moved object leaves the view.
                    if (this.CurrentCategory == null)
                    {
                        oldparent = CurrentSubject;
                    }
                    else
                    {
                        oldparent = CurrentCategory;
                    }
                    try
                    {
                        // Dropping an object onto its current parent category does nothing and
                        // shows no prompt.
                        if (!old.ParentId.Equals(parent.Guid))
                        {
                            if (MessageBox.Show("确定要将\"" + old.Name + "\"移动到"
                                + parent.Name + "下面吗?", "确定", MessageBoxButtons.OKCancel) == DialogResult.OK)
                            {
                                if (old.Limit)
                                {
                                    MessageBox.Show("当前构件被限制修改，不能拖动");
                                    e.Effect = DragDropEffects.None;
                                    return;
                                }
                                // After ChangeParent succeeds the list is rebuilt from
                                // oldparent.GetAllObject(true), and the progress bar steps once
                                // per object: with 30 objects its Maximum is 30 and it ends at 30
                                // after 30 steps.
                                if (old.ChangeParent(parent))
                                {
                                    List<DbObject> objects = oldparent.GetAllObject(true);
                                    this.lvFamily.Items.Clear();
                                    // The image lists are cleared with the items for the same
                                    // reason as in WhenCategoryChange: item images are looked up
                                    // by object name.
                                    this.lvFamily.LargeImageList.Images.Clear();
                                    this.lvFamily.SmallImageList.Images.Clear();
                                    progressBar.Visible = true;
                                    progressBar.Minimum = 0;
                                    progressBar.Maximum = objects.Count;
                                    progressBar.Step = 1;
                                    progressBar.Value = 0;
                                    lvFamily.BeginUpdate();
                                    foreach (DbObject room in objects)
                                    {
                                        progressBar.PerformStep();
                                        this.lvFamily.LargeImageList.Images.Add(room.Name, room.Image);
                                        this.lvFamily.SmallImageList.Images.Add(room.Name, room.Image);
                                        ListViewItem item1 = new ListViewItem();
                                        item1.Text = room.Name;
                                        item1.Tag = room;
                                        item1.ImageKey = room.Name;
                                        ListViewItem.ListViewSubItem version = new ListViewItem.ListViewSubItem();
                                        version.Text = room.Version;
                                        item1.SubItems.Add(version);
                                        ListViewItem.ListViewSubItem date = new ListViewItem.ListViewSubItem();
                                        date.Text = room.Date.ToString();
                                        item1.SubItems.Add(date);
                                        ListViewItem.ListViewSubItem place = new ListViewItem.ListViewSubItem();
                                        // Category names are looked up in the target's database,
                                        // which the check above made equal to the moved object's
                                        // database.
                                        place.Text = parent.Database.CategoryTable[room.ParentId].Name;
                                        item1.SubItems.Add(place);
                                        ListViewItem.ListViewSubItem description = new ListViewItem.ListViewSubItem();
                                        description.Text = room.Description.ToString();
                                        item1.SubItems.Add(description);
                                        this.lvFamily.Items.Add(item1);
                                    }
                                    lvFamily.EndUpdate();
                                    // The progress bar is shown only for this rebuild and is
                                    // hidden again once the list is filled.
                                    this.progressBar.Visible = false;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception whose message equals the data layer's duplicate-name text
                        // is shown as a clearer note that the dragged item already exists in the
                        // target category; other messages are shown as they are.
                        string oc = ex.Message;
                        if (ex.Message.CompareTo("已经存在同名构件") == 0)
                        {
                            oc = "您所拖动的构件已在目标类别中存在";
                        }
                        MessageBox.Show(oc);
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
        }

        /// <summary>
        /// The tree's context menu is chosen per clicked node: level-0 subject nodes get
        /// cmsSubject, category nodes get cmsTree, and any other node or empty space gets none,
        /// since the menu is reset to null first.
        /// </summary>
        private void trCategory_MouseClick(object sender, MouseEventArgs e)
        {
            this.trCategory.ContextMenuStrip = null;
            TreeNode currentNode = this.trCategory.GetNodeAt(e.X, e.Y);
            if (currentNode == null)
            {
                return;
            }
            if (currentNode.Level == 0)
            {
                this.trCategory.ContextMenuStrip = this.cmsSubject;
            }
            else
            {
                if (currentNode.Tag is DbCategory)
                {
                    this.trCategory.ContextMenuStrip = this.cmsTree;
                }
            }
        }

        #endregion

        #region 创建、删除、编辑分类

        #region 创建新分类

        /// <summary>
        /// 定义大类
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void btnAddCategory_Click(object o, EventArgs s)
        {
            // The toolbar button and both context-menu entries for new categories all run the same
            // permission wrapper.
            AddCategory();
        }

        /// <summary>
        /// 创建新分类
        /// </summary>
        private void AddCategory()
        {
            // Permission wrapper for new categories. In local mode (enableLogin false) the action
            // runs at once. Otherwise, with nobody logged in, the login dialog is shown; if it is
            // cancelled, currentUser stays null and nothing more happens. A logged-in user needs
            // CanAddFamily, or a message is shown instead.
            if (!enableLogin)
            {
                CreateCategory();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                // Category creation is gated by CanAddFamily, the same check used for category
                // delete and edit and for adding items.
                if (this.currentUser.CanAddFamily())
                {
                    CreateCategory();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// 创建新分类
        /// </summary>
        private void CreateCategory()
        {
            // A selected tree node is required; the dialog gets this form through GetInstance and
            // is disposed by the using block once its modal session ends.
            if (this.trCategory.SelectedNode == null)
            {
                MessageBox.Show(@"请选中专业！");
            }
            else
            {
                using (DlgAddCategory dac = DlgAddCategory.GetInstance(this))
                {
                    dac.Activate();
                    dac.ShowDialog(this);
                }
            }
        }
        #endregion

        #region 删除分类

        /// <summary>
        /// 删除分类
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void btnDelCategory_Click(object o, EventArgs s)
        {
            DeleteCategory();
        }

        /// <summary>
        /// 删除分类
        /// </summary>
        private void DeleteCategory()
        {
            // Same wrapper pattern as AddCategory, again gated by CanAddFamily.
            if (!enableLogin)
            {
                Remove();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanAddFamily())
                {
                    Remove();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// 删除分类
        /// </summary>
        private void Remove()
        {
            // Only a category can be deleted this way; when a subject node is selected,
            // CurrentCategory is null and nothing happens.
            if (this.CurrentCategory != null)
            {
                if (MessageBox.Show(@"确定要删除分类吗？注意该分类下的构件也将删除！", @"确定", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    try
                    {
                        // The database delete runs first, and the tree node is removed and the
                        // list cleared only if it does not throw, so a failed delete leaves the
                        // view unchanged.
                        this.CurrentCategory.Remove();
                        // The node removed is the selected one, which matches CurrentCategory
                        // because trCategory_AfterSelect sets the category from the selected node.
                        trCategory.Nodes.Remove(trCategory.SelectedNode);

                        this.lvFamily.Items.Clear();
                    }
                    catch (Exception exp)
                    {
                        MessageBox.Show(exp.Message);
                    }
                }
            }
        }

        #endregion

        #region 编辑分类

        /// <summary>
        /// 编辑分类
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void btnEditCategory_Click(object o, EventArgs s)
        {
            EditCategory();
        }

        /// <summary>
        /// 编辑分类
        /// </summary>
        private void EditCategory()
        {
            // Same wrapper pattern, gated by CanAddFamily.
            if (!enableLogin)
            {
                Edit();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanAddFamily())
                {
                    Edit();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// 编辑分类
        /// </summary>
        private void Edit()
        {
            // Unlike CreateCategory, no tree selection is checked before the edit dialog is shown;
            // it gets this form through GetInstance.
            using (DlgEditCategory dac = DlgEditCategory.GetInstance(this))
            {
                dac.Activate();
                dac.ShowDialog(this);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// 根据节点获取树的根节点
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public TreeNode FindRoot(TreeNode node)
        {
            // Walks Parent links recursively until a node without a parent is reached; a level-0
            // node returns itself, and a node at level n takes n recursive calls. node must not be
            // null.
            if (node.Parent == null)
            {
                return node;
            }
            return FindRoot(node.Parent);
        }

        #region 构件增删改查

        #region 创建构件

        /// <summary>
        /// 创建构件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void btnAddFamily_Click(object o, EventArgs s)
        {
            AddFamily();
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        private void AddFamily()
        {
            // Same wrapper pattern, gated by CanAddFamily.
            if (!enableLogin)
            {
                DoAddFamily();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanAddFamily())
                {
                    DoAddFamily();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// 添加构件
        /// </summary>
        private void DoAddFamily()
        {
            // Adding is refused while Revit's active document is a family document; otherwise the
            // add dialog opens with this form as owner.
            if (!this._app.ActiveUIDocument.Document.IsFamilyDocument)
            {
                using (DlgAddStandardRoom dac = DlgAddStandardRoom.GetInstance(this))
                {
                    dac.Activate();
                    dac.ShowDialog(this);
                }
            }
            else
            {
                MessageBox.Show("当前族编辑模式不能进行此操作");
            }
        }

        #endregion

        /// <summary>
        /// 更新树节点显示的名称
        /// </summary>
        private void UpdateNodeText()
        {
            // Node labels are reset from the ToString of the current category and subject, so any
            // text those overrides build from the database is refreshed after a deletion. With a
            // category both the selected node and its root subject node are updated; without one,
            // the selected node is assumed to be the subject node. A selected node and a non-null
            // CurrentSubject are required.
            if (this.CurrentCategory != null)
            {
                this.trCategory.SelectedNode.Text = this.CurrentCategory.ToString();
                this.FindRoot(this.trCategory.SelectedNode).Text = this.CurrentSubject.ToString();
                return;
            }
            this.trCategory.SelectedNode.Text = this.CurrentSubject.ToString();
        }

        /// <summary>
        /// 打开构件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void btnOpen_Click(object o, EventArgs s)
        {
            // The current DbObject is wrapped in DbStandardRoom and opened through the Revit
            // Application object; btnOpen is enabled only while WhenFamilyChange has a non-null
            // object.
            new DbStandardRoom(currentRoom).Open(_app.Application);
        }

        #region 编辑构件

        /// <summary>
        /// 编辑构件
        /// </summary>
        private void EditFamily()
        {
            // Same wrapper pattern, but gated by CanEditFamily.
            if (!enableLogin)
            {
                DoEditFamily();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanEditFamily())
                {
                    DoEditFamily();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// 编辑构件
        /// </summary>
        private void DoEditFamily()
        {
        }

        #endregion

        #region 重命名

        /// <summary>
        /// 树节点改名
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void trCategory_AfterLabelEdit(object o, NodeLabelEditEventArgs s)
        {
            // The rename is accepted only when the label is not null, not blank after trimming,
            // differs from the old text, contains no percent sign and the node is a category. The
            // pattern ^[^%]+$ needs at least one character and no percent sign: "Doors 2" passes,
            // "Doors%2" does not. ReName then decides, and on false the old text is put back.
            TreeNode nodeEventArgs = s.Node;
            // During AfterLabelEdit the node's Text still holds the old name and the new one is
            // only in s.Label; Label is null when the edit was cancelled.
            string originalName = nodeEventArgs.Text;
            System.Text.RegularExpressions.Regex rex =
                new System.Text.RegularExpressions.Regex(@"^[^%]+$");
            if (!originalName.Equals(s.Label) && s.Label != null && s.Label.Trim() != ""
                && rex.IsMatch(s.Label) && nodeEventArgs.Tag is DbCategory)
            {
                DbCategory tag = (DbCategory)nodeEventArgs.Tag;
                try
                {
                    if (tag.ReName(s.Label))
                    {
                        nodeEventArgs.Text = s.Label;
                    }
                    else
                    {
                        nodeEventArgs.Text = originalName;
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the node keeps its old text, because the Text assignment
                    // above was not reached.
                    MessageBox.Show(ex.Message);
                }
            }
            // CancelEdit is set in every case, so the control never applies the typed text itself;
            // the label changes only through the assignments above. LabelEdit is switched off so
            // only tsmiChangeCategra_Click can start another edit.
            s.CancelEdit = true;
            this.trCategory.LabelEdit = false;
        }

        /// <summary>
        /// ListView节点改名
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void ListForFamilyAfterEdit_LabelEdit(object o, LabelEditEventArgs s)
        {
            // ss keeps the old item text so it can be restored when Rename returns false.
            string ss = this.lvFamily.Items[s.Item].Text;
            // List renames need a DbObject tag, a non-null non-empty label and a change; unlike
            // tree renames, whitespace and the percent sign are not filtered here.
            if (this.lvFamily.Items[s.Item].Tag is DbObject && s.Label != null &&
                                s.Label != "" && !ss.Equals(s.Label))
            {
                if (((DbObject)this.lvFamily.Items[s.Item].Tag).Rename(s.Label))
                {
                    this.lvFamily.Items[s.Item].Text = s.Label;
                }
                else
                {
                    this.lvFamily.Items[s.Item].Text = ss;
                }
            }
            // As in the tree handler, the edit is always cancelled and the text set only by code,
            // and LabelEdit is turned off until miRenameFamily_Click enables it again.
            s.CancelEdit = true;
            this.lvFamily.LabelEdit = false;
        }

        #endregion

        /// <summary>
        /// 选中树节点时切换当前专业和分类
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void trCategory_AfterSelect(object o, TreeViewEventArgs s)
        {
            // Sets the current state from the node's tag type, in a fixed order. The subject goes
            // first because WhenSubjectChange turns off category delete and item add, and
            // WhenCategoryChange, run next, turns them back on for a category. Setting
            // CurrentObject to null last disables delete, open and update. Reversing the first two
            // would leave those buttons off.
            TreeNode node = s.Node;
            if (node.Tag != null)
            {
                if (node.Tag is DbCategory)
                {
                    // The root node of every category must carry a DbSubject tag for this cast.
                    CurrentSubject = (DbSubject)FindRoot(node).Tag;
                    CurrentCategory = (DbCategory)node.Tag;
                    CurrentObject = null;
                    return;
                }
                if (node.Tag is DbSubject)
                {
                    CurrentSubject = (DbSubject)FindRoot(node).Tag;
                    // Choosing a subject clears the category; WhenCategoryChange's null branch
                    // disables add and paging but keeps the list's items.
                    CurrentCategory = null;
                    CurrentObject = null;
                }
            }
        }

        #region 删除构件

        /// <summary>
        /// 删除构件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void btnDelFamily_Click(object o, EventArgs s)
        {
            // Focus goes back to the list after the delete.
            DeleteFamily();
            lvFamily.Focus();
        }

        /// <summary>
        /// 删除构件
        /// </summary>
        private void DeleteFamily()
        {
            // Same wrapper pattern, gated by CanDelFamily.
            if (!enableLogin)
            {
                Delete();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanDelFamily())
                {
                    Delete();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// 删除构件
        /// </summary>
        private void Delete()
        {
            // Every selected item's DbObject is removed from the database and then from the list;
            // the try sits inside the loop, so one failing item shows its message and the rest are
            // still tried.
            if (this.lvFamily.SelectedItems.Count > 0)
            {
                if (this.lvFamily.SelectedItems.Count > 0 &&
                    MessageBox.Show(@"确定要删除所选的构件吗？", @"确定", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    this.lvFamily.BeginUpdate();
                    foreach (ListViewItem item in this.lvFamily.SelectedItems)
                    {
                        try
                        {
                            ((DbObject)item.Tag).Remove();
                            item.Remove();
                            // Delete and open are turned off after a removal, since the removed
                            // object may have been CurrentObject.
                            this.btnDelFamily.Enabled = false;
                            this.btnOpen.Enabled = false;
                        }
                        catch (Exception exp)
                        {
                            MessageBox.Show(exp.Message);
                        }
                    }
                    this.lvFamily.EndUpdate();
                    // Tree labels are refreshed after the loop; this needs a selected tree node.
                    this.UpdateNodeText();
                }
            }
        }
        #endregion

        #endregion

        #region 禁用启用控件

        /// <summary>
        /// 禁用全部控件
        /// </summary>
        private void DisableAllControl()
        {
            // Sets queueInitializing to true and miscDataLoading to false, disables the tree,
            // list, view slider, every action and paging button, the type box, the toolbar menus
            // and all three data-source radio buttons, and hides the window's control box.
            this.queueInitializing = true;
            this.miscDataLoading = false;
            lvFamily.Enabled = false;
            trackBar.Enabled = false;
            trCategory.Enabled = false;
            btnCreateCategory.Enabled = false;
            btnDelCategory.Enabled = false;
            btnAddFamily.Enabled = false;
            btnDelFamily.Enabled = false;
            btnEditCategory.Enabled = false;
            btnOpen.Enabled = false;
            btnFirst.Enabled = false;
            btnPre.Enabled = false;
            btnNext.Enabled = false;
            btnLast.Enabled = false;
            cbType.Enabled = false;
            btnUpdate.Enabled = false;
            tsddbTools.Enabled = false;
            tsddbDatabase.Enabled = false;
            rbLocal.Enabled = false;
            rbTrial.Enabled = false;
            rbServer.Enabled = false;
            this.ControlBox = false;
        }

        /// <summary>
        /// 禁用全部控件（需要权限）
        /// </summary>
        private void DisableControls()
        {
            // Same wrapper pattern, gated by CanAddFamily.
            if (!enableLogin)
            {
                DisableAllControl();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanAddFamily())
                {
                    DisableAllControl();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// 禁用全部控件及分组内的按钮
        /// </summary>
        private void DisableAllControl1()
        {
            // Same as DisableAllControl with the two flags the other way round, and it also
            // disables every Button that is a direct child of the two group boxes.
            this.queueInitializing = false;
            this.miscDataLoading = true;
            lvFamily.Enabled = false;
            trackBar.Enabled = false;
            trCategory.Enabled = false;
            btnCreateCategory.Enabled = false;
            btnDelCategory.Enabled = false;
            btnAddFamily.Enabled = false;
            btnDelFamily.Enabled = false;
            btnEditCategory.Enabled = false;
            btnOpen.Enabled = false;
            btnFirst.Enabled = false;
            btnPre.Enabled = false;
            btnNext.Enabled = false;
            btnLast.Enabled = false;
            cbType.Enabled = false;
            btnUpdate.Enabled = false;
            tsddbTools.Enabled = false;
            tsddbDatabase.Enabled = false;
            rbLocal.Enabled = false;
            rbTrial.Enabled = false;
            rbServer.Enabled = false;
            this.ControlBox = false;
            foreach (Control c in this.gbbBrowser.Controls)
            {
                if (c is Button)
                {
                    c.Enabled = false;
                }
            }

            foreach (Control c in this.hyGroupBoxBlackSide3.Controls)
            {
                if (c is Button)
                {
                    c.Enabled = false;
                }
            }
        }

        /// <summary>
        /// 禁用全部控件及分组内的按钮（需要权限）
        /// </summary>
        private void DisableControlsAndGroups()
        {
            // Same wrapper pattern, gated by CanAddFamily.
            if (!enableLogin)
            {
                DisableAllControl1();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanAddFamily())
                {
                    DisableAllControl1();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// 启用全部控件
        /// </summary>
        private void EnableAllControl()
        {
        }

        /// <summary>
        /// 启用全部控件（需要权限）
        /// </summary>
        private void EnableControls()
        {
            // Same wrapper pattern, gated by CanAddFamily.
            if (!enableLogin)
            {
                EnableAllControl();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanAddFamily())
                {
                    EnableAllControl();
                }
                else
                {
                    MessageBox.Show("您没有权限修改标准室");
                }
            }
        }

        /// <summary>
        /// The three cmsControls menu items go through the permission wrappers above.
        /// </summary>
        private void miDisableAll_Click(object o, EventArgs s)
        {
            DisableControls();
        }

        private void miEnableAll_Click(object o, EventArgs s)
        {
            EnableControls();
        }

        private void miDisableAllGroups_Click(object o, EventArgs s)
        {
            DisableControlsAndGroups();
        }

        #endregion

        #region 登录

        /// <summary>
        /// Shows the login dialog; only OK with a non-null User counts. In that case the user's
        /// count is increased, the user is stored, the status labels show a welcome and the message
        /// button is shown. On cancel currentUser keeps its old value, which is null when a wrapper
        /// calls this, so the wrapper's next check skips the action.
        /// </summary>
        private void MyLogin()
        {
            DlgLogin dl = new DlgLogin();
            if (dl.ShowDialog(this) == DialogResult.OK && dl.User != null)
            {
                dl.User.IncreaseCount();
                this.currentUser = dl.User;
                this.toolStripStatusLabel2.Text = "";
                this.toolStripStatusLabel3.Text = string.Format("欢迎您，{0}", this.currentUser.Name);
                this.SetMessageToolStripText();
            }
        }

        /// <summary>
        /// 注销当前用户
        /// </summary>
        private void Logout()
        {
            // After logout the next wrapped action in server mode asks for a login again, and
            // timer1_Tick stops updating the message text because currentUser is null.
            this.currentUser = null;
            this.toolStripStatusLabel3.Text = "未登录";
            this.btnMessageToolStrip.Enabled = false;
            this.miChangePassword.Visible = false;
            MessageBox.Show("您已退出登录");
        }

        private void miLogin_Click(object o, EventArgs s)
        {
            // If someone is logged in the user is asked to switch; on Yes, Logout runs with its
            // own message and then the login dialog opens. Cancelling that dialog leaves nobody
            // logged in.
            if (this.currentUser != null)
            {
                if (MessageBox.Show("当前用户" + this.currentUser.Name + "已登录，是否切换用户？", "切换用户",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.Logout();
                    this.MyLogin();
                }
            }
            else
            {
                this.MyLogin();
            }
        }

        private void miRegister_Click(object o, EventArgs s)
        {
            // The registration dialog receives the _version string of this form.
            DlgRegistrate dr = new DlgRegistrate(_version);
            dr.ShowDialog(this);
        }

        private void miLogout_Click(object o, EventArgs s)
        {
            this.Logout();
        }

        private void miChangePassword_Click(object o, EventArgs s)
        {
            // Uses currentUser.Name; miChangePassword is made visible by SetMessageToolStripText
            // after a login and hidden by Logout.
            DlgChangePassword dcp = new DlgChangePassword(currentUser.Name);
            dcp.ShowDialog(this);
        }

        private void tsddbUser_Click(object o, EventArgs s)
        {
        }

        #endregion

        #region 导入导出

        /// <summary>
        /// 导出标准室
        /// </summary>
        /// <param name="sd"></param>
        private void ExportDatabase(RelationDatabase sd)
        {
            // Suggests the database's file name and repeats the save dialog until the user
            // cancels, an export succeeds or Export returns false. A path is accepted when it
            // contains ".db"; without it, a hint is shown and the dialog opens again.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = SubjectName(sd);
            sfd.FilterIndex = 1;
            sfd.Filter = "sqlite(*.db)|*.db";
            while (sfd.ShowDialog() == DialogResult.OK)
            {
                if (sfd.FileName.IndexOf(".db") == -1)
                    MessageBox.Show("导出文件格式选的是sqlite，所以文件名后面必须是.db  ", "提示");
                else
                {
                    if (sd.Export(sfd.FileName))
                    {
                        MessageBox.Show("导出成功", "提示");
                        return;
                    }
                    else
                    {
                        // A false result from Export ends the loop with no message.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 专业名称
        /// </summary>
        /// <param name="sd"></param>
        /// <returns></returns>
        private string SubjectName(RelationDatabase sd)
        {
            // Returns the part after the last backslash: "D:\lib\rooms.db" gives "rooms.db". With
            // no backslash, LastIndexOf returns -1 and Substring(0, Length) returns the whole
            // name.
            int index = sd.Name.LastIndexOf('\\');
            return sd.Name.Substring(index + 1, sd.Name.Length - index - 1);
        }

        /// <summary>
        /// 导入标准室库
        /// </summary>
        private void ImportDatabase()
        {
            // Same wrapper pattern, gated by CanImport.
            if (!enableLogin)
            {
                this.Import();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanImport())
                {
                    this.Import();
                }
                else
                {
                    MessageBox.Show("您没有权限导入标准室");
                }
            }
        }

        /// <summary>
        /// Merges a chosen SQLite file into a loaded database. The match is by the Guid of the
        /// first subject in each database, and import is refused when the chosen file's number is
        /// higher. DlgCompare lets the user pick categories, and Import receives that list. Any
        /// exception in the whole method, such as a file that is not a database, shows the same
        /// "please select a standard room" message.
        /// </summary>
        private void Import()
        {
            try
            {
                OpenFileDialog fdg = new OpenFileDialog();
                fdg.FilterIndex = 1;
                fdg.Filter = "sqlite(*.db)|*.db";
                if (fdg.ShowDialog() == DialogResult.OK)
                {
                    RelationDatabase selectdb = new SqliteDatabase(fdg.FileName);
                    //选中的数据库与左侧菜单对比
                    RelationDatabase existdb = null;
                    foreach (RelationDatabase one in dbs)
                    {
                        // Index 0 of AllSubject is taken for both databases, so each must hold at
                        // least one subject.
                        if (one.SubjectTable.AllSubject()[0].Guid == selectdb.SubjectTable.AllSubject()[0].Guid)
                        {
                            existdb = one;
                            break;
                        }
                    }
                    if (existdb == null)
                    {
                        MessageBox.Show("选择的数据库无法找到匹配的项目,操作失败！");
                        return;
                    }
                    try
                    {
                        // The four characters before the last dot are read as a number from each
                        // name. For "rooms_0100.db" loaded and "rooms_0200.db" chosen, 200 > 100
                        // and the import is refused. Names that are too short or not numeric there
                        // throw, and the empty catch skips the check.
                        string version1 = existdb.Name.Substring(existdb.Name.LastIndexOf(".") - 4, 4);
                        string version2 = fdg.FileName.Substring(fdg.FileName.LastIndexOf(".") - 4, 4);
                        if (Convert.ToInt32(version2) > Convert.ToInt32(version1))
                        {
                            MessageBox.Show("选择的数据库版本大于当前数据库的版本,操作失败！");
                            return;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    //标准构件对比
                    DlgCompare dc = new DlgCompare(existdb, selectdb);
                    if (dc.ShowDialog() == DialogResult.OK)
                    {
                        if (existdb.Import(selectdb, dc.CategoryList))
                        {
                            MessageBox.Show("操作完成", "标准室");
                            // After a successful import the tree is rebuilt from dbs; the current
                            // subject, category and object are not reset here.
                            RelationDatabase.FillTree(this.trCategory, dbs);
                        }
                        else
                        {
                            MessageBox.Show("操作失败", "标准室");
                        }
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("请选择标准室！");
            }
        }

        /// <summary>
        /// 导出构件
        /// </summary>
        private void ExportFamily()
        {
            // Same wrapper pattern, gated by CanExport.
            if (!enableLogin)
            {
                DoExport();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanExport())
                {
                    DoExport();
                }
                else
                {
                    MessageBox.Show("您没有权限导出标准室");
                }
            }
        }

        /// <summary>
        /// 导出构件
        /// </summary>
        private void DoExport()
        {
            // A tree node must be selected; the export covers the whole database of
            // CurrentSubject, not only the selected category.
            if (this.trCategory.SelectedNode == null)
            {
                MessageBox.Show("当前没有节点被选中", "提示");
                return;
            }
            this.ExportDatabase(this.CurrentSubject.Database);
        }

        /// <summary>
        /// The toolbar Database menu and the subject context menu both lead to the same import and
        /// export wrappers.
        /// </summary>
        private void miImport_Click(object o, EventArgs s)
        {
            ImportDatabase();
        }

        private void miExport_Click(object o, EventArgs s)
        {
            ExportFamily();
        }

        private void miSubjectExport_Click(object o, EventArgs s)
        {
            ExportFamily();
        }

        private void miSubjectImport_Click(object o, EventArgs s)
        {
            ImportDatabase();
        }

        /// <summary>
        /// 从目录导入构件
        /// </summary>
        /// <param name="category"></param>
        /// <param name="directory"></param>
        private void AddRvt(DbCategory category, DirectoryInfo directory)
        {
        }

        /// <summary>
        /// 从目录导入构件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void miImportFolder_Click(object o, EventArgs s)
        {
            // Unlike the other wrappers, this logs in inline, refuses a user whose Status is
            // Overtime, and checks no permission method. An already logged-in user goes straight
            // to the import, and this login path does not update the status labels.
            if (!enableLogin)
            {
                ImportFromFolder();
                return;
            }
            if (this.currentUser == null)
            {
                DlgLogin dl = new DlgLogin();
                if (dl.ShowDialog(this) == DialogResult.OK && dl.User != null)
                {
                    if (dl.User.Status == UserStatus.Overtime)
                    {
                        MessageBox.Show("软件使用已经超过 1天，请联系管理员");
                        return;
                    }
                    dl.User.IncreaseCount();
                    this.currentUser = dl.User;
                    ImportFromFolder();
                }
            }
            else
            {
                ImportFromFolder();
            }
        }

        /// <summary>
        /// 选择目录并导入构件
        /// </summary>
        private void ImportFromFolder()
        {
            // The last chosen folder is kept in lastFolderPath and preselected next time. The
            // chosen folder and CurrentCategory go to AddRvt, then the success message is shown
            // and the tree is rebuilt from dbs.
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (lastFolderPath != "")
            {
                fbd.SelectedPath = lastFolderPath;
            }
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                lastFolderPath = fbd.SelectedPath;
                DirectoryInfo directory = new DirectoryInfo(fbd.SelectedPath);
                AddRvt(this.CurrentCategory, directory);
                MessageBox.Show("导入构件成功", "提示");
                RelationDatabase.FillTree(this.trCategory, dbs);
            }
        }

        #endregion

        #region 菜单响应函数

        private void trCategory_MouseDown(object o, MouseEventArgs s)
        {
            // A right click selects the node under the cursor, so AfterSelect updates the current
            // subject and category before a context-menu command reads them.
            if (s.Button == MouseButtons.Right)
            {
                TreeNode currentNode = this.trCategory.GetNodeAt(s.X, s.Y);
                if (currentNode != null)
                {
                    this.trCategory.SelectedNode = currentNode;
                }
            }
        }

        private void tsmiChangeCategra_Click(object o, EventArgs s)
        {
            // The selected category is cast to Parent to read Limit; a limited category cannot be
            // renamed. LabelEdit is turned on only for this edit and turned off again in
            // trCategory_AfterLabelEdit.
            if (((Parent)CurrentCategory).Limit)
            {
                MessageBox.Show("该分类被限制修改", "提示");
                return;
            }
            this.trCategory.LabelEdit = true;
            this.trCategory.SelectedNode.BeginEdit();
        }

        private void miRenameFamily_Click(object o, EventArgs s)
        {
            // The Limit check reads CurrentObject, which lvFamily_SelectedIndexChanged sets only
            // when exactly one item is selected, while the edit starts on the first selected item.
            if (this.lvFamily.SelectedItems.Count > 0)
            {
                if (CurrentObject.Limit)
                {
                    MessageBox.Show("该构件被限制修改", "提示");
                    return;
                }
                this.lvFamily.LabelEdit = true;
                this.lvFamily.SelectedItems[0].BeginEdit();
            }
        }

        /// <summary>
        /// These context-menu items only route to the permission wrappers; the list and tree menus
        /// both use AddFamily for new items.
        /// </summary>
        private void miAddCategory_Click(object o, EventArgs s)
        {
            AddCategory();
        }

        private void miDelCategory_Click(object o, EventArgs s)
        {
            DeleteCategory();
        }

        private void miEditCategory_Click(object o, EventArgs s)
        {
            EditCategory();
        }

        private void miAddFamily_Click(object o, EventArgs s)
        {
            AddFamily();
        }

        private void miTreeAddFamily_Click(object o, EventArgs s)
        {
            AddFamily();
        }

        private void miDelFamily_Click(object o, EventArgs s)
        {
            DeleteFamily();
        }

        private void miEditFamily_Click(object o, EventArgs s)
        {
            EditFamily();
        }

        private void miSubjectAddCategory_Click(object o, EventArgs s)
        {
            AddCategory();
        }

        private void miFile1_Click(object o, EventArgs s)
        {
        }

        private void miFile2_Click(object o, EventArgs s)
        {
        }

        private void miDatabaseSpare_Click(object o, EventArgs s)
        {
        }

        private void miTools1_Click(object o, EventArgs s)
        {
        }

        private void miTools2_Click(object o, EventArgs s)
        {
        }

        private void miSpare1_Click(object o, EventArgs s)
        {
        }

        private void miSpare2_Click(object o, EventArgs s)
        {
        }

        private void miFamilySpare_Click(object o, EventArgs s)
        {
        }

        private void miListSpare_Click(object o, EventArgs s)
        {
        }

        private void miTreeSpare_Click(object o, EventArgs s)
        {
        }

        private void tsddbStatus_Click(object o, EventArgs s)
        {
        }

        private void miStatus1_Click(object o, EventArgs s)
        {
        }

        private void miStatus2_Click(object o, EventArgs s)
        {
        }

        private void miStatus3_Click(object o, EventArgs s)
        {
        }

        private void miStatus4_Click(object o, EventArgs s)
        {
        }

        private void statusStrip1_ItemClicked(object o, ToolStripItemClickedEventArgs s)
        {
        }

        #endregion

        #region 设置ListView视图样式
        /// <summary>
        /// The designer sets the slider's Maximum to 2, so its three positions map to Details (0),
        /// List (1) and LargeIcon (2); full-row selection is set again for Details, and focus goes
        /// back to the list.
        /// </summary>
        private void trackBar_Scroll(object sender, EventArgs e)
        {
            switch (this.trackBar.Value)
            {
                case 2:
                    this.lvFamily.View = View.LargeIcon;
                    break;
                case 1:
                    this.lvFamily.View = View.List;
                    break;
                case 0:
                    this.lvFamily.View = View.Details;
                    this.lvFamily.FullRowSelect = true;
                    break;
            }
            this.lvFamily.Select();
            this.lvFamily.Focus();
        }
        #endregion

        /// <summary>
        /// CurrentObject changes only when exactly one item is selected; clearing the selection or
        /// selecting several leaves the previous object and its enabled buttons.
        /// </summary>
        private void lvFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lvFamily.SelectedItems.Count == 1)
            {
                CurrentObject = (DbObject)this.lvFamily.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// 显示类型
        /// </summary>
        public void ShowType()
        {
        }

        #region 构件类型切换

        /// <summary>
        /// Sets the paging buttons from the type box's position, then clears the list. With three
        /// entries, index 0 disables first and previous, index 1 enables all four, and index 2
        /// disables next and last. With one entry, index 0 disables all four.
        /// </summary>
        private void cbType_SelectedChanged(object o, EventArgs s)
        {
            try
            {
                // These four assignments are overwritten in every case by the two if/else blocks
                // below.
                this.btnFirst.Enabled = true;
                this.btnPre.Enabled = true;
                this.btnNext.Enabled = true;
                this.btnLast.Enabled = true;
                if (this.cbType.SelectedIndex == 0)
                {
                    this.btnFirst.Enabled = false;
                    this.btnPre.Enabled = false;
                }
                else
                {
                    this.btnFirst.Enabled = true;
                    this.btnPre.Enabled = true;
                }
                if (this.cbType.SelectedIndex == cbType.Items.Count - 1)
                {
                    this.btnNext.Enabled = false;
                    this.btnLast.Enabled = false;
                }
                else
                {
                    this.btnNext.Enabled = true;
                    this.btnLast.Enabled = true;
                }
                // Items and both image lists are cleared together, as in the other list rebuilds.
                this.lvFamily.Items.Clear();
                this.lvFamily.LargeImageList.Images.Clear();
                this.lvFamily.SmallImageList.Images.Clear();
                // The selected entry is converted to an int; an entry that is not numeric throws
                // and ends in the catch message.
                int index = Convert.ToInt32(this.cbType.SelectedItem);
                List<DbObject> rooms = new List<DbObject>();
                lvFamily.BeginUpdate();
                foreach (DbObject room in rooms)
                {
                    this.lvFamily.LargeImageList.Images.Add(room.Name, room.Image);
                    this.lvFamily.SmallImageList.Images.Add(room.Name, room.Image);
                    ListViewItem item = new ListViewItem();
                    item.Text = room.Name;
                    item.Tag = room;
                    item.ImageKey = room.Name;
                    ListViewItem.ListViewSubItem version = new ListViewItem.ListViewSubItem();
                    version.Text = room.Version;
                    item.SubItems.Add(version);
                    ListViewItem.ListViewSubItem date = new ListViewItem.ListViewSubItem();
                    date.Text = room.Date.ToString();
                    item.SubItems.Add(date);
                    ListViewItem.ListViewSubItem place = new ListViewItem.ListViewSubItem();
                    place.Text = currentDB.CategoryTable[room.ParentId].Name;
                    item.SubItems.Add(place);
                    ListViewItem.ListViewSubItem description = new ListViewItem.ListViewSubItem();
                    description.Text = room.Description;
                    item.SubItems.Add(description);
                    this.lvFamily.Items.Add(item);
                }
                lvFamily.EndUpdate();
                lvFamily.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region 构件按钮

        private void btnFirst_Click(object o, EventArgs s)
        {
            // Setting SelectedIndex raises SelectedIndexChanged when the index changes, and that
            // handler updates the buttons and the list.
            this.cbType.SelectedIndex = 0;
            lvFamily.Focus();
        }

        private void btnPre_Click(object o, EventArgs s)
        {
            // The guard keeps the index from going to -1, which would clear the selection.
            if (this.cbType.SelectedIndex != 0)
            {
                --this.cbType.SelectedIndex;
            }
            lvFamily.Focus();
        }

        private void btnNext_Click(object o, EventArgs s)
        {
            // The bound check keeps the index inside Items.
            if (this.cbType.SelectedIndex < cbType.Items.Count - 1)
            {
                ++this.cbType.SelectedIndex;
            }
            lvFamily.Focus();
        }

        private void btnLast_Click(object o, EventArgs s)
        {
            // With an empty Items this sets -1 and clears the selection.
            this.cbType.SelectedIndex = this.cbType.Items.Count - 1;
            lvFamily.Focus();
        }

        #endregion

        #endregion

        #region 本地、远程数据库

        /// <summary>
        /// 本地数据改变事件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void rbLocal_CheckedChanged(object o, EventArgs s)
        {
            // Runs both when rbLocal is checked and when it is unchecked. When checked, dbs is
            // replaced by the local SQLite database named after Revit's version number (for
            // version v, "standardroom_v.db"), the tree is refilled, login and the server-only
            // controls are turned off and the selection is reset. The choice is then saved to the
            // config file. On an exception the previous radio button is checked again, which runs
            // its own handler.
            if (rbLocal.Checked)
            {
                try
                {
                    dbs.Clear();
                    // Clearing dbs first means it holds exactly one database, the one that dbs[0]
                    // lookups in WhenCategoryChange rely on.
                    dbs.Add(RelationDatabase.GetSqliteDB(string.Format(@"standardroom_{0}.db", _app.Application.VersionNumber),
                        _app.Application.VersionNumber));
                    if (dbs.Count < 1)
                    {
                        MessageBox.Show("无历史数据");
                        rbLocal.Checked = false;
                        this.Close();
                    }
                    RelationDatabase.FillTree(this.trCategory, dbs);
                    this.lvFamily.Items.Clear();
                    // In local mode the permission wrappers run their actions directly.
                    this.enableLogin = false;
                    this.btnUpdate.Visible = false;
                    this.tsddbUser.Enabled = false;
                    this.btnMessageToolStrip.Visible = false;
                    this.lastRadioButton = this.rbLocal;
                    // Category is cleared before subject; the category setter disables add and
                    // paging, and the subject setter does nothing for null.
                    this.CurrentCategory = null;
                    this.CurrentSubject = null;
                    // The field is written directly, so WhenFamilyChange does not run and the
                    // delete, open and update buttons keep their state.
                    this.currentRoom = null;
                    // The message poll stops in local mode.
                    this.timer1.Enabled = false;

                    // Saving LocalDbData makes the Load handler pick local next time the form
                    // opens.
                    LocalDbData data = new LocalDbData("");
                    ConfigUtils.WriteStandardRoomXmlFile(ConfigUtils.GetStandardRoomConfigFileName(), data);
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Message);
                    if (lastRadioButton != null)
                    {
                        this.lastRadioButton.Checked = true;
                    }
                }
            }
            else
            {
                // Remembers rbLocal when it is unchecked, so a failed switch to the server can go
                // back to local.
                lastRadioButton = rbLocal;
            }
        }

        private void rbTrial_CheckedChanged(object o, EventArgs s)
        {
        }

        /// <summary>
        /// 远程数据改变事件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void rbRemote_CheckedChanged(object o, EventArgs s)
        {
            // Acts only when rbServer becomes checked; there is no branch for unchecking. The
            // server address, user and password come from Database\standardroom_connect.xml under
            // the application root, read with the key version given at each call.
            if (rbServer.Checked)
            {
                try
                {
                    dbs.Clear();
                    string configFile = AssistFunc.GetAppRootPath() + @"\Database\standardroom_connect.xml";

                    string server = XmlUtils.GetDataFromConfigFile(configFile, "DbPath", "2.1.1.0");
                    // An empty server entry means the file lacks DbPath; the previous radio button
                    // is checked again and nothing is loaded.
                    if (server == "")
                    {
                        MessageBox.Show(@"配置文件缺失，无法连接服务器!");
                        this.lastRadioButton.Checked = true;
                    }
                    else
                    {
                        // The server choice is written to the config file before GetMySqlDb is
                        // called.
                        ServerDbData data = new ServerDbData("", "", "");
                        ConfigUtils.WriteStandardRoomXmlFile(ConfigUtils.GetStandardRoomConfigFileName(), data);
                        // The server database is named "standardroom_" plus Revit's version
                        // number, matching the local file name without ".db".
                        RelationDatabase RDBstandard = RelationDatabase.GetMySqlDb(new ConnectData(server,
                            XmlUtils.GetDataFromConfigFile(configFile, "User", "2.1.1.0"),
                            XmlUtils.GetDataFromConfigFile(configFile, "Password", "2.1.1.0")),
                           string.Format(@"standardroom_{0}", this._app.Application.VersionNumber));
                        dbs.Add(RDBstandard);
                        if (dbs.Count < 1)
                        {
                            MessageBox.Show("远程数据库更新失败");
                            this.rbLocal.Checked = true;
                            return;
                        }
                        RelationDatabase.FillTree(this.trCategory, dbs);
                        this.lvFamily.Items.Clear();
                        // Server mode turns on login for the wrappers and enables the user menu.
                        // It tries the default user from the config file, resets the selection and
                        // starts the message timer.
                        this.enableLogin = true;
                        this.tsddbUser.Enabled = true;
                        this.GetCustomUser();
                        this.lastRadioButton = this.rbServer;
                        this.CurrentCategory = null;
                        this.CurrentSubject = null;
                        this.currentRoom = null;
                        this.timer1.Enabled = true;
                    }
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Message);
                    if (lastRadioButton != null)
                    {
                        this.lastRadioButton.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// 使用配置文件中的默认用户登录
        /// </summary>
        private void GetCustomUser()
        {
            // Reads the Admin user name and the Custom password from the connection file and loads
            // that user from BimServerDB.Default. The stored password is compared with
            // DbUser.ToMd5 of the configured one. A missing user or a mismatch returns silently,
            // leaving login to the wrappers; a match has the same effects as a successful MyLogin.
            string configFile = AssistFunc.GetAppRootPath() + @"\Database\standardroom_connect.xml";
            DbUser user = DbUser.GetUser(XmlUtils.GetDataFromConfigFile(configFile, "Admin", "2.1.1.0"), BimServerDB.Default);
            if (user == null)
            {
                return;
            }
            string passwd = XmlUtils.GetDataFromConfigFile(configFile, "Custom", "2.1.1.0");
            if (!user.Password.Equals(DbUser.ToMd5(passwd)))
            {
                return;
            }
            this.currentUser = user;
            user.IncreaseCount();
            this.toolStripStatusLabel2.Text = "";
            this.toolStripStatusLabel3.Text = string.Format("欢迎您，{0}", this.currentUser.Name);
            this.SetMessageToolStripText();
        }

        #endregion

        #region 变更构件

        /// <summary>
        /// 变更构件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void btnUpdate_Click(object o, EventArgs s)
        {
            updateFamily();
        }

        /// <summary>
        /// 变更构件
        /// </summary>
        private void updateFamily()
        {
            // Same wrapper pattern, gated by CanExport.
            if (!enableLogin)
            {
                DoUpdate();
                return;
            }
            if (this.currentUser == null)
            {
                this.MyLogin();
            }
            if (this.currentUser != null)
            {
                if (this.currentUser.CanExport())
                {
                    DoUpdate();
                }
                else
                {
                    MessageBox.Show("您没有权限变更标准室!");
                }
            }
        }

        /// <summary>
        /// 变更构件
        /// </summary>
        private void DoUpdate()
        {
        }
        #endregion

        #region 消息

        /// <summary>
        /// Runs every 5000 ms while timer1 is enabled: on in the designer, off in local mode, on
        /// again for the server. With a logged-in user, the button and menu text show the new
        /// message count, for 3 something like "you have 3 new messages". Any exception is
        /// swallowed, so a failing query does not interrupt the window.
        /// </summary>
        private void timer1_Tick(object o, EventArgs s)
        {
            try
            {
                if (currentUser != null)
                {
                    if (currentUser.NewMessageCount > 0)
                    {
                        this.btnMessageToolStrip.Text = @"您有" + currentUser.NewMessageCount + @"条" + @"最新的消息";
                        this.miMessageTool.Text = @"您有" + currentUser.NewMessageCount + @"条" + @"最新的消息";
                    }
                    else
                    {
                        this.btnMessageToolStrip.Text = @"您没有最新的消息";
                        this.miMessageTool.Text = @"您没有最新的消息";
                    }
                    SetMessageToolStripText();
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetMessageToolStripText()
        {
            // Shows the change-password item and makes the message button visible and enabled; it
            // is called after every login and on every timer tick.
            this.btnMessageToolStrip.Visible = false;
            this.miChangePassword.Visible = true;
            this.btnMessageToolStrip.Visible = true;
            this.btnMessageToolStrip.Enabled = true;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void smiSendMessage_Click(object o, EventArgs s)
        {
            // The send and read dialogs get currentUser; they open from btnMessageToolStrip, which
            // is enabled after a login and disabled by Logout.
            DlgSendMessage dma = new DlgSendMessage(currentUser);
            dma.ShowDialog(this);
        }

        private void smiReadMessage_Click(object o, EventArgs s)
        {
            DlgMessageBox dmb = new DlgMessageBox(currentUser);
            dmb.ShowDialog(this);
        }

        #endregion

        private void gbBrowser_Paint(object sender, PaintEventArgs e)
        {
        }

        private void gbbBrowser_Enter(object sender, EventArgs e)
        {
        }

        private void hyGroupBoxBlackSide3_Enter(object sender, EventArgs e)
        {
        }

        #region 窗体设计

        /// <summary>
        /// The components container owns the image lists, context menus and timer created with it
        /// in InitializeComponent, so disposing it frees those before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out every control, with most text, sizes and positions read from
        /// resources through ApplyResources ("$this" is the form itself). Event wiring here covers
        /// AfterSelect, button and menu clicks, radio-button CheckedChanged, the timer Tick and
        /// Load. Notable settings: the view slider ranges 0 to 2 with LargeChange 1, the list sorts
        /// ascending and starts in Details view, the timer starts enabled at 5000 ms, and btnCancel
        /// is the form's CancelButton with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgMain));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.hyGroupBoxBlackSide3 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.trCategory = new System.Windows.Forms.TreeView();
            this.ilTree = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCreateCategory = new System.Windows.Forms.Button();
            this.btnEditCategory = new System.Windows.Forms.Button();
            this.btnDelCategory = new System.Windows.Forms.Button();
            this.gbbBrowser = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnLast = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPre = new System.Windows.Forms.Button();
            this.btnFirst = new System.Windows.Forms.Button();
            this.btnAddFamily = new System.Windows.Forms.Button();
            this.trackBar = new System.Windows.Forms.TrackBar();
            this.btnDelFamily = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.lvFamily = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chVersion = new System.Windows.Forms.ColumnHeader();
            this.chDate = new System.Windows.Forms.ColumnHeader();
            this.chPlace = new System.Windows.Forms.ColumnHeader();
            this.chDescription = new System.Windows.Forms.ColumnHeader();
            this.ilLarge = new System.Windows.Forms.ImageList(this.components);
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsddbFile = new System.Windows.Forms.ToolStripDropDownButton();
            this.miFile1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miFile2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFileSub = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSub1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSub2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddbDatabase = new System.Windows.Forms.ToolStripDropDownButton();
            this.miImport = new System.Windows.Forms.ToolStripMenuItem();
            this.miExport = new System.Windows.Forms.ToolStripMenuItem();
            this.miDatabaseSpare = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddbTools = new System.Windows.Forms.ToolStripDropDownButton();
            this.miTools1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miTools2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tslTitle = new System.Windows.Forms.ToolStripLabel();
            this.tsddbUser = new System.Windows.Forms.ToolStripDropDownButton();
            this.miLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.miRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.miChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.miLogout = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMessageToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.smiSendMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.miMessageTool = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsViewsListBox = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miAddFamily = new System.Windows.Forms.ToolStripMenuItem();
            this.miDelFamily = new System.Windows.Forms.ToolStripMenuItem();
            this.miRenameFamily = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditFamily = new System.Windows.Forms.ToolStripMenuItem();
            this.miFamilySpare = new System.Windows.Forms.ToolStripMenuItem();
            this.miListSpare = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miAddCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.miTreeAddFamily = new System.Windows.Forms.ToolStripMenuItem();
            this.miDelCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.miRenameCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.miImportFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.miTreeSpare = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsSubject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miSubjectAddCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.miSubjectExport = new System.Windows.Forms.ToolStripMenuItem();
            this.miSubjectImport = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsControls = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miDisableAll = new System.Windows.Forms.ToolStripMenuItem();
            this.miEnableAll = new System.Windows.Forms.ToolStripMenuItem();
            this.miDisableAllGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsSpare = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miSpare1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miSpare2 = new System.Windows.Forms.ToolStripMenuItem();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsddbStatus = new System.Windows.Forms.ToolStripDropDownButton();
            this.miStatus1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miStatus2 = new System.Windows.Forms.ToolStripMenuItem();
            this.miStatus3 = new System.Windows.Forms.ToolStripMenuItem();
            this.miStatus4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.rbLocal = new System.Windows.Forms.RadioButton();
            this.rbTrial = new System.Windows.Forms.RadioButton();
            this.rbServer = new System.Windows.Forms.RadioButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.hyGroupBoxBlackSide3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.gbbBrowser.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.cmsViewsListBox.SuspendLayout();
            this.cmsTree.SuspendLayout();
            this.cmsSubject.SuspendLayout();
            this.cmsControls.SuspendLayout();
            this.cmsSpare.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.hyGroupBoxBlackSide3);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.gbBrowser_Paint);
            this.splitContainer1.Panel2.Controls.Add(this.gbbBrowser);
            // 
            // hyGroupBoxBlackSide3
            // 
            this.hyGroupBoxBlackSide3.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.hyGroupBoxBlackSide3, "hyGroupBoxBlackSide3");
            this.hyGroupBoxBlackSide3.Name = "hyGroupBoxBlackSide3";
            this.hyGroupBoxBlackSide3.TabStop = false;
            this.hyGroupBoxBlackSide3.Enter += new System.EventHandler(this.hyGroupBoxBlackSide3_Enter);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.trCategory, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // trCategory
            // 
            this.trCategory.AllowDrop = true;
            resources.ApplyResources(this.trCategory, "trCategory");
            this.trCategory.ImageList = this.ilTree;
            this.trCategory.Name = "trCategory";
            this.trCategory.TabStop = false;
            this.trCategory.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trCategory_AfterSelect);
            // 
            // ilTree
            // 
            this.ilTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTree.ImageStream")));
            this.ilTree.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTree.Images.SetKeyName(0, "image0");
            this.ilTree.Images.SetKeyName(1, "image1");
            this.ilTree.Images.SetKeyName(2, "image2");
            this.ilTree.Images.SetKeyName(3, "image3");
            this.ilTree.Images.SetKeyName(4, "image4");
            this.ilTree.Images.SetKeyName(5, "image5");
            this.ilTree.Images.SetKeyName(6, "image6");
            this.ilTree.Images.SetKeyName(7, "image7");
            this.ilTree.Images.SetKeyName(8, "image8");
            this.ilTree.Images.SetKeyName(9, "image9");
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.btnCreateCategory, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnEditCategory, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnDelCategory, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // btnCreateCategory
            // 
            resources.ApplyResources(this.btnCreateCategory, "btnCreateCategory");
            this.btnCreateCategory.ImageList = this.ilTree;
            this.btnCreateCategory.Name = "btnCreateCategory";
            this.btnCreateCategory.UseVisualStyleBackColor = true;
            this.btnCreateCategory.Click += new System.EventHandler(this.btnAddCategory_Click);
            // 
            // btnEditCategory
            // 
            resources.ApplyResources(this.btnEditCategory, "btnEditCategory");
            this.btnEditCategory.ImageList = this.ilTree;
            this.btnEditCategory.Name = "btnEditCategory";
            this.btnEditCategory.UseVisualStyleBackColor = true;
            this.btnEditCategory.Click += new System.EventHandler(this.btnEditCategory_Click);
            // 
            // btnDelCategory
            // 
            resources.ApplyResources(this.btnDelCategory, "btnDelCategory");
            this.btnDelCategory.ImageList = this.ilTree;
            this.btnDelCategory.Name = "btnDelCategory";
            this.btnDelCategory.UseVisualStyleBackColor = true;
            this.btnDelCategory.Click += new System.EventHandler(this.btnDelCategory_Click);
            // 
            // gbbBrowser
            // 
            this.gbbBrowser.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.gbbBrowser, "gbbBrowser");
            this.gbbBrowser.Name = "gbbBrowser";
            this.gbbBrowser.TabStop = false;
            this.gbbBrowser.Enter += new System.EventHandler(this.gbbBrowser_Enter);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.lvFamily, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnUpdate);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.btnLast);
            this.panel1.Controls.Add(this.btnNext);
            this.panel1.Controls.Add(this.btnPre);
            this.panel1.Controls.Add(this.btnFirst);
            this.panel1.Controls.Add(this.btnAddFamily);
            this.panel1.Controls.Add(this.trackBar);
            this.panel1.Controls.Add(this.btnDelFamily);
            this.panel1.Controls.Add(this.btnOpen);
            this.panel1.Controls.Add(this.cbType);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.ImageList = this.ilTree;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnLast
            // 
            resources.ApplyResources(this.btnLast, "btnLast");
            this.btnLast.Name = "btnLast";
            this.btnLast.UseVisualStyleBackColor = true;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPre
            // 
            resources.ApplyResources(this.btnPre, "btnPre");
            this.btnPre.Name = "btnPre";
            this.btnPre.UseVisualStyleBackColor = true;
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
            // 
            // btnFirst
            // 
            resources.ApplyResources(this.btnFirst, "btnFirst");
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.UseVisualStyleBackColor = true;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnAddFamily
            // 
            resources.ApplyResources(this.btnAddFamily, "btnAddFamily");
            this.btnAddFamily.ImageList = this.ilTree;
            this.btnAddFamily.Name = "btnAddFamily";
            this.btnAddFamily.UseVisualStyleBackColor = true;
            this.btnAddFamily.Click += new System.EventHandler(this.btnAddFamily_Click);
            // 
            // trackBar
            // 
            resources.ApplyResources(this.trackBar, "trackBar");
            this.trackBar.LargeChange = 1;
            this.trackBar.Maximum = 2;
            this.trackBar.Name = "trackBar";
            this.trackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar.Scroll += new System.EventHandler(this.trackBar_Scroll);
            // 
            // btnDelFamily
            // 
            resources.ApplyResources(this.btnDelFamily, "btnDelFamily");
            this.btnDelFamily.ImageList = this.ilTree;
            this.btnDelFamily.Name = "btnDelFamily";
            this.btnDelFamily.UseVisualStyleBackColor = true;
            this.btnDelFamily.Click += new System.EventHandler(this.btnDelFamily_Click);
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.ImageList = this.ilTree;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.Name = "cbType";
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedChanged);
            // 
            // lvFamily
            // 
            this.lvFamily.AllowColumnReorder = true;
            this.lvFamily.AllowDrop = true;
            this.lvFamily.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chVersion,
            this.chDate,
            this.chPlace,
            this.chDescription});
            this.lvFamily.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lvFamily, "lvFamily");
            this.lvFamily.FullRowSelect = true;
            this.lvFamily.GridLines = true;
            this.lvFamily.HideSelection = false;
            this.lvFamily.LargeImageList = this.ilLarge;
            this.lvFamily.Name = "lvFamily";
            this.lvFamily.SmallImageList = this.ilSmall;
            this.lvFamily.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvFamily.TileSize = new System.Drawing.Size(1, 1);
            this.lvFamily.UseCompatibleStateImageBehavior = false;
            this.lvFamily.View = System.Windows.Forms.View.Details;
            this.lvFamily.SelectedIndexChanged += new System.EventHandler(this.lvFamily_SelectedIndexChanged);
            // 
            // chName
            // 
            resources.ApplyResources(this.chName, "chName");
            // 
            // chVersion
            // 
            resources.ApplyResources(this.chVersion, "chVersion");
            // 
            // chDate
            // 
            resources.ApplyResources(this.chDate, "chDate");
            // 
            // chPlace
            // 
            resources.ApplyResources(this.chPlace, "chPlace");
            // 
            // chDescription
            // 
            resources.ApplyResources(this.chDescription, "chDescription");
            // 
            // ilLarge
            // 
            this.ilLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilLarge, "ilLarge");
            this.ilLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilSmall
            // 
            this.ilSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilSmall, "ilSmall");
            this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsddbFile,
            this.tsddbDatabase,
            this.tsddbTools,
            this.tslTitle,
            this.tsddbUser,
            this.btnMessageToolStrip});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsddbFile
            // 
            this.tsddbFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFile1,
            this.miFile2,
            this.tsmiFileSub});
            resources.ApplyResources(this.tsddbFile, "tsddbFile");
            this.tsddbFile.Name = "tsddbFile";
            // 
            // miFile1
            // 
            this.miFile1.Name = "miFile1";
            resources.ApplyResources(this.miFile1, "miFile1");
            this.miFile1.Click += new System.EventHandler(this.miFile1_Click);
            // 
            // miFile2
            // 
            this.miFile2.Name = "miFile2";
            resources.ApplyResources(this.miFile2, "miFile2");
            this.miFile2.Click += new System.EventHandler(this.miFile2_Click);
            // 
            // tsmiFileSub
            // 
            this.tsmiFileSub.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFileSub1,
            this.miFileSub2});
            this.tsmiFileSub.Name = "tsmiFileSub";
            resources.ApplyResources(this.tsmiFileSub, "tsmiFileSub");
            // 
            // miFileSub1
            // 
            this.miFileSub1.Name = "miFileSub1";
            resources.ApplyResources(this.miFileSub1, "miFileSub1");
            // 
            // miFileSub2
            // 
            this.miFileSub2.Name = "miFileSub2";
            resources.ApplyResources(this.miFileSub2, "miFileSub2");
            // 
            // tsddbDatabase
            // 
            this.tsddbDatabase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miImport,
            this.miExport,
            this.miDatabaseSpare});
            resources.ApplyResources(this.tsddbDatabase, "tsddbDatabase");
            this.tsddbDatabase.Name = "tsddbDatabase";
            // 
            // miImport
            // 
            this.miImport.Name = "miImport";
            resources.ApplyResources(this.miImport, "miImport");
            this.miImport.Click += new System.EventHandler(this.miImport_Click);
            // 
            // miExport
            // 
            resources.ApplyResources(this.miExport, "miExport");
            this.miExport.Name = "miExport";
            this.miExport.Click += new System.EventHandler(this.miExport_Click);
            // 
            // miDatabaseSpare
            // 
            this.miDatabaseSpare.Name = "miDatabaseSpare";
            resources.ApplyResources(this.miDatabaseSpare, "miDatabaseSpare");
            this.miDatabaseSpare.Click += new System.EventHandler(this.miDatabaseSpare_Click);
            // 
            // tsddbTools
            // 
            this.tsddbTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miTools1,
            this.miTools2});
            resources.ApplyResources(this.tsddbTools, "tsddbTools");
            this.tsddbTools.Name = "tsddbTools";
            // 
            // miTools1
            // 
            this.miTools1.Name = "miTools1";
            resources.ApplyResources(this.miTools1, "miTools1");
            this.miTools1.Click += new System.EventHandler(this.miTools1_Click);
            // 
            // miTools2
            // 
            this.miTools2.Name = "miTools2";
            resources.ApplyResources(this.miTools2, "miTools2");
            this.miTools2.Click += new System.EventHandler(this.miTools2_Click);
            // 
            // tslTitle
            // 
            this.tslTitle.Name = "tslTitle";
            resources.ApplyResources(this.tslTitle, "tslTitle");
            // 
            // tsddbUser
            // 
            this.tsddbUser.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLogin,
            this.miRegister,
            this.miChangePassword,
            this.miLogout});
            resources.ApplyResources(this.tsddbUser, "tsddbUser");
            this.tsddbUser.Name = "tsddbUser";
            this.tsddbUser.Click += new System.EventHandler(this.tsddbUser_Click);
            // 
            // miLogin
            // 
            this.miLogin.Name = "miLogin";
            resources.ApplyResources(this.miLogin, "miLogin");
            this.miLogin.Click += new System.EventHandler(this.miLogin_Click);
            // 
            // miRegister
            // 
            this.miRegister.Name = "miRegister";
            resources.ApplyResources(this.miRegister, "miRegister");
            this.miRegister.Click += new System.EventHandler(this.miRegister_Click);
            // 
            // miChangePassword
            // 
            this.miChangePassword.Name = "miChangePassword";
            resources.ApplyResources(this.miChangePassword, "miChangePassword");
            this.miChangePassword.Click += new System.EventHandler(this.miChangePassword_Click);
            // 
            // miLogout
            // 
            this.miLogout.Name = "miLogout";
            resources.ApplyResources(this.miLogout, "miLogout");
            this.miLogout.Click += new System.EventHandler(this.miLogout_Click);
            // 
            // btnMessageToolStrip
            // 
            this.btnMessageToolStrip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smiSendMessage,
            this.miMessageTool});
            resources.ApplyResources(this.btnMessageToolStrip, "btnMessageToolStrip");
            this.btnMessageToolStrip.Name = "btnMessageToolStrip";
            // 
            // smiSendMessage
            // 
            this.smiSendMessage.Name = "smiSendMessage";
            resources.ApplyResources(this.smiSendMessage, "smiSendMessage");
            this.smiSendMessage.Click += new System.EventHandler(this.smiSendMessage_Click);
            // 
            // miMessageTool
            // 
            this.miMessageTool.Name = "miMessageTool";
            resources.ApplyResources(this.miMessageTool, "miMessageTool");
            this.miMessageTool.Click += new System.EventHandler(this.smiReadMessage_Click);
            // 
            // cmsViewsListBox
            // 
            this.cmsViewsListBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAddFamily,
            this.miDelFamily,
            this.miRenameFamily,
            this.miEditFamily,
            this.miFamilySpare,
            this.miListSpare});
            this.cmsViewsListBox.Name = "cmsViewsListBox";
            resources.ApplyResources(this.cmsViewsListBox, "cmsViewsListBox");
            // 
            // miAddFamily
            // 
            resources.ApplyResources(this.miAddFamily, "miAddFamily");
            this.miAddFamily.Name = "miAddFamily";
            this.miAddFamily.Click += new System.EventHandler(this.miAddFamily_Click);
            // 
            // miDelFamily
            // 
            resources.ApplyResources(this.miDelFamily, "miDelFamily");
            this.miDelFamily.Name = "miDelFamily";
            this.miDelFamily.Click += new System.EventHandler(this.miDelFamily_Click);
            // 
            // miRenameFamily
            // 
            resources.ApplyResources(this.miRenameFamily, "miRenameFamily");
            this.miRenameFamily.Name = "miRenameFamily";
            this.miRenameFamily.Click += new System.EventHandler(this.miRenameFamily_Click);
            // 
            // miEditFamily
            // 
            resources.ApplyResources(this.miEditFamily, "miEditFamily");
            this.miEditFamily.Name = "miEditFamily";
            this.miEditFamily.Click += new System.EventHandler(this.miEditFamily_Click);
            // 
            // miFamilySpare
            // 
            resources.ApplyResources(this.miFamilySpare, "miFamilySpare");
            this.miFamilySpare.Name = "miFamilySpare";
            this.miFamilySpare.Click += new System.EventHandler(this.miFamilySpare_Click);
            // 
            // miListSpare
            // 
            this.miListSpare.Name = "miListSpare";
            resources.ApplyResources(this.miListSpare, "miListSpare");
            this.miListSpare.Click += new System.EventHandler(this.miListSpare_Click);
            // 
            // cmsTree
            // 
            this.cmsTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAddCategory,
            this.miTreeAddFamily,
            this.miDelCategory,
            this.miRenameCategory,
            this.miEditCategory,
            this.miImportFolder,
            this.miTreeSpare});
            this.cmsTree.Name = "cmsTree";
            resources.ApplyResources(this.cmsTree, "cmsTree");
            // 
            // miAddCategory
            // 
            resources.ApplyResources(this.miAddCategory, "miAddCategory");
            this.miAddCategory.Name = "miAddCategory";
            this.miAddCategory.Click += new System.EventHandler(this.miAddCategory_Click);
            // 
            // miTreeAddFamily
            // 
            resources.ApplyResources(this.miTreeAddFamily, "miTreeAddFamily");
            this.miTreeAddFamily.Name = "miTreeAddFamily";
            this.miTreeAddFamily.Click += new System.EventHandler(this.miTreeAddFamily_Click);
            // 
            // miDelCategory
            // 
            resources.ApplyResources(this.miDelCategory, "miDelCategory");
            this.miDelCategory.Name = "miDelCategory";
            this.miDelCategory.Click += new System.EventHandler(this.miDelCategory_Click);
            // 
            // miRenameCategory
            // 
            resources.ApplyResources(this.miRenameCategory, "miRenameCategory");
            this.miRenameCategory.Name = "miRenameCategory";
            this.miRenameCategory.Click += new System.EventHandler(this.tsmiChangeCategra_Click);
            // 
            // miEditCategory
            // 
            resources.ApplyResources(this.miEditCategory, "miEditCategory");
            this.miEditCategory.Name = "miEditCategory";
            this.miEditCategory.Click += new System.EventHandler(this.miEditCategory_Click);
            // 
            // miImportFolder
            // 
            resources.ApplyResources(this.miImportFolder, "miImportFolder");
            this.miImportFolder.Name = "miImportFolder";
            this.miImportFolder.Click += new System.EventHandler(this.miImportFolder_Click);
            // 
            // miTreeSpare
            // 
            resources.ApplyResources(this.miTreeSpare, "miTreeSpare");
            this.miTreeSpare.Name = "miTreeSpare";
            this.miTreeSpare.Click += new System.EventHandler(this.miTreeSpare_Click);
            // 
            // cmsSubject
            // 
            this.cmsSubject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSubjectAddCategory,
            this.miSubjectExport,
            this.miSubjectImport});
            this.cmsSubject.Name = "cmsSubject";
            resources.ApplyResources(this.cmsSubject, "cmsSubject");
            // 
            // miSubjectAddCategory
            // 
            resources.ApplyResources(this.miSubjectAddCategory, "miSubjectAddCategory");
            this.miSubjectAddCategory.Name = "miSubjectAddCategory";
            this.miSubjectAddCategory.Click += new System.EventHandler(this.miSubjectAddCategory_Click);
            // 
            // miSubjectExport
            // 
            resources.ApplyResources(this.miSubjectExport, "miSubjectExport");
            this.miSubjectExport.Name = "miSubjectExport";
            this.miSubjectExport.Click += new System.EventHandler(this.miSubjectExport_Click);
            // 
            // miSubjectImport
            // 
            resources.ApplyResources(this.miSubjectImport, "miSubjectImport");
            this.miSubjectImport.Name = "miSubjectImport";
            this.miSubjectImport.Click += new System.EventHandler(this.miSubjectImport_Click);
            // 
            // cmsControls
            // 
            this.cmsControls.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDisableAll,
            this.miEnableAll,
            this.miDisableAllGroups});
            this.cmsControls.Name = "cmsControls";
            resources.ApplyResources(this.cmsControls, "cmsControls");
            // 
            // miDisableAll
            // 
            resources.ApplyResources(this.miDisableAll, "miDisableAll");
            this.miDisableAll.Name = "miDisableAll";
            this.miDisableAll.Click += new System.EventHandler(this.miDisableAll_Click);
            // 
            // miEnableAll
            // 
            resources.ApplyResources(this.miEnableAll, "miEnableAll");
            this.miEnableAll.Name = "miEnableAll";
            this.miEnableAll.Click += new System.EventHandler(this.miEnableAll_Click);
            // 
            // miDisableAllGroups
            // 
            resources.ApplyResources(this.miDisableAllGroups, "miDisableAllGroups");
            this.miDisableAllGroups.Name = "miDisableAllGroups";
            this.miDisableAllGroups.Click += new System.EventHandler(this.miDisableAllGroups_Click);
            // 
            // cmsSpare
            // 
            this.cmsSpare.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSpare1,
            this.miSpare2});
            this.cmsSpare.Name = "cmsSpare";
            resources.ApplyResources(this.cmsSpare, "cmsSpare");
            // 
            // miSpare1
            // 
            resources.ApplyResources(this.miSpare1, "miSpare1");
            this.miSpare1.Name = "miSpare1";
            this.miSpare1.Click += new System.EventHandler(this.miSpare1_Click);
            // 
            // miSpare2
            // 
            resources.ApplyResources(this.miSpare2, "miSpare2");
            this.miSpare2.Name = "miSpare2";
            this.miSpare2.Click += new System.EventHandler(this.miSpare2_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Spring = true;
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            resources.ApplyResources(this.progressBar, "progressBar");
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddbStatus,
            this.statusLabel,
            this.progressBar,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
            // 
            // tsddbStatus
            // 
            this.tsddbStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsddbStatus.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miStatus1,
            this.miStatus2,
            this.miStatus3,
            this.miStatus4});
            resources.ApplyResources(this.tsddbStatus, "tsddbStatus");
            this.tsddbStatus.Name = "tsddbStatus";
            this.tsddbStatus.Click += new System.EventHandler(this.tsddbStatus_Click);
            // 
            // miStatus1
            // 
            this.miStatus1.Name = "miStatus1";
            resources.ApplyResources(this.miStatus1, "miStatus1");
            this.miStatus1.Click += new System.EventHandler(this.miStatus1_Click);
            // 
            // miStatus2
            // 
            this.miStatus2.Name = "miStatus2";
            resources.ApplyResources(this.miStatus2, "miStatus2");
            this.miStatus2.Click += new System.EventHandler(this.miStatus2_Click);
            // 
            // miStatus3
            // 
            this.miStatus3.Name = "miStatus3";
            resources.ApplyResources(this.miStatus3, "miStatus3");
            this.miStatus3.Click += new System.EventHandler(this.miStatus3_Click);
            // 
            // miStatus4
            // 
            this.miStatus4.Name = "miStatus4";
            resources.ApplyResources(this.miStatus4, "miStatus4");
            this.miStatus4.Click += new System.EventHandler(this.miStatus4_Click);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            // 
            // rbLocal
            // 
            resources.ApplyResources(this.rbLocal, "rbLocal");
            this.rbLocal.Name = "rbLocal";
            this.rbLocal.UseVisualStyleBackColor = true;
            this.rbLocal.CheckedChanged += new System.EventHandler(this.rbLocal_CheckedChanged);
            // 
            // rbTrial
            // 
            resources.ApplyResources(this.rbTrial, "rbTrial");
            this.rbTrial.Name = "rbTrial";
            this.rbTrial.UseVisualStyleBackColor = true;
            this.rbTrial.CheckedChanged += new System.EventHandler(this.rbTrial_CheckedChanged);
            // 
            // rbServer
            // 
            resources.ApplyResources(this.rbServer, "rbServer");
            this.rbServer.Name = "rbServer";
            this.rbServer.UseVisualStyleBackColor = true;
            this.rbServer.CheckedChanged += new System.EventHandler(this.rbRemote_CheckedChanged);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // DlgMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.rbServer);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.rbLocal);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.rbTrial);
            this.IsMdiContainer = true;
            this.Name = "DlgMain";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgMain_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.hyGroupBoxBlackSide3.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.gbbBrowser.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.cmsViewsListBox.ResumeLayout(false);
            this.cmsTree.ResumeLayout(false);
            this.cmsSubject.ResumeLayout(false);
            this.cmsControls.ResumeLayout(false);
            this.cmsSpare.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Container for components created with it; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        /// <summary>
        /// Public like lvFamily, and also exposed through TrCategory.
        /// </summary>
        public TreeView trCategory;
        private Button btnCreateCategory;
        private Button btnDelCategory;
        private Button btnEditCategory;
        /// <summary>
        /// Both item image lists are keyed by object name and cleared whenever the list is rebuilt.
        /// </summary>
        private ImageList ilSmall;
        private ImageList ilLarge;
        private ContextMenuStrip cmsViewsListBox;
        private ContextMenuStrip cmsTree;
        private ContextMenuStrip cmsSubject;
        private ContextMenuStrip cmsControls;
        private ContextMenuStrip cmsSpare;
        private ToolStrip toolStrip1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripDropDownButton tsddbDatabase;
        private ToolStripMenuItem miImport;
        private ToolStripMenuItem miExport;
        /// <summary>
        /// Shared by the tree and the action buttons; it holds ten images keyed image0 to image9.
        /// </summary>
        private ImageList ilTree;
        private ToolStripDropDownButton tsddbTools;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel;
        /// <summary>
        /// Shown only while the list is rebuilt after an item is dragged to another category.
        /// </summary>
        private ToolStripProgressBar progressBar;
        private ToolStripMenuItem miDelCategory;
        private ToolStripMenuItem miEditCategory;
        private ToolStripMenuItem miAddCategory;
        private ToolStripMenuItem miTreeAddFamily;
        private ToolStripMenuItem miSubjectAddCategory;
        private ToolStripMenuItem miSubjectExport;
        private ToolStripMenuItem miSubjectImport;
        private ToolStripMenuItem miDisableAll;
        private ToolStripMenuItem miEnableAll;
        private ToolStripMenuItem miDisableAllGroups;
        private ToolStripMenuItem miSpare1;
        private ToolStripMenuItem miSpare2;
        private ToolStripMenuItem miAddFamily;
        private ToolStripMenuItem miDelFamily;
        private ToolStripMenuItem miEditFamily;
        private ToolStripMenuItem miRenameCategory;
        private ToolStripMenuItem miRenameFamily;
        private ToolStripMenuItem miFamilySpare;
        /// <summary>
        /// Checking rbLocal or rbServer switches the data source through its CheckedChanged
        /// handler.
        /// </summary>
        private RadioButton rbLocal;
        private RadioButton rbTrial;
        private ToolStripDropDownButton tsddbFile;
        private ToolStripMenuItem miFile1;
        private ToolStripMenuItem miFile2;
        private ToolStripLabel tslTitle;
        private RadioButton rbServer;
        private ToolStripMenuItem miImportFolder;
        private ToolStripDropDownButton tsddbStatus;
        private ToolStripMenuItem miStatus1;
        private ToolStripMenuItem miStatus2;
        private ToolStripMenuItem miStatus3;
        private ToolStripMenuItem miStatus4;
        private ToolStripMenuItem miTreeSpare;
        private ToolStripDropDownButton tsddbUser;
        private ToolStripMenuItem miLogin;
        private ToolStripMenuItem miRegister;
        private ToolStripMenuItem miChangePassword;
        private ToolStripMenuItem miLogout;
        private ToolStripMenuItem miDatabaseSpare;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripMenuItem miTools1;
        private ToolStripMenuItem miTools2;
        /// <summary>
        /// A Windows Forms timer, so timer1_Tick runs on the UI thread and can change controls
        /// directly.
        /// </summary>
        private Timer timer1;
        private ToolStripMenuItem tsmiFileSub;
        private ToolStripMenuItem miFileSub1;
        private ToolStripMenuItem miFileSub2;
        private ToolStripDropDownButton btnMessageToolStrip;
        private ToolStripMenuItem smiSendMessage;
        private ToolStripMenuItem miMessageTool;
        private ToolStripMenuItem miListSpare;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel1;
        private Button btnUpdate;
        private Label label1;
        private ComboBox cbType;
        private Label label2;
        private Button btnLast;
        private Button btnNext;
        private Button btnPre;
        private Button btnFirst;
        private Button btnAddFamily;
        private TrackBar trackBar;
        private Button btnDelFamily;
        private Button btnOpen;
        /// <summary>
        /// Public like trCategory, and also exposed through LvFamily; item tags hold DbObject
        /// instances.
        /// </summary>
        public ListView lvFamily;
        private ColumnHeader chName;
        private ColumnHeader chVersion;
        private ColumnHeader chDate;
        private ColumnHeader chPlace;
        private ColumnHeader chDescription;
        private Button btnCancel;
        private HYGroupBoxBlackSide hyGroupBoxBlackSide3;
        private HYGroupBoxBlackSide gbbBrowser;

        #endregion

        /// <summary>
        /// Holds a column index, a sort order and a case-insensitive comparer; the constructor
        /// starts at column 0 with SortOrder.None.
        /// </summary>
        public class ListViewColumnSorter : System.Collections.IComparer
        {
            /// <summary>
            /// Specifies the column to be sorted 
            /// </summary>
            public int ColumnToSort;
            /// <summary>
            /// Specifies the order in which to sort (i.e. 'Ascending'). 
            /// </summary>
            public SortOrder OrderOfSort;
            /// <summary>
            /// Case insensitive comparer object
            /// </summary>
            private System.Collections.CaseInsensitiveComparer ObjectCompare;

            /// <summary>
            /// Class constructor. Initializes various elements
            /// </summary>
            public ListViewColumnSorter()
            {
                // Initialize the column to '0'
                ColumnToSort = 0;

                // Initialize the sort order to 'none'
                OrderOfSort = SortOrder.None;

                // Initialize the CaseInsensitiveComparer object
                ObjectCompare = new System.Collections.CaseInsensitiveComparer();
            }

            /// <summary>
            /// Compares two objects; all items are treated as equal.
            /// </summary>
            /// <param name="x">First object to be compared</param>
            /// <param name="y">Second object to be compared</param>
            /// <returns>Always 0</returns>
            public int Compare(Object x, Object y)
            {
                return 0;
            }
        }
    }
}
