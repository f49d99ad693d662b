/*
 * State-machine component for a group of reward enemies; it starts in RewardGroupWaitState and
 * switches between that and RewardGroupMoveState through Wait and Move, and Awake creates the
 * rewardEnemyGroup map.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;

public class GroupControlCom : BaseFSMCom
{
    private Vector3 groupSize;
    public Dictionary<int, List<RewardChapterBallCom>> rewardChapterBallCom;
    public Dictionary<int, List<Transform>> rewardEnemyGroup;

    public List<RewardStopBallCom> stopBallComList = new List<RewardStopBallCom>();

    protected override void Awake()
    {
        base.Awake();
        rewardEnemyGroup = new Dictionary<int, List<Transform>>();
    }

    public void Start()
    {
        Wait();
    }

    public void Wait()
    {
        ChangeState(new RewardGroupWaitState(this));
    }

    public void Move()
    {
        ChangeState(new RewardGroupMoveState(this));
    }
}
