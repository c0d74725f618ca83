using System;

namespace SoldeVio
{
	/// <summary>
	/// One record of RoomType.Dat; numberOfRooms counts the rooms of the type that affect
	/// occupancy.
	/// </summary>
	public class clsZenletraRoomType
	{
		public int roomTypeId;
		public string roomTypeName = "";
		public string roomTypeCode = "";
		public int numberOfRooms;
		public int affectOccupancy;
	}
}
