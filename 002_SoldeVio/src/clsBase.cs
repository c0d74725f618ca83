using System;
using System.Reflection;

namespace SoldeVio
{
	/// <summary>
	/// What the whole program shares: its version and the ZENLETRA day status codes.
	/// </summary>
	public class clsBase
	{
		/// <summary>
		/// The status of a room on a day, as StatAfft.Dat and the day arrays give it.
		/// </summary>
		public enum zenletraBookingType : int
		{
			bookedAndOccupied = 1,
			bookable = 2,
			unbookable = 3,
			booked = 4,
			occupiedOnly = 5,
			bookedNotAllocated = 6
		}

		public static string AppVersion()
		{
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
	}
}
