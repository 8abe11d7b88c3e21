using UnityEngine;
using System.Diagnostics;

public class ProfilerHelper
{
    public static void PrintQDPROFILERStatus()
    {
#if QD_PROFILER
        UIHelper.log( "QD_PROFILER is open." );
#else
        UIHelper.log( "QD_PROFILER is closed." );
#endif
#if ENABLE_PROFILER
        UIHelper.log( "ENABLE_PROFILER is open." );
#else
        UIHelper.log( "ENABLE_PROFILER is closed." );
#endif
    }

    /// <summary>
    /// Calls to this method, including evaluation of their arguments, are removed unless
    /// ENABLE_PROFILER is defined where the call is compiled.
    /// </summary>
    [Conditional( "ENABLE_PROFILER" )]
    public static void BeginSample( string name )
    {
        BeginSampleInternal( name );
    }

    /// <summary>
    /// Multiple Conditional attributes combine as OR. Calls are kept if either QD_PROFILER or
    /// UNITY_EDITOR is defined.
    /// </summary>
    [Conditional( "QD_PROFILER" )]
    [Conditional( "UNITY_EDITOR" )]
    private static void BeginSampleInternal( string name )
    {
        Profiler.BeginSample( name );
    }

    [Conditional( "ENABLE_PROFILER" )]
    public static void EndSample()
    {
        EndSampleInternal();
    }

    [Conditional( "QD_PROFILER" )]
    [Conditional( "UNITY_EDITOR" )]
    private static void EndSampleInternal()
    {
        Profiler.EndSample();
    }

    [Conditional( "ENABLE_PROFILER" )]
    public static void UIBeginSample( string content, string name = "" )
    {
        UIBeginSampleInternal( content, name );
    }

    [Conditional( "UNITY_EDITOR" )]
    [Conditional( "QD_PROFILER" )]
    private static void UIBeginSampleInternal( string content, string name = "" )
    {
        if ( UIHelper.openUIProfiler )
        {
            Profiler.BeginSample( string.IsNullOrEmpty( name ) ? content : content + ":" + name );
        }
    }

    [Conditional( "ENABLE_PROFILER" )]
    public static void UIEndSample()
    {
        UIEndSampleInternal();
    }

    [Conditional( "UNITY_EDITOR" )]
    [Conditional( "QD_PROFILER" )]
    private static void UIEndSampleInternal()
    {
        if ( UIHelper.openUIProfiler )
        {
            Profiler.EndSample();
        }
    }

    [Conditional( "ENABLE_PROFILER" )]
    public static void SetLuaProfiler()
    {
        SetLuaProfilerInternal();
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
