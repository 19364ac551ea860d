/*
 * Holds two integer ids and two string tags in one mutable object. The parameterless constructor
 * starts the ids at 0 and the tags as empty strings rather than null.
 */
namespace WeldeRex
{
    public class DbExData
    {
        private int eId1;

        public int Eid1
        {
            get { return eId1; }
            set { eId1 = value; }
        }
        private int eId2;

        public int Eid2
        {
            get { return eId2; }
            set { eId2 = value; }
        }
        private string tag1;

        public string Tag1
        {
            get { return tag1; }
            set { tag1 = value; }
        }
        private string tag2;

        public string Tag2
        {
            get { return tag2; }
            set { tag2 = value; }
        }

        /// <summary>
        /// Assigns through the properties rather than the fields; with plain setters the effect is
        /// the same.
        /// </summary>
        public DbExData(int eId1, int eId2, string tag1, string tag2)
        {
            this.Eid1 = eId1;
            this.Eid2 = eId2;
            this.Tag1 = tag1;
            this.Tag2 = tag2;
        }

        public DbExData()
        {
            this.Eid1 = 0;
            this.Eid2 = 0;
            this.Tag1 = "";
            this.Tag2 = "";
        }
    }
}
