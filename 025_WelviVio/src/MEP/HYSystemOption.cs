/*
 * Holds the air properties and correction settings for a hydraulic calculation. Attributes give
 * each property a category, a display name and a default for a property grid. The constructor and
 * ReadXml supply the starting values. WriteXml stores each property as an XML attribute named
 * after it, so that ReadXml can restore it. Density can be entered directly, or recalculated by
 * CalDensity from temperature, relative humidity and atmospheric pressure, which overwrites the
 * stored value.
 */
using System.ComponentModel;
using System.Xml.Linq;
using XmlExtensions;

namespace WelviVio.MEP
{
    public class HYSystemOption
    {
        /// <summary>
        /// Correction factors start at 1.0, and the default terminal loss starts disabled with 50
        /// as its value.
        /// </summary>
        public HYSystemOption()
        {
            RoughnessFix = 1.0;
            FrictionFix = 1.0;
            ShockFix = 1.0;
            Roughness = 0.00015;
            Viscosity = 1.57e-05;
            Density = 1.197803;
            AtmosphericPressure = 101325.0;
            RelativeHumidity = 0.6;
            Temperature = 20.0;
            TerminalLossEnable = false;
            TerminalLoss = 50.0;
        }
        /// <summary>
        /// DefaultValue only reports a default to designers and property grids and never assigns
        /// the property, which is why the constructor sets each value itself.
        /// </summary>
        [DefaultValue(1.0)]
        [Category("参数设置")]
        [DisplayName("沿程修正系数")]
        public double FrictionFix { get; set; }
        [DisplayName("局部阻力修正系数")]
        [Category("参数设置")]
        [DefaultValue(1.0)]
        public double ShockFix { get; set; }
        [Category("参数设置")]
        [DefaultValue(1.0)]
        [DisplayName("管壁粗糙度修正系数")]
        public double RoughnessFix { get; set; }
        [DisplayName("管壁粗糙度(m)")]
        [DefaultValue(0.00015)]
        [Category("参数设置")]
        public double Roughness { get; set; }
        [DefaultValue(1.57E-05)]
        [Category("参数设置")]
        [DisplayName("运动黏度(㎡/s)")]
        public double Viscosity { get; set; }
        [DisplayName("空气密度(kg/m³)")]
        [DefaultValue(1.197803)]
        [Category("参数设置")]
        public double Density { get; set; }
        /// <summary>
        /// These three inputs feed CalDensity and have no effect on Density until it is called.
        /// </summary>
        [DisplayName("大气压(Pa)")]
        [Category("通过大气状态计算密度")]
        [DefaultValue(101325)]
        public double AtmosphericPressure { get; set; }
        [DisplayName("相对湿度")]
        [Category("通过大气状态计算密度")]
        [DefaultValue(0.6)]
        public double RelativeHumidity { get; set; }
        [DefaultValue(25)]
        [DisplayName("温度(℃)")]
        [Category("通过大气状态计算密度")]
        public double Temperature { get; set; }
        /// <summary>
        /// Stored and restored together with TerminalLoss, as a bool attribute and a double
        /// attribute.
        /// </summary>
        [DefaultValue(false)]
        [DisplayName("是否采用默认末端阻力设置")]
        [Category("阻力设置")]
        public bool TerminalLossEnable { get; set; }
        [DisplayName("默认阻力")]
        [DefaultValue(50)]
        [Category("阻力设置")]
        public double TerminalLoss { get; set; }

        /// <summary>
        /// Overwrites Density with the computed value and also returns it, so later reads and
        /// WriteXml see the computed figure rather than the one entered.
        /// </summary>
        public virtual double CalDensity()
        {
            Density = Hydrokinetics.AtmosphericDensity(Temperature, RelativeHumidity, AtmosphericPressure);
            return Density;
        }

        /// <summary>
        /// SetAttributeValue adds an attribute or replaces an existing one of the same name, so
        /// writing into an element that already holds these attributes updates them instead of
        /// duplicating them.
        /// </summary>
        public virtual void WriteXml(XElement xe)
        {
            xe.SetAttributeValue(nameof(FrictionFix), FrictionFix);
            xe.SetAttributeValue(nameof(ShockFix), ShockFix);
            xe.SetAttributeValue(nameof(RoughnessFix), RoughnessFix);
            xe.SetAttributeValue(nameof(Roughness), Roughness);
            xe.SetAttributeValue(nameof(Viscosity), Viscosity);
            xe.SetAttributeValue(nameof(Density), Density);
            xe.SetAttributeValue(nameof(AtmosphericPressure), AtmosphericPressure);
            xe.SetAttributeValue(nameof(RelativeHumidity), RelativeHumidity);
            xe.SetAttributeValue(nameof(Temperature), Temperature);
            xe.SetAttributeValue(nameof(FrictionFix), FrictionFix);
            xe.SetAttributeValue(nameof(TerminalLossEnable), TerminalLossEnable);
            xe.SetAttributeValue(nameof(TerminalLoss), TerminalLoss);
        }

        /// <summary>
        /// Every property is reassigned, and each call passes a fallback value to the extension
        /// helper, so no value set before the call is kept.
        /// </summary>
        public virtual void ReadXml(XElement xe)
        {
            FrictionFix = XElementExtensions.GetDoubleAttribute(xe, nameof(FrictionFix), 1);
            ShockFix = XElementExtensions.GetDoubleAttribute(xe, nameof(ShockFix), 1);
            RoughnessFix = XElementExtensions.GetDoubleAttribute(xe, nameof(RoughnessFix), 1);
            Roughness = XElementExtensions.GetDoubleAttribute(xe, nameof(Roughness), 1.5e-4);
            Viscosity = XElementExtensions.GetDoubleAttribute(xe, nameof(Viscosity), 1.57e-5);
            Density = XElementExtensions.GetDoubleAttribute(xe, nameof(Density), 1.197803);
            AtmosphericPressure = XElementExtensions.GetDoubleAttribute(xe, nameof(AtmosphericPressure), 101325.0);
            RelativeHumidity = XElementExtensions.GetDoubleAttribute(xe, nameof(RelativeHumidity), 0.6);
            Temperature = XElementExtensions.GetDoubleAttribute(xe, nameof(Temperature), 25.0);
            TerminalLossEnable = XElementExtensions.GetBoolAttribute(xe, nameof(TerminalLossEnable), false);
            TerminalLoss = XElementExtensions.GetDoubleAttribute(xe, nameof(TerminalLoss), 50.0);
        }
    }
}
