/*
 * Normal enemy behavior: after the base Start, it flies toward a randomly chosen plane.
 */
using UnityEngine;

public class NormalEnemyAI : EnemyAI
{
    public NormalEnemyAI(NormalEnemyCom e) : base(e)
    {

    }

    public override void Start()
    {
        base.Start();
        ChasePlane();
    }
}
