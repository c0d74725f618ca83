/*
 * Drives the WinForms screens in-process and reads their private controls by reflection, checking
 * what they list and what they save back to the setting file. A forms timer set up in the
 * constructor answers message boxes, and the start test uses a second one to step through the
 * editor. Such timers tick only while a message loop runs, as inside Main or a modal dialog.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SoldeVio;
using Xunit;

namespace SoldeVio.Tests
{
	/// <summary>
	/// The forms, shown under a display (Xvfb). Every message box they open is answered Yes by a
	/// timer, so no test waits for a click.
	/// </summary>
	public class FormTests : IDisposable
	{
		private readonly Timer answering = new Timer();

		public FormTests()
		{
			answering.Interval = 200;
			answering.Tick += delegate
			{
				// The open forms are copied first, so a box that closes when its DialogResult is
				// set cannot change the collection during the loop.
				foreach (Form open in new FormCollectionCopy(Application.OpenForms))
					if (open.GetType().Name.Contains("MessageBox"))
						open.DialogResult = DialogResult.Yes;
			};
			answering.Start();
		}

		public void Dispose()
		{
			answering.Dispose();
		}

		private class FormCollectionCopy : System.Collections.ArrayList
		{
			public FormCollectionCopy(FormCollection forms) : base(forms) { }
		}

		private static T Field<T>(object form, string name)
		{
			// GetField returns null for a name that is not a private instance field, so a renamed
			// control fails here with a NullReferenceException.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static object[] Items(ListBox list)
		{
			object[] items = new object[list.Items.Count];
			list.Items.CopyTo(items, 0);
			return items;
		}

		/// <summary>
		/// A timer of its own drives the start: the first editor saves a change and asks for
		/// another mapping, the second is closed.
		/// </summary>
		[Fact]
		public void StartShowsTheSplashThenTheMappingEditorAgainOnRequest()
		{
			clsSetting setting = ZenletraFiles.Make("");
			string version = null;
			object[] roomTypes = null;
			int shows = 0;
			// If a click opens a modal box, its message loop keeps firing this timer; busy stops a
			// nested tick from driving the same editor twice.
			bool busy = false;
			Timer driving = new Timer();
			driving.Interval = 200;
			driving.Tick += delegate
			{
				foreach (Form open in new FormCollectionCopy(Application.OpenForms))
				{
					if (open is SplashScreen)
						version = Field<Label>(open, "lblVersion").Text;
					if (open is frmEditMapping && open.Visible && !busy)
					{
						busy = true;
						roomTypes = Items(Field<ListBox>(open, "lstZenletraRoomTypes"));
						// First show: add Alpha to group 1 of Linked and save, which asks for the
						// editor again; the second show is only closed.
						if (++shows == 1)
						{
							Field<ComboBox>(open, "cmbWebRoomTypes").SelectedIndex = 1;
							Field<ListBox>(open, "lstZenletraRoomTypes").SelectedIndex = 0;
							Field<Button>(open, "butAddToList1").PerformClick();
							Field<Button>(open, "butSave").PerformClick();
						}
						else
							open.Close();
						busy = false;
					}
				}
			};

			driving.Start();
			clsProgram.Main(new string[] { setting.settingFile });
			driving.Dispose();

			Assert.Equal("Version: " + clsBase.AppVersion(), version);
			Assert.Equal(2, shows);
			// Gamma, type 3 with no rooms, is left out of the list.
			Assert.Equal(new object[] { "1: Alpha (A)", "2: Beta (B)" }, roomTypes);
		}

		[Fact]
		public void MappingEditorAddsOrdersAndSavesTheMapping()
		{
			clsSetting setting = ZenletraFiles.Make("");
			setting.getZenletraAvailabilityData();
			using (frmEditMapping form = new frmEditMapping(setting))
			{
				form.Show();
				ListBox roomTypes = Field<ListBox>(form, "lstZenletraRoomTypes");
				ListBox group1 = Field<ListBox>(form, "lstFirstZenletraRooms");
				Assert.Equal(new object[] { "1: Alpha (A)", "2: Beta (B)" }, Items(roomTypes));

				// Suite's group 1 holds ids 1, 3 (no rooms) and 9 (no such type)
				Field<ComboBox>(form, "cmbWebRoomTypes").SelectedIndex = 0;
				Assert.Equal(new object[] { "1: Alpha (A)" }, Items(group1));

				Field<ComboBox>(form, "cmbWebRoomTypes").SelectedIndex = 1;
				Assert.Equal(new object[] { "2: Beta (B)" }, Items(group1));
				// Linked is interconnecting, so its second group is listed too.
				Assert.Equal(new object[] { "1: Alpha (A)" }, Items(Field<ListBox>(form, "lstSecondZenletraRooms")));

				roomTypes.SelectedIndex = 0;
				Field<Button>(form, "butAddToList1").PerformClick();
				// The second click adds nothing, as Alpha is already there; new items go to the
				// end.
				Field<Button>(form, "butAddToList1").PerformClick();
				Assert.Equal(new object[] { "2: Beta (B)", "1: Alpha (A)" }, Items(group1));
				Assert.True(form.unsavedChange);
				// Cleared so the next check proves that moving items sets the flag again.
				form.unsavedChange = false;
				group1.SelectedIndex = 1;
				// Down on the last item leaves the order as it is; Up then moves Alpha to the top.
				Field<Button>(form, "butDownList1").PerformClick();
				Field<Button>(form, "butUpList1").PerformClick();
				Assert.Equal(new object[] { "1: Alpha (A)", "2: Beta (B)" }, Items(group1));
				Assert.True(form.unsavedChange);

				Field<Button>(form, "butSave").PerformClick();

				Assert.True(form.reopenEditMappingDialogue);
			}
			// A fresh clsSetting reads the file back, so these checks see what Save wrote.
			clsWebRoomType linked = (clsWebRoomType)new clsSetting(setting.settingFile).theseWebRoomTypes[1];
			Assert.Equal(1, linked.IsInterConnecting);
			Assert.Equal(new object[] { 1, 2 }, linked.ZenletraRoomTypesMappedToGroup1.ToArray());
			Assert.Equal(new object[] { 1 }, linked.ZenletraRoomTypesMappedToGroup2.ToArray());
			// two saves, and Suite's types 3 and 9 dropped
			Assert.Equal(4, File.ReadAllLines(Path.ChangeExtension(setting.settingFile, ".log")).Length);
		}

		[Fact]
		public void AvailabilityViewerFillsItsFourTables()
		{
			clsDbi dbi = new clsDbi();
			dbi.thisSetting = ZenletraFiles.MakeBooked();
			using (frmAvailability form = new frmAvailability(dbi))
			{
				form.Show();

				DataTable byRoom = Field<DataTable>(form, "dtZenletraRoomAvailability");
				// One row per room, in Rooms1.Dat order; day columns begin at RefDate, so 8 and 9
				// March get none though booked.
				Assert.Equal(5, byRoom.Rows.Count);
				Assert.Equal(new object[] { "O", "B", "A" }, new object[] { byRoom.Rows[0]["10-3-2026"], byRoom.Rows[0]["11-3-2026"], byRoom.Rows[0]["12-3-2026"] });
				// Row 3 is room 22, which does not affect occupancy, so its cells stay empty.
				Assert.Equal("", byRoom.Rows[3]["10-3-2026"]);
				Assert.False(byRoom.Columns.Contains("9-3-2026"));

				DataTable rooms0 = Field<DataTable>(form, "dtRooms0Dat");
				Assert.Equal("False", rooms0.Rows[4]["inUse"]);

				DataTable byType = Field<DataTable>(form, "dtZenletraRoomTypeAvailability");
				Assert.Equal(3, byType.Rows.Count);
				Assert.Equal(2, byType.Rows[0]["NumberOfRooms"]);
				// Alpha has 2 rooms: on the 10th room 11 is occupied, 2 - 1 = 1; on the 11th room
				// 11 is booked and one unallocated booking takes the other, 0; on the 12th only
				// the unallocated one remains, 1.
				Assert.Equal(new object[] { 1, 0, 1 }, new object[] { byType.Rows[0]["10-3-2026"], byType.Rows[0]["11-3-2026"], byType.Rows[0]["12-3-2026"] });
				// Beta has 1 room and two unallocated bookings: 1 - 2 = -1.
				Assert.Equal(-1, byType.Rows[1]["12-3-2026"]);
				Assert.Equal("No", byType.Rows[2]["AffectOccupancy"]);

				DataTable statAfft = Field<DataTable>(form, "dtStatAfftDat");
				Assert.Equal(new DateTime(2026, 3, 8).ToShortDateString(), statAfft.Rows[0]["StartDate"]);
				Assert.Equal("bookedNotAllocated", statAfft.Rows[2]["BookingStatus"]);
				// The counts 0 1 2 are by type index; the zero for type 0 is left out.
				Assert.Equal("RT 1: 1;RT 2: 2;", statAfft.Rows[2]["RoomTypesAffected"]);
			}
		}
	}
}
