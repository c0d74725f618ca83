using System;
using System.IO;
using SoldeVio;

namespace SoldeVio.Tests
{
	/// <summary>
	/// Small ZENLETRA data made for each test in a folder of its own, with RefDate 10 March 2026
	/// and a Lookahead of 3 days. Room 13 is out of use, room 22 does not affect occupancy and
	/// room type 3 has no rooms.
	/// </summary>
	public static class ZenletraFiles
	{
		public static readonly DateTime refDate = new DateTime(2026, 3, 10);

		public static int Pack(int year, int month, int day)
		{
			return year * 1300 + month * 100 + day;
		}

		public static clsSetting Make(string statAfft)
		{
			string folder = Path.Combine(Path.GetTempPath(), "soldevio-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "data"));
			File.WriteAllText(Path.Combine(folder, "data", "RoomType.Dat"), "# code,name,affectOccupancy\nA,Alpha,1\nB,Beta,1\nC,Gamma,0\n");
			File.WriteAllText(Path.Combine(folder, "data", "Rooms1.Dat"), "11,1,1,a,x\n12,1,1,b,y\n21,2,1,c,z\n22,2,0,d,w\n13,1,1,e,v\n");
			File.WriteAllText(Path.Combine(folder, "data", "Rooms0.Dat"), "0,11,1\n1,12,1\n2,21,1\n3,22,1\n4,13,0\n");
			File.WriteAllText(Path.Combine(folder, "data", "StatAfft.Dat"), statAfft);
			string settingFile = Path.Combine(folder, "setting.xml");
			File.WriteAllText(settingFile, "<Setting><ZenletraDataFolder>data</ZenletraDataFolder><Lookahead>3</Lookahead>"
				+ "<WebRoomType Name=\"Suite\" InterConnecting=\"0\" Group1=\"1 3 9\" Group2=\"2\" />"
				+ "<WebRoomType Name=\"Linked\" InterConnecting=\"1\" Group1=\"2\" Group2=\"1\" /></Setting>");
			clsSetting setting = new clsSetting(settingFile);
			setting.RefDate = refDate;
			return setting;
		}

		/// <summary>
		/// Room 11 is booked from 8 to 11 March and occupied only on the 10th; from the 11th one
		/// room of type 1 and two of type 2 are booked but not allocated.
		/// </summary>
		public static clsSetting MakeBooked()
		{
			return Make("# start,end,room,bookingType,bookingStatus,counts\n"
				+ Pack(2026, 3, 8) + "," + Pack(2026, 3, 11) + ",11,1,4,\n"
				+ Pack(2026, 3, 10) + "," + Pack(2026, 3, 10) + ",11,1,5,\n"
				+ Pack(2026, 3, 11) + "," + Pack(2026, 3, 20) + ",0,1,6,0 1 2\n");
		}
	}
}
