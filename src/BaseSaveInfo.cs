/// <summary>
/// Base of the save files (PlayerInfo, SettingInfo, PlayerRecordInfo): public fields saved as JSON.
/// </summary>
public class BaseSaveInfo
{
    /// <summary>
    /// Fills the values of a new save.
    /// </summary>
    public virtual void InitDefault()
    {
    }
}
