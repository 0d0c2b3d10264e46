using System;
using System.IO;
using Xunit;

public class HostTests
{
	[Fact]
	public void StartCommandGivenClickPlayPrintsTheSetChooser()
	{
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		try
		{
			Console.SetIn(new StringReader("click btnPlay\n"));
			Console.SetOut(output);
			Program.Main();
		}
		finally
		{
			Console.SetIn(stdin);
			Console.SetOut(stdout);
		}
		Assert.StartsWith("scene scMenu\n", output.ToString());
		Assert.EndsWith("scene scMenuSetSelect\n", output.ToString());
	}
}
