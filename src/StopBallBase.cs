/*
 * Shared base for hittable balls. Damage, hit checks, color and hit points are left to subclasses.
 * Position, scale and radius come from the transform and a CircleCollider2D cached in Awake.
 * Subclasses that override Awake must call base.Awake, or GetRadius has no collider to read.
 */
using UnityEngine;

public abstract class StopBallBase : MonoBehaviour,IHitable
{
    private CircleCollider2D circleCollider;

    protected virtual void Awake()
    {
        circleCollider = GetComponent<CircleCollider2D>();
    }

    public abstract void BeHit(eHitComType comFrom, float atk, Vector3 pos);

    public abstract bool CanHit();

    public abstract eColor GetColor();

    public virtual Vector3 GetLocalPos()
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

    public abstract void SetColor(eColor eC);

    public abstract void SetHp(float hp);

    public float GetRadius()
    {
        return circleCollider.radius;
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
        return 0;
    }
}
