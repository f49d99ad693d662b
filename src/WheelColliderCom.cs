/*
 * Deals a wheel's damage to hittable objects it touches and shows a pooled muzzle effect on the
 * wheel's rim on the contact side. OnTriggerEnter2D stores the direction to the target, spawns the
 * effect there and applies damage. OnTriggerStay2D keeps moving the latest effect to the rim along
 * that stored direction while the overlap lasts.
 */
using UnityEngine;
using PririTo;

public class WheelColliderCom: MonoBehaviour
{
    string muzzleEffName = "bulletMuzzleEff";
    public float atk;

    GameObject muzzleEffPrefab; 
    float radius;
    Transform muzzleEff;
    Vector3 direction;

    private void Awake()
    {
        muzzleEffPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, muzzleEffName);
        muzzleEffPrefab.name = muzzleEffName;
        muzzleEffPrefab.SetActive(false);
        // Half the collider width is how far from the centre the effect sits, e.g. a collider 80
        // units wide gives 40.
        this.radius = GetComponent<Collider2D>().bounds.size.x / 2;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.GetComponent<IHitable>() != null)
        {
            this.muzzleEff.position = transform.position + this.direction * this.radius;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable hit = collision.GetComponent<IHitable>();

        if (hit != null)
        {
            this.direction = (collision.gameObject.transform.position - this.transform.position).normalized;
            // The effect's up axis points from the contact point back toward the wheel.
            this.muzzleEff = CreateMuzzleEff(GamePanel.GetEffectLayerTransform(),transform.position+this.direction*this.radius,-this.direction);
            hit.BeHit(eHitComType.Wheel, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(hit.GetWorldPos()));
        } 
    }

    Transform CreateMuzzleEff(Transform p, Vector3 pos, Vector3 dir)
    {
        // The pool is keyed by name, so it is shared by all wheels and created with 5 instances on
        // the first contact of any of them.
        if (!Singleton<PoolManager>.inst.HasPool(muzzleEffName))
        {
            Singleton<PoolManager>.inst.AddPool(muzzleEffName, muzzleEffPrefab, 5);
        }
        Transform eff = Singleton<PoolManager>.inst.Spawn(muzzleEffName);
        eff.SetParent(p);
        eff.localScale = Vector3.one;
        eff.name = muzzleEffName;
        eff.position = pos;
        eff.up = dir.normalized;
        eff.gameObject.SetActive(true);
        AutoDestroyCom.AutoDestroy(eff.gameObject, 1);
        return eff;
    }
}
