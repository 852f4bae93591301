/*
 * Animates a clickable red packet that falls from the top to the centre while swaying side to side
 * and tilting back and forth. Once it reaches the centre it becomes ready for a click. A click
 * opens the reward window through HBMgr. On a successful result it announces its removal and
 * Reclaim stops its tweens and hides it for reuse.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 普通玩法的红包数据
/// </summary>
public class HBDropPos
{
    public GameObject go;
    Button btnClick;
    public HBDropProxy hbDrop;

    public HBDropPos(GameObject _go)
    {
        go = _go;
        btnClick = go.GetComponent<Button>();
    }
}

/// <summary>
/// 红包掉落
/// </summary>
public class HBDropProxy : MonoBehaviour
{
    float offsetTime = 2;
    float width = 20;
    float rotZ = 20;
    float flyTime = 3;

    Transform fx;
    Tweener moveYT;
    Tweener moveXT;
    Tweener rotZT;
    public bool isReady;
    public HBConfig hbConfig;

    Button btnClick;

    public void Init(HBConfig _config)
    {
        hbConfig = _config;
        isReady = false;

        fx = Util.GetChildControl<Transform>(gameObject, "fx");
        fx.gameObject.SetActive(false);

        gameObject.SetActive(true);

        // Init can run again on a reused object, and this null check stops the click listener from
        // being added twice.
        if (btnClick == null)
        {
            btnClick = gameObject.GetComponent<Button>();
            btnClick.onClick.AddListener(OnClick);
        }
    }

    public void SetPos()
    {
        transform.localPosition = new Vector3(0, 1334, 0);
    }

    /// <summary>
    /// 开始掉落
    /// </summary>
    public void Drop()
    {
        // For example, tempX = 20 sends MoveX toward -20 and tilts RotZ to -20 degrees. Each tween
        // then reverses every offsetTime seconds through its own completion callback.
        float tempX = ToolMgr.RangeTrueOrFalse() ? width : -width;
        MoveX(tempX);
        RotZ(tempX);

        // The object falls at constant speed from its current height (1334 after SetPos) to y 0 in
        // flyTime seconds.
        moveYT = transform
            .DOLocalMoveY(0, flyTime)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                EndFly();
            });
    }

    void MoveX(float x)
    {
        float posX = x > 0 ? -width : width;
        moveXT = transform
            .DOLocalMoveX(posX, offsetTime)
            .SetEase(Ease.InOutSine)
            .OnComplete(() =>
            {
                MoveX(posX);
                RotZ(posX);
            });
    }

    void RotZ(float x)
    {
        float angleZ = x > 0 ? -rotZ : rotZ;
        // MoveX's completion also calls RotZ, so the running rotation is killed first to leave
        // only one rotation tween driving the object.
        rotZT?.Kill();
        rotZT = transform
            .DOLocalRotate(new Vector3(0, 0, angleZ), offsetTime)
            .SetEase(Ease.InOutSine)
            .OnComplete(() =>
            {
                RotZ(angleZ);
            });
    }

    /// <summary>
    /// 结束飞行
    /// </summary>
    void EndFly()
    {
        // The rotation tween keeps running here; only StopAnim kills it.
        moveXT?.Kill();
        moveYT?.Kill();
        transform
            .DOLocalMove(Vector3.zero, 0.25f) //强制至中间
            .OnComplete(() =>
            {
                // isReady turns true only after the 0.25-second recentring finishes.
                isReady = true;
                fx.gameObject.SetActive(true);
            });
    }

    /// <summary>
    /// 停止动画
    /// </summary>
    void StopAnim()
    {
        moveXT?.Kill();
        moveYT?.Kill();
        rotZT?.Kill();
    }

    // 点击事件
    void OnClick()
    {
        // HBMgr stores GetHB as its shared callback and calls it from GetHBResult.
        SingletonMonoBehavior<HBMgr>.Instance.ShowWindow(hbConfig, GetHB);
    }

    /// <summary>
    /// 获取红包结果
    /// </summary>
    /// <param name="success"></param>
    void GetHB(bool success)
    {
        if (success)
        {
            Send.SendMsg(SendType.RemoveHBDrop, this);
            Reclaim();
        }
    }

    /// <summary>
    /// 回收
    /// </summary>
    public void Reclaim()
    {
        hbConfig = null;
        StopAnim();
        gameObject.SetActive(false);
    }
}
