using System;

namespace SoldeVio
{
	/// <summary>
	/// Hands the program's setting, with the ZENLETRA data it reads, to the forms.
	/// </summary>
	public class clsDbi
	{
		public clsSetting thisSetting;
	}
}
