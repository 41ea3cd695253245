/*
 * Each test starts an UpdateManager in a fresh RunFolder and reads from the engine through the
 * connection its settings hold. At the end it closes the native engine link before the folder is
 * removed. Start is the shared first step, so nothing is read until Initialize has returned true.
 */
using System;
using System.Data;
using Xunit;

/// <summary>
/// The start and the engine link, against the engine stand-in. The test command line carries the
/// start's parameter (see build.sh), as the README's start command does.
/// </summary>
[Collection("engine")]
public class EngineTests
{
	/// <summary>
	/// Fails the test at once if Initialize returns false, so later reads never run on a
	/// half-started manager.
	/// </summary>
	private static UpdateManager Start()
	{
		UpdateManager manager = new UpdateManager();
		Assert.True(manager.Initialize());
		return manager;
	}

	[Fact]
	public void StartOpensTheEngineAndReadsUserPeriodAndOptions()
	{
		using (new RunFolder())
		{
			UpdateManager manager = Start();
			Assert.Equal("1", manager.GetSettings().GetUser());
			Assert.Equal("1", manager.GetSettings().GetBookingInfo().Description);
			Assert.True(manager.LoadConfig());
			manager.GetSettings().GetNativeMethods().Close();
		}
	}

	[Fact]
	public void QueryTakesConditionsOrderAndCountAndReadsTypedCells()
	{
		using (new RunFolder())
		{
			UpdateManager manager = Start();
			PairList order = new PairList();
			order.AddPair("val_Concurso", SortDirection.Descending);
			// Descending order with offset 0 and count 1 keeps only the highest val_Concurso at or
			// above 2501, which in this database is 2502.
			TableReader reader = DataLoader.LoadRecord(manager.GetSettings().GetConnection(), "Draw", DataLoader.Conditions.Create(new[] { "val_Concurso>=2501" }), null, order, 0, 1);
			Assert.Equal(1, reader.RowCount);
			Assert.Equal(2502, reader.GetValue("val_Concurso").GetInt());
			Assert.Equal("D-2502", reader.GetValue("val_Prontuario").GetText());
			// A condition that no row meets gives null, not an empty reader.
			Assert.Null(DataLoader.LoadRecord(manager.GetSettings().GetConnection(), "Draw", DataLoader.Conditions.Create(new[] { "val_Concurso=1" }), null, null, 0, -1));
			DataTable shares = DataLoader.LoadDataTable(manager.GetSettings().GetConnection(), "Rateio", null, null, null, 0, -1, false);
			// The cell comes back boxed, so Equals compares types too: the assertion holds only if
			// the engine returns a decimal, not a double.
			Assert.Equal(1234.56m, shares.Rows[0]["val_Valor"]);
			manager.GetSettings().GetNativeMethods().Close();
		}
	}

	[Fact]
	public void EngineErrorComesBackAsAnException()
	{
		using (new RunFolder())
		{
			UpdateManager manager = Start();
			// An unknown table throws rather than returning null.
			AppErrorException error = Assert.Throws<AppErrorException>(() => DataLoader.LoadRecord(manager.GetSettings().GetConnection(), "no_such_table", null, null, null, 0, -1));
			Assert.Equal(ErrorCode.msg_NotSuccessSQLCommand, error.Code);
			manager.GetSettings().GetNativeMethods().Close();
		}
	}
}
