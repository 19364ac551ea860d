/*
 * Holds nine text fields describing a command, reached through Get/Set method pairs and two
 * properties, and flattens three of them into one string. Serialize reads the title, tooltip and
 * contextual help and hands them to JoinFields, which puts the same looked-up separator between
 * them. Nothing sets a field at construction, so each stays null until its setter runs.
 */
namespace App.Commands
{
    internal class CommandInfo
    {

        public string GetTitle() => title;

        public void SetTitle(string value) => title = value;

        public string GetTooltip() => tooltip;

        public void SetTooltip(string value) => tooltip = value;

        public string GetContextualHelp() => contextualHelp;

        public void SetContextualHelp(string value) => contextualHelp = value;

        public string GetHelpUrl() => helpUrl;

        public void SetHelpUrl(string value) => helpUrl = value;

        public string ExpandedContent
        {
            get => expandedContent;
            set => expandedContent = value;
        }

        public string GetClassName() => className;

        public void SetClassName(string value) => className = value;

        public string ExpandedVideo
        {
            get => expandedVideo;
            set => expandedVideo = value;
        }

        public string GetIconName() => iconName;

        public void SetIconName(string value) => iconName = value;

        public string GetAvailability() => availability;

        public void SetAvailability(string value) => availability = value;

        /// <summary>
        /// Fetches the separator by index 1634 twice; a null argument concatenates as empty, so
        /// ("A", null, "C") gives A, separator, separator, C.
        /// </summary>
        public static string JoinFields(string first, string second, string third)
        {
            return first + Resources.StringTable.T063qb92gt(1634) + second + Resources.StringTable.T063qb92gt(1634) + third;
        }

        /// <summary>
        /// The command must not be null; the other six fields are left out of the result.
        /// </summary>
        public static string Serialize(CommandInfo command)
        {
            return JoinFields(command.GetTitle(), command.GetTooltip(), command.GetContextualHelp());
        }

        private string title;
        private string tooltip;
        private string contextualHelp;
        private string helpUrl;
        private string expandedContent;
        private string className;
        private string expandedVideo;
        private string iconName;
        private string availability;
    }
}
