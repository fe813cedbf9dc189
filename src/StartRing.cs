/*
 * Animates a short-lived ring: its widget grows from 57 to 110 over 2s while its alpha rises to
 * 0.6 in 1s and yoyos back to 0 in the next second, and the object is destroyed at 2.5s, after
 * both tweens end.
 */
using UnityEngine;
using DG.Tweening;

public class StartRing : MonoBehaviour
{
    UIWidget widget;//UIWIDGET用于UI角色图片的大小，层级等功能
    UISprite sprite;//UISPRITE用于UI角色的透明度转变功能
    float alpha;//透明度
    int size=57;
    float scaleTime=2f;//UI光圈的尺寸变大时间
    float liftTime=2.5f;//UI光圈的生存时间
    void Awake()
    {
        widget = GetComponent<UIWidget>();
        sprite = GetComponent<UISprite>();
        DoPlayScale();
        Destroy(this.gameObject, liftTime);
    }
    /// <summary>
    /// UI光影画面变化
    /// </summary>
    public void DoPlayScale()
    {
        DOTween.To(() => size, x => size = x, 110, scaleTime).SetEase(Ease.OutQuad).OnUpdate(delegate()
        {
            widget.width = size;
            widget.height = size;
        });
        DOTween.To(() => alpha, x => alpha = x, 0.6f, 1f).SetLoops(2, LoopType.Yoyo).OnUpdate(delegate()
        {
            sprite.color = new Color(1f,1f,1f,alpha);
        }) ;

    }
}
