/*
 * Static state shared across scenes: the current and highest level, the active chain of blocks and
 * its matching line objects, the win flag, and grid sizes.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Data {
    public static int Levelvalue;
    //当前关卡ID
    public static int currentID;
    //当前连接点集合
    public static List<Transform> blockGroup=new List<Transform>();
    //当前连接线集合
    public static List<GameObject> lineGroup=new List<GameObject>();
    //点直径
    public static int blockDir=70;
    public static int connectLength = 104;
    //过关判定
    public static bool isWin=false;
    public static bool PlayBGMusic=false;
    //最高解锁关卡
    public static int hightLevel=1;
    public static List<Transform> aroundNum=new List<Transform>();
}
