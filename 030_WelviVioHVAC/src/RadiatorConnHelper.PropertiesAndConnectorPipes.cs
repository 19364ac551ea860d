/*
 * This part of the radiator pipe-connection helper exposes the inputs and outputs of a connection
 * run as properties over private fields that the rest of the partial class shares.
 * CreateConnectedPipe draws a short pipe outward from a radiator supply or return connector and
 * sizes it to that connector. It joins the pipe to the radiator and can insert a chosen component
 * family on it. It then hands back, through a ref parameter, the pipe connector farthest from the
 * radiator for the later link to the main. GetExtendedOrigin, ConnectPipeEnd and SetPipeDiameter
 * are its geometry, joining and sizing steps. ValidateSelection fills ListPipe and ListRadiator
 * from a selection and returns an empty string when the selection can be used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using System.ComponentModel;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 散热器管道连接帮助类
    /// </summary>
    public partial class RadiatorConnHelper
    {
        #region 属性
        /// <summary>
        /// 散热器族实例列表（需保证有效）
        /// </summary>
        public IList<FamilyInstance> ListRadiator { get => radiatorCache; set => radiatorCache = value; }
        /// <summary>
        /// 管道列表（需保证有效）
        /// </summary>
        public IList<Pipe> ListPipe { get => separatedPipes; set => separatedPipes = value; }

        /// <summary>
        /// 自动计算的连接供水主管
        /// </summary>
        public Pipe SupplyPipe { get => supplyBranchPipe; set => supplyBranchPipe = value; }
        /// <summary>
        /// 自动计算的连接回水主管
        /// </summary>
        public Pipe ReturnPipe { get => returnBranchPipe; set => returnBranchPipe = value; }

        /// <summary>
        /// Document对象（需保证有效）
        /// </summary>
        public Document Doc { get => document; set => document = value; }
        /// <summary>
        /// 选择对象（需保证有效）
        /// </summary>
        public Selection Sel { get => selection; set => selection = value; }

        /// <summary>
        /// 进水连接管样式
        /// </summary>
        public FamilySymbol SymbolSupply { get => connectorSymbol; set => connectorSymbol = value; }
        /// <summary>
        /// 出水连接管样式
        /// </summary>
        public FamilySymbol SymbolReturn { get => returnSymbol; set => returnSymbol = value; }

        /// <summary>
        /// 进口连接管长度（单位：尺）
        /// </summary>
        public double DistanceSupply { get => inExtendLength; set => inExtendLength = value; }

        /// <summary>
        /// 出口连接管长度（单位：尺）
        /// </summary>
        public double DistanceReturn { get => outExtendLength; set => outExtendLength = value; }

        /// <summary>
        /// 散热器管道连接类型（1=保证副管直进直出，2=保证主管直进直出）
        /// </summary>
        public int ConnStyle { get => connStyle; set => connStyle = value; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string Message { get => errorMessage; set => errorMessage = value; }
        #endregion

        /// <summary>
        /// The static constructor runs once before the type is first used, so every instance starts
        /// with ElbowFactor set to 3.
        /// </summary>
        static RadiatorConnHelper()
        {
            ElbowFactor = 3;
        }

        #region 成员函数
        /// <summary>
        /// 创建对应的连接管
        /// </summary>
        /// <param name="pipe">关联管道</param>
        /// <param name="style">连接管类型</param>
        /// <param name="par">连接管参数</param>
        /// <param name="connSupply">供水管件</param>
        /// <returns>连接管</returns>
        private Pipe CreateConnectedPipe(Pipe pipe, int style, RadiatorConnParam par, ref Connector connSupply)
        {
            // The new pipe's diameter is twice the radiator connector's radius, in internal feet.
            double newDiameter = 0; //新管道的直径
            Pipe newPipe = null;
            XYZ connector_end = null; //供回水接口的终点
            List<FamilySymbol> modelList = new List<FamilySymbol>();
            // Style 1 builds from InConnector using InExtend, and style 2 from OutConnector using
            // OutExtend; with any other style, or a null connector, neither branch runs and
            // newPipe and connector_end are still null at the connector lookup below.
            if (style == 1 && par.InConnector != null)//供水接口
            {
                newDiameter = par.InConnector.Radius * 2;

                // The end point lies InExtend feet along the connector's local Z axis, e.g. origin
                // (0,0,0), BasisZ (0,0,1), extend 0.5 gives (0,0,0.5).
                connector_end = GetExtendedOrigin(par.InConnector, par.InExtend);//供水接口的终点

                newPipe = BradaDor.NewPipe(pipe, par.InConnector, connector_end);
                SetPipeDiameter(newPipe, newDiameter);
                ConnectPipeEnd(newPipe, par.InConnector);//连接管道与散热器供回水接口
                // Regeneration here makes the new pipe's size and connection current before
                // GroupValueManage places a component on it.
                Doc.Regenerate();

                if (SymbolSupply != null)
                {
                    modelList = new List<FamilySymbol>();
                    modelList.Add(SymbolSupply);
                    // The component is placed on the new pipe relative to the radiator connector's
                    // origin; if Go reports failure an exception stops the run, otherwise newPipe
                    // becomes the pipe GetEndPipe returns.
                    GroupValueManage gvm = new GroupValueManage(Doc, newPipe, par.InConnector.Origin, 100, modelList);
                    if (!gvm.Go())
                    {
                        throw new Exception("构件族放置失败");
                    }
                    newPipe = gvm.GetEndPipe();
                }
            }
            else if (style == 2 && par.OutConnector != null)
            {
                newDiameter = par.OutConnector.Radius * 2;

                connector_end = GetExtendedOrigin(par.OutConnector, par.OutExtend);

                newPipe = BradaDor.NewPipe(pipe, par.OutConnector, connector_end);
                SetPipeDiameter(newPipe, newDiameter);
                ConnectPipeEnd(newPipe, par.OutConnector);
                Doc.Regenerate();

                if (SymbolReturn != null)
                {
                    modelList = new List<FamilySymbol>();
                    modelList.Add(SymbolReturn);
                    GroupValueManage gvm = new GroupValueManage(Doc, newPipe, par.OutConnector.Origin, 100, modelList);
                    if (!gvm.Go())
                    {
                        throw new Exception("构件族放置失败");
                    }
                    newPipe = gvm.GetEndPipe();
                }
            }
            Doc.Regenerate();

            //返回与主管相连的管件Connector
            HYPiping<Pipe> hype = new HYPiping<Pipe>(newPipe);
            // The end nearer connector_end is the outward end away from the radiator; on a tie the
            // start connector is chosen.
            double distance_start = hype.StartConnector.Origin.DistanceTo(connector_end);
            double distance_end = hype.EndConnector.Origin.DistanceTo(connector_end);
            connSupply = distance_start > distance_end ? hype.EndConnector.Connector : hype.StartConnector.Connector;

            return newPipe;
        }
        /// <summary>
        /// 计算散热器接口连接消防水管的连接管的终点坐标
        /// </summary>
        /// <param name="conn">供回水接口</param>
        /// <param name="extend">长度</param>
        /// <returns>终点坐标</returns>
        private XYZ GetExtendedOrigin(Connector conn, double extend)
        {
            XYZ connectorOrig = conn.Origin;
            XYZ sub_z = conn.CoordinateSystem.BasisZ;
            // BasisZ of a connector's coordinate system is its outward direction, so the point
            // moves out from the radiator by extend.
            return connectorOrig.Add(sub_z * extend);
        }
        /// <summary>
        /// 连接管道与散热器供回水接口
        /// </summary>
        /// <param name="newPipe">新管道</param>
        /// <param name="branchConnector">散热器供回水接口</param>
        /// <returns></returns>
        private bool ConnectPipeEnd(Pipe newPipe, Connector branchConnector)
        {
            bool b = true;

            HYPiping<Pipe> hype = new HYPiping<Pipe>(newPipe);
            double distance_start = hype.StartConnector.Origin.DistanceTo(branchConnector.Origin);
            double distance_end = hype.EndConnector.Origin.DistanceTo(branchConnector.Origin);
            // Whichever pipe end lies nearer the radiator connector is joined to it; on a tie the
            // start end is used, and the method returns true in every case.
            if (distance_start > distance_end)
            {
                hype.EndConnector.Connector.ConnectTo(branchConnector);
            }
            else
            {
                hype.StartConnector.Connector.ConnectTo(branchConnector);
            }
            return b;
        }
        /// <summary>
        /// 改变管道直径
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="diameter">管道直径（单位：英尺）</param>
        private void SetPipeDiameter(Pipe pipe, double diameter)
        {
            HYPiping<Pipe> hype = new HYPiping<Pipe>(pipe);
            // Feet are turned into millimetres before SetDiameter, e.g. 0.0833 ft × 304.8 ≈ 25.4
            // mm.
            hype.SetDiameter(diameter * 304.8);
        }
        /// <summary>
        /// 通过选择的构件判断是否具备方法执行条件
        /// </summary>
        /// <param name="elements">元素列表</param>
        /// <returns>不符合执行条件时返回原因</returns>
        private string ValidateSelection(List<Element> elements)
        {
            string r = "";
            // Both lists are replaced with fresh empty ones, so any pipes or radiators set earlier
            // through the properties are discarded.
            ListRadiator = new List<FamilyInstance>();
            ListPipe = new List<Pipe>();
            
            foreach (Element e in elements)
            {
                int id = e.Category.Id.IntegerValue;
                // Pipes are recognised by the pipe-curve category and radiators by the
                // mechanical-equipment category; elements of other categories are ignored.
                if (id == (int)BuiltInCategory.OST_PipeCurves)
                {
                    ListPipe.Add(e as Pipe);
                }
                if (id == (int)BuiltInCategory.OST_MechanicalEquipment)
                {
                    ListRadiator.Add(e as FamilyInstance);
                }
            }
            // With ConnStyle 1, zero or one pipe gives the supply/return message; with any other
            // style only an empty pipe list is rejected.
            if (ListPipe.Count < 1)
            {
                if (ConnStyle == 1)
                {
                    r = "至少要选择一根供/回水管道";
                }
                else
                {
                    r = "至少要选择两根管道";
                }
            }
            else if (ListPipe.Count == 1 && ConnStyle == 1)
            {
                r = "至少要选择一根供/回水管道";
            }

            // The radiator check comes last and overwrites any pipe message, so only one reason is
            // returned.
            if (ListRadiator.Count < 1)
            {
                r = "至少要选择一个散热器";
            }

            return r;
        }
    #endregion
    }
}
