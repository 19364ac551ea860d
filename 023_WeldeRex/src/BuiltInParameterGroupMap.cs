/*
 * Builds a lookup from Chinese parameter-group labels to Revit BuiltInParameterGroup values. The
 * whole table is filled once in the constructor and exposed as a public dictionary that callers
 * read by label.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
namespace WeldeRex
{
	public class BuiltInParameterGroupMap
	{
		/// <summary>
		/// Public and writable, so callers can add or replace entries after construction. Reading a
		/// label that is not present through the indexer throws KeyNotFoundException, so
		/// TryGetValue or ContainsKey is the way to probe.
		/// </summary>
		public Dictionary<string, BuiltInParameterGroup> Map;

		public BuiltInParameterGroupMap()
		{
			Map = new Dictionary<string, BuiltInParameterGroup>();

			// Keys must match the label text exactly, including the spaces around the hyphen.
			// Dictionary.Add throws ArgumentException on a repeated key, so each label may appear
			// only once in this list.
			Map.Add("电力 - 负荷", BuiltInParameterGroup.PG_ELECTRICAL_LOADS);
			Map.Add("电力 - 电路", BuiltInParameterGroup.PG_ELECTRICAL_CIRCUITING);
			Map.Add("电力 - 照明", BuiltInParameterGroup.INVALID);
			Map.Add("生命安全", BuiltInParameterGroup.PG_LIFE_SAFETY);
			Map.Add("结构分析", BuiltInParameterGroup.PG_STRUCTURAL_ANALYSIS);
			Map.Add("分析结果", BuiltInParameterGroup.PG_ANALYSIS_RESULTS);
			Map.Add("可见性", BuiltInParameterGroup.PG_VISIBILITY);
			Map.Add("结构", BuiltInParameterGroup.PG_STRUCTURAL);
			Map.Add("构造", BuiltInParameterGroup.PG_CONSTRUCTION);
			Map.Add("数据", BuiltInParameterGroup.PG_DATA);
			Map.Add("常规", BuiltInParameterGroup.PG_GENERAL);
			Map.Add("电力 - 工程设计", BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING);
			Map.Add("管道", BuiltInParameterGroup.PG_PLUMBING);
			Map.Add("电力 - 设备", BuiltInParameterGroup.PG_ELECTRICAL);
			Map.Add("电力 - 灯具", BuiltInParameterGroup.PG_ELECTRICAL_LIGHTING);
			Map.Add("机械 - 气流", BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW);
			Map.Add("材质和装饰", BuiltInParameterGroup.PG_MATERIALS);
			Map.Add("机械", BuiltInParameterGroup.PG_MECHANICAL);
			Map.Add("限制条件", BuiltInParameterGroup.PG_CONSTRAINTS);
			Map.Add("标题文字", BuiltInParameterGroup.PG_TITLE);
			Map.Add("实体属性", BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES);
			Map.Add("图形", BuiltInParameterGroup.PG_GRAPHICS);
			Map.Add("机械 - 装载", BuiltInParameterGroup.PG_MECHANICAL_LOADS);
			Map.Add("IFC参数", BuiltInParameterGroup.PG_IFC);
			Map.Add("分段和管件", BuiltInParameterGroup.PG_SEGMENTS_FITTINGS);
			Map.Add("分析模型", BuiltInParameterGroup.PG_ANALYTICAL_MODEL);
			Map.Add("分析属性", BuiltInParameterGroup.PG_ANALYTICAL_PROPERTIES);
			Map.Add("文字", BuiltInParameterGroup.PG_TEXT);
			Map.Add("类型标识", BuiltInParameterGroup.PG_IDENTITY_DATA);
			Map.Add("绿色建筑属性", BuiltInParameterGroup.PG_GREEN_BUILDING);
			Map.Add("能量分析", BuiltInParameterGroup.PG_ENERGY_ANALYSIS);
			Map.Add("光域", BuiltInParameterGroup.PG_LIGHT_PHOTOMETRICS);
			Map.Add("钢筋集", BuiltInParameterGroup.PG_REBAR_ARRAY);
			Map.Add("阶段化", BuiltInParameterGroup.PG_PHASING);
			Map.Add("尺寸标注", BuiltInParameterGroup.PG_GEOMETRY);
		}
	}
}
