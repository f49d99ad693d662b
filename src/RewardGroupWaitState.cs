/*
 * Prepares the reward groups before they enter the screen. It builds rewardChapterBallCom from the
 * group transforms, picking the circle or goose component by group type. It then collects every
 * ball's stopBallList into one shared stopBallComList and calls Move. Each ball gets
 * RemoveStopBall, so the shared list drops a stop ball when a ball reports it removed.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 等待进入屏幕
/// </summary>
public class RewardGroupWaitState : BaseState
{
    GroupControlCom rewardChapterControlCom;
    public RewardGroupWaitState(GroupControlCom re)
    {
        this.rewardChapterControlCom = re;
    }

    public override void Enter()
    {
        InitData();
        InitStopBallList();
        rewardChapterControlCom.Move();
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
    }

    //初始化奖励组list
    private void InitData()
    {
        // Rebuilt on every Enter, replacing any earlier dictionary.
        rewardChapterControlCom.rewardChapterBallCom = new Dictionary<int, List<RewardChapterBallCom>>();
        foreach (KeyValuePair<int, List<Transform>> re in rewardChapterControlCom.rewardEnemyGroup)
        {
            // Every key gets an empty list first, so keys of other group types stay present with
            // no balls.
            rewardChapterControlCom.rewardChapterBallCom[re.Key] = new List<RewardChapterBallCom>();
        }
        foreach (KeyValuePair<int, List<Transform>> re in rewardChapterControlCom.rewardEnemyGroup)
        {
            eEnemyType eEnemyType = (eEnemyType)re.Key;
            switch (eEnemyType)
            {
                case eEnemyType.Group1:
                    RewardChapterBallCircleCom rewardChapterBallCircleCom;
                    for (int i = 0; i < re.Value.Count; i++)
                    {
                        rewardChapterBallCircleCom = re.Value[i].GetComponent<RewardChapterBallCircleCom>();
                        rewardChapterBallCircleCom.removeStopBall = RemoveStopBall;
                        rewardChapterControlCom.rewardChapterBallCom[(int)eEnemyType.Group1].Add(rewardChapterBallCircleCom);
                    }
                    break;
                case eEnemyType.Group2:
                    RewardChapterBallGooseCom rewardChapterBallGooseCom;
                    for (int i = 0; i < re.Value.Count; i++)
                    {
                        rewardChapterBallGooseCom = re.Value[i].GetComponent<RewardChapterBallGooseCom>();
                        rewardChapterBallGooseCom.removeStopBall = RemoveStopBall;
                        rewardChapterControlCom.rewardChapterBallCom[(int)eEnemyType.Group2].Add(rewardChapterBallGooseCom);
                    }
                    break;
            }
        }
    }

    private void InitStopBallList()
    {
        rewardChapterControlCom.stopBallComList = new List<RewardStopBallCom>();
        foreach (KeyValuePair<int, List<RewardChapterBallCom>> re in rewardChapterControlCom.rewardChapterBallCom)
        {
            for (int i = 0; i < re.Value.Count; i++)
            {
                // AddRange copies the entries present now; stop balls added to a ball's list later
                // are not included.
                rewardChapterControlCom.stopBallComList.AddRange(re.Value[i].stopBallList);
            }
        }
    }

    private void RemoveStopBall(RewardStopBallCom s)
    {
        // List.Remove drops only the first match and does nothing if the ball is not in the list.
        rewardChapterControlCom.stopBallComList.Remove(s);
    }
}
