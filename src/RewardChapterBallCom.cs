/*
 * Base for a reward ball: a group of RewardStopBallCom children under "Colors" plus a center ball
 * under "Skins/Init". Color, hit points and weight are pushed down to every child. The container
 * ignores hits itself; damage lands on each stop ball. When a child dies, OnBallDead removes it,
 * plays a blast effect and raises an event. The last death finishes the ball's move and reports
 * the enemy as dead. Subclasses provide StartMove and Update.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RewardChapterBallCom : EnemyCom
{
    public RewardBallMoveData rewardBallMoveData;
    public float startTime;
    public float moveSpeed;
    public bool canMove;
    public Transform rotateObj;
    public Transform centerObj;
    public List<Vector3> movePos;
    public List<bool> haveArrivedPos;
    public List<float> rotateSpeed;

    public bool haveDestroyed;
    public System.Action<RewardStopBallCom> removeStopBall;
    public System.Action<RewardChapterBallCom> isFinishMove;
    protected RewardStopBallCom centerBallCom;

    /// <summary>
    /// Index of the current target point in rewardBallMoveData.position. It starts at 1 because
    /// segment 0 ends at point 1.
    /// </summary>
    protected int offset = 1;

    protected override void Awake()
    {
        base.Awake();
        rotateObj = transform.Find("Colors");
        centerObj = transform.Find("Skins/Init");
        centerBallCom = centerObj.GetComponent<RewardStopBallCom>();
        List<RewardStopBallCom> temp = new List<RewardStopBallCom>(rotateObj.GetComponentsInChildren<RewardStopBallCom>());
        stopBallList = new List<RewardStopBallCom>();
        for (int i = 0; i < temp.Count; i++)
        {
            stopBallList.Add(temp[i]);
        }
        // The center ball is added after the ring balls, so the whole ball dies only when the
        // center and every ring ball are gone.
        stopBallList.Add(centerBallCom);
    }

    protected override void Start()
    {
        base.Start();

        SetWeight();
    }

    private void SetWeight()
    {
        int weight = GetWeight();
        for (int i = 0; i < stopBallList.Count; i++)
        {
            stopBallList[i].weight = weight;
        }
    }

    public override void SetColor(eColor c)
    {
        currentColor = c;
        centerBallCom.SetColor(c);
        for (int i = 0; i < stopBallList.Count; i++)
        {
            stopBallList[i].SetColor(c);
        }
    }

    /// <summary>
    /// Every child, center included, reports its death through OnBallDead, which tracks how many
    /// balls remain.
    /// </summary>
    public override void SetHP(float num)
    {
        centerBallCom.SetHp(num);
        for (int i = 0; i < stopBallList.Count; i++)
        {
            stopBallList[i].onDeadCb = OnBallDead;
            stopBallList[i].SetHp(num);
        }
    }

    //处理受击
    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
    }

    public virtual void StartMove()
    {
    }

    protected override void InitAI()
    {
    }

    //释放
    protected override void OnDestroy()
    {
        
    }

    public virtual bool IsFinishMove()
    {
        return false;
    }

    /// <summary>
    /// s is destroyed below, so its position is converted into the object layer before that and
    /// used for the blast effect.
    /// </summary>
    public void OnBallDead(RewardStopBallCom s)
    {
        Vector3 tempPos = GamePanel.GetObjectLayerTransform().InverseTransformPoint(s.transform.position);
        tempPos.z = -1;

        stopBallList.Remove(s);
        if (removeStopBall != null)
        {
            removeStopBall(s);
        }
        s.Destroy();
        // The last ball marks the current segment as reached, advances offset and reports the
        // finished move before the enemy-dead event, passing true.
        if (stopBallList.Count == 0)
        {
            haveArrivedPos[offset - 1] = true;
            offset++;
            isFinishMove(this);
            PlayBlastEff(tempPos);
            EvtDispatcher.Trigger(Events.OnEnemyDead, this,true);
            return;
        }

        PlayBlastEff(tempPos);
        EvtDispatcher.Trigger(Events.OnRewardStopBallDead, s);
    }

    private void PlayBlastEff(Vector3 pos)
    {
        eftCom.PlayBlastPrefab(pos, GamePanel.GetEffectLayerTransform(), currentColor,eEnemyType.Small);
    }

    //死亡
    public override void Dead(bool isDeadBecausePlayer)
    {
        base.Dead(isDeadBecausePlayer);
    }
}
