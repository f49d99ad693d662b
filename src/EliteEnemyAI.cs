/*
 * Elite enemy behavior: after the base Start, it flies toward a randomly chosen plane.
 */
using UnityEngine;

public class EliteEnemyAI : EnemyAI
{
    public EliteEnemyAI(EliteEnemyCom e) : base(e)
    {

    }

    public override void Start()
    {
        base.Start();
        ChasePlane();
    }
}
