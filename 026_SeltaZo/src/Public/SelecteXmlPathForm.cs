/*
 * Dialog for choosing an XML data-exchange file path. The last choice is remembered in a small
 * settings XML file under the user data location. The mode passed to the constructor decides
 * whether Browse opens a save dialog (eCreateOpening) or an open dialog. The constructor ensures
 * the folder exists and loads the remembered path. Load fills the read-only text box, Browse
 * updates and saves the choice, and OK copies the text box into XmlPathName for the caller to read
 * after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using SeltaZo.DataEnum;

namespace SeltaZo.Public
{
    public class SelecteXmlPathForm : Form
    {
        //路径保存路径 
        private string path = WelviVio.LIB.Product.UserDataLocation + @".\DataExchange\SelecteXmlPathForm.xml";

        /// <summary>
        /// Mode chosen by the caller; it drives the dialog kind and the starting folder.
        /// </summary>
        private ESelecteXmlPathForm eSelecteXmlPathForm;

        /// <summary>
        /// Current selection, read by the caller through XmlPathName once the form has closed.
        /// </summary>
        private string xmlPathName;

        public string XmlPathName
        {
            get { return xmlPathName; }
            set { xmlPathName = value; }
        }

        /// <summary>
        /// 默认路径
        /// </summary>
        private string defaultPath = WelviVio.LIB.Product.UserDataLocation + @".\DataExchange\" + System.Environment.UserName + System.DateTime.Now.ToLongDateString().ToString() + System.DateTime.Now.ToLongTimeString().ToString().Replace(":", "") + ".xml";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox tBox_Path;
        private System.Windows.Forms.Button btnGather;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancle;

        public SelecteXmlPathForm(ESelecteXmlPathForm eSelecteXmlPathForm)
        {
            InitializeComponent();
            // The exchange folder the default paths name: nothing else makes it.
            Directory.CreateDirectory(WelviVio.LIB.Product.UserDataLocation + @".\DataExchange");
            this.eSelecteXmlPathForm = eSelecteXmlPathForm;
            // GetXmlPath assigns xmlPathName itself and also returns it, so both assignments store
            // the same value.
            xmlPathName = XmlPathName = GetXmlPath();
        }

        private void btnGather_Click(object sender, EventArgs e)
        {
            if (eSelecteXmlPathForm == ESelecteXmlPathForm.eCreateOpening)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                // Starting folder is everything up to and including the last backslash. For
                // example, "D:\U\.\DataExchange\a.xml" gives "D:\U\.\DataExchange\". A path
                // without a backslash gives LastIndexOf -1, so Remove(0) yields an empty string.
                dialog.InitialDirectory = xmlPathName.Remove(xmlPathName.LastIndexOf('\\') + 1);
                dialog.Filter = "XML files(*.xml)|*.xml";
                dialog.Title = "选择数据交互Xml文件存放的路径";
                dialog.RestoreDirectory = true;
                // The return value is ignored, but the call reloads xmlPathName from the settings
                // file. The suggested name comes from the text box, which Load filled with a fresh
                // timestamped default.
                GetXmlPath();
                dialog.FileName = tBox_Path.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    xmlPathName = dialog.FileName;
                    tBox_Path.Text = xmlPathName;
                    // Saves the choice so the next dialog starts from it; a false result from
                    // SaveXmlPath is not checked.
                    SaveXmlPath();

                }
            }
            else if (eSelecteXmlPathForm == ESelecteXmlPathForm.eCheckOpening)
            {
                OpenFileDialog dialog = new OpenFileDialog();
                // Starts in the part of the path before ".\DataExchange\", which is the user data
                // location for default paths. If the marker is absent, InitialDirectory stays
                // unset.
                int index = xmlPathName.LastIndexOf(@".\DataExchange\");
                if (index >= 0)
                {
                    dialog.InitialDirectory = xmlPathName.Remove(index);
                }
                dialog.Filter = "XML files(*.xml)|*.xml";
                dialog.Title = "选择校核开洞后导出的数据Xml文件";
                dialog.RestoreDirectory = true;
                // GetXmlPath reloads the remembered path, overwriting xmlPathName, and proposes it
                // as the file name.
                dialog.FileName = GetXmlPath();
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    xmlPathName = dialog.FileName;
                    tBox_Path.Text = xmlPathName;
                    SaveXmlPath();

                }
            }
            else
            {
                OpenFileDialog dialog = new OpenFileDialog();
                int index = xmlPathName.LastIndexOf(@".\DataExchange\");
                if (index >= 0)
                {
                    dialog.InitialDirectory = xmlPathName.Remove(index);
                }
                dialog.Filter = "XML files(*.xml)|*.xml";
                dialog.Title = "选择导出校核后图元的数据的Xml文件";
                dialog.RestoreDirectory = true;
                // This mode proposes the text box content instead of reloading the settings file.
                dialog.FileName = tBox_Path.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    xmlPathName = dialog.FileName;
                    tBox_Path.Text = xmlPathName;
                    SaveXmlPath();
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The text box is read-only, so this value is whatever Load or Browse last put there.
            // The button's DialogResult of OK makes ShowDialog return OK.
            xmlPathName = tBox_Path.Text;
            this.Close();
        }

        private void SelecteXmlPathForm_Load(object sender, EventArgs e)
        {
            if (eSelecteXmlPathForm == ESelecteXmlPathForm.eCreateOpening)
            {
                this.Text = "选择数据交互Xml文件存放的路径";
            }
            else if (eSelecteXmlPathForm == ESelecteXmlPathForm.eCreateOpening)
            {
                this.Text = "选择导出校核后图元的数据的Xml文件";
            }
            else
            {
                this.Text = "选择校核开洞后导出的数据Xml文件";
            }

            // A new default is built at load time from the user name, the long date and the long
            // time with colons removed. Both date and time use the current culture's format.
            string defaultPath = WelviVio.LIB.Product.UserDataLocation + @".\DataExchange\" + System.Environment.UserName + System.DateTime.Now.ToLongDateString().ToString() + System.DateTime.Now.ToLongTimeString().ToString().Replace(":", "") + ".xml";

            if (eSelecteXmlPathForm == ESelecteXmlPathForm.eCreateOpening)
            {
                // Create mode always starts from a new timestamped path rather than the remembered
                // one; the other modes show the remembered path.
                tBox_Path.Text = defaultPath;
            }
            else
            {
                tBox_Path.Text = xmlPathName;
            }
        }
         /// <summary>
         /// 获取默认路径
         /// </summary>
         /// <returns></returns>
        private string GetXmlPath()
        {
            try
            {
                // With no settings file, or on any read error such as invalid XML or a missing
                // Path node, the field falls back to defaultPath.
                if (File.Exists(path))
                {
                    XmlDocument doc = new XmlDocument();
                    XmlReaderSettings reset = new XmlReaderSettings();
                    reset.IgnoreComments = true;
                    XmlReader read = XmlReader.Create(path, reset);
                    doc.Load(read);
                    // The XPath "Path" matches a root element named Path.
                    XmlNode node = doc.SelectSingleNode("Path");
                    xmlPathName = node.InnerText;
                    read.Close();
                }
                else
                {
                    xmlPathName = defaultPath;
                }
            }
            catch (System.Exception ex)
            {
                xmlPathName = defaultPath;
            }
            return xmlPathName;
        }
        /// <summary>
        /// 保存设置的路径
        /// </summary>
        /// <returns></returns>
        private bool SaveXmlPath()
        {
            //创建一个Xml文档对象
            XmlDocument doc = new XmlDocument();

            try
            {
                //如果文件存在
                if (File.Exists(path))
                {
                    //读取Xml文件
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    readerSettings.IgnoreComments = true;
                    XmlReader reader = XmlReader.Create(path, readerSettings);
                    doc.Load(reader);
                    //获取路径的节点
                    XmlNode node = doc.SelectSingleNode("Path");
                    node.InnerText = xmlPathName;
                    // The reader is closed before Save so that writing the same file does not
                    // collide with the open reader.
                    reader.Close();
                }
                else
                {
                    XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                    doc.AppendChild(dec);
                    XmlNode node = doc.CreateElement("Path");
                    node.InnerText = xmlPathName;
                    doc.AppendChild(node);
                }
                // The DataExchange folder is made by the constructor.
                doc.Save(path);
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a missing Path node or a write error, returns false without
                // a message.
                return false;
            }
            return true;
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SelecteXmlPathForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout of the dialog. The OK and Cancel buttons carry DialogResult values, and
        /// CancelButton lets Esc close the form as Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelecteXmlPathForm));
            this.lblPath = new System.Windows.Forms.Label();
            this.tBox_Path = new System.Windows.Forms.TextBox();
            this.btnGather = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancle = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(12, 18);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(65, 12);
            this.lblPath.TabIndex = 0;
            this.lblPath.Text = "文件路径：";
            // 
            // tBox_Path
            // 
            this.tBox_Path.Location = new System.Drawing.Point(83, 15);
            this.tBox_Path.Name = "tBox_Path";
            this.tBox_Path.ReadOnly = true;
            this.tBox_Path.Size = new System.Drawing.Size(319, 21);
            this.tBox_Path.TabIndex = 1;
            // 
            // btnGather
            // 
            this.btnGather.Location = new System.Drawing.Point(408, 14);
            this.btnGather.Name = "btnGather";
            this.btnGather.Size = new System.Drawing.Size(41, 23);
            this.btnGather.TabIndex = 2;
            this.btnGather.Text = "浏览";
            this.btnGather.UseVisualStyleBackColor = true;
            this.btnGather.Click += new System.EventHandler(this.btnGather_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(284, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancle
            // 
            this.btnCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancle.Location = new System.Drawing.Point(369, 60);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(75, 23);
            this.btnCancle.TabIndex = 4;
            this.btnCancle.Text = "取消";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click);
            // 
            // SelecteXmlPathForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancle;
            this.ClientSize = new System.Drawing.Size(464, 96);
            this.Controls.Add(this.btnCancle);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnGather);
            this.Controls.Add(this.tBox_Path);
            this.Controls.Add(this.lblPath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SelecteXmlPathForm";
            this.Text = "选择导出校核后图元的数据的Xml文件";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SelecteXmlPathForm_FormClosed);
            this.Load += new System.EventHandler(this.SelecteXmlPathForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
