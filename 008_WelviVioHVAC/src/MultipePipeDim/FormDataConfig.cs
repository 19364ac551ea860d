/*
 * Holds the settings for multi-pipe tagging and saves them to, or loads them from,
 * MultipleTagParam.ini under Product.DataLocation. These cover the flags, the system code names,
 * the elevation types and prefixes for pipe, duct and cable tray, and the line, text, arrow and
 * location style of the tag. The constructor sets defaults, builds the path and loads from the
 * file; a missing file makes WriteDefault fill the fields in memory without writing anything.
 * Callers change values through the properties and call WriteDataToIni, which writes the
 * CommonSet, LevelSet and MarkStyle sections in the formats the read helpers parse back.
 */
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using HY.Common.Base;

namespace WelviVio.HVAC.MultipePipeDim
{
    /// <summary>
    /// Every instance loads in its constructor, and ReadDataFromIni assigns ClsIniFile before
    /// anything else, so ClsIniFile is set before any other method of the class can run.
    /// </summary>
    public class FormDataConfig
    {
        //系统类型（true，标注给水系统，false 标注所有系统）
        private bool bSystemType;
        //管径尺寸（true，里面带尺寸，false,只显示负责人短标记）
        private bool bPipeDiameter;
        //负责人/标高 标记的显示（true，管道显示标高，false，管道显示负责人标记）
        private bool bLevelProvalence;

        #region 标记参数

        //用来保存当前系统偏移的大写字母(管道)
        private string PipeSystemCodeName;
        //用来保存当前系统偏移的大写字母(风管)
        private string DuctSystemCodeName;
        //用来保存当前系统偏移的大写字母(电缆桥架)
        private string CableTraySystemCodeName;
        //用来保存更多设置数据（1，公称直径为DN*，2，公称直径为DN*,网格坐标为*,3，公称直径、风量、风速为*,网格坐标为*）
        private string strMoreSetting;

        //管道当前选择的标高类型
        private string strPipeLevelType;
        //风管当前选择的标高类型
        private string strDuctLevelType;
        //电缆桥架当前选择的标高类型
        private string strCableTrayLevelType;

        //管道 标高前缀
        private string strPipeLevelPrefix;
        //风管 标高前缀
        private string strDuctLevelPrefix;
        //电缆桥架 标高前缀
        private string strCableTrayLevelPrefix;
        //能够选择的管道参数
        private List<string> lstPipeLevelPrefix;
        //能够选择的风管参数
        private List<string> lstDuctLevelPrefix;
        //能够选择的桥架参数
        private List<string> lstTrayLevelPrefix;

        //设定管线标注是否加标高
        private bool bLevelShow;

        //弯折线(界面无法配置)
        private string strLineType;
        //文字位置(界面无法配置)
        private string strTextPosition;
        //箭头样式(界面无法配置)
        private string strArrowStyle;
        //标注存储的位置(界面无法配置)
        private Point pointLocation;

        //文字样式
        private string strFont;
        //文字高度
        private string strTextHeight;
        #endregion

        //配置文件
        private INIClass ClsIniFile;
        //配置文件路径
        private string IniPath;

        //能够选择的管道参数
        public List<string> LstPipeLevelPrefix
        {
            // The getter hands out the list object itself, not a copy, so items a caller adds or
            // removes are exactly what WriteDataToIni saves under lstPipeLevelType.
            get { return lstPipeLevelPrefix; }
            set { lstPipeLevelPrefix = value; }
        }
        //能够选择的风管参数
        public List<string> LstDuctLevelPrefix
        {
            get { return lstDuctLevelPrefix; }
            set { lstDuctLevelPrefix = value; }
        }
        //能够选择的桥架参数
        public List<string> lstCableTrayLevelPrefix
        {
            // Despite its lower-case name, this property wraps lstTrayLevelPrefix, which is saved
            // and read under the key lstCableTrayLevelType.
            get { return lstTrayLevelPrefix; }
            set { lstTrayLevelPrefix = value; }
        }
        //标注存储的位置
        public Point PointLocation
        {
            // Neither the constructor nor WriteDefault assigns this, so it stays at (0,0) until
            // PointX/PointY are read from the file or a caller sets it.
            get { return pointLocation; }
            set { pointLocation = value; }
        }
        //系统类型
        public bool SystemType
        {
            get { return bSystemType; }
            set { bSystemType = value; }
        }
        //管径尺寸
        public bool PipeDiameter
        {
            get { return bPipeDiameter; }
            set { bPipeDiameter = value; }
        }
        //负责人/标高 标记的显示
        public bool Level
        {
            get { return bLevelProvalence; }
            set { bLevelProvalence = value; }
        }
        //当前系统偏移的大写字母(管道)
        public string PipeSystem
        {
            get { return PipeSystemCodeName; }
            set { PipeSystemCodeName = value; }
        }
        //当前系统偏移的大写字母(风管)
        public string DuctSystem
        {
            get { return DuctSystemCodeName; }
            set { DuctSystemCodeName = value; }
        }
        //当前系统偏移的大写字母(电缆桥架)
        public string CableTraySystem
        {
            get { return CableTraySystemCodeName; }
            set { CableTraySystemCodeName = value; }
        }
        //更多设置数据
        public string MoreSetting
        {
            get { return strMoreSetting; }
            set { strMoreSetting = value; }
        }
        //管道当前选择的标高类型
        public string PipeLevelType
        {
            get { return strPipeLevelType; }
            set { strPipeLevelType = value; }
        }
        //风管当前选择的标高类型
        public string DuctLevelType
        {
            get { return strDuctLevelType; }
            set { strDuctLevelType = value; }
        }
        //电缆桥架当前选择的标高类型
        public string CableTrayLevelType
        {
            get { return strCableTrayLevelType; }
            set { strCableTrayLevelType = value; }
        }
        //管道 标高前缀
        public string PipeLevelPrefix
        {
            get { return strPipeLevelPrefix; }
            set { strPipeLevelPrefix = value; }
        }
        //风管 标高前缀
        public string DuctLevelPrefix
        {
            get { return strDuctLevelPrefix; }
            set { strDuctLevelPrefix = value; }
        }
        //电缆桥架 标高前缀
        public string CableTrayLevelPrefix
        {
            get { return strCableTrayLevelPrefix; }
            set { strCableTrayLevelPrefix = value; }
        }
        //设定管线标注是否加标高
        public bool ChkLevelShow
        {
            get { return bLevelShow; }
            set { bLevelShow = value; }
        }
        //弯折线
        public string LineType
        {
            get { return strLineType; }
            set { strLineType = value; }
        }
        //文字位置
        public string TextPosition
        {
            get { return strTextPosition; }
            set { strTextPosition = value; }
        }
        //箭头样式
        public string ArrowStyle
        {
            get { return strArrowStyle; }
            set { strArrowStyle = value; }
        }
        //文字样式
        public string strTextFont
        {
            get { return strFont; }
            set { strFont = value; }
        }
        //文字高度
        public string strLTextHeight
        {
            get { return strTextHeight; }
            set { strTextHeight = value; }
        }

        //写入界面的数据 
        public void WriteDataToIni()
        {
            // A fresh INIClass is built on each save; when the file is absent an empty one is
            // created and its stream closed at once, so no handle from File.Create stays open
            // while the values below are written.
            ClsIniFile = new INIClass(this.IniPath);
            if (!ClsIniFile.ExistINIFile())//如果配置文件不存在
            {
                System.IO.File.Create(IniPath).Close();//新建配置文件
            }
            //// [CommonSet] 区域
            ClsIniFile.IniWriteValue("CommonSet", "bSystemType", this.bSystemType == true ? "True" : "False");
            ClsIniFile.IniWriteValue("CommonSet", "bPipeDiameter", this.bPipeDiameter == true ? "True" : "False");
            ClsIniFile.IniWriteValue("CommonSet", "bLevelProvalence", this.bLevelProvalence == true ? "True" : "False");

            // Section and key names here must match those in ReadDataFromIni exactly, since a
            // value written under one spelling and read under another is simply not found.
            ClsIniFile.IniWriteValue("CommonSet", "strPipeSystemCodeName", this.PipeSystemCodeName);
            ClsIniFile.IniWriteValue("CommonSet", "strDuctSystemCodeName", this.DuctSystemCodeName);
            ClsIniFile.IniWriteValue("CommonSet", "strCableTraySystemCodeName", this.CableTraySystemCodeName);
            ClsIniFile.IniWriteValue("CommonSet", "strMoreSetting", this.strMoreSetting);

            //// [LevelSet] 区域
            ClsIniFile.IniWriteValue("LevelSet", "PipeLevelType", this.strPipeLevelType);
            ClsIniFile.IniWriteValue("LevelSet", "DuctLevelType", this.strDuctLevelType);
            ClsIniFile.IniWriteValue("LevelSet", "CableTrayLevelType", this.strCableTrayLevelType);

            // Each list key keeps its own spelling, including the capital L in LstDuctLevelType,
            // matching the read side; a null list writes nothing, so that key keeps whatever the
            // file already holds.
            WriteToINI("LevelSet", "lstPipeLevelType", lstPipeLevelPrefix);
            WriteToINI("LevelSet", "LstDuctLevelType", lstDuctLevelPrefix);
            WriteToINI("LevelSet", "lstCableTrayLevelType", lstTrayLevelPrefix);
            ClsIniFile.IniWriteValue("LevelSet", "strPipeLevelPrefix", this.strPipeLevelPrefix);
            ClsIniFile.IniWriteValue("LevelSet", "strDuctLevelPrefix", this.strDuctLevelPrefix);
            ClsIniFile.IniWriteValue("LevelSet", "strCableTrayLevelPrefix", this.strCableTrayLevelPrefix);
            ClsIniFile.IniWriteValue("LevelSet", "bLevelShow", this.bLevelShow == true ? "True" : "False");

            //// [MarkStyle] 区域
            ClsIniFile.IniWriteValue("MarkStyle", "strLineType", this.strLineType);
            ClsIniFile.IniWriteValue("MarkStyle", "strTextPosition", this.strTextPosition);
            ClsIniFile.IniWriteValue("MarkStyle", "strArrowStyle", this.strArrowStyle);
            ClsIniFile.IniWriteValue("MarkStyle", "strTextFont", this.strFont);
            ClsIniFile.IniWriteValue("MarkStyle", "strLTextHeight", this.strTextHeight);
            // The tag location is split into two integer keys; IniReadValue turns a missing or
            // non-integer value back into 0.
            ClsIniFile.IniWriteValue("MarkStyle", "PointX", pointLocation.X.ToString());
            ClsIniFile.IniWriteValue("MarkStyle", "PointY", pointLocation.Y.ToString());
        }
        /// <summary>
        /// 写入配置文件
        /// </summary>
        /// <param name="session">小节</param>
        /// <param name="key">键</param>
        /// <param name="list">数据</param>
        private void WriteToINI(string session, string key, List<string> list)
        {
            //重新写入控件数据
            if (list == null)
            {
                // Returning here leaves the key untouched instead of clearing it, so a null list
                // cannot erase a stored list.
                return;
            }
            // Joins the items with commas, the separator ReadCustomData splits on; for example {
            // "+ABV", "+EL", "APL" } becomes "+ABV,+EL,APL". An item that itself contains a comma
            // comes back as two items on the next load.
            string stringValue = "";
            foreach (string ctrlData in list)
            {
                if (stringValue == "")
                {
                    stringValue = ctrlData;
                }
                else
                {
                    stringValue = stringValue + "," + ctrlData;
                }
            }
            ClsIniFile.IniWriteValue(session, key, stringValue);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public FormDataConfig()
        {
            // Every field set in this block is overwritten during loading: ReadDataFromIni either
            // reads each one from the file or calls WriteDefault, which assigns the same values.
            this.bSystemType = true;
            this.bPipeDiameter = true;
            this.bLevelProvalence = true;                  

            //用来保存当前系统偏移的大写字母(管道)
            this.PipeSystemCodeName = "";
            //用来保存当前系统偏移的大写字母(风管)
            this.DuctSystemCodeName = "";
            //用来保存当前系统偏移的大写字母(电缆桥架)
            this.CableTraySystemCodeName = "";
            //用来保存更多设置数据（1，公称直径为DN*，2，公称直径为DN*,网格坐标为*,3，公称直径、风量、风速为*,网格坐标为*）
            this.strMoreSetting = "";

            //管道当前选择的标高类型
            this.strPipeLevelType = "APL";
            //风管当前选择的标高类型
            this.strDuctLevelType = "DE";
            //电缆桥架当前选择的标高类型
            this.strCableTrayLevelType = "DE";

            //管道 标高前缀
            this.strPipeLevelPrefix = "APL";
            //风管 标高前缀
            this.strDuctLevelPrefix = "DE";
            //电缆桥架 标高前缀
            this.strCableTrayLevelPrefix = "DE";

            //设定管线标注是否加标高
            this.bLevelShow = true;

            this.strLineType = "Line";
            this.strTextPosition = "居中";
            //设置箭头样式
            this.strArrowStyle = "4";
            //设置文字样式
            this.strFont = "Arial";
            //设置文字大小
            this.strTextHeight = "1.75";

            // The lists must exist before loading, because ReadDataFromIni appends to them with
            // AddRange rather than assigning them; on a missing file WriteDefault replaces them
            // with filled lists.
            lstPipeLevelPrefix = new List<string>();
            lstDuctLevelPrefix = new List<string>();
            lstTrayLevelPrefix = new List<string>();

            // The path has to be set before the load below, since ReadDataFromIni and
            // WriteDataToIni both open the file through it.
            IniPath = Product.DataLocation + @"\MultipleTagParam.ini";

            //读取配置文件的数据
            ReadDataFromIni();
        }
        /// <summary>
        /// 写入默认值
        /// </summary>
        private void WriteDefault()
        {
            // Called from ReadDataFromIni when the settings file does not exist; it changes only
            // the fields in memory, and the file is first created when WriteDataToIni runs.
            this.bSystemType = true;
            this.bPipeDiameter = true;
            this.bLevelProvalence = true;

            //赋值系统偏移名称给后续做处理
            this.PipeSystemCodeName = "";
            this.DuctSystemCodeName = "";
            this.CableTraySystemCodeName = "";
            this.strMoreSetting = "";

            //管道当前选择的标高类型
            this.strPipeLevelType = "APL";
            //风管当前选择的标高类型
            this.strDuctLevelType = "DE";
            //电缆桥架当前选择的标高类型
            this.strCableTrayLevelType = "DE";

            //管道 标高前缀
            this.strPipeLevelPrefix = "APL";
            //风管 标高前缀
            this.strDuctLevelPrefix = "DE";
            //电缆桥架 标高前缀
            this.strCableTrayLevelPrefix = "DE";

            //设定管线标注是否加标高
            this.bLevelShow = true;

            //直线
            this.strLineType = "Line";
            this.strTextPosition = "居中";
            //设置箭头样式
            this.strArrowStyle = "4";
            //设置文字样式
            this.strFont = "Arial";
            //设置文字大小
            this.strTextHeight = "1.75"; 

            // Unlike the constructor, this fills each prefix list with eight codes, the same set
            // that ReadDataFromIni passes to ReadCustomData as its fallback string.
            lstPipeLevelPrefix= new List<string>() { "+ABV", "+EL", "APL", "B","DN", "DE", "-BLW", "ACH" };

            lstDuctLevelPrefix = new List<string>() { "+ABV", "+EL", "APL", "B", "DN", "DE", "-BLW", "ACH" };
            
            lstTrayLevelPrefix = new List<string>() { "+ABV", "+EL", "APL", "B", "DN", "DE", "-BLW", "ACH" }; 
        }
        /// <summary>
        /// 读取配置文件,读出偏好设置参数
        /// </summary>
        private void ReadDataFromIni()
        {
            // Returning right after WriteDefault leaves pointLocation at its default (0,0),
            // because the MarkStyle point keys are never read on this path.
            ClsIniFile = new INIClass(this.IniPath);
            if (!ClsIniFile.ExistINIFile())
            {
                WriteDefault();
                return;
            }

            //// [CommonSet] 区域
            this.bSystemType = IniReadBool("CommonSet", "bSystemType", true);
            this.bPipeDiameter = IniReadBool("CommonSet", "bPipeDiameter", true);
            this.bLevelProvalence = IniReadBool("CommonSet", "bLevelProvalence", true);
            // Plain string keys are taken as the INI reader returns them, with no fallback, so a
            // key absent from an existing file replaces the default with whatever that reader
            // yields.
            this.strMoreSetting = ClsIniFile.IniReadValue("CommonSet", "strMoreSetting");
            this.PipeSystemCodeName = ClsIniFile.IniReadValue("CommonSet", "strPipeSystemCodeName");
            this.DuctSystemCodeName = ClsIniFile.IniReadValue("CommonSet", "strDuctSystemCodeName");
            this.CableTraySystemCodeName = ClsIniFile.IniReadValue("CommonSet", "strCableTraySystemCodeName");

            //// [LevelSet] 区域        
            this.strPipeLevelType=ClsIniFile.IniReadValue("LevelSet", "PipeLevelType"); 
            this.strDuctLevelType = ClsIniFile.IniReadValue("LevelSet", "DuctLevelType");
            this.strCableTrayLevelType = ClsIniFile.IniReadValue("LevelSet", "CableTrayLevelType");

            this.strPipeLevelPrefix = ClsIniFile.IniReadValue("LevelSet", "strPipeLevelPrefix");
            this.strDuctLevelPrefix = ClsIniFile.IniReadValue("LevelSet", "strDuctLevelPrefix");
            this.strCableTrayLevelPrefix = ClsIniFile.IniReadValue("LevelSet", "strCableTrayLevelPrefix");
            this.bLevelShow = IniReadBool("LevelSet", "bLevelShow", true);

            // Each array is { section, key, fallback }; the stored comma list is used when
            // present, otherwise the fallback gives the eight standard codes, and the result is
            // appended to the list the constructor created.
            lstPipeLevelPrefix.AddRange(ReadCustomData(new string[] { "LevelSet", "lstPipeLevelType", "+ABV,+EL,APL,B,DN,DE,-BLW,ACH" }));
            lstDuctLevelPrefix.AddRange(ReadCustomData(new string[] { "LevelSet", "LstDuctLevelType", "+ABV,+EL,APL,B,DN,DE,-BLW,ACH" }));
            lstTrayLevelPrefix.AddRange(ReadCustomData(new string[] { "LevelSet", "lstCableTrayLevelType", "+ABV,+EL,APL,B,DN,DE,-BLW,ACH" }));

            //// [MarkStyle] 区域
            this.strLineType = ClsIniFile.IniReadValue("MarkStyle", "strLineType");
            this.strTextPosition = ClsIniFile.IniReadValue("MarkStyle", "strTextPosition");
            this.strArrowStyle = ClsIniFile.IniReadValue("MarkStyle", "strArrowStyle");
            this.strFont = ClsIniFile.IniReadValue("MarkStyle", "strTextFont");
            this.strTextHeight = ClsIniFile.IniReadValue("MarkStyle", "strLTextHeight");
            // Coordinates must be whole numbers; a stored "12.5" makes Convert.ToInt32 throw, so
            // that coordinate becomes 0.
            this.pointLocation=new Point(IniReadValue("MarkStyle", "PointX", 0), IniReadValue("MarkStyle", "PointY", 0));
        }
        /// <summary>
        /// Splits the stored value on commas if present, otherwise the fallback in data[2],
        /// otherwise returns an empty list. Split does not trim, so a stored "APL, DE" yields "APL"
        /// and " DE" with its leading space.
        /// </summary>
        private List<string> ReadCustomData(string[] data)
        {
            List<string> val = new List<string>();
            String controlPro = ClsIniFile.IniReadValue(data[0], data[1]);
            if (controlPro != null && !controlPro.IsEmpty())
            {
                val.AddRange(controlPro.Split(','));
            }
            else if (data[2] != null && !data[2].IsEmpty())
            {
                val.AddRange(data[2].Split(','));
            }
            return val;
        }
        /// <summary>
        /// Keeps defaultValue for null, empty or unparseable text; any conversion exception is
        /// swallowed, so a value beyond int range such as "99999999999" also returns the default
        /// rather than failing the load.
        /// </summary>
        private int IniReadValue(string session, string key, int defaultValue)
        {
            string stringValue = ClsIniFile.IniReadValue(session, key);
            if (stringValue != null && !stringValue.IsEmpty())
            {
                try
                {
                    defaultValue = Convert.ToInt32(stringValue);                    
                }
                catch { }
            }
            return defaultValue;
        }

        /// <summary>
        /// Reads a boolean setting stored as "True"/"False"; other values fall back to the integer form.
        /// </summary>
        private bool IniReadBool(string session, string key, bool defaultValue)
        {
            // The key is read here and again inside IniReadValue when bool parsing fails. Traced:
            // "True" or "false" parse directly, since bool.TryParse ignores case; "1" gives true;
            // "0" or "2" gives false; "yes" with a default of true falls back to 1 and so gives
            // true.
            string stringValue = ClsIniFile.IniReadValue(session, key);
            bool result;
            if (stringValue != null && bool.TryParse(stringValue, out result))
            {
                return result;
            }
            return IniReadValue(session, key, defaultValue ? 1 : 0) == 1;
        }

        /// <summary>
        /// Writes one value under the given section and key, replacing a null value with an empty
        /// string before passing it to the INI writer.
        /// </summary>
        private void BESettingtxt(string cc, string dd, string re)
        {
            if (re == null)
                re = "";
            ClsIniFile.IniWriteValue(cc, dd, re);
        }
    }
}
