namespace Runners
{
    /// <summary> 同步或异步运行的工作 </summary>
    internal delegate void WorkerDelegate();
}
