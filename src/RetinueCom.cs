/*
 * Escort craft driven by a state machine that starts in the fly state. Each frame its parent
 * follows the owning plane's local position, the craft orbits that parent about the z axis, and it
 * picks the nearest hittable target from a list shared with the plane's skill. Init sets up its
 * weapon, and OnDestroy returns its pooled bullets and stops the current state.
 */
using System.Collections.Generic;
using UnityEngine;
using static Mgr;
using PririTo;

public class RetinueCom : BaseFSMCom
{
    public float atk;
    public float retinueFlySpeed = 500;
    public float atkRange = 3000;
    /// <summary>
    /// Orbit radius: Start places the craft at createDirection times this value, so left gives
    /// (-100, 0, 0).
    /// </summary>
    public float flyRange = 100;
    public float attackCD = 0.05f;
    /// <summary>
    /// Orbit speed in degrees per game second; at 100, a full circle takes 3.6 seconds.
    /// </summary>
    public float rotateSpeed = 100;
    public int bulletPerSec;
    public List<IHitable> targets;
    public IHitable currentTarget;
    public Transform firePos;
    public Transform plane;
    public List<RetinueBulletCom> retinueBulletList;
    public float lastShootTime;
    private Vector2 destin;
    public Vector3 lastLocalPos;
    public PlaneWeaponCom mainWeapon;
    public Vector3 createDirection;
    protected override void Awake()
    {
        base.Awake();
        InitDatas();
        InitComponents();
        Fly();
    }
    private void InitComponents()
    {
        firePos = transform.Find("FirePos");
    }
    public void Init(float atk, int p)
    {
        this.atk = atk;
        this.bulletPerSec = p;
        InitWeapons();
    }
    protected virtual void InitWeapons()
    {
        mainWeapon = gameObject.GetMissingComponent<PlaneWeaponCom>();
        mainWeapon.SetColor(eColor.All);
        mainWeapon.SetBulletPerSec(bulletPerSec);
        mainWeapon.SetAtk(atk);
        mainWeapon.SetBulletPlus(1);
    }
    private void InitDatas()
    {
        targets = new List<IHitable>();
        retinueBulletList = new List<RetinueBulletCom>();
    }
    protected virtual void Start()
    {
        transform.localPosition = createDirection * flyRange;
    }

    protected override void Update()
    {
        base.Update();
        // The parent is a sibling of the plane, so copying the plane's local position keeps the
        // orbit centre on the plane.
        transform.parent.localPosition = plane.localPosition;
        RefreshPlaneTarget();
        transform.RotateAround(transform.parent.position, Vector3.forward, TimeScaleStatic.inst.GetGameTimeDeltaTime()* rotateSpeed);
    }

    private void RefreshPlaneTarget()
    {
        float min = float.MaxValue;
        IHitable t = null;
        if (targets == null)
        {
            return;
        }
        for (int i = 0; i < targets.Count; i++)
        {
            // Equals(null) goes to the object's own override, so destroyed Unity objects are
            // skipped here as well.
            if (!targets[i].Equals(null) && targets[i].CanHit())
            {

                // Distance is measured in the object layer's local space, with the retinue's world
                // position converted into it.
                float dist = Vector3.Distance(targets[i].GetLocalPos(), GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position));
                if (dist < min)
                {
                    min = dist;
                    t = targets[i];
                }
            }
        }
        currentTarget = t;
    }

    public void Fly()
    {
        ChangeState(new RetinueFlyState(this));
    }
    public void Attack()
    {
        ChangeState(new RetinueAttackState(this));
    }
    void OnDestroy()
    {
        for (int i = retinueBulletList.Count - 1; i >= 0; i--)
        {
            RetinueBulletFactory.UnSpawn(retinueBulletList[i].transform);
            retinueBulletList.Remove(retinueBulletList[i]);
        }
        this.StopCurrentState();
    }

}
