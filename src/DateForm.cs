/*
 * Lets the caller choose a date format from three radio-button groups and a separator text box.
 * Each property setter checks the button that matches the value, and each getter reads the buttons
 * back. The separator box is enabled only while the Other button is checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// 挿入する日付の形式を選ぶダイアログです。
	/// </summary>
	public class DateForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupYear;
		private System.Windows.Forms.RadioButton radioGrg4;
		private System.Windows.Forms.RadioButton radioGrg2;
		private System.Windows.Forms.RadioButton radioJpnK;
		private System.Windows.Forms.RadioButton radioJpnA;
		private System.Windows.Forms.GroupBox groupBreak;
		private System.Windows.Forms.RadioButton radioKanji;
		private System.Windows.Forms.RadioButton radioSlash;
		private System.Windows.Forms.RadioButton radioDot;
		private System.Windows.Forms.RadioButton radioOther;
		private System.Windows.Forms.TextBox textBreak;
		private System.Windows.Forms.GroupBox groupDisp;
		private System.Windows.Forms.RadioButton radioYMD;
		private System.Windows.Forms.RadioButton radioYM;
		private System.Windows.Forms.RadioButton radioMD;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public DateForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The caller sets the four values before ShowDialog and reads them back after OK; they
		/// are held only by the buttons and the text box.
		/// </summary>
		public YearType YearType
		{
			get
			{
				// The getter tests the non-default buttons first and falls back to Grg4, so Grg4
				// is returned when no button in the group is checked.
				if (this.radioGrg2.Checked) return YearType.Grg2;
				if (this.radioJpnK.Checked) return YearType.JpnK;
				if (this.radioJpnA.Checked) return YearType.jpnA;
				return YearType.Grg4;
			}
			set
			{
				// Each button is set from an equality test, so a value outside the four named
				// members leaves none checked, and the getter then reports Grg4.
				this.radioGrg4.Checked = (value == YearType.Grg4);
				this.radioGrg2.Checked = (value == YearType.Grg2);
				this.radioJpnK.Checked = (value == YearType.JpnK);
				this.radioJpnA.Checked = (value == YearType.jpnA);
			}
		}

		public BreakType BreakType
		{
			get
			{
				if (this.radioSlash.Checked) return BreakType.Slash;
				if (this.radioDot.Checked) return BreakType.Dot;
				if (this.radioOther.Checked) return BreakType.Other;
				// Kanji is the fallback here because it is the button the designer checks.
				return BreakType.Kanji;
			}
			set
			{
				this.radioKanji.Checked = (value == BreakType.Kanji);
				this.radioSlash.Checked = (value == BreakType.Slash);
				this.radioDot.Checked = (value == BreakType.Dot);
				this.radioOther.Checked = (value == BreakType.Other);
			}
		}

		public DispType DispType
		{
			get
			{
				if (this.radioYM.Checked) return DispType.YM;
				if (this.radioMD.Checked) return DispType.MD;
				// YMD is likewise both the designer's checked button and the fallback.
				return DispType.YMD;
			}
			set
			{
				this.radioYMD.Checked = (value == DispType.YMD);
				this.radioYM.Checked = (value == DispType.YM);
				this.radioMD.Checked = (value == DispType.MD);
			}
		}

		/// <summary>
		/// Used only with BreakType.Other; the text is kept while another separator is chosen.
		/// </summary>
		public string BreakString
		{
			get
			{
				return this.textBreak.Text;
			}
			set
			{
				// Setting the text does not enable the box. Only radioOther_CheckedChanged does
				// that, so the caller may set BreakType and BreakString in either order.
				this.textBreak.Text = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupYear = new System.Windows.Forms.GroupBox();
			this.radioGrg4 = new System.Windows.Forms.RadioButton();
			this.radioGrg2 = new System.Windows.Forms.RadioButton();
			this.radioJpnK = new System.Windows.Forms.RadioButton();
			this.radioJpnA = new System.Windows.Forms.RadioButton();
			this.groupBreak = new System.Windows.Forms.GroupBox();
			this.radioKanji = new System.Windows.Forms.RadioButton();
			this.radioSlash = new System.Windows.Forms.RadioButton();
			this.radioDot = new System.Windows.Forms.RadioButton();
			this.radioOther = new System.Windows.Forms.RadioButton();
			this.textBreak = new System.Windows.Forms.TextBox();
			this.groupDisp = new System.Windows.Forms.GroupBox();
			this.radioYMD = new System.Windows.Forms.RadioButton();
			this.radioYM = new System.Windows.Forms.RadioButton();
			this.radioMD = new System.Windows.Forms.RadioButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupYear.SuspendLayout();
			this.groupBreak.SuspendLayout();
			this.groupDisp.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupYear
			// 
			this.groupYear.Controls.Add(this.radioJpnA);
			this.groupYear.Controls.Add(this.radioJpnK);
			this.groupYear.Controls.Add(this.radioGrg2);
			this.groupYear.Controls.Add(this.radioGrg4);
			this.groupYear.Location = new System.Drawing.Point(8, 8);
			this.groupYear.Name = "groupYear";
			this.groupYear.Size = new System.Drawing.Size(136, 120);
			this.groupYear.TabIndex = 0;
			this.groupYear.TabStop = false;
			this.groupYear.Text = "年の表記";
			// 
			// radioGrg4
			// 
			this.radioGrg4.Checked = true;
			this.radioGrg4.Location = new System.Drawing.Point(12, 18);
			this.radioGrg4.Name = "radioGrg4";
			this.radioGrg4.Size = new System.Drawing.Size(116, 24);
			this.radioGrg4.TabIndex = 0;
			this.radioGrg4.TabStop = true;
			this.radioGrg4.Text = "西暦4桁";
			// 
			// radioGrg2
			// 
			this.radioGrg2.Location = new System.Drawing.Point(12, 42);
			this.radioGrg2.Name = "radioGrg2";
			this.radioGrg2.Size = new System.Drawing.Size(116, 24);
			this.radioGrg2.TabIndex = 1;
			this.radioGrg2.Text = "西暦2桁";
			// 
			// radioJpnK
			// 
			this.radioJpnK.Location = new System.Drawing.Point(12, 66);
			this.radioJpnK.Name = "radioJpnK";
			this.radioJpnK.Size = new System.Drawing.Size(116, 24);
			this.radioJpnK.TabIndex = 2;
			this.radioJpnK.Text = "和暦（元号）";
			// 
			// radioJpnA
			// 
			this.radioJpnA.Location = new System.Drawing.Point(12, 90);
			this.radioJpnA.Name = "radioJpnA";
			this.radioJpnA.Size = new System.Drawing.Size(116, 24);
			this.radioJpnA.TabIndex = 3;
			this.radioJpnA.Text = "和暦（略号）";
			// 
			// groupBreak
			// 
			this.groupBreak.Controls.Add(this.textBreak);
			this.groupBreak.Controls.Add(this.radioOther);
			this.groupBreak.Controls.Add(this.radioDot);
			this.groupBreak.Controls.Add(this.radioSlash);
			this.groupBreak.Controls.Add(this.radioKanji);
			this.groupBreak.Location = new System.Drawing.Point(152, 8);
			this.groupBreak.Name = "groupBreak";
			this.groupBreak.Size = new System.Drawing.Size(136, 120);
			this.groupBreak.TabIndex = 1;
			this.groupBreak.TabStop = false;
			this.groupBreak.Text = "区切り";
			// 
			// radioKanji
			// 
			this.radioKanji.Checked = true;
			this.radioKanji.Location = new System.Drawing.Point(12, 18);
			this.radioKanji.Name = "radioKanji";
			this.radioKanji.Size = new System.Drawing.Size(116, 24);
			this.radioKanji.TabIndex = 0;
			this.radioKanji.TabStop = true;
			this.radioKanji.Text = "年月日";
			// 
			// radioSlash
			// 
			this.radioSlash.Location = new System.Drawing.Point(12, 42);
			this.radioSlash.Name = "radioSlash";
			this.radioSlash.Size = new System.Drawing.Size(116, 24);
			this.radioSlash.TabIndex = 1;
			this.radioSlash.Text = "スラッシュ（/）";
			// 
			// radioDot
			// 
			this.radioDot.Location = new System.Drawing.Point(12, 66);
			this.radioDot.Name = "radioDot";
			this.radioDot.Size = new System.Drawing.Size(116, 24);
			this.radioDot.TabIndex = 2;
			this.radioDot.Text = "ドット（.）";
			// 
			// radioOther
			// 
			this.radioOther.Location = new System.Drawing.Point(12, 90);
			this.radioOther.Name = "radioOther";
			this.radioOther.Size = new System.Drawing.Size(64, 24);
			this.radioOther.TabIndex = 3;
			this.radioOther.Text = "その他";
			this.radioOther.CheckedChanged += new System.EventHandler(this.radioOther_CheckedChanged);
			// 
			// textBreak
			// 
			this.textBreak.Enabled = false;
			this.textBreak.Location = new System.Drawing.Point(76, 92);
			this.textBreak.Name = "textBreak";
			this.textBreak.Size = new System.Drawing.Size(48, 19);
			this.textBreak.TabIndex = 4;
			this.textBreak.Text = "";
			// 
			// groupDisp
			// 
			this.groupDisp.Controls.Add(this.radioMD);
			this.groupDisp.Controls.Add(this.radioYM);
			this.groupDisp.Controls.Add(this.radioYMD);
			this.groupDisp.Location = new System.Drawing.Point(8, 136);
			this.groupDisp.Name = "groupDisp";
			this.groupDisp.Size = new System.Drawing.Size(280, 48);
			this.groupDisp.TabIndex = 2;
			this.groupDisp.TabStop = false;
			this.groupDisp.Text = "表示する部分";
			// 
			// radioYMD
			// 
			this.radioYMD.Checked = true;
			this.radioYMD.Location = new System.Drawing.Point(12, 18);
			this.radioYMD.Name = "radioYMD";
			this.radioYMD.Size = new System.Drawing.Size(80, 24);
			this.radioYMD.TabIndex = 0;
			this.radioYMD.TabStop = true;
			this.radioYMD.Text = "年月日";
			// 
			// radioYM
			// 
			this.radioYM.Location = new System.Drawing.Point(100, 18);
			this.radioYM.Name = "radioYM";
			this.radioYM.Size = new System.Drawing.Size(80, 24);
			this.radioYM.TabIndex = 1;
			this.radioYM.Text = "年月";
			// 
			// radioMD
			// 
			this.radioMD.Location = new System.Drawing.Point(188, 18);
			this.radioMD.Name = "radioMD";
			this.radioMD.Size = new System.Drawing.Size(80, 24);
			this.radioMD.TabIndex = 2;
			this.radioMD.Text = "月日";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(132, 196);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(213, 196);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "キャンセル";
			// 
			// DateForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(296, 228);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupDisp);
			this.Controls.Add(this.groupBreak);
			this.Controls.Add(this.groupYear);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DateForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "日付の形式";
			this.groupYear.ResumeLayout(false);
			this.groupBreak.ResumeLayout(false);
			this.groupDisp.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void radioOther_CheckedChanged(object sender, System.EventArgs e)
		{
			// This runs when radioOther is checked and again when checking another button in its
			// group clears it, so the box is enabled exactly while Other is chosen.
			this.textBreak.Enabled = this.radioOther.Checked;
		}
	}
}
