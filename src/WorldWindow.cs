/*
 * Lists every world in WorldMgr.worldDic, by Index, as WorldView rows cloned from a hidden
 * template; RefreshUI runs on each open and after an unlock, reusing existing views and cloning
 * only as many more as the list has outgrown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 地图列表
public class WorldWindow : BaseWindowWrapper<WorldWindow>
{
    Button btnClose;
    GameObject viewPrefab;
    List<WorldView> viewList = new List<WorldView>();

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "imgBG/btnClose");
        viewPrefab = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/view").gameObject;
        // Hidden so the template itself never shows; its clones start inactive.
        viewPrefab.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        RefreshUI();
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
    }

    void OnCloseClick()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<WorldWindow>();
    }

    public void RefreshUI()
    {
        List<WorldInfo> list = new List<WorldInfo>(Singleton<WorldMgr>.Instance.worldDic.Values);
        // Dictionary order isn't defined, so sorting keeps the rows in Index order.
        list.Sort((a, b) => a.Index.CompareTo(b.Index));
        for (int i = 0; i < list.Count; i++)
        {
            if (viewList.Count <= i)
            {
                viewList.Add(new WorldView(Instantiate(viewPrefab, viewPrefab.transform.parent)));
            }
            viewList[i].SetData(list[i]);
        }
    }
}
