namespace WelviVio.Controls
{
    /// <summary>
    /// What HYTextBox.IsNumber lets the user type: any text (with an optional fixed prefix) or
    /// numbers only.
    /// </summary>
    public enum InputSelection
    {
        character,
        number,
        /// <summary>Other names the forms use: Number for number, Impower for character.</summary>
        Number = number,
        Impower = character
    }
}
