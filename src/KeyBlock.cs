/*
 * Counts connected keys and unlocks the lock once every registered key is in the chain. It relocks
 * the lock when stepping back leaves the chain one key short.
 */
using DG.Tweening;
using UnityEngine;

public class KeyBlock : BaseBlock
{
    public static KeyBlock Inst;

    private Transform child;
    private void Awake()
    {
        Inst = this;
        this.child = this.transform.Find("sprite");
        // Each key registers itself on Awake, so AllKey.Count is the number of KeyBlocks that have
        // run Awake.
        ConnectCheck.AllKey.Add(this.transform);
    }

    public void KeyCheck()
    {
        if (Data.blockGroup.Count >= 1 &&
            Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().type == "Key")
        {
            // Only the newest block in the group counts, and only if its type is "Key".
            ConnectCheck.Inst.connectKeyNum++;
            if (ConnectCheck.AllKey.Count == ConnectCheck.Inst.connectKeyNum)
            {
                LockBlock.Inst.DoPlaySpriteScale(Vector3.zero, Vector3.one, "unlock");
                ConnectCheck.Lock.GetComponent<BaseBlock>().DisConnectable = false;
            }
        }
    }

    public void BackClear()
    {
        if (Data.blockGroup.Count >= 1 &&
            Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().type == "Key")
        {
            ConnectCheck.Inst.connectKeyNum--;
            // This matches only the step from all keys to one short. With 3 keys, going back from
            // 3 to 2 relocks, while going from 2 to 1 does not.
            if (ConnectCheck.AllKey.Count - 1 == ConnectCheck.Inst.connectKeyNum)
            {
                LockBlock.Inst.DoPlaySpriteScale(Vector3.zero, Vector3.one, "LockBlock");
                ConnectCheck.Lock.GetComponent<BaseBlock>().DisConnectable = true;
            }
        }
    }

    /// <summary>
    /// The same 0.15 second tween as the expanding block, scaling the "sprite" child.
    /// </summary>
    public override void DoPlayScale(Vector3 start, Vector3 finish)
    {
        DOTween.To(() => start, x => start = x, finish, 0.15f).OnUpdate(() =>
        {
            child.localScale = start;
        });
    }
}
