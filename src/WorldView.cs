/*
 * One world in WorldWindow: its name and state. Tapping it uses an unlocked world, or unlocks a
 * locked one that WorldInfo.CanUnlock allows.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldView
{
    public GameObject go;

    Text txtName;
    Text txtState;
    Button btnClick;

    WorldInfo info;

    public WorldView(GameObject _go)
    {
        go = _go;
        txtName = Util.GetChildControl<Text>(go, "txtName");
        txtState = Util.GetChildControl<Text>(go, "txtState");
        btnClick = go.GetComponent<Button>();
        btnClick.onClick.AddListener(OnClick);
    }

    public void SetData(WorldInfo _info)
    {
        info = _info;
        // A world with no table row shows its index instead, e.g. 3.
        RefWorld refWorld = RefWorld.GetRef(info.Index);
        txtName.text = refWorld != null ? refWorld.WorldName : info.Index.ToString();

        switch (info.State)
        {
            case WorldState.Cur:
                txtState.text = "Using";
                break;
            case WorldState.Unlock:
                txtState.text = "Use";
                break;
            default:
                // CanUnlock is tested before NextUnlock, so the hint shows only when the world
                // can't be unlocked yet.
                txtState.text = info.CanUnlock() ? "Unlock" : info.NextUnlock() ? "Complete the last world" : "Locked";
                break;
        }
        // Views are cloned from WorldWindow's hidden template and come out inactive, so this is
        // what shows them.
        go.SetActive(true);
    }

    private void OnClick()
    {
        // Cur matches no case, so tapping the world in use does nothing and leaves the window
        // open.
        switch (info.State)
        {
            case WorldState.Unlock:
                info.Use();
                // Use comes first, then the window closes; an unlock below leaves it open.
                Singleton<WindowMgr>.Instance.CloseWindow<WorldWindow>();
                break;
            case WorldState.Lock:
                if (info.CanUnlock())
                {
                    info.Unlock();
                    // Redraws every view from WorldMgr's list, not only this one.
                    BaseWindowWrapper<WorldWindow>.Instance.RefreshUI();
                }
                break;
        }
    }
}
