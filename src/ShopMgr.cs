// 商店：正在使用的物品
public class ShopMgr : Singleton<ShopMgr>
{
    private const string USE_ITEM_ID = "UseItemId";

    /// <summary>
    /// Read and written through PlayerPrefs on each access; 0 when never saved.
    /// </summary>
    public int UseItemId
    {
        get => LocalSave.GetInt(USE_ITEM_ID, 0);
        set => LocalSave.SetInt(USE_ITEM_ID, value);
    }
}
