/*
 * Implements the wheel skills. WheelCom moves one spawned wheel out to a point and back, while two
 * skill components spawn and manage wheel prefabs. WheelPlaneSkillCom keeps a single wheel on the
 * plane for eight seconds, easing its left and right wheel holders toward anchors on the plane.
 * WheelPlaneMoveSkillCom throws four wheels up, down, left and right; each flies to its anchor and
 * returns, and once all report stopSkill the skill stops and destroys them. Each skill needs Init
 * before triggering, since Init loads the prefab and finds the anchors.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelCom : MonoBehaviour
{
    public WheelColliderCom wheelLeft;
    public WheelColliderCom wheelRight;
    public float atk;
    float speedRate;
    public WheelColliderCom wheel;

    enum WheelMoveState { None = 0, Go, Back, }
    WheelMoveState wheelState;

    bool canMove;
    Vector3 arrivePos;
    Transform startPoint;
    float duration;
    public bool stopSkill;

    void Start()
    {
        // Start runs on the wheel's first frame, after the spawning skill has set atk right after
        // Instantiate, so the skill's damage reaches the collider.
        wheel.atk = atk;
    }

    public void Init(Vector3 a,  Transform s, float t)
    {
        this.arrivePos = a;
        this.startPoint = s;
        this.duration = t;
        // Resets the return rate, which Update raises every frame on the way back.
        this.speedRate = 0.05f;
    }

    private void Update()
    {
        if (canMove)
        {
            var curPos = transform.localPosition;
            if (wheelState == WheelMoveState.Go)
            {
                if (Vector3.Distance(curPos,arrivePos) > 20)
                {
                    // Moves 2% of the remaining gap per frame, scaled by the game time scale, so
                    // the wheel slows as it nears the point. Within 20 units it snaps there and
                    // turns back.
                    curPos = Vector3.Lerp(curPos, arrivePos, 0.02f * TimeScaleStatic.inst.GetGameTimeScale());
                    transform.localPosition = curPos;
                }
                else
                {
                    transform.localPosition = arrivePos;
                    wheelState = WheelMoveState.Back;
                }
            }
            else if (wheelState == WheelMoveState.Back)
            {
                if (Vector3.Distance(curPos, startPoint.localPosition) > 20)
                {
                    // The return rate starts at 0.05 and grows by 0.005 per frame, so the wheel
                    // speeds up on its way home, e.g. after 10 frames at scale 1 it closes 10% of
                    // the gap per frame.
                    curPos = Vector3.Lerp(curPos, startPoint.localPosition, speedRate * TimeScaleStatic.inst.GetGameTimeScale());
                    transform.localPosition = curPos;
                    speedRate += 0.005f;
                }
                else
                {
                    transform.localPosition = startPoint.localPosition;
                    wheelState = WheelMoveState.None;
                    canMove = false;
                    // WheelPlaneMoveSkillCom polls this flag to know the wheel has come back.
                    stopSkill = true;
                    gameObject.SetActive(false);
                }
            }

        }
    }
    
    /// <summary>
    /// Must follow Init, since the Go state reads arrivePos.
    /// </summary>
    public void StartMove()
    {
        this.canMove = true;
        wheelState = WheelMoveState.Go;
    }

}


/// <summary>
/// Keeps one wheel beside the plane for SKILL_DURATION seconds of game time. Update ends the skill
/// and StopSkill destroys the wheel.
/// </summary>
public class WheelPlaneSkillCom : PlaneSkillCom
{
    const float SKILL_DURATION = 8;

    float startTime;
    bool stoped = true;

    GameObject wheelPrefab;
    GameObject wheelObj;
    WheelCom wheelCom;

    Transform wheelLeftPos;
    Transform wheelRightPos;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        this.skillCD = 5;
        wheelPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "wheel");
        this.wheelLeftPos = transform.Find("WheelLeftPos");
        this.wheelRightPos = transform.Find("WheelRightPos");
    }

    public override int GetMaxShootTime()
    {
        return 20;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        startTime = TimeScaleStatic.inst.GetGameTime();
        wheelObj = Instantiate(wheelPrefab);
        // Parented next to the plane rather than under it; Update copies the plane's world
        // position to the wheel every frame.
        wheelObj.transform.SetParent(transform.parent);
        wheelObj.Reset();
        wheelCom = wheelObj.GetComponent<WheelCom>();
        // Damage is skillAtk halved, then divided by 8, with a floor of 1, e.g. 160 gives 10.
        wheelCom.atk = Mathf.Max(1, this.skillAtk / 2 / 8);
        stoped = false;
    }

    void Update()
    {
        if (!stoped)
        {
            if (TimeScaleStatic.inst.GetGameTime() - startTime > SKILL_DURATION)
            {
                stoped = true;
                StopSkill(); 
            }
            else
            {
                wheelCom.transform.position = transform.position;
                
                // Each wheel holder, the parent of its collider, moves 5% of the way toward its
                // anchor per frame on x and y only, keeping its own z. It snaps to the anchor once
                // within 0.05.
                if (Vector3.Distance(this.wheelLeftPos.position, wheelCom.wheelLeft.transform.parent.position) >= 0.05f)
                {
                    var leftpos = wheelCom.wheelLeft.transform.parent.position;
                    leftpos.x = Mathf.Lerp(wheelCom.wheelLeft.transform.parent.position.x, wheelLeftPos.position.x, 0.05f);
                    leftpos.y = Mathf.Lerp(wheelCom.wheelLeft.transform.parent.position.y, wheelLeftPos.position.y, 0.05f);
                    wheelCom.wheelLeft.transform.parent.position = leftpos;
                }
                else
                {
                    wheelCom.wheelLeft.transform.parent.position = wheelLeftPos.position;
                }

                if (Vector3.Distance(this.wheelRightPos.position, wheelCom.wheelRight.transform.parent.position) >= 0.05f)
                {
                    var rightpos = wheelCom.wheelRight.transform.parent.position;
                    rightpos.x = Mathf.Lerp(wheelCom.wheelRight.transform.parent.position.x, wheelRightPos.position.x, 0.05f);
                    rightpos.y = Mathf.Lerp(wheelCom.wheelRight.transform.parent.position.y, wheelRightPos.position.y, 0.05f);
                    wheelCom.wheelRight.transform.parent.position = rightpos;
                }
                else
                {
                    wheelCom.wheelRight.transform.parent.position = wheelRightPos.position;
                }
            }
        }
    }

    public override void StopSkill()
    {
        // Guarded, so a call with no spawned wheel only reaches the base class.
        if (wheelObj != null)
        {
            stoped = true;
            // Deactivated first because Destroy takes effect only at the end of the frame.
            wheelObj.SetActive(false);
            Destroy(wheelObj);
        }
        base.StopSkill();
    }

    private void OnDestroy()
    {
        // Stops the skill so the wheel does not outlive the plane, then removes the StopSkill
        // callback from SupportBehavior if that still exists.
        StopSkill();
        if (SupportBehavior.inst != null)
            SupportBehavior.inst.RemoveCb(StopSkill);
    }
}

/// <summary>
/// Throws four wheels per trigger and stops once every one has returned.
/// </summary>
public class WheelPlaneMoveSkillCom : PlaneSkillCom
{
    const float SKILL_DURATION = 8;

    float startTime;
    bool stoped = true;

    GameObject wheelPrefab;
    GameObject wheelObj;
    WheelCom wheelCom;

    Transform wheelMoveUpPos;
    Transform wheelMoveDownPos;
    Transform wheelMoveLeftPos;
    Transform wheelMoveRightPos;

    /// <summary>
    /// Holds every wheel spawned by the current trigger; wheelObj and wheelCom keep only the last
    /// one.
    /// </summary>
    List<WheelCom> wheelList;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        this.skillCD = 5;

        wheelList = new List<WheelCom>();
        wheelPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "wheel");
        this.wheelMoveUpPos = transform.Find("WheelMoveUpPos");
        this.wheelMoveDownPos = transform.Find("WheelMoveDownPos");
        this.wheelMoveLeftPos = transform.Find("WheelMoveLeftPos");
        this.wheelMoveRightPos = transform.Find("WheelMoveRightPos");
    }

    public override int GetMaxShootTime()
    {
        return 28;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        Mgr.audioMgr.PlayTriggerSkill();
        startTime = TimeScaleStatic.inst.GetGameTime();

        // Each direction uses its own child anchor, found in Init, as the turn-around point.
        CreateWheel(wheelMoveUpPos.position, transform.up);
        CreateWheel(wheelMoveDownPos.position, -transform.up);
        CreateWheel(wheelMoveLeftPos.position, -transform.right);
        CreateWheel(wheelMoveRightPos.position, transform.right);
    }

    void CreateWheel(Vector3 pos, Vector3 direction)
    {
        wheelObj = Instantiate(wheelPrefab);
        wheelObj.transform.SetParent(GamePanel.GetBulletLayerTransform());
        wheelObj.Reset();
        // The wheel starts at the plane's local position and is aimed with its up axis along its
        // travel direction.
        wheelObj.transform.localPosition = this.transform.localPosition;
        wheelObj.transform.up = direction;
        wheelCom = wheelObj.GetComponent<WheelCom>();
        // Each wheel deals a quarter of skillAtk, at least 1, e.g. 40 gives 10.
        wheelCom.atk = Mathf.Max(1, this.skillAtk / 4);
        stoped = false;
        
        // The anchor's world position is converted into bullet-layer space because WheelCom moves
        // by localPosition.
        wheelCom.Init(GamePanel.GetBulletLayerTransform().InverseTransformPoint(pos), this.transform, SKILL_DURATION);
        wheelCom.StartMove();
        wheelList.Add(wheelCom);
    }

    public override void StopSkill()
    {
        stoped = true;
        for (int i = 0; i < wheelList.Count; i++)
        {
            if (wheelList[i].gameObject != null)
            {
                wheelList[i].gameObject.SetActive(false);
                Destroy(wheelList[i].gameObject);
            }
        }
        wheelList.Clear();
        base.StopSkill();    
    }

    void Update()
    {
        if (!stoped)
        {
            // There is nothing to wait for until wheels exist.
            if (wheelList == null || wheelList.Count == 0)
                return;
            
            for (int i = 0; i < wheelList.Count; i++)
            {
                // Returns at the first wheel still moving, so StopSkill runs only when every wheel
                // has set stopSkill.
                if (!wheelList[i].stopSkill)
                    return;
            }
            StopSkill();
            
        }
    }
    private void OnDestroy()
    {
        StopSkill();
        if (SupportBehavior.inst != null)
            SupportBehavior.inst.RemoveCb(StopSkill);
    }
}
