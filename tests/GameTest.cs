using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew in the Menu scene, as `dotnet run --project example` does, with its own saved progress.
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.GetTempFileName();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Host.Start();
	}

	// Runs console commands; returns what they printed (show's screen, or a command's complaint).
	protected static string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines) Host.Execute(line, output);
		return output.ToString();
	}

	protected static GlobalGameManager Game => GlobalGameManager.instance;

	public void Dispose() => File.Delete(prefsFile);
}
