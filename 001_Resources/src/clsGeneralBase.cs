using System;
using System.Data;
using System.Data.Odbc;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Resources;

namespace Resources
{
	[Guid("B182831E-25A1-495d-8A27-6437244C347D")]
	public class clsGeneralBase
	{
		// constants
		public const string crLf = "\r\n";
		public const string quote = "\"";
		public const string tablePrefix = "tbl";
		public const string errorDataTableName = "Errors";
		public const string warningDataTableName = "Warnings";
		public const string attributeChangeDataTableName = "AttributeChanges";
		public const string rowChangeDataTableName = "RowChanges";

        public long thisClientTimeZoneOsIndex = 0;
		public string thisClientTimeZoneRegKey;
		public string thisStem;
		public string thisPk;
		public string thisTable;

		public clsRecordHandler localRecords = null;
		private clsRecordHandler internalRecords = null;

		public string thisSqlQuery;
		public string mainSqlQuery;
		public string mainSqlQuerySelect;
		public string mainSqlQueryFrom;
		public string mainSqlQueryWhere;
		public string orderBySqlQuery;
		//' The data to be added
        public DataTable newDataToAdd = null;

		//' The data to be modified
        public DataTable dataToBeModified = null;
        public DataTable errorData = null;
        public DataTable warningData = null;
        public DataTable attributeChangeData = null;

		//' whether this class will note changes or not (logging to database)
		public bool thisClassNoteChanges = true;
        //' The ordering in which we want to order by the rows
		public System.Collections.ArrayList OrderByColumns = new System.Collections.ArrayList();

		//' Whether archived records are to be shown or not
		public enum archivedRecordBehaivour : int
		{
			unarchivedOnly = 1,
			archivedOnly = 2,
			unarchivedAndArchived = 3
		}

		public archivedRecordBehaivour thisArchivedRecordBehaviour = archivedRecordBehaivour.unarchivedOnly;
		public string archiveFilterSqlQuery = " Archive = 0";

		//' Whether this is MySql, SQL Server, whatever
		public clsRecordHandler.databaseType thisDbType = clsRecordHandler.databaseType.mySql;
		public string thisConnectionString = "Absolutely Nothing Here";

		public clsQueryPart MainQ = new clsQueryPart();

		public clsGeneralBase()
		{
		}

		public clsGeneralBase(string Name)
		{
			thisStem = Name;
			// For example, a Name of "Case" gives the table tblCase with key CaseId.
			thisTable = tablePrefix + thisStem;
			thisPk = thisStem + "Id";
			// These virtual calls run in the base constructor, before any field initialisers of a
			// derived class or its constructor body have run.
			LoadMainQuery();
			Initialise();
		}

		public clsGeneralBase(string Name, bool changeTrackingOn)
		{
			// The property is set before the subclass hooks run, so LoadMainQuery and Initialise
			// can read it.
			noteChanges = changeTrackingOn;
			thisStem = Name;
			thisTable = tablePrefix + thisStem;
			thisPk = thisStem + "Id";
			LoadMainQuery();
			Initialise();
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Replaces the initialise event in vb
		//' All descendants should override and implement this
		//' can then have any other methods in class set the mainSqlQuery
		//' -------------------------------------------------------------------------------------
		public virtual void LoadMainQuery()
		{

		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Replaces the Initialise event in vb
		//' -------------------------------------------------------------------------------------
		public virtual void Initialise()
		{
		}


		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Sets the private record handler class to the input database connection
		//' e.g. call like so
		//' localRecords.Connect clsrecordhandler.databaseType.MySql, "dsn=localstring;UID=<user>;PWD=<password>"
		//' where localstring is equal to a DSN on your local computer, or call like so:
		//' localRecords.Connect mySqlDatabase, "server=203.0.113.10;uid=<user>;pwd=<password>;database=<database>"
		//' the Uid and Pwd(password) are NOT the same login as windows login
		//' -------------------------------------------------------------------------------------
		public void Connect(int typeOfDb, string dbConnectionString)
		{
			thisConnectionString = dbConnectionString;
		    thisDbType = (clsRecordHandler.databaseType)typeOfDb;
			localRecords = new clsRecordHandler(thisDbType, thisConnectionString);
			// The subclass hook gets the same connection so any foreign records share it.
			ConnectToForeignClasses(thisDbType, localRecords.dbConnection);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' An alternative method of connecting to the database
		//' Specify a type of db you want to connect to from the enumeration
		//' Then pass a odbc connection object to the connection you want to connect to
		//' -------------------------------------------------------------------------------------
		public void Connect(clsRecordHandler.databaseType typeOfDb, OdbcConnection odbcConnection)
		{
			thisDbType = typeOfDb;
			// This keeps the string for time zone lookups, which open their own connections from
			// it.
			thisConnectionString = odbcConnection.ConnectionString;
			localRecords = new clsRecordHandler(thisDbType, odbcConnection);
			ConnectToForeignClasses(thisDbType, odbcConnection);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' The table error and warning tables need to be recreated each time we connect to a database
		//' and call a query, because calling a query clears them
		//' So you should not call any of the procedures below within a wrapper within
		//' this wrapper. Instead it should be included in and only included in a type of similar wrapper
		//' to all those listed inside this routine
		//' -------------------------------------------------------------------------------------
		public virtual void ConnectToForeignClasses(clsRecordHandler.databaseType typeOfDb, OdbcConnection odbcConnection)
		{
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' This sub sets up vb error and warning datatables
		//' These are returned by the NumErrors() function, the ErrorMessage() procedure
		//' the NumWarnings() function and the WarningMessage() procedure
		//' -------------------------------------------------------------------------------------
		public void InitialiseWarningAndErrorTables()
		{
			// Calling this again discards any earlier errors and warnings. Ids restart and count
			// up automatically from the table's seed.
			errorData = new DataTable(errorDataTableName);
			errorData.Columns.Add("Id", System.Type.GetType("System.Int32"));
			errorData.PrimaryKey = new DataColumn[] { errorData.Columns["Id"] };
			errorData.Columns.Add("FieldName", System.Type.GetType("System.String"));
			errorData.Columns.Add("Message", System.Type.GetType("System.String"));
			errorData.Columns["Id"].AutoIncrement = true;

			warningData = new DataTable(warningDataTableName);
			warningData.Columns.Add("Id", System.Type.GetType("System.Int32"));
			warningData.PrimaryKey = new DataColumn[] { warningData.Columns["Id"] };
			warningData.Columns.Add("FieldName", System.Type.GetType("System.String"));
			warningData.Columns.Add("Message", System.Type.GetType("System.String"));
			warningData.Columns["Id"].AutoIncrement = true;
		}

        //' -------------------------------------------------------------------------------------
        //' DESCRIPTION
        //' Resets the Error and Warning tables so that
        //' they contain no current records
        //' -------------------------------------------------------------------------------------
        public void ResetWarningAndErrorTables()
        {
            // This throws if InitialiseWarningAndErrorTables has not run first.
            errorData.Clear();
            warningData.Clear();
        }


        //' -------------------------------------------------------------------------------------
        //' DESCRIPTION
        //' Initialises the attribute change data table
        //' It holds one row per attribute change
        //' -------------------------------------------------------------------------------------
        public void InitialiseAttributeChangeDataTable()
        {
            attributeChangeData = new DataTable(attributeChangeDataTableName);

            attributeChangeData.Columns.Add("AttributeChangeId", System.Type.GetType("System.Int32"));
            // The key is set to a column named "Id", which this table never adds, so the indexer
            // returns null and the table ends up with no primary key. AttributeChangeId is filled
            // by hand as count plus one in every method that adds rows.
            attributeChangeData.PrimaryKey = new DataColumn[] { attributeChangeData.Columns["Id"] };
            attributeChangeData.Columns.Add("HasSecondary", System.Type.GetType("System.Int32"));
            attributeChangeData.Columns.Add("PrimaryTableName", System.Type.GetType("System.String"));
            attributeChangeData.Columns.Add("PrimaryRowId", System.Type.GetType("System.Int32"));
            attributeChangeData.Columns.Add("SecondaryTableName", System.Type.GetType("System.String"));
            attributeChangeData.Columns.Add("SecondaryRowId", System.Type.GetType("System.Int32"));
            attributeChangeData.Columns.Add("RowChangeId", System.Type.GetType("System.Int32"));
            attributeChangeData.Columns.Add("AttributeName", System.Type.GetType("System.String"));
            attributeChangeData.Columns.Add("OldValue", System.Type.GetType("System.String"));
            attributeChangeData.Columns.Add("NewValue", System.Type.GetType("System.String"));
        }

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Convenient ways to access the class specific enumerations
		//' -------------------------------------------------------------------------------------
		public int archivedRecordBehaivour_unarchivedOnly()
		{
			return Convert.ToInt32(archivedRecordBehaivour.unarchivedOnly);
		}

		public int archivedRecordBehaivour_archivedOnly()
		{
			return Convert.ToInt32(archivedRecordBehaivour.archivedOnly);
		}

		public int archivedRecordBehaivour_unarchivedAndArchived()
		{
			return Convert.ToInt32(archivedRecordBehaivour.unarchivedAndArchived);
		}

		public int DatabaseType_SqlServer()
		{
			return Convert.ToInt32(clsRecordHandler.databaseType.sqlServer);
		}

		public int DatabaseType_MySql()
		{
			return Convert.ToInt32(clsRecordHandler.databaseType.mySql);
		}

		//' Convenient way to return the matchcriteria enumerations
		public int matchCriteria_exactMatch()
		{
			return Convert.ToInt32(matchCriteria.exactMatch);
		}

		public int matchCriteria_startsWith()
		{
			return Convert.ToInt32(matchCriteria.startsWith);
		}

		public int matchCriteria_endsWith()
		{
			return Convert.ToInt32(matchCriteria.endsWith);
		}


		public int matchCriteria_contains()
		{
			return Convert.ToInt32(matchCriteria.contains);
		}

		// Properties

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Read only property that returns the database type of this class
		//' CALLER - Not set in the constructor because the enum is still external
		//' to the class at this stage
		//' -------------------------------------------------------------------------------------
		public int DBType
		{
			get
			{
				return (int)(thisDbType);
			}
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Sets whethert this class will log any and all changes to the database (activity logs)
		//' -------------------------------------------------------------------------------------
		public bool noteChanges
		{
			get
			{
				return thisClassNoteChanges;
			}
			set
			{
				thisClassNoteChanges = value;

			}
		}
		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Whether archived records should be seen in the sql query returned to the localrecords object
		//' -------------------------------------------------------------------------------------
		public int ArchivedRecordBehaviour
		{
			get
			{
				return ((int)thisArchivedRecordBehaviour);
			}
			set
			{
				// Any integer outside 1 to 3 is stored as is and falls to the default, which means
				// no archive filter.
				thisArchivedRecordBehaviour = (archivedRecordBehaivour)value;
				switch(thisArchivedRecordBehaviour)
				{
					case archivedRecordBehaivour.archivedOnly:
						// Any non-zero value counts as archived when reading, while Archive and
						// ArchiveAll write 1, and DeleteArchived only removes rows where Archive
						// is exactly 1.
						archiveFilterSqlQuery = " Archive != 0";
						break;
					case archivedRecordBehaivour.unarchivedOnly:
						archiveFilterSqlQuery = " Archive = 0";
						break;
					case archivedRecordBehaivour.unarchivedAndArchived:
					default:
						archiveFilterSqlQuery = "";
						break;
				}
			}
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Returns the dsn connection string
		//' -------------------------------------------------------------------------------------
		public string ConnectionString
		{
			get
			{
				return thisConnectionString;
			}
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' The UserID property gets or sets the internal user id of the class (logs any changes
		//' the user makes on the database
		//' -------------------------------------------------------------------------------------
		public int UserID
		{
			get
			{
				// localRecords exists only after Connect. Before that, reading or setting this
				// throws.
				return localRecords.UserID;
			}
			set
			{
				localRecords.UserID = value;
			}
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' The NumErrors() function returns the number of errors in the data
		//' -------------------------------------------------------------------------------------
		public int NumErrors()
		{
			return errorData.Rows.Count;
		}

        //' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' The NumWarnings() function returns the number of warnings in the data
		//' -------------------------------------------------------------------------------------
		public int NumWarnings()
		{
			return warningData.Rows.Count;
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Returns the total number of records available
		//' This is mostly used for cases where
		//' Data has been added to an array from database results
		//' and then returned as a property
		//' -------------------------------------------------------------------------------------
		public int NumRecords()
		{
			return localRecords.RecordCount;
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Adds a single attribute change of the current table to the attribute change data
		//' -------------------------------------------------------------------------------------
		public void AddAttributeChange(int PrimaryRowId, string AttributeName, string OldValue, string NewValue)
		{

			DataRow thisAttributeChangeRow;

			thisAttributeChangeRow = attributeChangeData.NewRow();
			thisAttributeChangeRow["RowChangeId"] = PrimaryRowId;
			thisAttributeChangeRow["PrimaryRowId"] = PrimaryRowId;
			thisAttributeChangeRow["AttributeName"] = AttributeName;
			thisAttributeChangeRow["OldValue"] = OldValue;
			thisAttributeChangeRow["NewValue"] = NewValue;

			// RowChangeId is set to the row id, the same as PrimaryRowId, matching how UserChanges
			// and SetAttribute link a change to its row.
			thisAttributeChangeRow["AttributeChangeId"] = attributeChangeData.Rows.Count + 1;
			thisAttributeChangeRow["PrimaryTableName"] = thisTable;
			thisAttributeChangeRow["SecondaryTableName"] = DBNull.Value;
			thisAttributeChangeRow["SecondaryRowId"] = DBNull.Value;
            thisAttributeChangeRow["HasSecondary"] = 0;
            attributeChangeData.Rows.Add(thisAttributeChangeRow);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Compares the given row with the row currently in the database and adds
		//' an attribute change for every attribute that differs
		//' Returns true if any change was noted
		//' -------------------------------------------------------------------------------------
		public bool UserChanges(DataRow thisRow)
		{
			string AttributeName = "";
			string[] array_Renamed;
			int i = 0;
			// When both or either Assoc columns exist, each change is logged against the
			// associated row as primary and this table as secondary.
			bool assocArRowIdExists = false;

			internalRecords = new clsRecordHandler(thisDbType, thisConnectionString);
			// Only the last column of the primary key is kept, so this assumes a single-column
			// key. With no primary key set, AttributeName stays empty and the id lookup below
			// fails.
			foreach (DataColumn attrCol in dataToBeModified.PrimaryKey)
			{
				AttributeName = attrCol.ColumnName;
			}
		    array_Renamed = new string[dataToBeModified.Columns.Count];
			foreach (DataColumn attrCol in dataToBeModified.Columns)
			{
				array_Renamed[i] = attrCol.ColumnName;
				i = i + 1;
			}

            for (i = 0; i < dataToBeModified.Columns.Count; i++)
            {
                switch (array_Renamed[i])
                {
                    case "AssocTableName":
                    case "AssocRowId":
                        assocArRowIdExists = true;
                        break;
                }
            }

            // The id comes from the last primary key column found above. GetById fills
            // internalRecords, and the comparisons below read row 0 of it as the stored values. If
            // the row is not found exactly once, no change is noted and false is returned.
            bool b = GetById(System.Convert.ToInt32(thisRow[AttributeName])) == 1;
            if (b)
            {
                int recordsAffected = 0;

                for (i = 0; i < dataToBeModified.Columns.Count; i++)
                {
                    switch (array_Renamed[i])
                    {
                        case "AssocTableName":
                        case "AssocRowId":
                            break;
                        case "Password":
                            {
                                // An empty Password in the given row means "leave unchanged", so
                                // no change is noted for it.
                                if (thisRow[array_Renamed[i]].ToString() != "")
                                {
                                    if (internalRecords.FieldByName(0, array_Renamed[i]).ToString() != thisRow[array_Renamed[i]].ToString())
                                    {
                                        DataRow thisAttributeChangeRow;

                                        thisAttributeChangeRow = attributeChangeData.NewRow();

                                        // The change id is the count of rows plus one, so it is
                                        // only unique within this table while rows are never
                                        // removed between additions.
                                        thisAttributeChangeRow["AttributeChangeId"] = attributeChangeData.Rows.Count + 1;
                                        thisAttributeChangeRow["RowChangeId"] = thisRow[AttributeName];
                                        if (assocArRowIdExists)
                                        {
                                            thisAttributeChangeRow["PrimaryTableName"] = thisRow["AssocTableName"];
                                            thisAttributeChangeRow["PrimaryRowId"] = thisRow["AssocRowId"];
                                            thisAttributeChangeRow["SecondaryTableName"] = thisTable;
                                            thisAttributeChangeRow["SecondaryRowId"] = thisRow[AttributeName];
                                            thisAttributeChangeRow["HasSecondary"] = 1;
                                        }
                                        else
                                        {
                                            thisAttributeChangeRow["PrimaryTableName"] = thisTable;
                                            thisAttributeChangeRow["PrimaryRowId"] = thisRow[AttributeName];
                                            thisAttributeChangeRow["SecondaryTableName"] = DBNull.Value;
                                            thisAttributeChangeRow["SecondaryRowId"] = DBNull.Value;
                                            thisAttributeChangeRow["HasSecondary"] = 0;
                                        }
                                        thisAttributeChangeRow["AttributeName"] = array_Renamed[i];
                                        thisAttributeChangeRow["OldValue"] = internalRecords.FieldByName(0, array_Renamed[i]).ToString();
                                        thisAttributeChangeRow["NewValue"] = thisRow[array_Renamed[i]].ToString();

                                        attributeChangeData.Rows.Add(thisAttributeChangeRow);
                                        recordsAffected = recordsAffected + 1;
                                    }
                                }
                                break;
                            }
                        default:
                            {
                                // Values are compared as strings, so DBNull and an empty string
                                // compare equal here, and formatting differences between types can
                                // produce a change entry.
                                if (internalRecords.FieldByName(0, array_Renamed[i]).ToString() != thisRow[array_Renamed[i]].ToString())
                                {
                                    // A column whose name starts with "Quick" and whose new value
                                    // is DBNull is not logged. Every other difference is logged.
                                    if (!(array_Renamed[i].StartsWith("Quick") && thisRow[array_Renamed[i]] == DBNull.Value))
                                    {
                                        DataRow thisAttributeChangeRow;

                                        thisAttributeChangeRow = attributeChangeData.NewRow();

                                        thisAttributeChangeRow["AttributeChangeId"] = attributeChangeData.Rows.Count + 1;
                                        thisAttributeChangeRow["RowChangeId"] = thisRow[AttributeName];
                                        if (assocArRowIdExists)
                                        {
                                            thisAttributeChangeRow["PrimaryTableName"] = thisRow["AssocTableName"];
                                            thisAttributeChangeRow["PrimaryRowId"] = thisRow["AssocRowId"];
                                            thisAttributeChangeRow["SecondaryTableName"] = thisTable;
                                            thisAttributeChangeRow["SecondaryRowId"] = thisRow[AttributeName];
                                            thisAttributeChangeRow["HasSecondary"] = 1;
                                        }
                                        else
                                        {
                                            thisAttributeChangeRow["PrimaryTableName"] = thisTable;
                                            thisAttributeChangeRow["PrimaryRowId"] = thisRow[AttributeName];
                                            thisAttributeChangeRow["SecondaryTableName"] = DBNull.Value;
                                            thisAttributeChangeRow["SecondaryRowId"] = DBNull.Value;
                                            thisAttributeChangeRow["HasSecondary"] = 0;
                                        }
                                        thisAttributeChangeRow["AttributeName"] = array_Renamed[i];
                                        thisAttributeChangeRow["OldValue"] = internalRecords.FieldByName(0, array_Renamed[i]).ToString();
                                        if (thisRow[array_Renamed[i]] == DBNull.Value)
                                            thisAttributeChangeRow["NewValue"] = DBNull.Value;
                                        else
                                            thisAttributeChangeRow["NewValue"] = thisRow[array_Renamed[i]].ToString();

                                        attributeChangeData.Rows.Add(thisAttributeChangeRow);
                                        recordsAffected = recordsAffected + 1;
                                    }
                                }
                                break;
                            }
                    }
                }

                if (recordsAffected == 0)
                    return false;
                else
                    return true;
            }
            else
            {
                return false;
            }
        }

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Modifies the attribute while simultaneously adding the change to the attributeChange Set
		//' -------------------------------------------------------------------------------------
		public void SetAttribute(int PrimaryKeyValue, string AttributeName, string AttributeValue)
		{

			DataRow dataToBeModifiedRow;
			DataRow attributeChangeDataRow;

			// The staged row carries only the key and this one attribute, and its other columns
			// keep their defaults. OldValue is left null in the change entry because no database
			// read happens here.
			dataToBeModifiedRow = dataToBeModified.NewRow();
			dataToBeModifiedRow[thisPk] = PrimaryKeyValue;
			dataToBeModifiedRow[AttributeName] = AttributeValue;
			dataToBeModified.Rows.Add(dataToBeModifiedRow);

			attributeChangeDataRow = attributeChangeData.NewRow();
			attributeChangeDataRow["AttributeChangeId"] = attributeChangeData.Rows.Count + 1;
			attributeChangeDataRow["RowChangeId"] = PrimaryKeyValue;
			attributeChangeDataRow["PrimaryTableName"] = thisTable;
			attributeChangeDataRow["PrimaryRowId"] = PrimaryKeyValue;
			attributeChangeDataRow["SecondaryTableName"] = DBNull.Value;
			attributeChangeDataRow["SecondaryRowId"] = DBNull.Value;
            attributeChangeDataRow["HasSecondary"] = 0;
            attributeChangeDataRow["AttributeName"] = AttributeName;
			// AttributeValue must not be null, or ToString throws.
			attributeChangeDataRow["NewValue"] = AttributeValue.ToString();
            attributeChangeData.Rows.Add(attributeChangeDataRow);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Adds an attribute to a current set of modifications (a 1 row version of the above function)
		//' -------------------------------------------------------------------------------------
		public void AddAttributeToSet(int PrimaryKeyValue, string AttributeName, string AttributeValue, bool AttributeValueIsNull)
		{

			DataRow attributeChangeDataRow;

			attributeChangeDataRow = attributeChangeData.NewRow();
			attributeChangeDataRow["AttributeChangeId"] = attributeChangeData.Rows.Count + 1;
			attributeChangeDataRow["RowChangeId"] = PrimaryKeyValue;
			attributeChangeDataRow["PrimaryTableName"] = thisTable;
			attributeChangeDataRow["PrimaryRowId"] = PrimaryKeyValue;
			attributeChangeDataRow["SecondaryTableName"] = DBNull.Value;
			attributeChangeDataRow["SecondaryRowId"] = DBNull.Value;
            attributeChangeDataRow["HasSecondary"] = 0;
            attributeChangeDataRow["AttributeName"] = AttributeName;
			if (AttributeValueIsNull)
				attributeChangeDataRow["NewValue"] = DBNull.Value;
			else
				attributeChangeDataRow["NewValue"] = AttributeValue.ToString();
            attributeChangeData.Rows.Add(attributeChangeDataRow);
        }

        public void AddAttributeToSet(int PrimaryKeyValue, string AttributeName, string AttributeValue)
        {
            AddAttributeToSet(PrimaryKeyValue, AttributeName, AttributeValue, false);
        }

        //overloaded method version for when AttributeValue is empty (no parameter) but attributeValueIsNull is not
		public void AddAttributeToSet(int PrimaryKeyValue, string AttributeName, bool AttributeValueIsNull)
		{
			// The empty string is only used when AttributeValueIsNull is false.
			AddAttributeToSet(PrimaryKeyValue, AttributeName, "", AttributeValueIsNull);
		}
        //overloaded method version for when AttributeValue is empty (no parameter) but atributeValueIsNull is also not set
        public void AddAttributeToSet(int PrimaryKeyValue, string AttributeName)
        {
            // With no value given, the change is recorded as a null NewValue.
            AddAttributeToSet(PrimaryKeyValue, AttributeName, "", true);
        }

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Archive(long int) Archives the current record at Id
		//' -------------------------------------------------------------------------------------
		public void Archive(int Id)
		{
			// Archiving only stages the change. It reaches the database on the next Save.
			SetAttribute(Id, "Archive", "1");
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Replaces the Delete sub currently in this class which is unused (does nothing)
		//' This procedure sets the localRecords RecordsToBeRemoved() vb dataset
		//' Calling the applyToDb method performs the actual updates
		//' Warning: This procedure overrides the delete method of each class, so all class delete
		//' methods will all perform identically to this procedure
		//' -------------------------------------------------------------------------------------
		virtual public void Delete(int Id)
		{
			// The table is named after the record table because the record handler may read the
			// name from it. The id is widened to Int64 to match the key column type set here.
			DataTable idsToDelete = new DataTable(thisTable);
			idsToDelete.Columns.Add(thisPk, System.Type.GetType("System.Int64"));
			idsToDelete.PrimaryKey = new DataColumn[] { idsToDelete.Columns[thisPk] };

			DataRow idsToDeleteRow = idsToDelete.NewRow();
			idsToDeleteRow[thisPk] = Id;
			idsToDelete.Rows.Add(idsToDeleteRow);
			// A separate handler is made on the same connection, so localRecords and its loaded
			// rows are left untouched.
			internalRecords = new clsRecordHandler(thisDbType, localRecords.dbConnection);
			internalRecords.RemoveRecordById(idsToDelete);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Replaces the DiscloseByAttributeName procedure, which has now been
		//' combined into the GetByAttributeName procedure below.
		//' Given an attribute name and value, this procedure return records from the db
		//' with that given value.
		//' In addition to this the procedure needs to be given a primaryKey value (Can be the same
		//' as the key used for the current object class) on which none of the records
		//' returned will have the same primary key value. This means that if
		//' we have a primary key value of 0, and it is true that no records in the db will have
		//' a primary key of 0, then we can safely return all rows that have the attribute name
		//' and value required. Whereas with another class, e.g. tblCase
		//' our primary key may be 11, but we don't want to get the row which has a primary key of 11
		//' since we want to be able to check if the attribute/pair value being checked for in
		//' the current case row, will result in a change in the return rowset from the db, which
		//' is why we exclude that row using the primary key value
		//' e.g. on creating a new case
		//' If we do nothing but blindly return all rows, it would appear that in most cases
		//' we only wanted to create a case and in doing so would run the risk of an error
		//' because we already have the required attribute/pair value as CaseText (e.g. case1)
		//' -------------------------------------------------------------------------------------
		public int GetByAttributeName(int PrimaryKey, string AttributeName, string AttributeValue)
		{
			clsQueryBuilder qBuilder = new clsQueryBuilder();
			clsQueryPart[] q = new clsQueryPart[1];
			q[0] = MainQ;

			thisSqlQuery = "(Select * from " + thisTable + crLf;
			// The value is escaped by safeSql, and the column name is quoted for the current
			// database type.
			thisSqlQuery = thisSqlQuery + "Where " + thisTable + "." + QuotedColumnName(AttributeName) + " = '" + localRecords.safeSql(AttributeValue) + "'\r\n";
			// A PrimaryKey of 0 means no row is excluded, as for a new record with no id yet. Any
			// other value leaves that row out, so a record is not reported as a clash with itself.
			if (PrimaryKey != 0)
			{
				thisSqlQuery = thisSqlQuery + "And " + thisTable + "." + thisPk + " != " + PrimaryKey + crLf;
			}
			// The subquery is aliased as the table name, so BuildSqlStatement can treat it as the
			// table in MainQ's joins.
			thisSqlQuery = thisSqlQuery + ") " + thisTable;

			thisSqlQuery = qBuilder.BuildSqlStatement(q, thisSqlQuery, thisTable);

			return localRecords.GetRecords(thisSqlQuery);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Returns the column name as a delimited identifier for the current database type
		//' -------------------------------------------------------------------------------------
		private string QuotedColumnName(string columnName)
		{
			if (columnName == null)
				throw new ArgumentNullException("columnName");
			if (thisDbType == clsRecordHandler.databaseType.sqlServer)
				return "[" + columnName.Replace("]", "]]") + "]";
			// Any database type other than SQL Server gets MySQL backtick quoting. Embedded
			// delimiters are doubled, for example a]b becomes [a]]b].
			return "`" + columnName.Replace("`", "``") + "`";
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Same as the above, but just needs the PrimaryKey Id
		//' -------------------------------------------------------------------------------------
		private int GetById(int Id)
		{
			clsQueryBuilder queryBuilder = new clsQueryBuilder();
			clsQueryPart[] queryPartArray = new clsQueryPart[1];
			queryPartArray[0] = MainQ;

			// The query runs through internalRecords rather than localRecords, so rows a caller
			// has loaded are not replaced. internalRecords must already exist, as UserChanges
			// ensures.
			thisSqlQuery = "(Select * from " + thisTable + " Where " + thisTable + "." + thisPk + " = " + Id + ") " + thisTable;
			thisSqlQuery = queryBuilder.BuildSqlStatement(queryPartArray, thisSqlQuery, thisTable);

			internalRecords.GetRecords(thisSqlQuery);
			return internalRecords.RecordCount;
		}


		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' How to get attribute change records of a row for viewing
		//' -------------------------------------------------------------------------------------
		public int GetChangesById(int Id)
		{

			thisSqlQuery = "Select tblRowChange.RowChangeId,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblRowChange.UserId,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblRowChange.RowChangeType,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblRowChange.PrimaryTableName,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblRowChange.PrimaryRowId,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblRowChange.SecondaryTableName,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblRowChange.SecondaryRowId,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblRowChange.RowChangeDateTime,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblAttributeChange.AttributeChangeId,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblAttributeChange.AttributeName,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblAttributeChange.OldValue,\r\n";
			thisSqlQuery = thisSqlQuery + "\ttblAttributeChange.NewValue\r\n";

			thisSqlQuery = thisSqlQuery + "From tblRowChange, tblAttributeChange\r\n";
			thisSqlQuery = thisSqlQuery + "Where tblRowChange.RowChangeId = tblAttributeChange.RowChangeId\r\n";
			// thisTable goes unescaped into a string literal here, and into identifiers elsewhere.
			thisSqlQuery = thisSqlQuery + "\tAnd tblRowChange.PrimaryTableName = '" + thisTable + "'\r\n";
			thisSqlQuery = thisSqlQuery + "\tAnd tblRowChange.PrimaryRowId = " + Id + crLf;
			thisSqlQuery = thisSqlQuery + "Order By tblAttributeChange.AttributeChangeId\r\n";

			return localRecords.GetRecords(thisSqlQuery);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Given a matchString and a matchCriteria this function will return a string
		//' representing the sql command for matching that string
		//' the string is normally returned as:
		//' =  ' <string>'
		//' Like ' <string>%'
		//' Like '%<string>'
		//' or
		//' Like '%<string>%'
		//' -------------------------------------------------------------------------------------
		public string MatchCondition(string MatchString, matchCriteria MatchCriteria)
		{
			// the MatchCondition function sanitizes the input with the safeSql function
			// but we do not want to sanitize the % size so we
			// tell the routine (second parameter) dont convert characters
			string SafeMatchString = localRecords.safeSql(MatchString, true);

			string MatchCondition = "";
			// An unknown criteria value returns an empty string, which leaves the comparison with
			// no right-hand side.
			switch(MatchCriteria)
			{
				case matchCriteria.startsWith:
					MatchCondition = " Like '" + SafeMatchString + "%'\r\n";
					break;
				case matchCriteria.endsWith:
					MatchCondition = " Like '%" + SafeMatchString + "'\r\n";
					break;
				case matchCriteria.exactMatch:
					MatchCondition = " = '" + SafeMatchString + "'\r\n";
					break;
				case matchCriteria.contains:
					MatchCondition = " Like '%" + SafeMatchString + "%'\r\n";
					break;
			}

			return MatchCondition;
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Delete all records in the record set that has thisPk as the primarykey column name
		//' -------------------------------------------------------------------------------------
		public void DeleteCurrentGetData()
		{
			// This removes the rows currently loaded in localRecords by their thisPk values, not a
			// new query.
			localRecords.RemoveRecordById(thisPk, thisTable);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Delete all rows that are archived (1)
		//' -------------------------------------------------------------------------------------
		public void DeleteArchived()
		{
			thisSqlQuery = "Delete from " + thisTable + " where Archive = 1";
			// GetRecords is also used to run non-select statements.
			localRecords.GetRecords(thisSqlQuery);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Add a column and an order for that column to the current ordering sql
		//' done via a structure containing the column name and the ordering
		//' -------------------------------------------------------------------------------------
		public void AddOrderByColumns(string ColumnToAdd, bool AscendingOrder)
		{
			OrderByType ThisOrderByStruction = new OrderByType();

			ThisOrderByStruction.ColumnName = ColumnToAdd;
			ThisOrderByStruction.Ascending = AscendingOrder;
			OrderByColumns.Add(ThisOrderByStruction);
		}

		public void AddOrderByColumns(string ColumnToAdd)
		{
			AddOrderByColumns(ColumnToAdd, true);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Archives all current rows
		//' -------------------------------------------------------------------------------------
		public void ArchiveAll()
		{
			thisSqlQuery = "Update " + thisTable + " set Archive = 1";
			localRecords.GetRecords(thisSqlQuery);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Checks the database, the rows awaiting addition and the rows awaiting modification
		//' for the given attribute value and notes an error or a warning if it already exists
		//' -------------------------------------------------------------------------------------
		public void CheckUnique(int PrimaryKey, string AttributeName, string AttributeValue, bool IsErrorConstraint)
		{

			DataRow thisRow;
			string message;
			int rowHandlerRecordCount;
			// Single quotes are doubled for the DataTable.Select expression language. The
			// attribute name itself goes in unquoted, so a name with spaces or reserved words
			// makes Select throw.
			string filterValue = (AttributeValue ?? "").Replace("'", "''");

			//' Check all existing rows for similar attribute value
			//' via our query rowset (which is simple and only returns one rowset)
			rowHandlerRecordCount = GetByAttributeName(PrimaryKey, AttributeName, AttributeValue);

			if (rowHandlerRecordCount > 0)
			{
				message = "A record already exists in the Database where " + AttributeName + " is " + AttributeValue;

				if (IsErrorConstraint)
				{
					thisRow = errorData.NewRow();
					thisRow["FieldName"] = AttributeName;
					thisRow["Message"] = message;
					errorData.Rows.Add(thisRow);
				}
				else
				{
					thisRow = warningData.NewRow();
					thisRow["FieldName"] = AttributeName;
					thisRow["Message"] = message;
					warningData.Rows.Add(thisRow);
				}
			}

			//' Check rows awaiting addition into the db for similar attribute value
			//' must use the vb dataset to do checks since data not already in db
			if (newDataToAdd.Rows.Count > 0)
			{
                DataRow[] foundRows;
                foundRows = newDataToAdd.Select(AttributeName + " = '" + filterValue + "'");
				if ((foundRows.GetUpperBound(0) > -1))
				{
					message = "You are already trying to add a record where " + AttributeName + " is " + AttributeValue;
					if (IsErrorConstraint)
					{
						thisRow = errorData.NewRow();
						thisRow["FieldName"] = AttributeName;
						thisRow["Message"] = message;
						errorData.Rows.Add(thisRow);
					}
					else
					{
						thisRow = warningData.NewRow();
						thisRow["FieldName"] = AttributeName;
						thisRow["Message"] = message;
						warningData.Rows.Add(thisRow);
					}
				}
			}
			//' Check rows awaiting modification in the db for similar attribute value
			//' (modification) values
			//' must use the vb dataset to do checks since data not already in db
			if ((dataToBeModified.Rows.Count > 0))
			{
                DataRow[] foundRows;
                foundRows = dataToBeModified.Select(AttributeName + " = '" + filterValue + "'");
				if ((foundRows.GetUpperBound(0) > -1))
				{
					message = "You are already trying to modify a record where " + AttributeName + " is " + AttributeValue;
					if (IsErrorConstraint)
					{
						thisRow = errorData.NewRow();
						thisRow["FieldName"] = AttributeName;
						thisRow["Message"] = message;
						errorData.Rows.Add(thisRow);
					}
					else
					{
						thisRow = warningData.NewRow();
						thisRow["FieldName"] = AttributeName;
						thisRow["Message"] = message;
						warningData.Rows.Add(thisRow);
					}
				}
			}
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' The procedures and functions below are specific to the row change object dataset
		//' -------------------------------------------------------------------------------------
		public int ch_RowChangeId(int rowNum)
		{
			// The ch_ readers expect localRecords to hold rows shaped like the GetChangesById
			// result.
			return Convert.ToInt32(localRecords.FieldByName(rowNum, "RowChangeId"));
		}

		public int ch_UserId(int rowNum)
		{
			return Convert.ToInt32(localRecords.FieldByName(rowNum, "UserId"));
		}

		public int ch_RowChangeType(int rowNum)
		{
			return Convert.ToInt32(localRecords.FieldByName(rowNum, "RowChangeType"));
		}

		public string ch_PrimaryTableName(int rowNum)
		{
			return (localRecords.FieldByName(rowNum, "PrimaryTableName"));
		}

		public int ch_PrimaryRowId(int rowNum)
		{
			return Convert.ToInt32(localRecords.FieldByName(rowNum, "PrimaryRowId"));
		}

		public string ch_SecondaryTableName(int rowNum)
		{
			return (localRecords.FieldByName(rowNum, "SecondaryTableName"));
		}

		public int ch_SecondaryRowId(int rowNum)
		{
			return Convert.ToInt32(localRecords.FieldByName(rowNum, "SecondaryRowId"));
		}

		public string ch_RowChangeDateTime(int rowNum)
		{
			return (localRecords.FieldByName(rowNum, "RowChangeDateTime"));
		}

		public int ch_AttributeChangeId(int rowNum)
		{
			return Convert.ToInt32(localRecords.FieldByName(rowNum, "AttributeChangeId"));
		}

		public string ch_AttributeNameName(int rowNum)
		{
			return (localRecords.FieldByName(rowNum, "AttributeName"));
		}

		public string ch_OldValue(int rowNum)
		{
			return (localRecords.FieldByName(rowNum, "OldValue"));
		}

		public string ch_NewValue(int rowNum)
		{
			return (localRecords.FieldByName(rowNum, "NewValue"));
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Save the currently set new records or modifications
		//' The return is the number of records inserted and/or modified so that the caller
		//' can tell if the save was a success or not (or to remove processing indicators)
		//' -------------------------------------------------------------------------------------
		virtual public int Save()
		{
			int RecordsAffected = 0;
			// With noting on, both the client time and the UTC time of the save are passed, so the
			// change log records the same moment in both zones. This also needs the time zone
			// database to be reachable.
			if (noteChanges)
			{
				DateTime utcDateTime = System.DateTime.UtcNow;
				DateTime clientDateTime = FromUtcToClientTime(utcDateTime);
				RecordsAffected = RecordsAffected + localRecords.AddRecords(newDataToAdd, true, clientDateTime, utcDateTime);
				RecordsAffected = RecordsAffected + localRecords.ModifyRecords(dataToBeModified, attributeChangeData, true, clientDateTime,
				utcDateTime);
			}
			else
			{
				RecordsAffected = RecordsAffected + localRecords.AddRecords(newDataToAdd);
				// Here noteChanges is always false.
				RecordsAffected = RecordsAffected + localRecords.ModifyRecords(dataToBeModified, attributeChangeData, noteChanges);
			}
			// Initialise runs after writing so subclasses can recreate the staged tables. Without
			// that, a second Save would write the same rows again.
			Initialise();
			return RecordsAffected;
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' A special version of the save procedure was needed hence that the RowValue has to be set
		//' before the save occurs.
		//' Saves the rows setting the associate row value
		//' -------------------------------------------------------------------------------------
		virtual public int Save(int RowValue)
		{
			// Only ids above 0 are stamped. Each new row must have an AssocRowId column, or
			// setting it throws.
			if (RowValue > 0)
			{
				foreach (DataRow newDataToAddRow in newDataToAdd.Rows)
				{
					// Every staged new row receives the same associated id.
					newDataToAddRow["AssocRowId"] = RowValue;
				}
			}

			return Save();
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Saves the rows setting the associate row name given by the caller
		//' -------------------------------------------------------------------------------------
		virtual public int Save(int RowValue, string RowName)
		{
			if (RowValue > 0)
			{
				foreach (DataRow newDataToAddRow in newDataToAdd.Rows)
				{
					// RowName must be a column of newDataToAdd.
					newDataToAddRow[RowName] = RowValue;

				}
			}
			return Save();
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Returns the last Id that was added to the local active
		//' records object
		//' -------------------------------------------------------------------------------------
		public int LastIdAdded()
		{
			return localRecords.LastIdAdded;
		}

		public string ErrorMessage(int rowNum)
		{
			return errorData.Rows[rowNum]["Message"].ToString();
		}

		public string ErrorFieldName(int rowNum)
		{
			return errorData.Rows[rowNum]["FieldName"].ToString();
		}

		public string WarningMessage(int rowNum)
		{
			return warningData.Rows[rowNum]["Message"].ToString();
		}

		public string WarningFieldName(int rowNum)
		{
			return warningData.Rows[rowNum]["FieldName"].ToString();
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' The following date time functions are provided as a convenience
		//' the first two allow an external caller to mark a server date as
		//' a utc time or vica versa
		//' -------------------------------------------------------------------------------------
		public DateTime ConvertToUtcDateTime(DateTime ServerDateTime)
		{
			// These use the machine's zone through DateTime.Kind rules. A value whose Kind already
			// matches the target is returned unchanged.
			return ServerDateTime.ToUniversalTime();
		}

		public DateTime ConvertToServerDateTime(DateTime UtcDateTime)
		{
			return UtcDateTime.ToLocalTime();
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Returns a utc (gmt) date and time wrapped in the a vb datetime
		//' -------------------------------------------------------------------------------------
		public DateTime NowUTC()
		{
			return System.DateTime.UtcNow;
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' given a utc/gmt time, this routine returns that time in the client time zone
		//' the routine works as follows
		//' takes the utc gmt date and time and then considers that it was the local time of zone 0 (london)
		//' it then uses the basic os time zone and dst info in thisClientTimeZone variables to obtain the final
		//' client time
		//' each client instance of a class instance needs this info so the caller should have set the
		//' timezone info for this class instance (obtained from country table when client logged in)
		//' -------------------------------------------------------------------------------------
		public DateTime FromUtcToClientTime(DateTime UtcTime)
		{
			clsTimeZone localTimeZone = new clsTimeZone();
			// The connection type is always MySQL regardless of thisDbType, and the connection
			// string comes from this class's string with the database name swapped. A new time
			// zone object and connection are made on every call.
			localTimeZone.Connect(localTimeZone.DatabaseType_MySql(), TimeZoneConnectionString());
			// The client zone fields must be set before calling. With an index of 0 and no key,
			// the result depends on how clsTimeZone treats them.
			return localTimeZone.ConvertDTfromUtc(UtcTime, thisClientTimeZoneOsIndex, thisClientTimeZoneRegKey);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' converts client time to utc time looking up appropriate client time variables so that
		//' dst can be taken into account) - kind of reverse of above
		//' -------------------------------------------------------------------------------------
		public DateTime FromClientToUtcTime(DateTime ClientTime)
		{
			clsTimeZone localTimeZone = new clsTimeZone();
			localTimeZone.Connect(localTimeZone.DatabaseType_MySql(), TimeZoneConnectionString());
			return localTimeZone.ConvertDTtoUtc(ClientTime, thisClientTimeZoneOsIndex, thisClientTimeZoneRegKey);
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' this function is needed to convert utc time to client time
		//' as we cannot depend on certain class instance objects
		//' having been instantiated with the correct info - so we need a special timezone
		//' recordhandler that is initialised with the timezone db and we just look
		//' up values in there directly
		//' -------------------------------------------------------------------------------------
		public string TimeZoneConnectionString()
		{
			//'replace the country connection with a timezone connection so that we can use
			//' the timezone functions
			//'currently this means just hacking to replace database=country_dbo at the end
			//'of our connection string with database=timezoneinfo_dbo to maintain the same dsn
			//'later they all may be merged into ecf_dbo for now they are all merged into
			//'country_dbo so we'll have to separate them out here
			string newConnectionString = thisConnectionString.ToLower();
			// Only the last "database=" is replaced, found case-insensitively on a lowered copy,
			// while the front part is cut from the original string so the rest of the connection
			// string keeps its case. Everything after the last "database=" is dropped, so any keys
			// that follow it are lost. With no "database=" at all, as for a dsn that names its own
			// database, the whole string is kept and the database is added at its end.
			int stringPosition = newConnectionString.LastIndexOf("database=");
			string frontConnectionString = stringPosition == -1 ? thisConnectionString.TrimEnd(';') + ";" : thisConnectionString.Substring(0, stringPosition);
			// For example "dsn=x;database=country_dbo" becomes "dsn=x;database=timezoneinfo_dbo",
			// keeping the same dsn, and "dsn=x;uid=u" becomes "dsn=x;uid=u;database=timezoneinfo_dbo".
			newConnectionString = frontConnectionString + "database=timezoneinfo_dbo";
			return newConnectionString;
		}


		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Converts server time to client time for the current time zone this class should have been instantiated with
		//' Called when client application should display a server date time
		//' -------------------------------------------------------------------------------------
		public string FromServerTimeToClientTime(string ServerTime)
		{
			// The string is parsed with the current culture, so formats that are ambiguous between
			// cultures may parse differently on other machines.
			return FromServerTimeToClientTime(Convert.ToDateTime(ServerTime));
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Converts server time to client time for the current time zone this class should have been instantiated with
		//' Called when client application should display a server date time
		//' -------------------------------------------------------------------------------------
		public string FromServerTimeToClientTime(DateTime ServerTime)
		{
			clsTimeZone localTimeZone = new clsTimeZone();
			localTimeZone.Connect(localTimeZone.DatabaseType_MySql(), TimeZoneConnectionString());
			// The server time is converted from zone index 0 to the client's index. Only the index
			// is passed here, not the registry key.
			return localRecords.DBDateTime(localTimeZone.ConvertDT(ServerTime, 0, thisClientTimeZoneOsIndex));
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' Called be external client to obtain their current time
		//' the client needs to be able to work out what the time is for their local time zone
		//' the locatl time zone randomly varies depending on dst, etc
		//' -------------------------------------------------------------------------------------
		public string NowClient()
		{
			clsTimeZone localTimeZone = new clsTimeZone();
			localTimeZone.Connect(localTimeZone.DatabaseType_MySql(), TimeZoneConnectionString());
			// This uses the server's local time with source index 0, so it assumes the server
			// clock is on zone 0.
			return localRecords.DBDateTime(localTimeZone.ConvertDT(System.DateTime.Now, 0, thisClientTimeZoneOsIndex));
		}


		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//'
		//' START CRYPTOGRAPHIC, HASHING, PASSWORD GENERATING functions
		//'
		//' Returns the md5 sum of the given content
		//' -------------------------------------------------------------------------------------
		public string GetMd5Hash(string ContentToHash)
		{
			//'//cryptographic service provider object
			clsStringEncryption encryptString = new clsStringEncryption();

			return (encryptString.GetMd5Sum(ContentToHash));
		}

		//' -------------------------------------------------------------------------------------
		//' DESCRIPTION
		//' The ordering structure used in combination with the clas local array to be used
		//' to order rows from database queries
		//' -------------------------------------------------------------------------------------
		public struct OrderByType
		{
			public string ColumnName;
			public bool Ascending;
		}

        //' -------------------------------------------------------------------------------------
        //' DESCRIPTION
        //' MatchCriteria is provided to wrap up the options when obtaining rows returned
        //' from a db function
        //' -------------------------------------------------------------------------------------
        public enum matchCriteria : int
        {
            exactMatch = 1,
            startsWith = 2,
            endsWith = 3,
            contains = 4
        }

    }
}
