// The Unity player's scenes and prefabs, built in code: the start scene, the line and CutScenes
// prefabs, and two small levels in place of the game's level scenes, which are Unity assets and
// not in this repository. Tests build their own small levels with Level and Tile.
using UnityEngine;

public static class Levels
{
    public static readonly Color Blue = new Color(0, 0.5f, 1, 1);
    public static readonly Color Red = new Color(1, 0.2f, 0.2f, 1);
    public static readonly Color Yellow = new Color(1, 0.9f, 0, 1);
    private static ConnectCheck check;
    private static LevelManager manager;

    /// <summary>The start scene at build index 0, the prefabs, and levels 1 and 2 at their IDs.</summary>
    public static void Register()
    {
        Engine.AddScene(0, StartScene);
        Engine.AddPrefab("Prefabs/Line", LinePrefab);
        Engine.AddPrefab("Prefabs/CutScenes", CutScenesPrefab);
        Engine.AddScene(1, Level1);
        Engine.AddScene(2, Level2);
    }

    public static void StartScene()
    {
        new GameObject("Global").AddComponent<Global>();
        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager sounds = sound.AddComponent<SoundManager>();
        sounds.addClip = new AudioClip { name = "AddBlock" };
        sounds.removeClip = new AudioClip { name = "RemoveBlock" };
        sounds.putUpClip = new AudioClip { name = "PutUp" };
        sounds.winClip = new AudioClip { name = "Win" };
        sounds.flopClip = new AudioClip { name = "Flop" };
        sounds.bgClip = new AudioClip { name = "BgMusic" };
        GameObject ui = new GameObject("MainUI");
        GameObject setUp = Child(ui, "setUp");
        setUp.transform.localPosition = new Vector3(-300, 500, 0);
        setUp.AddComponent<BoxCollider>().enabled = false;
        ui.AddComponent<MainUI>().setUp = setUp;
        GameObject splash = new GameObject("StartMenu");
        StartMenu menu = splash.AddComponent<StartMenu>();
        menu.background = Child(splash, "background").AddComponent<UISprite>();
        menu.background.color = new Color(0, 0, 0, 1);
        menu.picture = Child(splash, "picture").AddComponent<UISprite>();
        menu.picture.color = new Color(1, 1, 1, 0);
    }

    private static GameObject LinePrefab()
    {
        GameObject line = new GameObject("Line");
        UISprite sprite = Child(line, "line").AddComponent<UISprite>();
        sprite.width = 12;
        sprite.height = 12;
        sprite.gameObject.AddComponent<LineManager>();
        return line;
    }

    private static GameObject CutScenesPrefab()
    {
        GameObject cut = new GameObject("CutScenes");
        GameObject background = Child(cut, "background");
        background.AddComponent<BoxCollider>().enabled = false;
        UISprite sprite = background.AddComponent<UISprite>();
        sprite.color = new Color(0, 0, 0, 0);
        cut.AddComponent<CutScenes>().background = sprite;
        return cut;
    }

    /// <summary>Begins a level scene: its ConnectCheck with the line prefab, and its LevelManager.</summary>
    public static void Level()
    {
        check = new GameObject("ConnectCheck").AddComponent<ConnectCheck>();
        check.line = (GameObject)Resources.Load("Prefabs/Line");
        manager = new GameObject("LevelManager").AddComponent<LevelManager>();
    }

    /// <summary>A tile at grid cell (col, row), 70 units apart, in the intro's list and the level's count.</summary>
    public static T Tile<T>(string name, string tag, int col, int row) where T : BaseBlock, new()
    {
        GameObject tile = new GameObject(name);
        tile.tag = tag;
        tile.transform.localPosition = new Vector3(col * Data.blockDir, row * Data.blockDir, 0);
        tile.transform.localScale = Vector3.zero;
        tile.AddComponent<BoxCollider>().size = new Vector3(70, 70, 0);
        UISprite sprite = Child(tile, "sprite").AddComponent<UISprite>();
        sprite.spriteName = "block";
        sprite.color = tag.StartsWith("Red") ? Red : tag.StartsWith("Yellow") ? Yellow : Blue;
        T block = tile.AddComponent<T>();
        block.animOrder = check.blocks.Count;
        check.blocks.Add(tile.transform);
        manager.blockNum = check.blocks.Count;
        return block;
    }

    /// <summary>Level 1: a blue square, A B on the bottom row and D C above; a StartRing marks A.</summary>
    public static void Level1()
    {
        Level();
        BaseBlock start = Tile<BaseBlock>("A", "BlueStart", 0, 0);
        Tile<BaseBlock>("B", "Blue", 1, 0);
        Tile<BaseBlock>("C", "Blue", 1, 1);
        Tile<BaseBlock>("D", "Blue", 0, 1);
        GameObject ring = Child(start.gameObject, "ring");
        ring.AddComponent<UISprite>().width = 57;
        ring.AddComponent<StartRing>();
    }

    /// <summary>Level 2: blue start A, blue B, the red junction J, and red R above J.</summary>
    public static void Level2()
    {
        Level();
        Tile<BaseBlock>("A", "BlueStart", 0, 0);
        Tile<BaseBlock>("B", "Blue", 1, 0);
        Tile<BaseBlock>("J", "RedInter", 2, 0);
        Tile<BaseBlock>("R", "Red", 2, 1);
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}

/// <summary>
/// Delivers touches as NGUI's UICamera does, one event a frame: OnPress(true) to the pressed tile,
/// OnDragOver to each tile the finger moves onto, OnPress(false) to the pressed tile on the lift,
/// OnClick to a clicked object; each only where the object's collider is enabled.
/// </summary>
public static class Touch
{
    private static GameObject pressed;

    public static void Press(string tile)
    {
        pressed = Engine.Find(tile);
        Notify(pressed, "OnPress", true);
    }

    public static void Drag(params string[] tiles)
    {
        foreach (string tile in tiles)
            Notify(Engine.Find(tile), "OnDragOver", pressed);
    }

    public static void Lift()
    {
        Notify(pressed, "OnPress", false);
    }

    public static void Click(GameObject go)
    {
        Notify(go, "OnClick", null);
    }

    private static void Notify(GameObject go, string message, object value)
    {
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && collider.enabled)
            Engine.Send(go, message, value);
        Engine.Frame();
    }
}
