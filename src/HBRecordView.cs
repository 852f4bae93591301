/*
 * Wraps one withdrawal-record row, caching its text and image children in the constructor. SetData
 * fills the row from a record and shows it, and ClearData hides it so the row can be reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class HBRecordView
{
    public GameObject go;

    Text txtDate;
    Text txtMoney;
    Text txtDesc;
    Image imgState;
    Text txtState;

    HBWithDrawRecordData data;

    string strColorSuccess = "25AE26";
    string strColorFail = "B43445";

    public HBRecordView(GameObject _go)
    {
        go = _go;

        txtDate = Util.GetChildControl<Text>(go, "txtDate");
        txtMoney = Util.GetChildControl<Text>(go, "txtMoney");
        txtDesc = Util.GetChildControl<Text>(go, "txtDesc");
        imgState = Util.GetChildControl<Image>(go, "imgState");
        txtState = Util.GetChildControl<Text>(go, "imgState/txtState");
    }

    public void SetData(HBWithDrawRecordData _data)
    {
        // A null record leaves the previous texts and colors in place but still activates the row.
        data = _data;

        if (data != null)
        {
            txtDate.text = data.date;
            txtMoney.text = data.amount + "元";
            // The amount uses the fail color only for status 2, and the state text uses the
            // success color only for status 1 and white otherwise.
            txtMoney.color = ToolMgr.HtmlToColor(data.status==2? strColorFail: strColorSuccess);
            
            txtDesc.text = data.info;
            txtState.text = data.msg;
            txtState.color = ToolMgr.HtmlToColor(data.status == 1 ? strColorSuccess : "FFFFFF");

            // Only statuses 1, 2 and 6 set the image color, so any other status keeps whatever
            // color a reused row had before.
            switch (data.status)
            {
                case 1:
                    imgState.color = ToolMgr.HtmlToColor("93FE8D");
                    break;

                case 2:
                    imgState.color = ToolMgr.HtmlToColor("B43445");
                    break;

                case 6:
                    imgState.color = ToolMgr.HtmlToColor("CD954B");
                    break;
            }
        }

        go.SetActive(true);
    }

    public void ClearData()
    {
        go.SetActive(false);
    }
}
