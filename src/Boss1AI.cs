/*
 * Moves the first boss to (0, 300, 0) while rotating it, then starts its wave-and-attack routine
 * from the arrival callback; Update does nothing.
 */
using UnityEngine;

public class Boss1AI : EnemyAI
{
    protected Boss1Com boss;

    public Boss1AI(Boss1Com b):base(b)
    {
        boss = b;
    }

    public override void Start()
    {
        boss.FlyAndRotTo(new Vector3(0, 300, 0), OnArrivePos);
    }

    private void OnArrivePos()
    {
        boss.WaveAndAttack();
    }

    public override void Update()
    {

    }
}
