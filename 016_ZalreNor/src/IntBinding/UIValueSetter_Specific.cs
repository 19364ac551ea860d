using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ControlValueModels;
using ConverterContracts;
using ZalreNor.WinForm.WinFormRemindSuit;
using System.Runtime.CompilerServices;
using PropertyBinding;

namespace IntBinding
{
    /// <summary>
    /// 以整型的方式设置值
    /// </summary>
    internal class IntPropertyBinder : PropertyBinder<int>, IAttributeApplier
    {
        /// <summary>
        /// 采用静态方式获取
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPropertyBinder Instance()
        {
            // Lazy creation is not locked, so two threads could each build an instance; the binder
            // holds no state, so either works.
            return instance == null ? instance = new IntPropertyBinder() : instance;
        }

        /// <summary>
        /// 私有构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IntPropertyBinder()
        {

        }

        /// <summary>
        /// 自身
        /// </summary>
        private static IntPropertyBinder instance;

        /// <summary>
        /// 处理
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryApply(ref Control control, ControlValueItem item)
        {
            return TrySetProperty(ref control, item, null);
        }

        /// <summary>
        /// 由字符串转化的处理方法
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int ParseValue(string value)
        {
            // int.Parse throws on empty, non-numeric or out-of-range text; TrySetProperty catches
            // that and returns false.
            return int.Parse(value);
        }
    }
}

namespace PointBinding
{
    /// <summary>
    /// 以点的方式设置值
    /// </summary>
    internal class PointPropertyBinder : PropertyBinder<Point>, IAttributeApplier
    {
        /// <summary>
        /// 采用静态方式获取
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static PointPropertyBinder Instance()
        {
            return instance == null ? instance = new PointPropertyBinder() : instance;
        }

        /// <summary>
        /// 自身
        /// </summary>
        private static PointPropertyBinder instance;

        /// <summary>
        /// 私有构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PointPropertyBinder()
        {

        }

        /// <summary>
        /// 处理
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryApply(ref Control control, ControlValueItem item)
        {
            // For forms, the parsed location is passed through SetValidFormLocation before
            // assignment; other controls get the point unchanged.
            return TrySetProperty(ref control, item, (target, valueItem, point )=>
             {
                 if (target is Form)
                 {
                     point = ZalreNor.WinForm.WinFormUtilityMethod.SetValidFormLocation(target as Form, point);
                 }

                 return point;
             }); 
        }

        /// <summary>
        /// 由字符串转化的处理方法
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Point ParseValue(string value)
        {
            // Signed matches are collected first in string order, then negative ones are appended
            // again after them.
            var poisd = new List<int>();

            var regexStr = @"-?\d+";
            // "-?\d+" keeps the sign of a negative number, so "-5" contributes -5 here and
            // -5 again below.
            foreach (var item in Regex.Matches(value, regexStr))
            {
                var i = int.Parse(((Match)item).Value);
                poisd.Add(i);
            }

            regexStr = @"-\d+";
            foreach (var item in Regex.Matches(value, regexStr))
            {
                var i = int.Parse(((Match)item).Value);
                poisd.Add(i);
            }

            // With fewer than two numbers this throws, which the caller turns into false. For
            // "{X=10,Y=20}" the result is (10,20); for "{X=-3,Y=4}" the list is -3,4,-3, giving
            // (-3,4).
            return new Point(poisd[0], poisd[1]);
        }
    }
}
