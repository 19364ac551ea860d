/*
 * Connects a selected family instance, such as an indoor fire hydrant, to a chosen main pipe in a
 * Revit document by creating short fixed-diameter pipes between one of the instance's piping
 * connectors and the main. The constructor takes the instance and the selected pipes, and the
 * first pipe becomes the main. ConnectHydrant first checks that the main pipe's type has the
 * needed fittings, then may mirror the instance toward a wall, then dispatches on a
 * connection-type string to the up, down, back or side routine. Each routine picks a free
 * connector by its direction relative to the instance's hand and facing orientations, checks that
 * it is parallel or perpendicular to the main, builds one or more stub and leg pipes, and joins
 * them in order through ConnectPipes. Every failure path reports through the shared ConnMSG text.
 * The routines add, delete and mirror elements and use SubTransaction, so ConnectHydrant has to
 * run inside an open Transaction on the document.
 */
using Assist;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Holds the state of one connection attempt: the target instance, the selected pipes, the
    /// main-pipe wrapper and the last failure message. _familyInstance is replaced when
    /// AdjustFamilyInstance mirrors the element, so every later step works on the mirrored copy.
    /// ExtendPipeLength is a public mutable field, so a caller can change the stub length before
    /// calling ConnectHydrant.
    /// </summary>
    public  class ConnFireHydrant
    {
        #region 字段属性
        /// <summary>
        /// 族实例,消火栓
        /// </summary>
        private FamilyInstance _familyInstance;

        /// <summary>
        /// 消火栓连接的管道集合
        /// </summary>
        private IList<Pipe> _pipes;

        /// <summary>
        /// 主管
        /// </summary>
        private Pipe _mainPipe;

        /// <summary>
        /// 主管工具
        /// </summary>
        private HYPiping<Pipe> _mainPiping;

        /// <summary>
        /// 文档
        /// </summary>
        private Document _document;

        /// <summary>
        /// 是消火栓连接
        /// </summary>
        private bool _isFireHydrant;

        /// <summary>
        /// 连接消息
        /// </summary>
        private string _connMsg;
        /// <summary>
        /// Failure text shared by all steps. A helper that fails usually writes here before
        /// returning false or null, and a later write replaces an earlier one, so the last failing
        /// step decides the message. ConnectHydrant clears it at the start of each call.
        /// </summary>
        public string ConnMSG
        {
            get
            {
                return _connMsg;
            }
            set
            {
                _connMsg = value;
            }
        }

        /// <summary>
        /// 延伸管长度
        /// </summary>
        public double ExtendPipeLength = 0.49212598425196846;

        /// <summary>
        /// 回接管高度（非室内消火栓）
        /// </summary>
        private double _backConnPipeLength;
        public double BackConnPipeLength
        {
            get
            {
                return _backConnPipeLength;
            }
            set
            {
                _backConnPipeLength = value;
            }
        }

        /// <summary>
        /// Precondition: pipes must contain at least one element, because First() throws
        /// InvalidOperationException on an empty list. The first pipe becomes the main pipe and
        /// also supplies the document that every later call works in.
        /// </summary>
        public ConnFireHydrant(FamilyInstance familyInstance, IList<Pipe> pipes)
        {
            // A default value that callers may replace through the property after construction.
            BackConnPipeLength = 0.6561679790026247;
            _familyInstance = familyInstance;
            _pipes = pipes;
            _mainPipe = _pipes.First();
            // The wrapper is built once here, and ConnectHydrant passes this same object to every
            // connection routine as hYPiping, so hYPiping.Piping and _mainPipe are the same pipe
            // in every routine.
            _mainPiping = new HYPiping<Pipe>(_mainPipe);
            _document = _mainPipe.Document;
            // Only the exact name "室内消火栓" sets _isFireHydrant, while IsHydrantFamily also accepts
            // "室内组合消防栓". An instance of the second family is therefore adjusted through
            // AdjustInstance, yet it still passes the hydrant check used by the side and back
            // routines.
            if (familyInstance.Symbol.FamilyName ==  "室内消火栓")
            {
                _isFireHydrant = true;
            }
        }
        #endregion
        #region 外部方法
        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="connType"></param>
        /// <returns></returns>
        public bool ConnectHydrant(string connType)
        {
            // The call runs in a fixed order: check the fittings of the pipe type, adjust or
            // mirror the instance, then dispatch. A connType that matches none of the four cases
            // reaches default with result still true from CheckPipeType, so the call returns true
            // without creating anything.
            bool result = true;
            ConnMSG = "";
            result = CheckPipeType();
            if (!result)
            {
                return result;
            }
            // AdjustFamilyInstance can return a different element, namely the mirrored copy. The
            // field is reassigned before dispatch so that the routine receives that element and
            // not the original one.
            _familyInstance = AdjustFamilyInstance(_familyInstance, _pipes);
            //根据类型选择连接方式
            switch (connType)
            {
                case  "上接":
                    result = ConnectUp(_mainPiping, _familyInstance);
                    break;
                case   "下接":
                    result = ConnectDown(_mainPiping, _familyInstance);
                    break;
                case    "背接":
                    result = ConnectBack(_mainPiping, _familyInstance);
                    break;
                case    "侧接":
                    result = ConnectSide(_mainPiping, _familyInstance);
                    break;
                default:
                    break;
            }
            

            // Some routines return false without writing a message; for example, GetFreeConnector
            // returns null silently for lists of three or more connectors. Those cases get the
            // generic "连接失败" text here.
            if (result == false && string.IsNullOrEmpty(ConnMSG))
            {
                ConnMSG =    "连接失败";
            }
            return result;
        }
        #endregion
        #region 功能函数
        /// <summary>
        /// 判断是否消火栓连接
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private bool IsHydrantFamily(FamilyInstance familyInstance)
        {
            // An exact, case-sensitive comparison against two family names. ConnectUp and
            // ConnectDown require this check to be false, while ConnectSide and ConnectBack
            // require it to be true.
            bool result = false;

            if (familyInstance.Symbol.FamilyName ==   "室内消火栓" || familyInstance.Symbol.FamilyName ==   "室内组合消防栓")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 上接
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private bool ConnectUp(HYPiping<Pipe> hYPiping, FamilyInstance familyInstance)
        {
            // Uses only the connector whose direction lies along the instance's hand orientation,
            // with either sign. The downward and facing connectors from GetInstanceConnectors are
            // fetched but not used here.
            bool result = false;

            if (IsHydrantFamily(familyInstance))
            {
                ConnMSG =    "选中族类型不能进行背接操作";
                return result;
            }

            //连接件
            Connector conStart = null;
            Connector con = null;
            Connector conStruct = null;
            // When several piping connectors match the same direction, the loop in
            // GetInstanceConnectors overwrites the output each time, so the last match is kept.
            GetInstanceConnectors(familyInstance, out conStart, out con, out conStruct);

            if (conStart == null)
            {
                ConnMSG =    "未找到族类型的入水口连接件";
                return result;
            }

            // The stub pipe must attach to a free connector, so a connector that is already joined
            // stops the routine.
            if (conStart.IsConnected)
            {
                ConnMSG =  "族入水口连接件没有剩余连接口";
                return result;
            }

            // 主管
            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            XYZ startBasisZ = conStart.CoordinateSystem.BasisZ;

            //判断连接件是垂直或者平行,否则返回失败
            if (!mainLine.LineVector.IsParallelTo(startBasisZ) && !mainLine.LineVector.IsPerpendicularTo(startBasisZ))
            {
                ConnMSG =  "族连接件方向与选择的管道方向不平行或者垂直";
                return result;
            }


            // A riser main is handled by ConnectRiserSide, which runs a pipe along the connector's
            // axis and then across to the riser. Any other main goes to ConnectHorizontalMain,
            // which rejects mains whose end heights differ.
            if (WelviVio.Revit.BradaDor.isRiserPipe(_mainPipe))
            {
                result = ConnectRiserSide(conStart, hYPiping);
            }
            else
            {
                result = ConnectHorizontalMain(conStart, hYPiping);
            }

            return result;
        }

        /// <summary>
        /// 下接
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private bool ConnectDown(HYPiping<Pipe> hYPiping, FamilyInstance familyInstance)
        {
            // Non-hydrant families only. The downward connector, whose direction is (0,0,-1), must
            // exist and be free, and the hand-direction connector must exist. The hand connector's
            // own connection state is not checked, because it only supplies the direction of the
            // second leg in CreateReturnPipe.
            bool result = false;

            if (IsHydrantFamily(familyInstance))
            {
                ConnMSG = "选中族类型不能进行背接操作";
                return result;
            }

            //连接件
            Connector conStart = null;
            Connector con = null;
            Connector conStruct = null;
            GetInstanceConnectors(familyInstance, out conStart, out con, out conStruct);


            if (con == null)
            {
                ConnMSG = "未找到族类型的上接口连接件";
                return result;
            }
            if (con.IsConnected)
            {
                ConnMSG = "族类型的上接口连接口已有连接";
                return result;
            }

            if (conStart == null)
            {
                ConnMSG = "未找到族类型的入水口连接件";
                return result;
            }

            // 主管
            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            XYZ startBasisZ = conStart.CoordinateSystem.BasisZ;

            //判断连接件是垂直或者平行,否则返回失败
            if (!IsParallelOrVertical(mainLine.LineVector, startBasisZ))
            {
                ConnMSG = "族连接件方向与选择的管道方向不平行或者垂直";
                return result;
            }


            // GetOutletHeight returns 0 when the instance has no parameter with that name, and
            // then the vertical run is only the fixed allowance.
            double height = GetOutletHeight(familyInstance);
            double extendLength = height + ExtendPipeLength;

            Pipe newPipe = null;
            // 判断连接件方向是否为管道梯度方向,如果是,进行回接
            if (WelviVio.Revit.BradaDor.isRiserPipe(hYPiping.Piping))
            {
                extendLength = height + 0.1;
                newPipe = CreateReturnPipe(con, conStart, extendLength);
                // CreateReturnPipe returns null after rolling back its sub-transaction and writes
                // no message, so ConnectHydrant supplies the generic text.
                if (newPipe == null)
                {
                    return false;
                }
                // 判断管道梯度 连接主管
                result = ConnectRiserMain(hYPiping.Piping, newPipe,true);
            }
            else
            {
                extendLength = height + ExtendPipeLength;
                newPipe = CreateReturnPipe(con, conStart, extendLength);
                if (newPipe == null)
                {
                    return false;
                }
                // 判断管道梯度 连接主管
                result = ConnectMainPipe(hYPiping.Piping, newPipe);
            }
            return result;
        }

        /// <summary>
        /// 获取族类型高度
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private double GetOutletHeight(FamilyInstance familyInstance)
        {
            // Reads the instance parameter first, using its internal value from AsDouble. Only
            // when that lookup gives null does it search the type parameters by definition name
            // and parse the displayed text. If neither has the parameter, the result is 0.
            double result = 0;

            Parameter parameter = familyInstance.GetParameter(   "出水口高度") as Parameter;

            if (parameter == null)
            {
                foreach (Parameter item in familyInstance.Symbol.Parameters)
                {
                    if (item.Definition.Name ==   "出水口高度")
                    {
                        result = Convert.ToDouble(item.AsValueString()) / 304.8;
                        break;
                    }
                }
            }
            else
            {
                result = parameter.AsDouble();
            }

            return result;
        }

        /// <summary>
        /// 侧接
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private bool ConnectSide(HYPiping<Pipe> hYPiping, FamilyInstance familyInstance)
        {
            // Hydrant families only. It takes its candidates from SplitConnectors' second list,
            // which holds the connectors facing exactly along FacingOrientation.
            bool result = false;

            if (!IsHydrantFamily(familyInstance))
            {
                ConnMSG = "选中族类型不能进行侧接操作";
                return result;
            }

            List<Connector> conHorizontal = null;
            List<Connector> conVertical = null;
            SplitConnectors(familyInstance, out conHorizontal, out conVertical);

            if (conVertical == null || conVertical.Count < 1)
            {
                ConnMSG = "未找到族类型的水平入水口连接件";
                return result;
            }

            // 判断连接件是否有没有连接口的
            Connector conStart = GetFreeConnector(conVertical, hYPiping);

            if (conStart == null)
            {
                ConnMSG = "未找到族类型的水平入水口连接件";
                return result;
            }

            // 主管
            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            XYZ startBasisZ = conStart.CoordinateSystem.BasisZ;

            //判断连接件是垂直或者平行,否则返回失败
            if (!IsParallelOrVertical(mainLine.LineVector, startBasisZ))
            {
                ConnMSG = "族连接件方向与选择的管道方向不平行或者垂直";
                return result;
            }

            Pipe newPipe = null;
            // 判断连接件方向是否为管道梯度方向,如果是,进行回接
            if (WelviVio.Revit.BradaDor.isRiserPipe(hYPiping.Piping))
            {
                newPipe = CreateStraightPipe(conStart, 0.07108486439195101);
                // 判断管道梯度 连接主管
                result = ConnectRiserMain(hYPiping.Piping, newPipe,false);
            }
            else
            {
                newPipe = CreateStraightPipe(conStart, ExtendPipeLength);
                // 判断管道梯度 连接主管
                result = ConnectMainPipe(hYPiping.Piping, newPipe);
            }

            return result;
        }

        /// <summary>
        /// 背接
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private bool ConnectBack(HYPiping<Pipe> hYPiping, FamilyInstance familyInstance)
        {
            // Hydrant families only. It chooses among the connectors facing plus or minus
            // HandOrientation. After that it follows the same riser or horizontal dispatch as
            // ConnectUp.
            bool result = false;

            if (!IsHydrantFamily(familyInstance))
            {
                ConnMSG = "选中族类型不能进行侧接操作";
                return result;
            }

            List<Connector> conHorizontal = null;
            List<Connector> conVertical = null;
            SplitConnectors(familyInstance, out conHorizontal, out conVertical);

            Connector conStart = GetFreeConnector(conHorizontal, hYPiping);

            // No message is written here, because GetFreeConnector has already set one for the
            // empty, single-connected and double-connected cases.
            if (conStart == null)
            {
                return result;
            }

            // 主管
            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            XYZ startBasisZ = conStart.CoordinateSystem.BasisZ;

            //判断连接件是垂直或者平行,否则返回失败
            if (!IsParallelOrVertical(mainLine.LineVector, startBasisZ))
            {
                ConnMSG = "族连接件方向与选择的管道方向不平行或者垂直";
                return result;
            }

            if (WelviVio.Revit.BradaDor.isRiserPipe(_mainPipe))
            {
                result = ConnectRiserSide(conStart, hYPiping);
            }
            else
            {
                result = ConnectHorizontalMain(conStart, hYPiping);
            }

            return result;
        }

        /// <summary>
        /// 得到没有连接口的水平连接件
        /// </summary>
        /// <param name="list"></param>
        /// <param name="hYPiping"></param>
        /// <returns></returns>
        private Connector GetFreeConnector(List<Connector> list, HYPiping<Pipe> hYPiping)
        {
            // Handles lists of one or two connectors only. A list of three or more falls through
            // every branch and returns null with no message. With two free connectors, it measures
            // each one's distance to its projection on the main pipe and keeps the closer one; for
            // example, distances of 0.8 and 1.2 select the first. On a tie it picks the last.
            Connector result = null;
            if (list == null || list.Count < 1)
            {
                ConnMSG =  "未找到族类型的水平入水口连接件";
                return result;
            }
            else if (list.Count == 1)
            {
                if (list.First().IsConnected)
                {
                    ConnMSG =  "连接件没有剩余连接口";
                    return result;
                }
                result = list.First();
            }
            else if (list.Count == 2)
            {
                Connector first = list.First();
                Connector last = list.Last();

                if (first.IsConnected && !last.IsConnected)
                {
                    result = last;
                }
                else if (last.IsConnected && !first.IsConnected)
                {
                    result = first;
                }
                else if (first.IsConnected && last.IsConnected)
                {
                    ConnMSG =  "族类型的水平入水口连接口已有连接";
                    return result;
                }
                else
                {
                    double fdis = hYPiping.GetProject(first.Origin, true).DistanceTo(first.Origin);
                    double ldis = hYPiping.GetProject(last.Origin, true).DistanceTo(last.Origin);
                    result = fdis < ldis ? first : last;
                }
            }

            return result;
        }

        /// <summary>
        /// 得到没有连接口的连接件
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <returns></returns>
        private Connector GetUnconnectedConnector(HYPiping<Pipe> hYPiping)
        {
            // Prefers the start end. If the start is connected, it returns the end without
            // checking whether the end is free, so a pipe joined at both ends yields its end
            // connector.
            if (!hYPiping.StartConnector.Connector.IsConnected)
            {
                return hYPiping.StartConnector.Connector;
            }
            return hYPiping.EndConnector.Connector;
        }

        /// <summary>
        /// 直管的回管长度
        /// </summary>
        /// <returns></returns>
        private double GetBackConnLength()
        {
            // The threshold is 1.5 × the main pipe's diameter plus a fixed allowance. For example,
            // a diameter of 0.5 gives 0.75 + 0.10662729658792651 ≈ 0.857. ConnectHorizontalBack
            // passes this value to GetVerticalConnectType as the offset limit.
            double length = _mainPiping.GetDiameter();

            return length * 1.5 + 0.10662729658792651;
        }

        /// <summary>
        /// 判断管道梯度方向连接
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="newPipe"></param>
        /// <returns></returns>
        private bool ConnectByConnectorDirection(HYPiping<Pipe> hYPiping, Connector newPipe)
        {
            // Here newPipe is a connector, not a pipe. The method projects the connector origin
            // onto the main line and first rejects the case where the connector points straight
            // away from that projection. It then builds a pipe from a point 0.21325459317585302
            // out along the connector back to the connector origin, connects it to the connector,
            // and hands it to ConnectWithTransition.
            bool result = false;

            // 构件连接件得法向量
            XYZ connBasisZ = newPipe.CoordinateSystem.BasisZ.Normalize();

            // 主管

            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            mainLine.MakeUnBound();
            XYZ pPoint = mainLine.GetProject(newPipe.Origin);
            
            if (connBasisZ.IsAlmostEqualTo((newPipe.Origin-pPoint).Normalize()))
            {
                ConnMSG =  "连接管道方向和连接件的方向一致";
                return result;
            }
            XYZ p3 = GetExtendPoint(newPipe, 0.21325459317585302);
            XYZ q = (pPoint - p3).Normalize();
            Pipe newPipe2 = null;
            // This is the angle in degrees between the connector direction and the direction from
            // p3 to the main projection. For example, a connector facing the main from 2.0 away
            // puts p3 about 0.213 closer, q points the same way, and the angle is 0, so the method
            // proceeds. Angles of 90 or more are rejected.
            double angle = connBasisZ.AngleTo(q) / Math.PI * 180;
            if (angle < 90)
            {
                newPipe2 = BradaDor.NewPipe(hYPiping.Piping, p3, newPipe.Origin);
                newPipe2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                _document.Regenerate();
            }
            else
            {
                ConnMSG =  "连接管道方向和连接件的方向一致";
                return result;
            }
            //将连接件连到newPipe2
            ConnectConnectorToPipe(newPipe, newPipe2);
            _document.Regenerate();
            // This test reads whatever message the instance already holds, so text left by an
            // earlier step also stops the method here. ConnectConnectorToPipe itself never writes
            // ConnMSG.
            if (ConnMSG != "")
            {
                result = false;
                return result;
            }
            result = ConnectWithTransition(hYPiping.Piping, newPipe2);
            return result;
        }

        /// <summary>
        /// 侧接，父族的连接件为侧边，需要进行第二次的修正，定位管
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="hYPiping"></param>
        /// <returns></returns>
        private bool ConnectRiserSide(Connector connector, HYPiping<Pipe> hYPiping)
        {
            // pp1 is the foot of the connector origin on the main line. pp2 is the foot of pp1 on
            // the connector's own axis. The route runs from the connector along its axis to pp2,
            // then across from pp2 to pp1 on the main.
            bool result = false;
            // 构件连接件得法向量
            XYZ connBasisZ = connector.CoordinateSystem.BasisZ.Normalize();
            // 主管
            ObmeMex mainLine1 = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            ObmeMex mainLine2 = new ObmeMex(connector.Origin, connector.Origin.Add(connector.CoordinateSystem.BasisZ));
            mainLine1.MakeUnBound();
            mainLine2.MakeUnBound();
            // pp1 连接件在主管上的投影点，pp2 pp1在连接件方向直线上的投影点
            XYZ pp1 = mainLine1.GetProject(connector.Origin);
            XYZ pp2 = mainLine2.GetProject(pp1);
            
            XYZ normalBase = pp2.Subtract(connector.Origin).Normalize();// 连接器至投影点方向
            double flength = pp2.DistanceTo(connector.Origin);  // 连接器 到 PP2距离
            double pp21 = pp1.DistanceTo(pp2);
            Pipe newPipe = null;
            Pipe pipe = null;
            // If pp2 lies opposite to the connector's direction, the main is behind the outlet and
            // a stub would have to run backwards into the instance, so the method stops.
            if (normalBase.IsAlmostEqualTo(connBasisZ * -1, 0.0001))
            {
                ConnMSG = "连接管道方向和连接件的方向一致";
                return result;
            }
            // A stub is created only when pp2 is farther than 0.21325459317585302 from the
            // connector. Otherwise newPipe stays null and the method ends with the direction
            // message below.
            if (flength > 0.21325459317585302)
            {
                newPipe = BradaDor.NewPipe(hYPiping.Piping, pp2, connector.Origin);
                newPipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                _document.Regenerate();
            }
            // The cross leg is skipped when pp1 and pp2 are within 0.006561679790026247 of each
            // other. For example, when the connector's axis passes through the riser's axis, pp21
            // is about 0 and the stub meets the riser directly.
            if (pp21 > 0.006561679790026247)
            {
                pipe = BradaDor.NewPipe(hYPiping.Piping, pp2, pp1);
                pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                _document.Regenerate();
            }
            if (newPipe == null)
            {
                ConnMSG = "连接管道方向和连接件的方向一致";
            }
            else
            {
                // Joins in order: the instance connector to the stub, then the stub to the cross
                // leg, then the cross leg to the main. Each ConnectPipes call runs only if the
                // previous join succeeded.
                ConnectConnectorToPipe(connector, newPipe);
                _document.Regenerate();
                if (pipe == null)
                {
                    result = ConnectPipes(hYPiping.Piping, newPipe);
                }
                else
                {
                    result = ConnectPipes(newPipe,pipe);
                    if (result) 
                    {
                        result = ConnectPipes(hYPiping.Piping, pipe);
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="connPiping"></param>
        /// <param name="connType"></param>
        /// <returns></returns>
        private bool ConnectByType(HYPiping<Pipe> hYPiping, HYPiping<Pipe> connPiping, hydrantConneble connType)
        {
            // Maps a classification to an action. Five classes, plus any value without a case,
            // only set a message or nothing and return false. 偏移水平直接 and 垂直直接 share
            // ConnectOffsetHorizontal. 偏移水平回接 joins the two pipes directly through ConnectPipes.
            bool result = false;

            switch (connType)
            {
                case hydrantConneble.none:
                    ConnMSG =   "根据连接件位置和管道偏移量无法判断连接类型,直管段偏移量过大";
                    break;
                case hydrantConneble.单侧偏离直管:
                   ConnMSG =  "根据连接件位置和管道偏移量无法判断连接类型,直管段偏移量过大";
                    break;
                case hydrantConneble.交错:
                    ConnMSG =  "连接件与管道交错,不能连接";
                    break;
                case hydrantConneble.偏移水平直接:
                case hydrantConneble.垂直直接:
                    result = ConnectOffsetHorizontal(hYPiping, connPiping);
                    break;
                case hydrantConneble.偏移水平回接:
                    result = ConnectPipes(hYPiping.Piping, connPiping.Piping);
                    break;
                case hydrantConneble.偏移竖直:
                case hydrantConneble.偏移不足:
                    ConnMSG =  "连接件与管道偏移方向平行或垂直";
                    break;
                case hydrantConneble.垂直直管:
                    result = ConnectVerticalStraight(hYPiping, connPiping);
                    break;
                case hydrantConneble.有贴合:
                    result = ConnectFitted(hYPiping, connPiping);
                    break;
                case hydrantConneble.垂直回接:
                    ConnMSG =  "垂直无法回接,请上下调整建筑管网";
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// 偏移水平直接
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="connPiping"></param>
        /// <returns></returns>
        private bool ConnectOffsetHorizontal(HYPiping<Pipe> hYPiping, HYPiping<Pipe> connPiping)
        {
            // Takes connPiping's free end (the end connector if the start is connected) and runs a
            // fixed-diameter pipe from that point to its projection on the main line. It then
            // joins that pipe to connPiping and, if that works, the main to that pipe.
            bool result = false;
            // 连接件的连接口
            Connector connerctConn = connPiping.StartConnector.Connector.IsConnected ? connPiping.EndConnector.Connector : connPiping.StartConnector.Connector;
            // 主管
            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            mainLine.MakeUnBound();

            XYZ newPoint = mainLine.GetProject(connerctConn.Origin);
            Pipe newPipe = BradaDor.NewPipe(hYPiping.Piping, connerctConn.Origin, newPoint);
            newPipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
            _document.Regenerate();
            result = ConnectPipes(newPipe, connPiping.Piping);
            if (result)
            {
                result = ConnectPipes(hYPiping.Piping, newPipe);
            }

            return result;
        }

        /// <summary>
        /// 有贴合
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="connPiping"></param>
        /// <returns></returns>
        private bool ConnectFitted(HYPiping<Pipe> hYPiping, HYPiping<Pipe> connPiping)
        {
            // Projects the free end onto the main line, then projects that point back onto
            // connPiping's own line, and bridges the two projected points. The bridge therefore
            // starts on connPiping's line rather than at its free end.
            bool result = false;
            // 连接件的连接口
            Connector connerctConn = connPiping.StartConnector.Connector.IsConnected ? connPiping.EndConnector.Connector : connPiping.StartConnector.Connector;
            // 主管
            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            mainLine.MakeUnBound();
            // 连接件全局点向主管做投影得到投影点坐标
            XYZ mainProjecPoint = mainLine.GetProject(connerctConn.Origin);
            ObmeMex temp = new ObmeMex(connPiping.StartConnector.Origin, connPiping.EndConnector.Origin);
            temp.MakeUnBound();
            // 连接件管线向主管顶点所在直接做投影
            XYZ connerctProjecPoint = temp.GetProject(mainProjecPoint);

            Pipe newPipe = BradaDor.NewPipe(hYPiping.Piping, connerctProjecPoint, mainProjecPoint);
            newPipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
            _document.Regenerate();
            result = ConnectPipes(newPipe, connPiping.Piping);
            if (result)
            {
                result = ConnectPipes(hYPiping.Piping, newPipe);
            }
            return result;
        }

        /// <summary>
        /// 垂直直管
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="connPiping"></param>
        /// <returns></returns>
        private bool ConnectVerticalStraight(HYPiping<Pipe> hYPiping, HYPiping<Pipe> connPiping)
        {
            // Builds an L-shaped route: one leg from the free end to a corner point with the end's
            // X and Y and the projection's Z, and a second leg from the projection on the main to
            // that corner. For example, a free end at (1,2,3) with projection (1,5,0) gives a
            // corner at (1,2,0), a vertical leg of 3 and a horizontal leg of 3.
            bool result = false;

            // 连接件的连接口
            Connector connerctConn = connPiping.StartConnector.Connector.IsConnected ? connPiping.EndConnector.Connector : connPiping.StartConnector.Connector;
            XYZ connerctPoint = connerctConn.Origin;
            ObmeMex temp = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            temp.MakeUnBound();

            XYZ pipeProjectPoint = temp.GetProject(connerctConn.Origin);

            XYZ point = new XYZ(connerctPoint.X, connerctPoint.Y, pipeProjectPoint.Z);


            Pipe newPipe = BradaDor.NewPipe(hYPiping.Piping, connerctConn.Origin, point);
            Pipe newPipe2 = BradaDor.NewPipe(hYPiping.Piping, pipeProjectPoint, point);
            newPipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
            newPipe2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);


            _document.Regenerate();

            // The joins run from the branch side toward the main: connPiping to the first leg, the
            // first leg to the second, and the second leg to the main. The chain stops at the
            // first failure.
            result = ConnectPipes(newPipe, connPiping.Piping);
            if (result)
            {
                result = ConnectPipes(newPipe, newPipe2);
                if (result)
                {
                    result = ConnectPipes(hYPiping.Piping, newPipe2);
                }

            }

            return result;
        }

        /// <summary>
        /// 水平主管连接
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="hYPiping"></param>
        /// <returns></returns>
        private bool ConnectHorizontalMain(Connector connector, HYPiping<Pipe> hYPiping)
        {
            // The main counts as level only when its end heights differ by 0.0001 or less, which
            // is stricter than IsHorizontalPipe's 0.001. The connector must lie along or across
            // the pipe direction. It then gets a straight stub of ExtendPipeLength, which
            // ConnectMainPipe routes to the main.
            bool result = false;

            //不可以判断管道是否是竖直的，不同的有些主管不一定是竖直的，是只可以判断背接的连接件方向是否和管道方向一致
            // 管道是否水平
            double z1 = hYPiping.StartConnector.Origin.Z;
            double z2 = hYPiping.EndConnector.Origin.Z;

            if (Math.Abs(z1 - z2) > 0.0001)
            {
                ConnMSG = "管道不是水平的,无法连接";
                return result;
            }

            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            mainLine.MakeUnBound();

            // 管道的方向
            XYZ upLine1 = hYPiping.StartConnector.Origin.Subtract(hYPiping.EndConnector.Origin).Normalize();

            // 连接件的方向
            XYZ upLine2 = connector.CoordinateSystem.BasisZ;

            if (!IsParallelOrVertical(upLine1, upLine2))
            {
                ConnMSG = "连接件与管道交错,不能连接";
                return result;
            }
            Pipe newPipe = CreateStraightPipe(connector, ExtendPipeLength);
            result = ConnectMainPipe(hYPiping.Piping, newPipe);
            return result;
        }

        /// <summary>
        /// 判断是否管道梯度连接
        /// </summary>
        /// <param name="m1"></param>
        /// <param name="newPipe"></param>
        /// <param name="connectMain"></param>
        /// <returns></returns>
        private bool ConnectRiserMain(Pipe m1, Pipe newPipe,bool connectMain)
        {
            // m1 supplies only the geometry. The joins go to _mainPiping.Piping, which is the same
            // pipe as m1 for every call made in this class. nProjectPoint is the foot, on the
            // stub's own line, of the point where the stub's free end projects onto the main.
            bool result = false;

            HYPiping<Pipe> mPipe = new HYPiping<Pipe>(m1);
            HYPiping<Pipe> nPipe = new HYPiping<Pipe>(newPipe);
            Connector nConn = GetUnconnectedConnector(nPipe);
            // 连接件在主管的投影点
            XYZ mProjectPoint = mPipe.GetProject(nConn.Origin, true);

            // 连接件在自己的投影点
            XYZ nProjectPoint = nPipe.GetProject(mProjectPoint, true);

            XYZ nBasisZ = nConn.CoordinateSystem.BasisZ;

            //判断是否和管道梯度平行
            XYZ baseZ = nProjectPoint.Subtract(nConn.Origin).Normalize();

            double nl = nProjectPoint.DistanceTo(nConn.Origin);
            double pl = mProjectPoint.DistanceTo(nProjectPoint);

            Pipe pipe = null;
            Pipe newPipe2 = newPipe;
            // If the foot on the stub's line lies behind the free end, opposite to the connector's
            // outward direction, the stub already overshoots the main, so the method stops.
            // connectMain only selects the message.
            if (baseZ.IsAlmostEqualTo(nBasisZ * -1, 0.0001))
            {
                if(connectMain == false)
                    ConnMSG = "连接管道方向和连接件的方向一致";
                else
                    ConnMSG = "连接管和子构件连接器重合";
                return result;
            }
            // A cross leg from the stub's line to the main is added only when the gap exceeds
            // 0.006561679790026247. Otherwise the stub is joined to the main directly.
            if (pl > 0.006561679790026247)
            {
                pipe = BradaDor.NewPipe(_mainPiping.Piping, nProjectPoint, mProjectPoint);
                pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                _document.Regenerate();
            }

            if (newPipe2 == null)
            {
                if (connectMain == false)
                    ConnMSG = "连接管道方向和连接件的方向一致";
                else
                    ConnMSG = "连接管和子构件连接器重合";
            }
            else if (pipe == null)
            {
                result = ConnectPipes(_mainPiping.Piping, newPipe2);
            }
            else
            {
                result = ConnectPipes(newPipe2, pipe);
                if (result)
                {
                    result = ConnectPipes(_mainPiping.Piping, pipe);
                }
            }
            return result;
        }

        /// <summary>
        /// 判断是否管道梯度连接
        /// </summary>
        /// <param name="m1"></param>
        /// <param name="newPipe"></param>
        /// <returns></returns>
        private bool ConnectMainPipe(Pipe m1, Pipe newPipe)
        {
            // Handles two layouts and returns false with no message for any other. newProjPoint is
            // the stub's free end moved to the height of its projection on the main. cl is that
            // vertical drop and nl the remaining horizontal gap. For example, a free end at Z 3.0
            // and a projection at Z 1.0 give cl = 2.0.
            bool result = false;

            HYPiping<Pipe> mPipe = new HYPiping<Pipe>(m1);
            HYPiping<Pipe> nPipe = new HYPiping<Pipe>(newPipe);
            // 构件连接件
            Connector nConn = GetUnconnectedConnector(nPipe);

            // 连接件在主管的投影点
            XYZ mProjectPoint = mPipe.GetProject(nConn.Origin, true);

            // 连接件向上延伸并在主管的投影点
            XYZ newProjPoint = new XYZ(nConn.Origin.X, nConn.Origin.Y, mProjectPoint.Z);

            // 管道连接靠近主管的投影点
            double nl = newProjPoint.DistanceTo(mProjectPoint);

            // 连接件到管道上投影的长度与连接件当前的 比较
            double cl = newProjPoint.DistanceTo(nConn.Origin);

            // 连接件正常连接的管道
            Pipe pipe1 = null;

            // 水平调正管
            Pipe pipe2 = null;

            // 主管的方向
            XYZ mP = newProjPoint.Subtract(mProjectPoint).Normalize();

            // 连接件的方向
            XYZ nP = nConn.CoordinateSystem.BasisZ;

            // 平行主管
            if (mPipe.IsParallel(newPipe) && !mPipe.IsPipingOnLine(newPipe))
            {
                if (cl > 0.006561679790026247)
                {
                    pipe1 = BradaDor.NewPipe(m1, nConn.Origin, newProjPoint);
                    pipe1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                    _document.Regenerate();
                }
                // 2 调整管获得
                pipe2 = BradaDor.NewPipe(m1, mProjectPoint, newProjPoint);
                pipe2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                _document.Regenerate();
                // 连接主管 ，3 调直管
                if (pipe1 == null)
                {
                    result = ConnectPipes(newPipe, pipe2);
                    if (result)
                    {
                        result = ConnectPipes(m1, pipe2);
                    }
                }
                else
                {
                    result = ConnectPipes(newPipe, pipe1);
                    if (result)
                    {
                        result = ConnectPipes(pipe2, pipe1);
                        if (result)
                        {
                            result = ConnectPipes(m1, pipe2);
                        }
                    }
                }

            }
            // 垂直直管
            else if (mPipe.IsVertical(newPipe) && mP.IsAlmostEqualTo(nP * -1, 0.0001))
            {
                if (cl > 0.006561679790026247)
                {
                    pipe1 = BradaDor.NewPipe(m1, nConn.Origin, newProjPoint);
                    pipe1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                    _document.Regenerate();

                    if (nl > 0.006561679790026247)
                    {
                        pipe2 = BradaDor.NewPipe(m1, mProjectPoint, newProjPoint);
                        pipe2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                        _document.Regenerate();
                    }
                }
                //3连接主管
                if (pipe1 == null && pipe2 == null)
                {
                    result = ConnectPipes(m1, newPipe);
                }
                else if (pipe2 == null)
                {
                    result = ConnectPipes(newPipe, pipe1);
                    if (result)
                    {
                        result = ConnectPipes(m1, pipe1);
                    }
                }
                else
                {
                    result = ConnectPipes(newPipe, pipe1);
                    if (result)
                    {
                        result = ConnectPipes(pipe2, pipe1);
                        if (result)
                        {
                            result = ConnectPipes(m1, pipe2);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 水平管回接
        /// </summary>
        /// <param name="hYPiping"></param>
        /// <param name="connector"></param>
        /// <returns></returns>
        private bool ConnectHorizontalBack(HYPiping<Pipe> hYPiping, Connector connector)
        {
            // Requires a level main and a connector along or across it. It then builds a return
            // pipe from the connector, classifies that pipe's free end with GetVerticalConnectType
            // using GetBackConnLength as the offset limit, and lets ConnectByType carry out the
            // matching route.
            bool result = false;

            if (Math.Abs(hYPiping.StartConnector.Origin.Z - hYPiping.EndConnector.Origin.Z) > 0.0001)
            {
                ConnMSG = "管道不是水平的,无法连接";
                return result;
            }

            ObmeMex mainLine = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
            mainLine.MakeUnBound();

            // 管道的方向
            XYZ pipeDirection = hYPiping.StartConnector.Origin.Subtract(hYPiping.EndConnector.Origin).Normalize();

            // 连接件的方向
            XYZ connDirection = connector.CoordinateSystem.BasisZ;

            if (!IsParallelOrVertical(pipeDirection, connDirection))
            {
                ConnMSG = "连接件与管道交错,不能连接";
                return result;
            }

            Pipe backPipe = CreateBackPipe(connector, hYPiping);
            if (backPipe == null)
            {
                result = false;
                ConnMSG = "无法生成回接管道";
            }
            else
            {
                HYPiping<Pipe> backPiping = new HYPiping<Pipe>(backPipe);
                Connector backConn = GetUnconnectedConnector(backPiping);
                hydrantConneble connType = GetVerticalConnectType(GetBackConnLength(), hYPiping.Piping, backConn);
                result = ConnectByType(hYPiping, backPiping, connType);
            }
            return result;
        }

        /// <summary>
        /// 通过过渡管连接主管和支管
        /// </summary>
        /// <param name="mainPipe"></param>
        /// <param name="branchPipe"></param>
        /// <returns></returns>
        private bool ConnectWithTransition(Pipe mainPipe, Pipe branchPipe)
        {
            // Projects the branch's free end onto the main line (mainPoint), then projects that
            // point back onto the branch line (branchPoint). The branch must face branchPoint and
            // be at least 0.3198818897637795 from it. If the two projected points coincide, the
            // pipes are joined directly; otherwise a transition pipe bridges them.
            bool result = true;

            HYPiping<Pipe> branchPiping = new HYPiping<Pipe>(branchPipe);
            Connector branchStart = branchPiping.StartConnector.Connector;
            Connector branchEnd = branchPiping.EndConnector.Connector;
            ObmeMex branchLine = new ObmeMex(branchStart.Origin, branchEnd.Origin);
            Connector freeConn = branchStart.IsConnected ? branchEnd : branchStart;

            HYPiping<Pipe> mainPiping = new HYPiping<Pipe>(mainPipe);
            Connector mainStart = mainPiping.StartConnector.Connector;
            Connector mainEnd = mainPiping.EndConnector.Connector;
            ObmeMex mainLine = new ObmeMex(mainStart.Origin, mainEnd.Origin);
            mainLine.MakeUnBound();

            // 支管连接口在主管上的投影点
            XYZ mainPoint = mainLine.GetProject(freeConn.Origin);
            branchLine.MakeUnBound();
            // 主管投影点在支管直线上的投影点
            XYZ branchPoint = branchLine.GetProject(mainPoint);

            SoldeDex pipeConnect = new SoldeDex();
            IList<Pipe> pipes = null;
            // Exceptions from creating fittings are caught and reported as "连接失败,请调整管道". The early
            // returns inside the try keep their own "连接空间不足" message.
            try
            {
                if (!branchPoint.Subtract(freeConn.Origin).Normalize().IsAlmostEqualTo(freeConn.CoordinateSystem.BasisZ, 0.0001))
                {
                    ConnMSG = "连接空间不足,无法连接";
                    return false;
                }
                if (branchPoint.DistanceTo(freeConn.Origin) < 0.3198818897637795)
                {
                    ConnMSG = "连接空间不足,无法连接";
                    return false;
                }
                if (branchPoint.IsAlmostEqualTo(mainPoint))
                {
                    pipes = new List<Pipe>();
                    pipes.Add(mainPipe);
                    pipes.Add(branchPipe);
                    pipeConnect.NewSomeConnect(pipes);
                }
                else
                {
                    // The transition pipe needs room for its fittings. For example, a main
                    // diameter of 0.5 requires branchPoint and mainPoint to be at least
                    // 0.21325459317585302 + 0.5 ≈ 0.713 apart.
                    if (branchPoint.DistanceTo(mainPoint) < 0.21325459317585302 + mainPiping.GetDiameter())
                    {
                        ConnMSG = "连接空间不足,无法连接";
                        return false;
                    }
                    Pipe transitionPipe = BradaDor.NewPipe(mainPipe, mainPoint, branchPoint);
                    transitionPipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                    _document.Regenerate();

                    pipes = new List<Pipe>();
                    pipes.Add(transitionPipe);
                    pipes.Add(branchPipe);
                    pipeConnect.NewSomeConnect(pipes);

                    pipes = new List<Pipe>();
                    pipes.Add(mainPipe);
                    pipes.Add(transitionPipe);
                    pipeConnect.NewSomeConnect(pipes);
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                ConnMSG = "连接失败,请调整管道";
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 将连接件连到管道上位置重合的端口
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="pipe"></param>
        private void ConnectConnectorToPipe(Connector connector, Pipe pipe)
        {
            // Connects whichever pipe end lies within 0.0001 of the connector; a zero-length pipe
            // would try both ends. If neither end matches, nothing is connected and no message is
            // written.
            HYPiping<Pipe> piping = new HYPiping<Pipe>(pipe);
            Connector startConn = piping.StartConnector.Connector;
            Connector endConn = piping.EndConnector.Connector;

            if (endConn.Origin.IsAlmostEqualTo(connector.Origin, 0.0001))
            {
                endConn.ConnectTo(connector);
            }
            if (startConn.Origin.IsAlmostEqualTo(connector.Origin, 0.0001))
            {
                startConn.ConnectTo(connector);
            }
        }

        /// <summary>
        /// 将构件连接件连到管道上位置重合的端口
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="pipe"></param>
        private void ConnectInstanceToPipe(FamilyInstance familyInstance, Pipe pipe)
        {
            // Stops after the first coincident pair, using IsAlmostEqualTo's default tolerance:
            // the inner break ends the connector loop and the following return ends the method.
            ConnectHelper helper = new ConnectHelper();
            IList<Connector> pipeConnectors = helper.GetPipeConnectorEnd(pipe);
            IList<Connector> instanceConnectors = helper.GetHYElementConnector(familyInstance, Domain.DomainPiping);
            bool connected = false;

            foreach (Connector pipeConn in pipeConnectors)
            {
                foreach (Connector instanceConn in instanceConnectors)
                {
                    if (pipeConn.Origin.IsAlmostEqualTo(instanceConn.Origin))
                    {
                        pipeConn.ConnectTo(instanceConn);
                        connected = true;
                        break;
                    }
                }
                if (connected)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 消火栓构件调整
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private FamilyInstance AdjustHydrant(FamilyInstance familyInstance)
        {
            // HasConnected treats an empty list as connected. The instance is therefore mirrored
            // toward a wall only when both connector groups are non-empty and all their connectors
            // are free.
            List<Connector> conHorizontal = new List<Connector>();
            List<Connector> conVertical = new List<Connector>();

            SplitConnectors(familyInstance, out conHorizontal, out conVertical);

            if (HasConnected(conHorizontal) || HasConnected(conVertical))
            {
                return familyInstance;
            }

            familyInstance = MirrorToWall(familyInstance);
            return familyInstance;
        }

        /// <summary>
        /// 回接得到管道
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="mPipe"></param>
        /// <returns></returns>
        private Pipe CreateBackPipe(Connector connector, HYPiping<Pipe> mPipe)
        {
            // newProjecPoint is the main projection moved to the connector's height. cl is the
            // horizontal distance from the connector to the main, and ml is the vertical offset
            // between them. t is the required clearance; for example, a main diameter of 0.5 gives
            // (0.5 + 0.21325459317585302) × 1.5 ≈ 1.070.
            Pipe pipe = null;
            // 连接件方向
            XYZ location = connector.Origin;
            XYZ connBasisZ = connector.CoordinateSystem.BasisZ;

            ObmeMex mLine = new ObmeMex(mPipe.StartConnector.Origin, mPipe.EndConnector.Origin);
            mLine.MakeUnBound();

            XYZ mProjectPoint = mLine.GetProject(location);
            XYZ newProjecPoint = new XYZ(mProjectPoint.X, mProjectPoint.Y, location.Z);

            // 连接件在主管的 距离
            double cl = location.DistanceTo(newProjecPoint);

            // 连接点在主管的投影点到主管距离
            double ml = mProjectPoint.DistanceTo(newProjecPoint);

            // 连接件最大接管直径*1.5 + 主管直径
            double t = (mPipe.GetDiameter() + 0.21325459317585302) * 1.5;

            // 主管平行于线段
            if (ml < 0.006561679790026247)
            {
                // 连接件的方向和主管方向平行
                if (connBasisZ.IsParallelTo(mLine.LineVector))
                {
                    // 垂直距离大于最大距离
                    if (cl >= t)
                    {
                        XYZ direction = newProjecPoint.Subtract(location).Normalize();
                        pipe = CreateReturnPipeByDirection(connector, 0.3198818897637795, direction);
                    }
                }
                // 方向是垂直主管的
                else if (connBasisZ.IsPerpendicularTo(mLine.LineVector) && cl >= t)
                {
                    pipe = CreateStraightPipe(connector, 0.21325459317585302);
                }
            }

            else if (cl < t)
            {
                pipe = null;
            }
            else if (cl >= t)
            {
                // The two points differ only in Z, so this direction is straight up or down, and
                // the return pipe's second leg heads toward the main's level.
                XYZ connectPointToProject = mProjectPoint.Subtract(newProjecPoint).Normalize();

                // 获得回接管道
                pipe = CreateReturnPipeByDirection(connector, 0.3198818897637795, connectPointToProject);
            }

            return pipe;
        }

        /// <summary>
        /// 直管
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="extendLength"></param>
        /// <returns></returns>
        private Pipe CreateStraightPipe(Connector connector, double extendLength)
        {
            // Creates a pipe from the connector origin outward along its direction by extendLength
            // and forces the fixed diameter. Regenerate updates the new pipe's connectors before
            // the end nearer the origin is joined to the connector. A SubTransaction can only
            // start inside an open Transaction, and any exception makes the method return null.
            Pipe result = null;

            SubTransaction transaction = new SubTransaction(_document);
            try
            {
                transaction.Start();
                XYZ location = connector.Origin;

                XYZ endPoint = location.Add(connector.CoordinateSystem.BasisZ * extendLength);

                result = BradaDor.NewPipe(_mainPipe, location, endPoint);

                result.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                _document.Regenerate();

                new HYPiping<Pipe>(result).GetNearConnectorToPoint(location).ConnectTo(connector);
                _document.Regenerate();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                result = null;
                transaction?.RollBack();
            }
            return result;
        }

        /// <summary>
        /// 回接
        /// </summary>
        /// <param name="connector1"></param>
        /// <param name="connector2"></param>
        /// <param name="extendLength"></param>
        /// <returns></returns>
        private Pipe CreateReturnPipe(Connector connector1, Connector connector2, double extendLength)
        {
            // Builds two legs: first along connector1's direction for twice the fixed diameter
            // value, then from that end along connector2's direction for extendLength. After
            // joining them, the fitting-side connector that held the first leg is found, the first
            // leg is deleted, and that connector is joined to connector1. newPipe2 and
            // connector1's direction then go to MovePiping.
            Pipe result = null;

            SubTransaction transaction = new SubTransaction(_document);
            try
            {
                transaction.Start();
                XYZ location1 = connector1.Origin;

                // 构件连接件 在自己方向上增加一段距离
                XYZ endPoint1 = location1.Add(connector1.CoordinateSystem.BasisZ * 0.21325459317585302 * 2);
                Pipe newPipe1 = BradaDor.NewPipe(_mainPipe, location1, endPoint1);
                XYZ endPoint2 = endPoint1.Add(connector2.CoordinateSystem.BasisZ * extendLength);
                Pipe newPipe2 = BradaDor.NewPipe(_mainPipe, endPoint1, endPoint2);

                newPipe1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                newPipe2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);

                _document.Regenerate();

                // A failed join rolls back both new legs, so the method returns null and leaves
                // nothing behind.
                if (!ConnectPipes(newPipe1, newPipe2))
                {
                    transaction.RollBack();
                    return result;
                }
                _document.Regenerate();


                // This has to run before the delete, because once newPipe1 is gone there is no way
                // to reach the connector it was joined to.
                Connector newConn = GetLinkedConnector(newPipe1);
                _document.DeleteElement(newPipe1);
                //连接
                newConn.ConnectTo(connector1);
                _document.Regenerate();

                // 调整构件
                new HYRotateFamilyInstance().MovePiping(newPipe2, connector1.CoordinateSystem.BasisZ);
                result = newPipe2;
                transaction.Commit();
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                result = null;
                transaction?.RollBack();
            }
            return result;
        }

        /// <summary>
        /// 回接
        /// </summary>
        /// <param name="connector1"></param>
        /// <param name="extendLength"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private Pipe CreateReturnPipeByDirection(Connector connector1, double extendLength, XYZ direction)
        {
            // The same two-leg pattern as CreateReturnPipe, except that both legs have length
            // extendLength and the second follows the given direction. A direction that is not
            // perpendicular to the connector makes the method return null before any transaction
            // starts. For example, CreateBackPipe's 0.3198818897637795 gives two legs of that
            // length.
            Pipe result = null;
            if (!connector1.CoordinateSystem.BasisZ.IsPerpendicularTo(direction))
            {
                return result;
            }


            SubTransaction transaction = new SubTransaction(_document);
            try
            {
                transaction.Start();
                XYZ location1 = connector1.Origin;

                // 构件连接件 在自己方向上增加一段距离
                XYZ endPoint1 = location1.Add(connector1.CoordinateSystem.BasisZ * extendLength);
                Pipe newPipe1 = BradaDor.NewPipe(_mainPipe, location1, endPoint1);
                XYZ endPoint2 = endPoint1.Add(direction * extendLength);
                Pipe newPipe2 = BradaDor.NewPipe(_mainPipe, endPoint1, endPoint2);

                newPipe1.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);
                newPipe2.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(0.21325459317585302);

                _document.Regenerate();

                // 连接管道
                if (!ConnectPipes(newPipe1, newPipe2))
                {
                    transaction.RollBack();
                    return result;
                }
                _document.Regenerate();


                Connector newConn = GetLinkedConnector(newPipe1);
                _document.DeleteElement(newPipe1);
                //连接
                newConn.ConnectTo(connector1);
                _document.Regenerate();
                // 调整构件
                new HYRotateFamilyInstance().MovePiping(newPipe2, connector1.CoordinateSystem.BasisZ);
                result = newPipe2;
                transaction.Commit();
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                result = null;
                transaction?.RollBack();
            }
            return result;
        }

        /// <summary>
        /// 获得连接件
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private Connector GetLinkedConnector(Pipe pipe)
        {
            HYPiping<Pipe> temp = new HYPiping<Pipe>(pipe);
            // Takes the pipe's connected end, preferring the start, and returns the connector on
            // the element joined to it. This is how CreateReturnPipe and
            // CreateReturnPipeByDirection reach the fitting after joining two legs.
            return BradaDor.GetConnectConnector(temp.StartConnector.Connector.IsConnected ? temp.StartConnector.Connector : temp.EndConnector.Connector);
        }

        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        private bool ConnectPipes(Pipe p1, Pipe p2)
        {
            // Wraps the two pipes in a list for SoldeDex.NewSomeConnect. Only an exception sets
            // the "管路短" message; a plain false result leaves ConnMSG as it was.
            IList<Pipe> conn = new List<Pipe>();
            conn.Add(p1);
            conn.Add(p2);

            SoldeDex con = new SoldeDex();
            bool connResult = false;
            try
            {
                connResult = con.NewSomeConnect(conn);
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                connResult = false;
                ConnMSG = "管路短，连接失败，请调整";
            }

            return connResult;
        }

        /// <summary>
        /// 进入变化的族
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="pipes"></param>
        /// <returns></returns>
        private FamilyInstance AdjustInstance(FamilyInstance familyInstance, IList<Pipe> pipes)
        {
            // Leaves the instance alone if any of its three role connectors is already joined.
            // Otherwise it mirrors the instance toward a wall, reads the connectors again from the
            // possibly new element, and checks whether the main lies ahead of the hand connector.
            // If it does not, the instance is mirrored a second time, across its hand plane.
            Connector conStart = null;
            Connector conVertical = null;
            Connector conStruct = null;

            GetInstanceConnectors(familyInstance, out conStart, out conVertical, out conStruct);

            if ((conStart != null && conStart.IsConnected) || (conVertical != null && conVertical.IsConnected) || (conStruct != null && conStruct.IsConnected))
            {
                return familyInstance;
            }


            familyInstance = MirrorToWall(familyInstance);
            // MirrorToWall may return a new element, so the connector references from the earlier
            // call could belong to the old one, and they are fetched again.
            GetInstanceConnectors(familyInstance, out conStart, out conVertical, out conStruct);

            if (conStart == null)
            {
                return familyInstance;
            }

            Pipe mPipe = pipes[0];
            HYPiping<Pipe> m1Pipe = new HYPiping<Pipe>(mPipe);

            // 判断管道在连接器的位置，如果在连接器后面，直接返回
            if (IsRiserBehindOutlet(mPipe, familyInstance, conStart))
            {
                return familyInstance;
            }

            // 构件连接件连接方向
            XYZ conBasisZ = conStart.CoordinateSystem.BasisZ.Normalize();

            // 主管
            ObmeMex mainLine = new ObmeMex(m1Pipe.StartConnector.Origin, m1Pipe.EndConnector.Origin);
            mainLine.MakeUnBound();

            XYZ mProjectPoint = mainLine.GetProject(conStart.Origin);

            // 过构建连接件穿过投影点得到的直线（z）
            ObmeMex temp = new ObmeMex(conStart.Origin, conStart.Origin.Add(conBasisZ));
            temp.MakeUnBound();

            // 连接件穿过投影点得到的直线（z）上投影为主管
            XYZ proPoint = temp.GetProject(mProjectPoint).Subtract(conStart.Origin).Normalize();

            // proPoint is the unit direction from the connector to the main's foot on the
            // connector's axis. If it already equals the connector direction, the main is in
            // front. A zero result means the foot coincides with the connector origin. Either way
            // no mirror is needed.
            if (conBasisZ.IsAlmostEqualTo(proPoint, 0.0001))
            {
                return familyInstance;
            }

            if (proPoint.IsAlmostEqualTo(new XYZ(0, 0, 0), 0.0001))
            {
                return familyInstance;
            }


            // 主管变化后的投影点组成的点
            mProjectPoint = new XYZ(mProjectPoint.X, mProjectPoint.Y, conStart.Origin.Z);

            // 族构件连接件 向上延伸
            XYZ nBasisZ = GetExtendPoint(conStart, 0.5);

            // 族连接件 向上延伸到主管的方向
            XYZ newNormal = (mProjectPoint - nBasisZ).Normalize();
            //这里用cosA=a点乘b/|a|*|b|  a*b叉乘
            double angle = conBasisZ.AngleTo(newNormal) / Math.PI * 180;
            // 夹角大于90度 族镜像
            if (angle > 90)
            {
                Plane plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(familyInstance.HandOrientation, ((LocationPoint)familyInstance.Location).Point);
                List<ElementId> ids = new List<ElementId>();
                ids.Add(familyInstance.Id);
                ids = RevitVersionFuncs.MirrorElements(familyInstance.Document, ids, plane, BuiltInCategory.OST_MechanicalEquipment, false);
                if (ids != null && ids.Count > 0)
                {
                    familyInstance = _document.GetElement(ids.FirstOrDefault()) as FamilyInstance;
                }

            }
            return familyInstance;
        }

        /// <summary>
        /// 判断竖直管道在出水口之后(竖直管道不翻转)
        /// </summary>
        /// <param name="mPipe"></param>
        /// <param name="familyInstance"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        private bool IsRiserBehindOutlet(Pipe mPipe, FamilyInstance familyInstance, Connector conn)
        {
            // Applies only to risers. It projects the riser's start point onto the outlet
            // connector's axis and reports true when that foot lies inside the instance's bounding
            // box in the active view, with tolerance 0.0001.
            bool result = false;
            // 判断是否是立管
            if (!BradaDor.isRiserPipe(mPipe) || conn == null)
            {
                return result;
            }

            ObmeMex temp = new ObmeMex(conn.Origin, conn.Origin.Add(conn.CoordinateSystem.BasisZ));
            temp.MakeUnBound();

            HYPiping<Pipe> hYPipe = new HYPiping<Pipe>(mPipe);

            XYZ projectPoint = temp.GetProject(hYPipe.StartConnector.Origin);

            // 构件包围盒
            BoundingBoxXYZ bou = familyInstance.get_BoundingBox(familyInstance.Document.ActiveView);
            Transform transform = familyInstance.GetTransform();

            Outline otl = null;
            // The element box is already in model coordinates, so it is used as is.
            if (transform != null && transform.IsTranslation)
            {
                otl = new Outline(bou.Min, bou.Max);
            }
            else
            {
                otl = new Outline(bou.Min, bou.Max);
            }

            // 包围盒
            if (otl.Contains(projectPoint, 0.0001))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 判断有变化的族
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="pipes"></param>
        /// <returns></returns>
        private FamilyInstance AdjustFamilyInstance(FamilyInstance familyInstance, IList<Pipe> pipes)
        {
            // A "室内消火栓" instance goes through AdjustHydrant, which only mirrors toward a wall.
            // Every other family goes through AdjustInstance, which may also flip the instance
            // toward the main pipe.
            if (_isFireHydrant)
            {
                familyInstance = AdjustHydrant(familyInstance);
            }
            else
            {
                familyInstance = AdjustInstance(familyInstance, pipes);
            }
            return familyInstance;
        }

        /// <summary>
        /// 镜像对象
        /// </summary>
        /// <param name="familyInstance"></param>
        private FamilyInstance MirrorToWall(FamilyInstance familyInstance)
        {
            #region 获得墙面
            // Collects walls whose bounding boxes intersect the instance's active-view bounding
            // box, from the host document and from each linked document. It picks one with
            // GetMatchedWall and skips mirroring when the instance already sits on that wall.
            // Otherwise it mirrors the instance onto the wall face.
            Transform transform = familyInstance.GetTransform();

            FamilyInstance tempFa = familyInstance;

            Document doc = familyInstance.Document;

            BoundingBoxXYZ box = tempFa.get_BoundingBox(familyInstance.Document.ActiveView);
            Outline otl = null;
            if (transform != null && transform.IsTranslation)
            {
                otl = new Outline(box.Min, box.Max);
            }
            else
            {
                otl = new Outline(box.Min, box.Max);
            }

            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(otl);

            List<Element> walls = new FilteredElementCollector(familyInstance.Document).OfClass(typeof(Wall)).WherePasses(filter).ToElements().ToList();

            foreach (LinkedDocument linkedDocument in RevitUtility.GetLinkedDocuments(familyInstance.Document))
            {
                walls.AddRange(new FilteredElementCollector(linkedDocument.Document).OfClass(typeof(Wall)).WherePasses(filter).ToElements().ToList());
            }


            #endregion

            #region 找到与构件方向一直的墙面
            // Without an intersecting wall, or with several walls none of which faces the same
            // axis as the instance, the instance is returned unchanged.
            if (walls != null && walls.Count > 0)
            {
                //// 与构件方向相同的墙
                Wall wall = GetMatchedWall(walls, familyInstance);
                if (wall == null)
                {
                    return familyInstance;
                }
                Options options = new Options();
                options.DetailLevel = ViewDetailLevel.Fine;

                GeometryElement geometryElement = wall.get_Geometry(options);

                // 调整构件
                bool rotate = true;
                // 构件在墙面
                foreach (var geometryObject in geometryElement)
                {
                    if (geometryObject is Solid)
                    {
                        Solid solid = geometryObject as Solid;
                        foreach (var face in solid.Faces)
                        {
                            if (face is PlanarFace)
                            {
                                PlanarFace planarFace = face as PlanarFace;
                                // A location point within 0.001 of any planar face of the wall
                                // counts as sitting on the wall. This check only breaks out of the
                                // face loop of the current solid.
                                IntersectionResult intersectionResult = planarFace.Project(((LocationPoint)familyInstance.Location).Point);
                                if (intersectionResult != null)
                                {
                                    if (intersectionResult.Distance < Math.Abs(0.001))
                                    {
                                        rotate = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                //构件在墙的正背面
                if (IsOnWallFace(geometryElement, familyInstance))
                {
                    rotate = false;
                }

                if (rotate)
                {
                    // 构件连接件投影到墙表面上
                    XYZ connectPoint = null;
                    // Only the first geometry object is examined as a solid. If it is not a solid,
                    // no mirror happens.
                    Solid element = geometryElement.FirstOrDefault() as Solid;

                    if (element != null)
                    {
                        foreach (var face in element.Faces)
                        {
                            if (face is PlanarFace)
                            {
                                PlanarFace tem = (PlanarFace)face;

                                if (tem.FaceNormal().IsAlmostEqualTo(familyInstance.FacingOrientation))
                                {
                                    if (tem.Project(((LocationPoint)familyInstance.Location).Point) != null)
                                    {
                                        connectPoint = tem.Project(((LocationPoint)familyInstance.Location).Point).XYZPoint;
                                    }
                                }
                            }
                        }

                        // 镜像对象
                        if (connectPoint != null)
                        {
                            // Mirroring across a plane through the midpoint of the location and
                            // its projection on the face, with normal FacingOrientation, lands the
                            // location on the face. For example, a location 0.4 in front of the
                            // face gives a plane 0.2 out, and the mirror image sits on the face.
                            Plane mainPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(familyInstance.FacingOrientation, (connectPoint + ((LocationPoint)familyInstance.Location).Point) / 2); //以构件和连接管中点镜像
                            List<ElementId> ids = new List<ElementId>();
                            ids.Add(familyInstance.Id);
                            ids = RevitVersionFuncs.MirrorElements(familyInstance.Document, ids, mainPlane, BuiltInCategory.OST_MechanicalEquipment, false);
                            if (ids != null && ids.Count > 0)
                            {
                                familyInstance = doc.GetElement(ids.FirstOrDefault()) as FamilyInstance;
                            }
                        }


                    }
                }
            }
            #endregion

            return familyInstance;
        }

        /// <summary>
        /// 获取准确墙
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private Wall GetMatchedWall(List<Element> elements, FamilyInstance familyInstance)
        {
            // A single candidate is returned whatever its orientation. With several, the first
            // wall whose Orientation is parallel to FacingOrientation, with either sign, is
            // chosen, and the result is null if none qualifies.
            Wall result = null;

            if (elements.Count == 1)
            {
                result = elements.First() as Wall;
            }
            else if (elements.Count > 1)
            {
                // 构件朝向
                XYZ basisZ = familyInstance.FacingOrientation;

                foreach (var item in elements)
                {
                    Wall tempWall = item as Wall;
                    XYZ wbaseZ = tempWall.Orientation;

                    if (basisZ.IsAlmostEqualTo(wbaseZ, 0.0001) || basisZ.IsAlmostEqualTo(wbaseZ * -1, 0.0001))
                    {
                        result = tempWall;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 构件在墙的正背面
        /// </summary>
        /// <param name="geometryElement"></param>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        private bool IsOnWallFace(GeometryElement geometryElement, FamilyInstance familyInstance)
        {
            // Finds the wall's planar faces whose normals equal plus and minus FacingOrientation
            // and projects the location onto both. If the direction from the plus face to the
            // location equals the facing direction, or is zero, the result is false. Otherwise,
            // the same test against the minus face gives true. Without both faces the result is
            // false, and any exception gives true.
            bool result = false;
            // 构建朝向
            XYZ conBasisZ = familyInstance.FacingOrientation;  // 构件正方向

            // 选择墙的正反面
            PlanarFace face1 = null;
            PlanarFace face2 = null;
            foreach (var item in (geometryElement.FirstOrDefault() as Solid).Faces)
            {
                if (item is PlanarFace)
                {
                    XYZ normal1 = (item as PlanarFace).FaceNormal();

                    if (normal1.IsAlmostEqualTo(conBasisZ, 0.0001))
                    {
                        face1 = item as PlanarFace;
                    }

                    if (normal1.IsAlmostEqualTo(conBasisZ * -1, 0.0001))
                    {
                        face2 = item as PlanarFace;
                    }
                }
            }

            if (face1 == null || face2 == null)
            {
                return result;
            }

            //构建
            var loCationPonit = (familyInstance.Location as LocationPoint);

            if (loCationPonit == null)
            {
                return result;
            }

            try
            {
                XYZ location = loCationPonit.Point;

                XYZ srcPoint1 = (face1.Project(location)).XYZPoint;

                XYZ srcPoint2 = (face2.Project(location)).XYZPoint;

                // 反向
                XYZ firBasis = (location - srcPoint1).Normalize();

                // 正向
                XYZ secBasis = (location - srcPoint2).Normalize();

                // 朝向和构件的朝向一致
                if (firBasis.IsAlmostEqualTo(conBasisZ, 0.0001) || firBasis.IsAlmostEqualTo(new XYZ(0, 0, 0), 0.0001))
                {
                    result = false;
                }
                // 朝向和构件相反
                else if (secBasis.IsAlmostEqualTo(conBasisZ, 0.0001) || secBasis.IsAlmostEqualTo(new XYZ(0, 0, 0), 0.0001))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 回接获得一个分割点
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="extendLength"></param>
        /// <returns></returns>
        private XYZ GetExtendPoint(Connector connector, double extendLength)
        {
            // Returns null for a null connector. For example, an origin of (0,0,0) with direction
            // (1,0,0) and a length of 0.5 gives (0.5,0,0).
            XYZ location = null;
            if (connector != null)
            {
                Transform transform = connector.CoordinateSystem;
                // 构件连接件连接方向
                location = connector.Origin + extendLength * transform.BasisZ;
            }
            return location;
        }

        /// <summary>
        /// 根据与族类型所在的连接件水平或垂直将其区分开
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="conHorizontal"></param>
        /// <param name="conVertical"></param>
        private void SplitConnectors(FamilyInstance familyInstance, out List<Connector> conHorizontal, out List<Connector> conVertical)
        {
            // Only piping-domain connectors are sorted. Those facing plus or minus HandOrientation
            // go to the first list, and those facing exactly plus FacingOrientation go to the
            // second. Connectors pointing backward or in any other direction are dropped.
            conHorizontal = new List<Connector>();
            conVertical = new List<Connector>();

            // 水平方向
            XYZ handNormal = familyInstance.HandOrientation;

            // 垂直方向
            XYZ facingNormal = familyInstance.FacingOrientation;

            List<Connector> connectors = BradaDor.GetElementAllConnector(familyInstance);

            double filter = 0.0001;
            foreach (var item in connectors)
            {
                if (item.Domain == Domain.DomainPiping)
                {
                    XYZ basisZ = item.CoordinateSystem.BasisZ;

                    if (basisZ.IsAlmostEqualTo(handNormal, filter) || basisZ.IsAlmostEqualTo(handNormal * -1, filter))
                    {
                        conHorizontal.Add(item);
                    }
                    else if (basisZ.IsAlmostEqualTo(facingNormal, filter))
                    {
                        conVertical.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 构件连接件
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="conStart"></param>
        /// <param name="conVertical"></param>
        /// <param name="conStruct"></param>
        private void GetInstanceConnectors(FamilyInstance familyInstance, out Connector conStart, out Connector conVertical, out Connector conStruct)
        {
            // Assigns three roles by direction within 0.0001: plus or minus HandOrientation gives
            // conStart, straight down gives conVertical, and plus FacingOrientation gives
            // conStruct. A role that no connector matches stays null.
            conStart = null;
            conVertical = null;
            conStruct = null;

            XYZ handNormal = familyInstance.HandOrientation;
            XYZ knockOutDown = new XYZ(0, 0, -1);
            XYZ rotationAngle = familyInstance.FacingOrientation;
            List<Connector> connectors = BradaDor.GetElementAllConnector(familyInstance);

            double filter = 0.0001;

            foreach (var item in connectors)
            {
                if (item.Domain == Domain.DomainPiping)
                {
                    XYZ basisZ = item.CoordinateSystem.BasisZ;
                    // 垂直方向连接
                    if (basisZ.IsAlmostEqualTo(handNormal, filter) || basisZ.IsAlmostEqualTo(handNormal * -1, filter))
                    {
                        conStart = item;
                    }
                    else if (basisZ.IsAlmostEqualTo(knockOutDown, filter))
                    {
                        conVertical = item;
                    }
                    else if (basisZ.IsAlmostEqualTo(rotationAngle, filter))
                    {
                        conStruct = item;
                    }
                }
            }
        }

        /// <summary>
        /// 判断族中没有水平连接的（和立管连接）
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool HasConnected(IList<Connector> list)
        {
            // A null or empty list counts as connected, so callers treat having nothing to connect
            // the same as already being connected.
            bool result = false;

            if (list == null || list.Count < 1)
            {
                return true;
            }

            foreach (var item in list)
            {
                if (item.IsConnected)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 判断管道类型是否符合要求
        /// </summary>
        /// <returns></returns>
        private bool CheckPipeType()
        {
            // Asks UnifiedModified.GetSegmentFitting for fitting ids under codes 1, 2 and 4, in
            // that order. Each failure message names the fitting kind for its code, and only the
            // first missing kind is reported.
            IList<ElementId> elementIds = new List<ElementId>();
            // 可以连接类型的管件
            PipeType pipeType = _mainPipe.PipeType;

            elementIds = UnifiedModified.GetSegmentFitting(pipeType, 1);

            if (elementIds == null || elementIds.Count < 1)
            {
                ConnMSG = "管道类型缺少弯头管件";
                return false;
            }

            elementIds = UnifiedModified.GetSegmentFitting(pipeType, 2);

            if (elementIds == null || elementIds.Count < 1)
            {
                ConnMSG = "管道类型缺少三通管件";
                return false;
            }

            elementIds = UnifiedModified.GetSegmentFitting(pipeType, 4);

            if (elementIds == null || elementIds.Count < 1)
            {
                ConnMSG = "管道类型缺少活接管件";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断连接件的是否可以连接
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="connector"></param>
        /// <param name="offesetValue"></param>
        /// <returns></returns>
        private hydrantConneble GetConnectType(Pipe pipe, Connector connector, double offesetValue)
        {
            // Classifies a connector against a main pipe. l1 is the horizontal distance from the
            // connector to the main's projection moved to the connector's height, and l2 is the
            // vertical offset. For example, a connector level with the main (l2 = 0), 2.0 away,
            // parallel to it and with offesetValue 1.0 gives 偏移水平直接.
            hydrantConneble result = hydrantConneble.none;

            HYPiping<Pipe> mPipe = new HYPiping<Pipe>(pipe);
            ObmeMex temp = new ObmeMex(mPipe.StartConnector.Origin, mPipe.EndConnector.Origin);
            temp.MakeUnBound();

            // 主管的线段
            XYZ pipeLine = temp.LineVector;

            // 连接件点
            XYZ cPoint = connector.Origin;

            // 连接件方向
            XYZ cLine = connector.CoordinateSystem.BasisZ;

            // 不是垂直或者平行
            if (!pipeLine.IsParallelTo(cLine) && (!pipeLine.IsPerpendicularTo(cLine)))
            {
                return hydrantConneble.交错;
            }

            XYZ ppint = temp.GetProject(cPoint);

            // 连接件到线 水平距离
            XYZ pppint = new XYZ(ppint.X, ppint.Y, cPoint.Z);
            double l1 = cPoint.DistanceTo(pppint);

            // 直管投影长度
            double l2 = ppint.DistanceTo(pppint);

            // 水平判断最小值
            double variable = 0.0032808398950131233 * 2;

            XYZ conPro = pppint.Subtract(cPoint).Normalize();

            // A unit vector toward the main that runs parallel to the connector but opposite to it
            // means the main lies behind the connector, which is classed as 单侧偏离直管.
            if (conPro.IsParallelTo(cLine) && !conPro.IsAlmostEqualTo(cLine, 0.0001))
            {
                result = hydrantConneble.单侧偏离直管;
            }
            // 主管水平方向的连接件
            else if (l2 < variable)
            {
                // When the connector is level with the main but closer than offesetValue, no
                // branch assigns a value, so the result stays none.
                if (l1 >= offesetValue)
                {
                    // z 不用分方向
                    if (pipeLine.IsParallelTo(cLine))
                    {
                        result = hydrantConneble.偏移水平直接;
                    }
                    if (pipeLine.IsPerpendicularTo(cLine))
                    {
                        result = hydrantConneble.偏移水平回接;
                    }
                }
            }
            // 垂直方向带来的偏移直接回接
            else if (l2 < offesetValue)
            {
                result = hydrantConneble.偏移竖直;
            }
            // 判断立管不能进行其他偏移操作
            else if (l1 < variable)
            {
                result = hydrantConneble.垂直直接;
            }
            else if (l1 < offesetValue)
            {
                result = hydrantConneble.偏移不足;
            }
            else
            {
                result = hydrantConneble.垂直直管;
            }

            return result;
        }

        /// <summary>
        /// 竖直连接件能否连接主管
        /// </summary>
        /// <param name="offesetValue"></param>
        /// <param name="mPipe"></param>
        /// <param name="connector"></param>
        /// <returns></returns>
        private hydrantConneble GetVerticalConnectType(double offesetValue, Pipe mPipe, Connector connector)
        {
            // Classifies a connector against the main for the back-connection route. Risers are
            // judged along the connector's axis. Level mains are judged by their horizontal and
            // vertical offsets according to whether the connector is parallel or perpendicular to
            // the main. A main that is neither a riser nor level is classed as 垂直回接.
            hydrantConneble result = hydrantConneble.none;

            HYPiping<Pipe> mPipe2 = new HYPiping<Pipe>(mPipe);
            ObmeMex temp = new ObmeMex(mPipe2.StartConnector.Origin, mPipe2.EndConnector.Origin);
            temp.MakeUnBound();

            // 主管的线段
            XYZ upLine1 = temp.LineVector;

            // 连接件点
            XYZ upPoint1 = connector.Origin;

            // 连接件方向
            XYZ upLine2 = connector.CoordinateSystem.BasisZ;

            // 不是垂直或者平行
            if (!IsParallelOrVertical(upLine1, upLine2))
            {
                return hydrantConneble.交错;
            }

            XYZ ppint = temp.GetProject(upPoint1);

            // 连接件到线 水平距离
            XYZ pppint = new XYZ(ppint.X, ppint.Y, upPoint1.Z);
            double l1 = upPoint1.DistanceTo(pppint);

            // 直管投影长度
            double l2 = ppint.DistanceTo(pppint);

            ObmeMex h2 = new ObmeMex(upPoint1, upPoint1.Add(upLine2));
            h2.MakeUnBound();
            XYZ lineStart = h2.GetProject(ppint).Subtract(upPoint1).Normalize();
            if (lineStart.IsAlmostEqualTo(upLine2 * -1, 0.0001) && lineStart.IsAlmostEqualTo(new XYZ(0, 0, 0), 0.0001))
            {
                return hydrantConneble.单侧偏离直管;
            }

            // s1 and s2 keep the horizontal and vertical offsets, because the riser branch below
            // overwrites l1 and l2 with distances measured along and off the connector's axis.
            double s1 = upPoint1.DistanceTo(pppint);
            double s2 = ppint.DistanceTo(pppint);

            // 判断水平垂直的连接件
            double variable = 0.0032808398950131233;

            if (BradaDor.isRiserPipe(mPipe))
            {
                // For a riser, pppint becomes the foot of the main projection on the connector's
                // axis. l1 is then the distance along the axis and l2 the distance off it.
                pppint = h2.GetProject(ppint);
                l1 = pppint.DistanceTo(upPoint1);
                l2 = pppint.DistanceTo(ppint);

                if (l2 < variable)
                {
                    if (l1 >= offesetValue)
                    {
                        result = hydrantConneble.偏移水平回接;
                    }
                    else
                    {
                        result = hydrantConneble.偏移竖直;
                    }
                }
                else if (l2 < offesetValue)
                {
                    result = hydrantConneble.偏移不足;
                }
                else if (l1 < offesetValue)
                {
                    result = hydrantConneble.偏移竖直;
                }
                else
                {
                    result = hydrantConneble.有贴合;
                }
            }
            else
            {

                if (!IsHorizontalPipe(mPipe))
                {
                    return hydrantConneble.垂直回接;
                }


                // 共线的满足直连的要求
                if (upLine1.IsParallelTo(upLine2))
                {
                    if (s2 < variable)
                    {
                        if (s1 >= offesetValue)
                        {
                            result = hydrantConneble.偏移水平直接;
                        }
                        else
                        {
                            result = hydrantConneble.偏移不足;
                        }
                    }
                    else if (s2 < offesetValue)
                    {
                        result = hydrantConneble.偏移竖直;
                    }
                    else if (s1 < variable)
                    {
                        result = hydrantConneble.垂直直接;
                    }
                    else if (s1 >= offesetValue)
                    {
                        result = hydrantConneble.垂直直管;
                    }
                    else
                    {
                        result = hydrantConneble.偏移不足;
                    }
                }
                else if (upLine1.IsPerpendicularTo(upLine2))
                {
                    if (s2 < variable)
                    {
                        if (s1 >= offesetValue)
                        {
                            result = hydrantConneble.偏移水平回接;
                        }
                        else
                        {
                            result = hydrantConneble.偏移竖直;
                        }
                    }
                    else if (s2 < variable)
                    {
                        result = hydrantConneble.偏移竖直;
                    }
                    else if (s1 < variable)
                    {
                        result = hydrantConneble.垂直直接;
                    }
                    else if (s1 >= offesetValue)
                    {
                        result = hydrantConneble.垂直直管;
                    }
                    else
                    {
                        result = hydrantConneble.偏移不足;
                    }
                }
                else
                {
                    result = hydrantConneble.交错;
                }

            }

            return result;
        }

        /// <summary>
        /// 判断主管是否是水平的
        /// </summary>
        /// <param name="mPipe"></param>
        /// <returns></returns>
        private bool IsHorizontalPipe(Pipe mPipe)
        {
            // The tolerance here is 0.001, looser than the 0.0001 used in ConnectHorizontalMain
            // and ConnectHorizontalBack. For example, end heights that differ by 0.0005 pass here
            // but fail there.
            HYPiping<Pipe> mPipe2 = new HYPiping<Pipe>(mPipe);

            XYZ startPoint = mPipe2.StartConnector.Origin;
            XYZ endPoint = mPipe2.EndConnector.Origin;

            // 判断是否水平管道
            if (Math.Abs(startPoint.Z - endPoint.Z) > 0.001)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断两个方向是否平行或垂直
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        private bool IsParallelOrVertical(XYZ s1, XYZ s2)
        {
            // Each vector becomes a segment from s to 2s, whose direction equals the vector's own,
            // so only the directions are compared. The parallel test uses tolerance 0.0001.
            ObmeMex h1 = new ObmeMex(s1,s1.Add(s1));
            ObmeMex h2 = new ObmeMex(s2, s2.Add(s2));

            if (h1.IsParallel(h2.Line, 0.0001)||h1.IsVertical(h2.Line))
            {
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// 连接类型
        /// </summary>
        private enum hydrantConneble
        {
            /// <summary>
            /// Values returned by GetConnectType and GetVerticalConnectType and turned into actions
            /// by ConnectByType. none is also the result when no classification branch assigns one.
            /// </summary>
            none,
            单侧偏离直管,
            交错,
            偏移水平直接,
            偏移水平回接,
            偏移竖直,
            垂直直接,
            偏移不足,
            垂直直管,
            有贴合,
            垂直回接
        }
    }
}
