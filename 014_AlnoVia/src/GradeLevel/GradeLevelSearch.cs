/*
 * Finds the level that stands for the ground plane. It reads the document's levels through
 * FloorSelectManager, then takes the last level whose name contains one of the keywords. A
 * non-storey level directly next to the level at elevation exactly zero replaces that name match.
 * When neither rule matches, the result is null.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using BraleZa;

namespace AlnoVia.GradeLevel
{
    /// <summary>
    /// 地平面定位
    /// </summary>
    public class GradeLevelSearch
    {
        /// <summary>
        /// 获取地平面
        /// </summary>
        /// <param name="doc">文档对象</param>
        public static Level GetGradeLevel(Document doc)
        {
            // The full range from double.MinValue to double.MaxValue is passed so that no level is
            // excluded by elevation.
            List<Level> lstLevels = BraleZa.FloorSelectManager.GetSortLevels(doc, double.MinValue, double.MaxValue);
            return GradeLevelValue(lstLevels);
        }
        /// <summary>
        /// 全称含有地平选定的关键字
        /// </summary>
        static string[] mainKeyWords = { "地坪层", "地平层" };
        /// <summary>
        /// 获取对应的地平标高
        /// </summary>
        /// <param name="lstLevels">标高信息</param>
        private static Level GradeLevelValue(List<Level> lstLevels)
        {

            // The loop keeps overwriting the result, so when several names match, the last
            // matching level in the list wins.
            Level output = null;
            foreach (Level level in lstLevels)
            {
                if (JudgeKeyValue(level.Name))
                {
                    output = level;
                }
            }
            // The neighbour rule comes after the name rule, so a qualifying neighbour of the zero
            // level overrides any name match.
            double indexValue = FindZeroLevel(lstLevels);
            // The level below the zero level is checked only when one exists. With elevations
            // −0.45, 0 and 3.6, the index is 1 and the level at −0.45 is examined.
            if (indexValue != -1 && indexValue != 0)
            {
                Level downLevel = lstLevels[(int)indexValue - 1];
                // A non-story level has LEVEL_IS_BUILDING_STORY set to 0. If the parameter is
                // missing, get_Parameter returns null and this line throws.
                if (downLevel.get_Parameter(BuiltInParameter.LEVEL_IS_BUILDING_STORY).AsInteger() == 0)
                {
                    output = downLevel;
                }
            }
            else if ((int)indexValue + 1 < lstLevels.Count)
            {
                Level topLevel = lstLevels[(int)indexValue + 1];
                if (topLevel.get_Parameter(BuiltInParameter.LEVEL_IS_BUILDING_STORY).AsInteger() == 0)
                {
                    output = topLevel;
                }
            }

            return output;
        }
        /// <summary>
        /// 找到高度为0  的标高
        /// </summary>
        /// <param name="lstLevels"></param>
        private static int FindZeroLevel(List<Level> lstLevels)
        {
            for (int i = 0; i < lstLevels.Count; i++)
            {
                // The test is an exact equality on Elevation, so a level at a tiny nonzero
                // elevation is not found.
                if (lstLevels[i].Elevation == 0)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// 关键字匹配
        /// </summary>
        /// <param name="levelName"></param>
        private static bool JudgeKeyValue(string levelName)
        {
            foreach (string key in mainKeyWords)
            {
                // The match is an ordinal substring test on the full level name.
                if (levelName.Contains(key))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
