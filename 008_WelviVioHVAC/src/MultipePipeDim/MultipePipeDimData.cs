/*
 * Holds the options for a multi-pipe positioning dimension: which system kind to select, and
 * whether pipe-centre distances and elevations are shown. It also keeps the classification,
 * elevation type and elevation prefix for pipes, ducts and cable trays, plus the text, arrow and
 * font styling. Each property only wraps its private field, with no validation or change
 * notification, so any value, null included, can be assigned and later readers must cope with it.
 * The constructor is the only place defaults appear: all flags start true and every string comes
 * from ResourceStrings.StringLookup by numeric id.
 */
using System.Text;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC.MultipePipeDim
{
    /// <summary>
    /// 多管道定位标注需要的依据数据
    /// </summary>
    public class MultipePipeDimData
    {
        /// <summary>
        /// Two selection modes are encoded in one bool rather than an enum, so a third mode would
        /// need a different type; the constructor starts it at true.
        /// </summary>
        private bool systemType;
        /// <summary>
        /// 选择系统类型：false-选择管道和线管系统；true-选择空调系统
        /// </summary>
        public bool SystemType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.systemType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.systemType = value;
            }
        }

        /// <summary>
        /// Independent of SystemType; the constructor starts it at true, so centre-to-centre
        /// dimensioning is on unless a caller turns it off.
        /// </summary>
        private bool pipeDiameter;
        /// <summary>
        /// 是否标注管道中线到管道的中线
        /// </summary>
        public bool PipeDiameter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pipeDiameter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pipeDiameter = value;
            }
        }

        /// <summary>
        /// The drainage rule in the summary is not enforced here; whoever reads this flag must
        /// apply it, and the constructor starts it at true.
        /// </summary>
        private bool level;
        /// <summary>
        /// 排水系统不存在管中心标高，true-使用管下皮标高，false-使用管中心标高
        /// </summary>
        public bool Level 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.level;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.level = value;
            }
        }

        /// <summary>
        /// Classification, elevation type and elevation prefix are kept as parallel fields per
        /// category (pipe, duct, cable tray), so adding a category means adding a matching set of
        /// fields and constructor defaults.
        /// </summary>
        private string pipeSystem;
        /// <summary>
        /// 管道系统类型
        /// </summary>
        public string PipeSystem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pipeSystem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pipeSystem = value;
            }
        }

        private string ductSystem;
        /// <summary>
        /// 风管分类
        /// </summary>
        public string DuctSystem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.ductSystem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.ductSystem = value;
            }
        }

        private string cableTraySystem;
        /// <summary>
        /// 电缆桥架分类
        /// </summary>
        public string CableTraySystem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.cableTraySystem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.cableTraySystem = value;
            }
        }

        /// <summary>
        /// Held as free text like the other options, so any interpretation of its content happens
        /// in the code that reads it.
        /// </summary>
        private string moreSetting;
        /// <summary>
        /// 更多设置：如管道使用中心线高度标注，各示例不同
        /// </summary>
        public string MoreSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.moreSetting;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.moreSetting = value;
            }
        }

        private string pipeLevelType;
        /// <summary>
        /// 管道标高类型
        /// </summary>
        public string PipeLevelType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pipeLevelType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pipeLevelType = value;
            }
        }

        private string ductLevelType;
        /// <summary>
        /// 风管标高类型
        /// </summary>
        public string DuctLevelType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.ductLevelType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.ductLevelType = value;
            }
        }

        private string cableTrayLevelType;
        /// <summary>
        /// 桥架设备高度类型
        /// </summary>
        public string CableTrayLevelType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.cableTrayLevelType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.cableTrayLevelType = value;
            }
        }

        private string pipeLevelPrefix;
        /// <summary>
        /// 管道标高类型显示前缀
        /// </summary>
        public string PipeLevelPrefix
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pipeLevelPrefix;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pipeLevelPrefix = value;
            }
        }

        private string ductLevelPrefix;
        /// <summary>
        /// 风管标高类型显示前缀
        /// </summary>
        public string DuctLevelPrefix
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.ductLevelPrefix;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.ductLevelPrefix = value;
            }
        }

        private string cableTrayLevelPrefix;
        /// <summary>
        /// 桥架标高类型显示前缀
        /// </summary>
        public string CableTrayLevelPrefix
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.cableTrayLevelPrefix;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.cableTrayLevelPrefix = value;
            }
        }

        /// <summary>
        /// Kept apart from the prefix and level-type strings, which retain their values even when
        /// this is false.
        /// </summary>
        private bool chkLevelShow;
        /// <summary>
        /// 是否显示高度
        /// </summary>
        public bool ChkLevelShow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.chkLevelShow;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.chkLevelShow = value;
            }
        }

        /// <summary>
        /// Although named LineType, its summary labels it a text style; it is a separate value from
        /// strTextFont, which keeps the font.
        /// </summary>
        private string lineType;
        /// <summary>
        /// 文字样式
        /// </summary>
        public string LineType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.lineType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.lineType = value;
            }
        }

        private string textPosition;
        /// <summary>
        /// 文字位置
        /// </summary>
        public string TextPosition
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.textPosition;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.textPosition = value;
            }
        }

        private string arrowStyle;
        /// <summary>
        /// 箭头形状
        /// </summary>
        public string ArrowStyle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.arrowStyle;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.arrowStyle = value;
            }
        }

        /// <summary>
        /// The public name strTextFont differs from its backing field textFont, so search for both
        /// when tracing uses.
        /// </summary>
        private string textFont;
        /// <summary>
        /// 文字样式（字体）
        /// </summary>
        public string strTextFont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.textFont;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.textFont = value;
            }
        }

        /// <summary>
        /// Stored as a string, not a number, so no unit or range is enforced; readers must parse
        /// it. The public name strLTextHeight differs from the field textHeight.
        /// </summary>
        private string textHeight;
        /// <summary>
        /// 文字高度
        /// </summary>
        public string strLTextHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.textHeight;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.textHeight = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MultipePipeDimData()
        {
            // Every switch starts true, SystemType, PipeDiameter, Level and ChkLevelShow alike.
            this.systemType = true;
            this.pipeDiameter = true;
            this.level = true;
            // Pipe, duct and cable-tray classification and MoreSetting all read resource id 3196,
            // so they begin with the same text and compare equal until one is changed.
            this.pipeSystem = ResourceStrings.StringLookup.GetString(3196);
            this.ductSystem = ResourceStrings.StringLookup.GetString(3196);
            this.cableTraySystem = ResourceStrings.StringLookup.GetString(3196);
            this.moreSetting = ResourceStrings.StringLookup.GetString(3196);
            // Pipe elevation type reads its own id (2326) while duct and cable tray share 460, so
            // the pipe default can differ from the other two.
            this.pipeLevelType = ResourceStrings.StringLookup.GetString(2326);
            this.ductLevelType = ResourceStrings.StringLookup.GetString(460);
            this.cableTrayLevelType = ResourceStrings.StringLookup.GetString(460);
            // All three display prefixes read id 3246 and therefore start identical.
            this.pipeLevelPrefix = ResourceStrings.StringLookup.GetString(3246);
            this.ductLevelPrefix = ResourceStrings.StringLookup.GetString(3246);
            this.cableTrayLevelPrefix = ResourceStrings.StringLookup.GetString(3246);
            this.chkLevelShow = true;
            // Styling defaults follow: line type, text position, arrow shape, font and text height
            // are each a resource string looked up by its own id, and none is converted to a typed
            // value here.
            this.lineType = ResourceStrings.StringLookup.GetString(202);
            this.textPosition = ResourceStrings.StringLookup.GetString(4546);
            this.arrowStyle = ResourceStrings.StringLookup.GetString(15184);
            this.textFont = ResourceStrings.StringLookup.GetString(3252);
            this.textHeight = ResourceStrings.StringLookup.GetString(3178);
        }
    }
}
