using UnityEngine;
using System.Xml;

/// <summary>
/// A pile of water, wood or coal. Each drag takes one unit to a kettle or to the trader; the pile
/// stays where it is.
/// </summary>
public class Resource : Actor
{
    public int Capacity;

    private TextMesh _capacityText;

    /// <summary>
    /// Style Water, Wood or Coal places the pile and makes it the level's resource of that kind.
    /// </summary>
    public static void Create(XmlNode node)
    {
        Actor.ParseXML(node);
        GameObject go = (GameObject)Instantiate(Resources.Load("Resource_" + Actor.Style));
        go.transform.position = Actor.Position;
        Resource r = go.GetComponent<Resource>();
        r.Capacity = Actor.GetParamInt(node, "Capacity", 1);
        switch (Actor.Style)
        {
            case "Water":
                Game.ResourceWater = r;
                break;
            case "Wood":
                Game.ResourceWood = r;
                break;
            case "Coal":
                Game.ResourceCoal = r;
                break;
        }
    }

    void Start()
    {
        _capacityText = this.gameObject.FindChildByName("Capacity").GetComponent<TextMesh>();
    }

    void Update()
    {
        _capacityText.text = Capacity.ToString();
    }

    /// <summary>
    /// Nothing moves: the unit is taken only where it is dropped.
    /// </summary>
    public void OnBeginTouch()
    {
    }

    /// <summary>
    /// On a kettle, water refills its water and wood or coal fills its fire; on the trader, the unit
    /// is sold for his price. An empty pile gives nothing.
    /// </summary>
    public void OnEndTouch(GameObject goStation)
    {
        if (Capacity <= 0 || goStation == null)
        {
            return;
        }
        Kettle kettle = goStation.GetComponent<Kettle>();
        MonsterTrader trader = goStation.GetComponent<MonsterTrader>();
        if (kettle != null && tag == "ResourceWater")
        {
            kettle.ClearWater();
            Game.Play(Game.game.SoundAddResourceToWater);
        }
        else if (kettle != null)
        {
            kettle.IncreaseFireState(Kettle.KETTLE_FIRE_LIVE);
            Game.Play(Game.game.SoundAddResourceToFire);
        }
        else if (trader != null)
        {
            Game.AddCoins(trader.Price);
            Game.Play(Game.game.SoundCoins);
        }
        else
        {
            return;
        }
        Capacity--;
    }
}
