/*
 * Static geometry helpers. The angle and dot methods compare an axis of a transform from a list
 * against a direction: either from the second-to-last entry to the last, or from the last entry to
 * a hit transform. str selects the right or up axis; any other string yields 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tools : MonoBehaviour
{
    /// <summary>
    /// 计算两点先的距离
    /// </summary>
    public static float GetDis(Transform a,Transform  b)
    {
        // Local positions are compared directly, so the result matches world distance only when
        // both transforms share the same parent space.
        return Vector3.Distance(a.localPosition, b.localPosition);
    }
    /// <summary>
    /// 为物体添加一个父节点
    /// </summary>
    public static GameObject AddChild(GameObject tran, Transform parent)
    {
        // Resets local position and scale after reparenting so the object sits at the parent's
        // origin at unit scale; rotation is not reset.
        tran.transform.parent = parent;
        tran.transform.localPosition = Vector3.zero;
        tran.transform.localScale = Vector3.one;
        return tran;
    }
    /// <summary>
    /// 返回一个物体的初始状态
    /// </summary>
    public static void ResetPos(GameObject tran)
    {
        tran.transform.localPosition = Vector3.zero;
        tran.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// 计算角度转用
    /// </summary>
    public static float GetAngle(List<Transform> group,string str)
    {
        // Returns an unsigned angle in degrees (0 to 180), or -1 with fewer than two entries.
        // Example: right axis (1,0,0) and offset (0,2,0) gives 90; offset (-3,0,0) gives 180.
        if (group.Count >= 2)
        {
            float angle = 0.0f;
            switch (str)
            {
                case "right":
                    angle = Vector3.Angle(group[group.Count - 2].right, group[group.Count - 1].position - group[group.Count - 2].position);//计算方向矢量1以及边形的夹角
                    break;
                case "up":
                    angle = Vector3.Angle(group[group.Count - 2].up, group[group.Count - 1].position - group[group.Count - 2].position);
                    break;
            }
            return angle;
        }
        return -1;
    }
    public static float GetAngleToHit(List<Transform> group, Transform hit, string str)
    {
        if (group.Count >= 1)
        {
            float angle = 0.0f;
            switch (str)
            {
                case "right":
                    angle = Vector3.Angle(group[group.Count - 1].right, hit.position - group[group.Count - 1].position);
                    break;
                case "up":
                    angle = Vector3.Angle(group[group.Count - 1].up, hit.position - group[group.Count - 1].position);
                    break;
            }
            return angle;
        }
        return -1;
    }
    public static float GetDot(List<Transform> group, string str)
    {
        // Unlike GetAngle this keeps the sign: the same two offsets give 0 and -3, so a negative
        // result means the next point lies on the opposite side of the axis. Fewer than two
        // entries also returns 0, which cannot be told apart from a perpendicular offset.
        if (group.Count >= 2)
        {
            float dot = 0.0f;
            switch (str)
            {
                case "right":
                    dot = Vector3.Dot(group[group.Count - 2].right, group[group.Count - 1].position - group[group.Count - 2].position);
                    break;
                case "up":
                    dot = Vector3.Dot(group[group.Count - 2].up, group[group.Count - 1].position - group[group.Count - 2].position);
                    break;
            }
            return dot;
        }
        return 0;
    }
    public static float GetDotToHit(List<Transform> group, Transform hit, string str)
    {
        // Needs only the last transform, as GetAngleToHit.
        if (group.Count >= 1)
        {
            float dot = 0.0f;
            switch (str)
            {
                case "right":
                    dot = Vector3.Dot(group[group.Count - 1].right,hit.position - group[group.Count - 1].position);
                    break;
                case "up":
                    dot = Vector3.Dot(group[group.Count - 1].up, hit.position - group[group.Count - 1].position);
                    break;
            }
            return dot;
        }
        return 0;
    }
}
