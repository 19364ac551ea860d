/*
 * Supplies the pieces used to trace duct paths: an attribute that gives enum values display text
 * and parses shape names, an accessory fitting, and HYBranch, an ordered list of components from a
 * path's start to its terminal. BuildBranch fills a branch by walking Previous links back from a
 * terminal, while AddFirst and Cal total the length and resistance of its tubes. CalUnbalanceRate
 * then compares that resistance with a reference. HYBranchLengthComparer orders branches longest
 * first, with nulls last.
 */
namespace WelviVio.MEP
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using TubeShapeExtensions;

    /// <summary>
    /// 描述风管管段形状的中文名称
    /// </summary>
    public class HYTubeShapeDescription : Attribute
    {
        private string m_Description;
        public HYTubeShapeDescription(string text)
        {
            this.m_Description = text;
        }
        /// <summary>
        /// 获取枚举变量的当前中文描述
        /// </summary>
        /// <param name="en">枚举变量对象</param>
        /// <returns></returns>
        public static string ToString(Enum en)
        {
            // Looks up the enum member by its name. For a value that is not a single named member,
            // GetMember finds nothing and the plain ToString text is returned.
            System.Reflection.MemberInfo[] memInfo = en.GetType().GetMember(en.ToString());
            if (memInfo != null && memInfo.Length > 0)
            {
                // Only the first HYTubeShapeDescription on the member is used; without one, the
                // enum name is returned.
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(HYTubeShapeDescription), false);
                if (attrs != null && attrs.Length > 0)
                    return ((HYTubeShapeDescription)attrs[0]).m_Description;
            }
            return en.ToString();
        }
        /// <summary>
        /// 根据字符串获取风管管段的形状类型
        /// </summary>
        /// <param name="shapeString">字符串</param>
        /// <returns></returns>
        public static HYTubeShape ToShape(string shapeString)
        {
            HYTubeShape shape = HYTubeShape.Round;
            // TryParse accepts member names and numeric strings first, and the two Chinese names
            // are the fallback. On failure TryParse resets shape to the enum's zero value,
            // overwriting Round, so a string that matches nothing returns that zero value.
            if (Enum.TryParse(shapeString, out shape))
            {
                return shape;
            }
            else if ("矩形" == shapeString) { shape = HYTubeShape.Rectangular; }
            else if ("椭圆" == shapeString) { shape = HYTubeShape.Oval; }
            return shape;
        }
    }

    /// <summary>
    /// 辅件
    /// </summary>
    public class HYAccessory : HYFitting
    {
        public HYAccessory()
        {
            // Accessories start with a fixed name and a zero coefficient; CalCoefficient defers to
            // the base fitting.
            this.Name = "辅件";
            this.Coefficient = 0;
        }
        public override void CalCoefficient()
        {
            base.CalCoefficient();
        }
    }

    /// <summary>
    /// 风道中的某一分支
    /// </summary>
    public class HYBranch : List<HYComponent>
    {
        /// <summary>
        /// Index feeds ShowName; for example, Index 3 shows as 分支3.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 分支名
        /// </summary>
        public string ShowName
        {
            get
            {
                return "分支" + Index.ToString();
            }
        }
        /// <summary>
        /// AddFirst adds to these totals and Cal recomputes them; UnbalanceRate is set only by
        /// CalUnbalanceRate.
        /// </summary>
        protected double m_Resistance = 0;
        protected double m_UnbalanceRate = 0;
        protected double m_Length = 0;


        /// <summary>
        /// 末端
        /// </summary>
        public HYComponent Terminal
        {
            get
            {
                // Terminal is the last component, or null for an empty branch.
                if (this.Count == 0)
                    return null;
                return this[this.Count - 1];
            }
        }

        string StringSplit = "=>";

        /// <summary>
        /// 生成显示的字符串
        /// </summary>
        /// <returns></returns>
        public string GetShowPathString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (HYComponent item in this)
            {
                if (item is HYTube)
                {
                    sb.Append((item as HYTube).ShowString);
                    sb.Append(StringSplit);
                }

            }
            // TrimEnd strips every trailing '=' and '>' character. For example, tubes A and B give
            // A=>B=>, which becomes A=>B. A ShowString that itself ends in one of these characters
            // is shortened too, and a branch with no tubes gives an empty string.
            return sb.ToString().TrimEnd(StringSplit.ToCharArray());
        }

        /// <summary>
        /// 生成显示的字符串
        /// </summary>
        /// <returns></returns>
        public string GetShowIndexString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (HYComponent item in this)
            {
                if (item is HYTube)
                {
                    // Uses tube indexes as set by ResetPipelineIndex, giving strings such as
                    // 1=>2=>3.
                    sb.Append(item.Index);
                    sb.Append(StringSplit);
                }

            }
            return sb.ToString().TrimEnd(StringSplit.ToCharArray());
        }

        /// <summary>
        /// 在队首添加一个构件
        /// </summary>
        /// <param name="comp">构件</param>
        public virtual void AddFirst(HYComponent comp)
        {
            // Inserting at position 0 keeps the order from path start to terminal when components
            // are added while walking backwards.
            this.Insert(0, comp);
            if (comp is HYTube)
            {
                HYTube tube = comp as HYTube;
                // Only tubes add to the totals, using their values at this moment, so call Cal
                // after tube lengths or resistances change.
                this.m_Length += tube.Length;
                this.m_Resistance +=tube.Resistance;
            }
        }
        public virtual HYTube GetLastTube()
        {
            try
            {
                // FindLast gives null when the branch holds no tube.
                return this.FindLast(a => a is HYTube) as HYTube;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Numbers tubes consecutively and leaves index one past the last tube, so branches
        /// numbered in turn share one sequence. Starting at 1 with three tubes, the tubes get 1, 2
        /// and 3 and index ends at 4; other components keep their Index.
        /// </summary>
        public virtual void ResetPipelineIndex(ref int index)
        {
            foreach (HYComponent item in this)
            {
                if (item is HYTube)
                {
                    item.Index = index;
                    index++;
                }
            }
        }
        #region 计算
        /// <summary>
        /// 计算不平衡率 通过与本节点对比
        /// </summary>
        /// <param name="referenceResistance"></param>
        /// <returns></returns>
        public double CalUnbalanceRate(double referenceResistance)
        {
            // The rate is the share by which this branch's last-totalled resistance falls short of
            // the reference: 80 against 100 gives 0.2, and 120 gives -0.2. A zero reference gives
            // infinity or NaN from the double division.
            this.m_UnbalanceRate = 1 - Resistance / referenceResistance;
            return this.m_UnbalanceRate;
        }
        public virtual void Cal()
        {
            // Recomputes from zero so the totals match the tubes currently in the branch.
            this.m_Length = 0;
            this.m_Resistance = 0;
            foreach (HYComponent item in this)
            {
                if (item is HYTube)
                {
                    HYTube tube = item as HYTube;
                    this.m_Length += tube.Length;
                    this.m_Resistance += tube.Resistance;
                }
            }
        }
        /// <summary>
        /// 长度
        /// </summary>
        public double Length { get { return this.m_Length; } }
        /// <summary>
        /// 阻力
        /// </summary>
        public double Resistance { get { return this.m_Resistance; } }
        /// <summary>
        /// 不平衡率
        /// </summary>
        public double UnbalanceRate { get { return this.m_UnbalanceRate; } }
        #endregion
        public static HYBranch BuildBranch(HYComponent terminal)
        {
            HYBranch br = new HYBranch();
            br.AddFirst(terminal);
            // Walks Previous links back from the terminal, putting each component in front, so the
            // branch ends with the terminal. The terminal's own length and resistance count only
            // if it is a tube.
            for (HYComponent tube = terminal.Previous; tube != null; tube = tube.Previous)
            {
                br.AddFirst(tube);
            }
            return br;
        }
    }

    public class HYBranchLengthComparer : IComparer<HYBranch>
    {
        /// <summary>
        /// Compares b2 to b1 so longer branches sort first; lengths 10 and 25 return 1, which puts
        /// the 25 branch ahead. A null sorts after any branch.
        /// </summary>
        public int Compare(HYBranch b1, HYBranch b2)
        {
            if (b1 == null)
            {
                if (b2 != null)
                    return 1;//x==null,y!=null,x<y
                else
                    return 0;//x==null,y==null,x==y
            }
            else
            {
                if (b2 != null)
                    return b2.Length.CompareTo(b1.Length);
                else
                    return -1;//x!=null,y==null,x>y
            }
        }
    }


}
