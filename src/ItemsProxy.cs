/*
 * Runs one pooled item model whose child pieces ants carry away. On first Init it collects the
 * pieces under the first child, orders them by z, and records each one's resting pose as a
 * PointData. A piece's index in that order is its piece ID. Reset, RecyclePiece and Loading use
 * the recorded poses to restore, hide or shrink a piece. Recycle puts back every piece before
 * returning the whole model to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsProxy : MonoBehaviour
{
    List<PointData> pointList = new List<PointData>{ };
    List<Transform> pieceList = new List<Transform> { };
    Transform pieceParent;
    public void Init()
    {
        pieceParent = transform.GetChild(0);
        InitItems();
        InitMsg();
        gameObject.SetActive(true);
    }
    private void OnDestroy()
    {
        ClearMsg();
    }
    private void InitMsg()
    {

    }

    private void ClearMsg()
    {

    }

    private void InitItems()
    {
        if (pieceParent == null)
        {
            return;
        }

        // A pooled model keeps its lists, so later Init calls do not collect pieces again.
        if (pieceList.Count > 0)
        {
            return;
        }

        foreach (Transform _piece in pieceParent)
        {
            // Children tagged "AntiAnt" are left out and never get a piece ID.
            if (_piece.tag == "AntiAnt")
            {
                continue;
            }

            pieceList.Add(_piece);
        }

        // Orders pieces by world z, so piece ID 0 has the lowest z.
        pieceList.Sort((piece_1, piece_2) => piece_1.position.z.CompareTo(piece_2.position.z));

        for (int index = 0; index < pieceList.Count; index++)
        {
            pointList.Add(new PointData(pieceList[index]));
        }
    }

    public void Reset(int hideCount = 0)
    {
        for (int index = 0; index < pieceList.Count; index++)
        {
            pieceList[index].SetParent(pieceParent);
            pieceList[index].localScale = Vector3.one;

            if (pointList.Count > index)
            {
                pieceList[index].localPosition = pointList[index].pos;
                pieceList[index].localEulerAngles = pointList[index].euler;
                pieceList[index].localScale = pointList[index].scale;
            }

            // Hides the first hideCount pieces. hideCount 3 hides IDs 0 to 2, and 0 shows all
            // pieces.
            pieceList[index].gameObject.SetActive(hideCount - 1 < index);
        }
    }

    public void Recycle()
    {
        for (int index = 0; index < pieceList.Count; index++)
        {
           RecyclePiece(pieceList[index]);
        }

        SingletonMonoBehavior<ObjPool>.Instance.Recycle(gameObject);
    }

    public Transform GetPiece(int pieceID)
    {
        if (pieceID >= 0 && pieceID < pieceList.Count)
        {
            return pieceList[pieceID];
        }

        return null;
    }

    public void RecyclePiece(Transform piece)
    {
        if (pieceList.Contains(piece))
        {
            // The piece is moved back under the piece parent and restored to its recorded pose
            // before being hidden.
            int pieceID = pieceList.IndexOf(piece);
            piece.SetParent(pieceParent);

            if (pieceID < pointList.Count)
            {
                piece.localPosition = pointList[pieceID].pos;
                piece.localEulerAngles = pointList[pieceID].euler;
                piece.localScale = pointList[pieceID].scale;
            }

            piece.gameObject.SetActive(false);
        }
    }

    public void Loading(int pieceID, float progress)
    {
        Transform piece = GetPiece(pieceID);
        if (piece != null)
        {
            Vector3 startScale = Vector3.one;
            if (pieceID < pointList.Count)
            {
                // Scale is taken from the recorded pose, not the current scale, so repeated calls
                // do not build on each other.
                startScale = pointList[pieceID].scale;
            }
            // progress 0 leaves the recorded scale, 1 gives zero, and 0.5 gives half.
            piece.localScale = Vector3.Lerp(startScale, Vector3.zero, progress);
        }
    }
}
