/*
 * Wraps one pooled ant object and moves it from a state and a time that are supplied from outside.
 * m_Update runs ChangeState, then Move. ChangeState does its work only when the state changes: it
 * sets animator flags, picks the start and end points, attaches carried pieces and starts a
 * rotation tween. Move runs on every update and lerps the ant along the leg for its current state,
 * using curTime/maxTime. startPos, finalPos and lastPos are shared between the two, so each state
 * relies on the points the previous state left behind.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AntProxy
{
    public GameObject go;
    /// <summary>
    /// -1 means no target piece; Recycle sets it back to -1.
    /// </summary>
    public int pieceID = -1;
    public Vector3 startPos;  // 起始点
    public Vector3 finalPos;  // 终点
    public AntState state;  // 状态
    public Animator animAnt; // 蚂蚁动画

    private ParticleSystem psSpeed;  // PS
    private ParticleSystem psStrength; // PS

    /// <summary>
    /// When true, Init sets IsSpawned to false; it is cleared once the ant reaches IntoHole.
    /// </summary>
    private bool newAdd;  // 是否新添加
    /// <summary>
    /// Pieces parented under piecesParent and stacked 0.5 units apart; all are handed back to
    /// ItemsCtrl on Idle or on recycle.
    /// </summary>
    private List<Transform> pieceList = new List<Transform>();  // 糖果碎片列表

    public Transform piecesParent;   // 碎片父节点
    public float rotTime = 0.75f;   // 旋转时间

    private Vector3 offsetDir = new Vector3(0, 0, 0.75f);  // 蚂蚁出口偏离值

    /// <summary>
    /// Only one rotation tween runs at a time, because Rotate kills the previous one first.
    /// </summary>
    private Tweener tweener;  // 缓动

    public float moveSpeed;  // 移动速度
    public Vector3 lastPos;   // 上次位置

    private TrailRenderer trail;

    private ParticleSystem psDoubleSpeed;  // 双倍速度PS

    /// <summary>
    /// If either this or clickAcc is set, psDoubleSpeed plays while the ant is in Walk or Back;
    /// both are cleared by Recycle.
    /// </summary>
    private bool doubleSpeed = false;
    private bool clickAcc = false;


    /// <summary> 初始化 </summary>
    public virtual void Init(GameObject _go, AntState _state, int _pieceID, bool _newAdd = false)
    {
        go = _go;
        state = _state;
        pieceID = _pieceID;
        newAdd = _newAdd;

        animAnt = Util.GetChildControl<Animator>(go, "Ant");

        psSpeed = Util.GetChildControl<ParticleSystem>(go, "Ant/SpeedUpFX");
        psSpeed.gameObject.SetActive(false);

        psStrength = Util.GetChildControl<ParticleSystem>(go, "Ant/StrengthUpFX");
        psStrength.gameObject.SetActive(false);

        piecesParent = Util.GetChildControl<Transform>(go, "Ant/Pieces");
        trail = Util.GetChildControl<TrailRenderer>(go, "Ant/Body/SpeedTrail");
        trail.gameObject.SetActive(false);

        psDoubleSpeed = Util.GetChildControl<ParticleSystem>(go, "Ant/speedX2");

        // Resets the animator, since the object may come back from the pool with old parameters; a
        // newly added ant starts with IsSpawned false.
        animAnt.Rebind();
        animAnt.SetBool("IsSpawned", !newAdd);

        // moveSpeed is 0 on a new proxy, so this sets it to 1 and the animator Speed to 1.5.
        SetSpeed();
    }

    /// <summary> 回收 </summary>
    public void Recycle()
    {
        // Stops the tween and returns the pieces before the object itself goes back to the pool.
        tweener?.Kill();
        animAnt?.Rebind();
        RecyclePiece();

        state = AntState.Idle;
        pieceID = -1;
        doubleSpeed = false;
        clickAcc = false;

        ObjPool.Instance.Recycle(go);
    }

    /// <summary> 数据更新 </summary>
    public virtual void m_Update(AntState _state, float curTime, float maxTime, int _pieceID)
    {
        // The current state is passed as preState, so the transition work runs once per change,
        // while Move runs on every update.
        ChangeState(state, _state, _pieceID);

        Move(curTime, maxTime);
    }

    /// <summary> 状态改变 </summary>
    public virtual void ChangeState(AntState preState, AntState _state, int _pieceID)
    {
        if (preState != _state)
        {
            state = _state;

            animAnt?.SetBool("InHole", state == AntState.Walk || state == AntState.IntoHole);
            animAnt?.SetBool("IsSpawned", true);
            animAnt?.SetBool("Eating", state == AntState.Loading);

            // The boost particle is toggled here only while a boost is active; otherwise it is
            // left as it is.
            if (clickAcc || doubleSpeed)
            {
                if (state == AntState.Walk || state == AntState.Back)
                {
                    psDoubleSpeed.Play();
                }
                else
                {
                    psDoubleSpeed.Stop();
                }
            }

            switch (state)
            {
                case AntState.Idle:
                    RecyclePiece();
                    break;
                case AntState.OutHole:
                    pieceID = _pieceID;
                    finalPos = AntCtrl.Instance.GetTargetPos(pieceID);
                    // The heading must be set before SetHolePos, because the exit point is
                    // computed from the ant's forward direction.
                    go.transform.forward = finalPos - startPos;

                    SetHolePos();
                    go.transform.position = startPos;
                    break;
                case AntState.Walk:
                    break;
                case AntState.Loading:

                    SetLine(AntCtrl.Instance.GetSpawnPos(AntState.Idle), finalPos);
                    break;
                case AntState.SeekItems:
                    // Takes the current piece before pieceID changes, then walks from the old
                    // target to the new one; the turn lasts rotTime/moveSpeed/2, for example
                    // 0.75/1/2 = 0.375 s.
                    GetPiece();

                    pieceID = _pieceID;
                    lastPos = finalPos;
                    finalPos = AntCtrl.Instance.GetTargetPos(pieceID);

                    Rotate(finalPos - lastPos, rotTime / moveSpeed / 2);
                    break;
                case AntState.Back:
                    GetPiece();

                    // Recomputes the exit point from the current heading, so the ant returns to
                    // the same offset hole position it left from.
                    SetHolePos();

                    Rotate(startPos - finalPos, rotTime / moveSpeed);
                    break;
                case AntState.IntoHole:
                    newAdd = false;
                    break;
            }
        }
    }

    /// <summary> 状态操作 </summary>
    public virtual void Move(float curTime, float maxTime)
    {
        // Vector3.Lerp clamps to 0..1, so progress beyond 1 holds the ant at the end point; for
        // example, curTime 1.5 and maxTime 3 puts it halfway.
        float progress = curTime / maxTime;

        switch (state)
        {
            case AntState.Loading:  // 装载碎片 后退一段

                // The ant does not move while Loading; it broadcasts its piece and the
                // curve-shaped progress instead.
                Send.SendMsg(SendType.AntLoading, pieceID, GetItemProgress(progress));
                break;
            case AntState.SeekItems:

                go.transform.position = Vector3.Lerp(lastPos, finalPos, progress);
                break;
            case AntState.Back:

                go.transform.position = Vector3.Lerp(finalPos, startPos, progress);
                break;
            case AntState.Walk:
                go.transform.position = Vector3.Lerp(startPos, finalPos, progress);
                break;
        }
        // Keeps the piece stack upright whatever the body's rotation.
        piecesParent.up = Vector3.up;
    }

    /// <summary> 旋转 </summary>
    public void Rotate(Vector3 dir, float time)
    {
        // Only the yaw from world forward to dir is tweened; pitch and roll are kept at zero.
        float y = ToolMgr.SignedAngleBetween(Vector3.forward, dir, Vector3.up);

        tweener?.Kill();
        tweener = go.transform.DORotate(new Vector3(0, y, 0), time);
    }

    /// <summary> 播放粒子 </summary>
    public void PlayFx(UpgradeType type)
    {
        switch (type)
        {
            case UpgradeType.Speed:
                psSpeed?.gameObject.SetActive(true);
                psSpeed?.Play();
                break;
            case UpgradeType.Strength:
                psStrength?.gameObject.SetActive(true);
                psStrength?.Play();
                break;
        }
    }

    /// <summary> 设置起始位置 </summary>
    public void SetLine(Vector3 _startPos, Vector3 _finalPos)
    {
        startPos = _startPos;
        finalPos = _finalPos;

        // In Back the ant faces the start point, because it walks the line in reverse.
        Rotate(state != AntState.Back ? finalPos - startPos : startPos - finalPos, 0.25f);
    }

    /// <summary> 获取碎片 </summary>
    public void GetPiece()
    {
        // A null piece adds nothing; otherwise the third piece, for example, sits at a local
        // height of 1.0.
        Transform trans = ItemsCtrl.Instance.GetPiece(pieceID);
        if (trans != null)
        {
            trans.SetParent(piecesParent);
            trans.localPosition = new Vector3(0, pieceList.Count * 0.5f, 0);
            trans.localScale = Vector3.one;

            pieceList.Add(trans);
        }
    }

    /// <summary> 回收碎片 </summary>
    public virtual void RecyclePiece()
    {
        if (pieceList.Count > 0)
        {
            for (int i = 0; i < pieceList.Count; i++)
            {
                ItemsCtrl.Instance.RecyclePiece(pieceList[i]);
            }
            pieceList.Clear();
        }
    }

    /// <summary> 设置速度 </summary>
    public void SetSpeed(float _speed = 1)
    {
        // The guard avoids writing the animator again when the speed has not changed.
        if (moveSpeed != _speed)
        {
            moveSpeed = _speed;
            animAnt?.SetFloat("Speed", moveSpeed * 1.5f);
        }
    }

    /// <summary> 展示拖尾 </summary>
    public void ShowTrail(bool _doubleSpeed, bool _clickAcc)
    {
        doubleSpeed = _doubleSpeed;
        clickAcc = _clickAcc;

        // Clearing the trail when it is turned on drops points recorded before it was hidden, so
        // no stale streak is drawn.
        if (trail != null && !trail.gameObject.activeSelf && _doubleSpeed)
        {
            trail?.Clear();
        }

        // The trail follows doubleSpeed only; clickAcc affects only the particle.
        trail?.gameObject.SetActive(_doubleSpeed);

        // Only applied while walking or returning; in other states ChangeState handles the
        // particle on the next transition.
        if (psDoubleSpeed != null && (state == AntState.Walk || state == AntState.Back))
        {
            if (doubleSpeed || clickAcc)
            {
                psDoubleSpeed.Play();
            }
            else
            {
                psDoubleSpeed.Stop();
            }
        }
    }

    /// <summary> 设置随机偏移点 </summary>
    public void SetHolePos()
    {
        startPos = AntCtrl.Instance.spawnPos;

        float angle = ToolMgr.SignedAngleBetween(go.transform.forward, Vector3.forward, Vector3.up);
        // Rotates the point offsetDir away from the spawn position around it, using the heading
        // angle, so the exit point depends on which way the ant faces.
        startPos = ToolMgr.GetRotPos(startPos + offsetDir, startPos, angle);
    }

    /// <summary> 获取糖果碎片 动态进度 </summary>
    public float GetItemProgress(float progress)
    {
        return AntCtrl.Instance.curve.Evaluate(progress);
    }

    public void SetMaterial(Material material)
    {
        // Only renderers tagged AntMesh are changed, and sharedMaterial is assigned rather than an
        // instance copy.
        MeshRenderer[] renderers = go.transform.GetComponentsInChildren<MeshRenderer>();
        foreach (var render in renderers)
        {
            if (render.tag == "AntMesh")
            {
                render.sharedMaterial = material;
            }
        }
    }
}
