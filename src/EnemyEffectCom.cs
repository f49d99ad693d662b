/*
 * Spawns colour-tinted hit and blast effects for an enemy and makes it flicker when hit. Both
 * spawn methods load an effect prefab from resources only when no pool exists for the chosen name,
 * caching it in prefabs, then create the effect through the base EffectCom. Each hit also adds to
 * a counter that Update spends toggling the scale between 1 and 0.9.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;

public class EnemyEffectCom : EffectCom
{
    float lastBeHitTime;
    float lastChangeScaleTime;
    int beHitTime = 0;
    Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public bool canBeHitScale = true;

    public void PlayBeHitEffect(Vector3 p, Transform t, eColor c)
    {
        string name = EffectNameStatic.GetRandBeHitEffName();
        GameObject go = null;
        // When HasPool is true go stays null and CreateEffAt gets only the name; otherwise the
        // cached or freshly loaded prefab is passed.
        if (!HasPool(name) && !prefabs.TryGetValue(name, out go))
        {
            prefabs.Add(name, Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, name));
            go = prefabs[name];
        }
        var eft = CreateEffAt(go, t, p, Vector3.zero, name, 5f, 5);
        // Sets startColor on every ParticleSystem in the spawned hierarchy to the enemy colour.
        eft.gameObject.IterateGameObject((g) =>
        {
            if (g.GetComponent<ParticleSystem>() != null)
            {
                var mainPS = g.GetComponent<ParticleSystem>().main;
                mainPS.startColor = GameStatic.GetColor(c);
            }
        });
        var autoCom = eft.gameObject.GetMissingComponent<AutoDestroyCom>();
        autoCom.Reset();
        autoCom.duration = 0.5f;
        lastBeHitTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        beHitTime++;
    }

    public Transform PlayBlastPrefab(Vector3 p, Transform t, eColor c, eEnemyType et)
    {
        string name = "";
        if (et == eEnemyType.Boss1 || et == eEnemyType.Boss2 || et == eEnemyType.Boss3 || et == eEnemyType.Elite)
        {
            name = EffectNameStatic.GetRandPowfulBlastEffName();
        }
        else if (et == eEnemyType.Normal || et == eEnemyType.Group1 || et == eEnemyType.Group2)
        {
            name = EffectNameStatic.GetRandNormalBlastEffName();
        }
        else if (et == eEnemyType.Small)
        {
            name = EffectNameStatic.GetRandLightBlastEffName();
        }

        GameObject go = null;
        if (!HasPool(name) && !prefabs.TryGetValue(name, out go))
        {
            prefabs.Add(name, Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, name));
            go = prefabs[name];
        }
        return CreateEffAt(go, t, p, Vector3.zero, name, 5f, -1);
    }

    protected override void Update()
    {
        base.Update();
        if (canBeHitScale)
        {
            // Each counted hit buys one toggle, at most one per 0.05 s, while the last hit is
            // under 0.15 s old; one hit shrinks the object to 0.9, and the reset below restores 1.
            // Any scale other than exactly one toggles to one.
            if (beHitTime > 0 && MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastBeHitTime < 0.15f)
            {
                if (MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastChangeScaleTime > 0.05f)
                {
                    beHitTime--;
                    lastChangeScaleTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
                    gameObject.transform.localScale = gameObject.transform.localScale == Vector3.one ? new Vector3(0.9f, 0.9f, 0.9f) : Vector3.one;
                }
            }
            else
            {
                // With canBeHitScale on, this forces localScale to one every frame.
                beHitTime = 0;
                gameObject.transform.localScale = Vector3.one;
            }
        }
    }
}
