/*
 * Looks up plane, enemy and shop rows in the data from Mgr.protoMgr.GetData(), then wraps them in
 * models, groups them or copies them. The single-id lookups throw when no row matches. The enemy
 * grouping is rebuilt from the full list on every call. The chapter helpers pick one group out of
 * that rebuild.
 */
using System.Collections.Generic;

public class DicStatic
{
    public static PlaneModel GetPlaneById(int id)
    {
        // List.Find returns the first row with that id, so when ids repeat, the earliest row wins.
        PlaneData d = Mgr.protoMgr.GetData().m_PlaneData.Find(p => { return p.Id == id; });
        if (d != null)
        {
            return new PlaneModel(d);
        }
        else { throw new System.Exception("not correct plane id!"); }
    }

    public static EnemyModel GetEnemyById(int id)
    {
        EnemyData e = Mgr.protoMgr.GetData().m_EnemyData.Find(p => { return p.Id == id; });
        if (e != null)
        {
            return new EnemyModel(e);
        }
        else { throw new System.Exception("not correct enemy id!"); }
    }

    /// <summary>
    /// A type becomes a key only if at least one row has it. Ids keep the data's order within each
    /// type.
    /// </summary>
    public static Dictionary<eEnemyType, List<int>> GetEnemieyIds()
    {
        Dictionary<eEnemyType, List<int>> ids = new Dictionary<eEnemyType, List<int>>();
        var list = Mgr.protoMgr.GetData().m_EnemyData;
        for (int i = 0; i < list.Count; i++)
        {
            eEnemyType type = (eEnemyType)list[i].EnemyType;
            if (ids.ContainsKey(type))
            {
                ids[type].Add(list[i].Id);
            }
            else
            {
                ids.Add(type, new List<int>() { list[i].Id });
            }
        }

        return ids;
    }

    public static List<int> GetBossChapterEnemies()
    {
        // Chapters below 30 use the Normal list and later ones use Elite. The indexer throws
        // KeyNotFoundException if no row has that type.
        if (SaveStatic.GetCurrentChapterId() < 30)
            return GetEnemieyIds()[eEnemyType.Normal];
        else 
            return GetEnemieyIds()[eEnemyType.Elite];
    }

    public static List<int> GetRewardChapterEnemies()
    {
        var id = SaveStatic.GetCurrentChapterId();
        return GetEnemieyIds()[eEnemyType.Group1];
    }

    public static List<PlaneData> GetAllPlaneDatas()
    {
        return new List<PlaneData>(Mgr.protoMgr.GetData().m_PlaneData);
    }

    public static List<ShopData> GetAllShopDatas()
    {
        return new List<ShopData>(Mgr.protoMgr.GetData().m_ShopData);
    }
}
