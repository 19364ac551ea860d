/*
 * Adds shared project parameters to sprinkler and mechanical equipment categories in Revit. The
 * constructor fixes the shared parameter file path under the product data folder and keeps the
 * UIApplication. Each Set method passes both to BradaDor.SetInstanceParameter, with the common
 * group name, one parameter name and one category, and returns its boolean result. The methods are
 * independent and need no particular call order. Sprinkler type and danger level pass true as the
 * last argument, while the row and column distance parameters pass false. Hydrant, extinguisher
 * and fan parameters all go to the mechanical equipment category with true.
 */
using System.IO;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using WelviVio.LIB;

namespace WelviVio.DataModel
{
    /// <summary>
    /// 项目参数设置
    /// </summary>
    public class HYParametersSetting
    {
        /// <summary>
        /// Full path of the shared parameter file, combined from Product.DataLocation and the
        /// configured file name; every method uses this same path.
        /// </summary>
        private string sharedFilePath;
        /// <summary>
        /// Application handle passed straight to BradaDor for each parameter.
        /// </summary>
        private UIApplication uiapp;

        /// <summary>
        /// 公开构造函数
        /// </summary>
        /// <param name="uiApp"></param>
        public HYParametersSetting(Autodesk.Revit.UI.UIApplication uiApp)
        {            
            sharedFilePath = "";
            this.sharedFilePath = Path.Combine(Product.DataLocation, HVACConfigFileModel.HVACSharedParaFileName);
            this.uiapp = uiApp;
        }

        /// <summary>
        /// 设置喷淋设备类型共享参数
        /// </summary>
        /// <returns></returns>
        public bool SetSprinklersRudioShareParam()
        {
            // Adds the sprinkler type parameter to the sprinkler category. The boolean result of
            // BradaDor.SetInstanceParameter is returned unchanged.
            return BradaDor.SetInstanceParameter(this.uiapp, sharedFilePath, HVACConfigFileModel.SharedParaGroup, HVACConfigFileModel.SprinklerTypeName,
                                  BuiltInCategory.OST_Sprinklers, true);
        }
        /// <summary>
        ///  设置喷淋设备危险等级共享参数
        /// </summary>
        /// <returns></returns>
        public bool SetSprinklersDangerShareParam()
        {
            return BradaDor.SetInstanceParameter(this.uiapp, sharedFilePath, HVACConfigFileModel.SharedParaGroup,HVACConfigFileModel.SprinklerDangerTypeName,
                                  BuiltInCategory.OST_Sprinklers, true);
        }
        /// <summary>
        ///设置喷淋列距共享参数
        /// </summary>
        /// <returns></returns>
        public bool SetSprinklersRowDistanceShareParam()
        {
            // Binds the parameter named by SprinklerRowDis. Like the column distance call, it
            // passes false where the type and danger calls pass true.
            return BradaDor.SetInstanceParameter(this.uiapp, sharedFilePath, HVACConfigFileModel.SharedParaGroup,HVACConfigFileModel.SprinklerRowDis,
                                  BuiltInCategory.OST_Sprinklers, false);
        }
        /// <summary>
        ///设置喷淋行距共享参数
        /// </summary>
        /// <returns></returns>
        public bool SetSprinklersColDistanceShareParam()
        {
            return BradaDor.SetInstanceParameter(this.uiapp, sharedFilePath, HVACConfigFileModel.SharedParaGroup, HVACConfigFileModel.SprinklerColDis,
                                  BuiltInCategory.OST_Sprinklers, false);
        }
        /// <summary>
        /// 设置消火栓共享参数
        /// </summary>
        /// <returns></returns>
        public bool SetHydrantRudioShareParam()
		{
            // Hydrants are bound to the mechanical equipment category rather than the sprinklers
            // category.
            return BradaDor.SetInstanceParameter(this.uiapp, sharedFilePath, HVACConfigFileModel.SharedParaGroup,  HVACConfigFileModel.HydrantTypeName,
                                   BuiltInCategory.OST_MechanicalEquipment, true);
        }

        /// <summary>
        /// 设置灭火器共享参数
        /// </summary>
        /// <returns></returns>
        public bool SetFireExtinguisherRudioShareParam()
        {
            return BradaDor.SetInstanceParameter(this.uiapp, sharedFilePath, HVACConfigFileModel.SharedParaGroup, HVACConfigFileModel.FETypeName,
                                  BuiltInCategory.OST_MechanicalEquipment, true);
        }

        /// <summary>
        /// 设置风机共享参数
        /// </summary>
        /// <returns></returns>
        public bool SetFanShareParam()
        {
            return BradaDor.SetInstanceParameter(this.uiapp, sharedFilePath, HVACConfigFileModel.SharedParaGroup, HVACConfigFileModel.FanTypeName,
                                 BuiltInCategory.OST_MechanicalEquipment, true);
        }
    }


}
