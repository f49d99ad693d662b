/*
 * Drives reward enemy groups one ball at a time. On Enter, and again on ResetGroupEnemyMove, it
 * assigns each RewardChapterBallCom its path data, places it at the first path point, gathers all
 * balls into a pending list and starts one at random. When a ball reports finishing through
 * isFinishMove, FinishMove hides it, moves it off-screen and starts another random ball, until the
 * pending list is empty. InitData must run before SetPosition, which reads the assigned
 * rewardBallMoveData.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardGroupMoveState : BaseState
{
    GroupControlCom rewardChapter;

    List<RewardChapterBallCom> reward;

    List<RewardChapterBallCom> finishMoveReward;
    public RewardGroupMoveState(GroupControlCom re)
    {
        this.rewardChapter = re;
    }

    public override void Enter()
    {
        InitData();
        SetPosition();
        InitEvent();
        MoveRewardEnermy();
    }

    /// <summary>
    /// 事件
    /// </summary>
    private void ResetGroupEnemyMove(object[] args)
    {
        // Repeats Enter's sequence, rebuilding both lists and restarting with a single random
        // ball.
        InitData();
        SetPosition();
        InitEvent();
        MoveRewardEnermy();
    }

    private void InitEvent()
    {
        reward = new List<RewardChapterBallCom>();
        finishMoveReward = new List<RewardChapterBallCom>();
        foreach (KeyValuePair<int, List<RewardChapterBallCom>> re in rewardChapter.rewardChapterBallCom)
        {
            // MoveRewardEnermy removes entries as it starts them, so reward holds the balls not
            // yet started.
            reward.AddRange(re.Value);
        }
        for (int i = 0; i < reward.Count; i++)
        {
            reward[i].isFinishMove = FinishMove;
        }
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
    }

    private void InitData()
    {
        RectTransform rectTransform;
        foreach (KeyValuePair<int, List<Transform>> re in rewardChapter.rewardEnemyGroup)
        {
            // The first transform's size stands for the whole group, so every group needs at least
            // one member.
            rectTransform = re.Value[0].transform.GetComponent<RectTransform>();
            RewardBallMoveDataManager.inst.SetBallMoveData(rectTransform.sizeDelta, re.Value.Count, re.Key);
        }
        foreach (KeyValuePair<int, List<RewardChapterBallCom>> re in rewardChapter.rewardChapterBallCom)
        {
            eEnemyType eEnemyType = (eEnemyType)re.Key;
            switch (eEnemyType)
            {
                case eEnemyType.Group1:
                    // On a count mismatch it logs and returns, skipping the assignment for this
                    // group and every group after it.
                    if (re.Value.Count != RewardBallMoveDataManager.inst.rewardBallCircleMoveDataList.Count)
                    {
                        Debug.LogError("The count of rewardBall1MoveDataList does not match the RewardBall1Com count");
                        return;
                    }
                    for (int i = 0; i < re.Value.Count; i++)
                    {
                        re.Value[i].rewardBallMoveData = RewardBallMoveDataManager.inst.rewardBallCircleMoveDataList[i];
                    }
                    break;
                case eEnemyType.Group2:
                    if (re.Value.Count != RewardBallMoveDataManager.inst.rewardBallGooseMoveDataList.Count)
                    {
                        Debug.LogError("The count of rewardBall1MoveDataList does not match the RewardBall2Com count");
                        return;
                    }
                    for (int i = 0; i < re.Value.Count; i++)
                    {
                        re.Value[i].rewardBallMoveData = RewardBallMoveDataManager.inst.rewardBallGooseMoveDataList[i];
                    }
                    break;
            }
        }

    }

    private void SetPosition()
    {
        foreach (KeyValuePair<int, List<RewardChapterBallCom>> re in rewardChapter.rewardChapterBallCom)
        {
            for (int i = 0; i < re.Value.Count; i++)
            {
                // position[0] is the starting point of each ball's path.
                re.Value[i].transform.localPosition = re.Value[i].rewardBallMoveData.position[0];
            }
        }
    }

    public void FinishMove(RewardChapterBallCom re)
    {
        finishMoveReward.Add(re);
        re.isFinishMove = null;
        re.gameObject.SetActive(false);
        EvtDispatcher.Trigger(Events.OnRemoveEnemyGroup,re);
        // Parks the hidden ball ten screen widths to the left.
        re.transform.localPosition = new Vector3(-10 * Screen.width, 0, 0);
        MoveRewardEnermy();
    }

    public void MoveRewardEnermy()
    {
        if (reward.Count > 0)
        {
            // Balls start in random order, and after the first, each start follows a finish.
            int i = Random.Range(0, reward.Count);
            reward[i].gameObject.SetActive(true);
            EvtDispatcher.Trigger(Events.OnAddEnemyGroup, reward[i]);
            reward[i].StartMove();
            reward.RemoveAt(i);
        }

    }
  

}
