/*
 * Part of the settings dialog: its Load handler restores previously saved choices into the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace WelviVio.HVAC.Prefab
{
    public partial class FrmMachiningDrawing : Form
    {
        private List<string> assemblyNames; //构件名称

        /// <summary>
        /// Values are keyed by the form's Name and written back only after the dialog closes with
        /// OK.
        /// </summary>
        private WelviVio.DataModel.HVACUserSetting userSetting;


        /// <summary>
        /// 用户设置初始化
        /// </summary>
        private void InitUserSetting(object sender, EventArgs e)
        {
            this.ReadValue();
        }
    }
}
