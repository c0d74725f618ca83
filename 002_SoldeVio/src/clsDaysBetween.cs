using System;

namespace SoldeVio
{
	/// <summary>
	/// The days from a packed date to a date, both counted; errDescription.success is false
	/// when the packed value is not a real date.
	/// </summary>
	public class clsDaysBetween
	{
		public long daysBetween;
		public clsErrDescription errDescription = new clsErrDescription();
	}

	public class clsErrDescription
	{
		public bool success;
	}
}
