using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's look: the skins to choose from and the chosen one; also the time shown on a save slot.
/// </summary>
public class WyChangemeshrender : MonoBehaviour
{
    public static WyChangemeshrender instance;

    public Material[] WYchange;

    void Awake()
    {
        instance = this;
    }

    public int GetCharIdx()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// When the slot's player file was last saved.
    /// </summary>
    public static string GetCurHistoryTime(int slot)
    {
        string playerFile = Application.persistentDataPath + "/" + slot + "-quick_Player.zip";
        return File.GetLastWriteTime(playerFile).ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
    }
}
