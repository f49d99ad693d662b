/*
 * Contract for objects that take hits: receive a hit, report position, radius, scale, color, max
 * HP and whether they can be hit.
 */
using UnityEngine;

public interface IHitable {
    void BeHit(eHitComType comFrom, float atk, Vector3 pos);
    Vector3 GetLocalPos();
    float GetRadius();
    GameObject GetGameObject();
    Vector3 GetWorldPos();
    Vector3 GetLocalScale();
    eColor GetColor();
    bool CanHit();
    void EnemyReturnDirection();
    long GetMaxHp();
}
