/*
 * What Unity's first scene holds: it loads the tables, starts the managers, opens MainWindow with
 * the HUD parts that the Unity prefab holds, places the camera over the ground and starts the
 * battle. On quit it saves the time for the offline reward.
 */
using System.Collections.Generic;
using Daldatix.PlayTheBall.Vibration;
using UnityEngine;

public class GameMain : MonoBehaviour
{
    private void Awake()
    {
        // Tables are loaded before any manager's Init, because ItemsMgr and ItemsInfo read
        // RefWorld and RefItems when they start.
        RefBase.Load("World", RefWorld.cacheMap);
        RefBase.Load("Items", RefItems.cacheMap);
        RefBase.Load("Language", RefLanguage.cacheMap);

        Singleton<CurrencyMgr>.Instance.Init();
        Singleton<UpgradeMgr>.Instance.Init();
        Singleton<WorldMgr>.Instance.Init();
        Singleton<ItemsMgr>.Instance.Init();
        Singleton<AntMgr>.Instance.Init();
        Singleton<DoubleRewardMgr>.Instance.Init();
        Singleton<SuperAntMgr>.Instance.Init();
        Singleton<BattleMgr>.Instance.Init();
        Singleton<PlayerMgr>.Instance.Init();

        // MainWindow is opened first so that its object exists. The HUD scripts below are attached
        // by paths relative to it, and HBDropCtrl.Init later looks up its Root/HBDropPos.
        Singleton<WindowMgr>.Instance.OpenWindow<MainWindow>();
        GameObject main = BaseWindowWrapper<MainWindow>.Instance.gameObject;
        main.AddMissingComponent<VibrationController>();
        Util.AddMissingComponent<Adapt>(Util.GetChildControl<Transform>(main, "Root"));
        Util.AddMissingComponent<HBPanel>(Util.GetChildControl<Transform>(main, "Root/HBPanel"));
        Util.AddMissingComponent<FlyRewardProxy>(Util.GetChildControl<Transform>(main, "Root/FlyRewardProxy"));
        // This is the same three kinds in the same order as DoubleRewardMgr's rotation.
        Util.AddMissingComponent<DoubleRewardProxy>(Util.GetChildControl<Transform>(main, "Root/DoubleRewardProxy")).typeList =
            new List<DoubleRewardType> { DoubleRewardType.Cash, DoubleRewardType.Speed, DoubleRewardType.Ant };
        Util.AddMissingComponent<SuperAntPanel>(Util.GetChildControl<Transform>(main, "Root/SuperAntPanel"));
        Util.AddMissingComponent<PermanentHB>(Util.GetChildControl<Transform>(main, "Root/PermanentHB"));
        Util.AddMissingComponent<HBGetInfoProxy>(Util.GetChildControl<Transform>(main, "Root/HBGetInfoProxy"));

        Transform cameraTrans = SingletonMonoBehavior<CameraCtrl>.Instance.m_camera.transform;
        // The camera sits 30 units up, pitched 90 degrees to look straight down, and 4 units along
        // z.
        cameraTrans.position = new Vector3(0, 30, 4);
        cameraTrans.eulerAngles = new Vector3(90, 0, 0);

        SingletonMonoBehavior<CashFxCtrl>.Instance.Init();
        // HBMgr gets its own object here, and HBSDKMgr later reaches it through the
        // SingletonMonoBehavior instance when a claim succeeds.
        new GameObject("HBMgr").AddComponent<HBMgr>();
        SingletonMonoBehavior<HBDropCtrl>.Instance.Init();
        SingletonMonoBehavior<BattleCtrl>.Instance.Init();
        SingletonMonoBehavior<BattleCtrl>.Instance.InitCtrl();
        // The battle starts only after every manager and controller above has been initialised.
        Singleton<BattleMgr>.Instance.StartBattle();
    }

    private void OnApplicationQuit()
    {
        // The quit time is stored so the offline reward can be reckoned at the next start.
        Singleton<OfflineMgr>.Instance.SaveQuitTime();
    }
}
