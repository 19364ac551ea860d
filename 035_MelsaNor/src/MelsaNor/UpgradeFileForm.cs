/*
 * Lets a user pick a source folder and a target folder, then opens the Revit files of the checked
 * extensions found under the source folder and saves each one to the same relative path under the
 * target folder. The OK handler checks the inputs, FindFile walks the source tree recursively,
 * DealFile copies each file to the temp folder and opens the copy through the Revit application
 * reached from the command data, and a second loop saves and closes the opened documents. Folder
 * paths and checkbox states carry over between sessions in a six-line text file in the temp
 * folder. That file is written on closing and read on load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MelsaNor
{
    public class UpgradeFileForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Held from construction so DealFile can open documents through its
        /// Application.Application.
        /// </summary>
        private ExternalCommandData m_cmdData;
        private IContainer components;
        private Label label1;
        private System.Windows.Forms.TextBox tBoxOldPath;
        private Button btnBrowseOldDir;
        private Button btnBrowseNewDir;
        private System.Windows.Forms.TextBox tBoxNewPath;
        private Label label2;
        private GroupBox gpBoxFileType;
        private CheckBox cBox2016;
        private CheckBox cBox2015;
        private CheckBox cBox2014;
        private CheckBox cBox2013;
        private ProgressBar progBar;
        private Button btnOK;
        private Button btnCancel;
        private System.Windows.Forms.TextBox tBoxReport;
        private Label label3;
                public UpgradeFileForm(ExternalCommandData cmdData)
        {
            InitializeComponent();
            m_cmdData = cmdData;
        }

        [DllImport("kernel32.dll")]
        public static extern IntPtr _lopen(string lpPathName, int iReadWrite);

        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        private void UpgradeFileForm_Load(object sender, EventArgs e)
        {
            tBoxReport.Text = "";
            progBar.Value = 0;
            label3.Text = "处理状态：";
            this.ResetPathInfo();
            // The settings file holds six lines in a fixed order: old path, new path, then the
            // states of cBox2016, cBox2015, cBox2014 and cBox2013. The ReadLine calls below must
            // stay in the same order as the WriteLine calls in UpgradeFileForm_FormClosing.
            string settingsPath = Path.GetTempPath() + "WelneRia_UpgradeFileForm.txt";
            if (File.Exists(settingsPath))
            {
                FileStream fileStream = new FileStream(settingsPath, FileMode.Open);
                StreamReader streamReader = new StreamReader(fileStream);
                streamReader.BaseStream.Seek(0L, SeekOrigin.Begin);
                tBoxOldPath.Text = streamReader.ReadLine();
                tBoxNewPath.Text = streamReader.ReadLine();
                cBox2016.Checked = Convert.ToBoolean(streamReader.ReadLine());
                cBox2015.Checked = Convert.ToBoolean(streamReader.ReadLine());
                cBox2014.Checked = Convert.ToBoolean(streamReader.ReadLine());
                cBox2013.Checked = Convert.ToBoolean(streamReader.ReadLine());
                streamReader.Close();
                fileStream.Close();
                return;
            }
            // With no saved settings, both paths start empty and all four extensions start
            // checked.
            tBoxOldPath.Text = "";
            tBoxNewPath.Text = "";
            cBox2016.Checked = true;
            cBox2015.Checked = true;
            cBox2014.Checked = true;
            cBox2013.Checked = true;
        }

        private void UpgradeFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // FileMode.Create truncates any earlier settings file, so the file holds only the
            // latest six values.
            FileStream fileStream = new FileStream(Path.GetTempPath() + "WelneRia_UpgradeFileForm.txt", FileMode.Create);
            StreamWriter streamWriter = new StreamWriter(fileStream);
            streamWriter.WriteLine(tBoxOldPath.Text);
            streamWriter.WriteLine(tBoxNewPath.Text);
            streamWriter.WriteLine(cBox2016.Checked);
            streamWriter.WriteLine(cBox2015.Checked);
            streamWriter.WriteLine(cBox2014.Checked);
            streamWriter.WriteLine(cBox2013.Checked);
            streamWriter.Flush();
            streamWriter.Close();
            fileStream.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Checks run in this order, and each failure stops the run with a message: at least
            // one extension checked, a non-empty old path, a non-empty new path, and two paths
            // that differ.
            if (!cBox2016.Checked && !cBox2015.Checked && !cBox2014.Checked && !cBox2013.Checked)
            {
                MessageBox.Show("未选择任何升级源文件版本", "提示");
                return;
            }
            if(tBoxOldPath.Text.CompareTo("") == 0)
            {
                MessageBox.Show("未选择旧文件文件夹", "提示");
                this.ResetPathInfo();
                return;
            }
            if (tBoxNewPath.Text.CompareTo("") == 0)
            {
                MessageBox.Show("未选择新文件文件夹", "提示");
                this.ResetPathInfo();
                return;
            }
            // The comparison is on the exact text, so "C:\a" and "C:\a\" count as different
            // folders here.
            if (tBoxOldPath.Text.CompareTo(tBoxNewPath.Text) == 0)
            {
                MessageBox.Show("两个文件夹路径不能相同！", "提示");
                this.ResetPathInfo();
                return;
            }
            tBoxReport.Text = "";
            List<Document> openedDocs = new List<Document>();
            List<string> targetPaths = new List<string>();
            // FormatOldPath appends a trailing separator. DealFile relies on the same form of the
            // root to strip it from each found file name.
            string pathString = this.FormatOldPath();
            if (!Directory.Exists(pathString))
            {
                MessageBox.Show("打开的目录不存在！", "提示");
                this.ResetPathInfo();
                return;
            }
            List<string> sourceFiles = this.FindFile(pathString);
            if (sourceFiles.Count == 0)
            {
                tBoxReport.Text = "所选目录下没有可升级格式的文件";
                return;
            }
            // The bar's maximum equals the file count, and each iteration advances it by one in
            // both the success and the exception branch, so it ends full.
            progBar.Maximum = sourceFiles.Count;
            progBar.Value = 0;
            string str = "";
            int i = 0;
            while (i < sourceFiles.Count)
            {
                try
                {
                    string targetPath = "";
                    int docCount = openedDocs.Count;
                    // openedDocs and str are passed by ref. DealFile appends at most one document
                    // and at most one report line per call.
                    this.DealFile(i + 1, sourceFiles[i], out targetPath, ref openedDocs, ref str);
                    // A document is added to openedDocs only when DealFile opened one. Adding the target
                    // name under that same condition keeps openedDocs and targetPaths index-aligned for the
                    // save loop below.
                    if (openedDocs.Count > docCount)
                    {
                        targetPaths.Add(targetPath);
                    }
                    progBar.Value++;
                    Refresh();
                }
                catch (Exception ex)
                {
                    // An exception from one file is dropped and the loop moves on to the next
                    // file. No report line is added for that file here.
                    ex.ToString();
                    progBar.Value++;
                    Refresh();
                }
                i++;
            }
            // Save failures are appended after this marker, so they appear below it in the report.
            str += " ====== 文件升级完成 ======";
            SaveAsOptions saveAsOptions = new SaveAsOptions();
            saveAsOptions.OverwriteExistingFile = true;
            
            // Saving is deferred until every file has been opened, so all upgraded documents stay
            // open at once until this loop. A failed save skips that document's Close call and
            // adds a failure line to the report.
            for (i = 0; i < openedDocs.Count; i++)
            {
                try
                {
                   Assist.RevitVersionFuncs.SaveAs(openedDocs[i], targetPaths[i], saveAsOptions);
                    openedDocs[i].Close();
                }
                catch (Exception ex2)
                {
                    // The failure line names the target file, not the source file.
                    string message = ex2.Message;
                    str = str + Environment.NewLine + GetNameFromFullPath(targetPaths[i]) + "      保存失败：" + message;
                }
            }
            tBoxReport.Text = str;
            this.ResetPathInfo();
        }

        private void btnBrowseOldDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string selectedPath = folderBrowserDialog.SelectedPath.ToString();
            // A chosen folder equal to the new path box is refused, and the old path box keeps its
            // previous text.
            if (selectedPath.CompareTo(tBoxNewPath.Text) == 0)
            {
                MessageBox.Show("两个文件夹路径不能相同！", "提示");
                return;
            }
            tBoxOldPath.Text = selectedPath;
        }

        private void btnBrowseNewDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string selectedPath = folderBrowserDialog.SelectedPath.ToString();
            // A chosen folder equal to the old path box is refused, and the new path box keeps its
            // previous text.
            if (selectedPath.CompareTo(tBoxOldPath.Text) == 0)
            {
                MessageBox.Show("两个文件夹路径不能相同！", "提示");
                return;
            }
            tBoxNewPath.Text = selectedPath;
        }

        private void tBoxOldPath_Validating(object sender, CancelEventArgs e)
        {
            if (tBoxOldPath.Text.CompareTo("") == 0)
            {
                return;
            }
            // By this test a folder name such as "v1.2" has an extension and is refused. Setting
            // Cancel keeps focus in the box.
            if (Path.HasExtension(tBoxOldPath.Text))
            {
                MessageBox.Show("旧文件夹选择有误！", "提示");
                e.Cancel = true;
                tBoxOldPath.Text = "";
            }
        }

        private void tBoxNewPath_Validating(object sender, CancelEventArgs e)
        {
            if (tBoxNewPath.Text.CompareTo("") == 0)
            {
                return;
            }
            if (Path.HasExtension(tBoxNewPath.Text))
            {
                MessageBox.Show("新文件夹选择有误！", "提示");
                e.Cancel = true;
                tBoxNewPath.Text = "";
            }
        }

        /// <summary>
        /// Returns full names of files with the checked extensions, first from this folder and then
        /// from each subfolder, by recursing with the same checkbox states. Within one folder the
        /// order is .rvt, .rfa, .rfp, .rte. If listing fails, a message is shown and the names
        /// gathered so far at this level are returned, so the caller's walk goes on.
        /// </summary>
        private List<string> FindFile(string path)
        {
            List<string> list = new List<string>();
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            try
            {
                if (cBox2016.Checked)
                {
                    FileInfo[] files = directoryInfo.GetFiles("*.rvt");
                    foreach (FileInfo fileInfo in files)
                    {
                        list.Add(fileInfo.FullName);
                    }
                }
                if (cBox2015.Checked)
                {
                    FileInfo[] files2 = directoryInfo.GetFiles("*.rfa");
                    foreach (FileInfo fileInfo2 in files2)
                    {
                        list.Add(fileInfo2.FullName);
                    }
                }
                if (cBox2014.Checked)
                {
                    FileInfo[] files3 = directoryInfo.GetFiles("*.rfp");
                    foreach (FileInfo fileInfo3 in files3)
                    {
                        list.Add(fileInfo3.FullName);
                    }
                }
                if (cBox2013.Checked)
                {
                    FileInfo[] files4 = directoryInfo.GetFiles("*.rte");
                    foreach (FileInfo fileInfo4 in files4)
                    {
                        list.Add(fileInfo4.FullName);
                    }
                }
                DirectoryInfo[] directories = directoryInfo.GetDirectories("*");
                foreach (DirectoryInfo path2 in directories)
                {
                    list.AddRange(FindFile(path2.FullName));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR");
            }
            return list;
        }

        /// <summary>
        /// Maps one source file to its target name and opens a temp copy of it. With old root
        /// "C:\old\", new root "D:\new\" and file "C:\old\a\b.rvt", relativePath is "a\b.rvt",
        /// newFileName is "D:\new\a\b.rvt", extension is ".rvt", and the folder "D:\new\a\" is
        /// created if missing. newFileName is set before any early return, but btnOk_Click uses it
        /// only when a document was added to docList.
        /// </summary>
        private void DealFile(int i, string fullFileName, out string newFileName, ref List<Document> docList, ref string outputInfo)
        {
            label3.Text = "处理状态：                    " + fullFileName;
            Refresh();
            string oldRoot = FormatOldPath();
            string relativePath = fullFileName.Substring(oldRoot.Length, fullFileName.Length - oldRoot.Length);
            newFileName = FormatNewPath() + relativePath;
            // The last four characters are taken as the extension, which fits the four searched
            // extensions, each a dot plus three letters.
            string extension = relativePath.Substring(relativePath.Length - 4, 4);
            string pathFromFullPath = GetPathFromFullPath(newFileName);
            if (!Directory.Exists(pathFromFullPath))
            {
                Directory.CreateDirectory(pathFromFullPath);
            }
            // The counter i keeps temp names distinct within a run, e.g. TempRevitFile3.rvt for
            // the third file. The copy overwrites any earlier file of that name, and Revit opens
            // the copy rather than the source file.
            string tempFileName = "TempRevitFile" + i + extension;
            string tempPath = Path.GetTempPath();
            string destFileName = tempPath + tempFileName;
            try
            {
                File.Copy(fullFileName, destFileName, true);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // A failed copy writes an open-failure line and returns without adding a document.
                outputInfo = outputInfo + GetNameFromFullPath(fullFileName) + "      打开失败" + Environment.NewLine;
                return;
            }
            Document document = m_cmdData.Application.Application.OpenDocumentFile(tempPath +  tempFileName);
            if (document == null)
            {
                outputInfo = outputInfo + GetNameFromFullPath(fullFileName) + "      打开失败" + Environment.NewLine;
                return;
            }
            // The success line is written as soon as the document opens. The later save loop can
            // still add a failure line for the same file.
            docList.Add(document);
            outputInfo = outputInfo + GetNameFromFullPath(fullFileName) + "      升级成功" + Environment.NewLine;
        }

        /// <summary>
        /// Makes the old path end in a separator, e.g. "C:\old" becomes "C:\old\", while "C:\old\"
        /// or "C:/old/" is returned unchanged.
        /// </summary>
        private string FormatOldPath()
        {
            string path = tBoxOldPath.Text;
            int lastIndex = path.Length - 1;
            if (path.LastIndexOf("\\") != lastIndex && path.LastIndexOf("/") != lastIndex)
            {
                path += "\\";
            }
            return path;
        }

        /// <summary>
        /// Follows the same rule as FormatOldPath for the new path box. The result is the prefix of
        /// each target file name.
        /// </summary>
        private string FormatNewPath()
        {
            string path = tBoxNewPath.Text;
            int lastIndex = path.Length - 1;
            if (path.LastIndexOf("\\") != lastIndex && path.LastIndexOf("/") != lastIndex)
            {
                path += "\\";
            }
            return path;
        }

        private string GetPathFromFullPath(string fullPath)
        {
            // The result keeps the trailing separator, e.g. "C:\new\a\" from "C:\new\a\b.rvt".
            int separatorIndex = fullPath.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            return fullPath.Substring(0, separatorIndex + 1);
        }

        /// <summary>
        /// Returns the part after the last separator, e.g. "b.rvt" from "D:\new\a\b.rvt". With no
        /// separator the index is -1, so the whole string is returned.
        /// </summary>
        private string GetNameFromFullPath(string fullPath)
        {
            int separatorIndex = fullPath.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            return fullPath.Substring(separatorIndex + 1, fullPath.Length - separatorIndex - 1);
        }

        /// <summary>
        /// Clears only the status label and the progress bar. The path boxes and the report keep
        /// their text.
        /// </summary>
        private void ResetPathInfo()
        {
            label3.Text = "处理状态：";
            progBar.Value = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the handlers. The checkbox texts map cBox2016 to *.rvt,
        /// cBox2015 to *.rfa, cBox2014 to *.rfp and cBox2013 to *.rte, the same mapping FindFile
        /// searches with. btnCancel is the form's CancelButton with DialogResult.OK, so it or the
        /// Escape key closes a modally shown form, which raises FormClosing and saves the settings.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpgradeFileForm));
            this.label1 = new Label();
            this.tBoxOldPath = new System.Windows.Forms.TextBox();
            this.btnBrowseOldDir = new Button();
            this.btnBrowseNewDir = new Button();
            this.tBoxNewPath = new System.Windows.Forms.TextBox();
            this.label2 = new Label();
            this.gpBoxFileType = new GroupBox();
            this.cBox2013 = new CheckBox();
            this.cBox2014 = new CheckBox();
            this.cBox2015 = new CheckBox();
            this.cBox2016 = new CheckBox();
            this.progBar = new ProgressBar();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.tBoxReport = new System.Windows.Forms.TextBox();
            this.label3 = new Label();
            this.gpBoxFileType.SuspendLayout();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "旧文件路径：";
            this.tBoxOldPath.Location = new System.Drawing.Point(94, 9);
            this.tBoxOldPath.Name = "tBoxOldPath";
            this.tBoxOldPath.Size = new System.Drawing.Size(289, 21);
            this.tBoxOldPath.TabIndex = 1;
            this.tBoxOldPath.Validating += new CancelEventHandler(this.tBoxOldPath_Validating);
            this.btnBrowseOldDir.Location = new System.Drawing.Point(390, 8);
            this.btnBrowseOldDir.Name = "btnBrowseOldDir";
            this.btnBrowseOldDir.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseOldDir.TabIndex = 2;
            this.btnBrowseOldDir.Text = "浏览...";
            this.btnBrowseOldDir.UseVisualStyleBackColor = true;
            this.btnBrowseOldDir.Click += new EventHandler(this.btnBrowseOldDir_Click);
            this.btnBrowseNewDir.Location = new System.Drawing.Point(390, 35);
            this.btnBrowseNewDir.Name = "btnBrowseNewDir";
            this.btnBrowseNewDir.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseNewDir.TabIndex = 5;
            this.btnBrowseNewDir.Text = "浏览...";
            this.btnBrowseNewDir.UseVisualStyleBackColor = true;
            this.btnBrowseNewDir.Click += new EventHandler(this.btnBrowseNewDir_Click);
            this.tBoxNewPath.Location = new System.Drawing.Point(94, 36);
            this.tBoxNewPath.Name = "tBoxNewPath";
            this.tBoxNewPath.Size = new System.Drawing.Size(289, 21);
            this.tBoxNewPath.TabIndex = 4;
            this.tBoxNewPath.Validating += new CancelEventHandler(this.tBoxNewPath_Validating);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "新文件路径：";
            this.gpBoxFileType.Controls.Add(this.cBox2013);
            this.gpBoxFileType.Controls.Add(this.cBox2014);
            this.gpBoxFileType.Controls.Add(this.cBox2015);
            this.gpBoxFileType.Controls.Add(this.cBox2016);
            this.gpBoxFileType.Location = new System.Drawing.Point(15, 64);
            this.gpBoxFileType.Name = "gpBoxFileType";
            this.gpBoxFileType.Size = new System.Drawing.Size(449, 63);
            this.gpBoxFileType.TabIndex = 6;
            this.gpBoxFileType.TabStop = false;
            this.gpBoxFileType.Text = "文件类型";
            this.cBox2013.AutoSize = true;
            this.cBox2013.Location = new System.Drawing.Point(244, 31);
            this.cBox2013.Name = "cBox2013";
            this.cBox2013.Size = new System.Drawing.Size(54, 16);
            this.cBox2013.TabIndex = 3;
            this.cBox2013.Text = "*.rte";
            this.cBox2013.UseVisualStyleBackColor = true;
            this.cBox2014.AutoSize = true;
            this.cBox2014.Location = new System.Drawing.Point(167, 31);
            this.cBox2014.Name = "cBox2014";
            this.cBox2014.Size = new System.Drawing.Size(54, 16);
            this.cBox2014.TabIndex = 2;
            this.cBox2014.Text = "*.rfp";
            this.cBox2014.UseVisualStyleBackColor = true;
            this.cBox2015.AutoSize = true;
            this.cBox2015.Location = new System.Drawing.Point(90, 31);
            this.cBox2015.Name = "cBox2015";
            this.cBox2015.Size = new System.Drawing.Size(54, 16);
            this.cBox2015.TabIndex = 1;
            this.cBox2015.Text = "*.rfa";
            this.cBox2015.UseVisualStyleBackColor = true;
            this.cBox2016.AutoSize = true;
            this.cBox2016.Location = new System.Drawing.Point(13, 31);
            this.cBox2016.Name = "cBox2016";
            this.cBox2016.Size = new System.Drawing.Size(54, 16);
            this.cBox2016.TabIndex = 0;
            this.cBox2016.Text = "*.rvt";
            this.cBox2016.UseVisualStyleBackColor = true;
            this.progBar.Location = new System.Drawing.Point(15, 279);
            this.progBar.Name = "progBar";
            this.progBar.Size = new System.Drawing.Size(449, 23);
            this.progBar.TabIndex = 7;
            this.btnOK.Location = new System.Drawing.Point(284, 308);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(389, 308);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.tBoxReport.Location = new System.Drawing.Point(15, 133);
            this.tBoxReport.Multiline = true;
            this.tBoxReport.Name = "tBoxReport";
            this.tBoxReport.ReadOnly = true;
            this.tBoxReport.ScrollBars = ScrollBars.Both;
            this.tBoxReport.Size = new System.Drawing.Size(449, 118);
            this.tBoxReport.TabIndex = 10;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 257);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "处理状态：";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(477, 342);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tBoxReport);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.progBar);
            this.Controls.Add(this.gpBoxFileType);
            this.Controls.Add(this.btnBrowseNewDir);
            this.Controls.Add(this.tBoxNewPath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnBrowseOldDir);
            this.Controls.Add(this.tBoxOldPath);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpgradeFileForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "项目文件升级";
            this.FormClosing += new FormClosingEventHandler(this.UpgradeFileForm_FormClosing);
            this.Load += new EventHandler(this.UpgradeFileForm_Load);
            this.gpBoxFileType.ResumeLayout(false);
            this.gpBoxFileType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
