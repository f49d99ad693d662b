/*
 * Small enemy behavior: after the base Start, it flies toward a random plane, or passes null if
 * none exists.
 */
using UnityEngine;

public class SmallEnemyAI : EnemyAI
{
    public SmallEnemyAI(EnemyCom e) : base(e)
    {

    }

    public override void Start()
    {
        base.Start();
        ChasePlane();
    }
}
