/*
 * Plays the game end to end, one test per game job. Each test calls Game.Boot or Game.Open, which
 * reset the engine and write a fresh save, then drives input with Touch and time with Engine.Frame
 * and Engine.Run. The assertions read the static game state that these runs share: Data.blockGroup
 * and Data.lineGroup, ConnectCheck.isMouseUp, Engine.Sounds and the save file.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, played through the start scene, frames and touches.</summary>
public class GameTests
{
    [Fact]
    public void SplashReadsSavedLevelLoadsItStartsMusicAndMenu()
    {
        // Saves level 2 with a highest level of 5, so the start scene must read both values back
        // into Data; tile J belongs to level 2.
        Game.Boot(2, null, 5);

        Assert.Equal(2, Data.currentID);
        Assert.Equal(5, Data.hightLevel);
        Assert.NotNull(Engine.Find("J"));
        // One more frame passes before the music shows in Engine.Sounds; " (loop)" comes from
        // AudioSource.Play with loop set.
        Engine.Frame();
        Assert.Contains("BgMusic (loop)", Engine.Sounds);
        Assert.True(MainUI.Inst.setUp.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void IntroUnlocksInputOnlyAfterItsLastTween()
    {
        Game.Boot(1);
        float loaded = Engine.time;
        // This touch comes during the intro, and the empty path asserted below shows that it was
        // ignored.
        Touch.Press("A");
        Touch.Lift();
        while (ConnectCheck.isMouseUp)
            Engine.Frame();

        // The intro starts 1.2 s after the load; the last tile, order 3, waits 0.3 s and scales for 0.3 s.
        Assert.True(Engine.time > loaded + 1.79f);
        Assert.Equal(Vector3.one, Engine.Find("D").transform.localScale);
        Assert.False(ConnectCheck.isMouseUp);
        Assert.Equal("", Game.Path());
        Touch.Press("A");
        Assert.Equal("A", Game.Path());
    }

    [Fact]
    public void DrawnPathGetsOneLinePerTileColouredFromStartAndJunction()
    {
        Game.Open(2);
        Touch.Press("A");
        Touch.Drag("B", "J", "R");

        Assert.Equal("A B J R", Game.Path());
        Assert.Equal(new[] { Levels.Blue, Levels.Blue, Levels.Red, Levels.Red }, new[] { Game.LineColor(0), Game.LineColor(1), Game.LineColor(2), Game.LineColor(3) });
        // The wait lets the line tweens finish before the geometry is read.
        Engine.Run(0.2f);
        Transform ab = Data.lineGroup[1].transform.Find("line");
        // The line from A to B hangs two levels below tile A; it spans one tile gap and has no
        // rotation, because B lies level with A.
        Assert.Equal(Engine.Find("A").transform, ab.parent.parent);
        Assert.Equal(Data.connectLength, ab.GetComponent<UIWidget>().width);
        Assert.Equal(Vector3.zero, ab.localEulerAngles);
        Assert.Equal(4, Data.lineGroup.Count);
        Assert.Equal("Red", ConnectCheck.Inst.currentColor);
        // Three AddBlock sounds for B, J and R, then Win: these four tiles complete level 2.
        Assert.Equal(new[] { "AddBlock", "AddBlock", "AddBlock", "Win" }, Engine.Sounds.GetRange(Engine.Sounds.Count - 4, 4));
    }

    [Fact]
    public void StepBackRemovesLastTileAndItsLine()
    {
        Game.Open(1);
        Touch.Press("A");
        Touch.Drag("B", "C");
        // The line is kept before stepping back so its destruction can be checked; == treats a
        // destroyed object as null.
        GameObject line = Data.lineGroup[2];
        Touch.Drag("B");
        Engine.Run(0.2f);

        Assert.Equal("A B", Game.Path());
        Assert.Equal(2, Data.lineGroup.Count);
        Assert.True(line == null);
        Assert.False(Engine.Find("C").GetComponent<BaseBlock>().isConnected);
        Assert.Equal(Vector3.one, Engine.Find("C").transform.Find("sprite").localScale);
        Assert.Equal("RemoveBlock", Engine.Sounds[Engine.Sounds.Count - 1]);
    }

    [Fact]
    public void LiftUnwindsWholePathAndInputOpensAgain()
    {
        Game.Open(1);
        Touch.Press("A");
        Touch.Drag("B", "C");
        Touch.Lift();

        // Lifting closes input at once while the path unwinds; 0.2 s later it is open again, after
        // one PutUp for each of A, B and C.
        Assert.True(ConnectCheck.isMouseUp);
        Engine.Run(0.2f);
        Assert.False(ConnectCheck.isMouseUp);
        Assert.Equal("", Game.Path());
        Assert.Empty(Data.lineGroup);
        Assert.Equal(3, Engine.Sounds.FindAll(s => s == "PutUp").Count);
        Touch.Press("B");
        Touch.Drag("C");
        Assert.Equal("B C", Game.Path());
    }

    [Fact]
    public void WinTurnsLinesWhiteSpawnsOverlayAndTurnsOffMenu()
    {
        Game.Open(1);
        Touch.Press("A");
        Touch.Drag("B", "C", "D");
        // Engine.Run(1f) waits one second, and the lift comes only after that, yet the win still
        // holds.
        Engine.Run(1f);
        Touch.Lift();

        Assert.True(Data.isWin);
        Assert.Equal("A B C D", Game.Path());
        for (int i = 0; i < 4; i++)
            Assert.Equal(new Color(1, 1, 1, 1), Game.LineColor(i));
        Assert.True(CutScenes.Inst != null);
        Assert.False(MainUI.Inst.setUp.GetComponent<Collider>().enabled);
        Assert.Contains("Win", Engine.Sounds);
    }

    [Theory]
    [InlineData(1, 2, 2)]
    [InlineData(80, 1, 80)]
    public void OverlayClickSavesProgressAndLoadsNextLevel(int level, int next, int highest)
    {
        // Level 80 is rebuilt with the level 1 layout, so A B C D wins it too; play then goes on
        // to level 1 and the highest level stays 80. From level 1 the next level is 2, and the
        // highest becomes 2.
        Game.Open(level, level == 80 ? Levels.Level1 : null);
        Touch.Press("A");
        Touch.Drag("B", "C", "D");
        GameObject overlay = CutScenes.Inst.background.gameObject;
        // The first click only disables the overlay's collider; the second click, one second
        // later, starts the load.
        Touch.Click(overlay);
        Assert.False(CutScenes.Inst.background.GetComponent<BoxCollider>().enabled);
        Engine.Run(1f);
        Touch.Click(overlay);
        Engine.Run(1.1f);

        Assert.Equal(next, Data.currentID);
        // The keys appear in the order they were first set: save, then higtLevel.
        Assert.Equal("save=" + next + "\nhigtLevel=" + highest + "\n", File.ReadAllText(Engine.PrefsFile));
        Assert.NotNull(Engine.Find(next == 2 ? "J" : "A"));
        Assert.Empty(Data.blockGroup);
        // After two more seconds the next intro is over, input is open again and the overlay is
        // gone.
        Engine.Run(2f);
        Assert.False(ConnectCheck.isMouseUp);
        Assert.True(CutScenes.Inst == null);
    }

    [Fact]
    public void StartRingGrowsTo110AndIsGoneAfterTwoAndAHalfSeconds()
    {
        Game.Boot(1);
        GameObject ring = Engine.Find("ring");
        // At 2 s the ring has grown to 110 and faded out but still exists; by 2.5 s it is
        // destroyed.
        Engine.Run(2f);

        Assert.Equal(110, ring.GetComponent<UIWidget>().width);
        Assert.Equal(0f, ring.GetComponent<UISprite>().color.a, 3);
        Assert.True(ring != null);
        Engine.Run(0.5f);
        Assert.True(ring == null);
    }
}
