using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host and reaches into its scene.
/// </summary>
static class Play
{
	/// <summary>
	/// A new run, already in scGame at the given level.
	/// </summary>
	public static Host Level(int set, int level)
	{
		Host host = new Host();
		Game.LevelSet = set;
		Game.LevelNo = level;
		Application.LoadLevel("scGame");
		host.Wait(0.1f);
		return host;
	}

	public static Host Scene(string scene)
	{
		Host host = new Host();
		Application.LoadLevel(scene);
		host.Wait(0.1f);
		return host;
	}

	public static T Get<T>(string name) where T : Component
	{
		return Engine.Objects.First(o => o.name.StartsWith(name)).GetComponent<T>();
	}

	public static T[] All<T>() where T : Component
	{
		return Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
	}
}
