using System;
using UnityEngine;
using UnityEngine.UI;

public class SkillUICom: MonoBehaviour
{
    [HideInInspector]
    public float duration;
    public Image skillImg;

    private float startTime;
    private bool isFinished;

    void Start()
    {
        // Uses unscaledTime so the cooldown ignores time scale and keeps counting while the
        // game is slowed or paused.
        startTime = Time.unscaledTime;
    }

    void Update()
    {
        if (isFinished)
        {
            return;
        }

        float elapsed = Time.unscaledTime - startTime;
        if(elapsed < duration)
        {
            // Fill runs from 1 down to 0 across duration.
            skillImg.fillAmount = 1 - (elapsed / duration);
        }
        else{
            // With no finishSkill callback isFinished stays false and this is checked every frame.
            if(finishSkill != null)
            {
                isFinished = true;
                finishSkill(this);
            }
        }
    }

    public Action<SkillUICom> finishSkill;
}
