/*
 * Holds the XML element names as constants, each equal to its own identifier, so a node written
 * under one of these names can be found again only by that same text.
 */
namespace SystemDiagramNew.SystemDiagramLegend
{
    /// <summary>
    /// The element names of the legend and legend mapping files (XMLKit).
    /// </summary>
    internal static class XMLStr
    {
        /// <summary>
        /// These are consts, so their values are compiled into every caller; changing one means
        /// files that hold the old name no longer match it.
        /// </summary>
        public const string LegendGroup = "LegendGroup";
        public const string LegendMappingGroup = "LegendMappingGroup";
        public const string MappingItem = "MappingItem";
        public const string Name = "Name";
        public const string Type = "Type";
        public const string LegendName = "LegendName";
        public const string FamilyName = "FamilyName";
        public const string LeftLink = "LeftLink";
        public const string TopLink = "TopLink";
        public const string RightLink = "RightLink";
        public const string BottomLink = "BottomLink";
        public const string SubNode = "SubNode";
        public const string CurveInfo = "CurveInfo";
        public const string EdgeInfo = "EdgeInfo";
        public const string FillRegion = "FillRegion";
        public const string TextNoteInfo = "TextNoteInfo";
        public const string StartPoint = "StartPoint";
        public const string EndPoint = "EndPoint";
        public const string Position = "Position";
        public const string Bulge = "Bulge";
        public const string Text = "Text";
        public const string TextHeight = "TextHeight";
        public const string TextWidth = "TextWidth";
        /// <summary>
        /// The coordinate names are single capital letters; lookups by name are case-sensitive, so
        /// "x" would not match.
        /// </summary>
        public const string X = "X";
        public const string Y = "Y";
        public const string Z = "Z";
    }
}
