/// <summary>
/// Lifecycle every manager shares: initialize, report readiness or skippability, and dispose.
/// </summary>
public interface IMgr {
    void Init();
    bool IsInited();
    bool CanSkip();
    void Dispose();
}
