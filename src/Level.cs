/*
 * Builds a level scene from data. It sets the background from LevelSet, loads an XML text resource
 * named from the set and level numbers, and passes each child element to the matching creator,
 * counting souls along the way. Returns false when any step throws.
 */
using UnityEngine;
using System;
using System.Xml;

public class Level : MonoBehaviour
{
    static public int SoulsToSave=0;

    static public bool Load()
    {
        Sprite backSprite = (Sprite)Resources.Load("Background_" + Game.LevelSet, typeof(Sprite));
        GameObject go = GameObject.FindGameObjectWithTag("Background");
        SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = backSprite;

        // Reset so that loading again does not add to the previous count.
        SoulsToSave = 0;

        XmlDocument xmlDoc = new XmlDocument();
        string resPath = string.Format("Data/Set_{0}/Level_{0}_{1}", Game.LevelSet.ToString("0,#"), Game.LevelNo.ToString("0,#"));
        try
        {

            TextAsset textAsset = (TextAsset)Resources.Load(resPath);

        
            // A missing resource makes textAsset null, so this line throws and the catch returns
            // false.
            xmlDoc.LoadXml(textAsset.text);

            XmlNodeList nodeList = xmlDoc.FirstChild.ChildNodes;
            // Element names not listed in the switch are skipped without error.
            foreach (XmlNode childNode in nodeList)
            {
                switch (childNode.Name)
                {
                    case "ActorKettle":
                        Kettle.Create(childNode);
                        break;
                    case "ActorWheel":
                    case "ActorWood":
                    case "ActorCoal":
                    case "ActorPump":
                    case "ActorCage":
                        Station.Create(childNode);
                        break;
                    case "ActorSoul":
                        Soul.Create(childNode);
                        // Game.LoadLevel reads this count as the win target; if an exception stops
                        // the loop midway, the actors created so far stay in the scene and the
                        // count covers only them.
                        SoulsToSave++;
                        break;
                    case "ActorMonster":
                        Monster.Create(childNode);
                        break;
                    case "ActorResource":
                        Resource.Create(childNode);
                        break;
                    case "ActorSpell":
                        Spell.Create(childNode);
                        break;

                }


            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return false;

        }

        return true;

    }
}
