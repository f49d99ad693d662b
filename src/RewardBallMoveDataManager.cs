/*
 * Builds random flight paths for reward balls. SetBallMoveData stores the ball size and rebuilds a
 * 5x5 grid of screen points from the current Screen size. It derives two grids from it: start/end
 * slots just outside each screen edge, and 3x3 turning points on screen. It then fills one of two
 * lists by enemy type: circle paths that go from one edge through an inner point to a different
 * edge, or goose paths that cross straight to the opposite edge. The arrays are rebuilt on every
 * call, so they always match the latest rect and screen size.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardBallMoveDataManager
{
    /// <summary>
    /// Ball size. Half of it pushes edge slots just off screen so a ball enters and leaves fully
    /// hidden.
    /// </summary>
    private Vector3 rect;
    //定义一个超大数组记录位置
    private Vector3[][] posArray;//共25个位置
    /// <summary>
    /// Four sides of three slots each: 0 left, 1 top, 2 right, 3 bottom. Index 0 and 2 are
    /// opposite, as are 1 and 3.
    /// </summary>
    private Vector3[][] startEndArray;
    /// <summary>
    /// The inner 3x3 block of posArray (rows and columns 1..3), used as the on-screen turning point
    /// of circle paths.
    /// </summary>
    private Vector3[][] rotateArray;

    public List<RewardBallCircleMoveData> rewardBallCircleMoveDataList;
    public List<RewardBallGooseMoveData> rewardBallGooseMoveDataList;

    #region Init
    private static RewardBallMoveDataManager rewardBallMoveDataManager;
    /// <summary>
    /// Lazily created singleton. Both lists exist from the first access, so callers can read them
    /// before any SetBallMoveData call.
    /// </summary>
    public static RewardBallMoveDataManager inst
    {
        get
        {
            if (rewardBallMoveDataManager == null)
            {
                rewardBallMoveDataManager = new RewardBallMoveDataManager();
                rewardBallMoveDataManager.rewardBallCircleMoveDataList = new List<RewardBallCircleMoveData>();
                rewardBallMoveDataManager.rewardBallGooseMoveDataList = new List<RewardBallGooseMoveData>();
            }
            return rewardBallMoveDataManager;
        }
    }

    private void InitPos()
    {
        InitPosArray();
        InitStartEndArray();
        InitRotateArray();
    }

    private void InitPosArray()
    {
        // Screen.width and Screen.height are ints, so the halves and sixths use integer division.
        // Example: 1080x1920 with rect (200,200) gives column x of -640, -180, 0, 180, 640 and row
        // y of 1060, 480, 0, -480, -1060 (Screen.height / 4 is 480).
        posArray = new Vector3[5][];
        for (int i = 0; i < posArray.Length; i++)
        {
            posArray[i] = new Vector3[5];
        }
        posArray[0][0] = new Vector3(-Screen.width / 2 - rect.x / 2, Screen.height / 2 + rect.y / 2, 0);
        posArray[0][1] = new Vector3(-Screen.width / 2 - rect.x / 2, Screen.height / 4, 0);
        posArray[0][2] = new Vector3(-Screen.width / 2 - rect.x / 2, 0, 0);
        posArray[0][3] = new Vector3(-Screen.width / 2 - rect.x / 2, -Screen.height / 4, 0);
        posArray[0][4] = new Vector3(-Screen.width / 2 - rect.x / 2, -Screen.height / 2 - rect.y / 2, 0);

        posArray[1][0] = new Vector3(-Screen.width / 6, Screen.height / 2 + rect.y / 2, 0);
        posArray[1][1] = new Vector3(-Screen.width / 6, Screen.height / 4, 0);
        posArray[1][2] = new Vector3(-Screen.width / 6, 0, 0);
        posArray[1][3] = new Vector3(-Screen.width / 6, -Screen.height / 4, 0);
        posArray[1][4] = new Vector3(-Screen.width / 6, -Screen.height / 2 - rect.y / 2, 0);

        posArray[2][0] = new Vector3(0, Screen.height / 2 + rect.y / 2, 0);
        posArray[2][1] = new Vector3(0, Screen.height / 4, 0);
        posArray[2][2] = new Vector3(0, 0, 0);
        posArray[2][3] = new Vector3(0, -Screen.height / 4, 0);
        posArray[2][4] = new Vector3(0, -Screen.height / 2 - rect.y / 2, 0);

        posArray[3][0] = new Vector3(Screen.width / 6, Screen.height / 2 + rect.y / 2, 0);
        posArray[3][1] = new Vector3(Screen.width / 6, Screen.height / 4, 0);
        posArray[3][2] = new Vector3(Screen.width / 6, 0, 0);
        posArray[3][3] = new Vector3(Screen.width / 6, -Screen.height / 4, 0);
        posArray[3][4] = new Vector3(Screen.width / 6, -Screen.height / 2 - rect.y / 2, 0);

        posArray[4][0] = new Vector3(Screen.width / 2 + rect.x / 2, Screen.height / 2 + rect.y / 2, 0);
        posArray[4][1] = new Vector3(Screen.width / 2 + rect.x / 2, Screen.height / 4, 0);
        posArray[4][2] = new Vector3(Screen.width / 2 + rect.x / 2, 0, 0);
        posArray[4][3] = new Vector3(Screen.width / 2 + rect.x / 2, -Screen.height / 4, 0);
        posArray[4][4] = new Vector3(Screen.width / 2 + rect.x / 2, -Screen.height / 2 - rect.y / 2, 0);
    }

    private void InitStartEndArray()
    {
        startEndArray = new Vector3[4][];
        for (int i = 0; i < startEndArray.Length; i++)
        {
            // Must run after InitPosArray, because the slots copy grid points.
            startEndArray[i] = new Vector3[3];
        }
        startEndArray[0][0] = posArray[0][1];
        startEndArray[0][1] = posArray[0][2];
        startEndArray[0][2] = posArray[0][3];

        startEndArray[1][0] = posArray[1][0];
        startEndArray[1][1] = posArray[2][0];
        startEndArray[1][2] = posArray[3][0];

        startEndArray[2][0] = posArray[4][1];
        startEndArray[2][1] = posArray[4][2];
        startEndArray[2][2] = posArray[4][3];

        startEndArray[3][0] = posArray[1][4];
        startEndArray[3][1] = posArray[2][4];
        startEndArray[3][2] = posArray[3][4];
    }

    private void InitRotateArray()
    {
        rotateArray = new Vector3[3][];
        for (int i = 0; i < rotateArray.Length; i++)
        {
            rotateArray[i] = new Vector3[3];
        }

        // Example: rotateArray[0][0] is posArray[1][1], i.e. (-180, 480) on a 1080x1920 screen.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                rotateArray[i][j] = posArray[i + 1][j + 1];
            }
        }
    }
    #endregion

    #region Set MoveData
    private void SetBallCircleData(int length)
    {
        rewardBallCircleMoveDataList = new List<RewardBallCircleMoveData>();
        RewardBallCircleMoveData temp=new RewardBallCircleMoveData();
        List<Vector3> tempPos=new List<Vector3>();
        List<float> tempSpeed=new List<float>();
        float tempDelay=0;
        float tempSpeedNum = 10;

        // Each ball gets three points and two segment speeds: 0 for the entry segment and 120 for
        // the segment after the turn. This matches the rule in StartMove that the number of speeds
        // is one less than the number of points.
        for (int i = 0; i < length; i++)
        {
            temp=new RewardBallCircleMoveData();
            int startIndex = Random.Range(0, startEndArray.Length);
            tempPos.Add(startEndArray[startIndex][Random.Range(0,startEndArray[startIndex].Length)]);

            int rotateColumn = Random.Range(0, rotateArray.Length);
            int rotateIndex = Random.Range(0, rotateArray[rotateColumn].Length);
            tempPos.Add(rotateArray[rotateColumn][rotateIndex]);

            int endIndex = startIndex;
            // Random.Range with ints excludes the upper bound. Rolling again until the side
            // differs makes the ball leave through a side other than the one it entered.
            while (endIndex == startIndex)
            {
                endIndex = Random.Range(0, startEndArray.Length);
            }
            tempPos.Add(startEndArray[endIndex][Random.Range(0, startEndArray[endIndex].Length)]);

            tempSpeed.Add(0);
            tempSpeed.Add(120);

            temp.AddData(tempPos, tempSpeed, tempDelay, tempSpeedNum);
            rewardBallCircleMoveDataList.Add(temp);
            tempPos.Clear();
            tempSpeed.Clear();
            tempDelay +=  0.0f;
        }
    }

    private void SetBallGooseData(int length)
    {
        rewardBallGooseMoveDataList = new List<RewardBallGooseMoveData>();
        RewardBallGooseMoveData temp = new RewardBallGooseMoveData();
        List<Vector3> tempPos = new List<Vector3>();
        List<float> tempSpeed = new List<float>();
        float tempDelay = 1;
        float tempSpeedNum = 10;

        for (int i = 0; i < length; i++)
        {
            tempPos.Clear();
            tempSpeed.Clear();

            temp = new RewardBallGooseMoveData();
            int startIndex = Random.Range(0, startEndArray.Length);
            int slotIndex = Random.Range(0, startEndArray[startIndex].Length);

            tempPos.Add(startEndArray[startIndex][slotIndex]);
            // The same slot on the opposite side makes a straight crossing. Example: startIndex 0,
            // slot 1 goes from left (-640, 480) to right (640, 480) on a 1080x1920 screen.
            tempPos.Add(startEndArray[(startIndex + 2) % 4][slotIndex]);

            // One speed for one segment, so the goose ball does not spin.
            tempSpeed.Add(0);

            temp.AddData(tempPos, tempSpeed, tempDelay, tempSpeedNum);
            rewardBallGooseMoveDataList.Add(temp);
            tempPos.Clear();
            tempSpeed.Clear();
            tempDelay += 0.0f;
        }
    }

    public void SetBallMoveData(Vector3 rect, int length,int type)
    {
        this.rect = rect;
        // The grids are rebuilt here, before path generation, because both generators read them. A
        // type other than Group1 or Group2 leaves both lists as they were.
        InitPos();
        switch (type)
        {
            case (int)eEnemyType.Group1:
                SetBallCircleData(length);
                break;
            case (int)eEnemyType.Group2:
                SetBallGooseData(length);
                break;
        }
    }
    #endregion
}
