public class SuperAntMgr : Singleton<SuperAntMgr>
{
    public AntType curUseType = AntType.None;

    public void Init()
    {
    }

    public void Update()
    {
    }

    public int GetCount(AntType type)
    {
        return 0;
    }

    public static string GetIconStr(AntType type)
    {
        return type.ToString();
    }
}
