/*
 * Drops a red packet into a free slot each time the SDK's drop cooldown passes, and frees a slot
 * when RemoveHBDrop names its packet. The three slots are pos0 to pos2 under MainWindow's
 * Root/HBDropPos. Until Init fills them, Update finds no free slot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 红包掉落：每隔冷却时间往空位掉一个红包，领取后空出位置
/// </summary>
public class HBDropCtrl : SingletonMonoBehavior<HBDropCtrl>
{
    List<HBDropPos> posList = new List<HBDropPos>();
    float dropTime;
    float curTime;

    public void Init()
    {
        GameObject root = Util.GetChildControl<Transform>(BaseWindowWrapper<MainWindow>.Instance.gameObject, "Root/HBDropPos").gameObject;
        for (int i = 0; i < 3; i++)
        {
            posList.Add(new HBDropPos(Util.GetChildControl<Transform>(root, "pos" + i).gameObject));
        }
        dropTime = Singleton<HBSDKMgr>.Instance.GetHBCD(HBCDType.Drop);
        Send.RegisterMsg(SendType.RemoveHBDrop, RemoveHBDrop);
    }

    void Update()
    {
        curTime += Time.deltaTime;
        // The timer restarts after every attempt, even when all slots are full, so a freed slot
        // waits up to one full cooldown.
        if (curTime < dropTime)
        {
            return;
        }
        curTime = 0;
        HBDropPos pos = posList.Find(p => p.hbDrop == null);
        if (pos != null)
        {
            pos.hbDrop = Util.AddMissingComponent<HBDropProxy>(SingletonMonoBehavior<ObjPool>.Instance.GetGO("HB", "HBDrop", pos.go.transform));
            pos.hbDrop.Init(Singleton<HBSDKMgr>.Instance.GetHBConfig(HBSDKMgr.REWARD_ID_DROP));
            pos.hbDrop.SetPos();
            pos.hbDrop.Drop();
        }
    }

    void RemoveHBDrop(object[] objs)
    {
        // Slots are matched by reference to the proxy, and a packet no slot holds is ignored.
        HBDropPos pos = posList.Find(p => p.hbDrop == (HBDropProxy)objs[0]);
        if (pos != null)
        {
            SingletonMonoBehavior<ObjPool>.Instance.Recycle(pos.hbDrop.gameObject);
            pos.hbDrop = null;
        }
    }
}
