/*
 * Turns the release of a drag, received as a CtrlUp broadcast, into a ray from the camera through
 * the pointer. If the ray hits a collider tagged VIP, it broadcasts ClickVip. Init runs from
 * Awake, finds the child camera and registers the handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraCtrl : SingletonMonoBehavior<CameraCtrl>
{
    public Camera m_camera;

    protected override void Awake()
    {
        base.Awake();

        Init();
    }

    public void Init()
    {
        m_camera = Util.GetChildControl<Camera>(gameObject, "Main Camera");

        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    /// <summary> 注册消息 </summary>
    private void InitMsg()
    {
        Send.RegisterMsg(SendType.CtrlUp, CtrlUp);
    }

    /// <summary> 删除消息 </summary>
    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.CtrlUp, CtrlUp);
    }

    /// <summary> 拖动松开 </summary>
    private void CtrlUp(params object[] objs)
    {
        PointerEventData data = (PointerEventData)objs[0];

        ShotRay(data.position);
    }

    /// <summary> 射线检测 </summary>
    private void ShotRay(Vector3 pointPos)
    {
        // ScreenToWorldPoint reads z as the distance in front of the camera; the point at 10 units
        // only fixes the ray's direction.
        pointPos.z = 10;// 矫正z轴坐标
        pointPos = m_camera.ScreenToWorldPoint(pointPos);
        Vector3 cameraPos = m_camera.transform.position;

        Ray ray = new Ray(cameraPos, pointPos - cameraPos);
        RaycastHit hit;

        // Only colliders on the Ray layer within 500 units count, and only the nearest hit's tag
        // is checked.
        if (Physics.Raycast(ray, out hit, 500, 1 << LayerMask.NameToLayer("Ray")))
        {
            string tag = hit.collider.tag;

            if (tag == "VIP")
            {
                Send.SendMsg(SendType.ClickVip);
            }
        }
    }
}
