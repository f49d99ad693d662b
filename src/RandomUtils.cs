using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Random picks on top of UnityEngine.Random, so Random.InitState seeds them too.
/// </summary>
public static class RandomUtils
{
    /// <summary>
    /// 1 or -1.
    /// </summary>
    public static int GetRandomSign()
    {
        return Random.Range(0, 2) == 0 ? 1 : -1;
    }

    /// <summary>
    /// Uniform pick; default when the list is empty.
    /// </summary>
    public static T GetRand<T>(List<T> items)
    {
        if (items == null || items.Count == 0)
        {
            return default(T);
        }
        return items[Random.Range(0, items.Count)];
    }

    /// <summary>
    /// Weighted pick of a key. Weights need not add up to 100; a weight of 0 or less is never
    /// picked. Null when nothing can be picked.
    /// </summary>
    public static object GetRand(Dictionary<object, float> weights)
    {
        float total = 0;
        object last = null;
        foreach (var kv in weights)
        {
            if (kv.Value > 0)
            {
                total += kv.Value;
                last = kv.Key;
            }
        }
        float r = Random.Range(0f, total);
        foreach (var kv in weights)
        {
            if (kv.Value <= 0)
            {
                continue;
            }
            if (r < kv.Value)
            {
                return kv.Key;
            }
            r -= kv.Value;
        }
        return last;
    }

    /// <summary>
    /// A value of enum T that is not in except.
    /// </summary>
    public static T GetRandEnum<T>(List<T> except)
    {
        return GetRand(GetEnumValues(except));
    }

    public static T GetRandEnum<T>(params T[] except)
    {
        return GetRandEnum<T>(new List<T>(except));
    }

    /// <summary>
    /// count distinct values of enum T that are not in except (fewer when not enough are left).
    /// </summary>
    public static List<T> GetRandEnums<T>(int count, List<T> except)
    {
        List<T> left = GetEnumValues(except);
        List<T> res = new List<T>();
        while (res.Count < count && left.Count > 0)
        {
            int i = Random.Range(0, left.Count);
            res.Add(left[i]);
            left.RemoveAt(i);
        }
        return res;
    }

    /// <summary>
    /// A pick from items other than except; except itself when nothing else is there.
    /// </summary>
    public static T GetRandExcept<T>(List<T> items, T except)
    {
        List<T> left = new List<T>();
        for (int i = 0; i < items.Count; i++)
        {
            if (!EqualityComparer<T>.Default.Equals(items[i], except))
            {
                left.Add(items[i]);
            }
        }
        return left.Count > 0 ? GetRand(left) : except;
    }

    private static List<T> GetEnumValues<T>(List<T> except)
    {
        List<T> res = new List<T>();
        foreach (T v in Enum.GetValues(typeof(T)))
        {
            if (except == null || !except.Contains(v))
            {
                res.Add(v);
            }
        }
        return res;
    }
}
