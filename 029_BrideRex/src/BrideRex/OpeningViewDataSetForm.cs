/*
 * Shows a dialog where the user picks top or bottom beam dimensions and grid or wall selection,
 * and gives those choices to the rest of the program through four static properties. Each property
 * reads the four flags from a text file in the user data folder when that file exists, and uses a
 * static field only when it does not. On load the dialog restores its radio-button states through
 * a ControlInfoManager. Only when the dialog closes with OK are the states written both to that
 * manager's xml and to the text file, which later property reads then see.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using WelviVio.LIB;
using VelbeNex.FormUtility;

namespace BrideRex
{
    public partial class OpeningViewDataSetForm : Form
    {
        /// <summary>
        /// These are the values the properties return while no settings file exists; the setters
        /// and BtnSave change only these fields, so once the file exists they are no longer read.
        /// </summary>
        private static bool _BChkBeamDimTop;
        private static bool _BChkBeamDimBottom;
        private static bool _BRadSelGrid;
        private static bool _BRadSelWall;

        private ControlInfoManager CIM;

        /// <summary>
        /// The starting fallback is top dimension and wall selection.
        /// </summary>
        static OpeningViewDataSetForm()
        {
            _BChkBeamDimTop = true;
            _BChkBeamDimBottom = false;
            _BRadSelGrid = false;
            _BRadSelWall = true;
        }

        /// <summary>
        /// Each get reads the file again; the file stores the flags in write order Bottom, Grid,
        /// Top, Wall, so Top is at index 2.
        /// </summary>
        public static bool BChkBeamDimTop
        {
            get
            {
                var filePath = GetFilePath();
                if (File.Exists(filePath))
                {
                    //4个bool
                    var ListFileBoolSave = new List<bool>();

                    // A line that is neither True nor False (ignoring case) makes
                    // Convert.ToBoolean throw a FormatException, which leaves the getter.
                    ReadIni(ListFileBoolSave);

                    return ListFileBoolSave[2];
                }
                else
                {
                    return _BChkBeamDimTop;
                }
            }
            set
            {
                _BChkBeamDimTop = value;
            }
        }
        public static bool BChkBeamDimBottom
        {
            get
            {

                var filePath = GetFilePath();
                if (File.Exists(filePath))
                {
                    //4个bool
                    var ListFileBoolSave = new List<bool>();

                    ReadIni(ListFileBoolSave);

                    // Bottom is the first line written, hence index 0.
                    return ListFileBoolSave[0];
                }
                else
                {
                    return _BChkBeamDimBottom;
                }
            }
            set
            {
                _BChkBeamDimBottom = value;
            }
        }
        public static bool BRadSelGrid
        {
            get
            {
                var filePath = GetFilePath();
                if (File.Exists(filePath))
                {
                    //4个bool
                    var ListFileBoolSave = new List<bool>();

                    ReadIni(ListFileBoolSave);

                    // Grid is the second line written, hence index 1.
                    return ListFileBoolSave[1];
                }
                else
                {
	                return _BRadSelGrid;
                }
            }
            set
            {
	            _BRadSelGrid = value;
            }
        }
        public static bool BRadSelWall
        {
            get
            {

                var filePath = GetFilePath();
                if (File.Exists(filePath))
                {
                    //4个bool
                    var ListFileBoolSave = new List<bool>();

                    ReadIni(ListFileBoolSave);

                    // Wall is the fourth line written, hence index 3.
                    return ListFileBoolSave[3];
                }
                else
                {
                    return _BRadSelWall;
                }
            }
            set
            {
	            _BRadSelWall = value;
            }
        }

        public OpeningViewDataSetForm()
        {
            InitializeComponent();

            // InitForm checks bottom dimension and wall selection; these are the on-screen
            // defaults that the restore in Load may then overwrite.
            InitForm();

            //—— 用通用ControlInfoManager类取窗口里控件的状态或存储还原 ——
            //ControlInfoManager做需要的控件List, 窗口和xml名字
            var ListControlKVP = new List<KeyValuePair<Control, bool>>();

            // The list names the four radio buttons whose Checked state the manager saves and
            // restores; each flag is passed as false.
            ListControlKVP.Add(new KeyValuePair<Control, bool>(rbBeamDimTop, false));
            ListControlKVP.Add(new KeyValuePair<Control, bool>(rbBeamDimBottom, false));
            ListControlKVP.Add(new KeyValuePair<Control, bool>(rbSelGrid, false));
            ListControlKVP.Add(new KeyValuePair<Control, bool>(rbSelWall, false));


            //初始化ControlInfoManager类实例 
            CIM = new ControlInfoManager(this, ListControlKVP, null, null);
        }

        private void InitForm()
        {
            rbSelGrid.Checked = false;
            rbBeamDimBottom.Checked = true;

            rbBeamDimTop.Checked = false;
            rbSelWall.Checked = true;
        }

        private void BtnSave(object o, EventArgs s)
        {
	        // This runs on the OK click, before FormClosing, so the static fields hold the
	        // dialog's choice.
	        _BRadSelGrid = rbSelGrid.Checked;

            //2019.5.30 需要根据新的dialoy存储信息
            _BChkBeamDimTop = rbBeamDimTop.Checked;
            _BChkBeamDimBottom = rbBeamDimBottom.Checked;
            _BRadSelWall = rbSelWall.Checked;
        }

        private void BtnCancel(object o, EventArgs s)
        {
            Close();
        }


        private void OpeningViewDataSetForm_Load(object o, EventArgs s)
        {
            Icon = Resource.WelviVioIcon;

            if (CIM != null)
            {
                //因为ControlInfoManager两个参数是null, 用用默认的Name+Type做经过List的查找, 主窗口,xml的名字
                CIM.SetControlInfoToForm();
            }
        }

        // Closing event: save data
        private void OpeningViewDataSetForm_Closing(object o, FormClosingEventArgs s)
        {
            // 保存窗体控件状态到xml
            if (CIM != null && DialogResult == DialogResult.OK)
            {
                // The xml is saved first, then the text file that the static properties read.
                CIM.GetControlInfoToXml();
            }

            // save setting
            if (DialogResult == DialogResult.OK)
            {
                BtnSaveSetting();
            }
        }

        /// <summary>
        /// Read file info external
        /// </summary>
        /// <param name="List"></param>
        private static void ReadIni(IList<bool> List)
        {
            var FileStream = new FileStream(GetFilePath(), FileMode.Open);
            var StreamReader = new StreamReader(FileStream);
            StreamReader.BaseStream.Seek(0, SeekOrigin.Begin);

            // A missing line reads as null and becomes "False", so a short file gives false for
            // the remaining flags and the list always gets four entries.
            List.Add(Convert.ToBoolean(StreamReader.ReadLine() ?? false.ToString()));
            List.Add(Convert.ToBoolean(StreamReader.ReadLine() ?? false.ToString()));
            List.Add(Convert.ToBoolean(StreamReader.ReadLine() ?? false.ToString()));
            List.Add(Convert.ToBoolean(StreamReader.ReadLine() ?? false.ToString()));

            StreamReader.Close();
            FileStream.Close();
        }

        private void BtnSaveSetting()
        {
            // FileMode.Create truncates an existing file, and each bool is written as True or
            // False. The write order fixes the indices the getters use: 0 Bottom, 1 Grid, 2 Top, 3
            // Wall.
            var FileStream = new FileStream(GetFilePath(), FileMode.Create);
            var StreamWriter = new StreamWriter(FileStream);
            StreamWriter.WriteLine(rbBeamDimBottom.Checked);
            StreamWriter.WriteLine(rbSelGrid.Checked);

            StreamWriter.WriteLine(rbBeamDimTop.Checked);
            StreamWriter.WriteLine(rbSelWall.Checked);
            StreamWriter.Flush();
            StreamWriter.Close();
            FileStream.Close();
        }

        private static string GetFilePath()
        {
            // Both reading and writing go through this one path, so they always use the same file.
            return Path.Combine(Product.UserDataLocation, "OpeningSetData.ini");
        }
    }
}
