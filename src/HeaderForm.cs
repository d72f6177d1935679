using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// ヘッダーまたはフッターの編集ダイアログ
	/// </summary>
	public class HeaderForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textHeader;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		private bool isHeader = true;

		public HeaderForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// true ならヘッダー、false ならフッターの編集。キャプションだけが変わる。
		/// </summary>
		public bool IsHeader
		{
			get
			{
				return this.isHeader;
			}
			set
			{
				this.isHeader = value;
				this.Text = value ? "ヘッダーの編集" : "フッターの編集";
			}
		}

		/// <summary>
		/// The editor's text uses "\n" line ends. The text box is given and read by lines, so
		/// whatever line end the text box itself uses never reaches the editor.
		/// </summary>
		public string Header
		{
			get
			{
				return string.Join("\n", this.textHeader.Lines);
			}
			set
			{
				this.textHeader.Lines = value.Split('\n');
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
			this.textHeader = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textHeader
			// 
			this.textHeader.AcceptsReturn = true;
			this.textHeader.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.textHeader.Location = new System.Drawing.Point(8, 8);
			this.textHeader.Multiline = true;
			this.textHeader.Name = "textHeader";
			this.textHeader.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textHeader.Size = new System.Drawing.Size(400, 160);
			this.textHeader.TabIndex = 0;
			this.textHeader.Text = "";
			this.textHeader.WordWrap = false;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(248, 176);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(333, 176);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "キャンセル";
			// 
			// HeaderForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(416, 208);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HeaderForm";
			this.Text = "ヘッダーの編集";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
