/*
 * Helpers for a Revit duct-connection tool: they manage the WinForms buttons that pick a
 * ConnectDuctStyle, map each style to fitting family names and preview image paths, and apply
 * fittings to ducts. A button's Tag holds the style's enum name, so GetConnectStyle and
 * GetButtonByConnStyle convert between a button and its style. GetFittingNames gives the names
 * used to place fittings, while the Get...Names lists and GetConnFittingNames feed
 * GetConnDuctStyle, which matches an existing family name back to its style. GetFamilySymbol finds
 * a symbol in the document or loads its .rfa file, and SetDuctReduceFitting uses it with
 * GetDuctShape to change the first transition of each duct.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using WelviVio.Revit;
using WelviVio.LIB;
using System.Drawing;
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Holds no fields, so every method works only from its arguments and from the static name and
    /// path classes it reads.
    /// </summary>
    public class ConnectDuctManage
    {
        #region 选中此按钮
        /// <summary>
        /// Presses the button in code and then gives it selection and keyboard focus. PerformClick
        /// raises the button's Click event first, so whatever its handler does (for example
        /// recolouring through ChangeButtnBackColor) runs before the button takes focus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectButton(
            Button button)
        {
            button.PerformClick();

            button.Select();

            button.Focus();
        }
        #endregion

        /// <summary>
        /// 改变button背景色
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChangeButtnBackColor(
            GroupBox gBox,
            Button button)
        {
            // The group box colour is read once and used as the "not selected" colour for every
            // button.
            System.Drawing.Color gboxBackColor = gBox.BackColor;

            // Walks only the direct children of the group box; buttons nested inside panels within
            // the box are not reset or highlighted.
            foreach (var item in gBox.Controls)
            {
                Button btn = item as Button;

                if (btn != null)
                {
                    // Every button is reset first, so a button highlighted by an earlier call
                    // loses its highlight and at most one button ends up LightSkyBlue.
                    btn.BackColor = gboxBackColor;

                    // Reference comparison: if the given button is not a direct child of the box,
                    // all buttons end up in the box colour and none is highlighted.
                    if (btn == button)
                    {
                        btn.BackColor = System.Drawing.Color.LightSkyBlue;

                    }
                }
            }
        }

        #region 获得button的Tag
        /// <summary>
        /// Turns a button's Tag back into a ConnectDuctStyle. The Tag must hold an enum member name
        /// spelled with the same case, for example "RoundAngleTee"; a null Tag throws
        /// NullReferenceException and an unknown name throws ArgumentException from Enum.Parse.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnectDuctStyle GetConnectStyle(
            Button button)
        {
            return (ConnectDuctStyle)
                Enum.Parse(typeof(ConnectDuctStyle),
                button.Tag.ToString());
        }
        #endregion

        #region 根据连接管件获得对应的button
        /// <summary>
        /// Reverse of GetConnectStyle: finds the button in the group box whose Tag text equals the
        /// style's enum name. Returns null when no direct child button carries that Tag; every
        /// Button in the box needs a non-null Tag, because Tag.ToString() is called on each one
        /// until a match is found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Button GetButtonByConnStyle(
            ConnectDuctStyle connStyle,
            GroupBox gBox)
        {
            Button targetButton = null;

            foreach (var item in gBox.Controls)
            {
                Button button = item as Button;

                if (button != null)
                {
                    // Ordinal, case-sensitive comparison, so a Tag of "roundangletee" would not
                    // match RoundAngleTee even though GetDuctConnStyle would parse it.
                    if (button.Tag.ToString() == connStyle.ToString())
                    {
                        targetButton = button;

                        // Stops at the first match, so if two buttons share a Tag the one earlier
                        // in Controls order is returned.
                        break;
                    }
                }
            }

            return targetButton;
        }
        #endregion

        #region 根据连接方式，获得替换名称
        /// <summary>
        /// 当带有连接方式的变径管换管件后，调用此方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetFittingNames(
            ConnectDuctStyle connStyle)
        {
            // Maps a style to the fitting family names used to place it. Tee and cross styles give
            // three entries where the first and third are the same fitting and the middle one is
            // an elbow; elbows, branches, reducers and the round-to-rectangular transition give a
            // single entry. Styles with no case here, such as Empty, give an empty list rather
            // than null.
            List<string> listFitting = new List<string>();
            switch (connStyle)
            {
                // The three entries of each tee and cross case match the first three entries of
                // the matching Get...Names list below, so a fitting placed from here is recognised
                // again by GetConnDuctStyle.
                case ConnectDuctStyle.TShapeTee:
                    #region T型风管四通（居中）
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-T型风管四通（居中）");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-T型风管四通（居中）");

                    break;
                #endregion

                case ConnectDuctStyle.RoundAngleTee:
                    #region 圆角风管三通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-圆角风管三通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-L型圆角风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-圆角风管三通");

                    break;
                #endregion

                case ConnectDuctStyle.RightAngleTee:
                    #region 直角风管三通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-直角风管三通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-直角风管三通");

                    break;
                #endregion

                case ConnectDuctStyle.IntubationTee:
                    #region 套管风管三通(无半径)
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-套管风管三通(无半径)");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-套管风管三通(无半径)");

                    break;
                #endregion

                case ConnectDuctStyle.YShapeTee:
                    #region Y型风管三通(无半径)
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-Y型风管三通(无半径)");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-Y型风管三通(无半径)");

                    break;
                #endregion

                case ConnectDuctStyle.CommonTee:
                    #region 普通风管三通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-普通风管三通-普通风管三通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-普通风管三通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-普通风管三通-普通风管三通");

                    break;
                #endregion

                // The elbow styles add one name each; callers that index the result must not
                // assume three entries.
                case ConnectDuctStyle.DiversionElbow:
                    #region 导流弯头
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-导流90度弯头(无弧)-导流90度弯头(无弧)");

                    break;
                #endregion

                case ConnectDuctStyle.SilencingElbow:
                    #region 消音弯头
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-长郎尼安消音弯头-长郎尼安消音弯头");

                    break;
                #endregion

                // ArcElbow, BackForth, ArcElbowRound and BackForthRound all return this same name,
                // so the placed family alone cannot tell these styles apart.
                case ConnectDuctStyle.ArcElbow:
                    #region 弧形弯头
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-弧形弯头-L型风管90度变径弯头");

                    break;
                #endregion
                case ConnectDuctStyle.RoundAngleCross:
                    #region 圆角风管四通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-圆角风管四通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-L型圆角风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-圆角风管四通");

                    break;
                #endregion

                case ConnectDuctStyle.RightAngleCross:
                    #region 直角风管四通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-直角风管四通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-L型矩形风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-直角风管四通");

                    break;
                #endregion

                case ConnectDuctStyle.IntubationCross:
                    #region 套管风管四通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-套管风管四通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-套管风管四通");

                    break;
                #endregion

                // cross and Side share one case, and SideRound and cross2 below return the same
                // name, so rectangular and round branch ducts use one family.
                case ConnectDuctStyle.cross:
                case ConnectDuctStyle.Side:
                    #region 支风管
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-支风管-支风管");

                    break;
                #endregion

                // SetDuctReduceFitting depends on Variable and VariableRound each giving exactly
                // one name; adding a second name here makes it return its error message.
                case ConnectDuctStyle.reducer:
                case ConnectDuctStyle.Variable:
                    #region 风管变头
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-风管变径管-1000*1250/900*1000-L30");

                    break;
                #endregion

                case ConnectDuctStyle.BackForth:
                    #region 风管返弯
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-弧形弯头-L型风管90度变径弯头");

                    break;
                #endregion

                case ConnectDuctStyle.CircleSquare:
                    #region 圆矩风管变头
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆矩-圆矩风管变头-5");
                    break;
                #endregion
                #region 圆倒角

                // The round-duct styles follow the same three-entry layout as the rectangular tees
                // and crosses, with only the family names changed.
                case ConnectDuctStyle.RightAngleTeeRound:
                    #region 圆风管直角三通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管直角三通-1000*1050/900*1050（左弯，L30）");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管直角三通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管直角三通-1000*1050/900*1050（左弯，L30）");

                    break;
                #endregion

                case ConnectDuctStyle.SlantingTeeRound:
                    #region 圆风管斜三通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管斜三通-圆风管斜三通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管斜三通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管斜三通-圆风管斜三通");

                    break;
                #endregion

                case ConnectDuctStyle.CommonTeeRound:
                    #region 圆风管正三通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管直三通-圆弧风管三通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管直三通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管直三通-圆弧风管三通");
                    break;
                #endregion

                case ConnectDuctStyle.ArcElbowRound:
                    #region 圆风管弧形弯头
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-弧形弯头-L型风管90度变径弯头");

                    break;
                #endregion

                case ConnectDuctStyle.ShrimpElbowRound:
                    #region 圆风管虾米弯
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管虾米弯");

                    break;
                #endregion

                case ConnectDuctStyle.RoundAngleCorssRound:
                    #region 圆风管四通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管四通-圆风管四通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管四通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管四通-圆风管四通");

                    break;
                #endregion

                case ConnectDuctStyle.IntubationCrossRound:
                    #region 圆风管套管四通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-风管圆套管四通-风管圆套管四通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-风管圆套管四通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-风管圆套管四通-风管圆套管四通");

                    break;
                #endregion

                case ConnectDuctStyle.SlantingCrossRound:
                    #region 圆风管斜四通
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管斜四通-圆风管斜四通");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管斜四通-L型风管90度变径弯头");
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-圆-圆风管斜四通-圆风管斜四通");

                    break;
                #endregion

                case ConnectDuctStyle.cross2:
                case ConnectDuctStyle.SideRound:
                    #region 圆风管支管
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-支风管-支风管");

                    break;
                #endregion

                // Same single reducer name as the rectangular Variable case, so
                // SetDuctReduceFitting loads the same family whatever the duct shape.
                case ConnectDuctStyle.reducer2:
                case ConnectDuctStyle.VariableRound:
                    #region 圆风管变径管

                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-风管变径管-1000*1250/900*1000-L30");

                    break;
                #endregion

                case ConnectDuctStyle.BackForthRound:
                    #region 圆风管返弯
                    listFitting.Add("数字化-ZHY-通风材料-通风管-管件-标准-弧形弯头-L型风管90度变径弯头");

                    break;
                    #endregion
                    #endregion
            }

            // Never null; an unhandled style simply returns the empty list.
            return listFitting;
        }
        #endregion

        #region 所有圆角风管三通
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetRoundAngleTeeNames()
        {
            // Nine names in three groups of three; the groups differ only by a "-1" or "-2" suffix
            // on the later groups. The list is used only for membership tests in GetConnDuctStyle,
            // so order does not change the result, but every variant that should be recognised
            // must be listed.
            return new List<string>
            {
                #region R-1.0-1.2-圆角直角风管三通

                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-圆角风管三通",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-L型圆角风管90度变径弯头",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-圆角风管三通",

                    #endregion

                #region R-1.2-1.2-圆角直角风管三通

                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-圆角风管三通-1",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-L型圆角风管90度变径弯头-1",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-圆角风管三通-1",

                    #endregion

                #region R-1.5-1.2-圆角直角风管三通

                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-圆角风管三通-2",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-L型圆角风管90度变径弯头-2",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管三通-圆角风管三通-2",

                    #endregion

            };
        }
        #endregion
        #region 所有直角风管三通
        /// <summary>
        /// Same layout as GetRoundAngleTeeNames, with the later groups suffixed "-2" and "-3"; the
        /// first group equals GetFittingNames(RightAngleTee).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetRightAngleTeeNames()
        {
            return new List<string>
            {
                #region T-h-b-1/8-直角风管三通
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-直角风管三通",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-L型风管90度变径弯头",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-直角风管三通",
                #endregion

                #region T-h-b-1/10-直角风管三通
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-直角风管三通-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-L型风管90度变径弯头-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-直角风管三通-2",
                #endregion

                #region T-h-b-1/12-直角风管三通
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-直角风管三通-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-L型风管90度变径弯头-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管三通-直角风管三通-3",
                #endregion

            };
        }
        #endregion

        #region 所有套管风管三通
        /// <summary>
        /// Recognition list for IntubationTee: three groups of three names, the later groups
        /// suffixed "-2" and "-3".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetIntubationTeeNames()
        {
            return new List<string>
            {
                #region R-th-1/8-套管风管三通(无半径)
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-套管风管三通(无半径)",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-L型风管90度变径弯头",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-套管风管三通(无半径)",
                #endregion

                #region R-th-1/10-套管风管三通(无半径)
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-套管风管三通(无半径)-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-L型风管90度变径弯头-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-套管风管三通(无半径)-2",
                #endregion

                #region R-th-1/12-套管风管三通(无半径)
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-套管风管三通(无半径)-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-L型风管90度变径弯头-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管三通(无半径)-套管风管三通(无半径)-3",
                #endregion

            };
        }
        #endregion
        #region 所有Y型风管三通
        /// <summary>
        /// Recognition list for YShapeTee, built the same way as the other tee lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetYShapeTeeNames()
        {
            return new List<string>
            {
                #region Y-1.2-1/3-Y型风管三通(无半径)
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-Y型风管三通(无半径)",
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-L型风管90度变径弯头",
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-Y型风管三通(无半径)",
                #endregion

                #region Y-1.4-1/3-Y型风管三通(无半径)
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-Y型风管三通(无半径)-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-L型风管90度变径弯头-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-Y型风管三通(无半径)-2",
                #endregion

                #region Y-1.6-1/3-Y型风管三通(无半径)
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-Y型风管三通(无半径)-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-L型风管90度变径弯头-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-Y型风管三通(无半径)-Y型风管三通(无半径)-3",
                #endregion

            };
        }
        #endregion
        #region 所有T型风管四通
        /// <summary>
        /// Recognition list for TShapeTee; the first group matches the names GetFittingNames
        /// returns for that style.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetTShapeTeeNames()
        {
            return new List<string>
            {
                #region Z-1.0-120-135-T型风管四通（居中）

                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-T型风管四通（居中）",
                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-L型风管90度变径弯头",
                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-T型风管四通（居中）",

                    #endregion

                #region Z-1.0-120-150-T型风管四通（居中）
                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-T型风管四通（居中）-2",
                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-L型风管90度变径弯头-2",
                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-T型风管四通（居中）-2",

                    #endregion

                #region Z-1.0-135-150-T型风管四通（居中）
                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-T型风管四通（居中）-3",
                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-L型风管90度变径弯头-3",
                    "数字化-ZHY-通风材料-通风管-管件-标准-T型风管四通（居中）-T型风管四通（居中）-3",

                #endregion
            
        };
        }
        #endregion

        #region 所有圆角风管四通
        /// <summary>
        /// Recognition list for RoundAngleCross: three groups of three names, the later groups
        /// suffixed "-2" and "-3".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetRoundAngleCrossNames()
        {
            return new List<string>
            {
                #region Sita1.0-Sh1.2-Sb1.2-Sy1.2-圆角直角四通

                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-圆角风管四通",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-L型圆角风管90度变径弯头",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-圆角风管四通",

                    #endregion

                #region Sita2.0-Sh1.2-Sb2.0-Sy2.0-圆角直角四通

                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-圆角风管四通-2",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-L型圆角风管90度变径弯头-2",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-圆角风管四通-2",

                    #endregion

                #region Sita1.0-Sh1.2-Sb1.2-Sy1.4-圆角直角四通
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-圆角风管四通-3",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-L型圆角风管90度变径弯头-3",
                    "数字化-ZHY-通风材料-通风管-管件-圆角-风管圆角-圆角风管四通-圆角风管四通-3",

                    #endregion

            };
        }
        #endregion
        #region 所有直角风管四通
        /// <summary>
        /// Recognition list for RightAngleCross; its elbow entries use the rectangular elbow name,
        /// matching GetFittingNames(RightAngleCross).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetRightAngleCrossCrossNames()
        {
            return new List<string>
            {
                #region S-b-d-sb-sd-sita1.0-1.2直角风管四通
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-直角风管四通",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-L型矩形风管90度变径弯头",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-直角风管四通",
                #endregion

                #region S-b-d-sb-sd-sita1.0-1.0直角风管四通
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-直角风管四通-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-L型矩形风管90度变径弯头-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-直角风管四通-2",
                #endregion

                #region S-b-d-sb-sd-sita2.0-1.2直角风管四通
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-直角风管四通-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-L型矩形风管90度变径弯头-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-直角风管四通-直角风管四通-3",
                #endregion
                
            };
        }
        #endregion
        #region 所有套管风管四通
        /// <summary>
        /// Recognition list for IntubationCross, with the same three-group layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetIntubationCrossNames()
        {
            return new List<string>
            {
                #region S-1.0-1.0-45-套管风管四通
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-套管风管四通",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-L型风管90度变径弯头",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-套管风管四通",
                #endregion

                #region S-1.0-1.0-1260-套管风管四通
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-套管风管四通-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-L型风管90度变径弯头-2",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-套管风管四通-2",
                #endregion

                #region S-1.0-1.2-45-套管风管四通
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-套管风管四通-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-L型风管90度变径弯头-3",
                "数字化-ZHY-通风材料-通风管-管件-标准-套管风管四通-套管风管四通-3",
                #endregion

            };
        }
        #endregion

        #region 根据风管连接方式获得管件族名
        /// <summary>
        /// 根据风管连接方式，获得管件族名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetConnFittingNames(
            ConnectDuctStyle connStyle)
        {
            // Unlike GetFittingNames this starts at null, so any style outside the eight cases
            // returns null rather than an empty list.
            List<string> listFamilyName = null;

            switch (connStyle)
            {
                case ConnectDuctStyle.TShapeTee:
                    listFamilyName = GetTShapeTeeNames();
                    break;
                case ConnectDuctStyle.RoundAngleTee:
                    listFamilyName = GetRoundAngleTeeNames();
                    break;
                case ConnectDuctStyle.RightAngleTee:
                    listFamilyName = GetRightAngleTeeNames();
                    break;
                case ConnectDuctStyle.IntubationTee:
                    listFamilyName = GetIntubationTeeNames();
                    break;
                case ConnectDuctStyle.YShapeTee:
                    listFamilyName = GetYShapeTeeNames();
                    break;
                case ConnectDuctStyle.RoundAngleCross:
                    listFamilyName = GetRoundAngleCrossNames();
                    break;
                case ConnectDuctStyle.RightAngleCross:
                    listFamilyName = GetRightAngleCrossCrossNames();
                    break;
                case ConnectDuctStyle.IntubationCross:
                    listFamilyName = GetIntubationCrossNames();
                    break;
                // Elbows, branches, reducers, round styles and Empty all land here and return
                // null; callers that iterate the result must only pass one of the eight listed
                // styles.
                default:
                    break;
            }
            return listFamilyName;
        }
        #endregion

        #region 标识原有族的连接方式
        /// <summary>
        /// Finds which of the eight tee and cross styles owns an exact family name, and returns
        /// Empty when none does. The group segment inside each name differs between lists, so at
        /// most one list can match and the order of the checks only changes how many lists are
        /// built and scanned. For example, a name ending in "-直角风管三通-直角风管三通-2" fails the T-shape
        /// and round-angle checks and returns RightAngleTee.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnectDuctStyle GetConnDuctStyle(string specFamilyName)
        {
            // Empty is the result for a null name, a name from another family group, or a name
            // with extra spaces or a different suffix, since matching is exact.
            ConnectDuctStyle connType = ConnectDuctStyle.Empty;

            // Each check rebuilds its list through GetConnFittingNames, so a call may create up to
            // eight lists of nine strings.
            if (FamilyIsExist(ConnectDuctStyle.TShapeTee, specFamilyName))
            {
                connType = ConnectDuctStyle.TShapeTee;
            }
            else if (FamilyIsExist(ConnectDuctStyle.RoundAngleTee, specFamilyName))
            {
                connType = ConnectDuctStyle.RoundAngleTee;
            }
            else if (FamilyIsExist(ConnectDuctStyle.RightAngleTee, specFamilyName))
            {
                connType = ConnectDuctStyle.RightAngleTee;
            }
            else if (FamilyIsExist(ConnectDuctStyle.IntubationTee, specFamilyName))
            {
                connType = ConnectDuctStyle.IntubationTee;
            }
            else if (FamilyIsExist(ConnectDuctStyle.YShapeTee, specFamilyName))
            {
                connType = ConnectDuctStyle.YShapeTee;
            }
            else if (FamilyIsExist(ConnectDuctStyle.RoundAngleCross, specFamilyName))
            {
                connType = ConnectDuctStyle.RoundAngleCross;
            }
            else if (FamilyIsExist(ConnectDuctStyle.RightAngleCross, specFamilyName))
            {
                connType = ConnectDuctStyle.RightAngleCross;
            }
            else if (FamilyIsExist(ConnectDuctStyle.IntubationCross, specFamilyName))
            {
                connType = ConnectDuctStyle.IntubationCross;
            }

            return connType;
        }

        #region 族名是否存在
        /// <summary>
        /// 族名是否存在
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FamilyIsExist(
            ConnectDuctStyle connType,
            string specFamilyName)
        {
            // Only safe with the eight styles GetConnFittingNames handles; any other style gives a
            // null list, and the foreach in isInList then throws NullReferenceException.
            List<string> listFamilyName = GetConnFittingNames(connType);

            return isInList(listFamilyName, specFamilyName);
        }

        /// <summary>
        /// Linear search with ordinal, case-sensitive string.Equals. A null s gives false because
        /// Equals(null) is false; a null element in the list would throw, and none of the lists
        /// here contain one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool isInList(
            List<string> list, string s)
        {
            bool re = false;

            foreach (string str in list)
            {
                if(str.Equals(s))
                {
                    re = true;
                    break;
                }
            }

            return re;
        }
        #endregion
        #endregion

        #region 据连接方式获得图片位置
        /// <summary>
        /// Builds the preview image path for a style. pointSelect picks the "...Point" variant of
        /// each image, for the point-picking mode. The file name comes from FamilyImageName, and
        /// the result is Product.FamilyImageLocation, then the FamilyTypeName.Duct folder, then the
        /// name plus ".png".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetImageName(
            ConnectDuctStyle connStyle,
            bool pointSelect)
        {
            // Stays empty for styles with no case (Empty, cross, reducer, cross2, reducer2), so
            // the returned path then ends in just ".png" inside the duct image folder.
            string imageName = "";

            switch (connStyle)
            {
                case ConnectDuctStyle.TShapeTee:
                    imageName = pointSelect ? FamilyImageName.TShapeTeePoint : FamilyImageName.TShapeTee;
                    break;
                case ConnectDuctStyle.RoundAngleTee:
                    imageName = pointSelect ? FamilyImageName.RoundAngleTeePoint : FamilyImageName.RoundAngleTee;
                    break;
                case ConnectDuctStyle.RightAngleTee:
                    imageName = pointSelect ? FamilyImageName.RightAngleTeePoint : FamilyImageName.RightAngleTee;
                    break;
                case ConnectDuctStyle.IntubationTee:
                    imageName = pointSelect ? FamilyImageName.IntubationTeePoint : FamilyImageName.IntubationTee;
                    break;
                case ConnectDuctStyle.YShapeTee:
                    imageName = pointSelect ? FamilyImageName.YShapeTeePoint : FamilyImageName.YShapeTee;
                    break;
                case ConnectDuctStyle.CommonTee:
                    imageName = pointSelect ? FamilyImageName.CommonTeePoint : FamilyImageName.CommonTee;
                    break;
                case ConnectDuctStyle.DiversionElbow:
                    imageName = pointSelect ? FamilyImageName.DiversionElbowPoint : FamilyImageName.DiversionElbow;
                    break;
                case ConnectDuctStyle.SilencingElbow:
                    imageName = pointSelect ? FamilyImageName.SilencingElbowPoint : FamilyImageName.SilencingElbow;
                    break;
                case ConnectDuctStyle.ArcElbow:
                    imageName = pointSelect ? FamilyImageName.ArcElbowPoint : FamilyImageName.ArcElbow;
                    break;
                case ConnectDuctStyle.RoundAngleCross:
                    imageName = pointSelect ? FamilyImageName.RoundAngleCrossPoint : FamilyImageName.RoundAngleCross;
                    break;
                case ConnectDuctStyle.RightAngleCross:
                    imageName = pointSelect ? FamilyImageName.RightAngleCrossPoint : FamilyImageName.RightAngleCross;
                    break;
                case ConnectDuctStyle.IntubationCross:
                    imageName = pointSelect ? FamilyImageName.IntubationCrossPoint : FamilyImageName.IntubationCross;
                    break;
                case ConnectDuctStyle.Side:
                    imageName = pointSelect ? FamilyImageName.SidePoint : FamilyImageName.Side;
                    break;
                case ConnectDuctStyle.Variable:
                    imageName = pointSelect ? FamilyImageName.VariablePoint : FamilyImageName.Variable;
                    break;
                case ConnectDuctStyle.BackForth:
                    imageName = pointSelect ? FamilyImageName.BackForthPoint : FamilyImageName.BackForth;
                    break;
                case ConnectDuctStyle.CircleSquare:
                    imageName = pointSelect ? FamilyImageName.CircleSquarePoint : FamilyImageName.CircleSquare;
                    break;
                #region 圆风管图片
                case ConnectDuctStyle.RightAngleTeeRound:
                    imageName = pointSelect ? FamilyImageName.RightAngleTeeRoundPoint : FamilyImageName.RightAngleTeeRound;
                    break;
                case ConnectDuctStyle.SlantingTeeRound:
                    imageName = pointSelect ? FamilyImageName.SlantingTeeRoundPoint : FamilyImageName.SlantingTeeRound;
                    break;
                case ConnectDuctStyle.CommonTeeRound:
                    imageName = pointSelect ? FamilyImageName.CommonTeeRoundPoint : FamilyImageName.CommonTeeRound;
                    break;
                case ConnectDuctStyle.ArcElbowRound:
                    imageName = pointSelect ? FamilyImageName.ArcElbowRoundPoint : FamilyImageName.ArcElbowRound;
                    break;
                case ConnectDuctStyle.ShrimpElbowRound:
                    imageName = pointSelect ? FamilyImageName.ShrimpElbowRoundPoint : FamilyImageName.ShrimpElbowRound;
                    break;
                // The enum member is spelled RoundAngleCorssRound while the image member is
                // RoundAngleCrossRound; each is used as it is declared.
                case ConnectDuctStyle.RoundAngleCorssRound:
                    imageName = pointSelect ? FamilyImageName.RoundAngleCrossRoundPoint : FamilyImageName.RoundAngleCrossRound;
                    break;
                case ConnectDuctStyle.IntubationCrossRound:
                    imageName = pointSelect ? FamilyImageName.IntubationCrossRoundPoint : FamilyImageName.IntubationCrossRound;
                    break;
                case ConnectDuctStyle.SlantingCrossRound:
                    imageName = pointSelect ? FamilyImageName.SlantingCrossRoundPoint : FamilyImageName.SlantingCrossRound;
                    break;
                // SideRound, VariableRound and BackForthRound reuse the rectangular images, so
                // round and rectangular versions of these styles show the same picture.
                case ConnectDuctStyle.SideRound:
                    imageName = pointSelect ? FamilyImageName.SidePoint : FamilyImageName.Side;
                    break;
                case ConnectDuctStyle.VariableRound:
                    imageName = pointSelect ? FamilyImageName.VariablePoint : FamilyImageName.Variable;
                    break;
                case ConnectDuctStyle.BackForthRound:
                    imageName = pointSelect ? FamilyImageName.BackForthPoint : FamilyImageName.BackForth;
                    break;
                    #endregion
            }

            // Path.Combine joins the parts with the platform separator and does not check that the
            // file exists.
            return Path.Combine(Product.FamilyImageLocation, FamilyTypeName.Duct, imageName + ".png");
        }
        #endregion

        #region 根据管件连接字符串获得风管连接
        /// <summary>
        /// 获得风管连接方式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnectDuctStyle GetDuctConnStyle(string connStr)
        {
            // Case-insensitive parse, so "variableround" gives VariableRound. Unlike
            // GetConnectStyle, case does not matter here; a null string throws
            // ArgumentNullException and an unknown name throws ArgumentException.
            return (ConnectDuctStyle)System.Enum.Parse(typeof(ConnectDuctStyle), connStr, true);
        }
        #endregion

        #region GetFamilySymbol
        /// <summary>
        /// Returns the FamilySymbol named fsName, loading its .rfa file when the document does not
        /// have it yet. On a failure that has a message, loadMSG is set and null is returned; the
        /// caller passes the same string back as its result. The load runs in a SubTransaction,
        /// which the Revit API only lets start while a Transaction is open on doc, so the caller
        /// must already be inside one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilySymbol GetFamilySymbol(
            string fsName,
            Document doc,
            ref string loadMSG)
        {
            FamilySymbol tagFS = null;

            // An empty name is reported as missing connection data on the element rather than as a
            // missing family, so the message refers to a parameter and not to the library.
            if (string.IsNullOrEmpty(fsName))
            {
                loadMSG = "风管连接方式指示信息不完整，请检查元素是否含有以下参数：【HY_风管连接方式_连接一】";

                return tagFS;
            }

            //获得文件中的族
            tagFS = BradaDor.GetFamilySymbol(fsName, doc);

            // The lookup in the document runs first, so a family already loaded is never read from
            // disk again.
            if (tagFS == null)
            {
                // Library layout: family root, then a folder per Revit version, then the duct type
                // folder, then fsName plus the .rfa extension; the file name must equal the symbol
                // name used in both lookups.
                string specPath = System.IO.Path.Combine(
                    Product.FamilyLocation,
                    RevitVersion.Version,
                    FamilyTypeName.Duct,
                    fsName + RevitFileExtension.rfa);

                // No load is tried when the file is absent, and no sub-transaction is opened in
                // that case.
                if (!System.IO.File.Exists(specPath))
                {
                    loadMSG = "族库中没有此族，请联系管理员。";

                    return tagFS;
                }

                // Wrapping the load in a SubTransaction lets a failed load be undone without
                // affecting the caller's outer transaction.
                SubTransaction trans = new SubTransaction(doc);

                trans.Start();

                Family tagF = null;

                // LoadFamily passes the loaded Family back through the out argument; a null Family
                // is treated as failure.
                doc.LoadFamily(specPath, out tagF);

                // On this failure path loadMSG is left as the caller passed it in, so the returned
                // message does not change.
                if (tagF == null)
                {
                    trans.RollBack();

                    return null;
                }

                // Looks the symbol up again now that the family is in the document; this can still
                // give null if fsName does not name a symbol inside the loaded family, and the
                // load is committed in either case.
                tagFS = BradaDor.GetFamilySymbol(fsName, doc);

                trans.Commit();
            }

            return tagFS;
        }
        #endregion

        #region SetDuctReduceFitting        
        /// <summary>
        /// Replaces the first transition fitting of each duct with the reducer family matching the
        /// shape of the first duct. Returns an error text when no single reducer name is found or
        /// the symbol cannot be got, and otherwise the message GetFamilySymbol left in re. The list
        /// must hold at least one duct, since ducts[0] is read before any check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SetDuctReduceFitting(
            IList<Duct> ducts)
        {
            string re = "";

            // All ducts are taken to be in the same document as the first; the symbol is found or
            // loaded only there.
            Document doc = ducts[0].Document;

            // Only the first duct's shape is read; a mixed list gets the family chosen for that
            // duct. BeSameShapeDucts can check the list before this call.
            int ductShape = GetDuctShape(ducts[0]);

            List<string> fitNames = new List<string>();

            //矩形
            if (ductShape == 1)
            {
                // GetDuctShape returns 1 for rectangular and 0 for round; oval (2) and invalid
                // (-1) match neither branch, so fitNames stays empty.
                fitNames = GetFittingNames(ConnectDuctStyle.Variable);
            }
            //圆形
            if (ductShape == 0)
            {
                fitNames = GetFittingNames(ConnectDuctStyle.VariableRound);
            }

            // Catches both an oval or invalid first duct (zero names) and any future change that
            // gives the reducer more than one name.
            if (fitNames.Count != 1)
            {
                return "变径族数量有误，请检查。";
            }

            // re is passed by reference so a load or lookup message set inside GetFamilySymbol
            // becomes this method's return value.
            FamilySymbol fs = GetFamilySymbol(
                fitNames[0],
                doc,
                ref re);

            if (fs == null)
            {
                return re;
            }

            // Each duct gets its own HYPiping wrapper; the same symbol fs is applied to every
            // duct.
            foreach (Duct item in ducts)
            {
                HYPiping<Duct> pipe = new HYPiping<Duct>(item);

                pipe.ChangeFirstTransition(fs);                
            }

            return re;
        }
        #endregion
        #region GetDuctShape
        /// <summary>
        /// Turns the duct's connector profile from the HYPiping wrapper into a small code: Round 0,
        /// Rectangular 1, Oval 2, and Invalid or any other value -1. SetDuctReduceFitting compares
        /// against 0 and 1, so these codes must not change without updating it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDuctShape(
            Duct duct)
        {
            HYPiping<Duct> pipe = new HYPiping<Duct>(duct);

            int reType = -1;

            ConnectorProfileType cpt = pipe.Shape;

            switch (cpt)
            {
                case ConnectorProfileType.Invalid:
                    reType = -1;
                    break;
                case ConnectorProfileType.Round:
                    reType = 0;
                    break;
                case ConnectorProfileType.Rectangular:
                    reType = 1;
                    break;
                case ConnectorProfileType.Oval:
                    reType = 2;
                    break;
                // Covers profile values not listed above, so the method always returns one of -1,
                // 0, 1 or 2.
                default: 
                    reType = -1;
                    break;
            }

            return reType;
        }
        #endregion

        #region 判断风管是否可以连接
        /// <summary>
        /// 判断风管是否可以连接
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BeSameShapeDucts(List<Duct> listDuct)
        {
            // Starts true so that a one-duct list counts as same-shape; shape is only a
            // placeholder until the first duct sets it.
            bool isSame = true;
            ConnectorProfileType shape = ConnectorProfileType.Invalid;

            // A null or empty list is reported as not connectable rather than trivially
            // same-shape.
            if (listDuct == null || listDuct.Count < 1)
            {
                return false;
            }

            for (int i = 0; i < listDuct.Count; i++)
            {
                HYPiping<Duct> currPipe = new HYPiping<Duct>(listDuct[i]);
                if (i == 0)
                {
                    // The first duct's shape becomes the reference that every later duct is
                    // compared with.
                    shape = currPipe.Shape;
                }
                else
                {
                    // Exact profile comparison, so a round and an oval duct differ; ducts that all
                    // report Invalid still count as the same shape.
                    if (currPipe.Shape != shape)
                    {
                        isSame = false;
                        // Stops at the first mismatch, since one differing duct is enough to
                        // return false.
                        break;
                    }
                }
            }

            return isSame;
        }
        #endregion
    }
}
