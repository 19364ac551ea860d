/*
 * Runs the server administration window. On the left is a department tree, in the middle the
 * selected department's members, and on the right a grid of rights for the selected member.
 * Selecting a tree node sets CurrentDepartment, whose setter reloads the member list through
 * WhenDepartmentChange and UpdateUserList. Selecting a member sets CurrentUser, whose setter fills
 * the rights grid through ShowRight, and SaveRightPermission writes the ticked rows back. The
 * logged-in account is kept in the private user field; most commands call Login when it is null
 * and then check a capability such as IsAdmin before acting. The userType string chosen at Load is
 * passed to the rights queries and to the role, right and registration dialogs, while a timer
 * refreshes message counters and an LDAP import builds departments and users from a directory
 * listing.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using Assist;

namespace DBService
{
    /// <summary>
    /// One window is shared through GetInstance, and all state below lives on that instance: the
    /// logged-in account, the selected department and the selected member.
    /// </summary>
    public class DlgServerManager : Form
    {
        /// <summary>
        /// Cached window returned by GetInstance; replaced only after the previous window has been
        /// disposed.
        /// </summary>
        static DlgServerManager dlg;
        /// <summary>
        /// Backing field of CurrentDepartment. Writing the field directly skips the
        /// WhenDepartmentChange refresh that the property setter runs, and UpdateUserList and
        /// ShowAddUser read this field.
        /// </summary>
        public DbDepartment currentDepartment;
        /// <summary>
        /// Backing field of CurrentUser. ShowRight and SaveRightPermission read it, so it must
        /// point at the member whose rights are in the grid.
        /// </summary>
        public DbUser currentUser;
        public string initialDirectory = "";


        private int time = 0;
        /// <summary>
        /// The logged-in account, null when nobody is logged in. Command methods call Login when it
        /// is null and then test it again, so a cancelled login makes the command do nothing.
        /// </summary>
        private DbUser user;
        /// <summary>
        /// Designer container; Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        /// <summary>
        /// Department tree. Department nodes carry their DbDepartment in Tag, which the select,
        /// rename and context-menu handlers test with is.
        /// </summary>
        public TreeView trDepartment;
        private Button btnAddDepartment;
        private SplitContainer splitContainer2;
        /// <summary>
        /// Member list. Each item's Tag is its DbUser, and the sub-items follow the column order
        /// Chinese name, department, count, email, remark.
        /// </summary>
        public ListView lvUser;
        private ColumnHeader unameHeader;
        private ColumnHeader DepartmentHeader;
        private Button btnAddUser;
        private Button btnEditUser;
        private Button btnRemoveUser;
        private ImageList imageList;
        private ImageList imgList;
        private ContextMenuStrip cmsUser;
        private ContextMenuStrip cmsOrg;
        private ContextMenuStrip cmsRoot;
        private ContextMenuStrip cmsRole;
        private ContextMenuStrip cmsEmptyArea;
        private ToolStrip toolStrip1;
        private ToolStripSeparator toolStripSeparator1;
        private ImageList il_UserState;
        private ToolStripDropDownButton tstbtnTools;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel1;
        private Panel panel2;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ColumnHeader emailHeader;
        private ToolStripMenuItem 删除部门ToolStripMenuItem;
        private ToolStripMenuItem 新建部门ToolStripMenuItem;
        private ToolStripMenuItem 新建部门ToolStripMenuItem1;
        private ToolStripMenuItem 添加ToolStripMenuItem;
        private ToolStripMenuItem GetRoleToolStripMenuItem;
        private ToolStripMenuItem 查看权限ToolStripMenuItem;
        private ToolStripMenuItem 添加成员ToolStripMenuItem;
        private ToolStripMenuItem 导入成员ToolStripMenuItem;
        private ToolStripMenuItem 删除成员ToolStripMenuItem;
        private ToolStripMenuItem 成员信息ToolStripMenuItem;
        private ToolStripMenuItem 更改名称ToolStripMenuItem;
        private Button btnClose;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripLabel toolStripLabel1;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripDropDownButton userToolStripDropDownButton;
        private ToolStripMenuItem 登录ToolStripMenuItem;
        private ToolStripMenuItem 注册ToolStripMenuItem;
        private ToolStripMenuItem 更改口令ToolStripMenuItem;
        private ToolStripMenuItem 注销用户ToolStripMenuItem;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel toolStripStatusLabel4;
        /// <summary>
        /// Set up in InitializeComponent as enabled with a 5000 ms interval; timer1_Tick switches
        /// it off after its first exception.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private ToolStripMenuItem ViewRightToolStripMenuItem;
        private ToolStripDropDownButton roleToolStripDropDownButton;
        private ToolStripMenuItem RoleToolStripMenuItem;
        private ToolStripMenuItem AddRoleToolStripMenuItem;
        private ToolStripMenuItem RemoveRoleToolStripMenuItem;
        private ToolStripMenuItem SetRightToolStripMenuItem;
        private ToolStripMenuItem UserRoleToolStripMenuItem;
        private ToolStripMenuItem SetRoleToolStripMenuItem;
        private ToolStripDropDownButton 消息提醒MToolStripMenuItem;
        private ToolStripMenuItem NewMsgToolStripMenuItem;
        private ToolStripMenuItem MessageToolStripMenuItem;
        private ColumnHeader countHeader;
        /// <summary>
        /// Rights grid with the columns Column2 (tick box), Column1 (name), Column5 (description)
        /// and cID (right id). ShowRight fills it by position and SaveRightPermission reads it back
        /// by these column names.
        /// </summary>
        private DataGridView dataGridView1;
        private ToolStripMenuItem 更改部门名称ToolStripMenuItem;
        private ToolStripMenuItem 退出ToolStripMenuItem;
        private Button btnSaveRight;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private Button btnImportUser;
        private Button btnRemoveDepartment;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewCheckBoxColumn Column2;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn cID;
        private ToolStripMenuItem 修改密码CToolStripMenuItem;
        private ColumnHeader remarkHeader;
        private ColumnHeader ChineseNameHeader;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupBoxBlackSide1;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupBoxBlackSide2;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupBoxBlackSide3;

        //打开服务器管理界面
        public static DlgServerManager GetInstance()
        {
            if (dlg == null || dlg.IsDisposed)
            {
                dlg = new DlgServerManager();
            }
            return dlg;
        }

        /// <summary>
        /// Runs on every CurrentDepartment assignment. It empties the rights grid, adjusts the
        /// buttons, shows the department name in the status bar and reloads the member list. A null
        /// department only disables the add-member button and leaves the list as it was.
        /// </summary>
        public void WhenDepartmentChange()
        {
            //移除所有的行
            try
            {
                // Rows.Clear throws while the grid is data-bound, so the catch detaches the data
                // source instead.
                dataGridView1.Rows.Clear();
            }
            catch
            {
                dataGridView1.DataSource = null;
            }
            if (currentDepartment != null)
            {
                // Buttons change only for an admin: department and add-member buttons are enabled,
                // while remove and edit stay off until a member is selected. For other users the
                // buttons keep their previous state.
                if (user != null && user.IsAdmin())
                {
                    this.btnAddDepartment.Enabled = true;
                    this.btnRemoveDepartment.Enabled = true;
                    this.btnAddUser.Enabled = true;

                    btnRemoveUser.Enabled = false;
                    btnEditUser.Enabled = false;
                }
                // Reads through the property getter, which returns the field the setter has just
                // assigned.
                toolStripStatusLabel1.Text = CurrentDepartment.Name;
                UpdateUserList();
            }
            else
            {
                btnAddUser.Enabled = false;
            }
        }

        /// <summary>
        /// 刷新用户列表信息
        /// </summary>
        private void UpdateUserList()
        {
            // Rebuilds lvUser from the database for currentDepartment, which must be non-null. Any
            // exception is shown in a message box, and the list keeps whatever rows were added
            // before the failure.
            try
            {
                List<DbUser> listUser = new List<DbUser>();
                //如果是admin 当前选择的部门名称是HongYe是管理部门
                if (currentDepartment.Id == 1)
                {
                    listUser = DbUser.GetAllUsers(BimServerDB.Default);
                    DbUser Owner = DbUser.GetUser("Owner", BimServerDB.Default);
                    DbUser FamilyManager = DbUser.GetUser("FamilyManager", BimServerDB.Default);
                    DbUser ProjectManager = DbUser.GetUser("ProjectManager", BimServerDB.Default);
                    DbUser ProjectMember = DbUser.GetUser("ProjectMember", BimServerDB.Default);

                    // List.Remove drops the first element equal to the looked-up account. A role
                    // row disappears only when DbUser equality matches the instance GetUser
                    // returned.
                    listUser.Remove(Owner);
                    listUser.Remove(FamilyManager);
                    listUser.Remove(ProjectManager);
                    listUser.Remove(ProjectMember);
                }
                else
                {
                    listUser = currentDepartment.GetAllUsers();
                }

                // The items are cleared first. BeginUpdate/EndUpdate then suppress repainting
                // while rows are added one by one.
                lvUser.Items.Clear();
                lvUser.BeginUpdate();
                foreach (DbUser u in listUser)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = u.Name;
                    // Tag keeps the DbUser so the selection, edit, rename and delete handlers can
                    // get back to the record.
                    item.Tag = u;
                    ListViewItem.ListViewSubItem columnName = new ListViewItem.ListViewSubItem();
                    columnName.Text = u.ChineseName;
                    item.SubItems.Add(columnName);

                    ListViewItem.ListViewSubItem columnDpt = new ListViewItem.ListViewSubItem();
                    // Every row shows the current department's name, including in the id 1 case
                    // where the users come from all departments.
                    columnDpt.Text = currentDepartment.Name;
                    item.SubItems.Add(columnDpt);

                    //显示次数
                    ListViewItem.ListViewSubItem count = new ListViewItem.ListViewSubItem();
                    // GetCount is called once per listed user while the row is built.
                    count.Text = u.GetCount().ToString();
                    item.SubItems.Add(count);

                    ListViewItem.ListViewSubItem columEmail = new ListViewItem.ListViewSubItem();
                    columEmail.Text = u.Email;
                    item.SubItems.Add(columEmail);

                    ListViewItem.ListViewSubItem columnRemark = new ListViewItem.ListViewSubItem();
                    columnRemark.Text = u.Remark;
                    item.SubItems.Add(columnRemark);

                    lvUser.Items.Add(item);
                }
                lvUser.EndUpdate();
                // Focusing the list lets the selection highlight show at once.
                lvUser.Focus();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Runs on every CurrentUser assignment. A member enables remove and edit for an admin and
        /// loads that member's rights through ShowRight. Null disables both buttons and leaves the
        /// grid's contents untouched.
        /// </summary>
        public void WhenUserChange()
        {
            if (CurrentUser != null)
            {
                if (user.IsAdmin())
                {
                    btnRemoveUser.Enabled = true;
                    btnEditUser.Enabled = true;
                }
                ShowRight();
            }
            else
            {
                btnRemoveUser.Enabled = false;
                btnEditUser.Enabled = false;
            }
        }

        //当前登录用户的权限类型
        private string userType = "";

        //部门管理
        public DbDepartment CurrentDepartment
        {
            get 
            { 
                return currentDepartment; 
            }
            // Every assignment, including a repeat of the same department or null, runs
            // WhenDepartmentChange and its database reload.
            set
            {
                currentDepartment = value;
                WhenDepartmentChange();
            }
        }

        /// <summary>
        /// 用户管理
        /// </summary>
        public DbUser CurrentUser
        {
            get
            { 
                return currentUser; 
            }

            // Every assignment runs WhenUserChange. Setting null after a department switch
            // therefore turns the member buttons off.
            set
            {
                currentUser = value;
                WhenUserChange();
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DlgServerManager()
        {
            //
            // Windows Form Designer 支持所必需的
            //
            InitializeComponent();

            initialDirectory = "C:\\";
        }

        //登陆事件
        private void DlgAdminToolbox_Load(object sender, EventArgs e)
        {
            // Load handler. When nobody is logged in it shows the admin login dialog, and a
            // cancelled login closes the form. It then attaches the tree and list handlers, fills
            // the department tree and writes an embedded executable beside the application if it
            // is missing. Any exception ends in a message box.
            try
            {
                if (user == null)
                {
                    DlgAdminLogin dlgLogin = new DlgAdminLogin();
                    if (dlgLogin.ShowDialog() == DialogResult.OK)
                    {
                        user = dlgLogin.User;
                        toolStripStatusLabel4.Text = "登录身份：" + user.ToString();
                        /////同时声明全局变量，因为GetRightList用到字符串            
                        if (user.IsAdmin() || user.Name == "Owner")
                        {
                            userType = "Owner";
                        }
                        else if (user.IsFamilyManager())
                        {
                            userType = "FamilyManager";
                        }
                        else if (user.IsProjectManager())
                        {
                            userType = "ProjectManager";
                        }
                    }
                    else
                    {
                        Close();
                    }
                }
                // These drag, edit and mouse handlers are attached here, not in
                // InitializeComponent, so they only act once Load has run.
                this.trDepartment.AfterLabelEdit += new NodeLabelEditEventHandler(trDepartment_AfterLabelEdit);
                this.trDepartment.ItemDrag += new ItemDragEventHandler(trDepartment_ItemDrag);
                this.lvUser.ItemDrag += new ItemDragEventHandler(lvUser_ItemDrag);
                this.lvUser.DragEnter += new DragEventHandler(lvUser_DragEnter);
                this.lvUser.AfterLabelEdit += new LabelEditEventHandler(lvUser_AfterLabelEdit);
                this.trDepartment.DragEnter += new DragEventHandler(trDepartment_DragEnter);
                this.trDepartment.DragOver += new DragEventHandler(trDepartment_DragOver);
                this.trDepartment.MouseClick += new MouseEventHandler(trDepartment_MouseClick);
                this.trDepartment.DragDrop += new DragEventHandler(trDepartment_DragDrop);
                this.trDepartment.MouseDown += new MouseEventHandler(trDepartment_MouseDown);

                // The tree is built from the database through DbDepartment.FillDepartmentTree; the
                // other code refills it the same way after changes.
                DbDepartment.FillDepartmentTree(BimServerDB.Default, trDepartment);
                String path = Application.ExecutablePath;
                // The application folder is everything before the last backslash of the executable
                // path. For example, C:\App\x.exe gives C:\App, and the file name is appended to
                // it.
                String ormApp = Path.Combine(path.Substring(0, path.LastIndexOf('\\')), "ORM_6.exe");
                // The resource is written only when the file is absent, so an existing copy is
                // never overwritten.
                if (!File.Exists(ormApp))
                {
                    //生成ORM_6.exe到工作目录
                    FileUtil.WriteFile(Properties.Resources.ORM_6_, ormApp);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }
        //设置角色和权限
        private void dataGridView1_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        //禁止从人员列表拖拽到人员列表的行为，同时加 提示功能
        private void lvUser_DragEnter(object sender, DragEventArgs e)
        {
            // Any drag entering the member list is given the Move effect; the data type is not
            // checked here.
            e.Effect = DragDropEffects.Move;
        }

        //点击树节点时，响应开始拖拽事件，以达到拖拽排序的功能
        private void trDepartment_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // A tree-node drag starts only while at least one member is selected in the list, and
            // the dragged data is the tree node itself.
            if (lvUser.SelectedItems.Count > 0)
            {
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }
        //响应开始拖拽事件，以达到人员变更的功能
        private void lvUser_ItemDrag(object sender, ItemDragEventArgs e)
        {
            //PS： 最后一个改为DragDropEffects.Move时，则拖出去的行会自动删除掉，选择DragDropEffects.Move， 使得用户拖到部门节点里。
            this.lvUser.DoDragDrop(this.lvUser.SelectedItems[0], DragDropEffects.Copy | DragDropEffects.Move);
        }

        //将拖放的数据item放置到平级的节点中,效果等于将一个节点拖拽到另一节点中。
        private void trDepartment_DragEnter(object sender, DragEventArgs e)
        {
            // TreeNode data (reordering departments) and ListViewItem data (moving a member) both
            // get Move. GetData returns null when the format is absent, and the cast lets null
            // through to the else branch. Anything else switches the form's cursor to No.
            if (e.Data.GetDataPresent(typeof(TreeNode)))  //部门树节点的排序
            {
                e.Effect = DragDropEffects.Move;
            }
            else if((ListViewItem)e.Data.GetData(typeof(ListViewItem)) != null )
            {
                e.Effect = DragDropEffects.Move;
            }
            else
                this.Cursor = Cursors.No;
        }

        //将拖放的数据item放置到平级的节点中,效果等于将一个节点拖拽到另一节点中。
        private void trDepartment_DragOver(object sender, DragEventArgs e)
        {
            // Sets the form's cursor on every DragOver event while a drag is over the tree.
            this.Cursor = Cursors.Hand;
        }

        //将拖放的数据item放置到平级的节点中,效果等于将一个节点拖拽到另一节点中。
        private void trDepartment_DragDrop(object sender, DragEventArgs e)
        {         
        }

        //右键弹出菜单……
        private void trDepartment_MouseClick(object sender, MouseEventArgs e)
        {
            // The menu is reset first so a click on empty space leaves no menu. Level-0 nodes get
            // the root menu, deeper nodes holding a DbDepartment get the department menu, and
            // other nodes get none.
            trDepartment.ContextMenuStrip = null;
            //根目录
            TreeNode node = trDepartment.GetNodeAt(e.X, e.Y);
            if (node == null)
            {
                return;
            }
            if (node.Level == 0)
            {
                trDepartment.ContextMenuStrip = cmsRoot;
            }
            else if (node.Tag is DbDepartment)
            {
                trDepartment.ContextMenuStrip = cmsOrg;
            }
        }

        /// <summary>
        /// 添加部门
        /// </summary>
        private void 添加部门ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both the add-department button and the department context menu's new item end up
            // here.
            AddDepartment();
        }

        /// <summary>
        /// 添加部门
        /// </summary>
        private void AddDepartment()
        {
            // Login runs only when nobody is logged in. The second null check covers a cancelled
            // or failed login, in which case nothing more happens.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                // Only IsAdmin accounts reach CreateNewDepartment; any other account only gets a
                // message.
                if (user.IsAdmin()) //只有管理员才能添加
                {
                    CreateNewDepartment();
                }
                else
                {
                    MessageBox.Show("只有管理员能操作！");
                }
            }
        }

        private void CreateNewDepartment()
        {
            // A tree selection is required. After the dialog closes, the whole tree is refilled
            // from the database whatever the dialog's result.
            if (trDepartment.SelectedNode != null)
            {
                DlgAddDepartment dlgAdd = new DlgAddDepartment(this);
                dlgAdd.Activate();
                dlgAdd.ShowDialog(this);
                DbDepartment.FillDepartmentTree(BimServerDB.Default, trDepartment);
            }
            else
            {
                MessageBox.Show("请选择要添加的部门！");
            }
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        private void 删除部门ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteDepartment();
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        private void DeleteDepartment()
        {
            // Same login-then-admin gate as AddDepartment, in front of the delete.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                if (user.IsAdmin()) //只有管理员才能删除部门
                {
                    RemoteDepartment();
                }
                else
                {
                    MessageBox.Show("只有管理员能操作！");
                }
            }
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        private void RemoteDepartment()
        {
            // Does nothing without a current department or without OK on the prompt. Department id
            // 1 is refused with a message.
            if (CurrentDepartment != null)
            {
                if (MessageBox.Show("删除部门会删除该部门下的所有成员和自己，确定要删除吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    try
                    {
                        if (CurrentDepartment.Id != 1)
                        {
                            // The member list is taken before the department row is removed,
                            // because the department can no longer be asked for its users
                            // afterwards.
                            List<DbUser> userList = CurrentDepartment.GetAllUsers();
                            CurrentDepartment.RemoveFromDb();
                            // Inside this loop the name user refers to each member being deleted,
                            // not to the logged-in account field.
                            foreach (DbUser user in userList)  //删除该部门下所有的人员
                            {
                                user.RemoveFromDb();
                            }
                            // The tree node is removed only after every delete has succeeded. If
                            // an exception occurs, the node stays, and any rows already removed
                            // stay removed.
                            trDepartment.Nodes.Remove(trDepartment.SelectedNode);
                        }
                        else
                        {
                            MessageBox.Show("默认HongYe目录不能删除！");
                        }

                    }
                    catch (Exception)
                    {
                        // Every exception from the removals is reported with this same message
                        // about users or sub-departments, whatever its actual cause.
                        MessageBox.Show(CurrentDepartment.Name + "下有用户或子部门，不能删除！", "提示");
                    }
                }
            }
        }

        /// <summary>
        /// 查找根节点
        /// </summary>
        public TreeNode FindRoot(TreeNode node)
        {
            // Climbs Parent links recursively. A node with no parent is its own root, and the
            // recursion depth equals the node's Level.
            if (node.Parent == null)
            {
                return node;
            }
            else
            {
                return FindRoot(node.Parent);
            }
        }

        /// <summary>
        /// 添加成员
        /// </summary>
        private void btnAddUser_Click(object sender, EventArgs e)
        {
            // Add-member button handler; the login and admin check happen in AddUser.
            AddUser();
        }

        /// <summary>
        /// 添加成员
        /// </summary>
        private void AddUser()
        {
            // Same login-then-admin gate as AddDepartment.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                if (user.IsAdmin()) //只有管理员才能添加
                {
                    ShowAddUser();
                }
                else
                {
                    MessageBox.Show("只有管理员能操作！");
                }
            }
        }

        private void ShowAddUser()
        {
            // The dialog receives userType. On OK one row is appended, built the same way
            // UpdateUserList builds rows, without a reload from the database. currentDepartment
            // must be non-null because its name fills the department column.
            DlgAddUser dlgAdd = new DlgAddUser(this, userType);
            if (dlgAdd.ShowDialog() == DialogResult.OK)
            {
                ListViewItem item = new ListViewItem();
                item.Text = dlgAdd.User.Name;
                item.Tag = dlgAdd.User;
                ListViewItem.ListViewSubItem columnName = new ListViewItem.ListViewSubItem();
                columnName.Text = dlgAdd.User.ChineseName;
                item.SubItems.Add(columnName);
                ListViewItem.ListViewSubItem columnDpt = new ListViewItem.ListViewSubItem();
                columnDpt.Text = currentDepartment.Name;
                item.SubItems.Add(columnDpt);
                //显示次数
                ListViewItem.ListViewSubItem count = new ListViewItem.ListViewSubItem();
                count.Text = dlgAdd.User.GetCount().ToString();
                item.SubItems.Add(count);

                ListViewItem.ListViewSubItem columEmail = new ListViewItem.ListViewSubItem();
                columEmail.Text = dlgAdd.User.Email;
                item.SubItems.Add(columEmail);

                ListViewItem.ListViewSubItem columnRemark = new ListViewItem.ListViewSubItem();
                columnRemark.Text = dlgAdd.User.Remark;
                item.SubItems.Add(columnRemark);

                lvUser.Items.Add(item);
                // Selecting the new row raises SelectedIndexChanged, which makes it CurrentUser
                // and loads its rights into the grid.
                item.Selected = true;
                lvUser.Focus();
            }
        }

        private void RefreshRight()
        {
        }

        private void 新建部门ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The root context menu's new-department item calls CreateNewDepartment directly, with
            // no login or admin check.
            CreateNewDepartment();
        }

        private void 删除部门ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Calls RemoteDepartment directly, without the login and admin gate that
            // DeleteDepartment adds.
            RemoteDepartment();
        }

        private void 添加成员ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddUser();
        }

        private void 更改成员信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The member context menu's info item shares ChangeUser with the edit button.
            ChangeUser();
        }

        /// <summary>
        /// 更改成员信息
        /// </summary>
        private void btnEditUser_Click(object sender, EventArgs e)
        {
            ChangeUser();
        }

        private void ChangeUser()
        {
            // Same login-then-admin gate before the edit dialog.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                if (user.IsAdmin())
                {
                    ShowChangeUser();
                }
                else
                {
                    MessageBox.Show("只有管理员能操作！");
                }
            }
        }

        private void ShowChangeUser()
        {
            // Needs a selected row. After OK, the selected row is removed and rebuilt from
            // CurrentUser, which SelectedIndexChanged had set to that row's DbUser, so the row
            // shows the edited values.
            if (lvUser.SelectedItems.Count > 0)
            {
                DlgEditUser dlgEdit = new DlgEditUser(this);
                if (dlgEdit.ShowDialog(this) == DialogResult.OK)
                {
                    //更新信息……并重绘
                    ListViewItem selectItem = lvUser.SelectedItems[0];
                    // Removing the row clears the selection, but CurrentUser keeps its value
                    // because lvUser_SelectedIndexChanged only assigns it when something is
                    // selected.
                    selectItem.Remove();

                    DbUser u = CurrentUser;

                    ListViewItem item = new ListViewItem();
                    item.Text = u.Name;
                    item.Tag = u;
                    ListViewItem.ListViewSubItem columnName = new ListViewItem.ListViewSubItem();
                    columnName.Text = u.ChineseName;
                    item.SubItems.Add(columnName);
                    ListViewItem.ListViewSubItem columnDpt = new ListViewItem.ListViewSubItem();
                    columnDpt.Text = currentDepartment.Name;
                    item.SubItems.Add(columnDpt);
                    //显示次数
                    ListViewItem.ListViewSubItem count = new ListViewItem.ListViewSubItem();
                    count.Text = u.GetCount().ToString();
                    item.SubItems.Add(count);

                    ListViewItem.ListViewSubItem columEmail = new ListViewItem.ListViewSubItem();
                    columEmail.Text = u.Email;
                    item.SubItems.Add(columEmail);

                    ListViewItem.ListViewSubItem columnRemark = new ListViewItem.ListViewSubItem();
                    columnRemark.Text = u.Remark;
                    item.SubItems.Add(columnRemark);

                    // lvUser.Sorting is Ascending, so the re-added row is placed by its name text
                    // rather than kept at its old position.
                    lvUser.Items.Add(item);
                    item.Selected = true;
                    lvUser.Focus();
                }
            }
        }

        /// <summary>
        /// 更改部门名
        /// </summary>
        private void trDepartment_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A rename is accepted only when the label differs, is not blank, matches the pattern
            // and the node holds a DbDepartment. Otherwise the node keeps its old text.
            TreeNode node = e.Node;
            String oldLabel = node.Text;

            // The pattern requires an ASCII letter or underscore first, then letters, digits or
            // underscores. For example, Sales_2 passes, while 2Sales, names with spaces and
            // Chinese names fail.
            Regex r = new Regex(@"^[a-zA-Z_][a-zA-Z0-9_]*$");

            // e.Label is null when the user leaves the edit without changing the text, and the
            // null test comes before Trim.
            if (oldLabel.Equals(e.Label) == false && e.Label != null && e.Label.Trim() != "" && r.IsMatch(e.Label) && node.Tag is DbDepartment)
            {
                DbDepartment dpt = (DbDepartment)node.Tag;
                try
                {
                    // The name is set on the object before UpdateToDb. If the update throws, the
                    // node text goes back to the old label and a duplicate-name message is shown.
                    dpt.Name = e.Label;
                    dpt.UpdateToDb();
                    node.Text = e.Label;
                }
                catch (Exception)
                {
                    node.Text = oldLabel;
                    MessageBox.Show("用户名重复");
                }
            }
            // CancelEdit stops the control from applying e.Label itself, so the node shows only
            // what was set above. LabelEdit goes off again until the rename menu turns it on.
            e.CancelEdit = true;
            trDepartment.LabelEdit = false;
        }

        /// <summary>
        /// 部门切换响应功能
        /// </summary>
        private void trDepartment_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only department nodes change state. CurrentDepartment is first set to the root
            // node's department and then to the node's own, so WhenDepartmentChange and its reload
            // run twice for each selection. The root's Tag is cast, which throws if it holds
            // another type. CurrentUser is then cleared, disabling the member buttons.
            TreeNode node = e.Node;
            if (node.Tag != null && node.Tag is DbDepartment)
            {
                CurrentDepartment = (DbDepartment)FindRoot(node).Tag;
                CurrentDepartment = (DbDepartment)node.Tag;
                CurrentUser = null;
            }
        }

        private void ShowProjectRight()
        {
        }

        /// <summary>
        /// 添加部门权限
        /// </summary>
        private void 添加ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetRole();
        }

        /// <summary>
        /// 添加部门权限事件
        /// </summary>
        private void SetRole()
        {
            // Login gate like the others, but the capability tested is CanAddFamily, not IsAdmin.
            // Passing accounts go on to ShowProjectRight, others get a message.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                if (user.CanAddFamily())
                {
                    ShowProjectRight();
                    return;
                }
                else
                {
                    MessageBox.Show("当前用户没有设置权限!");
                }
            }
        }

        /// <summary>
        /// 删除成员
        /// </summary>
        private void btnRemoveUser_Click(object sender, EventArgs e)
        {
            // Focus goes back to the list after the delete, whether or not anything was removed.
            DeleteUser();
            lvUser.Focus();
        }
        //登录
        private void Login()
        {
            // Only an OK result with a non-null User counts as a login. The user's count is raised
            // before the account becomes current, then the status labels and the toolbar are
            // refreshed through ShowOnlineTip.
            DlgLogin dlgLogin = new DlgLogin();
            if (dlgLogin.ShowDialog(this) == DialogResult.OK && dlgLogin.User != null)
            {
                dlgLogin.User.IncreaseCount();
                user = dlgLogin.User;
                toolStripStatusLabel3.Text = "";
                toolStripStatusLabel4.Text = String.Format("当前登录用户：{0}", user.Name);
                ShowOnlineTip();
            }
        }

        //删除用户
        private void DeleteUser()
        {
            // Login-then-admin gate. After a delete, the rights grid is detached because the
            // member whose rights it showed may be gone.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                if (user.IsAdmin()) //只有管理员才能删除
                {
                    RemoveSelectedUsers();
                    dataGridView1.DataSource = null;
                }
                else
                {
                    MessageBox.Show("只有管理员能操作！");
                }
            }
        }

        //删除选中的用户
        private void RemoveSelectedUsers()
        {
            // Needs a selection and OK on the prompt. Each selected member is removed from the
            // database, and its row is removed only if that succeeded. A member that fails keeps
            // its row, gets two message boxes, and the loop goes on with the rest.
            if (lvUser.SelectedItems.Count > 0 && lvUser.SelectedItems.Count > 0)
            {
                if (MessageBox.Show("确认删除用户吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    lvUser.BeginUpdate();

                    //删除的是lvUser Name
                    foreach (ListViewItem removeItem in lvUser.SelectedItems)
                    {
                        try
                        {
                            DbUser removedUser = (DbUser)removeItem.Tag;
                            removedUser.RemoveFromDb();
                            removeItem.Remove();
                        }
                        catch (Exception err)
                        {
                            MessageBox.Show(removeItem.Name + "用户有关联，无法删除。", "提示");
                            MessageBox.Show(err.Message);
                        }
                    }
                    lvUser.EndUpdate();
                    // The rights grid is emptied after the loop, even when some deletes failed.
                    dataGridView1.Rows.Clear();
                    RefreshRight();
                }
            }
        }

        /// <summary>
        /// 和btnRemove功能一样的！
        /// </summary>
        private void 删除成员ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Same path as the remove button, so the admin check applies here too.
            DeleteUser();
        }

        private void 删除成员ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteUser();
        }

        //移除权限事件……
        private void RemoveProjectRight()
        {
        }

        private void 查看权限ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowUserRight();
        }

        private void ShowUserRight()
        {
        }

        /// <summary>
        /// 显示部门权限
        /// </summary>
        private void 显示部门权限ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowProjectRight();
        }

        /// <summary>
        /// 移除权限
        /// </summary>
        private void 移除权限ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveProjectRight();
        }

        //显示角色和权限显示任务窗格
        private void GetRoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewRight();
        }

        private void ViewRight()
        {
        }

        private void trDepartment_MouseDown(object sender, MouseEventArgs e)
        {
            // Right-clicking a node selects it first, so the context menu and the rename and
            // delete commands act on the node under the mouse.
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = trDepartment.GetNodeAt(e.X, e.Y);
                if (node != null)
                {
                    trDepartment.SelectedNode = node;
                }
            }
        }

        private void 更改部门名称ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SelectedNode must be set; the right-click handler above ensures this for clicks on a
            // node. trDepartment_AfterLabelEdit then applies the new name and turns editing off
            // again.
            trDepartment.LabelEdit = true;
            trDepartment.SelectedNode.BeginEdit();

        }

        //列头点击时切换排序列和排序方式
        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the current sort column switches Ascending to Descending and any other
            // order to Ascending. Clicking another column makes it the sort column in Ascending
            // order. The sender's ListViewItemSorter must be a ListViewColumnSorter, and this
            // method only changes the sorter's fields without calling Sort.
            ListView listView = sender as ListView;
            ListViewColumnSorter sorter = listView.ListViewItemSorter as ListViewColumnSorter;
            if (e.Column == sorter.ColumnToSort)
            {
                if (sorter.OrderOfSort == SortOrder.Ascending)
                {
                    sorter.OrderOfSort = SortOrder.Descending;
                }
                else
                {
                    sorter.OrderOfSort = SortOrder.Ascending;
                }
            }
            else
            {
                sorter.ColumnToSort = e.Column;
                sorter.OrderOfSort = SortOrder.Ascending;
            }
        }

        /// <summary>
        /// 成员的右键菜单内容完全显示
        /// </summary>
        private void lvUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With a selection, the first selected row's DbUser becomes CurrentUser, which loads
            // its rights, and the member menu is attached. With none, the menu is removed but
            // CurrentUser keeps its last value.
            if (lvUser.SelectedItems.Count >= 1)
            {
                this.CurrentUser = (DbUser)lvUser.SelectedItems[0].Tag;
                this.lvUser.ContextMenuStrip = cmsUser;
            }
            else
            {
                this.lvUser.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// 显示列表内容，同时可以删除和修改权限
        /// </summary>
        public void ShowRight()
        {
            // Clears the grid, then adds a row for every right DbRight.GetAllRights returns for
            // userType, ticking those in the member's GetRightList for the same type. For example,
            // all rights A, B, C and member rights B give rows A unticked, B ticked, C unticked.
            // currentUser must be non-null.
            try
            {
                dataGridView1.Rows.Clear();
            }
            catch
            {
                dataGridView1.DataSource = "";
            }
            //显示当前用户拥有的所有权限，以及显示数据库中所有权限
            List<DbRight> usrRightList = currentUser.GetRightList(userType);
            List<DbRight> right1 = DbRight.GetAllRights(BimServerDB.Default, userType);
            foreach (DbRight drRight in right1)
            {
                //添加表格行
                //选中当前用户所拥有的权限
                if (usrRightList.Contains(drRight))
                {
                    // The values follow the column order tick box, name, description, id, which
                    // SaveRightPermission relies on when it reads the cells back.
                    dataGridView1.Rows.Add(new object[] { true, drRight.Name, drRight.Description, drRight.Id });
                }
                else
                {
                    dataGridView1.Rows.Add(new object[] { false, drRight.Name, drRight.Description, drRight.Id });
                }
            }
        }

        //更改用户名响应按钮
        private void lvUser_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Renames through DbUser.Rename only when the row holds a DbUser and the label is
            // non-null, non-empty and changed. A false result puts the old text back.
            string oldText = lvUser.Items[e.Item].Text;

            if (lvUser.Items[e.Item].Tag is DbUser && e.Label != null && e.Label != "" && !oldText.Equals(e.Label))
            {
                if (((DbUser)lvUser.Items[e.Item].Tag).Rename(e.Label))
                {
                    lvUser.Items[e.Item].Text = e.Label;
                }
                else
                {
                    lvUser.Items[e.Item].Text = oldText;
                }
            }
            // CancelEdit keeps the control from applying the label itself. LabelEdit stays off
            // until the rename menu item turns it on for the next edit.
            e.CancelEdit = true;
            lvUser.LabelEdit = false;
        }

        private void IndexConfig_TextChanged(object sender, EventArgs e)
        {

        }
        private void btnAddDepartment_Click(object sender, EventArgs e)
        {

        }

        private void 导出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Export checks the login and the CanExport capability before anything is shown.
            Export();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing leaves the cached instance in GetInstance to be replaced on the next call
            // once the window is disposed.
            Close();
        }

        /// <summary>
        /// 退出按钮
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
        }

        private void hyGroupBoxBlackSide1_Enter(object sender, EventArgs e)
        {
        }

        private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        private void SetRoleMenuItem_Click(object sender, EventArgs e)
        {
            SetRole();
        }

        /// <summary>
        /// 导入用户
        /// </summary>
        private void btnImportUser_Click(object sender, EventArgs e)
        {
            // Goes through AddUser, so the same login and admin check applies.
            AddUser();
        }

        //设置用户权限
        private void btnProject_Right_Click(object sender, EventArgs e)
        {
            AddUser();
        }

        private void 更改用户名ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Label editing is turned on just for this edit on the first selected row;
            // lvUser_AfterLabelEdit turns it off again.
            if (lvUser.SelectedItems.Count > 0)
            {
                lvUser.LabelEdit = true;
                lvUser.SelectedItems[0].BeginEdit();
            }
        }

        /// <summary>
        /// 设置角色和权限
        /// </summary>
        private void 设置角色和权限ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetRight();
        }

        //设置角色和权限事件
        private void SetRight()
        {
            // Same gate as SetRole: CanAddFamily is required before ShowRightSetting is reached.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                if (user.CanAddFamily())
                {
                    ShowRightSetting();
                    return;
                }
                else
                {
                    MessageBox.Show("当前用户没有设置权限!");
                }
            }
        }

        private void ShowRightSetting()
        {
        }

        /// <summary>
        /// 设置部门权限
        /// </summary>
        private void 设置部门权限ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetRight();
        }

        //导出
        private void Export()
        {
            // Login gate, then CanExport decides between ShowExport and a refusal message.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                if (user.CanExport())
                {
                    ShowExport();
                    return;
                }
                else
                {
                    MessageBox.Show("当前用户没有导出权限!");
                }
            }
        }

        private void ShowExport()
        {
        }

        //add11
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        //按数值排序
        private void dataGridView1_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Compares the two cells as numbers. TryParse leaves 0 when parsing fails, so
            // non-numeric text sorts as 0; for example, "10" against "abc" compares 10 with 0 and
            // gives 1. Both cell values must be non-null because ToString is called on them.
            double value1;
            double.TryParse(e.CellValue1.ToString().Trim(), out value1);
            double value2;
            double.TryParse(e.CellValue2.ToString().Trim(), out value2);
            if (value1 < value2)
            {
                e.SortResult = -1;
            }
            else if (value1 == value2)
            {
                e.SortResult = 0;
            }
            else
            {
                e.SortResult = 1;
            }
            // Handled tells the grid to use this result instead of its default comparison.
            e.Handled = true;
        }

        //退出功能
        private void btnExit_Click_1(object sender, EventArgs e)
        {
            // The close button in the rights panel is wired to this handler.
            Close();
        }

        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Every grid data error shows the same fixed message, without the detail from the
            // event.
            MessageBox.Show("数据格式错误！");
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        //根据配置文件自动登录
        private void AutoLogin()
        {
            // Reads a user name from the setValue entry and a password from the targetFile entry
            // of the config file under Libs. It returns silently when the user is unknown or when
            // the stored Password differs from DbUser.ToMd5 of the read password. On a match it
            // does what Login does: it raises the count, sets user and refreshes the status bar
            // and toolbar.
            String path = AssistFunc.GetAppRootPath() + "Libs/Config.xml";
            DbUser configUser = DbUser.GetUser(XmlUtils.GetDataFromConfigFile(path, "setValue", "value"), BimServerDB.Default);
            if (configUser == null)
            {
                return;
            }
            string password = XmlUtils.GetDataFromConfigFile(path, "targetFile", "value");
            if (!configUser.Password.Equals(DbUser.ToMd5(password)))
            {
                return;
            }
            user = configUser;
            configUser.IncreaseCount();
            toolStripStatusLabel3.Text = "";
            toolStripStatusLabel4.Text = String.Format("当前登录用户：{0}", user.Name);
            ShowOnlineTip();
        }

        //登出当前用户
        private void 退出ToolStripButton_Click(object sender, EventArgs e)
        {
        }

        //清除当前用户
        private void CleanCurrentUser()
        {
            // Logs out: after this, user is null, so the next command asks for a login again. It
            // also resets the status text, disables the message menu and hides the role button and
            // the change-password item.
            user = null;
            toolStripStatusLabel4.Text = "未登录系统";
            消息提醒MToolStripMenuItem.Enabled = false;
            roleToolStripDropDownButton.Visible = false;
            更改口令ToolStripMenuItem.Visible = false;
            MessageBox.Show("退出成功！");
        }

        /// <summary>
        /// 接收文件功能
        /// </summary>
        private void 接收文档ToolStripButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 接收个人文档
        /// </summary>
        private void 接收文档ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        //创建个人文件夹
        private void 创建个人文档根目录ToolStripButton_Click(object sender, EventArgs e)
        {
        }

        //创建项目文档路径
        private void 创建本机合作路径ToolStripButton_Click(object sender, EventArgs e)
        {
        }

        private void 登录ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        //用户注册
        private void 注册ToolStripButton_Click(object sender, EventArgs e)
        {
            // The registration dialog is given userType, the role chosen at Load.
            DlgRegistrate dlgRegistrate = new DlgRegistrate(userType);
            dlgRegistrate.ShowDialog(this);
        }

        //退出账户
        private void 注销用户ToolStripButton_Click(object sender, EventArgs e)
        {
            // The logout menu item simply runs CleanCurrentUser.
            CleanCurrentUser();
        }

        //修改密码功能
        private void 更改口令ToolStripButton_Click(object sender, EventArgs e)
        {
            // Reads user.Name, so someone must be logged in. 修改密码CToolStripMenuItem_Click is the
            // variant that logs in first.
            DlgChangePassword dlgChangePassword = new DlgChangePassword(user.Name);
            dlgChangePassword.ShowDialog(this);
        }

        private void userToolStripDropDownButton_Click(object sender, EventArgs e)
        {
        }

        //每5秒查询消息“消息提醒”
        private void timer1_Tick(object sender, EventArgs e)
        {
            // On each tick with a logged-in user, both message captions show the unread count (3
            // gives 消息提醒(3条)), or return to their plain text at 0. ShowOnlineTip then runs again.
            // Without a user nothing happens.
            try
            {
                if (user != null)
                {
                    if (user.NewMessageCount > 0)
                    {
                        消息提醒MToolStripMenuItem.Text = "消息提醒(" + user.NewMessageCount + "条)";
                        MessageToolStripMenuItem.Text = "消息提醒(" + user.NewMessageCount + "条)";
                    }
                    else
                    {
                        消息提醒MToolStripMenuItem.Text = "消息提醒";
                        MessageToolStripMenuItem.Text = "消息管理";
                    }
                    ShowOnlineTip();
                }
            }
            catch (Exception err)
            {
                // The first exception shows its message and disables the timer, so polling stops
                // until something enables it again.
                MessageBox.Show(err.Message);
                timer1.Enabled = false;
            }
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        private void 删除角色ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
        }

        private void RemoveRoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Role and right dialogs from the role menu receive userType so they work with the
            // same role type as the rights queries.
            DlgRemoveRole dlgRemoveRole = new DlgRemoveRole(userType);
            dlgRemoveRole.ShowDialog(this);
        }

        /// <summary>
        /// 设置部门权限
        /// </summary>
        private void SetRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the department-rights dialog for the current userType.
            DlgSetRight dlgSetRight = new DlgSetRight(userType);
            dlgSetRight.ShowDialog(this);
        }

        private void SetRoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the user-role dialog for the current userType.
            DlgSetRole dlgSetRole = new DlgSetRole(userType);
            dlgSetRole.ShowDialog(this);
        }

        //根据当前用户刷新菜单
        private void ShowOnlineTip()
        {
            // Resets the toolbar for the current login: the role button is hidden, the password
            // item shown, and the message menu shown and enabled. Only a family manager, project
            // manager or admin gets the role button back.
            roleToolStripDropDownButton.Visible = false;
            消息提醒MToolStripMenuItem.Visible = false;
            更改口令ToolStripMenuItem.Visible = true;
            消息提醒MToolStripMenuItem.Visible = true;
            消息提醒MToolStripMenuItem.Enabled = true;
            if (user != null)
            {
                if (user.IsFamilyManager() || user.IsProjectManager() || user.IsAdmin())
                {
                    roleToolStripDropDownButton.Visible = true;
                }
            }
        }

        private void 消息提醒MToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the send-message dialog for the logged-in account; the new-message item is
            // wired here.
            DlgSendMessage dlgSendMessageBox = new DlgSendMessage(user);
            dlgSendMessageBox.ShowDialog(this);
        }

        private void MessageBoxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the message box dialog for the logged-in account; the message management item
            // is wired here.
            DlgMessageBox dlgMessageBox = new DlgMessageBox(user);
            dlgMessageBox.ShowDialog(this);
        }

        private void RemoveUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike DeleteUser, this dialog is opened with no login or admin check.
            DlgRemoveUser dlgRemoveUser = new DlgRemoveUser();
            dlgRemoveUser.ShowDialog(this);
        }

        private void AddRoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the add-role dialog for the current userType.
            DlgAddRole dlgAddRole = new DlgAddRole(userType);
            dlgAddRole.ShowDialog(this);
        }

        private void 删除用户ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the same remove-user dialog as RemoveUserToolStripMenuItem_Click, with no
            // login or admin check.
            DlgRemoveUser dlgRemoveUser = new DlgRemoveUser();
            dlgRemoveUser.ShowDialog(this);
        }

        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {
        }

        //显示用户权限任务窗格
        private void ViewRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes empty values to the setValue and targetFile entries that AutoLogin reads. It
            // then closes and disposes the window, so GetInstance creates a fresh one next time.
            String path = AssistFunc.GetAppRootPath() + "Libs/Config.xml";
            XmlUtils.WriteConfigFile(path, "setValue", "value", "");
            XmlUtils.WriteConfigFile(path, "targetFile", "value", "");
            Close();
            Dispose();
        }

        /// <summary>
        /// 设置角色和权限
        /// </summary>
        private void SaveRightPermission(object sender, EventArgs e)
        {
            // Needs a selected member. right1 gets a DbRight for each row whose Column2 box is
            // ticked, right2 one for every row, and both go to UpdateRight. For example, rows A
            // ticked and B unticked give right2 {A, B} and right1 {A}. Any exception is shown as a
            // message.
            try
            {
                if (currentUser != null)
                {
                    List<DbRight> right1 = new List<DbRight>();
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        // The cast needs each tick cell to hold a bool, as the rows written by
                        // ShowRight do.
                        if ((bool)row.Cells["Column2"].Value == true)
                        {
                            // Each DbRight is rebuilt from the cID, Column1 and Column5 cells and
                            // bound to the member's database.
                            right1.Add(new DbRight(Convert.ToInt32(row.Cells["cID"].Value), row.Cells["Column1"].Value.ToString(), row.Cells["Column5"].Value.ToString(),currentUser.Database));
                        }
                    }
                    List<DbRight> right2 = new List<DbRight>();
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        right2.Add(new DbRight(Convert.ToInt32(row.Cells["cID"].Value), row.Cells["Column1"].Value.ToString(), row.Cells["Column5"].Value.ToString(), currentUser.Database));
                    }
                    currentUser.UpdateRight(currentUser, right2, right1);

                    MessageBox.Show("保存角色权限成功！");
                }
                else
                {
                    MessageBox.Show("请选择用户！");
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// 导入成员
        /// </summary>
        private void 导入成员ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Imports from the LDAP server whose address and credentials the dialog collects. The
            // directory comes back as a flat AdModel list linked by ParentId. TypeId 1 entries
            // become departments in a first pass, and TypeId 2 entries become users in a second
            // pass.
            DlgImportUser dlgImport = new DlgImportUser();
            if (dlgImport.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    //LDAP服务器上两个概念：组织单位OU和群组Group。
                    //OU是逻辑分作两部分的一个选项，其中一半放属于LDAP的属性的用户、其他的OU或者是群组，另一半只能放其他的OU或者群组。
                    //就是说域里分  组织单位和组织,暂且只导入 OU

                    List<AdModel> list = AssistFunc.GetOULDAPTest(dlgImport.Ip, dlgImport.User, dlgImport.Pwd);

                    // Errors for single organisation entries are swallowed, so the import goes on
                    // with the rest.
                    foreach (AdModel model in list)
                    {
                        try
                        {
                            if (model.TypeId == 1)
                            {
                                RecurveLdapUnit(list, model);
                            }
                        }
                        catch
                        {
                        }
                    }

                    // In this loop the name user refers to each directory entry, not to the
                    // logged-in account field.
                    foreach (AdModel user in list)
                    {
                        // Only TypeId 2 entries are imported as users here; the organisation
                        // entries were handled in the first pass.
                        if (user.TypeId == 2)//0-域,1-组织,2-用户,3-用户组,4-工作组,5-打印机
                        {
                            try
                            {
                                //获取该user的部门就是该user的parentId的name
                                AdModel dept = null;
                                // The parent is found by a linear scan over the whole list, so the
                                // import takes time proportional to the square of the list length.
                                foreach (AdModel dept1 in list)
                                {
                                    if (user.ParentId == dept1.Id)
                                    {
                                        dept = dept1;
                                        break;
                                    }
                                }
                                if (dept != null)
                                {
                                    // The department is found by the parent entry's name, which
                                    // matches the name the first pass gave it.
                                    DbDepartment department = DbDepartment.GetDepartment(BimServerDB.Default, dept.Name);

                                    //生日设置为1900-01-01
                                    DbUser _user = new DbUser(user.Name, "", "1900-01-01", "");
                                    //将用户写入数据库
                                    _user.AddToDb(BimServerDB.Default);
                                    // AddToDb runs before ToDepartment, so the user row exists
                                    // before it is assigned to the department id. Any error for
                                    // one user is swallowed and the next entry is processed.
                                    _user.ToDepartment(department.Id);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // The success message and the tree refill come even when some entries failed
                    // silently.
                    MessageBox.Show("成功导入人员！");
                    DbDepartment.FillDepartmentTree(BimServerDB.Default, trDepartment);
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, "提示");
                }
            }
        }

        private static void RecurveLdapUnit(List<AdModel> list, AdModel a)
        {
            // Creates a department for entry a. With no parent in the list, it goes under
            // department id 1. When a department named like the parent exists, a goes under it.
            // Otherwise the parent is created first by recursion and a is then retried.
            AdModel p = null;
            foreach (AdModel p1 in list)
            {
                if (a.ParentId == p1.Id)
                {
                    p = p1;
                    break;
                }
            }
            if (p == null)
            {
                DbDepartment rootDepartment = DbDepartment.GetDepartment(BimServerDB.Default, 1);

                DbDepartment current = new DbDepartment(a.Name, a.Name, 0);
                rootDepartment.AddSubDepartment(current);
            }
            else
            {
                DbDepartment depart = DbDepartment.GetDepartment(BimServerDB.Default, p.Name);
                if (depart != null)
                {
                    DbDepartment valueUnit = new DbDepartment(a.Name, a.Name, 0);
                    depart.AddSubDepartment(valueUnit);
                }
                else
                {
                    // For a chain X, Y, Z with only X having no listed parent, Z recurses to Y, Y
                    // recurses to X, X lands under id 1, then Y finds X and Z finds Y. The depth
                    // is bounded by the length of the ancestor chain.
                    RecurveLdapUnit(list, p);
                    RecurveLdapUnit(list, a);
                }
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
        }

        private void 修改密码CToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike 更改口令ToolStripButton_Click, this item logs in first when nobody is logged in
            // and opens the dialog only on success.
            if (user == null)
            {
                Login();
            }
            if (user != null)
            {
                DlgChangePassword dlgChangePassword = new DlgChangePassword(user.Name);
                dlgChangePassword.ShowDialog(this);
            }
        }

        private void 状态检查SToolStripButton_Click(object sender, EventArgs e)
        {
        }

        private void tStripDropDownButton6_Click(object sender, EventArgs e)
        {
        }

        private void YuanDeleteMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void lvUser_MouseUp(object sender, MouseEventArgs e)
        {
            // When nothing is selected and the click was not on an item, the focused item is
            // selected again. This makes it CurrentUser again and restores the member menu.
            if (lvUser.SelectedItems.Count == 0 && lvUser.FocusedItem != null)
            {
                if (lvUser.GetItemAt(e.X, e.Y) == null)
                {
                    lvUser.FocusedItem.Selected = true;
                }
            }
        }

        private void 神界ToolStripButton_Click(object sender, EventArgs e)
        {
            // Starts the executable that Load writes into the application folder, using the same
            // path rule as Load.
            String path = Application.ExecutablePath;
            string filepath = Path.Combine(path.Substring(0, path.LastIndexOf('\\')), "ORM_6.exe");
            System.Diagnostics.Process.Start(filepath);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit dispose. The base call then
            // disposes the form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. splitContainer1 holds the tree and its buttons on the left.
        /// splitContainer2 holds the member list with its buttons and the rights grid with the save
        /// and close buttons. It also wires most click handlers and starts the timer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgServerManager));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.hyGroupBoxBlackSide1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.trDepartment = new System.Windows.Forms.TreeView();
            this.il_UserState = new System.Windows.Forms.ImageList();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnImportUser = new System.Windows.Forms.Button();
            this.btnAddDepartment = new System.Windows.Forms.Button();
            this.btnRemoveDepartment = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.hyGroupBoxBlackSide2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnAddUser = new System.Windows.Forms.Button();
            this.btnRemoveUser = new System.Windows.Forms.Button();
            this.btnEditUser = new System.Windows.Forms.Button();
            this.lvUser = new System.Windows.Forms.ListView();
            this.unameHeader = new System.Windows.Forms.ColumnHeader();
            this.ChineseNameHeader = new System.Windows.Forms.ColumnHeader();
            this.DepartmentHeader = new System.Windows.Forms.ColumnHeader();
            this.countHeader = new System.Windows.Forms.ColumnHeader();
            this.emailHeader = new System.Windows.Forms.ColumnHeader();
            this.remarkHeader = new System.Windows.Forms.ColumnHeader();
            this.hyGroupBoxBlackSide3 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSaveRight = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imgList = new System.Windows.Forms.ImageList();
            this.imageList = new System.Windows.Forms.ImageList();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.修改密码CToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ViewRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.消息提醒MToolStripMenuItem = new System.Windows.Forms.ToolStripDropDownButton();
            this.NewMsgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.userToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.登录ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.注册ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.更改口令ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.注销用户ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.roleToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.RoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddRoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveRoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SetRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UserRoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SetRoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tstbtnTools = new System.Windows.Forms.ToolStripDropDownButton();
            this.cmsUser = new System.Windows.Forms.ContextMenuStrip();
            this.删除成员ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.成员信息ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsOrg = new System.Windows.Forms.ContextMenuStrip();
            this.新建部门ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除部门ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.更改名称ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsRoot = new System.Windows.Forms.ContextMenuStrip();
            this.新建部门ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.更改部门名称ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsRole = new System.Windows.Forms.ContextMenuStrip();
            this.添加ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.GetRoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查看权限ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsEmptyArea = new System.Windows.Forms.ContextMenuStrip();
            this.添加成员ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导入成员ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer1 = new System.Windows.Forms.Timer();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.hyGroupBoxBlackSide1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.hyGroupBoxBlackSide2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.hyGroupBoxBlackSide3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.cmsUser.SuspendLayout();
            this.cmsOrg.SuspendLayout();
            this.cmsRoot.SuspendLayout();
            this.cmsRole.SuspendLayout();
            this.cmsEmptyArea.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.hyGroupBoxBlackSide1);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel1_Paint);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            // 
            // hyGroupBoxBlackSide1
            // 
            this.hyGroupBoxBlackSide1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.hyGroupBoxBlackSide1, "hyGroupBoxBlackSide1");
            this.hyGroupBoxBlackSide1.Name = "hyGroupBoxBlackSide1";
            this.hyGroupBoxBlackSide1.TabStop = false;
            this.hyGroupBoxBlackSide1.Enter += new System.EventHandler(this.hyGroupBoxBlackSide1_Enter);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.trDepartment, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // trDepartment
            // 
            this.trDepartment.AllowDrop = true;
            resources.ApplyResources(this.trDepartment, "trDepartment");
            this.trDepartment.ImageList = this.il_UserState;
            this.trDepartment.Name = "trDepartment";
            this.trDepartment.TabStop = false;
            this.trDepartment.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trDepartment_AfterSelect);
            // 
            // il_UserState
            // 
            this.il_UserState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_UserState.ImageStream")));
            this.il_UserState.TransparentColor = System.Drawing.Color.Transparent;
            this.il_UserState.Images.SetKeyName(0, "image0");
            this.il_UserState.Images.SetKeyName(1, "image1");
            this.il_UserState.Images.SetKeyName(2, "image2");
            this.il_UserState.Images.SetKeyName(3, "image3");
            this.il_UserState.Images.SetKeyName(4, "image4");
            this.il_UserState.Images.SetKeyName(5, "image5");
            this.il_UserState.Images.SetKeyName(6, "image6");
            this.il_UserState.Images.SetKeyName(7, "image7");
            this.il_UserState.Images.SetKeyName(8, "image8");
            this.il_UserState.Images.SetKeyName(9, "image9");
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.btnImportUser, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnAddDepartment, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnRemoveDepartment, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // btnImportUser
            // 
            resources.ApplyResources(this.btnImportUser, "btnImportUser");
            this.btnImportUser.ImageList = this.il_UserState;
            this.btnImportUser.Name = "btnImportUser";
            this.btnImportUser.UseVisualStyleBackColor = true;
            this.btnImportUser.Click += new System.EventHandler(this.导入成员ToolStripMenuItem_Click);
            // 
            // btnAddDepartment
            // 
            resources.ApplyResources(this.btnAddDepartment, "btnAddDepartment");
            this.btnAddDepartment.ImageList = this.il_UserState;
            this.btnAddDepartment.Name = "btnAddDepartment";
            this.btnAddDepartment.UseVisualStyleBackColor = true;
            this.btnAddDepartment.Click += new System.EventHandler(this.添加部门ToolStripMenuItem_Click);
            // 
            // btnRemoveDepartment
            // 
            resources.ApplyResources(this.btnRemoveDepartment, "btnRemoveDepartment");
            this.btnRemoveDepartment.ImageList = this.il_UserState;
            this.btnRemoveDepartment.Name = "btnRemoveDepartment";
            this.btnRemoveDepartment.UseVisualStyleBackColor = true;
            this.btnRemoveDepartment.Click += new System.EventHandler(this.删除部门ToolStripMenuItem_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.hyGroupBoxBlackSide2);
            this.splitContainer2.Panel2.Controls.Add(this.hyGroupBoxBlackSide3);
            // 
            // hyGroupBoxBlackSide2
            // 
            this.hyGroupBoxBlackSide2.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.hyGroupBoxBlackSide2, "hyGroupBoxBlackSide2");
            this.hyGroupBoxBlackSide2.Name = "hyGroupBoxBlackSide2";
            this.hyGroupBoxBlackSide2.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.lvUser, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnAddUser);
            this.panel2.Controls.Add(this.btnRemoveUser);
            this.panel2.Controls.Add(this.btnEditUser);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnAddUser
            // 
            resources.ApplyResources(this.btnAddUser, "btnAddUser");
            this.btnAddUser.ImageList = this.il_UserState;
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.UseVisualStyleBackColor = true;
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // btnRemoveUser
            // 
            resources.ApplyResources(this.btnRemoveUser, "btnRemoveUser");
            this.btnRemoveUser.ImageList = this.il_UserState;
            this.btnRemoveUser.Name = "btnRemoveUser";
            this.btnRemoveUser.UseVisualStyleBackColor = true;
            this.btnRemoveUser.Click += new System.EventHandler(this.btnRemoveUser_Click);
            // 
            // btnEditUser
            // 
            resources.ApplyResources(this.btnEditUser, "btnEditUser");
            this.btnEditUser.ImageList = this.il_UserState;
            this.btnEditUser.Name = "btnEditUser";
            this.btnEditUser.UseVisualStyleBackColor = true;
            this.btnEditUser.Click += new System.EventHandler(this.btnEditUser_Click);
            // 
            // lvUser
            // 
            this.lvUser.AllowColumnReorder = true;
            this.lvUser.AllowDrop = true;
            this.lvUser.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.unameHeader,
            this.ChineseNameHeader,
            this.DepartmentHeader,
            this.countHeader,
            this.emailHeader,
            this.remarkHeader});
            this.lvUser.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lvUser, "lvUser");
            this.lvUser.FullRowSelect = true;
            this.lvUser.GridLines = true;
            this.lvUser.HideSelection = false;
            this.lvUser.Name = "lvUser";
            this.lvUser.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvUser.TileSize = new System.Drawing.Size(1, 1);
            this.lvUser.UseCompatibleStateImageBehavior = false;
            this.lvUser.View = System.Windows.Forms.View.Details;
            this.lvUser.SelectedIndexChanged += new System.EventHandler(this.lvUser_SelectedIndexChanged);
            this.lvUser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvUser_MouseUp);
            // 
            // unameHeader
            // 
            resources.ApplyResources(this.unameHeader, "unameHeader");
            // 
            // ChineseNameHeader
            // 
            resources.ApplyResources(this.ChineseNameHeader, "ChineseNameHeader");
            // 
            // DepartmentHeader
            // 
            resources.ApplyResources(this.DepartmentHeader, "DepartmentHeader");
            // 
            // countHeader
            // 
            resources.ApplyResources(this.countHeader, "countHeader");
            // 
            // emailHeader
            // 
            resources.ApplyResources(this.emailHeader, "emailHeader");
            // 
            // remarkHeader
            // 
            resources.ApplyResources(this.remarkHeader, "remarkHeader");
            // 
            // hyGroupBoxBlackSide3
            // 
            this.hyGroupBoxBlackSide3.Controls.Add(this.tableLayoutPanel4);
            resources.ApplyResources(this.hyGroupBoxBlackSide3, "hyGroupBoxBlackSide3");
            this.hyGroupBoxBlackSide3.Name = "hyGroupBoxBlackSide3";
            this.hyGroupBoxBlackSide3.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.dataGridView1, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSaveRight);
            this.panel1.Controls.Add(this.btnClose);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // btnSaveRight
            // 
            resources.ApplyResources(this.btnSaveRight, "btnSaveRight");
            this.btnSaveRight.ImageList = this.il_UserState;
            this.btnSaveRight.Name = "btnSaveRight";
            this.btnSaveRight.UseVisualStyleBackColor = true;
            this.btnSaveRight.Click += new System.EventHandler(this.SaveRightPermission);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.ImageList = this.il_UserState;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnExit_Click_1);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column2,
            this.Column1,
            this.Column5,
            this.cID});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column5
            // 
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            this.Column5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cID
            // 
            resources.ApplyResources(this.cID, "cID");
            this.cID.Name = "cID";
            this.cID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.cID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // imgList
            // 
            this.imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imgList, "imgList");
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.toolStripDropDownButton1,
            this.消息提醒MToolStripMenuItem,
            this.toolStripLabel1,
            this.userToolStripDropDownButton,
            this.roleToolStripDropDownButton,
            this.tstbtnTools});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem,
            this.修改密码CToolStripMenuItem,
            this.ViewRightToolStripMenuItem,
            this.退出ToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // 修改密码CToolStripMenuItem
            // 
            this.修改密码CToolStripMenuItem.Name = "修改密码CToolStripMenuItem";
            resources.ApplyResources(this.修改密码CToolStripMenuItem, "修改密码CToolStripMenuItem");
            this.修改密码CToolStripMenuItem.Click += new System.EventHandler(this.修改密码CToolStripMenuItem_Click);
            // 
            // ViewRightToolStripMenuItem
            // 
            this.ViewRightToolStripMenuItem.Name = "ViewRightToolStripMenuItem";
            resources.ApplyResources(this.ViewRightToolStripMenuItem, "ViewRightToolStripMenuItem");
            this.ViewRightToolStripMenuItem.Click += new System.EventHandler(this.ViewRightToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            resources.ApplyResources(this.退出ToolStripMenuItem, "退出ToolStripMenuItem");
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // 消息提醒MToolStripMenuItem
            // 
            this.消息提醒MToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewMsgToolStripMenuItem,
            this.MessageToolStripMenuItem});
            resources.ApplyResources(this.消息提醒MToolStripMenuItem, "消息提醒MToolStripMenuItem");
            this.消息提醒MToolStripMenuItem.Name = "消息提醒MToolStripMenuItem";
            // 
            // NewMsgToolStripMenuItem
            // 
            this.NewMsgToolStripMenuItem.Name = "NewMsgToolStripMenuItem";
            resources.ApplyResources(this.NewMsgToolStripMenuItem, "NewMsgToolStripMenuItem");
            this.NewMsgToolStripMenuItem.Click += new System.EventHandler(this.消息提醒MToolStripMenuItem_Click);
            // 
            // MessageToolStripMenuItem
            // 
            this.MessageToolStripMenuItem.Name = "MessageToolStripMenuItem";
            resources.ApplyResources(this.MessageToolStripMenuItem, "MessageToolStripMenuItem");
            this.MessageToolStripMenuItem.Click += new System.EventHandler(this.MessageBoxToolStripMenuItem_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // userToolStripDropDownButton
            // 
            this.userToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.登录ToolStripMenuItem,
            this.注册ToolStripMenuItem,
            this.更改口令ToolStripMenuItem,
            this.注销用户ToolStripMenuItem});
            resources.ApplyResources(this.userToolStripDropDownButton, "userToolStripDropDownButton");
            this.userToolStripDropDownButton.Name = "userToolStripDropDownButton";
            this.userToolStripDropDownButton.Click += new System.EventHandler(this.userToolStripDropDownButton_Click);
            // 
            // 登录ToolStripMenuItem
            // 
            this.登录ToolStripMenuItem.Name = "登录ToolStripMenuItem";
            resources.ApplyResources(this.登录ToolStripMenuItem, "登录ToolStripMenuItem");
            this.登录ToolStripMenuItem.Click += new System.EventHandler(this.登录ToolStripMenuItem_Click);
            // 
            // 注册ToolStripMenuItem
            // 
            this.注册ToolStripMenuItem.Name = "注册ToolStripMenuItem";
            resources.ApplyResources(this.注册ToolStripMenuItem, "注册ToolStripMenuItem");
            this.注册ToolStripMenuItem.Click += new System.EventHandler(this.注册ToolStripButton_Click);
            // 
            // 更改口令ToolStripMenuItem
            // 
            this.更改口令ToolStripMenuItem.Name = "更改口令ToolStripMenuItem";
            resources.ApplyResources(this.更改口令ToolStripMenuItem, "更改口令ToolStripMenuItem");
            this.更改口令ToolStripMenuItem.Click += new System.EventHandler(this.更改口令ToolStripButton_Click);
            // 
            // 注销用户ToolStripMenuItem
            // 
            this.注销用户ToolStripMenuItem.Name = "注销用户ToolStripMenuItem";
            resources.ApplyResources(this.注销用户ToolStripMenuItem, "注销用户ToolStripMenuItem");
            this.注销用户ToolStripMenuItem.Click += new System.EventHandler(this.注销用户ToolStripButton_Click);
            // 
            // roleToolStripDropDownButton
            // 
            this.roleToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RoleToolStripMenuItem,
            this.UserRoleToolStripMenuItem});
            resources.ApplyResources(this.roleToolStripDropDownButton, "roleToolStripDropDownButton");
            this.roleToolStripDropDownButton.Name = "roleToolStripDropDownButton";
            // 
            // RoleToolStripMenuItem
            // 
            this.RoleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddRoleToolStripMenuItem,
            this.RemoveRoleToolStripMenuItem,
            this.SetRightToolStripMenuItem});
            this.RoleToolStripMenuItem.Name = "RoleToolStripMenuItem";
            resources.ApplyResources(this.RoleToolStripMenuItem, "RoleToolStripMenuItem");
            // 
            // AddRoleToolStripMenuItem
            // 
            this.AddRoleToolStripMenuItem.Name = "AddRoleToolStripMenuItem";
            resources.ApplyResources(this.AddRoleToolStripMenuItem, "AddRoleToolStripMenuItem");
            this.AddRoleToolStripMenuItem.Click += new System.EventHandler(this.AddRoleToolStripMenuItem_Click);
            // 
            // RemoveRoleToolStripMenuItem
            // 
            this.RemoveRoleToolStripMenuItem.Name = "RemoveRoleToolStripMenuItem";
            resources.ApplyResources(this.RemoveRoleToolStripMenuItem, "RemoveRoleToolStripMenuItem");
            this.RemoveRoleToolStripMenuItem.Click += new System.EventHandler(this.RemoveRoleToolStripMenuItem_Click);
            // 
            // SetRightToolStripMenuItem
            // 
            this.SetRightToolStripMenuItem.Name = "SetRightToolStripMenuItem";
            resources.ApplyResources(this.SetRightToolStripMenuItem, "SetRightToolStripMenuItem");
            this.SetRightToolStripMenuItem.Click += new System.EventHandler(this.SetRightToolStripMenuItem_Click);
            // 
            // UserRoleToolStripMenuItem
            // 
            this.UserRoleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SetRoleToolStripMenuItem});
            this.UserRoleToolStripMenuItem.Name = "UserRoleToolStripMenuItem";
            resources.ApplyResources(this.UserRoleToolStripMenuItem, "UserRoleToolStripMenuItem");
            // 
            // SetRoleToolStripMenuItem
            // 
            this.SetRoleToolStripMenuItem.Name = "SetRoleToolStripMenuItem";
            resources.ApplyResources(this.SetRoleToolStripMenuItem, "SetRoleToolStripMenuItem");
            this.SetRoleToolStripMenuItem.Click += new System.EventHandler(this.SetRoleToolStripMenuItem_Click);
            // 
            // tstbtnTools
            // 
            resources.ApplyResources(this.tstbtnTools, "tstbtnTools");
            this.tstbtnTools.Name = "tstbtnTools";
            this.tstbtnTools.Click += new System.EventHandler(this.神界ToolStripButton_Click);
            // 
            // cmsUser
            // 
            this.cmsUser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.删除成员ToolStripMenuItem,
            this.成员信息ToolStripMenuItem});
            this.cmsUser.Name = "cmsUser";
            resources.ApplyResources(this.cmsUser, "cmsUser");
            // 
            // 删除成员ToolStripMenuItem
            // 
            resources.ApplyResources(this.删除成员ToolStripMenuItem, "删除成员ToolStripMenuItem");
            this.删除成员ToolStripMenuItem.Name = "删除成员ToolStripMenuItem";
            this.删除成员ToolStripMenuItem.Click += new System.EventHandler(this.删除成员ToolStripMenuItem_Click);
            // 
            // 成员信息ToolStripMenuItem
            // 
            resources.ApplyResources(this.成员信息ToolStripMenuItem, "成员信息ToolStripMenuItem");
            this.成员信息ToolStripMenuItem.Name = "成员信息ToolStripMenuItem";
            this.成员信息ToolStripMenuItem.Click += new System.EventHandler(this.更改成员信息ToolStripMenuItem_Click);
            // 
            // cmsOrg
            // 
            this.cmsOrg.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建部门ToolStripMenuItem,
            this.删除部门ToolStripMenuItem,
            this.更改名称ToolStripMenuItem});
            this.cmsOrg.Name = "cmsOrg";
            resources.ApplyResources(this.cmsOrg, "cmsOrg");
            // 
            // 新建部门ToolStripMenuItem
            // 
            resources.ApplyResources(this.新建部门ToolStripMenuItem, "新建部门ToolStripMenuItem");
            this.新建部门ToolStripMenuItem.Name = "新建部门ToolStripMenuItem";
            this.新建部门ToolStripMenuItem.Click += new System.EventHandler(this.添加部门ToolStripMenuItem_Click);
            // 
            // 删除部门ToolStripMenuItem
            // 
            resources.ApplyResources(this.删除部门ToolStripMenuItem, "删除部门ToolStripMenuItem");
            this.删除部门ToolStripMenuItem.Name = "删除部门ToolStripMenuItem";
            this.删除部门ToolStripMenuItem.Click += new System.EventHandler(this.删除部门ToolStripMenuItem_Click);
            // 
            // 更改名称ToolStripMenuItem
            // 
            resources.ApplyResources(this.更改名称ToolStripMenuItem, "更改名称ToolStripMenuItem");
            this.更改名称ToolStripMenuItem.Name = "更改名称ToolStripMenuItem";
            this.更改名称ToolStripMenuItem.Click += new System.EventHandler(this.更改部门名称ToolStripMenuItem_Click);
            // 
            // cmsRoot
            // 
            this.cmsRoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建部门ToolStripMenuItem1,
            this.更改部门名称ToolStripMenuItem});
            this.cmsRoot.Name = "cmsRoot";
            resources.ApplyResources(this.cmsRoot, "cmsRoot");
            // 
            // 新建部门ToolStripMenuItem1
            // 
            resources.ApplyResources(this.新建部门ToolStripMenuItem1, "新建部门ToolStripMenuItem1");
            this.新建部门ToolStripMenuItem1.Name = "新建部门ToolStripMenuItem1";
            this.新建部门ToolStripMenuItem1.Click += new System.EventHandler(this.新建部门ToolStripMenuItem1_Click);
            // 
            // 更改部门名称ToolStripMenuItem
            // 
            resources.ApplyResources(this.更改部门名称ToolStripMenuItem, "更改部门名称ToolStripMenuItem");
            this.更改部门名称ToolStripMenuItem.Name = "更改部门名称ToolStripMenuItem";
            this.更改部门名称ToolStripMenuItem.Click += new System.EventHandler(this.更改部门名称ToolStripMenuItem_Click);
            // 
            // cmsRole
            // 
            this.cmsRole.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加ToolStripMenuItem,
            this.GetRoleToolStripMenuItem,
            this.查看权限ToolStripMenuItem});
            this.cmsRole.Name = "cmsRole";
            resources.ApplyResources(this.cmsRole, "cmsRole");
            // 
            // 添加ToolStripMenuItem
            // 
            resources.ApplyResources(this.添加ToolStripMenuItem, "添加ToolStripMenuItem");
            this.添加ToolStripMenuItem.Name = "添加ToolStripMenuItem";
            this.添加ToolStripMenuItem.Click += new System.EventHandler(this.添加ToolStripMenuItem_Click);
            // 
            // GetRoleToolStripMenuItem
            // 
            resources.ApplyResources(this.GetRoleToolStripMenuItem, "GetRoleToolStripMenuItem");
            this.GetRoleToolStripMenuItem.Name = "GetRoleToolStripMenuItem";
            this.GetRoleToolStripMenuItem.Click += new System.EventHandler(this.GetRoleToolStripMenuItem_Click);
            // 
            // 查看权限ToolStripMenuItem
            // 
            resources.ApplyResources(this.查看权限ToolStripMenuItem, "查看权限ToolStripMenuItem");
            this.查看权限ToolStripMenuItem.Name = "查看权限ToolStripMenuItem";
            this.查看权限ToolStripMenuItem.Click += new System.EventHandler(this.查看权限ToolStripMenuItem_Click);
            // 
            // cmsEmptyArea
            // 
            this.cmsEmptyArea.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加成员ToolStripMenuItem,
            this.导入成员ToolStripMenuItem});
            this.cmsEmptyArea.Name = "cmsEmptyArea";
            resources.ApplyResources(this.cmsEmptyArea, "cmsEmptyArea");
            // 
            // 添加成员ToolStripMenuItem
            // 
            resources.ApplyResources(this.添加成员ToolStripMenuItem, "添加成员ToolStripMenuItem");
            this.添加成员ToolStripMenuItem.Name = "添加成员ToolStripMenuItem";
            // 
            // 导入成员ToolStripMenuItem
            // 
            resources.ApplyResources(this.导入成员ToolStripMenuItem, "导入成员ToolStripMenuItem");
            this.导入成员ToolStripMenuItem.Name = "导入成员ToolStripMenuItem";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Spring = true;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton2,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
            // 
            // toolStripDropDownButton2
            // 
            this.toolStripDropDownButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
            resources.ApplyResources(this.toolStripDropDownButton2, "toolStripDropDownButton2");
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Click += new System.EventHandler(this.状态检查SToolStripButton_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Click += new System.EventHandler(this.接收文档ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Click += new System.EventHandler(this.接收文档ToolStripButton_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Click += new System.EventHandler(this.创建个人文档根目录ToolStripButton_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.Click += new System.EventHandler(this.创建本机合作路径ToolStripButton_Click);
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            resources.ApplyResources(this.toolStripStatusLabel4, "toolStripStatusLabel4");
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // DlgServerManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.IsMdiContainer = true;
            this.Name = "DlgServerManager";
            this.Load += new System.EventHandler(this.DlgAdminToolbox_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.hyGroupBoxBlackSide1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.hyGroupBoxBlackSide2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.hyGroupBoxBlackSide3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.cmsUser.ResumeLayout(false);
            this.cmsOrg.ResumeLayout(false);
            this.cmsRoot.ResumeLayout(false);
            this.cmsRole.ResumeLayout(false);
            this.cmsEmptyArea.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Keeps the sort column and sort order that listView_ColumnClick toggles. A new instance
        /// starts at the first column with no order.
        /// </summary>
        public class ListViewColumnSorter : System.Collections.IComparer
        {
            public int ColumnToSort; //指定的列已排序。   
            public SortOrder OrderOfSort; //指定的排序顺序。    
            private System.Collections.CaseInsensitiveComparer ObjectCompare; //声明对象类比较。   

            //默认参数为0，顺序为升序   
            public ListViewColumnSorter()
            {
                //初始化分类的列为的第一个栏目    
                ColumnToSort = 0;

                //初始化排列的方式为无   
                OrderOfSort = SortOrder.None;

                //初始化列表对象    
                ObjectCompare = new System.Collections.CaseInsensitiveComparer();
            }

            public int Compare(object x, object y)
            {
                return 0;
            }
        }
    }
}
