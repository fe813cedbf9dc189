using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One in each level scene: enters that level's tile count under Data.currentID.
/// </summary>
public class LevelManager : MonoBehaviour
{
    //关卡ID对应的方块数量
    public static Dictionary<int, int> LevelNum = new Dictionary<int, int>();

    public int blockNum;

    void Awake()
    {
        LevelNum[Data.currentID] = blockNum;
    }
}
