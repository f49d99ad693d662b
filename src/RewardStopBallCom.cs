/*
 * One hittable ball inside a reward ball. Hits lower its hit points, play a hit effect for bullets
 * and start a short pulse of the hit-point text. Dropping below 1 marks it dead and calls
 * onDeadCb, through which the owning RewardChapterBallCom removes and destroys it. Touching a
 * plane passes the hit to that plane.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardStopBallCom : StopBallBase
{
    private eColor color;
    private bool isDead;
    public float hp;
    public Text hpTxt;
    public System.Action<RewardStopBallCom> onDeadCb;
    public int weight; //beihow用的权重
    private EnemyEffectCom eftCom;
    /// <summary>
    /// States used by JumpHpNum to pulse the text after a hit.
    /// </summary>
    private HpState hpState = HpState.Stop;
    private float hpChangeTime;

    protected override void Awake()
    {
        base.Awake();
        hpTxt = GetComponentInChildren<Text>();

        eftCom = gameObject.GetMissingComponent<EnemyEffectCom>();
    }

    public override bool CanHit()
    {
        return !isDead;
    }

    //触发敌人受击事件
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Plane"))
        {
            // The ball damages the plane here, not the other way round.
            collision.GetComponent<PlaneCom>().BeHit(this);
        }
    }

    //处理受击
    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        // The hit sound plays even for a dead ball. Only the rest of the handling is skipped.
        Mgr.audioMgr.PlayEnemyBeHit();
        if (!isDead)
        {
            PlayBeHitEffect(comFrom, pos, GamePanel.GetEffectLayerTransform());
            // A hit during the pulse does not restart it. Only a hit in the Stop state starts a
            // new one.
            if (hpState == HpState.Stop)
            {
                hpState = HpState.StartToChange;
            }

            //计算扣血逻辑==========================
            hp = Mathf.Clamp(hp - atk, 0, float.MaxValue);
            hpTxt.text = hp.ToString("0");

            // Death is at hp below 1, not at 0. Example: hp 5 hit for 4.6 leaves 0.4, so the ball
            // dies while the text shows "0".
            if (hp < 1)
            {
                isDead = true;
                if (onDeadCb != null)
                {
                    onDeadCb(this);
                }
            }
        }
    }

    //受击时播放特效
    protected void PlayBeHitEffect(eHitComType comFrom, Vector3 pos, Transform t)
    {
        if (eftCom != null && comFrom == eHitComType.Bullet)
        {
            eftCom.PlayBeHitEffect(pos, t, GetColor());
        }
    }

    private void Update()
    {
        JumpHpNum();
    }

    //生命值跳动改变
    private void JumpHpNum()
    {
        // The pulse runs in game time: scale 1 for 0.1 s, then 1.5 for 0.2 s, then 0.5 for 0.1 s,
        // then back to 1 and Stop.
        if (hpState == HpState.StartToChange)
        {
            hpChangeTime = TimeScaleStatic.inst.GetGameTime();
            hpState = HpState.Change;
            hpTxt.transform.localScale =Vector3.one;
        }
        else if(hpState==HpState.Change)
        {
            if(TimeScaleStatic.inst.GetGameTime()-hpChangeTime>.1f)
            {
                hpTxt.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                hpState = HpState.FinishChange;
                hpChangeTime = TimeScaleStatic.inst.GetGameTime();
            }
        }
        else if(hpState==HpState.FinishChange)
        {
            if (TimeScaleStatic.inst.GetGameTime() - hpChangeTime > .2f)
            {
                hpTxt.transform.localScale = new Vector3(.5f, .5f, 1);
                hpState = HpState.WaitToStop;
                hpChangeTime = TimeScaleStatic.inst.GetGameTime();
            }
        }
        else if (hpState == HpState.WaitToStop)
        {
            if (TimeScaleStatic.inst.GetGameTime() - hpChangeTime > .1f)
            {
                hpTxt.transform.localScale = new Vector3(1, 1, 1);
                hpState = HpState.Stop;
                hpChangeTime = TimeScaleStatic.inst.GetGameTime();
            }
        }
    }

    public override Vector3 GetLocalPos()
    {
        // Returns the position in object-layer space, the same space the owner uses for blast
        // effects, instead of the parent's local space.
        return GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position);
    }

    public override eColor GetColor()
    {
        return color;
    }

    //设置颜色
    public override void SetColor(eColor eC)
    {
        color = eC;
        ChangeSkin();
    }

    //更换皮肤
    public void ChangeSkin()
    {
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].color = GameStatic.GetColor(color);
        }
    }

    //设置生命
    public override void SetHp(float hp)
    {
        this.hp = hp;
        hpTxt.text = this.hp.ToString("0");
    }

    public void Destroy()
    {
        // Unity destroys the object at the end of the frame, so deactivating it first hides it and
        // stops triggers at once.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
