/*
 * A single-body boss that takes damage directly, optionally reduced, and measures progress against
 * the first HP it was given. Color changes go through Boss2SkinCom, and currentColor changes only
 * when the skin's middle layer finishes tweening. When HP reaches zero, it marks itself dead once,
 * disables its collider, spawns a blast and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss2Com : BaseBossCom
{
    public GameObject red;
    public GameObject yellow;
    public GameObject blue;

    private float totalHp;

    private Boss2SkinCom skinCom;

    public bool damReduction;

    protected override void Awake()
    {
        base.Awake();
        InitData();
        SetCanReceiveForce(false);
    }

    private void InitData()
    {
        skinCom = transform.Find("Skins").GetComponent<Boss2SkinCom>();
        eftCom.canBeHitScale = false;
    }

    protected override void InitAI()
    {
        ai = new Boss2AI(this);
    }

    public void FlyTo(Vector3 pos, System.Action cb)
    {
        ChangeState(new Boss2FlyToState(this, pos, cb));
    }

    public void WaveAndAttack()
    {
        ChangeState(new Boss2ChangeColorAndAttackState(this));
    }

    //------------------------------
    // IHitable
    //------------------------------

    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        Mgr.audioMgr.PlayEnemyBeHit();
        var realAtk = atk;
        if (damReduction)
        {
            // With damReduction set, damage is a third of atk but at least 1: atk 30 deals 10, and
            // atk 2 deals 1.
            realAtk = Mathf.Clamp(realAtk / 3, 1, float.MaxValue);
        }
        SetHP(hp - realAtk);
        PlayBeHitEffect(comFrom, pos, GamePanel.GetEffectLayerTransform());
        EvtDispatcher.Trigger(Events.OnBossBeHit, this, pos);
    }

    public override void SetHP(float h)
    {
        // The first nonzero SetHP call fixes the total used by GetBossHpPercent; later calls only
        // change hp.
        totalHp = totalHp == 0 ? h : totalHp;
        hp = Mathf.Max(h, 0);
        // The isDead flag keeps the blast and Destroy from repeating when further hits land at
        // zero HP.
        if (hp == 0 && !isDead)
        {
            isDead = true;
            var col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = false;
            }
            EvtDispatcher.Trigger(Events.OnCreateBlast, GamePanel.GetEffectLayerTransform().InverseTransformPoint(transform.position), GetColor(), 3);
            Destroy(gameObject);
        }
    }

    public override float GetBossHpPercent()
    {
        return (totalHp - hp) / totalHp;
    }

    public override List<IHitable> GetHitPoints(eColor c)
    {
        if (CanHit())
            return new List<IHitable>() { this };
        return new List<IHitable>();
    }

    void HideColor()
    {

    }

    public override void SetColor(eColor c)
    {
        HideColor();
        skinCom.ChangeColor(GameStatic.GetColor(c), () =>
        {
            // Runs when the middle skin layer's tween completes, so until then currentColor keeps
            // its old value.
            currentColor = c;
        });

    }

    public override bool IsDead()
    {
        return isDead;
    }
}
