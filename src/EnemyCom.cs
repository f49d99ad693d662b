/*
 * Base component for enemies: it holds the model, colour, HP, a short invincibility window, the
 * coloured skins and the reactions to being hit. Awake makes the enemy invincible for 0.1 seconds,
 * lets subclasses choose an AI through InitAI, finds the skins and disables the collider, which
 * SetIsOutOfScreen(false) re-enables. BeHit routes damage through SetHP, which ignores decreases
 * while invincible, sets max HP on the first call and fires OnEnemyDead once when HP reaches zero.
 * Each Update refreshes the invincibility flag, applies the post-hit slowdown to the model and
 * steps the HP text pulse.
 */
using System.Collections.Generic;
using UnityEngine;
using PririTo;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Linq;

public class EnemyCom : BaseFSMCom, IHitable
{
    public EnemyModel model;
    public EnemyAnimCom animCom;
    public EnemyEffectCom eftCom;
    public eColor currentColor;
    public eEnemyType enemyType;
    public EnemyAI ai;
    CircleCollider2D circleCollider;
    /// <summary>
    /// Starts true, so CanHit is false and the collider stays off until SetIsOutOfScreen(false).
    /// </summary>
    private bool isOutOfScreen = true;
    private bool beCountedInChapter = true;
    float endInvicTime;

    private Transform skinRed;
    private Transform skinBlue;
    private Transform skinYellow;
    private Transform skinAll;

    bool hasChest;

    Text hptxt;

    private bool invicible = true;
    protected float hp = -1;
    /// <summary>
    /// -1 marks an unset value; the first SetHP call copies its value into maxHp.
    /// </summary>
    protected float maxHp = -1;
    protected bool isDead = false;

    public List<RewardStopBallCom> stopBallList;

    float rotSpeed;
    public float speedRateWithChapter;

    HpState hpState = HpState.Stop;

    private float lastBeHitTime;

    public Vector3 direction = Vector3.zero;

    private eHitComType beHitComFrom;
    private bool canEffectByForce = true;
    protected override void Awake()
    {
        base.Awake();
        // The window only takes effect once Update compares it with enemy time.
        Invincible(0.1f);
        InitAI();
        InitSkin();
        InitCollider2D();

        var hpTran = transform.Find("HP");
        if (hpTran != null)
        {
            hptxt = hpTran.GetComponent<Text>();
        }
        eftCom = gameObject.GetMissingComponent<EnemyEffectCom>();
    }

    void InitCollider2D()
    {
        circleCollider = GetComponent<CircleCollider2D>();
        if(circleCollider != null)
        {
            circleCollider.enabled = false;
        }
    }

    protected virtual void Start()
    {
        StartAI();
    }

    public void StartAI()
    {
        if (ai != null)
            ai.Start();
    }

    /// <summary>
    /// Stores an end time rather than a flag, so a later, shorter call can also shorten a running
    /// window.
    /// </summary>
    public void Invincible(float sec)
    {
        endInvicTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() + sec;
    }

    protected virtual void InitAI()
    {
        // Subclasses override this to install their own AI; Awake calls it before Start runs
        // StartAI.
        ai = new EnemyAI(this);
    }

    protected override void Update()
    {
        base.Update();
        // Recomputed every frame, so a call to Invincible takes effect from the next Update.
        invicible = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() < endInvicTime;
        // For 0.2s after a hit the enemy slows to 0.7 speed from bullets or 0.4 from the wheel;
        // other sources keep the previous multiplier.
        if(MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastBeHitTime > 0.2f)
        {
            model.SetSpeedPlus(1f);
        }
        else if(beHitComFrom == eHitComType.Bullet)
        {
            model.SetSpeedPlus(0.7f);
        }
        else if (beHitComFrom == eHitComType.Wheel)
        {
            model.SetSpeedPlus(0.4f);
        }

        JumpHpNum();
    }

    public void SetCanReceiveForce(bool flag)
    {
        canEffectByForce = flag;
    }

    public bool CanReceiveForce()
    {
        return canEffectByForce;
    }

    public void SetIsOutOfScreen(bool flag)
    {
        // Also toggles the collider, so an off-screen enemy neither collides nor, through CanHit,
        // takes hits.
        isOutOfScreen = flag;
        if(circleCollider != null)
        {
            circleCollider.enabled = !flag;
        }
    }

    public bool IsOutOfScreen()
    {
        return isOutOfScreen;
    }

    void JumpHpNum()
    {
        // HP text pulse: BeHit sets StartToChange, then the text scale goes to 1, after 0.1 s of
        // game time to 1.5, after 0.2 s more to 0.5, and after 0.1 s more back to 1 with the state
        // at Stop.
        if (hpState == HpState.StartToChange)
        {
            // Uses game time rather than the enemy time used by the rest of this class.
            hpChangeTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
            hpState = HpState.Change;
            hptxt.transform.localScale = Vector3.one;
            return;
        }

        if (hpState == HpState.Change)
        {
            if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - hpChangeTime > 0.1f)
            {
                hptxt.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                hpState = HpState.FinishChange;
                hpChangeTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
            }
        }
        else if (hpState == HpState.FinishChange)
        {
            if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - hpChangeTime > 0.2f)
            {
                hptxt.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                hpState = HpState.WaitToStop;
                hpChangeTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
            }
        }
        else if (hpState == HpState.WaitToStop)
        {
            if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - hpChangeTime > 0.1f)
            {
                hptxt.transform.localScale = new Vector3(1, 1, 1);
                hpState = HpState.Stop;
                hpChangeTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
            }
        }
    }

    float hpChangeTime;

    public void SetModel(EnemyModel m)
    {
        model = m;
    }

    public void SetType(eEnemyType t)
    {
        enemyType = t;
    }

    public void SetBeCounted(bool flag)
    {
        beCountedInChapter = flag;
    }

    public bool IsBeCounted()
    {
        return beCountedInChapter;
    }

    public int GetID()
    {
        return model.GetId();
    }

    public eColor GetColor()
    {
        return currentColor;
    }

    public int GetWeight()
    {
        return model.GetWeight();
    }
    public Vector3 GetLocalPos()
    {
        return transform.localPosition;
    }

    public Vector3 GetWorldPos()
    {
        return transform.position;
    }

    public Vector3 GetLocalScale()
    {
        return transform.localScale;
    }

    public virtual float GetRadius()
    {
        return circleCollider.radius;
    }

    public virtual bool CanHit()
    {
        // Dead enemies and ones still marked off screen can't be hit.
        return !isDead && !isOutOfScreen;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contact with a Plane-tagged collider lets its PlaneCom handle the collision with this
        // enemy.
        if (collision.CompareTag("Plane"))
        {
            collision.GetComponent<PlaneCom>().BeHit(this);
        }
    }

    public virtual void SetHP(float num)
    {
        // Only decreases are blocked while invincible; heals and equal values still go through.
        if (num < GetHP() && invicible) return;
        num = Mathf.Max(num, 0);

        // maxHp starts at -1, so the first SetHP defines max HP; SetHP(500) on a fresh enemy gives
        // maxHp 500.
        if(GetMaxHP() == -1)
           SetMaxHP(num);
        hp = num;
        // HP is rounded up before formatting, so 0.3 HP is passed as 1.
        hptxt.text = StringUtils.GetNumStr(Mathf.Ceil(hp));
        // isDead guards the event, so OnEnemyDead fires once even if SetHP(0) is called again.
        if(hp <= 0 && isDead == false)
        {
            isDead = true;
            EvtDispatcher.Trigger(Events.OnEnemyDead, this, true);
        }
    }

    public void SetIsDead(bool flag)
    {
        isDead = flag;
    }

    public virtual bool IsDead()
    {
        return isDead;
    }

    public float GetHP()
    {
        return hp;
    }

    public virtual void SetMaxHP(float h)
    {
        maxHp = h;
    }

    public float GetMaxHP()
    { 
        return maxHp;
    }

    #region 状态
    void InitSkin()
    {
        skinRed = transform.Find("Skins/Red");
        skinBlue = transform.Find("Skins/Blue");
        skinYellow = transform.Find("Skins/Yellow");
        skinAll = transform.Find("Skins/All");
        ResetSkin();
    }

    public void ResetSkin()
    {
        // Does nothing unless all four skin children exist; otherwise only the All skin is shown.
        if (skinRed == null || skinBlue == null || skinYellow == null || skinAll == null) return;
        skinRed.gameObject.SetActive(false);
        skinYellow.gameObject.SetActive(false);
        skinBlue.gameObject.SetActive(false);
        skinAll.gameObject.SetActive(true);
    }

    void HideAllSkin()
    {
        skinRed.gameObject.SetActive(false);
        skinYellow.gameObject.SetActive(false);
        skinBlue.gameObject.SetActive(false);
        skinAll.gameObject.SetActive(false);
    }

    public void ChangeSkin()
    {
        HideAllSkin();
        // A colour outside the four cases leaves every skin hidden.
        switch (currentColor)
        {
            case eColor.All:
                skinAll.gameObject.SetActive(true);
                break;
            case eColor.Red:
                skinRed.gameObject.SetActive(true);
                break;
            case eColor.Blue:
                skinBlue.gameObject.SetActive(true);
                break;
            case eColor.Yellow:
                skinYellow.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    public virtual void SetColor(eColor c)
    {
        currentColor = c;
        ChangeSkin();
    }

    public void SetHasChest(bool hc)
    {
        hasChest = hc;
    }

    public void SetFollowTime(int t)
    {
        model.SetFollowTime(t);
    }

    public void SetFollowSec(float s)
    {
        model.SetFollowSec(s);
    }

    public int GetFollowTime()
    {
        return model.GetEnemyFollowTime();
    }

    public float GetFollowSec()
    {
        return model.GetEnemyFollowSec();
    }

    public bool HasChest()
    {
        return hasChest;
    }

    public float GetSpeed()
    {
        return model.GetSpeed();
    }

    public void SetRotationSpeed(float spd)
    {
        rotSpeed = spd;
    }

    public float GetRotationSpeed()
    {
        return rotSpeed;
    }

    public void FlyToDir(Transform dir)
    {
        ChangeState(new EnemyFlyToDirState(this, dir, speedRateWithChapter));
    }

    /// <summary>
    /// Marks the enemy dead before entering EnemyDeadState; subclasses that override this choose
    /// their own death state.
    /// </summary>
    public virtual void Dead(bool isDeadBecausePlayer)
    {
        SetIsDead(true);
        ChangeState(new EnemyDeadState(this, isDeadBecausePlayer));
    }

    #endregion

    public virtual void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        beHitComFrom = comFrom;
        // Goes through SetHP, so damage is dropped during invincibility, but the slowdown time and
        // the HP pulse below still start.
        SetHP(hp - atk);
        PlayBeHitEffect(comFrom, pos, GamePanel.GetEffectLayerTransform());

        lastBeHitTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        // Starting the pulse only from Stop keeps repeated hits from restarting it mid-animation.
        if (hpState == HpState.Stop)
        {
            hpState = HpState.StartToChange;
        }

        Mgr.audioMgr.PlayEnemyBeHit();
    }

    protected void PlayBeHitEffect(eHitComType comFrom, Vector3 pos, Transform t)
    {
        // Only Bullet hits spawn particles, tinted to the enemy colour.
        if (eftCom != null && comFrom == eHitComType.Bullet)
            eftCom.PlayBeHitEffect(pos, t, GetColor());
    }

    protected virtual void OnDestroy()
    {
        StopCurrentState();
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    public void EnemyReturnDirection()
    {
        direction = new Vector3(-direction.x, -direction.y, direction.z);
    }

    public long GetMaxHp()
    {
        // Convert.ToInt64 rounds to the nearest whole number with ties to even, so 2.5 becomes 2;
        // an unset maxHp returns -1.
        return Convert.ToInt64(maxHp);
    }
}
