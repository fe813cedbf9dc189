using UnityEngine;

/// <summary>
/// In the start scene and kept across loads. setUp is the menu button, with a collider.
/// </summary>
public class MainUI : MonoBehaviour
{
    public static MainUI Inst;
    public GameObject setUp;

    void Awake()
    {
        Inst = this;
        DontDestroyOnLoad(gameObject);
    }
}
