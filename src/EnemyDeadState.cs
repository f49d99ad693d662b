/*
 * Handles an enemy's death. Only a player-caused death with the enemy still present has visible
 * effects. If the enemy carried a chest, one of four chest kinds is requested at its position. A
 * blast in its colour then plays on the effect layer, along with the death sound. Other deaths do
 * nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDeadState: BaseState
{
	public EnemyCom enemy;
    private bool isDeadBecausePlayer;


    public EnemyDeadState(EnemyCom e, bool isDeadBecausePlayer)
    {
        this.isDeadBecausePlayer = isDeadBecausePlayer;
        enemy = e;
    }

    override public void Enter()
    {
        if (isDeadBecausePlayer)
        {
            if (!PririTo.UnityUtils.NotNull(enemy))
            {
                return;
            }

            // create chest
            if (enemy.HasChest())
            {
                var randType = RandomUtils.GetRand(new List<System.Type> { 
                    typeof(ExplodeChestCom), 
                    typeof(FireUpChestCom), 
                    typeof(AllColorChestCom), 
                    typeof(SlowDownChestCom) });

                EvtDispatcher.Trigger(Events.OnCreateChest, enemy.transform.localPosition, randType);
            }

            enemy.eftCom.PlayBlastPrefab(enemy.transform.localPosition, GamePanel.GetEffectLayerTransform(), enemy.currentColor, enemy.model.GetEnemyType());
            Mgr.audioMgr.PlayEnemyDead();
        }
    }

    override public void Execute()
    {
    }

    override public void Exit()
    {
    }

    void ChangeBlastColor(Transform t, eColor eC)
    {
        Color color = GameStatic.GetColor(eC);
        ParticleSystem[] pses = t.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pses.Length; i++)
        {
            // main is a module struct, but its setters write through to the particle system, so
            // setting the copy recolours it.
            var main = pses[i].main;
            main.startColor = color;
        }
    }
}
