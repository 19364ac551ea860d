/*
 * Holds small data records. ListItem pairs a display name with a string value and an untyped tag,
 * and its ToString returns the name, so list controls that call ToString show the name.
 * DBFamilyListItem extends it with an untyped Family object, and FireExtinguisherClass stores five
 * strings given to its constructor.
 */
namespace WelviVio.LIB
{
    /// <summary>
    /// 标准列表项
    /// </summary>
    public class ListItem
    {
        /// <summary>
        /// 构造列表项
        /// </summary>
        public ListItem()
        {
            // Starts name and value as empty strings. The tag stays null.
            name = "";
            value = "";
        }
        /// <summary>
        /// 构造列表项
        /// </summary>
        public ListItem(string name, string value)
        {
            // The tag stays null. Null arguments are stored as given.
            this.name = name;
            this.value = value;
        }
        /// <summary>
        /// 构造列表项
        /// </summary>
        public ListItem(string name, string value, object tag)
        {
            this.name = name;
            this.value = value;
            this.tag = tag;
        }

        private object tag;
        /// <summary>
        /// 唯一标识
        /// </summary>
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private string value;
        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// A list box or combo box with no display member shows this text. A null name yields null.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
    }

    /// <summary>
    /// 族列表项
    /// </summary>
    public class DBFamilyListItem : ListItem
    {
        /// <summary>
        /// 构造族列表项
        /// </summary>
        public DBFamilyListItem()
        {
            // The base parameterless constructor runs first, so these assignments repeat its
            // defaults. Tag stays null.
            Name = "";
            Value = "";
            Family = null;
        }
        /// <summary>
        /// 构造族列表项
        /// </summary>
        public DBFamilyListItem(string name, string value, object family)
        {
            // The base parameterless constructor runs first, and then the properties overwrite its
            // defaults. Tag is not set here.
            this.Name = name;
            this.Value = value;
            this.Family = family;
        }

        private object family;
        /// <summary>
        /// 族对象
        /// </summary>
        public object Family
        {
            get
            {
                return family;
            }
            set
            {
                family = value;
            }
        }
        /// <summary>
        /// Returns the same name field that the base ToString uses, through the Name property.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// 灭火器配置
    /// </summary>
    public class FireExtinguisherClass
    {
        /// <summary>
        /// All five values are stored verbatim, with no validation. There is no parameterless
        /// constructor, so every field must be supplied.
        /// </summary>
        public FireExtinguisherClass(string style, string agent, string levelA, string levelB, string model)
        {
            this.style = style;
            this.agent = agent;
            this.levelA = levelA;
            this.levelB = levelB;
            this.model = model;
        }

        private string style;
        public string Style
        {
            get { return style; }
            set { style = value; }
        }

        private string agent;
        public string Agent
        {
            get { return agent; }
            set { agent = value; }
        }

        private string levelA;
        public string LevelA
        {
            get { return levelA; }
            set { levelA = value; }
        }

        private string levelB;
        public string LevelB
        {
            get { return levelB; }
            set { levelB = value; }
        }

        private string model;
        public string Model
        {
            get { return model; }
            set { model = value; }
        }
    }
}
