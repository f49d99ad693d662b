/*
 * Stands in as a fixed hit target for a plane. It takes no damage, can always be hit, reports red
 * with a radius of 10 and a max of 0 hit points, and gives its position from its own transform.
 */
using UnityEngine;

public class ShowPlaneTargetCom : MonoBehaviour,IHitable
{
    public void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        
    }

    public Vector3 GetLocalPos()
    {
        return transform.localPosition;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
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
        return eColor.Red;
    }

    public bool CanHit()
    {
        return true;
    }

    public float GetRadius()
    {
        return 10;
    }

    public void EnemyReturnDirection()
    {
    }

    public long GetMaxHp()
    {
        return 0;
    }
}
