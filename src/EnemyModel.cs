/*
 * Wraps one enemy data row with per-instance movement state: a speed rolled once at construction
 * from a range set by type, a multiplier that scales it, and a follow count and duration set by
 * callers. Id, type and prefab name are read and written on the row passed in, so those setters
 * change that same object.
 */
using UnityEngine;

public class EnemyModel
{
    EnemyData data;
    float speed;
    int followTime;
    float followSec;
    /// <summary>
    /// Starts at 1, so GetSpeed returns the rolled speed until SetSpeedPlus is called.
    /// </summary>
    float speedPlus = 1;

    public EnemyModel(EnemyData d)
    {
        data = d;
        // The roll depends on the row's type, so an unknown type makes the constructor throw.
        speed = GetRandomSpeed();
    }

    public int GetId()
    {
        return data.Id;
    }

    public void SetId(int id)
    {
        data.Id = id;
    }

    public eEnemyType GetEnemyType()
    {
        return (eEnemyType)data.EnemyType;
    }

    public void SetEnemyType(eEnemyType enemytype)
    {
        data.EnemyType = (int)enemytype;
    }

    public string GetPrefabName()
    {
        return data.PrefabName;
    }

    public void SetPrefabName(string prefabname)
    {
        data.PrefabName = prefabname;
    }


    public void SetFollowTime(int t)
    {
        followTime = t;
    }

    public void SetFollowSec(float s)
    {
        followSec = s;
    }

    /// <summary>
    /// The float Random.Range includes both ends. Each call rolls again, but only the roll made in
    /// the constructor is stored.
    /// </summary>
    public float GetRandomSpeed()
    {
        switch (GetEnemyType())
        {
            case eEnemyType.Boss1:
                return UnityEngine.Random.Range(80f, 120f);
            case eEnemyType.Boss2:
                return UnityEngine.Random.Range(80f, 120f);
            case eEnemyType.Boss3:
                return UnityEngine.Random.Range(80f, 120f);
            case eEnemyType.Elite:
                return UnityEngine.Random.Range(100f, 150f);
            case eEnemyType.Group1:
                return UnityEngine.Random.Range(70f, 120f);
            case eEnemyType.Group2:
                return UnityEngine.Random.Range(70f, 120f);
            case eEnemyType.Normal:
                return UnityEngine.Random.Range(90f, 150f);
            case eEnemyType.Small:
                return UnityEngine.Random.Range(100f, 150f);
            default:
                throw new System.Exception("Unexcepted enemy type!");
        }
    }

    public void SetSpeedPlus(float v)
    {
        speedPlus = v;
    }


    public int GetEnemyFollowTime()
    {
        return followTime;
    }

    public float GetEnemyFollowSec()
    {
        return followSec;
    }

    public float GetSpeed()
    {
        // For example, a rolled 120 with speedPlus 1.5 gives 180.
        return speed * speedPlus;
    }

    /// <summary>
    /// Boss1 weighs 1, Boss2 and Boss3 weigh 5, and every other listed type weighs 3; an unknown
    /// type throws.
    /// </summary>
    public int GetWeight()
    {
        switch (GetEnemyType())
        {
            case eEnemyType.Boss1:
                return 1;
            case eEnemyType.Boss2:
                return 5;
            case eEnemyType.Boss3:
                return 5;
            case eEnemyType.Elite:
                return 3;
            case eEnemyType.Group1:
                return 3;
            case eEnemyType.Group2:
                return 3;
            case eEnemyType.Normal:
                return 3;
            case eEnemyType.Small:
                return 3;
            default:
                throw new System.Exception("Unexcepted enemy type!");
        }
    }

}
