/*
 * Moves a reward ball along its generated points segment by segment, in enemy time after a start
 * delay. It spins the colored ring by each segment's speed. StartMove must be called first: it
 * resets the segment index and builds one arrival flag per segment. Update then steps toward the
 * next point until within 10 units, and raises isFinishMove once every point is reached.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RewardChapterBallCircleCom : RewardChapterBallCom
{
    protected override void Awake()
    {
        base.Awake();
    }

    public override void StartMove()
    {
        canMove = true;
        // offset is the index of the target point. Segment offset-1 runs from position[offset-1]
        // to position[offset].
        offset = 1;
        haveArrivedPos = new List<bool>();
        startTime = TimeScaleStatic.inst.GetEnemyTime();

        // Every segment needs a spin speed. Three points require exactly two speeds.
        if (rewardBallMoveData.rotateSpeed.Count != rewardBallMoveData.position.Count - 1)
        {
            Debug.LogError("In RewardChapterBall1Com,the rotateSpeed count do not match the pos count");
            return;
        }
        for (int i = 1; i < rewardBallMoveData.position.Count; i++)
        {
            haveArrivedPos.Add(false);
        }
        moveSpeed = GetSpeed();
    }

    protected override void Update()
    {
        base.Update();
        if (!canMove)
        {
            return;
        }
        if (TimeScaleStatic.inst.GetEnemyTime() - startTime < rewardBallMoveData.delayTime)
        {
            return;
        }

        // Example with three points: offset 1 moves P0 to P1, offset 2 moves P1 to P2, and offset
        // 3 equals Count, so the path is done.
        if (offset < rewardBallMoveData.position.Count)
        {
            //To do move
            if (!haveArrivedPos[offset - 1])
            {
                // The ball moves from where it is along the segment's direction, so it should
                // already sit at position[0] when moving starts.
                transform.localPosition += (rewardBallMoveData.position[offset] - rewardBallMoveData.position[offset - 1]).normalized * moveSpeed * TimeScaleStatic.inst.GetEnemyTimeDeltaTime() * AppStatic.enemySpeedPlus;
                rotateObj.localEulerAngles += rewardBallMoveData.rotateSpeed[offset - 1] * Vector3.forward * TimeScaleStatic.inst.GetEnemyTimeDeltaTime() * AppStatic.enemySpeedPlus;
                if ((transform.localPosition - rewardBallMoveData.position[offset]).magnitude <= 10)
                {
                    //Finish current move task
                    haveArrivedPos[offset - 1] = true;
                    offset++;
                }
            }
        }
        else
        {
            //All completed
            if (isFinishMove != null)
            {
                // This branch runs on every later frame too, so the callback fires again each
                // frame unless it changes canMove or isFinishMove.
                stopBallList.Clear();
                isFinishMove(this);
            }
        }
    }
}
