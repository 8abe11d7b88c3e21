using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static (keyboards, the Lua manager, the console), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    /// <summary>A label built as the example builds it: under a UIRoot, started, sized, given text, updated.</summary>
    public static TMPNGUIAdapter Label(string text)
    {
        var root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        var labelObject = new GameObject("Label");
        labelObject.transform.parent = root.transform;
        var label = labelObject.AddComponent<TMPNGUIAdapter>();
        labelObject.SendMessage("Start");
        label.width = 400;
        label.height = 90;
        label.fontSize = 30;
        label.text = text;
        labelObject.SendMessage("Update");
        return label;
    }

    public static string Console(Action action)
    {
        var output = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString().Replace("\r", "");
    }
}
