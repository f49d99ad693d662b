/*
 * Moves a reward ball straight across the screen, as a goose path does, in enemy time after a
 * start delay. StartMove turns the ball to face away from the edge it enters from, then builds one
 * arrival flag per segment. Update steps toward each point until within 10 units and raises
 * isFinishMove once every point is reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardChapterBallGooseCom : RewardChapterBallCom
{
    public Vector3 rotation;

    protected override void Awake()
    {
        base.Awake();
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

        if (offset < rewardBallMoveData.position.Count)
        {
            //To do move
            if (!haveArrivedPos[offset - 1])
            {
                transform.localPosition += (rewardBallMoveData.position[offset] - rewardBallMoveData.position[offset - 1]).normalized * moveSpeed * TimeScaleStatic.inst.GetEnemyTimeDeltaTime() * AppStatic.enemySpeedPlus;
                // Unlike the position step, the spin here is not scaled by enemySpeedPlus.
                rotateObj.localEulerAngles += rewardBallMoveData.rotateSpeed[offset - 1] * Vector3.forward * TimeScaleStatic.inst.GetEnemyTimeDeltaTime();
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
                stopBallList.Clear();
                isFinishMove(this);
            }
        }
    }

    private void InitRotation()
    {
        // The entry edge sets the facing. Example: a start x of -640 on a 1080-wide screen is
        // below -540, so the ball gets -180 degrees. The x tests come first, so a point past both
        // x and y edges takes the x facing.
        if (rewardBallMoveData.position[0].x < -Screen.width / 2)
        {
            transform.localEulerAngles = -180 * Vector3.forward;
        }
        else if (rewardBallMoveData.position[0].x > Screen.width / 2)
        {
            transform.localEulerAngles = 0 * Vector3.forward;
        }
        else if (rewardBallMoveData.position[0].y > Screen.height / 2)
        {
            transform.localEulerAngles = 90 * Vector3.forward;
        }
        else if (rewardBallMoveData.position[0].y < -Screen.height / 2)
        {
            transform.localEulerAngles = -90 * Vector3.forward;
        }

        // World rotation of each stop ball is reset after the parent turns, keeping the balls
        // upright.
        for (int i = 0; i < stopBallList.Count; i++)
        {
            stopBallList[i].transform.eulerAngles = Vector3.zero;
        }
    }

    public override void StartMove()
    {
        InitRotation();
        canMove = true;
        haveArrivedPos = new List<bool>();
        startTime = TimeScaleStatic.inst.GetEnemyTime();

        // Goose paths have two points and one speed, so a count of 1 passes this check.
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
}
