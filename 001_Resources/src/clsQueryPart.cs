using System;
using System.Collections;

namespace Resources
{
	/// <summary>
	/// The parts of one query that clsQueryBuilder.BuildSqlStatement puts together. Each list
	/// holds strings; empty ones are skipped.
	/// </summary>
	public class clsQueryPart
	{
		public ArrayList SelectColumns = new ArrayList();
		public ArrayList FromTables = new ArrayList();
		public ArrayList Joins = new ArrayList();
		public ArrayList WhereConditions = new ArrayList();
		public ArrayList GroupBys = new ArrayList();
		//' When set, this part's tables are left outer joined onto the previous part's, with its
		//' Joins as the "on" condition
		public bool LeftJoinOnPrevious = false;
	}
}
