/*
 * Damages every hit target that stays inside its trigger for three seconds of game time, then
 * destroys itself. On each physics step a target is inside, damage scales with the game-clock
 * frame time but never drops below 1. Enter and exit keep enemyList as the set of targets inside,
 * without duplicates.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ChestBlackHoleCom : MonoBehaviour
{
    public float atk;
    private float duration = 3;
    float startTime;
    bool haveEnemyBeAttracted = false;
    List<Vector3> distanceList;
    List<IHitable> enemyList;
    void Start()
    {
        startTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
        enemyList = new List<IHitable>();
        distanceList = new List<Vector3>();

    }
    void Update()
    {
        if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - startTime > duration)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Plane"))
        {
            return;
        }
        if (collision.GetComponent<IHitable>() != null)
        {
            // Both points are converted into the effect layer's local space so the hit position is
            // expressed there.
            var cpTarget = GamePanel.GetEffectLayerTransform().InverseTransformPoint(this.transform.position);
            var iHitable = collision.GetComponent<IHitable>();
            var enemyPosition = GamePanel.GetEffectLayerTransform().InverseTransformPoint(iHitable.GetWorldPos());
            Rect rect = iHitable.GetGameObject().GetComponent<RectTransform>().rect;
            float rectAvgSize = (rect.width + rect.height) / 2f;
            // The hit point sits on the line from the centre to the target, pulled back by the
            // target's average rect size: 200 units away with a 100x60 rect puts it 120 units out.
            Vector3 localPos = (Vector3.Distance(cpTarget, enemyPosition) - rectAvgSize) * (enemyPosition - cpTarget).normalized + cpTarget;
            // With atk 30 and a 0.02 frame time the raw 0.6 is raised to 1.
            collision.GetComponent<IHitable>().BeHit(eHitComType.BlackHole, Mathf.Max(1, atk * MonoSingleton<TimeScaleStatic>.inst.GetGameTimeDeltaTime()), localPos);

        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var targetIhitable = collision.GetComponent<IHitable>();
        if (targetIhitable != null && !enemyList.Contains(targetIhitable))
        {
            enemyList.Add(targetIhitable);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        var targetIhitable = collision.GetComponent<IHitable>();
        if (targetIhitable != null && enemyList.Contains(targetIhitable))
        {
            enemyList.Remove(targetIhitable);
        }
    }


}
