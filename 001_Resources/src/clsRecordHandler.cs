using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Globalization;

namespace Resources
{
	//' -------------------------------------------------------------------------------------
	//' DESCRIPTION
	//' The ODBC record layer under clsGeneralBase. It runs sql and keeps the rows read, and
	//' writes staged rows, noting each change in tblRowChange and tblAttributeChange
	//' -------------------------------------------------------------------------------------
	public class clsRecordHandler
	{
		public enum databaseType : int
		{
			mySql = 1,
			sqlServer = 2
		}

		private databaseType thisDbType;
		public OdbcConnection dbConnection;
		//' The user that noted changes are logged against
		public int UserID = 0;
		public int LastIdAdded = 0;
		//' The rows read by the last GetRecords
		private DataTable records = new DataTable();

		public clsRecordHandler(databaseType typeOfDb, string connectionString)
			: this(typeOfDb, new OdbcConnection(connectionString))
		{
			this.dbConnection.Open();
		}

		public clsRecordHandler(databaseType typeOfDb, OdbcConnection odbcConnection)
		{
			this.thisDbType = typeOfDb;
			this.dbConnection = odbcConnection;
		}

		public int RecordCount
		{
			get { return this.records.Rows.Count; }
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Runs the sql (any statement; values fill its ? markers in order), keeps the rows it
		//' returns and gives their count
		//' -------------------------------------------------------------------------------------
		public int GetRecords(string sql, params object[] values)
		{
			this.records = new DataTable();
			using (OdbcCommand command = NewCommand(sql, values))
			using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
			{
				adapter.Fill(this.records);
			}
			return this.records.Rows.Count;
		}

		//' A null field gives ""
		public string FieldByName(int row, string column)
		{
			return this.records.Rows[row][column].ToString();
		}

		public int AddRecords(DataTable newRows)
		{
			return AddRecords(newRows, false, DateTime.Now, DateTime.UtcNow);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Inserts the rows into the table named by the DataTable. Empty fields are left to the
		//' database's default, so an empty key is given by the database
		//' -------------------------------------------------------------------------------------
		public int AddRecords(DataTable newRows, bool noteChanges, DateTime clientTime, DateTime utcTime)
		{
			if (newRows == null)
				return 0;
			foreach (DataRow row in newRows.Rows)
			{
				ArrayList columns = new ArrayList();
				ArrayList markers = new ArrayList();
				ArrayList values = new ArrayList();
				foreach (DataColumn column in newRows.Columns)
				{
					if (row[column] == DBNull.Value)
						continue;
					columns.Add(column.ColumnName);
					markers.Add("?");
					values.Add(row[column]);
				}
				Execute("Insert Into " + newRows.TableName + " (" + String.Join(", ", (string[])columns.ToArray(typeof(string))) + ") Values (" + String.Join(", ", (string[])markers.ToArray(typeof(string))) + ")", values.ToArray());
				this.LastIdAdded = LastId();
				if (noteChanges)
					NoteRowChange(1, newRows.TableName, this.LastIdAdded, DBNull.Value, DBNull.Value, clientTime, utcTime);
			}
			return newRows.Rows.Count;
		}

		public int ModifyRecords(DataTable modifiedRows, DataTable attributeChanges, bool noteChanges)
		{
			return ModifyRecords(modifiedRows, attributeChanges, noteChanges, DateTime.Now, DateTime.UtcNow);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Applies every attribute change to the row of the DataTable's table whose key is its
		//' RowChangeId, noting one row change a row and one attribute change an attribute.
		//' Returns the number of rows modified
		//' -------------------------------------------------------------------------------------
		public int ModifyRecords(DataTable modifiedRows, DataTable attributeChanges, bool noteChanges, DateTime clientTime, DateTime utcTime)
		{
			if (modifiedRows == null || attributeChanges == null)
				return 0;
			Hashtable rowChangeIds = new Hashtable();
			foreach (DataRow change in attributeChanges.Rows)
			{
				object rowId = change["RowChangeId"];
				Execute("Update " + modifiedRows.TableName + " Set " + change["AttributeName"] + " = ? Where " + modifiedRows.PrimaryKey[0].ColumnName + " = ?", change["NewValue"], rowId);
				if (!rowChangeIds.ContainsKey(rowId))
					rowChangeIds[rowId] = noteChanges ? NoteRowChange(2, change["PrimaryTableName"], change["PrimaryRowId"], change["SecondaryTableName"], change["SecondaryRowId"], clientTime, utcTime) : 0;
				if (noteChanges)
					Execute("Insert Into tblAttributeChange (RowChangeId, AttributeName, OldValue, NewValue) Values (?, ?, ?, ?)", rowChangeIds[rowId], change["AttributeName"], change["OldValue"], change["NewValue"]);
			}
			return rowChangeIds.Count;
		}

		//' Deletes the rows whose key is listed in the table of ids
		public void RemoveRecordById(DataTable idsToDelete)
		{
			DeleteRows(idsToDelete.TableName, idsToDelete.PrimaryKey[0].ColumnName, idsToDelete);
		}

		//' Deletes the rows currently held by this handler
		public void RemoveRecordById(string pkName, string tableName)
		{
			DeleteRows(tableName, pkName, this.records);
		}

		private void DeleteRows(string tableName, string pkName, DataTable rows)
		{
			foreach (DataRow row in rows.Rows)
				Execute("Delete From " + tableName + " Where " + pkName + " = ?", row[pkName]);
		}

		public string safeSql(string text)
		{
			return safeSql(text, false);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Makes the text safe between single quotes. MySql reads a backslash as an escape, and
		//' a Like pattern (keepWildcards, where % and _ stay wildcards) reads it once more
		//' -------------------------------------------------------------------------------------
		public string safeSql(string text, bool keepWildcards)
		{
			if (this.thisDbType == databaseType.mySql)
				text = text.Replace("\\", keepWildcards ? "\\\\\\\\" : "\\\\");
			return text.Replace("'", "''");
		}

		//' The text form of a date and time that the database takes
		public string DBDateTime(DateTime dateTime)
		{
			return dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		private int NoteRowChange(int rowChangeType, object primaryTableName, object primaryRowId, object secondaryTableName, object secondaryRowId, DateTime clientTime, DateTime utcTime)
		{
			Execute("Insert Into tblRowChange (UserId, RowChangeType, PrimaryTableName, PrimaryRowId, SecondaryTableName, SecondaryRowId, RowChangeDateTime, RowChangeUtcDateTime) Values (?, ?, ?, ?, ?, ?, ?, ?)",
				this.UserID, rowChangeType, primaryTableName, primaryRowId, secondaryTableName, secondaryRowId, clientTime, utcTime);
			return LastId();
		}

		private int LastId()
		{
			using (OdbcCommand command = NewCommand(this.thisDbType == databaseType.mySql ? "Select LAST_INSERT_ID()" : "Select @@IDENTITY", new object[0]))
				return Convert.ToInt32(command.ExecuteScalar());
		}

		private int Execute(string sql, params object[] values)
		{
			using (OdbcCommand command = NewCommand(sql, values))
				return command.ExecuteNonQuery();
		}

		private OdbcCommand NewCommand(string sql, object[] values)
		{
			OdbcCommand command = new OdbcCommand(sql, this.dbConnection);
			foreach (object value in values)
				command.Parameters.AddWithValue("?", value ?? DBNull.Value);
			return command;
		}
	}
}
