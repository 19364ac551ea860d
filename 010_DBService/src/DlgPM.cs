/*
 * Provides a project-management window that connects to the default BimServerDB when built, tries
 * an automatic login from config.ini when it loads, and otherwise shows the login dialog. The
 * logged-in DbUser in currentUser is the shared state. ShowLogin, AutoLogin and Logout set or
 * clear it and reload or empty the project list, and UpdateRights then enables or hides controls
 * according to the user's right names. Picking a project in the list puts that same object into
 * the property grid, where SaveProject writes its edits back and reloads the list. Most menu items
 * open a modal dialog owned by this form, passing it the module name "pm" or the current user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.DirectoryServices;
using DataBase;
using System.Drawing.Design;
using Assist;

namespace DBService
{
    public class DlgPM : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the form handed out by GetInstance; it is replaced once that form has been
        /// disposed.
        /// </summary>
        private static DlgPM instance;
        /// <summary>
        /// Set to "pm" in the constructor and passed to the registration and role dialogs, so they
        /// act on this module.
        /// </summary>
        private string moduleName;
        /// <summary>
        /// Null while nobody is logged in. The mail items that pass it to other dialogs are enabled
        /// by UpdateRights only while it is set.
        /// </summary>
        private DbUser currentUser;
        private DateTime loginTime;
        /// <summary>
        /// 获取对话框单例
        /// </summary>
        /// <returns></returns>
        public static DlgPM GetInstance()
        {
            // Closing the form disposes it in DlgPM_FormClosed, so a closed instance cannot be
            // shown again. A new one is built instead, which connects to the database again and
            // rebuilds every control.
            if (instance == null || instance.IsDisposed)
            {
                instance = new DlgPM();
            }
            return instance;
        }

        public DbUser CurrentUser
        {
            get { return currentUser; }
        }
        public DateTime LoginTime
        {
            get
            {
                return this.loginTime;
            }
            set
            {
                this.loginTime = value;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public DlgPM()
        {
            // Connects before any control exists, because the Load handler and every project query
            // use BimServerDB.Default. If Connect throws, the constructor throws too, and so does
            // GetInstance.
            BimServerDB.Default.Connect();
            this.moduleName = "pm";
            this.InitializeComponent();
        }
        /// <summary>
        /// 弹出用户注册窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRegisterClick(object sender, EventArgs e)
        {
            DlgRegistrate DlgRegistrate = new DlgRegistrate(this.moduleName);
            DlgRegistrate.ShowDialog(this);
        }
        /// <summary>
        /// 弹出用户密码修改窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChangePasswordClick(object sender, EventArgs e)
        {
            // The password dialog is keyed by the user's name, so without a login a message is
            // shown instead.
            if (this.currentUser != null)
            {
                DlgChangePassword dlgChangePassword = new DlgChangePassword(this.currentUser.Name);
                dlgChangePassword.ShowDialog(this);
                return;
            }
            MessageBox.Show("您还没有登陆");
        }
        /// <summary>
        /// 用户登录
        /// </summary>
        private void ShowLogin()
        {
            DlgLogin dlgLogin = new DlgLogin();
            // Cancelling the dialog, or getting a null user, leaves currentUser as it was, and
            // UpdateRights still runs at the end.
            if (dlgLogin.ShowDialog(this) == DialogResult.OK && dlgLogin.User != null)
            {
                // A user with Status 0 is refused, and the method returns before UpdateRights.
                // After a switch-user logout this leaves the controls as Logout set them, with the
                // project controls disabled and the admin menu hidden.
                if (dlgLogin.User.Status == 0)
                {
                    MessageBox.Show("您未被审核通过，请联系管理员");
                    return;
                }
                // Only the interactive login calls IncreaseCount; AutoLogin goes straight to
                // showing GetCount.
                dlgLogin.User.IncreaseCount();
                this.currentUser = dlgLogin.User;
                this.lblLoginInfo.Text = "";
                // Clearing the list and the grid first means no project loaded under the previous
                // user stays selected or editable once the list is refilled.
                this.lstProjects.Items.Clear();
                this.propertyGrid.SelectedObject = null;
                MessageBox.Show("登录成功");
                this.lblLoginInfo.Text = this.currentUser.ToString() + "上次登录时间" + this.currentUser.GetCount().ToString();
                // Every project returned by GetFromDB is listed, whatever the user's rights; the
                // rights only gate the buttons and menu items. The same reload loop appears in
                // AutoLogin, ManageProjects and SaveProject.
                DbProject[] fromDB = DbProject.GetFromDB(BimServerDB.Default);
                for (int i = 0; i < fromDB.Length; i++)
                {
                    DbProject item = fromDB[i];
                    this.lstProjects.Items.Add(item);
                }
            }
            this.UpdateRights();
        }
        /// <summary>
        /// 弹出用户登陆窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSwitchUserClick(object sender, EventArgs e)
        {
            if (this.currentUser != null)
            {
                // Answering No keeps the current user and does nothing else.
                if (MessageBox.Show("确定要注销 " + this.currentUser.Name + " 帐户吗?", "注销", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Logout runs first, so the stored credentials are blanked and the rights
                    // reset before the dialog appears. If the new login is cancelled, the form
                    // stays logged out.
                    this.Logout();
                    this.ShowLogin();
                    return;
                }
            }
            else
            {
                this.ShowLogin();
            }
        }
        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAddRoleClick(object sender, EventArgs e)
        {
            DlgAddRole dlgAddRole = new DlgAddRole(this.moduleName);
            dlgAddRole.ShowDialog(this);
        }
        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRemoveRoleClick(object sender, EventArgs e)
        {
            DlgRemoveRole dlgRemoveRole = new DlgRemoveRole(this.moduleName);
            dlgRemoveRole.ShowDialog(this);
        }
        /// <summary>
        /// 设置角色权限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSetRightClick(object sender, EventArgs e)
        {
            DlgSetRight dlgSetRight = new DlgSetRight(this.moduleName);
            dlgSetRight.ShowDialog(this);
        }
        /// <summary>
        /// 审查用户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVerifyUserClick(object sender, EventArgs e)
        {
            DlgVerifyUser dlgVerifyUser = new DlgVerifyUser();
            dlgVerifyUser.ShowDialog(this);
        }
        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnregisterUserClick(object sender, EventArgs e)
        {
            DlgUnregisterUser dlgUnregisterUser = new DlgUnregisterUser();
            dlgUnregisterUser.ShowDialog(this);
        }
        /// <summary>
        /// 设置角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSetRoleClick(object sender, EventArgs e)
        {
            DlgSetRole dlgSetRole = new DlgSetRole(this.moduleName);
            dlgSetRole.ShowDialog(this);
        }
        /// <summary>
        /// 配置数据库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConfigClick(object sender, EventArgs e)
        {
            DlgConfig dlgConfig = new DlgConfig();
            dlgConfig.ShowDialog(this);
        }
        private void OnSendMessageClick(object sender, EventArgs e)
        {
            // The current user goes in unchecked; UpdateRights disables this item while no one is
            // logged in.
            DlgSendMessage dlgSendMessage = new DlgSendMessage(this.currentUser);
            dlgSendMessage.ShowDialog(this);
        }
        private void OnInboxClick(object sender, EventArgs e)
        {
            DlgMessageBox dlgMessageBox = new DlgMessageBox(this.CurrentUser);
            dlgMessageBox.ShowDialog(this);
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgPM_Load(object sender, EventArgs e)
        {
            // AutoLogin runs first, so stored credentials can skip the dialog, and UpdateRights
            // applies its result. The login dialog appears only if no user was set. Any exception,
            // including one rethrown by AutoLogin, is shown and the form is closed.
            try
            {
                this.AutoLogin();
                this.UpdateRights();
                if (this.currentUser == null)
                {
                    this.ShowLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                base.Close();
            }
        }
        /// <summary>
        /// 登陆
        /// </summary>
        private void AutoLogin()
        {
            try
            {
                // The "user" and "pwd" values are read from the "login" section of config.ini in
                // the application root; Logout blanks these same two keys.
                string text = AssistFunc.GetAppRootPath() + "\\config.ini";
                string dataFromConfigFile = XmlUtils.GetDataFromConfigFile(text, "user", "login");
                DbUser user = DbUser.GetUser(dataFromConfigFile, BimServerDB.Default);
                // An unknown user name returns quietly, and the Load handler then falls back to
                // the login dialog.
                if (user == null)
                {
                    return;
                }
                string dataFromConfigFile2 = XmlUtils.GetDataFromConfigFile(text, "pwd", "login");
                // The value from the file is hashed with DbUser.ToMd5 before it is compared with
                // the stored Password. On a mismatch the method returns without a message, leaving
                // the form logged out.
                if (!user.Password.Equals(DbUser.ToMd5(dataFromConfigFile2)))
                {
                    return;
                }
                // Unlike ShowLogin, this path does not check Status and does not call
                // IncreaseCount.
                this.currentUser = user;
                this.lblLoginInfo.Text = "";
                this.lstProjects.Items.Clear();
                this.propertyGrid.SelectedObject = null;
                this.lblLoginInfo.Text = this.currentUser.ToString() + "上次登录时间" + this.currentUser.GetCount().ToString();
                DbProject[] fromDB = DbProject.GetFromDB(BimServerDB.Default);
                for (int i = 0; i < fromDB.Length; i++)
                {
                    DbProject item = fromDB[i];
                    this.lstProjects.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Passes the error up to DlgPM_Load, which shows its message and closes the form.
                throw ex;
            }
        }
        /// <summary>
        /// 添加项目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnManageProjectButtonClick(object sender, EventArgs e)
        {
            this.ManageProjects();
        }
        /// <summary>
        /// 项目增减改查
        /// </summary>
        private void ManageProjects()
        {
            // The list is rebuilt however the dialog was closed, because the dialog may have
            // added, changed or removed projects in the database.
            DlgAddProject dlgAddProject = new DlgAddProject();
            dlgAddProject.ShowDialog(this);
            this.lstProjects.Items.Clear();
            DbProject[] fromDB = DbProject.GetFromDB(BimServerDB.Default);
            for (int i = 0; i < fromDB.Length; i++)
            {
                DbProject item = fromDB[i];
                this.lstProjects.Items.Add(item);
            }
        }
       

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeleteProjectButtonClick(object sender, EventArgs e)
        {
            this.DeleteProject();
        }

        private void DeleteProject()
        {
            // The check short-circuits, so the confirmation box appears only when a project is
            // selected.
            if (this.lstProjects.SelectedItem != null && MessageBox.Show("确定要删除这个工程?", "警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The database delete runs first; the list item and the grid are cleared only if
                // it succeeds. On an exception its message is shown and the list is left
                // unchanged.
                try
                {
                    ((DbProject)this.lstProjects.SelectedItem).RemoveFromDb();
                    this.lstProjects.Items.Remove(this.lstProjects.SelectedItem);
                    this.propertyGrid.SelectedObject = null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        private void OnProjectSelectedChanged(object sender, EventArgs e)
        {
            // Clearing the selection leaves the grid showing the last project; only a non-null
            // selection replaces it.
            if (this.lstProjects.SelectedItem != null)
            {
                this.propertyGrid.SelectedObject = (DbProject)this.lstProjects.SelectedItem;
            }
        }
        /// <summary>
        /// 保存项目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSaveProjectButtonClick(object sender, EventArgs e)
        {
            this.SaveProject();
        }
        private void OnManageProjectMenuClick(object sender, EventArgs e)
        {
            this.ManageProjects();
        }
        private void OnDeleteProjectMenuClick(object sender, EventArgs e)
        {
            this.DeleteProject();
        }
        private void OnProjectSettingsMenuClick(object sender, EventArgs e)
        {
            this.SaveProject();
        }
        /// <summary>
        /// 用户项目管理
        /// </summary>
        private void ShowProjectUsers()
        {
            // Needs a selected project, because the dialog is built for that project and the
            // current user.
            if (this.lstProjects.SelectedItem == null)
            {
                MessageBox.Show("请先选中一个项目");
                return;
            }
            DlgProjectUser dlgProjectUser = new DlgProjectUser((DbProject)this.lstProjects.SelectedItem, this.currentUser);
            dlgProjectUser.ShowDialog(this);
        }
        private void SaveProject()
        {
            // The guard checks the list selection but reads propertyGrid.SelectedObject. The two
            // match because OnProjectSelectedChanged puts the selected item into the grid. The
            // grid edits that same DbProject instance, so UpdateToDb writes the user's edits, and
            // an empty name stops the save with a message.
            if (this.lstProjects.SelectedItem != null)
            {
                if (((DbProject)this.propertyGrid.SelectedObject).Name == "")
                {
                    MessageBox.Show("工程名称不能为空");
                    return;
                }
                ((DbProject)this.propertyGrid.SelectedObject).UpdateToDb();
                // The list is refilled with fresh objects from the database, so the selection is
                // lost.
                this.lstProjects.Items.Clear();
                DbProject[] fromDB = DbProject.GetFromDB(BimServerDB.Default);
                for (int i = 0; i < fromDB.Length; i++)
                {
                    DbProject item = fromDB[i];
                    this.lstProjects.Items.Add(item);
                }
            }
        }
        private void OnLogoutClick(object sender, EventArgs e)
        {
            this.Logout();
        }
        private void Logout()
        {
            // Clears the in-memory login and the display, then blanks the credentials that
            // AutoLogin reads on the next load.
            this.currentUser = null;
            this.lblLoginInfo.Text = "";
            this.lstProjects.Items.Clear();
            this.propertyGrid.SelectedObject = null;
            string text = AssistFunc.GetAppRootPath() + "\\config.ini";
            XmlUtils.WriteConfigFile(text, "user", "login", "");
            XmlUtils.WriteConfigFile(text, "pwd", "login", "");
            this.UpdateRights();
        }

        private void UpdateRights()
        {
            // Every gated control is first disabled or hidden and then re-enabled right by right.
            // A right the user no longer has therefore loses its controls, and repeated calls from
            // the timer give the same result for the same list.
            this.btnManageProject.Enabled = false;
            this.btnSaveProject.Enabled = false;
            this.btnDeleteProject.Enabled = false;
            this.miManageProject.Enabled = false;
            this.miDeleteProject.Enabled = false;
            miProjectSettings.Enabled = false;
            miProjectApproval.Enabled = false;
            miInbox.Enabled = false;
            miSendMessage.Enabled = false;
            miAdmin.Visible = false;
            miProjectApproval.Enabled = false;
            if (this.currentUser != null)
            {
                miInbox.Enabled = true;
                miSendMessage.Enabled = true;
                // Each right name is trimmed and compared exactly with fixed strings. Unknown
                // names enable nothing, and several rights add up. Example: rights "项目管理" and
                // "配置工具" enable the manage button and menu item and show miAdmin, while the save
                // and delete controls stay disabled.
                DbRight[] rightList = this.currentUser.GetRightList();
                for (int i = 0; i < rightList.Length; i++)
                {
                    DbRight dbRight = rightList[i];
                    if (dbRight.Name.Trim() == "项目管理")
                    {
                        this.btnManageProject.Enabled = true;
                        this.miManageProject.Enabled = true;
                    }
                    if (dbRight.Name.Trim() == "审查用户")
                    {
                        this.btnDeleteProject.Enabled = true;
                        this.miDeleteProject.Enabled = true;
                    }
                    if (dbRight.Name.Trim() == "普通用户")
                    {
                        this.btnSaveProject.Enabled = true;
                        miProjectSettings.Enabled = true;
                    }
                    if (dbRight.Name.Trim() == "项目批准")
                    {
                        miProjectApproval.Enabled = true;
                    }
                    if (dbRight.Name.Trim() == "配置工具")
                    {
                        miAdmin.Visible = true;
                    }
                }
            }
        }
        private void OnSplitterMoved(object sender, SplitterEventArgs e)
        {
        }
        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRemoveUserClick(object sender, EventArgs e)
        {
            DlgRemoveUser dlgRemoveUser = new DlgRemoveUser();
            dlgRemoveUser.ShowDialog(this);
        }

        /// <summary>
        /// Runs every 500000 ms, as set in InitializeComponent, and only while a user is logged in.
        /// UpdateRights is rerun so the controls follow whatever GetRightList returns at that
        /// moment.
        /// </summary>
        private void OnMessageTimerTick(object sender, EventArgs e)
        {
            try
            {
                if (this.currentUser != null)
                {
                    // Example: with a count of 3 the captions become "信箱(3)" and "收信箱(3)"; a count
                    // of 0 restores the plain captions.
                    if (this.currentUser.NewMessageCount > 0)
                    {
                        this.miMailbox.Text = "信箱(" + this.currentUser.NewMessageCount + ")";
                        this.miInbox.Text = "收信箱(" + this.currentUser.NewMessageCount + ")";
                    }
                    else
                    {
                        this.miMailbox.Text = "信箱";
                        this.miInbox.Text = "收信箱";
                    }
                    this.UpdateRights();
                }
            }
            catch (Exception)
            {
                // Any exception stops the timer for the life of this form without a message. The
                // captions keep their last values, and nothing in this form turns the timer back
                // on.
                timerMessage.Enabled = false;
            }
        }
        /// <summary>
        /// 用户项目管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProjectApprovalClick(object sender, EventArgs e)
        {
            ShowProjectUsers();
        }
        private void OnProjectUserApprovalClick(object sender, EventArgs e)
        {
            DlgPorjectUserApproval dlgPUApproval = new DlgPorjectUserApproval();
            dlgPUApproval.ShowDialog(this);
        }
        private void OnProjectMenuClick(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 对话框关闭后释放资源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgPM_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing on close is what makes GetInstance build a fresh form next time.
            base.Dispose();
        }

        /// <summary>
        /// The components container owns timerMessage, so disposing it stops further ticks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the menu bar, a status bar with the user drop-down, and a split layout with the
        /// project list and four buttons on the left and the property grid on the right. What each
        /// control does comes from the handler attached to its Click event, not from its Name or
        /// Text. miAdmin and several of its submenus start hidden, and UpdateRights only toggles
        /// miAdmin itself. All four left-panel buttons carry DialogResult.Cancel, and btnClose is
        /// the CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(DBService.DlgPM));
            this.msMenu = new System.Windows.Forms.MenuStrip();
            this.miProject = new System.Windows.Forms.ToolStripMenuItem();
            this.miManageProject = new System.Windows.Forms.ToolStripMenuItem();
            this.miDeleteProject = new System.Windows.Forms.ToolStripMenuItem();
            this.miProjectSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.miProjectApproval = new System.Windows.Forms.ToolStripMenuItem();
            this.miConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.miAdmin = new System.Windows.Forms.ToolStripMenuItem();
            this.miUserManage = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddRole = new System.Windows.Forms.ToolStripMenuItem();
            this.miRemoveRole = new System.Windows.Forms.ToolStripMenuItem();
            this.miSetRight = new System.Windows.Forms.ToolStripMenuItem();
            this.miUserApproval = new System.Windows.Forms.ToolStripMenuItem();
            this.miVerifyUser = new System.Windows.Forms.ToolStripMenuItem();
            this.miUnregisterUser = new System.Windows.Forms.ToolStripMenuItem();
            this.miRemoveUser = new System.Windows.Forms.ToolStripMenuItem();
            this.miSetRole = new System.Windows.Forms.ToolStripMenuItem();
            this.miProjectUserApproval = new System.Windows.Forms.ToolStripMenuItem();
            this.miMailbox = new System.Windows.Forms.ToolStripMenuItem();
            this.miSendMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.miInbox = new System.Windows.Forms.ToolStripMenuItem();
            this.txtFilter = new System.Windows.Forms.ToolStripTextBox();
            this.miFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.lblCurrentUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.ddbUser = new System.Windows.Forms.ToolStripDropDownButton();
            this.miRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.miChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.miSwitchUser = new System.Windows.Forms.ToolStripMenuItem();
            this.miLogout = new System.Windows.Forms.ToolStripMenuItem();
            this.lblLoginInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblCurrentProject = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnDeleteProject = new System.Windows.Forms.Button();
            this.btnManageProject = new System.Windows.Forms.Button();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.lstProjects = new System.Windows.Forms.ListBox();
            this.btnSaveProject = new System.Windows.Forms.Button();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.splitLeft = new System.Windows.Forms.SplitContainer();
            this.btnClose = new System.Windows.Forms.Button();
            this.timerMessage = new System.Windows.Forms.Timer(this.components);
            this.msMenu.SuspendLayout();
            this.statusBar.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.SuspendLayout();
            this.splitLeft.Panel1.SuspendLayout();
            this.splitLeft.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitLeft)).BeginInit();
            this.splitLeft.SuspendLayout();
            base.SuspendLayout();
            this.msMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.miProject,
                this.miConfig,
                this.miAdmin,
                this.miMailbox,
                this.txtFilter,
                this.miFilter
            });
            this.msMenu.Location = new System.Drawing.Point(0, 0);
            this.msMenu.Name = "msMenu";
            this.msMenu.Size = new System.Drawing.Size(637, 25);
            this.msMenu.TabIndex = 10;
            this.msMenu.Text = "msMenu";
            this.miProject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.miManageProject,
                this.miDeleteProject,
                this.miProjectSettings,
                this.miProjectApproval
            });
            this.miProject.Name = "项目管理";
            this.miProject.Size = new System.Drawing.Size(68, 21);
            this.miProject.Text = "项目管理";
            this.miProject.Click += new System.EventHandler(this.OnProjectMenuClick);
            this.miManageProject.Name = "管理项目";
            this.miManageProject.Size = new System.Drawing.Size(124, 22);
            this.miManageProject.Text = "管理项目";
            this.miManageProject.Click += new System.EventHandler(this.OnManageProjectMenuClick);
            this.miDeleteProject.Name = "删除项目";
            this.miDeleteProject.Size = new System.Drawing.Size(124, 22);
            this.miDeleteProject.Text = "审查用户";
            this.miDeleteProject.Click += new System.EventHandler(this.OnDeleteProjectMenuClick);
            this.miProjectSettings.Name = "创建项目";
            this.miProjectSettings.Size = new System.Drawing.Size(124, 22);
            this.miProjectSettings.Text = "项目设置";
            this.miProjectSettings.Click += new System.EventHandler(this.OnProjectSettingsMenuClick);
            this.miProjectApproval.Name = "项目批准";
            this.miProjectApproval.Size = new System.Drawing.Size(124, 22);
            this.miProjectApproval.Text = "项目批准";
            this.miProjectApproval.Click += new System.EventHandler(this.OnProjectApprovalClick);
            this.miConfig.Name = "配置";
            this.miConfig.Size = new System.Drawing.Size(68, 23);
            this.miConfig.Text = "配置";
            this.miConfig.Visible = false;
            this.miConfig.Click += new System.EventHandler(this.OnConfigClick);
            this.miAdmin.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.miUserManage,
                this.miUserApproval,
                this.miProjectUserApproval
            });
            this.miAdmin.Name = "工具";
            this.miAdmin.Size = new System.Drawing.Size(68, 23);
            this.miAdmin.Text = "管理";
            this.miAdmin.Visible = false;
            this.miUserManage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.miAddRole,
                this.miRemoveRole,
                this.miSetRight
            });
            this.miUserManage.Name = "用户管理";
            this.miUserManage.Size = new System.Drawing.Size(148, 22);
            this.miUserManage.Text = "用户管理";
            this.miUserManage.Visible = false;
            this.miAddRole.Name = "添加角色";
            this.miAddRole.Size = new System.Drawing.Size(124, 22);
            this.miAddRole.Text = "添加角色";
            this.miAddRole.Click += new System.EventHandler(this.OnAddRoleClick);
            this.miRemoveRole.Name = "删除角色";
            this.miRemoveRole.Size = new System.Drawing.Size(124, 22);
            this.miRemoveRole.Text = "删除角色";
            this.miRemoveRole.Click += new System.EventHandler(this.OnRemoveRoleClick);
            this.miSetRight.Name = "设置角色";
            this.miSetRight.Size = new System.Drawing.Size(124, 22);
            this.miSetRight.Text = "设置角色权限";
            this.miSetRight.Click += new System.EventHandler(this.OnSetRightClick);
            this.miUserApproval.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.miVerifyUser,
                this.miUnregisterUser,
                this.miRemoveUser,
                this.miSetRole
            });
            this.miUserApproval.Name = "用户审批";
            this.miUserApproval.Size = new System.Drawing.Size(148, 22);
            this.miUserApproval.Text = "用户审批";
            this.miUserApproval.Visible = false;
            this.miVerifyUser.Name = "审批用户";
            this.miVerifyUser.Size = new System.Drawing.Size(124, 22);
            this.miVerifyUser.Text = "审查用户";
            this.miVerifyUser.Visible = false;
            this.miVerifyUser.Click += new System.EventHandler(this.OnVerifyUserClick);
            this.miUnregisterUser.Name = "删除用户";
            this.miUnregisterUser.Size = new System.Drawing.Size(124, 22);
            this.miUnregisterUser.Text = "删除用户";
            this.miUnregisterUser.Visible = false;
            this.miUnregisterUser.Click += new System.EventHandler(this.OnUnregisterUserClick);
            this.miRemoveUser.Name = "删除普通用户";
            this.miRemoveUser.Size = new System.Drawing.Size(124, 22);
            this.miRemoveUser.Text = "删除用户";
            this.miRemoveUser.Click += new System.EventHandler(this.OnRemoveUserClick);
            this.miSetRole.Name = "设置权限";
            this.miSetRole.Size = new System.Drawing.Size(124, 22);
            this.miSetRole.Text = "设置角色";
            this.miSetRole.Click += new System.EventHandler(this.OnSetRoleClick);
            this.miProjectUserApproval.Name = "用户项目管理";
            this.miProjectUserApproval.Size = new System.Drawing.Size(148, 22);
            this.miProjectUserApproval.Text = "用户项目管理";
            this.miProjectUserApproval.Click += new System.EventHandler(this.OnProjectUserApprovalClick);
            this.miMailbox.BackColor = System.Drawing.SystemColors.Control;
            this.miMailbox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.miSendMessage,
                this.miInbox
            });
            this.miMailbox.Name = "信箱";
            this.miMailbox.Size = new System.Drawing.Size(44, 21);
            this.miMailbox.Text = "信箱";
            this.miSendMessage.Name = "发信人";
            this.miSendMessage.Size = new System.Drawing.Size(112, 22);
            this.miSendMessage.Text = "发信";
            this.miSendMessage.Click += new System.EventHandler(this.OnSendMessageClick);
            this.miInbox.BackColor = System.Drawing.SystemColors.Control;
            this.miInbox.Name = "收信息";
            this.miInbox.Size = new System.Drawing.Size(112, 22);
            this.miInbox.Text = "收信箱";
            this.miInbox.Click += new System.EventHandler(this.OnInboxClick);
            this.txtFilter.Name = "过滤器";
            this.txtFilter.Size = new System.Drawing.Size(100, 23);
            this.txtFilter.Visible = false;
            this.miFilter.Name = "过滤";
            this.miFilter.Size = new System.Drawing.Size(44, 21);
            this.miFilter.Text = "过滤";
            this.miFilter.Visible = false;
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.lblCurrentUser,
                this.ddbUser,
                this.lblLoginInfo,
                this.lblCurrentProject
            });
            this.statusBar.Location = new System.Drawing.Point(0, 268);
            this.statusBar.Name = "StatusBar";
            this.statusBar.Size = new System.Drawing.Size(637, 22);
            this.statusBar.TabIndex = 11;
            this.statusBar.Text = "StatusBar";
            this.lblCurrentUser.Name = "当前登录用户";
            this.lblCurrentUser.Size = new System.Drawing.Size(0, 17);
            this.ddbUser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ddbUser.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.miRegister,
                this.miChangePassword,
                this.miSwitchUser,
                this.miLogout
            });
            this.ddbUser.Image = (System.Drawing.Image)componentResourceManager.GetObject("dropDownButton.Image");
            this.ddbUser.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbUser.Name = "msUser";
            this.ddbUser.Size = new System.Drawing.Size(29, 20);
            this.ddbUser.Text = "msUser";
            this.miRegister.Name = "用户注册";
            this.miRegister.Size = new System.Drawing.Size(124, 22);
            this.miRegister.Text = "用户注册";
            this.miRegister.Click += new System.EventHandler(this.OnRegisterClick);
            this.miChangePassword.Name = "用户密码管理";
            this.miChangePassword.Size = new System.Drawing.Size(124, 22);
            this.miChangePassword.Text = "密码管理";
            this.miChangePassword.Click += new System.EventHandler(this.OnChangePasswordClick);
            this.miSwitchUser.Name = "切换用户";
            this.miSwitchUser.Size = new System.Drawing.Size(124, 22);
            this.miSwitchUser.Text = "切换用户";
            this.miSwitchUser.Click += new System.EventHandler(this.OnSwitchUserClick);
            this.miLogout.Name = "注销";
            this.miLogout.Size = new System.Drawing.Size(124, 22);
            this.miLogout.Text = "注销";
            this.miLogout.Click += new System.EventHandler(this.OnLogoutClick);
            this.lblLoginInfo.Name = "当前链接服务器";
            this.lblLoginInfo.Size = new System.Drawing.Size(0, 17);
            this.lblCurrentProject.Name = "当前工程";
            this.lblCurrentProject.Size = new System.Drawing.Size(0, 17);
            this.btnDeleteProject.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDeleteProject.Location = new System.Drawing.Point(63, 3);
            this.btnDeleteProject.Name = "button7";
            this.btnDeleteProject.Size = new System.Drawing.Size(53, 23);
            this.btnDeleteProject.TabIndex = 15;
            this.btnDeleteProject.Text = "审查用户";
            this.btnDeleteProject.UseVisualStyleBackColor = true;
            this.btnDeleteProject.Click += new System.EventHandler(this.OnDeleteProjectButtonClick);
            this.btnManageProject.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnManageProject.Location = new System.Drawing.Point(4, 3);
            this.btnManageProject.Name = "button5";
            this.btnManageProject.Size = new System.Drawing.Size(53, 23);
            this.btnManageProject.TabIndex = 14;
            this.btnManageProject.Text = "管理项目";
            this.btnManageProject.UseVisualStyleBackColor = true;
            this.btnManageProject.Click += new System.EventHandler(this.OnManageProjectButtonClick);
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "PropertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(393, 243);
            this.propertyGrid.TabIndex = 13;
            this.lstProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstProjects.FormattingEnabled = true;
            this.lstProjects.ItemHeight = 12;
            this.lstProjects.Location = new System.Drawing.Point(0, 0);
            this.lstProjects.Name = "ListBox";
            this.lstProjects.Size = new System.Drawing.Size(240, 210);
            this.lstProjects.TabIndex = 12;
            this.lstProjects.SelectedIndexChanged += new System.EventHandler(this.OnProjectSelectedChanged);
            this.btnSaveProject.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSaveProject.Location = new System.Drawing.Point(122, 2);
            this.btnSaveProject.Name = "button6";
            this.btnSaveProject.Size = new System.Drawing.Size(53, 23);
            this.btnSaveProject.TabIndex = 18;
            this.btnSaveProject.Text = "删除项目";
            this.btnSaveProject.UseVisualStyleBackColor = true;
            this.btnSaveProject.Click += new System.EventHandler(this.OnSaveProjectButtonClick);
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitMain.Location = new System.Drawing.Point(0, 25);
            this.splitMain.Name = "SplitContainer1";
            this.splitMain.Panel1.Controls.Add(this.splitLeft);
            this.splitMain.Panel1MinSize = 240;
            this.splitMain.Panel2.Controls.Add(this.propertyGrid);
            this.splitMain.Size = new System.Drawing.Size(637, 243);
            this.splitMain.SplitterDistance = 240;
            this.splitMain.TabIndex = 20;
            this.splitMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
            this.splitLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitLeft.Location = new System.Drawing.Point(0, 0);
            this.splitLeft.Name = "SplitContainer2";
            this.splitLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitLeft.Panel1.Controls.Add(this.lstProjects);
            this.splitLeft.Panel2.Controls.Add(this.btnClose);
            this.splitLeft.Panel2.Controls.Add(this.btnManageProject);
            this.splitLeft.Panel2.Controls.Add(this.btnSaveProject);
            this.splitLeft.Panel2.Controls.Add(this.btnDeleteProject);
            this.splitLeft.Size = new System.Drawing.Size(240, 243);
            this.splitLeft.SplitterDistance = 210;
            this.splitLeft.TabIndex = 0;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(181, 2);
            this.btnClose.Name = "button3";
            this.btnClose.Size = new System.Drawing.Size(53, 23);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "项目设置";
            this.btnClose.UseVisualStyleBackColor = true;
            this.timerMessage.Enabled = true;
            this.timerMessage.Interval = 500000;
            this.timerMessage.Tick += new System.EventHandler(this.OnMessageTimerTick);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            base.ClientSize = new System.Drawing.Size(637, 290);
            base.Controls.Add(this.splitMain);
            base.Controls.Add(this.statusBar);
            base.Controls.Add(this.msMenu);
            this.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
            base.Name = "frmPM";
            this.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "项目管理";
            base.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgPM_FormClosed);
            base.Load += new System.EventHandler(this.DlgPM_Load);
            this.msMenu.ResumeLayout(false);
            this.msMenu.PerformLayout();
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.splitLeft.Panel1.ResumeLayout(false);
            this.splitLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitLeft)).EndInit();
            this.splitLeft.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
        /// <summary>
        /// Created in InitializeComponent and passed to timerMessage, so that disposing it in
        /// Dispose also disposes the timer.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.MenuStrip msMenu;
        private System.Windows.Forms.StatusStrip statusBar;
        private ToolStripStatusLabel lblCurrentUser;
        private ToolStripDropDownButton ddbUser;
        private ToolStripMenuItem miRegister;
        private ToolStripMenuItem miChangePassword;
        private ToolStripMenuItem miSwitchUser;
        private ToolStripMenuItem miLogout;
        private ToolStripStatusLabel lblLoginInfo;
        private ToolStripStatusLabel lblCurrentProject;
        private ToolStripMenuItem miProject;
        private ToolStripMenuItem miManageProject;
        private ToolStripMenuItem miDeleteProject;
        private ToolStripTextBox txtFilter;
        private ToolStripMenuItem miFilter;
        private ToolStripMenuItem miMailbox;
        private ToolStripMenuItem miSendMessage;
        private ToolStripMenuItem miInbox;
        private ToolStripMenuItem miAdmin;
        private ToolStripMenuItem miUserManage;
        private ToolStripMenuItem miUserApproval;
        private ToolStripMenuItem miAddRole;
        private ToolStripMenuItem miRemoveRole;
        private ToolStripMenuItem miSetRight;
        private ToolStripMenuItem miVerifyUser;
        private ToolStripMenuItem miUnregisterUser;
        private ToolStripMenuItem miSetRole;
        private ToolStripMenuItem miConfig;
        private Button btnDeleteProject;
        private Button btnManageProject;
        /// <summary>
        /// Shows and edits, in place, the DbProject selected in lstProjects; SaveProject reads its
        /// object back from here.
        /// </summary>
        private PropertyGrid propertyGrid;
        /// <summary>
        /// Holds DbProject objects only; every handler casts SelectedItem to DbProject.
        /// </summary>
        private ListBox lstProjects;
        private Button btnSaveProject;
        private SplitContainer splitMain;
        private SplitContainer splitLeft;
        private ToolStripMenuItem miProjectSettings;
        /// <summary>
        /// Has no Click handler; it acts through DialogResult.Cancel and as the form's
        /// CancelButton.
        /// </summary>
        private Button btnClose;
        private ToolStripMenuItem miRemoveUser;
        /// <summary>
        /// Enabled from construction, so it ticks even before anyone logs in; OnMessageTimerTick
        /// then does nothing.
        /// </summary>
        private Timer timerMessage;
        private ToolStripMenuItem miProjectApproval;
        private ToolStripMenuItem miProjectUserApproval;
    }
}
