using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MME;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MMEditor.Tests
{
	/// <summary>
	/// Starts MainForm as Main does, behind the licence gate: the trial is begun afresh and the
	/// licence dialog is answered with OK on 使用する. Private members are reached by reflection.
	/// </summary>
	static class Harness
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mme-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static MainForm Start(string appPath, string fileName = null)
		{
			Licence.DeleteRegistry();
			Licence.LicencePath = "attribute";
			MainForm form = fileName == null ? new MainForm(appPath) : new MainForm(appPath, fileName);
			Answer(f => ((Button)Get(f, "buttonOK")).PerformClick());
			form.Show();
			return form;
		}

		/// <summary>
		/// Runs act once on the next modal dialog that opens (a form, a MessageBox).
		/// </summary>
		public static void Answer(Action<Form> act)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f.Modal && f.Visible)
					{
						timer.Stop();
						timer.Dispose();
						act(f);
						return;
					}
				}
			};
			timer.Start();
		}

		public static object Get(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null) return f.GetValue(o);
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null) return p.GetValue(o, null);
			}
			throw new MissingMemberException(o.GetType().Name, name);
		}

		public static void Set(object o, string name, object value)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null) { f.SetValue(o, value); return; }
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null) { p.SetValue(o, value, null); return; }
			}
			throw new MissingMemberException(o.GetType().Name, name);
		}

		public static object Call(object o, string name, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, All | BindingFlags.DeclaredOnly);
				if (m != null) return m.Invoke(o, args);
			}
			throw new MissingMethodException(o.GetType().Name, name);
		}

		public static TextGrid Grid(MainForm form)
		{
			return (TextGrid)Get(form, "textGrid");
		}

		/// <summary>
		/// A menu item's own click.
		/// </summary>
		public static void Click(MainForm form, string menuItem)
		{
			((MenuItem)Get(form, menuItem)).PerformClick();
		}

		/// <summary>
		/// A shortcut key as the focused control takes it, before its KeyDown.
		/// </summary>
		public static bool Key(Control control, Keys keyData)
		{
			Message msg = Message.Create(control.Handle, 0x100, (IntPtr)(int)(keyData & Keys.KeyCode), IntPtr.Zero);
			return (bool)Call(control, "ProcessCmdKey", msg, keyData);
		}

		/// <summary>
		/// A toolbar button's click, by its index in toolBar.Buttons.
		/// </summary>
		public static void ClickToolBar(MainForm form, int index)
		{
			ToolBar bar = (ToolBar)Get(form, "toolBar");
			Call(form, "toolBar_ButtonClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[index]));
		}
	}
}
