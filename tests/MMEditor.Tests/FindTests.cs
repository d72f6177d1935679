/*
 * UI tests for the find dialog and the find-next command. They check the grid's selection after
 * each search, the messages shown when nothing is found, and how the dialog closes.
 */
using System;
using System.Windows.Forms;
using MME;
using Xunit;

namespace MMEditor.Tests
{
	public class FindTests
	{
		[Fact]
		public void FindThenF3SelectsEachMatchAndUpSearchesBackFromTheCaret()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = "news mail one mail two MAIL end";
			grid.Select(0, 0);
			FindForm find = (FindForm)Harness.Get(form, "findForm");
			Harness.Click(form, "menuFind");
			((TextBox)Harness.Get(find, "textFind")).Text = "mail";
			Button next = (Button)Harness.Get(find, "buttonFind");
			next.PerformClick();
			// "news " takes offsets 0 to 4, so the first "mail" starts at 5 and is 4 long.
			Assert.Equal(5, grid.SelectionStart);
			Assert.Equal(4, grid.SelectionLength);
			Harness.Click(form, "menuNext");
			// The second "mail" follows "news mail one ", which is 14 characters.
			Assert.Equal(14, grid.SelectionStart);
			Harness.Click(form, "menuNext");
			// Matching ignores case by default, so the third hit is the upper-case MAIL at 23.
			Assert.Equal("MAIL", grid.SelectedText);
			((RadioButton)Harness.Get(find, "radioUp")).Checked = true;
			next.PerformClick();
			// Searching up from the MAIL selection stops at the nearest earlier match, at 14, not
			// the one at 5.
			Assert.Equal(14, grid.SelectionStart);
			Licence.DeleteRegistry();
		}

		[Fact]
		public void OtherCaseAndEmptySearchesAreNotFoundAndTheCloseBoxOnlyHides()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			TextGrid grid = Harness.Grid(form);
			grid.Text = "mail MAIL";
			grid.Select(0, 0);
			FindForm find = (FindForm)Harness.Get(form, "findForm");
			// Nothing searched yet: F3 shows the dialog instead of searching.
			Harness.Click(form, "menuNext");
			Assert.True(find.Visible);
			TextBox text = (TextBox)Harness.Get(find, "textFind");
			Button next = (Button)Harness.Get(find, "buttonFind");
			int messages = 0;
			text.Text = "mail";
			((CheckBox)Harness.Get(find, "checkMatchCase")).Checked = true;
			// With case matching on, this first click finds the lower-case "mail" at 0, so no
			// message appears and no answer is queued.
			next.PerformClick();
			Harness.Answer(f => { messages++; f.DialogResult = DialogResult.OK; });
			// The second click searches past that match, where MAIL differs in case, so a
			// not-found message is shown and answered, and the selection stays at 0.
			next.PerformClick();
			Assert.Equal(1, messages);
			Assert.Equal(0, grid.SelectionStart);
			text.Text = "";
			Harness.Answer(f => { messages++; f.DialogResult = DialogResult.OK; });
			// An empty search string also shows a message instead of selecting anything.
			next.PerformClick();
			Assert.Equal(2, messages);
			find.Close();
			Assert.False(find.Visible);
			// Closing only hides the dialog and keeps the instance, so the same findForm can be
			// shown again.
			Assert.False(find.IsDisposed);
			Licence.DeleteRegistry();
		}
	}
}
