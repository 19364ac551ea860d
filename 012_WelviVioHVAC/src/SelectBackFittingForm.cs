using System;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB;


// ReSharper disable once CheckNamespace
namespace WelviVio.HVAC
{
    /// <summary>
    /// Selects back fitting form.
    /// </summary>

    public partial class SelectBackFittingForm : Form
    {
        string ConnBack = "";
        #region connect methods
        /// <summary>
        /// Holds H_RB only until Load replaces it.
        /// </summary>
        public ConnectDuctStyle ductConn = ConnectDuctStyle.H_RB;
        private ConnectDuctManage _conDuct = new ConnectDuctManage();
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectBackFittingForm"/> class.
        /// </summary>
        /// <param name="connBack">The connection back.</param>
        /// <param name="pointSelect">if set to <c>true</c> [point select].</param>
        /// <param name="filePath">The file path.</param>
        public SelectBackFittingForm(string connBack, bool pointSelect, string filePath)
        {
            
            
            #region connect methods
            InitializeComponent();
            //主窗口不显示在Windows任务栏上
            var process = new HYProcessTools();
            process.ShowInTaskbarChange(this);
            if (pointSelect)
            {
                // filePath is joined without a separator, so it must already end with one;
                // Image.FromFile throws if the bitmap is missing.
                buttonBackFitting.Image =
                Image.FromFile(filePath + "BackFittingImages\\BackFittingSP.bmp");
            }
            this.Icon = Resource.WelviVioIcon;
            ConnBack = connBack;
            #endregion
        }
        /// <summary>
        /// Handles the <see cref="E:Load" /> event.
        /// </summary>
        /// <param name="o">The source of the event.</param>
        /// <param name="s">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SelectBackFittingForm_Load(object o, EventArgs s)
        {
            
            #region connect methods
            Button ductButton = null;
            // ConnBack is the string passed to the constructor; a button is highlighted only when
            // a matching one exists in the group box.
            ductConn = _conDuct.GetDuctConnStyle(ConnBack);
            ductButton = _conDuct.GetButtonByConnStyle(ductConn, groupBoxBackFitting);
            if (ductButton != null)
            {
                _conDuct.SelectButton(ductButton);
            }
            #endregion
            
        }
        private void buttonBackFitting_Click(object o, EventArgs s)
        {
            var sendBtn = o as Button;
            if (sendBtn == null)
            {
                return;
            }
            if (_conDuct != null)
            {
                _conDuct = new ConnectDuctManage();
            }
            _conDuct.ChangeButtnBackColor(groupBoxBackFitting, sendBtn);
            ductConn = _conDuct.GetConnectStyle(sendBtn);


        }
        /// <summary>
        /// Handles the <see cref="E:FormClosing" /> event.
        /// </summary>
        /// <param name="o">The source of the event.</param>
        /// <param name="s">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        private void SelectBackFittingForm_FormClosing(object o, FormClosingEventArgs s)
        {
            // Runs on every close, including Escape, so the style is always saved: the one picked
            // by the last click, or the one read from ConnBack in Load if nothing was clicked.
            var settings = new WelviVio.DataModel.HVACUserSetting();
            settings.WriteDuctConnBackStyle(ductConn.ToString());

        }
        #endregion
        /// <summary>
        /// Handles the <see cref="E:MouseDown" /> event.
        /// </summary>
        /// <param name="o">The source of the event.</param>
        /// <param name="s">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonBackFitting_MouseDown(object o, MouseEventArgs s)
        {
            // The first click of a double click has already run the Click handler, so ductConn
            // holds this button's style before the form closes.
            if (s.Clicks == 2)
            {
                Close();
            }
        }
        /// <summary>
        /// Handles the <see cref="E:KeyDown" /> event.
        /// </summary>
        /// <param name="o">The source of the event.</param>
        /// <param name="s">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void SelectBackFittingForm_KeyDown(object o, KeyEventArgs s)
        {
            if (s.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="keyData">The key data.</param>
        /// <returns>
        /// <c>true</c> if the character was processed by the control; otherwise, <c>false</c>.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is handled here, before the focused control sees it, so it closes the form
            // whichever control has focus; returning true ends processing of the key.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }
}
