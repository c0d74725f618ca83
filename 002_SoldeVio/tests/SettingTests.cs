/*
 * Reads the small ZENLETRA data through clsSetting and checks the room lists, the per-room and
 * per-type day arrays, the inclusive day count, the errors for a missing file or bad line, and the
 * dropping of unknown room types from the saved mapping. LogThis handlers collect what is
 * reported.
 */
using System;
using System.Collections;
using System.IO;
using SoldeVio;
using Xunit;

namespace SoldeVio.Tests
{
	public class SettingTests
	{
		[Fact]
		public void ReadingFillsTheRoomListsAndTheDayArrays()
		{
			clsSetting setting = ZenletraFiles.MakeBooked();

			Assert.True(setting.getZenletraAvailabilityData());

			Assert.Equal(5, setting.numRooms);
			// Four entries for three types, index 2 holding type id 2.
			Assert.Equal(4, setting.theseZenletraRoomTypes.Count);
			Assert.Equal(2, ((clsZenletraRoomType)setting.theseZenletraRoomTypes[2]).roomTypeId);
			Assert.Equal("Beta", ((clsZenletraRoomType)setting.roomTypeData[1]).roomTypeName);
			// Alpha counts rooms 11 and 12 but not 13, out of use; Beta counts 21 but not 22,
			// which does not affect occupancy.
			Assert.Equal(2, ((clsZenletraRoomType)setting.roomTypeData[0]).numberOfRooms);
			Assert.Equal(1, ((clsZenletraRoomType)setting.roomTypeData[1]).numberOfRooms);
			clsZenletraRoomDataFile outOfUse = (clsZenletraRoomDataFile)setting.roomData[4];
			Assert.False(outOfUse.affectOccupancy);
			Assert.True(outOfUse.affectOccupancyFromRooms1Dat);

			// days 8 to 13 March; room 11 is index 0, room 22 index 3
			Assert.Equal(ZenletraFiles.Pack(2026, 3, 8), setting.firstDayValue);
			// Days run from the earliest booking start, 8 March, to RefDate plus the Lookahead of
			// 3, 13 March: 6 days.
			Assert.Equal(6, setting.bookingsByRoomIndex.GetLength(1));
			// Room 11 is booked 8 to 11 March with the 10th occupied, which gets its own value;
			// after the booking the days show 2.
			Assert.Equal(new int[] { 4, 4, 5, 4, 2, 2 }, Row(setting.bookingsByRoomIndex, 0));
			Assert.Equal(new int[] { 0, 0, 0, 0, 0, 0 }, Row(setting.bookingsByRoomIndex, 3));
			// First index is the room type id, second the day from 8 March, so index 2 is the
			// 10th.
			Assert.Equal(1, setting.availabilityAndOccupancy[1, 2].available);
			Assert.Equal(0, setting.availabilityAndOccupancy[1, 3].available);
			Assert.Equal(1, setting.availabilityAndOccupancy[1, 4].available);
			Assert.Equal(-1, setting.availabilityAndOccupancy[2, 5].available);
		}

		private static int[] Row(int[,] days, int room)
		{
			int[] row = new int[days.GetLength(1)];
			for (int day = 0; day < row.Length; day++)
				row[day] = days[room, day];
			return row;
		}

		[Fact]
		public void WithNoEarlierBookingTheDaysStartAtRefDate()
		{
			// The only booking starts 12 March and ends at the packed value for 30 February,
			// before it starts.
			clsSetting setting = ZenletraFiles.Make(ZenletraFiles.Pack(2026, 3, 12) + "," + ZenletraFiles.Pack(2026, 2, 30) + ",12,1,3,\n");

			Assert.True(setting.getZenletraAvailabilityData());

			// No booking starts before RefDate, so the days run 10 to 13 March, four of them.
			Assert.Equal(ZenletraFiles.Pack(2026, 3, 10), setting.firstDayValue);
			Assert.Equal(4, setting.bookingsByRoomIndex.GetLength(1));
			// Room 12 shows 2 throughout, as room 11 does on its free days, so this booking marks
			// no day.
			Assert.Equal(new int[] { 2, 2, 2, 2 }, Row(setting.bookingsByRoomIndex, 1));
		}

		[Fact]
		public void DaysAreCountedWithBothEnds()
		{
			clsSetting setting = ZenletraFiles.Make("");

			// Both ends count: 10 to 10 March is 1 day, 28 February to 10 March is 1 + 10 = 11.
			Assert.Equal(1, setting.daysBetween(ZenletraFiles.Pack(2026, 3, 10), ZenletraFiles.refDate).daysBetween);
			Assert.Equal(11, setting.daysBetween(ZenletraFiles.Pack(2026, 2, 28), ZenletraFiles.refDate).daysBetween);
			// 29 February passes only in a leap year; month 0 fails.
			Assert.True(setting.daysBetween(ZenletraFiles.Pack(2024, 2, 29), ZenletraFiles.refDate).errDescription.success);
			Assert.False(setting.daysBetween(ZenletraFiles.Pack(2026, 2, 29), ZenletraFiles.refDate).errDescription.success);
			Assert.False(setting.daysBetween(ZenletraFiles.Pack(2026, 0, 5), ZenletraFiles.refDate).errDescription.success);
		}

		[Fact]
		public void MissingFilesAndBadLinesAreReportedAndLogged()
		{
			ArrayList logged = new ArrayList();
			// The fifth field, the booking status, is not a number.
			clsSetting badLine = ZenletraFiles.Make("2635001,2635005,11,1,four,\n");
			badLine.LogThis += delegate (DateTime entryDate, string userTitle, string userDescription, string functionName, string nonPublicText) { logged.Add(userDescription); };
			Assert.False(badLine.getZenletraAvailabilityData());

			clsSetting missing = ZenletraFiles.Make("");
			missing.LogThis += delegate (DateTime entryDate, string userTitle, string userDescription, string functionName, string nonPublicText) { logged.Add(userDescription); };
			// Only the missing Rooms0.Dat is reported for this setting; its empty StatAfft.Dat
			// adds no entry.
			File.Delete(Path.Combine(Path.GetDirectoryName(missing.settingFile), "data", "Rooms0.Dat"));
			Assert.False(missing.getZenletraAvailabilityData());

			Assert.Equal(new object[] { "The ZENLETRA file StatAfft.Dat could not be read.", "The ZENLETRA file Rooms0.Dat could not be read." }, logged.ToArray());
		}

		[Fact]
		public void UnknownRoomTypesAreDroppedAndTheMappingsSavedAndLogged()
		{
			clsSetting setting = ZenletraFiles.Make("");
			ArrayList logged = new ArrayList();
			setting.LogThis += delegate (DateTime entryDate, string userTitle, string userDescription, string functionName, string nonPublicText)
			{
				// The handler also passes each entry on to logIt, and the .log file is expected to
				// hold the same three entries.
				logged.Add(functionName);
				setting.logIt(entryDate, userTitle, userDescription, functionName, nonPublicText);
			};
			Assert.True(setting.getZenletraAvailabilityData());

			// Suite's group 1 holds 1, 3 and 9; type 3 has no rooms and 9 does not exist, so each
			// drop is logged, then Save logs a third entry.
			setting.updateRoomAssociations();
			setting.Save();

			clsWebRoomType suite = (clsWebRoomType)new clsSetting(setting.settingFile).theseWebRoomTypes[0];
			Assert.Equal(new object[] { 1 }, suite.ZenletraRoomTypesMappedToGroup1.ToArray());
			Assert.Equal(new object[] { 2 }, suite.ZenletraRoomTypesMappedToGroup2.ToArray());
			Assert.Equal(new object[] { "updateRoomAssociations", "updateRoomAssociations", "Save" }, logged.ToArray());
			Assert.Equal(3, File.ReadAllLines(Path.ChangeExtension(setting.settingFile, ".log")).Length);
		}
	}
}
