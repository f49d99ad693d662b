/*
 * An enemy that runs EliteEnemyAI and, on death, enters EliteEnemyDeadState instead of the base
 * death path.
 */
using UnityEngine;
using PririTo;

public class EliteEnemyCom : EnemyCom
{
    protected override void InitAI()
    {
        ai = new EliteEnemyAI(this);
    }

    public override void Dead(bool isDeadBecausePlayer)
    {
        ChangeState(new EliteEnemyDeadState(this, isDeadBecausePlayer));
    }
}
