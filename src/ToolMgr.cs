/*
 * Static helpers: hex text to Color, sprite loading from Resources, signed angles, rotation about
 * a centre through HBFlyProxy, straight paths and random picks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class ToolMgr
{
    // "FFA717" 或 "FFA717FF" 转颜色
    public static Color HtmlToColor(this string hex)
    {
        hex = hex.TrimStart('#');
        // Each pair is a hex byte over 255 and a missing pair gives 1, so FF8000 gives (1, 0.502,
        // 0, 1).
        float Part(int i) => i + 2 <= hex.Length ? Convert.ToInt32(hex.Substring(i, 2), 16) / 255f : 1;
        return new Color(Part(0), Part(2), Part(4), Part(6));
    }

    public static void SetSprite(Image img, string spriteName, string atlas = "UI", bool nativeSize = true)
    {
        img.sprite = Resources.Load<Sprite>(atlas + "/" + spriteName);
    }

    // 绕 n 轴从 from 转到 to 的角度，带正负
    public static float SignedAngleBetween(Vector3 from, Vector3 to, Vector3 n)
    {
        float angle = Vector3.Angle(from, to);
        // Angle is 0 to 180; a cross product pointing against n makes it negative.
        return Vector3.Dot(n, Vector3.Cross(from, to)) < 0 ? -angle : angle;
    }

    public static Vector3 GetRotPos(Vector3 pos, Vector3 centerPos, float angle)
    {
        return HBFlyProxy.GetRotPos(pos, centerPos, angle);
    }

    // 从 from 到 to 的 count 个路径点
    public static Vector3[] GetMovePath(Vector3 from, Vector3 to, int count)
    {
        Vector3[] path = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            // t runs (i+1)/count, so from is left out and to ends the path: count 4 gives 0.25,
            // 0.5, 0.75, 1.
            path[i] = Vector3.Lerp(from, to, (i + 1f) / count);
        }
        return path;
    }

    public static bool RangeTrueOrFalse()
    {
        // Int Range excludes 2, so 0 or 1, about half each.
        return UnityEngine.Random.Range(0, 2) == 0;
    }

    public static float RangeWithMax(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
