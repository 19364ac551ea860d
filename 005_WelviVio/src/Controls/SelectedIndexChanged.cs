namespace WelviVio.Controls
{
    using System;

    /// <summary>
    /// Handler of the HYComboBox cmbSelectedChanged and textChanged events; sender is the
    /// HYComboBox.
    /// </summary>
    public delegate void SelectedIndexChanged(object sender, EventArgs e);
}
