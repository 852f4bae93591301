/*
 * Loads prefabs and sprites from Resources. A sprite's path is folder, sheet and name joined by
 * "/".
 */
using UnityEngine;

// 本地资源加载（Resources）
public class LocalAssetMgr : Singleton<LocalAssetMgr>
{
    public GameObject Load_Prefab(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    public Sprite Load_UISpriteArray(string folder, string sheet, string spriteName)
    {
        return Resources.Load<Sprite>(folder + "/" + sheet + "/" + spriteName);
    }
}
