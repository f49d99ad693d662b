/*
 * Fires the plane's bullets at a target at a set rate, raising events instead of creating bullets
 * itself. Update reads game time each frame unless the game is paused or hitting is off, and
 * AttackAndRefreshSkill aims at the target and calls Shoot once SHOOT_CD has passed. Shoot and
 * RetinueShoot share one fractional accumulator, one shot counter and lastShootTime, so the rate
 * carries across frames and across both callers. Each call emits the whole number of bullets now
 * due as a horizontal row.
 */
using UnityEngine;
using DG.Tweening;
using LitJson;
using PririTo;

public class PlaneWeaponCom: MonoBehaviour
{
    //由Plane对象创建、提供
    public string bulletPrefabName = "bullet1";
    private IHitable target;

    //射击时序
    private float lastShootTime = 0;
    private float bulletShouldShoot= 0;//该发射子弹了
    private int bulletShooted = 0;//已经发射子弹了

    private int bulletPerSec = Const.BULLET_NUM_PER_SEC;
    public const float BULLET_WIDTH = 15f;
    public const float PLANE_HEIGHT = 60f;

    private eColor color;
    private float atk;

    private bool addSkillProgress;
    private bool canHit = true;

    public void SetAddSkillFlag(bool f)
    {
        addSkillProgress = f;
    }

    public void SetBulletPerSec(int v)
    { 
        bulletPerSec = v;
    }

    public void SetCanHit(bool flag)
    {
        canHit = flag;
    }

    public void SetAtk(float a)
    {
        atk = a;
    }

    public void SetBulletPlus(float v)
    {
        bulletPlusPreSec = v;
    }
    public bool IsCanHit()
    {
        return canHit;
    }

    public float GetBulletPlus()
    {
        return bulletPlusPreSec;
    }

    public void SetColor(eColor c)
    {
        color = c;
    }

    public void SetBullet(string name)
    { 
        bulletPrefabName = name;
    }

    public eColor GetColor()
    {
        return color;
    }

    public void SetTarget(IHitable t)
    {
        target = t;
    }

    public IHitable GetTarget()
    {
        return target;
    }
	
    private float currentTime;

    void Update()
    {

        if (TimeScaleStatic.IsGamePause() || !IsCanHit())
        {
            return;
        }

        currentTime = TimeScaleStatic.inst.GetGameTime();

        AttackAndRefreshSkill();
    }

    private void AttackAndRefreshSkill()
    {
        if (UnityUtils.NotNull(target))
        {
            //位置使用相对 所有位置坐标为重叠画布下的坐标
            var aimPoint = target.GetLocalPos();
            // Converts the weapon's world position into the bullet layer's local space, so it can
            // be subtracted from the target's local position.
            var bulletPoint = GamePanel.GetBulletLayerTransform().InverseTransformPoint(transform.position);
            var dir = aimPoint - bulletPoint;
            // lastShootTime is set inside Shoot, so this check keeps calls at least SHOOT_CD of
            // game time apart.
            if (currentTime - lastShootTime >= Const.SHOOT_CD)
            {
                Shoot(dir.normalized);
            }
        }

    }

    public void RetinueShoot(Vector3 dir)
    {
        ///----------------------射子弹会根据射速计算应射子弹数
        ///
        float delta = currentTime - lastShootTime;
        lastShootTime = currentTime;
        // The step is the game time since the last call, capped at 0.1 so the first call, or one
        // after a break, adds at most (12 + 1) * 0.1 = 1.3 bullets at default rates.
        delta = Mathf.Clamp(delta, 0 ,0.1f);

        //计算应射子弹数
        //2发时x  = {-8, 8}; 长/2=8
        // 3发时x = {-16, 0, 16}; 长 = 16
        bulletShouldShoot += (bulletPerSec + bulletPlusPreSec) * delta;//这一帧应该射的子弹
        int bNum = (int)(bulletShouldShoot - bulletShooted);//实际应射子弹
        if (bNum >= 1)
        {
            // Bullets are spaced 16 apart, centred on the weapon and 30 above it in local space.
            // Example: 2 bullets start at x = -(1 - 0.5) * 16 = -8 and go to 8; 3 bullets, with
            // integer bNum / 2 = 1, start at -16 and give -16, 0 and 16.
            bool isEven = bNum % 2 == 0;
            Vector3 startPos = Vector3.zero;
            if (isEven)
            {
                startPos = new Vector3(-(bNum / 2 - 0.5f) * 16f, 30f, 0f);
            }
            else
            {
                startPos = new Vector3(-(bNum / 2) * 16f, 30f, 0f);
            }

            for (int i = 0; i < bNum; i++)
            {
                // Retinue bullets are raised through a different event, with no prefab name.
                EvtDispatcher.Trigger(Events.OnCreateRetinueBullet, transform.TransformPoint(startPos), dir, color, atk);
                startPos += new Vector3(16f, 0, 0);
            }

            Mgr.audioMgr.PlayShoot();
            bulletShooted += bNum;
            if (addSkillProgress)
            {
                AddSkillProgress();
            }
        }
    }
    public void Shoot(Vector3 dir)
    {
        ///----------------------射子弹会根据射速计算应射子弹数
        ///
        float delta = currentTime - lastShootTime;
        lastShootTime = currentTime;
        // Game time since the last call, capped at 0.1 so the first call, or one after a break,
        // cannot release a huge burst.
        delta = Mathf.Clamp(delta, 0, 0.1f);

        //计算应射子弹数
        //2发时x  = {-8, 8}; 长/2=8
        // 3发时x = {-16, 0, 16}; 长 = 16
        bulletShouldShoot += (bulletPerSec + bulletPlusPreSec) * delta;//这一帧应该射的子弹
        // The accrual keeps fractions. At 13 per second and 0.05 s per call, each call adds 0.65,
        // giving totals of 0.65, 1.3, 1.95 and 2.6, so the calls fire 0, 1, 0 and 1 bullets.
        int bNum = (int)(bulletShouldShoot - bulletShooted);//实际应射子弹
        if (bNum >= 1)
        {
            bool isEven = bNum % 2 == 0;
            Vector3 startPos = Vector3.zero;
            if (isEven)
            {
                startPos = new Vector3(-(bNum / 2 - 0.5f) * 16f, 30f, 0f);
            }
            else
            {
                startPos = new Vector3(-(bNum / 2) * 16f, 30f, 0f);
            }

            for (int i = 0; i < bNum; i++)
            {
                EvtDispatcher.Trigger(Events.OnCreateBullet, transform.TransformPoint(startPos), dir, color, atk, bulletPrefabName);
                startPos += new Vector3(16f, 0, 0);
            }

            Mgr.audioMgr.PlayShoot();
            bulletShooted += bNum;
            if (addSkillProgress)
            {
                AddSkillProgress();
            }
        }
    }

    private void AddSkillProgress()
    {
        // This runs right after lastShootTime was set to currentTime, so the difference is 0. The
        // event therefore fires on every shooting call unless game time is exactly 0.
        if (currentTime - lastShootTime < 0.1f && lastShootTime != 0)
        {
            EvtDispatcher.Trigger(Events.OnAddSkillSec);
        }
    }

    /// <summary>
    /// Extra bullets per second added to bulletPerSec in the accrual; the default is 1.
    /// </summary>
    private float bulletPlusPreSec = 1f;
}
