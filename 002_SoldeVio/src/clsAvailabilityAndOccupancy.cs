using System;

namespace SoldeVio
{
	/// <summary>
	/// One room type on one day: the rooms still available.
	/// </summary>
	public class clsAvailabilityAndOccupancy
	{
		public int available;
	}
}
