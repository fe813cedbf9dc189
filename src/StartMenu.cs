/*
 * Plays a startup splash, then hands over to the level scene. Awake keeps the object alive across
 * scene loads and starts a coroutine that fades the picture in and out. The fade-out's completion
 * calls LoadScene, which reads saved progress, loads the level and fades the background. The
 * object then destroys itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class StartMenu : MonoBehaviour
{
    public UISprite background;//载入背景色
    public UISprite picture;//载入画面
    Tween tween;
    private float beginWait=1.0f;
    private float fadeInGradual=1.0f;
    private float duration=3.0f;
    private float fadeOutBG=1.5f;
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        StartCoroutine(DoPlayFadeIn(0,1.0f,fadeInGradual));
    }
    /// <summary>
    /// fadeIn and fadeOut are captured by the tween lambdas and serve as the animated alpha values.
    /// </summary>
    IEnumerator DoPlayFadeIn(float fadeIn,float fadeOut,float time)
    {
        yield return new WaitForSeconds(beginWait);
        tween = DOTween.To(() => fadeIn, x => fadeIn = x, 1, time).SetEase(Ease.InOutQuad).OnUpdate(delegate() { picture.color = new Color(1f, 1f, 1f, fadeIn); });
        // The wait starts when the fade-in begins, so with a 1s fade and a 3s duration the picture
        // stays fully opaque for 2s.
        yield return new WaitForSeconds(duration);
        tween = DOTween.To(() => fadeOut, x => fadeOut = x, 0, time).SetEase(Ease.InOutQuad).OnUpdate(delegate() { picture.color = new Color(1f, 1f, 1f, fadeOut); });
        tween.OnComplete(LoadScene);//动画播放完毕后载入场景
        
    }
    public void LoadScene()
    {
        GetFile();
        Data.PlayBGMusic = true;//该场景播放BGM
        Global.Inst.LoadLevelScene();
        SoundManager.Inst.startBg = true;
        StartCoroutine(BackGroundFadeOut(1.0f,fadeOutBG));
    }
    IEnumerator BackGroundFadeOut(float start,float time)
    {
        MainUI.Inst.setUp.GetComponent<Collider>().enabled = true;//打开菜单功能
        tween = DOTween.To(()=>start,x=>start=x,0,time).SetEase(Ease.InOutQuad).OnUpdate(delegate(){background.color = new Color(0f,0f,0f,start);});
        yield return new WaitForSeconds(1.2f);
        ConnectCheck.Inst.PlayStartAnim();
        Destroy(this.gameObject,2);
    }
    /// <summary>
    /// 读取关卡记录
    /// </summary>
    public void GetFile()
    {
        // GetInt returns 0 for a missing key, so a fresh install starts with highest level 1.
        Data.hightLevel = PlayerPrefs.GetInt("higtLevel");
        if (Data.hightLevel == 0)
        {
            Data.hightLevel = 1;//读取连续通关的最大关卡数
        }
        Data.Levelvalue = PlayerPrefs.GetInt("save");
        if (Data.Levelvalue == 0 || Data.Levelvalue == -1)
        {
            Data.currentID = 1;//读取上次保存的关卡数
        }
        else
        {
            Data.currentID = Data.Levelvalue;
        }
    }
}
