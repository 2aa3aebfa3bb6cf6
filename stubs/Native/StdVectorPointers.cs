// Stand-in for the C++ standard library's vector growth (std::vector<T*>::_Reserve of the 32-bit library) for the
// two pointer vectors the native routines append to: begin at 0, end at 4, capacity end at 8, 4-byte slots. The
// elements move with the vector's own range copy (ReserveElements in StdVector.cs does the growth).
internal static unsafe partial class Module1
{
    /// <summary>vector&lt;CGrElement*&gt;::_Reserve.</summary>
    internal static void ReserveGrElements(ElementList* p0, uint p1) =>
        ReserveElements(p0, p1, 4, (first, last, dest) => (int)CopyElementRange(p0, (CGrElement**)first, (CGrElement**)last, (CGrElement**)dest), null);

    /// <summary>vector&lt;CTsEvent*&gt;::_Reserve.</summary>
    internal static void ReserveEvents(std.EventPtrVector* p0, uint p1) =>
        ReserveElements(p0, p1, 4, (first, last, dest) => (int)CopyEventRange(p0, (CTsEvent**)first, (CTsEvent**)last, (CTsEvent**)dest), null);
}
