/*
 * Turns a RichTextBox into a fixed-width character grid, where one Shift_JIS byte counts as one
 * column, so text can be typed and box-drawing lines drawn by dragging the mouse. In Text layout
 * mode it acts as an ordinary editor; in the other modes it is read-only. In those modes MouseDown
 * records the drag start, MouseMove tracks the end and picks a vertical or horizontal line by the
 * longer axis while a tinted label marks the area, and MouseUp builds the line and splices it into
 * each touched row. Rows are rebuilt by counting bytes as columns and padding with spaces, and a
 * two-column character cut by the span's edge becomes a space. Line edits skip the control's own
 * undo: the text before and after is kept in two string buffers, which Undo, Redo, CanUndo and
 * CanRedo fall back to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace MME
{
	public partial class TextGrid : System.Windows.Forms.RichTextBox
	{
		#region API
		const UInt32 WM_USER = 0x0400;
		/// <summary>
		/// Rich edit message that sets the language options; the constructor and TextChanged send
		/// it with 0, so every option flag is off.
		/// </summary>
		const UInt32 EM_SETLANGOPTIONS = (WM_USER + 120);
		#endregion
	
		#region Var
		/// <summary>
		/// Number of text rows that fit in the control's height, recomputed by Initialize and on
		/// resize; InsertVerticalLine caps a line's length at this value.
		/// </summary>
		public int HeightCount = 0;
		/// <summary>
		/// True from a left MouseDown in a line mode until MouseUp; MouseMove ignores the mouse
		/// while it is false.
		/// </summary>
		private bool IsDrag = false;
		private string hLineString = "─";
		private string vLineString = "｜";
		private LineWeight lineWeight = LineWeight.Single;
		private string customLineString = "?";

		private int widthCount = 80;
		private int cellWidth = 10;
		private int cellHeight = 10;
		private LayoutMode layoutMode = LayoutMode.Text;
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.VScrollBar vScrollBar;

		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// マウスダウン時のテキスト中での文字インデックス
		/// </summary>
		private int startCharIndex;

		/// <summary>
		/// マウスアップ時のテキスト中での文字インデックス
		/// </summary>
		private int endCharIndex;

		/// <summary>
		/// マウスダウン時の座標
		/// </summary>
		private System.Drawing.Point startPosition;

		/// <summary>
		/// マウスアップ時の座標
		/// </summary>
		private System.Drawing.Point endPosition;

		/// <summary>
		/// Used only to count bytes: a character taking two Shift_JIS bytes counts as two grid
		/// columns, a one-byte character as one.
		/// </summary>
		private System.Text.Encoding sjisEncoding;
		/// <summary>
		/// Whole Text before and after the last line insertion, set by TextGrid_MouseUp and emptied
		/// whenever LayoutMode is assigned while the mode is Text.
		/// </summary>
		private string undoBuffer = "";
		private string redoBuffer = "";

		
		#endregion


		#region Constructor
		public TextGrid()
		{
			// この呼び出しはデザイナ (Windows フォーム) で必要です。
			InitializeComponent();

			// Reading Handle here creates the window handle, so the message can be sent before the
			// control is shown.
			sjisEncoding = Encoding.GetEncoding("Shift_JIS");
			SendMessage(Handle , EM_SETLANGOPTIONS , 0 , 0);

			this.Initialize();
		}
		#endregion

		/// <summary>
		/// 描画用変数の初期化
		/// </summary>
		public void Initialize()
		{
			this.label.Hide();
			// Cell sizes come from the font: a "W" measured 12 pixels high gives CellHeight 16 and
			// CellWidth 6.
			int r =(int)this.MeasureString("W").Height;
			this.CellHeight = r+4;
			this.CellWidth = r/2;
			// Example: a 100-pixel-high control with a 12-pixel font gives 8 rows.
			this.HeightCount = this.Height / this.Font.Height ;
			
			this.AdjustSize();
		}

		/// <summary>
		/// Sizes the control to hold exactly WidthCount cells; with CellWidth 6, WidthCount 80 and
		/// a 17-pixel scroll bar the width is 6*80+5+17 = 502.
		/// </summary>
		private void AdjustSize()
		{
			// Mono's RichTextBox has no inner margin, so a whole extra cell would hold one more
			// column; its word wrap keeps 5 pixels free, so those are added instead.
			this.Width = 	this.CellWidth * this.WidthCount + 5 + this.vScrollBar.Width;
		}

		/// <summary>
		/// 与えられた文字列の左上の位置とサイズを調べる。
		/// </summary>
		/// <param name="str">測定する文字列</param>
		/// <returns>文字列を囲む矩形</returns>
		private System.Drawing.RectangleF MeasureString(String str)
		{
			// Measures str in the control's font inside a 1000 by 1000 box and returns the bounds
			// of the whole string; the Graphics, format and region are disposed before returning.
			System.Drawing.Graphics g = this.CreateGraphics();
			//矩形の四方にできる余白を削除
			System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
			//StringFormatオブジェクトに測定する範囲を指定する
			System.Drawing.CharacterRange[] cr =
				new System.Drawing.CharacterRange[]{
					new System.Drawing.CharacterRange(0, str.Length) };
			sf.SetMeasurableCharacterRanges(cr);

			//文字列を囲む矩形を計算する（第2引数を大きくならないようにする）
			System.Drawing.RectangleF r = new System.Drawing.RectangleF(0, 0, 1000, 1000);
			System.Drawing.Region[] rs = g.MeasureCharacterRanges(
				str, this.Font, r, sf);

			System.Drawing.RectangleF bounds = rs[0].GetBounds(g);
			rs[0].Dispose();
			sf.Dispose();
			g.Dispose();
			return bounds;
		}

		/// <summary>
		/// Places the highlight label over the dragged area, from the smaller corner to the larger
		/// plus one cell. Example: start (30,20), end (10,50), cell 6 by 16 gives location (10,20)
		/// and size (26,46).
		/// </summary>
		private void AdjustLabel()
		{
			int x = this.startPosition.X<this.endPosition.X?this.startPosition.X:this.endPosition.X;
			int y = this.startPosition.Y<this.endPosition.Y?
				this.startPosition.Y:this.endPosition.Y;
			int width =System.Math.Abs(this.endPosition.X-this.startPosition.X)+this.CellWidth;
			int height = System.Math.Abs(this.endPosition.Y-this.startPosition.Y)+this.CellHeight;

			this.label.Location = new Point(x,y);
			this.label.Size = new Size(width,height);
		}
		#region Property

		/// <summary>
		/// 水平線ストリング
		/// </summary>
		public string HLineString
		{
			get
			{
				return this.hLineString;
			}

			set
			{
				this.hLineString = value;
			}
		}

		/// <summary>
		/// 垂直線ストリング
		/// </summary>

		public string VLineString
		{
			get
			{
				return this.vLineString;
			}

			set
			{
				this.vLineString = value;
			}
		}

		/// <summary>
		/// 線の太さ
		/// </summary>
		public LineWeight LineWeight
		{
			get
			{
				return this.lineWeight;
			}
			// In Text mode the value is ignored; assigning LayoutMode clears the selection and
			// both undo buffers and raises ModeChanged.
			set
			{
				if(this.LayoutMode == LayoutMode.Text)
				{
					this.LayoutMode = LayoutMode.Text;
					return;
				}

				this.lineWeight = value;
				// Picks the strings the line inserters repeat; Custom uses customLineString for
				// both directions.
				switch(this.lineWeight)
				{
					case LineWeight.Single:
						this.HLineString = "─";
						this.VLineString = "｜";
						break;
					case LineWeight.Double:
						this.HLineString = "━";
						this.VLineString = "┃";
						break;
					case LineWeight.Custom :
						this.HLineString = this.customLineString;
						this.VLineString = this.customLineString;
						break;

				}

				// Raised with null event data.
				this.OnModeChanged(null);
			}

		}

		/// <summary>
		/// フリー文字の線
		/// </summary>
		public string CustomLineString
		{
			get
			{
				return this.customLineString;
			}
			// The line strings follow this value only while the weight is Custom.
			set
			{
				this.customLineString = value;
				if(this.LineWeight == MME.LineWeight.Custom)
				{
					HLineString = this.customLineString;
					VLineString = this.customLineString;
				}
			}
		}

		public int WidthCount
		{
			get
			{
				return this.widthCount;
			}
			set
			{
				// Resizing the control keeps its width equal to the new column count.
				this.widthCount = value;
				this.AdjustSize();
			}
			
		}

		/// <summary>
		/// セルの幅
		/// </summary>
		public int CellWidth
		{
			get	
			{
				return this.cellWidth;
			}
			set
			{
				this.cellWidth = value;
			}
		
		}

		/// <summary>
		/// セルの高さ
		/// </summary>
		public int CellHeight
		{
			get
			{
				return this.cellHeight;
			}
			set
			{
				this.cellHeight = value;
			}
		}


		/// <summary>
		/// レイアウトモード
		/// </summary>
		public LayoutMode LayoutMode
		{
			get
			{
				return this.layoutMode;
			}
			// The check reads the mode before it changes, so leaving Text mode (or setting Text
			// again) drops the selection and the saved undo and redo text.
			set
			{
				if(this.layoutMode == LayoutMode.Text)
				{
					this.SelectionLength=0;
					this.undoBuffer = "";
					this.redoBuffer = "";
				}
				this.layoutMode = value;
				
				if(this.layoutMode == MME.LayoutMode.Text)
				{
					this.ReadOnly=false;
					this.Cursor = Cursors.IBeam;

				}
				else
				{
					// Line modes are read-only so typing cannot change the grid; only mouse drags
					// edit it.
					this.ReadOnly=true;
					this.Cursor = Cursors.Arrow;
				}


				if(this.LayoutMode == LayoutMode.Text)
				{
					// UserPaint is on only in the line modes.
					this.SetStyle(ControlStyles.UserPaint , false);
				}
				else
				{
					this.SetStyle(ControlStyles.UserPaint , true);
				}
			

				this.OnModeChanged(null);
			}
		}

		/// <summary>
		/// 操作開始位置の取得
		/// </summary>
		public System.Drawing.Point  StartCell
		{
			// Column comes from pixels (X 30 with CellWidth 6 gives column 5); row comes from the
			// line holding the character under the mouse.
			get
			{
				int x = this.startPosition.X/this.CellWidth;
				int y = this.GetLineFromCharIndex(startCharIndex);

				return new Point(x,y);
			}
		}
		
		/// <summary>
		/// 操作終了位置の取得
		/// </summary>
		public System.Drawing.Point EndCell
		{
			get
			{
				int x = this.endPosition.X/this.CellWidth;
				int y = this.GetLineFromCharIndex(endCharIndex);

				return new Point(x,y);				
			}
		}
		
		/// <summary>
		/// テキストの最終行のインデックス
		/// </summary>
		public int LastRowIndex
		{
			get
			{
				// Line index of the last character of Text.
				return this.GetLineFromCharIndex(this.Text.Length-1);
			}

		}
		#endregion

		#region Method
			/// <summary>
			/// アンドゥ
			/// </summary>
		public void Undo()
		{
			// After a line insertion ClearUndo leaves base.CanUndo false, so this falls back to
			// restoring the text saved before the insertion; an empty buffer means nothing
			// happens.
			if(base.CanUndo)
			{
				base.Undo();
				return;
			}
			else
			{
				if(this.undoBuffer.Length!=0)
				{
					this.Text = this.undoBuffer;
				}
			}
			
		}
		
		/// <summary>
		/// リドゥ
		/// </summary>
		public void Redo()
		{
			if(base.CanRedo)
			{
				base.Redo();
				// Mono's Redo does not repaint the restored text.
				this.Invalidate();
				return;
			}
			else
			{
				// Restores the text saved just after the last line insertion.
				if(redoBuffer.Length!=0)
				{
					this.Text = redoBuffer;
				}
			}
			
		
		}
		#endregion

		#region Method

		/// <summary>
		/// 貼り付け
		/// </summary>
		public void Paste()
		{ 
			// Inserts only plain text, replacing the current selection; if the clipboard holds no
			// text nothing changes.
			IDataObject ido = Clipboard.GetDataObject();
			// オブジェクトから Text 型 のデータを取得して、貼り付け
			if(ido != null && ido.GetDataPresent(DataFormats.Text)){
				this.SelectedText = (string)ido.GetData(DataFormats.Text);
			}

		}

		/// <summary>
		/// 削除
		/// </summary>
		public void Delete()
		{
			// With no selection, the character after the caret is selected so it is removed; at
			// the end of the text nothing is removed.
			if(this.SelectionLength == 0 && this.SelectionStart != this.Text.Length)
				this.SelectionLength = 1;

			//選択されている文字列を削除
			this.SelectedText="";
		}

		/// <summary>
		/// 与えられた行の文字列を返す
		/// </summary>
		/// <param name="rowIndex">行インデックス</param>
		/// <returns>該当行の文字列</returns>
		public string GetRowAt(int rowIndex)
		{
			int start,end;
			
			return this.GetRowAt(rowIndex,out start,out end);

		}

		/// <summary>
		/// Finds the row under pixel y by the characters at its left edge and at the grid's right
		/// edge; the end index steps one past the right edge so the row's line break falls inside
		/// the range. Returns empty if the range runs past Text.
		/// </summary>
		public string GetRowAtPositionY(int y,out int rowStartIndex,out int rowEndIndex )
		{
			// The start and end indexes are returned so callers can select and replace the whole
			// row.
			rowStartIndex = this.GetCharIndexFromPosition(new Point(0,y));
			rowEndIndex = this.GetCharIndexFromPosition(new Point(this.CellWidth * this.WidthCount,y));
			// Mono gives Text.Length at the right end of a last row that has no line break.
			if(rowEndIndex < this.Text.Length)
				rowEndIndex++;
			int length = rowEndIndex - rowStartIndex;
			if(this.Text.Length < rowStartIndex+length)
			{
				return "";
			}
			return this.Text.Substring(rowStartIndex,length);

		}
		/// <summary>
		/// 与えられた行の文字列を返す
		/// </summary>
		/// <param name="rowIndex">行のインデックス</param>
		/// <param name="rowStartIndex">行頭のインデックス</param>
		/// <param name="rowEndIndex">行末のインデックス</param>
		/// <returns>該当行の文字列</returns>
		public string GetRowAt(int rowIndex,out int rowStartIndex,out int rowEndIndex)
		{
			//行頭文字のインデックスを求める
			int selectedIndex = 0;
			//行インデックスを行末まで進める
			while(this.GetLineFromCharIndex(selectedIndex)< rowIndex)
			{
				// Scans forward one character at a time until a character on rowIndex is reached.
				selectedIndex++;
			}

			//現在位置の行インデックスを取得
			int currentRowIndex = GetLineFromCharIndex(selectedIndex);

			//行頭まで戻る
			int rowTopIndex = selectedIndex;
			// Steps back while characters stay on the same row, leaving rowTopIndex at the row's
			// first character.
			while(0<rowTopIndex)
			{
				rowTopIndex--;
				if(this.GetLineFromCharIndex(rowTopIndex)<currentRowIndex)
				{
					rowTopIndex++;
					break;
				}
			}


			//行末まで移動
			int rowBottomIndex = selectedIndex;
			// Stops at the first character of the next row, so the substring keeps the row's line
			// break when it has one.
			while(rowBottomIndex<this.Text.Length)
			{
				rowBottomIndex++;
				if(currentRowIndex < this.GetLineFromCharIndex(rowBottomIndex))
				{
					break;
				}
			}
			string result = this.Text.Substring(rowTopIndex , rowBottomIndex - rowTopIndex);

			rowStartIndex = rowTopIndex;
			rowEndIndex = rowBottomIndex;

			return result;
		}

		#endregion

		#region 自動的に生成されたコード

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.label.Location = new System.Drawing.Point(197, 17);
			this.label.Name = "label";
			this.label.TabIndex = 0;
			// 
			// vScrollBar
			// 
			this.vScrollBar.Location = new System.Drawing.Point(92, 17);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.TabIndex = 0;
			this.vScrollBar.Visible = false;
			// 
			// TextGrid
			// 
			this.AcceptsTab = true;
			this.AllowDrop = true;
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Controls.Add(this.label);
			this.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 128 );
			this.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.Size = new System.Drawing.Size(100, 100);
			this.KeyDown += new KeyEventHandler(this.TextGrid_KeyDown);
			this.MouseDown += new MouseEventHandler(this.TextGrid_MouseDown);
			this.SizeChanged += new EventHandler(this.TextGrid_SizeChanged);
			this.KeyPress += new KeyPressEventHandler(this.TextGrid_KeyPress);
			this.FontChanged += new System.EventHandler(this.TextGrid_FontChanged);
			this.TextChanged += new EventHandler(this.TextGrid_TextChanged);
			this.MouseEnter += new System.EventHandler(this.TextGrid_MouseEnter);
			this.MouseMove += new MouseEventHandler(this.TextGrid_MouseMove);
			this.MouseUp += new MouseEventHandler(this.TextGrid_MouseUp);
			this.MouseLeave += new System.EventHandler(this.TextGrid_MouseLeave);
			this.ResumeLayout(false);

		}
		#endregion

		private void TextGrid_MouseLeave(object sender, System.EventArgs e)
		{
			if(this.LayoutMode == LayoutMode.Pattern)
			{
				this.label.Hide();		
			}

		}

		private void TextGrid_MouseEnter(object sender, System.EventArgs e)
		{
			if(this.LayoutMode == LayoutMode.Pattern)
			{
				this.label.Show();
			}
		}

		/// <summary>
		/// 罫線モードで左ボタンが押された位置からドラッグを始める。テキストモードでは通常の選択のまま。
		/// </summary>
		private void TextGrid_MouseDown(object sender, MouseEventArgs e)
		{
			// In Text mode mouse handling is left to the RichTextBox's own selection.
			if(e.Button != MouseButtons.Left || this.LayoutMode == LayoutMode.Text)
				return;
			this.startPosition = new Point(e.X,e.Y);
			this.startCharIndex = this.GetCharIndexFromPosition(this.startPosition);
			this.endPosition = this.startPosition;
			this.endCharIndex = this.startCharIndex;
			this.IsDrag = true;
			this.AdjustLabel();
			this.label.Show();
		}

		/// <summary>
		/// ドラッグ中は終了位置を追い、長い方向で水平罫線と垂直罫線を切り替える。
		/// </summary>
		private void TextGrid_MouseMove(object sender, MouseEventArgs e)
		{
			if(!this.IsDrag)
				return;
			this.endPosition = new Point(e.X,e.Y);
			this.endCharIndex = this.GetCharIndexFromPosition(this.endPosition);
			// The longer drag axis decides: moving 5 right and 40 down gives VerticalLine; equal
			// distances, or a click without moving, give HorizontalLine. So a drag started in
			// Pattern or Rectangle mode ends in a line mode.
			LayoutMode mode = System.Math.Abs(this.endPosition.X-this.startPosition.X) < System.Math.Abs(this.endPosition.Y-this.startPosition.Y)?
				LayoutMode.VerticalLine:LayoutMode.HorizontalLine;
			if(this.LayoutMode != mode)
			{
				this.LayoutMode = mode;
			}
			this.AdjustLabel();
		}

		private void TextGrid_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
				return;
			//Y は表示領域内にしなければならない
			if(this.ClientRectangle.Height<e.Y)
			{
				// A release below the control is pulled up to the last full cell row so the end
				// row can still be found by position.
				e = new MouseEventArgs(e.Button,e.Clicks,e.X, this.ClientRectangle.Height-this.CellHeight,e.Delta);
			}

			// Records the final end point and mode; does nothing unless a drag started.
			this.TextGrid_MouseMove(sender , e);

			this.IsDrag = false;
		
			
			if(this.LayoutMode != LayoutMode.Text )
			{
				this.label.Hide();
			}
			switch(this.LayoutMode)
			{
				case LayoutMode.VerticalLine:
					// The buffers hold the text before and after, and ClearUndo empties the
					// control's own history so Undo and Redo use them.
					this.undoBuffer = this.Text;
					this.InsertVerticalLine();
					this.redoBuffer = this.Text;
					this.ClearUndo();
					break;

				case LayoutMode.HorizontalLine:
					this.undoBuffer = this.Text;
					this.InsertHorizontalLine();
					this.redoBuffer = this.Text;
					this.ClearUndo();
					break;
				case LayoutMode.Text:
				case LayoutMode.Pattern:
				case LayoutMode.Rectangle:
					break;
			}
		}


		private void TextGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if(this.LayoutMode != LayoutMode.Text)
			{
				// In line modes Shift, Ctrl+A and the T key are swallowed so they cannot change
				// the selection or type.
				if(e.Modifiers == Keys.Shift || e.Modifiers == Keys.ShiftKey )
				{
					e.Handled = true;
				}

				if(e.Modifiers == Keys.Control && e.KeyCode==Keys.A)
				{
					e.Handled = true;
				}

				if(e.KeyCode == Keys.T)
				{
					e.Handled = true;
				}
			}
			else
			{
				//Ctrl + V を処理する。
				if(e.Modifiers == Keys.Control && e.KeyCode == Keys.V )
				{
					this.Paste();
					e.Handled = true;
				}
			}

		}

		private void TextGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(this.LayoutMode != LayoutMode.Text)
			{
				// Typing t in a line mode returns to Text mode.
				if(e.KeyChar == 't')
				{
					this.LayoutMode = LayoutMode.Text;
					e.Handled=true;
				}
			}

		}
		private void TextGrid_SizeChanged(object sender, EventArgs e)
		{
			// Only the row count follows the new size.
			this.HeightCount = this.Height / this.Font.Height;
			// Mono scales the form's controls at load; the width follows WidthCount alone.
			this.AdjustSize();
		}

		private void TextGrid_TextChanged(object sender, EventArgs e)
		{
			// Sent again after each text change so the option flags stay off.
			SendMessage(Handle , EM_SETLANGOPTIONS , 0 , 0);
		}
		private void TextGrid_FontChanged(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region WinAPI
		[DllImport("User32.dll" , CharSet=CharSet.Unicode)]
		protected static extern bool HideCaret( IntPtr hWnd );
		[DllImport("User32.dll" , CharSet=CharSet.Unicode)]
		protected static extern bool ShowCaret( IntPtr hWnd );
		[DllImport("user32")]
		private static extern int SendMessage(IntPtr hWnd ,UInt32 Msg ,UInt32 wParam ,UInt32 lParam);
		#endregion



		#region 罫線
		/// <summary>
		/// Builds a horizontal line exactly as wide as the dragged columns and splices it into the
		/// start row.
		/// </summary>
		private void InsertHorizontalLine()
		{
			// An empty line string draws nothing.
			if(String.IsNullOrEmpty(this.HLineString))
			{
				return;
			}
			//罫線の長さを求める
			int lineCount = System.Math.Abs(this.StartCell.X -this.EndCell.X ) + 1;

			//罫線ストリングを生成する
			string insertString = "";
			int useLength = 0;
			bool finished = true;
			//指定文字数以内なら罫線ストリングが終わるまで繰り返し
			//超える時はループを抜ける。 
			//指定文字数以下でも、指定文字数以内で罫線が切れる場合はループを抜ける
			while(finished)
			{
				// Repeats HLineString characters, adding their byte widths, until the span is
				// filled. A two-byte character that would overshoot is dropped and a space takes
				// its place. Example: "─" (two bytes) over 5 columns adds two of them (4 bytes),
				// the third would make 6, so the result is "── ".
				foreach(char c in this.HLineString.ToCharArray())
				{
					useLength+=this.sjisEncoding.GetByteCount(new char[]{c});
					if(lineCount <= useLength)
					{
						if(lineCount == useLength)
						{
							insertString+=c.ToString();
						}
						finished = false;
						break;
					}
					else
					{
						insertString+=c.ToString();
					}

				}
			}
			if(lineCount < useLength)
			{
				insertString+=" ";
			}
			this.InsertStringAtPositionY(insertString ,this.startPosition.Y,StartCell.X,EndCell.X );
		}
		
		
		/// <summary>
		/// Draws one character per row down the dragged rows, cycling through VLineString, always
		/// at the drag's start column.
		/// </summary>
		private void InsertVerticalLine()
		{
			// An empty line string draws nothing.
			if(String.IsNullOrEmpty(this.VLineString))
			{
				return;
			}
			//罫線の長さを求める
			int lineCount = System.Math.Abs(this.StartCell.Y -this.EndCell.Y ) + 1;
			// The line is never longer than the rows visible in the control.
			if(this.HeightCount < lineCount)
			{
				lineCount = this.HeightCount;
			}
			
			int insertIndex = this.StartCell.X;
			
			//挿入する回数
			int count = 0;
			//罫線ストリングのインデックスカウンタ
			int strCount = 0;
			int lineCenterGap = 0;
			//全角のストリング文字が含まれていたらｗ中心を空けるのため。
			foreach(char c in this.VLineString.ToCharArray())
			{
				// A two-byte character fills two columns, so the span becomes start column to
				// start column + 1.
				if(this.sjisEncoding.GetByteCount(new char[]{c}) == 2)
				{
					lineCenterGap = 1;
					break;
				}
			}
			//罫線を挿入する
			int gapCount = 0;

			// Starts from the upper drag point whichever way the user dragged.
			int y = this.startPosition.Y<this.endPosition.Y?this.startPosition.Y:this.endPosition.Y;
			while(count<lineCount)
			{
				this.InsertStringAtPositionY(this.VLineString[strCount].ToString() , y+gapCount , insertIndex , insertIndex+lineCenterGap);
				// Each step moves down one row, in pixels, because rows are found by position.
				gapCount+=this.Font.Height;
				count++;
				strCount++;
				if(this.VLineString.Length<=strCount)
				{
					strCount = 0;
				}
			}
		}

		/// <summary>
		/// Rewrites the row under pixel y so insertString fills columns start..end, keeping the
		/// text on both sides aligned by Shift_JIS byte columns. A y outside the control leaves the
		/// row untouched.
		/// </summary>
		private void InsertStringAtPositionY(string insertString , int y , int start , int end)
		{
			if(y < 0 || this.Height < y)
			{
				return;
			}



			//開始、終了の大小をチェック
			//小さくない場合は入れ替え
			int mem;
			if(end<start)
			{
				mem = start;
				start = end;
				end = mem;
			}
			//ドットの長さを決める
			int dotCount = end - start +1;

			int rowStart,rowEnd;

			string str = this.GetRowAtPositionY(y  , out rowStart , out rowEnd);

			// Tabs become six spaces so the byte count matches columns.
			str = str.Replace("\t" , "      ");


			int byteCount = 0;//ファイルの文字バイト数
			int charCount = 0;//ファイルの文字数
			string str1;
			string str2;

			int s;
			int fillCount;
			string str3;
			
			string endLiteral;
			// The row's line break is removed for counting and added back before replacing.
			if(str.EndsWith("\n"))
			{
				endLiteral="\n";
				str = str.TrimEnd(new char[]{'\n'});
			}
			else
			{
				endLiteral="";
			}

			//文字列のバイト数
			s = this.sjisEncoding.GetByteCount(str);
			fillCount = start - s;
			int strCount = str.Length;
			str3 = "";


			//end 列で挿入される場合
			if(s < start)
			{
				while(str3.Length<fillCount)
					str3+=" ";

				if(str.EndsWith("\n"))
				{
					str1 = str.TrimEnd(new char[]{'\n'});
					str2 = "\n";
				}
				else
				{
					str1 = str;
					str2 = "";
				}
			}
			//途中文字に挿入される場合。
			else
			{
				//0--startの間にある文字数を求める
				
				

				foreach(char c in str.ToCharArray())
				{
					// Walks to the start column; if a two-byte character straddles it, charCount
					// steps back so that character falls outside the prefix.
					byteCount+=  this.sjisEncoding.GetByteCount(new char[]{c});
					charCount++;
					if(start==byteCount)
					{
						break;
					}
					else if(start<byteCount)
					{
						charCount--;
						break;
					}
				}
				
				// A split character is replaced by one space in the prefix; byteCount 1 counts its
				// second half as already inside the span, and charCount++ skips it.
				if(start == 0||start == byteCount)
				{
					//最終文字で終わる場合
					str1 = str.Substring(0,charCount);
					byteCount = 0;
				}
				else
				{
					//全角　＝　半角２文字換算
					str1 = str.Substring(0,charCount)+" ";
					byteCount = 1;
					charCount++;
				}

				
				//startから　end までの文字数を求める
				foreach(char c in str.ToCharArray(charCount , strCount - charCount))
				{
					// Consumes characters the inserted text covers until their width reaches
					// dotCount.
					byteCount+=  this.sjisEncoding.GetByteCount(new char[]{c});
					charCount++;

					if(dotCount == byteCount || dotCount<byteCount)
					{
						break;
					}
				}
				if(byteCount<=dotCount || byteCount==0)
				{
					if(str.Length!=charCount)
						str2 = str.Substring(charCount , str.Length - charCount );
					else
						str2 = "";
				}
				else
				{
			
					// The last covered character overran the span by one column, so a space stands
					// in for its second half. Example: row "あいう", columns 3..4, "─" gives "あ ─ ",
					// still 6 columns.
					str2 = " "+str.Substring(charCount , str.Length - charCount );
				}

			}

			string insStr = str1 + str3+insertString+str2;
			// Pads the inserted text with spaces up to dotCount columns when insertString is
			// narrower than the span; the spaces go before the rest of the row.
			int fillCount1 = dotCount - this.sjisEncoding.GetByteCount(insertString);
			//残りをスペースで埋める
			for(;0<fillCount1;fillCount1--)
			{
				// Spaces go before the rest of the row, after insertString.
				insStr = insStr.Insert(insStr.Length - str2.Length, " ");
			}

			// Replacing the selection puts the rebuilt row into RichTextBox's own undo history, which
			// Mono cannot undo, so TextGrid_MouseUp clears it and Undo and Redo use the saved text.
			this.Select(rowStart , rowEnd-rowStart);
			// A row that had a line break keeps one, unless the rebuilt text already ends with it.
			if(!insStr.EndsWith("\n"))
			{
				insStr +=endLiteral;
			}

			this.SelectedText = insStr;
			this.SelectionLength = 0;
		}

		/// <summary>
		/// Same splice as InsertStringAtPositionY, but the row is chosen by its index through
		/// GetRowAt instead of by pixel position, and there is no range check.
		/// </summary>
		private void InsertString(string insertString ,int rowIndex  ,int start ,int end)
		{
			//開始、終了の大小をチェック
			//小さくない場合は入れ替え
			int mem;
			if(end<start)
			{
				mem = start;
				start = end;
				end = mem;
			}
			
			//ドットの長さを決める
			int dotCount = end - start +1;

			int rowStart,rowEnd;

			string str = this.GetRowAt(rowIndex  , out rowStart , out rowEnd);
			
			str = str.Replace("\t" , "      ");


			int byteCount = 0;//ファイルの文字バイト数
			int charCount = 0;//ファイルの文字数
			string str1;
			string str2;

			int s;
			int fillCount;
			string str3;
			
			string endLiteral;
			if(str.EndsWith("\n"))
			{
				endLiteral="\n";
				str = str.TrimEnd(new char[]{'\n'});
			}
			else
			{
				endLiteral="";
			}

			//文字列のバイト数
			s = this.sjisEncoding.GetByteCount(str);
			fillCount = start - s;
			int strCount = str.Length;
			str3 = "";


			//end 列で挿入される場合
			if(s < start)
			{
				while(str3.Length<fillCount)
					str3+=" ";

				if(str.EndsWith("\n"))
				{
					str1 = str.TrimEnd(new char[]{'\n'});
					str2 = "\n";
				}
				else
				{
					str1 = str;
					str2 = "";
				}
			}
				//途中文字に挿入される場合。
			else
			{
				//0--startの間にある文字数を求める
			

				foreach(char c in str.ToCharArray())
				{
					byteCount+=  this.sjisEncoding.GetByteCount(new char[]{c});
					charCount++;
					if(start==byteCount)
					{
						break;
					}
					else if(start<byteCount)
					{
						charCount--;
						break;
					}
				}
				
				if(start == 0||start == byteCount)
				{
					//最終文字で終わる場合
					str1 = str.Substring(0,charCount);
					byteCount = 0;
				}
				else
				{
					//全角　＝　半角２文字換算
					str1 = str.Substring(0,charCount)+" ";
					byteCount = 1;
					charCount++;
				}

			
				//startから　end までの文字数を求める
				foreach(char c in str.ToCharArray(charCount , strCount - charCount))
				{
					byteCount+=  this.sjisEncoding.GetByteCount(new char[]{c});
					charCount++;
				
					if(dotCount == byteCount || dotCount<byteCount)
					{
						break;
					}
				}
				if(byteCount<=dotCount || byteCount==0)
				{
					if(str.Length!=charCount)
						str2 = str.Substring(charCount , str.Length - charCount );
					else
						str2="";
				}
				else
				{
					str2 = " "+str.Substring(charCount , str.Length - charCount );
				}
			
			}

			string insStr = str1 + str3+insertString+str2;
			int fillCount1 = dotCount - this.sjisEncoding.GetByteCount(insertString);
			//残りをスペースで埋める
			for(;0<fillCount1;fillCount1--)
			{
				insStr = insStr.Insert(insStr.Length - str2.Length, " ");
			}

			this.Select(rowStart , rowEnd-rowStart);
			
			if(!insStr.EndsWith("\n"))
			{
				insStr +=endLiteral;
			}
			this.SelectedText = insStr;
			this.SelectionLength = 0;
		}
		#endregion

		#region 貼り付け可能
		/// <summary>
		/// 貼り付け可能ならTrueを返す
		/// </summary>
		public bool CanPaste
		{
			get
			{
				//クリップボードからデータを取得 戻り値 = IDataObject 型
				IDataObject ido = Clipboard.GetDataObject();
				//オブジェクトが Text 型をサポートしているかのフラグ
				return ido != null && ido.GetDataPresent(DataFormats.Text);
			}
		}
		#endregion

		#region FontSize
		public float FontSize
		{
			get
			{
				return this.Font.Size;
			}
			set
			{
				// Fixed font face in pixel units; Initialize then recomputes the cell sizes and
				// row count from the new font.
				this.Font = new Font("ＭＳ ゴシック" , value , FontStyle.Regular , GraphicsUnit.Pixel , 128);
				this.Initialize();
			}
		}
		#endregion

		#region ModeChanged
		public delegate void ModeChangedEventHandler(object sender , EventArgs e);
		public event ModeChangedEventHandler ModeChanged;
		
		/// <summary>
		/// Raised by the LayoutMode and LineWeight setters.
		/// </summary>
		protected virtual void OnModeChanged(EventArgs e)
		{
			if(ModeChanged != null)	ModeChanged(this,e);
		}
		#endregion


		#region 左右中央罫線
		/// <summary>
		/// Rebuilds a row with its leading and trailing spaces, tabs and line breaks removed, then
		/// pads its left so the text sits at the left, center or right of WidthCount columns.
		/// Example: WidthCount 80 and "abc" give 77 leading spaces for Right and 38 for Center;
		/// text wider than 80 gets none.
		/// </summary>
		public void SetRowAlign(int rowIndex, TextAlign align)
		{
			int start,end;
			string str  = this.GetRowAt(rowIndex ,out start, out end);
			int strLength = str.Length;
			str = str.Trim(new char[]{'\n','\t',' '});
			int elseSpace = this.WidthCount - this.sjisEncoding.GetByteCount(str);
			
			int ls;
			switch(align)
			{
				case TextAlign.Left:
					elseSpace = 0;
					break;
				case TextAlign.Center:
					elseSpace/=2;
					break;
			}
			

			
			for(ls=0;ls<elseSpace;ls++)
			{
				str = " "+str;
			}
			// A line break is always added, even if the row had none.
			str+="\n";
			
			// The old row is removed by its original length, line break included, before the new
			// one is inserted.
			this.Text = this.Text.Remove(start , strLength);
			this.Text = this.Text.Insert(start , str);

			this.Select(start , 0);

		}
		#endregion

		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// True when the control can undo itself or a line insertion has saved its earlier text.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				if(base.CanUndo)
				{
					return base.CanUndo;
				}
				else
				{
					if(this.undoBuffer.Length!=0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}

			}
		}

		/// <summary>
		/// True when the control can redo itself or a line insertion has saved its resulting text.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				if(base.CanRedo)
				{
					return base.CanRedo;
				}
				else
				{
					if(this.redoBuffer.Length!=0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}

			}
		}

	}
}
