namespace AlriNo.Cmd
{
    /// <summary>
    /// The opening-change command's texts (its report, the connector shape names). Not shipped, so each answers its
    /// own name (README), but the connector shape names, which are BradaDor.GetConnectorSharpName's.
    /// </summary>
    internal static class TextForChangeOpenings
    {
        internal const string ChangeOpeningConnectorStrCircular = "FL_Circul";

        internal const string ChangeOpeningConnectorStrRectangular = "FL_Rect";

        internal const string ChangeOpeningMessageFive = "ChangeOpeningMessageFive";

        internal const string ChangeOpeningMessageFour = "ChangeOpeningMessageFour";

        internal const string ChangeOpeningMessageOne = "ChangeOpeningMessageOne";

        internal const string ChangeOpeningMessageSeven = "ChangeOpeningMessageSeven";

        internal const string ChangeOpeningMessageSix = "ChangeOpeningMessageSix";

        internal const string ChangeOpeningMessageThree = "ChangeOpeningMessageThree";

        internal const string ChangeOpeningMessageTwo = "ChangeOpeningMessageTwo";

        internal const string ChangeOpeningRoundPreStrOne = "ChangeOpeningRoundPreStrOne";

        internal const string ChangeOpeningTranslationStrOne = "ChangeOpeningTranslationStrOne";
    }
}
