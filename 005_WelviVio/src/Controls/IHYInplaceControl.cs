namespace WelviVio.Controls
{
    /// <summary>
    /// Editor that is shown in place over a grid cell (HYInplaceButton, HYInplaceComboBox,
    /// HYInplaceTextBox).
    /// </summary>
    public interface IHYInplaceControl
    {
        bool Visible { get; set; }

        bool Focus();
    }
}
