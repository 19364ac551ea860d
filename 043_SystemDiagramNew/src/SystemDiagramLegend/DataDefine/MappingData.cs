/*
 * Pairs a family name with a legend name. FamilyName is set only by the constructors, while
 * LegendName can be changed later; the parameterless constructor leaves both null.
 */
namespace SystemDiagramNew.SystemDiagramLegend.DataDefine
{
    public class MappingData
    {
        private string familyName;
        private string legendName;
    
        public MappingData() { }
        public MappingData(MappingData orig)
        {
            this.FamilyName = orig.FamilyName;
            this.LegendName = orig.LegendName;
        }

        public MappingData(string familyName,string legendName)
        {
            this.FamilyName = familyName;
            this.LegendName = legendName;
        }

        public string FamilyName
        {
            get { return familyName; }
            private set { familyName = value; }
        }
        public string LegendName
        {
            get { return legendName; }
            set { legendName = value; }
        }
    }
}
