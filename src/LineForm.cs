/*
 * Offers an always-on-top tool window of box-drawing pieces, laid out as two 3-by-3 grids, one
 * thin and one heavy. All eighteen buttons share a single click handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// 罫線の端のパレット。細線（─ ｜）と太線（━ ┃）の角・T字・十字を選ぶと Line にその文字を入れて隠れる。
	/// MainForm creates it once and writes Line at the grid's selection each time it hides, so
	/// the close box hides it too, with Line empty.
	/// </summary>
	public class LineForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonThinTopLeft;
		private System.Windows.Forms.Button buttonThinTop;
		private System.Windows.Forms.Button buttonThinTopRight;
		private System.Windows.Forms.Button buttonThinLeft;
		private System.Windows.Forms.Button buttonThinCross;
		private System.Windows.Forms.Button buttonThinRight;
		private System.Windows.Forms.Button buttonThinBottomLeft;
		private System.Windows.Forms.Button buttonThinBottom;
		private System.Windows.Forms.Button buttonThinBottomRight;
		private System.Windows.Forms.Button buttonHeavyTopLeft;
		private System.Windows.Forms.Button buttonHeavyTop;
		private System.Windows.Forms.Button buttonHeavyTopRight;
		private System.Windows.Forms.Button buttonHeavyLeft;
		private System.Windows.Forms.Button buttonHeavyCross;
		private System.Windows.Forms.Button buttonHeavyRight;
		private System.Windows.Forms.Button buttonHeavyBottomLeft;
		private System.Windows.Forms.Button buttonHeavyBottom;
		private System.Windows.Forms.Button buttonHeavyBottomRight;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The piece chosen; empty when the palette was closed without a choice.
		/// </summary>
		public string Line = "";

		public LineForm()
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
			this.buttonThinTopLeft = new System.Windows.Forms.Button();
			this.buttonThinTop = new System.Windows.Forms.Button();
			this.buttonThinTopRight = new System.Windows.Forms.Button();
			this.buttonThinLeft = new System.Windows.Forms.Button();
			this.buttonThinCross = new System.Windows.Forms.Button();
			this.buttonThinRight = new System.Windows.Forms.Button();
			this.buttonThinBottomLeft = new System.Windows.Forms.Button();
			this.buttonThinBottom = new System.Windows.Forms.Button();
			this.buttonThinBottomRight = new System.Windows.Forms.Button();
			this.buttonHeavyTopLeft = new System.Windows.Forms.Button();
			this.buttonHeavyTop = new System.Windows.Forms.Button();
			this.buttonHeavyTopRight = new System.Windows.Forms.Button();
			this.buttonHeavyLeft = new System.Windows.Forms.Button();
			this.buttonHeavyCross = new System.Windows.Forms.Button();
			this.buttonHeavyRight = new System.Windows.Forms.Button();
			this.buttonHeavyBottomLeft = new System.Windows.Forms.Button();
			this.buttonHeavyBottom = new System.Windows.Forms.Button();
			this.buttonHeavyBottomRight = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonThinTopLeft
			// 
			this.buttonThinTopLeft.Location = new System.Drawing.Point(8, 8);
			this.buttonThinTopLeft.Name = "buttonThinTopLeft";
			this.buttonThinTopLeft.Size = new System.Drawing.Size(28, 28);
			this.buttonThinTopLeft.TabIndex = 0;
			this.buttonThinTopLeft.Text = "┌";
			this.buttonThinTopLeft.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonThinTop
			// 
			this.buttonThinTop.Location = new System.Drawing.Point(36, 8);
			this.buttonThinTop.Name = "buttonThinTop";
			this.buttonThinTop.Size = new System.Drawing.Size(28, 28);
			this.buttonThinTop.TabIndex = 1;
			this.buttonThinTop.Text = "┬";
			this.buttonThinTop.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonThinTopRight
			// 
			this.buttonThinTopRight.Location = new System.Drawing.Point(64, 8);
			this.buttonThinTopRight.Name = "buttonThinTopRight";
			this.buttonThinTopRight.Size = new System.Drawing.Size(28, 28);
			this.buttonThinTopRight.TabIndex = 2;
			this.buttonThinTopRight.Text = "┐";
			this.buttonThinTopRight.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonThinLeft
			// 
			this.buttonThinLeft.Location = new System.Drawing.Point(8, 36);
			this.buttonThinLeft.Name = "buttonThinLeft";
			this.buttonThinLeft.Size = new System.Drawing.Size(28, 28);
			this.buttonThinLeft.TabIndex = 3;
			this.buttonThinLeft.Text = "├";
			this.buttonThinLeft.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonThinCross
			// 
			this.buttonThinCross.Location = new System.Drawing.Point(36, 36);
			this.buttonThinCross.Name = "buttonThinCross";
			this.buttonThinCross.Size = new System.Drawing.Size(28, 28);
			this.buttonThinCross.TabIndex = 4;
			this.buttonThinCross.Text = "┼";
			this.buttonThinCross.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonThinRight
			// 
			this.buttonThinRight.Location = new System.Drawing.Point(64, 36);
			this.buttonThinRight.Name = "buttonThinRight";
			this.buttonThinRight.Size = new System.Drawing.Size(28, 28);
			this.buttonThinRight.TabIndex = 5;
			this.buttonThinRight.Text = "┤";
			this.buttonThinRight.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonThinBottomLeft
			// 
			this.buttonThinBottomLeft.Location = new System.Drawing.Point(8, 64);
			this.buttonThinBottomLeft.Name = "buttonThinBottomLeft";
			this.buttonThinBottomLeft.Size = new System.Drawing.Size(28, 28);
			this.buttonThinBottomLeft.TabIndex = 6;
			this.buttonThinBottomLeft.Text = "└";
			this.buttonThinBottomLeft.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonThinBottom
			// 
			this.buttonThinBottom.Location = new System.Drawing.Point(36, 64);
			this.buttonThinBottom.Name = "buttonThinBottom";
			this.buttonThinBottom.Size = new System.Drawing.Size(28, 28);
			this.buttonThinBottom.TabIndex = 7;
			this.buttonThinBottom.Text = "┴";
			this.buttonThinBottom.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonThinBottomRight
			// 
			this.buttonThinBottomRight.Location = new System.Drawing.Point(64, 64);
			this.buttonThinBottomRight.Name = "buttonThinBottomRight";
			this.buttonThinBottomRight.Size = new System.Drawing.Size(28, 28);
			this.buttonThinBottomRight.TabIndex = 8;
			this.buttonThinBottomRight.Text = "┘";
			this.buttonThinBottomRight.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyTopLeft
			// 
			this.buttonHeavyTopLeft.Location = new System.Drawing.Point(100, 8);
			this.buttonHeavyTopLeft.Name = "buttonHeavyTopLeft";
			this.buttonHeavyTopLeft.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyTopLeft.TabIndex = 9;
			this.buttonHeavyTopLeft.Text = "┏";
			this.buttonHeavyTopLeft.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyTop
			// 
			this.buttonHeavyTop.Location = new System.Drawing.Point(128, 8);
			this.buttonHeavyTop.Name = "buttonHeavyTop";
			this.buttonHeavyTop.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyTop.TabIndex = 10;
			this.buttonHeavyTop.Text = "┳";
			this.buttonHeavyTop.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyTopRight
			// 
			this.buttonHeavyTopRight.Location = new System.Drawing.Point(156, 8);
			this.buttonHeavyTopRight.Name = "buttonHeavyTopRight";
			this.buttonHeavyTopRight.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyTopRight.TabIndex = 11;
			this.buttonHeavyTopRight.Text = "┓";
			this.buttonHeavyTopRight.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyLeft
			// 
			this.buttonHeavyLeft.Location = new System.Drawing.Point(100, 36);
			this.buttonHeavyLeft.Name = "buttonHeavyLeft";
			this.buttonHeavyLeft.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyLeft.TabIndex = 12;
			this.buttonHeavyLeft.Text = "┣";
			this.buttonHeavyLeft.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyCross
			// 
			this.buttonHeavyCross.Location = new System.Drawing.Point(128, 36);
			this.buttonHeavyCross.Name = "buttonHeavyCross";
			this.buttonHeavyCross.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyCross.TabIndex = 13;
			this.buttonHeavyCross.Text = "╋";
			this.buttonHeavyCross.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyRight
			// 
			this.buttonHeavyRight.Location = new System.Drawing.Point(156, 36);
			this.buttonHeavyRight.Name = "buttonHeavyRight";
			this.buttonHeavyRight.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyRight.TabIndex = 14;
			this.buttonHeavyRight.Text = "┫";
			this.buttonHeavyRight.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyBottomLeft
			// 
			this.buttonHeavyBottomLeft.Location = new System.Drawing.Point(100, 64);
			this.buttonHeavyBottomLeft.Name = "buttonHeavyBottomLeft";
			this.buttonHeavyBottomLeft.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyBottomLeft.TabIndex = 15;
			this.buttonHeavyBottomLeft.Text = "┗";
			this.buttonHeavyBottomLeft.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyBottom
			// 
			this.buttonHeavyBottom.Location = new System.Drawing.Point(128, 64);
			this.buttonHeavyBottom.Name = "buttonHeavyBottom";
			this.buttonHeavyBottom.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyBottom.TabIndex = 16;
			this.buttonHeavyBottom.Text = "┻";
			this.buttonHeavyBottom.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// buttonHeavyBottomRight
			// 
			this.buttonHeavyBottomRight.Location = new System.Drawing.Point(156, 64);
			this.buttonHeavyBottomRight.Name = "buttonHeavyBottomRight";
			this.buttonHeavyBottomRight.Size = new System.Drawing.Size(28, 28);
			this.buttonHeavyBottomRight.TabIndex = 17;
			this.buttonHeavyBottomRight.Text = "┛";
			this.buttonHeavyBottomRight.Click += new System.EventHandler(this.buttonLine_Click);
			// 
			// LineForm
			// 
			this.ClientSize = new System.Drawing.Size(192, 100);
			this.Controls.Add(this.buttonHeavyBottomRight);
			this.Controls.Add(this.buttonHeavyBottom);
			this.Controls.Add(this.buttonHeavyBottomLeft);
			this.Controls.Add(this.buttonHeavyRight);
			this.Controls.Add(this.buttonHeavyCross);
			this.Controls.Add(this.buttonHeavyLeft);
			this.Controls.Add(this.buttonHeavyTopRight);
			this.Controls.Add(this.buttonHeavyTop);
			this.Controls.Add(this.buttonHeavyTopLeft);
			this.Controls.Add(this.buttonThinBottomRight);
			this.Controls.Add(this.buttonThinBottom);
			this.Controls.Add(this.buttonThinBottomLeft);
			this.Controls.Add(this.buttonThinRight);
			this.Controls.Add(this.buttonThinCross);
			this.Controls.Add(this.buttonThinLeft);
			this.Controls.Add(this.buttonThinTopRight);
			this.Controls.Add(this.buttonThinTop);
			this.Controls.Add(this.buttonThinTopLeft);
			this.Font = new System.Drawing.Font("ＭＳ ゴシック", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LineForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "罫線の端";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LineForm_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonLine_Click(object sender, System.EventArgs e)
		{
			// The button's caption is the result, so changing a button's Text changes what Line
			// receives. Because sender is cast to Button, this handler fits only Button controls.
			this.Line = ((Button)sender).Text;
			// Hide rather than Close keeps the instance, and the Line just set, available to the
			// caller.
			this.Hide();
		}

		private void LineForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The form is reused, so the user's close only hides it. Other closes (application
			// exit) are let through.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// Cancelling keeps the window from being destroyed, so later Show calls on the
				// same instance still work.
				e.Cancel = true;
				this.Line = "";
				this.Hide();
			}
		}
	}
}
