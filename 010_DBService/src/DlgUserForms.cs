/*
 * Builds small modal dialogs in code that read or change user records in the server database. The
 * base class lays each dialog out as rows of label and text box, growing the window one row per
 * field, then puts OK and Cancel under the last row. Each subclass adds its fields in its
 * constructor, ends with AddButtons, and does its work in an OK handler. That handler shows a
 * message and returns on bad input, or sets DialogResult to OK, which closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// The user dialogs 034's DlgMain (and 010's admin consoles) open, which no part held:
    /// log in, register, change password and send a message, all on the server database
    /// (BimServerDB.Default) through DbUser. Passwords are kept as DbUser.ToMd5 of the text.
    /// </summary>
    public abstract class DlgUserFormBase : Form
    {
        /// <summary>
        /// Number of field rows added so far; the next row's position and the window height are
        /// both computed from it.
        /// </summary>
        private int mRow;

        protected DlgUserFormBase(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 60);
        }

        /// <summary>
        /// Each row sits 30 pixels below the previous one, with the label 3 pixels lower than its
        /// box so the texts line up. The third field (mRow 2) has its label at y 75 and its box at
        /// y 72, and the window grows to 150 high.
        /// </summary>
        protected TextBox AddField(string label, bool password)
        {
            Controls.Add(new Label { Text = label, Location = new Point(12, 15 + mRow * 30), AutoSize = true });
            TextBox box = new TextBox { Location = new Point(110, 12 + mRow * 30), Width = 195, UseSystemPasswordChar = password };
            Controls.Add(box);
            mRow++;
            ClientSize = new Size(320, 60 + mRow * 30);
            return box;
        }

        /// <summary>
        /// Must come after the last AddField, because the buttons are placed at the current mRow
        /// and a later field would land on them. With two fields the buttons sit at y 80 in a
        /// 120-high window. Only Cancel carries a DialogResult, so a failed check in onOk keeps the
        /// dialog open.
        /// </summary>
        protected void AddButtons(EventHandler onOk)
        {
            Button ok = new Button { Text = "确定", Location = new Point(140, 20 + mRow * 30), Width = 80 };
            Button cancel = new Button { Text = "取消", Location = new Point(225, 20 + mRow * 30), Width = 80, DialogResult = DialogResult.Cancel };
            ok.Click += onOk;
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Hashes the typed text with DbUser.ToMd5 and compares it with the stored value ignoring
        /// letter case, so stored hash text in upper or lower case both match.
        /// </summary>
        protected static bool PasswordMatches(DbUser user, string password)
        {
            return string.Equals(user.Password, DbUser.ToMd5(password), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// 用户登录: User is the logged-in user after OK.
    /// </summary>
    public class DlgLogin : DlgUserFormBase
    {
        private readonly TextBox mName;
        private readonly TextBox mPassword;

        public DbUser User { get; private set; }

        public DlgLogin() : base("用户登录")
        {
            mName = AddField("用户名", false);
            mPassword = AddField("密码", true);
            AddButtons(OnOk);
        }

        private void OnOk(object sender, EventArgs e)
        {
            // The name is trimmed but the password is hashed as typed; an unknown name and a wrong
            // password give the same message.
            DbUser user = DbUser.GetUser(mName.Text.Trim(), BimServerDB.Default);
            if (user == null || !PasswordMatches(user, mPassword.Text))
            {
                MessageBox.Show("用户名或密码错误");
                return;
            }
            // Set only on success, so User stays null when the dialog ends with Cancel.
            User = user;
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// 用户注册: adds the user to the server database.
    /// </summary>
    public class DlgRegistrate : DlgUserFormBase
    {
        private readonly TextBox mName;
        private readonly TextBox mChineseName;
        private readonly TextBox mEmail;
        private readonly TextBox mPassword;
        private readonly TextBox mConfirm;

        public DlgRegistrate(string version) : base("用户注册 " + version)
        {
            mName = AddField("用户名", false);
            mChineseName = AddField("中文名", false);
            mEmail = AddField("邮箱", false);
            mPassword = AddField("密码", true);
            mConfirm = AddField("确认密码", true);
            AddButtons(OnOk);
        }

        private void OnOk(object sender, EventArgs e)
        {
            if (mName.Text.Trim() == "" || mPassword.Text != mConfirm.Text)
            {
                MessageBox.Show("请输入用户名，两次输入的密码须相同");
                return;
            }
            // Refuses a name already present, looked up by the same trimmed text that is then
            // stored.
            if (DbUser.GetUser(mName.Text.Trim(), BimServerDB.Default) != null)
            {
                MessageBox.Show("用户名已存在");
                return;
            }
            // The password is stored as its hash, which is what PasswordMatches compares against
            // at login.
            new DbUser(mName.Text.Trim(), mEmail.Text.Trim(), DbUser.ToMd5(mPassword.Text), mChineseName.Text.Trim()).AddToDb(BimServerDB.Default);
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// 修改密码 of the named user.
    /// </summary>
    public class DlgChangePassword : DlgUserFormBase
    {
        private readonly string mUserName;
        private readonly TextBox mOld;
        private readonly TextBox mNew;
        private readonly TextBox mConfirm;

        public DlgChangePassword(string userName) : base("修改密码")
        {
            mUserName = userName;
            mOld = AddField("原密码", true);
            mNew = AddField("新密码", true);
            mConfirm = AddField("确认密码", true);
            AddButtons(OnOk);
        }

        private void OnOk(object sender, EventArgs e)
        {
            // The user is read fresh from the database by name. The old password is checked before
            // the new pair, so a wrong old password is reported first.
            DbUser user = DbUser.GetUser(mUserName, BimServerDB.Default);
            if (user == null || !PasswordMatches(user, mOld.Text))
            {
                MessageBox.Show("原密码错误");
                return;
            }
            if (mNew.Text != mConfirm.Text)
            {
                MessageBox.Show("两次输入的密码须相同");
                return;
            }
            user.ChangePassword(mNew.Text);
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// 发送消息 from the given user to another by name.
    /// </summary>
    public class DlgSendMessage : DlgUserFormBase
    {
        private readonly DbUser mSender;
        private readonly TextBox mReceiver;
        private readonly TextBox mMessage;

        public DlgSendMessage(DbUser sender) : base("发送消息")
        {
            mSender = sender;
            mReceiver = AddField("接收人", false);
            mMessage = AddField("消息", false);
            AddButtons(OnOk);
        }

        private void OnOk(object sender, EventArgs e)
        {
            // The receiver name is trimmed and the message sent as typed; the dialog closes with
            // OK once the call returns.
            mSender.SendMessage(mReceiver.Text.Trim(), mMessage.Text);
            DialogResult = DialogResult.OK;
        }
    }
}
