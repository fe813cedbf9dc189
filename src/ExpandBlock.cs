/*
 * Lets an expanding block claim the neighbouring blocks hit by raycasts in up to eight directions
 * when it is the newest entry of Data.blockGroup. Claimed blocks are locked out of connection and
 * their sprites scale in. BackClear undoes this for the same newest entry: it unlocks the claimed
 * blocks, scales them out and empties the list, so the two calls run as a pair. Every method works
 * on the last block of Data.blockGroup rather than on this instance, so calling through Inst
 * reaches the right block whichever instance ran Awake last.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ExpandBlock : BaseBlock
{
    public static ExpandBlock Inst;

    /// <summary>
    /// Blocks claimed by ExpandRayCast. The list stays filled until BackClear clears it, so a
    /// second ExpandRayCast without BackClear in between appends the same hits again.
    /// </summary>
    public List<Transform> expandBlock = new List<Transform>();

    /// <summary>
    /// Each flag turns on one ray. The numbers follow a 3x3 grid read row by row from the top left,
    /// with 05 as the block itself: 01 casts toward (-1,1), 02 up, 06 right and 09 toward (1,-1).
    /// </summary>
    public bool expandRay01;
    public bool expandRay02;
    public bool expandRay03;
    public bool expandRay04;
    public bool expandRay06;
    public bool expandRay07;
    public bool expandRay08;
    public bool expandRay09;

    /// <summary>
    /// The "sprite" child found in Awake. DoPlayScale scales this child and leaves the block's own
    /// transform as it is.
    /// </summary>
    private Transform child;

    private void Awake()
    {
        Inst = this;
        this.child = this.transform.Find("sprite");
    }

    /// <summary>
    /// Expects Data.blockGroup to hold at least one block, since it indexes Count - 1 before any
    /// check.
    /// </summary>
    public void ExpandRayCast()
    {
        // Only the last block in the group matters, and only when its effect is "Expand";
        // otherwise nothing happens.
        if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().effect == "Expand")
        {
            RaycastHit hit1;
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandRay01)
            {
                // Each ray starts at the block's position and reaches 140 units. Only the first
                // collider hit is taken, so a nearer block hides any farther one in the same
                // direction.
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(-1, 1, 0),
                    out hit1, 140))
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Add(hit1.collider
                        .transform);
                }
            }

            RaycastHit hit2;
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandRay02)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(0, 1, 0),
                    out hit2, 140))
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Add(hit2.collider
                        .transform);
                }
            }

            RaycastHit hit3;
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandRay03)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(1, 1, 0),
                    out hit3, 140))
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Add(hit3.collider
                        .transform);
                }
            }

            RaycastHit hit4;
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandRay04)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position,
                    new Vector3(-1, 0, 0), out hit4, 140))
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Add(hit4.collider
                        .transform);
                }
            }

            RaycastHit hit5;
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandRay06)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(1, 0, 0),
                    out hit5, 140))
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Add(hit5.collider
                        .transform);
                }
            }

            RaycastHit hit6;
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandRay07)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(-1, -1, 0),
                    out hit6, 140))
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Add(hit6.collider
                        .transform);
                }
            }

            RaycastHit hit7;
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandRay08)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(0, -1, 0),
                    out hit7, 140))
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Add(hit7.collider
                        .transform);
                }
            }

            RaycastHit hit8;
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandRay09)
            {
                if (Physics.Raycast(Data.blockGroup[Data.blockGroup.Count - 1].transform.position, new Vector3(1, -1, 0),
                    out hit8, 140))
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Add(hit8.collider
                        .transform);
                }
            }

            // Every block in the list, including any left from an earlier call, is marked not
            // connectable and grown from zero to full size.
            if (Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Count != 0)
            {
                for (int i = 0;
                    i < Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Count;
                    i++)
                {
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock[i]
                        .GetComponent<BaseBlock>().DisConnectable = false;
                    Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock[i].GetComponent<BaseBlock>()
                        .DoPlayScale(Vector3.zero, Vector3.one);
                }
            }
        }
    }

    public void BackClear()
    {
        // Unlike ExpandRayCast, this guards against an empty group and an empty list, so it can
        // run on any step back.
        if (Data.blockGroup.Count >= 1 &&
            Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().effect == "Expand" &&
            Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Count != 0)
        {
            for (int i = 0;
                i < Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Count;
                i++)
            {
                // Reverses the claim: each block becomes connectable again and shrinks from full
                // size to zero.
                Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock[i]
                    .GetComponent<BaseBlock>().DisConnectable = true;
                Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock[i].GetComponent<BaseBlock>()
                    .DoPlayScale(Vector3.one, Vector3.zero);
            }
            
            // Clearing after the loop lets the next ExpandRayCast start with an empty list.
            Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<ExpandBlock>().expandBlock.Clear();
        }
    }

    /// <summary>
    /// Tweens a local copy of start toward finish over 0.15 seconds and writes each value into the
    /// sprite's localScale. Overlapping calls each run their own tween on the same sprite.
    /// </summary>
    public override void DoPlayScale(Vector3 start, Vector3 finish)
    {
        DOTween.To(() => start, x => start = x, finish, 0.15f).OnUpdate(() =>
        {
            child.localScale = start;
        });
    }
}
