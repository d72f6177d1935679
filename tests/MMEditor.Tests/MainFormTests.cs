/*
 * UI tests for the main window. They cover the settings and library files written beside the
 * executable, saving and loading projects, text and HTML export, editing and undo, mode changes
 * kept in step across menu, toolbar and keyboard, row alignment, font size and the help file. Each
 * test starts a MainForm on a fresh folder through Harness and reaches private members by name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MME;
using Xunit;

namespace MMEditor.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void ClosingKeepsSettingsAndLibraryBesideTheExeForTheNextStart()
		{
			string dir = Harness.NewFolder();
			MainForm form = Harness.Start(dir);
			Harness.Click(form, "menuLarge");
			Harness.Grid(form).WidthCount = 40;
			form.Size = new Size(600, 450);
			// Closing the window writes both files into the start folder.
			form.Close();
			Assert.True(File.Exists(Path.Combine(dir, "MMEditor.settings")));
			Assert.True(File.Exists(Path.Combine(dir, "Library.xml")));

			form = Harness.Start(dir);
			// menuLarge gives a 16-point font, and the check mark, cell count and window size all
			// come back from the settings file.
			Assert.Equal(16f, Harness.Grid(form).FontSize);
			Assert.True(((MenuItem)Harness.Get(form, "menuLarge")).Checked);
			Assert.Equal(40, Harness.Grid(form).WidthCount);
			Assert.Equal(new Size(600, 450), form.Size);
			// The line library, left untouched, still holds its three default entries.
			Assert.Equal(3, ((MenuItem)Harness.Get(form, "menuSelectLine")).MenuItems.Count);
			form.Dispose();
		}

		[Fact]
		public void NewProjectAsksFirstThenCancelKeepsAndNoEmptiesTheGrid()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.SelectedText = "draft";
			// Cancel on the save prompt keeps the text. Toolbar button 0 runs the same command as
			// menuNew.
			Harness.Answer(f => f.DialogResult = DialogResult.Cancel);
			Harness.ClickToolBar(form, 0);
			Assert.Equal("draft", grid.Text);
			Harness.Answer(f => f.DialogResult = DialogResult.No);
			Harness.Click(form, "menuNew");
			// No discards the text without saving and resets the caption to the unnamed project.
			Assert.Equal("", grid.Text);
			Assert.Equal("unknown - 「メル友」", form.Text);
			form.Dispose();
		}

		[Fact]
		public void ASavedProjectOpensAtStartWithItsTextAndSettings()
		{
			string dir = Harness.NewFolder();
			string path = Path.Combine(dir, "vol1.mprj");
			MainForm form = Harness.Start(dir);
			// The text holds XML markup characters and a "]]>" sequence, and the round trip must
			// return them unchanged.
			Harness.Grid(form).Text = "メル友 <&>\n┏━━┓\n┃]]>┃\n";
			Harness.Grid(form).WidthCount = 40;
			Harness.Set(form, "MarginLeft", 2);
			Harness.Set(form, "EncodingType", EncodingType.UTF8);
			Harness.Set(form, "YearType", YearType.JpnK);
			Harness.Set(form, "BreakType", BreakType.Other);
			Harness.Set(form, "DispType", DispType.YM);
			Harness.Set(form, "BreakString", "-");
			Harness.Set(form, "Header", "HEAD\n]]>");
			Harness.Set(form, "Footer", "FOOT");
			// SaveProject is called by name with a path, so no save dialog is shown; the caption
			// takes the file name without its extension.
			Harness.Call(form, "SaveProject", path);
			Assert.Equal("vol1 - 「メル友」", form.Text);
			form.Dispose();

			form = Harness.Start(Harness.NewFolder(), path);
			Assert.Equal("メル友 <&>\n┏━━┓\n┃]]>┃\n", Harness.Grid(form).Text);
			Assert.Equal(40, Harness.Grid(form).WidthCount);
			Assert.Equal(2, Harness.Get(form, "MarginLeft"));
			Assert.Equal(EncodingType.UTF8, Harness.Get(form, "EncodingType"));
			Assert.Equal(YearType.JpnK, Harness.Get(form, "YearType"));
			Assert.Equal(BreakType.Other, Harness.Get(form, "BreakType"));
			Assert.Equal(DispType.YM, Harness.Get(form, "DispType"));
			Assert.Equal("-", Harness.Get(form, "BreakString"));
			Assert.Equal("HEAD\n]]>", Harness.Get(form, "Header"));
			Assert.Equal("FOOT", Harness.Get(form, "Footer"));
			Assert.Equal("vol1 - 「メル友」", form.Text);
			// A project that has just been opened counts as unchanged.
			Assert.False((bool)Harness.Get(form, "isChange"));
			form.Dispose();
		}

		[Fact]
		public void TheProjectReaderTakesTextOnlyFromCDataAndAnEmptySeparatorAsEmpty()
		{
			string path = Path.Combine(Harness.NewFolder(), "plain.mprj");
			// The header is plain element text, not CDATA, so it is ignored and the default header
			// stays. The CDATA text is taken as it stands, so "&amp;" is not decoded, and the
			// empty string element gives an empty separator.
			File.WriteAllText(path, "<project>\n <date>\n  <string />\n </date>\n <header>plain</header>\n <text><![CDATA[a<b>&amp;]]></text>\n</project>");
			MainForm form = Harness.Start(Harness.NewFolder(), path);
			Assert.Equal("a<b>&amp;", Harness.Grid(form).Text);
			Assert.Equal("----------\n  Header  \n----------", Harness.Get(form, "Header"));
			Assert.Equal("", Harness.Get(form, "BreakString"));
			form.Dispose();
		}

		[Fact]
		public void TextExportPadsWithTheMarginTrimsRowEndsAndUsesTheEncoding()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			Harness.Grid(form).Text = "ab  \n\t\n  全角\t \n";
			Harness.Set(form, "MarginLeft", 2);
			Harness.Set(form, "EncodingType", EncodingType.Unicode);
			string path = Path.Combine(Harness.NewFolder(), "out.txt");
			Harness.Call(form, "SaveText", path);
			byte[] bytes = File.ReadAllBytes(path);
			// Encoding.Unicode writes the UTF-16 little-endian byte order mark first.
			Assert.Equal(new byte[] { 0xFF, 0xFE }, new byte[] { bytes[0], bytes[1] });
			// Each row is trimmed at its end and given two spaces of margin. The tab-only row
			// trims to an empty line, and "  全角\t " keeps its own two leading spaces, four in all.
			// The final "\n" adds no extra line.
			Assert.Equal(new string[] { "  ab", "", "    全角" }, File.ReadAllLines(path, Encoding.Unicode));
			form.Dispose();
		}

		[Fact]
		public void HtmlExportEscapesKeepsSpacesAndBreaksEachRow()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			Harness.Grid(form).Text = "a<b> & \"c\"  d\n\tx\n";
			Harness.Set(form, "EncodingType", EncodingType.UTF8);
			string path = Path.Combine(Harness.NewFolder(), "out.htm");
			Harness.Call(form, "SaveHtml", path);
			string html = File.ReadAllText(path, Encoding.UTF8);
			Assert.Contains("<title>unknown</title>", html);
			// Every space becomes &nbsp;, even a single one; <, >, & and the quote are escaped;
			// and each row ends with <br>.
			Assert.Contains("\na&lt;b&gt;&nbsp;&amp;&nbsp;&quot;c&quot;&nbsp;&nbsp;d<br>\n", html.Replace("\r\n", "\n"));
			// The tab is written as four &nbsp;.
			Assert.Contains("\n&nbsp;&nbsp;&nbsp;&nbsp;x<br>\n</body>", html.Replace("\r\n", "\n"));
			form.Dispose();
		}

		[Fact]
		public void EditMenuCutsCopiesPastesDeletesAndSelectsAllOnlyInTextMode()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = "abcdef";
			grid.Select(0, 2);
			Harness.Click(form, "menuCopy");
			grid.Select(6, 0);
			Harness.Click(form, "menuPaste");
			// The copied "ab" was pasted at offset 6, at the end of the text.
			Assert.Equal("abcdefab", grid.Text);
			grid.Select(2, 2);
			Harness.Click(form, "menuCut");
			Assert.Equal("abefab", grid.Text);
			grid.Select(0, 0);
			Harness.Click(form, "menuDelete");
			// With an empty selection, Delete removes the character after the caret.
			Assert.Equal("befab", grid.Text);
			grid.Text = "befab\n\n";
			grid.Select(7, 0);
			Harness.Click(form, "menuAll");
			// Select all takes the whole text, trailing empty lines included, even when the caret
			// is at the end.
			Assert.Equal("befab\n\n", grid.SelectedText);

			MenuItem edit = (MenuItem)Harness.Get(form, "menuEdit");
			// Toolbar button 6 leaves text mode. After that, Ctrl+A selects nothing, and calling
			// OnPopup by name shows that the edit menu disables menuAll.
			Harness.ClickToolBar(form, 6);
			Harness.Key(grid, Keys.Control | Keys.A);
			Assert.Equal("", grid.SelectedText);
			Harness.Call(edit, "OnPopup", EventArgs.Empty);
			Assert.False(((MenuItem)Harness.Get(form, "menuAll")).Enabled);
			form.Dispose();
		}

		[Fact]
		public void UndoAndRedoKeysWorkWithoutOpeningTheEditMenu()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.SelectedText = "word\n";
			Harness.Key(grid, Keys.Control | Keys.Z);
			Assert.Equal("", grid.Text);
			Harness.Key(grid, Keys.Control | Keys.Y);
			Assert.Equal("word\n", grid.Text);

			Harness.Click(form, "menuModLine");
			int h = grid.Font.Height;
			// In line mode, a drag across the first row replaces that row's text with a drawn
			// rule. Undo and redo then restore it and repeat it as a single step.
			TextGridTests.Drag(grid, 2, h / 2, 3 * grid.CellWidth + 2, h / 2);
			Assert.Equal("──\n", grid.Text);
			Harness.Key(grid, Keys.Control | Keys.Z);
			Assert.Equal("word\n", grid.Text);
			Harness.Key(grid, Keys.Control | Keys.Y);
			Assert.Equal("──\n", grid.Text);
			form.Dispose();
		}

		[Fact]
		public void ModeMenuToolBarAndTheTKeyKeepMenuCheckAndButtonInStep()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			ToolBar bar = (ToolBar)Harness.Get(form, "toolBar");
			// Toolbar button 7 is the double-line mode, 8 the custom line mode and 5 text mode.
			// The menu check and the pushed button follow whichever way the mode is changed.
			Harness.ClickToolBar(form, 7);
			Assert.Equal(LineWeight.Double, grid.LineWeight);
			Assert.True(((MenuItem)Harness.Get(form, "menuModLineB")).Checked);
			Assert.True(bar.Buttons[7].Pushed);
			Harness.Click(form, "menuModLineC");
			Assert.True(bar.Buttons[8].Pushed);
			Assert.False(bar.Buttons[7].Pushed);
			// Pressing t in the grid switches to text mode.
			Harness.Call(grid, "OnKeyPress", new KeyPressEventArgs('t'));
			Assert.Equal(LayoutMode.Text, grid.LayoutMode);
			Assert.True(((MenuItem)Harness.Get(form, "menuModText")).Checked);
			Assert.True(bar.Buttons[5].Pushed);
			form.Dispose();
		}

		[Fact]
		public void AlignButtonsPadTheSelectedRowsWithinTheCharsPerLine()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.WidthCount = 10;
			grid.Text = "abc\n  全角\nzz\n";
			grid.Select(0, 6);
			// The selection covers the first two rows, and button 14 aligns them right within ten
			// cells. "abc" gets seven spaces; "  全角" loses its own indent and gets six, so each of
			// its two characters counts as two cells.
			Harness.ClickToolBar(form, 14);
			Assert.Equal("       abc\n      全角\nzz\n", grid.Text);
			grid.Select(0, 12);
			Harness.ClickToolBar(form, 13);
			// Button 13 centres the rows. 10 - 3 = 7 cells spare leaves 3 on the left, and 10 - 4
			// = 6 also leaves 3.
			Assert.Equal("   abc\n   全角\nzz\n", grid.Text);
			grid.Select(0, 8);
			Harness.ClickToolBar(form, 12);
			// Button 12 aligns left by removing the indent.
			Assert.Equal("abc\n全角\nzz\n", grid.Text);
			grid.Text = "aa\nbb\ncc\ndd\n";
			grid.Select(0, 8);
			Harness.ClickToolBar(form, 14);
			// Offsets 0 to 8 end on the third row's line break, so dd is untouched; each two-cell
			// row gets eight spaces.
			Assert.Equal("        aa\n        bb\n        cc\ndd\n", grid.Text);
			// With no selection, the caret's own line is aligned, also at its start.
			grid.Select(11, 0);
			Harness.ClickToolBar(form, 12);
			Assert.Equal("        aa\nbb\n        cc\ndd\n", grid.Text);
			form.Dispose();
		}

		[Fact]
		public void FontSizeMenuChangesTheGridFontCellsAndCheck()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			int cell = grid.CellWidth;
			Harness.Click(form, "menuLarge");
			Assert.Equal(16f, grid.FontSize);
			// The larger font makes each cell wider.
			Assert.True(grid.CellWidth > cell);
			Assert.True(((MenuItem)Harness.Get(form, "menuLarge")).Checked);
			Assert.False(((MenuItem)Harness.Get(form, "menuMiddle")).Checked);
			form.Dispose();
		}

		[Fact]
		public void TheBuildPutsTheHelpFileBesideTheExe()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			string name = ((HelpProvider)Harness.Get(form, "helpProvider")).HelpNamespace;
			// CodeBase is a URI, so LocalPath turns it into a file path, and the help file name is
			// taken from the directory that holds the assembly. Opening the file throws if it is
			// missing.
			string path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath), name);
			byte[] head = new byte[4];
			using (FileStream stream = File.OpenRead(path)) stream.Read(head, 0, 4);
			Assert.Equal("ITSF", Encoding.ASCII.GetString(head));
			form.Dispose();
		}
	}
}
