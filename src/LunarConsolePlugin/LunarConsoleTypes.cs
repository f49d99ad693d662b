/*
 * Shared enums and delegate signatures for a console plugin: variable flags and value types, a
 * change callback, gestures, native message callbacks, and the filters and listener modes used by
 * its internal namespace.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LunarConsolePlugin
{
    public enum CFlags
    {
        /// <summary>
        /// Each nonzero value is a distinct bit, so flags can be combined with bitwise OR, and None
        /// is zero.
        /// </summary>
        None = 0,
        Hidden = 2,
        NoArchive = 4
    }

    public enum CVarType
    {
        Boolean,
        Integer,
        Float,
        String
    }

    public delegate void CVarChangedDelegate(CVar cvar);

    public enum Gesture
    {
        None,
        SwipeDown
    }

    /// <summary>
    /// Native messages arrive either as a raw string or as a dictionary of string fields.
    /// </summary>
    internal delegate void LunarConsoleNativeMessageCallback(string message);
    internal delegate void LunarConsoleNativeMessageHandler(IDictionary<string, string> data);
}

namespace LunarConsolePluginInternal
{
    internal delegate bool CActionFilter(CAction action);

    public delegate bool ListMethodsFilter(MethodInfo method);

    public delegate bool ReflectionTypeFilter(Type type);

    public enum LunarPersistentListenerMode
    {
        Void,
        Bool,
        Int,
        Float,
        String,
        Object
    }
}
