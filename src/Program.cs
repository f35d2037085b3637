/*
 * Runs Form1, whose Load handler performs the whole database update and then exits.
 */
using System;
using System.Windows.Forms;

namespace IETPUpdate
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}
	}
}
