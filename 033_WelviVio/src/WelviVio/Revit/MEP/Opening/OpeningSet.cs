/*
 * Loads opening settings from an XML file in the application root into the text boxes, check box
 * and radio buttons on four tabs, and writes the edited values back to the same file when OK is
 * clicked. The constructor runs InitializeComponent before reading the file, because loading
 * assigns to controls that exist only after that call. Each XML child element of the root 洞口
 * corresponds to one tab: 矩形洞口, 矩形不等大异型洞口, 方圆洞口深化 and 其他. Load and save walk the elements in the
 * same way, so a control and its attribute must be changed in both places together.
 */
using System;
using System.Xml;
using System.Windows.Forms;


namespace WelviVio.Revit.MEP.Opening
{
	/// <summary>
	/// 洞口参数设置窗口
	/// </summary>
	public class OpeningSet : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabPage tpVertical;
		/// <summary>
		/// Controls named tbxVer… are read from and written to the 方圆洞口深化 element, while the
		/// unprefixed boxes on the 矩形洞口 tab belong to the 矩形洞口 element, even where both use the
		/// same attribute name.
		/// </summary>
		private WelviVio.Controls.HYTextBox tbxVerRoundHeight;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private WelviVio.Controls.HYTextBox tbxVerDiameter;
		private WelviVio.Controls.HYTextBox tbxVerHeight;
		private System.Windows.Forms.Label label2;
		private WelviVio.Controls.HYTextBox tbxVerCirHeight;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private WelviVio.Controls.HYTextBox tbxVerUp;
		private System.Windows.Forms.Label label5;
		private WelviVio.Controls.HYTextBox tbxCirRightOffset;
		private WelviVio.Controls.HYTextBox tbxVerBottom;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private WelviVio.Controls.HYTextBox tbxVerCir;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.TabPage tpRound;
		/// <summary>
		/// tbxSquareFormOffset, tbxV_Y and tbxHorzcir are the only controls bound to the 矩形不等大异型洞口
		/// element, through its 矩形洞口左, 角度 and 方圆洞口直径 attributes.
		/// </summary>
		private WelviVio.Controls.HYTextBox tbxSquareFormOffset;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.PictureBox pictureBox3;
		private WelviVio.Controls.HYTextBox tbxV_Y;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.TabPage tpSquare;
		private WelviVio.Controls.HYTextBox tbxshenCirHeight;
		private System.Windows.Forms.Label label11;
		private WelviVio.Controls.HYTextBox tbxRoundHeight;
		private WelviVio.Controls.HYTextBox tbxDiameter1;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private WelviVio.Controls.HYTextBox tbxShenHeight;
		private System.Windows.Forms.Label label14;
		private WelviVio.Controls.HYTextBox tbxLeft;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.PictureBox pictureBox6;
		private WelviVio.Controls.HYTextBox tbxUp;
		private System.Windows.Forms.Label label16;
		private WelviVio.Controls.HYTextBox tbxWidth;
		private WelviVio.Controls.HYTextBox tbxBottom;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private WelviVio.Controls.HYTextBox tbxDeepth;
		private System.Windows.Forms.Label label19;
		private WelviVio.Controls.HYTextBox tbxAngle;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.PictureBox pictureBox7;
		private System.Windows.Forms.PictureBox pictureBox8;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		/// <summary>
		/// The three radio buttons encode 开口角度类型: rbtnRectShape is 1, rbtnCurrentShape is 2 and
		/// rbtnRoundShape is 3, both when loading and when saving.
		/// </summary>
		private System.Windows.Forms.RadioButton rbtnCurrentShape;
		private System.Windows.Forms.RadioButton rbtnRectShape;
		private System.Windows.Forms.RadioButton rbtnRoundShape;
		/// <summary>
		/// Stored in the 是否坡度调用 attribute as the text of a bool.
		/// </summary>
		private System.Windows.Forms.CheckBox cbxInequalShape;
		private WelviVio.Controls.HYTextBox tbxVerTestWidth;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.PictureBox pictureBox9;
		private WelviVio.Controls.HYTextBox tbxVerTestHeight;
		private WelviVio.Controls.HYTextBox tbxVerTestLen;
		private System.Windows.Forms.Label label22;
		private WelviVio.Controls.HYTextBox tbxVerTestRot;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private WelviVio.Controls.HYTextBox tbxHorzcir;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.PictureBox pictureBox10;
		private WelviVio.Controls.HYTextBox tbxTestRot;
		private System.Windows.Forms.Label label26;
		private WelviVio.Controls.HYTextBox tbxTestWidth;
		private WelviVio.Controls.HYTextBox tbxTestHeight;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label28;
		private WelviVio.Controls.HYTextBox tbxTestLen;
		private System.Windows.Forms.Label label29;
		private WelviVio.Controls.HYTextBox tbxDiameter2;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.PictureBox pictureBox11;
		private System.Windows.Forms.PictureBox pictureBox12;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide1;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide2;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide3;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide4;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide5;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide6;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide7;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide8;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide9;
		#region 构造函数
		/// <summary>
		/// 构造函数
		/// </summary>
		public OpeningSet()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// The same path expression is built again in BtnOKClick, so load and save always use
			// the same file only while both stay identical.
			string strPath = Assist.AssistFunc.GetAppRootPath() + @"\洞口参数.xml";
			// Any failure aborts the rest of the load: a missing file, a missing root element (the
			// foreach over a null node throws), a missing attribute (the indexer returns null, so
			// .Value throws) or unparsable text. Controls not yet reached keep their designer
			// defaults.
			try {
				System.Xml.XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(strPath);
				System.Xml.XmlNode h = xmlDoc.SelectSingleNode("洞口");
				// Child nodes are visited in document order, so if an element name appears twice,
				// the later one's values overwrite the earlier.
				foreach(System.Xml.XmlNode g in h){
					// 类型 elements are skipped explicitly; any other unmatched name simply matches
					// no branch and is ignored as well.
					if(g.Name == "类型"){
						continue;
					}
					if(g.Name == "矩形洞口"){
						// Every listed attribute must be present; one missing attribute throws
						// here and leaves all later elements unread.
						this.tbxAngle.Text = g.Attributes["角度"].Value;
						this.tbxDeepth.Text = g.Attributes["矩形洞口长"].Value;
						this.tbxWidth.Text = g.Attributes["矩形洞口宽"].Value;
						this.tbxBottom.Text = g.Attributes["矩形洞口下"].Value;
						this.tbxUp.Text = g.Attributes["矩形洞口上"].Value;
						this.tbxLeft.Text = g.Attributes["矩形洞口左"].Value;
						this.tbxShenHeight.Text = g.Attributes["矩形洞口高"].Value;

						this.tbxRoundHeight.Text = g.Attributes["圆形洞口高"].Value;
						this.tbxDiameter1.Text = g.Attributes["圆形洞口直径"].Value;
						this.tbxshenCirHeight.Text = g.Attributes["方圆洞口高"].Value;
						this.tbxDiameter2.Text = g.Attributes["方圆洞口直径"].Value;

						this.tbxTestLen.Text = g.Attributes["未知洞口长"].Value;
						this.tbxTestWidth.Text = g.Attributes["未知洞口宽"].Value;
						this.tbxTestHeight.Text = g.Attributes["未知洞口高"].Value;
						this.tbxTestRot.Text = g.Attributes["未知洞口旋"].Value;
					}
					else if(g.Name == "矩形不等大异型洞口"){
						// The attribute names repeat those of 矩形洞口, but the values go to different
						// controls, because the element name decides the target.
						this.tbxV_Y.Text = g.Attributes["角度"].Value;
						this.tbxSquareFormOffset.Text = g.Attributes["矩形洞口左"].Value;
						this.tbxHorzcir.Text = g.Attributes["方圆洞口直径"].Value;
					}else if(g.Name == "方圆洞口深化"){
						this.tbxVerCir.Text = g.Attributes["矩形洞口长"].Value;
						this.tbxCirRightOffset.Text = g.Attributes["矩形洞口宽"].Value;
						this.tbxVerBottom.Text = g.Attributes["矩形洞口下"].Value;
						this.tbxVerUp.Text = g.Attributes["矩形洞口上"].Value;
						this.tbxVerHeight.Text = g.Attributes["矩形洞口高"].Value;
						this.tbxVerRoundHeight.Text = g.Attributes["圆形洞口高"].Value;
						this.tbxVerDiameter.Text = g.Attributes["圆形洞口直径"].Value;
						this.tbxVerCirHeight.Text = g.Attributes["方圆洞口高"].Value;
						this.tbxVerTestLen.Text = g.Attributes["未知洞口长"].Value;
						this.tbxVerTestWidth.Text = g.Attributes["未知洞口宽"].Value;
						this.tbxVerTestHeight.Text = g.Attributes["未知洞口高"].Value;
						this.tbxVerTestRot.Text = g.Attributes["未知洞口旋"].Value;
					}else if(g.Name == "其他"){
						// Convert.ToBoolean accepts "True" or "False" in any case, which matches
						// what BtnOKClick writes.
						bool bProperFamily = Convert.ToBoolean(g.Attributes["是否坡度调用"].Value);
						this.cbxInequalShape.Checked = bProperFamily;
						// For example, a value of 2 checks rbtnCurrentShape. Any value other than
						// 1 to 3 checks none of the buttons, since the designer code leaves all
						// three unchecked.
						int angleType = Convert.ToInt32(g.Attributes["开口角度类型"].Value);
						if(angleType == 1){
							this.rbtnRectShape.Checked = true;
						}else if(angleType == 2){
							this.rbtnCurrentShape.Checked = true;
						}else if(angleType == 3){
							this.rbtnRoundShape.Checked = true;
						}
					}
				}
			}
			catch (Exception ep) {
				// The error is only reported; the form is still constructed and can be shown with
				// whatever values were loaded.
				System.Windows.Forms.MessageBox.Show(ep.Message);
			}
		}
		#endregion
		#region 保存参数
		/// <summary>
		/// Reloads and edits the existing file rather than building a new one, so elements and
		/// attributes that this form does not touch are kept. btnOK carries DialogResult.OK, so the
		/// dialog closes after this handler unless the catch resets the result.
		/// </summary>
		void BtnOKClick(object sender, EventArgs e)
		{
			string strPath = Assist.AssistFunc.GetAppRootPath() + @"\洞口参数.xml";

            try {
                System.Xml.XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(strPath);
                System.Xml.XmlNode h = xmlDoc.SelectSingleNode("洞口");
				
                // A missing attribute throws before Save is reached, so a failed edit leaves the
                // file on disk unchanged, although earlier elements were already modified in
                // memory.
                foreach(System.Xml.XmlNode g in h){
					if(g.Name == "类型"){
						continue;
					}
					if(g.Name == "矩形洞口"){
						g.Attributes["角度"].Value = this.tbxAngle.Text;
						g.Attributes["矩形洞口长"].Value = this.tbxDeepth.Text;
						g.Attributes["矩形洞口宽"].Value = this.tbxWidth.Text;
						g.Attributes["矩形洞口下"].Value = this.tbxBottom.Text;
						g.Attributes["矩形洞口上"].Value = this.tbxUp.Text;
						g.Attributes["矩形洞口左"].Value = this.tbxLeft.Text;
						g.Attributes["矩形洞口高"].Value = this.tbxShenHeight.Text;

						g.Attributes["圆形洞口高"].Value = this.tbxRoundHeight.Text;
						g.Attributes["圆形洞口直径"].Value = this.tbxDiameter1.Text;
						g.Attributes["方圆洞口高"].Value = this.tbxshenCirHeight.Text;
						g.Attributes["方圆洞口直径"].Value = this.tbxDiameter2.Text;

						g.Attributes["未知洞口长"].Value = this.tbxTestLen.Text;
						g.Attributes["未知洞口宽"].Value = this.tbxTestWidth.Text;
						g.Attributes["未知洞口高"].Value = this.tbxTestHeight.Text;
						g.Attributes["未知洞口旋"].Value = this.tbxTestRot.Text;
					}
					else if(g.Name == "矩形不等大异型洞口"){
						g.Attributes["角度"].Value = this.tbxV_Y.Text;
						g.Attributes["矩形洞口左"].Value = this.tbxSquareFormOffset.Text;
						g.Attributes["方圆洞口直径"].Value = this.tbxHorzcir.Text;
					}else if(g.Name == "方圆洞口深化"){
						g.Attributes["矩形洞口长"].Value = this.tbxVerCir.Text;
						g.Attributes["矩形洞口宽"].Value = this.tbxCirRightOffset.Text;
						g.Attributes["矩形洞口下"].Value = this.tbxVerBottom.Text;
						g.Attributes["矩形洞口上"].Value = this.tbxVerUp.Text;
						g.Attributes["矩形洞口高"].Value = this.tbxVerHeight.Text;
						g.Attributes["圆形洞口高"].Value = this.tbxVerRoundHeight.Text;
						g.Attributes["圆形洞口直径"].Value = this.tbxVerDiameter.Text;
						g.Attributes["方圆洞口高"].Value = this.tbxVerCirHeight.Text;
						g.Attributes["未知洞口长"].Value = this.tbxVerTestLen.Text;
						g.Attributes["未知洞口宽"].Value = this.tbxVerTestWidth.Text;
						g.Attributes["未知洞口高"].Value = this.tbxVerTestHeight.Text;
						g.Attributes["未知洞口旋"].Value = this.tbxVerTestRot.Text;
					}else if(g.Name == "其他"){
						// bool.ToString writes "True" or "False", the form the constructor reads
						// back with Convert.ToBoolean.
						g.Attributes["是否坡度调用"].Value = this.cbxInequalShape.Checked.ToString();
						// Defaults to 1 when no radio button is checked. For example, with none
						// selected, "1" is written, and the next load checks rbtnRectShape.
						int stype = 1;
						if(this.rbtnRectShape.Checked){
							stype = 1;
						}else if(this.rbtnCurrentShape.Checked){
							stype = 2;
						}else if(this.rbtnRoundShape.Checked){
							stype = 3;
						}
						g.Attributes["开口角度类型"].Value = stype.ToString();
					}
                }
				
				// Overwrites the file at the same path; a failure here, such as a read-only file,
				// is handled by the same catch.
				xmlDoc.Save(strPath);
			}
			catch (Exception ep) {
				System.Windows.Forms.MessageBox.Show(ep.Message);
				// Resetting to None cancels the close that btnOK's DialogResult.OK would cause, so
				// the user stays in the dialog after an error and can retry or cancel.
				this.DialogResult = System.Windows.Forms.DialogResult.None;
			}
		}
		#endregion
		#region 目前没有用途
		void TbxUpTextChanged(object sender, EventArgs e)
		{
			
		}
		#endregion
		#region 页面加载事件
		void OpeningSetLoad(object sender, EventArgs e)
		{
			
		}
		#endregion
		#region Dispose
		/// <summary>
				/// Clean up any resources being used.
				/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the component container only for an explicit Dispose and only if it was
			// created; the base form's Dispose always runs, which releases the child controls.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// 界面部分代码
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpeningSet));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tpVertical = new System.Windows.Forms.TabPage();
			this.groupBoxBlackSide7 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxVerTestWidth = new WelviVio.Controls.HYTextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.pictureBox9 = new System.Windows.Forms.PictureBox();
			this.tbxVerTestHeight = new WelviVio.Controls.HYTextBox();
			this.tbxVerTestLen = new WelviVio.Controls.HYTextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.tbxVerTestRot = new WelviVio.Controls.HYTextBox();
			this.label23 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.groupBoxBlackSide1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxVerRoundHeight = new WelviVio.Controls.HYTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.tbxVerDiameter = new WelviVio.Controls.HYTextBox();
			this.tbxVerHeight = new WelviVio.Controls.HYTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbxVerCirHeight = new WelviVio.Controls.HYTextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBoxBlackSide2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxVerUp = new WelviVio.Controls.HYTextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbxCirRightOffset = new WelviVio.Controls.HYTextBox();
			this.tbxVerBottom = new WelviVio.Controls.HYTextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tbxVerCir = new WelviVio.Controls.HYTextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.tpRound = new System.Windows.Forms.TabPage();
			this.groupBoxBlackSide8 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxHorzcir = new WelviVio.Controls.HYTextBox();
			this.label25 = new System.Windows.Forms.Label();
			this.pictureBox10 = new System.Windows.Forms.PictureBox();
			this.groupBoxBlackSide3 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxSquareFormOffset = new WelviVio.Controls.HYTextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.groupBoxBlackSide4 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxV_Y = new WelviVio.Controls.HYTextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.tpSquare = new System.Windows.Forms.TabPage();
			this.groupBoxBlackSide9 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxTestRot = new WelviVio.Controls.HYTextBox();
			this.label26 = new System.Windows.Forms.Label();
			this.tbxTestWidth = new WelviVio.Controls.HYTextBox();
			this.tbxTestHeight = new WelviVio.Controls.HYTextBox();
			this.label27 = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.tbxTestLen = new WelviVio.Controls.HYTextBox();
			this.label29 = new System.Windows.Forms.Label();
			this.tbxDiameter2 = new WelviVio.Controls.HYTextBox();
			this.label30 = new System.Windows.Forms.Label();
			this.pictureBox11 = new System.Windows.Forms.PictureBox();
			this.pictureBox12 = new System.Windows.Forms.PictureBox();
			this.groupBoxBlackSide5 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxshenCirHeight = new WelviVio.Controls.HYTextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbxRoundHeight = new WelviVio.Controls.HYTextBox();
			this.tbxDiameter1 = new WelviVio.Controls.HYTextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.tbxShenHeight = new WelviVio.Controls.HYTextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.tbxLeft = new WelviVio.Controls.HYTextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.groupBoxBlackSide6 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbxUp = new WelviVio.Controls.HYTextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.tbxWidth = new WelviVio.Controls.HYTextBox();
			this.tbxBottom = new WelviVio.Controls.HYTextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.tbxDeepth = new WelviVio.Controls.HYTextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.tbxAngle = new WelviVio.Controls.HYTextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.pictureBox7 = new System.Windows.Forms.PictureBox();
			this.pictureBox8 = new System.Windows.Forms.PictureBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cbxInequalShape = new System.Windows.Forms.CheckBox();
			this.rbtnCurrentShape = new System.Windows.Forms.RadioButton();
			this.rbtnRectShape = new System.Windows.Forms.RadioButton();
			this.rbtnRoundShape = new System.Windows.Forms.RadioButton();
			this.tpVertical.SuspendLayout();
			this.groupBoxBlackSide7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
			this.groupBoxBlackSide1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBoxBlackSide2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.tpRound.SuspendLayout();
			this.groupBoxBlackSide8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
			this.groupBoxBlackSide3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.groupBoxBlackSide4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			this.tpSquare.SuspendLayout();
			this.groupBoxBlackSide9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).BeginInit();
			this.groupBoxBlackSide5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
			this.groupBoxBlackSide6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(369, 651);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "确认";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.BtnOKClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(450, 651);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// tpVertical
			// 
			this.tpVertical.Controls.Add(this.groupBoxBlackSide7);
			this.tpVertical.Controls.Add(this.groupBoxBlackSide1);
			this.tpVertical.Controls.Add(this.groupBoxBlackSide2);
			this.tpVertical.Location = new System.Drawing.Point(4, 22);
			this.tpVertical.Name = "tpVertical";
			this.tpVertical.Padding = new System.Windows.Forms.Padding(3);
			this.tpVertical.Size = new System.Drawing.Size(514, 607);
			this.tpVertical.TabIndex = 3;
			this.tpVertical.Text = "方圆洞口深化";
			this.tpVertical.UseVisualStyleBackColor = true;
			// 
			// groupBoxBlackSide7
			// 
			this.groupBoxBlackSide7.Controls.Add(this.tbxVerTestWidth);
			this.groupBoxBlackSide7.Controls.Add(this.label21);
			this.groupBoxBlackSide7.Controls.Add(this.pictureBox9);
			this.groupBoxBlackSide7.Controls.Add(this.tbxVerTestHeight);
			this.groupBoxBlackSide7.Controls.Add(this.tbxVerTestLen);
			this.groupBoxBlackSide7.Controls.Add(this.label22);
			this.groupBoxBlackSide7.Controls.Add(this.tbxVerTestRot);
			this.groupBoxBlackSide7.Controls.Add(this.label23);
			this.groupBoxBlackSide7.Controls.Add(this.label24);
			this.groupBoxBlackSide7.Location = new System.Drawing.Point(8, 410);
			this.groupBoxBlackSide7.Name = "groupBoxBlackSide7";
			this.groupBoxBlackSide7.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide7.TabIndex = 3;
			this.groupBoxBlackSide7.TabStop = false;
			this.groupBoxBlackSide7.Text = "参数";
			// 
			// tbxVerTestWidth
			// 
			this.tbxVerTestWidth.Efficacious = -1;
			this.tbxVerTestWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerTestWidth.IsEmpty = false;
			this.tbxVerTestWidth.IsInputMinus = true;
			this.tbxVerTestWidth.IsInputPlus = false;
			this.tbxVerTestWidth.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerTestWidth.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerTestWidth.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerTestWidth.IsRecord = false;
			this.tbxVerTestWidth.IsRemoveZero = true;
			this.tbxVerTestWidth.Location = new System.Drawing.Point(193, 121);
			this.tbxVerTestWidth.Name = "tbxVerTestWidth";
			this.tbxVerTestWidth.Prefix = "";
			this.tbxVerTestWidth.Size = new System.Drawing.Size(51, 21);
			this.tbxVerTestWidth.TabIndex = 2;
			this.tbxVerTestWidth.Text = "0";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(168, 124);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(29, 12);
			this.label21.TabIndex = 1;
			this.label21.Text = "高度";
			// 
			// pictureBox9
			// 
			this.pictureBox9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox9.Image = Properties.Resources.GetBitmap1();
			this.pictureBox9.Location = new System.Drawing.Point(7, 20);
			this.pictureBox9.Name = "pictureBox9";
			this.pictureBox9.Size = new System.Drawing.Size(153, 153);
			this.pictureBox9.TabIndex = 0;
			this.pictureBox9.TabStop = false;
			// 
			// tbxVerTestHeight
			// 
			this.tbxVerTestHeight.Efficacious = -1;
			this.tbxVerTestHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerTestHeight.IsEmpty = false;
			this.tbxVerTestHeight.IsInputMinus = true;
			this.tbxVerTestHeight.IsInputPlus = false;
			this.tbxVerTestHeight.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerTestHeight.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerTestHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerTestHeight.IsRecord = false;
			this.tbxVerTestHeight.IsRemoveZero = true;
			this.tbxVerTestHeight.Location = new System.Drawing.Point(193, 40);
			this.tbxVerTestHeight.Name = "tbxVerTestHeight";
			this.tbxVerTestHeight.Prefix = "";
			this.tbxVerTestHeight.Size = new System.Drawing.Size(51, 21);
			this.tbxVerTestHeight.TabIndex = 2;
			this.tbxVerTestHeight.Text = "0";
			// 
			// tbxVerTestLen
			// 
			this.tbxVerTestLen.Efficacious = -1;
			this.tbxVerTestLen.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerTestLen.IsEmpty = false;
			this.tbxVerTestLen.IsInputMinus = true;
			this.tbxVerTestLen.IsInputPlus = false;
			this.tbxVerTestLen.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerTestLen.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerTestLen.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerTestLen.IsRecord = false;
			this.tbxVerTestLen.IsRemoveZero = true;
			this.tbxVerTestLen.Location = new System.Drawing.Point(193, 94);
			this.tbxVerTestLen.Name = "tbxVerTestLen";
			this.tbxVerTestLen.Prefix = "";
			this.tbxVerTestLen.Size = new System.Drawing.Size(51, 21);
			this.tbxVerTestLen.TabIndex = 2;
			this.tbxVerTestLen.Text = "0";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(168, 97);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(29, 12);
			this.label22.TabIndex = 1;
			this.label22.Text = "正负:";
			// 
			// tbxVerTestRot
			// 
			this.tbxVerTestRot.Efficacious = -1;
			this.tbxVerTestRot.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerTestRot.IsEmpty = false;
			this.tbxVerTestRot.IsInputMinus = true;
			this.tbxVerTestRot.IsInputPlus = false;
			this.tbxVerTestRot.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerTestRot.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerTestRot.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerTestRot.IsRecord = false;
			this.tbxVerTestRot.IsRemoveZero = true;
			this.tbxVerTestRot.Location = new System.Drawing.Point(193, 67);
			this.tbxVerTestRot.Name = "tbxVerTestRot";
			this.tbxVerTestRot.Prefix = "";
			this.tbxVerTestRot.Size = new System.Drawing.Size(51, 21);
			this.tbxVerTestRot.TabIndex = 2;
			this.tbxVerTestRot.Text = "300";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(168, 43);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(29, 12);
			this.label23.TabIndex = 1;
			this.label23.Text = "深度";
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(168, 70);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(29, 12);
			this.label24.TabIndex = 1;
			this.label24.Text = "角度:";
			// 
			// groupBoxBlackSide1
			// 
			this.groupBoxBlackSide1.Controls.Add(this.tbxVerRoundHeight);
			this.groupBoxBlackSide1.Controls.Add(this.label1);
			this.groupBoxBlackSide1.Controls.Add(this.pictureBox1);
			this.groupBoxBlackSide1.Controls.Add(this.tbxVerDiameter);
			this.groupBoxBlackSide1.Controls.Add(this.tbxVerHeight);
			this.groupBoxBlackSide1.Controls.Add(this.label2);
			this.groupBoxBlackSide1.Controls.Add(this.tbxVerCirHeight);
			this.groupBoxBlackSide1.Controls.Add(this.label3);
			this.groupBoxBlackSide1.Controls.Add(this.label4);
			this.groupBoxBlackSide1.Location = new System.Drawing.Point(9, 209);
			this.groupBoxBlackSide1.Name = "groupBoxBlackSide1";
			this.groupBoxBlackSide1.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide1.TabIndex = 1;
			this.groupBoxBlackSide1.TabStop = false;
			this.groupBoxBlackSide1.Text = "参数";
			// 
			// tbxVerRoundHeight
			// 
			this.tbxVerRoundHeight.Efficacious = -1;
			this.tbxVerRoundHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerRoundHeight.IsEmpty = false;
			this.tbxVerRoundHeight.IsInputMinus = true;
			this.tbxVerRoundHeight.IsInputPlus = false;
			this.tbxVerRoundHeight.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerRoundHeight.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerRoundHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerRoundHeight.IsRecord = false;
			this.tbxVerRoundHeight.IsRemoveZero = true;
			this.tbxVerRoundHeight.Location = new System.Drawing.Point(193, 121);
			this.tbxVerRoundHeight.Name = "tbxVerRoundHeight";
			this.tbxVerRoundHeight.Prefix = "";
			this.tbxVerRoundHeight.Size = new System.Drawing.Size(51, 21);
			this.tbxVerRoundHeight.TabIndex = 2;
			this.tbxVerRoundHeight.Text = "0";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(168, 124);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(29, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "高度";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Image = Properties.Resources.GetBitmap1();
			this.pictureBox1.Location = new System.Drawing.Point(7, 20);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(153, 153);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// tbxVerDiameter
			// 
			this.tbxVerDiameter.Efficacious = -1;
			this.tbxVerDiameter.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerDiameter.IsEmpty = false;
			this.tbxVerDiameter.IsInputMinus = true;
			this.tbxVerDiameter.IsInputPlus = false;
			this.tbxVerDiameter.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerDiameter.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerDiameter.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerDiameter.IsRecord = false;
			this.tbxVerDiameter.IsRemoveZero = true;
			this.tbxVerDiameter.Location = new System.Drawing.Point(193, 40);
			this.tbxVerDiameter.Name = "tbxVerDiameter";
			this.tbxVerDiameter.Prefix = "";
			this.tbxVerDiameter.Size = new System.Drawing.Size(51, 21);
			this.tbxVerDiameter.TabIndex = 2;
			this.tbxVerDiameter.Text = "0";
			// 
			// tbxVerHeight
			// 
			this.tbxVerHeight.Efficacious = -1;
			this.tbxVerHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerHeight.IsEmpty = false;
			this.tbxVerHeight.IsInputMinus = true;
			this.tbxVerHeight.IsInputPlus = false;
			this.tbxVerHeight.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerHeight.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerHeight.IsRecord = false;
			this.tbxVerHeight.IsRemoveZero = true;
			this.tbxVerHeight.Location = new System.Drawing.Point(193, 94);
			this.tbxVerHeight.Name = "tbxVerHeight";
			this.tbxVerHeight.Prefix = "";
			this.tbxVerHeight.Size = new System.Drawing.Size(51, 21);
			this.tbxVerHeight.TabIndex = 2;
			this.tbxVerHeight.Text = "0";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(168, 97);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 12);
			this.label2.TabIndex = 1;
			this.label2.Text = "正负:";
			// 
			// tbxVerCirHeight
			// 
			this.tbxVerCirHeight.Efficacious = -1;
			this.tbxVerCirHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerCirHeight.IsEmpty = false;
			this.tbxVerCirHeight.IsInputMinus = true;
			this.tbxVerCirHeight.IsInputPlus = false;
			this.tbxVerCirHeight.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerCirHeight.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerCirHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerCirHeight.IsRecord = false;
			this.tbxVerCirHeight.IsRemoveZero = true;
			this.tbxVerCirHeight.Location = new System.Drawing.Point(193, 67);
			this.tbxVerCirHeight.Name = "tbxVerCirHeight";
			this.tbxVerCirHeight.Prefix = "";
			this.tbxVerCirHeight.Size = new System.Drawing.Size(51, 21);
			this.tbxVerCirHeight.TabIndex = 2;
			this.tbxVerCirHeight.Text = "300";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(168, 43);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 12);
			this.label3.TabIndex = 1;
			this.label3.Text = "深度";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(168, 70);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(29, 12);
			this.label4.TabIndex = 1;
			this.label4.Text = "角度:";
			// 
			// groupBoxBlackSide2
			// 
			this.groupBoxBlackSide2.Controls.Add(this.tbxVerUp);
			this.groupBoxBlackSide2.Controls.Add(this.label5);
			this.groupBoxBlackSide2.Controls.Add(this.tbxCirRightOffset);
			this.groupBoxBlackSide2.Controls.Add(this.tbxVerBottom);
			this.groupBoxBlackSide2.Controls.Add(this.label6);
			this.groupBoxBlackSide2.Controls.Add(this.label7);
			this.groupBoxBlackSide2.Controls.Add(this.tbxVerCir);
			this.groupBoxBlackSide2.Controls.Add(this.label8);
			this.groupBoxBlackSide2.Controls.Add(this.pictureBox2);
			this.groupBoxBlackSide2.Location = new System.Drawing.Point(8, 12);
			this.groupBoxBlackSide2.Name = "groupBoxBlackSide2";
			this.groupBoxBlackSide2.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide2.TabIndex = 2;
			this.groupBoxBlackSide2.TabStop = false;
			this.groupBoxBlackSide2.Text = "参数";
			// 
			// tbxVerUp
			// 
			this.tbxVerUp.Efficacious = -1;
			this.tbxVerUp.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerUp.IsEmpty = false;
			this.tbxVerUp.IsInputMinus = true;
			this.tbxVerUp.IsInputPlus = false;
			this.tbxVerUp.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerUp.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerUp.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerUp.IsRecord = false;
			this.tbxVerUp.IsRemoveZero = true;
			this.tbxVerUp.Location = new System.Drawing.Point(193, 65);
			this.tbxVerUp.Name = "tbxVerUp";
			this.tbxVerUp.Prefix = "";
			this.tbxVerUp.Size = new System.Drawing.Size(51, 21);
			this.tbxVerUp.TabIndex = 2;
			this.tbxVerUp.Text = "300";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(168, 68);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(29, 12);
			this.label5.TabIndex = 1;
			this.label5.Text = "角度:";
			// 
			// tbxCirRightOffset
			// 
			this.tbxCirRightOffset.Efficacious = -1;
			this.tbxCirRightOffset.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxCirRightOffset.IsEmpty = false;
			this.tbxCirRightOffset.IsInputMinus = true;
			this.tbxCirRightOffset.IsInputPlus = false;
			this.tbxCirRightOffset.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxCirRightOffset.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxCirRightOffset.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxCirRightOffset.IsRecord = false;
			this.tbxCirRightOffset.IsRemoveZero = true;
			this.tbxCirRightOffset.Location = new System.Drawing.Point(193, 119);
			this.tbxCirRightOffset.Name = "tbxCirRightOffset";
			this.tbxCirRightOffset.Prefix = "";
			this.tbxCirRightOffset.Size = new System.Drawing.Size(51, 21);
			this.tbxCirRightOffset.TabIndex = 2;
			this.tbxCirRightOffset.Text = "0";
			// 
			// tbxVerBottom
			// 
			this.tbxVerBottom.Efficacious = -1;
			this.tbxVerBottom.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerBottom.IsEmpty = false;
			this.tbxVerBottom.IsInputMinus = true;
			this.tbxVerBottom.IsInputPlus = false;
			this.tbxVerBottom.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerBottom.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerBottom.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerBottom.IsRecord = false;
			this.tbxVerBottom.IsRemoveZero = true;
			this.tbxVerBottom.Location = new System.Drawing.Point(193, 38);
			this.tbxVerBottom.Name = "tbxVerBottom";
			this.tbxVerBottom.Prefix = "";
			this.tbxVerBottom.Size = new System.Drawing.Size(51, 21);
			this.tbxVerBottom.TabIndex = 2;
			this.tbxVerBottom.Text = "0";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(168, 122);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(29, 12);
			this.label6.TabIndex = 1;
			this.label6.Text = "高度";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(168, 41);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(29, 12);
			this.label7.TabIndex = 1;
			this.label7.Text = "深度";
			// 
			// tbxVerCir
			// 
			this.tbxVerCir.Efficacious = -1;
			this.tbxVerCir.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxVerCir.IsEmpty = false;
			this.tbxVerCir.IsInputMinus = true;
			this.tbxVerCir.IsInputPlus = false;
			this.tbxVerCir.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxVerCir.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxVerCir.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxVerCir.IsRecord = false;
			this.tbxVerCir.IsRemoveZero = true;
			this.tbxVerCir.Location = new System.Drawing.Point(193, 92);
			this.tbxVerCir.Name = "tbxVerCir";
			this.tbxVerCir.Prefix = "";
			this.tbxVerCir.Size = new System.Drawing.Size(51, 21);
			this.tbxVerCir.TabIndex = 2;
			this.tbxVerCir.Text = "0";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(168, 95);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(29, 12);
			this.label8.TabIndex = 1;
			this.label8.Text = "正负:";
			// 
			// pictureBox2
			// 
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox2.Image = Properties.Resources.GetBitmap1();
			this.pictureBox2.Location = new System.Drawing.Point(6, 20);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(153, 153);
			this.pictureBox2.TabIndex = 0;
			this.pictureBox2.TabStop = false;
			// 
			// tpRound
			// 
			this.tpRound.Controls.Add(this.groupBoxBlackSide8);
			this.tpRound.Controls.Add(this.groupBoxBlackSide3);
			this.tpRound.Controls.Add(this.groupBoxBlackSide4);
			this.tpRound.Location = new System.Drawing.Point(4, 22);
			this.tpRound.Name = "tpRound";
			this.tpRound.Padding = new System.Windows.Forms.Padding(3);
			this.tpRound.Size = new System.Drawing.Size(514, 607);
			this.tpRound.TabIndex = 2;
			this.tpRound.Text = "矩形不等大异型洞口";
			this.tpRound.UseVisualStyleBackColor = true;
			// 
			// groupBoxBlackSide8
			// 
			this.groupBoxBlackSide8.Controls.Add(this.tbxHorzcir);
			this.groupBoxBlackSide8.Controls.Add(this.label25);
			this.groupBoxBlackSide8.Controls.Add(this.pictureBox10);
			this.groupBoxBlackSide8.Location = new System.Drawing.Point(6, 409);
			this.groupBoxBlackSide8.Name = "groupBoxBlackSide8";
			this.groupBoxBlackSide8.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide8.TabIndex = 3;
			this.groupBoxBlackSide8.TabStop = false;
			this.groupBoxBlackSide8.Text = "参数";
			// 
			// tbxHorzcir
			// 
			this.tbxHorzcir.Efficacious = -1;
			this.tbxHorzcir.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxHorzcir.IsEmpty = false;
			this.tbxHorzcir.IsInputMinus = true;
			this.tbxHorzcir.IsInputPlus = false;
			this.tbxHorzcir.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxHorzcir.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxHorzcir.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxHorzcir.IsRecord = false;
			this.tbxHorzcir.IsRemoveZero = true;
			this.tbxHorzcir.Location = new System.Drawing.Point(212, 47);
			this.tbxHorzcir.Name = "tbxHorzcir";
			this.tbxHorzcir.Prefix = "";
			this.tbxHorzcir.Size = new System.Drawing.Size(44, 21);
			this.tbxHorzcir.TabIndex = 2;
			this.tbxHorzcir.Text = "25";
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Location = new System.Drawing.Point(171, 50);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(41, 12);
			this.label25.TabIndex = 1;
			this.label25.Text = "椭圆宽:";
			// 
			// pictureBox10
			// 
			this.pictureBox10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox10.Image = Properties.Resources.GetBitmap2();
			this.pictureBox10.Location = new System.Drawing.Point(6, 20);
			this.pictureBox10.Name = "pictureBox10";
			this.pictureBox10.Size = new System.Drawing.Size(153, 153);
			this.pictureBox10.TabIndex = 0;
			this.pictureBox10.TabStop = false;
			// 
			// groupBoxBlackSide3
			// 
			this.groupBoxBlackSide3.Controls.Add(this.tbxSquareFormOffset);
			this.groupBoxBlackSide3.Controls.Add(this.label9);
			this.groupBoxBlackSide3.Controls.Add(this.pictureBox3);
			this.groupBoxBlackSide3.Location = new System.Drawing.Point(6, 212);
			this.groupBoxBlackSide3.Name = "groupBoxBlackSide3";
			this.groupBoxBlackSide3.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide3.TabIndex = 1;
			this.groupBoxBlackSide3.TabStop = false;
			this.groupBoxBlackSide3.Text = "参数";
			// 
			// tbxSquareFormOffset
			// 
			this.tbxSquareFormOffset.Efficacious = -1;
			this.tbxSquareFormOffset.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxSquareFormOffset.IsEmpty = false;
			this.tbxSquareFormOffset.IsInputMinus = true;
			this.tbxSquareFormOffset.IsInputPlus = false;
			this.tbxSquareFormOffset.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxSquareFormOffset.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxSquareFormOffset.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxSquareFormOffset.IsRecord = false;
			this.tbxSquareFormOffset.IsRemoveZero = true;
			this.tbxSquareFormOffset.Location = new System.Drawing.Point(212, 47);
			this.tbxSquareFormOffset.Name = "tbxSquareFormOffset";
			this.tbxSquareFormOffset.Prefix = "";
			this.tbxSquareFormOffset.Size = new System.Drawing.Size(44, 21);
			this.tbxSquareFormOffset.TabIndex = 2;
			this.tbxSquareFormOffset.Text = "25";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(171, 50);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(41, 12);
			this.label9.TabIndex = 1;
			this.label9.Text = "椭圆宽:";
			// 
			// pictureBox3
			// 
			this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox3.Image = Properties.Resources.GetBitmap2();
			this.pictureBox3.Location = new System.Drawing.Point(6, 20);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(153, 153);
			this.pictureBox3.TabIndex = 0;
			this.pictureBox3.TabStop = false;
			// 
			// groupBoxBlackSide4
			// 
			this.groupBoxBlackSide4.Controls.Add(this.tbxV_Y);
			this.groupBoxBlackSide4.Controls.Add(this.label10);
			this.groupBoxBlackSide4.Controls.Add(this.pictureBox4);
			this.groupBoxBlackSide4.Location = new System.Drawing.Point(6, 15);
			this.groupBoxBlackSide4.Name = "groupBoxBlackSide4";
			this.groupBoxBlackSide4.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide4.TabIndex = 1;
			this.groupBoxBlackSide4.TabStop = false;
			this.groupBoxBlackSide4.Text = "参数";
			// 
			// tbxV_Y
			// 
			this.tbxV_Y.Efficacious = -1;
			this.tbxV_Y.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxV_Y.IsEmpty = false;
			this.tbxV_Y.IsInputMinus = true;
			this.tbxV_Y.IsInputPlus = false;
			this.tbxV_Y.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxV_Y.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxV_Y.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxV_Y.IsRecord = false;
			this.tbxV_Y.IsRemoveZero = true;
			this.tbxV_Y.Location = new System.Drawing.Point(212, 41);
			this.tbxV_Y.Name = "tbxV_Y";
			this.tbxV_Y.Prefix = "";
			this.tbxV_Y.Size = new System.Drawing.Size(44, 21);
			this.tbxV_Y.TabIndex = 2;
			this.tbxV_Y.Text = "25";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(171, 44);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(41, 12);
			this.label10.TabIndex = 1;
			this.label10.Text = "椭圆宽:";
			// 
			// pictureBox4
			// 
			this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox4.Image = Properties.Resources.GetBitmap2();
			this.pictureBox4.Location = new System.Drawing.Point(6, 20);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(153, 153);
			this.pictureBox4.TabIndex = 0;
			this.pictureBox4.TabStop = false;
			// 
			// tpSquare
			// 
			this.tpSquare.Controls.Add(this.groupBoxBlackSide9);
			this.tpSquare.Controls.Add(this.groupBoxBlackSide5);
			this.tpSquare.Controls.Add(this.groupBoxBlackSide6);
			this.tpSquare.Location = new System.Drawing.Point(4, 22);
			this.tpSquare.Name = "tpSquare";
			this.tpSquare.Padding = new System.Windows.Forms.Padding(3);
			this.tpSquare.Size = new System.Drawing.Size(514, 607);
			this.tpSquare.TabIndex = 1;
			this.tpSquare.Text = "矩形洞口";
			this.tpSquare.UseVisualStyleBackColor = true;
			// 
			// groupBoxBlackSide9
			// 
			this.groupBoxBlackSide9.Controls.Add(this.tbxTestRot);
			this.groupBoxBlackSide9.Controls.Add(this.label26);
			this.groupBoxBlackSide9.Controls.Add(this.tbxTestWidth);
			this.groupBoxBlackSide9.Controls.Add(this.tbxTestHeight);
			this.groupBoxBlackSide9.Controls.Add(this.label27);
			this.groupBoxBlackSide9.Controls.Add(this.label28);
			this.groupBoxBlackSide9.Controls.Add(this.tbxTestLen);
			this.groupBoxBlackSide9.Controls.Add(this.label29);
			this.groupBoxBlackSide9.Controls.Add(this.tbxDiameter2);
			this.groupBoxBlackSide9.Controls.Add(this.label30);
			this.groupBoxBlackSide9.Controls.Add(this.pictureBox11);
			this.groupBoxBlackSide9.Controls.Add(this.pictureBox12);
			this.groupBoxBlackSide9.Location = new System.Drawing.Point(6, 407);
			this.groupBoxBlackSide9.Name = "groupBoxBlackSide9";
			this.groupBoxBlackSide9.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide9.TabIndex = 3;
			this.groupBoxBlackSide9.TabStop = false;
			this.groupBoxBlackSide9.Text = "参数";
			// 
			// tbxTestRot
			// 
			this.tbxTestRot.Efficacious = -1;
			this.tbxTestRot.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxTestRot.IsEmpty = false;
			this.tbxTestRot.IsInputMinus = true;
			this.tbxTestRot.IsInputPlus = false;
			this.tbxTestRot.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxTestRot.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxTestRot.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxTestRot.IsRecord = false;
			this.tbxTestRot.IsRemoveZero = true;
			this.tbxTestRot.Location = new System.Drawing.Point(438, 67);
			this.tbxTestRot.Name = "tbxTestRot";
			this.tbxTestRot.Prefix = "";
			this.tbxTestRot.Size = new System.Drawing.Size(51, 21);
			this.tbxTestRot.TabIndex = 2;
			this.tbxTestRot.Text = "300";
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Location = new System.Drawing.Point(413, 70);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(23, 12);
			this.label26.TabIndex = 1;
			this.label26.Text = "长:";
			this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxTestWidth
			// 
			this.tbxTestWidth.Efficacious = -1;
			this.tbxTestWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxTestWidth.IsEmpty = false;
			this.tbxTestWidth.IsInputMinus = true;
			this.tbxTestWidth.IsInputPlus = false;
			this.tbxTestWidth.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxTestWidth.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxTestWidth.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxTestWidth.IsRecord = false;
			this.tbxTestWidth.IsRemoveZero = true;
			this.tbxTestWidth.Location = new System.Drawing.Point(438, 121);
			this.tbxTestWidth.Name = "tbxTestWidth";
			this.tbxTestWidth.Prefix = "";
			this.tbxTestWidth.Size = new System.Drawing.Size(51, 21);
			this.tbxTestWidth.TabIndex = 2;
			this.tbxTestWidth.Text = "0";
			// 
			// tbxTestHeight
			// 
			this.tbxTestHeight.Efficacious = -1;
			this.tbxTestHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxTestHeight.IsEmpty = false;
			this.tbxTestHeight.IsInputMinus = true;
			this.tbxTestHeight.IsInputPlus = false;
			this.tbxTestHeight.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxTestHeight.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxTestHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxTestHeight.IsRecord = false;
			this.tbxTestHeight.IsRemoveZero = true;
			this.tbxTestHeight.Location = new System.Drawing.Point(438, 40);
			this.tbxTestHeight.Name = "tbxTestHeight";
			this.tbxTestHeight.Prefix = "";
			this.tbxTestHeight.Size = new System.Drawing.Size(51, 21);
			this.tbxTestHeight.TabIndex = 2;
			this.tbxTestHeight.Text = "0";
			// 
			// label27
			// 
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point(413, 124);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(23, 12);
			this.label27.TabIndex = 1;
			this.label27.Text = "下:";
			this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label28
			// 
			this.label28.AutoSize = true;
			this.label28.Location = new System.Drawing.Point(413, 43);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(23, 12);
			this.label28.TabIndex = 1;
			this.label28.Text = "宽:";
			this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxTestLen
			// 
			this.tbxTestLen.Efficacious = -1;
			this.tbxTestLen.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxTestLen.IsEmpty = false;
			this.tbxTestLen.IsInputMinus = true;
			this.tbxTestLen.IsInputPlus = false;
			this.tbxTestLen.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxTestLen.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxTestLen.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxTestLen.IsRecord = false;
			this.tbxTestLen.IsRemoveZero = true;
			this.tbxTestLen.Location = new System.Drawing.Point(438, 94);
			this.tbxTestLen.Name = "tbxTestLen";
			this.tbxTestLen.Prefix = "";
			this.tbxTestLen.Size = new System.Drawing.Size(51, 21);
			this.tbxTestLen.TabIndex = 2;
			this.tbxTestLen.Text = "0";
			// 
			// label29
			// 
			this.label29.AutoSize = true;
			this.label29.Location = new System.Drawing.Point(413, 97);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(23, 12);
			this.label29.TabIndex = 1;
			this.label29.Text = "上:";
			this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxDiameter2
			// 
			this.tbxDiameter2.Efficacious = -1;
			this.tbxDiameter2.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxDiameter2.IsEmpty = false;
			this.tbxDiameter2.IsInputMinus = true;
			this.tbxDiameter2.IsInputPlus = false;
			this.tbxDiameter2.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxDiameter2.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxDiameter2.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxDiameter2.IsRecord = false;
			this.tbxDiameter2.IsRemoveZero = true;
			this.tbxDiameter2.Location = new System.Drawing.Point(204, 40);
			this.tbxDiameter2.Name = "tbxDiameter2";
			this.tbxDiameter2.Prefix = "";
			this.tbxDiameter2.Size = new System.Drawing.Size(44, 21);
			this.tbxDiameter2.TabIndex = 2;
			this.tbxDiameter2.Text = "25";
			// 
			// label30
			// 
			this.label30.AutoSize = true;
			this.label30.Location = new System.Drawing.Point(168, 43);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(35, 12);
			this.label30.TabIndex = 1;
			this.label30.Text = "左移:";
			this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pictureBox11
			// 
			this.pictureBox11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox11.Image = Properties.Resources.GetBitmap1();
			this.pictureBox11.Location = new System.Drawing.Point(254, 20);
			this.pictureBox11.Name = "pictureBox11";
			this.pictureBox11.Size = new System.Drawing.Size(153, 153);
			this.pictureBox11.TabIndex = 0;
			this.pictureBox11.TabStop = false;
			// 
			// pictureBox12
			// 
			this.pictureBox12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox12.Image = Properties.Resources.GetBitmap2();
			this.pictureBox12.Location = new System.Drawing.Point(6, 20);
			this.pictureBox12.Name = "pictureBox12";
			this.pictureBox12.Size = new System.Drawing.Size(153, 153);
			this.pictureBox12.TabIndex = 0;
			this.pictureBox12.TabStop = false;
			// 
			// groupBoxBlackSide5
			// 
			this.groupBoxBlackSide5.Controls.Add(this.tbxshenCirHeight);
			this.groupBoxBlackSide5.Controls.Add(this.label11);
			this.groupBoxBlackSide5.Controls.Add(this.tbxRoundHeight);
			this.groupBoxBlackSide5.Controls.Add(this.tbxDiameter1);
			this.groupBoxBlackSide5.Controls.Add(this.label12);
			this.groupBoxBlackSide5.Controls.Add(this.label13);
			this.groupBoxBlackSide5.Controls.Add(this.tbxShenHeight);
			this.groupBoxBlackSide5.Controls.Add(this.label14);
			this.groupBoxBlackSide5.Controls.Add(this.tbxLeft);
			this.groupBoxBlackSide5.Controls.Add(this.label15);
			this.groupBoxBlackSide5.Controls.Add(this.pictureBox5);
			this.groupBoxBlackSide5.Controls.Add(this.pictureBox6);
			this.groupBoxBlackSide5.Location = new System.Drawing.Point(6, 210);
			this.groupBoxBlackSide5.Name = "groupBoxBlackSide5";
			this.groupBoxBlackSide5.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide5.TabIndex = 0;
			this.groupBoxBlackSide5.TabStop = false;
			this.groupBoxBlackSide5.Text = "参数";
			// 
			// tbxshenCirHeight
			// 
			this.tbxshenCirHeight.Efficacious = -1;
			this.tbxshenCirHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxshenCirHeight.IsEmpty = false;
			this.tbxshenCirHeight.IsInputMinus = true;
			this.tbxshenCirHeight.IsInputPlus = false;
			this.tbxshenCirHeight.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxshenCirHeight.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxshenCirHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxshenCirHeight.IsRecord = false;
			this.tbxshenCirHeight.IsRemoveZero = true;
			this.tbxshenCirHeight.Location = new System.Drawing.Point(438, 67);
			this.tbxshenCirHeight.Name = "tbxshenCirHeight";
			this.tbxshenCirHeight.Prefix = "";
			this.tbxshenCirHeight.Size = new System.Drawing.Size(51, 21);
			this.tbxshenCirHeight.TabIndex = 2;
			this.tbxshenCirHeight.Text = "300";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(413, 70);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(23, 12);
			this.label11.TabIndex = 1;
			this.label11.Text = "长:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxRoundHeight
			// 
			this.tbxRoundHeight.Efficacious = -1;
			this.tbxRoundHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxRoundHeight.IsEmpty = false;
			this.tbxRoundHeight.IsInputMinus = true;
			this.tbxRoundHeight.IsInputPlus = false;
			this.tbxRoundHeight.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxRoundHeight.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxRoundHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxRoundHeight.IsRecord = false;
			this.tbxRoundHeight.IsRemoveZero = true;
			this.tbxRoundHeight.Location = new System.Drawing.Point(438, 121);
			this.tbxRoundHeight.Name = "tbxRoundHeight";
			this.tbxRoundHeight.Prefix = "";
			this.tbxRoundHeight.Size = new System.Drawing.Size(51, 21);
			this.tbxRoundHeight.TabIndex = 2;
			this.tbxRoundHeight.Text = "0";
			// 
			// tbxDiameter1
			// 
			this.tbxDiameter1.Efficacious = -1;
			this.tbxDiameter1.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxDiameter1.IsEmpty = false;
			this.tbxDiameter1.IsInputMinus = true;
			this.tbxDiameter1.IsInputPlus = false;
			this.tbxDiameter1.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxDiameter1.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxDiameter1.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxDiameter1.IsRecord = false;
			this.tbxDiameter1.IsRemoveZero = true;
			this.tbxDiameter1.Location = new System.Drawing.Point(438, 40);
			this.tbxDiameter1.Name = "tbxDiameter1";
			this.tbxDiameter1.Prefix = "";
			this.tbxDiameter1.Size = new System.Drawing.Size(51, 21);
			this.tbxDiameter1.TabIndex = 2;
			this.tbxDiameter1.Text = "0";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(413, 124);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(23, 12);
			this.label12.TabIndex = 1;
			this.label12.Text = "下:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(413, 43);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(23, 12);
			this.label13.TabIndex = 1;
			this.label13.Text = "宽:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxShenHeight
			// 
			this.tbxShenHeight.Efficacious = -1;
			this.tbxShenHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxShenHeight.IsEmpty = false;
			this.tbxShenHeight.IsInputMinus = true;
			this.tbxShenHeight.IsInputPlus = false;
			this.tbxShenHeight.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxShenHeight.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxShenHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxShenHeight.IsRecord = false;
			this.tbxShenHeight.IsRemoveZero = true;
			this.tbxShenHeight.Location = new System.Drawing.Point(438, 94);
			this.tbxShenHeight.Name = "tbxShenHeight";
			this.tbxShenHeight.Prefix = "";
			this.tbxShenHeight.Size = new System.Drawing.Size(51, 21);
			this.tbxShenHeight.TabIndex = 2;
			this.tbxShenHeight.Text = "0";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(413, 97);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(23, 12);
			this.label14.TabIndex = 1;
			this.label14.Text = "上:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxLeft
			// 
			this.tbxLeft.Efficacious = -1;
			this.tbxLeft.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxLeft.IsEmpty = false;
			this.tbxLeft.IsInputMinus = true;
			this.tbxLeft.IsInputPlus = false;
			this.tbxLeft.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxLeft.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxLeft.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxLeft.IsRecord = false;
			this.tbxLeft.IsRemoveZero = true;
			this.tbxLeft.Location = new System.Drawing.Point(204, 40);
			this.tbxLeft.Name = "tbxLeft";
			this.tbxLeft.Prefix = "";
			this.tbxLeft.Size = new System.Drawing.Size(44, 21);
			this.tbxLeft.TabIndex = 2;
			this.tbxLeft.Text = "25";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(168, 43);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(35, 12);
			this.label15.TabIndex = 1;
			this.label15.Text = "左移:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pictureBox5
			// 
			this.pictureBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox5.Image = Properties.Resources.GetBitmap1();
			this.pictureBox5.Location = new System.Drawing.Point(254, 20);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(153, 153);
			this.pictureBox5.TabIndex = 0;
			this.pictureBox5.TabStop = false;
			// 
			// pictureBox6
			// 
			this.pictureBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox6.Image = Properties.Resources.GetBitmap2();
			this.pictureBox6.Location = new System.Drawing.Point(6, 20);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new System.Drawing.Size(153, 153);
			this.pictureBox6.TabIndex = 0;
			this.pictureBox6.TabStop = false;
			// 
			// groupBoxBlackSide6
			// 
			this.groupBoxBlackSide6.Controls.Add(this.tbxUp);
			this.groupBoxBlackSide6.Controls.Add(this.label16);
			this.groupBoxBlackSide6.Controls.Add(this.tbxWidth);
			this.groupBoxBlackSide6.Controls.Add(this.tbxBottom);
			this.groupBoxBlackSide6.Controls.Add(this.label17);
			this.groupBoxBlackSide6.Controls.Add(this.label18);
			this.groupBoxBlackSide6.Controls.Add(this.tbxDeepth);
			this.groupBoxBlackSide6.Controls.Add(this.label19);
			this.groupBoxBlackSide6.Controls.Add(this.tbxAngle);
			this.groupBoxBlackSide6.Controls.Add(this.label20);
			this.groupBoxBlackSide6.Controls.Add(this.pictureBox7);
			this.groupBoxBlackSide6.Controls.Add(this.pictureBox8);
			this.groupBoxBlackSide6.Location = new System.Drawing.Point(6, 13);
			this.groupBoxBlackSide6.Name = "groupBoxBlackSide6";
			this.groupBoxBlackSide6.Size = new System.Drawing.Size(499, 191);
			this.groupBoxBlackSide6.TabIndex = 0;
			this.groupBoxBlackSide6.TabStop = false;
			this.groupBoxBlackSide6.Text = "参数";
			// 
			// tbxUp
			// 
			this.tbxUp.Efficacious = -1;
			this.tbxUp.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxUp.IsEmpty = false;
			this.tbxUp.IsInputMinus = true;
			this.tbxUp.IsInputPlus = false;
			this.tbxUp.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxUp.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxUp.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxUp.IsRecord = false;
			this.tbxUp.IsRemoveZero = true;
			this.tbxUp.Location = new System.Drawing.Point(438, 63);
			this.tbxUp.Name = "tbxUp";
			this.tbxUp.Prefix = "";
			this.tbxUp.Size = new System.Drawing.Size(51, 21);
			this.tbxUp.TabIndex = 2;
			this.tbxUp.Text = "300";
			this.tbxUp.TextChanged += new System.EventHandler(this.TbxUpTextChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(413, 66);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(23, 12);
			this.label16.TabIndex = 1;
			this.label16.Text = "长:";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxWidth
			// 
			this.tbxWidth.Efficacious = -1;
			this.tbxWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxWidth.IsEmpty = false;
			this.tbxWidth.IsInputMinus = true;
			this.tbxWidth.IsInputPlus = false;
			this.tbxWidth.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxWidth.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxWidth.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxWidth.IsRecord = false;
			this.tbxWidth.IsRemoveZero = true;
			this.tbxWidth.Location = new System.Drawing.Point(438, 124);
			this.tbxWidth.Name = "tbxWidth";
			this.tbxWidth.Prefix = "";
			this.tbxWidth.Size = new System.Drawing.Size(51, 21);
			this.tbxWidth.TabIndex = 2;
			this.tbxWidth.Text = "0";
			// 
			// tbxBottom
			// 
			this.tbxBottom.Efficacious = -1;
			this.tbxBottom.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxBottom.IsEmpty = false;
			this.tbxBottom.IsInputMinus = true;
			this.tbxBottom.IsInputPlus = false;
			this.tbxBottom.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxBottom.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxBottom.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxBottom.IsRecord = false;
			this.tbxBottom.IsRemoveZero = true;
			this.tbxBottom.Location = new System.Drawing.Point(438, 36);
			this.tbxBottom.Name = "tbxBottom";
			this.tbxBottom.Prefix = "";
			this.tbxBottom.Size = new System.Drawing.Size(51, 21);
			this.tbxBottom.TabIndex = 2;
			this.tbxBottom.Text = "0";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(413, 127);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(23, 12);
			this.label17.TabIndex = 1;
			this.label17.Text = "下:";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(413, 39);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(23, 12);
			this.label18.TabIndex = 1;
			this.label18.Text = "宽:";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxDeepth
			// 
			this.tbxDeepth.Efficacious = -1;
			this.tbxDeepth.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxDeepth.IsEmpty = false;
			this.tbxDeepth.IsInputMinus = true;
			this.tbxDeepth.IsInputPlus = false;
			this.tbxDeepth.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxDeepth.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxDeepth.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxDeepth.IsRecord = false;
			this.tbxDeepth.IsRemoveZero = true;
			this.tbxDeepth.Location = new System.Drawing.Point(438, 93);
			this.tbxDeepth.Name = "tbxDeepth";
			this.tbxDeepth.Prefix = "";
			this.tbxDeepth.Size = new System.Drawing.Size(51, 21);
			this.tbxDeepth.TabIndex = 2;
			this.tbxDeepth.Text = "0";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(413, 96);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(23, 12);
			this.label19.TabIndex = 1;
			this.label19.Text = "上:";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxAngle
			// 
			this.tbxAngle.Efficacious = -1;
			this.tbxAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbxAngle.IsEmpty = false;
			this.tbxAngle.IsInputMinus = true;
			this.tbxAngle.IsInputPlus = false;
			this.tbxAngle.IsInt = WelviVio.Controls.NumberType.doubles;
			this.tbxAngle.IsNumber = WelviVio.Controls.InputSelection.character;
			this.tbxAngle.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbxAngle.IsRecord = false;
			this.tbxAngle.IsRemoveZero = true;
			this.tbxAngle.Location = new System.Drawing.Point(204, 36);
			this.tbxAngle.Name = "tbxAngle";
			this.tbxAngle.Prefix = "";
			this.tbxAngle.Size = new System.Drawing.Size(44, 21);
			this.tbxAngle.TabIndex = 2;
			this.tbxAngle.Text = "25";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(168, 39);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(35, 12);
			this.label20.TabIndex = 1;
			this.label20.Text = "左移:";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pictureBox7
			// 
			this.pictureBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox7.Image = Properties.Resources.GetBitmap1();
			this.pictureBox7.Location = new System.Drawing.Point(254, 20);
			this.pictureBox7.Name = "pictureBox7";
			this.pictureBox7.Size = new System.Drawing.Size(153, 153);
			this.pictureBox7.TabIndex = 0;
			this.pictureBox7.TabStop = false;
			// 
			// pictureBox8
			// 
			this.pictureBox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox8.Image = Properties.Resources.GetBitmap2();
			this.pictureBox8.InitialImage = null;
			this.pictureBox8.Location = new System.Drawing.Point(6, 20);
			this.pictureBox8.Name = "pictureBox8";
			this.pictureBox8.Size = new System.Drawing.Size(153, 153);
			this.pictureBox8.TabIndex = 0;
			this.pictureBox8.TabStop = false;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpSquare);
			this.tabControl1.Controls.Add(this.tpRound);
			this.tabControl1.Controls.Add(this.tpVertical);
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Location = new System.Drawing.Point(3, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(522, 633);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.cbxInequalShape);
			this.tabPage1.Controls.Add(this.rbtnCurrentShape);
			this.tabPage1.Controls.Add(this.rbtnRectShape);
			this.tabPage1.Controls.Add(this.rbtnRoundShape);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(514, 607);
			this.tabPage1.TabIndex = 4;
			this.tabPage1.Text = "其他";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// cbxInequalShape
			// 
			this.cbxInequalShape.AutoSize = true;
			this.cbxInequalShape.Location = new System.Drawing.Point(17, 26);
			this.cbxInequalShape.Name = "cbxInequalShape";
			this.cbxInequalShape.Size = new System.Drawing.Size(96, 16);
			this.cbxInequalShape.TabIndex = 3;
			this.cbxInequalShape.Text = "坡度开口标识";
			this.cbxInequalShape.UseVisualStyleBackColor = true;
			// 
			// rbtnCurrentShape
			// 
			this.rbtnCurrentShape.AutoSize = true;
			this.rbtnCurrentShape.Location = new System.Drawing.Point(17, 89);
			this.rbtnCurrentShape.Name = "rbtnCurrentShape";
			this.rbtnCurrentShape.Size = new System.Drawing.Size(89, 16);
			this.rbtnCurrentShape.TabIndex = 2;
			this.rbtnCurrentShape.TabStop = true;
			this.rbtnCurrentShape.Text = "按现有角度";
			this.rbtnCurrentShape.UseVisualStyleBackColor = true;
			// 
			// rbtnRectShape
			// 
			this.rbtnRectShape.AutoSize = true;
			this.rbtnRectShape.Location = new System.Drawing.Point(17, 56);
			this.rbtnRectShape.Name = "rbtnRectShape";
			this.rbtnRectShape.Size = new System.Drawing.Size(71, 16);
			this.rbtnRectShape.TabIndex = 1;
			this.rbtnRectShape.TabStop = true;
			this.rbtnRectShape.Text = "矩形开口";
			this.rbtnRectShape.UseVisualStyleBackColor = true;
			// 
			// rbtnRoundShape
			// 
			this.rbtnRoundShape.AutoSize = true;
			this.rbtnRoundShape.Location = new System.Drawing.Point(17, 122);
			this.rbtnRoundShape.Name = "rbtnRoundShape";
			this.rbtnRoundShape.Size = new System.Drawing.Size(89, 16);
			this.rbtnRoundShape.TabIndex = 0;
			this.rbtnRoundShape.TabStop = true;
			this.rbtnRoundShape.Text = "等效圆开口";
			this.rbtnRoundShape.UseVisualStyleBackColor = true;
			// 
			// OpeningSet
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(530, 679);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpeningSet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "洞口";
			this.Load += new System.EventHandler(this.OpeningSetLoad);
			this.tpVertical.ResumeLayout(false);
			this.groupBoxBlackSide7.ResumeLayout(false);
			this.groupBoxBlackSide7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
			this.groupBoxBlackSide1.ResumeLayout(false);
			this.groupBoxBlackSide1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBoxBlackSide2.ResumeLayout(false);
			this.groupBoxBlackSide2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.tpRound.ResumeLayout(false);
			this.groupBoxBlackSide8.ResumeLayout(false);
			this.groupBoxBlackSide8.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
			this.groupBoxBlackSide3.ResumeLayout(false);
			this.groupBoxBlackSide3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.groupBoxBlackSide4.ResumeLayout(false);
			this.groupBoxBlackSide4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			this.tpSquare.ResumeLayout(false);
			this.groupBoxBlackSide9.ResumeLayout(false);
			this.groupBoxBlackSide9.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).EndInit();
			this.groupBoxBlackSide5.ResumeLayout(false);
			this.groupBoxBlackSide5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
			this.groupBoxBlackSide6.ResumeLayout(false);
			this.groupBoxBlackSide6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
