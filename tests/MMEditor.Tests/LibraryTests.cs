/*
 * UI tests for the line-style and pattern libraries. Entries added or deleted through their edit
 * dialogs must appear in the matching menus, draw or insert into the grid, and be read back from
 * Library.xml in the start folder after a restart.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MME;
using Xunit;

namespace MMEditor.Tests
{
	public class LibraryTests
	{
		/// <summary>
		/// text names the dialog's content box (textLine or textPattern). When warned is true, a
		/// second answer is queued inside the first, so the warning that buttonAdd raises is closed
		/// before Close is clicked.
		/// </summary>
		static void Edit(MainForm form, string menu, string text, string name, string value, bool warned = false)
		{
			Harness.Answer(f =>
			{
				((TextBox)Harness.Get(f, "textName")).Text = name;
				((TextBox)Harness.Get(f, text)).Text = value;
				// The warning opens over the dialog, so the newest open form is closed.
				if (warned) Harness.Answer(_ => Application.OpenForms[Application.OpenForms.Count - 1].Close());
				((Button)Harness.Get(f, "buttonAdd")).PerformClick();
				((Button)Harness.Get(f, "buttonClose")).PerformClick();
			});
			Harness.Click(form, menu);
		}

		static void Delete(MainForm form, string menu, int count)
		{
			Harness.Answer(f =>
			{
				// Each press removes the selected row, which is the first one when the dialog
				// opens. The callers pass counts that shorten or empty the default lists.
				for (int i = 0; i < count; i++) ((Button)Harness.Get(f, "buttonDelete")).PerformClick();
				((Button)Harness.Get(f, "buttonClose")).PerformClick();
			});
			Harness.Click(form, menu);
		}

		static MenuItem Last(MainForm form, string menu)
		{
			Menu.MenuItemCollection items = ((MenuItem)Harness.Get(form, menu)).MenuItems;
			// A newly added entry is appended at the end of its menu.
			return items[items.Count - 1];
		}

		[Fact]
		public void CustomLineAddedIsDrawnInCustomLineMode()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			Edit(form, "menuEditLine", "textLine", "星", "★☆");
			Assert.Equal("星", Last(form, "menuSelectLine").Text);
			Last(form, "menuSelectLine").PerformClick();
			Harness.Click(form, "menuModLineC");
			TextGrid grid = Harness.Grid(form);
			// The grid's mouse handlers are called by name: a press at (1,1) and a release eight
			// cells to the right make a horizontal drag along the first row.
			Harness.Call(grid, "TextGrid_MouseDown", grid, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
			Harness.Call(grid, "TextGrid_MouseUp", grid, new MouseEventArgs(MouseButtons.Left, 1, grid.CellWidth * 8 + 1, 1, 0));
			// Only the start is checked, so the exact end of the drawn line does not matter.
			Assert.StartsWith("★☆★☆", grid.Text);
		}

		[Fact]
		public void TwoLinePatternAddedIsInsertedAtTheCaret()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			Edit(form, "menuEditPattern", "textPattern", "箱", "┌┐\r\n└┘");
			Last(form, "menuInsPattern").PerformClick();
			// Rows are stored joined by "\n", so the "\r\n" typed into the dialog reaches the grid
			// as "\n".
			Assert.Equal("┌┐\n└┘", Harness.Grid(form).Text);
		}

		[Fact]
		public void EmptyNameIsRefusedAndDeletedEntriesStayDeletedAfterRestart()
		{
			string dir = Harness.NewFolder();
			MainForm form = Harness.Start(dir);
			// The empty name triggers the warning and nothing is added, so the default three lines
			// remain.
			Edit(form, "menuEditLine", "textLine", "", "★", true);
			Assert.Equal(3, ((MenuItem)Harness.Get(form, "menuSelectLine")).MenuItems.Count);
			Delete(form, "menuEditLine", 1);
			// MainForm_Closed is called by name to write the library without closing the window;
			// Start on the same folder then reads what it wrote.
			Harness.Call(form, "MainForm_Closed", form, EventArgs.Empty);
			form = Harness.Start(dir);
			// The first row was selected when the dialog opened, so it was the one deleted, and
			// the former second entry is now first.
			Assert.Equal("□□□□□", ((MenuItem)Harness.Get(form, "menuSelectLine")).MenuItems[0].Text);
			Assert.Equal(2, ((MenuItem)Harness.Get(form, "menuSelectLine")).MenuItems.Count);

			// Emptied lists are saved empty and start empty.
			Delete(form, "menuEditLine", 2);
			Delete(form, "menuEditPattern", 3);
			Harness.Call(form, "MainForm_Closed", form, EventArgs.Empty);
			form = Harness.Start(dir);
			Assert.Empty(((MenuItem)Harness.Get(form, "menuSelectLine")).MenuItems);
			Assert.Empty(((MenuItem)Harness.Get(form, "menuInsPattern")).MenuItems);
		}

		[Fact]
		public void AnEmptyCustomLineFromTheLibraryDrawsNothing()
		{
			string dir = Harness.NewFolder();
			// A hand-written library with a single line entry whose CDATA is empty.
			File.WriteAllText(Path.Combine(dir, "Library.xml"), "<library><lines><line name=\"空\"><![CDATA[]]></line></lines></library>");
			MainForm form = Harness.Start(dir);
			TextGrid grid = Harness.Grid(form);
			grid.Text = "abcd\nabcd\nabcd\n";
			Harness.Click(form, "menuModLineC");
			int h = grid.Font.Height;
			// A vertical drag down the third cell column and then a horizontal drag along the
			// first row must both leave the text as it was.
			TextGridTests.Drag(grid, 2 * grid.CellWidth + 2, 2, 2 * grid.CellWidth + 2, 2 * h + 2);
			TextGridTests.Drag(grid, 2, 2, 3 * grid.CellWidth + 2, 2);
			Assert.Equal("abcd\nabcd\nabcd\n", grid.Text);
			form.Dispose();
		}
	}
}
