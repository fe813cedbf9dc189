/*
 * Tests each special tile in a small level of its own, passed to Game.Open as a build action that
 * lays out named tiles on grid cells. The tests drag through tiles with Touch and let effects play
 * out with Engine.Run. Then they check the path, whether a tile is DisConnectable, and the sprite
 * name or child scale of each tile, found by name through the helpers below.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>One test a special tile, each in a small level played with touches.</summary>
public class SpecialTileTests
{
    /// <summary>
    /// Reads the spriteName of the tile's "sprite" child; the direction hints are shown through
    /// this name.
    /// </summary>
    private static string Sprite(string tile)
    {
        return Engine.Find(tile).transform.Find("sprite").GetComponent<UISprite>().spriteName;
    }

    private static Vector3 Scale(string tile, string child = "sprite")
    {
        return Engine.Find(tile).transform.Find(child).localScale;
    }

    /// <summary>
    /// Marks a tile as hidden: it cannot be connected and its sprite is shrunk to zero, the same
    /// state the reveal checks look for.
    /// </summary>
    private static T Hidden<T>(T block) where T : BaseBlock
    {
        block.DisConnectable = true;
        block.transform.Find("sprite").localScale = Vector3.zero;
        return block;
    }

    [Fact]
    public void DirectionTileAdmitsMovesAlongItsTypeAndShowsHints()
    {
        // U above D, W below it; D admits entering and leaving only moving right.
        Game.Open(3, () =>
        {
            Levels.Level();
            Levels.Tile<BaseBlock>("A", "BlueStart", 0, 0);
            Levels.Tile<BaseBlock>("B", "Blue", 1, 0);
            DirectionBlock d = Levels.Tile<DirectionBlock>("D", "Blue", 2, 0);
            d.effect = "Direction";
            d.type = "Right";
            Levels.Tile<BaseBlock>("E", "Blue", 3, 0);
            Levels.Tile<BaseBlock>("U", "Blue", 2, 1);
            Levels.Tile<BaseBlock>("W", "Blue", 2, -1);
        });
        // Dragging down from U into D is refused, because D admits only rightward moves.
        Touch.Press("U");
        Touch.Drag("D");
        Assert.Equal("U", Game.Path());
        Touch.Lift();
        Engine.Run(0.1f);

        // A B D enters D moving right. The hints then mark E, to the right, as "correct" and U and
        // W as "error".
        Touch.Press("A");
        Touch.Drag("B", "D");
        Assert.Equal("A B D", Game.Path());
        Assert.Equal(new[] { "correct", "error", "error" }, new[] { Sprite("E"), Sprite("U"), Sprite("W") });
        // The upward step to U is refused; E, to the right, is taken, and all hints go back to
        // "block".
        Touch.Drag("U");
        Assert.Equal("A B D", Game.Path());
        Touch.Drag("E");
        Assert.Equal("A B D E", Game.Path());
        Assert.Equal(new[] { "block", "block", "block" }, new[] { Sprite("E"), Sprite("U"), Sprite("W") });
        // Stepping back onto D brings back the hint on E; stepping back to B leaves D, and the
        // hints are cleared.
        Touch.Drag("D");
        Assert.Equal("correct", Sprite("E"));
        Touch.Drag("B");
        Assert.Equal("A B", Game.Path());
        Assert.Equal(new[] { "block", "block", "block" }, new[] { Sprite("E"), Sprite("U"), Sprite("W") });
    }

    [Fact]
    public void ExpandTileRevealsTheHiddenTileAndStepBackHidesIt()
    {
        // X reveals H above it; B, left of H, can reach H only while it is revealed.
        Game.Open(3, () =>
        {
            Levels.Level();
            Levels.Tile<BaseBlock>("A", "BlueStart", 0, 0);
            ExpandBlock x = Levels.Tile<ExpandBlock>("X", "Blue", 1, 0);
            x.effect = "Expand";
            x.expandRay02 = true;
            Hidden(Levels.Tile<BaseBlock>("H", "Blue", 1, 1));
            Levels.Tile<BaseBlock>("B", "Blue", 0, 1);
        });
        Touch.Press("A");
        // H is still hidden, so B cannot reach it.
        Touch.Drag("B", "H");
        Assert.Equal("A B", Game.Path());
        // Stepping back to A and entering X reveals H within 0.2 s; after that, X can go on to H.
        Touch.Drag("A", "X");
        Engine.Run(0.2f);
        Assert.False(Engine.Find("H").GetComponent<BaseBlock>().DisConnectable);
        Assert.Equal(Vector3.one, Scale("H"));
        Touch.Drag("H");
        Assert.Equal("A X H", Game.Path());

        // Stepping back off X hides H again, and B is once more refused.
        Touch.Drag("X", "A");
        Engine.Run(0.2f);
        Assert.True(Engine.Find("H").GetComponent<BaseBlock>().DisConnectable);
        Assert.Equal(Vector3.zero, Scale("H"));
        Touch.Drag("B", "H");
        Assert.Equal("A B", Game.Path());
    }

    [Fact]
    public void DeleteSideTileKnocksOutItsNeighbourAndLevels63To70WinWithout()
    {
        // D knocks out K to its right; in level 63 the path A D B wins at 4 tiles less 1.
        Game.Open(63, () =>
        {
            Levels.Level();
            Levels.Tile<BaseBlock>("A", "BlueStart", 0, 0);
            DeleteSideBlock d = Levels.Tile<DeleteSideBlock>("D", "Blue", 1, 0);
            d.effect = "DeleteSide";
            d.right = true;
            Levels.Tile<BaseBlock>("K", "Blue", 2, 0);
            Levels.Tile<BaseBlock>("B", "Blue", 1, 1);
        });
        // Entering D knocks out K, so the drag on to K is refused and K shrinks to zero.
        Touch.Press("A");
        Touch.Drag("D", "K");
        Engine.Run(0.2f);
        Assert.Equal("A D", Game.Path());
        Assert.True(Engine.Find("K").GetComponent<BaseBlock>().DisConnectable);
        Assert.Equal(Vector3.zero, Scale("K"));

        // Stepping back off D brings K back.
        Touch.Drag("A");
        Engine.Run(0.2f);
        Assert.False(Engine.Find("K").GetComponent<BaseBlock>().DisConnectable);
        Assert.Equal(Vector3.one, Scale("K"));
        // Game.Open(63, ...) registers the layout as level 63, where A D B, three of the four
        // tiles, wins.
        Touch.Drag("D", "B");
        Assert.Equal("A D B", Game.Path());
        Assert.True(Data.isWin);
    }

    [Fact]
    public void AroundTileHidesWhenAllItsNeighboursAreOnThePath()
    {
        // R sits above B, with A and C at its lower corners.
        Game.Open(3, () =>
        {
            Levels.Level();
            Levels.Tile<BaseBlock>("A", "BlueStart", 0, 0);
            Levels.Tile<BaseBlock>("B", "Blue", 1, 0);
            Levels.Tile<BaseBlock>("C", "Blue", 2, 0);
            Levels.Tile<AroundBlock>("R", "Blue", 1, 1);
        });
        // R's neighbours are taken in this order: the two lower corners and the tile below.
        List<string> around = new List<string>();
        foreach (Transform t in Engine.Find("R").GetComponent<AroundBlock>().aroundBlock)
            around.Add(t.gameObject.name);
        Assert.Equal(new[] { "A", "B", "C" }, around);

        // With A and B on the path R stays shown; once C joins, all three neighbours are on the
        // path and R shrinks.
        Touch.Press("A");
        Touch.Drag("B");
        Engine.Run(0.3f);
        Assert.Equal(Vector3.one, Scale("R"));
        Touch.Drag("C");
        Engine.Run(0.3f);
        Assert.Equal(Vector3.zero, Scale("R"));
        // A and B are still on the path, so R stays hidden until the lift releases them all.
        Touch.Drag("B");
        Engine.Run(0.3f);
        Assert.Equal(Vector3.zero, Scale("R"));
        Touch.Lift();
        Engine.Run(0.3f);
        Assert.Equal(Vector3.one, Scale("R"));
    }

    [Fact]
    public void BiggerTileBlocksItsOtherCellsOnceEntered()
    {
        // G2 and G1 are the two cells of one Bigger tile, G1 next to A.
        Game.Open(3, () =>
        {
            Levels.Level();
            Levels.Tile<BaseBlock>("A", "BlueStart", 0, 0);
            // All cells share one list. The position is 2 - cells.Count, so G2, made first, lands
            // in column 2 and G1 in column 1, next to A.
            List<Transform> cells = new List<Transform>();
            foreach (string name in new[] { "G2", "G1" })
            {
                BiggerBlock cell = Levels.Tile<BiggerBlock>(name, "Blue", 2 - cells.Count, 0);
                cell.effect = "Bigger";
                cell.colliderGroup = cells;
                Levels.Child(cell.gameObject, "scale");
                cells.Add(cell.transform);
            }
        });
        Touch.Press("A");
        // After A enters G1, G2 becomes unconnectable, so the drag on to G2 is refused.
        Touch.Drag("G1", "G2");
        Engine.Run(0.2f);
        Assert.Equal("A G1", Game.Path());
        Assert.True(Engine.Find("G2").GetComponent<BaseBlock>().DisConnectable);
        // G2's "scale" child is hidden, so the only one found is G1's.
        Assert.Equal(Engine.Find("G1").transform.Find("scale").gameObject, Engine.Find("scale"));
        Assert.Equal(Vector3.zero, Scale("G1", "scale"));

        // Stepping back to A opens both cells again.
        Touch.Drag("A");
        Assert.Equal(Engine.Find("G2").transform.Find("scale").gameObject, Engine.Find("scale"));
        Assert.False(Engine.Find("G2").GetComponent<BaseBlock>().DisConnectable);
        Assert.False(Engine.Find("G1").GetComponent<BaseBlock>().DisConnectable);
    }

    [Fact]
    public void LockOpensOnlyWhenEveryKeyIsOnThePath()
    {
        // Keys K1 above A and K2 right of K1; the lock L right of A, below K2; E right of L.
        Game.Open(3, () =>
        {
            Levels.Level();
            Levels.Tile<BaseBlock>("A", "BlueStart", 0, 0);
            Levels.Tile<KeyBlock>("K1", "Blue", 0, 1).type = "Key";
            Levels.Tile<KeyBlock>("K2", "Blue", 1, 1).type = "Key";
            LockBlock l = Levels.Tile<LockBlock>("L", "Blue", 1, 0);
            l.DisConnectable = true;
            l.transform.Find("sprite").GetComponent<UISprite>().spriteName = "LockBlock";
            Levels.Tile<BaseBlock>("E", "Blue", 2, 0);
        });
        // L starts locked, so A cannot reach it. Taking K1 and then K2 unlocks it, and L, below
        // K2, then joins the path.
        Touch.Press("A");
        Touch.Drag("L");
        Assert.Equal("A", Game.Path());
        Touch.Drag("K1", "K2");
        Assert.Equal("unlock", Sprite("L"));
        Touch.Drag("L");
        Assert.Equal("A K1 K2 L", Game.Path());

        // Stepping back leaves only K1 on the path, so L locks again and shows its lock sprite.
        Touch.Drag("K2", "K1");
        Assert.Equal("A K1", Game.Path());
        Assert.Equal("LockBlock", Sprite("L"));
        Assert.True(Engine.Find("L").GetComponent<BaseBlock>().DisConnectable);
    }
}
