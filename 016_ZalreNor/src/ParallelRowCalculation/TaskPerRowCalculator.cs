/*
 * Runs the inherited per-row calculation with one task per element index rather than per core.
 * Every task is started first, then Calculate blocks until all of them finish.
 */
using ZalreNor.AsyncUtility.AsyncSupport;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParallelRowCalculation
{
    /// <summary>
    /// 一半N方算法 的 逐行任务支持类
    /// </summary>
    class TaskPerRowCalculator : HalfNSquareSupport
    {
        /// <summary>
        /// 构造一个半N方支持类
        /// </summary>
        /// <param name="input"></param>
        /// <param name="nbCpu"></param>
        public TaskPerRowCalculator(IList<IElement> input,int? nbCpu)
            :base(input,nbCpu) { }

        /// <summary>
        /// 每行启动一个任务计算
        /// </summary>
        public override void Calculate()
        {
            List<Task> tasks = new List<Task>();

            for (int i = 0; i < m_lstUseElment.Count; i++)
            {
                // The index is boxed as the task state, so each task gets its own row number
                // instead of capturing the changing loop variable.
                tasks.Add(Task.Factory.StartNew(this.CalculateByOneRow, i));
            }
            Task.WaitAll(tasks.ToArray());
        }
    }
}
