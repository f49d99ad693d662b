/*
 * Controls the player's plane. Awake looks up the skin, trail and attack-range children by path
 * and creates the buff manager; SetModel must then be called to size the attack range and build
 * the main weapon from the model's id. Behaviour changes go through ChangeState with a fresh state
 * object (show, idle, fly-and-attack, near-dead, dead), and Update ticks the buff manager every
 * frame. Buffs gate two paths: an active InvincibleBuff makes BeHit do nothing, and an active
 * AllColorBuff blocks every SetColor call except one to eColor.All. Color changes swap the visible
 * skin, retint the weapons and broadcast OnPlaneColorChange.
 */
using UnityEngine;
using PririTo;
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlaneCom : BaseFSMCom 
{
    /// <summary>
    /// Set by Reborn; once true, a later hit goes straight to Dead instead of the near-dead state.
    /// </summary>
    public bool haveReborned;
    public PlaneEffectCom effCom;
    public PlaneAnimCom animCom;
    /// <summary>
    /// Sized from the model in InitAtkRange and kept hidden until FlyAndAtk shows it.
    /// </summary>
    [HideInInspector]
    public RectTransform atkRange;

    public PlaneSkillCom skill;

    //发射武器  第一个目标
    public PlaneWeaponCom mainWeapon;
    //发射武器  第二个目标
    public PlaneWeaponCom secondWeapon;
    /// <summary>
    /// Starts as All, so the All skin is the one ChangeSkin shows until SetColor picks another
    /// color.
    /// </summary>
    private eColor currentColor = eColor.All;

    protected PlaneModel model;

    public bool sameColorWithFirstTarget = false;//第二武器是否和第一个武器颜色相同

    // 轨迹的生成位置
    public Transform trailPos;

    private Transform skinRed;
    private Transform skinBlue;
    private Transform skinYellow;
    private Transform skinAll;

    private bool isDead;
    private float bulletAtk;
    private BuffMgr buffMgr;

    private const float REBORN_INVINCIBLE_SEC = 3;

    private Collider2D triggerBox;

    public List<IHitable> targetList;      //需要发射子弹命中的目标列表
    private IHitable nearestTarget;        //最近距离的目标

    /// <summary>
    /// Skins/Red, Skins/Blue, Skins/Yellow, Skins/All and AtkRange must exist under the plane, or
    /// InitSkin and InitComponents throw on the null lookup; nothing here reads the model, which is
    /// not set until SetModel.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        tag = "Plane";
        InitSkin();
        InitTrail();
        InitDatas();
        InitComponents();
        InitBuffMgr();
    }

    private void InitDatas()
    {
        // Global bullet attack from saved data; the main weapon gets its own per-plane attack in
        // InitWeapons.
        bulletAtk = SaveStatic.GetBulletAtk();
        targetList = new List<IHitable>();
    }

	protected virtual void InitComponents()
	{
        effCom = gameObject.GetMissingComponent<PlaneEffectCom>();
        animCom = gameObject.GetMissingComponent<PlaneAnimCom>();
        // Takes the first Collider2D in the hierarchy, this object included; BeHit disables it and
        // Reborn re-enables it.
        triggerBox = transform.GetComponentInChildren<Collider2D>();
        atkRange = transform.Find("AtkRange").GetComponent<RectTransform>();
    }

    /// <summary>
    /// Runs from SetModel, because the bullet rate and attack are looked up by model.GetId().
    /// </summary>
    protected virtual void InitWeapons()
    {
        mainWeapon = gameObject.GetMissingComponent<PlaneWeaponCom>();
        mainWeapon.SetBulletPerSec(SaveStatic.GetPlaneBulletPerSec(model.GetId()));
        mainWeapon.SetAtk(SaveStatic.GetPlaneBulletAtk(model.GetId()));
        mainWeapon.SetAddSkillFlag(true);
    }

	protected virtual void Start()
	{
        
    }

    public void PlayBlastEff(Vector3 pos)
    {
        effCom.PlayBlastEff(pos, GamePanel.GetEffectLayerTransform(),currentColor);
    }

    public void PlayChangeColorEff(eColor c)
    {
        effCom.PlayChangeColorEff(c);
    }

    public float GetBulletAtk()
    {
        return bulletAtk;
    }

    public void SetBulletAtk(float atk)
    {
        bulletAtk = atk;
    }

    private void InitSkin()
    {
        skinRed = transform.Find("Skins/Red");
        skinBlue = transform.Find("Skins/Blue");
        skinYellow = transform.Find("Skins/Yellow");
        skinAll = transform.Find("Skins/All");
        HideAllSkin();
    }

    private void HideAllSkin()
    {
        skinRed.gameObject.SetActive(false);
        skinYellow.gameObject.SetActive(false);
        skinBlue.gameObject.SetActive(false);
        skinAll.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides all four skins, then shows the one for currentColor; a color outside the four cases
    /// leaves every skin hidden but still raises the event.
    /// </summary>
    public void ChangeSkin(bool needShowEff)
    {
        HideAllSkin();
        switch (currentColor)
        {
            case eColor.All:
                skinAll.gameObject.SetActive(true);
               
                break;
            case eColor.Blue:
                skinBlue.gameObject.SetActive(true);
               
                break;
            case eColor.Red:
                skinRed.gameObject.SetActive(true);
               
                break;
            case eColor.Yellow:
                skinYellow.gameObject.SetActive(true);
               
                break;
        }
        EvtDispatcher.Trigger(Events.OnPlaneColorChange, currentColor);
        if (needShowEff)
        {
            PlayChangeColorEff(currentColor);
        }
    }

    /// <summary>
    /// Throws for any color other than the four skins, whereas ChangeSkin just shows nothing in
    /// that case.
    /// </summary>
    public Transform GetCurrentSkin()
    {
        switch (currentColor)
        {
            case eColor.Red:
                return skinRed;
            case eColor.Blue:
                return skinBlue;
            case eColor.Yellow:
                return skinYellow;
            case eColor.All:
                return skinAll;
            default:
                throw new Exception("current color is not correct!");
        }
    }

    private void InitBuffMgr()
    {
        buffMgr = new BuffMgr();
    }

    private void InitTrail()
    {
        trailPos = transform.Find("TrailPos");
    }

    protected override void Update()
    {
        base.Update();
        // Buffs advance once per frame, after the base FSM update.
        buffMgr.Update();
    }

    public void Show(IHitable target)
    {
        ChangeState(new PlaneShowState(this,target));
    }

    public void Idle()
    {
        ChangeState(new PlaneIdleState(this));
    }

    /// <summary>
    /// Shows the attack range and starts the trail at TrailPos before entering the flying state.
    /// </summary>
    public void FlyAndAtk()
    {
        atkRange.gameObject.SetActive(true);
        effCom.InitTrailEff(this.trailPos);
        ChangeState(new PlaneFlyAndAtkState(this));
    }

    public void NearDead()
    {
        ChangeState(new PlaneNearDeadState(this));
    }

    /// <summary>
    /// Each call adds a new buff object; how repeated buffs of one type combine is up to BuffMgr.
    /// </summary>
    public void BuffInvincible(float sec, bool showFade = true)
    {
        buffMgr.AddBuff(new InvincibleBuff(this, sec,showFade));
    }

    public void BuffAllColor(float sec)
    {
        buffMgr.AddBuff(new AllColorBuff(this, sec));
    }

    public void BuffBulletTime(float sec)
    {
        buffMgr.AddBuff(new BulletTimeBuff(this, sec));
    }

    public void BuffFireUp(float sec)
    {
        buffMgr.AddBuff(new FireUpBuff(this, sec));
    }

    public void Dead()
    {
        ChangeState(new PlaneDeadState(this));
    }

    /// <summary>
    /// Both weapons are optional, so each is null-checked before being toggled.
    /// </summary>
    public void SetWeaponEnable(bool flag)
    {
        if (UnityUtils.NotNull(mainWeapon))
        {
            mainWeapon.SetCanHit(flag);
        }
        if (UnityUtils.NotNull(secondWeapon))
        {
            secondWeapon.SetCanHit(flag);
        }
    }

    /// <summary>
    /// Undoes BeHit: re-enables the trigger, clears the dead flag, marks haveReborned so the next
    /// hit leads to Dead, resumes flying and grants REBORN_INVINCIBLE_SEC (3) seconds of
    /// invincibility.
    /// </summary>
    public virtual void Reborn()
    {
        triggerBox.enabled = true;
        SetDead(false);
        CanFly = true;
        haveReborned = true;
        FlyAndAtk();
        BuffInvincible(REBORN_INVINCIBLE_SEC);
        SetWeaponEnable(true);
    }

    public bool CanFly
    {
        get;
        set;
    }

    /// <summary>
    /// Must run before GetAtkRange or InitWeapons, as both dereference model.
    /// </summary>
    public void SetModel(PlaneModel m)
    {
        model = m;
        InitAtkRange();
        InitWeapons();
    }

    private void InitAtkRange()
    {
        // AtkRange is a square whose side is the diameter: a model range of 150 gives a 300 x 300
        // sizeDelta.
        atkRange.sizeDelta = Vector2.one*GetAtkRange()*2;
        atkRange.gameObject.SetActive(false);
    }

    public PlaneModel GetModel()
    {
        return model;
    }

    public void SetDead(bool flag)
    {
        this.isDead = flag;
        // Weapons follow the inverse of the dead flag: dead disables hitting, alive enables it.
        SetWeaponEnable(!flag);
    }

    public bool IsDead()
    {
        return isDead;
    }

    public void StopAllBuff(bool destroy = false)
    {
        buffMgr.StopAllBuff(destroy);
    }

    public float GetAtkRange()
    {
        return model.GetAtkRange();
    }

    /// <summary>
    /// While AllColorBuff is active, only col == eColor.All is applied; SetColor(eColor.Red) then
    /// returns with no change, so the plane stays All until the buff ends. needShowEff controls
    /// only the flash effect, not the skin swap or the event.
    /// </summary>
    public void SetColor(eColor col, bool needShowEff = true)
    {
        if (!buffMgr.HasBuff(typeof(AllColorBuff)) || col == eColor.All)
        {
            currentColor = col;
            ChangeSkin(needShowEff);
            if (mainWeapon != null)
            {
                mainWeapon.SetColor(currentColor);
            }
            if (sameColorWithFirstTarget)
            {
                secondWeapon.SetColor(currentColor);
            }
        }
    }

    public eColor GetColor()
    {
        return currentColor;
    }

    public void SetNearestTarget(IHitable tgt)
    {
        nearestTarget = tgt;
    }

    public IHitable GetNearestTarget()
    {
        return nearestTarget;
    }

    public void SetTarget(IHitable tgt)
    {
        if (mainWeapon != null)
        {
            mainWeapon.SetTarget(tgt);
        }
    }

    public void ClearTarget()
    {
        mainWeapon.SetTarget(null);
    }

    /// <summary>
    /// Copies the entries into the plane's own list, so later changes to the caller's list do not
    /// affect targetList.
    /// </summary>
    public void SetTargetList(List<IHitable> t)
    {
        targetList.Clear();
        targetList.AddRange(t);
    }

    public IHitable GetMainTarget()
    {
        if (mainWeapon != null)
        {
            return mainWeapon.GetTarget();
        }
        return null;
    }

    public void SetSecondTarget(IHitable tgt)
    {
        if (secondWeapon != null)
        {
            secondWeapon.SetTarget(tgt);
        }
    }

    public IHitable GetSecondTarget()
    {
        if(secondWeapon != null)
        {
            return secondWeapon.GetTarget();
        }
        return null;
    }

    /// <summary>
    /// Ignored entirely while InvincibleBuff is active. Otherwise the trigger is turned off so no
    /// further hits register, and the plane goes to NearDead only if it has not reborn yet and
    /// Mgr.adMgr.IsRADReady() is true; every other case goes to Dead.
    /// </summary>
    public void BeHit(IHitable enemy)
    {
        if (!buffMgr.HasBuff(typeof(InvincibleBuff)))
        {
            if (SaveStatic.GetVibrate())
            {
                VibationUtils.Vibrate(0.3f);
            }
            triggerBox.enabled = false;
            if (!haveReborned && Mgr.adMgr.IsRADReady())
            {
                NearDead();
            }
            else
            {
                Dead();
            }
        }
    }

    void OnDestroy()
    {
        // Buffs are stopped with destroy set and the current state is stopped before the effect,
        // animation and skill components are disposed and their references dropped.
        StopAllBuff(true);
        StopCurrentState();
        effCom.Dispose();
        animCom.Dispose();
        skill.Dispose();
        effCom = null;
        animCom = null;
        skill = null;
        model = null;
    }
}
