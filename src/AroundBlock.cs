/*
 * Hides a surrounding tile once every neighbour it found by raycasting is connected into the path,
 * and shows it again when the path backs off so that none of them is connected. Each tile finds
 * its neighbours with AroundRayCast and registers itself in the shared Data.aroundNum list.
 * AroundCheck and BackClear then walk that list, acting only on tiles within 100 local units of
 * the path end, which is the last entry of Data.blockGroup. Hiding and showing both go through
 * DoPlayScale, which tweens the scale of the tile's "sprite" child.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AroundBlock : BaseBlock
{
    /// <summary>
    /// Each Awake overwrites this, so it refers to the last AroundBlock to wake.
    /// </summary>
    public static AroundBlock Inst;
    private Transform child;
    public List<Transform> aroundBlock = new List<Transform>();
    void Awake()
    {
        Inst = this;
        child = transform.Find("sprite");
        // Awake clears the shared registry and Start refills it, so the list holds each tile once
        // when all Awake calls run before any Start, as for objects present at scene load.
        Data.aroundNum.Clear();
    }
    void Start()
    {
        Data.aroundNum.Add(transform);
    }

    /// <summary>
    /// 射线
    /// </summary>
    public void AroundRayCast()
    {
        // Casts eight rays in the XY plane, along the four sides and four diagonals, each up to 80
        // units, and appends the first collider hit per direction. The list is not cleared first,
        // so a second call adds the same neighbours again.
        if (Physics.Raycast(transform.position, new Vector2(-1f,1f), out RaycastHit hit, 80f))
            aroundBlock.Add(hit.collider.transform);
        if (Physics.Raycast(transform.position, new Vector2(0f, 1f), out RaycastHit hit1, 80f))
            aroundBlock.Add(hit1.collider.transform);
        if (Physics.Raycast(transform.position, new Vector2(1f, 1f), out RaycastHit hit2, 80f))
            aroundBlock.Add(hit2.collider.transform);
        if (Physics.Raycast(transform.position, new Vector2(-1f, 0f), out RaycastHit hit3, 80f))
            aroundBlock.Add(hit3.collider.transform);
        if (Physics.Raycast(transform.position, new Vector2(1f, 0f), out RaycastHit hit4, 80f))
            aroundBlock.Add(hit4.collider.transform);
        if (Physics.Raycast(transform.position, new Vector2(-1f, -1f), out RaycastHit hit5, 80f))
            aroundBlock.Add(hit5.collider.transform);
        if (Physics.Raycast(transform.position, new Vector2(0f, -1f), out RaycastHit hit6, 80f))
            aroundBlock.Add(hit6.collider.transform);
        if (Physics.Raycast(transform.position, new Vector2(1f, -1f), out RaycastHit hit7, 80f))
            aroundBlock.Add(hit7.collider.transform);
    }
    /// <summary>
    /// 四围的事件
    /// </summary>
    public void AroundCheck()
    {
        // A tile is hidden only when its count of connected neighbours equals its neighbour count.
        // With 3 neighbours all connected, x reaches 3 and the tile shrinks from one to zero. An
        // empty neighbour list gives 0 == 0, so that tile is hidden on the first check.
        if (Data.blockGroup.Count >= 1)
        {
            for (int i = 0; i < Data.aroundNum.Count; i++)
            {
                int x = 0;
                if (Vector3.Distance(Data.blockGroup[Data.blockGroup.Count - 1].transform.localPosition, Data.aroundNum[i].localPosition) < 100f)
                {
                    for (int h = 0; h < Data.aroundNum[i].GetComponent<AroundBlock>().aroundBlock.Count; h++)
                    {
                        if (Data.aroundNum[i].GetComponent<AroundBlock>().aroundBlock[h].GetComponent<BaseBlock>().isConnected)
                            x++;
                    }
                    if(x == Data.aroundNum[i].GetComponent<AroundBlock>().aroundBlock.Count)
                        Data.aroundNum[i].GetComponent<BaseBlock>().DoPlayScale(Vector3.one, Vector3.zero);
                }
            }
        }
    }
    /// <summary>
    /// 消失动画
    /// </summary>
    public override void DoPlayScale(Vector3 start, Vector3 finish)
    {
        // The setter lambda writes back into the captured start parameter and OnUpdate copies it
        // into the child's scale, so each tween animates its own value over 0.2 seconds with
        // InOutCubic easing.
        DOTween.To(() => start, x => start = x, finish, 0.2f).SetEase(Ease.InOutCubic).OnUpdate(() => { child.localScale = start; });
    }
    /// <summary>
    /// 清除
    /// </summary>
    public void BackClear()
    {
        // Runs while the block being removed is still the path end, so that block is not counted.
        // A tile reappears only when none of its neighbours are still connected, not when the
        // first one is released.
        if (Data.blockGroup.Count >= 1)
        {
            for (int i = 0; i < Data.aroundNum.Count; i++)
            {
                int x = 0;
                if (Vector3.Distance(Data.blockGroup[Data.blockGroup.Count - 1].transform.localPosition, Data.aroundNum[i].localPosition) < 100f)
                {
                    for (int h = 0; h < Data.aroundNum[i].GetComponent<AroundBlock>().aroundBlock.Count; h++)
                    {
                        if (Data.aroundNum[i].GetComponent<AroundBlock>().aroundBlock[h].GetComponent<BaseBlock>().isConnected && Data.aroundNum[i].GetComponent<AroundBlock>().aroundBlock[h] != Data.blockGroup[Data.blockGroup.Count - 1])
                            x++;
                    }
                    if (x == 0)
                        Data.aroundNum[i].GetComponent<BaseBlock>().DoPlayScale(Vector3.zero, Vector3.one);
                }
            }
        }
    }
}
