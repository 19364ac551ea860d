/*
 * Builds a fixed two-level lookup that goes from a group name to a parameter name to a Revit
 * ParameterType, and fills all of it in the constructor with six groups. Callers read it through
 * the public Map field, first by group and then by parameter name, so a type is found only when
 * both strings match an entry exactly. The same parameter name can appear in several groups with
 * different types, so a lookup always needs the group key.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace WeldeRex
{
    /// <summary>
    /// Has no behaviour beyond its constructor, and each new instance builds its own set of
    /// dictionaries.
    /// </summary>
    public class ParameterTypeMap
    {
        /// <summary>
        /// The outer key is the group name and the inner key is the parameter name. Both
        /// dictionaries use the default string comparer, so keys match ordinally and
        /// case-sensitively, including spaces and angle brackets. Indexing a missing group or name
        /// throws KeyNotFoundException, which TryGetValue avoids. Because it is a public field, any
        /// caller can replace or edit it after construction.
        /// </summary>
        public Dictionary<string, Dictionary<string, ParameterType>> Map;

        /// <summary>
        /// Builds each inner dictionary, fills it, then adds it to Map under its group name.
        /// Dictionary.Add throws ArgumentException on a repeated key, so the constructor fails if a
        /// name is added twice to the same inner dictionary or a group is added twice to Map.
        /// </summary>
        public ParameterTypeMap()
        {
            // Map must exist before any group is added to it below.
            Map = new Dictionary<string, Dictionary<string, ParameterType>>();

            // Group "常规" holds thirteen names, all distinct.
            Dictionary<string, ParameterType> 常规 = new Dictionary<string, ParameterType>();
            常规.Add("代码", ParameterType.Text);
            常规.Add("族类型", ParameterType.Integer);
            常规.Add("说明", ParameterType.Number);
            常规.Add("部件代码", ParameterType.Length);
            常规.Add("注释", ParameterType.Area);
            常规.Add("标记", ParameterType.Volume);
            常规.Add("OmniClass 编号", ParameterType.Angle);
            常规.Add("OmniClass 标题", ParameterType.Slope);
            常规.Add("族图像", ParameterType.Currency);
            常规.Add("设计选项", ParameterType.MassDensity);
            常规.Add("族类型 ID", ParameterType.URL);
            常规.Add("点标记编号", ParameterType.Material);
            常规.Add("关键字", ParameterType.YesNo);
            // Once this group is added, Map["常规"]["代码"] yields ParameterType.Text.
            Map.Add("常规", 常规);

            // Values may repeat within a group. Stress serves both "长度" and "实际高度", and
            // ReinforcementArea serves both "长度增值" and "圆柱体近似". Only the keys have to be unique.
            Dictionary<string, ParameterType> 尺寸标注 = new Dictionary<string, ParameterType>();
            尺寸标注.Add("顺时针旋转角", ParameterType.Force);
            尺寸标注.Add("宽度", ParameterType.LinearForce);
            尺寸标注.Add("深度", ParameterType.AreaForce);
            尺寸标注.Add("高度", ParameterType.Moment);
            尺寸标注.Add("半径", ParameterType.LinearMoment);
            尺寸标注.Add("长度", ParameterType.Stress);
            尺寸标注.Add("小径", ParameterType.MassDensity);
            尺寸标注.Add("直径", ParameterType.Weight);
            尺寸标注.Add("周长", ParameterType.Mass);
            尺寸标注.Add("面积", ParameterType.MassPerUnitArea);
            尺寸标注.Add("体积", ParameterType.ThermalExpansion);
            尺寸标注.Add("窗台高度", ParameterType.ForcePerLength);
            尺寸标注.Add("截面积比", ParameterType.LinearForcePerLength);
            尺寸标注.Add("截面积", ParameterType.AreaForcePerLength);
            尺寸标注.Add("实际高度", ParameterType.Stress);
            尺寸标注.Add("体积组合", ParameterType.NumberOfPoles);
            尺寸标注.Add("一半厚度", ParameterType.Rotation);
            尺寸标注.Add("作为独立对象进行导出", ParameterType.Period);
            尺寸标注.Add("单层", ParameterType.ForcePerLength);
            尺寸标注.Add("实际长度", ParameterType.ForceLengthPerAngle);
            尺寸标注.Add("局部坐标系截面法线", ParameterType.StructuralVelocity);
            尺寸标注.Add("窗厚度", ParameterType.Acceleration);
            // "模型" here maps to Energy, the same type that the separate "模型" group gives its own
            // "模型" entry.
            尺寸标注.Add("模型", ParameterType.Energy);
            尺寸标注.Add("长度增值", ParameterType.ReinforcementArea);
            尺寸标注.Add("多层区域编号", ParameterType.ReinforcementLength);
            尺寸标注.Add("圆柱体近似", ParameterType.ReinforcementArea);
            尺寸标注.Add("子体积", ParameterType.ReinforcementAreaperUnitLength);
            尺寸标注.Add("UV 重叠", ParameterType.ReinforcementSpacing);
            尺寸标注.Add("开窗深度", ParameterType.ReinforcementCover);
            尺寸标注.Add("单独的 UV 未剪裁参考", ParameterType.BarDiameter);
            尺寸标注.Add("提供分析", ParameterType.CrackWidth);
            尺寸标注.Add("风管级别粗糙度", ParameterType.SectionDimension);
            尺寸标注.Add("体积比", ParameterType.SectionProperty);
            尺寸标注.Add("体积积标高", ParameterType.SectionArea);
            尺寸标注.Add("体积积总量", ParameterType.SectionModulus);
            尺寸标注.Add("体积积材料-<材料>", ParameterType.MomentOfInertia);
            // Under ordinal comparison, this key and the one below without the "<填入空气>" suffix are
            // two separate keys, mapping to WarpingConstant and MassPerUnitArea respectively.
            尺寸标注.Add("通过驱动侧属性遮罩墙区域切口<填入空气>", ParameterType.WarpingConstant);
            尺寸标注.Add("包络偏移", ParameterType.MassPerUnitLength);
            尺寸标注.Add("剥离厚度", ParameterType.WeightPerUnitLength);
            尺寸标注.Add("通过驱动侧属性遮罩墙区域切口", ParameterType.MassPerUnitArea);
            Map.Add("尺寸标注", 尺寸标注);

            Dictionary<string, ParameterType> 材质和装饰 = new Dictionary<string, ParameterType>();
            材质和装饰.Add("材质", ParameterType.HVACDensity);
            材质和装饰.Add("材料", ParameterType.HVACFriction);
            材质和装饰.Add("表面颜色", ParameterType.HVACPower);
            材质和装饰.Add("透明度", ParameterType.HVACPowerDensity);
            材质和装饰.Add("镂空", ParameterType.HVACPressure);
            材质和装饰.Add("成本", ParameterType.HVACTemperature);
            材质和装饰.Add("耐火极限", ParameterType.HVACAirflow);
            材质和装饰.Add("保护层厚度", ParameterType.HVACDuctSize);
            材质和装饰.Add("医院等级", ParameterType.HVACCrossSection);
            材质和装饰.Add("断裂或弯曲应力", ParameterType.HVACHeatGain);
            材质和装饰.Add("设计/载重力", ParameterType.HVACRoughness);
            材质和装饰.Add("抗压强度", ParameterType.HVACViscosity);
            材质和装饰.Add("计算", ParameterType.HVACAirflowDensity);
            材质和装饰.Add("闭合", ParameterType.HVACCoolingLoad);
            材质和装饰.Add("(完成 - 标准规定)<精调>", ParameterType.HVACHeatingLoad);
            材质和装饰.Add("总可燃负荷", ParameterType.HVACCoolingLoadDividedByArea);
            材质和装饰.Add("曲面年龄<n>", ParameterType.HVACHeatingLoadDividedByArea);
            材质和装饰.Add("用户定义位置", ParameterType.HVACCoolingLoadDividedByVolume);
            材质和装饰.Add("创建分析窗图元", ParameterType.HVACHeatingLoadDividedByVolume);
            材质和装饰.Add("翻转侧面方向以排除孔", ParameterType.HVACAirflowDividedByVolume);
            材质和装饰.Add("使用壁厚", ParameterType.HVACAirflowDividedByCoolingLoad);
            材质和装饰.Add("总建议标称排气速度", ParameterType.HVACAreaDividedByCoolingLoad);
            材质和装饰.Add("总标称空气流量", ParameterType.HVACAreaDividedByHeatingLoad);
            // "OmniClass 标题" also appears in "常规" as Slope and in "标识数据" as PipingSlope, so the
            // result depends on which group is looked up.
            材质和装饰.Add("OmniClass 标题", ParameterType.HVACSlope);
            材质和装饰.Add("总平均压降", ParameterType.HVACCoefficientOfHeatTransfer);
            材质和装饰.Add("标称环境燃烧率", ParameterType.HVACDuctInsulationThickness);
            材质和装饰.Add("最大环境燃烧率", ParameterType.HVACDuctLiningThickness);
            Map.Add("材质和装饰", 材质和装饰);

            // Several names here repeat names from "材质和装饰" with different types. For example,
            // "表面颜色" gives ElectricalPower here and HVACPower there.
            Dictionary<string, ParameterType> 图形 = new Dictionary<string, ParameterType>();
            图形.Add("投影线样式", ParameterType.ElectricalCurrent);
            图形.Add("已加载投影可见性", ParameterType.ElectricalPotential);
            // Map["图形"]["单层"] yields ElectricalFrequency, while Map["尺寸标注"]["单层"] yields
            // ForcePerLength.
            图形.Add("单层", ParameterType.ElectricalFrequency);
            图形.Add("可见", ParameterType.ElectricalIlluminance);
            图形.Add("被链接项隐藏", ParameterType.ElectricalLuminance);
            图形.Add("可见性", ParameterType.ElectricalLuminousFlux);
            图形.Add("GenericModelProjectionLineStyle", ParameterType.ElectricalLuminousIntensity);
            图形.Add("窗户字符集", ParameterType.ElectricalEfficacy);
            图形.Add("门号", ParameterType.ElectricalWattage);
            图形.Add("多个平面视图可见性", ParameterType.ColorTemperature);
            图形.Add("表面颜色", ParameterType.ElectricalPower);
            图形.Add("线宽", ParameterType.ElectricalApparentPower);
            图形.Add("透明度", ParameterType.ElectricalPowerDensity);
            图形.Add("截面填充样式", ParameterType.ElectricalResistivity);
            图形.Add("表面填充样式", ParameterType.WireSize);
            图形.Add("成本", ParameterType.ElectricalTemperature);
            图形.Add("投影中的宽度", ParameterType.ElectricalCableTraySize);
            图形.Add("剖切面中的宽度", ParameterType.ElectricalConduitSize);
            图形.Add("指定标高偏移", ParameterType.ElectricalDemandFactor);
            图形.Add("指定的标高", ParameterType.NumberOfPoles);
            图形.Add("顶部偏移", ParameterType.LoadClassification);
            Map.Add("图形", 图形);

            // Reuses several names from "材质和装饰", such as "材质", "材料" and "成本", and maps each to a
            // piping type instead of an HVAC one.
            Dictionary<string, ParameterType> 标识数据 = new Dictionary<string, ParameterType>();
            标识数据.Add("材质", ParameterType.PipingDensity);
            标识数据.Add("合计截面面积", ParameterType.PipingFlow);
            标识数据.Add("材料", ParameterType.PipingFriction);
            标识数据.Add("镂空", ParameterType.PipingPressure);
            标识数据.Add("成本", ParameterType.PipingTemperature);
            标识数据.Add("局部坐标系截面法线", ParameterType.PipingVelocity);
            标识数据.Add("抗压强度", ParameterType.PipingViscosity);
            标识数据.Add("日期1", ParameterType.PipeSize);
            标识数据.Add("设计/载重力", ParameterType.PipingRoughness);
            标识数据.Add("标记", ParameterType.PipingVolume);
            标识数据.Add("OmniClass 标题", ParameterType.PipingSlope);
            标识数据.Add("警告", ParameterType.PipeInsulationThickness);
            // PipingVelocity is already the value for "局部坐标系截面法线". Repeating a value is allowed
            // because only the key "IfcSectionType" must be new.
            标识数据.Add("IfcSectionType", ParameterType.PipingVelocity);
            Map.Add("标识数据", 标识数据);

            // This is the last group added. After it, Map holds six groups and the constructor
            // adds nothing else.
            Dictionary<string, ParameterType> 模型 = new Dictionary<string, ParameterType>();
            模型.Add("模型", ParameterType.Energy);
            模型.Add("梁端初始伸入钢筋", ParameterType.HVACCoefficientOfHeatTransfer);
            模型.Add("梁端末端外伸钢筋", ParameterType.HVACThermalResistance);
            模型.Add("腰筋摆放", ParameterType.HVACThermalMass);
            模型.Add("箍筋1摆放", ParameterType.HVACThermalConductivity);
            模型.Add("箍筋2摆放", ParameterType.HVACSpecificHeat);
            模型.Add("箍筋3摆放", ParameterType.HVACSpecificHeatOfVaporization);
            模型.Add("箍筋4摆放", ParameterType.HVACPermeability);
            Map.Add("模型", 模型);

        }

    }
}
