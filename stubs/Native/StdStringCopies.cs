// Stand-in for the C++ standard library's wide string members (std::wstring of the 32-bit library) that the native
// routines call under these names: append and the allocator's copy construction. Layout as the callers read it:
// characters inline at 0 while the capacity at 20 is below 8, else a heap pointer at 0; the size at 16. The growth
// itself is the library's _Grow (GrowString) and the counted appends (AppendString), called here.
internal static unsafe partial class Module1
{
    /// <summary>wstring::append(count, ch).</summary>
    internal static std.StdString* AppendToString(std.StdString* p0, int p1, char p2)
    {
        AppendString(p0, (uint)p1, p2);
        return p0;
    }

    /// <summary>wstring::append(ptr, count); text that lies inside the string itself is appended by position.</summary>
    internal static std.StdString* AppendToString(std.StdString* p0, char* p1, uint p2)
    {
        uint size = StdWideString.Length(p0);
        char* data = StdWideString.Data(p0);
        if (data <= p1 && p1 < data + size)
        {
            AppendString(p0, p0, (uint)(p1 - data), p2);
            return p0;
        }
        if (uint.MaxValue - size <= p2) throw new System.InvalidOperationException("string too long");
        if (p2 != 0 && GrowString(p0, size + p2, false))
        {
            System.Buffer.MemoryCopy(p1, StdWideString.Data(p0) + size, p2 * 2, p2 * 2);
            StdWideString.SetLength(p0, size + p2);
        }
        return p0;
    }

    /// <summary>wstring::append(right, pos, count).</summary>
    internal static std.StdString* AppendToString(std.StdString* p0, std.StdString* p1, uint p2, uint p3)
    {
        AppendString(p0, p1, p2, p3);
        return p0;
    }

    /// <summary>The allocator's construct: a copy of the string source in the raw slot target (none when target is null).</summary>
    private static void ConstructStringCopy(void* target, void* source)
    {
        if (target == null) return;
        *(int*)((byte*)target + 20) = 7;
        *(int*)((byte*)target + 16) = 0;
        *(short*)target = 0;
        AppendString((std.StdString*)target, (std.StdString*)source, 0u, uint.MaxValue);
    }

    internal static void ConstructStringCopy(NameValueEntryAllocator* p0, NameValueEntry* p1, NameValueEntry* p2) => ConstructStringCopy(p1, p2);

    internal static void InitStringCopy(NameValueEntryAllocator* p0, NameValueEntry* p1, NameValueEntry* p2) => ConstructStringCopy(p1, p2);

    internal static void ConstructStringCopy(NameEntryAllocator* p0, NameEntry* p1, NameEntry* p2) => ConstructStringCopy(p1, p2);
}
