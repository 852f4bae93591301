/*
 * Runs a reward bubble: a ShowFly message shows it, Reset flies it in from spawnPos, and RepeMove
 * then keeps it wandering between three fixed points, swapping sides and rescheduling itself by
 * coroutine. After REWARD_DISAPPEAR_TIME, Update flies it off screen and sends HideFly. Tapping
 * freezes it during a rewarded ad, and a successful ad hides it and sends HideFly too.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FlyRewardProxy : MonoBehaviour
{
    int dir;
    float startTime;
    Vector3 spawnPos;
    Vector3 repePos;

    Tweener moveTW;
    Tweener repeTW;
    bool isRecycle;

    private const float ANIM_TIME = 4.0f;
    private const float WAIT_TIME = 3.0f;
    private float REWARD_DISAPPEAR_TIME;

    List<Vector3> posList = new List<Vector3>()
    {
        new Vector3(2f,3f,100),
        new Vector3(0,0,100),
        new Vector3(2f,-3f,100),
    };

    Transform bg;
    Button btnReward;
    Image imgIcon;
    Coroutine coDelay;

    public FlyRewardProxy()
    {
        dir = 1;
        spawnPos = new Vector3(4f, 0, 100);
        repePos = new Vector3(2f, 3f, 100);

        // Reset overwrites this with 60 each time the bubble is shown.
        REWARD_DISAPPEAR_TIME = 30f;
    }

    void Awake()
    {
        bg = Util.GetChildControl<Transform>(gameObject, "bg");
        bg.gameObject.SetActive(false);
        btnReward = Util.GetChildControl<Button>(gameObject, "bg");
        imgIcon = Util.GetChildControl<Image>(gameObject, "bg/imgIcon");
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    public void Show()
    {
        bg.gameObject.SetActive(true);
        StopAnim();
        Reset();
        // Removing first keeps repeated ShowFly messages from stacking duplicate click handlers.
        btnReward.onClick.RemoveListener(OnBtnRewardClick);
        btnReward.onClick.AddListener(OnBtnRewardClick);
    }

    void OnDisable()
    {
        StopAnim();
        btnReward.onClick.RemoveListener(OnBtnRewardClick);
    }

    void InitMsg()
    {
        Send.RegisterMsg(SendType.ShowFly, ShowFly);
    }

    void ClearMsg()
    {
        Send.UnregisterMsg(SendType.ShowFly, ShowFly);
    }

    void ShowFly(object[] _objs)
    {
        Show();
    }

    void Update()
    {
        // isRecycle keeps the recycle from restarting every frame while the exit tween runs; Reset
        // clears it.
        if (bg.gameObject.activeSelf && (Time.time - startTime >= REWARD_DISAPPEAR_TIME) && !isRecycle)
        {
            isRecycle = true;
            Recycle();
        }
    }


    void Reset()
    {
        REWARD_DISAPPEAR_TIME = 60f;
        RandomPos();
        isRecycle = false;
        bg.transform.position = spawnPos;

        startTime = Time.time;

        dir = 1;
        SetRotation(dir);

        moveTW = bg.transform.DOMove(repePos, 2.0f).SetEase(Ease.InOutQuad).OnComplete(delegate
        {
            RepeMove();
        });
    }

    void RepeMove()
    {
        RandomPos();

        // Flipping dir mirrors the target's x, so with repePos (2,-3,100) and dir now -1 the path
        // ends at (-2,-3,100).
        dir = -dir;
        SetRotation(dir);

        repeTW = bg.transform.DOPath(ToolMgr.GetMovePath(bg.transform.position, new Vector3(dir * repePos.x, repePos.y, repePos.z), 5), ANIM_TIME, PathType.CatmullRom, PathMode.Ignore).SetEase(Ease.InOutQuad);

        // RepeMove runs again 7 seconds later, 3 seconds after this 4-second path ends; StopAnim
        // and the click handler stop this coroutine.
        coDelay = CoDelegator.Coroutine(CoRepeMove());
    }

    void RecycleMove()
    {
        // Returns to spawnPos on the current side (x = ±4), then hides the bubble and announces
        // HideFly.
        repeTW = bg.transform.DOPath(ToolMgr.GetMovePath(bg.transform.position, new Vector3(dir * spawnPos.x, spawnPos.y, spawnPos.z), 5), 2f, PathType.CatmullRom, PathMode.Ignore).SetEase(Ease.InOutQuad).OnComplete(delegate
         {
             bg.gameObject.SetActive(false);
             Send.SendMsg(SendType.HideFly);
         });
    }

    void RandomPos()
    {
        Vector3 _nowPos = repePos;
        // Rerolls until the pick differs from the current point; from (2,3,100) only (0,0,100) or
        // (2,-3,100) can be kept.
        do
        {
            _nowPos = posList[Random.Range(0, posList.Count)];
        } while (_nowPos == repePos);
        repePos = _nowPos;
    }


    IEnumerator CoRepeMove()
    {
        yield return new WaitForSeconds(ANIM_TIME + WAIT_TIME);
        RepeMove();
    }


    void SetRotation(int _dir)
    {
    }

    void Recycle()
    {
        StopAnim();
        RecycleMove();
    }

    void StopAnim()
    {
        KillAnim();

        CoDelegator.StopCoroutineEx(coDelay);
    }

    void KillAnim()
    {
        if (moveTW != null)
        {
            // Kill(false) stops the tween where it is without completing it, so its OnComplete
            // does not fire.
            moveTW.Kill(false);
        }
        if (repeTW != null)
        {
            repeTW.Kill(false);
        }
    }

    void OnBtnRewardClick()
    {
        moveTW?.Pause();
        repeTW?.Pause();
        CoDelegator.StopCoroutineEx(coDelay);
        SingletonMonoBehavior<HBMgr>.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_AIR, true, CallBack);
    }
    void CallBack(bool _ret)
    {
        KillAnim();
        // The frozen path gives way to a fresh one from where the bubble is: RepeMove's path and
        // coroutine, or the way out for a bubble past its time; on success StopAnim then kills
        // them and hides the bubble.
        if (isRecycle) RecycleMove(); else RepeMove();
        if (_ret)
        {
            StopAnim();
            bg.gameObject.SetActive(false);
            Send.SendMsg(SendType.HideFly);
        }
    }

}
