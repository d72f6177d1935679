using System;
using System.Collections;
using System.Windows.Forms;

namespace MME
{
	// PLACEHOLDER: replaced by the real dialog
	public class DateForm : Form
	{
		public YearType YearType;
		public BreakType BreakType;
		public DispType DispType;
		public string BreakString;
	}
}
