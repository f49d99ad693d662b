// Stand-in for the LunarConsole debug-console plugin, compiled with the game: keeps registered actions so the host can run one by name.
using System;
using System.Collections.Generic;

namespace LunarConsolePlugin
{
    public static class LunarConsole
    {
        static readonly Dictionary<string, Action> actions = new Dictionary<string, Action>();

        public static void RegisterAction(string name, Action action)
        {
            actions[name] = action;
        }

        /// <summary>Host/test hook: runs the action registered under <paramref name="name"/>; false if there is none.</summary>
        public static bool RunAction(string name)
        {
            Action a;
            if (name == null || !actions.TryGetValue(name, out a))
            {
                return false;
            }
            a();
            return true;
        }
    }

    /// <summary>Console variable (named by src's CVarChangedDelegate only).</summary>
    public class CVar
    {
    }
}

namespace LunarConsolePluginInternal
{
    /// <summary>Console action (named by src's CActionFilter only).</summary>
    public class CAction
    {
    }
}
