using UnityEngine;
using System.Xml;

/// <summary>
/// Base of everything placed by a level file. ParseXML leaves the node's Style and position in
/// static fields for the Create method that called it.
/// </summary>
public class Actor : MonoBehaviour
{
    public static string Style;
    public static Vector3 Position;

    public Globals.eActorTypes Type;

    public static void ParseXML(XmlNode node)
    {
        Style = node.Attributes["Style"].Value;
        Position = new Vector3(GetParamInt(node, "X", 0), GetParamInt(node, "Y", 0), 0);
    }

    /// <summary>
    /// The attribute as a whole number, or def when the node does not have it.
    /// </summary>
    public static int GetParamInt(XmlNode node, string name, int def)
    {
        XmlAttribute attr = node.Attributes[name];
        return attr == null ? def : int.Parse(attr.Value);
    }

    /// <summary>
    /// Where a dragged actor is: the pointer in world space.
    /// </summary>
    protected static Vector3 PointerPosition()
    {
        Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return new Vector3(p.x, p.y, 0);
    }
}
