// Stand-in for the C++ standard library's vector growth (std::vector<T*>::_Reserve of the 32-bit library) for the
// two pointer vectors the native routines append to: begin at 0, end at 4, capacity end at 8, 4-byte slots. The
// elements move with the vector's own range copy (ReserveElements in StdVector.cs does the growth).
internal static unsafe partial class Module1
{
    /// <summary>vector&lt;CGrElement*&gt;::_Reserve.</summary>
    internal static void zxx(ElementList* p0, uint p1) =>
        ReserveElements(p0, p1, 4, (first, last, dest) => (int)CopyElementRange(p0, (CGrElement**)first, (CGrElement**)last, (CGrElement**)dest), null);

    /// <summary>vector&lt;CTsEvent*&gt;::_Reserve.</summary>
    internal static void aaaa(std.uh* p0, uint p1) =>
        ReserveElements(p0, p1, 4, (first, last, dest) => (int)CopyEventRange(p0, (CTsEvent**)first, (CTsEvent**)last, (CTsEvent**)dest), null);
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
