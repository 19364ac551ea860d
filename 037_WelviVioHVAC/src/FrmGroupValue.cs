/*
 * Lets the user pick the air-terminal families to place together, loaded from the "xl"
 * configuration table, and returns them as Revit family symbols with a placement mode and an
 * airflow value. On load the library list is read, filtered to family type 1 and shown with
 * images; saved user settings then restore the mode, the airflow, the preset schemes and, when no
 * count limit is set, the last chosen terminals. The user moves families from the library list
 * into the ordered terminal list, reorders or clears it, and can save that list as a named preset
 * scheme or apply a scheme back into it. Confirming resolves each chosen entry to a FamilySymbol
 * through SpaceFamilyDataReader, fills LayFamilySymbol, Distance and nLayType, and writes the
 * settings back. UpdateControlState is rerun after list and selection changes so the buttons match
 * the current state.
 */
using Autodesk.Revit.DB;
using WelviVio.LIB;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WelviVio.DataModel;
using WelviVio.LIB.HYControls;
using System.Runtime.InteropServices; //引入控制句柄

using WelviVio.Controls;

namespace WelviVio.HVAC
{
    public partial class FrmGroupValue : System.Windows.Forms.Form
    {
        #region 变量
        /// <summary>
        /// xl风口族名称
        /// </summary>
        string strConfigTableName = "xl";
        /// <summary>
        ///当前文档 
        /// </summary>
        Autodesk.Revit.DB.Document m_document = null;
        //风口一对多数量控制
        private int m_MaxControlNum;
        /// <summary>
        /// Library entries from the xl table: Tag holds the record id, which is converted to an
        /// integer for lookups; Value is opened as an image file path; Name is the display text and
        /// also the image key.
        /// </summary>
        List<ListItem> lsyAllFK = null; //用来储存所有在xl风口里的群组
        /// <summary>
        /// Written by btnOK_Click from the radio buttons; both constructors start it at 1.
        /// </summary>
        public int nLayType; //放置方式，1:按模型风管段放置，2：按最大风量放满，最小风量控制

        /// <summary>
        /// Backing field for Distance; after a confirm it holds the airflow from txtAirflow,
        /// rounded to an integer.
        /// </summary>
        int nDistance;
        List<Autodesk.Revit.DB.FamilySymbol> lstSymbol; //用来储存所有的族
        #endregion

        #region 属性
        /// <summary>
        /// 风量
        /// </summary>
        public int Distance { get => nDistance; set => nDistance = value; }
        /// <summary>
        /// Rebuilt by btnOK_Click in terminal-list order; entries whose symbol lookup returns null
        /// are left out, so it can hold fewer symbols than the list had items.
        /// </summary>
        public List<Autodesk.Revit.DB.FamilySymbol> LayFamilySymbol { get => lstSymbol; set => lstSymbol = value; }
        #endregion

        #region 构造函数
        /// <summary>
        /// Leaves m_document null and m_MaxControlNum at 0, so no count limit applies and the hint
        /// label stays hidden.
        /// </summary>
        public FrmGroupValue()
        {
            nLayType = 1;
            InitializeComponent();
            var processHelper = new HYProcessTools();
            processHelper.ShowInTaskbarChange(this);
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="document">文档</param>
        /// <param name="nNumMax">控制数量，如果为0，则无限制</param>
        public FrmGroupValue(Autodesk.Revit.DB.Document document, int nNumMax = 0)
        {
            nLayType = 1;
            InitializeComponent();
            var processHelper = new HYProcessTools();
            processHelper.ShowInTaskbarChange(this);

            this.m_document = document;
            this.Icon = LIB.Resource.WelviVioIcon;
            // Any positive value caps the terminal list in AddItemByName2directoryFromAll,
            // ApplyScheme and btnOK_Click, and keeps the terminal list from being saved or
            // restored.
            m_MaxControlNum = nNumMax;
            if (m_MaxControlNum > 0)
            {
                label1.Visible = true;
                label1.Text = string.Format("最大风口数量不能超过{0}个", m_MaxControlNum);
            }
        }

        #endregion

        /// <summary>
        /// 窗体控件初始化加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmGroupValue_Load(object sender, System.EventArgs e)
        {
            // Spacing is the image size plus 30 horizontally and 10 vertically for the library
            // list; with the designer's 80x80 list this sends 110 by 90. lvTerminal uses its 70x70
            // list with no margin.
            System.Drawing.Size srb = lvAllFamily.LargeImageList.ImageSize;
            SetListViewSpacing(lvAllFamily, srb.Width + 30, srb.Height + 10);
            srb = lvTerminal.LargeImageList.ImageSize;
            SetListViewSpacing(lvTerminal, srb.Width, srb.Height);

            // LoadAllFamilies must run before ReadUserSetting, because saved schemes and terminal
            // ids are resolved by looking them up in lsyAllFK.
            LoadAllFamilies();
            ReadUserSetting();
            // Called with null arguments to set the buttons for the lists just restored.
            UpdateControlState(null, null);
        }

        /// <summary>
        /// Win32 SendMessage from User32, used only by SetListViewSpacing.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// 设置ListView图标间距
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void SetListViewSpacing(System.Windows.Forms.ListView lst, int x, int y)
        {
            // Packs x into the high 16 bits and y into the low 16 bits of lParam: x = 110 and y =
            // 90 give 110 * 65536 + 90 = 7209050. Reading lst.Handle creates the window handle if
            // it does not exist yet.
            SendMessage(lst.Handle, 0x1035, 0, x * 65536 + y);
        }

        /// <summary>
        /// 是否显示放置方式
        /// </summary>
        /// <param name="bShow"></param>
        public void IsShowLayType(bool bShow)
        {
            // Only the three placement controls follow bShow; the OK button text changes on every
            // call, whatever bShow is.
            rbByMaxAirflow.Visible = txtAirflow.Visible = rbByModel.Visible = bShow;
            btnOK.Text = "直接新建";
        }

        //加载所有族并在listview中加载
        void LoadAllFamilies()
        {
            SpaceFamilyDataReader dbReader = new SpaceFamilyDataReader();
            // Entries are sorted by Name before filtering, so the library list shows them
            // alphabetically.
            lsyAllFK = dbReader.GetAllNameAndImage(strConfigTableName);

            //排序按名字
            lsyAllFK = lsyAllFK.OrderBy(x => x.Name).ToList();
            UserFilter();
            DisplayListViewItemUsingImageList_LargeImage(lsyAllFK, lvAllFamily);
        }
        //读取所有中的组合族
        void UserFilter()
        {
            // Walks from the end so RemoveAt does not shift entries still to be visited. An entry
            // is removed when its 族类型 row converts to a number other than 1; entries with no such
            // row stay.
            SpaceFamilyDataReader dbReader = new SpaceFamilyDataReader();
            //除去组合族
            for (int i = lsyAllFK.Count - 1; i >= 0; i--)
            {
                ListItem item = lsyAllFK[i];
                // Each entry's Tag is read back as the integer record id expected by GetInfoById.
                List<ListItem> lsyData = dbReader.GetInfoById(strConfigTableName, System.Convert.ToInt32(item.Tag.ToString()));
                foreach (ListItem tt in lsyData)
                {
                    if (tt.Name.Equals("族类型"))
                    {
                        if (System.Convert.ToInt32(tt.Value) != 1)
                        {
                            lsyAllFK.RemoveAt(i);
                        }
                    }
                }
            }
        }

        //在listview中加载
        void DisplayListViewItemUsingImageList_LargeImage(List<ListItem> ci, ListView ch)
        {
            // Clears both items and images before refilling, so calling it again replaces rather
            // than appends.
            ch.Items.Clear();
            ch.LargeImageList.Images.Clear();
            ch.LargeImageList.ImageSize = new System.Drawing.Size(80, 80);
            for (int i = 0; i < ci.Count; i++)
            {
                ListItem item = ci[i];
                //添加图片
                ch.LargeImageList.Images.Add(item.Name, System.Drawing.Image.FromFile(item.Value));
                ListViewItem addItem = new ListViewItem();
                addItem.Text = item.Name;
                // Tag keeps the whole ListItem so later handlers can reach the id, name and image
                // path.
                addItem.Tag = item;
                addItem.ImageKey = item.Name;
                ch.Items.Add(addItem);
            }
            if (ch.Items.Count > 0)
            {
                // Preselects the first entry, so btnAdd has a selection to add without a click.
                ch.Items[0].Selected = true;
            }
        }


        /// <summary>
        /// 读取用户设置
        /// </summary>
        void ReadUserSetting()
        {
            string strResult;
            // Keys live under the FrmGroupValue section: BuildType, LayValue, AllName and CuxAdd,
            // the same ones SaveUserSetting writes.
            DataModel.UserSetting userSetting = new DataModel.UserSetting();
            //放置方式
            if (Convert.ToInt32(userSetting.GetValue("FrmGroupValue", "BuildType")) == 1)
            {
                // BuildType 1 selects rbByModel with the airflow box disabled; any other value
                // falls to rbByMaxAirflow with the box enabled.
                rbByModel.Checked = true;
                txtAirflow.Enabled = false;
            }
            else
            {
                rbByMaxAirflow.Checked = true;
                txtAirflow.Enabled = true;
            }
            //风量
            txtAirflow.Text = userSetting.GetValue("FrmGroupValue", "LayValue");
            //预设方案组
            strResult = userSetting.GetValue("FrmGroupValue", "AllName");
            // AllName is the scheme string written by ReadToString; for example "|所有风口1:12,15,"
            // gives scheme 所有风口1 holding the entries with ids 12 and 15.
            ReadToListViewAllFK(strResult);
            // Under a count limit the previously chosen terminals are not restored.
            if (m_MaxControlNum > 0)
            {
                return;
            }
            strResult = userSetting.GetValue("FrmGroupValue", "CuxAdd");
            // CuxAdd is the comma list SaveUserSetting writes with a leading comma, such as
            // ",12,15"; the empty first piece is skipped and each id is matched against the Tag of
            // lsyAllFK entries, so ids no longer in the library are dropped.
            string[] strTemps = strResult.Split(',');
            foreach (string item in strTemps)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    foreach (ListItem Info in lsyAllFK)
                    {
                        if (Info.Tag.ToString().Equals(item))
                        {
                            // Restored in saved order, each added item becoming the selected one.
                            AddItemByName2directoryFromAll(Info);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 保存用户设置
        /// </summary>
        void SaveUserSetting()
        {
            DataModel.UserSetting userSetting = new DataModel.UserSetting();
            //保存放置状态
            if (rbByModel.Checked)
            {
                // BuildType is written as 1 or 2, the same codes nLayType uses.
                userSetting.WriteValue("FrmGroupValue", "BuildType", "1");
            }
            else
            {
                userSetting.WriteValue("FrmGroupValue", "BuildType", "2");
            }
            //保存风量值
            userSetting.WriteValue("FrmGroupValue", "LayValue", txtAirflow.Text);
            //组合族数据
            userSetting.WriteValue("FrmGroupValue", "AllName", ReadToString());
            //多族放置，所有族的显示不处理
            if (m_MaxControlNum > 0)
            {
                // Mirrors ReadUserSetting: under a count limit this call leaves CuxAdd untouched.
                return;
            }
            //保存手动添加到风口列表里面的族
            string strallname = "";
            foreach (ListViewItem item in lvTerminal.Items)
            {
                ListItem items = item.Tag as ListItem;
                // Each id gets a leading comma, so two terminals with ids 12 and 15 give ",12,15".
                strallname += "," + items.Tag.ToString();
            }
            userSetting.WriteValue("FrmGroupValue", "CuxAdd", strallname);
        }

        #region 窗体事件处理
        /// <summary>
        /// 在所有族中双击选择族，到风口 （添加到常用）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddSelectedFamily(object sender, System.EventArgs e)
        {
            // Shared by the library double-click and btnAdd; MultiSelect is off, so only the first
            // selected item is used.
            if (lvAllFamily.SelectedItems.Count < 1)
            {
                return;
            }
            AddItemByName2directoryFromAll(lvAllFamily.SelectedItems[0].Tag as ListItem);
        }

        /// <summary>
        /// 将某族（视图item）添加到 风口的列表中
        /// </summary>
        /// <param name="li"></param>
        void AddItemByName2directoryFromAll(ListItem li)
        {
            if (li == null)
            {
                return;
            }
            //多族放置，有族数量限制
            if (m_MaxControlNum > 0 && lvTerminal.Items.Count >= m_MaxControlNum)
            {
                // Additions are ignored without a message once the list holds m_MaxControlNum
                // items.
                return;
            }
            // The image goes into imgListSmall, which lvTerminal uses for both its large and small
            // images.
            lvTerminal.LargeImageList.Images.Add(li.Name, System.Drawing.Image.FromFile(li.Value));
            ListViewItem addItem = new ListViewItem();
            addItem.Text = li.Name;
            addItem.Tag = li;
            addItem.ImageKey = li.Name;
            lvTerminal.Items.Add(addItem);
            // Selecting the new item raises SelectedIndexChanged, which reruns UpdateControlState.
            addItem.Selected = true;
        }


        /// <summary>
        /// 风口，双击删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveTerminal(object sender, System.EventArgs e)
        {
            RemoveSelectedItem(lvTerminal);
            UpdateControlState(null, null);
        }
        /// <summary>
        /// 删除当前选中的 项
        /// </summary>
        /// <param name="li"></param>
        void RemoveSelectedItem(ListView li)
        {
            // Used for both lvTerminal and lvScheme.
            if (li.SelectedItems.Count < 1)
            {
                return;
            }
            // After removal the item now at the same index, the old next one, is selected; if the
            // last item was removed the new last one is selected. Example: with A, B, C and C
            // selected, removing C leaves two items and selects B; removing the only item selects
            // nothing.
            int index = li.SelectedItems[0].Index;
            li.Items.Remove(li.SelectedItems[0]);
            li.Refresh();
            if (li.Items.Count > index)
            {
                li.Items[index].Selected = true;
            }
            else if (li.Items.Count == index && index > 0)
            {
                index--;
                index = index >= 0 ? index : 0;
                li.Items[index].Selected = true;
            }
        }



        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Checks run in order: an empty list, then the count limit, then the airflow text.
            if (lvTerminal.Items.Count <= 0)
            {
                BelbeTec.Error("请选择风口族");
                return;
            }
            if (m_MaxControlNum > 0 && lvTerminal.Items.Count > m_MaxControlNum)
            {
                BelbeTec.Error(string.Format("选择的风口数量不能大于{0}", m_MaxControlNum));
                return;
            }
            // The range 100 to 100000 repeats the MostValue set on txtAirflow. The text is parsed
            // as a number that may have a fraction; Distance keeps the rounded value.
            double dAirflow;
            if (!double.TryParse(txtAirflow.Text, out dAirflow) || dAirflow > 100000 || dAirflow < 100)
            {
                BelbeTec.Error("请填写正确的风量（数字【100~100000】m³/h支持小数）");
                return;
            }
            FamilySymbol fs = null;
            SpaceFamilyDataReader bbBtnReader = new SpaceFamilyDataReader();
            LayFamilySymbol = new List<FamilySymbol>();
            LayFamilySymbol.Clear();
            foreach (ListViewItem obj in lvTerminal.Items)
            {
                ListItem limm = obj.Tag as ListItem;
                // Each entry's Tag id is resolved against m_document in the xl table;
                // LayFamilySymbol follows the terminal list order, so the move buttons decide the
                // order of the result.
                fs = bbBtnReader.GetFamilySymbolByIdSubTran(Convert.ToInt32(limm.Tag.ToString()), strConfigTableName, null, m_document);
                if (fs != null)
                {
                    LayFamilySymbol.Add(fs);
                }
            }
            //风量
            Distance = Convert.ToInt32(dAirflow);
            nLayType = rbByModel.Checked ? 1 : 2;
            // Settings are written only on a successful confirm; cancelling leaves the stored
            // values as they were.
            SaveUserSetting();
            // Setting DialogResult closes the form when it is shown as a modal dialog.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearAll_Click(object sender, System.EventArgs e)
        {
            // Also used by ApplyScheme to empty the list before refilling it.
            lvTerminal.Items.Clear();
            lvTerminal.Refresh();
            UpdateControlState(null, null);
        }

        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMoveUp_Click(object sender, System.EventArgs e)
        {
            if (lvTerminal.SelectedItems == null) return;
            // Rebuilds the whole Items collection with the selected item and its upper neighbour
            // swapped: A, B, C with B selected becomes B, A, C.
            int nIndex = lvTerminal.SelectedItems[0].Index;
            if (nIndex <= 0) return;// 最上一层不可上移

            //缓冲的临时集合
            List<ListViewItem> lstTemp = new List<ListViewItem>();
            foreach (ListViewItem s in lvTerminal.Items)
            {
                lstTemp.Add(s);
            }
            lstTemp[nIndex] = lvTerminal.Items[nIndex - 1];
            lstTemp[nIndex - 1] = lvTerminal.Items[nIndex];
            //清除原有的
            lvTerminal.Items.Clear();
            //按照排好的循序进行添加
            foreach (ListViewItem forOperate in lstTemp)
            {
                lvTerminal.Items.Add(forOperate);
            }
            // Refreshes the buttons after the list was rebuilt.
            UpdateControlState(null, null);
        }

        /// <summary>
        /// 下移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMoveDown_Click(object sender, System.EventArgs e)
        {
            if (lvTerminal.SelectedItems == null) return;
            // Same rebuild as moving up, swapping with the lower neighbour: A, B, C with B
            // selected becomes A, C, B.
            int nIndex = lvTerminal.SelectedItems[0].Index;
            if (nIndex >= lvTerminal.Items.Count - 1) return;// 最后一层不可下移
            //缓冲的临时集合
            List<ListViewItem> lstTemp = new List<ListViewItem>();
            foreach (ListViewItem s in lvTerminal.Items)
            {
                lstTemp.Add(s);
            }
            lstTemp[nIndex] = lvTerminal.Items[nIndex + 1];
            lstTemp[nIndex + 1] = lvTerminal.Items[nIndex];
            //清除原有的
            lvTerminal.Items.Clear();
            //按照排好的循序进行添加
            foreach (ListViewItem forOperate in lstTemp)
            {
                lvTerminal.Items.Add(forOperate);
            }
            UpdateControlState(null, null);
        }

        /// <summary>
        /// 风口的控件状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateControlState(object sender, System.EventArgs e)
        {
            //风口管道
            if (lvTerminal.Items.Count <= 0) // 风口无信息
            {
                // With an empty terminal list every terminal action is off, including saving a new
                // scheme.
                btnClearAll.Enabled = false;
                btnNewScheme.Enabled = false;
                btnRemove.Enabled = false;
                btnMoveUp.Enabled = false;
                btnMoveDown.Enabled = false;
            }
            else
            {
                if (lvTerminal.SelectedItems.Count == 0)
                {
                    btnRemove.Enabled = false;
                    btnMoveUp.Enabled = false;
                    btnMoveDown.Enabled = false;
                }
                else
                {
                    // Move buttons follow position: the first item can only move down, the last
                    // only up, a middle one both; the single-item check below then turns both off.
                    // Example: three items with index 1 selected enables both.
                    int index = lvTerminal.SelectedItems[0].Index;
                    //当前选中的位置控制
                    if (index == 0)
                    {
                        btnMoveUp.Enabled = false;
                        btnMoveDown.Enabled = true;

                    }
                    else if (index == lvTerminal.Items.Count - 1)
                    {
                        btnMoveUp.Enabled = true;
                        btnMoveDown.Enabled = false;
                    }
                    else
                    {
                        btnMoveUp.Enabled = true;
                        btnMoveDown.Enabled = true;
                    }
                    //只有一项点不了上下
                    if (lvTerminal.Items.Count == 1)
                    {
                        btnMoveUp.Enabled = false;
                        btnMoveDown.Enabled = false;
                    }
                    btnRemove.Enabled = true;
                }
                btnClearAll.Enabled = true;
                // A new scheme can be saved whenever the terminal list has items, selected or not.
                btnNewScheme.Enabled = true;
            }
            //预设方案组
            if (lvScheme.Items.Count <= 0 || lvScheme.SelectedItems.Count <= 0)// 无预设方案组信息
            {
                // Rename and Apply need a selected scheme, not just a non-empty scheme list.
                btnRename.Enabled = false;
                btnApply.Enabled = false;
            }
            else
            {
                btnRename.Enabled = true;
                btnApply.Enabled = true;
            }
        }

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnNewScheme_Click(object sender, System.EventArgs e)
        {
            // myReadToList returns null for an empty terminal list, which leads to the error
            // message.
            List<ListItem> liSource = myReadToList();
            if (liSource == null)
            {
                BelbeTec.Error("当前没有选择任何的风口族");
                return;
            }
            string strdir = "所有风口";
            int index = 1;
            foreach (ListViewItem item in lvScheme.Items)
            {
                string strText = item.Text;
                // Only names containing "所有风口" count toward the next number; the next default name
                // is the highest existing suffix plus 1. Example: "所有风口1" and "所有风口3" give
                // "所有风口4". A renamed item that contains the prefix but has a non-numeric suffix
                // is not counted.
                int nSuffix;
                if (strText.IndexOf(strdir) > -1 && int.TryParse(strText.Substring(strdir.Length), out nSuffix))
                {
                    if (nSuffix >= index)
                    {
                        index = nSuffix + 1;
                    }
                }
            }
            string strNameGroup = strdir + index;
            ListViewItem addItem = new ListViewItem();
            addItem.Text = strNameGroup;
            // Tag gets a fresh list built from the current terminal entries, so later edits to the
            // terminal list do not change this scheme.
            addItem.Tag = liSource;
            lvScheme.Items.Add(addItem);
        }
        /// <summary>
        /// 从字符串添加进入预设方案组
        /// </summary>
        /// <param name="strName"></param>
        void ReadToListViewAllFK(string strName)
        {
            // Reads the format ReadToString writes: schemes separated by "|", name and ids split
            // on ":", ids separated by commas. Splitting on "|" leaves an empty first piece, which
            // is skipped.
            if (string.IsNullOrEmpty(strName.Trim()))
            {
                return;
            }
            string[] strData = strName.Split('|');
            foreach (var item in strData)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    string[] strInfo = item.Split(':');
                    //动态添加listview
                    ListViewItem addItem = new ListViewItem();
                    addItem.Text = strInfo[0];
                    // Ids not found in lsyAllFK are dropped; a scheme with none found gets a null
                    // Tag.
                    addItem.Tag = StringToList(strInfo[1]);
                    lvScheme.Items.Add(addItem);
                }
            }
            if (lvScheme.Items.Count >= 1)
            {
                // The first scheme is preselected, so Rename and Apply start enabled after load.
                lvScheme.Items[0].Selected = true;
            }
        }



        /// <summary>
        /// 取得风口listview中的族
        /// </summary>
        /// <returns></returns>
        List<ListItem> myReadToList()
        {
            if (lvTerminal.Items.Count <= 0)
            {
                return null;
            }
            else
            {
                // Holds the ListItem references taken from the terminal items in list order; only
                // the list itself is new.
                List<ListItem> liResult = new List<ListItem>();
                foreach (ListViewItem item in lvTerminal.Items)
                {
                    liResult.Add(item.Tag as ListItem);
                }
                if (liResult.Count > 0)
                {
                    return liResult;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 按保存的族名赋值
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        List<ListItem> StringToList(string strName)
        {
            if (string.IsNullOrEmpty(strName))
            {
                return null;
            }
            // Each comma piece is compared with the string form of every library entry's Tag; the
            // result follows the stored id order, so "15,12," gives the entry for 15 and then the
            // one for 12.
            string[] strInfo = strName.Split(',');
            List<ListItem> liResult = new List<ListItem>();
            foreach (string item in strInfo)
            {
                foreach (ListItem Info in lsyAllFK)
                {
                    if (Info.Tag.ToString().Equals(item))
                    {
                        liResult.Add(Info);
                    }
                }
            }
            if (liResult.Count > 0)
            {
                return liResult;
            }
            else { return null; }

        }

        /// <summary>
        /// 按fk集合保存
        /// </summary>
        /// <returns></returns>
        string ReadToString()
        {
            // Returns null when there are no schemes; otherwise each scheme adds "|name:" followed
            // by each id and a comma, so scheme A with 12 and 15 plus scheme B with 7 give
            // "|A:12,15,|B:7,".
            string strResult = null;
            foreach (ListViewItem item in lvScheme.Items)
            {
                string strLast = "|" + item.Text + ":";
                // A scheme whose Tag is null (StringToList found none of its ids in the library)
                // is written with an empty id list.
                foreach (ListItem items in (item.Tag as List<ListItem>) ?? new List<ListItem>())
                {
                    strLast = strLast + items.Tag.ToString() + ",";
                }
                strResult += strLast;
            }
            return strResult;
        }

        /// <summary>
        /// 应用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ApplyScheme(object sender, System.EventArgs e)
        {
            if (lvScheme.SelectedItems.Count <= 0)
            {
                WelviVio.Controls.BelbeTec.Error("当前没有组合族风口");
                return;
            }
            // Replaces the terminal list with the scheme's entries in stored order; under a count
            // limit it stops once the limit is reached, keeping the first entries.
            btnClearAll_Click(null, null);
            foreach (ListItem items in (lvScheme.SelectedItems[0].Tag as List<ListItem>) ?? new List<ListItem>())
            {
                //多族放置，有族数量限制
                if (m_MaxControlNum > 0 && lvTerminal.Items.Count >= m_MaxControlNum)
                {
                    return;
                }
                lvTerminal.LargeImageList.Images.Add(items.Name, System.Drawing.Image.FromFile(items.Value));
                ListViewItem additem = new ListViewItem();
                additem.Text = items.Name;
                additem.Tag = items;
                additem.ImageKey = items.Name;
                lvTerminal.Items.Add(additem);
                // Each added item becomes selected, so the last one added ends up selected.
                additem.Selected = true;
            }
        }

        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRename_Click(object sender, System.EventArgs e)
        {
            if (lvScheme.SelectedItems.Count <= 0)
            {
                WelviVio.Controls.BelbeTec.Error("当前没有选择组合族");
                return;
            }
            // The selected scheme is deleted through RemoveSelectedItem; changing a name happens
            // through the list's in-place label editing, checked in lvScheme_AfterLabelEdit.
            RemoveSelectedItem(lvScheme);
        }
        /// <summary>
        /// 标签改名后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void lvScheme_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // Label is null when the edit ends without a change, and the item keeps its text.
            if (e.Label == null) return;
            if (string.IsNullOrEmpty(e.Label.Trim()))
            {
                WelviVio.Controls.BelbeTec.Error("组合族名不能为空");
                // CancelEdit keeps the old name in place.
                e.CancelEdit = true;
                return;
            }
            // These three characters are the separators ReadToString and ReadToListViewAllFK use,
            // so a name holding one would split wrongly when the scheme string is read back.
            if (e.Label.IndexOfAny(new char[] { '|', ':', ',' }) > -1)
            {
                WelviVio.Controls.BelbeTec.Error("成组名称中不能包含有以下字符\" | : ，\"");
                e.CancelEdit = true;
                return;
            }
            //验证是否有重复的
            foreach (ListViewItem item in lvScheme.Items)
            {
                // Compares with every other scheme name by exact, case-sensitive match; the edited
                // item is taken to be lvScheme.SelectedItems[0].
                if (!(item == lvScheme.SelectedItems[0]))
                {
                    if (item.Text.Equals(e.Label))
                    {
                        WelviVio.Controls.BelbeTec.Error(string.Format("当前项目中已经存在“{0}”这个成组名称，请更换其他名称", e.Label));
                        e.CancelEdit = true;
                        return;
                    }
                }

            }
        }
        /// <summary>
        /// 放置方式改变时，控制风量输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LayType_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio buttons share this handler; the airflow box is enabled only in the
            // max-airflow mode.
            txtAirflow.Enabled = !rbByModel.Checked;
        }
        #endregion
    }
}
