using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sits beside the UISprite on the line prefab's "line" child: turns the line towards the tile just
/// added and stretches it to Data.connectLength.
/// </summary>
public class LineManager : MonoBehaviour
{
    private UISprite sprite;
    private int width;
    private Vector3 angle;
    private Tween tween;

    void Awake()
    {
        sprite = GetComponent<UISprite>();
        width = sprite.width;
        angle = transform.localEulerAngles;
    }
    public void KillTween()
    {
        if (tween != null)
        {
            tween.Kill();
        }
    }
    /// <summary>
    /// 恢复预制体的长度与方向
    /// </summary>
    public void ResetValue()
    {
        sprite.width = width;
        transform.localEulerAngles = angle;
    }
    public void RightDiection()
    {
        DoPlayLine(0);
    }
    public void LeftDiection()
    {
        DoPlayLine(180);
    }
    public void UpDiection()
    {
        DoPlayLine(90);
    }
    public void DownDiection()
    {
        DoPlayLine(-90);
    }
    private void DoPlayLine(float z)
    {
        transform.localEulerAngles = new Vector3(0, 0, z);
        tween = DOTween.To(() => sprite.width, x => sprite.width = x, Data.connectLength, 0.1f);
    }
}
