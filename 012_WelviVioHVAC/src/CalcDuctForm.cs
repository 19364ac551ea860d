/*
 * Holds the form's state and the helpers that compute duct air speed in m/s from a flow in m3/h
 * and a size in mm. The constructor loads the stored inputs and sets up saving and restoring of
 * control info. The event handlers call the two CalReYuanFeng overloads for a single speed, and
 * they call AddRound, which uses CreateListView, to fill a list of standard sizes with their
 * speeds. SelectItemBackColor then marks the row that matches the current size.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using WelviVio.DataModel;
using Assist;
using VelbeNex.FormUtility;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 计算风管流速
    /// </summary>
    public partial class CalcDuctForm : Form
    {
        /// <summary>
        /// 构造
        /// </summary>
        public CalcDuctForm()
        {
            // Controls must exist before the form is handed to ControlInfoManager.
            this.InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);//隐藏在任务栏中显示窗口标识解决方案。

            List<KeyValuePair<Control, bool>> informations = new List<KeyValuePair<Control, bool>>();
            // The stored info is keyed by the form's full type name.
            this.m_ControlInfoManagerOfForm = new ControlInfoManager(this, informations, "WelviVio.HVAC.CalcDuctForm", null);
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            this.m_HVACSetting = new WelviVio.DataModel.HVACUserSetting();
            this.m_CalcDuctSpeed = new CalcDuctSpeed();
            // The stored flow, type and sizes replace the default object; CalcDuctForm_Load copies
            // them into the controls.
            this.m_CalcDuctSpeed = m_HVACSetting.GetCalcDuctSpeed();
        }
        #region 字段
        /// <summary>
        /// Source and sink of the persisted calculation inputs.
        /// </summary>
        private WelviVio.DataModel.HVACUserSetting m_HVACSetting;
        /// <summary>
        /// Shared between Load, the type-change handler and FormClosing.
        /// </summary>
        private CalcDuctSpeed m_CalcDuctSpeed;
        private ControlInfoManager m_ControlInfoManagerOfForm;
        #endregion

        #region

        /// <summary>
        /// 根据标准确定标准直径字符串("*直径*")
        /// </summary>
        /// <returns>*直径*</returns>
        private List<int> GetRoundStandardList()
        {
            // Diameters in mm, in ascending order; each one becomes one row of the round list.
            return new List<int>() { 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 240, 250, 260, 280, 300, 320, 340, 360, 380, 400, 420, 450, 480, 500, 530, 560, 600, 630, 670, 700, 750, 800, 850, 900, 950, 1000, 1060, 1120, 1180, 1250, 1320, 1400, 1500, 1600, 1700, 1800, 1900, 2000 };
        }
        /// <summary>
        /// 根据标准确定标准长边字符串("长边宽*")
        /// </summary>
        /// <returns>长边宽*</returns>
        private List<int> GetRectangularLongSideStandardList()
        {
            // 13 side lengths in mm, used for both the width list and the height list of a
            // rectangular duct.
            return new List<int>() { 120, 160, 200, 250, 320, 400, 500, 630, 800, 1000, 1250, 1600, 2000 };
        }
        #endregion

        #region
        /// <summary>
        /// 根据计算圆形风管风速
        /// </summary>
        ///  <param name="d">直径(mm)</param>
        ///  <param name="q">风管流量(m3/h)</param>
        ///  <returns>圆形风管风速(m/s)</returns>
        private double CalReYuanFeng(double q, int d)
        {
            double speed = 0;

            //换算为m3/s
            q = q / 3600;
            // The diameter is converted from mm to m, and the speed is the flow divided by the
            // circular area πd²/4. Example: 1000 m3/h at 500 mm gives 0.2778 / 0.19635 ≈ 1.41 m/s
            // before CutOffEfficacious.
            double DD = (double)d / 1000;
            speed = q / (Math.PI * DD * DD / 4);

            speed = Convert.ToDouble(StringTools.CutOffEfficacious(speed.ToString(), 2));

            return speed;
        }

        #endregion

        #region
        /// <summary>
        /// //根据直径规格渲染列表
        /// </summary>
        /// <param name="standardStr">值</param>
        /// <param name="listView">要渲染的列表</param>
        /// <param name="column">要渲染的列</param>
        /// <param name="duct_h">如果选择高度渲染时, 传递高度显示单列表颜色状态</param>
        private void AddRound(List<int> standardStr, ListView listView, string column, int duct_h)
        {
            // Both rows and columns are cleared so that repeated rebuilds don't stack extra
            // columns.
            listView.Items.Clear();
            listView.Columns.Clear();
            // The flow is read again from the text box on each rebuild, so the listed speeds
            // follow the current flow.
            double DuctFlow = Convert.ToDouble(this.txtDuctFlow.Text);

            this.CreateListView(ref listView, column);

            // A negative duct_h selects round mode, where each row's speed depends on its diameter
            // alone.
            if (duct_h < 0)
            {
                foreach (int item in standardStr)
                {
                    ListViewItem lvItem = new ListViewItem();
                    lvItem.SubItems.Clear();
                    lvItem.SubItems[0].Text = item.ToString();
                    double speed = this.CalReYuanFeng(DuctFlow, item);
                    lvItem.SubItems.Add(speed.ToString());
                    listView.Items.Add(lvItem);
                }
            }
            else
            {
                foreach (int item in standardStr)
                {
                    ListViewItem lvItem = new ListViewItem();
                    lvItem.SubItems.Clear();
                    lvItem.SubItems[0].Text = item.ToString();
                    // Each standard size is paired with duct_h as the other side. The area is w*h,
                    // so the same overload serves both the width list and the height list.
                    double speed = this.CalReYuanFeng(DuctFlow, item, duct_h);
                    lvItem.SubItems.Add(speed.ToString());
                    listView.Items.Add(lvItem);
                }
            }
        }
        private void CreateListView(ref ListView listView, string column)
        {
            listView.GridLines = true;//是否绘制网格 
            listView.FullRowSelect = true;//是否可以选择行 
            listView.View = System.Windows.Forms.View.Details;//设置显示格式.明细显示(每一列都可以当作主列) 
            listView.Scrollable = true;//在需要的时候自动显示滚动条 
            listView.MultiSelect = false;//禁止多选 
            listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;//禁用点击列头事件

            // Two 50-pixel columns: the size, with the caption passed in, and the speed, whose
            // caption comes from the resources.
            listView.Columns.Add(column, 50, HorizontalAlignment.Left);
            listView.Columns.Add(LanguageResourceHelper.GetString("ControlText36"), 50, HorizontalAlignment.Left);
            listView.Visible = true;
        }
        #endregion
        /// <summary>
        /// 返回查找速度
        /// </summary>
        /// <param name="duct_w">宽度(mm)</param>
        /// <param name="duct_h">高度(mm)</param>
        /// <param name="q">风管流量(m3/h)</param>
        /// <returns></returns>
        private double CalReYuanFeng(double q, int duct_w, int duct_h)
        {
            double speed = 0;

            //换算为m3/s
            speed = (q / 3600) / //
                (((double)duct_w / 1000) * //
                ((double)duct_h / 1000));

            speed = Convert.ToDouble(StringTools.CutOffEfficacious(speed.ToString(), 2));
            return speed;
        }
        /// <summary>
        /// 选项backgroudColor
        /// </summary>
        /// <param name="lsv"></param>
        /// <param name="val"></param>
        private void SelectItemBackColor(ListView lsv, int val)
        {

            Color bkG = lsv.BackColor;
            Color bkGSelect = Color.LightSkyBlue;
            foreach (ListViewItem item in lsv.Items)
            {
                item.BackColor = bkG;
                // Each row equal to val is selected, scrolled into view, focused and colored. When
                // no row matches, only the backgrounds are reset.
                if (Convert.ToInt32(item.SubItems[0].Text) == val)
                {
                    lsv.Items[item.Index].Selected = true;
                    lsv.Items[item.Index].EnsureVisible();
                    lsv.Items[item.Index].Focused = true;
                    lsv.Items[item.Index].BackColor = bkGSelect;
                }
            }
        }


    }
}
