/*
 * Entity type for the ORMSuit mapper, holding a name and a collection of SecondManyToMany. The
 * Property attribute marks LstMany as many-to-many with IfIsManyToManyControl true, the opposite
 * of the matching list on SecondManyToMany. Members are virtual over private fields, and the
 * parameterless constructor leaves both fields null.
 */
using System.Collections.Generic;
using ZalreNor.SqlUtility.ORMSuit;

namespace VelbeNex.SampleAndTest.ROMSuitTest
{
    /// <summary>
    /// 第一个多对多测试类型
    /// </summary>
    public class FirstManyToMany : BaseEntity
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public FirstManyToMany() { }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="inputName">输入的名称</param>
        public FirstManyToMany(string inputName) { StrName = inputName; }

        /// <summary>
        /// 群名称
        /// </summary>
        public virtual string StrName { get => strName; set => strName = value; }

        /// <summary>
        /// 多对多群
        /// </summary>
        [Property(IfIsManyToMany = true, IfIsManyToManyControl = true)]
        public virtual IEnumerable<SecondManyToMany> LstMany { get => lstMany; set => lstMany = value; }

        private string strName;
        private IEnumerable<SecondManyToMany> lstMany;
    }
}
