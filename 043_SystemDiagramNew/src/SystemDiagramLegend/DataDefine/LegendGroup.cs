/*
 * Groups up to four legends, one per side, under a name and a LegendKind, and hands out the one
 * for a requested LegendSide. The kind and the side legends are set only by the constructors
 * through private setters; the name stays writable.
 */
using SystemDiagramNew.TypeDefinition;

namespace SystemDiagramNew.SystemDiagramLegend.DataDefine
{
    public class LegendGroup
    {
        private string name;
        private LegendKind legendKind;
        private Legend leftLink;
        private Legend rightLink;
        private Legend topLink;
        private Legend bottomLink;

        /// <summary>
        /// Copies references, so both groups point to the same Legend objects and a change to one
        /// legend shows through both.
        /// </summary>
        public LegendGroup(LegendGroup orig)
        {
            this.name = orig.TheName;
            this.TheLegendKind = orig.TheLegendKind;
            this.LeftLink = orig.LeftLink;
            this.RightLink = orig.RightLink;
            this.TopLink = orig.TopLink;
            this.BottomLink = orig.BottomLink;
        }

        public LegendGroup(string name, LegendKind legendKind, Legend leftLink, Legend rightLink, Legend topLink, Legend bottomLink)
        {
            this.name = name;
            this.TheLegendKind = legendKind;
            this.LeftLink = leftLink;
            this.RightLink = rightLink;
            this.TopLink = topLink;
            this.BottomLink = bottomLink;
        }

        public string TheName
        {
            get { return name; }
            set { name = value; }
        }


        public LegendKind TheLegendKind
        {
            get { return legendKind; }
            private set { legendKind = value; }
        }

        public Legend LeftLink
        {
            get { return leftLink; }
            private set { leftLink = value; }
        }
        public Legend RightLink
        {
            get { return rightLink; }
            private set { rightLink = value; }
        }
        public Legend TopLink
        {
            get { return topLink; }
            private set { topLink = value; }
        }
        public Legend BottomLink
        {
            get { return bottomLink; }
            private set { bottomLink = value; }
        }
        /// <summary>
        /// Each of the four listed LegendSide values picks its own link; any other value falls back
        /// to BottomLink, as BOTTOMPUT does. A side given as null returns null.
        /// </summary>
        internal Legend GetLegend(LegendSide lLinkKind)
        {
            switch (lLinkKind)
            {
                case LegendSide.LEFTPUT: return LeftLink;
                case LegendSide.TOPPUT: return TopLink;
                case LegendSide.RIGHTPUT: return RightLink;
                case LegendSide.BOTTOMPUT: return BottomLink;
                default: return BottomLink;
            }
        }
    }
}
