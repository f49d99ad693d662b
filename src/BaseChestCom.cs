/*
 * Drives a pickup chest that glides toward destination, starts blinking after 4 seconds of game
 * time and removes itself after 8 unless the plane touches it first. On contact it applies the
 * subclass effect, removes itself, plays the chest sound and reports the subclass's UI key and
 * skillDuration through showSkillUI. Subclasses plug in through four virtual hooks. Start calls
 * PlayAppearEffect, so a subclass can set skillDuration there before any pickup reads it. All
 * timing uses the TimeScaleStatic game clock rather than Unity's time.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BaseChestCom : MonoBehaviour
{
    private const float speed = 100f;
    private const float existDuration = 8f;
    private const float existNotificationDuration = 4;

    public Vector3 destination;
    float startTime;
    protected float skillDuration;
    public Action<string, float> showSkillUI;

    public bool beDestroyed;
    bool notificated = false;
    public void Start()
    {
        PlayAppearEffect();
        startTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
    }

    public void Disappear()
    {
        PlayDisappearEffect();
        // Unity defers Destroy to the end of the frame, so callers such as OnTriggerEnter2D still
        // run their remaining steps after this call.
        Destroy(gameObject);
    }

    public void Notificate()
    {
        foreach (Image img in GetComponentsInChildren<Image>())
        {
            // A loop count of -1 makes the yoyo fade between full and 0.2 alpha repeat without
            // end.
            img.DOColor(new Color(1, 1, 1, 0.2f), 0.7f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    void Update()
    {
        // Moves at speed units per game second and stops once within 10 units, so the chest halts
        // near destination rather than exactly on it.
        if (Vector3.Distance(transform.localPosition, destination)>=10)
        {
            Vector3 normalDistance = (destination - transform.localPosition).normalized;
            transform.localPosition += normalDistance * MonoSingleton<TimeScaleStatic>.inst.GetGameTimeDeltaTime() * speed;
        }
        // The notificated flag makes the blink start only once; each further call would stack more
        // looping tweens on the same images.
        if (!notificated && MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - startTime> existNotificationDuration)
        {
            notificated = true;
            Notificate();
        }
        if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - startTime > existDuration)
        {
            Disappear();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.GetComponent<PlaneCom>() != null) 
        {
            // The effect runs before showSkillUI reads skillDuration, so an effect that sets
            // skillDuration, as the explode chest does, is reported with the new value.
            OnTriggerItemEffect(collision.GetComponent<PlaneCom>());
            Disappear();
            Mgr.audioMgr.PlayChest();
            if (showSkillUI != null)
            {
                showSkillUI(GetChestType(),skillDuration);
            }
        }
    }

    protected virtual string GetChestType()
    {
        // Empty key for chests that do not override this.
        return "";
    }

    protected virtual void OnTriggerItemEffect(PlaneCom plane)
    {
        // Overrides that do not call base skip this event.
        EvtDispatcher.Trigger(Events.OnGetChest, this, plane);
    }

    protected virtual void PlayDisappearEffect()
    {
        beDestroyed = true;
    }

    protected virtual void PlayAppearEffect()
    {
        beDestroyed = false;
    }
}
