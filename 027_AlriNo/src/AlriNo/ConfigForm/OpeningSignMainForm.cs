/*
 * Shows a dialog over the active Revit plan view that lists opening elements and holds the
 * settings for marking them. At construction it reads saved settings from an XML file at the path
 * built from Product.UserDataLocation and measures the gap from the view's level to the next level
 * up. On Shown and whenever the hide-height text changes, SetOpenings rebuilds the grid and hands
 * the listed elements to CmdOpeningDimension.SetOpenings. The dictionary passed into the
 * constructor by reference becomes the same instance as m_dicElementOpenings, so the caller sees
 * every refill of collected openings. Grid rows carry their element in Tag for the jump and
 * double-click handlers, and closing the form writes the settings back to the same file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using SeltaZo;
using SeltaZo.Public;
using SeltaZo.OpeningEX;
using SeltaZo.DataEnum;

using AlriNo.Cmd;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using WelviVio.Controls;
using ZalreNor.WinForm;
using AlnoVia.Utils;
using NorvaDor;


namespace AlriNo.ConfigForm
{
    public partial class OpeningSignMainForm : ConfigDataBaseForm
    {

        #region 字段
        /// <summary>
        /// ReadWriteXyFile and the FormClosed handler both read and write this file, and
        /// SetFormLocation is given it as well.
        /// </summary>
        private string m_fileName;   //配置文件路径
        private Document m_document;  //文档对象
        private UIDocument m_uiDocument;    //交互文档对象

        /// <summary>
        /// Expanded form height, captured from the designer height before the constructor shrinks
        /// the form; btnExpand_Click restores it.
        /// </summary>
        private int m_nHeightBig;  //对话框的高度
        /// <summary>
        /// Collapsed form height, 460 scaled by the vertical DPI factor; btnExpand_Click treats any
        /// height at or below it as collapsed.
        /// </summary>
        private int m_nHeightSmall;  //显示结果表格时对话框的高度
        /// <summary>
        /// Height of panelSettings as laid out in the designer, kept so the panel can be reopened
        /// after it has been set to zero.
        /// </summary>
        private int m_nDataGridViewHeight;  //保存结果的表格控件的高度

        /// <summary>
        /// Holds every generic model and structural framing opening in the active view that carries
        /// the opening schema, each mapped to true; CollectedXdata clears and refills it, and the
        /// constructor hands this same instance back to the caller.
        /// </summary>
        private Dictionary<Element, bool> m_dicElementOpenings;  //存放当前视图中的所有开洞图元  储存所有的开洞图元
        private WindowHandle m_ForegroundWindow = null;  //前台对象
        /// <summary>
        /// Horizontal and vertical DPI scale factors filled by WinDPIManager; m_Px scales the grid
        /// column widths and m_Py the collapsed height.
        /// </summary>
        private double m_Px;
        private double m_Py;
        /// <summary>
        /// Set to -1 when the active view is not a plan or has no level; stays double.MaxValue when
        /// no other plan's level is higher.
        /// </summary>
        private double m_dHeight;   //当前标高到上一层标高的距离
        #endregion

        #region 功能函数
        /// <summary>
        /// The order matters: the document and m_dHeight are set before ReadWriteXyFile, because
        /// assigning the saved hide height there can raise TextChanged, which lists openings from
        /// the document using m_dHeight. lstElem is overwritten with the form's own dictionary, so
        /// whatever the caller passed in is dropped.
        /// </summary>
        public OpeningSignMainForm(WindowHandle _hWndRevit, UIDocument uiDoc, ref Dictionary<Element, bool> lstElem)
        {
            InitializeComponent();
            m_fileName = Product.UserDataLocation + "OpeningDimensionPro.xml";
            m_nHeightSmall = 460;
            m_dicElementOpenings = new Dictionary<Element, bool>();
           
            //进行DPI设置,解决在不同DPI显示器下窗口显示不全的问题
            WinDPIManager.GetWinFormXYDpi(ref m_Px, ref m_Py);                        
            
            m_uiDocument = uiDoc;
            m_document = uiDoc.Document;

            // Read before the last line of the constructor shrinks the form, so it holds the full
            // designer height.
            m_nHeightBig = this.Height;
            m_nHeightSmall = Convert.ToInt32(460 * m_Py);
            m_nDataGridViewHeight = panelSettings.Height;
            SetFormLocation(m_fileName);

            lstElem = m_dicElementOpenings;

            m_ForegroundWindow = _hWndRevit;

            //获取当前视图下的标高
            getHeight(ref m_dHeight);

            dgvOpenings.RowHeadersVisible = false;
            dgvOpenings.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvOpenings.MultiSelect = false;
            // Column 4 is the opening-size column, the last of the five, and takes the remaining
            // width.
            dgvOpenings.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // The item order fixes the indexes that GetDimIndex returns and GetDimSelected maps:
            // 0, 1 and 2.
            cmbRectDim.Items.Add("图像尺寸");
            cmbRectDim.Items.Add("真实尺寸");
            cmbRectDim.Items.Add("主标注尺寸");
            cmbCircleDim.Items.Add("图像尺寸");
            cmbCircleDim.Items.Add("真实尺寸");
            cmbCircleDim.Items.Add("主标注尺寸");

            //读取用户配置信息
            ReadWriteXyFile();

            DPIChange();
            // The form opens collapsed: the settings panel gets zero height and the form the
            // DPI-scaled small height. For example, 460 at a factor of 1.25 gives 575.
            this.panelSettings.Size = new Size(this.panelSettings.Width, 0);
            this.Height = m_nHeightSmall;
        }

        /// <summary>
        /// 读取用户配置文件
        /// </summary>
        private void ReadWriteXyFile()
        {
            // Any missing attribute or unreadable file throws into the catch, which falls back to
            // rectangle index 0 and circle index 1; controls already set before the failure keep
            // their loaded values.
            try
            {
                XmlDocument doc = new XmlDocument();

                // With no file yet, the same defaults apply and the other controls keep their
                // designer values.
                if (File.Exists(m_fileName))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    XmlReader xmlReader = XmlReader.Create(m_fileName, settings);

                    doc.Load(xmlReader);

                    XmlNode eleRoot = doc.SelectSingleNode("OpeningSignProj");
                    this.txtHideHeight.Text = eleRoot.Attributes["HideHeight"].Value;
                    // SelectIndex1 holds the text of whichever radio button was checked at close;
                    // only the exact text of rbOriginal selects original mode, and any other text
                    // selects prefix mode.
                    string strClick = eleRoot.Attributes["SelectIndex1"].Value;
                    if (strClick.Equals("原始尺寸"))
                    {
                        this.rbOriginal.Checked = true;
                        this.txtPrefix.Enabled = false;
                    }
                    else
                    {
                        this.rbPrefix.Checked = true;
                        this.txtPrefix.Enabled = true;
                    }
                    this.txtPrefix.Text = eleRoot.Attributes["prefixContent"].Value;

                    //矩形尺寸
                    strClick = eleRoot.Attributes["RectIndex"].Value;
                    this.cmbRectDim.SelectedIndex = GetDimIndex(strClick);

                    //圆形尺寸
                    strClick = eleRoot.Attributes["CircleIndex"].Value;
                    this.cmbCircleDim.SelectedIndex = GetDimIndex(strClick);

                    strClick = eleRoot.Attributes["chkDimensionPro"].Value;
                    // Only the exact string True, as the close handler writes it, checks the box.
                    if (strClick.Equals("True"))
                    {
                        chkDimensionPro.Checked = true;
                    }
                    else
                    {
                        chkDimensionPro.Checked = false;
                    }

                    // The reader is closed before saving because it still holds the file open; the
                    // file is then rewritten with the loaded content.
                    xmlReader.Close();
                    doc.Save(m_fileName);
                }
                else
                {
                    this.cmbRectDim.SelectedIndex = 0;
                    this.cmbCircleDim.SelectedIndex = 1;
                }
            }
            catch (Exception)
            {
                this.cmbRectDim.SelectedIndex = 0;
                this.cmbCircleDim.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Maps saved combo text back to an index: the first two item texts give 0 and 1, and any
        /// other text, including the third item, gives 2.
        /// </summary>
        private int GetDimIndex(string strIndex)
        {
            if (strIndex == "图像尺寸")
            {
                return 0;
            }
            if (strIndex == "真实尺寸")
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// 获取当前视图下的标高信息
        /// 给是否显示图元和不显示图元打比较大小时好用
        /// </summary>
        /// <param name="dHeight"></param>
        private void getHeight(ref double dHeight)
        {
            // Only a plan view with a level gives a usable height; otherwise -1 is stored.
            ViewPlan pv = m_document.ActiveView as ViewPlan;
            if (pv == null)
            {
                dHeight = -1;
                return;
            }
            Level pLevel = pv.GenLevel;
            if (pLevel == null)
            {
                dHeight = -1;
                return;
            }

            double dCurrentLevel = pLevel.Elevation;

            // Scans the levels of every plan view in the document and keeps the smallest positive
            // rise above the current level. For example, current elevation 0 with other plans on
            // levels at 10 and 20 gives 10. Plans on the same level or below are ignored, and if
            // none is higher the value stays double.MaxValue.
            IList<Element> lstPlans = new FilteredElementCollector(m_document).OfClass(typeof(ViewPlan)).WhereElementIsNotElementType().ToElements();
            dHeight = double.MaxValue;
            foreach (Element plan in lstPlans)
            {
                Level level = (plan as ViewPlan).GenLevel;
                if (level == null || level.Id == pLevel.Id)
                {
                    continue;
                }
                double dLevel = level.Elevation;

                // The first test keeps only levels above; the second keeps a gap only if it is
                // smaller than the best so far, so several plans on one level don't change the
                // result.
                if (Geometry.LessThan(dCurrentLevel, dLevel) && Geometry.LessThan((dLevel - dCurrentLevel), dHeight))
                {
                    dHeight = Math.Abs(dLevel - dCurrentLevel);
                }
            }
        }

        /// <summary>
        /// 进行DPI设置
        /// </summary>
        private void DPIChange()
        {
            //改变控制的大小和位置         
            for (int i = 0; i < dgvOpenings.Columns.Count; i++)
            {
                // Scales each designer width by the horizontal factor. For example, 80 at m_Px 1.5
                // becomes 120.
                dgvOpenings.Columns[i].Width = Convert.ToInt32(dgvOpenings.Columns[i].Width * m_Px);
            }
        }

        /// <summary>
        /// 对标记窗口中的扩展按钮进行操作,使对话框变大或变小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExpand_Click(object sender, EventArgs e)
        {
            // A height at or below the small height counts as collapsed, so the click expands: the
            // settings panel regains its stored height and the form its full height. The other
            // branch reverses both.
            if (this.Height <= m_nHeightSmall)
            {
                this.panelSettings.Size = new Size(this.panelSettings.Width, this.m_nDataGridViewHeight);
                this.Height = m_nHeightBig;
                this.btnExpand.Text = "缩小显示结果";
            }
            else
            {
                this.panelSettings.Size = new Size(this.panelSettings.Width, 0);
                this.Height = m_nHeightSmall;
                this.btnExpand.Text = "扩大显示结果";
            }
        }

        /// <summary>
        /// 取消按钮  关闭对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 点击关闭按钮时,将默认值取回,并且存入配置的信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpeningSignMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Loads the existing file so that attributes it holds but this handler doesn't set
            // survive, or else builds a new document with a declaration and an OpeningSignProj
            // root. Any failure is swallowed, so the step after the catch still runs.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement eleRoot = null;
                XmlReader xmlReader = null;
                bool isFileExist = false;
                if (File.Exists(m_fileName))
                {
                    isFileExist = true;
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    xmlReader = XmlReader.Create(m_fileName, settings);

                    doc.Load(xmlReader);
                    eleRoot = doc.DocumentElement;
                }
                else
                {
                    XmlDeclaration xmldecl;
                    xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                    doc.AppendChild(xmldecl);

                    eleRoot = doc.CreateElement("OpeningSignProj");  //设置开洞标记参数的根节点

                    doc.AppendChild(eleRoot);
                }

                //保存主窗口的位置
                eleRoot.SetAttribute("X", Location.X.ToString());
                eleRoot.SetAttribute("Y", Location.Y.ToString());

                // An empty box is stored as 0 rather than as an empty string.
                if (this.txtHideHeight.Text == "")
                {
                    this.txtHideHeight.Text = "0";
                }
                //用户配置的信息
                eleRoot.SetAttribute("HideHeight", this.txtHideHeight.Text);
                if (this.rbOriginal.Checked)
                {
                    // Stores the radio button's text, which ReadWriteXyFile compares with the same
                    // literal to restore the choice.
                    eleRoot.SetAttribute("SelectIndex1", this.rbOriginal.Text);
                }
                else
                {
                    eleRoot.SetAttribute("SelectIndex1", this.rbPrefix.Text);
                }
                eleRoot.SetAttribute("prefixContent", this.txtPrefix.Text);
                // Stores item text, not an index; GetDimIndex turns it back into an index on the
                // next open. A combo with no selection would throw here, and the save would be
                // skipped.
                eleRoot.SetAttribute("RectIndex", this.cmbRectDim.SelectedItem.ToString());
                eleRoot.SetAttribute("CircleIndex", this.cmbCircleDim.SelectedItem.ToString());
                if (this.chkDimensionPro.Checked)
                {
                    eleRoot.SetAttribute("chkDimensionPro", "True");
                }
                else
                {
                    eleRoot.SetAttribute("chkDimensionPro", "False");
                }

                if (isFileExist)
                {
                    // The reader is closed before Save, since it still holds the file it was read
                    // from.
                    xmlReader.Close();
                }
                doc.Save(m_fileName);   //将当前windows窗体的位置信息写入到配置文件里
            }
            catch (Exception)
            {
            }

            // Runs after the save attempt, whether or not it succeeded, with the window handle
            // given to the constructor.
            CommonInterface.KeyEsc(m_ForegroundWindow.Handle);
        }

        /// <summary>
        /// 窗口显示时刷新开洞列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpeningSignMainForm_Shown(object sender, EventArgs e)
        {
            //清空表格数据
            dgvOpenings.Rows.Clear();

            //管理该次开洞图元整理结果
            Dictionary<Element, bool> opEles = new Dictionary<Element, bool>();
            // Builds a fresh dictionary of only the listed elements each time, separate from
            // m_dicElementOpenings, and hands that to the command.
            SetOpenings(ref opEles);

            //在当前视图显示匹配好的尺寸标注
            CmdOpeningDimension.SetOpenings(opEles);
        }

        /// <summary>
        /// 判断开洞是否在当前视图中显示
        /// </summary>
        /// <param name="dMaxZ"></param>
        /// <param name="dMinZ"></param>
        /// <returns></returns>
        private bool InsertOpening(double dMaxZ, double dMinZ)
        {
            // Computes the cut height as the level elevation plus the view range's top clip offset
            // (dTempOffset adds nothing). Returns true only when dMaxZ < cut < dMinZ. For example,
            // level 0 with offset 4: arguments 3 and 5 give true, while 5 and 3 give false.
            double dLevel = m_uiDocument.ActiveView.GenLevel.Elevation;

            double dPlanOffest = (m_uiDocument.ActiveView as ViewPlan).GetViewRange().GetOffset(PlanViewPlane.TopClipPlane);

            double dTempOffset = 0;

            double dHeight = dLevel + dPlanOffest + dTempOffset;

            if (Geometry.LessThan(dMaxZ, dHeight) && Geometry.LessThan(dHeight, dMinZ))
            {
                //该开洞被切了
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判断当前标高视图是否包含于开洞的Min与Max之间
        /// </summary>
        /// <param name="dMaxZ"></param>
        /// <param name="dMinZ"></param>
        /// <returns></returns>
        private bool IsShow(double dMaxZ, double dMinZ)
        {
            // Returns false when dMinZ is below the level elevation, or when the level plus
            // m_dHeight is at or below dMaxZ. For example, level 0 and m_dHeight 10: dMaxZ 3 with
            // dMinZ 5 gives true, while dMaxZ 10 gives false because equality also hides.
            double height = m_uiDocument.ActiveView.GenLevel.Elevation;

            //开洞的底部向右比标注高度小      开洞的顶部向又比标注高度大或者相等
            if (Geometry.LessThan(dMinZ, height) || Geometry.LessThan(height + this.m_dHeight, dMaxZ) || Geometry.IsEqual(height + this.m_dHeight, dMaxZ))
            {
                //该图元不显示在范围内
                return false;
            }

            return true;
        }


        /// <summary>
        /// 将开洞记集的数据搜集存储到字段中
        /// </summary>
        private void CollectedXdata()
        {
            //先清空原始记录
            m_dicElementOpenings.Clear();

            //当前视图中的常规模型收集
            IEnumerable<Element> fes = new FilteredElementCollector(m_document, m_document.ActiveView.Id).OfCategory(BuiltInCategory.OST_GenericModel)
                                    .WhereElementIsNotElementType().ToElements();
            List<Element> genericModels = fes.ToList<Element>();
            // Only elements whose data includes the opening schema are kept; both collectors are
            // limited to elements in the active view.
            foreach (Element genericModel in genericModels)
            {
                if (OpeningXData.IsIncludeSchema(genericModel))
                {
                    m_dicElementOpenings.Add(genericModel, true);
                }
            }

            //收集洞口图元
            fes = new FilteredElementCollector(m_document, m_document.ActiveView.Id).OfCategory(BuiltInCategory.OST_StructuralFramingOpening)
                                .WhereElementIsNotElementType().ToElements();

            foreach (Element opening in fes)
            {
                if (OpeningXData.IsIncludeSchema(opening))
                {
                    m_dicElementOpenings.Add(opening, true);
                }
            }
        }

        /// <summary>
        /// 将获取xdata数据，拼成SeltaZo.OpeningEX.OpeningXData.xdata需要的数据格式
        /// </summary>
        private void SetOpenings(ref Dictionary<Element, bool> mElementsDic)
        {
            //收集开洞集记集的数据
            CollectedXdata();

            // The text is in millimetres and the openings' data is in feet. For example, 300 mm
            // comes out as about 0.984 ft. An empty box (no settings saved yet) is 0, as the settings save it.
            double dLw = Assist.AssistFunc.mmToFeet(Convert.ToDouble(this.txtHideHeight.Text == "" ? "0" : this.txtHideHeight.Text));//拿到得单位是毫米,便转换成英尺

            OpeningXData xdata = new OpeningXData();
            if (xdata == null)
            {
                return;
            }

            // The new-row placeholder is switched on while rows are added. That is why
            // AddOpeningRow finds the row it just added at Count - 2, and why the first index
            // shown is 1. It is switched off again at the end.
            dgvOpenings.AllowUserToAddRows = true;

            //遍历开洞图元,进行信息显示提取
            foreach (Element mElement in m_dicElementOpenings.Keys)
            {
                FamilyInstance fins = mElement as FamilyInstance;
                // An Opening that is not a family instance passes this test, but the inner check
                // on fins adds no row for it.
                if (fins != null || mElement is Opening)
                {
                    if (fins != null)
                    {
                        if (fins != null && fins.Host is FamilyInstance)
                        {
                            FamilyInstance hostFamily = fins.Host as FamilyInstance;
                            // Family instances hosted by another family instance whose category id
                            // equals this constant are skipped.
                            int colorId = -2001320;
                            if (hostFamily.Category.Id.IntegerValue == colorId)
                            {
                                continue;
                            }
                        }
                        //获取当前图元的开洞集记信息
                        xdata.ReadOpeningXData(mElement);
                        //当楼板上的开窗所在楼板的标高比当前视图的标高高时要去除
                        if (fins != null && fins.Host is Floor)
                        {
                            // Floor-hosted openings are kept only when their own level is the
                            // active view's level; a missing or invalid level id, or an element
                            // that is not a level, also skips them. The size filter in the else
                            // branch doesn't apply to them.
                            ElementId el = fins.LevelId;
                            if (el == null || el.IntegerValue == -1)
                            {
                                continue;
                            }
                            Level lc = m_document.GetElement(el) as Level;
                            if (lc == null)
                            {
                                continue;
                            }
                            Level currentLevel = m_document.ActiveView.GenLevel;
                            if (lc.UniqueId != currentLevel.UniqueId)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            //不显示特小开洞
                            if (Geometry.LessThan(xdata.m_dWidth, dLw) && Geometry.LessThan(xdata.m_dHeight, dLw))
                            {
                                // Reached only when both width and height are below the hide
                                // height in feet; an opening with one side at or above it stays. A
                                // negative hide height, such as the designer default of -300,
                                // hides nothing by size.
                                continue;
                            }
                        }

                        //获取开洞图元坐落的标高
                        string strHostLevelName = string.Empty;
                        // The level name comes from the family's level parameter and stays empty
                        // when the parameter is missing.
                        Parameter lvName = fins.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                        if (lvName != null)
                        {
                            strHostLevelName = lvName.AsValueString();
                        }

                        //整理表格数据
                        if (IsShow(xdata.m_dMinZ, xdata.m_dMaxZ) || strHostLevelName.Equals(m_document.ActiveView.GenLevel.Name))  //露头的开洞(这里的IsShow获取的是开洞有几段能露出的)
                        {
                            // A row is added when IsShow accepts the heights read from the schema,
                            // or when the element sits on a level with the active view's level
                            // name.
                            AddOpeningRow(fins, xdata, mElement, ref mElementsDic);
                        }
                    }
                }
            }

            dgvOpenings.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Adds one grid row holding the index, coordinates, host and size text read into xdata,
        /// tags it with the element, and records the element in mElementsDic. The three branches
        /// add the same row and differ only in which test selects them: floor host first, then
        /// profile value 1.
        /// </summary>
        private void AddOpeningRow(FamilyInstance fins, OpeningXData xdata, Element mElement, ref Dictionary<Element, bool> mElementsDic)
        {
            if (fins != null && fins.Host is Floor)
            {
                dgvOpenings.Rows.Add(new object[] { dgvOpenings.Rows.Count, xdata.m_strAxisX, xdata.m_strAxisY, xdata.m_strHostObject, xdata.m_strOpeningSize });
                // Count - 2 because the placeholder new row stays last while SetOpenings has it
                // enabled.
                dgvOpenings.Rows[dgvOpenings.Rows.Count - 2].Tag = mElement;
                mElementsDic.Add(mElement, true);
            }
            else if (xdata.m_eOpeningProfile == 1)
            {
                dgvOpenings.Rows.Add(new object[] { dgvOpenings.Rows.Count, xdata.m_strAxisX, xdata.m_strAxisY, xdata.m_strHostObject, xdata.m_strOpeningSize });  //添加数据
                dgvOpenings.Rows[dgvOpenings.Rows.Count - 2].Tag = mElement;   //设置行的标签

                if (!InsertOpening(xdata.m_dMinZ, xdata.m_dMaxZ))  //开洞没有露出来的先写入,没有露出来的则后写入
                {
                    mElementsDic.Add(mElement, true);
                }
                else
                {
                    mElementsDic.Add(mElement, true);
                }
            }
            else
            {
                dgvOpenings.Rows.Add(new object[] { dgvOpenings.Rows.Count, xdata.m_strAxisX, xdata.m_strAxisY, xdata.m_strHostObject, xdata.m_strOpeningSize });
                dgvOpenings.Rows[dgvOpenings.Rows.Count - 2].Tag = mElement;
                mElementsDic.Add(mElement, true);
            }
        }

        /// <summary>
        /// 隐藏高度改变时刷新开洞列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtHideHeight_TextChanged(object sender, EventArgs e)
        {
            //对高度的控制(开洞)
            if (this.txtHideHeight.Text == string.Empty)
                return;
            // SetOpenings can't convert a lone minus sign to a number, so it is cleared; clearing
            // raises this handler again, which then returns on the empty text.
            if (this.txtHideHeight.Text == "-")
            {
                this.txtHideHeight.Text = "";
                return;
            }
            // Clears and relists exactly as on Shown, using the new hide height.
            dgvOpenings.Rows.Clear();

            Dictionary<Element, bool> opEles = new Dictionary<Element, bool>();
            SetOpenings(ref opEles);

            CmdOpeningDimension.SetOpenings(opEles);

        }

        /// <summary>
        /// 选择原始尺寸时禁用前缀输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbOriginal_CheckedChanged(object sender, EventArgs e)
        {
            // Original mode disables the prefix box and enables the detail checkbox;
            // rbPrefix_CheckedChanged does the reverse.
            this.txtPrefix.Enabled = false;
            this.chkDimensionPro.Enabled = true;
        }

        private void rbPrefix_CheckedChanged(object sender, EventArgs e)
        {
            this.txtPrefix.Enabled = true;
            this.chkDimensionPro.Enabled = false;
        }

        /// <summary>
        /// 选中图元并在当前视图中显示出来
        /// </summary>
        /// <param name="ele"></param>
        private void SelectedElement(Element ele)
        {
            if (ele == null)
            {
                return;
            }

            //选择实例
            List<Element> openings = new List<Element>();
            openings.Add(ele);

            Assist.RevitVersionFuncs.SetSelection(m_uiDocument.Selection, openings);

            //查找当前活动视图对应的UI视图
            Autodesk.Revit.UI.UIView newView = null;
            // Finds the open UI view that shows the active view, since zooming needs a UI view.
            foreach (UIView visibleView in m_uiDocument.GetOpenUIViews())
            {
                if ((visibleView.ViewId).Equals(m_uiDocument.ActiveView.Id))
                {
                    newView = visibleView;
                    break;
                }

            }

            //调整UI的大小
            const double dCenterOffset = 9 / 0.3;   //定义视图的范围
            // The offset is 30 feet, added along the box diagonal at each end. For example, a box
            // from (0,0,0) to (1,1,0) has diagonal (0.707,0.707,0) and becomes about
            // (-21.2,-21.2,0) to (22.2,22.2,0).
            BoundingBoxXYZ boxXYZ = ele.get_BoundingBox(m_uiDocument.Document.ActiveView);
            XYZ highPoint = boxXYZ.Min;
            XYZ lowPoint = boxXYZ.Max;
            XYZ vector = (lowPoint - highPoint).Normalize();
            highPoint += (vector.Negate() * dCenterOffset);
            lowPoint += (vector * dCenterOffset);

            newView.ZoomAndCenterRectangle(highPoint, lowPoint);
        }

        private void btnJump_Click(object sender, EventArgs e)
        {
            // With single-row selection only the first selected row matters; each row carries its
            // element in Tag, set by AddOpeningRow.
            if (dgvOpenings.SelectedRows.Count == 0)
            {
                return;
            }

            Element element = dgvOpenings.SelectedRows[0].Tag as Element;
            SelectedElement(element);
        }
        private void dgvOpenings_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the column header row.
            if (e.RowIndex == -1)
            {
                return;
            }
            Element element = dgvOpenings.Rows[e.RowIndex].Tag as Element;
            SelectedElement(element);
        }

        /// <summary>
        /// 判断对话框是否选则了原始尺寸
        /// </summary>
        /// <returns></returns>
        public bool IsRadExtractDimensionChecked()
        {
            if (this.rbOriginal.Checked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取选择的标注类型
        /// </summary>
        /// <param name="rectOpeningDimType"></param>
        /// <param name="circleOpeningDimType"></param>
        public void GetDimSelected(ref EDimItemType rectOpeningDimType, ref EDimItemType circleOpeningDimType)
        {
            // Indexes 0, 1 and 2 map to eBottom, eMid and eTop; with no selection (index -1) the
            // caller's value is left unchanged. The circle combo follows the same mapping.
            if (this.cmbRectDim.SelectedIndex == 0)
            {
                rectOpeningDimType = EDimItemType.eBottom;
            }
            else if (this.cmbRectDim.SelectedIndex == 1)
            {
                rectOpeningDimType = EDimItemType.eMid;
            }
            else if (this.cmbRectDim.SelectedIndex == 2)
            {
                rectOpeningDimType = EDimItemType.eTop;
            }

            //圆形
            if (this.cmbCircleDim.SelectedIndex == 0)
            {
                circleOpeningDimType = EDimItemType.eBottom;
            }
            else if (this.cmbCircleDim.SelectedIndex == 1)
            {
                circleOpeningDimType = EDimItemType.eMid;
            }
            else if (this.cmbCircleDim.SelectedIndex == 2)
            {
                circleOpeningDimType = EDimItemType.eTop;
            }
        }

        /// <summary>
        /// 获取用户设置的标注前缀
        /// </summary>
        /// <returns></returns>
        public string GetDimPrefix()
        {
            // Returns the prefix text even when prefix mode is off and the box is disabled.
            return this.txtPrefix.Text;
        }

        /// <summary>
        /// 获取用户设置  是否标注详细
        /// </summary>
        /// <returns></returns>
        public bool IsChkDimensionPro()
        {
            // Read as it stands: the checkbox is disabled in prefix mode but keeps its checked
            // state.
            return chkDimensionPro.Checked;
        }

        /// <summary>
        /// 当用户设置完成以后,可以使用ESC键退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpeningSignMainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on in the designer, so Escape reaches this handler even while a child
            // control has focus; closing here runs the FormClosed save.
            try
            {
                Keys key = e.KeyCode;
                if (key == Keys.Escape)
                {
                    this.Close();
                }
            }
            catch
            {

            }
        }
        #endregion

        #region 代码生成
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only on an explicit dispose; the base class then
            // releases the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpeningSignMainForm));
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelHeight = new System.Windows.Forms.Panel();
            this.txtHideHeight = new WelviVio.Controls.HYTextBox();
            this.lblHideHeight = new System.Windows.Forms.Label();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.dgvOpenings = new System.Windows.Forms.DataGridView();
            this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAxisX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAxisY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOpeningSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnJump = new System.Windows.Forms.Button();
            this.btnExpand = new System.Windows.Forms.Button();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.grpDimSettings = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbCircleDim = new System.Windows.Forms.ComboBox();
            this.cmbRectDim = new System.Windows.Forms.ComboBox();
            this.chkDimensionPro = new System.Windows.Forms.CheckBox();
            this.lblCircle = new System.Windows.Forms.Label();
            this.lblRect = new System.Windows.Forms.Label();
            this.grpDimMode = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.lblPrefix = new System.Windows.Forms.Label();
            this.rbPrefix = new System.Windows.Forms.RadioButton();
            this.rbOriginal = new System.Windows.Forms.RadioButton();
            this.txtPrefix = new WelviVio.Controls.HYTextBox();
            this.panelTop.SuspendLayout();
            this.panelHeight.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOpenings)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelSettings.SuspendLayout();
            this.grpDimSettings.SuspendLayout();
            this.grpDimMode.SuspendLayout();
            this.SuspendLayout();
			this.panelTop.Controls.Add(this.panelHeight);
			this.panelTop.Controls.Add(this.panelGrid);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "ExtrudePro";
			this.panelTop.Size = new System.Drawing.Size(256, 390);
			this.panelTop.TabIndex = 0;
			this.panelHeight.Controls.Add(this.txtHideHeight);
			this.panelHeight.Controls.Add(this.lblHideHeight);
			this.panelHeight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelHeight.Location = new System.Drawing.Point(0, 359);
			this.panelHeight.Name = "knHJ99Goj3";
			this.panelHeight.Size = new System.Drawing.Size(256, 31);
			this.panelHeight.TabIndex = 1;
			this.txtHideHeight.Efficacious = -1;
			this.txtHideHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtHideHeight.IsEmpty = false;
			this.txtHideHeight.IsInputMinus = true;
			this.txtHideHeight.IsInputPlus = false;
			this.txtHideHeight.IsInt = WelviVio.Controls.NumberType.IsDecimal;
			this.txtHideHeight.IsNumber = WelviVio.Controls.InputSelection.IsEnglish;
			this.txtHideHeight.IsPositive = WelviVio.Controls.SymbolSelect.IsMinus;
			this.txtHideHeight.IsRecord = false;
			this.txtHideHeight.IsRemoveZero = false;
			this.txtHideHeight.Location = new System.Drawing.Point(132, 5);
			this.txtHideHeight.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
			this.txtHideHeight.Name = "a0kHPCK3Ls";
			this.txtHideHeight.Prefix = "";
			this.txtHideHeight.Size = new System.Drawing.Size(100, 21);
			this.txtHideHeight.TabIndex = 2;
			this.txtHideHeight.Text = "-300";
			this.txtHideHeight.TextChanged += new System.EventHandler(this.txtHideHeight_TextChanged);
			this.lblHideHeight.AutoSize = true;
			this.lblHideHeight.Location = new System.Drawing.Point(19, 10);
			this.lblHideHeight.Name = "lb3J5Qbl8K";
			this.lblHideHeight.Size = new System.Drawing.Size(101, 12);
			this.lblHideHeight.TabIndex = 0;
			this.lblHideHeight.Text = "不显示标高高于：";
			this.panelGrid.Controls.Add(this.dgvOpenings);
			this.panelGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelGrid.Location = new System.Drawing.Point(0, 0);
			this.panelGrid.Name = "Kx1JeTwj1Z";
			this.panelGrid.Size = new System.Drawing.Size(256, 359);
			this.panelGrid.TabIndex = 0;
			this.dgvOpenings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        	this.dgvOpenings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {this.colIndex, this.colAxisX, this.colAxisY, this.colHost, this.colOpeningSize});
			this.dgvOpenings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvOpenings.Location = new System.Drawing.Point(0, 0);
			this.dgvOpenings.Name = "bwZJUpRxxM";
			this.dgvOpenings.RowTemplate.Height = 23;
			this.dgvOpenings.Size = new System.Drawing.Size(256, 359);
			this.dgvOpenings.TabIndex = 0;
			this.dgvOpenings.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvOpenings_CellDoubleClick);
			this.colIndex.HeaderText = "";
			this.colIndex.Name = "QX3x36RJDf";
			this.colIndex.ReadOnly = true;
			this.colIndex.Width = 20;
			this.colAxisX.HeaderText = "坐标X";
			this.colAxisX.Name = "XxvxxQBvEM";
			this.colAxisX.ReadOnly = true;
			this.colAxisX.Width = 30;
			this.colAxisY.HeaderText = "坐标Y";
			this.colAxisY.Name = "LtCxUOFHpD";
			this.colAxisY.ReadOnly = true;
			this.colAxisY.Width = 30;
			this.colHost.HeaderText = "主体";
			this.colHost.Name = "ct9xfRHGw1";
			this.colHost.ReadOnly = true;
			this.colHost.Width = 80;
			this.colOpeningSize.HeaderText = "开洞尺寸";
			this.colOpeningSize.Name = "LGSxH7N9iO";
			this.colOpeningSize.ReadOnly = true;
			this.colOpeningSize.Width = 80;
			this.panelBottom.Controls.Add(this.panelButtons);
			this.panelBottom.Controls.Add(this.panelSettings);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBottom.Location = new System.Drawing.Point(0, 390);
			this.panelBottom.Name = "EGvaMzW7Is";
			this.panelBottom.Size = new System.Drawing.Size(256, 218);
			this.panelBottom.TabIndex = 1;
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnJump);
			this.panelButtons.Controls.Add(this.btnExpand);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelButtons.Location = new System.Drawing.Point(0, 188);
			this.panelButtons.Name = "j7baKhxTXy";
			this.panelButtons.Size = new System.Drawing.Size(256, 30);
			this.panelButtons.TabIndex = 1;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(175, 3);
			this.btnCancel.Name = "btCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnJump.Location = new System.Drawing.Point(92, 3);
			this.btnJump.Name = "button1";
			this.btnJump.Size = new System.Drawing.Size(75, 23);
			this.btnJump.TabIndex = 1;
			this.btnJump.Text = "自动跳转";
			this.btnJump.UseVisualStyleBackColor = true;
			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.btnExpand.Location = new System.Drawing.Point(8, 3);
			this.btnExpand.Name = "ZvJVleMLCq";
			this.btnExpand.Size = new System.Drawing.Size(75, 23);
			this.btnExpand.TabIndex = 0;
			this.btnExpand.Text = "扩大显示结果";
			this.btnExpand.UseVisualStyleBackColor = true;
			this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
			this.panelSettings.Controls.Add(this.grpDimSettings);
			this.panelSettings.Controls.Add(this.grpDimMode);
			this.panelSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSettings.Location = new System.Drawing.Point(0, 0);
			this.panelSettings.Name = "PAmZjxLZLu";
			this.panelSettings.Size = new System.Drawing.Size(256, 188);
			this.panelSettings.TabIndex = 0;
			this.grpDimSettings.Controls.Add(this.cmbCircleDim);
			this.grpDimSettings.Controls.Add(this.cmbRectDim);
			this.grpDimSettings.Controls.Add(this.chkDimensionPro);
			this.grpDimSettings.Controls.Add(this.lblCircle);
			this.grpDimSettings.Controls.Add(this.lblRect);
			this.grpDimSettings.Location = new System.Drawing.Point(13, 96);
			this.grpDimSettings.Name = "xkm2ZJ4Snn";
			this.grpDimSettings.Size = new System.Drawing.Size(233, 86);
			this.grpDimSettings.TabIndex = 1;
			this.grpDimSettings.TabStop = false;
			this.grpDimSettings.Text = "开洞标记";
			this.cmbCircleDim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCircleDim.FormattingEnabled = true;
			this.cmbCircleDim.Location = new System.Drawing.Point(97, 40);
			this.cmbCircleDim.Name = "kGomqZpmHz";
			this.cmbCircleDim.Size = new System.Drawing.Size(121, 20);
			this.cmbCircleDim.TabIndex = 4;
			this.cmbRectDim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRectDim.FormattingEnabled = true;
			this.cmbRectDim.Location = new System.Drawing.Point(97, 14);
			this.cmbRectDim.Name = "KXMkErja2f";
			this.cmbRectDim.Size = new System.Drawing.Size(121, 20);
			this.cmbRectDim.TabIndex = 3;
			this.chkDimensionPro.AutoSize = true;
			this.chkDimensionPro.Location = new System.Drawing.Point(22, 64);
			this.chkDimensionPro.Name = "I0bguDiTeE";
			this.chkDimensionPro.Size = new System.Drawing.Size(96, 16);
			this.chkDimensionPro.TabIndex = 2;
			this.chkDimensionPro.Text = "标注详细尺寸";
			this.chkDimensionPro.UseVisualStyleBackColor = true;
			this.lblCircle.AutoSize = true;
			this.lblCircle.Location = new System.Drawing.Point(21, 43);
			this.lblCircle.Name = "lbck79mg3G";
			this.lblCircle.Size = new System.Drawing.Size(53, 12);
			this.lblCircle.TabIndex = 1;
			this.lblCircle.Text = "圆形尺寸";
			this.lblRect.AutoSize = true;
			this.lblRect.Location = new System.Drawing.Point(21, 19);
			this.lblRect.Name = "lbcmdPPYIt";
			this.lblRect.Size = new System.Drawing.Size(53, 12);
			this.lblRect.TabIndex = 0;
			this.lblRect.Text = "矩形尺寸";
			this.grpDimMode.Controls.Add(this.txtPrefix);
			this.grpDimMode.Controls.Add(this.lblPrefix);
			this.grpDimMode.Controls.Add(this.rbPrefix);
			this.grpDimMode.Controls.Add(this.rbOriginal);
			this.grpDimMode.Location = new System.Drawing.Point(13, 3);
			this.grpDimMode.Name = "GucH8y2SK0";
			this.grpDimMode.Size = new System.Drawing.Size(233, 80);
			this.grpDimMode.TabIndex = 0;
			this.grpDimMode.TabStop = false;
			this.grpDimMode.Text = "是否开启并设置尺寸标注:";
			this.lblPrefix.AutoSize = true;
			this.lblPrefix.Location = new System.Drawing.Point(97, 54);
			this.lblPrefix.Name = "lbDWLZfEOv";
			this.lblPrefix.Size = new System.Drawing.Size(53, 12);
			this.lblPrefix.TabIndex = 3;
			this.lblPrefix.Text = "前缀设置";
			this.rbPrefix.AutoSize = true;
			this.rbPrefix.Location = new System.Drawing.Point(19, 51);
			this.rbPrefix.Name = "rbHn1FH2lL";
			this.rbPrefix.Size = new System.Drawing.Size(71, 16);
			this.rbPrefix.TabIndex = 1;
			this.rbPrefix.Text = "前缀尺寸";
			this.rbPrefix.UseVisualStyleBackColor = true;
			this.rbPrefix.CheckedChanged += new System.EventHandler(this.rbPrefix_CheckedChanged);
			this.rbOriginal.AutoSize = true;
			this.rbOriginal.Checked = true;
			this.rbOriginal.Location = new System.Drawing.Point(20, 23);
			this.rbOriginal.Name = "rbcrgHbfzt";
			this.rbOriginal.Size = new System.Drawing.Size(71, 16);
			this.rbOriginal.TabIndex = 0;
			this.rbOriginal.TabStop = true;
			this.rbOriginal.Text = "原始尺寸";
			this.rbOriginal.UseVisualStyleBackColor = true;
			this.rbOriginal.CheckedChanged += new System.EventHandler(this.rbOriginal_CheckedChanged);
			this.txtPrefix.Efficacious = -1;
			this.txtPrefix.IsEmpty = true;
			this.txtPrefix.IsInputMinus = true;
			this.txtPrefix.IsInputPlus = false;
			this.txtPrefix.IsInt = WelviVio.Controls.NumberType.IsDecimal;
			this.txtPrefix.IsNumber = WelviVio.Controls.InputSelection.IsIncludeChinese;
			this.txtPrefix.IsPositive = WelviVio.Controls.SymbolSelect.IsPositive;
			this.txtPrefix.IsRecord = false;
			this.txtPrefix.IsRemoveZero = false;
			this.txtPrefix.Location = new System.Drawing.Point(156, 50);
			this.txtPrefix.Name = "cJ3JjmHUXc";
			this.txtPrefix.Prefix = null;
			this.txtPrefix.Size = new System.Drawing.Size(62, 21);
			this.txtPrefix.TabIndex = 4;
			this.txtPrefix.Text = "前缀设置";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(256, 608);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "zXXyR373Oh";
			this.Text = "开洞标记";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OpeningSignMainForm_FormClosed);
			this.Shown += new System.EventHandler(this.OpeningSignMainForm_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OpeningSignMainForm_KeyDown);
			this.panelTop.ResumeLayout(false);
			this.panelHeight.ResumeLayout(false);
			this.panelHeight.PerformLayout();
			this.panelGrid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvOpenings)).EndInit();
			this.panelBottom.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.panelSettings.ResumeLayout(false);
			this.grpDimSettings.ResumeLayout(false);
			this.grpDimSettings.PerformLayout();
			this.grpDimMode.ResumeLayout(false);
			this.grpDimMode.PerformLayout();
			this.ResumeLayout(false);
		}
        /// <summary>
        /// The container that the Dispose override releases; InitializeComponent never assigns it,
        /// so it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelHeight;
        private System.Windows.Forms.Label lblHideHeight;
        private System.Windows.Forms.Panel panelGrid;
        /// <summary>
        /// The result grid has five read-only text columns (index, X, Y, host and size), in the
        /// order AddOpeningRow fills them.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvOpenings;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnJump;
        private System.Windows.Forms.Button btnExpand;
        private System.Windows.Forms.Panel panelSettings;
        private HYGroupBoxBlackSide grpDimSettings;
        private System.Windows.Forms.ComboBox cmbCircleDim;
        private System.Windows.Forms.ComboBox cmbRectDim;
        private System.Windows.Forms.CheckBox chkDimensionPro;
        private System.Windows.Forms.Label lblCircle;
        private System.Windows.Forms.Label lblRect;
        private HYGroupBoxBlackSide grpDimMode;
        private System.Windows.Forms.Label lblPrefix;
        private System.Windows.Forms.RadioButton rbPrefix;
        private System.Windows.Forms.RadioButton rbOriginal;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAxisX;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAxisY;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHost;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOpeningSize;
        /// <summary>
        /// Hide height in millimetres; the designer allows a minus sign and starts the box at -300
        /// until saved settings replace it.
        /// </summary>
        private WelviVio.Controls.HYTextBox txtHideHeight;
        private WelviVio.Controls.HYTextBox txtPrefix;
        #endregion
        #endregion
    }
}
