/*
 * Defines two settings holders. RadiatorAutoLayPara gathers the options for placing radiators
 * automatically: a wall offset, a wall distance, the family file path and type name, a rotation
 * mode, an install type and a lay method. Its constructor fills in the defaults. CoilTrackConn
 * groups five values for each of three circuits (supply, return and domestic hot water): the
 * system name, the pipe type name, the diameter, the offset and the main-pipe spacing. Neither
 * class checks its input; each property reads and writes its backing field directly.
 */
using System.Windows.Forms;

namespace WelviVio.LIB
{
    //散热器布置参数
    public class RadiatorAutoLayPara
    {
        //墙偏移量
        private double _offset;
        //墙间距
        private double _wallDistance;
        //散热器族路径
        private string _familyPath;
        //散热器族类型
        private string _familySymbol;
        //旋转方式
        private int _rotateType;
        //安装方式
        private string _installType;
        //布置方式
        private string _layType;

        //墙偏移量
        public double Offset 
        { 
            get { return _offset; } 
            set { _offset = value; }
        }

        //墙间距
        public double WallDistance 
        { 
            get { return _wallDistance; } 
            set { _wallDistance = value; }
        }

        //散热器族路径
        public string FamilyPath 
        { 
            get { return _familyPath; } 
            set { _familyPath = value; }
        }

        //散热器族类型
        public string FamilySymbol 
        { 
            get { return _familySymbol; } 
            set { _familySymbol = value; }
        }

        //旋转方式
        public int RotateType 
        { 
            get { return _rotateType; } 
            set { _rotateType = value; }
        }

        //安装方式
        public string InstallType 
        { 
            get { return _installType; } 
            set { _installType = value; }
        }

        //布置方式
        public string LayType 
        { 
            get { return _layType; } 
            set { _layType = value; }
        }

        /// <summary>
        /// Sets defaults so a new instance is usable without further setup. RotateType is not
        /// assigned here and stays at the int default of 0.
        /// </summary>
        public RadiatorAutoLayPara()
        {
            // The numeric defaults are an offset of 0.17 and a wall distance of 150.0; each can be
            // changed independently through its property.
            this._offset = 0.17;
            this._wallDistance = 150.0;
            // Path, symbol and install type start as empty strings rather than null, so string
            // methods can be called on them before any input arrives.
            this._familyPath = "";
            this._familySymbol = "";
            this._installType = "";
            // The default lay method is whatever text Resource.WallDistance holds, so comparing
            // LayType with that same resource value matches a fresh instance.
            this._layType = Resource.WallDistance;
        }
    }



    //盘管回路连接信息
    public class CoilTrackConn
    {
        //所属系统名称-供水
        private string _supplySysName;
        //所属管道类型-供水
        private string _supplyPipeName;
        //管径-供水
        private int _supplyDiameter;
        //偏移量-供水
        private double _supplyOffset;
        //干管间距-供水
        private int _supplyDistance;

        //所属系统名称-回水
        private string _returnSysName;
        //所属管道类型-回水
        private string _returnPipeName;
        //管径-回水
        private int _returnDiameter;
        //偏移量-回水
        private double _returnOffset;
        //干管间距-回水
        private int _returnDistance;

        //所属系统名称-生活热水
        private string _sanitarySysName;
        //所属管道类型-生活热水
        private string _sanitaryPipeName;
        //管径-生活热水
        private int _sanitaryDiameter;
        //偏移量-生活热水
        private double _sanitaryOffset;
        //干管间距-生活热水
        private int _sanitaryDistance;

        //所属系统名称-供水
        public string SupplySysName
        {
            // CoilTrackConn has no constructor, so every name starts null and every diameter,
            // offset and spacing starts at 0 until set.
            get { return _supplySysName; }
            set { _supplySysName = value; }
        }

        //所属管道类型-供水
        public string SupplyPipeName
        {
            get { return _supplyPipeName; }
            set { _supplyPipeName = value; }
        }

        //管径-供水
        public int SupplyDiameter
        {
            // Diameters and main-pipe spacings are integers while offsets are doubles, so no
            // circuit can store a fractional diameter or spacing.
            get { return _supplyDiameter; }
            set { _supplyDiameter = value; }
        }

        //偏移量-供水
        public double SupplyOffset
        {
            get { return _supplyOffset; }
            set { _supplyOffset = value; }
        }

        //干管间距-供水
        public int SupplyDistance
        {
            get { return _supplyDistance; }
            set { _supplyDistance = value; }
        }

        //所属系统名称-回水
        public string ReturnSysName
        {
            // The return circuit mirrors the supply circuit's five values field for field.
            get { return _returnSysName; }
            set { _returnSysName = value; }
        }

        //所属管道类型-回水
        public string ReturnPipeName
        {
            get { return _returnPipeName; }
            set { _returnPipeName = value; }
        }

        //管径-回水
        public int ReturnDiameter
        {
            get { return _returnDiameter; }
            set { _returnDiameter = value; }
        }

        //偏移量-回水
        public double ReturnOffset
        {
            get { return _returnOffset; }
            set { _returnOffset = value; }
        }

        //干管间距-回水
        public int ReturnDistance
        {
            get { return _returnDistance; }
            set { _returnDistance = value; }
        }

        //所属系统名称-生活热水
        public string SanitarySysName
        {
            // Domestic hot water is the third circuit with the same five values. Nothing keeps the
            // three circuits consistent with one another.
            get { return _sanitarySysName; }
            set { _sanitarySysName = value; }
        }

        //所属管道类型-生活热水
        public string SanitaryPipeName
        {
            get { return _sanitaryPipeName; }
            set { _sanitaryPipeName = value; }
        }

        //管径-生活热水
        public int SanitaryDiameter
        {
            get { return _sanitaryDiameter; }
            set { _sanitaryDiameter = value; }
        }

        //偏移量-生活热水
        public double SanitaryOffset
        {
            get { return _sanitaryOffset; }
            set { _sanitaryOffset = value; }
        }

        //干管间距-生活热水
        public int SanitaryDistance
        {
            get { return _sanitaryDistance; }
            set { _sanitaryDistance = value; }
        }

    }
}
