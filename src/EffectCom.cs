/*
 * Base for components that spawn pooled effects. CreateEffAt creates a PoolManager pool the first
 * time a name is used, spawns from it, places the instance under a parent with reset scale and
 * schedules its automatic removal. ChangeEffectColor sets the start color of every particle system
 * under a transform.
 */
using PririTo;
using UnityEngine;

public class EffectCom : MonoBehaviour
{
    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public bool HasPool(string name)
    {
        return Singleton<PoolManager>.inst.HasPool(name);
    }

    public Transform CreateEffAt(GameObject prefab, Transform parent,
        Vector3 point, Vector3 rotate, string name, float autoDestroySec, int max = -1)
    {
        Transform eff = null;
        // Only the first call for a name registers the prefab and max; later calls with that name
        // spawn from the existing pool and ignore both.
        if (!Singleton<PoolManager>.inst.HasPool(name))
        {
            Singleton<PoolManager>.inst.AddPool(name, prefab, max);
            eff = Singleton<PoolManager>.inst.Spawn(name);
        }
        else
        {
            eff = Singleton<PoolManager>.inst.Spawn(name);
        }
        eff.SetParent(parent);
        eff.localScale = Vector3.one;
        eff.localRotation = Quaternion.Euler(rotate);
        GameObject tmpGo = eff.gameObject;
        tmpGo.name = name;
        tmpGo.SetActive(true);
        tmpGo.transform.localPosition = point;
        AutoDestroyCom.AutoDestroy(eff.gameObject, autoDestroySec);
        return eff;
    }

    protected void ChangeEffectColor(Transform t, eColor c)
    {
        Color color = GameStatic.GetColor(c);
        var pss = t.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pss.Length; i++)
        {
            var main = pss[i].main;
            // main is a module struct, but assigning startColor on it writes through to the
            // particle system.
            main.startColor = color;
        }
    }
}
