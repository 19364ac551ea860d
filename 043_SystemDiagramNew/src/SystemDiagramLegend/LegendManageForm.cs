/*
 * Runs a Revit dialog for browsing legend groups read from an XML data file, previewing one in any
 * of four directions, rescaling it, and adding, deleting or renaming groups, then handing a chosen
 * legend back to the caller for selection or drawing. On Load the groups are read, a two-level
 * tree is built with kind titles at the top and group names below, and the last selected name,
 * direction and drawing scale are restored from a file in the temp folder; on closing those three
 * values are written back. The preview lists are supplied in DefWndProc when a custom window
 * message arrives, and any change of tree node or direction resets the zoom track bar. After the
 * dialog closes, the caller reads theResultType, CurrentSelectedLegendGroup,
 * CurrentSelectedLegend, DrawLegendScale and GetLegendDirection to decide what to do.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using WelviVio.LIB.HYControls;
using SystemDiagramNew.TypeDefinition;


namespace SystemDiagramNew.SystemDiagramLegend
{
    /// <summary>
    /// 图例管理窗口
    /// </summary>
    public class LegendManageForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 结果类型
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// Default result, kept when the dialog is cancelled or closed without a successful
            /// select or draw; RT_OnSelect and RT_OnDrawing are set only after GetSelectedLegend
            /// has succeeded.
            /// </summary>
            RT_OnOk = 0,
            RT_OnSelect,
            RT_OnDrawing
        }

        /// <summary>
        /// 初始化预览窗口的消息
        /// </summary>
        private const int WM_USER_INITIALIZE_PREVIEWER = 1125;

        /// <summary>
        /// 图例组数据
        /// </summary>
        private List<DataDefine.LegendGroup> LegendGroupDatas = null;

        /// <summary>
        /// 预览窗口
        /// </summary>
        private Previewer m_Previewer = null;
        /// <summary>
        /// 滚动条的值
        /// </summary>
        private int m_TrackBarValue = 1;

        /// <summary>
        /// 结果类型
        /// </summary>
        private ResultType m_Result = ResultType.RT_OnOk;

        /// <summary>
        /// 外部命令数据
        /// </summary>
        private Autodesk.Revit.UI.ExternalCommandData ExternalCommandData;

        /// <summary>
        /// Designer container for the context menu and image list; it is disposed in Dispose(bool).
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private HYGroupBoxBlackSide m_LegendGroupBox;
        private System.Windows.Forms.RadioButton m_DownDirectionRBtn;
        private System.Windows.Forms.RadioButton m_LeftDirectionRBtn;
        private System.Windows.Forms.RadioButton m_UpDirectionRBtn;
        private System.Windows.Forms.RadioButton m_RightDirectionRBtn;
        private System.Windows.Forms.Button m_CancelBtn;
        private System.Windows.Forms.ImageList m_ImageList;
        private System.Windows.Forms.TreeView m_LegendTreeView;
        private System.Windows.Forms.Button m_SelectBtn;
        /// <summary>
        /// Zoom slider whose range is -10 (the minimum set in InitializeComponent) to the TrackBar
        /// default maximum of 10; OnScroll_TrackBar turns its position into a scale factor.
        /// </summary>
        private System.Windows.Forms.TrackBar m_ScaleTrackBar;
        private System.Windows.Forms.Button m_SaveLegendBtn;
        private System.Windows.Forms.Button m_DrawBtn;
        /// <summary>
        /// Drawing scale text, checked by OnCheckTextBox when focus leaves it, read by
        /// DrawLegendScale, and saved to and restored from the temp file.
        /// </summary>
        private System.Windows.Forms.TextBox m_LegendScaleTBtn;
        private System.Windows.Forms.Label m_ScaleLabel;
        private System.Windows.Forms.ContextMenuStrip m_LegendContextMenu;
        private System.Windows.Forms.ToolStripMenuItem m_AddLegendMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_DeleteLegendMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_RenameLegendMenuItem;
        private HYGroupBoxBlackSide m_ScaleGroupBox;
        private HYGroupBoxBlackSide m_OperationGroupBox;
        private HYGroupBoxBlackSide m_DirectionGroupBox;
        /// <summary>
        /// Never drawn into itself; only its position and size are used to place the Previewer in
        /// InitPreviewer.
        /// </summary>
        private System.Windows.Forms.Panel m_PreviewerPanel;
        private System.Windows.Forms.Button m_LegendSetBtn;

        /// <summary>
        /// 选择的图例组
        /// </summary>
        public DataDefine.LegendGroup CurrentSelectedLegendGroup { get; private set; }
        /// <summary>
        /// 选择的图例
        /// </summary>
        public DataDefine.Legend CurrentSelectedLegend { get; private set; }
        /// <summary>
        /// 图例绘制比例
        /// </summary>
        public double DrawLegendScale
        {
            // Parses the text box with the current culture, so a non-numeric entry that got past
            // validation throws a FormatException here.
            get
            {
                return Convert.ToDouble(m_LegendScaleTBtn.Text);
            }
        }
        /// <summary>
        /// 结果类型
        /// </summary>
        public ResultType theResultType
        {
            get
            {
                return m_Result;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public LegendManageForm(Autodesk.Revit.UI.ExternalCommandData cmdData)
        {
            // The list and tree stay empty until the Load event runs LoadLegendGroupDatas and
            // InitPreviewer; nothing here reads the data file.
            LegendGroupDatas = new List<DataDefine.LegendGroup>();
            m_TrackBarValue = 1;
            CurrentSelectedLegend = null;
            CurrentSelectedLegendGroup = null;
            ExternalCommandData = cmdData;
            // 初始化构建
            InitializeComponent();
        }

        /// <summary>
        /// 获取选择的图例组的名称
        /// </summary>
        public string SelectedLegendNodeName()
        {
            // Returns the text of any selected node, kind title or group name, or an empty string
            // when nothing is selected; StoreDatas writes this value to the temp file.
            if (m_LegendTreeView.SelectedNode != null)
            {
                return m_LegendTreeView.SelectedNode.Text;
            }
            return "";
        }

        /// <summary>
        /// 根据名称选择图例组
        /// </summary>
        public void SetSelectLegend(string legendName)
        {
            // An empty name (for example a blank first line in the temp file) leaves the selection
            // unchanged.
            if (legendName.CompareTo("") == 0)
            {
                return;
            }
            TreeNode selectNode = null;
            foreach (TreeNode node in m_LegendTreeView.Nodes)
            {
                // Searches each top-level kind node and its descendants in turn and keeps the
                // first node whose text matches, so a group that shares its name with a kind title
                // resolves to the title node.
                selectNode = NodeWithText(node, legendName);
                if (selectNode != null)
                {
                    break;
                }
            }
            if(selectNode != null)
            {
                // Setting SelectedNode raises BeforeSelect and AfterSelect, so the old node's
                // colors are reset and the preview is refreshed before the highlight is applied
                // below.
                m_LegendTreeView.SelectedNode = selectNode;
                // Paints the highlight right away because the tree may not have focus when the
                // selection is restored programmatically.
                OnLeaveTreeView();
            }
        }

        /// <summary>
        /// Depth-first pre-order search using the culture-aware CompareTo; returns the node itself
        /// when its text matches, otherwise the first matching descendant, or null.
        /// </summary>
        private TreeNode NodeWithText(TreeNode nodes, string text)
        {
            if (nodes.Text.CompareTo(text) == 0) return nodes;
            foreach (TreeNode node in nodes.Nodes)
            {
                TreeNode result = NodeWithText(node, text);
                if (result != null) return result;
            }
            return null;
        }

        /// <summary>
        /// 获取图例方向
        /// </summary>
        public int GetLegendDirection()
        {
            // Direction codes are 0 right, 1 up, 2 left and 3 down; the fall-through 3 is also
            // returned when no radio button is checked. SetLegendDirection uses the same mapping.
            if (m_RightDirectionRBtn.Checked)
            {
                return 0;
            }
            if (m_UpDirectionRBtn.Checked)
            {
                return 1;
            }
            if (m_LeftDirectionRBtn.Checked)
            {
                return 2;
            }
            return 3;
        }

        /// <summary>
        /// 设置图例方向
        /// </summary>
        public void SetLegendDirection(int direction)
        {
            // Codes outside 0 to 3 are ignored, leaving whichever button was already checked.
            switch (direction)
            {
                case 0:
                    m_RightDirectionRBtn.Checked = true;
                    break;
                case 1:
                    m_UpDirectionRBtn.Checked = true;
                    break;
                case 2:
                    m_LeftDirectionRBtn.Checked = true;
                    break;
                case 3:
                    m_DownDirectionRBtn.Checked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        private void OnLoadLegendManageForm(object sender, EventArgs e)
        {
            // Order matters: the groups must be loaded before InitPreviewer builds the tree from
            // them, and the tree must exist before InitializeDatas can select a node by name.
            LoadLegendGroupDatas();	// 从数据文件中读取图例组信息
            InitPreviewer();		// 初始化预览窗口
            InitializeDatas();		// 赋初值
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        private void OnClosingLegendManageForm(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including Cancel, so the current node name, direction and scale
            // text are always kept for the next opening.
            StoreDatas();
        }

        /// <summary>
        /// 初始化数据关联
        /// </summary>
        private void InitializeDatas()
        {
            // The temp file holds three lines: the selected node name, the direction code, and the
            // drawing scale text, in the order StoreDatas writes them.
            string tempFilePath = System.IO.Path.GetTempPath() + "\\SystemDiagramLegendManage.hy";
            //判断文件是否存在
            if (!File.Exists(tempFilePath))
            {
                // First run with no saved state: direction right and a drawing scale of 1.0.
                m_RightDirectionRBtn.Checked = true;
                m_LegendScaleTBtn.Text = "1.0";
            }
            else
            {
                FileStream fStream = new FileStream(tempFilePath, FileMode.Open);
                StreamReader sw = new StreamReader(fStream);
                sw.BaseStream.Seek(0, SeekOrigin.Begin);
                string selectedLegendName = sw.ReadLine();
                // Restoring the selection triggers RefreshPreviewer through AfterSelect, before
                // the direction is restored below.
                SetSelectLegend(selectedLegendName);
                int direction = Convert.ToInt32(sw.ReadLine());
                // Checking a different radio button raises its CheckedChanged handler, which
                // refreshes the preview again for the restored direction.
                SetLegendDirection(direction);
                // The third line is copied as text without validation; OnCheckTextBox checks it
                // only when the text box later loses focus.
                m_LegendScaleTBtn.Text = sw.ReadLine();//绘制比例
                sw.Close();//流的关闭
                fStream.Close();
            }
        }

        /// <summary>
        /// 保存窗口数据值
        /// </summary>
        private void StoreDatas()
        {
            string tempFilePath = System.IO.Path.GetTempPath() + "\\SystemDiagramLegendManage.hy";
            // FileMode.Create replaces any earlier file, so the file always holds just the latest
            // three values.
            FileStream fStream = new FileStream(tempFilePath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fStream);
            sw.WriteLine(SelectedLegendNodeName());
            sw.WriteLine(GetLegendDirection());
            sw.WriteLine(m_LegendScaleTBtn.Text);
            sw.Flush();
            sw.Close(); 
            fStream.Close();
        }

        /// <summary>
        /// 从数据文件中读取图例组信息
        /// </summary>
        private void LoadLegendGroupDatas()
        {
            // The returned list from ReadLegendXMLFile replaces the cleared one, so data from a
            // previous load is not kept.
            LegendGroupDatas.Clear();
            // 加载图例的配置文件
            string path = DataDefine.LegendInfoFilePathKit.LegendDataFilePath();
            // 从数据文件中读取图例信息
            LegendGroupDatas = XMLKit.ReadLegendXMLFile(path);
        }

        /// <summary>
        /// 初始化预览窗口
        /// </summary>
        private void InitPreviewer()
        {
            // The previewer is created on this form at the panel's bounds; the final 1u argument
            // is passed as given.
            m_Previewer = new Previewer(
                this, m_PreviewerPanel.Left, m_PreviewerPanel.Top,
                m_PreviewerPanel.Width, m_PreviewerPanel.Height, 1u);

            // Wheel events arrive at the form, so they are forwarded to the previewer's own
            // handler.
            this.MouseWheel += new MouseEventHandler(m_Previewer.MouseWheel);

            // 1 分类
            var legendDatasList = new List<List<DataDefine.LegendGroup>>();
            // Groups legends by kind in order of first appearance: each group joins the list whose
            // first entry has the same kind, or starts a new list. For kinds read as Water, Drain,
            // Water the result is [[Water, Water], [Drain]].
            foreach (var legendData in LegendGroupDatas)
            {
                bool done = false;
                for (int i = 0; i < legendDatasList.Count; i++)
                {
                    var legendDatas = legendDatasList[i];
                    if (legendDatas.Count != 0 &&
                        legendDatas[0].TheLegendKind == legendData.TheLegendKind)
                    {
                        legendDatasList[i].Add(legendData);
                        done = true;
                        break;
                    }
                }
                if (!done)
                {
                    var legendDatas = new List<DataDefine.LegendGroup>();
                    legendDatas.Add(legendData);
                    legendDatasList.Add(legendDatas);
                }
            }
            // 2 建立树型结构
            m_LegendTreeView.Nodes.Clear();
            // Tags number the nodes in depth-first order across the whole tree. With Water holding
            // two groups and Drain one: Water title 0, its groups 1 and 2, Drain title 3, its
            // group 4.
            int idx = 0;
            foreach (var legendDatas in legendDatasList)
            {
                // Each inner list was created with one entry, so index 0 always exists and
                // supplies the kind for the title node.
                var data = legendDatas[0];
                var node = new TreeNode(KindText(data));
                m_LegendTreeView.Nodes.Add(node);
                node.Tag = idx;
                idx++;
                foreach (var legendData in legendDatas)
                {
                    var node1 = new TreeNode(legendData.TheName);
                    node.Nodes.Add(node1);
                    node1.Tag = idx;
                    idx++;
                }
            }
        }

        /// <summary>
        /// 根据图例组数据获取分类名称
        /// </summary>
        private string KindText(DataDefine.LegendGroup data)
        {
            // Maps each kind to its entry in GlobalSetting.LGTitleData (entries 0 to 9); a kind
            // not listed in the switch gives an empty title.
            string result = "";
            switch (data.TheLegendKind)
            {
                case DataDefine.LegendKind.LK_Water:
                    result = GlobalSetting.LGTitleData[0];//"生活给水与排水";
                    break;
                case DataDefine.LegendKind.LK_ColdWater:
                    result = GlobalSetting.LGTitleData[1];//"冷水系统";
                    break;
                case DataDefine.LegendKind.LK_HotWater:
                    result = GlobalSetting.LGTitleData[2];//"热水系统";
                    break;
                case DataDefine.LegendKind.LK_Drain:
                    result = GlobalSetting.LGTitleData[3];//"排水系统";
                    break;
                case DataDefine.LegendKind.LK_Valves:
                    result = GlobalSetting.LGTitleData[4];//"阀体图例";
                    break;
                case DataDefine.LegendKind.LK_ApplianceText:
                    result = GlobalSetting.LGTitleData[5];//"设备标注文字";
                    break;
                case DataDefine.LegendKind.LK_ArchSymbols:
                    result = GlobalSetting.LGTitleData[6];//"一般结构构配件";
                    break;
                case DataDefine.LegendKind.LK_SanitaryWare:
                    result = GlobalSetting.LGTitleData[7];//"卫生设备";
                    break;
                case DataDefine.LegendKind.LK_Hydrant:
                    result = GlobalSetting.LGTitleData[8];//"消火栓系统";
                    break;
                case DataDefine.LegendKind.LK_SprinklerHead:
                    result = GlobalSetting.LGTitleData[9];//"喷淋系统";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Inverse of KindText: compares the title with LGTitleData entries 0 to 9 and returns the
        /// matching kind; a title matching none of them falls back to LK_Water.
        /// </summary>
        private DataDefine.LegendKind KindFromTitle(string title)
        {
            var result = DataDefine.LegendKind.LK_Water;
            // 生活给水与排水
            if (title == GlobalSetting.LGTitleData[0])
            {
                result = DataDefine.LegendKind.LK_Water;
            }
            // 冷水系统
            else if (title == GlobalSetting.LGTitleData[1])
            {
                result = DataDefine.LegendKind.LK_ColdWater;
            }
            // 热水系统
            else if (title == GlobalSetting.LGTitleData[2])
            {
                result = DataDefine.LegendKind.LK_HotWater;
            }
            // 排水系统
            else if (title == GlobalSetting.LGTitleData[3])
            {
                result = DataDefine.LegendKind.LK_Drain;
            }
            // 阀体图例
            else if (title == GlobalSetting.LGTitleData[4])
            {
                result = DataDefine.LegendKind.LK_Valves;
            }
            // 设备标注文字
            else if (title == GlobalSetting.LGTitleData[5])
            {
                result = DataDefine.LegendKind.LK_ApplianceText;
            }
            // 一般结构构配件
            else if (title == GlobalSetting.LGTitleData[6])
            {
                result = DataDefine.LegendKind.LK_ArchSymbols;
            }
            // 卫生设备
            else if (title == GlobalSetting.LGTitleData[7])
            {
                result = DataDefine.LegendKind.LK_SanitaryWare;
            }
            // 消火栓系统
            else if (title == GlobalSetting.LGTitleData[8])
            {
                result = DataDefine.LegendKind.LK_Hydrant;
            }
            // 喷淋系统
            else if (title == GlobalSetting.LGTitleData[9])
            {
                result = DataDefine.LegendKind.LK_SprinklerHead;
            }
            return result;
        }

        /// <summary>
        /// 树视图选择变化时
        /// </summary>
        private void OnAfterSelectTreeView(object sender, TreeViewEventArgs e)
        {
            // Fires after every selection change, including the programmatic ones made by
            // SetSelectLegend and OnAddLegendSetButtonClick.
            RefreshPreviewer();
        }

        /// <summary>
        /// CheckedChanged fires on both the button being cleared and the one being checked, so one
        /// direction change refreshes the preview twice.
        /// </summary>
        private void OnRightDirectionRadioBtnClicked(object sender, EventArgs e)
        {
            RefreshPreviewer();
        }

        private void OnUpDirectionRadioBtnClicked(object sender, EventArgs e)
        {
            RefreshPreviewer();
        }

        private void OnLeftDirectionRadioBtnClicked(object sender, EventArgs e)
        {
            RefreshPreviewer();
        }

        private void OnDownDirectionRadioBtnClicked(object sender, EventArgs e)
        {
            RefreshPreviewer();
        }

        /// <summary>
        /// 刷新预览并重置缩放
        /// </summary>
        private void RefreshPreviewer()
        {
            // Direction buttons can change during InitializeDatas only after InitPreviewer, but
            // this check also covers any event raised before the previewer exists.
            if (m_Previewer != null)
            {
                m_Previewer.Update();
            }
            // Puts the slider back to its middle and sets the remembered value to 1; both mean a
            // factor of 1, so the next scroll scales relative to the legend as it now stands.
            m_ScaleTrackBar.Value = 0;
            m_TrackBarValue = 1;
            // Repaints the form so the previewer draws the data it was just given.
            this.Refresh();
        }

        /// <summary>
        /// 回调函数
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            // Handles only the custom message 1125; every other message goes to the base handler,
            // and 1125 with any WParam other than 1 is consumed without action.
            int msg = m.Msg;
            if (msg == WM_USER_INITIALIZE_PREVIEWER)
            {
                if (m.WParam.ToInt32() == 1)
                {
                    // 预览
                    var curves = new List<CurveInfo>();
                    var texts = new List<TextNoteInfo>();
                    var fills = new List<FillRegion>();
                    // Returns -1 when no leaf node is selected or its text matches no group name.
                    var index = GetCurrentSelectedLegendGroup();
                    // 未选中图例组
                    if (index == -1)
                    {
                        // Empty lists clear the preview when nothing usable is selected; the
                        // reference box flag is left as it was.
                        m_Previewer.Curves = curves;
                        m_Previewer.TextNotes = texts;
                        m_Previewer.FillRegions = fills;
                        return;
                    }
                    var legendData = LegendGroupDatas[index];
                    // Picks the link that matches the checked direction, in the same right, up,
                    // left, else down order as GetLegendDirection.
                    if (m_RightDirectionRBtn.Checked)
                    {
                        curves = legendData.RightLink.CurveInfoList;
                        texts = legendData.RightLink.TextNoteInfoList;
                        fills = legendData.RightLink.FillRegionList;
                    }
                    else if (m_UpDirectionRBtn.Checked)
                    {
                        curves = legendData.TopLink.CurveInfoList;
                        texts = legendData.TopLink.TextNoteInfoList;
                        fills = legendData.TopLink.FillRegionList;
                    }
                    else if (m_LeftDirectionRBtn.Checked)
                    {
                        curves = legendData.LeftLink.CurveInfoList;
                        texts = legendData.LeftLink.TextNoteInfoList;
                        fills = legendData.LeftLink.FillRegionList;
                    }
                    else
                    {
                        curves = legendData.BottomLink.CurveInfoList;
                        texts = legendData.BottomLink.TextNoteInfoList;
                        fills = legendData.BottomLink.FillRegionList;
                    }
                    // The previewer is handed the group's own lists rather than copies, so later
                    // scaling of the legend shows up after a repaint.
                    m_Previewer.Curves = curves;
                    m_Previewer.TextNotes = texts;
                    m_Previewer.FillRegions = fills;
                    m_Previewer.DrawReferenceBox = true;
                }
            }
            else
            {
                base.DefWndProc(ref m);
            }
        }

        /// <summary>
        /// True only when a node is selected and it has no children; an empty kind title node also
        /// passes, and the name lookup in GetCurrentSelectedLegendGroup then decides.
        /// </summary>
        private bool HasSelectedNode()
        {
            var node1 = m_LegendTreeView.SelectedNode;
            if (node1 == null) return false;
            var node2 = node1.FirstNode;
            if (node2 != null) return false;
            return true;
        }

        /// <summary>
        /// Maps the selected leaf to an index in LegendGroupDatas by exact group name, returning -1
        /// for no selection, a branch node or an unknown name.
        /// </summary>
        private int GetCurrentSelectedLegendGroup()
        {
            if(!HasSelectedNode()) return -1;
            var nodeName = m_LegendTreeView.SelectedNode.Text;
            return LegendGroupDatas.FindIndex(_ => _.TheName.CompareTo(nodeName) == 0);
        }

        /// <summary>
        /// TreeNodeCollection.Find searches all levels when its second argument is true and matches
        /// each node's Name key; this returns the first match or null.
        /// </summary>
        TreeNode FindNode(string text)
        {
            var nodes = m_LegendTreeView.Nodes.Find(text, true);
            if (nodes.Length > 0)
            {
                return nodes[0];
            }
            return null;
        }

        /// <summary>
        /// 重新设置节点及其子节点的标签
        /// </summary>
        private void FixTags(TreeNode node, int idx)
        {
            // The incremented copy of idx is passed to each direct child, so children get idx + 1,
            // grandchildren idx + 2, and so on.
            node.Tag = idx++;
            foreach (TreeNode child in node.Nodes)
            {
                FixTags(child, idx);
            }

        }
        /// <summary>
        /// On success fills CurrentSelectedLegendGroup and the legend for the checked direction and
        /// returns true; otherwise sets message and returns false, leaving both properties
        /// unchanged.
        /// </summary>
        private bool GetSelectedLegend(ref string message)
        {
            if (m_LegendTreeView.SelectedNode == null)
            {
                // Entry 11 is used when nothing is selected; entry 10 covers a branch node or a
                // name that matches no group.
                message = GlobalSetting.LGTitleData[11];//"请先选择一个图例。";
                return false;
            }

            TreeNode selectedNode = null;
            // GetNodeCount返回这个节点的子节点的个数,true为返回它下面所有子类的个数(也就是统计孙子),false时只统计子类"
            if (m_LegendTreeView.SelectedNode.GetNodeCount(false) > 0)
            {
                message = GlobalSetting.LGTitleData[10];//"请先选择一个图例。";
                return false;
            }

            selectedNode = m_LegendTreeView.SelectedNode;
            // 获取选中的节点的名称
            string name = selectedNode.Text;

            // 获取当前名称在图例组里位置
            int index = LegendGroupDatas.FindIndex(_ => _.TheName.CompareTo(name) == 0);
            // 名称不存在
            if (index == -1)
            {
                message = GlobalSetting.LGTitleData[10];//"请先选择一个图例。";
                return false;
            }
            // 得到选中的图例组的数据
            CurrentSelectedLegendGroup = LegendGroupDatas[index];
            // 从选中的图例组中获取左右上下的图例
            if (m_RightDirectionRBtn.Checked)
                CurrentSelectedLegend = CurrentSelectedLegendGroup.RightLink;
            else if (m_UpDirectionRBtn.Checked)
                CurrentSelectedLegend = CurrentSelectedLegendGroup.TopLink;
            else if (m_LeftDirectionRBtn.Checked)
                CurrentSelectedLegend = CurrentSelectedLegendGroup.LeftLink;
            else if (m_DownDirectionRBtn.Checked)
                CurrentSelectedLegend = CurrentSelectedLegendGroup.BottomLink;

            // If no direction button is checked, CurrentSelectedLegend keeps whatever it held
            // before.
            return true;
        }

        /// <summary>
        /// The button's DialogResult is OK, so a click would close the modal dialog by itself; the
        /// failure path resets it to None to keep the dialog open.
        /// </summary>
        private void OnSelectButtonClicked(object sender, EventArgs e)
        {
            string msg = "";
            if (!GetSelectedLegend(ref msg))
            {
                MessageBox.Show(msg, GlobalSetting.LGTitleData[12]);//"提示");
                // Without this reset, the OK set by the button would close the dialog even though
                // no legend was chosen.
                this.DialogResult = DialogResult.None;
                return;
            }
            m_Result = ResultType.RT_OnSelect;
            this.Close();
        }

        /// <summary>
        /// Same flow as OnSelectButtonClicked, but it sets RT_OnDrawing so the caller draws the
        /// legend using DrawLegendScale and the direction.
        /// </summary>
        private void OnDrawButtonClicked(object sender, EventArgs e)
        {
            string message = "";
            // 获取当前选中的图例组
            if (!GetSelectedLegend(ref message))
            {
                MessageBox.Show(message, GlobalSetting.LGTitleData[12]);//"提示");
                this.DialogResult = DialogResult.None;
                return;
            }
            m_Result = ResultType.RT_OnDrawing;
            this.Close();
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            // m_CancelBtn is also the form's CancelButton, so Esc reaches the same close with the
            // default RT_OnOk result.
            Close();
        }

        #region 树形控件
        /// <summary>
        /// 树视图失去焦点时
        /// </summary>
        private void OnTreeViewLeave(object sender, EventArgs e)
        {
            // Keeps the selected node visibly highlighted after the tree loses focus.
            OnLeaveTreeView();
        }

        /// <summary>
        /// 当TreeView在之前失去焦点时就点击新的树时 那么树节点字体不会改变
        /// </summary>
        private void OnLeaveTreeView()
        {
            // Paints the selected node by hand, which is needed because the tree shows no
            // highlight of its own once another control has focus.
            if (m_LegendTreeView.SelectedNode != null)
            {
                m_LegendTreeView.SelectedNode.BackColor = System.Drawing.Color.FromArgb(0x3399FF);
                m_LegendTreeView.SelectedNode.ForeColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// 恢复颜色
        /// </summary>
        private void OnBeforeSelectTreeView(object sender, TreeViewCancelEventArgs e)
        {
            // Runs before the selection moves, so the old node loses the hand-painted colors
            // before the new node is chosen.
            if (m_LegendTreeView.SelectedNode != null)
            {
                m_LegendTreeView.SelectedNode.BackColor = System.Drawing.Color.Empty;
                m_LegendTreeView.SelectedNode.ForeColor = System.Drawing.Color.Black;
            }
        }
        #endregion


        /// <summary>
        /// 改变滚动条的进度触发
        /// </summary>
        private void OnScroll_TrackBar(object sender, EventArgs e)
        {
            // Scrolling does nothing until a leaf group is selected, and in that case the
            // remembered slider value is not updated either.
            string message = "";
            // 获取当前选中的图例组
            if (!GetSelectedLegend(ref message))
            {
                return;
            }
            // 确定比例
            double scale = 1.0;
            // First undoes the previous position, then applies the new one. Position v > 0 means a
            // factor of v, v < 0 means 1/|v|, and 0 means 1. Going from 3 to -2 gives scale =
            // (1/3) / 2 = 1/6, taking the total factor from 3 to 1/2.
            if (m_TrackBarValue > 0)
            {
                scale /= m_TrackBarValue;
            }
            else if (m_TrackBarValue < 0)
            {
                scale *= Math.Abs(m_TrackBarValue);
            }
            // The new position is stored before the no-change check, so even a move that nets a
            // factor of 1 (for example 0 to 1) is remembered.
            m_TrackBarValue = m_ScaleTrackBar.Value;
            if (m_TrackBarValue > 0)
            {
                scale *= m_TrackBarValue;
            }
            else if (m_TrackBarValue < 0)
            {
                scale /= Math.Abs(m_TrackBarValue);
            }
            // 比例未变化
            if(Geometry.IsEqual(scale, 1.0))
            {
                return;
            }
            // Builds a uniform scale transform about the origin from Revit's identity transform.
            var transform = Transform.Identity.ScaleBasis(scale);
            // Scales the selected direction's legend data in place; the other three directions of
            // the group are not touched.
            CurrentSelectedLegend.ScalingTransformation(transform);
            this.Refresh();
        }

        private void OnSaveLegendToFile(object sender, EventArgs e)
        {
            // Does nothing when the slider was last moved to 0.
            if (m_TrackBarValue == 0)
            {
                return;
            }
            string message = "";
            // 获取当前选中的图例组
            if (!GetSelectedLegend(ref message))
            {
                MessageBox.Show(message, GlobalSetting.LGTitleData[12]);//"提示");
                return;
            }
            // Writes the whole selected group, including any in-memory scaling, to the legend data
            // file.
            XMLKit.AddLegendInfoToLegendFile(DataDefine.LegendInfoFilePathKit.LegendDataFilePath(), CurrentSelectedLegendGroup);
        }

        /// <summary>
        /// Validating handler for the scale text box: text that does not parse as a number, or a
        /// value not greater than 0, shows entry 14 and cancels validation so focus stays in the
        /// box.
        /// </summary>
        private void OnCheckTextBox(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (Geometry.Lessthan_Or_Equal(double.Parse(this.m_LegendScaleTBtn.Text), 0))
                {
                    System.Windows.Forms.MessageBox.Show(GlobalSetting.LGTitleData[14], GlobalSetting.LGTitleData[12]);//"请输入大于 0 的数字。", "提示");
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                System.Windows.Forms.MessageBox.Show(GlobalSetting.LGTitleData[14], GlobalSetting.LGTitleData[12]);//"请输入大于 0 的数字。", "提示");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Adds an empty legend group under the kind of the selected node, using the node itself
        /// when it is a top-level title and its parent otherwise.
        /// </summary>
        private void OnAddLegendSetButtonClick(object sender, EventArgs e)
        {
            if (m_LegendTreeView.SelectedNode == null)
            {
                MessageBox.Show(GlobalSetting.LGTitleData[11], GlobalSetting.LGTitleData[12]);//"请先选择一个图例。", "提示");
                return;
            }
            // 获得当前树状图父节点，即图例标题
            TreeNode selectedNode = null;
            // Top-level nodes are kind titles and have no parent; this relies on the tree having
            // only two levels.
            if (m_LegendTreeView.SelectedNode.Parent == null)
            {
                selectedNode = m_LegendTreeView.SelectedNode;
            }
            else
            {
                selectedNode = m_LegendTreeView.SelectedNode.Parent;
            }
            // The title text is turned back into a kind through KindFromTitle, so a title that
            // matches no LGTitleData entry becomes LK_Water.
            string kind = selectedNode.Text;
            // 通过图例标题文字获取图例标题种类
            DataDefine.LegendKind legendKind = KindFromTitle(kind);
            // 获得所有图例的名称
            List<string> names = new List<string>();
            // The existing group names are passed to the naming dialog along with it.
            foreach (var legendData in LegendGroupDatas)
            {
                names.Add(legendData.TheName);
            }
            try
            {
                AddLegendNameForm addLegendNameForm = new AddLegendNameForm(names);
                if (addLegendNameForm.ShowDialog() == DialogResult.OK)
                {
                    string aName = addLegendNameForm.LegendName;
                    var leftLegend = new DataDefine.Legend();
                    var rightLegend = new DataDefine.Legend();
                    var topLegend = new DataDefine.Legend();
                    var bottomLegend = new DataDefine.Legend();
                    // The four new legends start empty, and the constructor takes them in left,
                    // right, top, bottom order, the same order used in OnClickLegendSetBtn.
                    var aLegendGroup = new DataDefine.LegendGroup(aName, legendKind, leftLegend, rightLegend, topLegend, bottomLegend);

                    LegendGroupDatas.Add(aLegendGroup);

                    // 在树状图中添加子节点
                    TreeNode node = new TreeNode(aLegendGroup.TheName);
                    selectedNode.Nodes.Add(node);

                    // 重置标签的内容
                    var idx = 0;
                    // Re-tags every top-level node and its children through FixTags after the
                    // insertion.
                    foreach (TreeNode node1 in m_LegendTreeView.Nodes)
                    {
                        FixTags(node1, idx);
                    }
                    // 自动选中新增
                    m_LegendTreeView.SelectedNode = node;

                    // 向xml文件中写入
                    XMLKit.AddLegendInfoToLegendFile(DataDefine.LegendInfoFilePathKit.LegendDataFilePath(), aLegendGroup);
                }
            }
            catch (Exception)
            {
            }
        }


        private void OnClickDeleteLegendMenu(object sender, EventArgs e)
        {
            string message = "";
            // 获取当前选中的图例组
            if (!GetSelectedLegend(ref message))
            {
                MessageBox.Show(message, GlobalSetting.LGTitleData[12]);//"提示");
                return;
            }
            try
            {
                // 修改属性单侧树状图信息
                m_LegendTreeView.SelectedNode.Remove();
                // 修改xml文件信息
                XMLKit.DeleteLegendInfoFromLegendFile(DataDefine.LegendInfoFilePathKit.LegendDataFilePath(), CurrentSelectedLegendGroup);
            }
            catch (Exception)
            {
            }
        }

        private void OnClickRenameLegendMenu(object sender, EventArgs e)
        {
            string message = "";
            // 获取当前选中的图例组
            if (!GetSelectedLegend(ref message))
            {
                MessageBox.Show(message, GlobalSetting.LGTitleData[12]);//"提示");
                return;
            }
            var names = new List<string>();
            foreach (var legendData in LegendGroupDatas)
            {
                names.Add(legendData.TheName);
            }
            try
            {
                AddLegendNameForm addLegendNameForm = new AddLegendNameForm(names);
                if (addLegendNameForm.ShowDialog() == DialogResult.OK)
                {
                    // 获取当前输入重命名的值
                    string name = addLegendNameForm.LegendName;
                    // 获取树状图选中节点的Text
                    string oldText = m_LegendTreeView.SelectedNode.Text;
                    // 对选中为父节点中图例名称进行重命名
                    m_LegendTreeView.SelectedNode.Text = name;
                    // The tree node and the in-memory group are renamed first; the old text is
                    // then passed so the XML entry can be found under its previous name.
                    CurrentSelectedLegendGroup.TheName = name;
                    // 在xml文件中修改
                    XMLKit.RenameLegendInfoToLegendFile(DataDefine.LegendInfoFilePathKit.LegendDataFilePath(), oldText, CurrentSelectedLegendGroup);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 将缩放后的图例数据写入文件
        /// </summary>
        private void OnClickLegendSetBtn(object sender, EventArgs e)
        {
            {

                // 将所有图例组的数据缩放后写入文件中
                string path = DataDefine.LegendInfoFilePathKit.LegendDataFilePath();

                // Writes every group again with all coordinates and sizes multiplied by 0.25
                // through PurifiedLegend; the in-memory groups are not changed. The button calling
                // this is created hidden.
                foreach (var data in LegendGroupDatas)
                {
                    // Each direction is converted separately into a new Legend object; the
                    // originals are only read.
                    var linkleft = PurifiedLegend(data.LeftLink);
                    var linkright = PurifiedLegend(data.RightLink);
                    var linktop = PurifiedLegend(data.TopLink);
                    var linkbasee = PurifiedLegend(data.BottomLink);
                    var data1 = new DataDefine.LegendGroup(
                        data.TheName, data.TheLegendKind, linkleft, linkright, linktop, linkbasee);
                    XMLKit.AddLegendInfoToLegendFile(path, data1);
                }
            }
        }

        /// <summary>
        /// Builds a new Legend with its position, text notes, curves and fill regions all run
        /// through the 0.25 coordinate conversion, in that order.
        /// </summary>
        private DataDefine.Legend PurifiedLegend(DataDefine.Legend legend)
        {
            var position = ConvertXYZ(legend.Position);
            var texts = new List<TextNoteInfo>();
            foreach (var data in legend.TextNoteInfoList)
            {
                var data1 = ConvertTextNoteInfo(data);
                texts.Add(data1);
            }
            var curves = new List<CurveInfo>();
            foreach (var data in legend.CurveInfoList)
            {
                var data1 = ConvertCurveInfo(data);
                curves.Add(data1);
            }

            var fills = new List<FillRegion>();
            foreach (var data in legend.FillRegionList)
            {
                var data1 = ConvertFillRegion(data);
                fills.Add(data1);
            }
            // Colors, text strings, dash styles, line widths and bulges are copied unchanged by
            // the helpers; only positions and sizes shrink.
            return new DataDefine.Legend(position, texts, curves, fills);
        }

        private TextNoteInfo ConvertTextNoteInfo(TextNoteInfo textNoteInfo)
        {
            // Center, text height and bounding box size are all scaled, so a note 10 high becomes
            // 2.5 high.
            var center = ConvertXYZ(textNoteInfo.m_Center);
            var height = ConvertDouble(textNoteInfo.m_Height);
            var bw = ConvertDouble(textNoteInfo.m_BoundingBoxWidth);
            var bh = ConvertDouble(textNoteInfo.m_BoundingBoxHeight);
            return new TextNoteInfo(textNoteInfo.m_Text, textNoteInfo.m_Color, height, center, bw, bh);
        }

        private CurveInfo ConvertCurveInfo(CurveInfo curveInfo)
        {
            var curve = ConvertEdgeInfo(curveInfo.CurveObj);
            return new CurveInfo(curve, curveInfo.Color, curveInfo.PenDashStyle, curveInfo.LineWidth);
        }

        private FillRegion ConvertFillRegion(FillRegion fillRegion)
        {
            var edgeLoop = new List<EdgeInfo>();
            foreach (var data in fillRegion.EdgeLoop)
            {
                var data1 = ConvertEdgeInfo(data);
                edgeLoop.Add(data1);
            }
            return new FillRegion(edgeLoop, fillRegion.Color);
        }

        private EdgeInfo ConvertEdgeInfo(EdgeInfo edgeInfo)
        {
            // The bulge is copied as it is, since scaling both end points by the same factor keeps
            // the arc's shape.
            return new EdgeInfo(ConvertXYZ(edgeInfo.StartPoint), ConvertXYZ(edgeInfo.EndPoint), edgeInfo.Bulge);
        }

        private XYZ ConvertXYZ(XYZ xyz)
        {
            // Scales all three components, so (8, 4, 0) becomes (2, 1, 0).
            return new XYZ(ConvertDouble(xyz.X), ConvertDouble(xyz.Y), ConvertDouble(xyz.Z));
        }

        private double ConvertDouble(double x)
        {
            // The single place where the 0.25 factor is set; every conversion above goes through
            // it.
            return x * 0.25;
        }

        #region IDisposable Support
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 窗体设计器生成的代码
        /// <summary>
        /// Creates and lays out the controls and wires their events: tree selection and focus
        /// handlers, the add, delete and rename context menu, slider Scroll, text box Validating,
        /// radio CheckedChanged, OK results on the select and draw buttons, the hidden write-data
        /// button, and the form's Load and FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LegendManageForm));
            this.m_LegendGroupBox = new HYGroupBoxBlackSide();
            this.m_LegendTreeView = new System.Windows.Forms.TreeView();
            this.m_LegendContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_AddLegendMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_DeleteLegendMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_RenameLegendMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_SaveLegendBtn = new System.Windows.Forms.Button();
            this.m_ScaleTrackBar = new System.Windows.Forms.TrackBar();
            this.m_SelectBtn = new System.Windows.Forms.Button();
            this.m_DownDirectionRBtn = new System.Windows.Forms.RadioButton();
            this.m_LeftDirectionRBtn = new System.Windows.Forms.RadioButton();
            this.m_UpDirectionRBtn = new System.Windows.Forms.RadioButton();
            this.m_RightDirectionRBtn = new System.Windows.Forms.RadioButton();
            this.m_CancelBtn = new System.Windows.Forms.Button();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_DrawBtn = new System.Windows.Forms.Button();
            this.m_LegendScaleTBtn = new System.Windows.Forms.TextBox();
            this.m_ScaleLabel = new System.Windows.Forms.Label();
            this.m_ScaleGroupBox = new HYGroupBoxBlackSide();
            this.m_OperationGroupBox = new HYGroupBoxBlackSide();
            this.m_DirectionGroupBox = new HYGroupBoxBlackSide();
            this.m_PreviewerPanel = new System.Windows.Forms.Panel();
            this.m_LegendSetBtn = new System.Windows.Forms.Button();
            this.m_LegendGroupBox.SuspendLayout();
            this.m_LegendContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ScaleTrackBar)).BeginInit();
            this.m_ScaleGroupBox.SuspendLayout();
            this.m_OperationGroupBox.SuspendLayout();
            this.m_DirectionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LegendGroupBox
            // 
            this.m_LegendGroupBox.Controls.Add(this.m_LegendTreeView);
            this.m_LegendGroupBox.Location = new System.Drawing.Point(3, 1);
            this.m_LegendGroupBox.Name = "m_LegendGroupBox";
            this.m_LegendGroupBox.Size = new System.Drawing.Size(203, 376);
            this.m_LegendGroupBox.TabIndex = 3;
            this.m_LegendGroupBox.TabStop = false;
            this.m_LegendGroupBox.Text = "图例";
            // 
            // m_LegendTreeView
            // 
            this.m_LegendTreeView.ContextMenuStrip = this.m_LegendContextMenu;
            this.m_LegendTreeView.Location = new System.Drawing.Point(7, 15);
            this.m_LegendTreeView.Name = "m_LegendTreeView";
            this.m_LegendTreeView.Size = new System.Drawing.Size(189, 355);
            this.m_LegendTreeView.TabIndex = 31;
            this.m_LegendTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnBeforeSelectTreeView);
            this.m_LegendTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelectTreeView);
            this.m_LegendTreeView.Leave += new System.EventHandler(this.OnTreeViewLeave);
            // 
            // m_LegendContextMenu
            // 
            this.m_LegendContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_AddLegendMenuItem,
            this.m_DeleteLegendMenuItem,
            this.m_RenameLegendMenuItem});
            this.m_LegendContextMenu.Name = "m_LegendContextMenu";
            this.m_LegendContextMenu.Size = new System.Drawing.Size(113, 70);
            // 
            // m_AddLegendMenuItem
            // 
            this.m_AddLegendMenuItem.Name = "m_AddLegendMenuItem";
            this.m_AddLegendMenuItem.Size = new System.Drawing.Size(112, 22);
            this.m_AddLegendMenuItem.Text = "添加";
            this.m_AddLegendMenuItem.Click += new System.EventHandler(this.OnAddLegendSetButtonClick);
            // 
            // m_DeleteLegendMenuItem
            // 
            this.m_DeleteLegendMenuItem.Name = "m_DeleteLegendMenuItem";
            this.m_DeleteLegendMenuItem.Size = new System.Drawing.Size(112, 22);
            this.m_DeleteLegendMenuItem.Text = "删除";
            this.m_DeleteLegendMenuItem.Click += new System.EventHandler(this.OnClickDeleteLegendMenu);
            // 
            // m_RenameLegendMenuItem
            // 
            this.m_RenameLegendMenuItem.Name = "m_RenameLegendMenuItem";
            this.m_RenameLegendMenuItem.Size = new System.Drawing.Size(112, 22);
            this.m_RenameLegendMenuItem.Text = "重命名";
            this.m_RenameLegendMenuItem.Click += new System.EventHandler(this.OnClickRenameLegendMenu);
            // 
            // m_SaveLegendBtn
            // 
            this.m_SaveLegendBtn.Location = new System.Drawing.Point(124, 25);
            this.m_SaveLegendBtn.Name = "m_SaveLegendBtn";
            this.m_SaveLegendBtn.Size = new System.Drawing.Size(39, 23);
            this.m_SaveLegendBtn.TabIndex = 35;
            this.m_SaveLegendBtn.Text = "保存";
            this.m_SaveLegendBtn.UseVisualStyleBackColor = true;
            this.m_SaveLegendBtn.Click += new System.EventHandler(this.OnSaveLegendToFile);
            // 
            // m_ScaleTrackBar
            // 
            this.m_ScaleTrackBar.Location = new System.Drawing.Point(6, 14);
            this.m_ScaleTrackBar.Minimum = -10;
            this.m_ScaleTrackBar.Name = "m_ScaleTrackBar";
            this.m_ScaleTrackBar.Size = new System.Drawing.Size(119, 45);
            this.m_ScaleTrackBar.TabIndex = 34;
            this.m_ScaleTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.m_ScaleTrackBar.Scroll += new System.EventHandler(this.OnScroll_TrackBar);
            // 
            // m_SelectBtn
            // 
            this.m_SelectBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_SelectBtn.Location = new System.Drawing.Point(20, 17);
            this.m_SelectBtn.Name = "m_SelectBtn";
            this.m_SelectBtn.Size = new System.Drawing.Size(126, 23);
            this.m_SelectBtn.TabIndex = 33;
            this.m_SelectBtn.Text = "选择图例";
            this.m_SelectBtn.UseVisualStyleBackColor = true;
            this.m_SelectBtn.Click += new System.EventHandler(this.OnSelectButtonClicked);
            // 
            // m_DownDirectionRBtn
            // 
            this.m_DownDirectionRBtn.AutoSize = true;
            this.m_DownDirectionRBtn.Location = new System.Drawing.Point(87, 177);
            this.m_DownDirectionRBtn.Name = "m_DownDirectionRBtn";
            this.m_DownDirectionRBtn.Size = new System.Drawing.Size(53, 16);
            this.m_DownDirectionRBtn.TabIndex = 6;
            this.m_DownDirectionRBtn.TabStop = true;
            this.m_DownDirectionRBtn.Text = "向下";
            this.m_DownDirectionRBtn.UseVisualStyleBackColor = true;
            this.m_DownDirectionRBtn.CheckedChanged += new System.EventHandler(this.OnDownDirectionRadioBtnClicked);
            // 
            // m_LeftDirectionRBtn
            // 
            this.m_LeftDirectionRBtn.AutoSize = true;
            this.m_LeftDirectionRBtn.Location = new System.Drawing.Point(23, 177);
            this.m_LeftDirectionRBtn.Name = "m_LeftDirectionRBtn";
            this.m_LeftDirectionRBtn.Size = new System.Drawing.Size(53, 16);
            this.m_LeftDirectionRBtn.TabIndex = 5;
            this.m_LeftDirectionRBtn.TabStop = true;
            this.m_LeftDirectionRBtn.Text = "向左";
            this.m_LeftDirectionRBtn.UseVisualStyleBackColor = true;
            this.m_LeftDirectionRBtn.CheckedChanged += new System.EventHandler(this.OnLeftDirectionRadioBtnClicked);
            // 
            // m_UpDirectionRBtn
            // 
            this.m_UpDirectionRBtn.AutoSize = true;
            this.m_UpDirectionRBtn.Location = new System.Drawing.Point(87, 155);
            this.m_UpDirectionRBtn.Name = "m_UpDirectionRBtn";
            this.m_UpDirectionRBtn.Size = new System.Drawing.Size(47, 16);
            this.m_UpDirectionRBtn.TabIndex = 4;
            this.m_UpDirectionRBtn.TabStop = true;
            this.m_UpDirectionRBtn.Text = "向上";
            this.m_UpDirectionRBtn.UseVisualStyleBackColor = true;
            this.m_UpDirectionRBtn.CheckedChanged += new System.EventHandler(this.OnUpDirectionRadioBtnClicked);
            // 
            // m_RightDirectionRBtn
            // 
            this.m_RightDirectionRBtn.AutoSize = true;
            this.m_RightDirectionRBtn.Location = new System.Drawing.Point(23, 155);
            this.m_RightDirectionRBtn.Name = "m_RightDirectionRBtn";
            this.m_RightDirectionRBtn.Size = new System.Drawing.Size(41, 16);
            this.m_RightDirectionRBtn.TabIndex = 3;
            this.m_RightDirectionRBtn.TabStop = true;
            this.m_RightDirectionRBtn.Text = "向右";
            this.m_RightDirectionRBtn.UseVisualStyleBackColor = true;
            this.m_RightDirectionRBtn.CheckedChanged += new System.EventHandler(this.OnRightDirectionRadioBtnClicked);
            // 
            // m_CancelBtn
            // 
            this.m_CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelBtn.Location = new System.Drawing.Point(310, 353);
            this.m_CancelBtn.Name = "m_CancelBtn";
            this.m_CancelBtn.Size = new System.Drawing.Size(65, 23);
            this.m_CancelBtn.TabIndex = 5;
            this.m_CancelBtn.Text = "取消";
            this.m_CancelBtn.UseVisualStyleBackColor = true;
            this.m_CancelBtn.Click += new System.EventHandler(this.OnCancelButtonClicked);
            // 
            // m_ImageList
            // 
            this.m_ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ImageList.ImageStream")));
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ImageList.Images.SetKeyName(0, "group.png");
            this.m_ImageList.Images.SetKeyName(1, "legend.png");
            // 
            // m_DrawBtn
            // 
            this.m_DrawBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_DrawBtn.Location = new System.Drawing.Point(20, 49);
            this.m_DrawBtn.Name = "m_DrawBtn";
            this.m_DrawBtn.Size = new System.Drawing.Size(65, 23);
            this.m_DrawBtn.TabIndex = 13;
            this.m_DrawBtn.Text = "绘制";
            this.m_DrawBtn.UseVisualStyleBackColor = true;
            this.m_DrawBtn.Click += new System.EventHandler(this.OnDrawButtonClicked);
            // 
            // m_LegendScaleTBtn
            // 
            this.m_LegendScaleTBtn.Location = new System.Drawing.Point(120, 51);
            this.m_LegendScaleTBtn.Name = "m_LegendScaleTBtn";
            this.m_LegendScaleTBtn.Size = new System.Drawing.Size(25, 21);
            this.m_LegendScaleTBtn.TabIndex = 14;
            this.m_LegendScaleTBtn.Validating += new System.ComponentModel.CancelEventHandler(this.OnCheckTextBox);
            // 
            // m_ScaleLabel
            // 
            this.m_ScaleLabel.AutoSize = true;
            this.m_ScaleLabel.Location = new System.Drawing.Point(87, 55);
            this.m_ScaleLabel.Name = "m_ScaleLabel";
            this.m_ScaleLabel.Size = new System.Drawing.Size(29, 12);
            this.m_ScaleLabel.TabIndex = 15;
            this.m_ScaleLabel.Text = "比例";
            // 
            // m_ScaleGroupBox
            // 
            this.m_ScaleGroupBox.Controls.Add(this.m_ScaleTrackBar);
            this.m_ScaleGroupBox.Controls.Add(this.m_SaveLegendBtn);
            this.m_ScaleGroupBox.Location = new System.Drawing.Point(212, 202);
            this.m_ScaleGroupBox.Name = "m_ScaleGroupBox";
            this.m_ScaleGroupBox.Size = new System.Drawing.Size(170, 62);
            this.m_ScaleGroupBox.TabIndex = 16;
            this.m_ScaleGroupBox.TabStop = false;
            this.m_ScaleGroupBox.Text = "缩放";
            // 
            // m_OperationGroupBox
            // 
            this.m_OperationGroupBox.Controls.Add(this.m_SelectBtn);
            this.m_OperationGroupBox.Controls.Add(this.m_DrawBtn);
            this.m_OperationGroupBox.Controls.Add(this.m_LegendScaleTBtn);
            this.m_OperationGroupBox.Controls.Add(this.m_ScaleLabel);
            this.m_OperationGroupBox.Location = new System.Drawing.Point(212, 266);
            this.m_OperationGroupBox.Name = "m_OperationGroupBox";
            this.m_OperationGroupBox.Size = new System.Drawing.Size(170, 81);
            this.m_OperationGroupBox.TabIndex = 17;
            this.m_OperationGroupBox.TabStop = false;
            this.m_OperationGroupBox.Text = "操作";
            // 
            // m_DirectionGroupBox
            // 
            this.m_DirectionGroupBox.Controls.Add(this.m_RightDirectionRBtn);
            this.m_DirectionGroupBox.Controls.Add(this.m_DownDirectionRBtn);
            this.m_DirectionGroupBox.Controls.Add(this.m_UpDirectionRBtn);
            this.m_DirectionGroupBox.Controls.Add(this.m_LeftDirectionRBtn);
            this.m_DirectionGroupBox.Location = new System.Drawing.Point(211, 1);
            this.m_DirectionGroupBox.Name = "m_DirectionGroupBox";
            this.m_DirectionGroupBox.Size = new System.Drawing.Size(170, 199);
            this.m_DirectionGroupBox.TabIndex = 37;
            this.m_DirectionGroupBox.TabStop = false;
            this.m_DirectionGroupBox.Text = "方向";
            // 
            // m_PreviewerPanel
            // 
            this.m_PreviewerPanel.Location = new System.Drawing.Point(228, 17);
            this.m_PreviewerPanel.Name = "m_PreviewerPanel";
            this.m_PreviewerPanel.Size = new System.Drawing.Size(135, 135);
            this.m_PreviewerPanel.TabIndex = 38;
            // 
            // m_LegendSetBtn
            // 
            this.m_LegendSetBtn.Location = new System.Drawing.Point(211, 353);
            this.m_LegendSetBtn.Name = "m_LegendSetBtn";
            this.m_LegendSetBtn.Size = new System.Drawing.Size(87, 23);
            this.m_LegendSetBtn.TabIndex = 39;
            this.m_LegendSetBtn.Text = "写入数据";
            this.m_LegendSetBtn.UseVisualStyleBackColor = true;
            this.m_LegendSetBtn.Visible = false;
            this.m_LegendSetBtn.Click += new System.EventHandler(this.OnClickLegendSetBtn);
            // 
            // LegendManageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_CancelBtn;
            this.ClientSize = new System.Drawing.Size(386, 382);
            this.Controls.Add(this.m_LegendSetBtn);
            this.Controls.Add(this.m_PreviewerPanel);
            this.Controls.Add(this.m_DirectionGroupBox);
            this.Controls.Add(this.m_OperationGroupBox);
            this.Controls.Add(this.m_ScaleGroupBox);
            this.Controls.Add(this.m_CancelBtn);
            this.Controls.Add(this.m_LegendGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LegendManageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "图例管理";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosingLegendManageForm);
            this.Load += new System.EventHandler(this.OnLoadLegendManageForm);
            this.m_LegendGroupBox.ResumeLayout(false);
            this.m_LegendContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ScaleTrackBar)).EndInit();
            this.m_ScaleGroupBox.ResumeLayout(false);
            this.m_ScaleGroupBox.PerformLayout();
            this.m_OperationGroupBox.ResumeLayout(false);
            this.m_OperationGroupBox.PerformLayout();
            this.m_DirectionGroupBox.ResumeLayout(false);
            this.m_DirectionGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
