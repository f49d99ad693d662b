/*
 * A boss made of splitting balls. Start spawns one large ball, and each time a ball dies
 * OnBoss3StopBallDead replaces it with six smaller ones until its split count reaches zero. The
 * boss body cannot be hit; GetHitPoints returns entries from boss3StopBallComList. hp starts at
 * 9.4 times maxHp and drops by each dead ball's max HP, while GetBossHpPercent also counts damage
 * on the balls still alive. The createBall and deadBall counters decide when the boss is dead.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss3Com : BaseBossCom
{
    public float rotationSpeed = -40;

    private float bossMaxHp;

    public List<Boss3StopBallCom> boss3StopBallComList;

    private const string BOSS3STOPBALL = "boss3StopBall";

    private int createBall;
    private int deadBall;

    protected override void Awake()
    {
        base.Awake();
        InitData();
        SetCanReceiveForce(false);
    }


    protected override void Start()
    {
        base.Start();
        Boss3StopBallCom b = CreateBoss3StopBall(new Vector3(0, Screen.height / 2, 0));
        // The 2 is the split count that later generations count down from: each child is
        // initialized with its parent's splitTime minus one.
        b.Init(maxHp, 2, currentColor, OnBoss3StopBallDead);
        b.SetSpeed(GetSpeed(), GetSpeed());
        b.SetArrivePos(new Vector3(0, 300, 0));
        b.SetScale(1, 3);
        boss3StopBallComList.Add(b);
    }

    private void InitData()
    {
        boss3StopBallComList = new List<Boss3StopBallCom>();
    }

    /// <summary>
    /// Returns offsets on a 200-unit circle for n from 0 to 5; any other n returns Vector3.zero.
    /// </summary>
    private Vector3 GetRandomArrivePos(int n)
    {
        Vector3 pos = Vector3.zero;
        float stopBallCreateR = 200;
        switch (n)
        {
            case 0:
                // Six points 200 units from the parent at 60° steps; case 5 is straight up.
                pos = new Vector3(stopBallCreateR * Mathf.Sin(Mathf.PI / 3), stopBallCreateR * Mathf.Cos(Mathf.PI / 3), 1);
                break;
            case 1:
                pos = new Vector3(stopBallCreateR * Mathf.Sin(2 * Mathf.PI / 3), stopBallCreateR * Mathf.Cos(2 * Mathf.PI / 3), 1);
                break;
            case 2:
                pos = new Vector3(stopBallCreateR * Mathf.Sin(Mathf.PI), stopBallCreateR * Mathf.Cos(Mathf.PI), 1);
                break;
            case 3:
                pos = new Vector3(stopBallCreateR * Mathf.Sin(-Mathf.PI / 3), stopBallCreateR * Mathf.Cos(Mathf.PI / 3), 1);
                break;
            case 4:
                pos = new Vector3(stopBallCreateR * Mathf.Sin(-2 * Mathf.PI / 3), stopBallCreateR * Mathf.Cos(2 * Mathf.PI / 3), 1);
                break;
            case 5:
                pos = new Vector3(stopBallCreateR * Mathf.Sin(0), stopBallCreateR * Mathf.Cos(0), 1);
                break;
        }
        return pos;
    }

    /// <summary>
    /// Maps children 0 and 1 to eColor.Red, 2 and 3 to the next enum value, and 4 and 5 to the one
    /// after that.
    /// </summary>
    private eColor GetRandomColor(int i)
    {
        int c = 0;
        if (i < 2)
        {
            c = 0;
        }
        else if (i >= 2 && i < 4)
        {
            c = 1;
        }
        else
        {
            c = 2;
        }
        return eColor.Red + c;
    }


    private void OnBoss3StopBallDead(Boss3StopBallCom s)
    {
        deadBall++;
        boss3StopBallComList.Remove(s);
        // hp falls only by whole balls; partial damage on living balls is added in
        // GetBossHpPercent.
        hp -= s.GetMaxHp();
        int newSplitTime = s.splitTime;
        if (newSplitTime > 0)
        {
            Boss3StopBallCom b;
            // The position is multiplied by the layer scale here and divided by the same scale in
            // CreateBoss3StopBall, so every child starts at the parent's local position.
            float layerScale = GamePanel.GetObjectLayerTransform().parent.localScale.x;
            for (int i = 0; i < 6; i++)
            {
                b = CreateBoss3StopBall(s.transform.localPosition * layerScale);
                float size = 1;
                // A parent with splitTime 2 yields children with 0.35 × maxHp and 1 split left;
                // splitTime 1 yields children with 0.175 × maxHp and none, so a ball with 0 simply
                // dies.
                if (newSplitTime == 2)
                {
                    size = 0.4f;
                    b.SetScale(0.4f, 1.5f);
                    b.Init(maxHp * 0.35f, newSplitTime - 1, GetRandomColor(i), OnBoss3StopBallDead);
                }
                else if (newSplitTime == 1)
                {
                    size = 0.4f;
                    b.SetScale(0.4f, 1);
                    b.Init(maxHp * 0.35f * 0.5f, newSplitTime - 1, GetRandomColor(i), OnBoss3StopBallDead);
                }
                b.SetSpeed(GetSpeed() * 10, GetSpeed());
                // Each child's target is its start plus the circle offset for index i, so the six
                // spread around the dead parent.
                Vector3 arrivePos = GetRandomArrivePos(i) + b.transform.localPosition;
                // Targets are clamped inside the screen (in layer units), inset by the ball size × 0.4.
                arrivePos = new Vector3(Mathf.Clamp(arrivePos.x, -Screen.width / 2 / layerScale + b.bossSize * size, Screen.width / 2 / layerScale - b.bossSize * size),
                    Mathf.Clamp(arrivePos.y, -Screen.height / 2 / layerScale + b.bossSize * size, Screen.height / 2 / layerScale - b.bossSize * size), 1);
                b.SetArrivePos(arrivePos);
                b.canChangeColor = false;
                boss3StopBallComList.Add(b);
            }
            newSplitTime--;
        }
        // The blast and Destroy run for every dead ball, whether it split or not.
        EvtDispatcher.Trigger(Events.OnCreateBlast, GamePanel.GetEffectLayerTransform().InverseTransformPoint(s.transform.position), s.GetColor(), 3);
        Destroy(s.gameObject);
    }

    public override void SetMaxHP(float num)
    {
        base.SetMaxHP(num);
        // 9.4 is the sum of HP over the whole tree of balls: 1 + 6 × 0.35 + 36 × 0.175 = 1 + 2.1 +
        // 6.3.
        bossMaxHp = maxHp * 9.4f;
        hp = bossMaxHp;
    }

    public override float GetBossHpPercent()
    {
        float minusHp = 0;
        for (int i = 0; i < boss3StopBallComList.Count; i++)
        {
            minusHp += boss3StopBallComList[i].GetMaxHp() - boss3StopBallComList[i].hp;
        }
        // For example, with maxHp 100 (bossMaxHp 940) and the first ball dead, hp is 840; with 35
        // damage on the living balls the result is 1 - (840 - 35) / 940 ≈ 0.144.
        return 1 - (hp - minusHp) / bossMaxHp;
    }

    private Boss3StopBallCom CreateBoss3StopBall(Vector3 createPos)
    {
        // Every spawn is counted so IsDead can compare spawns with deaths.
        createBall++;
        GameObject go = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab,BOSS3STOPBALL), transform.parent);
        // createPos is divided by the object layer's parent scale to get the local position.
        go.transform.localPosition = createPos / GamePanel.GetObjectLayerTransform().parent.localScale.x;
        return go.AddComponent<Boss3StopBallCom>();
    }

    public override List<IHitable> GetHitPoints(eColor c)
    {
        List<IHitable> hitPoints = new List<IHitable>();
        for (int i = 0; i < boss3StopBallComList.Count; i++)
        {
            // Because && binds tighter than ||, eColor.All returns every listed ball without the
            // CanHit check; other colors need a matching color and CanHit.
            if (c == eColor.All || boss3StopBallComList[i].GetColor() == c && boss3StopBallComList[i].CanHit())
            {
                hitPoints.Add(boss3StopBallComList[i]);
            }
        }
        return hitPoints;
    }
    //------------------------------
    // IHitable
    //------------------------------
    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        return;
    }


    public override void SetColor(eColor c)
    {
        currentColor = c;
    }

    public override bool CanHit()
    {
        return false;
    }

    public override bool IsDead()
    {
        // The createBall != 0 check keeps the boss alive before Start spawns the first ball.
        if (boss3StopBallComList.Count == 0 && createBall == deadBall && createBall != 0)
        {
            return true;
        }
        return false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Balls are instantiated under the boss's parent, not the boss, so they are not children
        // of this object and are destroyed here one by one.
        for (int i = 0; i < boss3StopBallComList.Count; i++)
        {
            boss3StopBallComList[i].Destroy();
        }
        boss3StopBallComList.Clear();
    }
}
