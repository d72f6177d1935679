/*
 * Tests for the trial and key checks in Licence and for LicenceForm. These use a registry key
 * under HKEY_LOCAL_MACHINE and a licence file at Licence.LicencePath. Tests that touch the
 * registry clear it with DeleteRegistry, so that the next test starts from a first run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MME;
using Microsoft.Win32;
using Xunit;

namespace MMEditor.Tests
{
	public class LicenceTests
	{
		[Fact]
		public void FirstStartOffersTheSevenDayTrialAndOkOpensTheEditor()
		{
			MainForm form = Harness.Start(Harness.NewFolder());
			Assert.False(form.IsDisposed);
			int remains;
			// A first run with no key reports false and the full seven trial days through remains.
			Assert.False(Licence.ManageLicence(Harness.NewFolder(), out remains));
			Assert.Equal(7, remains);
			Licence.DeleteRegistry();
		}

		[Fact]
		public void AnExpiredTrialOffersOnlyKeyEntryAndStaysExpired()
		{
			Licence.DeleteRegistry();
			Licence.CreateRegistry();
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\SAKURA\MMEditor", true))
			{
				// The recorded start is set eight days back, one day past the week-long span, so
				// the trial has already ended.
				key.SetValue("Uninstall", Licence.GetUninstallValue(DateTime.Now.AddDays(-8), LicenceSpan.Week, false));
			}
			int remains;
			Licence.LicencePath = "attribute";
			Assert.False(Licence.ManageLicence(Harness.NewFolder(), out remains));
			// The first check after expiry reports -1 and writes Licence.BadUrl to the parent key.
			// The next check, below, reports 0.
			Assert.Equal(-1, remains);
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\SAKURA"))
			{
				Assert.Equal(Licence.BadUrl, key.GetValue("URL"));
			}
			Licence.LicencePath = "attribute";
			Assert.False(Licence.ManageLicence(Harness.NewFolder(), out remains));
			Assert.Equal(0, remains);

			LicenceForm form = new LicenceForm(remains);
			// With 0 days left, the form disables the trial choice and preselects key entry.
			Assert.False(((RadioButton)Harness.Get(form, "radioTrial")).Enabled);
			Assert.True(((RadioButton)Harness.Get(form, "radioLicence")).Checked);
			Licence.DeleteRegistry();
		}

		[Fact]
		public void AWrongOrEmptyKeyIsRefusedAndWritesNoLicenceFile()
		{
			string dir = Harness.NewFolder();
			Licence.LicencePath = Path.Combine(dir, "attribute");
			foreach (string key in new string[] { "WRONG-KEY", "" })
			{
				LicenceForm form = new LicenceForm(0);
				((TextBox)Harness.Get(form, "textKey")).Text = key;
				string message = null;
				Harness.Answer(f => { message = (string)Harness.Get(f, "msgbox_text"); f.DialogResult = DialogResult.OK; });
				// buttonOK_Click is called by name; the queued answer captures the message box
				// text and closes it with OK.
				Harness.Call(form, "buttonOK_Click", form, EventArgs.Empty);
				Assert.False(form.IsOK);
				Assert.Contains("ライセンスキーが間違っています。", message);
			}
			// Neither key, the wrong one or the empty one, wrote a licence file.
			Assert.False(File.Exists(Licence.LicencePath));
		}
	}
}
