/*
 * Scales a UI element once in Awake according to the screen's width-to-height ratio, and in two of
 * the three cases also shifts its position. Three bands are used: above 0.7 gets ipadScale, from
 * 0.5 up to 0.7 gets baseScale, and 0.5 or below gets iphoneXScale.
 */
using UnityEngine;

public class Adapt : MonoBehaviour
{
    public float ipadScale = 0.6f;
    public float iphoneXScale = 0.9f;
    public float baseScale = 1;
    public Vector3 iphoneXOffsetPos;
    public Vector3 ipadOffsetPos;

    private RectTransform rt;
    private void Awake()
    {
        rt = gameObject.GetComponent<RectTransform>();
        float ratio = (float)Screen.width / Screen.height;
        // Examples: 1536x2048 gives 0.75 (ipadScale plus ipadOffsetPos), 1080x1920 gives 0.5625
        // (baseScale, position unchanged), and 1125x2436 gives about 0.46 (iphoneXScale plus
        // iphoneXOffsetPos).
        if (ratio > 0.7)// for ipad
        {
            rt.localScale = Vector3.one * ipadScale;
            rt.localPosition += ipadOffsetPos;
        }
        else if (ratio <= 0.7 && ratio > 0.5) //  for normal
        {
            rt.localScale = Vector3.one * baseScale;
        }
        else //for iphoneX
        {
            rt.localScale = Vector3.one * iphoneXScale;
            rt.localPosition += iphoneXOffsetPos;
        }
    }
}
