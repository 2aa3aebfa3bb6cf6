using System;
using System.Linq;
using Xunit;

/// <summary>The engine's native routines (Module1.cs .. Module1.4.cs) over blocks from the native heap.</summary>
public unsafe class EngineNativeTests
{
    private static int* Block(int bytes) => (int*)Module1.@new(bytes);

    /// <summary>A native wide string holding the text, built by hand (inline below 8 characters, else in a block).</summary>
    private static std.StdString* NativeString(string text)
    {
        var s = (std.StdString*)Block(28);
        *(int*)((byte*)s + 20) = Math.Max(7, text.Length);
        if (text.Length >= 8)
        {
            *(int*)s = (int)Module1.@new((text.Length + 1) * 2);
        }
        fixed (char* chars = text)
        {
            Buffer.MemoryCopy(chars, StdWideString.Data(s), text.Length * 2, text.Length * 2);
        }
        *(int*)((byte*)s + 16) = text.Length;
        return s;
    }

    [Fact]
    public void RectangleGrowsToEachPointAndReportsFailureWhenInvalid()
    {
        double* rect = stackalloc double[] { 0, 0, 10, 5 };
        double* point = stackalloc double[] { 12, -3 };
        Module1.ExpandRectToInclude((Ts.Engine.CRect2d*)rect, (Ts.Engine.CPoint2d*)point);
        Assert.Equal(new[] { 0.0, -3, 12, 5 }, new[] { rect[0], rect[1], rect[2], rect[3] });
        Assert.False(Module1.IsValidRect((Ts.Engine.CRect2d*)rect));
        rect[0] = 13;
        Assert.True(Module1.IsValidRect((Ts.Engine.CRect2d*)rect));
    }

    [Fact]
    public void SweepParametersAreKeptInStepUnits()
    {
        byte* param = (byte*)Block(40);
        Module1.ConfigureSweepParameter2d((Ts.Engine.CSweepParameter2d*)param, false, 0.6, 0.3, true);
        double* values = (double*)param;
        Assert.Equal(0.1, values[2], 12);
        Assert.Equal(3.0, values[0], 12);
        Assert.Equal(3.0, values[1], 12);
        Assert.Equal(1, param[32]);
        Module1.ConfigureSweepParameter2d((Ts.Engine.CSweepParameter2d*)param, true, -1, 0.001, false);
        Assert.Equal(0.01, values[2], 12);
        Assert.Equal(0.0, values[1]);
        Assert.Equal(0, param[32]);
    }

    [Fact]
    public void ConsecutiveDuplicatePointsAreRemoved()
    {
        double* points = (double*)Block(5 * 24);
        double[] xs = { 0, 0.000001, 1, 1, 0 };
        for (int i = 0; i < 5; i++)
        {
            points[3 * i] = xs[i];
        }
        int count = 5;
        Module1.local_RemoveSamePoint((Ts.Engine.CPoint2d*)points, &count);
        Assert.Equal(3, count);
        Assert.Equal(new[] { 0.0, 1, 0 }, new[] { points[0], points[3], points[6] });
    }

    [Fact]
    public void IntVectorGrowsByHalfAndKeepsItsElements()
    {
        var vector = (std.ColorList*)Block(16);
        int* fields = (int*)vector;
        for (int i = 0; i < 10; i++)
        {
            Module1.AddIntToVector(vector, &i);
        }
        Assert.Equal(Enumerable.Range(0, 10), Read(fields, 10));
        // Capacity went 1, 2, 3, 4, 6, 9, 13.
        Assert.Equal(13 * 4, fields[2] - fields[0]);
        // An element of the vector itself is appended correctly when the buffer moves.
        while (fields[1] != fields[2])
        {
            int zero = 0;
            Module1.AddIntToVector(vector, &zero);
        }
        Module1.AddIntToVector(vector, (int*)fields[0] + 7);
        Assert.Equal(7, *((int*)fields[1] - 1));
        Module1.ReleaseIntVector(vector);
        Assert.Equal(0, fields[0] | fields[1] | fields[2]);
    }

    [Fact]
    public void PointVectorsAreCopiedIntoTheListAndMovedWhenItGrows()
    {
        var list = (std.ExtSweepPathVector*)Block(16);
        var fragment = (std.PathFragment*)Block(16);
        Module1.pvp(fragment, 2);
        double* points = (double*)*(int*)fragment;
        points[0] = 1;
        points[3] = 2;
        *((int*)fragment + 1) += 48;
        for (int i = 0; i < 3; i++)
        {
            Module1.InsertFragment(list, fragment);
        }
        Assert.Equal(3 * 16, *((int*)list + 1) - *(int*)list);
        for (uint i = 0; i < 3; i++)
        {
            var copy = Module1.GetPoint2dVectorListElement(list, i);
            Assert.Equal(2u, Module1.GetPoint2dVectorCount(copy));
            Assert.NotEqual(*(int*)fragment, *(int*)copy);
            Assert.Equal(2.0, *(double*)((byte*)Module1.GetPoint2dVectorElement(copy, 1)));
        }
        // The list's copies are its own: the original still holds its points.
        Assert.Equal(2u, Module1.GetPoint2dVectorCount(fragment));
        Module1.ReleasePoint2dVectorList(list);
    }

    [Fact]
    public void PolylineListsAreAssignedAsDeepCopies()
    {
        var polyline = (CTsPolyline*)Block(28);
        int* points = (int*)((byte*)polyline + 4);
        points[0] = (int)Module1.@new(24);
        points[1] = points[2] = points[0] + 24;
        *(double*)points[0] = 5.0;
        var source = (std.PolylineVector*)Block(16);
        var target = (std.PolylineVector*)Block(16);
        Module1.PushBackPolyline(source, polyline);
        Module1.PushBackPolyline(source, polyline);
        Module1.AssignPolylineVector(target, source);
        Assert.Equal(2 * 28, *((int*)target + 1) - *(int*)target);
        var first = (CTsPolyline*)*(int*)target;
        var vertices = (std.PointVector*)((byte*)first + 4);
        Assert.Equal(1u, Module1.PointListCount(vertices));
        Assert.Equal(5.0, *(double*)Module1.PointListAt(vertices, 0));
        Assert.NotEqual(*(int*)((byte*)polyline + 4), *(int*)vertices);
        Module1.TidyPolylineVector(target);
        Assert.Equal(0, *(int*)target);
    }

    [Fact]
    public void ErrorsAreCopiedWithTheirMessagesWhenTheListGrows()
    {
        var list = (std.ErrorListBase*)Block(16);
        var error = (Ts.CError*)Block(36);
        *(int*)error = 4;
        var message = NativeString("a message longer than eight");
        Module1.AssignString((std.StdString*)((byte*)error + 8), message);
        for (int i = 0; i < 3; i++)
        {
            Module1.PushBackError(list, error);
        }
        Module1.PushBackError(list, (Ts.CError*)(*(int*)list + 36));
        Assert.Equal(4, Module1.GetErrorCount((Ts.CErrHandler*)list));
        var last = (byte*)*(int*)list + 3 * 36;
        Assert.Equal(4, *(int*)last);
        Assert.Equal("a message longer than eight", StdWideString.ToManaged((std.StdString*)(last + 8)));
        Assert.NotEqual(*(int*)(last + 8), *(int*)((byte*)error + 8));
    }

    [Fact]
    public void WideStringSearchAndComparisonFollowTheLibrary()
    {
        var text = NativeString("abcabc and more");
        fixed (char* bc = "bc", same = "abcabc and more", shorter = "abcabc")
        {
            Assert.Equal(4u, Module1.FindLast(text, bc, uint.MaxValue));
            Assert.Equal(1u, Module1.FindLast(text, bc, 3));
            Assert.True(Module1.IsEqualString(text, same));
            Assert.True(Module1.IsNotEqualString(text, shorter));
        }
        var title = (Ts.CErrHandler*)Block(64);
        *(int*)((byte*)title + 44) = 7;
        Module1.SetTitle(title, text);
        Assert.Equal("abcabc and more", StdWideString.ToManaged((std.StdString*)((byte*)title + 24)));
    }

    [Fact]
    public void SweptPathsCopyBothListsFromTheOtherPath()
    {
        var other = (Ts.Engine.CSweepPath2d*)Block(40);
        var path = (Ts.Engine.CSweepPath2d*)Block(40);
        var position = (Ts.Engine.CPathGeomPosition2d*)Block(20);
        Module1.AllocateGeometryPositions((std.GeometryPositionVector*)((byte*)position + 4), 1);
        *((int*)position + 2) += 40;
        *(double*)(*((int*)position + 1) + 32) = 1.5;
        var entries = (SweepPathVector*)((byte*)other + 4);
        *((int*)entries) = (int)Module1.@new(20);
        *((int*)entries + 1) = (int)Module1.CopyPathPositions(entries, position, (Ts.Engine.CPathGeomPosition2d*)((byte*)position + 20), (Ts.Engine.CPathGeomPosition2d*)*(int*)entries);
        *((int*)entries + 2) = *((int*)entries + 1);
        Module1.CopyPathState(path, other);
        Assert.Equal(1, Module1.GetPathPointCount(path));
        double* direction = stackalloc double[3];
        Module1.GetEndDirection((Ts.Engine.CPathGeomPosition2d*)*((int*)path + 1), (Ts.Engine.CPoint2d*)direction, null);
        Assert.Equal(Math.Cos(1.5), direction[0], 12);
        Module1.ResetSweepPath((Ts.Engine.CSweepPathExt2d*)path);
        Assert.Equal(0, Module1.GetPathPointCount(path));
    }

    /// <summary>A map node: left 0, parent 4, right 8, key 12, nil flag at 45.</summary>
    private static int Node(int head, int key)
    {
        int* node = Block(48);
        node[0] = node[1] = node[2] = head;
        node[3] = key;
        return (int)node;
    }

    [Fact]
    public void MapIteratorsStepInKeyOrderAndStopAtTheEnds()
    {
        int head = Node(0, 0);
        *((byte*)head + 45) = 1;
        int one = Node(head, 1), two = Node(head, 2), three = Node(head, 3);
        ((int*)two)[0] = one;
        ((int*)two)[2] = three;
        ((int*)one)[1] = ((int*)three)[1] = two;
        ((int*)head)[0] = one;
        ((int*)head)[1] = two;
        ((int*)head)[2] = three;
        int* iterator = Block(4);
        *iterator = one;
        var keys = new System.Collections.Generic.List<int>();
        for (; *iterator != head; Module1.Increment((std.MapKey*)iterator))
        {
            keys.Add(*(int*)Module1.GetKey((std.TreeBase._Node*)*iterator));
        }
        Module1.Increment((std.MapKey*)iterator);
        Assert.Equal(head, *iterator);
        for (int i = 0; i < 3; i++)
        {
            Module1.Decrement((std.MapKey*)iterator);
            keys.Add(((int*)*iterator)[3]);
        }
        Assert.Equal(new[] { 1, 2, 3, 3, 2, 1 }, keys);
    }

    [Fact]
    public void ClosingAFileBufferClosesTheFileAndResetsTheBuffer()
    {
        byte* buffer = (byte*)Block(88);
        string path = System.IO.Path.GetTempFileName();
        var stream = System.IO.File.OpenWrite(path);
        int* file = Block(4);
        *file = (int)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(stream));
        *(int*)(buffer + 84) = (int)file;
        *(buffer + 80) = 1;
        Assert.True(Module1.CloseFile((std.StreamBase*)buffer) == (std.StreamBase*)buffer);
        Assert.False(stream.CanWrite);
        Assert.Equal(0, *(int*)(buffer + 84) | *(buffer + 80));
        // The get area is empty and its pointers point at the buffer's own fields.
        Assert.Equal((int)(buffer + 8), *(int*)(buffer + 16));
        Assert.True(Module1.CloseFile((std.StreamBase*)buffer) == null);
        System.IO.File.Delete(path);
    }

    private static int[] Read(int* fields, int count)
    {
        var values = new int[count];
        for (int i = 0; i < count; i++)
        {
            values[i] = ((int*)fields[0])[i];
        }
        return values;
    }
}
