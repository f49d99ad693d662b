/*
 * Drives the third boss's ball through three movement phases and grows it as it loses health. Init
 * forwards to the base StopBallCom setup with a wrapper death callback, caches the collider radius
 * and skin, and starts either Fly (split time 2) or SplitFly. Update runs the active phase; both
 * fly phases hand over to Move near arrivePos. In Move, MoveStopBall wanders along random Bezier
 * legs, recolours every six seconds of enemy time and steps the scale from minScale toward
 * maxScale in five health-based stages. SetSpeed, SetArrivePos and SetScale supply the values
 * these phases read.
 */
using System.Collections.Generic;
using UnityEngine;
using PririTo;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class Boss3StopBallCom : StopBallCom
{
    private Vector3 arrivePos;
    public bool canChangeColor = true;
    Boss3State currentState = Boss3State.None;
    /// <summary>
    /// Enemy-time stamp of the last colour change; Init sets it, so the first change comes no
    /// sooner than CHANGECOLOR_CD after spawn.
    /// </summary>
    float changeColorTime = 0;
    const float CHANGECOLOR_CD = 6f;
    int currentStage = 0;

    Vector3 targetPos;
    public float bossSize;
    Bezier bezier;

    float startWaveTime;

    eColor nextColor = eColor.All;

    float scale = 1f;
    float minScale, maxScale;

    Boss3SkinCom boss3SkinCom;
    Action<Boss3StopBallCom> deadCb;
    public int splitTime;

    float moveSpeed, flySpeed;

    float gamePanelObjectScale;
    private void DeadCb(StopBallCom sb)
    {
        deadCb?.Invoke(this);
    }

    public void Init(float h, int sTime, eColor color, Action<Boss3StopBallCom> dc)
    {
        deadCb = dc;
        Init(h, color, DeadCb);

        splitTime = sTime;

        changeColorTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        bossSize = GetComponent<CircleCollider2D>().radius;

        // Turns off the hit flicker in EnemyEffectCom, whose Update would otherwise force
        // localScale back to one and undo the stage scaling.
        eftCom.canBeHitScale = false;
        boss3SkinCom = transform.Find("Skins").GetComponent<Boss3SkinCom>();

        gamePanelObjectScale = GamePanel.GetObjectLayerTransform().parent.localScale.x;

        boss3SkinCom.ChangeColorInstant(GameStatic.GetColor(color));
        // A split time of 2 starts the damage-reduced Fly approach; any other value starts
        // SplitFly with the collider off and invincibility on until Move.
        if(sTime == 2)
        {
            Fly();
        }
        else
        {
            SplitFly();
        }
    }

    public void SetSpeed(float flySpeed, float moveSpeed)
    {
        this.flySpeed = flySpeed;   
        this.moveSpeed = moveSpeed;
    }

    public void SetArrivePos(Vector3 aPos)
    {
        arrivePos = aPos;
    }

    public void SetScale(float minScale, float maxScale)
    {
        this.minScale = minScale;
        this.maxScale = maxScale;
        scale = minScale;
        transform.localScale = new Vector3(minScale, minScale, 1f);
    }

    void Fly()
    {
        currentState = Boss3State.Fly;
        damReduction = true;
    }

    void Move()
    {
        currentState = Boss3State.Move;
        invincible = false;
        damReduction = false;
        GetComponent<Collider2D>().enabled = true;
    }

    void SplitFly()
    {
        currentState = Boss3State.SplitFly;
        invincible = true;
        GetComponent<Collider2D>().enabled = false;
    }

    private void Update()
    {
        switch (currentState)
        {
            case Boss3State.Fly:
                // On switching to Move, targetPos is set to the current spot, so Wave's first call
                // finds itself within 5 units and plans a leg at once.
                if (Vector3.Distance(transform.localPosition, arrivePos) < 10f)
                {
                    Move();
                    targetPos = transform.localPosition;
                }
                else
                {
                    transform.localPosition += (arrivePos - transform.localPosition).normalized * flySpeed * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
                }
                break;
            case Boss3State.Move:
                {
                    MoveStopBall();
                }
                break;
            case Boss3State.SplitFly:
                {
                    if(Vector3.Distance(transform.localPosition, arrivePos) < 20f)
                    {
                        Move();
                        targetPos = transform.localPosition;
                    }
                    else
                    {
                        arrivePos.z = transform.localPosition.z;
                        // Covers 3% of the remaining distance per frame at time scale 1, so the
                        // approach slows as it nears; from 200 units away one frame moves 6 units.
                        transform.localPosition = Vector3.Lerp(transform.localPosition, arrivePos, 0.03f * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeScale());
                    }
                }
                break;
        }
    }

    void MoveStopBall()
    {
        Wave();
        if (canChangeColor && MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - changeColorTime > CHANGECOLOR_CD)
            ChangeColor();

        // Each stage waits for its own threshold of max HP lost (20%, 35%, 50%, 65%, 80%) and then
        // eases to its scale; with min 1 and max 2, stage 0 targets 1.2 and stage 4 targets 2. One
        // big hit still grows the ball one stage at a time.
        if (currentStage < 5)
        {
            if (currentStage == 0 && GetHpPercent() > 0.2f)
            {
                scale = (maxScale - minScale) / 5f + minScale;
            }
            else if (currentStage == 1 && GetHpPercent() > 0.35f)
            {
                scale = (maxScale - minScale) / 5f * 2 + minScale;
            }
            else if (currentStage == 2 && GetHpPercent() > 0.5f)
            {
                scale = (maxScale - minScale) / 5f * 3 + minScale;
            }
            else if (currentStage == 3 && GetHpPercent() > 0.65f)
            {
                scale = (maxScale - minScale) / 5f * 4 + minScale;
            }
            else if (currentStage == 4 && GetHpPercent() > 0.8f)
            {
                scale = maxScale;
            }

            // Lerps 20% of the gap per frame and snaps once within 0.1, which is what advances
            // currentStage; while a threshold is unmet, scale equals localScale and nothing
            // changes.
            if (transform.localScale.x != scale)
            {
                var vec = Vector3.Lerp(transform.localScale, Vector3.one * scale, 0.2f);
                transform.localScale = vec;
                if (Mathf.Abs(vec.x - scale) < 0.1f)
                {
                    transform.localScale = Vector3.one * scale;
                    currentStage += 1;
                }
            }
        }
    }

    void Wave()
    {
        // The new point lies inside the screen shrunk by the scaled radius and divided by the
        // panel scale; width 1080, radius 50, scale 1 and panel scale 1 give x in [-490, 490].
        if (Vector3.Distance(targetPos, transform.localPosition) < 5f)
        {
            Vector3 newPos = new Vector3(UnityEngine.Random.Range((-Screen.width / 2 + bossSize * scale) / gamePanelObjectScale, (Screen.width / 2 - bossSize * scale) / gamePanelObjectScale),
                                                UnityEngine.Random.Range((-Screen.height / 2 + bossSize * scale) / gamePanelObjectScale, (Screen.height / 2 - bossSize * scale) / gamePanelObjectScale), 0);
            float distance = Vector3.Distance(newPos, targetPos);
            float time = distance / moveSpeed;
            var middle = ((newPos + targetPos)) / 2 + PririTo.UnityUtils.GetRandomPointOnCircle(1f) * (distance / 3f);
            bezier = new Bezier(targetPos, newPos, middle, time);
            targetPos = newPos;
            startWaveTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        }
        else
        {
            if (bezier == null)
            {
                targetPos = transform.localPosition;
                return;
            }
            transform.localPosition = bezier.GetPointAt(MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startWaveTime);
        }
    }

    void ChangeColor()
    {
        changeColorTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        // The timer restarts first, so this runs at most once per cooldown;
        // RandomUtils.GetRandEnum gets a list holding the current colour and eColor.All.
        nextColor = RandomUtils.GetRandEnum<eColor>(new List<eColor>() { GetColor(), eColor.All });
        boss3SkinCom.ChangeColor(GameStatic.GetColor(nextColor), () =>
        {
            SetColor(nextColor);
        });
    }

    float GetHpPercent()
    {
        // Fraction of max HP already lost, not remaining: 300 of 1000 HP left gives 0.7.
        return 1f - hp / GetMaxHp();
    }

    enum Boss3State
    {
        None,
        Fly,
        Move,
        SplitFly,
    }
}
