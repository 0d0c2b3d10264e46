/*
 * Two checks of the host program. The first runs Program.Main as a user would, with standard input
 * holding one click on btnPlay and standard output captured, and checks that the scenes go from
 * scMenu to scMenuSetSelect and that a preferences file is created under a temporary
 * XDG_DATA_HOME. The second checks that PlayerPrefs written with a file reach the next Host given
 * that same file.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void StartCommandGivenClickPlayPrintsTheSetChooser()
	{
		// The console streams and the environment variable belong to the whole process, so they
		// are saved here and put back in finally before other tests run.
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
		string folder = Directory.CreateTempSubdirectory().FullName;
		string file = Path.Combine(folder, "data", "SoulKettles", "PlayerPrefs.json");
		StringWriter output = new StringWriter();
		try
		{
			// The start keeps progress in the user's data folder: a temporary one here, not made yet.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "data"));
			Console.SetIn(new StringReader("click btnPlay\n"));
			Console.SetOut(output);
			Program.Main();
			Assert.True(File.Exists(file));
		}
		finally
		{
			Console.SetIn(stdin);
			Console.SetOut(stdout);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
			Directory.Delete(folder, true);
		}
		// These run after finally, since the StringWriter keeps the captured text after the
		// console is restored.
		Assert.StartsWith("scene scMenu\n", output.ToString());
		Assert.EndsWith("scene scMenuSetSelect\n", output.ToString());
	}

	[Fact]
	public void PreferencesSetInOneRunAreReadByTheNextWithTheSameFile()
	{
		string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs", "PlayerPrefs.json");
		try
		{
			new Host(file);
			PlayerPrefs.SetString("Note", "line 1\nline 2");
			// A Host with no file gives empty preferences, so the Note that was set is gone until
			// the file is named again.
			new Host();
			Assert.Equal(string.Empty, PlayerPrefs.GetString("Note"));
			new Host(file);
			Assert.Equal("line 1\nline 2", PlayerPrefs.GetString("Note"));
		}
		finally
		{
			// Two levels up is the temporary folder itself, because SetString created the prefs
			// folder under it.
			Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(file)), true);
		}
	}
}
