using System;
using System.IO;
using Xunit;

/// <summary>
/// The update check against the version file in the run folder, where the program's setting points.
/// </summary>
[Collection("engine")]
public class UpdateTests
{
	public UpdateTests()
	{
		// The setting the program reads from its .config file, pointed at the run folder's file.
		obvelin.Properties.Settings.GetInstance()["UpdateUrl"] = "Date.txt";
	}

	private static bool Check(string version, bool offline, string state)
	{
		File.WriteAllText("Date.txt", "[<product-id>]\r\nLastDateRefreshStarted=" + version + "\r\nFirstDateExpire=2030-01-01\r\n");
		return new UpdateChecker("<product-id>", "1.0.0.0", DateTime.Now, state, "", false, null, offline).CheckForUpdate();
	}

	[Fact]
	public void MatchingVersionRecordsItAndAMissingFileGoesOn()
	{
		using (RunFolder run = new RunFolder())
		{
			string state = Path.Combine(run.Path, "state.ini");
			Assert.True(Check("1.0.0.0", false, state));
			Assert.Equal("1.0.0.0", new IniFile(state).ReadString("Valralio.Reg", "RefreshDate", string.Empty));
			File.Delete(state);
			File.Delete("Date.txt");
			Assert.True(new UpdateChecker("<product-id>", "1.0.0.0", DateTime.Now, state, "", false, null, false).CheckForUpdate());
			Assert.False(File.Exists(state));
		}
	}

	[Fact]
	public void DifferingVersionGoesToThePrompt()
	{
		using (RunFolder run = new RunFolder())
		{
			// Offline, the prompt keeps its text instead of opening, and the start stops.
			Assert.False(Check("2.0.0.0", true, Path.Combine(run.Path, "state.ini")));
		}
	}
}
