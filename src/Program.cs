/*
 * Runs an ExecSQL window and its message loop until that window closes.
 */
using System;
using System.Windows.Forms;

namespace ExecSQL
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new ExecSQL());
		}
	}
}
