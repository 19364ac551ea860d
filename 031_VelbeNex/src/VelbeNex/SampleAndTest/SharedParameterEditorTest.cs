/*
 * Calls SharedParameterEditor.CreateSharedParams three times with the same application, fixed
 * folder path, group name and category list, changing only the parameter name. Every call sets
 * bIfTypeBinding to false, uses the Text parameter type and BuiltInParameterGroup.INVALID, and
 * targets walls and columns. No transaction is opened in this method.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using VelbeNex.ParameterEditUtility;

using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace VelbeNex.SampleAndTest
{
    /// <summary>
    /// 共享参数编辑器测试
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class SharedParameterEditorTest : IExternalCommand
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
            //空间的共享参数位置
            string PrePath = @"D:\TestCache\temp";
            //文件夹名称
            string GroupName = "SampleData";
            //创建类别清单
            List<BuiltInCategory> CategorysToAppry = new List<BuiltInCategory>();
            // One list holding two categories is shared by all three calls.
            CategorysToAppry.Add(BuiltInCategory.OST_Walls);
            CategorysToAppry.Add(BuiltInCategory.OST_Columns);
            //本应用程序对共享参数进行修改
            SharedParameterEditor.CreateSharedParams(commandData.Application,
                PrePath,
                "YHPara01",
                GroupName,
                CategorysToAppry,
                bIfTypeBinding: false,
                inputParameterGroup: BuiltInParameterGroup.INVALID,
                defType: ParameterType.Text);

            // Each call runs to completion before the next starts, and the three calls differ only
            // in the parameter name.
            SharedParameterEditor.CreateSharedParams(commandData.Application,
           PrePath,
           "YHPara02",
           GroupName,
           CategorysToAppry,
           bIfTypeBinding: false,
           inputParameterGroup: BuiltInParameterGroup.INVALID,
           defType: ParameterType.Text);

            SharedParameterEditor.CreateSharedParams(commandData.Application,
                PrePath,
                "Value1",
                GroupName,
                CategorysToAppry,
                bIfTypeBinding: false,
                inputParameterGroup: BuiltInParameterGroup.INVALID,
                defType: ParameterType.Text);

            // Succeeded is returned without reading any outcome from the three calls.
            return Result.Succeeded;
        }
    }
}
