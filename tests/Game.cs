using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game as the example does, on a fresh engine and a temporary save.</summary>
public static class Game
{
    /// <summary>Saves progress at level, boots the start scene and runs until that level has loaded.</summary>
    public static void Boot(int level, Action build = null, int highest = 0)
    {
        if (Global.Inst != null)
            Global.Inst.ResetLevel();
        ConnectCheck.isMouseUp = true;
        Engine.Reset();
        Engine.PrefsFile = System.IO.Path.GetTempFileName();
        Levels.Register();
        if (build != null)
            Engine.AddScene(level, build);
        PlayerPrefs.SetInt("save", level);
        PlayerPrefs.SetInt("higtLevel", highest);
        PlayerPrefs.Save();
        Engine.Start(0);
        while (ConnectCheck.Inst == null)
            Engine.Frame();
    }

    /// <summary>Boots and runs on until the intro is over and input is open.</summary>
    public static void Open(int level, Action build = null)
    {
        Boot(level, build);
        while (ConnectCheck.isMouseUp)
            Engine.Frame();
    }

    public static string Path()
    {
        List<string> names = new List<string>();
        foreach (Transform block in Data.blockGroup)
            names.Add(block.gameObject.name);
        return string.Join(" ", names);
    }

    public static Color LineColor(int i)
    {
        return Data.lineGroup[i].transform.Find("line").GetComponent<UISprite>().color;
    }
}
