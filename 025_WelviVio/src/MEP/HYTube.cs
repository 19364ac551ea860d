/*
 * Abstract pipe segment that computes its own hydraulic results when Cal runs. After base.Cal, Cal
 * works out the velocity, then the Reynolds number and Rm from that velocity, then the dynamic
 * pressure and the corrected friction loss over Length. It then computes the local loss.
 * Attachments are kept per component Id; their values are summed into a local-loss coefficient,
 * except terminal ones, whose values are added to the local loss directly. The computed fields
 * hold the results of the last Cal.
 */
using System;
using System.Collections.Generic;
namespace WelviVio.MEP
{
    /// <summary>
    /// 管道配件类（弯头，三通相交件）
    /// </summary>
    public abstract class HYTube : HYComponent
    {
        #region 属性
        double m_Length; // 管段长度
        /// <summary>
        /// 管段长度
        /// </summary>
        public double Length { get => m_Length; set => m_Length = value; }
        /// <summary>
        /// 管件阻力系数
        /// </summary>
        public double Coefficient
        {
            // Assigned in the shown code only by CalCoefficient, so this reads 0 or the sum from
            // the latest Cal.
            get => m_Coefficient;
        }
        double m_Re;
        /// <summary>
        /// 雷诺数
        /// </summary>
        public double Re
        {
            get => m_Re;
            set => m_Re = value;
        }
        double m_Rm;
        /// <summary>
        /// 比摩阻
        /// </summary>
        public double Rm
        {
            get => m_Rm;
            set => m_Rm = value;
        }
        /// <summary>
        /// CalRm and the dynamic-pressure step read this field, so CalVelocity has to run before
        /// them.
        /// </summary>
        protected double m_Velocity;//该管段一端中的水流速度
        /// <summary>
        /// 水流速度
        /// </summary>
        public double Velocity
        {
            get => m_Velocity;
            set => m_Velocity = value;
        }
        protected double m_Roughness;
        /// <summary>
        /// 管壁粗糙度
        /// </summary>
        public double Roughness { get => m_Roughness; set => m_Roughness = value; }
        double m_DynamicPressure;
        /// <summary>
        /// 动压
        /// </summary>
        public double DynamicPressure
        {
            get => m_DynamicPressure;
            set => m_DynamicPressure = value;
        }
        double m_FrictionalResistance; // 管段阻力
        /// <summary>
        /// 摩擦阻力值
        /// </summary>
        public double FrictionalResistance { get => m_FrictionalResistance; set => m_FrictionalResistance = value; }
        double m_ShockResistance;
        /// <summary>
        /// 局部损失
        /// </summary>
        public double ShockResistance { get => m_ShockResistance; set => m_ShockResistance = value; }
        /// <summary>
        /// 水流阻力值
        /// </summary>
        public double Resistance { get => this.FrictionalResistance + this.ShockResistance; }
        /// <summary>
        /// 管径选择区间时显示的字符串
        /// </summary>
        public string ShowString { get => "" + this.Index; }
        /// <summary>
        /// 是否连接设备
        /// </summary>
        public bool IsLinkTerminal
        {
            get => this.Next != null && this.Next is HYTerminal;
        }
        /// <summary>
        /// 管道附属构件（阀门/过滤器）
        /// </summary>
        public IEnumerable<HYTubeAttachment> Attachments
        {
            get
            {
                // Returns null rather than an empty sequence until the first AddAttachment, so
                // callers must check for null.
                if (attachments == null)
                {
                    return null;
                }
                return attachments.Values;
            }
        }
        /// <summary>
        /// 管道附属构件（阀门/过滤器）
        /// </summary>
        Dictionary<int, HYTubeAttachment> attachments;
        #endregion
        /// <summary>
        /// Holds the sum of non-terminal attachment values, and Cal multiplies it by the dynamic
        /// pressure.
        /// </summary>
        protected double m_Coefficient;
        /// <summary>
        /// 建立索引
        /// </summary>
        /// <param name="index"></param>
        public override void RebuildIndex(ref int index)
        {
            // The post-increment gives this tube the current number and hands the next one on:
            // with index 5 this tube gets 5, and base.RebuildIndex starts from 6.
            this.Index = index++;
            base.RebuildIndex(ref index);
        }        
        /// <summary>
        /// 清除所有的挂载构件
        /// </summary>
        public void ClearAttachments()
        {
            // The dictionary stays allocated, so after clearing, Attachments returns an empty
            // sequence, not null.
            if (this.attachments == null || this.attachments.Count == 0)
            {
                return;
            }
            this.attachments.Clear();
        }
        /// <summary>
        /// 向该管道添加一个挂载构件
        /// </summary>
        /// <param name="comp">构件</param>
        /// <param name="name">显示名称</param>
        /// <param name="val">相关属性值</param>
        /// <param name="partIndex">分段号</param>
        public void AddAttachment(HYComponent comp, string name, double val, int partIndex = 0)
        {
            if (this.attachments == null)
            {
                this.attachments = new Dictionary<int, HYTubeAttachment>();
            }
            // A repeated Id updates the existing entry in place, so the stored Object stays the
            // instance first added under that Id, while its name, value, part and terminal flag
            // follow the latest call.
            if (attachments.ContainsKey(comp.Id))// 若字典中已经有了同id的对象，则可以进行替换
            {
                HYTubeAttachment old = this.attachments[comp.Id];
                old.ShowName = name;
                old.Value = val;
                old.IsTerminal = comp is HYTerminal;
                old.PartIndex = partIndex;
            }
            else
            {
                HYTubeAttachment att = new HYTubeAttachment()
                {
                    Object = comp,
                    ShowName = name,
                    Value = val,
                    PartIndex = partIndex,
                    IsTerminal = comp is HYTerminal
                };
                attachments.Add(comp.Id, att);
            }
        }
        /// <summary>
        /// Cal adds this to the local loss after the ShockFix scaling, so equipment losses are not
        /// corrected.
        /// </summary>
        protected double TerminalResistance; // 用与计算三通上设备阻力
        /// <summary>
        /// 计算构件上附加的构件的相关信息
        /// </summary>
        /// <param name="coefficient">阻力系数</param>
        /// <param name="equipmentResistance">设备阻力</param>
        protected void CalAttachObjectInfo(out double coefficient, out double equipmentResistance)
        {
            // Both outputs start at 0, so a tube without attachments gets no local-loss
            // coefficient and no equipment loss. For example, a valve of 0.5 and a terminal of
            // 2000 give coefficient 0.5 and equipmentResistance 2000.
            coefficient = 0;
            equipmentResistance = 0;
            if (this.attachments == null || this.attachments.Count == 0)
            {
                return;
            }
            foreach (HYTubeAttachment att in attachments.Values)
            {
                if (att.IsTerminal) // 是三通上的设备
                {
                    equipmentResistance += att.Value;
                }
                else // 是挂载
                {
                    coefficient += att.Value;
                }
            }
        }
        /// <summary>
        /// 计算水流速度
        /// </summary>
        public virtual void CalVelocity()
        {
            // The method is virtual, so a subclass can use another flow or area, but the result
            // must land in m_Velocity for the later steps.
            m_Velocity = Hydrokinetics.Velocity(Flow, Size.Area);
        }
        /// <summary>
        /// 计算雷诺数及比摩阻
        /// </summary>
        /// <param name="roughness">绝对粗糙度</param>
        /// <param name="density">流体密度</param>
        /// <param name="viscosity">运动粘度</param>
        public virtual void CalRm(double roughness,double density,double viscosity)
        {
            double D = Size.D;
            double rs = Size.Rs;
            // The Reynolds number uses the velocity already computed. The friction factor then
            // comes from Colebrook-White, using the relative roughness roughness/D, and Rm follows
            // from that factor.
            Re = Hydrokinetics.ReynoldsNumber(D, m_Velocity, viscosity);
            double Xsf_cw = Hydrokinetics.TurbulentFrictionFactorColebrookWhite(Re, roughness / D);            
            Rm = Hydrokinetics.UnitPressureLoss(Xsf_cw, rs, m_Velocity, density);
        }
        /// <summary>
        /// 计算阻力系数
        /// </summary>
        protected virtual void CalCoefficient()
        {
            double coe = 0;
            double equ = 0;
            CalAttachObjectInfo(out coe, out equ);
            // The equipment sum is kept separately so that Cal can add it after the coefficient
            // has been turned into a pressure loss.
            TerminalResistance = equ;
            m_Coefficient = coe;
        }
        /// <summary>
        /// 计算系数
        /// 计算流速
        /// 计算局部阻力
        /// 计算沿程阻力
        /// </summary>
        /// <param name="option"></param>
        public override void Cal(HYSystemOption option)
        {
            base.Cal(option);            
            CalVelocity();            
            CalRm(m_Roughness,option.Density,option.Viscosity);
            DynamicPressure = Hydrokinetics.DynamicPressure(m_Velocity, option.Density);
            // 修正Rm
            Rm *= option.RoughnessFix;
            Rm *= option.FrictionFix;
            FrictionalResistance = Rm * Length;
            // CalCoefficient is virtual, so an override that does not assign TerminalResistance
            // adds 0 here instead of a value from an earlier Cal.
            TerminalResistance = 0;
            CalCoefficient();
            // Coefficient 1.5 with dynamic pressure 200 gives 300; ShockFix 1.2 raises that to
            // 360, and a terminal resistance of 500 brings the total to 860.
            ShockResistance = m_Coefficient * DynamicPressure;// 公式3.4-14
            ShockResistance *= option.ShockFix;
            ShockResistance += TerminalResistance;
        }
    }
}
