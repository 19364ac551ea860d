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
        /// Names other forms give number: Number, and Yes (numbers only: yes).
        /// </summary>
        Number = number,
        Yes = number
    }
}
