namespace VelbeNex.TransactionUtility
{
    /// <summary> 在事务中完成的工作，返回是否成功 </summary>
    public delegate bool TransactionWorkDelegate(object inputValue);
}
