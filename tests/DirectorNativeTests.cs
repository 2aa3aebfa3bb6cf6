using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class DirectorNativeTests
{
    /// <summary>A short native wide string (inline: at most 7 characters).</summary>
    private static std.StdString* Text(string s)
    {
        var p = (std.StdString*)Module1.@new(24);
        for (int i = 0; i < s.Length; i++) ((char*)p)[i] = s[i];
        *(int*)((byte*)p + 16) = s.Length;
        *(int*)((byte*)p + 20) = 7;
        return p;
    }

    /// <summary>A native zero-terminated wide text.</summary>
    private static char* Chars(string s) => (char*)Text(s);

    private static GrJson.Value* NewValue() => (GrJson.Value*)Module1.@new(16);

    [Fact]
    public void JsonMembersReadBackAsTheTypesWritten()
    {
        GrJson.Value* root = NewValue();
        Module1.SetIntValue(Module1.GetMemberByStringKey(root, Text("lock")), -40);
        Module1.SetUIntValue(Module1.GetMemberByStringKey(root, Text("units")), 3u);
        Module1.SetDoubleValue(Module1.GetMemberByStringKey(root, Text("angle")), 2.5);
        Module1.SetBoolValue(Module1.GetMemberByStringKey(root, Text("auto")), true);

        int i; uint u; double d; bool b; int missing = 9;
        Module1.ReadIntMember(root, Text("lock"), &i);
        Module1.ReadUIntMember(root, Text("units"), &u);
        Module1.ReadDoubleMember(root, Text("angle"), &d);
        Module1.ReadBoolMember(root, Text("auto"), &b);
        Module1.ReadIntMember(root, Text("none"), &missing);
        Assert.Equal((-40, 3u, 2.5, true, 0), (i, u, d, b, missing));
        Assert.Throws<InvalidOperationException>(() => { uint x; Module1.ReadUIntMember(root, Text("lock"), &x); });
    }

    [Fact]
    public void JsonMembersIterateInKeyOrder()
    {
        GrJson.Value* root = NewValue();
        foreach (char c in "dbaecfg") Module1.SetIntValue(Module1.GetMemberByKey(root, Chars(c.ToString())), c);
        var map = (std.wb*)*(int*)root;
        int head = *(int*)((byte*)map + 4);
        int it = *(int*)head;
        string order = "";
        for (; it != head; Module1.ClearValueIterator((std.vu*)&it))
            order += new string((char*)*(int*)Module1.GetMemberNodeKeyPtr((std.wf._Node*)it));
        Assert.Equal("abcdefg", order);
        Module1.ResetValueIterator((std.vu*)&it);
        Assert.Equal('g', (char)Module1.aadx(Module1.GetIteratorValuePtr((GrJson.ValueIteratorBase*)&it)));
    }

    [Fact]
    public void AppendedJsonValuesAreCopiesAddedAtTheEnd()
    {
        GrJson.Value* item = NewValue();
        GrJson.Value* list = NewValue();
        char* key = Chars("n");
        Module1.SetIntValue(Module1.GetMemberByKey(item, key), 1);
        Module1.AppendMemberValue(list, item);
        Module1.SetIntValue(Module1.GetMemberByKey(item, key), 2);
        Module1.AppendMemberValue(list, item);
        Module1.SetIntValue(Module1.GetMemberByKey(item, key), 3);
        Assert.Equal(2u, Module1.aaeb(list));
        Assert.Equal(1, Module1.aadx(Module1.abxw(Module1.aaec(list, 0), key)));
        Assert.Equal(2, Module1.aadx(Module1.abxw(Module1.aaec(list, 1), key)));
    }

    [Fact]
    public void EventHandlerRunsUntilTheEventIsTornDown()
    {
        var ev = (CTsEvent*)Module1.@new(408);
        TsEventFunction handler = e => e == ev ? 7 : -1;
        *(int*)((byte*)ev + 312) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(handler));
        Assert.Equal(7, Module1.ProcessEventQueue(ev));
        Assert.Equal(6, *(int*)((byte*)ev + 404));
        *((byte*)ev + 389) = 1;
        Assert.Equal(3, Module1.ProcessEventQueue(ev));
        Module1.ResetRevitEvent((CTsRevitEvent*)ev);
        *((byte*)ev + 389) = 0;
        Assert.Equal(0, Module1.ProcessEventQueue(ev));
    }

    [Fact]
    public void DetachedEventsQueueInOrderAsTheListGrows()
    {
        var handler = (CTsEventHandler*)Module1.@new(24);
        var events = new int[6];
        for (int i = 0; i < events.Length; i++)
        {
            events[i] = (int)Module1.@new(408);
            Module1.AttachEvent(handler, (CTsEvent*)events[i]);
            Module1.DetachEvent(handler);
        }
        var list = (int*)((byte*)handler + 4);
        Assert.Equal(events.Length * 4, list[1] - list[0]);
        for (int i = 0; i < events.Length; i++) Assert.Equal(events[i], *(int*)(list[0] + i * 4));
        Assert.Equal(1, *(int*)(events[5] + 404));
    }
}
