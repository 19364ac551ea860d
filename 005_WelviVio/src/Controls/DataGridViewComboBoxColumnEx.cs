/*
 * A combo box column with a DropDownStyle setting, DropDownList by default, which DataGridViewEx
 * applies to the editing combo box of its cells so users can type values.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace WelviVio.Controls
{
    public class DataGridViewComboBoxColumnEx:DataGridViewComboBoxColumn
    {
        private ComboBoxStyle dropDownStyle;

        [DefaultValue(ComboBoxStyle.DropDownList)]
        [Description("控制组合框的外观和功能")]
        public ComboBoxStyle DropDownStyle
        {
            get { return dropDownStyle; }
            set { dropDownStyle = value; }
        }

		public DataGridViewComboBoxColumnEx()
        {
            // Matches the DefaultValue attribute, so the designer treats DropDownList as
            // unchanged.
            dropDownStyle = ComboBoxStyle.DropDownList;
        }
    }
}
