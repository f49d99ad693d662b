/*
 * Sample types for Lua interop. The calculator interface and the enum are marked LuaCallCSharp
 * with GenFlag.No, while Param1 is a plain struct.
 */
namespace Tutorial
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public interface ICalc
    {
        int add(int a, int b);
    }

    public struct Param1
    {
        public int x;
        public string y;
    }

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public enum TestEnum
    {
        E1,
        E2
    }
}
