/*
 * Entity type for the ORMSuit mapper, holding a name and a collection of FirstManyToMany. The
 * Property attribute marks LstMany as many-to-many with IfIsManyToManyControl false, the opposite
 * of the matching list on FirstManyToMany. Members are virtual over private fields, and the
 * parameterless constructor leaves both fields null.
 */
using System.Collections.Generic;
using ZalreNor.SqlUtility.ORMSuit;

namespace VelbeNex.SampleAndTest.ROMSuitTest
{
    /// <summary>
    /// 第二个多对多
    /// </summary>
    public class SecondManyToMany : BaseEntity
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public SecondManyToMany() { }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="inputName">输入的名称</param>
        public SecondManyToMany(string inputName) { StrName = inputName; }

        /// <summary>
        /// 名称
        /// </summary>
        public virtual string StrName { get => strName; set => strName = value; }

        /// <summary>
        /// 第二类型群
        /// </summary>
        [Property(IfIsManyToMany = true, IfIsManyToManyControl = false)]
        public virtual IEnumerable<FirstManyToMany> LstMany { get => lstMany; set => lstMany = value; }

        private string strName;
        private IEnumerable<FirstManyToMany> lstMany;
    }
}
