/*
 * Hosts the opening-design settings page: the constructor builds the pipe and casing rule XML
 * paths under the user data folder, lays out the controls and keeps the owning settings form. The
 * two Edit buttons each open a modal FrmNorm dialog. Its tree has one root node with a child for
 * each key of the matching rule dictionary in OpeningProfileBase. Each numeric box's text handler
 * turns the prompt text back into "0".
 */
using System;
using System.Windows.Forms;
using WelviVio.LIB;
using SeltaZo.OpeningProfile;

namespace BraleTec.ConfigForm
{
    public partial class OpeningDesignPage : UserControl
    {
        string _PipeRuleDatPath;
        string _CasingRuleDatPath;
        /// <summary>
        /// Owning settings form, handed to every FrmNorm dialog this page opens.
        /// </summary>
        OpeningDesignSettingForm frm;
        /// <summary>
        /// 构造方法
        /// </summary>
        public OpeningDesignPage(OpeningDesignSettingForm frmOds)
        {
            //规则表路径
            _PipeRuleDatPath = Product.UserDataLocation + @"\PipeRuleData.XML";  //管线打孔规则表路径
            _CasingRuleDatPath = Product.UserDataLocation + @"\CasingRuleData.XML";//套管打孔规则表路径
            InitializeComponent();
          
            frm = frmOds;
        }
        /// <summary>
        /// 管线规则
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void btnPipe_Click(object e, EventArgs i)
        {
            FrmNorm vName = new FrmNorm("管线预留", cmbPipeRule.Text, frm);
            vName.Text = "管线打孔规则";//窗体名称
            TreeNode tnRoot = new TreeNode();
            tnRoot.Text = "管线预留";//树节点名称
            vName.tvwName.Nodes.Add(tnRoot);
            vName.tvwName.SelectedNode = tnRoot;
            vName.tvwName.ExpandAll();
            // One child per rule name key, in the dictionary's enumeration order; the currently
            // chosen rule name goes to the dialog through its constructor instead.
            foreach (var kvp in OpeningProfileBase.xmlPipeRuleData)
            {
               TreeNode cNode=new TreeNode(); 
               cNode.Text =kvp.Key;
               tnRoot.Nodes.Add(cNode);
            }
          

            // Blocks until the dialog closes; nothing is read back from it here.
            vName.ShowDialog();
        }
        /// <summary>
        /// 套管规则
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void btnCasing_Click(object e, EventArgs i)
        {
            FrmNorm vName = new FrmNorm("套管预留", cmbCasingRule.Text, frm);
            vName.Text = "刚性+套管打孔规则";//窗体名称
            TreeNode tnRoot = new TreeNode();
            tnRoot.Text = "套管预留";//树节点名称
            vName.tvwName.Nodes.Add(tnRoot);
            vName.tvwName.SelectedNode = tnRoot;
            vName.tvwName.ExpandAll();
            foreach (var kvp in OpeningProfileBase.xmlCasingRuleData)
            {
               TreeNode cNode = new TreeNode();
               cNode.Text = kvp.Key;
               tnRoot.Nodes.Add(cNode);
            }
            vName.ShowDialog();
        }
        private void tbPipeRuleValue_Enter(object e, EventArgs i)
        {
            // Wired to TextChanged despite its name, so it runs on every edit. Setting "0" raises
            // TextChanged again, but the second pass no longer matches the prompt and stops.
            if (tbDiameterValue.Text.Equals("请输入0-9数字"))
            {
                tbDiameterValue.Text ="0";
            }
        }
        private void tbPipetValue_Enter(object e, EventArgs i)
        {
            if (tbPipeValue.Text.Equals("请输入0-9数字"))
            {
                tbPipeValue.Text ="0";
            }
        }
        private void tbDuctValue_Enter(object e, EventArgs i)
        {
            if (tbDuctValue.Text.Equals("请输入0-9数字"))
            {
                tbDuctValue.Text = "0";
            }
        }
        private void tbCableTrayValue_Enter(object e, EventArgs i)
        {
            if (tbCableTrayValue.Text.Equals("请输入0-9数字"))
            {
                tbCableTrayValue.Text ="0";
            }
        }
    }
}
