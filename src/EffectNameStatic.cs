/*
 * Holds fixed groups of effect resource names for light, normal and powerful blasts and for hit
 * effects, and returns one name from a group picked uniformly at random. The integer Random.Range
 * excludes its upper bound, so every index from 0 to Count - 1 can be drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectNameStatic
{
    static List<string> BLAST_LIGHT_NAMES = new List<string>
    {
        "blastEff2", "blastEff3"
    };

    /// <summary>
    /// This group has a single entry, so GetRandNormalBlastEffName always returns it.
    /// </summary>
    static List<string> BLAST_NORMAL_NAMES = new List<string>
    {
        "blastEff4"
    };

    static List<string> BLAST_POWERFUL_NAMES = new List<string>
    {
        "blastEff6", "blastEff5"
    };

    static List<string> BE_HIT_NAMES = new List<string>
    {
        "beHitEff1", "beHitEff2"
    };

    public static string GetRandPowfulBlastEffName()
    {
        return BLAST_POWERFUL_NAMES[UnityEngine.Random.Range(0, BLAST_POWERFUL_NAMES.Count)];
    }
    public static string GetRandLightBlastEffName()
    {
        return BLAST_LIGHT_NAMES[UnityEngine.Random.Range(0, BLAST_LIGHT_NAMES.Count)];
    }
    public static string GetRandNormalBlastEffName()
    {
        return BLAST_NORMAL_NAMES[UnityEngine.Random.Range(0, BLAST_NORMAL_NAMES.Count)];
    }

    public static string GetRandBeHitEffName()
    {
        return BE_HIT_NAMES[UnityEngine.Random.Range(0, BE_HIT_NAMES.Count)];
    }
}
