/*
 * When an elite enemy dies, this runs the shared death handling first. It then schedules one or
 * two small enemies around the elite, all of one random small type and in the elite's colour, each
 * announced through OnCreateEnemy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EliteEnemyDeadState : EnemyDeadState
{
    private const float SMALL_ENEMY_BORN_RADIUS = 50f;
    
    public EliteEnemyDeadState(EliteEnemyCom e, bool isDeadBecausePlayer) : base(e, isDeadBecausePlayer)
    {
    }

    public override void Enter()
    {
        base.Enter();
        CreateRandomSmallEnemies();
    }

    private void CreateRandomSmallEnemies()
    {
        // Expects a non-empty list: with no ids, Random.Range(0, 0) returns 0 and the indexing
        // throws.
        List<int> zoneEnemyIdList = DicStatic.GetEnemieyIds()[eEnemyType.Small];
        var randomEnemyId = zoneEnemyIdList[Random.Range(0, zoneEnemyIdList.Count)];
        // Integer Random.Range excludes its upper bound, so this yields 1 or 2.
        var createCnt = Random.Range(1, 3);
        for (int i = 0; i < createCnt; i++)
        {
            Vector3 vectorRandom = Random.insideUnitCircle * SMALL_ENEMY_BORN_RADIUS;
            // The first spawn waits 0.2 s and the second 0.3 s; each offset lies within 50 units
            // of the elite.
            DelayCreateSmallEnemy(0.1f * (i+2), randomEnemyId, new Vector3(vectorRandom.x, vectorRandom.y, 0) + enemy.transform.localPosition, enemy.GetColor());
        }
    }

    private void DelayCreateSmallEnemy(float delay, int id, Vector3 pos, eColor color)
    {
        SupportBehavior.inst.AddCbAfter(delay, () => EvtDispatcher.Trigger(Events.OnCreateEnemy, id, pos, color));
    }
}
