// Stand-in for xLua (Lua scripting bridge), compiled with the game: the attribute and table type src names; no Lua VM exists.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    public class LuaTable : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
