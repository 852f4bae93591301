/*
 * Receives SDK callback messages as JSON text on a scene component and routes each one by its
 * action field to the matching handler on a shared manager, handing over the jsonData field as a
 * string. A message missing either field is logged as an error and dropped. The plain classes
 * alongside describe payload shapes for withdraw configs, withdraw records, bind results and
 * toasts.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class NewHBWithDrawConfig
{
    public int fjAccount;
    public string withdrawConfigs;
}
public class HBWithDrawRecordData
{
    public int id;
    public string date;
    public float amount;
    public int status;
    public string msg;
    public string info;
}
public class WXBindInfo
{
    public int code;
    public string msg;
}
public class ToastMsg
{
    public string msg;
}
public class XSSdkCallback : MonoBehaviour
{
    public void callback(string jsonCallbackData)
    {
        Debug.Log("【Callback】 :" + jsonCallbackData);
        // The cast requires the top-level JSON to be an object, so an array or non-JSON text
        // throws here. A missing key yields null rather than throwing.
        JObject args = (JObject)JsonConvert.DeserializeObject(jsonCallbackData);
        JToken action = args["action"];
        JToken jsonData = args["jsonData"];
        if (action != null)
        {
            string actionString = action.ToString();
            if (jsonData != null)
            {
                // For an object or array this gives indented JSON text, and for a string value the
                // bare text without quotes.
                string jsonDataString = jsonData.ToString();
                switch (actionString)
                {
                    case "beans_add_sync":
                        Singleton<HBSDKMgr>.Instance.HBBeansAddCallback(jsonDataString);
                        break;
                    case "redpacket_got":
                        Singleton<HBSDKMgr>.Instance.HBGetResultCallback(jsonDataString);
                        break;
                    case "withdraw":
                        Singleton<HBSDKMgr>.Instance.WithDraw(jsonDataString);
                        break;
                    case "withdraw_record":
                        Singleton<HBSDKMgr>.Instance.WithDraw_Record(jsonDataString);
                        break;
                    case "level_reward":
                        Singleton<HBSDKMgr>.Instance.LvRewardCallback(jsonDataString);
                        break;
                    // The four ad actions share one handler, which also gets the action name to
                    // tell them apart.
                    case "ad_play":
                    case "ad_error":
                    case "ad_over":
                    case "ad_cd":
                        Singleton<HBSDKMgr>.Instance.ADCallback(actionString, jsonDataString);
                        break;
                    case "wxbind":
                        Singleton<HBSDKMgr>.Instance.WXBindCallBack(jsonDataString);
                        break;
                    case "toast":
                        Singleton<HBSDKMgr>.Instance.Toast(jsonDataString);
                        break;
                    // This case ignores the payload, though jsonData must still be present to
                    // reach it.
                    case "withdraw_redot":
                        SingletonMonoBehavior<HBMgr>.Instance.RefreshDotTip();
                        //主界面红点数据刷新
                        Send.SendMsg(SendType.HBCheckRedDot);
                        break;
                    // Unknown actions are only logged, so new SDK actions do nothing until a case
                    // is added.
                    default:
                        Debug.LogError("【Callback】action :" + actionString + " not implemented");
                        break;
                }
            }
            else
            {
                Debug.LogError("【Callback】action " + actionString + " jsonData error");
            }
        }
        else
        {
            Debug.LogError("【Callback】action not found");
        }
    }
}
