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
        /// <summary>
        /// Other names the HVAC forms use: Number, One and Natural for number, Text and Default
        /// for character.
        /// </summary>
        Number = number,
        One = number,
        Natural = number,
        Text = character,
        Default = character
    }
}
