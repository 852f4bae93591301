/*
 * Drives one collectible piece from pool spawn to payout. Init resets state, wires the tap handler
 * and activates the object. Spawn places the piece, pops its touch area in and moves it out to a
 * point on a circle. Auto pieces then fly to the target and pay out through Collect. Manual pieces
 * wait; a tap opens the HBMgr window, and Update retires them after maxTime seconds unless a tap
 * has paused the timer. Clear stops movement, shrinks and deactivates the object, and unwires the
 * tap handler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HBFlyProxy : MonoBehaviour
{
    private Image imgCoin;
    private EventTrigger et;
    private float spawnTime;
    private float totalTime;
    private float speed = 4;
    /// <summary>
    /// Seconds a manual piece stays collectible before Update clears it; each Init replaces it with
    /// disableTime.
    /// </summary>
    private float maxTime = 15;

    private Vector3 spawnPos;
    private Vector3 flyPos;
    private Vector3 targetPos;

    private Tweener tweener;

    private bool canCollect;
    private int gain;
    private bool auto;

    private float curTime;

    private int rewardID;
    private HBConfig hbConfig;

    private bool pause;

    public void Init(HBConfig _config,bool _auto = false,float disableTime = 15)
    {
        hbConfig = _config;
        // Keeps the config's sourceId so the config can be fetched again after CallBack drops it.
        rewardID = hbConfig != null ? hbConfig.sourceId : 0;
        auto = _auto;
        imgCoin = Util.GetChildControl<Image>(gameObject, "et/icon");
        et = Util.GetChildControl<EventTrigger>(gameObject, "et");
        // Hidden until Spawn scales it in, so the piece cannot be tapped before it is placed.
        et.gameObject.SetActive(false);

        canCollect = false;

        InitMsg();

        gameObject.SetActive(true);

        curTime = 0;
        maxTime = disableTime;

        pause = false;
    }

    public void Clear()
    {
        tweener?.Kill();
        et.transform.DOScale(Vector3.zero, 0.25f).OnComplete(()=> 
        {
            gameObject.SetActive(false);
        });

        ClearMsg();
    }

    private void InitMsg()
    {
        Util.AddListener(et, EventTriggerType.PointerUp, PointerUp);
    }

    private void ClearMsg()
    {
        Util.RemoveListener(et, EventTriggerType.PointerUp, PointerUp);
    }

    private void PointerUp(BaseEventData data)
    {
        // Stops the Update timeout while the window is open; CallBack resumes it.
        pause = true;
        // A config dropped after a failed window is fetched again by rewardID. With rewardID 0 it
        // stays null, and the piece is cleared.
        if (hbConfig == null&&rewardID!=0)
        {
            hbConfig = Singleton<HBSDKMgr>.Instance.GetHBConfig(rewardID);
        }
        if(hbConfig!=null&&hbConfig.value > 0)
        {
            SingletonMonoBehavior<HBMgr>.Instance.ShowWindow(hbConfig, CallBack);
        }
        else
        {
            Clear();
        }
        
    }

    private void CallBack(bool success)
    {
        pause = false;
        if (success)
        {
            Clear();
        }
        else
        {
            // On failure, configs other than sourceId 7 are discarded, so the next tap fetches a
            // fresh one.
            if (hbConfig.sourceId != 7)
            {
                hbConfig = null;
            }
        }
    }

    public void Spawn(int _gain, Vector3 _spawnPos, Vector3 _targetPos, float _radius, float _spawnTime, float _totalTime, float size = 1, bool animFly = false)
    {
        gain = _gain;
        transform.position = _spawnPos;
        spawnPos = _spawnPos;
        targetPos = _targetPos;
        spawnTime = _spawnTime;
        totalTime = _totalTime;
        transform.localScale = Vector3.one*size;
        // The fly-out point is radius above spawnPos, rotated in the XY plane by the angle that
        // ToolMgr.RangeWithMax(0,360) returns.
        flyPos = GetRotPos(spawnPos+new Vector3(0,_radius,0), spawnPos, ToolMgr.RangeWithMax(0,360),false);

        et.transform.localScale = Vector3.zero;
        et.gameObject.SetActive(true);
        et.transform.DOScale(Vector3.one, 0.25f);

        if (auto)
        {
            if (animFly)
            {
                // Duration is distance over speed: with radius 0.75 and speed 4, the fly-out takes
                // 0.1875 seconds.
                tweener = transform.DOMove(flyPos, Vector3.Distance(spawnPos, flyPos) / speed).OnComplete(() =>
                {
                    Collect();
                });
            }
            else
            {
                Collect();
            }
        }
        else
        {
            tweener = transform.DOMove(flyPos, Vector3.Distance(spawnPos, flyPos) / speed).OnComplete(() =>
            {
                canCollect = true;
            });
        }
        
    }

    public void Collect()
    {
        // Clearing canCollect first makes a second call during the flight do nothing for manual
        // pieces; auto pieces still pass the check.
        if (canCollect||auto)
        {
            canCollect = false;

            // Stops the fly-out tween so the two moves do not fight over the position.
            tweener?.Kill();
            tweener = transform.DOMove(targetPos, Vector3.Distance(transform.position, targetPos) / speed).OnComplete(() =>
              {
                  Clear();
                  // The payout happens only when the piece reaches the target, after Clear has
                  // started its shrink.
                  Singleton<HBSDKMgr>.Instance.ChangeCurHBCount(gain);
                  Send.SendMsg(SendType.GetHB, gain);
              });

            // Vibrates when the flight to the target starts, not on arrival.
            Singleton<SettingsMgr>.Instance.Vibrate(VibrateType.Little);
        }
    }

    void Update()
    {
        // The timeout counts only for manual pieces that have finished flying out and have no
        // window open.
        if (canCollect&&!auto&&!pause)
        {
            curTime += Time.deltaTime;
            if (curTime>=maxTime)
            {
                curTime = 0;
                canCollect = false;
                Clear();
            }
        }
    }

    /// <summary>
    /// Rotates pos1 around centerPos by angle degrees. It uses the XZ plane when yAxis is true and
    /// the XY plane otherwise, and takes the remaining coordinate from centerPos.
    /// </summary>
    public static Vector3 GetRotPos(Vector3 pos1, Vector3 centerPos, float angle,bool yAxis = true)
    {
        Vector3 flyPos = pos1;
        if (yAxis)
        {
            var x = (pos1.x - centerPos.x) * Mathf.Cos(angle * Mathf.Deg2Rad) - (pos1.z - centerPos.z) * Mathf.Sin(angle * Mathf.Deg2Rad) + centerPos.x;
            var z = (pos1.z - centerPos.z) * Mathf.Cos(angle * Mathf.Deg2Rad) + (pos1.x - centerPos.x) * Mathf.Sin(angle * Mathf.Deg2Rad) + centerPos.z;
            flyPos = new Vector3(x, centerPos.y, z);
        }
        else
        {
            // For example, pos1 = centerPos + (0, r, 0) with angle 90 gives x = centerPos.x - r
            // and y = centerPos.y, a quarter turn counterclockwise.
            var x = (pos1.x - centerPos.x) * Mathf.Cos(angle * Mathf.Deg2Rad) - (pos1.y - centerPos.y) * Mathf.Sin(angle * Mathf.Deg2Rad) + centerPos.x;
            var y = (pos1.y - centerPos.y) * Mathf.Cos(angle * Mathf.Deg2Rad) + (pos1.x - centerPos.x) * Mathf.Sin(angle * Mathf.Deg2Rad) + centerPos.y;
            flyPos = new Vector3(x, y, centerPos.z);
        }
        return flyPos;
    }
}
