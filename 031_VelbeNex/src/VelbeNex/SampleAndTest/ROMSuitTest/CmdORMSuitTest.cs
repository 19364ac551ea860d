/*
 * Runs one pass through the ORMManger API against Test.db. First, a plain entity is saved, read
 * back with TryGetAll, modified, saved again and deleted. Next, a TheOneOfOneMany holding three
 * TheManyOfOneMany children is saved, and matching records are read with TryGetByFilter and
 * GetTheOneByName. Last, two FirstManyToMany and two SecondManyToMany objects are linked to each
 * other's lists and saved inside an OpenSession/CloseSession pair. Every step uses the same
 * manager, so later steps run against whatever earlier ones wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ZalreNor.SqlUtility.ORMSuit;

namespace VelbeNex.SampleAndTest.ROMSuitTest
{
    /// <summary>
    /// ORM组件测试
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdORMSuitTest : IExternalCommand
    {
        /// <summary>
        /// 命令执行主方法
        /// </summary>
        /// <param name="commandData">Revit传入的的命令数据 </param>
        /// <param name="message">输出参数</param>
        /// <param name="elements">即将进行操作的元素</param>
        /// <returns>命令运行结果</returns>
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            //基本属性测试
            ORMManger BasicManger = new ORMManger(new SqlliteConfigurationPacker("Test.db"));
            //构造无关联类
            NoRelationClass theNoRelation = new NoRelationClass("NoRelationClass", 2018, true);
            //写入或者更新
            BasicManger.TrySaveOrUpDate(theNoRelation);
            ////提取类
            List<NoRelationClass> stuInDb = new List<NoRelationClass>();
            //提取全部数据
            BasicManger.TryGetAll(out stuInDb);
            //提取一个出来
            NoRelationClass temp = stuInDb.First();
            //更改属性
            temp.Flag = false;
            //更新
            BasicManger.TrySaveOrUpDate(temp);
            //删除
            BasicManger.TryDelete(temp);
            ////多对一更新(插入)测试
            TheOneOfOneMany theOne = new TheOneOfOneMany("TheOne");

            // Each child is constructed with theOne, and the parent's LstMany is filled with all
            // three afterwards, so both directions are set before theOne is saved.
            TheManyOfOneMany theMany01 = new TheManyOfOneMany("TheMany1", theOne);

            TheManyOfOneMany theMany02 = new TheManyOfOneMany("TheMany2", theOne);

            TheManyOfOneMany theMany03 = new TheManyOfOneMany("TheMany3", theOne);
            //添加
            theOne.LstMany = new List<TheManyOfOneMany>() { theMany01, theMany02, theMany03 };
            //写入或者更新
            BasicManger.TrySaveOrUpDate(theOne);
            ///获取
            List<TheOneOfOneMany> GetList;
            //通过滤镜方法获取
            BasicManger.TryGetByFilter(GetTheOneByName, out GetList);
            //二中多对二测试
            #region
            //构造测试类
            FirstManyToMany First02 = new FirstManyToMany();
            First02.StrName = "FirstManyToMany";
            FirstManyToMany First01 = new FirstManyToMany();
            First01.StrName = "FirstManyToMany02";
            //添加First01
            List<FirstManyToMany> lstFirst = new List<FirstManyToMany>() { First02, First01 };
            //生成Second01，02
            SecondManyToMany Second02 = new SecondManyToMany();
            Second02.StrName = "SecondManyToMany";
            SecondManyToMany Second01 = new SecondManyToMany();
            Second01.StrName = "SecondManyToMany01";
            //添加
            List<SecondManyToMany> lstSecond = new List<SecondManyToMany>() { Second02, Second01 };


            // Both First objects share the one lstSecond list and both Second objects share
            // lstFirst, linking every First to every Second in each direction.
            First02.LstMany = lstSecond;
            First01.LstMany = lstSecond;

            Second02.LstMany = lstFirst;
            // Only First02 is passed to TrySaveOrUpDate below; First01 is reachable from it only
            // through lstSecond and back through lstFirst.
            Second01.LstMany = lstFirst;
            //开启会话全面测试
            BasicManger.OpenSession();
            // These saves pass false as a second argument and run between OpenSession and
            // CloseSession(false). The earlier saves use the one-argument form outside a session.
            BasicManger.TrySaveOrUpDate(First02, false);
            BasicManger.TrySaveOrUpDate(First02, false);
            //关闭会话
            BasicManger.CloseSession(false);
            #endregion

            return Result.Succeeded;
        }
        /// <summary>
        /// 已知名称获取值的方法
        /// </summary>
        /// <param name="inputOne">输入</param>
        /// <returns>是否符合要求</returns>
        public static bool GetTheOneByName(TheOneOfOneMany inputOne)
        {
            // String Equals is an exact, case-sensitive match, so only records named TheOne pass;
            // a record with a null StrName would throw here.
            return inputOne.StrName.Equals("TheOne");
        }
    }
}
