/*
 * Joins two cable trays at a right-angle bend by placing an elbow fitting where they meet,
 * choosing a left or right, up or down elbow from the connectors' directions and heights.
 * ConnectVerticalCableTray runs every step in order: pick the facing connectors, choose the type,
 * place and rotate the fitting, match sizes and elevation, slide ct2 into line, then connect. The
 * wider tray is shrunk to the narrower tray's width and height for the sizing and connecting
 * steps, then restored. All steps share the three fields, and ct2 is replaced after a move, so
 * later steps must re-read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using WelviVio.HVAC.PipeAutoConnect.Utils;
using RevitElementExtension = WelviVio.Revit.RevitElementExtension;


namespace PipeConnect.ControlLayer
{
    /// <summary>
    ///     1.一端是垂直电缆桥架, 一端是平行电缆桥架
    ///     2.垂直电缆桥架一端Z轴短于另一段Z轴
    /// </summary>
    class VerticalCableTrayConnector
    {
        #region Construct
        public VerticalCableTrayConnector(Document doc, HYCableTray<CableTray> ct1, HYCableTray<CableTray> ct2)
        {
            this.doc = doc;
            this.ct1 = ct1;
            this.ct2 = ct2;
        }

        #endregion

        #region Private 

        /// <summary>
        /// Returns true on success and reports failures by throwing MyException. The order matters:
        /// the fitting is rotated before sizing, and the horizontal tray moves only after the
        /// fitting has its final elevation, because the move is measured from the fitting's
        /// connectors.
        /// </summary>
        public bool ConnectVerticalCableTray()
        {
            // The list is read by position: element 0 is taken as ct1's connector and element 1 as
            // ct2's, and every later step relies on that order.
            IList<Connector> cts_conn = ct1.GetAppropriateConnector(ct2.CableTray);
            Connector vc_conn = cts_conn[0];  // 垂直电缆桥架连接件
            Connector hc_conn = cts_conn[1];  // 水平电缆桥架连接件
            // 任一连接件为空或已连接时抛出异常
            if ((vc_conn == null) || (hc_conn == null) || vc_conn.IsConnected || hc_conn.IsConnected)
            {
                throw new MyException(StringRes.Language.GetString(StringRes.StringConstants.Error_001));
            }
            Connector vc_other_conn = Common.GetOtherConnector(ct1, vc_conn);  // 垂直电缆桥架连接件对面的连接件
            Connector hc_other_conn = Common.GetOtherConnector(ct2, hc_conn);  // 水平电缆桥架连接件对面的连接件
            // 1.判断三通弯头类型
            VerticalCableTrayFittingType type = this.GetFittingType(vc_conn, hc_conn, hc_other_conn); //  三通弯头类型
            // 2.新建三通弯头
            FamilySymbol fitting_symbol = CableTrayFittingFamilies.GetCableTrayFittingSymbol(doc, type, ct1); // 获取三通弯头
            FamilyInstance fitting_family_instance = this.CreateVerticalFitting(type, fitting_symbol);  // 创建三通弯头实例
            // 3.旋转三通
            this.RotateFitting(vc_conn, vc_other_conn, fitting_family_instance);
            // 4.临时将大桥架尺寸改为小桥架尺寸
            HYCableTray<CableTray> big_ct = null;
            HYCableTray<CableTray> small_ct = null;
            // Equal widths fall to the else branch, so ct2 counts as big and is set to ct1's size,
            // which changes nothing.
            if (ct1.CableTray.Width > ct2.CableTray.Width)  // 第一个更宽
            {
                big_ct = ct1;
                small_ct = ct2;
            }
            else
            {
                big_ct = ct2;
                small_ct = ct1;
            }
            // Original sizes saved here are written back after the fitting is connected.
            double temp_big_width = big_ct.CableTray.Width;
            double temp_big_height = big_ct.CableTray.Height;
            big_ct.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(small_ct.CableTray.Width);
            big_ct.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(small_ct.CableTray.Height);
            // Regenerating makes the new sizes take effect before the fitting is sized against
            // them.
            doc.Regenerate();  // 再生模型
            // 5.调整三通尺寸与高度
            this.AdjustFitting(small_ct, fitting_family_instance, type);
            // 6.移动水平桥架
            this.MoveHorizontalCableTray(hc_conn, hc_other_conn, fitting_family_instance);
            // 7.连接三通与桥架
            this.ConnectFitting(fitting_family_instance);
            // 8.刷新模型
            Common.RefreshModel(doc, fitting_family_instance);
            // Restores the big tray to the width and height saved before step 4.
            big_ct.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(temp_big_width);
            big_ct.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(temp_big_height);
            doc.Regenerate();
            return true;
        }

        /// <summary>
        /// 获取垂直方向弯头类型, (第一个连接件是垂直管线连接件, 第二个连接件是平行管线连接件, 第三个连接件是平行管线对面的连接件)
        /// </summary>
        private VerticalCableTrayFittingType GetFittingType(Connector vertical_clt_conn, Connector level_clt_conn, Connector level_clt_other_conn)
        {
            VerticalCableTrayFittingType type = VerticalCableTrayFittingType.Undefined;
            // is_high is true only when the horizontal tray's far end is strictly above the
            // vertical connector; equal heights count as low.
            if (level_clt_other_conn.Origin.Z > vertical_clt_conn.Origin.Z) // 水平弯头连接线较高
            {
                type = this.GetVerticalFittingType(vertical_clt_conn, level_clt_conn, true);
            }
            else  // 水平弯头连接线较低
            {
                type = this.GetVerticalFittingType(vertical_clt_conn, level_clt_conn, false);
            }
            return type;
        }

        /// <summary>
        /// 垂直方向的弯头类型获取
        /// </summary>
        private VerticalCableTrayFittingType GetVerticalFittingType(Connector vertical_conn, Connector level_conn, bool is_high)
        {
            XYZ conn_1_basis_z = vertical_conn.CoordinateSystem.BasisZ;
            XYZ con_2_base_y = -level_conn.CoordinateSystem.BasisY;
            // AngleOnPlaneTo gives the counterclockwise angle about world Z, in the range 0 to 2π.
            double angle = conn_1_basis_z.AngleOnPlaneTo(con_2_base_y, XYZ.BasisZ);

            VerticalCableTrayFittingType type = VerticalCableTrayFittingType.Undefined;
            // An angle within 0.001 of π/2 means left and one near 3π/2 means right; any other
            // angle, such as 0 or π, leaves Undefined, which goes on unchanged to the symbol
            // lookup.
            if (Math.Abs(Math.PI / 2 - angle) < 0.001)  // 左侧弯头
            {
                if (is_high)  // 水平弯头连接高一点
                {
                    type = VerticalCableTrayFittingType.LeftDownSideElbow;
                }
                else  // 水平弯头连接低一点
                {
                    type = VerticalCableTrayFittingType.LeftUpSideElbow;
                }
            }
            else if (Math.Abs(Math.PI * 1.5 - angle) < 0.001)  // 右侧弯头
            {
                if (is_high)  // 水平弯头连接高一点
                {
                    type = VerticalCableTrayFittingType.RightDownSideElbow;
                }
                else  // 水平弯头连接低一点
                {
                    type = VerticalCableTrayFittingType.RightUpSideElbow;
                }
            }
            return type;
        }

        /// <summary>
        /// 创建垂直弯头
        /// </summary>
        private FamilyInstance CreateVerticalFitting(VerticalCableTrayFittingType type, FamilySymbol fitting_symbol)
        {
            // The fitting is placed at the point GetLineProject yields for ct2's end point on
            // ct1's line.
            XYZ origin = ct1.GetLineProject(ct2.EndXYZ);
            // Revit needs a family symbol to be active before NewFamilyInstance can place it.
            UnifiedModified.ActivateFamilySymbol(fitting_symbol);
            FamilyInstance fitting_family_instance = doc.Create.NewFamilyInstance(origin, fitting_symbol, StructuralType.NonStructural); // 连接垂直的三通
            doc.Regenerate();  // 再生模型
            return fitting_family_instance;
        }

        /// <summary>
        /// 调整三通连接件尺寸与高度
        /// </summary>
        private void AdjustFitting(HYCableTray<CableTray> small_ct, FamilyInstance fitting_family_instance, VerticalCableTrayFittingType type)
        {
            // Only the first entry of the role dictionary is resized; the other connectors keep
            // their family sizes.
            Dictionary<Connector, PipeAutoConnect.Fitting.ConnectorRole> dic_param = PipeAutoConnect.CableTray.VerticalFittingConnectorClassifier.GetConnectorRoles(type, fitting_family_instance);  // 调整参数
            dic_param.First().Key.Width = small_ct.CableTray.Width;
            dic_param.First().Key.Height = small_ct.CableTray.Height;
            // 获取桥架中心高度
            ElementId level_id = ct1.CableTray.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).AsElementId();
            // Absolute height is the level's elevation plus ct1's offset, e.g. a level at 3.0 with
            // offset 9.5 gives 12.5.
            double level_offset_z = (doc.GetElementById(level_id) as Level).GetParameter(BuiltInParameter.LEVEL_ELEV).AsDouble();
            double z = ct1.CableTray.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble() + level_offset_z;
            fitting_family_instance.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).Set(z);
            doc.Regenerate();  // 再生模型
        }

        /// <summary>
        /// 移动水平桥架
        /// </summary>
        private void MoveHorizontalCableTray(Connector conn, Connector conn_other, FamilyInstance fitting_family_instance)
        {
            // ct2 may be shifted at most by ct1's width.
            double max_length = ct1.CableTray.Width;
            foreach (Connector c in RevitUtils.GetConduitFittingConnectors(fitting_family_instance))
            {
                // Only the first up- or down-facing fitting connector is used, since each branch
                // returns or throws; if none faces vertically, ct2 stays where it is.
                if (c.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) || c.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    // The vector keeps conn's Z, so the shift is horizontal only. E.g. fitting
                    // connector (10, 5, 3) and conn (9.8, 5, 1) give (0.2, 0, 0), length 0.2,
                    // allowed when ct1 is at least 0.2 wide.
                    XYZ move_vector = new XYZ(c.Origin.X, c.Origin.Y, conn.Origin.Z) - conn.Origin;
                    double move_length = move_vector.GetLength();
                    if (move_length < 0.00001) return;  // 已对齐, 则不必移动
                    // 垂直方向仅允许移动桥架宽度距离
                    if (move_length <= max_length)
                    {
                        // The move is refused when ct2's far end is already connected.
                        if (conn_other.IsConnected == false)
                        {
                            ct2.CableTray.Location.Move(move_vector);
                            // ct2 is rebuilt from the moved element so that ConnectFitting asks it
                            // for connectors again.
                            ct2 = new HYCableTray<CableTray>(ct2.CableTray);
                            return;
                        }
                        throw new MyException(StringRes.Language.GetString(StringRes.StringConstants.Error_002));
                    }
                    throw new MyException(StringRes.Language.GetString(StringRes.StringConstants.Error_002));
                }
            }
        }

        /// <summary>
        /// 旋转三通, 使其水平连接件与垂直桥架方向一致
        /// </summary>
        private void RotateFitting(Connector conn, Connector conn_other, FamilyInstance fitting_family_instance)
        {
            Connector fitting_connector = null;
            // v is the unit direction along the vertical tray, from conn toward conn_other.
            XYZ v = (conn_other.Origin - conn.Origin).Normalize();
            // If several connectors are not vertical, the last one found is kept.
            foreach (Connector temp_conn in RevitUtils.GetConduitFittingConnectors(fitting_family_instance))
            {
                if ((temp_conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) == false) &&
                            temp_conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01) == false)
                {
                    fitting_connector = temp_conn;
                }
            }
            if (fitting_connector != null)
            {
                double angle = 0.0;
                // 调整角度
                angle = fitting_connector.CoordinateSystem.BasisZ.AngleOnPlaneTo(v, XYZ.BasisZ);
                if (angle != 0.0)
                {
                    // The axis passes through the instance's location point, so the fitting turns
                    // in place.
                    Line axis = Line.CreateUnbound((fitting_family_instance.Location as LocationPoint).Point, XYZ.BasisZ);
                    fitting_family_instance.Location.Rotate(axis, angle);
                }
            }
        }

        /// <summary>
        /// 连接三通与桥架
        /// </summary>
        private void ConnectFitting(FamilyInstance fitting_family_instance)
        {
            // Connectors are queried again because MoveHorizontalCableTray may have replaced ct2.
            IList<Connector> cts_conn = ct1.GetAppropriateConnector(ct2.CableTray);
            Connector vc_conn = cts_conn[0];  // 垂直电缆桥架连接件
            Connector hc_conn = cts_conn[1];  // 水平电缆桥架连接件
            foreach (Connector c in RevitUtils.GetConduitFittingConnectors(fitting_family_instance))
            {
                // Up- or down-facing fitting connectors are joined to hc_conn and all others to
                // vc_conn, so two connectors in the same group are both joined to the same tray
                // connector.
                if (c.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) || c.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    c.ConnectTo(hc_conn);
                }
                else
                {
                    c.ConnectTo(vc_conn);
                }
            }
            doc.Regenerate();  // 再生模型
        }        

        #endregion

        #region MemberVariable

        /// <summary>
        /// Document in which the fitting is created and regenerated.
        /// </summary>
        private Document doc = null; // 文档
        /// <summary>
        /// Tray that supplies the first connector, the fitting's position, elevation and level, and
        /// the allowed shift.
        /// </summary>
        private HYCableTray<CableTray> ct1; // 桥架1
        /// <summary>
        /// Tray that is shifted into line; replaced by a new wrapper after it moves.
        /// </summary>
        private HYCableTray<CableTray> ct2; // 桥架2
        #endregion
    }
}
