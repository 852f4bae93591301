/*
 * Recycles scene objects and caches loaded assets, keyed by a path-plus-name string. GetGO hands
 * out a pooled object, or instantiates one from a cached or newly loaded prefab, and names it with
 * the key. Recycle deactivates an object and files it under its current name, so an object that
 * was renamed goes back to a different list. GetObj reuses assets or loads them through
 * Load_Asset, storing them in the same dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 缓冲池
/// </summary>
public class ObjPool : SingletonMonoBehavior<ObjPool>
{
    /// <summary>
    /// Maps each key to its idle objects or cached assets; GetGO and GetObj take from index 0.
    /// </summary>
    private Dictionary<string, ArrayList> poolDic = new Dictionary<string, ArrayList>();

    /// <summary>
    /// Loaded prefabs, keyed by path and name like the pool.
    /// </summary>
    private Dictionary<string, GameObject> prefabDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 得到游戏物体
    /// </summary>
    /// <param name="path">Resources下的路径</param>
    /// <param name="prefabName">名称</param>
    /// <param name="reUse">取对象池最后一个</param>
    public GameObject GetGO(string path, string prefabName, Transform parentTrans, bool isReset = true, bool reUse = false)
    {
        // Path "UI" with name "Coin" gives "UI/Coin", and an empty path gives just "Coin".
        string hashKey = (string.IsNullOrEmpty(path) ? "" : path + "/") + prefabName;
        GameObject go;
        // 对象池存在该物体，并且数量大于0
        if (poolDic.ContainsKey(hashKey) && poolDic[hashKey].Count > 0)
        {
            ArrayList poolList = poolDic[hashKey];
            go = poolList[0] as GameObject;

            // With reUse the list is left intact. The first inactive entry is taken, or the last
            // entry when all are active, and it keeps its parent and name.
            if (reUse)
            {
                for (int i = 0; i < poolList.Count; i++)
                {
                    go = poolList[i] as GameObject;
                    if (!go.activeSelf)
                    {
                        break;
                    }
                }
            }
            else
            {
                //删掉/取出对象
                poolList.RemoveAt(0);
                go.transform.SetParent(parentTrans);
                // Naming the object with its key lets Recycle file it back under the same list.
                go.name = hashKey;
            }
        }
        else
        {
            if (prefabDic.ContainsKey(hashKey))
            {
                go = Instantiate(prefabDic[hashKey], parentTrans);
            }
            else
            {
                GameObject prefabObj = Singleton<LocalAssetMgr>.Instance.Load_Prefab(hashKey);
                go = Instantiate(prefabObj, parentTrans);
                // The loaded prefab is cached, so later misses for this name instantiate without
                // loading again.
                prefabDic.Add(hashKey, prefabObj);
            }

            go.name = hashKey;
        }
        // 是否复制初始化
        if (isReset)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
        }
        go.SetActive(true);

        return go;
    }

    /// <summary>
    /// 回收游戏物体 isResetParent:是否需要重置父级 
    /// </summary>
    public GameObject Recycle(GameObject o, bool isResetParent = false)
    {
        //这个hashCode就是我们上面说的，预设体通过find方法或者clone出来的游戏物体的名字
        string hashKey = o.name;

        //判断对象池里面有没有存储这个游戏物体
        if (!poolDic.ContainsKey(hashKey))
        {
            //如果对象池里面没有存储这个游戏物体，那么就创建一个ArrayList进行存储
            poolDic[hashKey] = new ArrayList() { o };
        }
        else
        {
            //如果对象池中存在当前游戏物体，再在列表后面添加相应数据
            poolDic[hashKey].Add(o);
        }
        // Without isResetParent, the object stays under its current parent while it is inactive.
        if (isResetParent)
            o.transform.SetParent(this.transform);
        //改变状态，进行回收
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// 得到资源对象
    /// </summary>
    public T GetObj<T>(string path, string prefabName, bool reUse = false) where T : UnityEngine.Object
    {
        string hashKey = (string.IsNullOrEmpty(path) ? "" : path + "/") + prefabName;
        T thisT = default(T);

        if (poolDic.ContainsKey(hashKey) && poolDic[hashKey].Count > 0)
        {
            ArrayList poolList = poolDic[hashKey];
            thisT = poolList[0] as T;
            // With reUse, the asset stays at the front and is returned again on later calls;
            // otherwise it leaves the list.
            if (reUse == false)
            {
                poolList.RemoveAt(0);
            }
        }
        else
        {
            thisT = Load_Asset<T>(path, prefabName);
            if (thisT == null)
            {
                return thisT;
            }
            // A freshly loaded asset is also stored under its key, so the next call finds it and,
            // without reUse, takes it out of the list.
            if (poolDic.ContainsKey(hashKey))
            {
                poolDic[hashKey].Add(thisT);
            }
            else
            {
                ArrayList arr = new ArrayList();
                arr.Add(thisT);
                poolDic[hashKey] = arr;
            }
        }
        // Renames the returned asset itself to the key on every call.
        thisT.name = hashKey;
        return thisT;


    }
    /// <summary>
    /// 加载资源
    /// </summary>
    public T Load_Asset<T>(string path, string name) where T : UnityEngine.Object
    {
        string hashKey = (string.IsNullOrEmpty(path) ? "" : path + "/") + name;
        // Loads from a Resources folder; on failure it logs the key and returns null.
        T thisT = (Resources.Load(hashKey, typeof(T)) as T);
        if (thisT == null)
        {
            Debug.LogError("Failed Load_Asset from " + hashKey);
        }
        return thisT;
    }
}
