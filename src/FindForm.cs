/*
 * Modeless find dialog that keeps one instance alive for reuse. Pressing 次を検索 copies the typed
 * text, the case option and the direction into the public fields, sets DialogResult to OK and
 * raises FindNext. キャンセル, Escape and the close box only hide the form, so the same instance and
 * its typed text remain for the next Show().
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// 検索ダイアログ。MainForm が一つだけ作って Show() で使い回すモードレスのフォーム。
	/// </summary>
	public class FindForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textFind;
		private System.Windows.Forms.Button buttonFind;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkMatchCase;
		private System.Windows.Forms.GroupBox groupDirection;
		private System.Windows.Forms.RadioButton radioUp;
		private System.Windows.Forms.RadioButton radioDown;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The search conditions are copied here only when 次を検索 is pressed, so F3 repeats the
		/// last search, not what is typed since. FindString stays "" until the first search.
		/// </summary>
		public string FindString = "";
		public bool CheckMatchCase = false;
		public bool IsReverse = false;

		/// <summary>
		/// Raised by 次を検索 after DialogResult is set to OK; MainForm searches on it.
		/// </summary>
		public event EventHandler FindNext;

		public FindForm()
		{
			InitializeComponent();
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
			this.label1 = new System.Windows.Forms.Label();
			this.textFind = new System.Windows.Forms.TextBox();
			this.buttonFind = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.checkMatchCase = new System.Windows.Forms.CheckBox();
			this.groupDirection = new System.Windows.Forms.GroupBox();
			this.radioUp = new System.Windows.Forms.RadioButton();
			this.radioDown = new System.Windows.Forms.RadioButton();
			this.groupDirection.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "検索する文字列(&N):";
			// 
			// textFind
			// 
			this.textFind.Location = new System.Drawing.Point(112, 8);
			this.textFind.Name = "textFind";
			this.textFind.Size = new System.Drawing.Size(200, 19);
			this.textFind.TabIndex = 1;
			this.textFind.Text = "";
			// 
			// buttonFind
			// 
			this.buttonFind.Location = new System.Drawing.Point(320, 8);
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new System.Drawing.Size(80, 23);
			this.buttonFind.TabIndex = 4;
			this.buttonFind.Text = "次を検索(&F)";
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(320, 40);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 23);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// checkMatchCase
			// 
			this.checkMatchCase.Location = new System.Drawing.Point(8, 64);
			this.checkMatchCase.Name = "checkMatchCase";
			this.checkMatchCase.Size = new System.Drawing.Size(168, 24);
			this.checkMatchCase.TabIndex = 2;
			this.checkMatchCase.Text = "大文字と小文字を区別する(&C)";
			// 
			// groupDirection
			// 
			this.groupDirection.Controls.Add(this.radioDown);
			this.groupDirection.Controls.Add(this.radioUp);
			this.groupDirection.Location = new System.Drawing.Point(176, 40);
			this.groupDirection.Name = "groupDirection";
			this.groupDirection.Size = new System.Drawing.Size(136, 48);
			this.groupDirection.TabIndex = 3;
			this.groupDirection.TabStop = false;
			this.groupDirection.Text = "方向";
			// 
			// radioUp
			// 
			this.radioUp.Location = new System.Drawing.Point(8, 16);
			this.radioUp.Name = "radioUp";
			this.radioUp.Size = new System.Drawing.Size(60, 24);
			this.radioUp.TabIndex = 0;
			this.radioUp.Text = "上へ(&U)";
			// 
			// radioDown
			// 
			this.radioDown.Checked = true;
			this.radioDown.Location = new System.Drawing.Point(68, 16);
			this.radioDown.Name = "radioDown";
			this.radioDown.Size = new System.Drawing.Size(60, 24);
			this.radioDown.TabIndex = 1;
			this.radioDown.TabStop = true;
			this.radioDown.Text = "下へ(&D)";
			// 
			// FindForm
			// 
			this.AcceptButton = this.buttonFind;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(408, 96);
			this.Controls.Add(this.groupDirection);
			this.Controls.Add(this.checkMatchCase);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonFind);
			this.Controls.Add(this.textFind);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindForm";
			this.ShowInTaskbar = false;
			this.Text = "検索";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FindForm_FormClosing);
			this.groupDirection.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonFind_Click(object sender, System.EventArgs e)
		{
			// The fields are written before FindNext is raised, so a handler reading them sees the
			// values just chosen.
			this.FindString = this.textFind.Text;
			this.CheckMatchCase = this.checkMatchCase.Checked;
			// IsReverse is true only when 上へ is checked; radioDown starts checked, so the first
			// search runs downward.
			this.IsReverse = this.radioUp.Checked;
			this.DialogResult = DialogResult.OK;
			// FindNext is null when nothing has subscribed, so the search is only raised when a
			// handler exists.
			if (this.FindNext != null)
				this.FindNext(this, EventArgs.Empty);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// buttonCancel is also the CancelButton, so Escape arrives here too; hiding rather
			// than closing keeps the form undisposed.
			this.Hide();
		}

		private void FindForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The close box only hides the form so MainForm can show it again. Closing for any
			// other reason (the owner or the application closing) is let through.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// Cancelling the close keeps the window handle and the form undisposed; Hide then
				// makes it invisible.
				e.Cancel = true;
				this.Hide();
			}
		}
	}
}
