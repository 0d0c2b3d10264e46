/*
 * Tests that the first level shows a tutorial caption and creates no Soul until a click, while
 * level 3 starts at once. They also check that GetText returns a text for a known key and the key
 * itself for an unknown one.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void FirstLevelShowsItsCaptionAndAClickStartsIt()
	{
		Host host = Play.Level(1, 1);
		Assert.Contains("Tutorial_Text: " + MultiLangManager.GetText("gamePlanStep1"), host.Report());
		Assert.Empty(Play.All<Soul>());
		// The click dismisses the caption and creates the single Soul.
		string report = host.Run("click 0,400");
		Assert.DoesNotContain("Tutorial_Text", report);
		Assert.Single(Play.All<Soul>());
	}

	[Fact]
	public void ThirdLevelStartsAtOnce()
	{
		Play.Level(1, 3);
		Assert.Single(Play.All<Soul>());
		Assert.False(Play.Get<Tutorial>("Game").enabled);
	}

	[Fact]
	public void UnknownTextKeyComesBack()
	{
		Assert.StartsWith("Drag", MultiLangManager.GetText("gamePlanStep1"));
		Assert.Equal("gamePlanStep3", MultiLangManager.GetText("gamePlanStep3"));
	}
}
