/*
 * Runs a retinue's attack phase each frame. It measures the distance to the current target in
 * object-layer space and then either shoots or switches to flying. It calls Fly() when the target
 * is gone or beyond atkRange, and attackCD limits how often it shoots, measured in game time.
 */
using UnityEngine;

public class RetinueAttackState: BaseState
{
    private RetinueCom retinueCom;

    public RetinueAttackState(RetinueCom r)
    {
        this.retinueCom = r;
    }

    public override void Enter()
    {

    }

    public override void Execute()
    {
        JudgeDistance();
    }

    public override void Exit()
    {

    }

    private void JudgeDistance()
    {
        // Falls back to flying when the target is gone: null when none is left, or a destroyed
        // Unity object that Equals(null) catches.
        if (retinueCom.currentTarget == null || retinueCom.currentTarget.Equals(null) || retinueCom.currentTarget.GetGameObject() == null)
        {
            retinueCom.Fly();
            return;
        }

        // The retinue's world position is converted into the object layer so that it can be
        // compared with the target's local position.
        float dis = (retinueCom.currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(retinueCom.transform.position)).magnitude;
        Vector3 direc = (retinueCom.currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(retinueCom.transform.position)).normalized;
        if (dis > retinueCom.atkRange)
        {
            // Out of range, the retinue faces the way it moved since the last frame. lastLocalPos
            // is updated after both branches so the next frame can do the same.
            retinueCom.transform.up = (retinueCom.transform.localPosition - retinueCom.lastLocalPos).normalized;
            retinueCom.Fly();
        }
        else
        {
            retinueCom.transform.up = direc;
            Attack();
        }
        retinueCom.lastLocalPos = retinueCom.transform.localPosition;
    }

    private void Attack()
    {
        // Example: with attackCD 0.5 and the last shot at 2.0, a frame at 2.4 does nothing and a
        // frame at 2.5 fires.
        if (retinueCom.currentTarget != null
            && MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - retinueCom.lastShootTime >= retinueCom.attackCD)
        {
            retinueCom.lastShootTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();

            GamePanel game = Mgr.uiMgr.Get<GamePanel>();
            retinueCom.mainWeapon.RetinueShoot(retinueCom.transform.up);
        }
    }
}
