/*
 * Core XLua enums and delegates: code generation and hotfix flags, lazy member kinds, optimize
 * flags, callbacks that cast or check a value at a Lua stack index, a raw object wrapper, the
 * native function signature, and template token kinds.
 */
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
        [Obsolete("use GCOptimizeAttribute instead")]
        GCOptimize = 1
    }

    /// <summary>
    /// Stateless is zero, so it stands for no bits set and cannot be detected with a bitwise AND.
    /// </summary>
    [Flags]
    public enum HotfixFlag
    {
        Stateless = 0,
        Stateful = 1,
        ValueTypeBoxing = 2,
        IgnoreProperty = 4,
        IgnoreNotPublic = 8,
        Inline = 16,
        IntKey = 32
    }

    public enum LazyMemberTypes
    {
        Method,
        FieldGet,
        FieldSet,
        PropertyGet,
        PropertySet,
        Event
    }

    [Flags]
    public enum OptimizeFlag
    {
        Default = 0,
        PackAsTable = 1
    }

    public delegate object ObjectCast(IntPtr L, int idx, object target);
    public delegate bool ObjectCheck(IntPtr L, int idx);

    public interface RawObject
    {
        object Target { get; }
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);
}

namespace XLua.TemplateEngine
{
    public enum TokenType
    {
        Code,
        Eval,
        Text
    }
}
