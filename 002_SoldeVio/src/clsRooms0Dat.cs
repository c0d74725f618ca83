using System;

namespace SoldeVio
{
	/// <summary>
	/// One record of Rooms0.Dat; Index is the room's position in Rooms1.Dat.
	/// </summary>
	public class clsRooms0Dat
	{
		public int Index;
		public int number;
		public bool inUse;
	}
}
