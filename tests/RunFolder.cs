using System;
using System.IO;

/// <summary>
/// A fresh copy of the run folder (stubs/run, with the engine's database that build.sh makes) as
/// the working folder, the way the README's start command runs the program. What the program
/// writes there (its options, the report store and createtable.log) is left out.
/// </summary>
public sealed class RunFolder : IDisposable
{
	public readonly string Path;
	private readonly string previous = Environment.CurrentDirectory;

	public RunFolder()
	{
		string source = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "stubs", "run");
		this.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(this.Path);
		string[] written = { StringResources.ani(2062144315), StringResources.ani(2062144292), "createtable.log" };
		foreach (string file in Directory.GetFiles(source))
		{
			if (Array.IndexOf(written, System.IO.Path.GetFileName(file)) >= 0)
			{
				continue;
			}
			File.Copy(file, System.IO.Path.Combine(this.Path, System.IO.Path.GetFileName(file)));
		}
		Environment.CurrentDirectory = this.Path;
	}

	public void Dispose()
	{
		Environment.CurrentDirectory = this.previous;
		Directory.Delete(this.Path, true);
	}
}
