using UnityEngine;
using Xunit;

/// <summary>Four slips of the first commit, each on the input that showed it.</summary>
public class SlipTests
{
    [Fact]
    public void OneTileDotsRedAndYellowStartsJunctionUndoAndVerticalLines()
    {
        // Parts of one level: S1 under the Up tile U1; S2 left of B2, S4 left of B4; S3 RI BI in
        // a row with R3 above RI.
        Game.Open(3, () =>
        {
            Levels.Level();
            Levels.Tile<BaseBlock>("S1", "BlueStart", 0, 0);
            DirectionBlock up = Levels.Tile<DirectionBlock>("U1", "Blue", 0, 1);
            up.effect = "Direction";
            up.type = "Up";
            Levels.Tile<BaseBlock>("S2", "RedStart", 3, 0);
            Levels.Tile<BaseBlock>("B2", "Blue", 4, 0);
            Levels.Tile<BaseBlock>("S4", "YellowStart", 3, 2);
            Levels.Tile<BaseBlock>("B4", "Blue", 4, 2);
            Levels.Tile<BaseBlock>("S3", "BlueStart", 0, 4);
            Levels.Tile<BaseBlock>("RI", "RedInter", 1, 4);
            Levels.Tile<BaseBlock>("BI", "BlueInter", 2, 4);
            Levels.Tile<BaseBlock>("R3", "Red", 1, 5);
        });
        Touch.Press("S1");
        Touch.Drag("U1");
        Assert.Equal("S1 U1", Game.Path());
        Touch.Lift();
        Engine.Run(0.1f);

        foreach (string start in new[] { "S2", "S4" })
        {
            Touch.Press(start);
            Touch.Drag(start == "S2" ? "B2" : "B4");
            Assert.Equal(start, Game.Path());
            Touch.Lift();
            Engine.Run(0.1f);
        }

        Touch.Press("S3");
        Touch.Drag("RI", "BI", "RI", "R3");
        Assert.Equal("S3 RI R3", Game.Path());
        Assert.Equal(Levels.Red, Game.LineColor(2));
        Assert.Equal(90f, Data.lineGroup[2].transform.Find("line").localEulerAngles.z);
    }
}
