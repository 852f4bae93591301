/*
 * One upgrade button of UpgradePanel: the upgrade's name, its level, the price of the next level
 * (MAX at the top) and a mask while it can't be bought. A tap buys the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBtnView
{
    private GameObject go;
    private UpgradeType type;
    private UpgradeInfo info;

    private Button btnClick;
    private Text txtName;
    private Text txtLv;
    private Text txtCost;
    private Image imgMask;

    public UpgradeBtnView(GameObject _go, UpgradeType _type)
    {
        go = _go;
        type = _type;

        btnClick = go.GetComponent<Button>();
        btnClick.onClick.AddListener(OnClick);
        txtName = Util.GetChildControl<Text>(go, "txtName");
        txtLv = Util.GetChildControl<Text>(go, "txtLv");
        txtCost = Util.GetChildControl<Text>(go, "txtCost");
        imgMask = Util.GetChildControl<Image>(go, "imgMask");

        txtName.text = type.ToString();
        go.name = type.ToString();
        go.SetActive(true);
    }

    public void SetData(UpgradeInfo _info)
    {
        info = _info;
        if (info == null)
        {
            return;
        }

        txtLv.text = "Lv." + info.GetLv(type);
        txtCost.text = info.IsMax(type) ? "MAX" : AcNumMgr.ACNum(info.GetCost(type));
        imgMask.gameObject.SetActive(!info.CanLvUp(type));
    }

    private void OnClick()
    {
        info?.LvUp(type);
    }
}
