/*
 * Copies a Transform's local position, Euler angles and scale once, at construction.
 */
using UnityEngine;

// 碎片的初始摆放
public class PointData
{
    public Vector3 pos;
    public Vector3 euler;
    public Vector3 scale;

    public PointData(Transform trans)
    {
        pos = trans.localPosition;
        euler = trans.localEulerAngles;
        scale = trans.localScale;
    }
}
