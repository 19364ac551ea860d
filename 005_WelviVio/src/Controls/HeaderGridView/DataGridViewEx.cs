namespace WelviVio.Controls.HeaderGridView
{
    using System.Windows.Forms;

    /// <summary>
    /// Grid that WelviVio.Controls.DataGridViewEx builds on.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        public DataGridViewEx()
        {
        }
    }
}
