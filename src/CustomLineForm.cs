/*
 * Edits a list of named line strings. Assigning CustomLines fills the list box and selects the
 * first entry, and selecting an entry copies its two strings into the text boxes. Add and Change
 * pass through CheckEntry first. Add, Change and Delete then update the ArrayList and the list box
 * at the same index, keeping them in step.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// カスタム罫線の編集。Entries are added, changed and deleted in the list the caller handed
	/// in, at once, so the caller takes the list back whichever way the dialog was closed.
	/// </summary>
	public class CustomLineForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listLines;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textLine;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonChange;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonClose;
		private System.ComponentModel.Container components = null;

		private ArrayList customLines = new ArrayList();

		public CustomLineForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each entry is a string[2]: [0] the name shown in the menu, [1] the line string. The
		/// list box keeps the same order, so an index means the same entry in both. Never null.
		/// </summary>
		public ArrayList CustomLines
		{
			get
			{
				return this.customLines;
			}
			set
			{
				// The assigned list is kept by reference. Each element is cast to string[] in the
				// loop below, so an element of any other type throws InvalidCastException.
				this.customLines = (value == null) ? new ArrayList() : value;
				this.listLines.Items.Clear();
				foreach(object o in this.customLines)
				{
					this.listLines.Items.Add(((string[])o)[0]);
				}
				if(this.listLines.Items.Count != 0)
				{
					// Selecting index 0 raises SelectedIndexChanged, which loads the first entry
					// into the text boxes.
					this.listLines.SelectedIndex = 0;
				}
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
			this.listLines = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textLine = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonChange = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listLines
			// 
			this.listLines.ItemHeight = 12;
			this.listLines.Location = new System.Drawing.Point(8, 8);
			this.listLines.Name = "listLines";
			this.listLines.Size = new System.Drawing.Size(160, 148);
			this.listLines.TabIndex = 0;
			this.listLines.SelectedIndexChanged += new System.EventHandler(this.listLines_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(176, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "名前";
			// 
			// textName
			// 
			this.textName.Location = new System.Drawing.Point(176, 24);
			this.textName.Name = "textName";
			this.textName.Size = new System.Drawing.Size(240, 19);
			this.textName.TabIndex = 2;
			this.textName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(176, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(240, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "罫線の文字列";
			// 
			// textLine
			// 
			this.textLine.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.textLine.Location = new System.Drawing.Point(176, 68);
			this.textLine.Name = "textLine";
			this.textLine.Size = new System.Drawing.Size(240, 19);
			this.textLine.TabIndex = 4;
			this.textLine.Text = "";
			// 
			// buttonAdd
			// 
			this.buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonAdd.Location = new System.Drawing.Point(176, 100);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 5;
			this.buttonAdd.Text = "追加(&A)";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonChange
			// 
			this.buttonChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonChange.Location = new System.Drawing.Point(258, 100);
			this.buttonChange.Name = "buttonChange";
			this.buttonChange.TabIndex = 6;
			this.buttonChange.Text = "変更(&C)";
			this.buttonChange.Click += new System.EventHandler(this.buttonChange_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonDelete.Location = new System.Drawing.Point(340, 100);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 7;
			this.buttonDelete.Text = "削除(&D)";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonClose.Location = new System.Drawing.Point(340, 136);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 8;
			this.buttonClose.Text = "閉じる";
			// 
			// CustomLineForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(424, 168);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonChange);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.textLine);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listLines);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomLineForm";
			this.Text = "カスタム罫線の編集";
			this.ResumeLayout(false);

		}
		#endregion

		private void listLines_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = this.listLines.SelectedIndex;
			// An index of -1 means nothing is selected, and the text boxes then keep whatever they
			// hold.
			if(index < 0) return;

			string[] line = (string[])this.customLines[index];
			this.textName.Text = line[0];
			this.textLine.Text = line[1];
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if(! this.CheckEntry()) return;

			this.customLines.Add(new string[]{this.textName.Text, this.textLine.Text});
			this.listLines.Items.Add(this.textName.Text);
			// Selecting the new last item raises SelectedIndexChanged, which writes the same two
			// strings back into the text boxes.
			this.listLines.SelectedIndex = this.listLines.Items.Count - 1;
		}

		private void buttonChange_Click(object sender, System.EventArgs e)
		{
			int index = this.listLines.SelectedIndex;
			if(index < 0 || ! this.CheckEntry()) return;

			// A new array replaces the entry rather than editing the old one, so an array held
			// elsewhere from before keeps its old values.
			this.customLines[index] = new string[]{this.textName.Text, this.textLine.Text};
			this.listLines.Items[index] = this.textName.Text;
			this.listLines.SelectedIndex = index;
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			int index = this.listLines.SelectedIndex;
			if(index < 0) return;

			this.customLines.RemoveAt(index);
			this.listLines.Items.RemoveAt(index);
			if(this.listLines.Items.Count != 0)
			{
				// Keeps the selection at the same position, or on the new last entry if the last
				// one was deleted. For example, with 3 entries and index 2 deleted, 2 remain and
				// Min(2, 1) selects index 1.
				this.listLines.SelectedIndex = Math.Min(index, this.listLines.Items.Count - 1);
			}
		}

		/// <summary>
		/// An empty name would give a blank menu item, and an empty line string never ends the
		/// grid's drawing loop, so both are refused before the list is touched.
		/// </summary>
		private bool CheckEntry()
		{
			if(this.textName.Text.Length != 0 && this.textLine.Text.Length != 0) return true;

			MessageBox.Show(this,"名前と罫線の文字列を入力してください。","カスタム罫線の編集",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			return false;
		}
	}
}
