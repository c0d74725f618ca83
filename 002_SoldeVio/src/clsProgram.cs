using System;
using System.Windows.Forms;

namespace SoldeVio
{
	public class clsProgram
	{
		/// <summary>
		/// SoldeVio.exe settingsFile [availability]: shows the splash screen, loads the setting,
		/// then shows the availability viewer, or the mapping editor again for as long as the
		/// user asks to edit another mapping.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new SplashScreen());
			clsSetting thisSetting = new clsSetting(args[0]);
			if (args.Length > 1 && args[1] == "availability")
			{
				// the viewer reads the ZENLETRA data itself when it loads
				clsDbi thisDbi = new clsDbi();
				thisDbi.thisSetting = thisSetting;
				Application.Run(new frmAvailability(thisDbi));
				return;
			}
			frmEditMapping thisForm = new frmEditMapping(thisSetting);
			thisSetting.getZenletraAvailabilityData();
			do
			{
				thisForm.reopenEditMappingDialogue = false;
				thisForm.ShowDialog();
			} while (thisForm.reopenEditMappingDialogue);
		}
	}
}
