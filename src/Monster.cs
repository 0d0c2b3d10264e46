using UnityEngine;
using System.Xml;

/// <summary>
/// A monster dies when tapped. The small devil that sits on each kettle is a Monster too.
/// </summary>
public class Monster : Actor
{
    /// <summary>
    /// Style Trader places the trader; any other Style places the prefab Monster_Style.
    /// </summary>
    public static void Create(XmlNode node)
    {
        Actor.ParseXML(node);
        GameObject go = (GameObject)Instantiate(Resources.Load("Monster_" + Actor.Style));
        go.transform.position = Actor.Position;
    }

    public void OnBeginTouch()
    {
        Game.Play(Game.game.SoundMonster_KillBug);
        Destroy(gameObject);
    }

    /// <summary>
    /// The small devil stays hidden on its kettle.
    /// </summary>
    public void Init()
    {
        renderer.enabled = false;
    }
}
