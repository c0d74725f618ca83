/*
 * Runs clsCountry and its record handler against a live MariaDB database. The tests cover saving,
 * change logging, uniqueness checks, matching, deletion, left-joined queries and time-zone
 * conversion. Each test connects on its own and gives its names a random suffix, so runs and tests
 * don't meet each other's rows. Rows stay in the tables afterwards unless a test deletes them. The
 * last test needs no connection.
 */
using System;
using Resources;
using ResourcesExample;
using Xunit;

namespace Resources.Tests
{
	/// <summary>
	/// The record jobs against MariaDB with schema.sql loaded. RESOURCES_ODBC overrides the
	/// connection string.
	/// </summary>
	public class RecordTests
	{
		public static string ConnectionString()
		{
			return Environment.GetEnvironmentVariable("RESOURCES_ODBC") ?? "Driver={MariaDB Unicode};Server=localhost;Uid=veldaria;Pwd=veldaria;database=country_dbo";
		}

		private static clsCountry Connected(bool noteChanges)
		{
			clsCountry country = new clsCountry(noteChanges);
			country.Connect(country.DatabaseType_MySql(), ConnectionString());
			// SaveWritesTheRowsAndLogsEveryChange checks that this user is the one logged.
			country.UserID = 42;
			return country;
		}

		private static int AddSaved(clsCountry country, string name)
		{
			country.AddCountry(name);
			// Each call stages a single row, so Save is expected to report 1.
			Assert.Equal(1, country.Save());
			return country.LastIdAdded();
		}

		private static string Field(clsCountry country, int id, string column)
		{
			// Returns null when no row has the id; the deletion test relies on this.
			if (country.localRecords.GetRecords("Select " + column + " From tblCountry Where CountryId = ?", id) == 0)
				return null;
			return country.localRecords.FieldByName(0, column);
		}

		private static string Unique()
		{
			// The mask clears the sign bit, so the suffix never has a minus sign.
			return (Guid.NewGuid().GetHashCode() & 0x7fffffff).ToString();
		}

		[Fact]
		public void SaveWritesTheRowsAndLogsEveryChange()
		{
			clsCountry country = Connected(true);
			string suffix = Unique();
			int id = AddSaved(country, "isle of the mcdonald " + suffix);
			Assert.Equal("Isle of the McDonald " + suffix, Field(country, id, "CountryName"));

			country.SetAttribute(id, "CountryName", "Renamed " + suffix);
			Assert.Equal(1, country.Save());
			Assert.Equal("Renamed " + suffix, Field(country, id, "CountryName"));

			// The add logged a type 1 row change with no attribute change, because AddRecords
			// notes none. So only the rename comes back, as type 2.
			Assert.Equal(1, country.GetChangesById(id));
			Assert.Equal(2, country.ch_RowChangeType(0));
			Assert.Equal(42, country.ch_UserId(0));
			Assert.Equal("tblCountry", country.ch_PrimaryTableName(0));
			Assert.Equal(id, country.ch_PrimaryRowId(0));
			Assert.Equal("CountryName", country.ch_AttributeNameName(0));
			Assert.Equal("Renamed " + suffix, country.ch_NewValue(0));

			// Both row changes exist, and ordering by RowChangeId puts the insert first.
			Assert.Equal(2, country.localRecords.GetRecords("Select RowChangeType From tblRowChange Where PrimaryTableName = 'tblCountry' And PrimaryRowId = ? Order By RowChangeId", id));
			Assert.Equal("1", country.localRecords.FieldByName(0, "RowChangeType"));
		}

		[Fact]
		public void UserChangesNotesOnlyDifferingAttributesWithTheirOldValues()
		{
			clsCountry country = Connected(true);
			string name = "Unchanged " + Unique();
			int id = AddSaved(country, name);

			System.Data.DataRow row = country.dataToBeModified.NewRow();
			row["CountryId"] = id;
			row["CountryName"] = name;
			row["Archive"] = 0;
			country.dataToBeModified.Rows.Add(row);
			// The staged row equals the stored one, so nothing is noted.
			Assert.False(country.UserChanges(row));

			row["Archive"] = 1;
			// Only Archive differs, so one attribute change is noted, with old value 0.
			Assert.True(country.UserChanges(row));
			Assert.Equal(1, country.Save());

			Assert.Equal("1", Field(country, id, "Archive"));
			Assert.Equal(1, country.GetChangesById(id));
			Assert.Equal("Archive", country.ch_AttributeNameName(0));
			Assert.Equal("0", country.ch_OldValue(0));
			Assert.Equal("1", country.ch_NewValue(0));
		}

		[Fact]
		public void WithoutNotingChangesAreAppliedButNotLogged()
		{
			clsCountry country = Connected(false);
			int id = AddSaved(country, "Quiet " + Unique());

			// With noting off the update is still written, but no row change exists for the row.
			country.AddAttributeToSet(id, "CountryName", "Quieter");
			Assert.Equal(1, country.Save());

			Assert.Equal("Quieter", Field(country, id, "CountryName"));
			Assert.Equal(0, country.localRecords.GetRecords("Select RowChangeId From tblRowChange Where PrimaryTableName = 'tblCountry' And PrimaryRowId = ?", id));
			// Null tables return 0 before any sql runs.
			Assert.Equal(0, country.localRecords.AddRecords(null));
			Assert.Equal(0, country.localRecords.ModifyRecords(null, null, true));
		}

		[Fact]
		public void UniquenessAndMatchingTakeQuotesAndBackslashesLiterally()
		{
			clsCountry country = Connected(false);
			// The single quote and the backslash must be taken literally by the checks below.
			string name = "Cote D'Ivoire \\ " + Unique();
			int id = AddSaved(country, name);
			// The name is read back because saving proper-cases it.
			name = Field(country, id, "CountryName");

			// With the row's own id no error is reported. With id 0 and false, the clash shows up
			// as one warning on CountryName.
			country.CheckUnique(id, "CountryName", name, true);
			Assert.Equal(0, country.NumErrors());
			country.CheckUnique(0, "CountryName", name, false);
			Assert.Equal(1, country.NumWarnings());
			Assert.Equal("CountryName", country.WarningFieldName(0));

			// startsWith is expected to find this one row and exactMatch none, because no stored
			// name equals the cut-down name.
			string prefix = name.Substring(0, name.Length - 4);
			Assert.Equal(1, country.localRecords.GetRecords("Select CountryId From tblCountry Where CountryName" + country.MatchCondition(prefix, clsGeneralBase.matchCriteria.startsWith)));
			Assert.Equal(0, country.localRecords.GetRecords("Select CountryId From tblCountry Where CountryName" + country.MatchCondition(prefix, clsGeneralBase.matchCriteria.exactMatch)));
		}

		[Fact]
		public void ArchivedCurrentAndGivenRowsAreDeleted()
		{
			clsCountry country = Connected(true);
			int archived = AddSaved(country, "Archived " + Unique());
			int given = AddSaved(country, "Given " + Unique());
			string currentName = "Current " + Unique();
			int current = AddSaved(country, currentName);

			// Archive stages the flag and Save writes it; only then can DeleteArchived find the
			// row.
			country.Archive(archived);
			country.Save();
			Assert.Equal("1", Field(country, archived, "Archive"));
			country.DeleteArchived();
			country.Delete(given);
			// Loads the current row, so DeleteCurrentGetData deletes the row just read.
			Assert.Equal(1, country.GetByAttributeName(0, "CountryName", Field(country, current, "CountryName")));
			country.DeleteCurrentGetData();

			Assert.Null(Field(country, archived, "CountryName"));
			Assert.Null(Field(country, given, "CountryName"));
			Assert.Null(Field(country, current, "CountryName"));
		}

		[Fact]
		public void LeftJoinedPartsBuildARunnableQuery()
		{
			clsCountry country = Connected(true);
			int id = AddSaved(country, "Joined " + Unique());
			// The join condition names tblCountry's key, so the row change noted when the country
			// was added is joined in.
			clsQueryPart changes = QueryTextTests.Part("tblRowChange.RowChangeType", "tblRowChange", "tblRowChange.PrimaryRowId = tblCountry.CountryId");
			changes.LeftJoinOnPrevious = true;
			// The ? is filled with the id when GetRecords runs.
			country.MainQ.WhereConditions.Add("tblCountry.CountryId = ?");

			string sql = new clsQueryBuilder().BuildSqlStatement(new clsQueryPart[] { country.MainQ, changes });

			Assert.Equal(1, country.localRecords.GetRecords(sql, id));
			Assert.Equal("1", country.localRecords.FieldByName(0, "RowChangeType"));
		}

		[Fact]
		public void ClientTimesFollowTheZoneAndItsDaylightSaving()
		{
			clsCountry country = Connected(false);
			DateTime summer = new DateTime(2026, 7, 1, 12, 0, 0, DateTimeKind.Utc);
			DateTime winter = new DateTime(2026, 1, 15, 12, 0, 0, DateTimeKind.Utc);
			// The default client zone leaves UTC unchanged.
			Assert.Equal(summer, country.FromUtcToClientTime(summer));

			// Under OsIndex 85, summer is one hour ahead and winter is not shifted, and both
			// directions of conversion agree.
			country.thisClientTimeZoneOsIndex = 85;
			Assert.Equal(summer.AddHours(1), country.FromUtcToClientTime(summer));
			Assert.Equal(winter, country.FromUtcToClientTime(winter));
			Assert.Equal(summer, country.FromClientToUtcTime(summer.AddHours(1)));
			// The server-time form is the client time written as yyyy-MM-dd HH:mm:ss text.
			Assert.Equal("2026-07-01 13:00:00", country.FromServerTimeToClientTime(summer));

			// Once set, the RegKey decides the zone even though OsIndex 85 is still set; this zone
			// is four hours behind UTC in summer.
			country.thisClientTimeZoneRegKey = "Eastern Standard Time";
			Assert.Equal(summer.AddHours(-4), country.FromUtcToClientTime(summer));
		}

		[Fact]
		public void TimeZoneConnectionReplacesTheLastDatabase()
		{
			clsGeneralBase record = new clsGeneralBase();
			record.thisConnectionString = "DSN=Country;Database=country_dbo";
			// A database= part in any letter case is replaced by timezoneinfo_dbo. When there is
			// none, it is appended after a semicolon.
			Assert.Equal("DSN=Country;database=timezoneinfo_dbo", record.TimeZoneConnectionString());
			record.thisConnectionString = "DSN=Country;UID=veldaria";
			Assert.Equal("DSN=Country;UID=veldaria;database=timezoneinfo_dbo", record.TimeZoneConnectionString());
		}
	}
}
