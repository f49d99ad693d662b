/*
 * Small enemy whose behavior comes from a SmallEnemyAI built around this component. Death uses the
 * base handling.
 */
using UnityEngine;
//小兵
public class SmallEnemyCom : EnemyCom
{
    protected override void InitAI()
    {
        ai = new SmallEnemyAI(this);
    }

    public override void Dead(bool isDeadBecausePlayer)
    {
        base.Dead(isDeadBecausePlayer);
    }
}
