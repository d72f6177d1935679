/*
 * Drives the options dialog through its menu item and checks what the main form keeps afterwards:
 * the grid width and chars per row, the status bar texts, and the left margin and output encoding
 * used by text export. It also checks that out-of-range input is clamped and that Cancel changes
 * nothing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MME;
using Xunit;

namespace MMEditor.Tests
{
	public class OptionTests
	{
		/// <summary>
		/// Sets up the dialog answer before the menu click that opens it. The callback types the
		/// char count and margin as text, picks the encoding by using its enum value as the combo
		/// index, then clicks the named button.
		/// </summary>
		static void Answer(string charCount, string marginLeft, int encoding, string button)
		{
			Harness.Answer(f =>
			{
				((NumericUpDown)Harness.Get(f, "numericCharCount")).Text = charCount;
				((NumericUpDown)Harness.Get(f, "numericMarginLeft")).Text = marginLeft;
				((ComboBox)Harness.Get(f, "comboEncoding")).SelectedIndex = encoding;
				((Button)Harness.Get(f, button)).PerformClick();
			});
		}

		[Fact]
		public void OkNarrowsTheGridAndTheTextExportGetsTheMarginAndUtf8()
		{
			string dir = Harness.NewFolder();
			MainForm form = Harness.Start(dir);
			TextGrid grid = Harness.Grid(form);
			grid.Text = "hello\n123456789012345678901234567890";
			int width = grid.Width;

			Answer("20", "2", (int)EncodingType.UTF8, "buttonOK");
			Harness.Click(form, "menuOption");

			Assert.True(grid.Width < width);
			Assert.Equal("1行の文字数：20", ((StatusBarPanel)Harness.Get(form, "spanelCharCount")).Text);
			Assert.Equal("左部の余白：2", ((StatusBarPanel)Harness.Get(form, "spanelMarginLeft")).Text);
			Assert.Equal("出力エンコード：UTF8", ((StatusBarPanel)Harness.Get(form, "spanelEncoding")).Text);
			string path = Path.Combine(dir, "out.txt");
			Harness.Call(form, "SaveText", path);
			byte[] bytes = File.ReadAllBytes(path);
			// UTF-8 export begins with the byte order mark EF BB BF.
			Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, new byte[] { bytes[0], bytes[1], bytes[2] });
			// The 30-digit row wraps at 20 chars into 20 and 10 digits, and every output line gets
			// the two-space margin.
			Assert.Equal(new[] { "  hello", "  12345678901234567890", "  1234567890" }, File.ReadAllLines(path));
			Licence.DeleteRegistry();
		}

		[Fact]
		public void TypedValuesBeyondTheLimitsAreClampedAndCancelKeepsTheOldOnes()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);

			// 999 is clamped to the maximum of 200, and -3 is clamped to 0.
			Answer("999", "-3", (int)EncodingType.ASCII, "buttonOK");
			Harness.Click(form, "menuOption");
			Assert.Equal(200, grid.WidthCount);
			Assert.Equal(0, Harness.Get(form, "MarginLeft"));

			// Cancel discards these values, so the width, the margin and ASCII all stay as they
			// were.
			Answer("50", "4", (int)EncodingType.Unicode, "buttonCancel");
			Harness.Click(form, "menuOption");
			Assert.Equal(200, grid.WidthCount);
			Assert.Equal(0, Harness.Get(form, "MarginLeft"));
			Assert.Equal(EncodingType.ASCII, Harness.Get(form, "EncodingType"));
			Licence.DeleteRegistry();
		}
	}
}
