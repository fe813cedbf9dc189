/*
 * Reacts when the path end is a "Bigger" block. Among the colliderGroup members, the path end
 * shrinks its "scale" child away, while every other member hides that child and is flagged
 * DisConnectable. BackClear lifts the flags and shows the children again.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BiggerBlock : BaseBlock
{
    public static BiggerBlock Inst;
    private Transform child;
    public List<Transform> colliderGroup = new List<Transform>();
    void Awake()
    {
        Inst = this;
        child = transform.Find("scale");
    }
    /// <summary>
    /// 连线规则
    /// </summary>
    public void ConnectChect() {
        // Acts only when the path is non-empty and its last block has effect "Bigger". The path
        // end is matched by reference against the colliderGroup members.
        if (Data.blockGroup.Count >= 1 && Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().effect == "Bigger")
        {
            for (int i = 0; i < colliderGroup.Count; i++)
            {
                if (colliderGroup[i] == Data.blockGroup[Data.blockGroup.Count - 1])
                {
                    colliderGroup[i].Find("scale").gameObject.SetActive(true);
                    colliderGroup[i].GetComponent<BaseBlock>().DoPlayScale(Vector3.one, Vector3.zero);
                }
                else {
                    colliderGroup[i].Find("scale").gameObject.SetActive(false);
                    colliderGroup[i].GetComponent<BaseBlock>().DisConnectable = true;
                }
            }
        }
    }
    /// <summary>
    /// 连线清除
    /// </summary>
    public void BackClear() {
        // Undoes the DisConnectable flag and shows again the "scale" children hidden in
        // ConnectChect.
        if (Data.blockGroup.Count >= 1 && Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().effect == "Bigger")
        {
            for (int i = 0; i < colliderGroup.Count; i++)
            {
                colliderGroup[i].Find("scale").gameObject.SetActive(true);
                colliderGroup[i].GetComponent<BaseBlock>().DisConnectable = false;
            }
        }

    }
    /// <summary>
    /// 消失动画
    /// </summary>
    public override void DoPlayScale(Vector3 start, Vector3 finish)
    {
        // Uses the same closure tween as the other blocks, lasting 0.15 seconds with no explicit
        // ease, so DOTween's default ease applies.
        DOTween.To(() => start, x => start = x, finish, 0.15f).OnUpdate(() => { child.localScale = start; });
    }

}
