/*
 * An enemy identical to EnemyCom except that it runs a NormalEnemyAI.
 */
using UnityEngine;
using PririTo;

public class NormalEnemyCom : EnemyCom
{
    protected override void InitAI()
    {
        ai = new NormalEnemyAI(this);
    }
}
