/*
 * Checks line drawing in the text grid by feeding its mouse handlers a simulated drag, and checks
 * how many chars fit in a row. The test text repeats one 16-letter line. Pointer positions are
 * built from CellWidth and the font height, so each one lands inside a known cell.
 */
using System.Windows.Forms;
using MME;
using Xunit;

namespace MMEditor.Tests
{
	public class TextGridTests
	{
		/// <summary>
		/// Calls the protected mouse handlers in press, move, release order with the left button,
		/// which acts as one drag from the first point to the second.
		/// </summary>
		internal static void Drag(TextGrid grid, int x1, int y1, int x2, int y2)
		{
			Harness.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
			Harness.Call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
			Harness.Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
		}

		static TextGrid Grid(out MainForm form)
		{
			form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = "abcdefghijklmnop\nabcdefghijklmnop\nabcdefghijklmnop\nabcdefghijklmnop\nabcdefghijklmnop\n";
			return grid;
		}

		[Fact]
		public void AHorizontalDragWritesARunOverTheDraggedColumnsAndUndoRedoIt()
		{
			MainForm form;
			TextGrid grid = Grid(out form);
			Harness.Click(form, "menuModLine");
			int h = grid.Font.Height;
			// Drags along row 1 at mid height, from 2 pixels into cell 4 to cell 8.
			Drag(grid, 4 * grid.CellWidth + 2, h + h / 2, 8 * grid.CellWidth + 2, h + h / 2);
			// The five cells e to i become two bars and a space, so each bar fills two cells. Row
			// 0 stays untouched.
			Assert.Equal("abcd── jklmnop", grid.GetRowAt(1).TrimEnd('\n'));
			Assert.Equal("abcdefghijklmnop", grid.GetRowAt(0).TrimEnd('\n'));
			Assert.True(((MenuItem)Harness.Get(form, "menuModLine")).Checked);

			Harness.Click(form, "menuUndo");
			Assert.Equal("abcdefghijklmnop", grid.GetRowAt(1).TrimEnd('\n'));
			Harness.Click(form, "menuRedo");
			Assert.Equal("abcd── jklmnop", grid.GetRowAt(1).TrimEnd('\n'));

			// The last row, with no line break after it, keeps its text.
			grid.Text = "first row\nlast row of text";
			Drag(grid, 5 * grid.CellWidth + 2, h + h / 2, 8 * grid.CellWidth + 2, h + h / 2);
			// Cells 5 to 8 hold "row " and become two bars.
			Assert.Equal("first row\nlast ──of text", grid.Text);
			form.Dispose();
		}

		[Fact]
		public void AVerticalDragWritesOneBarOnEachOfTheFourteenDraggedRowsInOneColumn()
		{
			MainForm form;
			TextGrid grid = Grid(out form);
			// This gives sixteen rows in all, numbered 0 to 15.
			grid.Text = grid.Text + grid.Text + grid.Text + "abcdefghijklmnop\n";
			Harness.Click(form, "menuModLineB");
			int h = grid.Font.Height;
			// Drags down column 2 from row 1 to row 14.
			Drag(grid, 2 * grid.CellWidth + 2, h + 2, 2 * grid.CellWidth + 2, 14 * h + 2);
			Assert.Equal(LayoutMode.VerticalLine, grid.LayoutMode);
			Assert.True(((MenuItem)Harness.Get(form, "menuModLineB")).Checked);
			Assert.Equal("abcdefghijklmnop", grid.GetRowAt(0).TrimEnd('\n'));
			for (int row = 1; row <= 14; row++)
			{
				// In each dragged row, one bar replaces c and d. Rows 0 and 15 lie outside the
				// drag and keep their text.
				Assert.Equal("ab┃efghijklmnop", grid.GetRowAt(row).TrimEnd('\n'));
			}
			Assert.Equal("abcdefghijklmnop", grid.GetRowAt(15).TrimEnd('\n'));
			form.Dispose();
		}

		[Fact]
		public void AtTheFirstStartARowHoldsExactlyTheCharsPerLine()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = new string('1', 81);
			// At the first start a row holds 80 chars: index 79 is the last one on row 0 and index
			// 80 begins row 1. A full-width char takes two cells, so only 40 of them fit.
			Assert.Equal(0, grid.GetLineFromCharIndex(79));
			Assert.Equal(1, grid.GetLineFromCharIndex(80));
			grid.Text = new string('全', 41);
			Assert.Equal(0, grid.GetLineFromCharIndex(39));
			Assert.Equal(1, grid.GetLineFromCharIndex(40));
			form.Dispose();
		}
	}
}
