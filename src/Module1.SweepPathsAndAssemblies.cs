/*
 * Reads and writes sweep paths, assembly units, unit positions, envelope areas and an off-screen
 * drawing context as raw 32-bit memory, with fields at fixed byte offsets and pointers stored as
 * ints. Each list in those objects is a vector of begin, end and capacity-end pointers at +0, +4
 * and +8 with its allocator at +12, and counts are the byte span divided by the element size. The
 * append, clear, copy and construct helpers keep those three pointers consistent: storage is grown
 * before an element is built past the end, and the end pointer moves only once that element is
 * built. The remaining methods are accessors, tolerance comparisons and GDI drawing calls over the
 * same offsets.
 */
using Point2dAllocator = std.Point2dAllocator;
using ExtSweepPathVector = std.ExtSweepPathVector;
using FragmentAllocator = std.FragmentAllocator;
using PathFragment = std.PathFragment;
using Point2dIterator = std.Point2dIterator;
using System;
using System.Runtime.InteropServices;

internal partial class Module1 {
    /// <summary>
    /// Copies both lists of one path into another: the 20-byte position entries at +4 and the
    /// 16-byte fragments at +20. Copying a path onto itself does nothing, so a self-copy never
    /// clears the lists it reads from.
    /// </summary>
    internal static unsafe void CopyPathState(Ts.Engine.CSweepPath2d* path, Ts.Engine.CSweepPath2d* other) {
        if (path != other) {
            AssignPathPositionVector((SweepPathVector*)((nint)path + 4), (SweepPathVector*)((nint)other + 4));
            AssignFragmentVector((ExtSweepPathVector*)((nint)path + 20), (ExtSweepPathVector*)((nint)other + 20));
        }
    }

    /// <summary>
    /// The position vector's begin is at +4 and its end at +8, with 20 bytes per entry, so a
    /// 100-byte span gives 5 points.
    /// </summary>
    internal static unsafe int GetPathPointCount(Ts.Engine.CSweepPath2d* path) {
        return (*(int*)((nint)path + 8) - *(int*)((nint)path + 4)) / 20;
    }

    /// <summary>
    /// Returns the address of the embedded position vector at +4, not a copy, so the caller can
    /// change the path's point list in place.
    /// </summary>
    internal static unsafe SweepPathVector* GetExtPointList(Ts.Engine.CSweepPathExt2d* path) {
        return (SweepPathVector*)((nint)path + 4);
    }

    /// <summary>
    /// Returns the address of the embedded fragment vector at +20, so changes made through it go
    /// straight into the path.
    /// </summary>
    internal static unsafe ExtSweepPathVector* GetExtGeomList(Ts.Engine.CSweepPathExt2d* path) {
        return (ExtSweepPathVector*)((nint)path + 20);
    }

    /// <summary>
    /// Rotates each 24-byte point of the fragment by rotation radians about the origin, shifts it
    /// by the pivot, and writes the result as two ints into pResult. The caller must supply room
    /// for at least as many 8-byte entries as the fragment has points. Example with rotation 0,
    /// point (3.2, 4.7) and pivot (10, 20): x = 3.2 + 0.5 + 10 = 13.7, stored as 13, and y = 4.7 +
    /// 0.5 + 20 = 25.2, stored as 25.
    /// </summary>
    internal static unsafe int local_TransShapeInteger(CPoint* pResult, double rotation, Ts.Engine.CPoint2d* pivot, PathFragment* plist) {
        double cos = Math.Cos(rotation);
        double sin = Math.Sin(rotation);
        double pivotX = *(double*)pivot;
        double pivotY = *(double*)((nint)pivot + 8);
        CPoint* target = pResult;
        // The fragment's point vector keeps begin at +0 and end at +4, with 24 bytes per point.
        int count = (*(int*)((nint)plist + 4) - *(int*)plist) / 24;
        for (int i = 0; i < count; i++) {
            // Only the first two doubles of each point, x and y, are read; the two flag bytes at
            // +16 and +17 are ignored.
            double* source = (double*)(i * 24 + *(int*)plist);
            *(int*)target = (int)(source[0] * cos + 0.5 - source[1] * sin + pivotX);
            *(int*)((nint)target + 4) = (int)(source[0] * sin + 0.5 + source[1] * cos + pivotY);
            // Output entries are 8 bytes wide (two ints), while source points are 24 bytes wide.
            target = (CPoint*)((nint)target + 8);
        }
        // Returns the number of entries written; an empty fragment writes nothing and returns 0.
        return count;
    }

    /// <summary>
    /// Empties the position list through ClearPathPositions.
    /// </summary>
    internal static unsafe void ClearPathEntries(SweepPathVector* entries) {
        ClearPathPositions(entries);
    }

    /// <summary>
    /// Appends a copy of _Val to the fragment vector, which stores 16 bytes per fragment.
    /// </summary>
    internal static unsafe void InsertFragment(ExtSweepPathVector* vector, PathFragment* _Val) {
        uint end = (uint)*(int*)((nint)vector + 4);
        // _Val may point into this vector's own storage. Its index is recorded before any growth,
        // because reserving may reallocate and leave the old address pointing at freed memory.
        bool isOwnElement = (nuint)(nint)_Val < end && (uint)*(int*)vector <= (nuint)(nint)_Val;
        // Example: _Val at begin + 32 gives index 2, and the element is looked up again at new
        // begin + 32 after growth.
        nint index = ((nint)_Val - *(int*)vector) >> 4;
        // More storage is reserved only when end has reached capacity-end, so there is always a
        // free slot at end before construction.
        if ((int)end == *(int*)((nint)vector + 8)) {
            ReserveFragments(vector, 1u);
        }
        // Chooses the copy source: the re-located element for a self-insert, otherwise the
        // caller's pointer unchanged.
        PathFragment* source = isOwnElement ? (PathFragment*)(index * 16 + *(int*)vector) : _Val;
        PathFragment* target = (PathFragment*)*(int*)((nint)vector + 4);
        bool constructed = false;
        // If the copy throws, the finally block releases the target slot and end is not advanced,
        // so the vector keeps its old size.
        try {
            if (target != null) {
                CopyConstructFragment(target, source);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete((void*)target, (void*)target);
            }
        }
        *(int*)((nint)vector + 4) += 16;
    }

    /// <summary>
    /// The count argument is not used; the whole block is handed to delete.
    /// </summary>
    internal static unsafe void ReleasePositionBuffer(PathPositionAllocator* allocator, Ts.Engine.CPathGeomPosition2d* _Ptr, uint count) {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copy-constructs the positions in [_First, _Last) into uninitialized storage at _Ptr, using
    /// the vector's allocator at +12, and returns the end of what was written.
    /// </summary>
    internal static unsafe Ts.Engine.CPathGeomPosition2d* CopyPathPositions(SweepPathVector* vector, Ts.Engine.CPathGeomPosition2d* _First, Ts.Engine.CPathGeomPosition2d* _Last, Ts.Engine.CPathGeomPosition2d* _Ptr) {
        return CopyPathPositionsUninitialized(_First, _Last, _Ptr, (PathPositionAllocator*)((nint)vector + 12), default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Forwards to the tagged overload, which assigns over fragments that already exist rather than
    /// constructing new ones.
    /// </summary>
    internal static unsafe PathFragment* CopyFragments(PathFragment* _First, PathFragment* _Last, PathFragment* _Dest) {
        return CopyFragments(_First, _Last, _Dest, default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Copy-constructs fragments into raw storage at _Ptr with the fragment vector's allocator at
    /// +12.
    /// </summary>
    internal static unsafe PathFragment* CopyExtFragments(ExtSweepPathVector* vector, PathFragment* _First, PathFragment* _Last, PathFragment* _Ptr) {
        return CopyFragmentsUninitialized(_First, _Last, _Ptr, (FragmentAllocator*)((nint)vector + 12), default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Builds a copy of _Src in place at _Pdest; a null destination is skipped, and if the copy
    /// throws the slot is released.
    /// </summary>
    internal static unsafe void ConstructFragment(FragmentAllocator* _Alval, PathFragment* _Pdest, PathFragment* _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                CopyConstructFragment(_Pdest, _Src);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Copy-constructs a range of points into raw storage at _Ptr, using the point allocator at +12
    /// of the owning fragment.
    /// </summary>
    internal static unsafe Ts.Engine.CPoint2d* CopyPointRange(PathFragment* fragment, Point2dIterator _First, Point2dIterator _Last, Ts.Engine.CPoint2d* _Ptr) {
        return CopyPoint2dUninitialized(_First, _Last, _Ptr, (Point2dAllocator*)((nint)fragment + 12), default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Fills uninitialized storage at _Ptr from [_First, _Last) with the vector's allocator at +12
    /// and returns the new end.
    /// </summary>
    internal static unsafe Ts.Engine.CPathGeomPosition2d* CopyPathPositionRange(SweepPathVector* vector, Ts.Engine.CPathGeomPosition2d* _First, Ts.Engine.CPathGeomPosition2d* _Last, Ts.Engine.CPathGeomPosition2d* _Ptr) {
        return MovePathPositionsUninitialized(_First, _Last, _Ptr, (PathPositionAllocator*)((nint)vector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Assigns each source fragment over the matching destination fragment, which must already
    /// exist, and returns the destination end. Each fragment is itself a point vector with begin,
    /// end and capacity at +0, +4 and +8 and 24-byte points.
    /// </summary>
    internal static unsafe PathFragment* CopyFragments(PathFragment* _First, PathFragment* _Last, PathFragment* _Dest, std._Nonscalar_ptr_iterator_tag tag) {
        PathFragment* source = _First;
        while (source != _Last) {
            // A fragment assigned to itself is skipped.
            if (_Dest != source) {
                OrphanAllIterators((std._Container_base0*)_Dest);
                int sourceBegin = *(int*)source;
                int sourceEnd = *(int*)((nint)source + 4);
                int newCount = (sourceEnd - sourceBegin) / 24;
                // An empty source clears the destination fragment.
                if (newCount == 0) {
                    ClearFragment(_Dest);
                } else {
                    int destBegin = *(int*)_Dest;
                    int oldCount = (*(int*)((nint)_Dest + 4) - destBegin) / 24;
                    // If the new points fit in the current size, they are copied over the old ones
                    // and end is set to begin + newCount * 24; points past that end are dropped.
                    if ((uint)newCount <= (uint)oldCount) {
                        CopyPoints((Ts.Engine.CPoint2d*)sourceBegin, (Ts.Engine.CPoint2d*)sourceEnd, (Ts.Engine.CPoint2d*)destBegin, tag);
                        *(int*)((nint)_Dest + 4) = (*(int*)((nint)source + 4) - *(int*)source) / 24 * 24 + *(int*)_Dest;
                    } else {
                        Point2dAllocator* allocator = (Point2dAllocator*)((nint)_Dest + 12);
                        // Fits in capacity but not in size. The first oldCount points are assigned
                        // over existing ones, and the rest are built in the raw space after the
                        // old end. Example: old size 3, capacity 5, new size 4 means 3 are
                        // assigned, 1 is built, and end = begin + 96.
                        if ((uint)newCount <= (uint)((*(int*)((nint)_Dest + 8) - destBegin) / 24)) {
                            Ts.Engine.CPoint2d* middle = (Ts.Engine.CPoint2d*)(oldCount * 24 + sourceBegin);
                            CopyPoints((Ts.Engine.CPoint2d*)sourceBegin, middle, (Ts.Engine.CPoint2d*)destBegin, tag);
                            *(int*)((nint)_Dest + 4) = (int)CopyPoint2dUninitialized(middle, (Ts.Engine.CPoint2d*)*(int*)((nint)source + 4), (Ts.Engine.CPoint2d*)*(int*)((nint)_Dest + 4), allocator, tag);
                        } else {
                            // Exceeds capacity. The old buffer is freed first, then a new one
                            // sized to exactly the source count is allocated and filled.
                            if (destBegin != 0) {
                                delete((void*)destBegin);
                            }
                            uint capacity = (uint)((*(int*)((nint)source + 4) - *(int*)source) / 24);
                            if (AllocateFragmentPoints(_Dest, capacity)) {
                                *(int*)((nint)_Dest + 4) = (int)CopyPoint2dUninitialized((Ts.Engine.CPoint2d*)*(int*)source, (Ts.Engine.CPoint2d*)*(int*)((nint)source + 4), (Ts.Engine.CPoint2d*)*(int*)_Dest, allocator, tag);
                            }
                        }
                    }
                }
            }
            // Fragments are 16 bytes wide, so both cursors move in step.
            _Dest = (PathFragment*)((nint)_Dest + 16);
            source = (PathFragment*)((nint)source + 16);
        }
        return _Dest;
    }

    /// <summary>
    /// Copies _Src into the slot at _Pdest through CopyPathGeomPosition. A null slot is skipped,
    /// and a throwing copy releases the slot.
    /// </summary>
    internal static unsafe void ConstructPathPosition(PathPositionAllocator* _Alval, Ts.Engine.CPathGeomPosition2d* _Pdest, Ts.Engine.CPathGeomPosition2d* _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                CopyPathGeomPosition(_Pdest, _Src);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Same steps as ConstructPathPosition: a copy into _Pdest when it is non-null, and a release
    /// of the slot if the copy throws.
    /// </summary>
    internal static unsafe void ConstructPathPositionCopy(PathPositionAllocator* _Alval, Ts.Engine.CPathGeomPosition2d* _Pdest, Ts.Engine.CPathGeomPosition2d* _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                CopyPathGeomPosition(_Pdest, _Src);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Assigns point by point. Per 24-byte point it copies x, y and the two bytes at +16 and +17,
    /// and leaves bytes 18 to 23 of the destination unwritten. Returns one past the last written
    /// point.
    /// </summary>
    internal static unsafe Ts.Engine.CPoint2d* CopyPoints(Ts.Engine.CPoint2d* _First, Ts.Engine.CPoint2d* _Last, Ts.Engine.CPoint2d* _Dest, std._Nonscalar_ptr_iterator_tag tag) {
        Ts.Engine.CPoint2d* source = _First;
        while (source != _Last) {
            *(double*)_Dest = *(double*)source;
            *(double*)((nint)_Dest + 8) = *(double*)((nint)source + 8);
            *(byte*)((nint)_Dest + 16) = *(byte*)((nint)source + 16);
            *(byte*)((nint)_Dest + 17) = *(byte*)((nint)source + 17);
            _Dest = (Ts.Engine.CPoint2d*)((nint)_Dest + 24);
            source = (Ts.Engine.CPoint2d*)((nint)source + 24);
        }
        return _Dest;
    }

    /// <summary>
    /// Writes the bitmap embedded at +32 of the context to the named file; the result of
    /// local_SaveBitmapToBMPFile is returned unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SaveBitmapFile(Ts.Engine.CVirtualDC2d* dc, char* bmpFileSpc) {
        return local_SaveBitmapToBMPFile((CBitmap*)((nint)dc + 32), bmpFileSpc);
    }

    /// <summary>
    /// Paints a black frame wantMargin pixels thick along all four edges, using width at +4, height
    /// at +8 and the CDC at +16. Example: width 200, height 100, margin 5 gives a bottom strip at y
    /// = 95 and a right strip at x = 195.
    /// </summary>
    internal static unsafe void DrawBorders(Ts.Engine.CVirtualDC2d* dc, int wantMargin) {
        // Zero means use the margin stored in the context at +12.
        if (wantMargin == 0) {
            wantMargin = *(int*)((nint)dc + 12);
        }
        CDC* target = (CDC*)((nint)dc + 16);
        // The four fills are top, left, bottom and right, each given as x, y, width, height;
        // colour 0 is black.
        FillSolidRect(target, 0, 0, *(int*)((nint)dc + 4), wantMargin, 0u);
        FillSolidRect(target, 0, 0, wantMargin, *(int*)((nint)dc + 8), 0u);
        FillSolidRect(target, 0, *(int*)((nint)dc + 8) - wantMargin, *(int*)((nint)dc + 4), wantMargin, 0u);
        FillSolidRect(target, *(int*)((nint)dc + 4) - wantMargin, 0, wantMargin, *(int*)((nint)dc + 8), 0u);
    }

    /// <summary>
    /// Draws a polygon through the ints-per-point list; with fewer than two points nothing is
    /// drawn.
    /// </summary>
    internal static unsafe void DrawPolygon(Ts.Engine.CVirtualDC2d* dc, CPoint* pList, int pointNum) {
        if (pointNum >= 2) {
            // The int at +20 of the context is passed as the first argument of GDI Polygon.
            Polygon(*(int*)((nint)dc + 20), (tagPOINT*)pList, pointNum);
        }
    }

    /// <summary>
    /// Returns the pointer stored at +76; ownership stays with the context.
    /// </summary>
    internal static unsafe CPoint* GetCachedPoints(Ts.Engine.CVirtualDC2d* dc) {
        return (CPoint*)*(int*)((nint)dc + 76);
    }

    /// <summary>
    /// Sets the int at +68 to zero and copies the int at +80 into +72, so both go back to their
    /// starting values together.
    /// </summary>
    internal static unsafe void ResetPointCursor(Ts.Engine.CVirtualDC2d* dc) {
        *(int*)((nint)dc + 68) = 0;
        *(int*)((nint)dc + 72) = *(int*)((nint)dc + 80);
    }

    /// <summary>
    /// Does nothing and always returns false, whatever arguments it is given.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryAlignAssembly(Ts.Engine.CAssembly* assembly, double alignAngle, CTsPoint* startFrontPivot, [MarshalAs(UnmanagedType.U1)] bool forceBackwardFirst) {
        return false;
    }

    /// <summary>
    /// Always returns false and leaves the assembly and the pivot unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryStartAssembly(Ts.Engine.CAssembly* assembly, double startAngle, CTsPoint* startFrontPivot) {
        return false;
    }

    /// <summary>
    /// The rotation is the double at +32 of the assembly.
    /// </summary>
    internal static unsafe double GetRotation(Ts.Engine.CAssembly* assembly) {
        return *(double*)((nint)assembly + 32);
    }

    /// <summary>
    /// The offset is the double at +40.
    /// </summary>
    internal static unsafe double GetOffset(Ts.Engine.CAssembly* assembly) {
        return *(double*)((nint)assembly + 40);
    }

    internal static unsafe void SetRotation(Ts.Engine.CAssembly* assembly, double value) {
        *(double*)((nint)assembly + 32) = value;
    }

    internal static unsafe void SetOffset(Ts.Engine.CAssembly* assembly, double value) {
        *(double*)((nint)assembly + 40) = value;
    }

    /// <summary>
    /// The unit vector holds 4-byte pointers with begin at +12 and end at +16, so the byte span is
    /// shifted right by 2 to get the count.
    /// </summary>
    internal static unsafe int GetUnitCount(Ts.Engine.CAssembly* assembly) {
        return (*(int*)((nint)assembly + 16) - *(int*)((nint)assembly + 12)) >> 2;
    }

    /// <summary>
    /// Negation of IsSameAssembly.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEquals(Ts.Engine.CAssembly* assembly, Ts.Engine.CAssembly* other) {
        return !IsSameAssembly(assembly, other);
    }

    /// <summary>
    /// The details pointer at +8 is returned as stored, with no ownership transfer.
    /// </summary>
    internal static unsafe Ts.Engine.IAssemblyDetails* GetDetails(Ts.Engine.CAssembly* assembly) {
        return (Ts.Engine.IAssemblyDetails*)*(int*)((nint)assembly + 8);
    }

    /// <summary>
    /// Overwrites the stored pointer only; the previous details object is not released here.
    /// </summary>
    internal static unsafe void SetDetails(Ts.Engine.CAssembly* assembly, Ts.Engine.IAssemblyDetails* pDetailsRef) {
        *(int*)((nint)assembly + 8) = (int)pDetailsRef;
    }

    /// <summary>
    /// Frees the unit pointer buffer but not the units it points to, then zeroes begin, end and
    /// capacity. On an already empty vector only the zeroing happens.
    /// </summary>
    internal static unsafe void ClearUnits(AssemblyUnitVector* units) {
        if (*(int*)units != 0) {
            OrphanAllIterators((std._Container_base0*)units);
            delete((void*)*(int*)units);
        }
        *(int*)units = 0;
        *(int*)((nint)units + 4) = 0;
        *(int*)((nint)units + 8) = 0;
    }

    /// <summary>
    /// Appends a unit pointer, with the same self-reference handling as InsertFragment but 4-byte
    /// elements, so the index is the byte offset shifted right by 2.
    /// </summary>
    internal static unsafe void AppendUnit(AssemblyUnitVector* units, Ts.Engine.CAssemblyUnit** _Val) {
        uint end = (uint)*(int*)((nint)units + 4);
        bool isOwnElement = (nuint)(nint)_Val < end && (uint)*(int*)units <= (nuint)(nint)_Val;
        nint index = ((nint)_Val - *(int*)units) >> 2;
        if ((int)end == *(int*)((nint)units + 8)) {
            ReserveUnits(units, 1u);
        }
        // The source is re-read from the possibly reallocated buffer when _Val pointed into the
        // vector itself.
        Ts.Engine.CAssemblyUnit** source = isOwnElement ? (Ts.Engine.CAssemblyUnit**)(index * 4 + *(int*)units) : _Val;
        Ts.Engine.CAssemblyUnit** target = (Ts.Engine.CAssemblyUnit**)*(int*)((nint)units + 4);
        bool constructed = false;
        try {
            if (target != null) {
                *(int*)target = *(int*)source;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete((void*)target, (void*)target);
            }
        }
        *(int*)((nint)units + 4) += 4;
    }

    /// <summary>
    /// Frees the block; count is not used.
    /// </summary>
    internal static unsafe void FreeUnitBuffer(AssemblyUnitAllocator* allocator, Ts.Engine.CAssemblyUnit** _Ptr, uint count) {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies whole 4-byte slots with memmove, which allows overlapping ranges, and returns _Ptr
    /// advanced by the bytes moved. Example: 3 pointers move 12 bytes.
    /// </summary>
    internal static unsafe Ts.Engine.CAssemblyUnit** MoveUnits(AssemblyUnitVector* units, Ts.Engine.CAssemblyUnit** _First, Ts.Engine.CAssemblyUnit** _Last, Ts.Engine.CAssemblyUnit** _Ptr) {
        uint size = (uint)(int)((((nint)_Last - (nint)_First) >> 2) * 4);
        return (Ts.Engine.CAssemblyUnit**)((nint)memmove((void*)_Ptr, (void*)_First, size) + (int)size);
    }

    /// <summary>
    /// No fields are read from the JSON value.
    /// </summary>
    internal static unsafe void ReadUnitJson(Ts.Engine.CAssemblyUnit* unit, GrJson.Value* root) {
    }

    /// <summary>
    /// Nothing is written to the JSON value.
    /// </summary>
    internal static unsafe void WriteUnitJson(Ts.Engine.CAssemblyUnit* unit, GrJson.Value* root) {
    }

    /// <summary>
    /// Two units are the same when they are the same object, or when they have the same number of
    /// 56-byte positions and every pair is equal within the 1e-6 tolerance. Details pointers are
    /// not compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameAssemblyUnit(Ts.Engine.CAssemblyUnit* unit, Ts.Engine.CAssemblyUnit* other) {
        if (unit == other) {
            return true;
        }
        int count = (*(int*)((nint)unit + 16) - *(int*)((nint)unit + 12)) / 56;
        if (count != (*(int*)((nint)other + 16) - *(int*)((nint)other + 12)) / 56) {
            return false;
        }
        for (int i = 0; i < count; i++) {
            int offset = i * 56;
            Ts.Engine.CAssemblyUnitPosition* otherPosition = (Ts.Engine.CAssemblyUnitPosition*)(offset + *(int*)((nint)other + 12));
            if (PositionNotEqual((Ts.Engine.CAssemblyUnitPosition*)(offset + *(int*)((nint)unit + 12)), otherPosition)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Index -1 means the last position when the unit has any. A valid index gives that entry.
    /// Anything else falls back to the first slot, which is a null pointer for an empty vector
    /// whose begin is zero. Example: with 3 positions, -1 gives begin + 112 and 5 gives begin.
    /// </summary>
    internal static unsafe Ts.Engine.CAssemblyUnitPosition* GetPositionAt(Ts.Engine.CAssemblyUnit* unit, int index) {
        int count = (*(int*)((nint)unit + 16) - *(int*)((nint)unit + 12)) / 56;
        if (index == -1 && count > 0) {
            return (Ts.Engine.CAssemblyUnitPosition*)(*(int*)((nint)unit + 12) + count * 56 - 56);
        }
        if (index >= 0 && index < count) {
            return (Ts.Engine.CAssemblyUnitPosition*)(index * 56 + *(int*)((nint)unit + 12));
        }
        return (Ts.Engine.CAssemblyUnitPosition*)*(int*)((nint)unit + 12);
    }

    /// <summary>
    /// With fewer than two positions this returns the begin pointer; otherwise it returns the last
    /// 56-byte entry.
    /// </summary>
    internal static unsafe Ts.Engine.CAssemblyUnitPosition* GetTailPosition(Ts.Engine.CAssemblyUnit* unit) {
        int count = (*(int*)((nint)unit + 16) - *(int*)((nint)unit + 12)) / 56;
        if (count < 2) {
            return (Ts.Engine.CAssemblyUnitPosition*)*(int*)((nint)unit + 12);
        }
        return (Ts.Engine.CAssemblyUnitPosition*)(*(int*)((nint)unit + 12) + count * 56 - 56);
    }

    /// <summary>
    /// Positions are 56 bytes each, stored between +12 and +16.
    /// </summary>
    internal static unsafe int GetPositionCount(Ts.Engine.CAssemblyUnit* unit) {
        return (*(int*)((nint)unit + 16) - *(int*)((nint)unit + 12)) / 56;
    }

    /// <summary>
    /// The count is passed to ResizeUnitPositions as unsigned.
    /// </summary>
    internal static unsafe void SetPositionCount(Ts.Engine.CAssemblyUnit* unit, int totalNum) {
        ResizeUnitPositions((AssemblyPositionVector*)((nint)unit + 12), (uint)totalNum);
    }

    /// <summary>
    /// Appends a copy of newPosition to the vector at +12 through AppendPosition.
    /// </summary>
    internal static unsafe void AddPosition(Ts.Engine.CAssemblyUnit* unit, Ts.Engine.CAssemblyUnitPosition* newPosition) {
        AppendPosition((AssemblyPositionVector*)((nint)unit + 12), newPosition);
    }

    /// <summary>
    /// Unit details are the pointer at +4 and object details the pointer at +8; the getters and
    /// setters only read and write those ints.
    /// </summary>
    internal static unsafe Ts.Engine.IAssemblyUnitDetails* GetUnitDetails(Ts.Engine.CAssemblyUnit* unit) {
        return (Ts.Engine.IAssemblyUnitDetails*)*(int*)((nint)unit + 4);
    }

    internal static unsafe void SetUnitDetails(Ts.Engine.CAssemblyUnit* unit, Ts.Engine.IAssemblyUnitDetails* pDetailsRef) {
        *(int*)((nint)unit + 4) = (int)pDetailsRef;
    }

    internal static unsafe Ts.Engine.IObjectDetails* GetObjectDetails(Ts.Engine.CAssemblyUnit* unit) {
        return (Ts.Engine.IObjectDetails*)*(int*)((nint)unit + 8);
    }

    internal static unsafe void SetObjectDetails(Ts.Engine.CAssemblyUnit* unit, Ts.Engine.IObjectDetails* pDetailsRef) {
        *(int*)((nint)unit + 8) = (int)pDetailsRef;
    }

    /// <summary>
    /// Frees the position buffer and zeroes begin, end and capacity, leaving an empty vector that
    /// needs no further release.
    /// </summary>
    internal static unsafe void ClearPositions(AssemblyPositionVector* positions) {
        if (*(int*)positions != 0) {
            OrphanAllIterators((std._Container_base0*)positions);
            delete((void*)*(int*)positions);
        }
        *(int*)positions = 0;
        *(int*)((nint)positions + 4) = 0;
        *(int*)((nint)positions + 8) = 0;
    }

    /// <summary>
    /// Appends one 56-byte position. A source inside the vector is located by index, because the
    /// reserve may reallocate.
    /// </summary>
    internal static unsafe void AppendPosition(AssemblyPositionVector* positions, Ts.Engine.CAssemblyUnitPosition* _Val) {
        uint end = (uint)*(int*)((nint)positions + 4);
        bool isOwnElement = (nuint)(nint)_Val < end && (uint)*(int*)positions <= (nuint)(nint)_Val;
        // Division by 56 turns the byte offset into an element index; the pointer is rebuilt from
        // the possibly new begin.
        nint index = ((nint)_Val - *(int*)positions) / 56;
        // Storage grows only when the vector is full.
        if ((int)end == *(int*)((nint)positions + 8)) {
            ReserveUnitPositions(positions, 1u);
        }
        Ts.Engine.CAssemblyUnitPosition* source = isOwnElement ? (Ts.Engine.CAssemblyUnitPosition*)(index * 56 + *(int*)positions) : _Val;
        Ts.Engine.CAssemblyUnitPosition* target = (Ts.Engine.CAssemblyUnitPosition*)*(int*)((nint)positions + 4);
        bool constructed = false;
        try {
            if (target != null) {
                // AssignPosition copies all seven doubles into the raw slot at end.
                AssignPosition(target, source);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete((void*)target, (void*)target);
            }
        }
        *(int*)((nint)positions + 4) += 56;
    }

    /// <summary>
    /// count is ignored; the buffer is released whole.
    /// </summary>
    internal static unsafe void FreePositionBuffer(AssemblyPositionAllocator* allocator, Ts.Engine.CAssemblyUnitPosition* _Ptr, uint count) {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Builds copies of a position range in raw storage at _Ptr, using the vector's allocator at
    /// +12.
    /// </summary>
    internal static unsafe Ts.Engine.CAssemblyUnitPosition* CopyPositionRange(AssemblyPositionVector* positions, Ts.Engine.CAssemblyUnitPosition* _First, Ts.Engine.CAssemblyUnitPosition* _Last, Ts.Engine.CAssemblyUnitPosition* _Ptr) {
        return CopyUnitPositionsUninitialized(_First, _Last, _Ptr, (AssemblyPositionAllocator*)((nint)positions + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Copies _Src into _Pdest when the slot is non-null; on a throw the slot is released.
    /// </summary>
    internal static unsafe void ConstructPositionElement(AssemblyPositionAllocator* _Alval, Ts.Engine.CAssemblyUnitPosition* _Pdest, Ts.Engine.CAssemblyUnitPosition* _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                AssignPosition(_Pdest, _Src);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Absolute tolerance of 1e-6, inclusive: 1.0 and 1.0000005 are equal, 1.0 and 1.00001 are not.
    /// Any NaN operand makes the result false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool FloatEqual(double f1, double f2) {
        return Math.Abs(f1 - f2) <= 1e-06;
    }

    /// <summary>
    /// Compares the three coordinates in turn, stopping at the first that differs by more than
    /// 1e-6.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PointEqual(CTsPoint* point, CTsPoint* pt) {
        return FloatEqual(*(double*)point, *(double*)pt)
            && FloatEqual(*(double*)((nint)point + 8), *(double*)((nint)pt + 8))
            && FloatEqual(*(double*)((nint)point + 16), *(double*)((nint)pt + 16));
    }

    /// <summary>
    /// Copies three doubles unless both pointers are the same point, and returns the destination.
    /// </summary>
    internal static unsafe CTsPoint* CopyPoint(CTsPoint* point, CTsPoint* pt) {
        if (point != pt) {
            *(double*)point = *(double*)pt;
            *(double*)((nint)point + 8) = *(double*)((nint)pt + 8);
            *(double*)((nint)point + 16) = *(double*)((nint)pt + 16);
        }
        return point;
    }

    /// <summary>
    /// Layout of a position: front pivot x, y, z at 0 to 23, rear pivot at 24 to 47, angle at 48.
    /// The transform argument is not read.
    /// </summary>
    internal static unsafe Ts.Engine.CAssemblyUnitPosition* InitPosition(Ts.Engine.CAssemblyUnitPosition* position, CTsPoint* frontPivot, CTsPoint* rearPivot, double angle, CTsTransform* transform) {
        *(double*)position = *(double*)frontPivot;
        *(double*)((nint)position + 8) = *(double*)((nint)frontPivot + 8);
        *(double*)((nint)position + 16) = *(double*)((nint)frontPivot + 16);
        *(double*)((nint)position + 24) = *(double*)rearPivot;
        *(double*)((nint)position + 32) = *(double*)((nint)rearPivot + 8);
        *(double*)((nint)position + 40) = *(double*)((nint)rearPivot + 16);
        *(double*)((nint)position + 48) = angle;
        return position;
    }

    /// <summary>
    /// Copies all seven doubles with no self-check; copying onto itself leaves the values
    /// unchanged.
    /// </summary>
    internal static unsafe Ts.Engine.CAssemblyUnitPosition* AssignPosition(Ts.Engine.CAssemblyUnitPosition* position, Ts.Engine.CAssemblyUnitPosition* vehiclePartPosition) {
        *(double*)position = *(double*)vehiclePartPosition;
        *(double*)((nint)position + 8) = *(double*)((nint)vehiclePartPosition + 8);
        *(double*)((nint)position + 16) = *(double*)((nint)vehiclePartPosition + 16);
        *(double*)((nint)position + 24) = *(double*)((nint)vehiclePartPosition + 24);
        *(double*)((nint)position + 32) = *(double*)((nint)vehiclePartPosition + 32);
        *(double*)((nint)position + 40) = *(double*)((nint)vehiclePartPosition + 40);
        *(double*)((nint)position + 48) = *(double*)((nint)vehiclePartPosition + 48);
        return position;
    }

    /// <summary>
    /// Returns early on self-assignment, otherwise copies the front pivot, rear pivot and angle.
    /// </summary>
    internal static unsafe Ts.Engine.CAssemblyUnitPosition* AssignPositionFrom(Ts.Engine.CAssemblyUnitPosition* position, Ts.Engine.CAssemblyUnitPosition* rhs) {
        if (position == rhs) {
            return position;
        }
        *(double*)position = *(double*)rhs;
        *(double*)((nint)position + 8) = *(double*)((nint)rhs + 8);
        *(double*)((nint)position + 16) = *(double*)((nint)rhs + 16);
        CopyPoint((CTsPoint*)((nint)position + 24), (CTsPoint*)((nint)rhs + 24));
        *(double*)((nint)position + 48) = *(double*)((nint)rhs + 48);
        return position;
    }

    /// <summary>
    /// The same object is equal to itself. Otherwise the angle, then the front pivot, then the rear
    /// pivot must each match within 1e-6.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PositionEqual(Ts.Engine.CAssemblyUnitPosition* position, Ts.Engine.CAssemblyUnitPosition* other) {
        if (position == other) {
            return true;
        }
        return FloatEqual(*(double*)((nint)position + 48), *(double*)((nint)other + 48))
            && PointEqual((CTsPoint*)position, (CTsPoint*)other)
            && PointEqual((CTsPoint*)((nint)position + 24), (CTsPoint*)((nint)other + 24));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PositionNotEqual(Ts.Engine.CAssemblyUnitPosition* position, Ts.Engine.CAssemblyUnitPosition* other) {
        return !PositionEqual(position, other);
    }

    /// <summary>
    /// Writes the front pivot into the caller's result and returns that same pointer, so the call
    /// can be used inline.
    /// </summary>
    internal static unsafe CTsPoint* GetFrontPivot(Ts.Engine.CAssemblyUnitPosition* position, CTsPoint* result) {
        *(double*)result = *(double*)position;
        *(double*)((nint)result + 8) = *(double*)((nint)position + 8);
        *(double*)((nint)result + 16) = *(double*)((nint)position + 16);
        return result;
    }

    /// <summary>
    /// Reads the rear pivot from bytes 24 to 47 into result.
    /// </summary>
    internal static unsafe CTsPoint* GetRearPivot(Ts.Engine.CAssemblyUnitPosition* position, CTsPoint* result) {
        *(double*)result = *(double*)((nint)position + 24);
        *(double*)((nint)result + 8) = *(double*)((nint)position + 32);
        *(double*)((nint)result + 16) = *(double*)((nint)position + 40);
        return result;
    }

    /// <summary>
    /// Overwrites the rear pivot at +24 through CopyPoint.
    /// </summary>
    internal static unsafe void SetRearPivot(Ts.Engine.CAssemblyUnitPosition* position, CTsPoint* pivot) {
        CopyPoint((CTsPoint*)((nint)position + 24), pivot);
    }

    /// <summary>
    /// The front pivot starts at offset 0, so the position address itself is the point.
    /// </summary>
    internal static unsafe void SetFrontPivot(Ts.Engine.CAssemblyUnitPosition* position, CTsPoint* pivot) {
        CopyPoint((CTsPoint*)position, pivot);
    }

    /// <summary>
    /// The angle is the double at +48.
    /// </summary>
    internal static unsafe double GetPositionAngle(Ts.Engine.CAssemblyUnitPosition* position) {
        return *(double*)((nint)position + 48);
    }

    internal static unsafe void SetPositionAngle(Ts.Engine.CAssemblyUnitPosition* position, double angle) {
        *(double*)((nint)position + 48) = angle;
    }

    /// <summary>
    /// The JSON value is not read.
    /// </summary>
    internal static unsafe void ReadEnvelopeJson(Ts.Engine.CEnvelopeArea2d* area, GrJson.Value* root) {
    }

    /// <summary>
    /// Nothing is written to the JSON value.
    /// </summary>
    internal static unsafe void WriteEnvelopeJson(Ts.Engine.CEnvelopeArea2d* area, GrJson.Value* root) {
    }

    /// <summary>
    /// Envelope entries are 28 bytes, with begin at +4 and end at +8; a 56-byte span gives 2.
    /// </summary>
    internal static unsafe int GetEnvelopeCount(Ts.Engine.CEnvelopeArea2d* area) {
        return (*(int*)((nint)area + 8) - *(int*)((nint)area + 4)) / 28;
    }
}
