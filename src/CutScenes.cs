/*
 * Win transition, instantiated by ConnectCheck.WinCheck. It darkens a black overlay to 0.6 alpha
 * and enables its collider once that finishes. A click then fades the overlay to full black while
 * the lines dim. When that completes it resets and advances the level, saves progress, fades back
 * out, and destroys itself after two seconds. It survives the scene load so its tweens and
 * coroutine can finish across it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CutScenes : MonoBehaviour {

    public static CutScenes Inst;

    public UISprite background;

    private Tween tween;

    private float start=0.6f;
    private float firstFinish=0.6f;
    private float firstTime=1f;

    private float finish = 1f;
    private float time = 1f;
    private void Awake()
    {
        Inst = this;
        DontDestroyOnLoad(gameObject);
        BlackFadeIn(0,firstFinish,firstTime);
        // The click handler is registered at once but can't fire until OpenCollider enables the
        // collider.
        UIEventListener.Get(background.gameObject).onClick=FadeIn;
    }
    public void BlackFadeIn(float first, float finish, float time)
    {
        tween = DOTween.To(() => first, x => first = x, finish, time).
        OnUpdate(() =>
        {
            background.color=new Color(0,0,0,first);
        });
        tween.OnComplete(OpenCollider);
    }
    public void OpenCollider()
    {
        background.transform.GetComponent<BoxCollider>().enabled = true;
    }
    public void FadeIn(GameObject go)
    {
        // The collider is disabled first so a second click can't restart the fade.
        background.transform.GetComponent<BoxCollider>().enabled = false;
        ConnectCheck.Inst.LineAnim(1);
        tween = DOTween.To(() => start, x => start = x, finish, time).SetEase(Ease.InOutQuad).
        OnUpdate(() =>
        {
            background.color=new Color(0,0,0,start);
        });
        tween.OnComplete(LoadLevel);
    }
    public void LoadLevel()
    {
        Global.Inst.ResetLevel();
        LoadScene();
        // Starts at alpha 1 to continue exactly where FadeIn ended.
        FadeOut(1, 0, 0.5f);
    }
    public void FadeOut(float start,float finish,float time)
    {
        tween = DOTween.To(() => start, x => start = x, finish, time).SetEase(Ease.InOutQuad).
        OnUpdate(() =>
        {
            background.color=new Color(0,0,0,start);
        });
        ConnectCheck.Inst.stopLineAnim = true;
        Destroy(gameObject, 2f);
    }
    public void LoadScene()
    {
        StartCoroutine(BackGroundFadeOut());
        // Advances the level and raises the highest level, capped at 80. Level 81 wraps to 1.
        // Example: finishing 80 makes currentID 81, hightLevel 80, then currentID 1.
        Data.currentID++;
        if (Data.hightLevel < Data.currentID)
        {
            Data.hightLevel = Data.currentID;
            if (Data.hightLevel == 81)
            {
                Data.hightLevel = 80;
            }
        }
        if (Data.currentID == 81)
        {
            Data.currentID = 1;
        }
        PlayerPrefs.SetInt("save", Data.currentID);
        PlayerPrefs.SetInt("higtLevel", Data.hightLevel);
        PlayerPrefs.Save();
        Global.Inst.LoadLevelScene();
    }
    private IEnumerator BackGroundFadeOut()
    {
        yield return new WaitForSeconds(0.5f);
        ConnectCheck.Inst.PlayStartAnim();
    }
}
