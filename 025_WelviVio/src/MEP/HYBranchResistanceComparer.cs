using System;
using System.Collections.Generic;

namespace WelviVio.MEP
{
    /// <summary>
    /// 阻力降序比較器 - 用於多環流量調整排序
    /// </summary>
    public class HYBranchResistanceComparer : IComparer<HYBranch>
    {
        /// <summary>
        /// 比較兩個管段的阻力值
        /// </summary>
        /// <param name="b1">管段1</param>
        /// <param name="b2">管段2</param>
        /// <returns>
        /// 負數：b1 的阻力 > b2 的阻力（降序放在前面）
        /// 零：兩個阻力值相等
        /// 正數：b2 的阻力 > b1 的阻力
        /// </returns>
        public int Compare(HYBranch b1, HYBranch b2)
        {
            // Nulls sort after all real branches, and two nulls count as equal.
            if (b1 == null)
                return b2 == null ? 0 : 1;
            if (b2 == null)
                return -1;

            // Swapped operands give descending order, so the highest resistance comes first.
            return b2.Resistance.CompareTo(b1.Resistance);
        }
    }
}
