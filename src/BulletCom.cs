/*
 * A pooled bullet that moves in local space along direction and shows the child skin for its
 * color. On a trigger contact it either damages the target or bounces away from it. Skins are
 * looked up in Awake and re-shown in OnEnable because BulletFactory reuses the objects. Dispose
 * hands the bullet back to the factory, and Reset must clear hasAttacked before the bullet is used
 * again.
 */
using UnityEngine;

public class BulletCom : MonoBehaviour
{
    public eColor color = eColor.All;

    #region 组件
    public float speed;
    public Vector3 direction;
    private Transform skinRed;
    private Transform skinBlue;
    private Transform skinYellow;
    private Transform skinAll;

    #endregion

    #region 状态
    public bool isOutOfScreen;
    #endregion

    public float bulletAtk;

    /// <summary>
    /// Set on the first successful hit, so a second trigger before the bullet is unspawned deals no
    /// extra damage.
    /// </summary>
    private bool hasAttacked;
    #region 基础方法
    public void SetColor(eColor c)
    {
        InitSkin();
        this.color = c;
        ChangeSkin();
    }

    #region 处理颜色相关
    /// <summary>
    /// Requires four children under Skins named Red, Blue, Yellow and All. Every skin starts
    /// hidden.
    /// </summary>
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
        skinRed.gameObject.SetActive(false);
        skinYellow.gameObject.SetActive(false);
        skinBlue.gameObject.SetActive(false);
        skinAll.gameObject.SetActive(false);
    }

    public void ChangeSkin()
    {
        ResetSkin();
        // A color outside these four leaves every skin hidden.
        switch (color)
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
    }
    #endregion

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hasAttacked)
        {

            var hitable = collision.GetComponent<IHitable>();

            if (hitable != null)
            {
                // Damage needs both a color match and a target that accepts hits; otherwise the
                // bullet bounces off instead of passing through.
                if (GameStatic.IsColorCanShoot(color, hitable.GetColor()) && hitable.CanHit())
                {
                    // The hit point is converted into the effect layer's local space before it is
                    // passed on.
                    hitable.BeHit(eHitComType.Bullet, bulletAtk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(transform.position));

                    hasAttacked = true;
                    Dispose();
                }
                else
                {
                    Reflactor(hitable.GetLocalPos());
                }
            }
        }
    }

    public void Reset()
    {
        hasAttacked = false;
    }

    private void Reflactor(Vector3 pos)
    {
        // The new direction points from the target's local position toward the bullet, so the
        // bullet moves straight away from it. For example, a target at (0,0) and a bullet at (3,4)
        // give (0.6, 0.8).
        direction = (transform.localPosition - pos).normalized;
    }
    #endregion

    #region Unity
    void Awake()
    {
        //子弹数也不会多，就写在Awake里就行，不需要到Start
        InitSkin();
    }

    void Start()
    {
        ChangeSkin();
    }


    void Update()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }
        // The step scales with the frame time. For example, direction (0,1,0), speed 500 and a
        // delta of 0.02 move the bullet 10 units up.
        transform.localPosition += direction * speed * TimeScaleStatic.inst.GetGameTimeDeltaTime();
        // Keeps the sprite's up axis aligned with its direction of travel.
        transform.up = direction;
    }

    /// <summary>
    //不写这行方法会报错 因为BulletFactory会重复使用Gameobject 也不能写OnDestroy
    /// 这个方法也不用delete
    /// </summary>
    void OnEnable()
    {
        ChangeSkin();
    }

    public void Dispose()
    {
        // Returns the bullet to the pool instead of destroying it, so cleanup must not depend on
        // OnDestroy.
        BulletFactory.UnSpawn(transform);
    }
    #endregion



}
