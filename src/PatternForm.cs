/*
 * Edits a list of named multi-line patterns. A ListBox of names is kept parallel to an ArrayList
 * of string[2] entries. Selecting a row copies its entry into the name and pattern boxes. Add,
 * Change and Delete each update the ArrayList first and then the ListBox at the same index, so the
 * two never drift apart. A pattern's lines are joined by "\n" when stored and split on "\n" when
 * shown. The only closing button returns Cancel, so what the dialog produces is the edited list,
 * not its DialogResult.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// パターンの編集。Entries are added, changed and deleted in the list the caller handed
	/// in, at once, so the caller takes the list back whichever way the dialog was closed.
	/// </summary>
	public class PatternForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listPatterns;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textPattern;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonChange;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonClose;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Starts empty so that Add works even if Patterns is never assigned.
		/// </summary>
		private ArrayList patterns = new ArrayList();

		public PatternForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each entry is a string[2]: [0] the name shown in the menu, [1] the pattern, its lines
		/// joined by "\n" as in the editor. The list box keeps the same order, so an index means
		/// the same entry in both. Never null.
		/// </summary>
		public ArrayList Patterns
		{
			get
			{
				return this.patterns;
			}
			set
			{
				this.patterns = (value == null) ? new ArrayList() : value;
				this.listPatterns.Items.Clear();
				foreach(object o in this.patterns)
				{
					// Every element must be a string[]; any other object makes this cast throw.
					// Only the name at [0] is listed.
					this.listPatterns.Items.Add(((string[])o)[0]);
				}
				if(this.listPatterns.Items.Count != 0)
				{
					// Setting the index raises SelectedIndexChanged, which fills the two text
					// boxes with the first entry.
					this.listPatterns.SelectedIndex = 0;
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
			this.listPatterns = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textPattern = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonChange = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listPatterns
			// 
			this.listPatterns.ItemHeight = 12;
			this.listPatterns.Location = new System.Drawing.Point(8, 8);
			this.listPatterns.Name = "listPatterns";
			this.listPatterns.Size = new System.Drawing.Size(160, 292);
			this.listPatterns.TabIndex = 0;
			this.listPatterns.SelectedIndexChanged += new System.EventHandler(this.listPatterns_SelectedIndexChanged);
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
			this.label2.Text = "パターン";
			// 
			// textPattern
			// 
			this.textPattern.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.textPattern.Location = new System.Drawing.Point(176, 68);
			this.textPattern.Multiline = true;
			this.textPattern.Name = "textPattern";
			this.textPattern.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textPattern.Size = new System.Drawing.Size(240, 168);
			this.textPattern.TabIndex = 4;
			this.textPattern.Text = "";
			this.textPattern.WordWrap = false;
			// 
			// buttonAdd
			// 
			this.buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonAdd.Location = new System.Drawing.Point(176, 244);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 5;
			this.buttonAdd.Text = "追加(&A)";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonChange
			// 
			this.buttonChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonChange.Location = new System.Drawing.Point(258, 244);
			this.buttonChange.Name = "buttonChange";
			this.buttonChange.TabIndex = 6;
			this.buttonChange.Text = "変更(&C)";
			this.buttonChange.Click += new System.EventHandler(this.buttonChange_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonDelete.Location = new System.Drawing.Point(340, 244);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 7;
			this.buttonDelete.Text = "削除(&D)";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonClose.Location = new System.Drawing.Point(340, 280);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 8;
			this.buttonClose.Text = "閉じる";
			// 
			// PatternForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(424, 312);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonChange);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.textPattern);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listPatterns);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PatternForm";
			this.Text = "パターンの編集";
			this.ResumeLayout(false);

		}
		#endregion

		private void listPatterns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = this.listPatterns.SelectedIndex;
			// Clearing the list or deleting the last row leaves no selection (-1); the boxes then
			// keep whatever they held.
			if(index < 0) return;

			string[] pattern = (string[])this.patterns[index];
			this.textName.Text = pattern[0];
			// A stored "a\nb" is shown as two rows; the TextBox joins the array with its own line
			// breaks.
			this.textPattern.Lines = pattern[1].Split('\n');
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if(! this.CheckEntry()) return;

			// Reading Lines instead of Text drops the line-break characters between rows, so a
			// two-row pattern is always stored as "a\nb", whatever line ends the box uses.
			this.patterns.Add(new string[]{this.textName.Text, String.Join("\n", this.textPattern.Lines)});
			this.listPatterns.Items.Add(this.textName.Text);
			// Selecting the new last row raises SelectedIndexChanged, which reloads the boxes from
			// the entry just stored.
			this.listPatterns.SelectedIndex = this.listPatterns.Items.Count - 1;
		}

		private void buttonChange_Click(object sender, System.EventArgs e)
		{
			int index = this.listPatterns.SelectedIndex;
			// The || stops at index < 0, so with no row selected Change returns without calling
			// CheckEntry and no warning is shown.
			if(index < 0 || ! this.CheckEntry()) return;

			this.patterns[index] = new string[]{this.textName.Text, String.Join("\n", this.textPattern.Lines)};
			this.listPatterns.Items[index] = this.textName.Text;
			// Re-selecting the row reloads the boxes from the entry just stored.
			this.listPatterns.SelectedIndex = index;
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			int index = this.listPatterns.SelectedIndex;
			if(index < 0) return;

			this.patterns.RemoveAt(index);
			this.listPatterns.Items.RemoveAt(index);
			if(this.listPatterns.Items.Count != 0)
			{
				// The selection stays at the same position, or moves to the new last row. Deleting
				// index 2 of 3 leaves 2 rows, and Math.Min(2, 1) selects index 1.
				this.listPatterns.SelectedIndex = Math.Min(index, this.listPatterns.Items.Count - 1);
			}
		}

		/// <summary>
		/// An empty name would give a blank menu item, and an empty pattern inserts nothing, so
		/// both are refused before the list is touched.
		/// </summary>
		private bool CheckEntry()
		{
			if(this.textName.Text.Length != 0 && this.textPattern.Text.Length != 0) return true;

			MessageBox.Show(this,"名前とパターンを入力してください。","パターンの編集",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			return false;
		}
	}
}
