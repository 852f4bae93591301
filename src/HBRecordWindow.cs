/*
 * Lists withdrawal records from HBSDKMgr.recordList and rebuilds the list before opening and on
 * each HBWithDrawRecord message. Rows are pooled HBRecordView wrappers cloned from a hidden
 * template row under the same layout parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HBRecordWindow : BaseWindowWrapper<HBRecordWindow>
{
    Button btnClose;
    GameObject viewPrefab;
    /// <summary>
    /// The pool only grows, and surplus rows are hidden rather than destroyed.
    /// </summary>
    List<HBRecordView> viewList = new List<HBRecordView>();

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "imgBG/btnClose");
        viewPrefab = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/view").gameObject;
        // The template stays hidden so it never appears as an empty row, and clones start inactive
        // until SetData activates them.
        viewPrefab.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        RefreshUI();
    }

    protected override void OnOpen()
    {
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        Send.RegisterMsg(SendType.HBWithDrawRecord, HBWithDrawRecord);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        Send.UnregisterMsg(SendType.HBWithDrawRecord, HBWithDrawRecord);
    }

    void HBWithDrawRecord(params object[] objs)
    {
        RefreshUI();
    }

    void OnCloseClick()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<HBRecordWindow>();
    }

    void RefreshUI()
    {
        var list = Singleton<HBSDKMgr>.Instance.recordList;

        HBRecordView record = null;
        // With 5 records and 3 pooled rows, rows 0–2 are reused and 3–4 are created; with 2
        // records later, rows 0–1 are filled and 2–4 are hidden.
        for (int i = 0; i < list.Count; i++)
        {
            if (viewList.Count <= i)
            {
                record = new HBRecordView(Instantiate(viewPrefab, viewPrefab.transform.parent));
                viewList.Add(record);
            }
            else
                record = viewList[i];

            record.SetData(list[i]);
        }

        for (int i = list.Count; i < viewList.Count; i++)
        {
            viewList[i].ClearData();
        }
    }
}
