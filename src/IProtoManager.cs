/// <summary>
/// Manager contract that hands out the game's DataSources object.
/// </summary>
public interface IProtoManager : IMgr {
    DataSources GetData();
}
