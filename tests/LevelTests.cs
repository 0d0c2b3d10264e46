/*
 * Plays levels through Play.Level and text commands to the host (wait, drag, tap, click), then
 * checks the printed report and the static Game and Level counters. The scene state carries
 * through a test's successive host.Run calls, so each command acts on what the one before left.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 1-3: small kettle, one soul, coal, a monster. 1-5: wood and the Fire spell. 1-6: two souls,
/// coal, the trader. 1-8: big kettle, two souls, HeavenLight. 1-13: three souls, water.
/// </summary>
public class LevelTests
{
	[Fact]
	public void LevelLoadsFromItsFileAndSoulsAreBorn()
	{
		// Level 1-13 has three souls: after 0.1 s the counter shows 2 still to be born, and within
		// five more seconds it reaches 0 with every soul shown.
		Host host = Play.Level(1, 13);
		string report = host.Run("wait 0.1");
		Assert.Contains("DebugText: Set:1 Level:13", report);
		Assert.Contains("SoulsToBorn_Text: 2", report);
		Assert.Equal(3, Level.SoulsToSave);
		Assert.Contains("SoundSoul_Born", host.Run("wait 5"));
		Assert.Equal(0, Game.SoulsToBorn);
		Assert.All(Play.All<Soul>(), s => Assert.True(s.renderer.enabled));
	}

	[Fact]
	public void SoulInAWorkingKettleIsSavedAndATapWhileLeavingPaysACoin()
	{
		Host host = Play.Level(1, 13);
		Soul soul = Play.Get<Soul>("Soul(");
		Assert.Contains("SoundPutToStation", host.Run("drag Soul( Station_Kettle"));
		// 3.2 s is the wait that every test in this class uses for a soul in a working kettle to
		// be saved.
		Assert.Contains("SoundSoul_Saved", host.Run("wait 3.2"));
		Assert.Equal(1, Game.SoulsSaved);
		Assert.Equal(Soul.eSoulMode.SM_Leave, soul.Mode);
		Assert.Equal(2, Play.Get<Kettle>("Station_Kettle").WaterState);
		Assert.Contains("CoinScore_Text: 1", host.Run("tap Soul("));
		// The stub's == treats a destroyed object as null, so this holds once the tapped soul is
		// destroyed.
		Assert.True(soul == null);
	}

	[Fact]
	public void SoulWaitsInAKettleWithoutWaterUntilWaterIsAdded()
	{
		Host host = Play.Level(1, 13);
		Kettle kettle = Play.Get<Kettle>("Station_Kettle");
		// Lowering the water by 3 leaves the kettle unable to save, so after 4 s no soul is saved
		// yet.
		kettle.DecreaseWaterState(3);
		host.Run("drag Soul( Station_Kettle");
		host.Run("wait 4");
		Assert.Equal(0, Game.SoulsSaved);
		Assert.Contains("SoundAddResourceToWater", host.Run("drag Resource_Water Station_Kettle"));
		// Adding the water to the kettle used up the whole water pile.
		Assert.Equal(0, Game.ResourceWater.Capacity);
		host.Run("wait 3.2");
		Assert.Equal(1, Game.SoulsSaved);
	}

	[Fact]
	public void FullKettleSendsASoulBack()
	{
		Host host = Play.Level(1, 13);
		host.Run("wait 2");
		host.Run("drag Soul( Station_Kettle");
		// The drag starts at the second soul's point; since the kettle already holds the first
		// soul, the second stays idle where it was, at x -300.
		host.Run("drag -300,200 Station_Kettle");
		Soul second = Play.All<Soul>()[1];
		Assert.Equal(Soul.eSoulMode.SM_Idle, second.Mode);
		Assert.Equal(-300, second.transform.position.x);
	}

	[Fact]
	public void SoulDroppedOnNothingGoesBack()
	{
		Host host = Play.Level(1, 3);
		host.Run("drag Soul( 300,-300");
		Soul soul = Play.Get<Soul>("Soul(");
		// A soul dropped away from any station returns to its start at (-450, 200).
		Assert.Equal(new[] { -450f, 200f }, new[] { soul.transform.position.x, soul.transform.position.y });
		Assert.Equal(Soul.eSoulMode.SM_Idle, soul.Mode);
	}

	[Fact]
	public void FireBurnsDownAndWoodAndTheFireSpellRestoreIt()
	{
		Host host = Play.Level(1, 5);
		Kettle kettle = Play.Get<Kettle>("Station_Kettle");
		host.Run("wait 5");
		Assert.InRange(kettle.FireState, 89, 91);
		kettle.DecreaseFireState(80);
		Assert.Contains("SoundAddResourceToFire", host.Run("drag Resource_Wood Station_Kettle"));
		Assert.Equal(Kettle.KETTLE_FIRE_LIVE, kettle.FireState, 1.0);
		kettle.DecreaseFireState(80);
		host.Run("drag Resource_Wood Station_Kettle");
		// The first drag emptied the wood pile, so the second adds no fire and the state stays
		// below 50.
		Assert.True(kettle.FireState < 50, "an empty pile gives nothing");
		host.Run("drag Spell_Fire 0,300");
		// The spell dropped on an empty point goes back to its place at x 500.
		Assert.Equal(500, Play.Get<Spell>("Spell_Fire").transform.position.x);
		Assert.Contains("SoundSpell_Fire", host.Run("drag Spell_Fire Station_Kettle"));
		Assert.Equal(Kettle.KETTLE_FIRE_LIVE, kettle.FireState, 1.0);
		// Instantiate appends "(Clone)" to the name, so this checks that no cast copy of the spell
		// is left.
		Assert.Null(GameObject.Find("Spell_Fire(Clone)"));
	}

	[Fact]
	public void HeavenLightSavesASoul()
	{
		Host host = Play.Level(1, 8);
		Assert.Contains("SoundSpell_HeavenLight", host.Run("drag Spell_HeavenLight Soul("));
		Assert.Equal(1, Game.SoulsSaved);
		Assert.Equal(Soul.eSoulMode.SM_Leave, Play.Get<Soul>("Soul(").Mode);
	}

	[Fact]
	public void TappedMonsterDies()
	{
		Host host = Play.Level(1, 3);
		Assert.Contains("SoundMonster_KillBug", host.Run("click Monster_Bug"));
		Assert.Null(GameObject.Find("Monster_Bug(Clone)"));
	}

	[Fact]
	public void TraderBuysAndSells()
	{
		Host host = Play.Level(1, 6);
		Resource coal = Play.Get<Resource>("Resource_Coal");
		host.Run("drag Monster_Trader Resource_Coal");
		Assert.Equal(1, coal.Capacity);
		host.Run("drag Resource_Coal Monster_Trader");
		Assert.Equal(0, coal.Capacity);
		// Trace: the first trader drag puts the coal at 1; selling it gives 0 coal and 3 coins;
		// buying it back gives 1 coal and 0 coins, so coal trades for 3 coins each way.
		Assert.Equal(3, Game.Coin);
		host.Run("drag Monster_Trader Resource_Coal");
		Assert.Equal(1, coal.Capacity);
		Assert.Equal(0, Game.Coin);
		// After trading, the trader is back at x 450.
		Assert.Equal(450, Play.Get<MonsterTrader>("Monster_Trader").transform.position.x);
	}

	[Fact]
	public void SixteenthCoinBringsAPotWhoseTapAddsCoins()
	{
		Host host = Play.Level(1, 3);
		// The count of coin clicks is a private static field, so it is set to 0 to make the
		// sixteenth AddCoin below the one that brings the pot.
		typeof(Game).GetField("_CoinClicks", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		for (int i = 0; i < 15; i++)
		{
			Game.AddCoin();
		}
		Assert.Null(GameObject.Find("PotWithMoney(Clone)"));
		Game.AddCoin();
		host.Run("wait 0.1");
		Assert.Contains("SoundCoins", host.Run("click PotWithMoney"));
		// 16 from the AddCoin calls plus PotWithMoney.COINS from the tap, so coins start at 0 on
		// this level.
		Assert.Equal(16 + PotWithMoney.COINS, Game.Coin);
		Assert.Null(GameObject.Find("PotWithMoney(Clone)"));
		Assert.NotNull(GameObject.Find("FlyingCoins(Clone)"));
	}

	[Fact]
	public void SavingEverySoulStoresStatsAndShowsTheLeftovers()
	{
		Host host = Play.Level(1, 3);
		host.Run("drag Soul( Station_Kettle");
		string report = host.Run("wait 3.2");
		Assert.StartsWith("scene scLevelEnd", report);
		Assert.Contains("Capacity: 1", report);
		// Saving the only soul of 1-3 ends the level, and exactly one stat line is stored,
		// starting with the set, the level and True.
		Assert.StartsWith("1;3;True;", Assert.Single(Config.ReadStatInfo()));
	}

	[Fact]
	public void MissingLevelFileLoadsNothing()
	{
		Host host = Play.Level(1, 25);
		// Level 1-25 has no file, so the game scene still loads but holds no kettle and nothing to
		// save.
		Assert.StartsWith("scene scGame", host.Run("wait 1"));
		Assert.Empty(Play.All<Kettle>());
		Assert.Equal(0, Level.SoulsToSave);
	}
}
