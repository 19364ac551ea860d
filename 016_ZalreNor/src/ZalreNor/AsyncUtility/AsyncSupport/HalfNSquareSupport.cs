using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalreNor.AsyncUtility.AsyncSupport
{
    /// <summary>
    /// Half-N-square support: every element meets every later element once (row i against
    /// columns i+1..n-1); the subclasses spread the rows over tasks.
    /// </summary>
    public abstract class HalfNSquareSupport
    {
        /// <summary>
        /// 参与计算的元素
        /// </summary>
        protected List<IElement> m_lstUseElment;

        /// <summary>
        /// 使用的核心数
        /// </summary>
        protected int m_nUseCoreNumber;

        /// <summary>
        /// 构造一个半N方支持类，核心数为空时取本机核心数
        /// </summary>
        protected HalfNSquareSupport(IList<IElement> input, int? nbCpu)
        {
            m_lstUseElment = input.ToList();
            m_nUseCoreNumber = nbCpu ?? Environment.ProcessorCount;
        }

        /// <summary>
        /// 获取一个按核心数分块计算的管理器
        /// </summary>
        public static HalfNSquareSupport GetOneManger(IList<IElement> input)
        {
            return new ChunkedRowCalculation.ChunkedRowCalculator(input, null);
        }

        /// <summary>
        /// 计算
        /// </summary>
        public abstract void Calculate();

        /// <summary>
        /// 计算一行：该行元素与其后每个元素各交互一次
        /// </summary>
        protected void CalculateByOneRow(object inputRow)
        {
            int row = (int)inputRow;
            IElement rowElement = m_lstUseElment[row];
            for (int column = row + 1; column < m_lstUseElment.Count; column++)
            {
                rowElement.Interactive(m_lstUseElment[column]);
            }
        }

    }
}
