/*
 * Sizes the ducts of an air system and keeps the settings that drive the sizing.
 * HYDuctSystem.Design first runs the inherited design. For every tube it then takes the design
 * velocity for the tube's branch place from an HYDuctSystemOption and asks one of three
 * specification tables for a section at that velocity: Rounds for round ducts, MainRects for
 * rectangular or oval main ducts, and SideRects for the rest. HYDuctSystemOption holds the
 * velocities, side-width ranges and rectangular aspect settings, writes and reads them as XML, and
 * saves or loads them in a project settings file.
 */
namespace WelviVio.MEP
{
    using System.Xml.Linq;
    using XmlExtensions;

    public class HYDuctSystem : HYSystem
    {
        /// <summary>
        /// 设计风管系统
        /// </summary>
        /// <param name="op">风管系统配置</param>
        /// <returns></returns>
        public override bool Design(HYSystemOption op)
        {
            // The base design must succeed before any sizing; if it fails, no duct size is
            // changed.
            if (!base.Design(op))//设计时断开
            {
                return false;//设计失败
            }
            // The cast yields null for any other option type, and the first GetVelocity call would
            // then throw, so callers must pass an HYDuctSystemOption.
            HYDuctSystemOption option = op as HYDuctSystemOption;

            foreach (HYTube tube in this.Tubes)
            {
                // Every tube is treated as an HYDuct, and its size is read and written through
                // that reference.
                HYDuct duct = tube as HYDuct;
                // Velocity is chosen per tube from its branch place; with the default option, for
                // example, a SideSide tube gets 3.5 and a Main tube gets 6.0.
                double designDuctsVelocity = option.GetVelocity(tube.Place);

                if (duct.Size.Shape == HYTubeShape.Round)//圆形风管
                {
                    // Round ducts use the Rounds table whatever their place, so that table must be
                    // assigned before Design.
                    HYDuctSpecification spec = this.Rounds.SelectSectionByVelocity(duct.Flow, designDuctsVelocity);
                    duct.Size = spec.Size;
                }
                else//矩形或椭圆风管
                {
                    // Oval ducts share the rectangular tables: only Main picks MainRects, and
                    // Side, SideSide or any other place picks SideRects.
                    if (tube.Place == HYBranchPlace.Main)
                    {
                        HYDuctSpecification spec = this.MainRects.SelectSectionByVelocity(duct.Flow, designDuctsVelocity);
                        duct.Size = spec.Size;
                    }
                    else
                    {
                        HYDuctSpecification spec = this.SideRects.SelectSectionByVelocity(duct.Flow, designDuctsVelocity);
                        duct.Size = spec.Size;
                    }
                }
            }
           
            // The outcome is that of Check run after all sizes are assigned, so the check sees the
            // new sections; in this class Check defers to the base check.
            return this.Check(option);
        }
        /// <summary>
        /// Flag exposed through IsConfluence; Design and Check in this class do not read it.
        /// </summary>
        private bool m_ConfluenceEnable = false;
        public bool IsConfluence
        {
            get
            {
                return this.m_ConfluenceEnable;
            }
            set
            {
                this.m_ConfluenceEnable = value;
            }
        }
        /// <summary>
        /// Section tables used by Design. None is created in this class, so all three stay null
        /// until they are assigned through their properties.
        /// </summary>
        private HYDuctSpecifications m_mainRects;
        private HYDuctSpecifications m_sideRects;
        private HYDuctSpecifications m_rounds;
        public HYDuctSpecifications MainRects
        {
            get
            {
                return this.m_mainRects;
            }
            set
            {
                this.m_mainRects = value;
            }
        }
        public HYDuctSpecifications SideRects
        {
            get
            {
                return this.m_sideRects;
            }
            set
            {
                this.m_sideRects = value;
            }
        }
        public HYDuctSpecifications Rounds
        {
            get
            {
                return this.m_rounds;
            }
            set
            {
                this.m_rounds = value;
            }
        }
        public override bool Check(HYSystemOption option)
        {
            return base.Check(option);
        }
        public HYDuctSystem()
            : base()
        {

        }
    }

    public class HYDuctSystemOption : HYSystemOption
    {

        /// <summary>
        /// Backing values for the four velocities; the constructor replaces these zeros with 6.0,
        /// 4.0, 3.5 and 2.0.
        /// </summary>
        private double m_DesignVelocityMain = 0;
        private double m_DesignVelocitySide = 0;
        private double m_DesignVelocitySideSide = 0;
        private double m_DesignVelocityTerminal = 0;
        /// <summary>
        /// 主干管设计流速
        /// </summary>
        public double DesignVelocity_Main
        {
            get
            {
                return this.m_DesignVelocityMain;
            }
            set
            {
                this.m_DesignVelocityMain = value;
            }
        }
        /// <summary>
        /// 一次支管设计流速
        /// </summary>
        public double DesignVelocity_Side
        {
            get
            {
                return this.m_DesignVelocitySide;
            }
            set
            {
                this.m_DesignVelocitySide = value;
            }
        }
        /// <summary>
        /// 二次支管设计流速
        /// </summary>
        public double DesignVelocity_SideSdie
        {
            get
            {
                return this.m_DesignVelocitySideSide;
            }
            set
            {
                this.m_DesignVelocitySideSide = value;
            }
        }
        /// <summary>
        /// 末端管设计流速
        /// </summary>
        public double DesignVelocity_Terminal
        {
            get
            {
                return this.m_DesignVelocityTerminal;
            }
            set
            {
                this.m_DesignVelocityTerminal = value;
            }
        }
        /// <summary>
        /// Maps a branch place to its design velocity; DesignVelocity_Terminal is not among the
        /// cases.
        /// </summary>
        public double GetVelocity(HYBranchPlace place)
        {
            // The main velocity is the starting value, so any place outside the three cases passes
            // through the default branch and gets the main velocity.
            double designVelocity = DesignVelocity_Main;
            switch (place)
            {
                case HYBranchPlace.Main:
                    designVelocity = DesignVelocity_Main;
                    break;
                case HYBranchPlace.Side:
                    designVelocity = DesignVelocity_Side;
                    break;
                case HYBranchPlace.SideSide:
                    designVelocity = DesignVelocity_SideSdie;
                    break;
                default:
                    break;
            }
            return designVelocity;
        }

        #region 主/支干管边宽范围 
        /// <summary>
        /// Both range controls start disabled. The ranges themselves are created in the constructor
        /// and are stored as child elements rather than attributes.
        /// </summary>
        bool m_MainRangeEnable = false;
        HYRange m_mainRange;
        bool m_SideRangeEnable = false;
        HYRange m_sideRange;
        /// <summary>
        /// 主干管边宽范围控制投用状态
        /// </summary>
        public bool MainRangeEnable
        {
            get { return m_MainRangeEnable; }
            set { m_MainRangeEnable = value; }
        }
        /// <summary>
        /// 主干管边宽范围
        /// </summary>
        public HYRange MainRange
        {
            get { return m_mainRange; }
            set { m_mainRange = value; }
        }
        /// <summary>
        /// 支干管边宽范围控制投用状态
        /// </summary>
        public bool SideRangeEnable
        {
            get { return m_SideRangeEnable; }
            set { m_SideRangeEnable = value; }
        }
        /// <summary>
        /// 支干管边宽范围
        /// </summary>
        public HYRange SideRange
        {
            get { return m_sideRange; }
            set { m_sideRange = value; }
        }
        #endregion

        #region 矩形风管规格工艺宽度边长比
        /// <summary>
        /// 矩形风管边宽比规格取整投用
        /// </summary>
        public bool RectRactorEnable
        {
            get { return m_RectRactorEnable; }
            set { m_RectRactorEnable = value; }
        }
        /// <summary>
        /// The aspect settings default to 4 and 0.5 in both the constructor and ReadXml;
        /// HYDuctSystem.Design does not read any of them.
        /// </summary>
        double m_RectFactor = 0;
        /// <summary>
        /// 矩形风管边宽比设计系数
        /// </summary>
        public double RectFactor
        {
            get { return m_RectFactor; }
            set { m_RectFactor = value; }
        }

        double m_RectFactorDeviation = 0;
        /// <summary>
        /// 矩形风管边宽比偏差系数
        /// </summary>
        public double RectFactorDeviation
        {
            get { return m_RectFactorDeviation; }
            set { m_RectFactorDeviation = value; }
        }
        bool m_RectRactorEnable = false;
        #endregion

        /// <summary>
        /// 初始化风管系统计算配置
        /// </summary>
        public HYDuctSystemOption() : base()
        {
            // A freshly built option has a main velocity of 6.0, while ReadXml uses 5 when that
            // attribute is missing.
            this.DesignVelocity_Main = 6.0;
            this.DesignVelocity_Side = 4.0;
            this.DesignVelocity_SideSdie = 3.5;
            this.DesignVelocity_Terminal = 2.0;

            this.MainRangeEnable = false;
            // WriteXml and ReadXml call into both ranges directly, so both are created here.
            this.MainRange = new HYRange();

            this.SideRangeEnable = false;
            this.SideRange = new HYRange();
            
            this.RectRactorEnable = false;
            this.RectFactor = 4;
            this.RectFactorDeviation = 0.5;

            // These three are inherited settings; this class's own WriteXml and ReadXml do not
            // touch them.
            this.TerminalLossEnable = false;
            this.TerminalLoss = 50;
            this.ShockFix = 1;
        }

        /// <summary>
        /// 重写Xml写入
        /// </summary>
        /// <param name="xe"></param>
        public override void WriteXml(XElement xe)
        {
            // Base attributes are written first. SetAttributeValue then adds or overwrites each
            // duct attribute, so writing into an element that already holds them updates rather
            // than duplicates.
            base.WriteXml(xe);
            //风管
            xe.SetAttributeValue("DesignVelocity_Main", this.DesignVelocity_Main);
            xe.SetAttributeValue("DesignVelocity_Side", this.DesignVelocity_Side);
            xe.SetAttributeValue("DesignVelocity_SideSdie", this.DesignVelocity_SideSdie);
            xe.SetAttributeValue("DesignVelocity_Terminal", this.DesignVelocity_Terminal);
            xe.SetAttributeValue("MainRangeEnable", this.MainRangeEnable);
            xe.SetAttributeValue("SideRangeEnable", this.SideRangeEnable);
            xe.SetAttributeValue("RectRactorEnable", this.RectRactorEnable);
            xe.SetAttributeValue("RectFactor", this.RectFactor);
            xe.SetAttributeValue("RectFactorDeviation", this.RectFactorDeviation);

            // An existing MainRange child is reused and created only when absent, so repeated
            // saves into the same element keep a single child; SideRange below follows the same
            // pattern.
            XElement xe_MainRange = xe.Element("MainRange");
            if (xe_MainRange == null)//主干管边宽范围
            {
                xe_MainRange = new XElement("MainRange");
                xe.Add(xe_MainRange);
            }
            this.m_mainRange.WriteXml(xe_MainRange);
            XElement xe_SideRange = xe.Element("SideRange");//支干管边宽范围
            if (xe_SideRange == null)
            {
                xe_SideRange = new XElement("SideRange");
                xe.Add(xe_SideRange);
            }
            this.m_sideRange.WriteXml(xe_SideRange);
        }
        /// <summary>
        /// 重写Xml读取
        /// </summary>
        /// <param name="xe"></param>
        public override void ReadXml(XElement xe)
        {
            base.ReadXml(xe);
            // Each missing attribute falls back to a fixed default, for example 3.5 for the
            // SideSide velocity.
            this.DesignVelocity_Main = xe.GetDoubleAttribute("DesignVelocity_Main", 5);
            this.DesignVelocity_Side = xe.GetDoubleAttribute("DesignVelocity_Side", 4);
            this.DesignVelocity_SideSdie = xe.GetDoubleAttribute("DesignVelocity_SideSdie", 3.5);
            this.DesignVelocity_Terminal = xe.GetDoubleAttribute("DesignVelocity_Terminal", 2);

            this.MainRangeEnable = xe.GetBoolAttribute("MainRangeEnable", false);
            this.SideRangeEnable = xe.GetBoolAttribute("SideRangeEnable", false);

            this.RectRactorEnable = xe.GetBoolAttribute("RectRactorEnable", false);
            this.RectFactor = xe.GetDoubleAttribute("RectFactor", 4);
            this.RectFactorDeviation = xe.GetDoubleAttribute("RectFactorDeviation", 0.5);

            // The child is passed as found, which is null when the element has no MainRange; the
            // existing range object is filled in place rather than replaced.
            XElement xe_MainRange = xe.Element("MainRange");
            this.m_mainRange.ReadXml(xe_MainRange);

            XElement xe_SideRange = xe.Element("SideRange");
            this.m_sideRange.ReadXml(xe_SideRange);
        }
        /// <summary>
        /// 保存设置值
        /// </summary>
        /// <param name="filename">Project Automation Option Filename 工程设置文件名</param>
        public virtual void Save(string filename)
        {
            // An existing file is loaded first so that its other sections survive; only the
            // AirConditionedSystemOption child is rewritten.
            XElement xe;
            if (System.IO.File.Exists(filename))
            {
                xe = XElement.Load(filename);
            }
            else
            {
                // For a new file the folder is created when the path names one; a bare file name
                // has an empty directory part and resolves against the current directory.
                string folder = System.IO.Path.GetDirectoryName(filename);
                if (!string.IsNullOrEmpty(folder))
                {
                    System.IO.Directory.CreateDirectory(folder);
                }
                // A new file gets ProjectAutomationOption as its root element.
                xe = new XElement("ProjectAutomationOption");
            }

            if (xe != null)
            {
                XElement AS_xe = xe.GetOrAddElement("AirConditionedSystemOption");
                WriteXml(AS_xe);

                // The whole root is written back, replacing the file's previous contents.
                xe.Save(filename);
            }
        }
        /// <summary>
        /// 加载设置值
        /// </summary>
        /// <param name="filename">Project Automation Option Filename 工程设置文件名</param>
        public virtual void Load(string filename)
        {
            // XElement.Load throws when the file is missing or is not valid XML, so unlike Save
            // this method expects an existing file.
            XElement xe = XElement.Load(filename);
            if (xe != null)
            {
                XElement ASxml = xe.Element("AirConditionedSystemOption");
                // Without the section, the option keeps its current values.
                if (ASxml == null) return;
                this.ReadXml(ASxml);
            }
        }
    }

    /// <summary>
    /// 风管变径
    /// </summary>
    public class HYDuctTaper : HYFitting
    {
        public HYDuctTaper()
            : base()
        {
        }
        /// <summary>
        /// A reducer contributes a coefficient of zero whatever its sizes.
        /// </summary>
        public override void CalCoefficient()
        {
            Coefficient = 0;
        }
    }
    /// <summary>
    /// 风口
    /// </summary>
    public class HYDuctTerminal : HYTerminal
    {
        /// <summary>
        /// 默认构造
        /// </summary>
        public HYDuctTerminal()
            : base()
        {
        }
    }
}
