/*
 * Low-level helpers over raw memory for 2D points, rectangles and sweep settings: growing and
 * checking bounding boxes, rotating points, reading start and end directions, filling sweep
 * parameters, removing near-duplicate points in place, and handling dynamic arrays by hand. Each
 * array is three 32-bit addresses (start, one past the last element, and end of capacity), with an
 * allocator slot at byte 12 and element strides of 1, 4, 16, 24 or 40 bytes depending on the
 * array. Release helpers call OrphanAll, free the buffer with delete and zero all three fields, so
 * a released array reads as empty and a second release skips delete. Append helpers ask for room
 * through the Reserve helpers when the array is full, then write at the end address. Copy, move
 * and insert helpers return the address just past the last element written, so callers can store
 * it as the new end.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// 內部函數：計算並更新外包框
    /// </summary>
    internal static unsafe void ExpandRectToInclude(Ts.Engine.CRect2d* rect, Ts.Engine.CPoint2d* pt)
    {
        // The rectangle is read as four doubles: index 0 and 2 hold the x minimum and maximum, and
        // index 1 and 3 hold the y minimum and maximum. The point's x and y are its first two
        // doubles. Each bound only moves outward: box (0,0,10,5) with point (12,-3) becomes
        // (0,-3,12,5), and a point already inside leaves the box unchanged.
        double* bounds = (double*)rect;
        double* coords = (double*)pt;
        double left, right, top, bottom;
        if (bounds[0] < coords[0])
        {
            left = bounds[0];
        }
        else
        {
            left = coords[0];
        }
        bounds[0] = left;
        if (bounds[2] > coords[0])
        {
            right = bounds[2];
        }
        else
        {
            right = coords[0];
        }
        bounds[2] = right;
        if (bounds[1] < coords[1])
        {
            top = bounds[1];
        }
        else
        {
            top = coords[1];
        }
        bounds[1] = top;
        if (bounds[3] > coords[1])
        {
            bottom = bounds[3];
        }
        else
        {
            bottom = coords[1];
        }
        bounds[3] = bottom;
    }

    /// <summary>
    /// 內部函數：檢查外包框是否有效 (Fail Detection)
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInvalidRect(Ts.Engine.CRect2d* rect)
    {
        // Uses the same order as ExpandRectToInclude: x min, y min, x max, y max. For example, x
        // min 1.0 with x max 0.5 exceeds the 1E-05 slack and returns true, while equal bounds
        // return false.
        double* bounds = (double*)rect;
        int isInvalid;
        // The result is true when the box fails this test: a bound beyond
        // 1E+20 in magnitude, or min above max by more than 1E-05. A box in range and ordered
        // returns false.
        if (!(Math.Abs(bounds[0]) > 1E+20) && !(Math.Abs(bounds[1]) > 1E+20) && !(Math.Abs(bounds[2]) > 1E+20) && !(Math.Abs(bounds[3]) > 1E+20) && !(bounds[0] > bounds[2] + 1E-05) && !(bounds[1] > bounds[3] + 1E-05))
        {
            isInvalid = 0;
        }
        else
        {
            isInvalid = 1;
        }
        return isInvalid != 0;
    }

    internal static unsafe void ResetThreadSplitConfig(CThreadConfigureSplit* config)
    {
    }

    /// <summary>
    /// The config's address is reinterpreted as CParameters before ReleaseThreadParameters is
    /// called, so the config must begin with that layout. The union and envelope variants below do
    /// the same.
    /// </summary>
    internal static unsafe void ReleaseThreadSplitConfig(CThreadConfigureSplit* config)
    {
        ReleaseThreadParameters((Ts.Thread.CParameters*)config);
    }

    internal static unsafe int GetEnvelopeRegionCount(Ts.Engine.CEnvelopeRegion2d* region2d)
    {
        // Reads the pair of 32-bit addresses at byte 20 of the region object and divides their
        // byte span by 4, because the shift applies after the subtraction. Addresses 12 bytes
        // apart give 3.
        int* items = (int*)((byte*)region2d + 20);
        return items[1] - items[0] >> 2;
    }

    internal static unsafe void ResetThreadUnionEnvelope(CThreadUnionEnvelope2d* config)
    {
    }

    internal static unsafe void ReleaseThreadUnionEnvelope(CThreadUnionEnvelope2d* config)
    {
        ReleaseThreadParameters((Ts.Thread.CParameters*)config);
    }

    internal static unsafe void ReleasePoint2dVectorList(std.ExtSweepPathVector* pathVector)
    {
        // Fields 0, 1 and 2 are the start, end and capacity-end addresses. Each 16-byte element is
        // an inner array that owns its own buffer, so ResetPoint2dVectorRange empties the elements
        // before the outer buffer is freed. Freeing the outer buffer first would lose the inner
        // buffers.
        int* fields = (int*)pathVector;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)pathVector);
            ResetPoint2dVectorRange(pathVector, (std.PathFragment*)fields[0], (std.PathFragment*)fields[1]);
            delete((void*)fields[0]);
        }
        // Zeroing runs whether or not a buffer existed, which leaves an empty array, so a second
        // release skips delete.
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe std.PathFragment* GetPoint2dVectorListElement(std.ExtSweepPathVector* pathVector, uint index)
    {
        // The element address is the start plus index times 16, with no range check, so index must
        // be below the element count. Index 3 on a buffer at 1000 gives 1048.
        return (std.PathFragment*)((int)(index * 16u) + *(int*)pathVector);
    }

    internal static unsafe void ReleaseIntVector(std.ColorList* intVector)
    {
        int* fields = (int*)intVector;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)intVector);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe int* GetIntVectorElement(std.ColorList* intVector, uint index)
    {
        // The element address is the start plus index times 4, with no range check.
        return (int*)((int)(index * 4u) + *(int*)intVector);
    }

    internal static unsafe void AddIntToVector(std.ColorList* intVector, int* value)
    {
        int* fields = (int*)intVector;
        // When value points inside the array's own storage, its index is taken before any reserve
        // and the source is rebuilt from the start address afterwards. This keeps finding the
        // element if growing moves the buffer. A value outside the array is read directly.
        uint last = (uint)fields[1];
        bool isInside = !((uint)value >= last) && !((uint)fields[0] > (uint)value);
        if (isInside)
        {
            int offset = ((int)value - fields[0]) >> 2;
            // An end equal to the capacity end means the array is full, so room for one more
            // element is requested before the write.
            if ((int)last == fields[2])
            {
                ReserveIntVector(intVector, 1u);
            }
            int* source = (int*)(offset * 4 + fields[0]);
            int* slot = (int*)fields[1];
            if (slot != null)
            {
                *slot = *source;
            }
            // The new element goes at the old end address, then the end advances by one 4-byte
            // element.
            fields[1] += 4;
        }
        else
        {
            if ((int)last == fields[2])
            {
                ReserveIntVector(intVector, 1u);
            }
            int* slot = (int*)fields[1];
            if (slot != null)
            {
                *slot = *value;
            }
            fields[1] += 4;
        }
    }

    internal static unsafe void ReleasePointerVector(std.PointerVector* pointerVector)
    {
        int* fields = (int*)pointerVector;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)pointerVector);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe void AddPointerToVector(std.PointerVector* pointerVector, Ts.Engine.CPoint2d** value)
    {
        int* fields = (int*)pointerVector;
        uint last = (uint)fields[1];
        // Uses the same self-reference handling as AddIntToVector, with 4-byte address elements
        // copied as 32-bit integers.
        bool isInside = !((uint)value >= last) && !((uint)fields[0] > (uint)value);
        if (isInside)
        {
            int offset = ((int)value - fields[0]) >> 2;
            if ((int)last == fields[2])
            {
                ReservePointerVector(pointerVector, 1u);
            }
            Ts.Engine.CPoint2d** source = (Ts.Engine.CPoint2d**)(offset * 4 + fields[0]);
            Ts.Engine.CPoint2d** slot = (Ts.Engine.CPoint2d**)fields[1];
            if (slot != null)
            {
                *(int*)slot = *(int*)source;
            }
            fields[1] += 4;
        }
        else
        {
            if ((int)last == fields[2])
            {
                ReservePointerVector(pointerVector, 1u);
            }
            Ts.Engine.CPoint2d** slot = (Ts.Engine.CPoint2d**)fields[1];
            if (slot != null)
            {
                *(int*)slot = *(int*)value;
            }
            fields[1] += 4;
        }
    }

    internal static unsafe void ReleasePoint2dVector(std.PathFragment* pointVector)
    {
        int* fields = (int*)pointVector;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)pointVector);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe uint GetPoint2dVectorCount(std.PathFragment* pointVector)
    {
        int* fields = (int*)pointVector;
        // The count is the byte span divided by 24, so a span of 72 bytes gives 3 points.
        return (uint)((fields[1] - fields[0]) / 24);
    }

    internal static unsafe Ts.Engine.CPoint2d* GetPoint2dVectorElement(std.PathFragment* pointVector, uint index)
    {
        // The element address is the start plus index times 24, with no range check.
        return (Ts.Engine.CPoint2d*)((int)(index * 24u) + *(int*)pointVector);
    }

    /// <summary>
    /// Uses the same release pattern as the other arrays, with a byte buffer.
    /// </summary>
    internal static unsafe void ReleaseByteVector(std.ByteVector* byteVector)
    {
        int* fields = (int*)byteVector;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)byteVector);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe void AddByteToVector(std.ByteVector* byteVector, byte* value)
    {
        int* fields = (int*)byteVector;
        uint last = (uint)fields[1];
        bool isInside = !((uint)value >= last) && !((uint)fields[0] > (uint)value);
        if (isInside)
        {
            // The offset is in bytes with no shift, because each element is 1 byte wide.
            uint offset = (uint)((int)value - fields[0]);
            if ((int)last == fields[2])
            {
                ReserveByteVector(byteVector, 1u);
            }
            byte* source = (byte*)(fields[0] + (int)offset);
            byte* slot = (byte*)fields[1];
            if (slot != null)
            {
                *slot = *source;
            }
            fields[1] += 1;
        }
        else
        {
            if ((int)last == fields[2])
            {
                ReserveByteVector(byteVector, 1u);
            }
            byte* slot = (byte*)fields[1];
            if (slot != null)
            {
                *slot = *value;
            }
            fields[1] += 1;
        }
    }

    internal static unsafe void ResetPoint2dVector(std.PathFragment* pointVector)
    {
        int* fields = (int*)pointVector;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)pointVector);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe void ResetPoint2dVectorRange(std.ExtSweepPathVector* pathVector, std.PathFragment* first, std.PathFragment* last)
    {
        std.PathFragment* current = first;
        // Walks [first, last) in 16-byte steps, emptying each inner array's buffer and zeroing its
        // three fields. When first equals last, nothing happens. last must be reachable from first
        // in 16-byte steps, or the loop runs past it.
        if (first != last)
        {
            do
            {
                int* fields = (int*)current;
                if (fields[0] != 0)
                {
                    OrphanAll((std._Container_base0*)current);
                    delete((void*)fields[0]);
                }
                fields[0] = 0;
                fields[1] = 0;
                fields[2] = 0;
                current = (std.PathFragment*)((byte*)current + 16);
            }
            while (current != last);
        }
    }

    internal static unsafe void DeallocatePoint2dVector(std.FragmentAllocator* allocator, std.PathFragment* ptr, uint count)
    {
        // Frees the block at ptr with delete; the allocator and count do not affect the call. ptr
        // must be the start of a block obtained from the matching allocation.
        delete((void*)ptr);
    }

    internal static unsafe void DeallocateIntBuffer(std.IntAllocator* allocator, int* ptr, uint count)
    {
        delete((void*)ptr);
    }

    internal static unsafe void DeallocatePointerBuffer(std.PointerAllocator* allocator, Ts.Engine.CPoint2d** ptr, uint count)
    {
        delete((void*)ptr);
    }

    internal static unsafe void DeallocatePoint2dBuffer(std.Point2dAllocator* allocator, Ts.Engine.CPoint2d* ptr, uint count)
    {
        delete((void*)ptr);
    }

    internal static unsafe void DeallocateByteBuffer(std.ByteAllocator* allocator, byte* ptr, uint count)
    {
        delete((void*)ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsVectorIteratorDifferent(std.Point2dIterator* left, std.Point2dIterator* right)
    {
        // Iterators are compared by the address stored in their first four bytes.
        return *(int*)left != *(int*)right;
    }

    internal static unsafe std.PathFragment* InsertPoint2dVectorRange(std.ExtSweepPathVector* pathVector, std.PathFragment* first, std.PathFragment* last, std.PathFragment* dest)
    {
        // Passes the allocator stored at byte 12 of the outer array, just after its three address
        // fields.
        return MoveFragmentsUninitialized(first, last, dest, (std.FragmentAllocator*)((byte*)pathVector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe int* CopyIntRangeToBuffer(std.ColorList* intVector, int* first, int* last, int* dest)
    {
        // The span is rounded down to whole 4-byte elements. memmove tolerates overlapping ranges
        // and returns dest, so the result is the address just past the last copied element; for
        // example, 3 ints copied to dest 2000 return 2012.
        uint byteCount = (uint)((((int)last - (int)first) >> 2) * 4);
        return (int*)((byte*)memmove((void*)dest, (void*)first, byteCount) + (int)byteCount);
    }

    internal static unsafe Ts.Engine.CPoint2d** CopyPointerRange(std.PointerVector* pointerVector, Ts.Engine.CPoint2d** first, Ts.Engine.CPoint2d** last, Ts.Engine.CPoint2d** dest)
    {
        uint byteCount = (uint)((((int)last - (int)first) >> 2) * 4);
        return (Ts.Engine.CPoint2d**)((byte*)memmove((void*)dest, (void*)first, byteCount) + (int)byteCount);
    }

    internal static unsafe Ts.Engine.CPoint2d* CopyPoint2dRange(std.PathFragment* pointVector, Ts.Engine.CPoint2d* first, Ts.Engine.CPoint2d* last, Ts.Engine.CPoint2d* dest)
    {
        return CopyPoint2dUninitialized(first, last, dest, (std.Point2dAllocator*)((byte*)pointVector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe byte* CopyByteRange(std.ByteVector* byteVector, byte* first, byte* last, byte* dest)
    {
        // Byte elements need no rounding, so the span is used as the byte count directly.
        uint byteCount = (uint)((int)last - (int)first);
        return (byte*)((byte*)memmove((void*)dest, (void*)first, byteCount) + (int)byteCount);
    }

    internal static unsafe std.PathFragment* MovePoint2dVectorElements(std.PathFragment* first, std.PathFragment* last, std.PathFragment* dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        // Moves 16-byte inner arrays from [first, last) to dest one at a time. For each pair, the
        // destination's buffer is freed and zeroed, SwapAll is called, then the destination takes
        // over the source's three addresses and the source is zeroed. As a result, each buffer
        // ends with a single owner. A pair at the same address is skipped but still stepped past.
        // The method returns dest after the last slot.
        if (first != last)
        {
            std.PathFragment* source = first;
            do
            {
                if (dest != source)
                {
                    int* target = (int*)dest;
                    int* origin = (int*)source;
                    if (target[0] != 0)
                    {
                        OrphanAll((std._Container_base0*)dest);
                        delete((void*)target[0]);
                    }
                    target[0] = 0;
                    target[1] = 0;
                    target[2] = 0;
                    SwapAll((std._Container_base0*)dest, (std._Container_base0*)source);
                    target[0] = origin[0];
                    target[1] = origin[1];
                    target[2] = origin[2];
                    origin[0] = 0;
                    origin[1] = 0;
                    origin[2] = 0;
                }
                dest = (std.PathFragment*)((byte*)dest + 16);
                source = (std.PathFragment*)((byte*)source + 16);
            }
            while (source != last);
        }
        return dest;
    }

    internal static unsafe Ts.Engine.CPoint2d* CopyPoint2dRecords(Ts.Engine.CPoint2d* first, Ts.Engine.CPoint2d* last, Ts.Engine.CPoint2d* dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (first != last)
        {
            // Copies 24-byte records field by field: the x and y doubles and the bytes at 16 and
            // 17, leaving bytes 18 to 23 unwritten. It returns the address past the last record
            // written, or dest unchanged for an empty range.
            byte* source = (byte*)first;
            do
            {
                byte* target = (byte*)dest;
                *(double*)target = *(double*)source;
                *(double*)(target + 8) = *(double*)(source + 8);
                target[16] = source[16];
                target[17] = source[17];
                dest = (Ts.Engine.CPoint2d*)(target + 24);
                source += 24;
            }
            while (source != (byte*)last);
        }
        return dest;
    }

    internal static unsafe void AssignPoint2dVector(std.PathFragment* left, std.PathFragment* right)
    {
        // Self-assignment is skipped, because freeing left's buffer would otherwise free right's
        // as well.
        if (left != right)
        {
            int* target = (int*)left;
            int* origin = (int*)right;
            if (target[0] != 0)
            {
                OrphanAll((std._Container_base0*)left);
                delete((void*)target[0]);
            }
            target[0] = 0;
            target[1] = 0;
            target[2] = 0;
            // Left is emptied before it takes right's fields, so the buffer it held is freed.
            // Right ends empty, so ownership moves rather than being shared.
            SwapAll((std._Container_base0*)left, (std._Container_base0*)right);
            target[0] = origin[0];
            target[1] = origin[1];
            target[2] = origin[2];
            origin[0] = 0;
            origin[1] = 0;
            origin[2] = 0;
        }
    }

    internal static unsafe void ConstructPoint2dVectorFrom(std.FragmentAllocator* allocator, std.PathFragment* destination, std.PathFragment* source)
    {
        if (destination != null)
        {
            int* fields = (int*)destination;
            // The destination is zeroed first, so AssignPoint2dVector sees no buffer and does not
            // delete whatever bytes were there. A null destination is ignored.
            fields[0] = 0;
            fields[1] = 0;
            fields[2] = 0;
            AssignPoint2dVector(destination, source);
        }
    }

    internal static unsafe void DestroyPoint2dVector(std.FragmentAllocator* allocator, std.PathFragment* destination)
    {
        int* fields = (int*)destination;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)destination);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe Ts.Engine.CPoint2d* RotatePoint2d(Ts.Engine.CPoint2d* source, Ts.Engine.CPoint2d* result, double cosA, double sinA)
    {
        double* input = (double*)source;
        double* output = (double*)result;
        // Rotates by the angle whose cosine and sine are given, so (1,0) with cosA 0 and sinA 1
        // becomes (0,1). result must not be source, because output[0] is stored before output[1]
        // reads input[0].
        output[0] = input[0] * cosA - input[1] * sinA;
        output[1] = input[1] * cosA + input[0] * sinA;
        ((sbyte*)result)[16] = 0;
        ((sbyte*)result)[17] = 0;
        // The flag bytes at 16 and 17 are cleared on the result; the input's flags are not carried
        // over.
        return result;
    }

    internal static unsafe void ResetPathGeomPosition(Ts.Engine.CPathGeomPosition2d* position)
    {
        // The position list sits at byte 4 of the position object, as GetStartDirection and
        // GetEndDirection also assume.
        ClearGeometryPositions((std.GeometryPositionVector*)((byte*)position + 4));
    }

    internal static unsafe Ts.Engine.CPoint2d* GetEndDirection(Ts.Engine.CPathGeomPosition2d* position, Ts.Engine.CPoint2d* result, std.ExtSweepPathVector* data)
    {
        int* positions = (int*)((byte*)position + 4);
        // Entries are 40 bytes and lastIndex is the count minus one. An empty list gives -1, which
        // returns a zero vector with cleared flags.
        int lastIndex = (positions[1] - positions[0]) / 40 - 1;
        if (lastIndex < 0)
        {
            ((double*)result)[0] = 0.0;
            ((double*)result)[1] = 0.0;
            ((sbyte*)result)[16] = 0;
            ((sbyte*)result)[17] = 0;
            return result;
        }
        // The double at byte 32 of the last entry is passed to Math.Cos and Math.Sin as radians,
        // giving a unit vector: 0 gives (1,0), and pi/2 gives about (0,1).
        byte* entry = (byte*)(lastIndex * 40 + positions[0]);
        ((double*)result)[0] = Math.Cos(*(double*)(entry + 32));
        ((double*)result)[1] = Math.Sin(*(double*)(entry + 32));
        ((sbyte*)result)[16] = 0;
        ((sbyte*)result)[17] = 0;
        return result;
    }

    internal static unsafe Ts.Engine.CPoint2d* GetStartDirection(Ts.Engine.CPathGeomPosition2d* position, Ts.Engine.CPoint2d* result, std.ExtSweepPathVector* data)
    {
        int* positions = (int*)((byte*)position + 4);
        // The unsigned test count < 1 is true only when the list is empty.
        if ((uint)((positions[1] - positions[0]) / 40) < 1u)
        {
            ((double*)result)[0] = 0.0;
            ((double*)result)[1] = 0.0;
            ((sbyte*)result)[16] = 0;
            ((sbyte*)result)[17] = 0;
            return result;
        }
        // Reads the angle at byte 32 of the first entry, in the same way as GetEndDirection.
        byte* entry = (byte*)positions[0];
        ((double*)result)[0] = Math.Cos(*(double*)(entry + 32));
        ((double*)result)[1] = Math.Sin(*(double*)(entry + 32));
        ((sbyte*)result)[16] = 0;
        ((sbyte*)result)[17] = 0;
        return result;
    }

    internal static unsafe void ReleaseGeometryPositions(std.GeometryPositionVector* positionVector)
    {
        int* fields = (int*)positionVector;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)positionVector);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe std.GeometryPositionVector* AssignGeometryPositions(std.GeometryPositionVector* left, std.GeometryPositionVector* right)
    {
        if (left != right)
        {
            // Works like a vector assign, choosing among three cases by the new count against the
            // old count and the capacity. If the new count is no larger, the records are copied
            // over the front and the end is pulled back. If it fits within capacity, the first
            // oldCount records overwrite existing slots and the rest are built past the old end;
            // for example, new 5, old 3 and capacity 8 copies 3 and then builds 2. If it exceeds
            // capacity, the buffer is freed and a new one is allocated before all records are
            // copied.
            OrphanAll((std._Container_base0*)left);
            int* target = (int*)left;
            int* origin = (int*)right;
            int rightLast = origin[1];
            int rightFirst = origin[0];
            int newCount = (rightLast - rightFirst) / 40;
            // An empty source clears left instead of copying.
            if (newCount == 0)
            {
                ClearGeometryPositions(left);
            }
            else
            {
                int leftFirst = target[0];
                int oldCount = (target[1] - leftFirst) / 40;
                if ((uint)newCount <= (uint)oldCount)
                {
                    CopyGeometryPositionRecords((Ts.Engine._tagGeometryObjectPosition2D*)rightFirst, (Ts.Engine._tagGeometryObjectPosition2D*)rightLast, (Ts.Engine._tagGeometryObjectPosition2D*)leftFirst, default(std._Nonscalar_ptr_iterator_tag));
                    // The new end is the start plus newCount times 40.
                    target[1] = (origin[1] - origin[0]) / 40 * 40 + target[0];
                }
                else if ((uint)newCount <= (uint)((target[2] - leftFirst) / 40))
                {
                    // middle marks the first source record that has no existing slot to overwrite.
                    Ts.Engine._tagGeometryObjectPosition2D* middle = (Ts.Engine._tagGeometryObjectPosition2D*)(oldCount * 40 + rightFirst);
                    CopyGeometryPositions((Ts.Engine._tagGeometryObjectPosition2D*)rightFirst, middle, (Ts.Engine._tagGeometryObjectPosition2D*)leftFirst);
                    target[1] = (int)InsertGeometryPositionRange(left, middle, (Ts.Engine._tagGeometryObjectPosition2D*)origin[1], (Ts.Engine._tagGeometryObjectPosition2D*)target[1]);
                }
                else
                {
                    if (leftFirst != 0)
                    {
                        delete((void*)leftFirst);
                    }
                    uint count = (uint)((origin[1] - origin[0]) / 40);
                    // The copy runs only when AllocateGeometryPositions returns true.
                    if (AllocateGeometryPositions(left, count))
                    {
                        target[1] = (int)InsertGeometryPositionRange(left, (Ts.Engine._tagGeometryObjectPosition2D*)origin[0], (Ts.Engine._tagGeometryObjectPosition2D*)origin[1], (Ts.Engine._tagGeometryObjectPosition2D*)target[0]);
                    }
                }
            }
        }
        return left;
    }

    internal static unsafe Ts.Engine._tagGeometryObjectPosition2D* GetGeometryPosition(std.GeometryPositionVector* positionVector, uint index)
    {
        // The element address is the start plus index times 40, with no range check.
        return (Ts.Engine._tagGeometryObjectPosition2D*)((int)(index * 40u) + *(int*)positionVector);
    }

    internal static unsafe void DeallocateGeometryPositions(std.GeometryPositionAllocator* allocator, Ts.Engine._tagGeometryObjectPosition2D* ptr, uint count)
    {
        delete((void*)ptr);
    }

    internal static unsafe Ts.Engine._tagGeometryObjectPosition2D* CopyGeometryPositions(Ts.Engine._tagGeometryObjectPosition2D* first, Ts.Engine._tagGeometryObjectPosition2D* last, Ts.Engine._tagGeometryObjectPosition2D* dest)
    {
        return CopyGeometryPositionRecords(first, last, dest, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe Ts.Engine._tagGeometryObjectPosition2D* InsertGeometryPositionRange(std.GeometryPositionVector* positionVector, Ts.Engine._tagGeometryObjectPosition2D* first, Ts.Engine._tagGeometryObjectPosition2D* last, Ts.Engine._tagGeometryObjectPosition2D* dest)
    {
        return CopyGeometryPositionsUninitialized(first, last, dest, (std.GeometryPositionAllocator*)((byte*)positionVector + 12), default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe Ts.Engine._tagGeometryObjectPosition2D* AppendGeometryPositionRange(std.GeometryPositionVector* positionVector, Ts.Engine._tagGeometryObjectPosition2D* first, Ts.Engine._tagGeometryObjectPosition2D* last, Ts.Engine._tagGeometryObjectPosition2D* dest)
    {
        // Passes the allocator at byte 12 of the position list.
        return MoveGeometryPositionsUninitialized(first, last, dest, (std.GeometryPositionAllocator*)((byte*)positionVector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe Ts.Engine._tagGeometryObjectPosition2D* CopyGeometryPositionRecords(Ts.Engine._tagGeometryObjectPosition2D* first, Ts.Engine._tagGeometryObjectPosition2D* last, Ts.Engine._tagGeometryObjectPosition2D* dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (first != last)
        {
            // Copies 40-byte records field by field: an int at 0, doubles at 8, 16 and 32, and
            // bytes at 24 and 25, leaving the rest unwritten. The copy runs forward, so
            // overlapping ranges work only when dest is at or before first.
            byte* source = (byte*)first;
            byte* target = (byte*)dest;
            do
            {
                *(int*)target = *(int*)source;
                *(double*)(target + 8) = *(double*)(source + 8);
                *(double*)(target + 16) = *(double*)(source + 16);
                target[24] = source[24];
                target[25] = source[25];
                *(double*)(target + 32) = *(double*)(source + 32);
                target += 40;
                source += 40;
            }
            while (source != (byte*)last);
            dest = (Ts.Engine._tagGeometryObjectPosition2D*)target;
        }
        return dest;
    }

    internal static unsafe Ts.Engine._tagGeometryObjectPosition2D* CopyGeometryPositionRecordsInPlace(Ts.Engine._tagGeometryObjectPosition2D* first, Ts.Engine._tagGeometryObjectPosition2D* last, Ts.Engine._tagGeometryObjectPosition2D* dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (first != last)
        {
            // Uses the same forward field-by-field copy of 40-byte records as
            // CopyGeometryPositionRecords.
            byte* source = (byte*)first;
            byte* target = (byte*)dest;
            do
            {
                *(int*)target = *(int*)source;
                *(double*)(target + 8) = *(double*)(source + 8);
                *(double*)(target + 16) = *(double*)(source + 16);
                target[24] = source[24];
                target[25] = source[25];
                *(double*)(target + 32) = *(double*)(source + 32);
                target += 40;
                source += 40;
            }
            while (source != (byte*)last);
            dest = (Ts.Engine._tagGeometryObjectPosition2D*)target;
        }
        return dest;
    }

    internal static unsafe Ts.Engine.CSweepParameter2d* InitSweepParameter2d(Ts.Engine.CSweepParameter2d* result)
    {
        double* values = (double*)result;
        // Sets default values for the four doubles and zero for the two flag bytes at 32 and 33.
        values[0] = 1.0;
        values[1] = 2.0;
        values[2] = 0.10000000149011612;
        values[3] = 1.0;
        ((sbyte*)result)[32] = 0;
        ((sbyte*)result)[33] = 0;
        return result;
    }

    internal static unsafe void ConfigureSweepParameter2d(Ts.Engine.CSweepParameter2d* param, [MarshalAs(UnmanagedType.U1)] bool isTwoSideMode, double clearance, double tolerance, [MarshalAs(UnmanagedType.U1)] bool isHighQuality)
    {
        double* values = (double*)param;
        byte* flags = (byte*)param;
        // values[3] stores the quality switch as 1.0 or 0.0.
        values[3] = (uint)(isHighQuality ? 1 : 0);
        int mode;
        // Flag byte 32 is 1 only for high quality in one-sided mode. Two-sided mode also forces it
        // back to 0 further down.
        if (isHighQuality && !isTwoSideMode)
        {
            mode = 1;
        }
        else
        {
            mode = 0;
        }
        *(sbyte*)(flags + 32) = (sbyte)mode;
        values[0] = tolerance;
        // Half the clearance, clamped at zero: clearance 4 gives 2 and -4 gives 0.
        double halfClearance = clearance * 0.5;
        double clampedHalfClearance;
        if (0.0 > halfClearance)
        {
            clampedHalfClearance = 0.0;
        }
        else
        {
            clampedHalfClearance = halfClearance;
        }
        values[1] = clampedHalfClearance;
        *(bool*)(flags + 33) = isTwoSideMode;
        values[2] = tolerance;
        // High quality divides the tolerance by three before the floor is applied.
        if (isHighQuality)
        {
            values[2] = tolerance / 3.0;
        }
        if (isTwoSideMode)
        {
            *(sbyte*)(flags + 32) = 0;
        }
        double step;
        // The step is floored at 0.01: tolerance 0.3 with high quality gives 0.1, and tolerance
        // 0.003 gives 0.01.
        if (values[2] > 0.01)
        {
            step = values[2];
        }
        else
        {
            step = 0.01;
        }
        values[2] = step;
        double positiveHalfClearance;
        if (clampedHalfClearance > 0.0)
        {
            positiveHalfClearance = clampedHalfClearance;
        }
        else
        {
            positiveHalfClearance = 0.0;
        }
        // Both distances are stored in step units. Tolerance 0.3, clearance 4 and high quality
        // give step 0.1, values[0] = 3 and values[1] = 20. Without high quality and with a
        // tolerance of at least 0.01, values[0] is 1.
        values[0] = tolerance / step;
        values[1] = positiveHalfClearance / step;
    }

    internal static unsafe int* GetSweepEnvelopeCountField(Ts.Engine.CSweepEnvelope2d* envelope2d)
    {
        // Returns the address of the int at byte 4 so callers can read or write it.
        return (int*)((byte*)envelope2d + 4);
    }

    internal static unsafe void AssignSweepEnvelopePolylines(Ts.Engine.CSweepEnvelope2d* envelope2d, Ts.Engine.CSweepEnvelope2d* other)
    {
        // Self-assignment is skipped. Only the polyline list at byte 8 is copied; the int at byte
        // 4 is not touched.
        if (envelope2d != other)
        {
            AssignPolylineVector((std.PolylineVector*)((byte*)envelope2d + 8), (std.PolylineVector*)((byte*)other + 8));
        }
    }

    internal static unsafe void local_RemoveSamePoint(Ts.Engine.CPoint2d* pList, int* pointNum)
    {
        // Compacts the list in place, keeping the first point and each later point that differs
        // from the last kept point by more than 1E-05 in x or y. pointNum is rewritten with the
        // kept count, and lists with fewer than two points are left as they are.
        int count = *pointNum;
        if (count >= 2)
        {
            *pointNum = 1;
            double* kept = (double*)pList;
            // kept is the last kept point and candidate is the point under test; records are 24
            // bytes apart.
            double* candidate = (double*)((byte*)pList + 24);
            if (1 < count)
            {
                int remaining = count - 1;
                do
                {
                    // The test is against the last kept point, not the previous input, so slow
                    // drift is kept once it adds up: x values 0, 0.000008 and 0.000016 keep the
                    // first and the third.
                    if (Math.Abs(kept[0] - candidate[0]) > 1E-05 || Math.Abs(kept[1] - candidate[1]) > 1E-05)
                    {
                        kept = (double*)((byte*)kept + 24);
                        if (kept != candidate)
                        {
                            // Only x and y are moved; the flag bytes at 16 and 17 of the kept slot
                            // keep their old values.
                            kept[0] = candidate[0];
                            kept[1] = candidate[1];
                        }
                        *pointNum = *pointNum + 1;
                    }
                    candidate = (double*)((byte*)candidate + 24);
                    remaining--;
                }
                while (remaining != 0);
            }
        }
    }

    internal static unsafe void ResetSweepPath(Ts.Engine.CSweepPathExt2d* envelopePath2d)
    {
        // The extended path is released through ReleaseSweepPath2d by reinterpreting its address,
        // so it must start with the CSweepPath2d layout.
        ReleaseSweepPath2d((Ts.Engine.CSweepPath2d*)envelopePath2d);
    }

    internal static unsafe void ResetThreadEnvelopeConfig(CThreadConfigureEnvelope2d* config)
    {
    }

    internal static unsafe void ReleaseThreadEnvelopeConfig(CThreadConfigureEnvelope2d* config)
    {
        ReleaseThreadParameters((Ts.Thread.CParameters*)config);
    }

    internal static unsafe std.PolylineVector* GetSweepEnvelopePolylines(Ts.Engine.CSweepEnvelope2d* envelope2d)
    {
        // The polyline list lives at byte 8 of the envelope, the same place
        // AssignSweepEnvelopePolylines copies.
        return (std.PolylineVector*)((byte*)envelope2d + 8);
    }

    internal static unsafe void ReleasePolylineVector(std.PolylineVector* regionCollect)
    {
        TidyPolylineVector(regionCollect);
    }

    internal static unsafe std.PointVector* InitPointVector(std.PointVector* pathExt)
    {
        // Sets start, end and capacity end to zero, giving an empty array whose release will skip
        // delete.
        int* fields = (int*)pathExt;
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
        return pathExt;
    }

    internal static unsafe void ReleasePointVector(std.PointVector* pathExt)
    {
        int* fields = (int*)pathExt;
        if (fields[0] != 0)
        {
            OrphanAll((std._Container_base0*)pathExt);
            delete((void*)fields[0]);
        }
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
    }

    internal static unsafe void DeallocatePointBuffer(std.CPointAllocator* allocator, CPoint* ptr, uint count)
    {
        delete((void*)ptr);
    }

    internal static unsafe CTsPolyline* InsertPolylineRange(std.PolylineVector* regionCollect, CTsPolyline* first, CTsPolyline* last, CTsPolyline* dest)
    {
        // Passes the allocator at byte 12 of the polyline list.
        return CopyPolylinesUninitialized(first, last, dest, (std.PolylineAllocator*)((byte*)regionCollect + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe CPoint* InsertPointRange(std.PointVector* pathExt, CPoint* first, CPoint* last, CPoint* dest)
    {
        return CopyPointsUninitialized(first, last, dest, (std.CPointAllocator*)((byte*)pathExt + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe void ConstructPolyline(std.PolylineAllocator* allocator, CTsPolyline* destination, CTsPolyline* source)
    {
        // A null destination is ignored; otherwise CopyPolyline fills it from source.
        if (destination != null)
        {
            CopyPolyline(destination, source);
        }
    }
}
