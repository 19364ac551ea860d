/*
 * Base for filters that carry a transform. Subclasses build the final filter, and ComposeTransform
 * lets them stack a further transform onto the one they hold without changing it.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace Transforms
{
    /// <summary>
    /// 带有变换的过滤器基类
    /// </summary>
    internal abstract class ScopedFilterBase
    {
        /// <summary>
        /// 当前使用的变换
        /// </summary>
        protected Transform transform;

        /// <summary>
        /// 构造最终使用的过滤器
        /// </summary>
        internal abstract ElementFilter BuildFilter();

        /// <summary>
        /// 获取当前使用的变换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Transform GetTransform()
        {
            return transform;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ScopedFilterBase(Transform transform)
        {
            this.transform = transform;
        }

        /// <summary>
        /// 将当前变换与输入变换组合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Transform ComposeTransform(Transform inputTransform)
        {
            Transform result;
            // A null transform acts as identity. If either side is null the other is returned as
            // is, and both null gives null; otherwise a point is mapped by the input transform
            // first, then by the held one.
            if (null == this.transform)
            {
                result = inputTransform;
            }
            else if (null != inputTransform)
            {
                result = this.transform.Multiply(inputTransform);
            }
            else
            {
                result = this.transform;
            }
            return result;
        }
    }
}
