/*
 * Runs a small tool window whose dropdowns and boxes collect a kind, a corner shape and several
 * sizes. It keeps these values between sessions in an XML file, and the window position in a text
 * file under Product.UserDataLocation. The constructor fills the kind list by MajorIndex, wires
 * events, restores saved values (InitList must run before Fillcontrole, which indexes the lists it
 * builds), normalizes the boxes and restores the position. Choosing a kind sets familyFileIndex,
 * which picks the preview image and the lower limits that ComboBoxMouseLeave enforces. Callers
 * read the results through GetParameters, GetCornerKind and GetFamilyFileIndex, and closing the
 * form writes everything back.
 */
using StringProtection;
using WelviVio.Controls;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace ValteNia
{

    public partial class FormUse : Form
    {
        #region Win32API相关，用于发送esc命令
        /// <summary>
        /// Imported from user32; SendEscCommandSimple uses it to press and release the key code
        /// held in vkEsc.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, Int32 dwFlags, Int32 dwExtraInfo);

        /// <summary>
        /// Imported from user32; used to send a message with zero parameters to activeHandle before
        /// each Escape press and when the pointer leaves the window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion

        #region 字段
        /// <summary>
        /// Mirrors checkBox1.Checked and drives comBoxFreeValue.Enabled; only the checkbox's
        /// CheckedChanged handler sets it.
        /// </summary>
        private bool useFreeSize;
        /// <summary>
        /// Text boxes paired by position with the attributes of the second XML child element in
        /// Fillcontrole and WriteXmlByComboxs, so their order must match that attribute order; also
        /// the set ComboBoxNormalization walks.
        /// </summary>
        private List<ComboBox> comboBoxs = new List<ComboBox>();
        /// <summary>
        /// Selection controls paired by position with the attributes of the first XML child
        /// element: the two dropdowns are stored by SelectedIndex and checkBox1 is stored as 1 or
        /// 0.
        /// </summary>
        private List<Control> controls = new List<Control>();
        /// <summary>
        /// Box that the next SetComboBoxValue call fills; the pick buttons set it and it is cleared
        /// after one use.
        /// </summary>
        private ComboBox TargetComboBox;

        //判断修改的是适配件还是阀门属性
        private const int ConAdapterIndex = 0;
        /// <summary>
        /// The element counters in Fillcontrole and WriteXmlByComboxs are compared with these to
        /// tell the first child element from the second.
        /// </summary>
        private const int ConValveIndex = 1;
        //3d预览家族图片种类标志
        private int familyFileIndex = -1;
        /// <summary>
        /// The MajorIndex passed to the constructor; it selects the XML node and sets how
        /// IndexChanged maps the kind dropdown to familyFileIndex. It stays -1 with the
        /// parameterless constructor.
        /// </summary>
        private int ParameterTag = -1;
        /// <summary>
        /// Window handle supplied by the caller; it receives the message sent before each Escape
        /// press.
        /// </summary>
        private IntPtr activeHandle;
        private bool checkBoxTag;//自由阀门按钮检测
        /// <summary>
        /// Receives the line width from FormMouseLeave when the pointer leaves the window.
        /// </summary>
        private TelviNexExtend _jig;
        private double _nowLengthLimitvalue;
        private double _nowWidthLimitvalue;
        private double _nowThicknesslimitvalue;
        /// <summary>
        /// When true, closing the form also sends Escape, without clearing
        /// DrainMakerApplication.UseMessageTag.
        /// </summary>
        private bool ifSendEscTag;

        /// <summary>
        /// Both pick buttons set this to true; while it is still false, LockControles disables
        /// checkBox1.
        /// </summary>
        public bool FreeControlTag
        {
            get => checkBoxTag;
            set => checkBoxTag = value;
        }
        /// <summary>
        /// Read-only from outside; only SetLimitValue writes these three limits, and it recomputes
        /// them on every kind change.
        /// </summary>
        public double NowLengthLimitValue
        {
            get => _nowLengthLimitvalue;
            private set => _nowLengthLimitvalue = value;
        }
        /// <summary>
        /// ComboBoxMouseLeave enforces this lower bound on comBoxLengthFH.
        /// </summary>
        public double NowWidthLimitValue
        {
            get => _nowWidthLimitvalue;
            private set => _nowWidthLimitvalue = value;
        }
        /// <summary>
        /// ComboBoxMouseLeave enforces this lower bound on comBoxThicknessFH.
        /// </summary>
        public double NowThicknessLimitValue
        {
            get => _nowThicknesslimitvalue;
            private set => _nowThicknesslimitvalue = value;
        }
        public bool IfSendEscTag { get => ifSendEscTag; set => ifSendEscTag = value; }
        #endregion
        /// <summary>
        /// Builds only the designer layout; ParameterTag stays -1, the lists stay empty and nothing
        /// is restored from XML.
        /// </summary>
        public FormUse()
        {
            InitComponent();
        }
        /// <summary>
        /// Order matters here: kinds are listed before SelectedIndex is set, so the change handler
        /// can compute familyFileIndex, and InitList must run before Fillcontrole.
        /// </summary>
        public FormUse(IntPtr inputrOfForm, TelviNexExtend jig, int MajorIndex)
        {
            InitComponent();
            this.activeHandle = inputrOfForm;
            _jig = jig;
            ParameterTag = MajorIndex;
            // The title is the parameter name at MajorIndex followed by a shared suffix; a
            // MajorIndex outside that array throws here.
            this.Text = StaticRescource.GetStrArrayParameterNames()[MajorIndex] + StaticRescource.GetStrName();

            List<string> tf = new List<string>();


            // Indexes 0 and 2 list the first four kind names; index 1 lists only the fifth and
            // shrinks the form. Any other value leaves the kind list empty, so setting
            // SelectedIndex to 0 below throws.
            switch (MajorIndex)
            {
                case 0:
                    for (int i = 0; i < 4; i++)
                    {
                        tf.Add(StaticRescource.GetStrArrayKindNames()[i]);
                    }
                    break;
                case 1:
                    tf.Add(StaticRescource.GetStrArrayKindNames()[4]);
                    int formWidth = this.Width;
                    // The border height is the gap between the outer Height and the client height.
                    // The new Height keeps the border plus everything above groupbox2 (Y 378),
                    // less the current Location.Y, which cuts off checkBox1 and the free-value
                    // row.
                    int fakeHeight = this.Height - this.ClientRectangle.Height;
                    this.Height = fakeHeight + groupbox2.Location.Y - (this.Location.Y);
                    this.Width = formWidth;
                    groupbox2.Visible = false;
                    break;
                case 2:
                    for (int i = 0; i < 4; i++)
                    {
                        tf.Add(StaticRescource.GetStrArrayKindNames()[i]);
                    }
                    break;
            }
            comboBoxMajor.Items.AddRange(tf.ToArray());
            // Setting SelectedIndex raises SelectedIndexChanged, so UpdateControlState and
            // IndexChanged run here and set familyFileIndex and the limits before any saved values
            // load.
            comboBoxArrow.SelectedIndex = 0;
            comboBoxMajor.SelectedIndex = 0;
            // FormMouseLeave is attached first, so on leaving, every box is normalized before the
            // active box is checked.
            this.MouseLeave += FormMouseLeave;
            this.MouseLeave += ComboBoxMouseLeave;
            // this.Controls holds only top-level controls; the length and turn radius boxes sit
            // inside groupBoxCorner, which is why they are wired separately below.
            foreach (Control i in this.Controls)
            {
                if (i is ComboBox && (i as ComboBox).DropDownStyle != ComboBoxStyle.DropDownList)
                {
                    if (!(i as ComboBox).Name.Equals(comBoxFreeValue.Name))
                    {
                        (i as ComboBox).KeyPress += FormUse_KeyPress;
                    }
                    else
                    {
                        (i as ComboBox).KeyPress += FormUse_KeyPress;
                    }

                    (i as ComboBox).Leave += ComboBoxMouseLeave;
                }
            }
            comboBoxLength.KeyPress += FormUse_KeyPress;
            comboBoxLength.Leave += ComboBoxMouseLeave;
            comboBoxTurnRadius.KeyPress += FormUse_KeyPress;
            comboBoxTurnRadius.Leave += ComboBoxMouseLeave;
            this.FormClosed += FormUse_FormClosed;
            // Fillcontrole may change the selections and checkBox1 again, each raising its
            // handler; the later calls then clean the text and sync comBoxFreeValue with
            // useFreeSize.
            InitList();
            Fillcontrole();
            UpdateControlState();
            ComboBoxNormalization();
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            comBoxFreeValue.Enabled = useFreeSize;
            LoadFormSite();
        }

        internal bool GetUseFreeSize()
        {
            return useFreeSize;
        }

        /// <summary>
        /// Disables the free-size checkbox unless a pick button has been used since the form was
        /// built.
        /// </summary>
        public void LockControles()
        {
            if (!FreeControlTag)
            {
                checkBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Values go to the XML file before the window position is saved; the optional Escape uses
        /// forceActive false.
        /// </summary>
        private void FormUse_FormClosed(object sender, FormClosedEventArgs e)
        {
            WriteXmlByComboxs();
            SaveFormSite();
            if (IfSendEscTag)
            {
                SendEscCommandSimple(false);
            }
        }

        /// <summary>
        /// 保存界面位置到UserData路径
        /// </summary>
        private void SaveFormSite()
        {
            // FileMode.Create overwrites any earlier file, so only the latest position is kept; X
            // and Y each go on their own line, and LoadFormSite reads them back in that order.
            FileStream fs = new FileStream(Product.UserDataLocation + StringTable.Get(126) + StringTable.Get(784), FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(this.Location.X);
            sw.WriteLine(this.Location.Y);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// Arrow index 0 disables both size boxes, 1 and 2 enable only turn radius, and 3 enables
        /// only length. familyFileIndex 4 and 5 reuse the image of 2; values outside 0 to 5,
        /// including 6 to 8 from ParameterTag 2, leave the current image in place.
        /// </summary>
        private void UpdateControlState()
        {
            switch (comboBoxArrow.SelectedIndex)
            {
                case 0:
                    comboBoxLength.Enabled = false;
                    comboBoxTurnRadius.Enabled = false;
                    break;
                case 1:
                    comboBoxTurnRadius.Enabled = true;
                    comboBoxLength.Enabled = false;
                    break;
                case 2:
                    comboBoxTurnRadius.Enabled = true;
                    comboBoxLength.Enabled = false;
                    break;
                case 3:
                    comboBoxLength.Enabled = true;
                    comboBoxTurnRadius.Enabled = false;
                    break;
            }
            switch (familyFileIndex)
            {
                case 0:
                    pictureBoxPreview.Image = Properties.Resources.圆孔箅子;
                    break;
                case 1:
                    pictureBoxPreview.Image = Properties.Resources.铸铁箅子;
                    break;
                case 2:
                    pictureBoxPreview.Image = Properties.Resources.实心混凝土盖板;
                    break;
                case 3:
                    pictureBoxPreview.Image = Properties.Resources.钢筋混凝土盖板;
                    break;
                case 4:
                    pictureBoxPreview.Image = Properties.Resources.实心混凝土盖板;
                    break;
                case 5:
                    pictureBoxPreview.Image = Properties.Resources.实心混凝土盖板;
                    break;
            }
        }

        /// <summary>
        /// Clearing first lets this run more than once without duplicating entries. The order in
        /// both lists is the XML attribute order.
        /// </summary>
        private void InitList()
        {
            comboBoxs.Clear();
            controls.Clear();
            controls.Add(comboBoxMajor);
            controls.Add(comboBoxArrow);
            controls.Add(checkBox1);
            comboBoxs.Add(comboBoxLength);
            comboBoxs.Add(comboBoxTurnRadius);
            comboBoxs.Add(comBoxLengthFH);
            comboBoxs.Add(comBoxSideDn);
            comboBoxs.Add(comBoxThicknessFH);
            comboBoxs.Add(comBoxFreeValue);
            comboBoxs.Add(comboboxHComponentPros);
        }
        private void Fillcontrole()
        {
            #region 反序列化
            // This is null when no element matches ParameterTag; the form then keeps its designer
            // defaults.
            XmlElement docRootXmlElement = GetXmlNode();
            if (docRootXmlElement == null) return;
            // Only element children are counted, so comment or whitespace nodes do not shift which
            // child counts as the first or the second.
            int i = 0;
            foreach (XmlNode item in docRootXmlElement.ChildNodes)
            {
                if (item is XmlElement)
                {
                    if (i == ConAdapterIndex)
                    {
                        //中间区域的comboBox框
                        for (int j = 0; j < (item as XmlElement).Attributes.Count; j++)
                        {
                            // The j-th attribute goes to the j-th control, so more attributes than
                            // controls would run past the list. A saved index of 3 for the kind
                            // dropdown selects the fourth entry, which exists only when four kinds
                            // were listed.
                            var control = controls[j];
                            if (control is ComboBox)
                            {
                                (control as ComboBox).SelectedIndex = int.Parse((item as XmlElement).Attributes[j].Value);
                            }
                            else if (control is CheckBox)
                            {
                                // Any nonzero stored number checks the box; setting Checked raises
                                // its handler, which updates useFreeSize.
                                if (int.Parse((item as XmlElement).Attributes[j].Value) == 0)
                                {
                                    (control as CheckBox).Checked = false;
                                }
                                else
                                {
                                    (control as CheckBox).Checked = true;
                                }

                            }
                        }
                        i++;
                    }
                    else if (i == ConValveIndex)
                    {
                        for (int j = 0; j < (item as XmlElement).Attributes.Count; j++)
                        {
                            // The stored text is assigned without parsing; ComboBoxNormalization
                            // fixes it later in the constructor. Each value also enters the
                            // history list.
                            ComboBox control = comboBoxs[j];
                            control.Text = (item as XmlElement).Attributes[j].Value;
                            AddComboBoxHistory(control);
                        }
                        i++;
                    }

                }
            }
            #endregion
        }
        /// <summary>
        /// Reloads the file through GetXmlNode, overwrites the matching node's attributes by
        /// position with the current state, and saves the whole document, so nodes for other
        /// ParameterTag values keep their values.
        /// </summary>
        private void WriteXmlByComboxs()
        {
            XmlElement root = GetXmlNode();
            if (root == null) return;
            int i = 0;
            foreach (XmlNode item in root.ChildNodes)
            {
                if (item is XmlElement)
                {
                    if (i == ConAdapterIndex)
                    {
                        for (int j = 0; j < (item as XmlElement).Attributes.Count; j++)
                        {
                            var control = controls[j];
                            if (control is ComboBox)
                            {
                                (item as XmlElement).Attributes[j].Value = (control as ComboBox).SelectedIndex.ToString();
                            }
                            else if (control is CheckBox)
                            {
                                // Stored as 1 or 0 so that Fillcontrole can read it back with
                                // int.Parse.
                                if ((control as CheckBox).Checked)
                                {
                                    (item as XmlElement).Attributes[j].Value = 1.ToString();
                                }
                                else
                                {
                                    (item as XmlElement).Attributes[j].Value = 0.ToString();
                                }
                            }
                        }
                        i++;
                    }
                    else if (i == ConValveIndex)
                    {
                        for (int j = 0; j < (item as XmlElement).Attributes.Count; j++)
                        {
                            ComboBox control = comboBoxs[j];

                            (item as XmlElement).Attributes[j].Value = control.Text;

                        }
                        i++;
                    }
                }
            }
            string fileName = StaticRescource.StrPathOut + StaticRescource.StrTempNameOfOutPut;
            // Saves to the same path GetXmlNode loaded, since both build it from
            // StaticRescource.StrPathOut and StrTempNameOfOutPut.
            root.OwnerDocument.Save(fileName);
        }

        /// <summary>
        /// 得到xml文档中与ParameterTag匹配的节点
        /// </summary>
        /// <returns></returns>
        private XmlElement GetXmlNode()
        {
            // If several elements share the same tag, the last match wins.
            XmlElement rootXmlElement = null;
            string fileName = StaticRescource.StrPathOut + StaticRescource.StrTempNameOfOutPut;
            if (!System.IO.File.Exists(fileName))
            {
                // On first run this writes default nodes for tags 0, 1 and 2, so the load below
                // finds a file.
                CreateXml();
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            foreach (XmlNode item in doc.DocumentElement.ChildNodes)
            {
                if (item is XmlElement)
                {
                    var elem = item as XmlElement;
                    // An element without a numeric value for this attribute makes int.Parse throw.
                    if (ParameterTag == int.Parse(elem.GetAttribute(StaticRescource.GetStrArrayNames()[0])))
                    {
                        rootXmlElement = elem;
                    }
                }
            }

            return rootXmlElement;
        }

        private  void CreateXml()
        {
            string fileName = StaticRescource.StrPathOut + StaticRescource.StrTempNameOfOutPut;
            XmlDocument doc = new XmlDocument();
            XmlElement Root = doc.CreateElement(StringTable.Get(474));
            // The arrays give, by position, the three selection values and the seven box values.
            // For tag 0 that is kind index 3, arrow 0 and unchecked, then boxes 300, 300, 400,
            // 200, 50, 1 and 0; the literal 000 is just 0.
            Root.AppendChild(CreateChild(doc, 0, new int[] { 3, 0, 0 }, new double[] { 300, 300, 400, 200, 50, 1, 000 }));
            Root.AppendChild(CreateChild(doc, 1, new int[] { 0, 0, 0 }, new double[] { 300, 300, 600, 400, 50, 1, 000 }));
            Root.AppendChild(CreateChild(doc, 2, new int[] { 0, 0, 0 }, new double[] { 300, 300, 1000, 1200, 200, 0.1, 000 }));
            doc.AppendChild(Root);
            doc.Save(fileName);

        }

        /// <summary>
        /// Builds one node with an index attribute and two children in a fixed order, selection
        /// data first and box data second, matching ConAdapterIndex and ConValveIndex. adapterdata
        /// needs at least three entries and valvedata at least seven.
        /// </summary>
        private XmlElement CreateChild(XmlDocument doc, int majorIndex, int[] adapterdata, double[] valvedata)
        {
            string[] peke = new string[] { StringTable.Get(498), StringTable.Get(508), StringTable.Get(524) };
            string[] valvename = new string[] { StringTable.Get(536), StringTable.Get(552), StringTable.Get(572), StringTable.Get(586), StringTable.Get(598), StringTable.Get(524), StringTable.Get(620) };
            XmlElement majorElem = doc.CreateElement(StringTable.Get(646));
            majorElem.SetAttribute(StringTable.Get(668), majorIndex.ToString());
            XmlElement adapterSubElem = doc.CreateElement(StringTable.Get(676));
            for (int i = 0; i < peke.Length; i++)
            {
                adapterSubElem.SetAttribute(peke[i], adapterdata[i].ToString());
            }
            XmlElement valveSubElem = doc.CreateElement(StringTable.Get(702));
            for (int i = 0; i < valvename.Length; i++)
            {
                valveSubElem.SetAttribute(valvename[i], valvedata[i].ToString());
            }
            majorElem.AppendChild(adapterSubElem);
            majorElem.AppendChild(valveSubElem);
            return majorElem;
        }
        /// <summary>
        /// With forceActive true, as the pick buttons call it, this also clears
        /// DrainMakerApplication.UseMessageTag; closing the form passes false and leaves that flag
        /// alone.
        /// </summary>
        private void SendEscCommandSimple(bool forceActive = true)
        {
            int WM_COMMAND = 0x007;
            SendMessage(activeHandle, WM_COMMAND, IntPtr.Zero, IntPtr.Zero);
            if (forceActive)
            {
                DrainMakerApplication.UseMessageTag = false;
            }

            int vkEsc = 0x1B;
            int dwFlagsDown = 0x0000;
            int dwFlagsUp = 2;

            // A down event followed by an up event (flag 2), so the key is pressed and released
            // once.
            keybd_event((byte)vkEsc, 0, dwFlagsDown, 0);
            keybd_event((byte)vkEsc, 0, dwFlagsUp, 0);

        }
        public int GetFamilyFileIndex() => familyFileIndex;
        /// <summary>
        /// Any failure, such as non-numeric text or familyFileIndex still at -1, becomes a
        /// CornerMakerException carrying StrError_WrongParameter, which FormMouseLeave recognises.
        /// </summary>
        public Dictionary<int, double> GetParameters()
        {
            try
            {
                Dictionary<int, double> db = new Dictionary<int, double>();
                db.Add(0, 0); db.Add(1, 0); db.Add(2, 0);
                db.Add(3, 0); db.Add(4, 0); db.Add(5, 0);
                db.Add(6, 0); db.Add(7, 0);
                db[0] = MMToFeet(comboBoxLength.Text);
                db[1] = MMToFeet(comboBoxTurnRadius.Text);
                // Example: a length of 400 and a thickness of 50 give MMToFeet(400) + 2 ×
                // MMToFeet(50).
                db[2] = MMToFeet(comBoxLengthFH.Text) + 2 * MMToFeet(comBoxThicknessFH.Text);
                // Parsed as entered, with no unit conversion.
                db[3] = double.Parse(comBoxFreeValue.Text);
                // Side size plus one thickness, not two as in key 2.
                db[4] = MMToFeet(comBoxSideDn.Text) + MMToFeet(comBoxThicknessFH.Text);
                db[5] = MMToFeet(comBoxThicknessFH.Text);
                // Takes the kind value at familyFileIndex and subtracts 5 before converting it,
                // then adds twice that to the converted length. For example, a kind value of 55
                // and a length of 400 give MMToFeet(400) plus twice the converted 50.
                db[6] = MMToFeet(comBoxLengthFH.Text) + 2 * Utiltiy.FeetMMChange(StaticRescource.GetKindValues()[familyFileIndex] - 5, false);
                db[7] = MMToFeet(comboboxHComponentPros.Text);

                return db;
            }
            catch (Exception)
            {

                throw new CornerMakerException(StaticRescource.StrError_WrongParameter);
            }

        }

        /// <summary>
        /// Compares the shown text with the same StringTable entries used as items 1 to 3, so the
        /// result equals the arrow SelectedIndex; any other text gives 0.
        /// </summary>
        public int GetCornerKind()
        {
            var selectedName = comboBoxArrow.Text;
            if (selectedName.Equals(StringTable.Get(758)))
                return 1;
            else if (selectedName.Equals(StringTable.Get(768)))
                return 2;
            else if (selectedName.Equals(StringTable.Get(776)))
                return 3;
            else
                return 0;
        }



        /// <summary>
        /// Called from IndexChanged, so the limits follow familyFileIndex on every kind change.
        /// </summary>
        private void SetLimitValue()
        {
            NowLengthLimitValue = LimitValueFactory.GetLengthLimitValue(familyFileIndex);
            NowWidthLimitValue = LimitValueFactory.GetWidthLimitValue(familyFileIndex);
            NowThicknessLimitValue = LimitValueFactory.GetThicknessLimitValue(familyFileIndex);
        }



        /// <summary>
        /// 打开界面时设置界面位置,界面位置从UserData路径读取
        /// </summary>
        private void LoadFormSite()
        {
            // Same path that SaveFormSite writes; when the file is missing, the designer position
            // stays.
            string fileName = Product.UserDataLocation + StringTable.Get(126) + StringTable.Get(784);
            if (!File.Exists(fileName)) return;
            FileStream fs = new FileStream(fileName, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            int vla = 0;
            int vlb = 0;
            try
            {
                vla = Convert.ToInt32(sr.ReadLine());
                vlb = Convert.ToInt32(sr.ReadLine());
            }
            catch
            {
                // If either line is not an integer, both coordinates reset to 0 and the window is
                // placed at (0, 0).
                vla = vlb = 0;
            }
            sr.Close(); fs.Close();
            Point loca = new Point(vla, vlb);
            this.Location = loca;
        }
        /// <summary>
        /// 设定自由大小的数值
        /// </summary>
        /// <param name="input"></param>
        public void SetComboBoxValue(double input)
        {
            // Zero or negative inputs and calls with no pending target are ignored; in the first
            // case the target stays set.
            if (input <= 0 || TargetComboBox == null)
                return;
            TargetComboBox.Text = input.ToString(StringTable.Get(466));
            // Clearing the target means one pick fills one box; another pick needs another button
            // click.
            TargetComboBox = null;
        }

        /// <summary>
        /// double.Parse throws on empty or non-numeric text; GetParameters turns that into a
        /// CornerMakerException.
        /// </summary>
        private double MMToFeet(string value)
        {
            return Utiltiy.FeetMMChange(double.Parse(value), false);
        }

        #region 界面控制项事件
        //检查comboBox的变动等等
        private void ComboBoxNormalization()
        {
            // For each box in comboBoxs, numeric text is reformatted with the shared format string
            // and other text is replaced by the first history item, if there is one. The resulting
            // text then goes into the history.
            double result = 100;
            foreach (ComboBox item in comboBoxs)
            {
                result = 100;
                if (!double.TryParse(item.Text, out result))
                {
                    if (item.Items.Count > 0)
                        item.Text = item.Items[0].ToString();
                }
                else
                {
                    item.Text = result.ToString(StringTable.Get(466));
                }
                AddComboBoxHistory(item);
            }
        }


        /// <summary>
        /// 设定种类下拉菜单选项
        /// </summary>
        private void IndexChanged()
        {
            // Tag 0 maps kinds directly to 0 to 3, tag 1 always uses 4, and tag 2 shifts them by
            // five to 5 to 8; with tag -1, familyFileIndex is left unchanged.
            switch (ParameterTag)
            {
                case 0:
                    familyFileIndex = comboBoxMajor.SelectedIndex;
                    break;
                case 1:
                    familyFileIndex = 4;
                    break;
                case 2:
                    familyFileIndex = comboBoxMajor.SelectedIndex + 5;
                    break;
            }

            SetLimitValue();
        }
        //检查comboBox1，2的只有数值输入范围
        private void ComboBoxMouseLeave(object sender, EventArgs e)
        {
            // Reads ActiveControl rather than sender because this also runs from the form's
            // MouseLeave, where sender is the form.
            var nowActionContorl = this.ActiveControl;
            if (!(nowActionContorl is ComboBox)) return;
            if ((nowActionContorl as ComboBox).DropDownStyle == ComboBoxStyle.DropDownList)
                return;
            var activeComboBox = nowActionContorl as ComboBox;
            var SelectedText = activeComboBox.Text;
            double result = 100;
            //如果输入为空则修改为默认值100
            if (string.IsNullOrWhiteSpace(SelectedText) || string.IsNullOrEmpty(SelectedText) || !double.TryParse(SelectedText, out result))
            {
                // When the text does not parse, TryParse has set result to 0, so the box first
                // shows 0 formatted, then the first history item if there is one; focus then
                // returns to the box.
                BelbeTec.Show(StringTable.Get(864));
                activeComboBox.Text = result.ToString(StringTable.Get(466));
                if (activeComboBox.Items.Count > 0)
                    activeComboBox.Text = activeComboBox.Items[0].ToString();
                activeComboBox.Focus();
                return;
            }

            // Every box except comboboxHComponentPros must hold a positive value; otherwise the
            // last history entry, the oldest one, is restored.
            if (activeComboBox.Name != comboboxHComponentPros.Name && result <= 0)
            {
                BelbeTec.Show(StringTable.Get(864));
                int count = activeComboBox.Items.Count;
                activeComboBox.Text = activeComboBox.Items[count - 1].ToString();
                activeComboBox.Focus();
                return;
            }

            // A value below the limit is raised to it after a message; for example, 150 with a
            // limit of 200 becomes 200.
            if (activeComboBox.Name.Equals(comBoxLengthFH.Name) && NorvaDor.Geometry.LessThan(result, NowWidthLimitValue))
            {
                BelbeTec.Show(StringTable.Get(920));
                result = NowWidthLimitValue;
            }

            else if (activeComboBox.Name.Equals(comBoxThicknessFH.Name) && NorvaDor.Geometry.LessThan(result, NowThicknessLimitValue))
            {
                BelbeTec.Show(StringTable.Get(982));
                result = NowThicknessLimitValue;
            }

            else if (activeComboBox.Name.Equals(comboboxHComponentPros.Name))
            {
                try
                {
                    // Parsed again from the box; TryParse has already succeeded by this point, so
                    // the value normally stays the same.
                    result = Convert.ToDouble(comboboxHComponentPros.Text);
                }
                catch
                {
                    result = 0;
                }
            }
            // The reformatted text then enters the history, so accepted values appear at the top
            // of the list.
            activeComboBox.Text = result.ToString(StringTable.Get(466));
            AddComboBoxHistory(activeComboBox);
        }

        /// <summary>
        /// Keeps at most ten entries, newest first. An existing entry is not moved, and when ten
        /// entries are present the tenth is dropped before the new one is inserted at index 0.
        /// </summary>
        private static void AddComboBoxHistory(ComboBox item)
        {
            foreach (var item2 in item.Items)
            {
                if (item2.Equals(item.Text))
                {
                    return;
                }
            }
            if (item.Items.Count == 10)
            {
                item.Items.Remove(item.Items[9]);
            }
            item.Items.Insert(0, item.Text);
        }

        private void FormUse_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void CmbugsSelectIndexChanged(object sender, EventArgs e)
        {
            UpdateControlState();
        }

        /// <summary>
        /// The only place where useFreeSize changes.
        /// </summary>
        private void ckbIsUseFreeSizeCheckedChanged(object sender, EventArgs e)
        {
            useFreeSize = checkBox1.Checked;
            comBoxFreeValue.Enabled = useFreeSize;
        }
        #endregion

        /// <summary>
        /// Sets the target and sends Escape; the value arrives later through SetComboBoxValue.
        /// </summary>
        private void btnChangeMainDn_Click(object sender, EventArgs e)
        {
            FreeControlTag = true;
            TargetComboBox = comBoxLengthFH;
            SendEscCommandSimple();
        }

        /// <summary>
        /// Works like the other pick button but targets comBoxSideDn.
        /// </summary>
        private void btnChangeBranchDn_Click(object sender, EventArgs e)
        {
            FreeControlTag = true;
            TargetComboBox = comBoxSideDn;
            SendEscCommandSimple();
        }

        #region 事件
        /// <summary>
        /// A form also raises MouseLeave when the pointer moves onto one of its child controls, so
        /// the position check tells leaving the window apart from moving within it.
        /// </summary>
        private void FormMouseLeave(object sender, EventArgs e)
        {
            ComboBoxNormalization();
            try
            {
                if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
                {
                    int WM_COMMAND = 0x007;
                    SendMessage(activeHandle, WM_COMMAND, IntPtr.Zero, IntPtr.Zero);
                    // Key 2 is the length plus twice the thickness; a bad value throws before
                    // SetLineWidth runs.
                    _jig.SetLineWidth(GetParameters()[2]);
                }
                else
                {
                    Focus();
                }
            }
            catch (CornerMakerException ex)
            {
                // Only the wrong-parameter error gets a message and refocus; any other
                // CornerMakerException is thrown again.
                if (ex.Message.Equals(StaticRescource.StrError_WrongParameter))
                {
                    BelbeTec.Show(StaticRescource.StrMessage_WrongParameter);
                    Focus();
                }
                else
                {
                    throw ex;
                }

            }

        }
        /// <summary>
        /// IndexChanged runs first so that UpdateControlState sees the new familyFileIndex.
        /// </summary>
        private void comboBoxMajor_SelectedIndexChanged(object sender, EventArgs e)
        {
            IndexChanged();
            UpdateControlState();
        }

        #endregion

        #region 重写重要函数

        private void FormUse_Load(object sender, EventArgs e)
        {
            this.Icon = Resource.WelviVioIcon;
            toolTip1.SetToolTip(btnLengthFH, StringTable.Get(840));
            toolTip1.SetToolTip(btnSideDn, StringTable.Get(852));
        }

        private void groupBoxPreview_Enter(object sender, EventArgs e)
        {

        }

        private void FormUse_Leave(object sender, EventArgs e)
        {

        }

        private void groupbox2_Enter(object sender, EventArgs e)
        {

        }

        private void pictureBoxPreview_Click(object sender, EventArgs e)
        {

        }

        private void comboBoxLength_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Key char 27 is Escape; it closes the form, which runs FormUse_FormClosed and saves the
        /// values. The handlers below do the same for their boxes.
        /// </summary>
        private void Control_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.Close();
            }
        }

        private void comBoxThicknessFH_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.Close();
            }
        }
        #endregion
        private void comboBoxTurnRadius_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.Close();
            }
        }

        private void comboboxHComponentPros_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.Close();
            }
        }

        private void comboboxLength_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.Close();
            }
        }

        private void comBoxLengthFH_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.Close();
            }
        }

        private void comboBoxSideDn_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.Close();
            }
        }

        private void comBoxFreeValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.Close();
            }
        }
    }
}
