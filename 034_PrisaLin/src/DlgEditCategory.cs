/*
 * A dialog for editing a category, kept as one reusable instance through GetInstance. On load it
 * fills three disabled drop-downs from the main window's state, each holding one item that is
 * selected. The first holds the current subject, the second holds the category's parent, and the
 * third holds the current category. OK writes the categories back through their tables, renames
 * the selected tree node and closes. Any exception keeps the dialog open and shows a localized
 * message. The expression box enables the convert button only while its text matches a pattern
 * taken from Config.Lang.
 */
using HYArchKernel;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static HYArchKernel.HYConst;

namespace PrisaLin
{
    /// <summary>
    /// 用于新建或编辑分类【学科、专业】
    /// </summary>
    public partial class DlgEditCategory : Form
    {
        /// <summary>
        /// Shared by every GetInstance call; it is replaced only after the previous form has been
        /// disposed.
        /// </summary>
        private static DlgEditCategory instance;//唯一实例

        /// <summary>
        /// Supplies the current subject, the current category and the category tree that Load and
        /// OK read.
        /// </summary>
        LevelDatabase.IDlgBase main;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="main">主窗口</param>
        public DlgEditCategory(LevelDatabase.IDlgBase main)
        {
            this.main = main;
            InitializeComponent();
        }

        /// <summary>
        /// 关闭对话框
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void BTCancel_Click(object o, EventArgs s)
        {
            Close();
        }

        /// <summary>
        /// OK对话框
        /// </summary>
        private void BtnOk_Click(object o, EventArgs s)
        {
            try
            {
                main.CurrentCategory.Database.CategoryTable.Update(main.CurrentCategory);
                LevelDatabase.DbCategory to = (LevelDatabase.DbCategory)Level5CategoryParentComboBox.SelectedItem;
                main.CurrentSubject.Database.CategoryTable.Update(to);
                // The tree node takes the name of the level-5 item, which Load filled with the
                // current category.
                main.TrCategory.SelectedNode.Text = to.Name;
                Close();
            }
            catch
            {
                // The catch covers every step above, so a failure at any point leaves the dialog
                // open and the node text possibly unchanged.
                MessageBox.Show(Config.Lang(1380));
            }
        }

        /// <summary>
        /// 获取当前实例
        /// </summary>
        /// <param name="main">主窗口</param>
        /// <returns>对话框实例</returns>
        public static DlgEditCategory GetInstance(LevelDatabase.IDlgBase main)
        {
            // When an existing instance is returned, the main argument is ignored and the form
            // keeps the window it was built with.
            if (instance == null || instance.IsDisposed)
            {
                instance = new DlgEditCategory(main);
            }
            return instance;
        }

        /// <summary>
        /// 选规则安专业过滤
        /// </summary>
        private void Comspecialty_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 绘制事件
        /// </summary>
        private void LBResult_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
        }

        /// <summary>
        /// 转换
        /// </summary>
        private void BTConvert_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 检查表达式
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // The pattern is read from the localization table and compiled again on each
            // keystroke.
            Regex rgx = new Regex(Config.Lang(1412));
            if (rgx.Match(expression.Text).Success)
            {
                BTConvert.Enabled = true;
            }
            else
            {
                BTConvert.Enabled = false;
            }
        }

        /// <summary>
        /// 选择参数表对应的构件列表
        /// </summary>
        private void LBParametrics_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void Diylvl1SingSel_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 历史结果；取消表达式转换功能
        /// </summary>
        private void BtnResult_Click(object sender, EventArgs e)
        {
            // RestoreExpression runs only when a history entry is selected; otherwise the click
            // does nothing.
            if(LBResult.SelectedItem != null)
            {
                RestoreExpression();
            }
        }

        private void RestoreExpression()
        {
        }

        /// <summary>
        /// 添加默认选项
        /// </summary>
        private void Diylvl4SingleOut_Load(object sender, EventArgs e)
        {
            // If no tree node is selected, or the selected node has no tag, all three drop-downs
            // stay empty.
            if (main.TrCategory.SelectedNode != null && main.TrCategory.SelectedNode.Tag != null)
            {
                Level4ParentComboBox.Items.Add(main.CurrentSubject);
                Level4ParentComboBox.SelectedIndex = 0;

                // A category directly under the subject has the subject's Guid as its ParentId, so
                // the subject itself is shown. Otherwise the parent is looked up by id in the
                // category table.
                if (main.CurrentCategory.ParentId == main.CurrentSubject.Guid)
                {
                    Level3CategoryParentComboBox.Items.Add(main.CurrentSubject);
                }
                else
                {
                    Level3CategoryParentComboBox.Items.Add(main.CurrentCategory.Database.CategoryTable[main.CurrentCategory.ParentId]);
                }
                Level3CategoryParentComboBox.SelectedIndex = 0;

                Level5CategoryParentComboBox.Items.Add(main.CurrentCategory);
                Level5CategoryParentComboBox.SelectedIndex = 0;
            }

            // These two handlers are attached here, not in the designer code. Load runs once per
            // form instance, so each handler is added only once.
            LBResult.DoubleClick += this.LBResult_DoubleClick;
            LBResult.DrawItem += this.LBResult_DrawItem;
        }

        private void LBResult_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking does the same as the history button, and it needs a selected item in
            // the same way.
            if (LBResult.SelectedItem != null)
            {
                RestoreExpression();
            }
        }

        private void Level5PropertyGrid_SelectedGridItemChanged(object s, SelectedGridItemChangedEventArgs e)
        {
        }
    }
}
