/*
 * A dialog that builds an ordered combination of attributes. Add appends the attribute selected on
 * the left, together with the delimiter typed at that moment, and Remove drops a chosen entry
 * along with one neighbouring delimiter. The two private lists hold the whole state, and the
 * right-hand list is redrawn from them after every change. GetCombinationOfAttributes returns the
 * lists as they stand, whichever button closed the form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TableTools.DataDefine;

namespace TableTools.Forms
{
    /// <summary>
    /// Puts together the attributes a column shows for a family category (its class was not shipped;
    /// written from its caller): attributes are taken in order from the category's attributes, each after
    /// the first joined to the one before by the delimiter typed when it was added.
    /// </summary>
    public class CombinationOfAttributesForm : Form
    {
        private readonly ListBox listAll = new ListBox { Dock = DockStyle.Fill };
        private readonly ListBox listChosen = new ListBox { Dock = DockStyle.Fill };
        /// <summary>
        /// The text is read at each Add, so every joint keeps its own delimiter; an empty text
        /// joins the two attributes directly.
        /// </summary>
        private readonly TextBox textDelimiter = new TextBox { Text = "", Width = 60 };
        private readonly List<string> chosen = new List<string>();
        /// <summary>
        /// Holds one entry fewer than chosen once chosen has any entries: delimiters[i - 1] joins
        /// chosen[i] to the entry before it.
        /// </summary>
        private readonly List<string> delimiters = new List<string>();

        public CombinationOfAttributesForm(CombinationOfAttributes allAttributes, CombinationOfAttributes selected)
        {
            Text = "属性组合";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 320);
            listAll.Items.AddRange(allAttributes.AttributesName.ToArray());
            if (selected != null)
            {
                chosen.AddRange(selected.AttributesName);
                // The lists are taken as given, and ShowChosen reads delimiters[i - 1], so
                // selected needs a delimiter for each attribute after the first.
                delimiters.AddRange(selected.Delimiter);
            }

            var buttonAdd = new Button { Text = "添加 >>", Width = 80 };
            var buttonRemove = new Button { Text = "<< 删除", Width = 80 };
            buttonAdd.Click += (sender, e) => Add();
            buttonRemove.Click += (sender, e) => Remove();
            listAll.DoubleClick += (sender, e) => Add();
            var middle = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            middle.Controls.Add(new Label { Text = "分隔符", AutoSize = true });
            middle.Controls.Add(textDelimiter);
            middle.Controls.Add(buttonAdd);
            middle.Controls.Add(buttonRemove);
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.Controls.Add(listAll, 0, 0);
            table.Controls.Add(middle, 1, 0);
            table.Controls.Add(listChosen, 2, 0);
            var buttonOK = new Button { Text = "确定", DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            // Called last, so attributes passed in as already selected appear on the right when
            // the dialog opens.
            ShowChosen();
        }

        /// <summary>The attributes in order, and the delimiters between them (one fewer).</summary>
        public void GetCombinationOfAttributes(ref List<string> attributes, ref List<string> delimiter)
        {
            // The caller's lists are emptied and refilled in place, so they must not be null, and
            // they receive the entries rather than this form's own lists.
            attributes.Clear();
            attributes.AddRange(chosen);
            delimiter.Clear();
            delimiter.AddRange(delimiters);
        }

        private void Add()
        {
            if (listAll.SelectedItem == null)
                return;
            // The first attribute gets no delimiter: adding A, then B with "-", gives chosen [A,
            // B] and delimiters ["-"].
            if (chosen.Count > 0)
                delimiters.Add(textDelimiter.Text);
            // Nothing checks for duplicates, so the same attribute can be added more than once.
            chosen.Add((string)listAll.SelectedItem);
            ShowChosen();
        }

        /// <summary>Removes the chosen attribute and the delimiter before it (after it, for the first).</summary>
        private void Remove()
        {
            int index = listChosen.SelectedIndex;
            if (index < 0)
                return;
            chosen.RemoveAt(index);
            if (delimiters.Count > 0)
                delimiters.RemoveAt(index == 0 ? 0 : index - 1);
            ShowChosen();
        }

        private void ShowChosen()
        {
            listChosen.Items.Clear();
            for (int i = 0; i < chosen.Count; i++)
                listChosen.Items.Add(i == 0 ? chosen[i] : "[" + delimiters[i - 1] + "] " + chosen[i]);
        }
    }
}
