/*
 * Tests the line-drawing palette opened by toolbar button index 10. Choosing a piece hides the
 * palette and inserts that piece at the caret. Closing the palette writes nothing and keeps the
 * instance for reuse. Each test starts MainForm in a new temp folder and ends with
 * Licence.DeleteRegistry.
 */
using System;
using System.Windows.Forms;
using MME;
using Xunit;

namespace MMEditor.Tests
{
	public class LineFormTests
	{
		[Fact]
		public void ToolBarPaletteWritesTheChosenPieceAtTheCaret()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = "Menu\nline";
			// Offset 5 is the start of "line" after "Menu\n", so the piece is inserted before 'l'.
			grid.Select(5, 0);
			Harness.ClickToolBar(form, 10);
			LineForm lineForm = (LineForm)Harness.Get(form, "lineForm");
			Assert.True(lineForm.Visible);
			((Button)Harness.Get(lineForm, "buttonThinTopLeft")).PerformClick();
			Assert.False(lineForm.Visible);
			Assert.Equal("Menu\n┌line", grid.Text);
			Licence.DeleteRegistry();
		}

		/// <summary>
		/// The close box only hides the palette, with Line emptied: the piece chosen before is not
		/// written again, and the same palette opens once more.
		/// </summary>
		[Fact]
		public void ClosingThePaletteWritesNothingAndKeepsItForReuse()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = "Menu\nline";
			grid.Select(4, 0);
			LineForm lineForm = (LineForm)Harness.Get(form, "lineForm");
			Harness.ClickToolBar(form, 10);
			((Button)Harness.Get(lineForm, "buttonHeavyCross")).PerformClick();
			// The palette is reopened after ╋ was written at offset 4; closing it must not write ╋
			// a second time.
			Harness.ClickToolBar(form, 10);
			lineForm.Close();
			Assert.False(lineForm.IsDisposed || lineForm.Visible);
			Assert.Equal("Menu╋\nline", grid.Text);
			Harness.ClickToolBar(form, 10);
			Assert.True(lineForm.Visible);
			lineForm.Close();
			Licence.DeleteRegistry();
		}
	}
}
