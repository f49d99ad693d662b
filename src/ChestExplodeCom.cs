/*
 * Deals atk damage to hit targets inside its trigger on every physics step until duration seconds
 * of game time pass, then destroys itself. The static currentExplode lets only one instance deal
 * damage at a time: the first one touched by a target claims it.
 */
using UnityEngine;

public class ChestExplodeCom : MonoBehaviour
{
    public float atk;

    public float duration = 3;
    float startTime;

    public static ChestExplodeCom currentExplode;
    void Start()
    {
        startTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();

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
        var ihit = collision.GetComponent<IHitable>();
        if (ihit != null && currentExplode == this)
        {
            var cpTarget = GamePanel.GetEffectLayerTransform().InverseTransformPoint(this.transform.position);
            var enemyPosition = GamePanel.GetEffectLayerTransform().InverseTransformPoint(ihit.GetWorldPos());
            Rect rect = ihit.GetGameObject().GetComponent<RectTransform>().rect;
            float rectAvgSize = (rect.width + rect.height) / 2f;
            // Same hit-point rule as the black hole: distance minus the target's average rect
            // size, along the centre-to-target line.
            Vector3 localPos = (Vector3.Distance(cpTarget, enemyPosition) - rectAvgSize) * (enemyPosition - cpTarget).normalized + cpTarget;
            collision.GetComponent<IHitable>().BeHit(eHitComType.Explode, atk, localPos);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // After the claiming instance is destroyed, Unity's null comparison treats the stale
        // reference as null, so a later explode can claim it.
        if (collision.GetComponent<IHitable>() != null && currentExplode == null)
        {
            currentExplode = this;
        }
    }
}
