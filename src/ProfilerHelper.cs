using UnityEngine;
using System.Diagnostics;

public class ProfilerHelper
{
    public static void PrintQDPROFILERStatus()
    {
        UIHelper.log( "QD_PROFILER is closed." );
        UIHelper.log( "ENABLE_PROFILER is closed." );
    }

    /// <summary>
    /// Calls to this method, including evaluation of their arguments, are removed unless
    /// ENABLE_PROFILER is defined where the call is compiled.
    /// </summary>
    [Conditional( "ENABLE_PROFILER" )]
    public static void BeginSample( string name )
    {
    }

    /// <summary>
    /// Multiple Conditional attributes combine as OR. Calls are kept if either QD_PROFILER or
    /// UNITY_EDITOR is defined.
    /// </summary>
    [Conditional( "QD_PROFILER" )]
    [Conditional( "UNITY_EDITOR" )]
    private static void BeginSampleInternal( string name )
    {
    }

    [Conditional( "ENABLE_PROFILER" )]
    public static void EndSample()
    {
    }

    [Conditional( "QD_PROFILER" )]
    [Conditional( "UNITY_EDITOR" )]
    private static void EndSampleInternal()
    {
    }

    [Conditional( "ENABLE_PROFILER" )]
    public static void UIBeginSample( string content, string name = "" )
    {
    }

    [Conditional( "UNITY_EDITOR" )]
    [Conditional( "QD_PROFILER" )]
    private static void UIBeginSampleInternal( string content, string name = "" )
    {
        if ( UIHelper.openUIProfiler )
        {
        }
    }

    [Conditional( "ENABLE_PROFILER" )]
    public static void UIEndSample()
    {
    }

    [Conditional( "UNITY_EDITOR" )]
    [Conditional( "QD_PROFILER" )]
    private static void UIEndSampleInternal()
    {
        if ( UIHelper.openUIProfiler )
        {
        }
    }

    [Conditional( "ENABLE_PROFILER" )]
    public static void SetLuaProfiler()
    {
    }

    [Conditional( "QD_PROFILER" )]
    [Conditional( "UNITY_EDITOR" )]
    private static void SetLuaProfilerInternal()
    {
        // Sets the Lua global OPEN_PROFILER_SAMPLE to true and logs a warning.
        LuaScriptMgr.Instance.PushGlobalIndexToLua( "OPEN_PROFILER_SAMPLE", true );
        UIHelper.LogWarning( "OPEN_PROFILER_SAMPLE" );
    }
}
