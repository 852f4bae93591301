/*
 * A window: one GameObject under UIRootTwoD, made on first use and kept. Instance makes it closed
 * and runs InitCtrl once, so a window can be set up before it opens. WindowMgr opens it (OnPreOpen,
 * shown, InitMsg, OnOpen; an open window only refreshes) and closes it (ClearMsg, OnClose, hidden).
 */
using UnityEngine;

public class BaseWindowWrapper<T> : MonoBehaviour where T : BaseWindowWrapper<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                go.transform.SetParent(UIRootTwoD.Instance.transform, false);
                go.SetActive(false);
                instance = go.AddComponent<T>();
                instance.InitCtrl();
            }
            return instance;
        }
    }

    protected virtual void InitCtrl() { }
    protected virtual void OnPreOpen() { }
    protected virtual void OnOpen() { }
    protected virtual void OnClose() { }
    protected virtual void InitMsg() { }
    protected virtual void ClearMsg() { }

    public void DoOpen()
    {
        bool isOpen = gameObject.activeSelf;
        OnPreOpen();
        gameObject.SetActive(true);
        if (!isOpen)
        {
            InitMsg();
        }
        OnOpen();
    }

    public void DoClose()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        ClearMsg();
        OnClose();
        gameObject.SetActive(false);
    }
}
