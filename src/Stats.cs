using System;
using UnityEngine;

/// <summary>
/// The player's level, settings and first start's date, kept in PlayerPrefs so they outlive the
/// session. The level is zero-based.
/// </summary>
public class Stats
{
    public static readonly Stats Instance = new Stats();

    private Stats()
    {
        if (PlayerPrefs.GetString("FirstStart") == "")
            PlayerPrefs.SetString("FirstStart", DateTime.Today.Ticks.ToString());
    }

    public int level
    {
        get { return PlayerPrefs.GetInt("Level"); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    public bool muteSFX
    {
        get { return PlayerPrefs.GetInt("MuteSFX") == 1; }
        set { PlayerPrefs.SetInt("MuteSFX", value ? 1 : 0); }
    }

    public bool muteVibro
    {
        get { return PlayerPrefs.GetInt("MuteVibro") == 1; }
        set { PlayerPrefs.SetInt("MuteVibro", value ? 1 : 0); }
    }

    public int DaysFromStart()
    {
        return (DateTime.Today - new DateTime(long.Parse(PlayerPrefs.GetString("FirstStart")))).Days;
    }
}
