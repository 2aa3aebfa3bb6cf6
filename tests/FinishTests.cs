using Xunit;

public unsafe class FinishTests
{
    /// <summary>A native wide string holding s on the heap (capacity 8 or more).</summary>
    private static std.StdString* Text(string s)
    {
        var p = (std.StdString*)Module1.@new(28);
        char* chars = (char*)Module1.@new((uint)(s.Length + 8) * 2);
        for (int i = 0; i < s.Length; i++) chars[i] = s[i];
        *(int*)p = (int)chars;
        *(int*)((byte*)p + 16) = s.Length;
        *(int*)((byte*)p + 20) = s.Length + 7;
        return p;
    }

    private static GrJson.Value* Parse(string json, out bool ok)
    {
        var root = (GrJson.Value*)Module1.@new(16);
        ok = Module1.ReadDocument((GrJson.Reader*)Module1.@new(128), Text(json), root, true);
        return root;
    }

    [Fact]
    public void ReadDocumentParsesNestedValuesThatTheMemberReadersReadBack()
    {
        GrJson.Value* root = Parse("// bus\n{ \"name\": \"Bus \\\"A\\\"\", \"units\": [2, 12.5e-1, -7],\n \"limits\": {\"lock\": 40, \"angle\": 2.5, \"auto\": true}, \"big\": 3000000000, \"none\": null }", out bool ok);
        Assert.True(ok);
        int locked; bool auto; double second; uint big;
        GrJson.Value* limits = Module1.FindMemberValue(root, Text("limits"));
        Module1.ReadIntMember(limits, Text("lock"), &locked);
        Module1.ReadBoolMember(limits, Text("auto"), &auto);
        Module1.ReadUIntMember(root, Text("big"), &big);
        Module1.ReadDoubleMember(limits, Text("angle"), &second);
        Assert.Equal((40, true, 3000000000u, 2.5), (locked, auto, big, second));
        GrJson.Value* units = Module1.FindMemberValue(root, Text("units"));
        Assert.Equal(3u, Module1.aaeb(units));
        Assert.Equal((2, 1.25, -7), (Module1.aadx(Module1.aaec(units, 0)), Module1.aadz(Module1.aaec(units, 1)), Module1.aadx(Module1.aaec(units, 2))));
        Assert.Equal(GrJson.ValueType.realValue, Module1.GetValueType(Module1.aaec(units, 1)));
        Assert.Equal("Bus \"A\"", new string(Module1.GetStringValue(Module1.FindMemberValue(root, Text("name")))));
        Assert.Equal(GrJson.ValueType.nullValue, Module1.GetValueType(Module1.FindMemberValue(root, Text("none"))));
        Assert.Equal("// bus", new string((char*)*(int*)*(int*)((byte*)root + 12)));
    }

    [Fact]
    public void ReadDocumentFailsOnMalformedInput()
    {
        foreach (string json in new[] { "{\"a\": tru}", "[1, 2", "{\"a\" 1}", "[1,]", "\"open" })
        {
            Parse(json, out bool ok);
            Assert.False(ok, json);
        }
    }

    /// <summary>A native element of the given size and type, with its layer string.</summary>
    private static byte* Element(uint size, CGrElement.ElementType type)
    {
        byte* e = (byte*)Module1.@new(size);
        *(int*)e = (int)type;
        AtlStringData.Construct((NarrowString*)(e + 88));
        return e;
    }

    private static int Members(byte* block) => (*(int*)(block + 180) - *(int*)(block + 176)) / 4;

    private static byte* Member(byte* block, int i) => (byte*)*(int*)(*(int*)(block + 176) + 4 * i);

    [Fact]
    public void TableProfileAddsACopyOfTheDrawingAndTheVehicleRowsBelowIt()
    {
        byte* drawing = Element(216, CGrElement.ElementType.Block), owner = Element(216, CGrElement.ElementType.Block);
        AtlStringData.Construct((NarrowString*)(drawing + 212));
        *(double*)(drawing + 24 + 8) = -10;
        *(double*)(drawing + 24 + 16) = -1;
        byte* details = (byte*)Module1.@new(172);
        for (int i = 0; i < 3; i++) ((char*)(details + 32))[i] = "BUS"[i];
        *(int*)(details + 48) = 3;
        *(int*)(details + 52) = 7;
        byte* profile = (byte*)Module1.@new(24);
        *(int*)(profile + 8) = (int)owner;
        *(int*)(profile + 16) = (int)drawing;
        *(int*)(profile + 20) = (int)details;

        Assert.Equal(1, Module1.UpdateDrawProfileTable((CDrawProfileTable*)profile));
        Assert.Equal(0, Members(owner));

        byte* line = Element(176, CGrElement.ElementType.grLine);
        *(double*)(line + 152) = 4;
        int* members = (int*)Module1.@new(4);
        *members = (int)line;
        *(int*)(drawing + 176) = (int)members;
        *(int*)(drawing + 180) = *(int*)(drawing + 184) = (int)(members + 1);
        Assert.Equal(0, Module1.UpdateDrawProfileTable((CDrawProfileTable*)profile));
        Assert.Equal(5, Members(owner));
        byte* copy = Member(owner, 0);
        Assert.True(copy != drawing && Member(copy, 0) != line);
        Assert.Equal(4.0, *(double*)(Member(copy, 0) + 152));
        byte* nameRow = Member(owner, 1);
        Assert.Equal("BUS", new string((char*)*(int*)(nameRow + 160)));
        Assert.Equal((-10.0, -2.5), (*(double*)(nameRow + 120), *(double*)(nameRow + 128)));
    }
}
