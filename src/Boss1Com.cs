/*
 * A boss whose health is split evenly across three colored child balls found under Colors. Each
 * ball gets a StopBallCom that reports back through OnBallDead. The boss body itself is never
 * hittable: GetHitPoints returns only the matching living ball, or every hittable ball for
 * eColor.All. SetHP must be called after Awake, because it initializes the balls that Awake
 * creates. Once all three balls are dead, the boss disables its collider and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss1Com : BaseBossCom
{
    public Transform redTrans;
    public Transform yellowTrans;
    public Transform blueTrans;
    public float rotationSpeed = -40;

    public StopBallCom redBall;
    public StopBallCom yellowBall;
    public StopBallCom blueBall;

    protected override void Awake()
    {
        base.Awake();
        InitData();
        SetCanReceiveForce(false);
    }

    private void InitData()
    {
        redTrans = transform.Find("Colors/Red");
        yellowTrans = transform.Find("Colors/Yellow");
        blueTrans = transform.Find("Colors/Blue");
        // The components are added at runtime, so each ball has no HP or death callback until
        // SetHP calls Init.
        redBall = redTrans.gameObject.AddComponent<StopBallCom>();
        yellowBall = yellowTrans.gameObject.AddComponent<StopBallCom>();
        blueBall = blueTrans.gameObject.AddComponent<StopBallCom>();
    }

    public override void SetHP(float num)
    {
        hp = num;
        // Each ball gets a third of the total; for example, SetHP(300) gives every ball 100.
        redBall.Init(hp / 3, eColor.Red, OnBallDead);
        yellowBall.Init(hp / 3, eColor.Yellow, OnBallDead);
        blueBall.Init(hp / 3, eColor.Blue, OnBallDead);
    }

    public override float GetBossHpPercent()
    {
        // Progress is the fraction of HP already removed from the balls: with hp 300 and balls at
        // 100, 50 and 0, the result is (300 - 150) / 300 = 0.5.
        return (hp - redBall.hp - yellowBall.hp - blueBall.hp) / hp;
    }

        private void OnBallDead(StopBallCom s)
    {
        // Every ball death spawns a blast at that ball, converted into the effect layer's local
        // space and colored by the ball.
        EvtDispatcher.Trigger(Events.OnCreateBlast, GamePanel.GetEffectLayerTransform().InverseTransformPoint(s.transform.position), s.GetColor(), 3);
        if (redBall.IsDead() && yellowBall.IsDead() && blueBall.IsDead())
        {
            SetIsDead(true);
            var col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = false;
            }
            GameObject.Destroy(gameObject);
        }
    }

    public override List<IHitable> GetHitPoints(eColor c)
    {
        List<IHitable> hitPoints = new List<IHitable>();
        // A single color yields at most one ball, and an unhittable ball yields an empty list.
        if (c == eColor.Blue && blueBall.CanHit())
        {
            hitPoints.Add(blueBall);
        }
        else if(c == eColor.Red && redBall.CanHit())
        {
            hitPoints.Add(redBall);
        }
        else if(c == eColor.Yellow && yellowBall.CanHit())
        {
            hitPoints.Add(yellowBall);
        }else if(c == eColor.All)
        {
            if (yellowBall.CanHit())
                hitPoints.Add(yellowBall);
            if(redBall.CanHit())
                hitPoints.Add(redBall);
            if(blueBall.CanHit())
                hitPoints.Add(blueBall);
        }
        return hitPoints;
    }



    protected override void InitAI()
    {
        ai = new Boss1AI(this);
    }

    public void FlyAndRotTo(Vector3 pos, System.Action cb)
    {
        ChangeState(new Boss1FlyAndRotToState(this, pos, cb));
    }

    public void WaveAndAttack()
    {
        ChangeState(new Boss1WaveAndAttackState(this));
    }

    //------------------------------
    // IHitable
    //------------------------------

    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
    }

    public override void SetColor(eColor c)
    {
        // The argument is ignored; the boss itself always counts as all colors.
        currentColor = eColor.All;
    }

    public override bool CanHit()
    {
        return false;
    }

    public override bool IsDead()
    {
        return blueBall.IsDead() && redBall.IsDead() && yellowBall.IsDead();
    }
}
