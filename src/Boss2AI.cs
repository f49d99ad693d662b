/*
 * Moves the second boss to (0, 300, 0) with FlyTo, which does not rotate it, and calls
 * WaveAndAttack once it arrives.
 */
using UnityEngine;

public class Boss2AI : EnemyAI
{
    protected Boss2Com boss;

    public Boss2AI(Boss2Com b) : base(b)
    {
        boss = b;
    }

    public override void Start()
    {
        boss.FlyTo(new Vector3(0, 300, 0), OnArrivePos);
    }

    private void OnArrivePos()
    {
        boss.WaveAndAttack();
    }

    public override void Update()
    {

    }
}
