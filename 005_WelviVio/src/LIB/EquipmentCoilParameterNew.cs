/*
 * Holds a reduced coil specification of id, name, family id and three type descriptions, all as
 * strings with DisplayName captions for metadata-driven views. Unlike EquipmentCoilParameter, the
 * parameterless and name-only constructors leave no field null: Id becomes "666" and the rest
 * become empty strings. The name-only form takes Name from its argument, which may itself be null.
 */
using System.ComponentModel;

namespace WelviVio.LIB
{
    public class EquipmentCoilParameterNew
    {
        private string m_Id;
        private string m_Name;
        private string m_FamilyId;
        private string m_StructType;
        private string m_InstallType;
        private string m_ConnectType;

        public EquipmentCoilParameterNew()
        {
            this.m_Id = "666";
            this.m_Name = "";
            this.m_FamilyId = "";
            this.m_StructType = "";
            this.m_InstallType = "";
            this.m_ConnectType = "";
        }

        public EquipmentCoilParameterNew(string name)
        {
            this.m_Id = "666";
            this.m_Name = name;
            this.m_FamilyId = "";
            this.m_StructType = "";
            this.m_InstallType = "";
            this.m_ConnectType = "";

        }

        /// <summary>
        /// Copies each argument as given through the properties, so any null passed in stays null.
        /// The familtId argument goes to FamilyId.
        /// </summary>
        public EquipmentCoilParameterNew(string id, string name,string familtId,string structType,string installType
            , string connectType)
        {
            this.Id = id;
            this.Name = name;
            this.FamilyId=familtId;
            this.StructType = structType;
            this.InstallType = installType;
            this.ConnectType = connectType;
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
        /// FamilyId is captioned "ID" here while Id carries its own caption, so a bound view shows
        /// them as two distinct columns.
        /// </summary>
        [DisplayName("ID")]
        public string FamilyId
        {
            get { return m_FamilyId; }
            set { m_FamilyId = value; }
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
    }
}
