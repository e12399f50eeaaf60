using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the example's scenes as a player would, with typed commands.</summary>
static class Play
{
    /// <summary>A fresh run: PlayerPrefs cleared, the tutorial done unless asked, the map picked as a later run would.</summary>
    public static Host Start(string scene = "Game", GameSDKState state = GameSDKState.None, int map = 0, bool tutorial = false)
    {
        PlayerPrefs.DeleteAll();
        TJAds.RewardAnswer = TJ.DevKit.EventType.没有广告;
        PlayerPrefs.SetInt("LastMapListIndex", 1 - map);
        if (!tutorial) PlayerPrefs.SetInt("FirstLearnIndex", 3);
        return new Host(scene, state);
    }

    /// <summary>Each climb is a one-second hold, long enough to reach the next block.</summary>
    public static string Climb(this Host host, int times)
    {
        string state = null;
        for (int i = 0; i < times; i++) state = host.Run("hold 1");
        return state;
    }

    public static StringWriter Log()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }
}
