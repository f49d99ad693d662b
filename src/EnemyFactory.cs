/*
 * Builds enemies from the prototype enemy table. The constructor stores the Clone of each row.
 * GetEnemyComById finds a row by id and wraps it in an EnemyModel, which rolls its speed. It then
 * instantiates the prefab the model names under the given root at a local position with unit
 * scale, attaches the component for the enemy type, and passes it the type and model.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyFactory
{
    List<EnemyData> enemyDatas = new List<EnemyData>();

    public EnemyFactory()
    {
        
        List<EnemyData> l = Mgr.protoMgr.GetData().m_EnemyData;
        for (int i = 0; i < l.Count; i++)
        {
            enemyDatas.Add(l[i].Clone());
        }
    }

    EnemyData GetEnemyDataById(int id)
    {
        // Linear search over the stored rows; if ids repeat, the first match wins.
        var p = enemyDatas.Find(p1 => p1.Id == id);
        if (p == null)
        {
            throw new System.Exception("not correct id!");
        }
        return p;
    }

    public eEnemyType GetEnemyType(int id)
    {
        // Building a model also rolls a random speed and throws for types without a speed range,
        // so this call fails for such types too.
        EnemyModel model = new EnemyModel(GetEnemyDataById(id));
        return model.GetEnemyType();
    }

    public EnemyCom GetEnemyComById(int id, Transform root, Vector3 localpos)
    {
        EnemyModel model = new EnemyModel(GetEnemyDataById(id));
        GameObject go = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, model.GetPrefabName()));
        go.transform.SetParent(root);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = localpos;


        EnemyCom com = null;
        // EnemyModel's constructor already throws for types outside these eight, so only listed
        // types reach this switch.
        switch (model.GetEnemyType())
        {
            case eEnemyType.Small:
                com = go.GetMissingComponent<SmallEnemyCom>();
                break;
            case eEnemyType.Normal:
                com = go.GetMissingComponent<NormalEnemyCom>();
                break;
            case eEnemyType.Elite:
                com = go.GetMissingComponent<EliteEnemyCom>();
                break;
            case eEnemyType.Boss1:
                com = go.GetMissingComponent<Boss1Com>();
                break;
            case eEnemyType.Boss2:
                com = go.GetMissingComponent<Boss2Com>();
                break;
            case eEnemyType.Boss3:
                com = go.GetMissingComponent<Boss3Com>();
                break;
            case eEnemyType.Group1:
                com = go.GetMissingComponent<RewardChapterBallCircleCom>();
                break;
            case eEnemyType.Group2:
                com = go.GetMissingComponent<RewardChapterBallGooseCom>();
                break;
        }

        com.SetType(model.GetEnemyType());
        com.SetModel(model);
        return com;
    }


    /// <summary>
    /// After Dispose every id lookup throws "not correct id!" until a new factory is created.
    /// </summary>
    public void Dispose()
    {
        enemyDatas.Clear();
    }
}
