/*
 * Binds one shop item GameObject to a ShopItemInfo. The constructor hooks the button once, SetData
 * shows the item and ClearData hides it and drops the data. A click does something only when the
 * item is usable: it records the item's id with ShopMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopItemView
{
    private ShopItemInfo shopItemInfo;
    private GameObject itemGo;
    private Button btnClick;

    public ShopItemView(GameObject _itemGo)
    {
        this.itemGo = _itemGo;
        btnClick = itemGo.GetComponent<Button>();
        btnClick.onClick.AddListener(OnClick);
    }

    public void SetData(ShopItemInfo itemInfo)
    {
        shopItemInfo = itemInfo;
        itemGo.SetActive(true);
        Refresh();
    }

    public void ClearData()
    {
        this.shopItemInfo = null;
        itemGo.SetActive(false);
    }

    private void Refresh()
    {

    }

    private void OnClick()
    {
        // Clicks on items in any other state do nothing.
        if (shopItemInfo.itemState == ShopItemState.CanUse)
        {
            Singleton<ShopMgr>.Instance.UseItemId = shopItemInfo.refShop.ItemId;
            return;
        }

    }
}
