using System;

namespace Resources
{
	//' -------------------------------------------------------------------------------------
	//' DESCRIPTION
	//' Converts times between the zones of timezoneinfo_dbo, daylight saving included.
	//' tblTimeZone maps each zone's OsIndex and RegKey to its name in the system's time zone
	//' database; zone 0 is GMT with no daylight saving
	//' -------------------------------------------------------------------------------------
	public class clsTimeZone : clsGeneralBase
	{
		public DateTime ConvertDTfromUtc(DateTime utcTime, long osIndex, string regKey)
		{
			return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcTime, DateTimeKind.Utc), FindZone(osIndex, regKey));
		}

		public DateTime ConvertDTtoUtc(DateTime clientTime, long osIndex, string regKey)
		{
			return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(clientTime, DateTimeKind.Unspecified), FindZone(osIndex, regKey));
		}

		public DateTime ConvertDT(DateTime time, long fromOsIndex, long toOsIndex)
		{
			return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(time, DateTimeKind.Unspecified), FindZone(fromOsIndex, null), FindZone(toOsIndex, null));
		}

		//' The zone is found by its RegKey when one is given, else by its OsIndex
		private TimeZoneInfo FindZone(long osIndex, string regKey)
		{
			if (String.IsNullOrEmpty(regKey))
				this.localRecords.GetRecords("Select TzName From tblTimeZone Where OsIndex = ?", osIndex);
			else
				this.localRecords.GetRecords("Select TzName From tblTimeZone Where RegKey = ?", regKey);
			return TimeZoneInfo.FindSystemTimeZoneById(this.localRecords.FieldByName(0, "TzName"));
		}
	}
}
