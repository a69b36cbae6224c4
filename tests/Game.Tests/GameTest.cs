using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game fresh through the example host, in a save folder of its own, and reads what it logged.
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter Log = new StringWriter();
	readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(saveFolder);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", saveFolder);
		Console.SetOut(Log);
	}

	protected static void Start(string scene) { Host.Start(scene); }
	protected static void Do(params string[] commands) { foreach (string c in commands) Host.Execute(c); }
	protected static string Scene { get { return Application.loadedLevelName; } }
	protected static StateManager State { get { return StateManager.Instance; } }

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(saveFolder, true);
	}
}
