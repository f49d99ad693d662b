/*
 * Light wave that flies in its parent's space along dir at speed units per game second, stands
 * still during pause, and damages each target it passes once.
 */
using System.Collections.Generic;
using UnityEngine;
public class NormalPlaneSkillLightWaveCom : MonoBehaviour
{
    public Vector3 dir;
    public float atk;
    public float speed;
    List<IHitable> targets = new List<IHitable>();
    public void Init(Vector3 d, float a, float s)
    {
        dir = d;
        atk = a;
        speed = s;
    }
    void Update()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }
        transform.localPosition += dir.normalized * speed * TimeScaleStatic.inst.GetGameTimeDeltaTime();
        transform.up = dir.normalized;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable h = collision.GetComponent<IHitable>();
        if (h != null)
        {
            // The targets list keeps a target that enters again from being damaged a second time.
            if (!targets.Contains(h))
            {
                targets.Add(h);
                h.BeHit(eHitComType.LightWave, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(h.GetWorldPos()));
            }
        }
    }
}
