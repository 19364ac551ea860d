/*
 * A Windows Forms dialog that adds a Revit family file to a category owned by the parent dialog.
 * It also renders a preview picture of the family and appends a row to the parent's family list
 * view. The browse button checks the chosen file, fills the path and name boxes, and calls
 * GetLargeImage. GetLargeImage opens the family in Revit, points a 3D view at it using RotateTo
 * and TransformPoint, exports that view to a temporary image, pads it square with SetImgDpi96, and
 * shows a 200x200 thumbnail. The OK button then calls AddObject, which copies the file to the temp
 * folder, stores it with the picture, date, version and description, and deletes the copy.
 */
namespace PrisaLin
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using LevelDatabase;
    using Form = System.Windows.Forms.Form;
    using ComboBox = System.Windows.Forms.ComboBox;
    using TextBox = System.Windows.Forms.TextBox;
    using Point = System.Drawing.Point;
    using Color = System.Drawing.Color;
    using Image = System.Drawing.Image;

    public class DlgAddStandardRoom : Form
    {
        /// <summary>
        /// Shared by GetInstance, which hands out the same dialog until it is disposed and then
        /// builds a new one.
        /// </summary>
        private static DlgAddStandardRoom instance;
        private ComboBox cmbCategory;
        private IContainer components;
        private IDlgBase iOwner;
        private Label lblCategory;
        private Label lblName;
        private TextBox lFamilyFile;
        private OpenFileDialog m_fileDialog;
        private Button mbtnClose;
        private Button mbtnOK;
        private Button mbtnOpenFamilyFile;
        private TextBox mFamilyPath;
        private Label mlFamilyPath;
        private PictureBox pbxFamilyPicture;
        private List<DirectoryInfo> projectList;

        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupBox2;

        private Label label1;

        private RichTextBox Description;
        private bool m_bMultiSelect;
        /// <summary>
        /// Rebuilt on every GetLargeImage call, so no export settings carry over between previews.
        /// </summary>
        private ImageExportOptions m_eIEO;

        /// <summary>
        /// Written into the MODEL_GRAPHICS_STYLE parameter of the preview view; the constructor
        /// sets it to 3.
        /// </summary>
        private int m_settingInnMdofy;

        /// <param name="main">图库管理器</param>
        public DlgAddStandardRoom(IDlgBase main)
        {
            m_fileDialog = new OpenFileDialog();
            projectList = new List<DirectoryInfo>();
            m_settingInnMdofy = 3;
            iOwner = main;
            InitializeComponent();
            // The combo box is disabled in the designer, so the single entry added here is the
            // only category the user can get. The owner's current category is preferred over its
            // subject. With no subject the combo box stays empty. btnLoad1_Click casts the
            // selected item to DbCategory.
            if (iOwner.CurrentSubject != null)
            {
                if (iOwner.CurrentCategory != null)
                {
                    cmbCategory.Items.Add(iOwner.CurrentCategory);
                    cmbCategory.SelectedIndex = 0;
                }
                else
                {
                    cmbCategory.Items.Add(iOwner.CurrentSubject);
                    cmbCategory.SelectedIndex = 0;
                }
            }
        }

        private void btnLoad1_Click(object o, EventArgs s)
        {
            // AddObject reports its own errors, and the dialog closes afterwards whether or not
            // the object was added.
            AddObject((DbCategory)cmbCategory.SelectedItem);
            base.Close();
        }

        /// <summary>
        /// Scans every View3D in the document and returns the first one named
        /// HY_AddInFamily_View3D, or null when none exists.
        /// </summary>
        private static View3D CheckView3D(Document revitDoc)
        {
            View3D result = null;
            FilteredElementCollector felctor = new FilteredElementCollector(revitDoc);
            felctor.OfClass(typeof(View3D));
            foreach (Element elem in felctor.ToElements())
            {
                if (elem.Name == "HY_AddInFamily_View3D")
                {
                    result = elem as View3D;
                    break;
                }
            }
            return result;
        }


        private void AddObject(DbCategory dbCategory)
        {

            // A failed preview clears the path but leaves OK enabled, so this check is what blocks
            // adding with no file.
            if (mFamilyPath.Text == "")
            {
                WelviVio.Controls.BelbeTec.Show("请选择族文件路径");
                return;
            }
            // The file is copied into the temp folder under the family name from lFamilyFile,
            // overwriting any earlier copy. For example, C:\a\Desk.rfa becomes <temp>\Desk.rfa.
            FileInfo fi = new FileInfo(mFamilyPath.Text);
            //创建一个临时的族文件
            FileInfo fiTemp = fi.CopyTo(Path.GetTempPath() + lFamilyFile.Text + ".rfa", true);
            DbStandardRoom tempObjec = new DbStandardRoom(lFamilyFile.Text, fiTemp.FullName);
            tempObjec.DbObject.Image = pbxFamilyPicture.Image;
            tempObjec.DbObject.SetDate(DateTime.Now);
            // The version string comes from the running Revit application, not from the family
            // file.
            tempObjec.DbObject.Version = iOwner.UiApp.Application.VersionNumber;
            tempObjec.DbObject.Description = Description.Text;
            try
            {
                // The category is updated first. If it throws, no list row is added and the
                // message is shown, and the finally block still deletes the temp copy.
                dbCategory.AddObject(tempObjec.DbObject, tempObjec.File);
                // Both image lists store the picture under the object name, so lvi.ImageKey below
                // can resolve it in either view mode.
                iOwner.LvFamily.LargeImageList.Images.Add(tempObjec.DbObject.Name, tempObjec.DbObject.Image);
                iOwner.LvFamily.SmallImageList.Images.Add(tempObjec.DbObject.Name, tempObjec.DbObject.Image);
                ListViewItem lvi = new ListViewItem();
                lvi.Text = tempObjec.DbObject.Name;
                lvi.Tag = tempObjec.DbObject;
                lvi.ImageKey = tempObjec.DbObject.Name;
                // Subitems follow the name column in this order: version, date, category name,
                // description.
                ListViewItem.ListViewSubItem lvsi1 = new ListViewItem.ListViewSubItem();
                lvsi1.Text = tempObjec.DbObject.Version;
                lvi.SubItems.Add(lvsi1);
                ListViewItem.ListViewSubItem lvsi2 = new ListViewItem.ListViewSubItem();
                lvsi2.Text = tempObjec.DbObject.Date.ToString();
                lvi.SubItems.Add(lvsi2);
                ListViewItem.ListViewSubItem lvsi3 = new ListViewItem.ListViewSubItem();
                lvsi3.Text = dbCategory.Name;
                lvi.SubItems.Add(lvsi3);
                ListViewItem.ListViewSubItem lvsi4 = new ListViewItem.ListViewSubItem();
                lvsi4.Text = tempObjec.DbObject.Description;
                lvi.SubItems.Add(lvsi4);
                iOwner.LvFamily.Items.Add(lvi);
            }
            catch (Exception ex)
            {
                WelviVio.Controls.BelbeTec.Show(ex.Message);
            }
            finally
            {
                //删除临时文件
                fiTemp.Delete();
            }

        }

        /// <summary>
        /// The loop shows the file dialog again after a name without ".rfa" and stops after the
        /// first valid choice or on Cancel. IndexOf is case-sensitive here, so a name such as
        /// Desk.RFA is rejected.
        /// </summary>
        private void btnOpenFamilyFile_Click(object o, EventArgs s)
        {
            this.m_fileDialog.Filter = "族文件(*.rfa)|*.rfa";
            m_fileDialog.RestoreDirectory = true;
            m_fileDialog.Multiselect = false;
            m_fileDialog.FilterIndex = 1;
            while (m_fileDialog.ShowDialog() == DialogResult.OK)
            {
                if (m_fileDialog.FileName.IndexOf(".rfa") == -1)
                {
                    WelviVio.Controls.BelbeTec.Show("请选择有效的族文件");
                }
                else
                {
                    try
                    {
                        // OK is enabled before the preview runs and stays enabled even if the
                        // preview fails.
                        mbtnOK.Enabled = true;
                        int n = m_fileDialog.FileName.LastIndexOf("\\");

                        mFamilyPath.Text = m_fileDialog.FileName;
                        FileInfo fileInfo = new FileInfo(m_fileDialog.FileNames[0]);
                        // LastIndexOf strips only the final ".rfa". For example, "Desk.rfa" gives
                        // "Desk" and "a.rfa.rfa" gives "a.rfa".
                        int index = fileInfo.Name.LastIndexOf(".rfa");
                        lFamilyFile.Text = fileInfo.Name.Substring(0, index);
                        // Extra selected names are joined with ';', for example "Desk;Chair". The
                        // dialog turns Multiselect off, so there is normally only one name.
                        if (m_fileDialog.FileNames.Count() > 1)
                        {
                            m_bMultiSelect = true;
                            for (int i = 1; i < m_fileDialog.FileNames.Count(); i++)
                            {
                                FileInfo fileInfod = new FileInfo(m_fileDialog.FileNames[i]);
                                int indexd = fileInfod.Name.LastIndexOf(".rfa");
                                lFamilyFile.Text = lFamilyFile.Text + ";" + fileInfod.Name.Substring(0, indexd);
                            }
                        }
                        // A false result or any exception from the preview clears both path and
                        // name, so AddObject then refuses to proceed.
                        if (!GetLargeImage(iOwner.UiApp, mFamilyPath.Text, pbxFamilyPicture))
                        {
                            mFamilyPath.Text = "";
                            lFamilyFile.Text = "";
                        }
                    }
                    catch (Exception)
                    {
                        mFamilyPath.Text = "";
                        lFamilyFile.Text = "";
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// This method will rotate a point about an axis. The angle of rotation
        /// is measured in radians. 
        /// </summary>
        public static XYZ RotateTo(XYZ List, double angle, XYZ axis)
        {
            // Builds a rotation about an axis through the origin and applies it with
            // TransformPoint, so the result depends only on direction and angle.
            Transform trf = global::Assist.RevitVersionFuncs.CreateRotationAtPoint(axis, angle, new XYZ(0, 0, 0));
            return TransformPoint(List, trf);
        }

        /// <summary>
        /// Apply a transform to a point.
        /// </summary>
        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            // Apply rotation, then translation
            double x = point.X;
            // Computes x*Basis0 + y*Basis1 + z*Basis2 + Origin. For example, with identity bases
            // and origin (1,0,0), the point (2,3,4) maps to (3,3,4).
            double y = point.Y;
            double z = point.Z;

            XYZ b0 = transform.get_Basis(0);
            XYZ b1 = transform.get_Basis(1);
            XYZ b2 = transform.get_Basis(2);
            XYZ origin = transform.Origin;

            double resX = x * b0.X + y * b1.X + z * b2.X + origin.X;
            double resY = x * b0.Y + y * b1.Y + z * b2.Y + origin.Y;
            double resZ = x * b0.Z + y * b1.Z + z * b2.Z + origin.Z;
            return new XYZ(resX, resY, resZ);
        }

        /// <summary>
        /// 预览图
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="docFillPath"></param>
        /// <param name="pbx"></param>
        public bool GetLargeImage(UIApplication uiApp, string docFillPath, PictureBox pbx)
        {
            //保存当前文档路径
            Document saveDoc = uiApp.ActiveUIDocument.Document;
            Document revitDoc = null;
            try
            {
                // If Revit cannot open the file, a message is shown and false is returned before
                // the active document is touched.
                revitDoc = uiApp.Application.OpenDocumentFile(docFillPath);
            }
            catch (Exception)
            {
                WelviVio.Controls.BelbeTec.Show("该模型无法用于模型布置，该模型已被丢弃");
                return false;
            }
            // The export writes a lossless JPEG at 600 DPI for one chosen view, fitted
            // horizontally to the page.
            m_eIEO = new ImageExportOptions();
            m_eIEO.FitDirection = FitDirectionType.Horizontal;
            m_eIEO.HLRandWFViewsFileType = ImageFileType.JPEGLossless;
            m_eIEO.ImageResolution = ImageResolution.DPI_600;
            m_eIEO.ShouldCreateWebSite = false;
            m_eIEO.ExportRange = ExportRange.SetOfViews;
            m_eIEO.ZoomType = ZoomFitType.FitToPage;
            m_eIEO.ViewName = "Family Types";
            ElementId id = null;
            string _viewName = "";
            FilteredElementCollector viewCL = new FilteredElementCollector(revitDoc).OfClass(typeof(Autodesk.Revit.DB.View));

            FilteredElementIterator iter = viewCL.GetElementIterator();
            iter.Reset();
            // Takes the first non-template 3D view whose name matches one of the two known preview
            // view names. It reorients that view and stops searching.
            while (iter.MoveNext())
            {
                Autodesk.Revit.DB.View view = iter.Current as Autodesk.Revit.DB.View;
                if (view != null)
                {
                    if (!view.IsTemplate)
                    {
                        if (view.ViewType == ViewType.ThreeD)
                        {
                            if (view.Name.CompareTo("HY_AddInFamily_View3D") == 0 || view.Name.CompareTo(ProjectConst.CONST_HYDefault3DView) == 0)
                            {
                                View3D view3d = view as View3D;
                                // The eye sits at (-10,10,-10) and looks along (-1,1,-1).
                                // viewUpMid is the horizontal part (-1,1,0) turned a quarter turn
                                // about Z. That axis is perpendicular to the forward direction, so
                                // a quarter turn about it gives an up vector perpendicular to
                                // forward, which ViewOrientation3D needs.
                                XYZ viewCameraBase = new XYZ(-1, 1, -1);
                                XYZ viewCameraPoint = viewCameraBase * 10;
                                XYZ viewUpBase = viewCameraBase;
                                XYZ viewUpMid = new XYZ(viewCameraBase.X, viewCameraBase.Y, 0);
                                viewUpMid = RotateTo(viewUpMid, -Math.PI / 2, XYZ.BasisZ);
                                XYZ viewUp = RotateTo(viewUpBase, Math.PI / 2, viewUpMid);
                                ViewOrientation3D viewOrientation = new ViewOrientation3D(viewCameraPoint, viewUp, viewUpBase);
                                // Changing the orientation, display style and graphics parameter
                                // edits the family document, so it must happen inside a
                                // transaction.
                                Transaction ts = new Transaction(revitDoc);
                                ts.Start("GetThumbnailImage");
                                view3d.SetOrientation(viewOrientation);
                                view3d.DisplayStyle = DisplayStyle.RealisticWithEdges;
                                view3d.get_Parameter(
                                        BuiltInParameter.MODEL_GRAPHICS_STYLE).Set(m_settingInnMdofy);
                                ts.Commit();

                                // The id selects the view to export, and the name is needed later
                                // to find the exported file.
                                id = view3d.Id;
                                _viewName = view3d.Name;
                                break;
                            }
                        }
                    }
                }
            }
            // When no preview view was found, a new 3D view looking along (-1,1,-1) is created in
            // its own transaction.
            if (null == id)
            {
                Transaction tr = new Transaction(revitDoc);
                tr.Start("AddInFamilyDLL_View3D");
                XYZ viewCameraBase = new XYZ(-1, 1, -1);
                View3D defaultView3d = global::Assist.RevitVersionFuncs.NewView3D(revitDoc, viewCameraBase);
                defaultView3d.DisplayStyle = DisplayStyle.RealisticWithEdges;
                defaultView3d.get_Parameter(
                                        BuiltInParameter.MODEL_GRAPHICS_STYLE).Set(m_settingInnMdofy);

                _viewName = defaultView3d.Name;
                tr.Commit();

                if (null == defaultView3d)
                {
                    revitDoc.Close(false);
                    return false;
                }
                id = defaultView3d.Id;
            }
            List<ElementId> viewAndSheets = new List<ElementId>();
            viewAndSheets.Add(id);
            string curPath = Path.GetTempPath();
            // The export is given <temp>\HYThumbnailImage.jpg, but the code below looks for a
            // longer name built from the view name.
            string delName = "\\HYThumbnailImage";
            string pathOfJPG = curPath + delName + ".jpg";
            m_eIEO.FilePath = pathOfJPG;
            m_eIEO.SetViewsAndSheets(viewAndSheets);
            // Export errors are swallowed here. A missing output file surfaces later when
            // SetImgDpi96 tries to read it.
            try
            {
                revitDoc.ExportImage(m_eIEO);
            }
            catch (Exception)
            {
            }
            //版本问题
            string _delImgSuffix = ".jpg";
            // The suffix already starts with a dot, so for a view named Preview the name is
            // HYThumbnailImage..jpg.Preview.jpg. If that file is absent, the ..png. form is tried
            // instead.
            string _f = curPath + delName + "." + _delImgSuffix + "." + _viewName + ".jpg";
            if (!File.Exists(_f))
            {
                _delImgSuffix = ".png";
                _f = curPath + delName + "." + _delImgSuffix + "." + _viewName + ".jpg";
            }

            string pathSmallJpgImage = curPath + "\\HYSmallImage.jpg";
            // SetImgDpi96 reads _f with Image.FromFile, so if neither candidate file exists the
            // exception reaches the caller, and btnOpenFamilyFile_Click catches it and clears the
            // path fields.
            SetImgDpi96(_f, pathSmallJpgImage);
            System.Drawing.Image.GetThumbnailImageAbort emptyFunc = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
            System.Drawing.Image image = System.Drawing.Image.FromFile(pathSmallJpgImage);
            // The thumbnail matches the 200x200 picture box. The loaded image is disposed right
            // after, because Image.FromFile keeps the file locked until disposal and the file is
            // deleted below.
            pbx.Image = image.GetThumbnailImage(200, 200, emptyFunc, IntPtr.Zero).Clone() as System.Drawing.Image;
            image.Dispose();
            // Delete failures are only reported, so the preview still counts as successful.
            try
            {
                File.Delete(_f);
                File.Delete(pathSmallJpgImage);
            }
            catch (Exception ex)
            {
                WelviVio.Controls.BelbeTec.Show(ex.Message);
            }
            // The family document is closed without saving, and the previously active document is
            // reopened by its path and activated.
            revitDoc.Close(false);
            uiApp.OpenAndActivateDocument(saveDoc.PathName);
            return true;
        }

        /// <summary>
        /// Abort callback for GetThumbnailImage; it never requests an abort.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Loads the file as a bitmap and returns a detached clone of its width by height
        /// thumbnail, disposing the intermediate image.
        /// </summary>
        private System.Drawing.Image GetPicThumbnail(string imgFilePath, int width, int height)
        {
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(imgFilePath);
            System.Drawing.Image img = bmp.GetThumbnailImage(width, height, null, System.IntPtr.Zero);

            System.Drawing.Graphics draw = System.Drawing.Graphics.FromImage(img);
            draw.DrawImage(img, width, height, img.Width, img.Height);
            draw.Dispose();
            Image returnImage = img.Clone() as System.Drawing.Image;
            img.Dispose();
            return returnImage;
        }
        /// <summary>
        /// Centers the image on a square white canvas whose side is the larger dimension and saves
        /// it as JPEG at 200 DPI. For example, a 1200x800 image is drawn at (0,200) on a 1200x1200
        /// canvas.
        /// </summary>
        private void SetImgDpi96(string imgInputPath, string imgOutputPath)
        {
            System.Drawing.Image image = System.Drawing.Image.FromFile(imgInputPath);
            int WidthT = image.Width;
            int HeightT = image.Height;
            System.Drawing.Bitmap newImg = new System.Drawing.Bitmap(image as System.Drawing.Bitmap, WidthT, HeightT);
            int NewWidth = newImg.Width;
            int NewHeight = newImg.Height;
            if (HeightT > WidthT)
            {
                WidthT = HeightT;
            }
            else if (WidthT > HeightT)
            {
                HeightT = WidthT;
                //图片的宽高设定一样
            }
            float dpix = newImg.HorizontalResolution;
            float dpiy = newImg.VerticalResolution;
            float ToDpix = 200;
            float ToDpiy = 200;
            // On failure, only the input image is disposed and no output is written, so the
            // FromFile call in GetLargeImage then throws.
            try
            {
                Bitmap b = new Bitmap(WidthT, HeightT);
                Graphics g = Graphics.FromImage(b);
                SolidBrush s = new SolidBrush(Color.White);
                g.FillRectangle(s, 0, 0, WidthT, HeightT);
                int imgxind = (int)((WidthT - NewWidth) / 2);
                int imgyind = (int)((HeightT - NewHeight) / 2);
                g.DrawImage(newImg, imgxind, imgyind,
                            NewWidth, NewHeight);
                b.SetResolution(ToDpix, ToDpiy);
                b.Save(imgOutputPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                b.Dispose();
                image.Dispose();
            }
            catch (Exception)
            {
                image.Dispose();
            }
        }

        private void btnClose_Click(object o, EventArgs s)
        {
            base.Close();
        }

        /// <summary>
        /// The MDI parent is set only when a new dialog is built; a reused instance keeps its
        /// original parent.
        /// </summary>
        public static DlgAddStandardRoom GetInstance(DlgMain main)
        {
            if ((instance == null) || instance.IsDisposed)
            {
                instance = new DlgAddStandardRoom(main);
                instance.MdiParent = main.ActiveMdiChild;
            }
            return instance;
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
        /// The category, path and name boxes are disabled, so the name can only come from the
        /// chosen file. OK starts disabled until a file is picked. KeyPreview lets the form's
        /// KeyDown handler see Escape before child controls do.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgAddStandardRoom));
            cmbCategory = new ComboBox();
            lblCategory = new Label();
            lFamilyFile = new TextBox();
            lblName = new Label();
            mbtnOK = new Button();
            mFamilyPath = new TextBox();
            mbtnOpenFamilyFile = new Button();
            mlFamilyPath = new Label();
            mbtnClose = new Button();
            pbxFamilyPicture = new PictureBox();
            hyGroupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();

            label1 = new Label();
            Description = new RichTextBox();

            ((ISupportInitialize)pbxFamilyPicture).BeginInit();
            hyGroupBox2.SuspendLayout();
            base.SuspendLayout();

            cmbCategory.DisplayMember = "Name";
            cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCategory.Enabled = false;
            cmbCategory.FormattingEnabled = true;
            cmbCategory.Location = new Point(70, 9);
            cmbCategory.Name = "cmbCategory";
            cmbCategory.Size = new Size(142, 20);
            cmbCategory.TabIndex = 42;

            lblCategory.AutoSize = true;
            lblCategory.Location = new Point(25, 14);
            lblCategory.Name = "lblCategory";
            lblCategory.Size = new Size(41, 12);
            lblCategory.TabIndex = 40;
            lblCategory.Text = "类别：";
            lblCategory.TextAlign = ContentAlignment.MiddleRight;

            lFamilyFile.Enabled = false;
            lFamilyFile.Location = new Point(70, 68);
            lFamilyFile.Name = "lFamilyFile";
            lFamilyFile.Size = new Size(142, 21);
            lFamilyFile.TabIndex = 38;
            lFamilyFile.TextChanged += new EventHandler(lFamilyName_TextChanged);
            lFamilyFile.KeyPress += new KeyPressEventHandler(lFamilyName_KeyPress);

            lblName.AutoSize = true;
            lblName.Location = new Point(13, 71);
            lblName.Name = "lblName";
            lblName.Size = new Size(53, 12);
            lblName.TabIndex = 37;
            lblName.Text = "族名称：";
            lblName.TextAlign = ContentAlignment.MiddleRight;

            mbtnClose.FlatStyle = FlatStyle.Flat;
            mbtnClose.Location = new Point(406, 294);
            mbtnClose.Name = "mbtnClose";
            mbtnClose.Size = new Size(58, 25);
            mbtnClose.TabIndex = 36;
            mbtnClose.Text = "取消";
            mbtnClose.UseVisualStyleBackColor = true;
            mbtnClose.Click += new EventHandler(this.btnClose_Click);

            mFamilyPath.Enabled = false;
            mFamilyPath.Location = new Point(70, 37);
            mFamilyPath.Name = "mFamilyPath";
            mFamilyPath.Size = new Size(102, 21);
            mFamilyPath.TabIndex = 35;

            mbtnOpenFamilyFile.FlatStyle = FlatStyle.Flat;
            mbtnOpenFamilyFile.Location = new Point(178, 35);
            mbtnOpenFamilyFile.Name = "mbtnOpenFamilyFile";
            mbtnOpenFamilyFile.Size = new Size(34, 23);
            mbtnOpenFamilyFile.TabIndex = 34;
            mbtnOpenFamilyFile.Text = "...";
            mbtnOpenFamilyFile.UseVisualStyleBackColor = true;
            mbtnOpenFamilyFile.Click += new EventHandler(this.btnOpenFamilyFile_Click);

            mlFamilyPath.AutoSize = true;
            mlFamilyPath.Location = new Point(37, 42);
            mlFamilyPath.Name = "mlFamilyPath";
            mlFamilyPath.Size = new Size(29, 12);
            mlFamilyPath.TabIndex = 33;
            mlFamilyPath.Text = "文件：";
            mlFamilyPath.TextAlign = ContentAlignment.MiddleRight;

            mbtnOK.Enabled = false;
            mbtnOK.FlatStyle = FlatStyle.Flat;
            mbtnOK.Location = new Point(339, 294);
            mbtnOK.Name = "mbtnOK";
            mbtnOK.Size = new Size(61, 25);
            mbtnOK.TabIndex = 32;
            mbtnOK.Text = "确定";
            mbtnOK.UseVisualStyleBackColor = true;
            mbtnOK.Click += new EventHandler(this.btnLoad1_Click);

            pbxFamilyPicture.Location = new Point(5, 15);
            pbxFamilyPicture.Name = "pbxFamilyPicture";
            pbxFamilyPicture.Size = new Size(200, 200);
            pbxFamilyPicture.TabIndex = 13;
            pbxFamilyPicture.TabStop = false;

            hyGroupBox2.Controls.Add(this.pbxFamilyPicture);
            hyGroupBox2.Location = new System.Drawing.Point(7, 97);
            hyGroupBox2.Name = "hyGroupBox2";
            hyGroupBox2.Size = new System.Drawing.Size(209, 221);
            hyGroupBox2.TabIndex = 65;
            hyGroupBox2.TabStop = false;
            hyGroupBox2.Text = "预览图";

            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(220, 11);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(41, 12);
            label1.TabIndex = 68;
            label1.Text = "描述:";


            Description.Location = new Point(222, 26);
            Description.Name = "Description";
            Description.Size = new Size(242, 262);
            Description.TabIndex = 69;
            Description.Text = "";

            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(470, 323);
            this.Controls.Add(this.mFamilyPath);
            this.Controls.Add(this.mlFamilyPath);
            this.Controls.Add(this.mbtnOpenFamilyFile);

            this.Controls.Add(this.Description);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.hyGroupBox2);
            this.Controls.Add(this.cmbCategory);
            this.Controls.Add(this.lblCategory);
            this.Controls.Add(this.lFamilyFile);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.mbtnClose);
            this.Controls.Add(this.mbtnOK);

            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "DlgAddStandardRoom";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "添加立体族";
            base.Load += new EventHandler(this.DlgAddStandardRoom_Load);
            this.KeyDown += new KeyEventHandler(this.DlgAddRoomForm_KeyDown);
            ((ISupportInitialize)pbxFamilyPicture).EndInit();
            hyGroupBox2.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void lFamilyName_TextChanged(object o, EventArgs s)
        {

        }

        /// <summary>
        /// Setting Handled stops the listed punctuation from reaching the name box.
        /// </summary>
        private void lFamilyName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '~' || e.KeyChar == '!' || e.KeyChar == '@' || e.KeyChar == '#' || e.KeyChar == '$' || e.KeyChar == '%' || e.KeyChar == '^' || e.KeyChar == '&' || e.KeyChar == '*' || e.KeyChar == '(' || e.KeyChar == ')' || e.KeyChar == '{' || e.KeyChar == '}'
                 || e.KeyChar == '"' || e.KeyChar == '\'' || e.KeyChar == '|' || e.KeyChar == '\\' || e.KeyChar == ';' || e.KeyChar == ',' || e.KeyChar == '<' || e.KeyChar == '>' || e.KeyChar == '?' || e.KeyChar == '/')
            {
                e.Handled = true;
            }
        }

        private void DlgAddStandardRoom_Load(object o, EventArgs s)
        {
        }

        /// <summary>
        /// Escape closes the dialog without adding anything, the same as the cancel button.
        /// </summary>
        private void DlgAddRoomForm_KeyDown(object o, KeyEventArgs s)
        {
            if (s.KeyCode == Keys.Escape)
            {
                base.Close();
            }
        }
    }
}
