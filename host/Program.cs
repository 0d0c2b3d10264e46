using System;

/// <summary>
/// Starts the game and reads commands from standard input, one a line, until its end; a report
/// follows each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host host = new Host();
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
