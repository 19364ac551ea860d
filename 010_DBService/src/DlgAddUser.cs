/*
 * A Windows Forms dialog that creates a user in the main form's current department. On load it
 * shows that department and lists every role and every right from the default database, except the
 * user-manager right. Picking roles reselects the rights those roles carry. On confirm it checks
 * the name and password, rejects a name already taken, saves the user, then links the department,
 * the chosen rights and the roles under the group given to the constructor. It sets DialogResult
 * to OK only when every step succeeds.
 */
using DataBase;
using System;
using System.Collections;      //interface IEnumerable
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DBService
{
    /// <summary>
    /// 添加用户对话框
    /// </summary>
    public class DlgAddUser : Form
    {
        // 成员   
        private DlgServerManager m_pMain = null;
        private DbDepartment m_PowerDepartment;
        /// <summary>
        /// Assigned in OnAdd just before the save, so it can be non-null even when a later step
        /// throws.
        /// </summary>
        public DbUser User;
        private string m_group;//新建用户所属角色组

        private IContainer components = null;
        private Button btnAdd;
        private Button btnCancel;
        private Label labelName;
        private TextBox txtDepart;
        private Label labelDepart;
        private TextBox txtCod;
        private Label labelEmail;
        private TextBox txtEmail;
        private TextBox txtPassword;
        private Label labelPassword;
        private Label labelRights;
        private Label labelRoles;
        private ListBox lbRoleItembox;
        private RichTextBox txtRemark;
        private TextBox txtPhone;
        private Label labelPhone;
        private HYFamilyLibManager.FamilyLibModule.ListBoxExtend lbRights;

        // 构造   
        /// <summary>   
        /// 构造   
        /// </summary>   
        /// <param name="main">主窗体</param>   
        /// <param name="mGroup">新建用户所属角色组</param>   
        public DlgAddUser(DlgServerManager main,string mGroup)
        {
            

            InitializeComponent();

            m_group = mGroup;
            m_pMain = main;
            // The department is read here, so the main form must already have a current department
            // when the dialog is built.
            m_PowerDepartment = m_pMain.CurrentDepartment;

        }

        // 载入事件   
        /// <summary>   
        /// 载入事件   
        /// </summary>   
        /// <param name="m">发送者</param>   
        /// <param name="o">事件数据</param>   
        private void OnLoad(object m, EventArgs o)
        {
            txtDepart.Text = m_pMain.CurrentDepartment.Name;

            foreach (DbRight tRight in DbRight.GetAllRights(BimServerDB.Default))
            {
                //用户管理是内置权限，不应该显示出来
                if (tRight.Name != ConstSysDefault.USER_MANAGER)
                    lbRights.Items.Add(tRight);
            }

            foreach (DbRole o1 in DbRole.GetAllRoles(BimServerDB.Default))
            {
                lbRoleItembox.Items.Add(o1);
            }
      

        }
        // 判断电子邮件合法性   
        /// <summary>   
        /// 判断电子邮件合法性   
        /// </summary>   
        /// <param name="m">电子邮件地址</param>   
        /// <returns>合法标志,true为合法</returns>   
        private bool CheckEmail(string m)
        {
            return Regex.IsMatch(m, @"^[-\w+\.]+@[-\w]+(\.[-\w]+)+$");
        }

        // 添加   
        /// <summary>   
        /// 添加   
        /// </summary>   
        /// <param name="m">发送者</param>   
        /// <param name="o">事件数据</param>  
        private void OnAdd(object m, EventArgs o)
        {
            try
            {
                // Both fields are trimmed first, so input made only of spaces counts as empty.
                if (txtCod.Text.Trim() == "" || txtPassword.Text.Trim() == "")
                {
                    MessageBox.Show(Language.DlgAddUser.Tips.NameOrPasswordEmpty);
                    return;
                }

                // The trimmed name is compared case-sensitively against every existing user.
                foreach (var tt in DbUser.GetAllUsers(BimServerDB.Default))
                {
                    if (tt.Name == txtCod.Text.Trim())
                    {
                        MessageBox.Show(Language.DlgAddUser.Tips.DuplicateNames);
                        txtCod.Focus();
                        return;
                    }
                }


                // The password is trimmed before hashing, so leading and trailing spaces are not
                // part of the stored hash.
                User = new DbUser(txtCod.Text.Trim(), txtEmail.Text.Trim(), DbUser.ToMd5(txtPassword.Text.Trim()), txtPhone.Text.Trim());

                User.Remark = txtRemark.Text;

                //先保存新建用户，才能获取到DbId
                User.AddToDb(BimServerDB.Default);
                User.ToDepartment(m_pMain.currentDepartment.Id);

                // Holds the rights picked by hand, or those filled in by the role handler,
                // whichever happened last.
                foreach (var tItem in lbRights.SelectedItems)
                {
                    User.AddRight(tItem as DbRight);
                }

                List<DbRole> tRoles = new List<DbRole>();
                foreach (DbRole tRole in lbRoleItembox.SelectedItems)
                {
                    tRoles.Add(tRole);                   
                }
                // The roles are stored together with the group passed to the constructor.
                User.UpdateRole(tRoles, m_group);

                DialogResult = DialogResult.OK;

                Close();
            }
            catch (Exception)
            {
                // An exception from any step lands here, including steps that run after the user
                // was saved.
                this.txtCod.Text = "";
                MessageBox.Show(Language.DlgAddUser.Tips.AddFailed);
            }


        }

        private void lbRoleItembox_SelectedIndexChanged(object sender, EventArgs e)
        {

            // All rights are cleared first, so any right picked by hand is lost whenever the role
            // selection changes.
            for (int i = 0; i < lbRights.Items.Count; i++)
            {
                lbRights.SetSelected(i, false);
            }

            // The result is the union of the rights of all selected roles. Roles {x,y} and {y,z}
            // give x, y and z selected.
            foreach (int tindex in lbRoleItembox.SelectedIndices)
            {
                foreach (DbRight tRight in (lbRoleItembox.Items[tindex] as DbRole).GetRights())
                {
                    for (int i = 0; i < lbRights.Items.Count; i++)
                    {
                        // Rights are matched by name, and only the first list entry with that name
                        // is selected.
                        if (((DbRight)lbRights.Items[i]).Name == tRight.Name)
                        {
                            lbRights.SetSelected(i, true);
                            break;
                        }

                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgAddUser));
            this.btnAdd = new Button();
            this.btnCancel = new Button();
            this.labelName = new Label();
            this.txtDepart = new TextBox();
            this.labelDepart = new Label();
            this.txtCod = new TextBox();
            this.labelEmail = new Label();
            this.txtEmail = new TextBox();
            this.txtPassword = new TextBox();
            this.labelPassword = new Label();
            this.labelRights = new Label();
            this.labelRoles = new Label();
            this.lbRoleItembox = new ListBox();
            this.txtRemark = new RichTextBox();
            this.txtPhone = new TextBox();
            this.labelPhone = new Label();
            this.lbRights = new HYFamilyLibManager.FamilyLibModule.ListBoxExtend();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(114, 476);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(69, 23);
            this.btnAdd.TabIndex = 9;
            this.btnAdd.Text = "确定";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.OnAdd);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(189, 476);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(69, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new Point(6, 40);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(47, 12);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "用户名:";
            this.labelName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDepart
            // 
            this.txtDepart.Enabled = false;
            this.txtDepart.Location = new Point(53, 10);
            this.txtDepart.Name = "txtDepart";
            this.txtDepart.Size = new Size(205, 21);
            this.txtDepart.TabIndex = 1;
            // 
            // labelDepart
            // 
            this.labelDepart.AutoSize = true;
            this.labelDepart.Location = new Point(18, 14);
            this.labelDepart.Name = "labelDepart";
            this.labelDepart.Size = new Size(35, 12);
            this.labelDepart.TabIndex = 6;
            this.labelDepart.Text = "部门:";
            this.labelDepart.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCod
            // 
            this.txtCod.Location = new Point(53, 36);
            this.txtCod.Name = "txtCod";
            this.txtCod.Size = new Size(205, 21);
            this.txtCod.TabIndex = 2;
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new Point(18, 118);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new Size(35, 12);
            this.labelEmail.TabIndex = 8;
            this.labelEmail.Text = "邮箱:";
            this.labelEmail.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new Point(53, 114);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(205, 21);
            this.txtEmail.TabIndex = 5;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(53, 88);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(205, 21);
            this.txtPassword.TabIndex = 4;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(18, 92);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(35, 12);
            this.labelPassword.TabIndex = 10;
            this.labelPassword.Text = "密码:";
            this.labelPassword.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelRights
            // 
            this.labelRights.AutoSize = true;
            this.labelRights.Location = new Point(18, 247);
            this.labelRights.Name = "labelRights";
            this.labelRights.Size = new Size(35, 12);
            this.labelRights.TabIndex = 13;
            this.labelRights.Text = "权限:";
            // 
            // labelRoles
            // 
            this.labelRoles.AutoSize = true;
            this.labelRoles.Location = new Point(18, 148);
            this.labelRoles.Name = "labelRoles";
            this.labelRoles.Size = new Size(35, 12);
            this.labelRoles.TabIndex = 14;
            this.labelRoles.Text = "角色:";
            // 
            // lbRoleItembox
            // 
            this.lbRoleItembox.FormattingEnabled = true;
            this.lbRoleItembox.ItemHeight = 12;
            this.lbRoleItembox.Location = new Point(9, 166);
            this.lbRoleItembox.Name = "lbRoleItembox";
            this.lbRoleItembox.SelectionMode = SelectionMode.MultiSimple;
            this.lbRoleItembox.Size = new Size(249, 76);
            this.lbRoleItembox.TabIndex = 6;
            this.lbRoleItembox.SelectedIndexChanged += new EventHandler(this.lbRoleItembox_SelectedIndexChanged);
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new Point(9, 392);
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.Size = new Size(249, 75);
            this.txtRemark.TabIndex = 8;
            this.txtRemark.Text = "";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new Point(53, 62);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new Size(205, 21);
            this.txtPhone.TabIndex = 3;
            // 
            // labelPhone
            // 
            this.labelPhone.AutoSize = true;
            this.labelPhone.Location = new Point(6, 66);
            this.labelPhone.Name = "labelPhone";
            this.labelPhone.Size = new Size(47, 12);
            this.labelPhone.TabIndex = 17;
            this.labelPhone.Text = "手机号:";
            this.labelPhone.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbRights
            // 
            this.lbRights.FormattingEnabled = true;
            this.lbRights.ItemHeight = 12;
            this.lbRights.Location = new Point(9, 262);
            this.lbRights.Name = "lbRights";
            this.lbRights.SelectionMode = SelectionMode.MultiSimple;
            this.lbRights.Size = new Size(249, 124);
            this.lbRights.TabIndex = 7;
            // 
            // DlgAddUser
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(267, 507);
            this.Controls.Add(this.lbRights);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.labelPhone);
            this.Controls.Add(this.txtRemark);
            this.Controls.Add(this.lbRoleItembox);
            this.Controls.Add(this.labelRoles);
            this.Controls.Add(this.labelRights);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.txtCod);
            this.Controls.Add(this.labelDepart);
            this.Controls.Add(this.txtDepart);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdd);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgAddUser";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "添加用户";
            this.Load += new EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
