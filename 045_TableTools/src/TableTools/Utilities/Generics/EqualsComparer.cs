using System;

namespace TableTools.Utilities.Generics
{
    /// <summary>
    /// 是否相等判断函数类型
    /// </summary> 
    public delegate Boolean EqualsComparer<T>(T x, T y); 
}
