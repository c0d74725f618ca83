/*
 * Walks clsCountry through one round trip on the database named by the single ODBC connection
 * string argument. It adds a country and takes the key the database gave it, shows the
 * duplicate-name check, renames that row through dataToBeModified and UserChanges, prints its
 * change log, then archives and deletes the row. Every step after the first Save works on that
 * key, so the steps must keep this order. It ends by printing a time-zone conversion, an MD5 sum
 * and the sql built from MainQ.
 */
using System;
using System.Data;
using Resources;

namespace ResourcesExample
{
	//' -------------------------------------------------------------------------------------
	//' DESCRIPTION
	//' The record class of tblCountry: MainQ reads the table, and Initialise stages the rows
	//' to add (the database gives their key) and to modify (found by their key)
	//' -------------------------------------------------------------------------------------
	public class clsCountry : clsGeneralBase
	{
		public clsCountry(bool changeTrackingOn) : base("Country", changeTrackingOn)
		{
		}

		public override void LoadMainQuery()
		{
			this.MainQ.SelectColumns.Add("tblCountry.CountryId");
			this.MainQ.SelectColumns.Add("tblCountry.CountryName");
			this.MainQ.SelectColumns.Add("tblCountry.Archive");
			this.MainQ.FromTables.Add("tblCountry");
		}

		public override void Initialise()
		{
			// Both tables share one shape, but only dataToBeModified gets a primary key, so
			// newDataToAdd can hold rows whose key is still empty.
			this.newDataToAdd = NewCountryTable();
			this.dataToBeModified = NewCountryTable();
			this.dataToBeModified.PrimaryKey = new DataColumn[] { this.dataToBeModified.Columns[this.thisPk] };
			InitialiseAttributeChangeDataTable();
			InitialiseWarningAndErrorTables();
		}

		private DataTable NewCountryTable()
		{
			DataTable countries = new DataTable(this.thisTable);
			countries.Columns.Add(this.thisPk, typeof(int));
			countries.Columns.Add("CountryName", typeof(string));
			countries.Columns.Add("Archive", typeof(int));
			return countries;
		}

		//' Stages a new country, its name proper-cased
		public void AddCountry(string countryName)
		{
			// Only CountryName is set, so the key and Archive stay DBNull, and an Insert built by
			// AddRecords leaves them out for the database to fill.
			DataRow row = this.newDataToAdd.NewRow();
			row["CountryName"] = clsProperCaser.ProperCaseWithDefaults(countryName);
			this.newDataToAdd.Rows.Add(row);
		}
	}

	public class clsProgram
	{
		//' Usage: ResourcesExample.exe "Driver={MariaDB Unicode};Server=localhost;Uid=...;Pwd=...;database=country_dbo"
		public static int Main(string[] args)
		{
			// Exit code 2 means a wrong argument count; 0 is returned once every step has run.
			if (args.Length != 1)
			{
				Console.WriteLine("usage: ResourcesExample.exe <odbc connection string ending in database=country_dbo>");
				return 2;
			}
			clsCountry country = new clsCountry(true);
			country.Connect(country.DatabaseType_MySql(), args[0]);
			// RecordTests checks that the change log reports this user for each change.
			country.UserID = 7;
			country.thisClientTimeZoneOsIndex = 290;

			country.AddCountry("republic of the mcdonald islands");
			country.Save();
			int id = country.LastIdAdded();
			Console.WriteLine("Added tblCountry row " + id);

			// The upper-case duplicate is staged only so the uniqueness check has a clash to
			// report. Initialise below replaces the staged tables, so this row is never saved.
			country.AddCountry("REPUBLIC OF THE MCDONALD ISLANDS");
			country.CheckUnique(0, "CountryName", "Republic of the McDonald Islands", true);
			for (int i = 0; i < country.NumErrors(); i++)
				Console.WriteLine("Unique check: " + country.ErrorMessage(i));
			country.Initialise();

			// The key must be set because dataToBeModified finds rows by it. UserChanges then
			// notes only the attributes that differ from the stored row.
			DataRow changed = country.dataToBeModified.NewRow();
			changed["CountryId"] = id;
			changed["CountryName"] = "Heard and McDonald Islands";
			changed["Archive"] = 0;
			country.dataToBeModified.Rows.Add(changed);
			country.UserChanges(changed);
			Console.WriteLine("Modified rows: " + country.Save());

			country.GetChangesById(id);
			for (int i = 0; i < country.NumRecords(); i++)
				Console.WriteLine("Change " + country.ch_RowChangeId(i) + " by user " + country.ch_UserId(i) + " at " + country.ch_RowChangeDateTime(i) + ": " + country.ch_AttributeNameName(i) + " '" + country.ch_OldValue(i) + "' -> '" + country.ch_NewValue(i) + "'");

			// Archive only stages the flag, and this Save writes it before Delete removes the row.
			country.Archive(id);
			country.Save();
			country.Delete(id);
			Console.WriteLine("Archived and deleted row " + id);

			DateTime utc = new DateTime(2026, 1, 15, 12, 0, 0, DateTimeKind.Utc);
			Console.WriteLine("12:00 UTC on 15 Jan 2026 in zone 290 is " + country.FromUtcToClientTime(utc));
			Console.WriteLine("MD5 of 'Veldaria': " + country.GetMd5Hash("Veldaria"));
			// The subquery of unarchived rows takes the place of tblCountry in the From list of
			// the sql built from MainQ.
			Console.WriteLine(new clsQueryBuilder().BuildSqlStatement(new clsQueryPart[] { country.MainQ }, "(Select * From tblCountry Where Archive = 0) tblCountry", "tblCountry"));
			return 0;
		}
	}
}
