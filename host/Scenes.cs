/*
 * Host hands Build to the engine as its scene loader and calls RegisterAssets once before the
 * first scene, so the prefabs exist before any script instantiates them. Build always makes the
 * tagged main camera first and then the named scene's objects; a scene name not in the switch gets
 * only the camera. Every object passes through Obj, which parents, positions and adds components,
 * and the other helpers add colliders, text meshes and settings on top. Names and tags matter:
 * scripts find these objects by name or tag, and Host picks command targets by name prefix.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code the objects that the scripts of each scene look up, in place of the engine's scene
/// files, and registers the prefabs and blank placeholder assets that they load.
/// </summary>
public static class Scenes
{
	const string STATS_URL = "http://127.0.0.1:12000/Save.aspx?data={0}";

	public static void Build(string scene)
	{
		// Made before the switch because Camera.main, used on the next lines and by Host's
		// coordinate mapping, finds the camera by the MainCamera tag.
		Obj("Main Camera", 0, 0, null, "MainCamera", typeof(Camera), typeof(AudioSource));
		switch (scene)
		{
			case "scMenu":
				Camera.main.gameObject.AddComponent<Advertisement>();
				Text("Text", 0, 0, Btn("btnUnlock1", -560, 380));
				Btn("btnUnlock2", 0, 380);
				Text("Text", 0, 0, Btn("btnUnlock3", 560, 380));
				Btn("btnPlay", 0, -200);
				Obj("Menu_Bck", 0, 0);
				Analytics(Obj("Menu", 0, 0)).gameObject.AddComponent<Menu>();
				break;
			case "scMenuSetSelect":
				GameObject strip = Obj("Sets", 0, 0, null, "Untagged", typeof(Drag));
				// Five buttons as children of the dragged strip, so they move with it. Their y
				// runs from 100 for Set1 down to -300 for Set5, and each 90-high collider leaves a
				// 10-unit gap to the next.
				for (int i = 1; i <= 5; i++)
				{
					GameObject set = Obj("Set" + i, 0, 200 - 100 * i, strip, "Untagged", typeof(ButtonSet), typeof(BoxCollider2D));
					set.GetComponent<ButtonSet>().Set = i;
					set.GetComponent<BoxCollider2D>().size = new Vector2(600, 90);
				}
				break;
			case "scMenuLevelSelect":
				Obj("Background", 0, 0, null, "Untagged", typeof(SpriteRenderer));
				Obj("LevelSelect", 0, 0, null, "Untagged", typeof(MenuLevelSelect)).GetComponent<MenuLevelSelect>().Backrounds =
					new[] { Blank<Sprite>("Set1"), Blank<Sprite>("Set2"), Blank<Sprite>("Set3"), Blank<Sprite>("Set4"), Blank<Sprite>("Set5") };
				break;
			case "scGame":
				GameObject go = Obj("Game", 0, 0);
				Game game = go.AddComponent<Game>();
				// Fills every public AudioClip field of Game with a blank clip named after the
				// field, so none of them is null when scripts pass it to Game.Play. The array
				// field SoundPutToStation fails this type test, which is why it is set separately
				// below.
				foreach (FieldInfo f in typeof(Game).GetFields())
				{
					if (f.FieldType == typeof(AudioClip))
					{
						f.SetValue(game, Blank<AudioClip>(f.Name));
					}
				}
				game.SoundPutToStation = new[] { Blank<AudioClip>("SoundPutToStation1"), Blank<AudioClip>("SoundPutToStation2") };
				go.AddComponent<Tutorial>();
				Text("CoinScore_Text", 560, 394);
				Obj("CoinScore", 600, 394, null, "Untagged", typeof(Animator));
				Text("SoulsToBorn_Text", -560, 394);
				Text("DebugText", 0, -410);
				Obj("Background", 0, 0, null, "Background", typeof(SpriteRenderer));
				Btn("btnPause", 590, -380);
				// The four buttons below are children at y 0, so they stay on the panel wherever
				// it is moved from its start at y 900.
				GameObject panel = Obj("PausePanel", 0, 900);
				Analytics(panel).gameObject.AddComponent<MenuPause>();
				Btn("btnReplay", -300, 0, panel);
				Btn("btnContinue", -100, 0, panel);
				Btn("btnLevels", 100, 0, panel);
				Btn("btnMainMenu", 300, 0, panel);
				// Both start with their renderer off. Tutorial.Show turns them on, and Host.Report
				// skips any object whose renderer is disabled.
				Obj("Tutorial_Picture", 0, 0, null, "Untagged", typeof(MeshRenderer)).renderer.enabled = false;
				Text("Tutorial_Text", 0, -300).renderer.enabled = false;
				break;
			case "scLevelEnd":
				LevelEnd levelEnd = Analytics(Obj("LevelEnd", 0, 0)).gameObject.AddComponent<LevelEnd>();
				levelEnd.SoundMoney = Blank<AudioClip>("SoundMoney");
				levelEnd.SoundWinScore = Blank<AudioClip>("SoundWinScore");
				foreach (string name in new[] { "Water", "Wood", "Coal" })
				{
					// Each pile gets a Capacity label 80 units to its right, with TextDecor, whose
					// Text setter writes to every TextMesh on it and under it.
					Decor("Capacity", 80, 0, Obj(name, 0, 0));
				}
				GameObject coin = Obj("Coin", 0, -1000);
				Obj("coinLeft", -60, 0, coin, "Untagged", typeof(SpriteRenderer));
				Obj("coinRight", 60, 0, coin, "Untagged", typeof(SpriteRenderer));
				Btn("btnNext", 0, -350);
				Text("BestScoreValue", 300, -200);
				Text("Level", -1000, -74);
				Text("Set", 1000, -74);
				Decor("ScoreValue", 0, 50, null);
				Obj("NewRecord", 0, 1000, null, "Untagged", typeof(SpriteRenderer));
				break;
			case "scGameEnd":
				Obj("GameEnd", 0, 0, null, "Untagged", typeof(GameEnd));
				Obj("Winner", 0, 0, null, "Untagged", typeof(SpriteRenderer));
				break;
		}
	}

	/// <summary>
	/// The prefabs and blank placeholders that the scripts load with Resources.Load.
	/// </summary>
	public static void RegisterAssets()
	{
		// Set for the whole of asset creation and cleared at the end, so every prefab and child
		// made below is made while it is on.
		Engine.MakingAssets = true;
		// i = 0 gives Audio/InGame, and the next two passes give Audio/InGame1 and Audio/InGame2,
		// each registered as a clip named InGame.
		for (int i = 0; i < 3; i++)
		{
			Engine.Register("Audio/InGame" + (i == 0 ? "" : i.ToString()), Blank<AudioClip>("InGame"));
		}
		for (int i = 1; i <= 5; i++)
		{
			Engine.Register("Background_" + i, Blank<Sprite>("Background_" + i));
			Prefab("Menu/Title" + i, "Untagged");
		}
		for (int i = 1; i <= 2; i++)
		{
			Engine.Register("GamePlan/en/gamePlanStep" + i, Blank<Texture2D>("gamePlanStep" + i));
			GameObject kettle = Prefab("Station_Kettle" + i, "Kettle", typeof(Kettle), typeof(SpriteRenderer));
			// GetComponent finds a collider here only because Prefab adds one for the tag Kettle.
			// The kettle's children get no collider.
			kettle.GetComponent<BoxCollider2D>().size = new Vector2(160, 160);
			Obj("Kettle_Fire", 0, -60, kettle, "Untagged", typeof(SpriteRenderer));
			Obj("Kettle_Content", 0, 40, kettle, "Untagged", typeof(SpriteRenderer));
			Obj("Kettle_Content_Anim", 0, 40, kettle, "Untagged", typeof(SpriteRenderer));
			Obj("Kettle", 0, 0, kettle, "Untagged", typeof(SpriteRenderer));
			Obj("DevilSmall", 60, 60, kettle, "DevilSmall", typeof(Monster), typeof(SpriteRenderer));
		}

		// Untagged, so Prefab adds no collider; BoxCollider2D is therefore listed explicitly.
		GameObject button = Prefab("ButtonLevel", "Untagged", typeof(SpriteRenderer), typeof(ButtonLevel), typeof(BoxCollider2D));
		button.GetComponent<BoxCollider2D>().size = new Vector2(200, 120);
		ButtonLevel buttonLevel = button.GetComponent<ButtonLevel>();
		buttonLevel.Scene = "scGame";
		buttonLevel.Normal = Blank<Sprite>("Normal");
		buttonLevel.Over = Blank<Sprite>("Over");
		buttonLevel.Lock = Blank<Sprite>("Lock");
		Text("Number", 0, 5, button);
		Text("Score", 0, -38, button);
		// The shadow copies sit 2 units up-left and 2 units down-right of Number at (0, 5).
		Text("Shadow1", -2, 7, button);
		Text("Shadow2", 2, 3, button);
		Obj("Lock", 0, 0, button, "Untagged", typeof(SpriteRenderer));

		Prefab("PotWithMoney", "PotWithMoney", typeof(PotWithMoney), typeof(SpriteRenderer), typeof(DestroyAfterTime)).GetComponent<DestroyAfterTime>().Lifetime = 5;
		GameObject coins = Prefab("FlyingCoins", "Untagged", typeof(FlyingCoins));
		for (int i = 1; i <= 6; i++)
		{
			Obj("CoinFly" + i, 10 * i, 0, coins, "Untagged", typeof(SpriteRenderer));
		}
		SortingLayerOrder fireEndSort = Prefab("FireEnd_Particle", "Untagged", typeof(ParticleSystem), typeof(DestroyPatricleAtLifetime), typeof(SortingLayerOrder)).GetComponent<SortingLayerOrder>();
		fireEndSort.SortingLayer = "Foreground";
		fireEndSort.Order = 1;
		Prefab("ParticleStar", "Untagged", typeof(ParticleSystem));

		foreach (string station in new[] { "Wheel", "Wood", "Coal", "Pump", "Cage" })
		{
			Prefab("Station_" + station, "Station", typeof(Station), typeof(SpriteRenderer));
		}
		Prefab("Soul", "Soul", typeof(Soul), typeof(SpriteRenderer), typeof(Animator)).GetComponent<BoxCollider2D>().size = new Vector2(60, 80);
		foreach (string resource in new[] { "Water", "Wood", "Coal" })
		{
			// Tags become ResourceWater, ResourceWood and ResourceCoal. Resource.OnEndTouch tells
			// water apart by this tag, and Resource.Start finds the Capacity child by its name.
			Text("Capacity", 0, -50, Prefab("Resource_" + resource, "Resource" + resource, typeof(Resource), typeof(SpriteRenderer)));
		}
		Prefab("Spell_Fire", "Spell", typeof(Spell), typeof(SpriteRenderer));
		Prefab("Spell_HeavenLight", "Spell", typeof(Spell), typeof(SpriteRenderer));
		Prefab("Monster_Bug", "Monster", typeof(Monster), typeof(SpriteRenderer));
		Prefab("Monster_Trader", "Monster_Trader", typeof(MonsterTrader), typeof(SpriteRenderer));
		Engine.MakingAssets = false;
	}

	static GameObject Obj(string name, float x, float y, GameObject parent = null, string tag = "Untagged", params Type[] components)
	{
		GameObject go = new GameObject(name) { tag = tag };
		// The parent is set before localPosition, so x and y are relative to the parent. With no
		// parent they are world coordinates.
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>
	/// A prefab: an asset with a BoxCollider2D unless it is plain (tag Untagged).
	/// </summary>
	static GameObject Prefab(string path, string tag, params Type[] components)
	{
		// The object's name is the path after its last slash: Menu/Title3 gives Title3. For Soul,
		// which has no slash, LastIndexOf returns -1, so the name is the whole path.
		GameObject go = Obj(path.Substring(path.LastIndexOf('/') + 1), 0, 0, null, tag, components);
		if (tag != "Untagged")
		{
			go.AddComponent<BoxCollider2D>();
		}
		Engine.Register(path, go);
		return go;
	}

	static T Blank<T>(string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	static GameObject Text(string name, float x, float y, GameObject parent = null)
	{
		return Obj(name, x, y, parent, "Untagged", typeof(TextMesh));
	}

	static void Decor(string name, float x, float y, GameObject parent)
	{
		Text(name, x, y, parent).AddComponent<TextDecor>();
	}

	static GameObject Btn(string name, float x, float y, GameObject parent = null)
	{
		GameObject go = Obj(name, x, y, parent, "Untagged", typeof(Button), typeof(BoxCollider2D), typeof(SpriteRenderer));
		go.GetComponent<BoxCollider2D>().size = new Vector2(160, 80);
		return go;
	}

	static GameAnalytics Analytics(GameObject go)
	{
		GameAnalytics ga = go.AddComponent<GameAnalytics>();
		// Both fields get the same format string; a format call puts the data to send into its {0}
		// slot.
		ga.URL = ga.DeveloperURL = STATS_URL;
		return ga;
	}
}
