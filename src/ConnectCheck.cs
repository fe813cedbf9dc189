/*
 * Drives the drag-to-connect puzzle. AddBlock takes each block the pointer reaches and either
 * steps back one block or, once the distance, repeat, connectable and colour checks pass, appends
 * it through ConnectIdeal. The chain lives in Data.blockGroup, and Data.lineGroup holds one line
 * object per appended block at the same index. lineColors works as a stack: a colour is pushed at
 * the first block and at each Inter block, and popped when an Inter block is backed out. Appending
 * runs the feature-block singletons, spawns a line and compares the chain length to the level
 * target. ResetInfo unwinds the whole chain, and PlayStartAnim and the line tweens play the level
 * intro and the win effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Single scene instance reached through Inst; every method reads and writes the chain held in the
/// static Data lists.
/// </summary>
public class ConnectCheck : MonoBehaviour {

    public static ConnectCheck Inst;

    public static List<Transform> AllKey = new List<Transform>();

    public static Transform Lock;

    public int connectKeyNum;

    /// <summary>
    /// Prefab cloned once per connected block by InstLine; each clone must have a child named
    /// "line" carrying UISprite, UIWidget and LineManager.
    /// </summary>
    public GameObject line;

    /// <summary>
    /// Colour family of the chain's tail ("Blue", "Red" or "Yellow"). Start blocks, ColorChect on
    /// Inter blocks, and SetCurrentColor after a step back all rewrite it.
    /// </summary>
    public string currentColor;

    /// <summary>
    /// Countdown of intro tweens still running. It is loaded from LevelManager.LevelNum for the
    /// current level, or 0 if the level has no entry, and PlayOnComplete decrements it.
    /// </summary>
    private int blockNum;

    /// <summary>
    /// Stack of line colours, parallel to chain segments rather than blocks. Lines that don't start
    /// a new colour reuse the top entry.
    /// </summary>
    private List<Color> lineColors=new List<Color>();

    public string lastColor= "Blue";

    public List<Transform> blocks = new List<Transform>();

    /// <summary>
    /// One cached yield, shared by every step of DoResetAnim, so the reset removes one block every
    /// 0.01 seconds.
    /// </summary>
    private WaitForSeconds WaitTime=new WaitForSeconds(0.01f);

    /// <summary>
    /// Set to true on a win and set to false after a reset or after the intro finishes.
    /// </summary>
    public static bool isMouseUp=true;

    /// <summary>
    /// While true, the intro tweens keep running and counting completions but stop writing block
    /// scale.
    /// </summary>
    public bool isReturn;

    /// <summary>
    /// Set by CutScenes.FadeOut so that still-running win tweens stop repainting lines.
    /// </summary>
    public bool stopLineAnim;

    private void Awake()
    {
        Inst = this;

    }

    //检查两个点是否陪陪
    public bool DisChect(Transform hit)
    {
        if (Data.blockGroup.Count >= 1)
        {
            // Adjacency test: the hit must lie exactly Data.blockDir (70) from the chain's tail.
            // An empty chain accepts any first block.
            if(Tools.GetDis(hit,Data.blockGroup[Data.blockGroup.Count-1])==Data.blockDir)
            {
                return true;

            }else
            {
                return false;
            
            }
        }
        else
        {
            return true;
        }
    }
    //检查是否该点已经连接过
    public bool IsConnected(Transform hit)
    {
        
        // Below three blocks nothing counts as a repeat. With more, a block already in the chain
        // is rejected unless it is the second-to-last one, which IsBack treats as a step back.
        // Example: for [A,B,C], hitting A gives true and hitting B gives false.
        if (Data.blockGroup.Count >= 3)
        {
            for (int i = 0; i < Data.blockGroup.Count; i++)
            {
                if (hit == Data.blockGroup[i])
                {
                    if (Data.blockGroup[i] == Data.blockGroup[Data.blockGroup.Count-2])
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    //检查是否连接回上一个点
    public bool IsBack(Transform hit)
    {
        // All three branches compare the hit against the second-to-last block: index 0 when Count
        // is 2, index 1 (Count-2) when Count is 3. Example: for [A,B,C], hitting B is a step back
        // and hitting A is not.
        if (Data.blockGroup.Count==2)
        {
            if (hit == Data.blockGroup[0])
            {
                return true;
            }
        }else if(Data.blockGroup.Count==3)
        {
            if (hit == Data.blockGroup[1])
            {
                return true;
            }
        }else if(Data.blockGroup.Count >= 4)
        {
            if (hit == Data.blockGroup[Data.blockGroup.Count-2])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Runs after the hit has been appended, so index Count-1 is the new block and Count-2 is its
    /// predecessor.
    /// </summary>
    public void InstLine()
    {
        GameObject tempLine=null;
        int curve = (int)Tools.GetAngle(Data.blockGroup, "right");
        // When Tools.GetAngle returns -1, the new block gets its own line in its own sprite
        // colour, and that colour opens the lineColors stack.
        if (curve==-1)
        {
            lineColors.Add(Data.blockGroup[Data.blockGroup.Count - 1].transform.Find("sprite").GetComponent<UISprite>().color);
            tempLine=Tools.AddChild(Instantiate(line), Data.blockGroup[Data.blockGroup.Count - 1]);
            tempLine.transform.Find("line").GetComponent<UISprite>().color = lineColors[lineColors.Count - 1];
            tempLine.transform.Find("line").GetComponent<UIWidget>().depth = 1;
            Data.lineGroup.Add(tempLine);
        }
        else
        {
            // Entering an Inter block pushes its colour and hangs a reset line on the Inter block
            // itself. It returns before any direction is applied, so the segment leading into it
            // gets no directed line.
            if (Data.blockGroup[Data.blockGroup.Count - 1].tag == "BlueInter" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "YellowInter" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "RedInter")
            {
                lineColors.Add(Data.blockGroup[Data.blockGroup.Count - 1].transform.Find("sprite").GetComponent<UISprite>().color);
                tempLine = Tools.AddChild(Instantiate(line), Data.blockGroup[Data.blockGroup.Count - 1]);
                tempLine.transform.Find("line").GetComponent<UISprite>().color = lineColors[lineColors.Count - 1];
                tempLine.transform.Find("line").GetComponent<LineManager>().KillTween();
                tempLine.transform.Find("line").GetComponent<LineManager>().ResetValue();
                Data.lineGroup.Add(tempLine);
                return;
            }
            // Ordinary steps hang the line on the previous block, colour it with the top of the
            // stack, and point it toward the new block.
            tempLine = Tools.AddChild(Instantiate(line), Data.blockGroup[Data.blockGroup.Count - 2]);
            tempLine.transform.Find("line").GetComponent<UISprite>().color = lineColors[lineColors.Count - 1];
            tempLine.transform.Find("line").GetComponent<LineManager>().KillTween();
            tempLine.transform.Find("line").GetComponent<LineManager>().ResetValue();
            Data.lineGroup.Add(tempLine);

            // Angle 0 or 180 picks right or left. For 90, the sign of the dot product with "up"
            // picks down or up, and a dot of exactly 0 leaves the line undirected. Any other angle
            // also leaves it undirected.
            switch(curve)
            {
                case 0:
                    tempLine.transform.Find("line").GetComponent<LineManager>().RightDiection();
                    break;
                case 180:
                    tempLine.transform.Find("line").GetComponent<LineManager>().LeftDiection();
                    break;
                case 90:
                    float temp=Tools.GetDot(Data.blockGroup, "up");
                    if (temp<0)
                    {
                        tempLine.transform.Find("line").GetComponent<LineManager>().DownDiection();
                    }
                    if (temp>0)
                    {
                        tempLine.transform.Find("line").GetComponent<LineManager>().UpDiection();
                    }
                    break;
            }
        }
    }
    //检查该点可连接
    public bool Connectable(Transform hit)
    {
        // The first block of a chain ignores DisConnectable. Every later block must have it false.
        if (Data.blockGroup.Count >= 1)
        {
            if (!hit.GetComponent<BaseBlock>().DisConnectable)
            {
                return true;

            }
            else
            {
                return false;

            }
        }
        else
        {
            return true;
        }
    }
    //检查颜色是否匹配和点的状态
    public bool ColorChect(Transform hit)
    {
        // The tail's colour family decides what may follow. A plain block of the same colour is
        // allowed, as is an Inter block of either other colour, which also switches currentColor
        // to that colour. Example: after a Blue tail, "Blue", "RedInter" and "YellowInter" pass,
        // while "BlueInter", "BlueStart" and other colours fail.
        if (Data.blockGroup.Count>=1)
        {
            if (Data.blockGroup[Data.blockGroup.Count-1].tag=="Blue" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "BlueStart" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "BlueInter")
            {
                if (hit.tag=="Blue")
                {
                    return true;
                }else if(hit.tag == "RedInter")
                {
                    currentColor = "Red";
                    return true;

                }else if (hit.tag=="YellowInter")
                {
                    currentColor = "Yellow";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].tag == "Red" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "RedStart" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "RedInter")
            {
                if (hit.tag == "Red" )
                {
                    return true;
                }
                else if (hit.tag == "BlueInter")
                {
                    currentColor = "Blue";
                    return true;

                }
                else if (hit.tag == "YellowInter")
                {
                    currentColor = "Yellow";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].tag == "Yellow" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "YellowStart" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "YellowInter")
            {
                if (hit.tag == "Yellow")
                {
                    return true;
                }
                else if (hit.tag == "BlueInter")
                {
                    currentColor = "Blue";
                    return true;

                }
                else if (hit.tag == "RedInter")
                {
                    currentColor = "Red";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            
        }
        // Reached when the chain is empty or the tail's tag fits no colour family, so the hit is
        // accepted.
        return true;
    }
    public void SetLastColor() 
    {
        // Reads the second-to-last block's family. With fewer than two blocks, or an unmatched
        // tag, lastColor keeps its previous value.
        if (Data.blockGroup.Count>=2)
        {

            if (Data.blockGroup[Data.blockGroup.Count - 2].tag == "Blue" || Data.blockGroup[Data.blockGroup.Count - 2].tag == "BlueStart" || Data.blockGroup[Data.blockGroup.Count - 2].tag == "BlueInter")
            {
                lastColor = "Blue";
            }
            if (Data.blockGroup[Data.blockGroup.Count - 2].tag == "Red" || Data.blockGroup[Data.blockGroup.Count - 2].tag == "RedStart" || Data.blockGroup[Data.blockGroup.Count - 2].tag == "RedInter")
            {
                lastColor = "Red";
            }
            if (Data.blockGroup[Data.blockGroup.Count - 2].tag == "Yellow" || Data.blockGroup[Data.blockGroup.Count - 2].tag == "YellowStart" || Data.blockGroup[Data.blockGroup.Count - 2].tag == "YellowInter")
            {
                lastColor = "Yellow";
            }
        }
    }
    public void SetCurrentColor()
    {
        // Re-derives currentColor from the tail after a step back. It needs at least two blocks,
        // so with one block currentColor keeps whatever the start block set.
        if (Data.blockGroup.Count >= 2)
        {

            if (Data.blockGroup[Data.blockGroup.Count - 1].tag == "Blue" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "BlueInter" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "BlueStart")
            {
                currentColor = "Blue";
            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].tag == "Red" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "RedInter" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "RedStart")
            {
                currentColor = "Red";
            }
            if (Data.blockGroup[Data.blockGroup.Count - 1].tag == "Yellow" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "YellowInter" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "YellowStart")
            {
                currentColor = "Yellow";
            }
        }
    }
    //回退方块重设上个方块状态
    public void BackSetLineColor()
    {
        if (Data.blockGroup.Count >= 2)
        {
            // Must run while the block being removed is still the tail: only an Inter tail pushed
            // a colour in InstLine, so only an Inter tail pops one here.
            if (Data.blockGroup[Data.blockGroup.Count - 1].tag == "BlueInter" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "YellowInter" || Data.blockGroup[Data.blockGroup.Count - 1].tag == "RedInter")
            {
                lineColors.RemoveAt(lineColors.Count - 1);
                
            }

        }
    }
    //重置信息
    public void ResetInfo()
    {
        lineColors.Clear();
        // The colour stack is cleared at once, while the blocks and lines are removed over several
        // frames.
        StartCoroutine(DoResetAnim());
    }
    private IEnumerator DoResetAnim()
    {
        // Walks the chain from the tail back to index 0. Each step removes blockGroup[i] and
        // destroys lineGroup[i], so both lists must still be index-aligned.
        for (int i = Data.blockGroup.Count - 1; i >= 0; i--)
        {
            // Expand, Direction and DeleteSide clear-ups run only for blocks carrying that effect.
            // Around, Bigger and Key clear-ups run once for every block whenever their singleton
            // exists.
            if (Data.blockGroup[i].GetComponent<BaseBlock>().effect== "Expand")
            {
                ExpandBlock.Inst.BackClear();
            }
            if (Data.blockGroup[i].GetComponent<BaseBlock>().effect == "Direction")
            {
                DirectionBlock.Inst.BackClear();
            }
            if (Data.blockGroup[i].GetComponent<BaseBlock>().effect == "DeleteSide")
            {
                DeleteSideBlock.Inst.BackClear();
            }
            if (AroundBlock.Inst != null)
            {
                AroundBlock.Inst.BackClear();

            }
            if (BiggerBlock.Inst!=null)
            {
                BiggerBlock.Inst.BackClear();
            }
            if (KeyBlock.Inst!=null)
            {
                KeyBlock.Inst.BackClear();
            }
            Data.blockGroup[i].GetComponent<BaseBlock>().DoPlayScale(Vector3.zero,Vector3.one);
            Destroy(Data.lineGroup[i]);
            Data.blockGroup[i].GetComponent<BaseBlock>().isConnected = false;
            SoundManager.Inst.PutUp();
            Data.blockGroup.Remove(Data.blockGroup[i]);
            yield return WaitTime;
        }
        isMouseUp = false;
        // Clears both lists even if lineGroup held more entries than the chain.
        Data.blockGroup.Clear();
        Data.lineGroup.Clear();
    }
    public void AddBlock(Transform hit)
    {
        //开始方块特殊处理
        if (hit.tag == "BlueStart")
        {
            currentColor = "Blue";

        }
        else if(hit.tag == "RedStart")
        {
            currentColor = "Red";

        }
        else if (hit.tag == "YellowStart")
        {
            currentColor = "Yellow";

        }
        // Step-back order matters: effects are cleared and the line colour popped while the old
        // tail is still in the list. Colours are then re-derived from the new tail, and finally
        // the newest line is destroyed.
        if (IsBack(hit))
        {
            Data.blockGroup[Data.blockGroup.Count-1].GetComponent<BaseBlock>().DoPlayScale(Vector3.zero,Vector3.one);
            //回退方块清除特殊块效果
            BackClear();
            Data.blockGroup[Data.blockGroup.Count-1].GetComponent<BaseBlock>().isConnected = false;
            //回退方块重设上个方块状态
            BackSetLineColor();

            Data.blockGroup.Remove(Data.blockGroup[Data.blockGroup.Count-1]);
            SoundManager.Inst.RemoveBlock();
            //重设当前颜色
            SetCurrentColor();
            SetLastColor();
            Destroy(Data.lineGroup[Data.lineGroup.Count - 1]);
            Data.lineGroup.Remove(Data.lineGroup[Data.lineGroup.Count - 1]);
            if (DirectionBlock.Inst!=null)
            {
                DirectionBlock.Inst.AroundTips();

            }
        }
        else
        {
            // Checks run in order and short-circuit, so ColorChect, the only one that changes
            // currentColor, runs only after the distance, repeat and connectable checks pass.
            if (DisChect(hit) && !IsConnected(hit) && Connectable(hit) && ColorChect(hit))
            {
                // When a DirectionBlock exists, both its entry and exit rules must accept the hit,
                // or the hit is ignored.
                if (DirectionBlock.Inst!=null)
                {
                    if (!DirectionBlock.Inst.EnterBlock(hit))
                    {
                        return;
                    }
                    if (!DirectionBlock.Inst.ExitBlock(hit))
                    {
                        return;
                    }
                }
                ConnectIdeal(hit);
            }
        }
    }
    //连接点方法
    public void ConnectIdeal(Transform hit)
    {
        // The hit is appended first because every later step reads it as the tail. WinCheck runs
        // last so the count includes it.
        Data.blockGroup.Add(hit);
        Data.blockGroup[Data.blockGroup.Count-1].GetComponent<BaseBlock>().isConnected = true;
        //方块生成动画
        Data.blockGroup[Data.blockGroup.Count - 1].GetComponent<BaseBlock>().DoPlayScale(Vector3.one, Vector3.zero);
        //功能性方块处理
        DealFuncBlock();
        //记录上个方块材质
        SetLastColor();
        //生成连线
        InstLine();

        //过关检查
        WinCheck();
    }
    //清除功能性方块连线效果
    public void BackClear()
    {
   
        if (DirectionBlock.Inst!=null)
        {
            DirectionBlock.Inst.BackClear();
        }
        if (ExpandBlock.Inst!=null)
        {
            ExpandBlock.Inst.BackClear();
        }
        if (DeleteSideBlock.Inst!=null)
        {
            DeleteSideBlock.Inst.BackClear();
        }
        if (AroundBlock.Inst != null)
        {
            AroundBlock.Inst.BackClear();
        }
        if (BiggerBlock.Inst!=null)
        {
            BiggerBlock.Inst.BackClear();
        }
        if (KeyBlock.Inst!=null)
        {
            KeyBlock.Inst.BackClear();
        }
    }
    //功能性方块
    public void DealFuncBlock()
    {
        if (DirectionBlock.Inst!=null)
        {
            DirectionBlock.Inst.AroundTips();
            DirectionBlock.Inst.ClearTipBlock();
        }
        if (ExpandBlock.Inst!=null)
        {
            ExpandBlock.Inst.ExpandRayCast();
        }
        if (DeleteSideBlock.Inst!=null)
        {
            DeleteSideBlock.Inst.RaySide();
        }
        if (AroundBlock.Inst!=null)
        {
            AroundBlock.Inst.AroundCheck();
        }
        if (BiggerBlock.Inst!=null)
        {
            BiggerBlock.Inst.ConnectChect();
        }
        if (KeyBlock.Inst!=null)
        {
            KeyBlock.Inst.KeyCheck();
        }
    }
    public void PlayStartAnim()
    {
        // Uses the same per-level target count as WinCheck, which the intro tweens count down to
        // trigger the start of play.
        LevelManager.LevelNum.TryGetValue(Data.currentID, out blockNum);
        for (int i = 0; i < blocks.Count; i++)
        {
            float order = blocks[i].GetComponent<BaseBlock>().animOrder;
            // Delay is animOrder/10 seconds. Example: animOrder 5 starts its 0.3-second scale-up
            // at 0.5 s, and its flop sound is started with the same order.
            StartCoroutine(DoPlayScale(Vector3.zero, Vector3.one, blocks[i].GetComponent<BaseBlock>(), order/10, order));
            StartCoroutine(SoundManager.Inst.DoPlayFlop(order)); 
        }
    }
    private IEnumerator DoPlayScale(Vector3 start, Vector3 finish, BaseBlock block,float time,float order)
    {
        yield return new WaitForSeconds(time);
        // Tweens a local copy of start over 0.3 seconds and copies it into the block's scale on
        // every update.
        var tween = DOTween.To(() => start, x => start = x, finish, 0.3f).
        OnUpdate(() =>
        {
           if (!isReturn)
           {
             block.transform.localScale = start;  
           }
           
        });
        tween.OnComplete(PlayOnComplete);
    }
    public void PlayOnComplete()
    {
        // In levels 51–60 the flag is released by the first finished tween instead of the last.
        if (Data.currentID>=51 && Data.currentID<=60)
        {
            isMouseUp = false;
        }
        blockNum--;
        // Fires once, when completions equal the level's count, and starts every AroundBlock's ray
        // cast.
        if (blockNum==0)
        {
            isMouseUp = false;
            for (int i = 0; i < Data.aroundNum.Count; i++)
            {

                Data.aroundNum[i].GetComponent<AroundBlock>().AroundRayCast();

            }

        }

            
    }
    public void WinCheck()
    {
        int temp;
        LevelManager.LevelNum.TryGetValue(Data.currentID,out temp);
        // In levels 63–70 the DeleteSide objects are taken off the target. Example: a target of 20
        // with 3 side objects is won at 17 blocks.
        if (Data.currentID>=63 && Data.currentID <= 70)
        {
            temp -= DeleteSideBlock.Inst.sideObj.Count;
            
        }
        if (temp == Data.blockGroup.Count)
        {
            Data.isWin = true;
            isMouseUp = true;
            MainUI.Inst.setUp.GetComponent<Collider>().enabled = false;
            SoundManager.Inst.PlayWin();
            WinAnim();
            // The loaded cut-scene fades the screen and later advances to the next level.
            GameObject cut = Instantiate(Resources.Load("Prefabs/CutScenes")) as GameObject;
            cut.transform.localPosition = Vector3.zero;
            cut.transform.localScale = Vector3.one;
        }
        else
        {
            SoundManager.Inst.AddBlock();
        }
    }
    public void WinAnim()
    {
        // Each line gets its own tween counter, starting at 0.
        for (int j = 0; j < Data.lineGroup.Count; j++)
        {
            Color current = Data.lineGroup[j].transform.Find("line").GetComponent<UISprite>().color;
            StartCoroutine(ChangeLineColor(0, current, Data.lineGroup[j].transform.Find("line").GetComponent<LineManager>()));
        }
    }
    private IEnumerator ChangeLineColor(float value,Color current,LineManager line)
    {
        yield return new WaitForSeconds(0.1f);
        // Tweens value from 0 to 2 over 1.5 seconds. Color.Lerp clamps t to 1, so a line is fully
        // white by 0.75 seconds and stays white.
        DOTween.To(() => value, x => value = x, 2, 1.5f).
        OnUpdate(() =>
        {
            if (stopLineAnim)
            {
                return;
            }
            line.GetComponent<UISprite>().color = Color.Lerp(current, new Color(1, 1, 1, 1), value);
        });
    }
    public void LineAnim(float start)
    {
        for (int j = 0; j < Data.lineGroup.Count; j++)
        {
            StartCoroutine(ChangeColor(start, 0, Data.lineGroup[j].transform.Find("line").GetComponent<LineManager>()));
        }
    }
    private IEnumerator ChangeColor(float start,float finish, LineManager line)
    {
        yield return new WaitForSeconds(0.1f);
        // Writes a grey level that moves from start to finish over 0.5 seconds. LineAnim(1) from
        // CutScenes fades lines from white to black.
        DOTween.To(() => start, x => start = x, finish, 0.5f).
        OnUpdate(() =>
        {
            line.GetComponent<UISprite>().color = new Color(start, start, start, 1);
        });
    }
}
