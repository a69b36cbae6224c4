// Stand-ins for UnityEngine.Debug (one line to standard output per call) and UnityEngine.Application.
using System;
using System.IO;

namespace UnityEngine
{
	public class Debug
	{
		/// <summary>
		/// Always true here; in Unity it is false in a player that is not a development build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		/// <summary>
		/// Draws nothing here; Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return false; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void Quit() { Engine.QuitRequested = true; }
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "run-and-gun");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}
}
