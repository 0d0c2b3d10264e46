using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// A spell is dragged onto its target and used up: Fire fills a kettle's fire, HeavenLight saves a
/// soul. Dropped anywhere else it goes back.
/// </summary>
public class Spell : DragActor
{
    private static List<Spell> _spells = new List<Spell>();

    private string _style;

    public static void Create(XmlNode node)
    {
        Actor.ParseXML(node);
        GameObject go = (GameObject)Instantiate(Resources.Load("Spell_" + Actor.Style));
        go.transform.position = Actor.Position;
        Spell spell = go.GetComponent<Spell>();
        spell._style = Actor.Style;
        _spells.Add(spell);
    }

    /// <summary>
    /// Forgets the spells of an earlier level.
    /// </summary>
    public static void Init()
    {
        _spells.Clear();
    }

    public void OnEndTouch(RaycastHit2D[] hits)
    {
        _dragging = false;
        foreach (RaycastHit2D h in hits)
        {
            Kettle kettle = h.collider.GetComponent<Kettle>();
            Soul soul = h.collider.GetComponent<Soul>();
            if (_style == "Fire" && kettle != null)
            {
                kettle.IncreaseFireState(Kettle.KETTLE_FIRE_LIVE);
                Game.Play(Game.game.SoundSpell_Fire);
                Use();
                return;
            }
            if (_style == "HeavenLight" && soul != null && soul.CanBeSaved())
            {
                soul.Save();
                Game.Play(Game.game.SoundSpell_HeavenLight);
                Use();
                return;
            }
        }
        transform.position = _homePosition;
    }

    void Use()
    {
        _spells.Remove(this);
        Destroy(gameObject);
    }
}
