/*
 * Reads remote config values by key in four types and reports whether a fetch finished.
 */
using UnityEngine;

public interface IRemoteConfigManager : IMgr {
    string GetStringValue(string key);
    long GetLongValue(string key);
    double GetDoubleValue(string key);
    bool GetBoolValue(string key);
    bool IsFetched();
}
