using System;
using System.IO;

/// <summary>
/// Starts the game and reads commands from standard input, one a line, until its end; a report
/// follows each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		// Per user, as the engine keeps a game's preferences.
		Host host = new Host(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SoulKettles", "PlayerPrefs.json"));
		Console.Write(host.Report());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
			{
				Console.Write(host.Run(line));
			}
		}
	}
}
