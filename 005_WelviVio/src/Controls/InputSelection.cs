namespace WelviVio.Controls
{
    /// <summary>
    /// What HYTextBox.IsNumber lets the user type: any text (with an optional fixed prefix) or
    /// numbers only.
    /// </summary>
    public enum InputSelection
    {
        character,
        number
    }
}
