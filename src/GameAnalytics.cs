/*
 * Uploads the statistics lines stored by Config to a web endpoint, one line at a time, from a
 * Unity coroutine, then writes back only the lines that were not accepted. Each line is UTF-8
 * encoded, Base64 encoded, URL-escaped and put into the placeholder of the chosen URL template.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

public class GameAnalytics : MonoBehaviour {

    public string URL = "http://203.0.113.10:12000/Save.aspx?data={0}";
    public string DeveloperURL = "http://192.168.1.153:12000/Save.aspx?data={0}";
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public IEnumerator ProcessFileStateInfo(bool isDeveloper = false)
    {
        List<string> list = Config.ReadStatInfo();

        for (int i = 0; i < list.Count; i++)
        {
            string data = list[i];
            if (isDeveloper)
            {
                // The trailing d marks a record sent in developer mode and is encoded together
                // with the rest of the line.
                data += "d";
            }
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(data);
            string dB64 = System.Convert.ToBase64String(plainTextBytes);

            string url;

            if (isDeveloper)
            {
                url = string.Format(DeveloperURL, WWW.EscapeURL(dB64));
            }
            else
            {
                url = string.Format(URL, WWW.EscapeURL(dB64));
            }
            WWW www = new WWW(url);
            // Waits for each request to finish before building the next one, so uploads run
            // strictly one after another.
            yield return www;
            if (www.error == null)
            {
                // A sent line is set to null rather than removed, so index i stays valid during
                // the loop; lines whose request failed stay in the list for a later run.
                list[i] = null;
            }
        }

        list.RemoveAll(x => x == null);
        list.RemoveAll(x => x == String.Empty);

        Config.SaveStatInfo(list);
    }     
}
