/// <summary>
/// Phases of an HP change, from starting to change through waiting until stopped.
/// </summary>
public enum HpState {
    StartToChange,
    Change,
    FinishChange,
    WaitToStop,
    Stop,
}
