/*
 * Holds a static table of localized strings loaded from an XML text resource, keyed by each data
 * element's name attribute. The static constructor loads English first. InitCulture swaps the
 * culture, which also picks the folder for game plan textures.
 */
using UnityEngine;						//Mono스크립트 필요
using System.Collections;				//해쉬테이블 사용을 위해 필요
using System.Xml;                       //xml 필요


public class MultiLangManager
{
    private static Hashtable _dictionary;

    private static string _culture;
    private static string _fileName;
    private static string _dirGamePlan;
    private static string _fileGamePlan;

    static MultiLangManager()
    {
        _culture = "en";
        _fileName = "Language";
        _dirGamePlan = "GamePlan";
        _fileGamePlan = "gamePlanStep";
         
        InitCulture(_culture);
    }

    public static void InitCulture(string culture)
    {
        _culture = culture;
        // The table is replaced before loading, so a failed load leaves it empty or partial and
        // GetText falls back to returning keys.
        _dictionary = new Hashtable();
        
        // Example: culture "en" loads the resource "Texts/Language.en".
        TextAsset textAsset = (TextAsset)Resources.Load(string.Format("Texts/{0}.{1}", _fileName, _culture), typeof(TextAsset));
        //XML문서 생성    
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("data");

        //모든 노드 한번씩 돌기
        foreach (XmlNode node in nodeList)
        {
            XmlNode valueNode = node["value"];
            // Hashtable.Add throws on a repeated name. Each data element needs a name attribute
            // and a value child.
            _dictionary.Add(node.Attributes["name"].Value, valueNode.InnerText);
        }
    }

    public static string GetText(string key)
    {
        if (_dictionary != null && _dictionary.ContainsKey(key))
        {
            return _dictionary[key].ToString();
        }

        // A missing key returns the key itself, so untranslated text still shows something.
        return key;
    }

    public static Texture2D GetGamePlanTexture(int _index)
    {
        // Example: index 3 with culture "en" loads "GamePlan/en/gamePlanStep3".
        return (Texture2D)Resources.Load(string.Format("{0}/{1}/{2}{3}", _dirGamePlan, _culture, _fileGamePlan, _index), typeof(Texture2D));
    }

}
