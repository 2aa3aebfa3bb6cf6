using Xunit;

public unsafe class FinishTests
{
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
