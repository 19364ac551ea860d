/*
 * Shows a small dialog where the user picks a casing pipe type, a size from that type's list, and
 * a horizontal or vertical direction, and keeps those choices between sessions in an XML file.
 * Eight CasingPipeDataConfig objects, one per type, hold each type's size list and current
 * default. InitData fills them with built-in values, ReadCurrentData overlays what the last-choice
 * file holds, and the radio and combo handlers update them as the user clicks. m_XmlDoc is shared
 * by the read and write helpers, which find each type's element by its m_strCasingPipeName. On
 * close the form stores its screen position in a second XML file, writes the current choices back,
 * and sends focus and an Esc keystroke to the window it was given; a direction change does the
 * same at once and raises a public flag.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using ZalreNor.WinForm;
using SeltaZo.DataEnum;
using SeltaZo.Public;
using SeltaZo.Cmd;
using BraleTec.ConfigFormData;

namespace BraleTec.ConfigForm
{
    /// <summary>
    /// Dialog whose public fields carry the chosen type, direction and size to the code that opens
    /// it.
    /// </summary>
    public class CasingPipeAddForm : ConfigDataBaseForm
    {
        /// <summary>
        /// Chosen casing type. GetCurSelectedConfigData maps it to one of the eight config objects,
        /// and it is stored in the file as its integer value.
        /// </summary>
        public ECasingPipeType m_nDrivepipeType;
        /// <summary>
        /// 0 while the horizontal radio is chosen and 1 for vertical; other values check neither
        /// radio.
        /// </summary>
        public int m_nSelPipeType;
        /// <summary>
        /// Set to true only when a direction handler sees a value different from the stored one;
        /// the constructor clears it after the saved state has been loaded.
        /// </summary>
        public bool m_bSelPipeTypeChange;
        /// <summary>
        /// Size string of the current type: the stored default when the combo is refilled, or the
        /// item the user picks.
        /// </summary>
        public string m_strPipeDiaType;
        /// <summary>
        /// Shared by ReadCurrentData, WriteCurrentData and the two pipe helpers, which search
        /// whatever this document currently holds, so it must be loaded or built before they run.
        /// </summary>
        private XmlDocument m_XmlDoc;
        /// <summary>
        /// One config object per casing type; its name doubles as the XML element name under which
        /// its size list and default are stored.
        /// </summary>
        private BraleTec.ConfigFormData.CasingPipeDataConfig m_dotpipeConfigData;
        private BraleTec.ConfigFormData.CasingPipeDataConfig m_hardRubberConfigData;
        private BraleTec.ConfigFormData.CasingPipeDataConfig m_steelConfigData;
        private BraleTec.ConfigFormData.CasingPipeDataConfig m_PVCConfigData;
        private BraleTec.ConfigFormData.CasingPipeDataConfig m_PEConfigData;
        private BraleTec.ConfigFormData.CasingPipeDataConfig m_concrConfigData;
        private BraleTec.ConfigFormData.CasingPipeDataConfig m_PPRConfigData;
        private BraleTec.ConfigFormData.CasingPipeDataConfig m_FRPPConfigData;
        WindowHandle m_wndRevit;
        string m_strConfigXMLPath;     // 配置文件保存位置
        string m_strLastClickDataPath; // 用户上一次操作的时候赋值的参数
        /// <summary>
        /// Order matters. InitData must create the config objects before ReadCurrentData writes
        /// saved values into them, and the radios and combo are set only after the read, so they
        /// show the restored state.
        /// </summary>
        public CasingPipeAddForm(WindowHandle wndRevit)
        {
            InitializeComponent();
            m_strConfigXMLPath = Product.UserDataLocation + CasingPipeDataConfig.m_strPath;
            m_strLastClickDataPath = Product.UserDataLocation + CasingPipeDataConfig.m_strPathLastClickData;
            m_wndRevit = wndRevit;

            // Passes the file that OnFormClosed writes the form's X and Y into.
            this.SetFormLocation(m_strConfigXMLPath);

            m_XmlDoc = new XmlDocument();
            InitData();

            // 如果有已经读取的保存在最后一次使用的文件中，则读取
            if (File.Exists(m_strLastClickDataPath))
            {
                ReadCurrentData();
            }

            // 设置套管和管道类型的值
            m_bSelPipeTypeChange = false;
            // Assigning Checked raises CheckedChanged when the value changes, so this also runs
            // the matching handlers. The direction handlers compare with the already restored
            // m_nSelPipeType and do nothing, which keeps the flag cleared above false.
            CheckXMLGetPipeType();

            // 设置下拉框的值
            updateComBox();
        }

        /// <summary>
        /// 设置一些数据到构件中，方便后面读取数据
        /// </summary>
        private void InitData()
        {
            // Built-in values, used for any type the last-choice file does not override. Each
            // default is one of its own list's items, so the combo can show it.
            m_dotpipeConfigData = new BraleTec.ConfigFormData.CasingPipeDataConfig();
            m_dotpipeConfigData.m_strCasingPipeName = "无套管";
            m_dotpipeConfigData.m_lstPipeDiaType.Add("无套管");
            m_dotpipeConfigData.m_strDefaultPipeDiaType = "无套管";

            m_hardRubberConfigData = new BraleTec.ConfigFormData.CasingPipeDataConfig();
            m_hardRubberConfigData.m_strCasingPipeName = "硬质橡胶止水套DE";
            m_hardRubberConfigData.m_lstPipeDiaType.Add("套管DE20");
            m_hardRubberConfigData.m_lstPipeDiaType.Add("套管DE25");
            m_hardRubberConfigData.m_lstPipeDiaType.Add("套管DE32");
            m_hardRubberConfigData.m_lstPipeDiaType.Add("套管DE40");
            m_hardRubberConfigData.m_lstPipeDiaType.Add("套管DE50");
            m_hardRubberConfigData.m_strDefaultPipeDiaType = "套管DE32";

            m_steelConfigData = new BraleTec.ConfigFormData.CasingPipeDataConfig();
            m_steelConfigData.m_strCasingPipeName = "钢制刚性防水套管DN";
            m_steelConfigData.m_lstPipeDiaType.Add("套管DE20");
            m_steelConfigData.m_lstPipeDiaType.Add("套管DE25");
            m_steelConfigData.m_lstPipeDiaType.Add("套管DE32");
            m_steelConfigData.m_lstPipeDiaType.Add("套管DE40");
            m_steelConfigData.m_lstPipeDiaType.Add("套管DE50");
            m_steelConfigData.m_strDefaultPipeDiaType = "套管DE32";

            m_PVCConfigData = new BraleTec.ConfigFormData.CasingPipeDataConfig();
            // The name is this type's element in the last-choice file, and an XML name may not begin with a digit.
            m_PVCConfigData.m_strCasingPipeName = XmlConvert.EncodeLocalName("20型PVC防水套管DN");
            m_PVCConfigData.m_lstPipeDiaType.Add("套管DE20");
            m_PVCConfigData.m_lstPipeDiaType.Add("套管DE25");
            m_PVCConfigData.m_lstPipeDiaType.Add("套管DE32");
            m_PVCConfigData.m_lstPipeDiaType.Add("套管DE40");
            m_PVCConfigData.m_strDefaultPipeDiaType = "套管DE32";

            m_PEConfigData = new BraleTec.ConfigFormData.CasingPipeDataConfig();
            m_PEConfigData.m_strCasingPipeName = "带帽PE防水套管DN";
            m_PEConfigData.m_lstPipeDiaType.Add("套管DE20");
            m_PEConfigData.m_lstPipeDiaType.Add("套管DE25");
            m_PEConfigData.m_lstPipeDiaType.Add("套管DE32");
            m_PEConfigData.m_strDefaultPipeDiaType = "套管DE32";

            m_concrConfigData = new BraleTec.ConfigFormData.CasingPipeDataConfig();
            m_concrConfigData.m_strCasingPipeName = "用于混凝土结构PE防水套管DN";
            m_concrConfigData.m_lstPipeDiaType.Add("套管DE20");
            m_concrConfigData.m_lstPipeDiaType.Add("套管DE25");
            m_concrConfigData.m_lstPipeDiaType.Add("套管DE32");
            m_concrConfigData.m_lstPipeDiaType.Add("套管DE40");
            m_concrConfigData.m_strDefaultPipeDiaType = "套管DE32";

            m_PPRConfigData = new BraleTec.ConfigFormData.CasingPipeDataConfig();
            m_PPRConfigData.m_strCasingPipeName = "柔性聚丙烯防水套管DN";
            m_PPRConfigData.m_lstPipeDiaType.Add("套管DE20");
            m_PPRConfigData.m_lstPipeDiaType.Add("套管DE25");
            m_PPRConfigData.m_lstPipeDiaType.Add("套管DE32");
            m_PPRConfigData.m_lstPipeDiaType.Add("套管DE40");
            m_PPRConfigData.m_lstPipeDiaType.Add("套管DE50");
            m_PPRConfigData.m_lstPipeDiaType.Add("套管DN65");
            m_PPRConfigData.m_lstPipeDiaType.Add("管道连接");
            m_PPRConfigData.m_strDefaultPipeDiaType = "套管DE32";

            m_FRPPConfigData = new BraleTec.ConfigFormData.CasingPipeDataConfig();
            m_FRPPConfigData.m_strCasingPipeName = "刚性纤维增强聚丙烯防水套管";
            m_FRPPConfigData.m_lstPipeDiaType.Add("套管DE20");
            m_FRPPConfigData.m_lstPipeDiaType.Add("套管DE25");
            m_FRPPConfigData.m_lstPipeDiaType.Add("套管DE32");
            m_FRPPConfigData.m_lstPipeDiaType.Add("套管DE40");
            m_FRPPConfigData.m_strDefaultPipeDiaType = "套管DE32";

            // Fallbacks for the first run, when no last-choice file exists: no casing and
            // horizontal.
            m_nDrivepipeType = ECasingPipeType.None;
            m_nSelPipeType = 0;
        }

        /// <summary>
        /// Mirrors the two stored selections onto the radio buttons.
        /// </summary>
        private void CheckXMLGetPipeType()
        {
            radDntPipe.Checked = m_nDrivepipeType == ECasingPipeType.None;
            radHardRubberPipe.Checked = m_nDrivepipeType == ECasingPipeType.HardRubber;
            radSteelPipe.Checked = m_nDrivepipeType == ECasingPipeType.Steel;
            radPVCpipe.Checked = m_nDrivepipeType == ECasingPipeType.PVC;
            radPEpipe.Checked = m_nDrivepipeType == ECasingPipeType.PE;
            radConcrpipe.Checked = m_nDrivepipeType == ECasingPipeType.Concrete;
            radPPRpipe.Checked = m_nDrivepipeType == ECasingPipeType.PPR;
            radFRPPpipe.Checked = m_nDrivepipeType == ECasingPipeType.FRPP;

            radDirectionHor.Checked = m_nSelPipeType == 0;
            radDirectionVer.Checked = m_nSelPipeType == 1;
        }

        /// <summary>
        /// Reads the saved type and direction, then each type's size data, from the last-choice
        /// file. Returns false on any failure, and a failure after the first lookup leaves the
        /// values read before it in place.
        /// </summary>
        private bool ReadCurrentData()
        {
            try
            {
                m_XmlDoc.Load(m_strLastClickDataPath);
                XmlNodeList xnl = m_XmlDoc.GetElementsByTagName(ConfigFormData.CasingPipeDataConfig.SelectedPipeType);
                // xnl[0] throws when the element is missing, and Convert.ToInt32 throws on a
                // non-numeric attribute; both land in the catch. No range check is made, so any
                // integer becomes the enum value.
                m_nDrivepipeType = (ECasingPipeType)(Convert.ToInt32(xnl[0].Attributes[SeltaZo.Cmd.CommonFunc.m_strDefaultValueName].InnerText.ToString()));
                xnl = m_XmlDoc.GetElementsByTagName(ConfigFormData.CasingPipeDataConfig.SelectedDirectionType);
                m_nSelPipeType = Convert.ToInt32(xnl[0].Attributes[SeltaZo.Cmd.CommonFunc.m_strDefaultValueName].InnerText.ToString());

                // Each type is read on its own, and ReadPipeInfo swallows its own errors, so a
                // missing element leaves only that type at its built-in values.
                ReadPipeInfo(m_dotpipeConfigData);
                ReadPipeInfo(m_hardRubberConfigData);
                ReadPipeInfo(m_steelConfigData);
                ReadPipeInfo(m_PVCConfigData);
                ReadPipeInfo(m_PEConfigData);
                ReadPipeInfo(m_concrConfigData);
                ReadPipeInfo(m_PPRConfigData);
                ReadPipeInfo(m_FRPPConfigData);
            }
            catch
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Overwrites a config object's default and size list from its element, if the element and
        /// both attributes exist.
        /// </summary>
        private void ReadPipeInfo(BraleTec.ConfigFormData.CasingPipeDataConfig cfgData)
        {
            try
            {
                XmlNodeList xnl = m_XmlDoc.GetElementsByTagName(cfgData.m_strCasingPipeName);
                // If this line succeeds and the next throws, the saved default is kept together
                // with the built-in list.
                cfgData.m_strDefaultPipeDiaType = xnl[0].Attributes[SeltaZo.Cmd.CommonFunc.m_strDefaultValueName].InnerText.ToString();
                // Reads back the string that WritePipeInfo stores from GetPipeDiaTypeString under
                // the same attribute name.
                cfgData.SetPipeDiaTypeString(xnl[0].Attributes[CommonFunc.m_strDiaTypeAttrName].InnerText.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Stores one type's size list and default. bHasPipeSec true means m_XmlDoc came from an
        /// existing file, so an element already present is updated; false means a freshly built
        /// document, where the element is always appended.
        /// </summary>
        private void WritePipeInfo(BraleTec.ConfigFormData.CasingPipeDataConfig cfgData, bool bHasPipeSec)
        {
            try
            {
                if (bHasPipeSec)
                {
                    XmlNodeList tree = m_XmlDoc.GetElementsByTagName(cfgData.m_strCasingPipeName);
                    if (tree.Count > 0)
                    {
                        // An existing element that lacks one of the two attributes throws here;
                        // the catch then skips this type without writing it.
                        tree[0].Attributes[CommonFunc.m_strDiaTypeAttrName].InnerText = cfgData.GetPipeDiaTypeString();
                        tree[0].Attributes[SeltaZo.Cmd.CommonFunc.m_strDefaultValueName].InnerText = cfgData.m_strDefaultPipeDiaType;
                    }
                    else
                    {
                        // New elements go under the first root element named
                        // m_strCasingPipeInfoName.
                        tree = m_XmlDoc.GetElementsByTagName(ConfigFormData.CasingPipeDataConfig.m_strCasingPipeInfoName);
                        var ey = m_XmlDoc.CreateElement(cfgData.m_strCasingPipeName);
                        ey.SetAttribute(CommonFunc.m_strDiaTypeAttrName, cfgData.GetPipeDiaTypeString());
                        ey.SetAttribute(SeltaZo.Cmd.CommonFunc.m_strDefaultValueName, cfgData.m_strDefaultPipeDiaType);
                        tree[0].AppendChild(ey);
                    }
                }
                else
                {
                    XmlNodeList xnl = m_XmlDoc.GetElementsByTagName(ConfigFormData.CasingPipeDataConfig.m_strCasingPipeInfoName);
                    var ey = m_XmlDoc.CreateElement(cfgData.m_strCasingPipeName);
                    ey.SetAttribute(CommonFunc.m_strDiaTypeAttrName, cfgData.GetPipeDiaTypeString());
                    ey.SetAttribute(SeltaZo.Cmd.CommonFunc.m_strDefaultValueName, cfgData.m_strDefaultPipeDiaType);
                    xnl[0].AppendChild(ey);
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the current type, direction and every type's size data to the last-choice file.
        /// The file is updated in place when it exists and built from scratch otherwise; every
        /// error is swallowed, so closing goes on.
        /// </summary>
        private void WriteCurrentData()
        {
            try
            {
                if (File.Exists(m_strLastClickDataPath))
                {
                    XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                    settings.IgnoreComments = true; //忽略文档里面的注释
                    // Loading replaces anything m_XmlDoc held before, so the values written below
                    // come from the fields, not from the earlier read. Comments in the file are
                    // dropped and do not survive the save.
                    XmlReader reader = XmlReader.Create(m_strLastClickDataPath, settings);
                    m_XmlDoc.Load(reader);

                    XmlNodeList xnl = m_XmlDoc.GetElementsByTagName(ConfigFormData.CasingPipeDataConfig.SelectedDirectionType);
                    xnl[0].Attributes[SeltaZo.Cmd.CommonFunc.m_strDefaultValueName].InnerText = m_nSelPipeType.ToString();
                    xnl = m_XmlDoc.GetElementsByTagName(ConfigFormData.CasingPipeDataConfig.SelectedPipeType);
                    xnl[0].Attributes[SeltaZo.Cmd.CommonFunc.m_strDefaultValueName].InnerText = ((int)m_nDrivepipeType).ToString();

                    WritePipeInfo(m_dotpipeConfigData, true);
                    WritePipeInfo(m_hardRubberConfigData, true);
                    WritePipeInfo(m_steelConfigData, true);
                    WritePipeInfo(m_PVCConfigData, true);
                    WritePipeInfo(m_PEConfigData, true);
                    WritePipeInfo(m_concrConfigData, true);
                    WritePipeInfo(m_PPRConfigData, true);
                    WritePipeInfo(m_FRPPConfigData, true);

                    // The reader keeps the file open, so it is closed before the Save at the end
                    // writes to the same path.
                    reader.Close();
                }
                else
                {
                    // A new document: declaration, root element, then the two selection elements,
                    // with the same names ReadCurrentData looks up.
                    XmlDeclaration xmldecl;
                    xmldecl = m_XmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                    m_XmlDoc.AppendChild(xmldecl);

                    XmlNode xn = m_XmlDoc.CreateElement(ConfigFormData.CasingPipeDataConfig.m_strCasingPipeInfoName);
                    m_XmlDoc.AppendChild(xn);
                    XmlElement xe = m_XmlDoc.CreateElement(ConfigFormData.CasingPipeDataConfig.SelectedPipeType);
                    xe.SetAttribute(SeltaZo.Cmd.CommonFunc.m_strDefaultValueName, ((int)m_nDrivepipeType).ToString());
                    xn.AppendChild(xe);
                    xe = m_XmlDoc.CreateElement(ConfigFormData.CasingPipeDataConfig.SelectedDirectionType);
                    xe.SetAttribute(SeltaZo.Cmd.CommonFunc.m_strDefaultValueName, m_nSelPipeType.ToString());
                    xn.AppendChild(xe);

                    // false because this document has no pipe elements yet.
                    WritePipeInfo(m_dotpipeConfigData, false);
                    WritePipeInfo(m_hardRubberConfigData, false);
                    WritePipeInfo(m_steelConfigData, false);
                    WritePipeInfo(m_PVCConfigData, false);
                    WritePipeInfo(m_PEConfigData, false);
                    WritePipeInfo(m_concrConfigData, false);
                    WritePipeInfo(m_PPRConfigData, false);
                    WritePipeInfo(m_FRPPConfigData, false);
                }
                m_XmlDoc.Save(m_strLastClickDataPath);          
            }
            catch (Exception)
            {
            }         
        }

        /// <summary>
        /// Returns null when m_nDrivepipeType matches none of the eight types, for example an
        /// integer from the file outside the enum.
        /// </summary>
        private BraleTec.ConfigFormData.CasingPipeDataConfig GetCurSelectedConfigData()
        {
            if (m_nDrivepipeType == ECasingPipeType.None)
                return m_dotpipeConfigData;
            else if (m_nDrivepipeType == ECasingPipeType.HardRubber)
                return m_hardRubberConfigData;
            else if (m_nDrivepipeType == ECasingPipeType.Steel)
                return m_steelConfigData;
            else if (m_nDrivepipeType == ECasingPipeType.PVC)
                return m_PVCConfigData;
            else if (m_nDrivepipeType == ECasingPipeType.PE)
                return m_PEConfigData;
            else if (m_nDrivepipeType == ECasingPipeType.Concrete)
                return m_concrConfigData;
            else if (m_nDrivepipeType == ECasingPipeType.PPR)
                return m_PPRConfigData;
            else if (m_nDrivepipeType == ECasingPipeType.FRPP)
                return m_FRPPConfigData;
            return null;
        }

        /// <summary>
        /// Refills the size combo from the current type. Steel, for example, lists DE20 to DE50 and
        /// shows DE32 unless a different default was saved or picked.
        /// </summary>
        private void updateComBox()
        {
            comboBox.Items.Clear();
            var configData = GetCurSelectedConfigData();
            foreach (var ey in configData.m_lstPipeDiaType)
            {
                comboBox.Items.Add(ey);
            }
            // With DropDownList, setting Text selects the matching item and can raise
            // SelectedIndexChanged, whose handler writes the same text back as the default.
            comboBox.Text = configData.m_strDefaultPipeDiaType;
            // Taken from the stored default rather than from the combo.
            m_strPipeDiaType = configData.m_strDefaultPipeDiaType;
        }

        /// <summary>
        /// Wired to the no-casing radio. Like the other type handlers it does not read Checked, so
        /// it also runs when its radio is unchecked.
        /// </summary>
        private void radHoriPipeSelec_CheckedChanged(object sender, EventArgs e)
        {
            m_nDrivepipeType = ECasingPipeType.None;
            updateComBox();
        }

        private void radHardRubberPipe_CheckedChanged(object sender, EventArgs e)
        {
            m_nDrivepipeType = ECasingPipeType.HardRubber;
            updateComBox();
        }

        private void radSteelPipe_CheckedChanged(object sender, EventArgs e)
        {
            m_nDrivepipeType = ECasingPipeType.Steel;
            updateComBox();
        }

        private void radPVCpipe_CheckedChanged(object sender, EventArgs e)
        {
            m_nDrivepipeType = ECasingPipeType.PVC;
            updateComBox();
        }

        private void radPEpipe_CheckedChanged(object sender, EventArgs e)
        {
            m_nDrivepipeType = ECasingPipeType.PE;
            updateComBox();
        }

        private void radConcrpipe_CheckedChanged(object sender, EventArgs e)
        {
            m_nDrivepipeType = ECasingPipeType.Concrete;
            updateComBox();
        }

        private void radPPRpipe_CheckedChanged(object sender, EventArgs e)
        {
            m_nDrivepipeType = ECasingPipeType.PPR;
            updateComBox();
        }

        private void radFRPPpipe_CheckedChanged(object sender, EventArgs e)
        {
            m_nDrivepipeType = ECasingPipeType.FRPP;
            updateComBox();
        }

        /// <summary>
        /// The comparison makes a repeat event with the same value do nothing. Only a real change
        /// sets the public flag and sends focus and Esc to the host window.
        /// </summary>
        private void radDirectionVer_CheckedChanged(object sender, EventArgs e)
        {
            int tempInt = 1;
            if (m_nSelPipeType != tempInt)
            {
                m_nSelPipeType = tempInt;
                m_bSelPipeTypeChange = true;
                OnClosed();
            }
        }
        private void radDirectionHor_CheckedChanged(object sender, EventArgs e)
        {
            int tempInt = 0;
            if (m_nSelPipeType != tempInt)
            {
                m_nSelPipeType = tempInt;
                m_bSelPipeTypeChange = true;
                OnClosed();
            }
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches the form even when a child control has focus. Close
        /// then runs OnFormClosed, which saves everything.
        /// </summary>
        private void OnFormKeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == (char)Keys.Escape)
                {
                    this.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs on every real direction change and at the end of OnFormClosed.
        /// </summary>
        private void OnClosed()
        {
            SetRevitActiveWindow();
            SendEsc();
        }

        #region 事件
        /// <summary>
        /// SendMessage blocks until the target window has processed the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Sends WM_SETFOCUS straight to the handle passed to the constructor.
        /// </summary>
        private void SetRevitActiveWindow()
        {
            const int WM_SETFOCUS = 0x7;
            SendMessage(m_wndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
        }

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, Int32 dwFlags, Int32 dwExtraInfo);
        /// <summary>
        /// Injects an Esc press and then its release into the system input stream. Flag value 0 is
        /// the press and 2 the release, so the key is not left held down.
        /// </summary>
        private void SendEsc()
        {
            const int VK_ESCAPE = 0x1B;
            const int KEYEVENTF_EXTENDEDKEY = 0;
            const int KEYEVENTF_KEYUP = 2;
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// Saves the form position first, then the user's choices, then notifies the host window.
        /// An exception while saving the position is rethrown, so the last two steps are skipped.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // 保存坐标
                XmlDocument doc = new XmlDocument();
                if (File.Exists(m_strConfigXMLPath))
                {
                    XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                    settings.IgnoreComments = true; //忽略文档里面的注释
                    XmlReader reader = XmlReader.Create(m_strConfigXMLPath, settings);
                    doc.Load(reader);
                    // SetAttribute overwrites any X and Y already stored on the root.
                    XmlElement root = doc.DocumentElement;   //获取根节点             
                    root.SetAttribute(SeltaZo.Cmd.CommonFunc.m_strFormLocationX, this.Location.X.ToString());
                    root.SetAttribute(SeltaZo.Cmd.CommonFunc.m_strFormLocationY, this.Location.Y.ToString());
                    reader.Close();
                }
                else
                {
                    XmlDeclaration xmldecl;
                    xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                    doc.AppendChild(xmldecl);

                    // A new file gets a root element named m_strFormBaseInfoPath that carries the
                    // position attributes.
                    XmlElement xe = doc.CreateElement(ConfigFormData.CasingPipeDataConfig.m_strFormBaseInfoPath);
                    doc.AppendChild(xe);
                    xe.SetAttribute(SeltaZo.Cmd.CommonFunc.m_strFormLocationX, this.Location.X.ToString());
                    xe.SetAttribute(SeltaZo.Cmd.CommonFunc.m_strFormLocationY, this.Location.Y.ToString());
                }
                doc.Save(m_strConfigXMLPath);
            }
            catch (Exception)
            {
                throw;
            }

            // The choices go to their own file, separate from the position file above.
            WriteCurrentData();
            OnClosed();
        }

        /// <summary>
        /// Makes the picked size this type's default. Switching to another type and back shows it
        /// again, and WriteCurrentData saves it on close.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 更新值
            var configData = GetCurSelectedConfigData();
            configData.m_strDefaultPipeDiaType = comboBox.Text;
            m_strPipeDiaType = comboBox.Text;
        }
        #endregion

        /// <summary>
        /// Disposes the designer container, if one was created, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The no-casing radio is wired to radHoriPipeSelec_CheckedChanged, and
        /// the size label shows the same string used as the XML attribute name for the size list.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CasingPipeAddForm));
            this.groupBoxPipeType = new HYGroupBoxBlackSide();
            this.radFRPPpipe = new RadioButton();
            this.radPPRpipe = new RadioButton();
            this.radConcrpipe = new RadioButton();
            this.radPEpipe = new RadioButton();
            this.radPVCpipe = new RadioButton();
            this.radSteelPipe = new RadioButton();
            this.radHardRubberPipe = new RadioButton();
            this.radDntPipe = new RadioButton();
            this.groupBoxDiaType = new HYGroupBoxBlackSide();
            this.comboBox = new ComboBox();
            this.labelDiaType = new Label();
            this.radDirectionVer = new RadioButton();
            this.radDirectionHor = new RadioButton();
            this.groupBoxPipeType.SuspendLayout();
            this.groupBoxDiaType.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPipeType
            // 
            this.groupBoxPipeType.Controls.Add(this.radFRPPpipe);
            this.groupBoxPipeType.Controls.Add(this.radPPRpipe);
            this.groupBoxPipeType.Controls.Add(this.radConcrpipe);
            this.groupBoxPipeType.Controls.Add(this.radPEpipe);
            this.groupBoxPipeType.Controls.Add(this.radPVCpipe);
            this.groupBoxPipeType.Controls.Add(this.radSteelPipe);
            this.groupBoxPipeType.Controls.Add(this.radHardRubberPipe);
            this.groupBoxPipeType.Controls.Add(this.radDntPipe);
            this.groupBoxPipeType.Location = new System.Drawing.Point(2, 6);
            this.groupBoxPipeType.Name = "groupBoxPipeType";
            this.groupBoxPipeType.Size = new System.Drawing.Size(170, 244);
            this.groupBoxPipeType.TabIndex = 2;
            this.groupBoxPipeType.TabStop = false;
            this.groupBoxPipeType.Text = "套管类型";
            // 
            // radFRPPpipe
            // 
            this.radFRPPpipe.AutoSize = true;
            this.radFRPPpipe.Location = new System.Drawing.Point(19, 215);
            this.radFRPPpipe.Name = "radFRPPpipe";
            this.radFRPPpipe.Size = new System.Drawing.Size(95, 16);
            this.radFRPPpipe.TabIndex = 7;
            this.radFRPPpipe.Text = "刚性纤维增强聚丙烯防水套管";
            this.radFRPPpipe.UseVisualStyleBackColor = true;
            this.radFRPPpipe.CheckedChanged += new EventHandler(this.radFRPPpipe_CheckedChanged);
            // 
            // radPPRpipe
            // 
            this.radPPRpipe.AutoSize = true;
            this.radPPRpipe.Location = new System.Drawing.Point(19, 192);
            this.radPPRpipe.Name = "radPPRpipe";
            this.radPPRpipe.Size = new System.Drawing.Size(95, 16);
            this.radPPRpipe.TabIndex = 6;
            this.radPPRpipe.Text = "柔性聚丙烯防水套管DN";
            this.radPPRpipe.UseVisualStyleBackColor = true;
            this.radPPRpipe.CheckedChanged += new EventHandler(this.radPPRpipe_CheckedChanged);
            // 
            // radConcrpipe
            // 
            this.radConcrpipe.AutoSize = true;
            this.radConcrpipe.Location = new System.Drawing.Point(19, 160);
            this.radConcrpipe.Name = "radConcrpipe";
            this.radConcrpipe.Size = new System.Drawing.Size(101, 16);
            this.radConcrpipe.TabIndex = 5;
            this.radConcrpipe.Text = "用于混凝土结构PE防水套管DN";
            this.radConcrpipe.UseVisualStyleBackColor = true;
            this.radConcrpipe.CheckedChanged += new EventHandler(this.radConcrpipe_CheckedChanged);
            // 
            // radPEpipe
            // 
            this.radPEpipe.AutoSize = true;
            this.radPEpipe.Location = new System.Drawing.Point(19, 135);
            this.radPEpipe.Name = "radPEpipe";
            this.radPEpipe.Size = new System.Drawing.Size(101, 16);
            this.radPEpipe.TabIndex = 4;
            this.radPEpipe.Text = "带帽PE防水套管DN";
            this.radPEpipe.UseVisualStyleBackColor = true;
            this.radPEpipe.CheckedChanged += new EventHandler(this.radPEpipe_CheckedChanged);
            // 
            // radPVCpipe
            // 
            this.radPVCpipe.AutoSize = true;
            this.radPVCpipe.Location = new System.Drawing.Point(19, 110);
            this.radPVCpipe.Name = "radPVCpipe";
            this.radPVCpipe.Size = new System.Drawing.Size(101, 16);
            this.radPVCpipe.TabIndex = 3;
            this.radPVCpipe.Text = "20型PVC防水套管DN";
            this.radPVCpipe.UseVisualStyleBackColor = true;
            this.radPVCpipe.CheckedChanged += new EventHandler(this.radPVCpipe_CheckedChanged);
            // 
            // radSteelPipe
            // 
            this.radSteelPipe.AutoSize = true;
            this.radSteelPipe.Location = new System.Drawing.Point(19, 79);
            this.radSteelPipe.Name = "radSteelPipe";
            this.radSteelPipe.Size = new System.Drawing.Size(101, 16);
            this.radSteelPipe.TabIndex = 2;
            this.radSteelPipe.Text = "钢制刚性防水套管DN";
            this.radSteelPipe.UseVisualStyleBackColor = true;
            this.radSteelPipe.CheckedChanged += new EventHandler(this.radSteelPipe_CheckedChanged);
            // 
            // radHardRubberPipe
            // 
            this.radHardRubberPipe.AutoSize = true;
            this.radHardRubberPipe.Location = new System.Drawing.Point(19, 54);
            this.radHardRubberPipe.Name = "radHardRubberPipe";
            this.radHardRubberPipe.Size = new System.Drawing.Size(101, 16);
            this.radHardRubberPipe.TabIndex = 1;
            this.radHardRubberPipe.Text = "硬质橡胶止水套DE";
            this.radHardRubberPipe.UseVisualStyleBackColor = true;
            this.radHardRubberPipe.CheckedChanged += new EventHandler(this.radHardRubberPipe_CheckedChanged);
            // 
            // radDntPipe
            // 
            this.radDntPipe.AutoSize = true;
            this.radDntPipe.Location = new System.Drawing.Point(19, 22);
            this.radDntPipe.Name = "radDntPipe";
            this.radDntPipe.Size = new System.Drawing.Size(119, 16);
            this.radDntPipe.TabIndex = 0;
            this.radDntPipe.TabStop = true;
            this.radDntPipe.Text = "不加套管";
            this.radDntPipe.UseVisualStyleBackColor = true;
            this.radDntPipe.CheckedChanged += new EventHandler(this.radHoriPipeSelec_CheckedChanged);
            // 
            // groupBoxDiaType
            // 
            this.groupBoxDiaType.Controls.Add(this.comboBox);
            this.groupBoxDiaType.Controls.Add(this.labelDiaType);
            this.groupBoxDiaType.Location = new System.Drawing.Point(2, 256);
            this.groupBoxDiaType.Name = "groupBoxDiaType";
            this.groupBoxDiaType.Size = new System.Drawing.Size(170, 53);
            this.groupBoxDiaType.TabIndex = 3;
            this.groupBoxDiaType.TabStop = false;
            this.groupBoxDiaType.Text = "套管规格";
            // 
            // comboBox
            // 
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new System.Drawing.Point(85, 22);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(71, 20);
            this.comboBox.TabIndex = 3;
            this.comboBox.SelectedIndexChanged += new EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // labelDiaType
            // 
            this.labelDiaType.AutoSize = true;
            this.labelDiaType.Location = new System.Drawing.Point(14, 25);
            this.labelDiaType.Name = "labelDiaType";
            this.labelDiaType.Size = new System.Drawing.Size(53, 12);
            this.labelDiaType.TabIndex = 2;
            this.labelDiaType.Text = CommonFunc.m_strDiaTypeAttrName;
            // 
            // radDirectionVer
            // 
            this.radDirectionVer.AutoSize = true;
            this.radDirectionVer.Location = new System.Drawing.Point(96, 323);
            this.radDirectionVer.Name = "radDirectionVer";
            this.radDirectionVer.Size = new System.Drawing.Size(71, 16);
            this.radDirectionVer.TabIndex = 1;
            this.radDirectionVer.Text = "垂直";
            this.radDirectionVer.UseVisualStyleBackColor = true;
            this.radDirectionVer.CheckedChanged += new EventHandler(this.radDirectionVer_CheckedChanged);
            // 
            // radDirectionHor
            // 
            this.radDirectionHor.AutoSize = true;
            this.radDirectionHor.Location = new System.Drawing.Point(12, 323);
            this.radDirectionHor.Name = "radDirectionHor";
            this.radDirectionHor.Size = new System.Drawing.Size(71, 16);
            this.radDirectionHor.TabIndex = 0;
            this.radDirectionHor.TabStop = true;
            this.radDirectionHor.Text = "水平";
            this.radDirectionHor.UseVisualStyleBackColor = true;
            this.radDirectionHor.CheckedChanged += new EventHandler(this.radDirectionHor_CheckedChanged);
            // 
            // CasingPipeAddForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(176, 351);
            this.Controls.Add(this.groupBoxPipeType);
            this.Controls.Add(this.radDirectionVer);
            this.Controls.Add(this.radDirectionHor);
            this.Controls.Add(this.groupBoxDiaType);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.Name = "CasingPipeAddForm";
            this.Text = "套管设置";
            this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
            this.KeyPress += new KeyPressEventHandler(this.OnFormKeyPress);
            this.groupBoxPipeType.ResumeLayout(false);
            this.groupBoxPipeType.PerformLayout();
            this.groupBoxDiaType.ResumeLayout(false);
            this.groupBoxDiaType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Stays null unless components are added; Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private HYGroupBoxBlackSide groupBoxPipeType;
        private RadioButton radFRPPpipe;
        private RadioButton radPPRpipe;
        private RadioButton radConcrpipe;
        private RadioButton radPEpipe;
        private RadioButton radPVCpipe;
        private RadioButton radSteelPipe;
        private RadioButton radHardRubberPipe;
        private RadioButton radDntPipe;
        private HYGroupBoxBlackSide groupBoxDiaType;
        private RadioButton radDirectionVer;
        private RadioButton radDirectionHor;
        private Label labelDiaType;
        private ComboBox comboBox;
    }
}
