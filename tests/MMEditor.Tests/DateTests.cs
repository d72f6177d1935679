/*
 * UI tests for inserting the date. Each test works the date-format dialog through a callback
 * passed to Harness.Answer before the menu click that opens the dialog. It then inserts the date
 * into an emptied grid and compares the result with a string built from DateTime.Now.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using MME;
using Xunit;

namespace MMEditor.Tests
{
	public class DateTests
	{
		/// <summary>
		/// The radios are clicked in the given order, and the break text is set only when text is
		/// non-null; then the named button closes the dialog. The callback is queued before
		/// menuDateFormat is clicked so that it is there when the dialog appears.
		/// </summary>
		static void Choose(MainForm form, string[] radios, string text, string button)
		{
			Harness.Answer(f =>
			{
				foreach (string r in radios) ((RadioButton)Harness.Get(f, r)).PerformClick();
				if (text != null) ((TextBox)Harness.Get(f, "textBreak")).Text = text;
				((Button)Harness.Get(f, button)).PerformClick();
			});
			Harness.Click(form, "menuDateFormat");
		}

		static string Insert(MainForm form)
		{
			TextGrid grid = Harness.Grid(form);
			grid.Text = "";
			Harness.Click(form, "menuInsDate");
			// TrimEnd drops any trailing whitespace or line break left after the inserted date.
			return grid.Text.TrimEnd();
		}

		[Fact]
		public void ChosenFormatIsInsertedAtTheCaret()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			DateTime now = DateTime.Now;
			// With no format chosen yet, the inserted date follows the yyyy年MM月dd日 pattern.
			Assert.Equal(now.ToString("yyyy年MM月dd日"), Insert(form));
			Choose(form, new[] { "radioJpnA", "radioSlash", "radioYMD" }, null, "buttonOK");
			// The year comes from JapaneseCalendar.GetYear and follows an "R"; the month and day
			// follow, separated by slashes.
			Assert.Equal("R" + new JapaneseCalendar().GetYear(now) + now.ToString("/MM/dd"), Insert(form));
			Licence.DeleteRegistry();
		}

		[Fact]
		public void OtherWithNoTextJoinsThePartsAndCancelKeepsTheFormat()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			DateTime now = DateTime.Now;
			Choose(form, new[] { "radioGrg2", "radioOther", "radioYM" }, "", "buttonOK");
			Assert.Equal(now.ToString("yyMM"), Insert(form));
			bool[] enabled = new bool[2];
			Harness.Answer(f =>
			{
				TextBox box = (TextBox)Harness.Get(f, "textBreak");
				enabled[0] = box.Enabled;
				((RadioButton)Harness.Get(f, "radioDot")).PerformClick();
				enabled[1] = box.Enabled;
				((Button)Harness.Get(f, "buttonCancel")).PerformClick();
			});
			Harness.Click(form, "menuDateFormat");
			// The break box is enabled while radioOther, chosen at the previous OK, is still
			// checked, and it is disabled once radioDot is clicked.
			Assert.Equal(new[] { true, false }, enabled);
			// Cancel kept the yyMM format, even though radioDot had been clicked in the dialog.
			Assert.Equal(now.ToString("yyMM"), Insert(form));
			Licence.DeleteRegistry();
		}
	}
}
