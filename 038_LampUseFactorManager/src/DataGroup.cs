/*
 * Holds a ceiling reference, a wall reference, a group reference, an RCR/RI string and a value,
 * all as strings.
 */
namespace LampUseFactorManager
{
    public class DataGroup
    {
        private string cei_ref;
        public string CeiRef
        {
            get { return cei_ref; }
            set { cei_ref = value; }
        }

        private string group_ref;
        public string GroupRef
        {
            get { return group_ref; }
            set { group_ref = value; }
        }

        private string wall_ref;
        public string WallRef
        {
            get { return wall_ref; }
            set { wall_ref = value; }
        }

        private string rcr_ri;
        public string Rcr_ri
        {
            get { return rcr_ri; }
            set { rcr_ri = value; }
        }

        /// <summary>
        /// In the getter the bare name value means this field, while in the setter it means the
        /// incoming argument, which is why the setter needs this.
        /// </summary>
        private string value;
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// This constructor takes ceiling, wall, group, while the five-argument one takes ceiling,
        /// group, wall, so the same argument list fills different properties.
        /// </summary>
        public DataGroup(string cei, string wall, string group)
        {
            CeiRef = cei;
            GroupRef = group;
            WallRef = wall;
        }

        public DataGroup(string cei, string group, string wall, string rcr_ri, string value)
        {
            CeiRef = cei;
            GroupRef = group;
            WallRef = wall;
            Rcr_ri = rcr_ri;
            Value = value;
        }

        /// <summary>
        /// new DataGroup("a", "b", "c") gives "a;b;c", since ceiling, wall and group are joined
        /// with semicolons in that order.
        /// </summary>
        public override string ToString()
        {
            return cei_ref + ";" + wall_ref + ";" + group_ref;
        }
    }
}
