/*
 * Holds one coil unit's specification as display strings. Numeric values such as air flow and
 * cooling or heating power are kept as text and never parsed here. The DisplayName attributes give
 * the captions that metadata-driven views, such as property grids or bound grids, show for each
 * property. Family, Image and FamilyId have no caption, so such views fall back to the property
 * name. The three constructors leave different fields null, so readers must handle both null and
 * empty strings.
 */
using System.ComponentModel;


namespace WelviVio.LIB
{
    public class EquipmentCoilParameter
    {
        private string m_Id;
        private string m_Name;
        private string m_FamilyId;
        private string m_Flow;
        private string m_CoolPower;
        private string m_HotPower;
        private string m_StructType;
        private string m_InstallType;
        private string m_ConnectType;
        private string m_Family;
        private string m_Image;
        private string m_Factory;

        /// <summary>
        /// Id starts as "666" and the other captioned specs as empty strings. FamilyId, Image and
        /// Factory stay null, and Family is set to null explicitly, unlike the name-only
        /// constructor, which makes Family empty.
        /// </summary>
        public EquipmentCoilParameter()
        {
            this.m_Id = "666";
            this.m_Name = "";
            this.m_Flow = "";
            this.m_CoolPower = "";
            this.m_HotPower = "";
            this.m_StructType = "";
            this.m_InstallType = "";
            this.m_ConnectType = "";
            this.m_Family = null;
        }

        /// <summary>
        /// Every field except Name becomes an empty string and Id becomes "666". Factory is the one
        /// field left null.
        /// </summary>
        public EquipmentCoilParameter(string name)
        {
            this.m_Id = "666";
            this.m_Name = name;
            this.m_FamilyId = "";
            this.m_Flow = "";
            this.m_CoolPower = "";
            this.m_HotPower = "";
            this.m_StructType = "";
            this.m_InstallType = "";
            this.m_ConnectType = "";
            this.m_Family = "";
            this.m_Image = "";
        }

        /// <summary>
        /// Assigns through the properties, which store values unchanged, so a null argument stays
        /// null. FamilyId and Image are not parameters and stay null.
        /// </summary>
        public EquipmentCoilParameter(string id, string name, string flow, string coolPower, string hotPower
            , string structType, string installType, string connectType, string family, string factory)
        {
            this.Id = id;
            this.Name = name;
            this.Flow = flow;
            this.CoolPower = coolPower;
            this.HotPower = hotPower;
            this.StructType = structType;
            this.InstallType = installType;
            this.ConnectType = connectType;
            this.Family = family;
            this.Factory = factory;
        }

        [DisplayName("序号")]
        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        [DisplayName("规格名")]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// The caption carries the unit: flow is in cubic metres per hour, and the two power
        /// captions below are in watts.
        /// </summary>
        [DisplayName("风量(m³/h)")]
        public string Flow
        {
            get { return m_Flow; }
            set { m_Flow = value; }
        }

        [DisplayName("制冷量(w)")]
        public string CoolPower
        {
            get { return m_CoolPower; }
            set { m_CoolPower = value; }
        }

        [DisplayName("制热量(w)")]
        public string HotPower
        {
            get { return m_HotPower; }
            set { m_HotPower = value; }
        }

        [DisplayName("结构形式")]
        public string StructType
        {
            get { return m_StructType; }
            set { m_StructType = value; }
        }

        [DisplayName("安装形式")]
        public string InstallType
        {
            get { return m_InstallType; }
            set { m_InstallType = value; }
        }

        [DisplayName("接管形式")]
        public string ConnectType
        {
            get { return m_ConnectType; }
            set { m_ConnectType = value; }
        }

        [DisplayName("设备厂商")]
        public string Factory
        {
            get { return m_Factory; }
            set { m_Factory = value; }
        }

        /// <summary>
        /// Family has no DisplayName, so a bound view labels it by its property name.
        /// </summary>
        public string Family
        {
            get { return this.m_Family; }
            set { this.m_Family = value; }
        }

        public string Image
        {
            get { return this.m_Image; }
            set { this.m_Image = value; }
        }

        public string FamilyId
        {
            get { return m_FamilyId; }
            set { m_FamilyId = value; }
        }
    }
}
