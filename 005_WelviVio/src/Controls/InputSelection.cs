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
        Impower = character,
        /// <summary>040's forms: One and Natural for number, Text and Default for character.</summary>
        One = number,
        Natural = number,
        Text = character,
        Default = character,
        /// <summary>030's forms: Yes (numbers only) for number.</summary>
        Yes = number,
        /// <summary>027/028's forms: IsEnglish, IsIncludeChinese and Ignore for character.</summary>
        IsEnglish = character,
        IsIncludeChinese = character,
        Ignore = character
    }
}
