using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// In the start scene and kept across loads. Level N is the scene at build index N.
/// </summary>
public class Global : MonoBehaviour
{
    public static Global Inst;

    void Awake()
    {
        Inst = this;
        DontDestroyOnLoad(gameObject);
    }
    //载入当前关卡
    public void LoadLevelScene()
    {
        SceneManager.LoadScene(Data.currentID);
    }
    /// <summary>
    /// Clears the static level state that outlives a load.
    /// </summary>
    public void ResetLevel()
    {
        Data.blockGroup.Clear();
        Data.lineGroup.Clear();
        Data.aroundNum.Clear();
        ConnectCheck.AllKey.Clear();
        Data.isWin = false;
    }
}
