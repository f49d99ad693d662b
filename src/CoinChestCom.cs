/// <summary>
/// Chest whose pickup raises OnGetCoin instead of the base OnGetChest event. It keeps the base
/// empty UI key and never sets skillDuration, so zero is reported.
/// </summary>
public class CoinChestCom : BaseChestCom
{
    private const string ENEMYBLAST_EFF_NAME = "chestExplode";
    public const float EXPLODE_RADIUS = 300f;
    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        GetCoin();
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }

    private void GetCoin()
    {
        EvtDispatcher.Trigger(Events.OnGetCoin);
    }

}
