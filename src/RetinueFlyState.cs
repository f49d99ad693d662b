/*
 * Runs a retinue's flying phase. Each frame, if its current target is alive and within atkRange,
 * it turns toward the target and calls the retinue's Attack. Otherwise it faces its direction of
 * movement.
 */
using UnityEngine;

public class RetinueFlyState : BaseState
{
    private RetinueCom retinueCom;

    public RetinueFlyState(RetinueCom r)
    {
        this.retinueCom = r;
    }

    public override void Enter()
    {

    }

    public override void Execute()
    {
        RefreshAtk();
    }

    public override void Exit()
    {

    }

    /// <summary>
    /// Picks the closest target that is alive and can be hit, comparing local positions. If none
    /// qualifies, currentTarget becomes null. If the list itself is null, currentTarget is left
    /// unchanged.
    /// </summary>
    private void RefreshPlaneTarget()
    {
        float minDis = float.MaxValue;
        IHitable nearestTarget = null;
        if (retinueCom.targets == null) return;
        for (int i = 0; i < retinueCom.targets.Count; i++)
        {
            var target = retinueCom.targets[i];
            if (target.Equals(null) || !target.CanHit()) continue;
            var distance = Vector3.Distance(target.GetLocalPos(), retinueCom.transform.localPosition);
            if (distance < minDis)
            {
                minDis = distance;
                nearestTarget = target;
            }
        }
        retinueCom.currentTarget = nearestTarget;
    }

    private void RefreshAtk()
    {
        // With no live target, the heading stays and lastLocalPos is not updated. The next facing
        // step then spans every frame since the target was lost.
        if (retinueCom.currentTarget == null || retinueCom.currentTarget.Equals(null))
        {
            return;
        }

        // The retinue's world position goes through the object layer so that its distance to the
        // target's local position is in one space.
        float dis = (retinueCom.currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(retinueCom.transform.position)).magnitude;
        Vector3 direc = (retinueCom.currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(retinueCom.transform.position)).normalized;
        if (dis <= retinueCom.atkRange)
        {
            retinueCom.transform.up = direc;
            retinueCom.Attack();
        }
        else
        {
            retinueCom.transform.up = (retinueCom.transform.localPosition - retinueCom.lastLocalPos).normalized;
        }
        retinueCom.lastLocalPos = retinueCom.transform.localPosition;
    }
}
