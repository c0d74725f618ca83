/*
 * Loads the program's settings from an XML file and writes them back in the same shape. It also
 * reads the ZENLETRA data files into room lists and two day arrays: the status of each room on
 * each day, and the rooms of each type still available. The constructor reads only the XML;
 * getZenletraAvailabilityData must run before updateRoomAssociations or any use of the day arrays.
 * Each read replaces the lists and arrays it builds. Dates in StatAfft.Dat are packed integers,
 * year * 1300 + month * 100 + day, which daysBetween decodes, and messages go out through the
 * LogThis event.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Linq;

namespace SoldeVio
{
	/// <summary>
	/// The program's settings, read from and saved to an XML file: the ZENLETRA data folder
	/// (relative to that file), Lookahead in days and the web room types with their mappings.
	/// It also reads the ZENLETRA data files into the room lists and the day arrays.
	/// </summary>
	public class clsSetting
	{
		/// <summary>
		/// A handler gets the time, a title and description for the user, the method name, and
		/// detail not meant for the user. logIt has this signature, so it can be added to LogThis.
		/// </summary>
		public delegate void DelLogThis(DateTime entryDate, string userTitle, string userDescription, string functionName, string nonPublicText);
		public event DelLogThis LogThis;

		public string settingFile;
		public string zenletraDataFolder;
		public int Lookahead;
		/// <summary>
		/// The day arrays are laid out around this date when getZenletraAvailabilityData runs, so
		/// changing the date later needs another read.
		/// </summary>
		public DateTime RefDate = DateTime.Today;
		public ArrayList theseWebRoomTypes = new ArrayList();

		/// <summary>
		/// RoomType.Dat in order, so position = roomTypeId - 1. theseZenletraRoomTypes holds a
		/// blank type 0 first, so there position = roomTypeId.
		/// </summary>
		public ArrayList roomTypeData = new ArrayList();
		public ArrayList theseZenletraRoomTypes = new ArrayList();
		public ArrayList roomData = new ArrayList();
		public ArrayList roomData0 = new ArrayList();
		public ArrayList tertiaryBookingData = new ArrayList();
		public int numRooms;

		/// <summary>
		/// Day index 0 is firstDayValue (packed), the last is RefDate + Lookahead.
		/// bookingsByRoomIndex[room, day] holds a zenletraBookingType number, or 0 for a room that
		/// does not affect occupancy; availabilityAndOccupancy is [roomTypeId, day].
		/// </summary>
		public int firstDayValue;
		public int[,] bookingsByRoomIndex = new int[0, 0];
		public clsAvailabilityAndOccupancy[,] availabilityAndOccupancy = new clsAvailabilityAndOccupancy[0, 0];

		public clsSetting(string settingFile)
		{
			this.settingFile = settingFile;
			// XElement.Load throws on a missing or malformed file, and the int casts throw when
			// Lookahead or InterConnecting is missing.
			XElement setting = XElement.Load(settingFile);
			this.zenletraDataFolder = (string)setting.Element("ZenletraDataFolder");
			this.Lookahead = (int)setting.Element("Lookahead");
			foreach (XElement webRoomTypeElement in setting.Elements("WebRoomType"))
			{
				clsWebRoomType webRoomType = new clsWebRoomType();
				webRoomType.webRoomTypeName = (string)webRoomTypeElement.Attribute("Name");
				webRoomType.IsInterConnecting = (int)webRoomTypeElement.Attribute("InterConnecting");
				// Groups are ids separated by spaces. An empty attribute gives an empty group, but
				// a missing one throws, because the cast gives null before Split.
				foreach (string id in ((string)webRoomTypeElement.Attribute("Group1")).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					webRoomType.ZenletraRoomTypesMappedToGroup1.Add(Convert.ToInt32(id));
				foreach (string id in ((string)webRoomTypeElement.Attribute("Group2")).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					webRoomType.ZenletraRoomTypesMappedToGroup2.Add(Convert.ToInt32(id));
				this.theseWebRoomTypes.Add(webRoomType);
			}
		}

		public void Save()
		{
			// Written in the shape the constructor reads, so a saved file loads back the same
			// mappings; String.Join writes each boxed id with its ToString.
			XElement setting = new XElement("Setting",
				new XElement("ZenletraDataFolder", this.zenletraDataFolder),
				new XElement("Lookahead", this.Lookahead));
			foreach (clsWebRoomType webRoomType in this.theseWebRoomTypes)
			{
				setting.Add(new XElement("WebRoomType",
					new XAttribute("Name", webRoomType.webRoomTypeName),
					new XAttribute("InterConnecting", webRoomType.IsInterConnecting),
					new XAttribute("Group1", String.Join(" ", webRoomType.ZenletraRoomTypesMappedToGroup1.ToArray())),
					new XAttribute("Group2", String.Join(" ", webRoomType.ZenletraRoomTypesMappedToGroup2.ToArray()))));
			}
			// Overwrites the file the settings were loaded from.
			setting.Save(this.settingFile);
			Log("Settings saved", "The room type mappings were saved.", "Save", this.settingFile);
		}

		/// <summary>
		/// Appends one line for the entry to the log file beside the settings file.
		/// </summary>
		public void logIt(DateTime entryDate, string userTitle, string userDescription, string functionName, string nonPublicText)
		{
			// Fields are separated by tabs, and the log file is the settings file with its
			// extension changed to .log.
			File.AppendAllText(Path.ChangeExtension(this.settingFile, ".log"),
				entryDate.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + userTitle + "\t" + userDescription + "\t" + functionName + "\t" + nonPublicText + Environment.NewLine);
		}

		private void Log(string userTitle, string userDescription, string functionName, string nonPublicText)
		{
			// With no handler subscribed, the message is dropped.
			if (this.LogThis != null)
				this.LogThis(DateTime.Now, userTitle, userDescription, functionName, nonPublicText);
		}

		/// <summary>
		/// Drops from each web room type's groups every id that is not a ZENLETRA room type with
		/// rooms.
		/// </summary>
		public void updateRoomAssociations()
		{
			// Relies on theseZenletraRoomTypes from getZenletraAvailabilityData. Before that read
			// the list is empty, so every id is dropped.
			foreach (clsWebRoomType webRoomType in this.theseWebRoomTypes)
			{
				DropUnknownRoomTypes(webRoomType, webRoomType.ZenletraRoomTypesMappedToGroup1);
				DropUnknownRoomTypes(webRoomType, webRoomType.ZenletraRoomTypesMappedToGroup2);
			}
		}

		private void DropUnknownRoomTypes(clsWebRoomType webRoomType, ArrayList group)
		{
			// Walking backwards keeps RemoveAt from shifting an unvisited id into the slot just
			// checked.
			for (int i = group.Count - 1; i >= 0; i--)
			{
				int id = (int)group[i];
				// Ids index theseZenletraRoomTypes directly because of its blank type 0, which the
				// id < 1 test also keeps out.
				if (id < 1 || id >= this.theseZenletraRoomTypes.Count || ((clsZenletraRoomType)this.theseZenletraRoomTypes[id]).numberOfRooms == 0)
				{
					group.RemoveAt(i);
					Log("Room type mapping removed", "ZENLETRA room type " + id + " has no rooms and was removed from " + webRoomType.webRoomTypeName + ".", "updateRoomAssociations", "");
				}
			}
		}

		/// <summary>
		/// Counts the days from the packed date to the date, both included, so the same day
		/// gives 1.
		/// </summary>
		public clsDaysBetween daysBetween(int packedDate, DateTime date)
		{
			clsDaysBetween days = new clsDaysBetween();
			try
			{
				// Example: 2633915 gives year 2633915 / 1300 = 2026, month 26339 % 13 = 1 and day
				// 15, which is 15 January 2026. Month 0, or a day past the month's end, makes the
				// constructor throw.
				DateTime fromDate = new DateTime(packedDate / 1300, packedDate / 100 % 13, packedDate % 100);
				// Example: from 10 January to 15 January gives 5 + 1 = 6. A packed date after the
				// date gives 0 or less.
				days.daysBetween = (date.Date - fromDate).Days + 1;
				days.errDescription.success = true;
			}
			catch (ArgumentOutOfRangeException)
			{
				days.errDescription.success = false;
			}
			return days;
		}

		/// <summary>
		/// Reads RoomType.Dat, Rooms1.Dat, Rooms0.Dat and StatAfft.Dat from the data folder and
		/// fills the day arrays. Returns false when a file is missing or a line can't be read.
		/// </summary>
		public bool getZenletraAvailabilityData()
		{
			// The data folder is taken relative to the directory of the settings file, not the
			// working directory; Path.Combine uses an absolute folder as it stands.
			string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(this.settingFile)), this.zenletraDataFolder);
			// Holds the name of the file being read, so the catch can report it.
			string fileName = "";
			try
			{
				this.roomTypeData = new ArrayList();
				this.theseZenletraRoomTypes = new ArrayList();
				// The blank type 0 makes each type's position in this list equal its id.
				this.theseZenletraRoomTypes.Add(new clsZenletraRoomType());
				fileName = "RoomType.Dat";
				foreach (string[] fields in Records(folder, fileName))
				{
					clsZenletraRoomType roomType = new clsZenletraRoomType();
					// Ids come from line order, so the first record is type 1.
					roomType.roomTypeId = this.roomTypeData.Count + 1;
					roomType.roomTypeCode = fields[0];
					roomType.roomTypeName = fields[1];
					roomType.affectOccupancy = Convert.ToInt32(fields[2]);
					this.roomTypeData.Add(roomType);
					this.theseZenletraRoomTypes.Add(roomType);
				}

				this.roomData = new ArrayList();
				fileName = "Rooms1.Dat";
				foreach (string[] fields in Records(folder, fileName))
				{
					clsZenletraRoomDataFile room = new clsZenletraRoomDataFile();
					room.number = Convert.ToInt32(fields[0]);
					room.roomType = Convert.ToInt32(fields[1]);
					// Kept apart from affectOccupancy, which is set only after Rooms0.Dat is read.
					room.affectOccupancyFromRooms1Dat = Convert.ToInt32(fields[2]) != 0;
					room.alias = fields[3];
					room.aliasSt = fields[4];
					this.roomData.Add(room);
				}
				this.numRooms = this.roomData.Count;

				this.roomData0 = new ArrayList();
				fileName = "Rooms0.Dat";
				foreach (string[] fields in Records(folder, fileName))
				{
					clsRooms0Dat room0 = new clsRooms0Dat();
					room0.Index = Convert.ToInt32(fields[0]);
					room0.number = Convert.ToInt32(fields[1]);
					room0.inUse = Convert.ToInt32(fields[2]) != 0;
					this.roomData0.Add(room0);
				}

				this.tertiaryBookingData = new ArrayList();
				fileName = "StatAfft.Dat";
				foreach (string[] fields in Records(folder, fileName))
				{
					clsZenletraTertiaryOccupancyDataFile entry = new clsZenletraTertiaryOccupancyDataFile();
					entry.startDateValue = Convert.ToInt32(fields[0]);
					entry.endDateValue = Convert.ToInt32(fields[1]);
					entry.room = Convert.ToInt32(fields[2]);
					entry.bookingType = Convert.ToInt32(fields[3]);
					entry.bookingStatus = (clsBase.zenletraBookingType)Convert.ToInt32(fields[4]);
					// The sixth field gives counts by room type id, separated by spaces; index 0
					// is the blank type.
					string[] counts = fields[5].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < counts.Length; i++)
						entry.roomTypesAffected[i] = Convert.ToInt32(counts[i]);
					this.tertiaryBookingData.Add(entry);
				}
			}
			catch (Exception ex)
			{
				// Any exception, such as a missing file, a short line or a field that is not a
				// number, ends the read here. Lists already rebuilt stay partly filled, and the
				// day arrays keep their earlier content.
				Log("ZENLETRA data not read", "The ZENLETRA file " + fileName + " could not be read.", "getZenletraAvailabilityData", Path.Combine(folder, fileName) + ": " + ex.Message);
				return false;
			}

			// a room affects occupancy when Rooms1.Dat says so and it is in use in Rooms0.Dat
			foreach (clsRooms0Dat room0 in this.roomData0)
			{
				// An Index outside Rooms1.Dat's records is skipped.
				if (room0.inUse && room0.Index >= 0 && room0.Index < this.numRooms)
				{
					clsZenletraRoomDataFile room = (clsZenletraRoomDataFile)this.roomData[room0.Index];
					room.affectOccupancy = room.affectOccupancyFromRooms1Dat;
				}
			}
			foreach (clsZenletraRoomDataFile room in this.roomData)
			{
				// roomTypeData is indexed by id - 1, so only ids 1 to Count are counted.
				if (room.affectOccupancy && room.roomType > 0 && room.roomType <= this.roomTypeData.Count)
					((clsZenletraRoomType)this.roomTypeData[room.roomType - 1]).numberOfRooms++;
			}
			// Runs only after a complete read, so the arrays match the lists just read.
			FillDayArrays();
			return true;
		}

		private ArrayList Records(string folder, string fileName)
		{
			ArrayList records = new ArrayList();
			foreach (string line in File.ReadAllLines(Path.Combine(folder, fileName)))
			{
				// Blank lines and lines with # in the first column are skipped. Fields are split
				// on every comma, with no quoting.
				if (line.Trim() != "" && !line.StartsWith("#"))
					records.Add(line.Split(','));
			}
			return records;
		}

		/// <summary>
		/// A day's index is the days from firstDayValue to RefDate less the days from that day
		/// to RefDate. Entries whose dates are not real dates are left out.
		/// </summary>
		private void FillDayArrays()
		{
			// One slot for each type id, plus the blank type 0.
			int numRoomTypes = this.roomTypeData.Count + 1;
			// RefDate is packed the same way. Because month * 100 + day never reaches 1300, packed
			// values sort like dates, so the smallest start found below is the earliest date.
			this.firstDayValue = this.RefDate.Year * 1300 + this.RefDate.Month * 100 + this.RefDate.Day;
			foreach (clsZenletraTertiaryOccupancyDataFile entry in this.tertiaryBookingData)
			{
				if (entry.startDateValue < this.firstDayValue)
					this.firstDayValue = entry.startDateValue;
			}
			clsDaysBetween toRefDate = daysBetween(this.firstDayValue, this.RefDate);
			// Example: with firstDayValue on 10 January, RefDate on 15 January and Lookahead 30,
			// toRefDate is 6 and RefDate lands on index 5. numDays is 36, so the last index, 35,
			// is 30 days after RefDate. An unreal firstDayValue gives 0 days and empty arrays.
			long numDays = toRefDate.errDescription.success ? toRefDate.daysBetween + this.Lookahead : 0;

			this.bookingsByRoomIndex = new int[this.numRooms, numDays];
			this.availabilityAndOccupancy = new clsAvailabilityAndOccupancy[numRoomTypes, numDays];
			for (int day = 0; day < numDays; day++)
			{
				for (int roomType = 0; roomType < numRoomTypes; roomType++)
					this.availabilityAndOccupancy[roomType, day] = new clsAvailabilityAndOccupancy();
				// Each day starts as bookable for rooms that affect occupancy and as 0 for the
				// rest.
				for (int room = 0; room < this.numRooms; room++)
					this.bookingsByRoomIndex[room, day] = ((clsZenletraRoomDataFile)this.roomData[room]).affectOccupancy ? (int)clsBase.zenletraBookingType.bookable : 0;
			}

			foreach (clsZenletraTertiaryOccupancyDataFile entry in this.tertiaryBookingData)
			{
				clsDaysBetween fromStart = daysBetween(entry.startDateValue, this.RefDate);
				clsDaysBetween fromEnd = daysBetween(entry.endDateValue, this.RefDate);
				if (!fromStart.errDescription.success || !fromEnd.errDescription.success)
					continue;
				// An entry's index is toRefDate less the days from its date to RefDate. In the
				// example, a start on 12 January gives 6 - 4 = 2 and an end on 20 January gives 6
				// - (-4) = 10. The range is then clipped to the arrays.
				long firstDay = Math.Max(0, toRefDate.daysBetween - fromStart.daysBetween);
				long lastDay = Math.Min(numDays - 1, toRefDate.daysBetween - fromEnd.daysBetween);
				for (int room = 0; room < this.numRooms; room++)
				{
					// Matches by room number, not position, so every room with that number gets
					// the status.
					if (((clsZenletraRoomDataFile)this.roomData[room]).number != entry.room)
						continue;
					for (long day = firstDay; day <= lastDay; day++)
						this.bookingsByRoomIndex[room, day] = (int)entry.bookingStatus;
				}
				// Only booked-but-not-allocated entries lower availability by type; all other
				// entries act through the room's status alone.
				if (entry.bookingStatus != clsBase.zenletraBookingType.bookedNotAllocated)
					continue;
				for (long day = firstDay; day <= lastDay; day++)
				{
					// Stops at whichever is shorter: the type slots or the entry's counts.
					for (int roomType = 0; roomType < numRoomTypes && roomType < entry.roomTypesAffected.Length; roomType++)
						this.availabilityAndOccupancy[roomType, day].available -= entry.roomTypesAffected[roomType];
				}
			}

			for (int room = 0; room < this.numRooms; room++)
			{
				clsZenletraRoomDataFile roomData = (clsZenletraRoomDataFile)this.roomData[room];
				// A room type outside the array, such as one missing from RoomType.Dat, is
				// skipped.
				if (!roomData.affectOccupancy || roomData.roomType < 0 || roomData.roomType >= numRoomTypes)
					continue;
				for (int day = 0; day < numDays; day++)
				{
					// Available is the number of rooms of the type still bookable that day, less
					// the unallocated counts taken off above. Example: four bookable rooms of type
					// 3 and one entry counting 1 for type 3 leave 3.
					if (this.bookingsByRoomIndex[room, day] == (int)clsBase.zenletraBookingType.bookable)
						this.availabilityAndOccupancy[roomData.roomType, day].available++;
				}
			}
		}
	}
}
