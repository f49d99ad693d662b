/*
 * Derives the tuning for one chapter from its number: enemy hit points, which enemy ids and colors
 * appear, speed scaling, spawn limits, chest timing, coin rewards and enemy turning. The chapter
 * type comes from two special ids and the last digit of the id, and it drives most branches. The
 * constructor fixes the player's saved bullet rate and attack and a random color set, so every
 * later call in the chapter shares them. Hit point results also read the saved upgradeInChapter on
 * every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterModel
{
    int chapterId;
    int bulletPerSec;
    float bulletAtk;
    public List<eColor> enemyColors;

    public ChapterModel(int chpId)
    {
        chapterId = chpId;
        bulletPerSec = SaveStatic.GetBulletPerSec();
        bulletAtk = SaveStatic.GetBulletAtk();
        enemyColors = GetRandomColors();
    }

    public int GetOneEnemyHP(eEnemyType t)
    {
        // The base is half the player's damage per second, scaled by the chapter difficulty factor
        // (0.7 to 1.0), plus 3.5 per chapter, and never below 1. For example, 10 bullets/s at
        // attack 2 in chapter 20 gives 10 × 0.76 + 70 = 77.6, which truncates to 77.
        int baseHp = Mathf.Clamp((int)((bulletPerSec * bulletAtk * 0.5f) * GetChapterDiffParam()
            + chapterId * 3.5), 1, int.MaxValue);

        
        switch (t)
        {
            case eEnemyType.Small:
                {
                    // baseHp / 10 is integer division, so a base under 10 becomes 0 and is clamped
                    // up to 1; the result always lies from 1 to 9. For example, 77 / 10 = 7, and 7
                    // × 0.8 = 5.6 truncates to 5.
                    return (int)Mathf.Clamp(baseHp / 10 * GetUpgradeInChapterDiffParam() , 1, 9);
                }
            case eEnemyType.Normal:
                {
                    return (int)(baseHp * GetUpgradeInChapterDiffParam());
                }
            case eEnemyType.Elite:
                {
                    return (int)(baseHp * 1.5f * GetUpgradeInChapterDiffParam());
                }
            case eEnemyType.Boss1:
                {
                    // Boss hit points build on the Normal value, so the upgrade factor is applied
                    // through that call. floatUp reaches its cap of 15 at chapter 100. For
                    // example, Normal 100 at chapter 19 gives 100 × 22.85 × 0.65 = 1485.25, which
                    // rounds to 1485.
                    float floatUp = Mathf.Clamp(chapterId * 0.15f, 0f, 15f);
                    return Mathf.RoundToInt(GetOneEnemyHP(eEnemyType.Normal) * (20f+floatUp) * 0.65f);
                }
            case eEnemyType.Boss2:
                {
                    float floatUp = Mathf.Clamp(chapterId * 0.15f, 0f, 15f);
                    return Mathf.RoundToInt(GetOneEnemyHP(eEnemyType.Normal) * (20f + floatUp) * 0.65f);
                }
            case eEnemyType.Boss3:
                {
                    float floatUp = Mathf.Clamp(chapterId * 0.15f, 0f, 15f);
                    // Same formula as Boss1 and Boss2, but with a 0.4 factor in place of 0.65.
                    return Mathf.RoundToInt(GetOneEnemyHP(eEnemyType.Normal) * (20f + floatUp) * 0.4f);
                }
            case eEnemyType.Group1:
                {
                    // Integer division, so a base below 4 gives 0 hit points here.
                    return baseHp/4;
                }
            case eEnemyType.Group2:
                {
                    return baseHp/4;
                }
        }
        // Any type not matched above falls back to the unscaled base.
        return baseHp;
    }

    float GetChapterDiffParam()
    {
        // Grows linearly from 0.7 at chapter 0 to 1.0 at chapter 100 and stays at 1.0 after that;
        // chapter 50 gives 0.85.
        return Mathf.Clamp(chapterId / 100f, 0, 1) * 0.3f + 0.7f;
    }

    float GetUpgradeInChapterDiffParam()
    {
        // Loads the saved player info on every call, so a change to upgradeInChapter takes effect
        // on the next hit point query.
        int upgradeInChapter = Mgr.saveMgr.Load<PlayerInfo>().upgradeInChapter;

        float f = 1f;

        // A value of -1 means no chapter is recorded, so no reduction is applied.
        if(upgradeInChapter == -1)
        {
            return f;
        }

        // The chapter equal to upgradeInChapter gets 0.8 of the hit points, and each of the next
        // three chapters gets 0.05 more. Four or more chapters later, and any earlier chapter
        // (negative difference), get the full 1.0.
        switch (chapterId - upgradeInChapter)
        {
            case 0:
                f = 0.8f;
                break;
            case 1:
                f = 0.85f;
                break;
            case 2:
                f = 0.9f;
                break;
            case 3:
                f = 0.95f;
                break;
            default:
                f = 1f;
                break;
        }

        return f;
    }


    public int GetChapterId()
    {
        return chapterId;
    }

    public Dictionary<int, int> GetChapterEnemiesIdsAndCount()
    {
        List<int> ids = GetChapterEnemiesIds();
        Dictionary<int, int> res = new Dictionary<int, int>();

        for (int i = 0; i < ids.Count; i++)
        {
            // The integer Random.Range excludes its upper bound, so counts run from 1 to
            // ceil(chapterId / 4) - 1. Chapter 12 gives a bound of 3, so each id gets 1 or 2.
            // Dictionary.Add throws if the same id appears twice in the list.
            res.Add(ids[i], UnityEngine.Random.Range(1, Mathf.CeilToInt(chapterId * 1f / 2f / 2f)));
        }

        return res;
    }

    public List<int> GetChapterEnemiesIds()
    {
        var enemyIds = DicStatic.GetEnemieyIds();
        List<int> res = new List<int>();
        if(GetChapterType() == eChapterType.Normal)
        {
            res.AddRange(enemyIds[eEnemyType.Normal]);
            res.AddRange(enemyIds[eEnemyType.Small]);
            // Normal and Reward chapters add elites only from the configured start chapter onward.
            if(GetChapterId() >= Const.NC_ELITE_START_CHAPTER_ID)
            {
                res.AddRange(enemyIds[eEnemyType.Elite]);
            }
        }
        else if(GetChapterType() == eChapterType.Reward)
        {
            res.AddRange(enemyIds[eEnemyType.Normal]);
            res.AddRange(enemyIds[eEnemyType.Small]);

            if(GetChapterId() >= Const.NC_ELITE_START_CHAPTER_ID)
            {
                res.AddRange(enemyIds[eEnemyType.Elite]);
            }

            res.AddRange(enemyIds[eEnemyType.Group1]);
            res.AddRange(enemyIds[eEnemyType.Group2]);

        }
        else if(GetChapterType() == eChapterType.Boss)
        {
            // Boss chapters end in 9, so (id + 1) / 10 counts the boss chapters, and % 3 rotates
            // through the three bosses: 9 gives Boss1, 19 gives Boss2, 29 gives Boss3 and 39 gives
            // Boss1 again.
            if ((chapterId + 1) / 10 % 3 == 1)
            {
                res.AddRange(enemyIds[eEnemyType.Boss1]);
            }
            else if((chapterId + 1) / 10 % 3 == 2)
            {
                res.AddRange(enemyIds[eEnemyType.Boss2]);
            }
            else if((chapterId + 1) / 10 % 3 == 0)
            {
                res.AddRange(enemyIds[eEnemyType.Boss3]);
            }
        }
        else if(GetChapterType() == eChapterType.Tutorial1)
        {
            res.AddRange(enemyIds[eEnemyType.Small]);
        }
        else if(GetChapterType() == eChapterType.Endless)
        {
            res.AddRange(enemyIds[eEnemyType.Normal]);
            res.AddRange(enemyIds[eEnemyType.Small]);
            res.AddRange(enemyIds[eEnemyType.Elite]);
            res.AddRange(enemyIds[eEnemyType.Group1]);
            res.AddRange(enemyIds[eEnemyType.Group2]);
        }
        return res;
    }

    public eColor GetRandomColorEnemy()
    {
        return enemyColors[UnityEngine.Random.Range(0, enemyColors.Count)];
    }

    public List<eColor> GetRandomColors()
    {
        // Normal chapters below 1 get one random color, chapters 1 to 5 get two, and chapter 6 and
        // up get all three. Reward and tutorial chapters get one color; boss and endless chapters
        // get all three.
        if(GetChapterType() == eChapterType.Normal)
        {
            if(GetChapterId() < 1)
            {
                return Get1RandomColor();
            }
            else if(GetChapterId() < 6)
            {
                return Get2RandomColor();
            }
            else
            {
                return new List<eColor>() { eColor.Red, eColor.Yellow, eColor.Blue };
            }
        }
        else if (GetChapterType() == eChapterType.Reward)
        {
            return Get1RandomColor();
        }
        else if (GetChapterType() == eChapterType.Boss)
        {
            return new List<eColor>() { eColor.Red, eColor.Yellow, eColor.Blue };
        }
        else if (GetChapterType() == eChapterType.Tutorial1)
        {
            return Get1RandomColor();
        }
        else if(GetChapterType() == eChapterType.Endless)
        {
            return new List<eColor>() { eColor.Red, eColor.Yellow, eColor.Blue };
        }
        else
        {
            throw new Exception("Wrong chaptertype!");
        }
    }

    public float GetSpeedRateWithChapter()
    {
        float res = 1;
        if (GetChapterId() == Const.ENDLESS_CHAPTER_ID || GetChapterId() == 0)
        {
            res = 1f;
        }
        else
        {
            // Seventh root of the chapter number, so speed grows slowly: chapter 10 gives about
            // 1.39 and chapter 128 gives exactly 2.
            res = Mathf.Pow(GetChapterId(), 1f / 7f);
        }
        return res;
    }

    List<eColor> Get2RandomColor()
    {
        return RandomUtils.GetRandEnums<eColor>(2, new List<eColor>() { eColor.All });
    }

    List<eColor> Get1RandomColor()
    {
        return new List<eColor>() { RandomUtils.GetRandEnum<eColor>(eColor.All) };
    }

    public eChapterType GetChapterType()
    {
        // The order of checks matters. The endless id is tested before the digit rules, so it
        // stays Endless even if it ends in 4 or 9, and chapter 0 is Tutorial1 rather than Normal.
        if (chapterId == Const.ENDLESS_CHAPTER_ID)
        {
            return eChapterType.Endless;
        }
        else if (chapterId == 0)
        {
            return eChapterType.Tutorial1;
        }
        else if (chapterId % 10 == 4)
        {
            return eChapterType.Reward;
        }
        else if(chapterId % 10 == 9)
        {
            return eChapterType.Boss;
        }
        else
        {
            return eChapterType.Normal;
        }
    }

    public float GetEnemyCD()
    {
        // The enemy cooldown drops by 0.1 every ten chapters, from 0.4 below chapter 10 down to
        // 0.1 from chapter 30 onward.
        if(chapterId < 10)
        {
            return 0.4f;
        }
        else if(chapterId < 20)
        {
            return 0.3f;
        }
        else if(chapterId < 30)
        {
            return 0.2f;
        }
        else 
        {
            return 0.1f;
        }
    }

    public float GetChapterSumHP()
    {
        // The multiplier is 10 plus 1.5 per chapter, capped at 70 from chapter 40. For example,
        // Normal 77 at chapter 20 gives 77 × 40 = 3080.
        return GetOneEnemyHP(eEnemyType.Normal) * (10 + Mathf.Clamp(chapterId * 1.5f, 0, 60f));
    }

    public int GetMaxEnemiesInScreen()
    {
        // Ten plus half the chapter, truncated and held between 10 and 40; the cap is reached at
        // chapter 60.
        return Mathf.Clamp((int)(chapterId * 0.5f) + 10, 10, 40);
    }

    public int GetChestAppearEnemiesNum()
    {
        // For example, chapter 10 gives 5 + 4 = 9, and chapter 3 gives 5 + 1 = 6.
        return 5 + (int)(chapterId * 0.4f);
    }

    public float GetChestAppearSec()
    {
        // The subtraction is integer math before the float division. Chapter 0 gives 15 s and
        // chapter 100 gives 8 s; chapters past 100 fall below 8, so chapter 200 gives 1 s.
        return 8f + (100 - GetChapterId())/100f * 7f;
    }

    /// <summary>
    /// 计算一关的得分规则
    /// </summary>
    public long GetChapterBaseCoin()
    {
        eChapterType typ = GetChapterType();
        // Endless chapters match no case and so keep a base of 0.
        long baseCoin = 0;

        switch (typ)
        {
            case eChapterType.Boss:
                {
                    // Convert.ToInt64 on a float rounds to the nearest integer. Random.Range(20,
                    // 41) yields 20 to 40. For example, chapter 9 gives 5 × 1.135^9 ≈ 15.6, plus
                    // 20 to 40, plus 9, which is about 45 to 65.
                    baseCoin = Convert.ToInt64(5*Mathf.Pow(1.135f, chapterId)  + UnityEngine.Random.Range(20, 41) + chapterId);
                    break;
                }
            case eChapterType.Normal:
                {
                    // Same growth as bosses, but with a smaller random bonus of 5 to 20.
                    baseCoin = Convert.ToInt64(5*Mathf.Pow(1.135f,chapterId) +  UnityEngine.Random.Range(5, 21) + chapterId);
                    break;
                }
            case eChapterType.Reward:
                {
                    // Here only the exponential term is rounded, and the bonus from
                    // Random.Range(20, 30) runs from 20 to 29.
                    baseCoin = Convert.ToInt64(Mathf.Round(5 * Mathf.Pow(1.135f, chapterId))) + UnityEngine.Random.Range(20, 30) + chapterId;
                    break;
                }
            case eChapterType.Tutorial1:
                {
                    baseCoin = 20;
                    break;
                }
        }

        return baseCoin;
    }


    public float GetChangeColorGapSec()
    {
        // chapterId / 8 is clamped to 1 to 5, so the gap runs from 4 s down to 0. Chapters up to 8
        // give 4, chapter 16 gives 3, and chapter 40 and up give 0.
        return 5 - Mathf.Clamp(chapterId / 8f, 1, 5);
    }

    /// <summary>
    /// Below chapter 20 no enemy turns. From 20 to 29 only elites turn once. From 30 to 39 elites
    /// turn twice and normals once. From chapter 40 every type turns twice.
    /// </summary>
    public int GetEnemyTurnTime(eEnemyType t)
    {
        if (GetChapterId() < 20)
        {
            return 0;
        }
        else if (GetChapterId() < 30)
        {
            if (t == eEnemyType.Elite)
            {
                return 1;
            }

            return 0;
        }
        else if (GetChapterId() < 40)
        {
            if (t == eEnemyType.Elite)
            {
                return 2;
            }
            else if (t == eEnemyType.Normal)
            {
                return 1;
            }
            return 0;
        }
        else
        {
            return 2;
        }
    }

    public float GetEnemyTurnSec()
    {
        // The boundary is inclusive here, so chapter 20 still gets 3.0 s even though
        // GetEnemyTurnTime already puts it in the 20 to 29 band.
        if (GetChapterId() <= 20)
        {
            return 3.0f;
        }
        else
        {
            return 2.5f;
        }
    }

}
