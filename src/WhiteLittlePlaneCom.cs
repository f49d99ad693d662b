/*
 * Drives a small escort plane that flies straight along defaultDestination, picks the nearest
 * hittable object and fires at it. Each Update chooses the closest target from the shared targets
 * list. When that target is within atkRange, the plane turns to it, fires through PlaneWeaponCom
 * and now and then launches a light wave. Leaving the screen makes it explode and destroy itself.
 * The third collision with a hittable object sets finish, which halts movement and attacks and
 * calls finishAhead. The spawner must call Init after instantiation and set targets, duration and
 * defaultDestination, since Awake only creates empty lists.
 */
using System.Collections.Generic;
using UnityEngine;
using PririTo;

public class WhiteLittlePlaneCom : BaseFSMCom
{   
    public float atk;
    public int bulletPerSec;
    public float flySpeed = 100;
    public float atkRange = 3000;
    public float flyRange = 100;
    public float attackCD = 0.05f;
    public float rotateSpeed = 100;

    /// <summary>
    /// WhitePlaneSkillCom replaces this with its own list, so the escort shares targets with the
    /// owning plane by reference.
    /// </summary>
    public List<IHitable> targets;
    public IHitable currentTarget;
    public Transform firePos;
    public Transform plane;

    public List<RetinueBulletCom> retinueBulletList;

    public float lastShootTime;

    /// <summary>
    /// Number of collisions with hittable objects that ends the plane's run.
    /// </summary>
    private int CAN_CRASH_NUM = 3;
    Vector2 destin;
    public Vector3 lastLocalPos;
    public Vector3 defaultDestination;
    const string ENEMYBLAST_EFF_NAME = "chestExplode";
    int crashNum;
    bool finish;
    public System.Action finishAhead;
    GameObject explodeGo;
    PlaneWeaponCom mainWeapon;

    public NormalPlaneSkillLightWaveCom skillLightWave;

    protected override void Awake()
    {
        base.Awake();
        InitDatas();
        InitComponents();
    }

    void InitComponents()
    {
        firePos = transform.Find("FirePos");
    }

    public void Init(float atk, int bulletPerSec)
    {
        this.atk = atk;
        this.bulletPerSec = bulletPerSec;
        InitWeapons();
        // Starts the light-wave timer that Attack compares against duration / 3.
        startTime = TimeScaleStatic.inst.GetGameTime();
    }

    void InitDatas()
    {
        targets = new List<IHitable>();
        retinueBulletList = new List<RetinueBulletCom>();
    }

    protected virtual void InitWeapons()
    {
        mainWeapon = gameObject.GetMissingComponent<PlaneWeaponCom>();
        mainWeapon.SetColor(eColor.All);
        mainWeapon.SetBulletPerSec(bulletPerSec);
        mainWeapon.SetAtk(atk);
        mainWeapon.SetBulletPlus(1);
    }

    protected virtual void Start() { }

    protected override void Update()
    {
        base.Update();
        // Checked before finish, so a finished plane still explodes and is removed when off
        // screen. Destroy is deferred, so the rest of this Update still runs.
        if (GamePanel.IsOutOfScreen(transform.localPosition))
        {
            Explode();
            Destroy(gameObject);
        }

        if (skillLightWave != null && GamePanel.IsOutOfScreen(skillLightWave.gameObject.transform.localPosition))
        {
            Destroy(skillLightWave.gameObject);
            skillLightWave = null;
        }

        if (finish)
            return;
        RefreshPlaneTarget();
        RefreshAtk();
        // Moves flySpeed units per second of game time along defaultDestination, e.g. 100 units in
        // one second when defaultDestination has length 1.
        transform.localPosition += flySpeed * defaultDestination * TimeScaleStatic.inst.GetGameTimeDeltaTime();
    }

    void ShootLightWave()
    {
        GameObject obj = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "normalPlaneSkill"));
        obj.transform.SetParent(transform.parent);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = transform.localPosition;
        // Only one light wave is kept; a new one destroys the previous one.
        if (skillLightWave!=null)
        {
            Destroy(skillLightWave.gameObject);
        }
        skillLightWave = obj.GetMissingComponent<NormalPlaneSkillLightWaveCom>();

        // The wave travels at SKILL_SPEED, and its other setting comes from the current plane's
        // saved bullet rate.
        skillLightWave.Init(transform.up, SaveStatic.GetPlaneBulletPerSec(SaveStatic.GetCurrentPlaneId()), SKILL_SPEED);
    }

    void RefreshPlaneTarget()
    {
        float minDis = float.MaxValue;
        IHitable theTarget = null;
        if (targets == null)
            return;
        for (int i = 0; i < targets.Count; i++)
        {
            // Equals(null) lets a destroyed Unity object that implements IHitable count as
            // missing, which a plain == on the interface reference would not.
            if (targets[i].Equals(null) || !targets[i].CanHit())
                continue;

            // Target local positions are compared with this plane's world position converted into
            // object-layer space. If no target qualifies, currentTarget becomes null.
            float dis = Vector3.Distance(targets[i].GetLocalPos(), GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position));
            if (dis < minDis)
            {
                minDis = dis;
                theTarget = targets[i];
            }
        }

        currentTarget = theTarget;
    }

    void RefreshAtk()
    {
        if (!currentTarget.NotNull())
            return;
        var dis = (currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position)).magnitude;
        var dir = (currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position)).normalized;
        if (dis <= atkRange)
        {
            // Within range the plane faces the target and attacks; otherwise it turns back to its
            // flight direction.
            transform.up = dir;
            Attack();
        }
        else
        {
            transform.up = defaultDestination;
        }
    }

    void Attack()
    {
        // Shots are limited to one per attackCD of game time.
        if (currentTarget.NotNull() &&
        (TimeScaleStatic.inst.GetGameTime() - lastShootTime) >= attackCD)
        {
            lastShootTime = TimeScaleStatic.inst.GetGameTime();
            mainWeapon.RetinueShoot(transform.up); 
        }

        // Light waves fire only while a target is in range, at most once per third of duration,
        // e.g. every 5/3 seconds when duration is 5.
        if (TimeScaleStatic.inst.GetGameTime() - startTime > duration / 3)
        {
            startTime = TimeScaleStatic.inst.GetGameTime();
            ShootLightWave();
        }
    }

    public void Explode()
    {
        explodeGo = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, ENEMYBLAST_EFF_NAME));
        explodeGo.transform.SetParent(transform.parent);
        explodeGo.transform.localScale = Vector3.one;
        explodeGo.transform.localPosition = transform.localPosition;
        Mgr.audioMgr.PlayChestExplode();
        ChestExplodeCom explodeCom = explodeGo.AddComponent<ChestExplodeCom>();
        // The explosion carries damage equal to this plane's atk.
        explodeCom.atk = atk;
        explodeCom.duration = 3;

    }

    void OnDestroy()
    {
        // Walks the list backwards so that removing entries skips none.
        for (int i = retinueBulletList.Count - 1; i >= 0; i--)
        {
            RetinueBulletFactory.UnSpawn(retinueBulletList[i].transform);
            retinueBulletList.Remove(retinueBulletList[i]);
        }
        if (skillLightWave != null)
        {
            Destroy(skillLightWave.gameObject);
            skillLightWave = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (finish)
            return;
        if (collision.GetComponent<IHitable>() != null)
        {
            // Only hittable objects count toward crashes; other colliders are ignored.
            crashNum++;

            if (crashNum >= CAN_CRASH_NUM)
            {
                finish = true;
                if (finishAhead != null)
                    finishAhead();
            }
        }
    }
    public const float SKILL_SPEED = 900f;
    public float duration;
    float startTime;
}
