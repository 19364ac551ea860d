namespace Assist
{
    /// <summary>
    /// The drop-down list the parts' designers place as Assist.HYComboBox (036, 047, 008; no part
    /// held it): a Windows Forms ComboBox, its items, style and selection as the designers set them.
    /// </summary>
    public class HYComboBox : System.Windows.Forms.ComboBox
    {
    }
}
