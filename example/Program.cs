// The start: does the Unity engine's part (creates objects, sends Awake, Start and Update, plays
// the user on the keyboards) and runs each job of ../shared/JOBS.md through the project's code.
// dotnet run --project example -- [label text] [keyboard text]
using System;
using System.IO;
using com.unity3d.player;
using nk;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// Runs once from top to bottom; later blocks read state left by earlier ones, such as
/// LuaScriptMgr.Instance and the label object with its TextMeshPro.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        string labelText = args.Length > 0 ? args[0] : "Hello TMP\nand world";
        string keyboardText = args.Length > 1 ? args[1] : "name";

        // Jobs 2 to 4: the profiler.
        new LuaScriptMgr();
        // The LuaScriptMgr made just above is reachable only through LuaScriptMgr.Instance, which
        // its constructor sets; the Lua read at the end of this block goes through that field and
        // would throw on null without it.
        ProfilerHelper.PrintQDPROFILERStatus();
        ProfilerHelper.BeginSample("Example.Main");
        ProfilerHelper.EndSample();
        // The same UI sample pair runs once with openUIProfiler off and once with it on, so the
        // two runs can be told apart.
        UIHelper.openUIProfiler = false;
        ProfilerHelper.UIBeginSample("Panel", "while off");
        ProfilerHelper.UIEndSample();
        UIHelper.openUIProfiler = true;
        ProfilerHelper.UIBeginSample("Panel", "while on");
        ProfilerHelper.UIEndSample();
        ProfilerHelper.SetLuaProfiler();
        Console.WriteLine("4  Lua OPEN_PROFILER_SAMPLE = " + LuaScriptMgr.Instance.lua.DoString("return OPEN_PROFILER_SAMPLE").Boolean);

        // Jobs 8 to 13: the label as an NGUI widget, in a UI built as a scene would build it.
        var root = new GameObject("UI Root");
        // UIRect.root walks from a widget up through its parents to the first UIRoot, so the label
        // placed under this object finds this one.
        root.AddComponent<UIRoot>();
        var labelObject = new GameObject("Label");
        // Parenting comes before AddComponent so that the Awake and OnEnable calls made by
        // AddComponent already see the label under the UI Root.
        labelObject.transform.parent = root.transform;
        labelObject.transform.localPosition = new Vector3(40, 20, 0);
        var label = labelObject.AddComponent<TMPNGUIAdapter>();
        // Nothing calls Start on its own here: SendMessage calls it on each component, and
        // UIRect.Start passes it on to OnStart.
        labelObject.SendMessage("Start");
        label.width = 400;
        label.height = 90;
        label.fontSize = 30;
        label.text = labelText;
        // One Update is sent by hand after size, font size and text are set, in place of an engine
        // frame.
        labelObject.SendMessage("Update");
        var tmp = label.textMeshPro;
        // The vertex count and alpha come from the geometry that UIWidget.SetDirty fills through
        // OnFill; the material check compares references with the MeshRenderer's shared material.
        Console.WriteLine("8  TextMeshPro {0}, TextContainer {1}; OnFill: {2} vertices, alpha {3}; widgetType {4}; material {5} is the text's: {6}",
            tmp != null, label.textContainer != null, label.geometry.verts.size, label.geometry.cols[0].a, label.widgetType, label.material.name, label.material == labelObject.GetComponent<MeshRenderer>().sharedMaterial);
        Console.WriteLine("9  NGUI {0}x{1} -> container {2}x{3}", label.width, label.height, label.textContainer.width, label.textContainer.height);
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        // Assigning the text again runs the TextMeshPro setter once more under the new overflow
        // mode before the sizes are read.
        label.text = labelText;
        Console.WriteLine("9  ResizeFreely: text {0} lines -> widget {1}x{2}", tmp.textInfo.lineCount, label.width, label.height);
        label.overflowMethod = UILabel.Overflow.ClampContent;
        Console.WriteLine("10 ClampContent: autoSizing {0}, wrapping {1}, overflow {2}, fitting {3}", tmp.enableAutoSizing, tmp.enableWordWrapping, tmp.OverflowMode, label.textContainer.autoFitting);
        label.anchorType = UIRect.AnchorType.Advanced;
        label.overflowMethod = UILabel.Overflow.ResizeHeight;
        Console.WriteLine("10 Advanced anchors, ResizeHeight: anchors update {0}", label.updateAnchors);
        label.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
        labelObject.SendMessage("Update");
        Console.WriteLine("10 anchors set to update every frame: overflow {0}", label.overflowMethod);
        // Anchors and overflow are reset and the text is assigned again, so the render-queue and
        // style checks below start from a plain ResizeFreely label.
        label.anchorType = UIRect.AnchorType.None;
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.text = labelText;
        Console.WriteLine("11 layer {0}; draw call mesh shown {1}; text render queue {2}", labelObject.layer, label.drawCall.RendererEnable(), label.material.renderQueue);
        label.depth = 7;
        Console.WriteLine("11 depth 7: text render queue {0}", label.material.renderQueue);
        label.color = new Color(1, 0.5f, 0);
        label.fontStyle = FontStyle.BoldAndItalic;
        label.alignment = NGUIText.Alignment.Right;
        label.finalAlpha = 0.5f;
        label.gradientTop = new Color(0, 0, 1);
        label.applyGradient = true;
        Console.WriteLine("12 color {0}, fontSize {1} (TextMeshPro {2}, dynamic {3}), style {4}, alignment {5} ({6}), gradient top {7} on {8}, multiLine {9}, maxLineCount {10}",
            label.color, label.fontSize, tmp.fontSize, TMPNGUIAdapter.TMPFS2DynamicFS(tmp.fontSize), tmp.fontStyle, label.alignment, tmp.alignment, tmp.colorGradient.topLeft, label.applyGradient, label.multiLine, label.maxLineCount);
        label.alignment = NGUIText.Alignment.Left;
        label.effectColor = new Color(0, 0, 0);
        // None comes last, so the label carries no effect into the input steps.
        foreach (var effect in new[] { UILabel.Effect.Outline, UILabel.Effect.Outline8, UILabel.Effect.Shadow, UILabel.Effect.None })
        {
            label.effectStyle = effect;
            Console.WriteLine("13 {0}: reads {1}, outline width {2}, underlay offset {3}", effect, label.effectStyle, tmp.outlineWidth, tmp.underlayVec.x);
        }

        // Jobs 14 to 17: the label as an input field drives it.
        label.inputable = true;
        IInputable input = label;
        // From here on the label is used only through IInputable; the trailing space becomes part
        // of the laid-out text.
        input.text = labelText + " ";
        Console.WriteLine("14 rich text {0}; processedText \"{1}\"", label.supportEncoding, label.processedText.Replace("\n", "\\n"));
        var second = tmp.textInfo.characterInfo[1];
        // A point 1 unit left of and below the glyph's top-right corner lies inside its right
        // half, and TransformPoint moves it into world space. With the label at (40, 20) under a
        // root at the origin and scales of 1, a corner at (x, y) becomes (x + 39, y + 19).
        var overSecond = input.transform.TransformPoint(new Vector3(second.vertex_TR.position.x - 1, second.vertex_TR.position.y - 1, 0));
        Console.WriteLine("15 caret index under the right half of '{0}': {1}", second.character, input.GetCharacterIndexAtPosition(overSecond, false));
        var caret = new UIGeometry();
        var highlight = new UIGeometry();
        // The caret and highlight geometries are filled in place for the selection from index 1 to
        // 3, and their first and third vertices are printed.
        input.PrintOverlay(1, 3, caret, highlight, Color.white, new Color(0, 0, 1, 0.5f));
        Console.WriteLine("16 selection 1..3: caret {0} to {1}, highlight {2} to {3}", caret.verts[0], caret.verts[2], highlight.verts[0], highlight.verts[2]);
        Console.WriteLine("17 glyph 'A' {0}, glyph '\u00e9' {1}", input.GlyphAvailable('A'), input.GlyphAvailable('\u00e9'));

        // Jobs 5 to 7: the keyboards, with the user typing and pressing done.
        var androidKeyboard = QAndroidKeyboard.Open(keyboardText, 0, false, false, true, false, "", 0);
        // The user's side is played by hand: "!" is typed and done is pressed before the
        // keyboard's state is read.
        QAndroidKeyboard.mKeyboard.Type("!");
        QAndroidKeyboard.mKeyboard.PressDone();
        Console.WriteLine("5  engine keyboard: secure {0}; text \"{1}\", done {2}, active {3}, canceled {4}, height {5}",
            QAndroidKeyboard.mKeyboard.secure, androidKeyboard.text, androidKeyboard.done, androidKeyboard.active, androidKeyboard.wasCanceled, androidKeyboard.akeyboardheight);
        // This Open differs from the one above in its secure flag and in its last argument, 1
        // instead of 0.
        androidKeyboard = QAndroidKeyboard.Open(keyboardText, 0, false, false, false, false, "", 1);
        Console.WriteLine("6  native keyboard: text \"{0}\", active {1}, height {2}", androidKeyboard.text, androidKeyboard.active, androidKeyboard.akeyboardheight);
        UnityPlayer.currentActivity.Type("?");
        UnityPlayer.currentActivity.PressDone();
        Console.WriteLine("6  after done: text \"{0}\", done {1}, active {2}, height {3}", androidKeyboard.text, androidKeyboard.done, androidKeyboard.active, androidKeyboard.akeyboardheight);
        var keyboard = QKeyboard.Open(keyboardText, 0, false, false, false, false, "", 1);
        keyboard.fontColor = new Color(1, 0, 0);
        keyboard.text = keyboard.text + "#";
        Console.WriteLine("7  QKeyboard: text \"{0}\", active {1}, height {2}, fontColor {3}", keyboard.text, keyboard.active, keyboard.akeyboardheight, keyboard.fontColor);
        keyboard.active = false;
        // The Open call with position arguments is compared by reference with the keyboard opened
        // just before.
        Console.WriteLine("7  closed: active {0}, done {1}, height {2}; positioned Open is the same keyboard: {3}",
            keyboard.active, keyboard.done, keyboard.akeyboardheight, QKeyboard.Open(0, 0, 100, 20, "", "", 0, 0, 0) == keyboard);

        // Job 1: the prefab transform record through protobuf-net.
        var record = new PrefabTransformInfoProto { hashkey = 1024, name = labelText, px = 40, py = 20, rw = 1, sx = 1, sy = 1, sz = 1 };
        var stream = new MemoryStream();
        Serializer.Serialize(stream, record);
        // Serialize leaves the position at the end of the stream, and Deserialize reads from the
        // current position, so it must be rewound first.
        stream.Position = 0;
        var back = Serializer.Deserialize<PrefabTransformInfoProto>(stream);
        // stream.Length is the size of the serialized record in bytes; newlines in the name are
        // escaped so the output stays on one line.
        Console.WriteLine("1  record: {0} bytes; read back \"{1}\" at ({2}, {3}), rotation w {4}, same hashkey {5}",
            stream.Length, back.name.Replace("\n", "\\n"), back.px, back.py, back.rw, back.hashkey == record.hashkey);
    }
}
