// Stand-in for the C++ standard library's std::vector internals that the native routines call (the release build of
// the 32-bit library, in the layout the callers read): a vector is four 32-bit words, begin, end and capacity end, then
// the allocator word at 12. Iterators are plain pointers with no debug bookkeeping, so orphaning and swapping the
// iterator lists has nothing to do. Growth follows the library: at least the room asked for, else half as much again.
// Elements are moved, copied and destroyed by the vector's own members (Module1*.cs); those of plain data by memmove.
using System;

internal static unsafe partial class Module1
{
    /// <summary>_Container_base0::_Orphan_all: a release-build container keeps no list of its iterators.</summary>
    internal static void OrphanAll(std._Container_base0* container)
    {
    }

    /// <summary>The same orphaning, as the other vectors' instantiations call it.</summary>
    internal static void OrphanAllIterators(std._Container_base0* container) => OrphanAll(container);

    /// <summary>_Container_base0::_Swap_all: no iterator lists to exchange.</summary>
    internal static void SwapAll(std._Container_base0* left, std._Container_base0* right)
    {
    }

    /// <summary>
    /// vector::_Reserve: makes room for count more elements of the given size. When the vector is full the elements are
    /// moved by relocate(first, last, dest) into a new block of max(capacity * 3 / 2, size + count) elements, the old
    /// ones destroyed (destroy may be null for plain data) and the old block freed. More than the 32-bit library's
    /// largest vector (max_size, 2^32 - 1 bytes of elements) is refused.
    /// </summary>
    private static void ReserveElements(void* vector, uint count, int size, Func<int, int, int, int> relocate, Action<int, int> destroy)
    {
        int* fields = (int*)vector;
        uint used = (uint)((fields[1] - fields[0]) / size);
        uint capacity = (uint)((fields[2] - fields[0]) / size);
        uint maxSize = uint.MaxValue / (uint)size;
        if (maxSize - used < count)
        {
            throw new InvalidOperationException("vector<T> too long");
        }
        if (used + count <= capacity)
        {
            return;
        }
        uint grown = maxSize - capacity / 2 < capacity ? 0 : capacity + capacity / 2;
        uint newCapacity = grown < used + count ? used + count : grown;
        int buffer = (int)@new(newCapacity * (uint)size);
        relocate(fields[0], fields[1], buffer);
        if (fields[0] != 0)
        {
            destroy?.Invoke(fields[0], fields[1]);
            delete((void*)fields[0]);
        }
        OrphanAll((std._Container_base0*)vector);
        fields[2] = buffer + (int)newCapacity * size;
        fields[1] = buffer + (int)used * size;
        fields[0] = buffer;
    }

    /// <summary>vector::_Buy: a new block for exactly count elements; false (and an empty vector) for none.</summary>
    private static bool BuyElements(void* vector, uint count, int size)
    {
        int* fields = (int*)vector;
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
        if (count == 0)
        {
            return false;
        }
        fields[0] = (int)@new(count * (uint)size);
        fields[1] = fields[0];
        fields[2] = fields[0] + (int)count * size;
        return true;
    }

    /// <summary>
    /// vector::operator= from source into target: elements are assigned over the live ones, copy-constructed past
    /// the end while the capacity holds them, and otherwise the target is rebuilt in a block of exactly the source's
    /// size. assign and copy take (first, last, dest) and return the end written; destroy may be null for plain data.
    /// </summary>
    private static void AssignElements(void* target, void* source, int size, Func<int, int, int, int> assign, Func<int, int, int, int> copy, Action<int, int> destroy)
    {
        if (target == source)
        {
            return;
        }
        OrphanAll((std._Container_base0*)target);
        int* left = (int*)target;
        int* right = (int*)source;
        int newCount = (right[1] - right[0]) / size;
        int oldCount = (left[1] - left[0]) / size;
        if (newCount <= oldCount)
        {
            int end = assign(right[0], right[1], left[0]);
            destroy?.Invoke(end, left[1]);
            left[1] = end;
        }
        else if (newCount <= (left[2] - left[0]) / size)
        {
            int middle = right[0] + oldCount * size;
            assign(right[0], middle, left[0]);
            left[1] = copy(middle, right[1], left[1]);
        }
        else
        {
            if (left[0] != 0)
            {
                destroy?.Invoke(left[0], left[1]);
                delete((void*)left[0]);
            }
            if (BuyElements(target, (uint)newCount, size))
            {
                left[1] = copy(right[0], right[1], left[0]);
            }
        }
    }

    /// <summary>vector::clear: destroys the elements (destroy may be null for plain data) and keeps the block.</summary>
    private static void ClearElements(void* vector, Action<int, int> destroy)
    {
        int* fields = (int*)vector;
        OrphanAll((std._Container_base0*)vector);
        destroy?.Invoke(fields[0], fields[1]);
        fields[1] = fields[0];
    }

    /// <summary>Runs construct(dest, source) over [first, last) element by element; returns the end written.</summary>
    private static int ConstructElements(int first, int last, int dest, int size, Action<int, int> construct)
    {
        for (; first != last; first += size, dest += size)
        {
            construct(dest, first);
        }
        return dest;
    }

    internal static void ReserveByteVector(std.ByteVector* vector, uint count) =>
        ReserveElements(vector, count, 1, (first, last, dest) => (int)CopyByteRange(vector, (byte*)first, (byte*)last, (byte*)dest), null);

    internal static void ReserveIntVector(std.ColorList* vector, uint count) =>
        ReserveElements(vector, count, 4, (first, last, dest) => (int)CopyIntRangeToBuffer(vector, (int*)first, (int*)last, (int*)dest), null);

    internal static void ReservePointerVector(std.PointerVector* vector, uint count) =>
        ReserveElements(vector, count, 4, (first, last, dest) => (int)CopyPointerRange(vector, (Ts.Engine.CPoint2d**)first, (Ts.Engine.CPoint2d**)last, (Ts.Engine.CPoint2d**)dest), null);

    internal static void ReserveCurves(std.CurveVector* vector, uint count) =>
        ReserveElements(vector, count, 4, (first, last, dest) => (int)CopyCurvePointers(vector, (ITsCurve**)first, (ITsCurve**)last, (ITsCurve**)dest), null);

    internal static void ReserveTurnSections(std.TurnSectionList* vector, uint count) =>
        ReserveElements(vector, count, 4, (first, last, dest) => (int)CopyTurnSectionRange(vector, (Ts.Engine.ITurnSection**)first, (Ts.Engine.ITurnSection**)last, (Ts.Engine.ITurnSection**)dest), null);

    /// <summary>Room for more unit pointers in an assembly's unit list.</summary>
    internal static void ReserveUnits(AssemblyUnitVector* vector, uint count) =>
        ReserveElements(vector, count, 4, (first, last, dest) => (int)MoveUnits(vector, (Ts.Engine.CAssemblyUnit**)first, (Ts.Engine.CAssemblyUnit**)last, (Ts.Engine.CAssemblyUnit**)dest), null);

    /// <summary>Room for more doubles.</summary>
    internal static void ReserveDoubles(std.DoubleList* vector, uint count) =>
        ReserveElements(vector, count, 8, (first, last, dest) => (int)MoveDoubles((std.DoubleVector*)vector, (double*)first, (double*)last, (double*)dest), null);

    /// <summary>Room for more 56-byte unit positions.</summary>
    internal static void ReserveUnitPositions(AssemblyPositionVector* vector, uint count) =>
        ReserveElements(vector, count, 56, (first, last, dest) => (int)CopyPositionRange(vector, (Ts.Engine.CAssemblyUnitPosition*)first, (Ts.Engine.CAssemblyUnitPosition*)last, (Ts.Engine.CAssemblyUnitPosition*)dest), null);

    /// <summary>
    /// vector::resize for the 56-byte unit positions: grows with zeroed positions (the origin for both pivots and a
    /// zero angle), or drops the positions past the new size.
    /// </summary>
    internal static void ResizeUnitPositions(AssemblyPositionVector* vector, uint newSize)
    {
        int* fields = (int*)vector;
        uint used = (uint)((fields[1] - fields[0]) / 56);
        if (used < newSize)
        {
            ReserveUnitPositions(vector, newSize - used);
            for (int p = fields[1]; p != fields[0] + (int)newSize * 56; p += 8)
            {
                *(long*)p = 0;
            }
        }
        else
        {
            OrphanAll((std._Container_base0*)vector);
        }
        fields[1] = fields[0] + (int)newSize * 56;
    }

    /// <summary>Room for more 16-byte point vectors; each is moved, leaving the old slot empty.</summary>
    internal static void ReserveFragments(std.ExtSweepPathVector* vector, uint count) =>
        ReserveElements(vector, count, 16,
            (first, last, dest) => (int)InsertPoint2dVectorRange(vector, (std.PathFragment*)first, (std.PathFragment*)last, (std.PathFragment*)dest),
            (first, last) => ResetPoint2dVectorRange(vector, (std.PathFragment*)first, (std.PathFragment*)last));

    /// <summary>Room for more 36-byte errors; each is copied and the old ones destroyed.</summary>
    internal static void ReserveErrors(std.ErrorListBase* vector, uint count) =>
        ReserveElements(vector, count, 36,
            (first, last, dest) => (int)MoveErrors(vector, (Ts.CError*)first, (Ts.CError*)last, (Ts.CError*)dest),
            (first, last) => DestroyErrorRange((Ts.CError*)first, (Ts.CError*)last, (std.ErrorAllocator*)((byte*)vector + 12), default(std._Nonscalar_ptr_iterator_tag)));

    /// <summary>Room for more 28-byte polylines; each is copied and the old ones destroyed.</summary>
    internal static void ReservePolylines(std.PolylineVector* vector, uint count) =>
        ReserveElements(vector, count, 28,
            (first, last, dest) => (int)InsertPolylineRange(vector, (CTsPolyline*)first, (CTsPolyline*)last, (CTsPolyline*)dest),
            DestroyPolylines);

    internal static bool AllocateDoubleList(std.DoubleVector* vector, uint count) => BuyElements(vector, count, 8);

    internal static bool AllocateGeometryPositions(std.GeometryPositionVector* vector, uint count) => BuyElements(vector, count, 40);

    /// <summary>A new block for count 24-byte points.</summary>
    internal static bool AllocateFragmentPoints(std.PathFragment* vector, uint count) => BuyElements(vector, count, 24);

    internal static void ClearDoubleList(std.DoubleVector* vector) => ClearElements(vector, null);

    internal static void ClearGeometryPositions(std.GeometryPositionVector* vector) => ClearElements(vector, null);

    /// <summary>Clears a vector of 24-byte points.</summary>
    internal static void ClearFragment(std.PathFragment* vector) => ClearElements(vector, null);

    /// <summary>Clears a vector of 20-byte path positions, releasing each one's geometry positions.</summary>
    internal static void ClearPathPositions(SweepPathVector* vector) => ClearElements(vector, DestroyPathPositions);

    /// <summary>Destroys the 28-byte polylines in [first, last).</summary>
    private static void DestroyPolylines(int first, int last)
    {
        for (; first != last; first += 28)
        {
            ReleasePolyline((CTsPolyline*)first);
        }
    }

    /// <summary>Destroys the 20-byte path positions in [first, last).</summary>
    private static void DestroyPathPositions(int first, int last)
    {
        for (; first != last; first += 20)
        {
            ReleaseGeometryPositions((std.GeometryPositionVector*)(first + 4));
        }
    }

    /// <summary>vector::_Tidy for polylines: destroys them, frees the block and leaves the vector empty.</summary>
    internal static void TidyPolylineVector(std.PolylineVector* vector)
    {
        int* fields = (int*)vector;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)vector);
            DestroyPolylines(fields[0], fields[1]);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static void AssignPolylineVector(std.PolylineVector* target, std.PolylineVector* source) =>
        AssignElements(target, source, 28,
            (first, last, dest) => ConstructElements(first, last, dest, 28, (d, s) => AssignPolyline((CTsPolyline*)d, (CTsPolyline*)s)),
            (first, last, dest) => (int)InsertPolylineRange(target, (CTsPolyline*)first, (CTsPolyline*)last, (CTsPolyline*)dest),
            DestroyPolylines);

    /// <summary>Assigns the 20-byte path positions of source into target.</summary>
    internal static void AssignPathPositionVector(SweepPathVector* target, SweepPathVector* source) =>
        AssignElements(target, source, 20,
            (first, last, dest) => ConstructElements(first, last, dest, 20, (d, s) => AssignPathGeomPosition((Ts.Engine.CPathGeomPosition2d*)d, (Ts.Engine.CPathGeomPosition2d*)s)),
            (first, last, dest) => (int)CopyPathPositions(target, (Ts.Engine.CPathGeomPosition2d*)first, (Ts.Engine.CPathGeomPosition2d*)last, (Ts.Engine.CPathGeomPosition2d*)dest),
            DestroyPathPositions);

    /// <summary>Assigns the 16-byte point vectors of source into target.</summary>
    internal static void AssignFragmentVector(std.ExtSweepPathVector* target, std.ExtSweepPathVector* source) =>
        AssignElements(target, source, 16,
            (first, last, dest) => (int)CopyFragments((std.PathFragment*)first, (std.PathFragment*)last, (std.PathFragment*)dest),
            (first, last, dest) => (int)CopyExtFragments(target, (std.PathFragment*)first, (std.PathFragment*)last, (std.PathFragment*)dest),
            (first, last) => ResetPoint2dVectorRange(target, (std.PathFragment*)first, (std.PathFragment*)last));

    /// <summary>Copy-constructs a vector of 24-byte points in raw memory at target.</summary>
    internal static void CopyConstructFragment(std.PathFragment* target, std.PathFragment* source)
    {
        int* right = (int*)source;
        if (AllocateFragmentPoints(target, (uint)((right[1] - right[0]) / 24)))
        {
            int* left = (int*)target;
            left[1] = (int)CopyPoint2dUninitialized((Ts.Engine.CPoint2d*)right[0], (Ts.Engine.CPoint2d*)right[1], (Ts.Engine.CPoint2d*)left[0], (std.Point2dAllocator*)((byte*)target + 12), default(std._Nonscalar_ptr_iterator_tag));
        }
    }

    // Uninitialized copies and moves (std::_Uninit_copy / _Uninit_move): each element is constructed in raw memory at
    // dest by the element's own constructor; the end written is returned.

    internal static Ts.Engine.CPoint2d* CopyPoint2dUninitialized(Ts.Engine.CPoint2d* first, Ts.Engine.CPoint2d* last, Ts.Engine.CPoint2d* dest, std.Point2dAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag) =>
        CopyPoint2dRecords(first, last, dest, tag);

    internal static Ts.Engine.CPoint2d* CopyPoint2dUninitialized(Ts.Engine.CPoint2d* first, Ts.Engine.CPoint2d* last, Ts.Engine.CPoint2d* dest, std.Point2dAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        CopyPoint2dRecords(first, last, dest, tag);

    /// <summary>The same copy, from a range given by two iterators.</summary>
    internal static Ts.Engine.CPoint2d* CopyPoint2dUninitialized(std.Point2dIterator first, std.Point2dIterator last, Ts.Engine.CPoint2d* dest, std.Point2dAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag) =>
        CopyPoint2dRecords((Ts.Engine.CPoint2d*)*(int*)&first, (Ts.Engine.CPoint2d*)*(int*)&last, dest, tag);

    internal static Ts.Engine._tagGeometryObjectPosition2D* CopyGeometryPositionsUninitialized(Ts.Engine._tagGeometryObjectPosition2D* first, Ts.Engine._tagGeometryObjectPosition2D* last, Ts.Engine._tagGeometryObjectPosition2D* dest, std.GeometryPositionAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag) =>
        CopyGeometryPositionRecords(first, last, dest, tag);

    internal static Ts.Engine._tagGeometryObjectPosition2D* MoveGeometryPositionsUninitialized(Ts.Engine._tagGeometryObjectPosition2D* first, Ts.Engine._tagGeometryObjectPosition2D* last, Ts.Engine._tagGeometryObjectPosition2D* dest, std.GeometryPositionAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        CopyGeometryPositionRecords(first, last, dest, tag);

    /// <summary>Copies 8-byte device points (two ints).</summary>
    internal static CPoint* CopyPointsUninitialized(CPoint* first, CPoint* last, CPoint* dest, std.CPointAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (CPoint*)ConstructElements((int)first, (int)last, (int)dest, 8, (d, s) => *(long*)d = *(long*)s);

    internal static CTsPoint* UninitializedCopyPoints(CTsPoint* first, CTsPoint* last, CTsPoint* dest, std.PointAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (CTsPoint*)ConstructElements((int)first, (int)last, (int)dest, 24, (d, s) => ConstructPoint(allocator, (CTsPoint*)d, (CTsPoint*)s));

    internal static CTsPolyline* CopyPolylinesUninitialized(CTsPolyline* first, CTsPolyline* last, CTsPolyline* dest, std.PolylineAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (CTsPolyline*)ConstructElements((int)first, (int)last, (int)dest, 28, (d, s) => ConstructPolyline(allocator, (CTsPolyline*)d, (CTsPolyline*)s));

    /// <summary>Moves point vectors: each target takes over its source's block and the source is left empty.</summary>
    internal static std.PathFragment* MoveFragmentsUninitialized(std.PathFragment* first, std.PathFragment* last, std.PathFragment* dest, std.FragmentAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (std.PathFragment*)ConstructElements((int)first, (int)last, (int)dest, 16, (d, s) => ConstructPoint2dVectorFrom(allocator, (std.PathFragment*)d, (std.PathFragment*)s));

    /// <summary>Copies point vectors, each into a block of its own.</summary>
    internal static std.PathFragment* CopyFragmentsUninitialized(std.PathFragment* first, std.PathFragment* last, std.PathFragment* dest, std.FragmentAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag) =>
        (std.PathFragment*)ConstructElements((int)first, (int)last, (int)dest, 16, (d, s) => ConstructFragment(allocator, (std.PathFragment*)d, (std.PathFragment*)s));

    /// <summary>Copies 20-byte path positions.</summary>
    internal static Ts.Engine.CPathGeomPosition2d* CopyPathPositionsUninitialized(Ts.Engine.CPathGeomPosition2d* first, Ts.Engine.CPathGeomPosition2d* last, Ts.Engine.CPathGeomPosition2d* dest, PathPositionAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag) =>
        (Ts.Engine.CPathGeomPosition2d*)ConstructElements((int)first, (int)last, (int)dest, 20, (d, s) => ConstructPathPosition(allocator, (Ts.Engine.CPathGeomPosition2d*)d, (Ts.Engine.CPathGeomPosition2d*)s));

    /// <summary>Moves 20-byte path positions (by copy, as the positions' constructor does).</summary>
    internal static Ts.Engine.CPathGeomPosition2d* MovePathPositionsUninitialized(Ts.Engine.CPathGeomPosition2d* first, Ts.Engine.CPathGeomPosition2d* last, Ts.Engine.CPathGeomPosition2d* dest, PathPositionAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (Ts.Engine.CPathGeomPosition2d*)ConstructElements((int)first, (int)last, (int)dest, 20, (d, s) => ConstructPathPositionCopy(allocator, (Ts.Engine.CPathGeomPosition2d*)d, (Ts.Engine.CPathGeomPosition2d*)s));

    /// <summary>Copies 56-byte unit positions.</summary>
    internal static Ts.Engine.CAssemblyUnitPosition* CopyUnitPositionsUninitialized(Ts.Engine.CAssemblyUnitPosition* first, Ts.Engine.CAssemblyUnitPosition* last, Ts.Engine.CAssemblyUnitPosition* dest, AssemblyPositionAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (Ts.Engine.CAssemblyUnitPosition*)ConstructElements((int)first, (int)last, (int)dest, 56, (d, s) => ConstructPositionElement(allocator, (Ts.Engine.CAssemblyUnitPosition*)d, (Ts.Engine.CAssemblyUnitPosition*)s));

    /// <summary>Copies 36-byte errors, each with a string of its own.</summary>
    internal static Ts.CError* CopyErrorsUninitialized(Ts.CError* first, Ts.CError* last, Ts.CError* dest, std.ErrorAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (Ts.CError*)ConstructElements((int)first, (int)last, (int)dest, 36, (d, s) => ConstructError(allocator, (Ts.CError*)d, (Ts.CError*)s));

    /// <summary>Copies 496-byte unit records.</summary>
    internal static CAsmUnitData* CopyUnitDataUninitialized(CAsmUnitData* first, CAsmUnitData* last, CAsmUnitData* dest, AsmUnitDataAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (CAsmUnitData*)ConstructElements((int)first, (int)last, (int)dest, 496, (d, s) => ConstructVehicleUnitData(allocator, (CAsmUnitData*)d, (CAsmUnitData*)s));

    /// <summary>Moves thread records, each a plain pair of 32-bit words.</summary>
    internal static Ts.Thread._tagInfo* MoveThreadInfoUninitialized(Ts.Thread._tagInfo* first, Ts.Thread._tagInfo* last, Ts.Thread._tagInfo* dest, std.ThreadInfoAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (Ts.Thread._tagInfo*)ConstructElements((int)first, (int)last, (int)dest, 8, (d, s) => *(long*)d = *(long*)s);
}

namespace std
{
    /// <summary>A vector iterator passed by value: the element's address.</summary>
    public unsafe partial struct Point2dIterator
    {
        private int _Ptr;
    }
}
