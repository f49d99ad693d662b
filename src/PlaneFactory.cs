/*
 * Creates player planes from the prototype plane table. It stores the Clone of each row in a
 * public list. GetPlaneComById finds a row by id and wraps it in a PlaneModel, which clones it
 * again. It then instantiates the prefab the model names under the given root at a local position
 * with unit scale, attaches the component for the plane type, and passes it the model.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneFactory
{
    public List<PlaneData> planeDatas = new List<PlaneData>();

    public PlaneFactory()
    {
        List<PlaneData> l = Mgr.protoMgr.GetData().m_PlaneData;
        for (int i = 0; i < l.Count; i++)
        {
            planeDatas.Add(l[i].Clone());
        }
    }

    PlaneData GetPlaneDataById(int id)
    {
        // Linear search; the first row with a matching id is returned, and a missing id throws.
        var p = planeDatas.Find(p1 => p1.Id == id);
        if(p == null)
        {
            throw new System.Exception("not correct id!");
        }
        return p;
    }

    public PlaneCom GetPlaneComById(int id, Transform root, Vector3 localpos)
    {
        PlaneModel model = new PlaneModel(GetPlaneDataById(id));
        GameObject go = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, model.GetPrefabName()));
        go.transform.SetParent(root);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = localpos;

        PlaneCom com = null;
        // The type comes from the int field cast to ePlaneType; each listed case attaches its own
        // component class.
        switch (model.GetPlaneType())
        {
            case ePlaneType.Normal:
                com = go.GetMissingComponent<NormalPlaneCom>();
                break;
            case ePlaneType.Thunder:
                com = go.GetMissingComponent<ThunderPlaneCom>();
                break;
            case ePlaneType.Wheel:
                com = go.GetMissingComponent<WheelPlaneCom>();
                break;
            case ePlaneType.Bomb:
                com = go.GetMissingComponent<BombPlaneCom>();
                break;
            case ePlaneType.BlackHole:
                com = go.GetMissingComponent<BlackHolePlaneCom>();
                break;
            case ePlaneType.Blade:
                com = go.GetMissingComponent<BladePlaneCom>();
                break;
            case ePlaneType.Retinue:
                com = go.GetMissingComponent<RetinuePlaneCom>();
                break;
            case ePlaneType.EnergyBall:
                com = go.GetMissingComponent<EnergyBallPlaneCom>();
                break;
            case ePlaneType.White:
                com = go.GetMissingComponent<WhitePlaneCom>();
                break;
            case ePlaneType.Invincible:
                com = go.GetMissingComponent<InvinciblePlaneCom>();
                break;
        }
        // com is still null here if the type matched no case.
        com.SetModel(model);
        return com;
    }
    

   
    /// <summary>
    /// Clears the stored rows, after which every lookup by id throws.
    /// </summary>
    public void Dispose()
    {
        planeDatas.Clear();
    }
}
