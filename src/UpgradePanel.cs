/*
 * Builds one button view for each UpgradeType value by cloning a hidden template button, then
 * pushes the current world's upgrade info into every view when the panel opens or when gold,
 * upgrades or the world change. InitCtrl must run once before RefreshData; a second call appends
 * another full set of clones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{
    private Transform btnPrefab;
    private List<UpgradeBtnView> btnViewList = new List<UpgradeBtnView>();

    public void InitCtrl()
    {
        btnPrefab = Util.GetChildControl<Transform>(gameObject, "Buttons/Button");
        // The template stays hidden, and the clones copy its inactive state.
        btnPrefab.gameObject.SetActive(false);
        foreach (UpgradeType type in Enum.GetValues(typeof(UpgradeType)))
        {
            // Clones go under the template's parent in enum order, which sets their sibling order.
            var btnGo = Instantiate(btnPrefab.gameObject, btnPrefab.parent);
            UpgradeBtnView btnView = new UpgradeBtnView(btnGo, type);
            btnViewList.Add(btnView);
        }
    }

    public void OnPreOpen()
    {
        RefreshData();
    }

    public void OnOpen()
    {
    }

    public void InitMsg()
    {
        Send.RegisterMsg(SendType.GoldChange, GoldChange);
        Send.RegisterMsg(SendType.UpgradeChange, UpgradeChange);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
    }

    public void ClearMsg()
    {
        Send.UnregisterMsg(SendType.GoldChange, GoldChange);
        Send.UnregisterMsg(SendType.UpgradeChange, UpgradeChange);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
    }


    private void GoldChange(object[] objs)
    {
        RefreshData();
    }

    private void UpgradeChange(object[] objs)
    {
        RefreshData();
    }

    private void WorldChange(object[] objs)
    {
        RefreshData();
    }

    private void RefreshData()
    {
        // One lookup per refresh: every view gets the same info object and was built with its own
        // type.
        UpgradeInfo info = UpgradeMgr.Instance.GetUpgradeInfo(WorldMgr.Instance.curWorldID);
        for (int i = 0; i < btnViewList.Count; i++)
        {
            btnViewList[i].SetData(info);
        }
    }
}
