using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// A place where souls wait. It holds _capacity souls at once; each stays until dragged away.
/// </summary>
public class Station : Actor
{
    public Monster DevilSmall;

    protected int _capacity = 1;
    private List<Soul> _souls = new List<Soul>();

    /// <summary>
    /// Places the station that the node names: ActorWheel gives the prefab Station_Wheel.
    /// </summary>
    public static void Create(XmlNode node)
    {
        Actor.ParseXML(node);
        GameObject go = (GameObject)Instantiate(Resources.Load("Station_" + node.Name.Substring(5)));
        go.transform.position = Actor.Position;
    }

    public bool HasRoom()
    {
        return _souls.Count < _capacity;
    }

    /// <summary>
    /// Each soul stands 40 units right of the one before it.
    /// </summary>
    public void Put(Soul soul)
    {
        soul.transform.position = transform.position + new Vector3(40 * _souls.Count, 0, -1);
        _souls.Add(soul);
    }

    public void Remove(Soul soul)
    {
        _souls.Remove(soul);
    }
}
