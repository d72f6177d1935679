/*
 * Dialog for three settings: characters per line, left margin and output encoding. Its properties
 * are the only way in and out: setters load the controls, and getters read them back. Both numbers
 * are clamped to the spin-box ranges, 1 to 200 characters and 0 to 80 for the margin, when set and
 * again when read. OK and Cancel close the dialog through their DialogResult alone, with no click
 * handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// 1行の文字数、左部の余白、出力エンコードを設定するダイアログ。
	/// </summary>
	public class OptionForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelCharCount;
		private System.Windows.Forms.NumericUpDown numericCharCount;
		private System.Windows.Forms.Label labelMarginLeft;
		private System.Windows.Forms.NumericUpDown numericMarginLeft;
		private System.Windows.Forms.Label labelEncoding;
		private System.Windows.Forms.ComboBox comboEncoding;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public OptionForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A value from a settings or project file outside the range is shown at the nearest
		/// limit, since NumericUpDown refuses it.
		/// </summary>
		public int CharCount
		{
			get
			{
				return this.ReadNumeric(this.numericCharCount);
			}
			set
			{
				// The int widens to decimal, so 250 becomes 200 and 0 becomes 1, and Value is
				// never given an out-of-range number that would throw.
				this.numericCharCount.Value = Math.Max(this.numericCharCount.Minimum, Math.Min(this.numericCharCount.Maximum, value));
			}
		}

		public int MarginLeft
		{
			get
			{
				return this.ReadNumeric(this.numericMarginLeft);
			}
			set
			{
				this.numericMarginLeft.Value = Math.Max(this.numericMarginLeft.Minimum, Math.Min(this.numericMarginLeft.Maximum, value));
			}
		}

		/// <summary>
		/// The list holds the EncodingType members in their declared order, so the index is the
		/// value.
		/// </summary>
		public EncodingType EncodingType
		{
			get
			{
				// Nothing is selected until the setter runs; until then SelectedIndex is -1, and
				// that -1 is what gets cast.
				return (EncodingType)this.comboEncoding.SelectedIndex;
			}
			set
			{
				// There are six items, so a value of 6 or more makes the ComboBox throw
				// ArgumentOutOfRangeException.
				this.comboEncoding.SelectedIndex = (int)value;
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
			this.labelCharCount = new System.Windows.Forms.Label();
			this.numericCharCount = new System.Windows.Forms.NumericUpDown();
			this.labelMarginLeft = new System.Windows.Forms.Label();
			this.numericMarginLeft = new System.Windows.Forms.NumericUpDown();
			this.labelEncoding = new System.Windows.Forms.Label();
			this.comboEncoding = new System.Windows.Forms.ComboBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericCharCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMarginLeft)).BeginInit();
			this.SuspendLayout();
			// 
			// labelCharCount
			// 
			this.labelCharCount.Location = new System.Drawing.Point(16, 18);
			this.labelCharCount.Name = "labelCharCount";
			this.labelCharCount.Size = new System.Drawing.Size(112, 16);
			this.labelCharCount.TabIndex = 0;
			this.labelCharCount.Text = "1行の文字数：";
			// 
			// numericCharCount
			// 
			this.numericCharCount.Location = new System.Drawing.Point(136, 16);
			this.numericCharCount.Maximum = new System.Decimal(new int[] {
																			 200,
																			 0,
																			 0,
																			 0});
			this.numericCharCount.Minimum = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.numericCharCount.Name = "numericCharCount";
			this.numericCharCount.Size = new System.Drawing.Size(64, 19);
			this.numericCharCount.TabIndex = 1;
			this.numericCharCount.Value = new System.Decimal(new int[] {
																		   80,
																		   0,
																		   0,
																		   0});
			// 
			// labelMarginLeft
			// 
			this.labelMarginLeft.Location = new System.Drawing.Point(16, 50);
			this.labelMarginLeft.Name = "labelMarginLeft";
			this.labelMarginLeft.Size = new System.Drawing.Size(112, 16);
			this.labelMarginLeft.TabIndex = 2;
			this.labelMarginLeft.Text = "左部の余白：";
			// 
			// numericMarginLeft
			// 
			this.numericMarginLeft.Location = new System.Drawing.Point(136, 48);
			this.numericMarginLeft.Maximum = new System.Decimal(new int[] {
																			  80,
																			  0,
																			  0,
																			  0});
			this.numericMarginLeft.Name = "numericMarginLeft";
			this.numericMarginLeft.Size = new System.Drawing.Size(64, 19);
			this.numericMarginLeft.TabIndex = 3;
			// 
			// labelEncoding
			// 
			this.labelEncoding.Location = new System.Drawing.Point(16, 82);
			this.labelEncoding.Name = "labelEncoding";
			this.labelEncoding.Size = new System.Drawing.Size(112, 16);
			this.labelEncoding.TabIndex = 4;
			this.labelEncoding.Text = "出力エンコード：";
			// 
			// comboEncoding
			// 
			this.comboEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboEncoding.Items.AddRange(new object[] {
															   "ANSI",
															   "ASCII",
															   "Unicode",
															   "BigEndianUnicode",
															   "UTF7",
															   "UTF8"});
			this.comboEncoding.Location = new System.Drawing.Point(136, 80);
			this.comboEncoding.Name = "comboEncoding";
			this.comboEncoding.Size = new System.Drawing.Size(136, 20);
			this.comboEncoding.TabIndex = 5;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(112, 120);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(200, 120);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "キャンセル";
			// 
			// OptionForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(288, 158);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.comboEncoding);
			this.Controls.Add(this.labelEncoding);
			this.Controls.Add(this.numericMarginLeft);
			this.Controls.Add(this.labelMarginLeft);
			this.Controls.Add(this.numericCharCount);
			this.Controls.Add(this.labelCharCount);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "オプション";
			((System.ComponentModel.ISupportInitialize)(this.numericCharCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMarginLeft)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Mono の NumericUpDown は、表示が同じ文字列に書き直された直後の最初の入力を Value に
		/// 反映しない（"0" を "2" に打ち替えて Enter を押すと 0 のまま）。そのため表示中の文字列を
		/// 読み、範囲に収める。読めない時は Value を使う。
		/// </summary>
		private int ReadNumeric(System.Windows.Forms.NumericUpDown numeric)
		{
			decimal value;
			// Empty text or "12abc" fails to parse and falls back to Value; "3.7" parses, and the
			// int cast below truncates it to 3.
			if (! decimal.TryParse(numeric.Text, out value))
				value = numeric.Value;
			return (int)Math.Max(numeric.Minimum, Math.Min(numeric.Maximum, value));
		}
	}
}
