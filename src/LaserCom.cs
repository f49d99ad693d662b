/*
 * Laser hit area whose damage falls linearly from full to zero over skillCd game seconds, dealt to
 * each overlapping target every physics step.
 */
using UnityEngine;
public class LaserCom : MonoBehaviour
{
    private float atk;
    private float hitAtk;
    private float skillCd;
    private float startTime;
    public void Init(float a,float scd)
    {
        atk = a;
        hitAtk = a;
        skillCd = scd;
        startTime = TimeScaleStatic.inst.GetGameTime();
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        IHitable h = collision.GetComponent<IHitable>();
        if (h != null)
        {
            // For example, atk 90 with skillCd 3, one second in, gives 60; the clamp keeps it at 0
            // after that.
            hitAtk = atk - (TimeScaleStatic.inst.GetGameTime() - startTime) / skillCd * atk;
            hitAtk = Mathf.Clamp(hitAtk, 0, atk);
            h.BeHit(eHitComType.Laser, hitAtk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(h.GetWorldPos()));
        }
    }
}
