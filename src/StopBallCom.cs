/*
 * A static ball with hit points that can take hits. Init sets its hit points, color and death
 * callback. BeHit subtracts damage, divided by three when damReduction is set, updates the text
 * and raises OnBossBeHit. At zero it deactivates the ball and calls the death callback. Touching a
 * plane passes the hit to that plane.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//静态的小球
public class StopBallCom : MonoBehaviour, IHitable
{
    private eColor color;
    private bool isDead;
    private CircleCollider2D circleCollider;

    public float hp;
    private float maxHp;
    public Text hpTxt;
    public bool invincible;
    public bool damReduction;
    private System.Action<StopBallCom> onDeadCb;
    public EnemyEffectCom eftCom;

    private void Awake()
    {
        circleCollider = GetComponent<CircleCollider2D>();
        hpTxt = GetComponentInChildren<Text>();
        eftCom = gameObject.GetMissingComponent<EnemyEffectCom>();
    }

    public void Init(float h, eColor c, System.Action<StopBallCom> deadCb)
    {
        hp = h;
        maxHp = h;
        onDeadCb = deadCb;
        color = c;
        // Resetting isDead lets a ball that has died be initialized again.
        isDead = false;
    }

    public bool CanHit()
    {
        // CanHit is false when the ball is invincible, but BeHit itself does not check invincible.
        return !invincible && !isDead;
    }

    //触发敌人受击事件
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Plane"))
        {
            collision.GetComponent<PlaneCom>().BeHit(this);
        }
    }

    //处理受击
    public void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        Mgr.audioMgr.PlayEnemyBeHit();
        float tempAtk = atk;
        if (damReduction)
        {
            // Reduced damage is a third with a floor of 1. Example: atk 6 becomes 2, and atk 1.5
            // becomes 0.5, which is raised to 1.
            tempAtk = Mathf.Clamp(tempAtk / 3.0f, 1, float.MaxValue);
        }
        if (!isDead)
        {
            PlayBeHitEffect(comFrom, pos, GamePanel.GetEffectLayerTransform());

            hp = Mathf.Clamp(hp - tempAtk, 0, float.MaxValue);
            hpTxt.text = hp.ToString("0");
            EvtDispatcher.Trigger(Events.OnBossBeHit,this, pos);

            // The ball dies only at exactly 0, which the clamp above guarantees once damage
            // reaches the remaining hp.
            if (hp == 0)
            {
                isDead = true;
                gameObject.SetActive(false);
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

    public float GetRadius()
    {
        return circleCollider.radius;
    }

    public Vector3 GetLocalPos()
    {
        return GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position);
    }
    public Vector3 GetWorldPos()
    {
        return transform.position;
    }

    public Vector3 GetLocalScale()
    {
        return transform.localScale;
    }

    public eColor GetColor()
    {
        return color;
    }

    public void SetColor(eColor eC)
    {
        color = eC;
    }

    public bool IsDead()
    {
        return isDead;
    }

    public void Destroy()
    {
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }

    private void OnDestroy()
    {
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public void EnemyReturnDirection()
    {
    }

    public long GetMaxHp()
    {
        // Convert.ToInt64 rounds a float to the nearest integer, with halves going to the even
        // number. Example: a max hp of 2.5 reports 2.
        return Convert.ToInt64(maxHp);
    }
}
