// Small working replacement for NGUI's widgets and its event listener: UIWidget, UISprite and
// UIEventListener, with the members that the game's scripts call. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = new Color(1, 1, 1, 1);
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    /// <summary>The listener on go, added if there is none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
