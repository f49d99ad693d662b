/*
 * Pooled retinue bullet that moves along direction at speed per game second, stands still during
 * pause, and hits any hittable target it enters.
 */
using UnityEngine;

public class RetinueBulletCom : MonoBehaviour
{
    public Vector3 direction;
    public float speed;
    public float bulletAtk;
    void Start()
    {

    }

    void Update()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }
        transform.localPosition += direction * speed * TimeScaleStatic.inst.GetGameTimeDeltaTime();
        transform.up = direction;
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {
        IHitable hitable = collider.GetComponent<IHitable>();
        if (hitable != null && hitable.CanHit())
        {
            // The hit point is the bullet's own position, given in the effect layer's space.
            hitable.BeHit(eHitComType.Bullet, bulletAtk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(transform.position));
        }
    }
}
