/*
 * Chest whose pickup spawns the chestExplode effect at its own spot, with a ChestExplodeCom
 * attached to deal the damage.
 */
using UnityEngine;

public class ExplodeChestCom : BaseChestCom
{
    private const string ENEMYBLAST_EFF_NAME = "chestExplode";
    public const float EXPLODE_RADIUS = 300f;
    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        CreateExplode(EXPLODE_RADIUS);
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }

    protected override string GetChestType()
    {
        return "skillUIExplode";
    }

    //添加一个范围爆炸
    private void CreateExplode(float radius)
    {
        GameObject go = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, ENEMYBLAST_EFF_NAME));
        // Sharing the chest's parent lets localPosition place the explode exactly where the chest
        // was.
        go.transform.SetParent(transform.parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = transform.localPosition;
        Mgr.audioMgr.PlayChestExplode();
        ChestExplodeCom bomber = go.AddComponent<ChestExplodeCom>();
        // Integer division: chapter 20 gives 2, and any chapter below 16 gives 1.
        bomber.atk = Mathf.Max(SaveStatic.GetCurrentChapterId() / 8, 1);
        // This runs inside OnTriggerItemEffect, before the base reads skillDuration for the UI, so
        // the UI gets the explode's duration.
        skillDuration = bomber.duration;
    }
}
