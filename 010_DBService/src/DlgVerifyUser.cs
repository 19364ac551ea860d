/*
 * A dialog for approving pending users against BimServerDB.Default. On load it fills the grid with
 * every user whose status is Unregistered. Submit reloads each row's user by its id and calls
 * Verify on the rows whose check box is ticked, then closes the dialog; Cancel only closes it.
 */
using System;
using System.Windows.Forms;

namespace DBService
{
    public partial class DlgVerifyUser : Form
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DlgVerifyUser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 弹窗载入，查询所有待审核用户
        /// </summary>
        private void OnPageLoad(object sender, EventArgs e)
        {
            // Lists only users not yet registered. The check box starts ticked, and the hidden
            // column holds the id.
            var userLisr = DbUser.GetAllUsers(BimServerDB.Default);
            foreach (var user in userLisr)
            {
                if (user.Status == UserStatus.Unregistered)
                {
                    // The values fill Column1, Column2 and Column4, in the order the designer
                    // added those columns, so the id ends up in the hidden column.
                    dataGridView1.Rows.Add(user.Name, true, user.Id);
                }
            }
        }

        /// <summary>
        /// 点击取消，关闭弹窗
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 点击提交，把已选中的用户置为已审核状态
        /// </summary>
        private void OnSubmit(object sender, EventArgs e)
        {
            // With no rows, the dialog closes without showing any message.
            if (dataGridView1.Rows.Count > 0)
            {
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    var user = DbUser.GetFromDB(Convert.ToInt32(row.Cells["Column4"].Value), BimServerDB.Default);
                    // The user is looked up again by id, so a row whose user no longer exists is
                    // skipped.
                    if (user != null && (bool)row.Cells["Column2"].Value)
                    {
                        user.Verify();
                    }
                }
                // This message is shown whenever the grid has rows, even if no box was ticked.
                MessageBox.Show("已成功提交审核");
            }
            this.Close();
        }
    }
}
