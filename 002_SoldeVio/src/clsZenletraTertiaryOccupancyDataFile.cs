using System;

namespace SoldeVio
{
	/// <summary>
	/// One booking period of StatAfft.Dat. Dates are packed as year*1300 + month*100 + day;
	/// room is 0 when not allocated, and roomTypesAffected counts the rooms taken of each room
	/// type id.
	/// </summary>
	public class clsZenletraTertiaryOccupancyDataFile
	{
		public int startDateValue;
		public int endDateValue;
		public int room;
		public int bookingType;
		public clsBase.zenletraBookingType bookingStatus;
		public int[] roomTypesAffected = new int[32];
	}
}
