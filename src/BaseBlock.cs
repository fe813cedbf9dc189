using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of every tile. type and effect are set in the scene. The touch handlers live here; the
/// subclasses declare their own Awake, so nothing here may rely on one.
/// </summary>
public class BaseBlock : MonoBehaviour
{
    public string type;
    public string effect;
    public bool DisConnectable;
    public bool isConnected;
    public int animOrder;

    /// <summary>
    /// 缩放动画
    /// </summary>
    public virtual void DoPlayScale(Vector3 start, Vector3 finish)
    {
        Transform child = transform.Find("sprite");
        DOTween.To(() => start, x => start = x, finish, 0.15f).OnUpdate(() => { child.localScale = start; });
    }
    /// <summary>
    /// 换图并缩放
    /// </summary>
    public void DoPlaySpriteScale(Vector3 start, Vector3 finish, string name)
    {
        Transform child = transform.Find("sprite");
        child.GetComponent<UISprite>().spriteName = name;
        DOTween.To(() => start, x => start = x, finish, 0.15f).OnUpdate(() => { child.localScale = start; });
    }
    //按下与抬起
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (!ConnectCheck.isMouseUp)
            {
                ConnectCheck.Inst.AddBlock(transform);
            }
        }
        else if (!ConnectCheck.isMouseUp)
        {
            // The lift unwinds the whole path; ResetInfo clears isMouseUp when it is done.
            ConnectCheck.isMouseUp = true;
            ConnectCheck.Inst.ResetInfo();
        }
    }
    //拖到该点上
    void OnDragOver(GameObject go)
    {
        if (!ConnectCheck.isMouseUp)
        {
            ConnectCheck.Inst.AddBlock(transform);
        }
    }
}
