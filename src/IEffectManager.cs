/*
 * Contract for spawning a named effect at a position, optionally destroyed after a duration, and
 * destroying it.
 */
using UnityEngine;

public interface IEffectManager : IMgr {
    void CreateEffect(string name, Vector3 pos, bool autoDestroy, float duation = 2.0f);
    void DestroyEffect(GameObject obj);
}
