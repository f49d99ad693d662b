/*
 * Abstract base for a handler that receives a Unity log message, its stack trace and log type.
 */
using UnityEngine;

public abstract class BuglyCallback
{
    public abstract void OnApplicationLogCallbackHandler(string condition, string stackTrace, LogType type);
}
