/*
 * Checks the sql text that clsQueryBuilder writes from clsQueryPart lists, whose lines are joined
 * by CR LF, and also the proper-casing and MD5 helpers, with no database.
 */
using System.Collections;
using Resources;
using Xunit;

namespace Resources.Tests
{
	public class QueryTextTests
	{
		public static clsQueryPart Part(string select, string from, string join)
		{
			clsQueryPart part = new clsQueryPart();
			part.SelectColumns.Add(select);
			part.FromTables.Add(from);
			part.Joins.Add(join);
			return part;
		}

		[Fact]
		public void EachTableIsWrittenOnceReplacedByTheFirstMatchingCondition()
		{
			clsQueryPart part = Part("o.OrderId", "tblOrder o", "o.CustomerId = tblCustomer.CustomerId");
			part.FromTables.Add("tblCustomer");
			// Both conditions name tblOrder, the first in a different letter case. The first one
			// wins, table names match regardless of case, and the alias o stays after the
			// subquery.
			clsQueryBuilder.ConditionWithTable[] conditions = new clsQueryBuilder.ConditionWithTable[2];
			conditions[0].condition = "(Select * From tblOrder Where Archive = 0)";
			conditions[0].table = "tblorder";
			conditions[1].condition = "(Select 1) never";
			conditions[1].table = "tblOrder";

			string sql = new clsQueryBuilder().BuildSqlStatement(new clsQueryPart[] { part }, new ArrayList(), conditions);

			Assert.Contains("From\r\n(Select * From tblOrder Where Archive = 0) o,\r\ntblCustomer\r\nWhere\r\n", sql);
		}

		[Fact]
		public void ALeftJoinedFirstPartKeepsTheFromKeyword()
		{
			clsQueryPart part = Part("tblA.Name", "tblA", "");
			part.LeftJoinOnPrevious = true;

			// A left-joined first part has no previous part to join onto, so it is written as a
			// plain From.
			string sql = new clsQueryBuilder().BuildSqlStatement(new clsQueryPart[] { part });

			Assert.StartsWith("Select\r\ntblA.Name\r\nFrom\r\ntblA", sql);
			Assert.DoesNotContain("Join", sql);
		}

		[Fact]
		public void OrderByKeepsOnlySelectedColumns()
		{
			clsGeneralBase record = new clsGeneralBase();
			// false asks for descending order. Missing is dropped because it is not a selected
			// column, and the names that are kept come out lower-cased.
			record.AddOrderByColumns("Name", false);
			record.AddOrderByColumns("Missing");

			string sql = new clsQueryBuilder().BuildSqlStatement(new clsQueryPart[] { Part("tblA.Name", "tblA", "") }, record.OrderByColumns);

			Assert.Contains("From\r\ntblA\r\nOrder By\r\nname DESC", sql);
			Assert.DoesNotContain("missing", sql);
		}

		[Fact]
		public void ProperCaseKeepsTheExceptionWords()
		{
			Assert.Equal("The McDonald of NCR and O'Brien", clsProperCaser.ProperCaseWithDefaults("THE MCDONALD OF ncr AND o'brien"));
			Assert.Equal("John's House of O'Sullivan", clsProperCaser.ProperCaseWithDefaults("JOHN'S HOUSE OF o'sullivan"));
			// With false no exception words apply, so each word just gets an upper-case first
			// letter and a lower-case rest: of becomes Of and 3M becomes 3m.
			Assert.Equal("Of The 3m", new clsProperCaser(false).ProperCase("of the 3M"));
			Assert.Equal("", clsProperCaser.ProperCaseWithDefaults(null));
		}

		[Fact]
		public void Md5IsTheLowerCaseHexSum()
		{
			// The sum is 32 lower-case hex digits even for empty input.
			Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", new clsGeneralBase().GetMd5Hash(""));
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", new clsGeneralBase().GetMd5Hash("abc"));
		}
	}
}
