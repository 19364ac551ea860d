/*
 * Shows a small dialog for entering a clearance distance in millimetres. It remembers the dialog's
 * position and last value between uses in a temp file. On Load, _mkLoad reads that file or falls
 * back to a centred window with the value 100. On any close, _check validates the text and cancels
 * the close on failure, while a valid entry makes _save rewrite the file. Offset then converts the
 * accepted text to feet.
 */
using System; 
using System.Windows.Forms ;
using System.Drawing;

using System.IO;

namespace TopologySearch
{
	public class OffsetTestForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the last text that double.Parse accepted, or the loaded or default value; Offset
		/// converts this string, so read it once the form has loaded or closed.
		/// </summary>
		private string m_strOffset ; // フォームが開いたときに表示するクリア距離
		
		/// <summary>
		/// ユーザーが入力したクリア距離
		/// </summary>
		public double Offset {get { return LoopSearch.Common.MMToFeet(Convert.ToDouble(m_strOffset)) ; }}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox t_strOffset;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;

		public OffsetTestForm()
		{
			InitializeComponent();
            m_strOffset = "";
		}
	
		// フォームが開くときのイベント
		void OnLoad(object sender, System.EventArgs e) { _mkLoad(); }

		// フォームが閉じられようとしているときのイベント
		void _OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
            //入力値格納出来ない場合
            if (_check() != true )
			{
				// FormClosing fires for the cancel button and the close box too, so an invalid
				// entry keeps the dialog open whichever way the user leaves.
				e.Cancel = true ;
				MessageBox.Show("入力値エラー") ;
				return ;
			}
			
            _save() ;
				 
		}

		#region  ファイル保存などのユーザ操作からは操作できないメソッド

        //フォーム情報をセット
		private void _mkLoad()
		{
			// The file holds three lines, the X position, the Y position and then the clearance
			// text, and _save writes the same layout.
			string strFileName = System.IO.Path.GetTempPath() + "\\offset_test.tmp";

			if ( File.Exists(strFileName) == false )
			{
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen ;
				m_strOffset = "100" ;
				t_strOffset.Text = m_strOffset ;
				return;
			}

            //１行目から場所X軸、場所Y軸 , ３行目にクリアランス値
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual ;
			FileStream fStream = new FileStream(strFileName , FileMode.Open);
			StreamReader sReader = new StreamReader(fStream);
			sReader.BaseStream.Seek(0, SeekOrigin.Begin);
			int wX = System.Convert.ToInt32(sReader.ReadLine());
			int wY = System.Convert.ToInt32(sReader.ReadLine());
			// Manual start position is set before this, so the saved location is used instead of
			// centring.
			this.Location = new System.Drawing.Point(wX , wY) ;
			m_strOffset = sReader.ReadLine() ;
			t_strOffset.Text = m_strOffset ;
			sReader.Close();
			fStream.Close();
		}
 
        //フォーム情報を保存
		private void _save()
		{
			string strFileName = System.IO.Path.GetTempPath() + "\\offset_test.tmp";
			FileStream fStream = new FileStream(strFileName, FileMode.Create);
			StreamWriter sWriter = new StreamWriter(fStream);
			sWriter.WriteLine(this.Location.X.ToString());
			sWriter.WriteLine(this.Location.Y.ToString());
			sWriter.WriteLine(m_strOffset);
			sWriter.Flush();
			sWriter.Close();
			fStream.Close();
		}

		// OKボタンを押した時に使用 入力チェック
		private bool _check()
		{
			// 数値以外入力されていないかチェック
			try
			{
			double.Parse(t_strOffset.Text) ;
			// Only text that parses is copied into m_strOffset, so a rejected entry is replaced in
			// the box by the previous good value.
			m_strOffset = t_strOffset.Text;
			}
			catch(Exception)
			{
                //数値以外の場合元に戻す
                t_strOffset.Text = m_strOffset ;
				return false;
			}			
			return true; // 戻り値trueの時にOnFormClosingでsave
		}
		#endregion

        #region デザイナーで生成されたコード
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.t_strOffset = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "クリアランス値";
            // 
            // t_strOffset
            // 
            this.t_strOffset.Location = new System.Drawing.Point(90, 13);
            this.t_strOffset.Name = "t_strOffset";
            this.t_strOffset.Size = new System.Drawing.Size(60, 21);
            this.t_strOffset.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(156, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "mm";
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(12, 42);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 3;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(93, 42);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "キャンセル";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // OffsetTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(180, 72);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.t_strOffset);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OffsetTestForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OffsetTestForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this._OnFormClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion

		#endregion
	}
}
