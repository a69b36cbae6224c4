// The start: a console host that does Unity's part. It loads the first scene ("Splash", or the one named on the
// command line), runs frames of 1/60 s and reads typed commands from standard input, one a line.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = Array.Find(args, a => !a.StartsWith("-")) ?? "Splash";
		Host.Start(scene);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			try { Host.Execute(line); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		return 0;
	}
}
