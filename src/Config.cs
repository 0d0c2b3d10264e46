/*
 * Holds the game's settings and a 10 by 20 table of level results in one static object, and
 * persists them to PlayerPrefs as a Base64 string of fields written with BinaryWriter. ReadCfg
 * loads that string; when it is missing or cannot be parsed, ReadCfg falls back to the ResetCfg
 * defaults and saves them at once. A second PlayerPrefs entry keeps a newline-separated log of
 * per-level statistics lines: SaveStatInfo(bool) appends to it, ReadStatInfo splits it, and the
 * list overload rewrites it whole.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

public class Config : MonoBehaviour {
  [Serializable]
  public class ConfigData {
    public int Difficulty;
    public bool MusicOn;
    public bool SoundOn;
    public int Reserved1;
    public int Reserved2;
    public int PaidMode;
    /// <summary>
    /// Indexed [set, level]; ResetCfg fills it with -1 and DebugEnableAll with 0, and every loop in
    /// this class uses the same 10 by 20 bounds as literals.
    /// </summary>
    public int[,] Results = new int[10, 20];
  }
  /// <summary>
  /// Single shared instance used by all static methods here; ReadCfg overwrites its fields in place
  /// rather than replacing the object.
  /// </summary>
  public static ConfigData Cfg = new ConfigData();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  static public void SaveCfg() {
    using (MemoryStream memStream = new MemoryStream()) {
      using (BinaryWriter binWriter = new BinaryWriter(memStream)) {
        // The order and types written here must match ReadCfg exactly, since the stream carries no
        // field names: four-byte ints and one-byte bools, then the results row by row.
        binWriter.Write(Cfg.Difficulty);
        binWriter.Write(Cfg.MusicOn);
        binWriter.Write(Cfg.SoundOn);
        binWriter.Write(Cfg.Reserved1);
        binWriter.Write(Cfg.Reserved2);
        binWriter.Write(Cfg.PaidMode);
        for (int i = 0; i < 10; ++i) {
          for (var j = 0; j < 20; ++j) {
            binWriter.Write(Cfg.Results[i, j]);
          }
        }
        PlayerPrefs.SetString("Cfg", Convert.ToBase64String(memStream.GetBuffer()));
      }
    }
  }

  /// <summary>
  /// Only wraps a level past 19: set 2, level 20 becomes set 3, level 0, and set 4, level 20
  /// becomes set 0, level 0; levels 0 to 19 are left unchanged.
  /// </summary>
  static public void NextLevel(ref int set, ref int level) {
    if (level > 19) {
      set++;
      level = 0;
      if (set > 4) {
        set = 0;
      }
    }
  }

  static public void ReadCfg() {
    string buff = PlayerPrefs.GetString("Cfg");
    if (!String.IsNullOrEmpty(buff)) {
      try {
        using (MemoryStream memStream = new MemoryStream(Convert.FromBase64String(buff))) {
          using (BinaryReader binReader = new BinaryReader(memStream)) {
            Cfg.Difficulty = binReader.ReadInt32();
            Cfg.MusicOn = binReader.ReadBoolean();
            Cfg.SoundOn = binReader.ReadBoolean();
            Cfg.Reserved1 = binReader.ReadInt32();
            Cfg.Reserved2 = binReader.ReadInt32();
            Cfg.PaidMode = binReader.ReadInt32();
            for (int i = 0; i < 10; ++i) {
              for (var j = 0; j < 20; ++j) {
                Cfg.Results[i, j] = binReader.ReadInt32();
              }
            }            
          }
        }
      }
      catch (Exception) {
        // Any decode or read failure, such as invalid Base64 or a stream that ends early, discards
        // the stored data and writes defaults back.
        ResetCfg();
        SaveCfg();
      }
    }
    else {
      ResetCfg();
      SaveCfg();
    }
  }

  public static void ResetCfg() {
    Cfg.Difficulty = 1;
    Cfg.MusicOn = true;
    Cfg.SoundOn = true;
    Cfg.PaidMode = 0;
    // Runs from 1 to 10 and 1 to 20 and subtracts one, so it covers the same cells as the
    // zero-based loops in SaveCfg.
    for (int i = 1; i <= 10; ++i) {
      for (var j = 1; j <= 20; j++) {
        Cfg.Results[i - 1, j - 1] = -1;  
      }      
    }
  }

  public static void DebugEnableAll() {
    Cfg.Difficulty = 1;
    Cfg.MusicOn = true;
    Cfg.SoundOn = true;
    // Unlike ResetCfg, this sets PaidMode to 1 and all results to 0, and saves immediately.
    Cfg.PaidMode = 1;
    for (int i = 1; i <= 10; ++i) {
      for (var j = 1; j <= 20; j++) {
        Cfg.Results[i - 1, j - 1] = 0;
      }
    }
    SaveCfg();
  }

  public static void SaveStatInfo(bool success) {
    string buff = PlayerPrefs.GetString("StatInfoList");
    StringBuilder sb = new StringBuilder(buff);
    // One record of 13 semicolon-separated fields; success is written as True or False, and the
    // time since level load uses the format #.#.
    string dataToSave = string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12}", Game.LevelSet, Game.LevelNo, success,
      SystemInfo.deviceUniqueIdentifier, Game.Coin, Game.SoulsToBorn, Game.SoulsSaved, Time.timeSinceLevelLoad.ToString("#.#"),
      Game.LevelEnd_Water, Game.LevelEnd_Wood, Game.LevelEnd_Coal, System.DateTime.Now.Ticks, Game.VERSION);
    // AppendLine uses the environment newline, which is why ReadStatInfo splits on both CRLF and
    // LF.
    sb.AppendLine(dataToSave);
    PlayerPrefs.SetString("StatInfoList", sb.ToString());    
  }

  public static List<string> ReadStatInfo() {
    string buff = PlayerPrefs.GetString("StatInfoList");
    if (!String.IsNullOrEmpty(buff)) {
      // Empty entries are removed, so blank lines in the stored text never reach callers.
      return new List<string>(buff.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
    }
    else {
      return new List<string>();
    }
  }

  /// <summary>
  /// Replaces the whole log with the given lines; GameAnalytics calls this to keep only the records
  /// that were not sent.
  /// </summary>
  public static void SaveStatInfo(List<string> list) {
    StringBuilder sb = new StringBuilder();
    for (int i = 0; i < list.Count; i++) {
      sb.AppendLine(list[i]);
    }
    PlayerPrefs.SetString("StatInfoList", sb.ToString());
  }
}
