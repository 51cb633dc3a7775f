// The start: does the engine's part (scenes, assets, frames) and reads the commands of PLAN.md from
// the file named on the command line, else from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		Start.Boot();
		var commands = new Commands();
		string line;
		while ((line = input.ReadLine()) != null)
			if (!commands.Run(line)) break;
		commands.Quit();
		GameWebServer.Stop();
		return 0;
	}
}
