using System;

namespace SoldeVio
{
	/// <summary>
	/// One room of Rooms1.Dat. affectOccupancy is the file's flag and the room being in use in
	/// Rooms0.Dat.
	/// </summary>
	public class clsZenletraRoomDataFile
	{
		public int number;
		public int roomType;
		public bool affectOccupancy;
		public bool affectOccupancyFromRooms1Dat;
		public string alias;
		public string aliasSt;
	}
}
