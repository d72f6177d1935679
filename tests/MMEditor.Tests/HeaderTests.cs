/*
 * UI tests for the header editor, the footer editor and the About box. Each test queues the
 * dialog's answer with Harness.Answer before the menu click that shows the dialog.
 */
using System;
using System.Windows.Forms;
using MME;
using Xunit;

namespace MMEditor.Tests
{
	public class HeaderTests
	{
		/// <summary>
		/// The header and footer dialogs both name their box textHeader; the tests tell them apart
		/// by their captions.
		/// </summary>
		static void Edit(Form f, string text, string button)
		{
			((TextBox)Harness.Get(f, "textHeader")).Text = text;
			((Button)Harness.Get(f, button)).PerformClick();
		}

		[Fact]
		public void EditedHeaderIsInsertedAtTheTopWithNewlineLineEnds()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = "本文";
			string caption = null;
			Harness.Answer(f => { caption = f.Text; Edit(f, "＊号外＊\r\n  vol.2", "buttonOK"); });
			Harness.Click(form, "menuEditHeader");
			Harness.Click(form, "menuInsHeader");
			Assert.Equal("ヘッダーの編集", caption);
			// The "\r\n" typed into the box becomes "\n" in the grid, and the header goes before
			// the existing text with its own line break.
			Assert.Equal("＊号外＊\n  vol.2\n本文", grid.Text);
		}

		[Fact]
		public void CancelledFooterEditKeepsTheOldFooterAtTheEnd()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = "本文";
			string caption = null;
			Harness.Answer(f => { caption = f.Text; Edit(f, "捨てる", "buttonCancel"); });
			Harness.Click(form, "menuEditFooter");
			Harness.Click(form, "menuInsFooter");
			Assert.Equal("フッターの編集", caption);
			// The default footer is still the one inserted, so the cancelled edit changed nothing;
			// it goes after the body, on a new line.
			Assert.Equal("本文\n----------\n  Footer  \n----------", grid.Text);
		}

		[Fact]
		public void AboutShowsTheAssemblyVersionAndOkCloses()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			string version = null;
			Harness.Answer(f => { version = ((Label)Harness.Get(f, "labelVersion")).Text; ((Button)Harness.Get(f, "buttonOK")).PerformClick(); });
			Harness.Click(form, "menuAbout");
			// The label must show the version of the assembly that holds AboutForm.
			Assert.Equal("バージョン " + typeof(AboutForm).Assembly.GetName().Version, version);
		}
	}
}
