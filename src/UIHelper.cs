using UnityEngine;

public class UIHelper
{
    /// <summary>
    /// While set, ProfilerHelper's UI samples reach the profiler.
    /// </summary>
    public static bool openUIProfiler = false;

    public static void log( string message )
    {
        Debug.Log( message );
    }

    public static void LogWarning( string message )
    {
        Debug.LogWarning( message );
    }
}
