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

    /// <summary>
    /// The character chosen for the slot being played (the first one if none was chosen).
    /// </summary>
    public int GetCharIdx()
    {
        return PlayerPrefs.GetInt(CharKey(), 0);
    }

    /// <summary>
    /// A character button of the menu's character choice: keeps the choice for the slot a new game starts in.
    /// </summary>
    public void ChooseChar(int idx)
    {
        PlayerPrefs.SetInt(CharKey(), idx);
        PlayerPrefs.Save();
    }

    static string CharKey()
    {
        return "CharIdx" + (CMainMenu.Instance ? CMainMenu.Instance.HistoryNum : 1);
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
