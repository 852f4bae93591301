/*
 * Runs a timed VIP ant cycle through the Idle, Show and Hide states. In Idle, Update counts
 * readyTime seconds, then builds the ant from the pool if needed and starts its display animation.
 * The ant's WalkComplete reaches VipMoveComplete, which enables the click collider and timer
 * canvas and enters Show. Show drains the fill bar over showTime and hides the ant when time runs
 * out. A ClickVip message pauses the cycle while the reward window is open, and CallBack hides the
 * ant whatever the result. The next WalkComplete in Hide resets and deactivates the ant and
 * returns to Idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipAntCtrl : SingletonMonoBehavior<VipAntCtrl>
{
    public VIPAntState state;
    private Vector3 spawnPos = new Vector3(-8, 0, 2);
    private float readyTime = 60;
    private float showTime = 60;

    private Transform vipAnt;
    private Animator animAnt;
    private VIPAntAnim vipAntAnim;
    private ParticleSystem psCloud;
    private BoxCollider m_collider;
    private Canvas canvas;
    private Image imgFill;

    private float curTime;
    /// <summary>
    /// Set while the reward window is open; Update does nothing until CallBack clears it.
    /// </summary>
    private bool pause;

    public void Init()
    {
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.ClickVip, ClickVip);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.ClickVip, ClickVip);
    }

    void ClickVip(object[] objs)
    {
        pause = true;
        BaseWindowWrapper<FreeCashWindow>.Instance.OpenWindow(RewardWinType.VIP, CallBack);
    }

    /// <summary>
    /// Success plays the rewarded animation and failure the cloud puff. Both then disable clicks,
    /// hide the timer, reset curTime and switch to Hide.
    /// </summary>
    public void CallBack(bool success)
    {
        pause = false;
        if (success)
        {
            animAnt?.SetTrigger("RewardedSaw");
        }
        else
        {
            psCloud.Play();
        }
        m_collider.enabled = false;
        canvas.gameObject.SetActive(false);
        animAnt?.SetBool("Displayed", false);
        curTime = 0;
        state = VIPAntState.Hide;
    }

    private void Update()
    {
        if (pause)
        {
            return;
        }
        switch (state)
        {
            case VIPAntState.Idle:
                if (curTime < readyTime)
                {
                    curTime += Time.deltaTime;
                    // When the wait ends the timer restarts from 0 whether or not the ant is
                    // shown, so with no ad ready the check repeats every readyTime seconds.
                    if (curTime >= readyTime)
                    {
                        curTime = 0;
                        if (IsADReady())
                        {
                            GetVipAnt();
                            vipAnt.gameObject.SetActive(true);
                            animAnt?.SetBool("Displayed", true);
                        }
                    }
                }
                break;
            case VIPAntState.Show:
                curTime += Time.deltaTime;
                // Example: with showTime 60, after 15 seconds the fill is 1 - 15/60 = 0.75.
                imgFill.fillAmount = 1 - curTime / showTime;
                if (curTime >= showTime)
                {
                    curTime = 0;
                    psCloud.Play();
                    m_collider.enabled = false;
                    canvas.gameObject.SetActive(false);
                    state = VIPAntState.Hide;
                    animAnt?.SetBool("Displayed", false);
                }
                break;
            case VIPAntState.Hide:
                break;
        }
    }

    /// <summary>
    /// Acts on the current state: in Idle it opens the ant for clicks and enters Show, and in Hide
    /// it resets the ant and returns to Idle. Show ignores the call.
    /// </summary>
    private void VipMoveComplete()
    {
        switch (state)
        {
            case VIPAntState.Idle:
                curTime = 0;
                m_collider.enabled = true;
                canvas.gameObject.SetActive(true);
                state = VIPAntState.Show;
                break;
            case VIPAntState.Show:
                break;
            case VIPAntState.Hide:
                // Rebind resets the animator, so the next appearance starts from its default
                // state.
                animAnt.Rebind();
                vipAnt.gameObject.SetActive(false);
                state = VIPAntState.Idle;
                break;
        }
    }

    bool IsADReady()
    {
        return true;
    }

    void GetVipAnt()
    {
        // The ant and its parts are fetched once and reused for every cycle, so VipMoveComplete is
        // subscribed only once.
        if (vipAnt != null)
        {
            return;
        }
        GameObject go = SingletonMonoBehavior<ObjPool>.Instance.GetGO("", "AntVIP Variant", transform);
        vipAnt = go.transform;
        vipAnt.position = spawnPos;
        animAnt = vipAnt.GetComponent<Animator>();
        vipAntAnim = vipAnt.GetComponent<VIPAntAnim>();
        vipAntAnim.callback += VipMoveComplete;
        // Child lookups use fixed paths inside the pooled ant. The collider and canvas start
        // hidden until VipMoveComplete enables them.
        psCloud = Util.GetChildControl<ParticleSystem>(go, "SpawnCloud (1)");
        m_collider = Util.GetChildControl<BoxCollider>(go, "Collider");
        m_collider.enabled = false;
        canvas = Util.GetChildControl<Canvas>(go, "Canvas");
        canvas.gameObject.SetActive(false);
        imgFill = Util.GetChildControl<Image>(go, "Canvas/imgFill");
    }
}
