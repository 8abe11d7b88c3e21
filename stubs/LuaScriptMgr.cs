// Stand-in for the game's Lua binding (LuaScriptMgr, DoNotToLua), over a real Lua state from
// MoonSharp.
using System;
using System.IO;
using MoonSharp.Interpreter;

public class LuaScriptMgr
{
    public static LuaScriptMgr Instance;

    public readonly Script lua = new Script();

    static LuaScriptMgr()
    {
        // MoonSharp takes the UnityEngine stand-ins for the engine and writes to the console that
        // the engine's asset loader is missing; no script is loaded from assets here.
        var console = Console.Out;
        Console.SetOut(TextWriter.Null);
        Script.WarmUp();
        Console.SetOut(console);
    }

    public LuaScriptMgr()
    {
        Instance = this;
    }

    public void PushGlobalIndexToLua(string name, object value)
    {
        lua.Globals[name] = value;
    }
}

/// <summary>Keeps a member out of the Lua binding.</summary>
[AttributeUsage(AttributeTargets.All)]
public class DoNotToLua : Attribute
{
}
