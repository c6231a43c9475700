/*
 * Creates and initializes the main window and runs it; an InitException or ModuleMissingException
 * from Init is shown in a message box and ends the program instead.
 */
using System;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;

namespace FreeVideoToApp
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			FreeVideoToApp.Main main = new FreeVideoToApp.Main();
			try
			{
				main.Init(false);
			}
			catch (Exception ex) when (ex is InitException || ex is ModuleMissingException)
			{
				MessageBox.Show(ex.Message, "FreeVideoToApp", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			Application.Run(main);
		}
	}
}
