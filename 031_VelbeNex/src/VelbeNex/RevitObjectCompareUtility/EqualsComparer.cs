namespace VelbeNex.RevitObjectCompareUtility
{
    /// <summary> 调用方给出的两个同类对象的相等判断 </summary>
    public delegate bool EqualsComparer<T>(T x, T y);
}
