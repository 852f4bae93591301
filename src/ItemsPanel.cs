/*
 * Shows the current world's item level and item count with a progress bar, or a completion marker
 * once the world is complete, along with an icon for the next world. World, item-count and
 * item-change messages all call the same Refresh, which reads WorldMgr and ItemsMgr directly and
 * ignores the message payload. InitCtrl must run before the first Refresh or InitMsg so the
 * controls exist.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemsPanel : MonoBehaviour
{
    private Image imgFill;
    private Image imgIcon;
    private Text txtLv;
    private Text txtCount;
    private Transform progress;
    private Transform itemsComplete;

    private string curIconStr;

    public void InitCtrl()
    {
        imgFill = Util.GetChildControl<Image>(gameObject, "progress/imgFill");
        imgIcon = Util.GetChildControl<Image>(gameObject, "progress/Icon/Image");
        txtLv = Util.GetChildControl<Text>(gameObject, "txtLv");
        txtCount = Util.GetChildControl<Text>(gameObject, "txtCount");
        progress = Util.GetChildControl<Transform>(gameObject, "progress");
        itemsComplete = Util.GetChildControl<Transform>(gameObject, "ItemsComplete");
    }

    public void OnPreOpen()
    {
        Refresh();
    }

    public void OnOpen()
    {
    }

    public void InitMsg()
    {
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.ItemsCountChange, ItemsCountChange);
        Send.RegisterMsg(SendType.ItemsChange, ItemsChange);
    }

    public void ClearMsg()
    {
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.ItemsCountChange, ItemsCountChange);
        Send.UnregisterMsg(SendType.ItemsChange, ItemsChange);
    }


    private void WorldChange(object[] objs)
    {
        Refresh();
    }

    private void ItemsCountChange(object[] objs)
    {
        Refresh();
    }

    private void ItemsChange(object[] objs)
    {
        Refresh();
    }

    private void Refresh()
    {
        int curWorldID = WorldMgr.Instance.curWorldID;

        var info = ItemsMgr.Instance.GetInfo(curWorldID);

        // Without info, the texts and bar keep their old values, but the icon is still updated
        // below.
        if (info != null)
        {
            txtLv.text = info.ItemLv + " / " + info.maxLv;
            txtCount.text = info.CurItemsCount + " / " + info.curItemsMaxCount;
            // The float cast avoids integer division: level 3 of 10 gives 0.3 instead of 0.
            imgFill.fillAmount = (float) info.ItemLv / info.maxLv;
            var isComplete = info.WorldComplete();
            // The progress group and the completion marker are shown exclusively of each other.
            progress.gameObject.SetActive(!isComplete);
            itemsComplete.gameObject.SetActive(isComplete);
        }

        // The fallback icon is used when the next world ID is not in worldDic or has no RefWorld
        // row.
        var str = "Dioramas_7/diorama";
        if (WorldMgr.Instance.worldDic.ContainsKey(curWorldID + 1))
        {
            var refWorld = RefWorld.GetRef(curWorldID + 1);
            if (refWorld != null)
            {
                str = refWorld.IconStr;
            }
        }

        // Reloads only when the icon string changes; curIconStr starts null, so the first Refresh
        // always sets a sprite.
        if (curIconStr != str)
        {
            curIconStr = str;
            // A "+" form such as "A+B" is passed as Load_UISpriteArray("UI", "A", "B"), and parts
            // after the second are ignored. A null result keeps the previous sprite, though
            // curIconStr is already updated.
            var arr = curIconStr.Split('+');
            if (arr.Length > 1)
            {
                var sprite = LocalAssetMgr.Instance.Load_UISpriteArray("UI", arr[0], arr[1]);
                if (sprite != null)
                {
                    imgIcon.sprite = sprite;
                }
            }
            else
            {
                // Strings without "+", including the fallback, are passed whole to SetSprite.
                ToolMgr.SetSprite(imgIcon,curIconStr);
            }
        }
    }
}
