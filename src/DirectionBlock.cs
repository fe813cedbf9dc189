/*
 * Enforces one-way tiles and shows hints around them. Each tile type names a flow: a plain
 * direction such as "Up" passes straight through, while a pair such as "Down_left" is entered from
 * the first side and left toward the second, as the rays chosen in AroundTips show. EnterBlock
 * checks a step against the type of the tile being entered, and ExitBlock checks it against the
 * type of the current path end, both using the angle and dot values returned by Tools. AroundTips
 * marks the exit neighbour as correct and the other two non-entry neighbours as errors, and
 * ClearTipBlock or BackClear restores them to the plain sprite.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class DirectionBlock : BaseBlock
{
    /// <summary>
    /// Each Awake overwrites this. The correctBlock and errorBlock lists are per instance, so hints
    /// are cleared only through the instance that set them.
    /// </summary>
    public static DirectionBlock Inst;
    List<Transform> correctBlock = new List<Transform>();
    List<Transform> errorBlock = new List<Transform>();
    Tween tween;
    private Transform child;
    void Awake()
    {
        Inst = this;
        child = transform.Find("sprite");
    }
    /// <summary>
    /// 进入规则
    /// </summary>
    public bool EnterBlock(Transform hit)
    {
        // An empty path allows any first step, as does any type not listed. The tests are exact
        // float comparisons against 90, 180 and 0, grouped by the side the tile is entered from:
        // Up, Down_left and Down_right all need angle 90 with a positive dot, the same step as a
        // plain Up.
        if (Data.blockGroup.Count >= 1)
        {
            float angle = Tools.GetAngleToHit(Data.blockGroup, hit, "right");
            float dot = Tools.GetDotToHit(Data.blockGroup, hit, "up");
            switch (hit.GetComponent<BaseBlock>().type)
            {
                case "Up":
                    if (angle == 90f && dot > 0)
                        return true;
                    else
                        return false;
                case "Down_left":
                    if (angle == 90f && dot > 0)
                        return true;
                    else
                        return false;
                case "Down_right":
                    if (angle == 90f && dot > 0)
                        return true;
                    else
                        return false;
                case "Down":
                    // Down, Up_left and Up_right share angle 90 with a negative dot; these are the
                    // tiles entered from their top side.
                    if (angle == 90f && dot < 0)
                        return true;
                    else
                        return false;
                case "Up_left":
                    if (angle == 90f && dot < 0)
                        return true;
                    else
                        return false;
                case "Up_right":
                    if (angle == 90f && dot < 0)
                        return true;
                    else
                        return false;
                case "Left":
                    // Left, Right_down and Right_up need 180 and are entered from their right
                    // side, while Right, Left_down and Left_up below need 0.
                    if (angle == 180f)
                        return true;
                    else
                        return false;
                case "Right_down":
                    if (angle == 180f)
                        return true;
                    else
                        return false;
                case "Right_up":
                    if (angle == 180f)
                        return true;
                    else
                        return false;
                case "Right":
                    if (angle == 0f)
                        return true;
                    else
                        return false;
                case "Left_down":
                    if (angle == 0f)
                        return true;
                    else
                        return false;
                case "Left_up":
                    if (angle == 0f)
                        return true;
                    else
                        return false;
                default:
                    return true;
            }
        }
        return true;
    }
    /// <summary>
    /// 退出规则
    /// </summary>
    public bool ExitBlock(Transform hit)
    {
        // Mirrors EnterBlock but switches on the path end's type and groups the cases by exit
        // side, the second part of a pair. Up, Left_up and Right_up need 90 with a positive dot;
        // Down, Left_down and Right_down need 90 with a negative dot; Left, Down_left and Up_left
        // need 180; and Right, Down_right and Up_right need 0. So leaving a Down_left tile needs
        // the same 180 a plain Left tile needs.
        if (Data.blockGroup.Count >= 1)
        {
            float angle = Tools.GetAngleToHit(Data.blockGroup, hit, "right");
            float dot = Tools.GetDotToHit(Data.blockGroup, hit, "up");
            switch (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().type)
            {
                case "Up":
                    if (angle == 90f && dot > 0)
                        return true;
                    else
                        return false;
                case "Left_up":
                    if (angle == 90f && dot > 0)
                        return true;
                    else
                        return false;
                case "Right_up":
                    if (angle == 90f && dot > 0)
                        return true;
                    else
                        return false;
                case "Down":
                    if (angle == 90f && dot < 0)
                        return true;
                    else
                        return false;
                case "Left_down":
                    if (angle == 90f && dot < 0)
                        return true;
                    else
                        return false;
                case "Right_down":
                    if (angle == 90f && dot < 0)
                        return true;
                    else
                        return false;
                case "Left":
                    if (angle == 180f)
                        return true;
                    else
                        return false;
                case "Down_left":
                    if (angle == 180f)
                        return true;
                    else
                        return false;
                case "Up_left":
                    if (angle == 180f)
                        return true;
                    else
                        return false;
                case "Right":
                    if (angle == 0f)
                        return true;
                    else
                        return false;
                case "Down_right":
                    if (angle == 0f)
                        return true;
                    else
                        return false;
                case "Up_right":
                    if (angle == 0f)
                        return true;
                    else
                        return false;
                default:
                    return true;
            }
        }
        return true;
    }
    /// <summary>
    /// 四围提示
    /// </summary>
    public void AroundTips()
    {
        // Reads the path end without a count check, so Data.blockGroup must be non-empty. Each
        // case passes the exit side as correct and the two sides other than the entry side as
        // errors. For example, Right_down exits down, so it rays down as correct and left and up
        // as errors, leaving out the right side it was entered from.
        if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().effect == "Direction")
        {
            switch (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().type)
            {
                case "Up":
                    AroundRay(Vector3.up, Vector3.left, Vector3.right);
                    break;
                case "Down_left":
                    AroundRay(Vector3.left, Vector3.up, Vector3.right);
                    break;
                case "Down_right":
                    AroundRay(Vector3.right, Vector3.left, Vector3.up);
                    break;
                case "Down":
                    AroundRay(Vector3.down, Vector3.left, Vector3.right);
                    break;
                case "Up_left":
                    AroundRay(Vector3.left, Vector3.right, Vector3.down);
                    break;
                case "Up_right":
                    AroundRay(Vector3.right, Vector3.left, Vector3.down);
                    break;
                case "Left":
                    AroundRay(Vector3.left, Vector3.up, Vector3.down);
                    break;
                case "Right_down":
                    AroundRay(Vector3.down, Vector3.left, Vector3.up);
                    break;
                case "Right_up":
                    AroundRay(Vector3.up, Vector3.left, Vector3.down);
                    break;
                case "Right":
                    AroundRay(Vector3.right, Vector3.up, Vector3.down);
                    break;
                case "Left_down":
                    AroundRay(Vector3.down, Vector3.up, Vector3.right);
                    break;
                case "Left_up":
                    AroundRay(Vector3.up, Vector3.right, Vector3.down);
                    break;
            }
        }
    }
    /// <summary>
    /// 射线
    /// </summary>
    public void AroundRay(Vector3 correct, Vector3 error1, Vector3 error2)
    {
        // Rays reach 140 units from the path end. Hits already in the path are skipped, so a
        // neighbour the path came through gets no hint.
        if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, correct, out RaycastHit hit, 140f))
        {
            if (!Data.blockGroup.Contains(hit.collider.transform))
                correctBlock.Add(hit.collider.transform);
        }
        if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, error1, out RaycastHit hit1, 140f))
        {
            if (!Data.blockGroup.Contains(hit1.collider.transform))
                errorBlock.Add(hit1.collider.transform);
        }
        if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, error2, out RaycastHit hit2, 140f))
        {
            if (!Data.blockGroup.Contains(hit2.collider.transform))
                errorBlock.Add(hit2.collider.transform);
        }
        // Only the first correct entry is animated, and both lists keep growing across calls until
        // ClearTipBlock or BackClear empties them.
        if (correctBlock.Count != 0)
            correctBlock[0].GetComponent<BaseBlock>().DoPlaySpriteScale(Vector3.zero, Vector3.one, "correct");
        for (int i = 0; i < errorBlock.Count; i++)
        {
            errorBlock[i].GetComponent<BaseBlock>().DoPlaySpriteScale(Vector3.zero, Vector3.one, "error");
        }

    }
    /// <summary>
    /// 连方向清除
    /// </summary>
    public void ClearTipBlock()
    {
        // Acts when the entry before the path end is a Direction tile, that is, once the path has
        // moved on from it. The correct tile has its sprite name set straight back to "block" with
        // no animation, while the error tiles are animated back.
        if (Data.blockGroup.Count >= 2 && Data.blockGroup[Data.blockGroup.Count - 2].GetComponent<BaseBlock>().effect == "Direction")
        {
            if (correctBlock.Count != 0)
                correctBlock[0].Find("sprite").GetComponent<UISprite>().spriteName = "block";
            for (int i = 0; i < errorBlock.Count; i++)
            {
                errorBlock[i].GetComponent<BaseBlock>().DoPlaySpriteScale(Vector3.zero, Vector3.one, "block");
            }
            correctBlock.Clear();
            errorBlock.Clear();
        }
    }
    /// <summary>
    /// 清除
    /// </summary>
    public void BackClear()
    {
        // Acts while a Direction tile is still the path end. Unlike ClearTipBlock, it also
        // animates the correct tile back to "block", and it empties both lists.
        if (Data.blockGroup.Count >= 1 && Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().effect == "Direction")
        {
            if (correctBlock.Count != 0)
                correctBlock[0].GetComponent<BaseBlock>().DoPlaySpriteScale(Vector3.zero, Vector3.one, "block");
            for (int i = 0; i < errorBlock.Count; i++)
            {
                errorBlock[i].GetComponent<BaseBlock>().DoPlaySpriteScale(Vector3.zero, Vector3.one, "block");
            }
            correctBlock.Clear();
            errorBlock.Clear();
        }
    }
    /// <summary>
    /// 消失动画
    /// </summary>
    public override void DoPlayScale(Vector3 start, Vector3 finish)
    {
        // Uses the same closure tween on the "sprite" child as the other blocks, lasting 0.15
        // seconds with the default ease.
        DOTween.To(() => start, x => start = x, finish, 0.15f).OnUpdate(() => { child.localScale = start; });
    }
}
