// The start: plays the Unity player's part (scenes, frames, touches) for the game's scripts, from
// a fresh install through level 1 into level 2, and prints what happens as it goes.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
    private static int heard;

    public static void Main()
    {
        Engine.PrefsFile = Path.Combine(Path.GetTempPath(), "puzzle-example-prefs.txt");
        File.Delete(Engine.PrefsFile);
        Console.WriteLine("fresh install: no saved progress in " + Engine.PrefsFile);
        Levels.Register();
        Engine.Start(0);
        int saved = PlayerPrefs.GetInt("save"), highest = PlayerPrefs.GetInt("higtLevel");
        while (ConnectCheck.Inst == null)
            Engine.Frame();
        Show("splash read save=" + saved + " and higtLevel=" + highest + ", loaded level " + Data.currentID + ", menu collider on: " + MainUI.Inst.setUp.GetComponent<Collider>().enabled);
        while (ConnectCheck.isMouseUp)
            Engine.Frame();
        Show("intro over, input open");

        Touch.Press("A");
        Touch.Drag("C");
        Show("press A, drag onto C (not next to A): refused");
        Touch.Drag("B", "C");
        Show("drag onto B, then C");
        Touch.Drag("B");
        Show("drag back onto B: C is stepped back");
        Touch.Lift();
        Engine.Run(0.2f);
        Show("lift: the path unwinds, input open again: " + !ConnectCheck.isMouseUp);

        Touch.Press("A");
        Touch.Drag("B", "C", "D");
        Show("press A, drag B, C, D: level won: " + Data.isWin);
        Engine.Run(1f);
        Show("lines turned white, overlay up: " + (CutScenes.Inst != null) + ", menu collider on: " + MainUI.Inst.setUp.GetComponent<Collider>().enabled);
        Touch.Lift();
        Show("lift after the win: nothing unwinds");
        Touch.Click(CutScenes.Inst.background.gameObject);
        Engine.Run(1.1f);
        Show("click on the overlay: saved " + File.ReadAllText(Engine.PrefsFile).Replace(Environment.NewLine, " ") + ", loaded level " + Data.currentID);
        while (ConnectCheck.isMouseUp)
            Engine.Frame();
        Show("intro over, input open");

        Touch.Press("A");
        Touch.Drag("B", "J");
        Show("press A, drag B and the red junction J: colour now " + ConnectCheck.Inst.currentColor);
        Touch.Drag("R");
        Show("drag onto red R: level 2 won: " + Data.isWin);
    }

    private static void Show(string what)
    {
        List<string> path = new List<string>(), lines = new List<string>();
        foreach (Transform block in Data.blockGroup)
            path.Add(block.gameObject.name);
        foreach (GameObject line in Data.lineGroup)
            if (line != null)
                lines.Add(Name(line.transform.Find("line").GetComponent<UISprite>().color));
        List<string> sounds = Engine.Sounds.GetRange(heard, Engine.Sounds.Count - heard);
        heard = Engine.Sounds.Count;
        Console.WriteLine("{0,6:F2}s {1}", Engine.time, what);
        Console.WriteLine("        path [{0}]  lines [{1}]  sounds [{2}]", string.Join(" ", path), string.Join(" ", lines), string.Join(" ", sounds));
    }

    private static string Name(Color c)
    {
        if (c.Equals(Levels.Blue)) return "blue";
        if (c.Equals(Levels.Red)) return "red";
        return c.Equals(new Color(1, 1, 1, 1)) ? "white" : c.ToString();
    }
}
