/*
 * Builds ChapterModel directly on a fresh save and checks the chapter type and distinct enemy
 * colours for sample ids, per-type enemy HP and the HP pool for chapter 20, and how a recent
 * upgrade lowers normal HP. The expected values are worked numbers, traced in the comments beside
 * them.
 */
using System.Linq;
using Xunit;

/// <summary>ChapterModel rules: type by id, colours per band, enemy HP and the HP pool.</summary>
public class ChapterRuleTests : GameSave
{
    [Theory]
    [InlineData(-1, eChapterType.Endless, 3)]
    [InlineData(0, eChapterType.Tutorial1, 1)]
    [InlineData(1, eChapterType.Normal, 2)]
    [InlineData(5, eChapterType.Normal, 2)]
    [InlineData(6, eChapterType.Normal, 3)]
    [InlineData(10, eChapterType.Normal, 3)]
    [InlineData(14, eChapterType.Reward, 1)]
    [InlineData(19, eChapterType.Boss, 3)]
    public void TypeAndColoursByChapterId(int id, eChapterType type, int colours)
    {
        var m = new ChapterModel(id);
        Assert.Equal(type, m.GetChapterType());
        Assert.Equal(colours, m.enemyColors.Distinct().Count());
        // Equal distinct and total counts mean no colour repeats in the list.
        Assert.Equal(colours, m.enemyColors.Count);
        Assert.DoesNotContain(eColor.All, m.enemyColors);
    }

    [Fact]
    public void EnemyHpAndPool()
    {
        // Level 1: 14 bullets/s, atk 1. Chapter 20: base = (int)(7 * 0.76 + 70) = 75.
        var m = new ChapterModel(20);
        Assert.Equal(75, m.GetOneEnemyHP(eEnemyType.Normal));
        Assert.Equal(7, m.GetOneEnemyHP(eEnemyType.Small));
        Assert.Equal(112, m.GetOneEnemyHP(eEnemyType.Elite));
        Assert.Equal(1121, m.GetOneEnemyHP(eEnemyType.Boss1));  // 75 * (20 + 3) * 0.65
        Assert.Equal(690, m.GetOneEnemyHP(eEnemyType.Boss3));   // 75 * 23 * 0.4
        Assert.Equal(18, m.GetOneEnemyHP(eEnemyType.Group1));
        Assert.Equal(3000f, m.GetChapterSumHP());               // 75 * (10 + 30)
        Assert.Equal(1, new ChapterModel(1).GetOneEnemyHP(eEnemyType.Small));   // base 8: 8/10 = 0, floor 1
        Assert.Equal(9, new ChapterModel(50).GetOneEnemyHP(eEnemyType.Small));  // base 180: cap 9
        var late = new ChapterModel(200);                                        // base 707, bonus capped at 15
        Assert.Equal(16084, late.GetOneEnemyHP(eEnemyType.Boss1));
        Assert.Equal(49490f, late.GetChapterSumHP());                            // pool factor capped at 10 + 60
    }

    [Theory]
    [InlineData(20, 60)]
    [InlineData(19, 63)]
    [InlineData(17, 71)]
    [InlineData(16, 75)]
    public void UpgradeEasesHpForFourChapters(int upgradeInChapter, int normalHp)
    {
        // The upgrade chapter is written to the save before the model is built, because the model
        // reads it at construction.
        Edit<PlayerInfo>(p => p.upgradeInChapter = upgradeInChapter);
        // An upgrade in chapter 20 itself gives 60; older upgrades give 63 and 71, and by chapter
        // 16, four back, HP is the full 75 seen in EnemyHpAndPool.
        Assert.Equal(normalHp, new ChapterModel(20).GetOneEnemyHP(eEnemyType.Normal));
    }
}
