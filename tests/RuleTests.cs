/*
 * Checks the tile rules directly on tiles built outside any scene. Each test gets a fresh engine
 * holding a ConnectCheck object, places tiles with Tile on a grid 70 units apart, and sets the
 * path with Path, which fills Data.blockGroup. It then calls a rule method of DirectionBlock,
 * ConnectCheck, Tools or KeyBlock and compares the answer with what the game needs. Dispose clears
 * the static path and key list so that the next test starts with them empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules that the tile jobs rest on, on tiles made outside a scene.</summary>
public class RuleTests : IDisposable
{
    /// <summary>
    /// Every direction type is tried in each case of the direction test.
    /// </summary>
    private static readonly string[] types = { "Up", "Down", "Left", "Right", "Up_left", "Up_right", "Down_left", "Down_right", "Left_up", "Left_down", "Right_up", "Right_down" };

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a reset engine; the
    /// tests reach this object as ConnectCheck.Inst.
    /// </summary>
    public RuleTests()
    {
        Engine.Reset();
        new GameObject("ConnectCheck").AddComponent<ConnectCheck>();
    }

    public void Dispose()
    {
        Data.blockGroup.Clear();
        ConnectCheck.AllKey.Clear();
    }

    /// <summary>
    /// The tile is named "col,row" and placed at 70 units per cell, so Tile(1, 0) sits at (70, 0,
    /// 0). Its "sprite" child gets a UISprite, which the lock rules read. The type is set after the
    /// component is added.
    /// </summary>
    private static T Tile<T>(int col, int row, string type = null) where T : BaseBlock, new()
    {
        GameObject tile = new GameObject(col + "," + row);
        tile.transform.localPosition = new Vector3(col * 70, row * 70, 0);
        Levels.Child(tile, "sprite").AddComponent<UISprite>();
        T block = tile.AddComponent<T>();
        block.type = type;
        return block;
    }

    /// <summary>
    /// The path is replaced, not extended; Path() with no tiles empties it.
    /// </summary>
    private static void Path(params BaseBlock[] blocks)
    {
        Data.blockGroup.Clear();
        foreach (BaseBlock block in blocks)
            Data.blockGroup.Add(block.transform);
    }

    [Theory]
    [InlineData(0, 1, "Up Down_left Down_right", "Up Left_up Right_up")]
    [InlineData(0, -1, "Down Up_left Up_right", "Down Left_down Right_down")]
    [InlineData(-1, 0, "Left Right_down Right_up", "Left Down_left Up_left")]
    [InlineData(1, 0, "Right Left_down Left_up", "Right Down_right Up_right")]
    public void DirectionTypesAdmitOnlyTheirEnteringAndLeavingMoves(int dx, int dy, string enter, string exit)
    {
        // The path runs from (-dx, -dy) to last at the origin, and hit lies one more step on, so
        // the move into hit keeps the same direction. With dx = 1, dy = 0 the path is (-1, 0) then
        // (0, 0), and hit sits at (1, 0), entered moving right.
        DirectionBlock last = Tile<DirectionBlock>(0, 0);
        DirectionBlock hit = Tile<DirectionBlock>(dx, dy);
        Path(Tile<BaseBlock>(-dx, -dy), last);

        // Each type is tried once on hit, with last untyped, for entering, and once on last, with
        // hit untyped, for leaving. The answer must be true exactly when the type is in the list
        // for that move; for the upward move, Up, Down_left and Down_right admit entering.
        foreach (string type in types)
        {
            hit.type = type;
            last.type = null;
            Assert.True(Array.IndexOf(enter.Split(' '), type) >= 0 == DirectionBlock.Inst.EnterBlock(hit.transform), "enter " + type);
            hit.type = null;
            last.type = type;
            Assert.True(Array.IndexOf(exit.Split(' '), type) >= 0 == DirectionBlock.Inst.ExitBlock(hit.transform), "exit " + type);
        }
        // With no path there is no move to check, and an Up tile still admits entering.
        Path();
        hit.type = "Up";
        Assert.True(DirectionBlock.Inst.EnterBlock(hit.transform));
    }

    [Fact]
    public void StepsNeedANeighbourOffThePathOfAMatchingColour()
    {
        // A unit square: a at (0,0), b at (1,0), c at (1,1) and d at (0,1), so c lies diagonal to
        // a.
        BaseBlock a = Tile<BaseBlock>(0, 0), b = Tile<BaseBlock>(1, 0), c = Tile<BaseBlock>(1, 1), d = Tile<BaseBlock>(0, 1);
        ConnectCheck check = ConnectCheck.Inst;
        a.gameObject.tag = "BlueStart";
        b.gameObject.tag = "Blue";
        c.gameObject.tag = "Red";
        d.gameObject.tag = "RedInter";
        d.DisConnectable = true;

        // With an empty path, all three checks pass.
        Assert.True(check.DisChect(c.transform) && check.Connectable(d.transform) && check.ColorChect(c.transform));
        Path(a);
        // From a, the side neighbour b passes the distance check and the diagonal c fails it; d
        // fails Connectable because it is marked DisConnectable. The Red c fails the colour check
        // against the blue start, while the RedInter d passes it and switches currentColor to Red.
        Assert.True(check.DisChect(b.transform));
        Assert.False(check.DisChect(c.transform));
        Assert.False(check.Connectable(d.transform));
        Assert.False(check.ColorChect(c.transform));
        Assert.True(check.ColorChect(d.transform));
        Assert.Equal("Red", check.currentColor);
        // Even with b turned into a BlueInter at the end of the path, the plain Red c is still
        // refused.
        b.gameObject.tag = "BlueInter";
        Path(a, b);
        Assert.False(check.ColorChect(c.transform));
        // These asserts show that IsBack is true only for the tile just before the last, and
        // IsConnected is true only for path tiles further back than that.
        Assert.True(check.IsBack(a.transform));
        Assert.False(check.IsConnected(a.transform));
        Path(a, b, c, d);
        Assert.True(check.IsBack(c.transform));
        Assert.False(check.IsBack(b.transform));
        Assert.True(check.IsConnected(a.transform));
        Assert.False(check.IsConnected(c.transform));
    }

    [Fact]
    public void ToolsAnglesNeedTwoTransformsOrOneAndAHit()
    {
        // a at (0,0), with below at (0,-1) and left at (-1,0).
        BaseBlock a = Tile<BaseBlock>(0, 0), below = Tile<BaseBlock>(0, -1), left = Tile<BaseBlock>(-1, 0);
        List<Transform> one = new List<Transform> { a.transform };
        List<Transform> two = new List<Transform> { a.transform, below.transform };

        // One transform gives no direction, so the answer is -1. The move from a to below points
        // down: 90 degrees from right, 180 from up, 0 from down. Toward the hit, the move from a
        // to left is 180 degrees from right and 90 from up.
        Assert.Equal(-1, Tools.GetAngle(one, "right"));
        Assert.Equal(90, Tools.GetAngle(two, "right"));
        Assert.Equal(180, Tools.GetAngle(two, "up"));
        Assert.Equal(0, Tools.GetAngle(two, "down"));
        Assert.Equal(-1, Tools.GetAngleToHit(new List<Transform>(), left.transform, "right"));
        Assert.Equal(180, Tools.GetAngleToHit(one, left.transform, "right"));
        Assert.Equal(90, Tools.GetAngleToHit(one, left.transform, "up"));
    }

    [Fact]
    public void ToolsDotsGiveTheSideOfTheAxis()
    {
        // The move from above to a is (0, -70): its dot product with up is -70 and with right is
        // 0. A single tile gives 0. Toward the hit, only the last tile counts, and a to below is
        // again (0, -70).
        BaseBlock a = Tile<BaseBlock>(0, 0), below = Tile<BaseBlock>(0, -1), above = Tile<BaseBlock>(0, 1);
        List<Transform> two = new List<Transform> { above.transform, a.transform };

        Assert.Equal(0, Tools.GetDot(new List<Transform> { a.transform }, "up"));
        Assert.Equal(-70, Tools.GetDot(two, "up"));
        Assert.Equal(0, Tools.GetDot(two, "right"));
        Assert.Equal(-70, Tools.GetDotToHit(two, below.transform, "up"));
        Assert.Equal(0, Tools.GetDotToHit(two, below.transform, "right"));
    }

    [Fact]
    public void KeysCountOnlyKeyTilesAndRelockOnlyFromAllLinked()
    {
        BaseBlock plain = Tile<BaseBlock>(0, 0);
        KeyBlock k1 = Tile<KeyBlock>(1, 0, "Key"), k2 = Tile<KeyBlock>(2, 0, "Key");
        LockBlock lockBlock = Tile<LockBlock>(3, 0);
        lockBlock.DisConnectable = true;
        UISprite sprite = lockBlock.transform.Find("sprite").GetComponent<UISprite>();

        // With only the plain tile, no key is counted. With k1 the count is 1 and the lock stays
        // shut; with both keys it opens and shows "unlock".
        Path(plain);
        KeyBlock.Inst.KeyCheck();
        Path(plain, k1);
        KeyBlock.Inst.KeyCheck();
        Assert.Equal(1, ConnectCheck.Inst.connectKeyNum);
        Assert.True(lockBlock.DisConnectable);
        Path(plain, k1, k2);
        KeyBlock.Inst.KeyCheck();
        Assert.False(lockBlock.DisConnectable);
        Assert.Equal("unlock", sprite.spriteName);

        // Stepping back from the fully keyed path locks again and restores the "LockBlock" sprite.
        // Stepping back from one key only resets the count and leaves the sprite alone.
        KeyBlock.Inst.BackClear();
        Assert.True(lockBlock.DisConnectable);
        Assert.Equal("LockBlock", sprite.spriteName);
        sprite.spriteName = "kept";
        Path(plain, k1);
        KeyBlock.Inst.BackClear();
        Assert.Equal(0, ConnectCheck.Inst.connectKeyNum);
        Assert.Equal("kept", sprite.spriteName);
    }
}
