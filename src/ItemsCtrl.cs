/*
 * Shows the current world's item model, built from a pooled prefab, and rebuilds it whenever the
 * world or item changes. The model slides in from an offset to itemsPos. Pieces already taken, as
 * counted in the item info, are hidden, and loading progress shrinks the piece an ant is working
 * on. Piece lookups and position queries are passed through to the current ItemsProxy.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ItemsCtrl : SingletonMonoBehavior<ItemsCtrl>
{
    private ItemsProxy curItems;

    public void Init()
    {
        CreateItems();
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.ItemsChange, ItemsChange);
        Send.RegisterMsg(SendType.AntLoading, AntLoading);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.ItemsChange, ItemsChange);
        Send.UnregisterMsg(SendType.AntLoading, AntLoading);
    }

    private void WorldChange(object[] objs)
    {
        // Returns the old model to the pool before building the new one, so only one model stays
        // active.
        Recycle();
        CreateItems();
    }

    private void ItemsChange(object[] objs)
    {
        Recycle();
        CreateItems();
    }

    private void AntLoading(object[] objs)
    {
        int pieceID = (int)objs[0];
        float progress = (float)objs[1];
        curItems?.Loading(pieceID, progress);
    }

    private void Recycle()
    {
        curItems?.Recycle();
    }

    private void CreateItems()
    {
        // The item info for the current world is read without a null check.
        var itemsInfo = Singleton<ItemsMgr>.Instance.GetInfo(Singleton<WorldMgr>.Instance.curWorldID);
        RefItems refData = RefItems.GetRef(itemsInfo.CurItemsID);

        if (refData != null)
        {
            // The prefab path is built from the item's world and its name.
            curItems = SingletonMonoBehavior<ObjPool>.Instance.GetGO("Items/World_" + refData.WorldID, refData.Name, transform).AddMissingComponent<ItemsProxy>();
            curItems.transform.position = itemsPos + offsetPos;
            // Starts 20 units to the right of itemsPos and slides into place over half a second.
            curItems.transform.DOMove(itemsPos, 0.5f);
            curItems.Init();
            // Hides as many pieces as the item info says are already taken.
            curItems.Reset(itemsInfo.CurItemsCount);
        }

        if (itemsInfo.IsComplete())
        {
            itemsInfo.ShowItemsCompleteReward();
        }
    }

    public Vector3 itemsPos = new Vector3(0, 0, 7.5f);
    private Vector3 offsetPos = new Vector3(20, 0, 0);
    List<Transform> pieceList = new List<Transform>{ };
    public Transform GetPiece(int pieceID)
    {
        return curItems?.GetPiece(pieceID);
    }

    public Vector3 GetPiecePos(Transform piece)
    {
        Vector3 pos = piece.position;
        // Shifts a piece's position by how far the model still is from itemsPos, so a piece reads
        // at its resting place while the model is sliding in.
        Vector3 posOffset = itemsPos - curItems.transform.position;
        pos += posOffset;
        return pos;
    }

    public void RecyclePiece(Transform piece)
    {
        curItems?.RecyclePiece(piece);
    }
}
