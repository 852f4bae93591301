/*
 * Shows the player's gold as formatted text, refreshing it on gold-change messages, and plays a
 * dollar particle effect when asked to. InitCtrl must run before InitMsg, because InitMsg hooks
 * the background button that InitCtrl looks up, and ClearMsg undoes InitMsg. Clicks on the
 * background count toward opening the cheat window, and Update clears the count once two seconds
 * pass from the first click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CashPanel : MonoBehaviour
{
    private Text txtCash;
    private ParticleSystem psCash;
    private Button btnClick;
    private int maxClick = 5;
    private int clickCount;
    private float maxTime = 2;
    private float curTime;

    public void InitCtrl()
    {
        txtCash = Util.GetChildControl<Text>(gameObject, "BG/txtCash");
        psCash = Util.GetChildControl<ParticleSystem>(gameObject, "ParticleDollars");
        btnClick = Util.GetChildControl<Button>(gameObject, "BG");
    }

    public void OnPreOpen()
    {
        RefreshCash();
    }

    public void OnOpen()
    {
    }

    public void InitMsg()
    {
        Send.RegisterMsg(SendType.GoldChange, GoldChange);
        Send.RegisterMsg(SendType.PlayCashFx, PlayCashFx);
        btnClick.onClick.AddListener(OnCheatClick);
    }

    public void ClearMsg()
    {
        Send.UnregisterMsg(SendType.GoldChange, GoldChange);
        Send.UnregisterMsg(SendType.PlayCashFx, PlayCashFx);
        btnClick.onClick.RemoveListener(OnCheatClick);
    }


    /// <summary>
    /// Any gold-change message triggers a full re-read of CurrencyMgr's gold; the payload is
    /// ignored.
    /// </summary>
    private void GoldChange(object[] objs)
    {
        RefreshCash();
    }

    private void PlayCashFx(object[] objs)
    {
        psCash?.Play();
    }

    private void RefreshCash()
    {
        txtCash.text = AcNumMgr.ACNum(CurrencyMgr.Instance.Gold);
    }

    private void Update()
    {
        // Timing runs only after a first click, so all five clicks must land within maxTime of it.
        // For example, a fifth click at 1.8 s opens the window, but reaching 2 s after four clicks
        // resets the count to 0.
        if (clickCount > 0)
        {
            curTime += Time.deltaTime;
            if (curTime >= maxTime)
            {
                curTime = 0;
                clickCount = 0;
            }
        }
    }

    // 快速点五下打开作弊窗口
    private void OnCheatClick()
    {
        clickCount++;
        if (clickCount >= maxClick)
        {
            // Clears both counters so the next five-click window starts from zero.
            curTime = 0;
            clickCount = 0;
            Singleton<WindowMgr>.Instance.OpenWindow<CheatWindow>();
        }
    }
}
