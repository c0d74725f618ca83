using System;
using System.Runtime.InteropServices; // for setting GUID for the component

namespace Resources
{
	/// <summary>
	/// This is the standard query builder for creating SQL Statements.  It can handle
	/// multiple query parts
	/// </summary>
	[Guid("3424C29C-B0ED-45fc-97FB-ACA3F9169C03")]
	public class clsQueryBuilder
	{
		public const string crLf = "\r\n";

		public clsQueryBuilder(){}

		public string BuildSqlStatement(clsQueryPart[] toBuildFrom)
		{
			// this just calls of the bigger routine, just with dummy empty params
			return BuildSqlStatement(toBuildFrom, new System.Collections.ArrayList(), "", "");
		}

		/// <summary>
		/// This will build up a string, representing a sql statement, based off the query part passed in
		/// </summary>
		public string BuildSqlStatement(clsQueryPart[] toBuildFrom, string ConditionToAdd, string TableToReplace)
		{
			// this just calls of the bigger routine, just with dummy empty params
			return BuildSqlStatement(toBuildFrom, new System.Collections.ArrayList(), ConditionToAdd, TableToReplace);
		}

		public string BuildSqlStatement(clsQueryPart[] toBuildFrom, System.Collections.ArrayList OrderByColumns)
		{
			return BuildSqlStatement(toBuildFrom, OrderByColumns, "", "");
		}

		
		public string BuildSqlStatement(clsQueryPart[] toBuildFrom, System.Collections.ArrayList OrderByColumns, string ConditionToAdd, string TableToReplace)
		{
			// Wraps the single condition and table in a one-element array for the main overload.
			ConditionWithTable[] ct = new ConditionWithTable[1];
			ct[0].condition = ConditionToAdd;
			ct[0].table = TableToReplace;
			return BuildSqlStatement(toBuildFrom, OrderByColumns, ct);
		}

		/// <summary>
		/// This will build up a string, representing a sql statement, based off the query part passed in. 
		/// 
		/// If the string passed in in order by columns is not a select column for this statement, it will
		/// ignore it
		/// </summary>
		public string BuildSqlStatement(clsQueryPart[] toBuildFrom, System.Collections.ArrayList OrderByColumns, ConditionWithTable[] Conditions)
		{
			string selectStatement = "Select\r\n";
			string fromStatement = "From\r\n";
			string whereStatement = "Where\r\n";
			string groupByStatement = "Group By\r\n";

			// Count of query parts. Every part's select, from, join, where and group-by items are
			// concatenated in array order, so part order sets the order of tables and joins in the
			// output.
			int numSelectParts = toBuildFrom.GetUpperBound(0) + 1;

			for (int i = 0; i < numSelectParts; i++)
			{
				// get the select columns
				foreach (object col in toBuildFrom[i].SelectColumns) 
				{
					if (col.ToString() != "")
						// add this straight to the select statement
						selectStatement += col.ToString() + ",\r\n";
				}


				// add the from tables
				if(toBuildFrom[i].LeftJoinOnPrevious)
				{
					// we need to remove the comma at the end of the last one, so we need to get the length
					int pos = fromStatement.Length;
					// Strips the trailing ",\r\n" left by the previous part's last table so the
					// join keyword follows the table name directly. When no table has been written
					// yet, fromStatement is only "From\r\n" and nothing is stripped.
					if(pos > "From\r\n".Length)
					{
						fromStatement = fromStatement.Substring(0,fromStatement.Length - ",\r\n".Length) + crLf;
						fromStatement += "Left Outer Join\r\n";
					}
				}
				
				// add the from tables
				foreach(object frm in toBuildFrom[i].FromTables)
				{
					string table = frm.ToString();
					if(table != "")
					{
						// this is used to see if the lengths are the same
						int tableLength = table.Length;
						
						// look for a table name replace, and replace this with the condition passed in
						// The table is written once, replaced by the first condition that matches
						// it, or unchanged when none does.
						string tableText = table;
						int numberOfTables = Conditions.GetUpperBound(0) + 1;
						for (int j = 0; j < numberOfTables; j++)
						{
							// Conditions[j].table must not be null, or Length throws. The
							// overloads without a condition pass "", which only matches an empty
							// table, and empty tables are skipped.
							int toReplaceLength = Conditions[j].table.Length;
							string toReplaceLower = Conditions[j].table.ToLower();

							// Matches the whole table text or the name followed by a space, so an
							// alias survives. Example: table "Orders o" with replace "orders"
							// gives condition + " o". Case is ignored, but "OrdersX" does not
							// match.
							if ((tableLength == toReplaceLength && (table.ToLower() == toReplaceLower)) || 
								(tableLength > toReplaceLength && (table.ToLower().Substring(0, toReplaceLength + 1) == toReplaceLower + " ")))
							
							{
								tableText = Conditions[j].condition + 
									table.Substring(toReplaceLength, tableLength - toReplaceLength);
								break;
							}
						}
						fromStatement += tableText + ",\r\n";
					}
				}


				// add the from wheres
				if(toBuildFrom[i].LeftJoinOnPrevious)
				{
					// A left-joined part writes its joins into the from clause as the "on"
					// condition and not into the where clause. Its last table's comma goes first.
					if(fromStatement.EndsWith(",\r\n"))
						fromStatement = fromStatement.Substring(0, fromStatement.Length - ",\r\n".Length) + crLf;
					fromStatement += "on \r\n";

					// ok, this part will deal with the joins for a from string, which will be put into the where statement
					foreach(object joins in toBuildFrom[i].Joins)
					{
						if(joins.ToString() != "")
							fromStatement += joins.ToString() + "\r\n\tAnd ";
					}

					// now we've got to remove stray " AND"s
					fromStatement = fromStatement.Substring(0,fromStatement.Length - "\r\n\tAnd".Length) + crLf;
				}
				else
				{
					foreach(object joins in toBuildFrom[i].Joins)
					{
						if(joins.ToString() != "")
							whereStatement += joins.ToString() + "\r\n\tAnd ";
					}
				}
				
				// add the where conditions
				foreach(object wht in toBuildFrom[i].WhereConditions)
				{
					if(wht.ToString() != "")
						whereStatement += wht.ToString() + "\r\n\tAnd ";
				}


				// now add the group bys
				foreach(object grp in toBuildFrom[i].GroupBys)
				{
					if(grp.ToString() != "")
						groupByStatement += grp.ToString() + ",\r\n";
				}
			}


			// nothing can be built without select columns and from tables
			if(selectStatement == "Select\r\n" || fromStatement == "From\r\n")
				return "";

			// cut off the trailing bits and pieces
			selectStatement = selectStatement.Substring(0, selectStatement.Length - ",\r\n".Length) + crLf;
			if(fromStatement.EndsWith(",\r\n"))
				fromStatement = fromStatement.Substring(0, fromStatement.Length - ",\r\n".Length) + crLf;
			
			if(fromStatement.EndsWith("\r\n\tAnd "))
				fromStatement = fromStatement.Substring(0, fromStatement.Length - "\r\n\tAnd ".Length) + crLf;
			
			if(whereStatement == "Where\r\n")
				whereStatement = "";
			else
				whereStatement = whereStatement.Substring(0, whereStatement.Length - "\r\n\tAnd".Length) + crLf;

			if(groupByStatement == "Group By\r\n")
				groupByStatement = "";
			else
				groupByStatement = groupByStatement.Substring(0, groupByStatement.Length - ",\r\n".Length) + crLf;

			// check to see if we need to add an order by section
			if(OrderByColumns.Count == 0)
				return selectStatement + fromStatement + whereStatement + groupByStatement;

			// build up a new string
			string orderByString = "Order By\r\n";

			// now we need to work out which items to add in the order by section,
			// this can only have ones that are in existence in the select part of
			// the statement
			foreach(object orderByItem in OrderByColumns)
			{
				// Each item must be a clsGeneralBase.OrderByType, or the cast throws an
				// InvalidCastException.
				clsGeneralBase.OrderByType col = (clsGeneralBase.OrderByType)orderByItem;

				string colName = col.ColumnName.ToLower().Trim();
				if(colName == "")
					continue;

                bool foundInSelectCols = false;
                // After the first match, the inner loop stops on its next pass, but later query
                // parts still run their loops. A column matching in two parts is therefore added
                // twice.
                for (int i = 0; i < numSelectParts; i++)
                {
                    // now loop through the select columns, and see if there is a match
                    foreach (object selectCol in toBuildFrom[i].SelectColumns)
                    {
                        // if any select cols have matched, then just exit
                        if (foundInSelectCols)
                            break;

                        string selectColName = selectCol.ToString().ToLower().Trim();

                        // check to see if the column name with "." in, or with " " in front
                        if (selectColName.IndexOf("." + colName) != -1 || selectColName.IndexOf(" " + colName) != -1)
                        {
                            foundInSelectCols = true;

                            // SQL2000 says that you can't use aliases in order bys, so take it off
                            int posAs = colName.LastIndexOf(" as ");
                            if (posAs > -1)
                                colName = colName.Substring(0, posAs);

                            // add this straight to the order by statement
                            if (col.Ascending)
                                orderByString += colName + "\r\n, ";
                            else
                                orderByString += colName + " DESC\r\n, ";
                        }
                    }
                }
            }

			// remove trailing comma space
			if(orderByString == "Order By\r\n")
				orderByString = "";
			else
				orderByString = orderByString.Substring(0, orderByString.Length - ",\r\n".Length) + crLf;


			// return with the order by
			return selectStatement + fromStatement + whereStatement + groupByStatement + orderByString;

		}

        /// <summary>
        /// One table-name replacement. Any FROM entry equal to table, or starting with table and a
        /// space, is written with condition in its place.
        /// </summary>
        public struct ConditionWithTable
        {
            public string condition;
            public string table;
        }
	}
}
