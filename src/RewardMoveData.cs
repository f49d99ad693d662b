/*
 * Movement data for reward balls; AddData stores copies of the given lists, so later changes to
 * the caller's lists don't affect it. The two subclasses add no members.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;

public class RewardBallMoveData
{
    public List<Vector3> position;
    public List<float> rotateSpeed;
    public float delayTime;
    public float moveTime;
    public void AddData(List<Vector3> position, List<float> rotateSpeed,float delayTime, float moveTime)
    {
        this.position = new List<Vector3>(position);
        this.rotateSpeed = new List<float>(rotateSpeed);
        this.delayTime = delayTime;
        this.moveTime = moveTime;
    }
}

public class RewardBallCircleMoveData:RewardBallMoveData
{ 
}

public class RewardBallGooseMoveData : RewardBallMoveData
{
}
