/*
 * Holds the enemy lists for an endless chapter, created empty in Awake after the base FSM setup,
 * and forwards EndGame to the endGame callback when one is set, doing nothing otherwise.
 */
using PririTo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterControlCom : BaseFSMCom
{
    private Vector3 groupSize;
    public Action endGame;
    public List<int> endlessEnemyType;

    public List<Transform> currentEnemyList;
    public List<Transform> destroyedEnemy;
    public int destroyedEnemyCount;
    private float lastCreateEnemyTime;
    private float createEnemyCD;

    List<EnemyAttr> readyToCreateEnemies = new List<EnemyAttr>();

    protected override void Awake()
    {
        base.Awake();
        endlessEnemyType = new List<int>();
        currentEnemyList = new List<Transform>();
        destroyedEnemy = new List<Transform>();
    }

    public void EndGame()
    {
        if (endGame != null)
            endGame();
    }
}
