/// <summary>
/// Opens or closes a window by calling DoOpen or DoClose on its BaseWindowWrapper singleton.
/// </summary>
public class WindowMgr : Singleton<WindowMgr>
{
    public void OpenWindow<T>() where T : BaseWindowWrapper<T>
    {
        BaseWindowWrapper<T>.Instance.DoOpen();
    }

    public void CloseWindow<T>() where T : BaseWindowWrapper<T>
    {
        BaseWindowWrapper<T>.Instance.DoClose();
    }
}
