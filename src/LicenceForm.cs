/*
 * Shows the licence dialog. The caller passes the trial days left and reads IsOK after the form
 * closes. Choosing the trial always sets IsOK to true. Choosing licence sets it only when a
 * non-empty key is accepted by Licence.AcceptLicence, which also writes the licence file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// Summary description for LicenceForm.
	/// </summary>
	public class LicenceForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textKey;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioLicence;
		private System.Windows.Forms.RadioButton radioTrial;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Result read by the caller. The OK button's DialogResult closes the dialog even when a
		/// key is rejected, so callers must check this rather than the dialog result.
		/// </summary>
		public bool IsOK = false;

		public LicenceForm(int remains)
		{
			InitializeComponent();
			// With no days left, the trial option is disabled and licence entry is forced;
			// otherwise the trial is preselected and the key box starts disabled.
			if (remains <= 0)
			{
				this.radioTrial.Text = "使用する（残り0日）";
				this.radioTrial.Checked = false;
				this.radioTrial.Enabled = false;
				this.radioLicence.Checked = true;
						this.textKey.Enabled = true;
			}
			else
			{
				this.radioTrial.Text = "使用する（残り" + remains.ToString() + "日）";
				this.radioTrial.Enabled = true;
				this.radioTrial.Checked = true;
				this.radioLicence.Checked = false;
				this.textKey.Enabled = false;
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
			this.labelMessage = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.textKey = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radioLicence = new System.Windows.Forms.RadioButton();
			this.radioTrial = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(8, 8);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(392, 24);
			this.labelMessage.TabIndex = 0;
			this.labelMessage.Text = "試用期間後も引き続きご利用いただくためにはライセンスキーを入力してください。";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(320, 176);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// textKey
			// 
			this.textKey.Enabled = false;
			this.textKey.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.textKey.Location = new System.Drawing.Point(88, 112);
			this.textKey.Name = "textKey";
			this.textKey.Size = new System.Drawing.Size(144, 19);
			this.textKey.TabIndex = 2;
			this.textKey.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(80, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(312, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "ライセンスが認証されると、次回からこの画面は表示されません。";
			// 
			// radioLicence
			// 
			this.radioLicence.Location = new System.Drawing.Point(48, 80);
			this.radioLicence.Name = "radioLicence";
			this.radioLicence.Size = new System.Drawing.Size(224, 24);
			this.radioLicence.TabIndex = 4;
			this.radioLicence.Text = "ライセンス認証する";
			this.radioLicence.CheckedChanged += new System.EventHandler(this.radioLicence_CheckedChanged);
			// 
			// radioTrial
			// 
			this.radioTrial.Checked = true;
			this.radioTrial.Location = new System.Drawing.Point(48, 40);
			this.radioTrial.Name = "radioTrial";
			this.radioTrial.Size = new System.Drawing.Size(224, 24);
			this.radioTrial.TabIndex = 5;
			this.radioTrial.TabStop = true;
			this.radioTrial.Text = "試用する";
			this.radioTrial.CheckedChanged += new System.EventHandler(this.radioTrial_CheckedChanged);
			// 
			// LicenceForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(416, 214);
			this.Controls.Add(this.radioTrial);
			this.Controls.Add(this.radioLicence);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textKey);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenceForm";
			this.Text = "ライセンス認証";
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (this.radioLicence.Checked)
			{
				this.IsOK = CheckLicence(this.textKey.Text);

				if (! this.IsOK)
					MessageBox.Show(this,"ライセンスキーが間違っています。","ライセンス認証",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			else
			{
				this.IsOK = true;
			}
		}

		/// <summary>
		/// Rejects an empty key before calling AcceptLicence, so no key comparison or file write
		/// happens.
		/// </summary>
		private bool CheckLicence(string keyString)
		{
			if (keyString.Length == 0) return false;

			return Licence.AcceptLicence(keyString);
		}

		/// <summary>
		/// Keeps the key box editable only while the licence option is selected.
		/// </summary>
		private void radioLicence_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textKey.Enabled = this.radioLicence.Checked;
		}

		private void radioTrial_CheckedChanged(object sender, System.EventArgs e)
		{
		}
	}
}
