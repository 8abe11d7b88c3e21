/*
 * Checks a protobuf-net record by a round trip and by its exact bytes, and checks that
 * ProfilerHelper passes samples on to Unity's Profiler. In the stub that profiler prints to the
 * console, so each profiler check compares the output captured by Scene.Console. UI samples depend
 * on the static UIHelper.openUIProfiler, and the Lua flag is read back from a live Lua state.
 */
using System;
using System.IO;
using ProtoBuf;
using Xunit;

public class ProfilerAndRecordTests
{
    [Fact]
    public void RecordIsWrittenAndReadBackOnItsTags()
    {
        var record = new PrefabTransformInfoProto { hashkey = 7, name = "Button", px = 1, py = 2, pz = 3, rw = 4, rx = 5, ry = 6, rz = 7, sx = 8, sy = 9, sz = 10 };
        var stream = new MemoryStream();
        Serializer.Serialize(stream, record);
        stream.Position = 0;
        var back = Serializer.Deserialize<PrefabTransformInfoProto>(stream);
        Assert.Equal(new object[] { 7, "Button", 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f },
            new object[] { back.hashkey, back.name, back.px, back.py, back.pz, back.rw, back.rx, back.ry, back.rz, back.sx, back.sy, back.sz });

        // Rotation w alone: field 6, wire type 5 (fixed 32 bits), then the float.
        stream = new MemoryStream();
        Serializer.Serialize(stream, new PrefabTransformInfoProto { rw = 0.5f });
        // Fields left at zero are not written, so only the tag, 6 << 3 | 5 = 53, appears, followed
        // by 0.5 as a little-endian single, 00 00 00 3F.
        Assert.Equal(new byte[] { 6 << 3 | 5, 0, 0, 0, 0x3F }, stream.ToArray());
    }

    [Fact]
    public void StatusTellsWhatTheBuildDefines()
    {
        // The status names both build defines, one line each.
        Assert.Equal("QD_PROFILER is closed.\nENABLE_PROFILER is open.\n", Scene.Console(ProfilerHelper.PrintQDPROFILERStatus));
    }

    [Fact]
    public void SamplesReachTheProfilerAndUISamplesOnlyWhileOpen()
    {
        Assert.Equal("Profiler: begin Load\nProfiler: end Load\n", Scene.Console(() =>
        {
            ProfilerHelper.BeginSample("Load");
            ProfilerHelper.EndSample();
        }));
        Action uiPair = () =>
        {
            ProfilerHelper.UIBeginSample("Panel", "Open");
            ProfilerHelper.UIEndSample();
        };
        UIHelper.openUIProfiler = false;
        Assert.Equal("", Scene.Console(uiPair));
        UIHelper.openUIProfiler = true;
        // A UI sample is named from its two parts joined by a colon, and nothing is sampled while
        // the flag is off.
        Assert.Equal("Profiler: begin Panel:Open\nProfiler: end Panel:Open\n", Scene.Console(uiPair));
        // The flag is static and shared by all tests, so it is reset here.
        UIHelper.openUIProfiler = false;
    }

    [Fact]
    public void LuaProfilerFlagIsSetInTheLuaState()
    {
        var luaManager = new LuaScriptMgr();
        Assert.Equal("Warning: OPEN_PROFILER_SAMPLE\n", Scene.Console(() => ProfilerHelper.SetLuaProfiler()));
        // The flag is read from the manager created above, which SetLuaProfiler reaches without
        // being given it.
        Assert.True(luaManager.lua.DoString("return OPEN_PROFILER_SAMPLE == true").Boolean);
    }
}
