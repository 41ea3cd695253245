/*
 * Checks how text conditions are parsed into typed comparisons, and how the path helpers add,
 * remove and split a trailing separator.
 */
using Xunit;

public class RuleTests
{
	[Fact]
	public void TextConditionsBecomeTypedComparisonsJoinedByAnd()
	{
		ConditionList list = DataLoader.Conditions.Create(new[] { "val_Concurso=5", "val_Nome<>'O''Brien'", "_flag" });
		// Three texts give five entries: conditions at 0, 2 and 4, with And joins at 1 and 3.
		Assert.Equal(5, list.Count);
		Assert.Equal(ConditionKind.And, list[1].kind);
		Assert.Equal("val_Concurso", list[0].column);
		Assert.Equal(5, list[0].entries[0].GetInt());
		Assert.Equal(ComparisonOperator.NotEqual, list[2].comparison);
		// A doubled quote inside a quoted value reads back as one quote.
		Assert.Equal("O'Brien", list[2].entries[0].GetText());
		Assert.Equal("_flag", list[4].column);
		// A bare column name becomes a condition whose value is true.
		Assert.True(list[4].entries[0].GetBoolean());
	}

	[Fact]
	public void PathHelpersAddTakeAndSplitTheSeparator()
	{
		Assert.Equal("a/b/", QueryContainer.RecordQueries.AddTrailingSeparator("a/b"));
		Assert.Equal("a/b/", QueryContainer.RecordQueries.AddTrailingSeparator("a/b/"));
		Assert.Equal("a/b", QueryContainer.RecordQueries.RemoveTrailingSeparator("a/b/"));
		Assert.Equal("c", QueryContainer.RecordQueries.GetLastSegment("a/b/c"));
		Assert.Equal(string.Empty, QueryContainer.RecordQueries.AddTrailingSeparator(string.Empty));
	}
}
