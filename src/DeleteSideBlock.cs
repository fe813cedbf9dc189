/*
 * Removes neighbours of a "DeleteSide" path end from play and restores them when the path steps
 * back. RaySide casts from the path end in each direction whose flag is set and stores hits not
 * already in Data.blockGroup in the path end's own sideObj list. It then flags those tiles
 * DisConnectable and shrinks them, and BackClear reverses both steps and empties the list. Both
 * methods read and write the DeleteSideBlock on the path end, not on the instance they are called
 * through, so the static Inst can serve for any tile.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class DeleteSideBlock : BaseBlock
{
    public static DeleteSideBlock Inst;
    Transform child;
    /// <summary>
    /// Each flag enables one of the eight ray directions in RaySide: left is -X and up is +Y, and
    /// the compound flags combine the two axes, so right_down, for example, casts along (1,-1,0).
    /// </summary>
    public bool left;
    public bool right;
    public bool up;
    public bool down;
    public bool left_up;
    public bool left_down;
    public bool right_up;
    public bool right_down;
    /// <summary>
    /// RaySide fills this list and BackClear empties it. It lives on the path end block, so each
    /// DeleteSide tile keeps the neighbours it removed.
    /// </summary>
    public List<Transform> sideObj = new List<Transform>();
    void Awake()
    {
        Inst = this;
        child = transform.Find("sprite");
    }
    /// <summary>
    /// 射线
    /// </summary>
    public void RaySide() {
        // Requires a non-empty Data.blockGroup, since the last index is read before any count
        // check. It also requires a DeleteSideBlock on the path end whenever that block's effect
        // is "DeleteSide".
        if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().effect == "DeleteSide")
        {
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().right)
            {
                // Each ray reaches 140 units and records only the first collider it hits. For
                // example, with right and up set, a right neighbour outside the path is added,
                // while an up neighbour already in the path is skipped.
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(1, 0, 0), out RaycastHit hit, 140f))
                {
                    if (!Data.blockGroup.Contains(hit.collider.transform))
                        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Add(hit.collider.transform);
                }
            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().left)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(-1, 0, 0), out RaycastHit hit, 140f))
                {
                    if (!Data.blockGroup.Contains(hit.collider.transform))
                        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Add(hit.collider.transform);
                }

            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().up)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(0, 1, 0), out RaycastHit hit, 140f))
                {
                    if (!Data.blockGroup.Contains(hit.collider.transform))
                        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Add(hit.collider.transform);
                }

            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().down)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(0, -1, 0), out RaycastHit hit, 140f))
                {
                    if (!Data.blockGroup.Contains(hit.collider.transform))
                        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Add(hit.collider.transform);
                }

            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().left_up)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(-1, 1, 0), out RaycastHit hit, 140f))
                {
                    if (!Data.blockGroup.Contains(hit.collider.transform))
                        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Add(hit.collider.transform);
                }

            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().left_down)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(-1, -1, 0), out RaycastHit hit, 140f))
                {
                    if (!Data.blockGroup.Contains(hit.collider.transform))
                        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Add(hit.collider.transform);
                }

            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().right_up)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(1f, 1f, 0), out RaycastHit hit, 140f))
                {

                    if (!Data.blockGroup.Contains(hit.collider.transform))
                        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Add(hit.collider.transform);
                }

            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().right_down)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(1f, -1f, 0), out RaycastHit hit, 140f))
                {
                    if (!Data.blockGroup.Contains(hit.collider.transform))
                        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Add(hit.collider.transform);
                }

            }
            // Every collected tile is flagged DisConnectable and shrunk from one to zero. A second
            // RaySide without a BackClear in between appends the same hits again and replays their
            // shrink.
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Count != 0)
            {
                for (int i = 0; i < Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Count; i++)
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj[i].GetComponent<BaseBlock>().DisConnectable = true;
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj[i].GetComponent<BaseBlock>().DoPlayScale(Vector3.one, Vector3.zero);
                }
            }
        }
    }
    /// <summary>
    /// 清除
    /// </summary>
    public void BackClear() {
        // Runs only while the DeleteSide block is still the path end and has removed something.
        // Each stored tile is unflagged and grown back from zero to one before the list is
        // cleared, so a later RaySide starts from an empty list.
        if (Data.blockGroup.Count >= 1 && Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().effect == "DeleteSide" && Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Count != 0)
        {
            for (int i = 0; i < Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Count; i++)
            {
                Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj[i].GetComponent<BaseBlock>().DisConnectable = false;
                Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj[i].GetComponent<BaseBlock>().DoPlayScale(Vector3.zero, Vector3.one);
            }
            Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<DeleteSideBlock>().sideObj.Clear();
        }
    }
    /// <summary>
    /// 消失动画
    /// </summary>
    public override void DoPlayScale(Vector3 start, Vector3 finish)
    {
        // Tweens the "sprite" child's scale over 0.15 seconds with DOTween's default ease, copying
        // the captured start value into it on each tween update.
        DOTween.To(() => start, x => start = x, finish, 0.15f).OnUpdate(() => { child.localScale = start; });
    }
}
