// Stand-in for the C++ standard library's vector growth (std::vector<T*>::_Reserve of the 32-bit library) for the
// two pointer vectors the native routines append to: begin at 0, end at 4, capacity end at 8, 4-byte slots. The
// elements move with the vector's own range copy and the old block goes back through its allocator.
internal static unsafe partial class Module1
{
    /// <summary>The capacity in slots that makes room for count more, or 0 when they fit already.</summary>
    private static uint PointerVectorGrowTo(void* vector, uint count)
    {
        int* words = (int*)vector;
        uint size = (uint)((words[1] - words[0]) >> 2);
        uint capacity = (uint)((words[2] - words[0]) >> 2);
        if (0x3FFFFFFFu - count < size) throw new System.InvalidOperationException("vector<T> too long");
        if (size + count <= capacity) return 0;
        uint grown = 0x3FFFFFFFu - capacity / 2 < capacity ? 0 : capacity + capacity / 2;
        return grown < size + count ? size + count : grown;
    }

    /// <summary>vector&lt;CGrElement*&gt;::_Reserve.</summary>
    internal static void zxx(ElementList* p0, uint p1)
    {
        uint capacity = PointerVectorGrowTo(p0, p1);
        if (capacity == 0) return;
        CGrElement** block = (CGrElement**)@new(capacity * 4);
        CGrElement** end = CopyElementRange(p0, (CGrElement**)*(int*)p0, (CGrElement**)*(int*)((byte*)p0 + 4), block);
        if (*(int*)p0 != 0) DeallocateElementPointer(null, (CGrElement**)*(int*)p0, 0);
        *(int*)p0 = (int)block;
        *(int*)((byte*)p0 + 4) = (int)end;
        *(int*)((byte*)p0 + 8) = (int)block + (int)(capacity * 4);
    }

    /// <summary>vector&lt;CTsEvent*&gt;::_Reserve.</summary>
    internal static void aaaa(std.uh* p0, uint p1)
    {
        uint capacity = PointerVectorGrowTo(p0, p1);
        if (capacity == 0) return;
        CTsEvent** block = (CTsEvent**)@new(capacity * 4);
        CTsEvent** end = CopyEventRange(p0, (CTsEvent**)*(int*)p0, (CTsEvent**)*(int*)((byte*)p0 + 4), block);
        if (*(int*)p0 != 0) DeallocateEventPointer(null, (CTsEvent**)*(int*)p0, 0);
        *(int*)p0 = (int)block;
        *(int*)((byte*)p0 + 4) = (int)end;
        *(int*)((byte*)p0 + 8) = (int)block + (int)(capacity * 4);
    }
}

internal static unsafe partial class Module1
{
    /// <summary>Copies a range of 496-byte unit records into raw storage (uninitialized_copy); returns the end of the copies.</summary>
    internal static CAsmUnitData* xlr(CAsmUnitData* p0, CAsmUnitData* p1, CAsmUnitData* p2, NativeValueBoxC* p3, int p4, std._Nonscalar_ptr_iterator_tag p5)
    {
        for (byte* source = (byte*)p0; source != (byte*)p1; source += 496)
        {
            ConstructVehicleUnitData(p3, p2, (CAsmUnitData*)source);
            p2 = (CAsmUnitData*)((byte*)p2 + 496);
        }
        return p2;
    }
}
