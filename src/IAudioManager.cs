/// <summary>
/// Audio contract: plays and stops music by name, plays sounds, and sets volume and enablement.
/// </summary>
public interface IAudioManager : IMgr {

    void PlayMusic(string name, float vol);
    void StopMusic(string name);
    void PlaySound(string name, float vol, bool autoDestroy = true);

    void SetVol(float v);
    float GetVol();
    void SetEnable(bool flag);
}
