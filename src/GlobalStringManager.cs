using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's messages by id, read from the Global_Strings table (columns: id, text).
/// </summary>
public class GlobalStringManager
{
    private const string STRING_FILE_NAME = "Global_Strings";

    public static Dictionary<string, string> dict = new Dictionary<string, string>();

    public static bool Initialize()
    {
        try {
            string[] lines = (Resources.Load(STRING_FILE_NAME) as TextAsset).text.Trim().Split('\n');
            Dictionary<string, string> table = new Dictionary<string, string>();
            // Row 0 is a header; the text is everything after the first comma.
            for (int i = 1; i < lines.Length; i++) {
                string line = lines[i].Trim();
                int comma = line.IndexOf(',');
                table[line.Substring(0, comma)] = line.Substring(comma + 1);
            }
            dict = table;
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }
}
