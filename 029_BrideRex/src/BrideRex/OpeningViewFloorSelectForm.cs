/*
 * Shows a checked list of views and lets the user check all, check none or invert the marks before
 * closing. The caller then reads the checked positions through SelectedViewIndexs. The parameter
 * button opens OpeningViewDataSetForm and, if that dialog returns OK, saves its static option
 * values to an XML settings file. Each entry in that file is keyed by a command name and the last
 * backslash-separated segment of a file name. ReadSetDataForm and WriteSetDataToFile build the
 * same two paths: a working copy under DataLocation plus the OpeningViewDetailFileFolder segment,
 * and a template directly under DataLocation, which is copied when the working copy is missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace BrideRex
{
    /// <summary>
    /// 工具楼层选择窗体。
    /// </summary>
    public class OpeningViewFloorSelectForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used as the middle segment of the working-copy path built in both ReadSetDataForm and
        /// WriteSetDataToFile, so changing it moves where settings are read and written.
        /// </summary>
        string OpeningViewDetailFileFolder = WelviVio.LIB.Product.UserDataLocation;                   // 子目录的名称  
        String OpeningViewDetailFileName = Resources.strSetfilrName;                                // 配置文件名
        /// <summary>
        /// Passed to XmlHelper as the root tag; entries under it are matched by the attributes
        /// named in OpeningViewTagRevitCommand and OpeningViewTagRevitFile.
        /// </summary>
        String OpeningViewTagRegList = Resources.strSetfilrRootTag;                                 // 保存配置列表相关信息
        /// <summary>
        /// Element name given to each new entry that WriteSetDataToFile appends.
        /// </summary>
        String OpeningViewTagRegInfo = Resources.strSetfilrNodeTag;                                 // 保存配置相关信息
        String OpeningViewTagRevitCommand = Resources.strSetFileCommandName;                             // 保存执行命令属性名称
        String OpeningViewTagRevitFile = Resources.strSetFileName;                                 // 保存当前文档属性名称 
        String OpeningViewTagChildName = Resources.strSetFileChild;                                  // 保存子保存信息名称
        String OpeningViewTagNode = Resources.strSetFileKeyValue;                                  // 保存子保存关键字

        System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The getter is public so code outside the form can reach the list; indices returned by
        /// SelectedViewIndexs are positions in its Items.
        /// </summary>
        public CheckedListBox ChklSelViews { get; private set; }
        Button btnOK;
        Button btnSelAll;
        Button btnSelNone;
        Button btnSelReverse;
        Button btnConfirm;
        Button btnCancel;
        /// <summary>
        /// 构造方法。
        /// </summary>
        public OpeningViewFloorSelectForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 参数设置按钮事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnBtnSetParmClick(object sender, EventArgs e)
        {
            // The save uses the resource strings for the command and file name, not values passed
            // in, so every save from this button writes to the same key.
            OpeningViewDataSetForm set = new OpeningViewDataSetForm();
            if (set.ShowDialog() == DialogResult.OK)
            {
                // Reached only when the settings dialog returns OK; any other result leaves the
                // XML file unchanged.
                WriteSetDataToFile(Resources.strCommandName, Resources.strCurRevitFileName );
            }
        }
        void OnBtnSelAllClick(object sender, EventArgs e)
        {
            for (int i = 0; i < ChklSelViews.Items.Count; i++)
            {
                ChklSelViews.SetItemChecked(i, true);
            }
        }
        void OnBtnSelNoneClick(object sender, EventArgs e)
        {
            for (int i = 0; i < ChklSelViews.Items.Count; i++)
            {
                ChklSelViews.SetItemChecked(i, false);
            }
        }
        void OnBtnSelReverseClick(object sender, EventArgs e)
        {
            for (int i = 0; i < ChklSelViews.Items.Count; i++)
            {
                // Only CheckState.Checked counts as checked here, so an item in the Indeterminate
                // state ends up checked.
                if (ChklSelViews.GetItemCheckState(i) == CheckState.Checked)
                {
                    ChklSelViews.SetItemChecked(i, false);
                }
                else
                {
                    ChklSelViews.SetItemChecked(i, true);
                }
            }
        }


        /// <summary>
        /// btnCancel also carries DialogResult.Cancel and is the form's CancelButton, so a modal
        /// ShowDialog reports Cancel when this closes it.
        /// </summary>
        void OnBtnCancelClick(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 作为返回结果的选择视图的下标集合。
        /// </summary>
        /// <returns></returns>
        public List<int> SelectedViewIndexs()
        {
            // Indices are collected in ascending order and the list is empty when nothing is
            // checked; with items A, B, C and A and C checked, the result is [0, 2].
            List<int> tmpList = new List<int>();
            for (int i = 0; i < ChklSelViews.Items.Count; i++)
            {
                if (ChklSelViews.GetItemChecked(i))
                {
                    tmpList.Add(i);
                }
            }
            return tmpList;
        }

        /// <summary>
        /// 窗体加载初始化，设置窗体图标。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnFormLoad(object sender, EventArgs e)
        {
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }

        #region 对话框读取类
        /// <summary>
        /// 读取设置文件
        /// </summary>
        /// <param name="strCommandName"></param>
        /// <param name="strRevitFile"></param>
        /// <returns></returns>
        public bool ReadSetDataForm(string strCommandName, string strRevitFile,ref bool IsFlag)
        {
            // Keeps only the text after the last backslash: "dir\sub\x.rvt" becomes "x.rvt", and a
            // string with no backslash is kept whole; forward slashes are not split.
            var strPath = strRevitFile.Split(new char[] { '\\' }).Last().ToString();

            string strSettingFileLocation = WelviVio.LIB.Product.DataLocation;                       // 配置文件所在的本地目录

            string strSettingIndexDataFolder = OpeningViewDetailFileFolder;      // 本地数据子目录
            
            string strIndex = System.IO.Path.Combine(strSettingFileLocation, strSettingIndexDataFolder, OpeningViewDetailFileName);         // 本地配置目录下本地目录中的文件
            string strSetting = System.IO.Path.Combine(strSettingFileLocation, OpeningViewDetailFileName);             // 本地配置目录下的文件

            try
            {
                // IsFlag false means the working copy was just created from the template, true
                // means it already existed; if File.Copy throws, IsFlag keeps the caller's value
                // and the catch returns false.
                if (!System.IO.File.Exists(strIndex))
                {
                    System.IO.File.Copy(strSetting, strIndex);
                    IsFlag = false;
                }
                else
                {
                    IsFlag = true;
                }

                // 从索引文件中读取
                ZalreNor.XmlUtility.XmlHelper helper = new ZalreNor.XmlUtility.XmlHelper(strIndex, OpeningViewTagRegList);
                System.Xml.XmlElement ReSetElement = helper.XmlRootNode;

                List<System.Xml.XmlElement> items = helper.GetElements();
                // An entry matches only when both attributes equal the command and the trimmed
                // file name exactly, using case-sensitive ordinal string equality.
                for (int i = 0; i < items.Count; i++)
                {
                    String scName = items[i].GetAttribute(OpeningViewTagRevitCommand);
                    String sxpName = items[i].GetAttribute(OpeningViewTagRevitFile);

                    if (scName.Equals(strCommandName) && sxpName.Equals(strPath))
                    {
                        List<System.Xml.XmlElement> xelChilds = new List<System.Xml.XmlElement>();

                        // Returns true at the first child node of the first matching entry; a
                        // matching entry with no children does not return, so the search continues
                        // and can end with false.
                        foreach (System.Xml.XmlNode item in items[i].ChildNodes)
                        {
                            System.Xml.XmlElement xel = item as System.Xml.XmlElement;
                            var strBeamTop = xel.GetAttribute(Resources.strSetFileBeamTop);
                            var strBeamBottom = xel.GetAttribute(Resources.strSetFileBeamBottom);
                            var strSelGrid = xel.GetAttribute(Resources.strSetFileSelGrid);
                            var strSelWall = xel.GetAttribute(Resources.strSetFileSelWall);

                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        #endregion

        #region  对话框写入类
        /// <summary>
        /// 保存参数到文件中
        /// </summary>
        /// <param name="strCommandName"></param>
        /// <param name="strRevitFile"></param>
        /// <returns></returns>
        public bool WriteSetDataToFile(String strCommandName, String strRevitFile)
        {
            // Derived the same way as in ReadSetDataForm, so an entry written here matches a later
            // read with the same arguments.
            var strPath = strRevitFile.Split(new char[] { '\\' }).Last().ToString();

            string strSettingFileLocation = WelviVio.LIB.Product.DataLocation;                     // 配置文件所在的本地目录
            string strSettingIndexDataFolder = OpeningViewDetailFileFolder;      // 内部程序目录

            string strIndex = System.IO.Path.Combine(strSettingFileLocation, strSettingIndexDataFolder, OpeningViewDetailFileName);         // 本地配置目录下内部程序目录中的文件
            string strSetting = System.IO.Path.Combine(strSettingFileLocation, OpeningViewDetailFileName);             // 本地配置目录下的文件

            try
            {
                if (!System.IO.File.Exists(strIndex))
                {
                    System.IO.File.Copy(strSetting, strIndex);
                }
                ZalreNor.XmlUtility.XmlHelper helper = new ZalreNor.XmlUtility.XmlHelper(strIndex, OpeningViewTagRegList);
                System.Xml.XmlElement ReSetElement = helper.XmlRootNode;
                System.Xml.XmlElement curPrecastElement = helper.XmlCurNode;
                System.Xml.XmlDocument doc = helper.XmlDoc;

                List<System.Xml.XmlElement> items = helper.GetElements();
                // Every matching entry in items is removed before a fresh one is built, so
                // repeated saves replace the entry instead of adding another.
                for (int i = 0; i < items.Count; i++)
                {
                    string strCName = items[i].GetAttribute(OpeningViewTagRevitCommand);
                    string strXPName = items[i].GetAttribute(OpeningViewTagRevitFile);

                    if (strCommandName.Equals(strCName) && strPath.Equals(strXPName))
                    {
                        ReSetElement.RemoveChild(items[i]);
                    }
                }
                // The new entry carries the command and file name as attributes. The option values
                // are attached beneath it, one attribute per option.
                System.Xml.XmlElement newElementInfo = doc.CreateElement(OpeningViewTagRegInfo);
                // AppendAttribute also appends the element to the given parent; calling it again
                // with an element that is already under that parent moves the element to the end
                // and does not duplicate it.
                AppendAttribute(doc, ReSetElement, newElementInfo, OpeningViewTagRevitCommand, strCommandName);
                AppendAttribute(doc, ReSetElement, newElementInfo, OpeningViewTagRevitFile, strPath);
                System.Xml.XmlElement newElementAttr = doc.CreateElement(Resources.strSetFileBeamTop);
                // The option values on OpeningViewDataSetForm are stored as the text their
                // ToString returns.
                AppendAttribute(doc, newElementInfo, newElementAttr, Resources.strSetFileBeamTop, OpeningViewDataSetForm.BChkBeamDimTop.ToString());
                doc.CreateElement(Resources.strSetFileBeamBottom);
                AppendAttribute(doc, newElementInfo, newElementAttr, Resources.strSetFileBeamBottom, OpeningViewDataSetForm.BChkBeamDimBottom.ToString());
                doc.CreateElement(Resources.strSetFileSelGrid);
                AppendAttribute(doc, newElementInfo, newElementAttr, Resources.strSetFileSelGrid, OpeningViewDataSetForm.BRadSelGrid.ToString());
                doc.CreateElement(Resources.strSetFileSelWall);
                AppendAttribute(doc, newElementInfo, newElementAttr, Resources.strSetFileSelWall, OpeningViewDataSetForm.BRadSelWall.ToString());
                // The edited document reaches the file only through this call, after every edit
                // above has succeeded.
                helper.SaveXml(strIndex);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="rootElement"></param>
        /// <param name="newElement"></param>
        /// <param name="colName"></param>
        /// <param name="colValue"></param>
        void AppendAttribute(System.Xml.XmlDocument doc, System.Xml.XmlElement rootElement, System.Xml.XmlElement newElement, String colName, String colValue)
        {
            // XmlAttributeCollection.Append replaces an existing attribute of the same name, so a
            // repeated colName keeps only the last value.
            System.Xml.XmlAttribute column = doc.CreateAttribute(colName);
            column.InnerText = colValue;

            newElement.Attributes.Append(column);
            rootElement.AppendChild(newElement);
        }
        #endregion

      
        /// <summary>
        /// 设置选中视图。
        /// </summary>
        /// <param name="curViewName"></param>
        public void SelectCurView(string curViewName)
        {
            // Compares each item's ToString text exactly and checks only the first match; other
            // items keep their marks, and no match changes nothing.
            for (int i = 0; i < ChklSelViews.Items.Count; i++)
            {
                if (ChklSelViews.Items[i].ToString() == curViewName)
                {
                    // 设置选中
                    ChklSelViews.SetItemChecked(i, true);
                    break;
                }
            }
        }
       
        #region 窗体设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: managed components are released only when disposing is
            // true, then the base form disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        void InitializeComponent()
        {
            this.ChklSelViews = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnSelAll = new System.Windows.Forms.Button();
            this.btnSelNone = new System.Windows.Forms.Button();
            this.btnSelReverse = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ChklSelViews
            // 
            this.ChklSelViews.CheckOnClick = true;
            this.ChklSelViews.FormattingEnabled = true;
            this.ChklSelViews.Location = new System.Drawing.Point(12, 19);
            this.ChklSelViews.Name = "ChklSelViews";
            this.ChklSelViews.Size = new System.Drawing.Size(215, 404);
            this.ChklSelViews.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(241, 19);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "参数设置";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.OnBtnSetParmClick);
            // 
            // btnSelAll
            // 
            this.btnSelAll.Location = new System.Drawing.Point(241, 132);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new System.Drawing.Size(75, 23);
            this.btnSelAll.TabIndex = 2;
            this.btnSelAll.Text = "全部选择";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Click += new System.EventHandler(this.OnBtnSelAllClick);
            // 
            // btnSelNone
            // 
            this.btnSelNone.Location = new System.Drawing.Point(241, 171);
            this.btnSelNone.Name = "btnSelNone";
            this.btnSelNone.Size = new System.Drawing.Size(75, 23);
            this.btnSelNone.TabIndex = 3;
            this.btnSelNone.Text = "全部取消";
            this.btnSelNone.UseVisualStyleBackColor = true;
            this.btnSelNone.Click += new System.EventHandler(this.OnBtnSelNoneClick);
            // 
            // btnSelReverse
            // 
            this.btnSelReverse.Location = new System.Drawing.Point(241, 210);
            this.btnSelReverse.Name = "btnSelReverse";
            this.btnSelReverse.Size = new System.Drawing.Size(75, 23);
            this.btnSelReverse.TabIndex = 4;
            this.btnSelReverse.Text = "取消反选";
            this.btnSelReverse.UseVisualStyleBackColor = true;
            this.btnSelReverse.Click += new System.EventHandler(this.OnBtnSelReverseClick);
            // 
            // btnConfirm
            // 
            this.btnConfirm.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnConfirm.Location = new System.Drawing.Point(241, 360);
            this.btnConfirm.Name = "btnCancel";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 5;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(241, 398);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnBtnCancelClick);
            // 
            // FloorSelectForm
            // 
            this.AcceptButton = this.btnConfirm;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(328, 439);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.btnSelReverse);
            this.Controls.Add(this.btnSelNone);
            this.Controls.Add(this.btnSelAll);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.ChklSelViews);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FloorSelectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "视图选择";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
