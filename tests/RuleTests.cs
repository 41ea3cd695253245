using Xunit;

public class RuleTests
{
	[Fact]
	public void TextConditionsBecomeTypedComparisonsJoinedByAnd()
	{
		ConditionList list = DataLoader.Conditions.Create(new[] { "val_Concurso=5", "val_Nome<>'O''Brien'", "_flag" });
		Assert.Equal(5, list.Count);
		Assert.Equal(LicenseKind.And, list[1].category);
		Assert.Equal("val_Concurso", list[0].title);
		Assert.Equal(5, list[0].entries[0].GetInt());
		Assert.Equal(Edition.NotEqual, list[2].tier);
		Assert.Equal("O'Brien", list[2].entries[0].GetText());
		Assert.Equal("_flag", list[4].title);
		Assert.True(list[4].entries[0].GetBoolean());
	}

	[Fact]
	public void PathHelpersAddTakeAndSplitTheSeparator()
	{
		Assert.Equal("a/b/", QueryContainer.RecordQueries.wc("a/b"));
		Assert.Equal("a/b/", QueryContainer.RecordQueries.wc("a/b/"));
		Assert.Equal("a/b", QueryContainer.RecordQueries.wd("a/b/"));
		Assert.Equal("c", QueryContainer.RecordQueries.wg("a/b/c"));
		Assert.Equal(string.Empty, QueryContainer.RecordQueries.wc(string.Empty));
	}
}
