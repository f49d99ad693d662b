/*
 * Plays the plane's visual effects: one trail, color-change flashes, fire-skill flashes and random
 * blasts. The trail is created once under the effect layer rather than the plane, and Update
 * copies the trail position's world position to it every frame, so the trail does not follow
 * anything until InitTrailEff has run. Prefabs are loaded from resources on first use and kept for
 * later calls.
 */
using PririTo;
using UnityEngine;

public class PlaneEffectCom:EffectCom
{
    private GameObject fireSkillPrefab;
    private GameObject changeColorPrefab;
    GameObject trailPrefab;
    private const string TRAIL_NAME = "trailEff";
    private Transform trailParent;
    public Transform trailPos;
    private ParticleSystem trailEff;
    private Transform trailEffTrans;
    /// <summary>
    /// Creates the trail only on the first call; later calls return the same object and ignore p
    /// and t.
    /// </summary>
    public GameObject PlayTrailEffPrefab(Vector3 p ,Transform t)
    {
        if (trailPrefab == null)
        {
            trailPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect,TRAIL_NAME);
        }
        if (trailEffTrans == null)
        {
            trailEffTrans = CreateEffAt(trailPrefab, t, p, Vector3.zero, TRAIL_NAME,0,-1).transform;
        }
        return trailEffTrans.gameObject;
    }

    public void InitTrailEff(Transform trailTrans)
    {
        trailPos = trailTrans;
        this.trailParent = GamePanel.GetEffectLayerTransform();
        // If the trail's root has no ParticleSystem, trailEff stays null and Update skips
        // following.
        this.trailEff = PlayTrailEffPrefab(trailPos.localPosition, trailParent).GetComponent<ParticleSystem>();
    }

    protected override void Update()
    {
        base.Update();
        if(trailEff == null)
        {
            return;
        }
        // Following by world position keeps the trail with the plane without parenting it to the
        // plane.
        trailEff.transform.position = this.trailPos.position;
    }

    public void ChangeSkin(eColor eC)
    {
        var c = GameStatic.GetColor(eC);
        if (trailEff != null)
        {
            // GetComponentsInChildren includes the root, so every particle system in the trail
            // gets the new start color.
            var list = trailEff.transform.GetComponentsInChildren<ParticleSystem>();
            foreach (var item in list)
            {
                var mainModule = item.main;
                mainModule.startColor = c;
            }
        }
    }

    public void PlayBlastEff(Vector3 p,Transform t,eColor c)
    {
        Debug.Log("Play Blast Effect");
        // A random blast effect name is chosen on each call, and the prefab for that name is
        // loaded.
        string file = EffectNameStatic.GetRandPowfulBlastEffName();
        GameObject prefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, file);

        CreateEffAt(prefab, t, p, Vector3.zero, file, 5);
    }

    /// <summary>
    /// 切换颜色时的特效
    /// </summary>
    public void PlayChangeColorEff(eColor c)
    {
        // Returns early if this component's transform or GameObject no longer exists.
        if(UnityUtils.IsNull(transform) || UnityUtils.IsNull(gameObject))
        {
            return;
        }
        if (changeColorPrefab == null)
        {
            changeColorPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "changeColorEff");
        }
        //生成的特效
        var g = GameObject.Instantiate(changeColorPrefab);
        // Parented to the plane so the flash moves with it, then recolored to c.
        g.transform.SetParent(transform);
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
        AutoDestroyCom.AutoDestroy(g, 1);
        ChangeEffectColor(g.transform, c);
    }

    public void PlayFireSkillEff()
    {
        if (fireSkillPrefab == null)
        {
            fireSkillPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "fireSkillEff");
        }
        //生成的特效
        var g = GameObject.Instantiate(fireSkillPrefab);
        g.transform.SetParent(transform);
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
        AutoDestroyCom.AutoDestroy(g, 1);
    }

    public void Dispose()
    {
     
    }
}
