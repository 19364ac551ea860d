/*
 * Calculates every row of the inherited element list in parallel. It splits the rows into
 * contiguous ranges and starts one task per range. The range size is the row count divided by the
 * core count, with a minimum of one. Calculate records each range's start and exclusive end in a
 * RowChunk and passes it as task state to CalculateChunk, which runs the inherited
 * CalculateByOneRow for each row in it. Calculate then blocks until every task has finished.
 */
using ZalreNor.AsyncUtility.AsyncSupport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ChunkedRowCalculation
{
    /// <summary>
    /// 按cpu核心数分块计算
    /// </summary>
    class ChunkedRowCalculator : HalfNSquareSupport
    {
        /// <summary>
        /// 构造一个半N方支持类
        /// </summary>
        /// <param name="input"></param>
        /// <param name="nbCpu"></param>
        public ChunkedRowCalculator(IList<IElement> input, int? nbCpu)
            : base(input,nbCpu)
        {

        }
        /// <summary>
        /// 计算
        /// </summary>
        public override void Calculate()
        {
            TaskFactory factory = Task.Factory;
            int nbCpu = m_nUseCoreNumber;

            // Despite its name, this value is the number of rows per range, not the number of
            // tasks; for example, 10 rows on 4 cores gives 2 rows per range and so 5 tasks, while
            // 3 rows on 4 cores gives 0, which the next line raises to 1.
            int numberOfTasks = m_lstUseElment.Count / nbCpu;
            numberOfTasks = Math.Max(1, numberOfTasks);

            List<Task> tasks = new List<Task>();

            // Each step advances by one range size, and the last range is cut at Count, so 10 rows
            // at size 4 give [0,4), [4,8) and [8,10); an empty list starts no tasks.
            for (int i = 0; i < m_lstUseElment.Count; i += numberOfTasks)
            {
                // We want to manually separate tasks 
                // for as long as there is cpus available to run them
                var upperBound = Math.Min(m_lstUseElment.Count, i + numberOfTasks);

                // A new RowChunk per iteration gives each task its own bounds instead of sharing
                // the loop variable.
                RowChunk chunk = new RowChunk();
                chunk.SetStart(i);
                chunk.SetEnd(upperBound);
                //Start thread on each slice of work
                tasks.Add(factory.StartNew(CalculateChunk, chunk));
            }

            // WaitAll throws an AggregateException if any task faults, after all of them have
            // completed.
            Task.WaitAll(tasks.ToArray());
        }

        /// <summary>
        /// 计算一个分块内的所有行
        /// </summary>
        /// <param name="input"></param>
        private void CalculateChunk(object input)
        {
            RowChunk chunk = input as RowChunk;
            // The end bound is exclusive, so ranges never overlap and every row is visited once.
            for (int j = chunk.GetStart(); j < chunk.GetEnd(); j++)
            {
                CalculateByOneRow(j);
            }
        }

        /// <summary>
        /// 行分块的起止下标
        /// </summary>
        private class RowChunk
        {
            private int m_nStart;
            private int m_nEnd;

            internal int GetStart()
            {
                return m_nStart;
            }

            internal void SetStart(int input)
            {
                m_nStart = input;
            }

            internal int GetEnd()
            {
                return m_nEnd;
            }

            internal void SetEnd(int input)
            {
                m_nEnd = input;
            }
        }
    }
}
