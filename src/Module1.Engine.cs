using System;

internal partial class Module1
{
    /// <summary>
    /// Folds an angle in radians into one turn, [0, 2π). Example: -π/2 gives 3π/2, and 7.0 gives 7.0 - 2π.
    /// </summary>
    internal static double Angle360(double angle)
    {
        double folded = angle % GrTwoPi;
        if (folded < 0.0)
        {
            folded += GrTwoPi;
        }
        return folded;
    }

    /// <summary>Sets a point to the origin.</summary>
    internal static unsafe void InitPoint(CTsPoint* point)
    {
        SetPoint3(point, 0.0, 0.0, 0.0);
    }

    // A polyline takes 28 bytes: the word at 0 (its type), its vertices at 4 as a vector of 24-byte points (begin,
    // end, capacity end, allocator), and eight bytes of settings at 20 that are copied as they stand.

    /// <summary>Copy-constructs a polyline in raw memory at target: the vertices get a block of their own.</summary>
    internal static unsafe void CopyPolyline(CTsPolyline* target, CTsPolyline* source)
    {
        *(int*)target = *(int*)source;
        std.PointVector* vertices = (std.PointVector*)((nint)target + 4);
        int* right = (int*)((nint)source + 4);
        InitPointVector(vertices);
        if (BuyElements(vertices, PointListCount((std.PointVector*)right), 24))
        {
            *(int*)((nint)vertices + 4) = (int)CopyPointsToBuffer(vertices, (CTsPoint*)right[0], (CTsPoint*)right[1], (CTsPoint*)*(int*)vertices);
        }
        *(long*)((nint)target + 20) = *(long*)((nint)source + 20);
    }

    internal static unsafe void CopyConstructPolyline(CTsPolyline* target, CTsPolyline* source)
    {
        CopyPolyline(target, source);
    }

    /// <summary>Assigns source's vertices and settings to target; target's type word stays.</summary>
    internal static unsafe void AssignPolyline(CTsPolyline* target, CTsPolyline* source)
    {
        if (target == source)
        {
            return;
        }
        std.PointVector* vertices = (std.PointVector*)((nint)target + 4);
        AssignElements(vertices, (std.PointVector*)((nint)source + 4), 24,
            (first, last, dest) => (int)CopyPointRange((CTsPoint*)first, (CTsPoint*)last, (CTsPoint*)dest),
            (first, last, dest) => (int)CopyPointsToBuffer(vertices, (CTsPoint*)first, (CTsPoint*)last, (CTsPoint*)dest),
            null);
        *(long*)((nint)target + 20) = *(long*)((nint)source + 20);
    }

    /// <summary>Destroys a polyline: its vertex block is freed.</summary>
    internal static unsafe void ReleasePolyline(CTsPolyline* polyline)
    {
        ReleasePointList((std.PointVector*)((nint)polyline + 4));
    }

    /// <summary>
    /// Copy-constructs a path position (the word at 0, then its 40-byte geometry positions at 4) in raw memory at
    /// target.
    /// </summary>
    internal static unsafe void CopyPathGeomPosition(Ts.Engine.CPathGeomPosition2d* target, Ts.Engine.CPathGeomPosition2d* source)
    {
        *(int*)target = *(int*)source;
        std.GeometryPositionVector* positions = (std.GeometryPositionVector*)((nint)target + 4);
        int* right = (int*)((nint)source + 4);
        if (AllocateGeometryPositions(positions, (uint)((right[1] - right[0]) / 40)))
        {
            *(int*)((nint)positions + 4) = (int)InsertGeometryPositionRange(positions, (Ts.Engine._tagGeometryObjectPosition2D*)right[0], (Ts.Engine._tagGeometryObjectPosition2D*)right[1], (Ts.Engine._tagGeometryObjectPosition2D*)*(int*)positions);
        }
    }

    /// <summary>Assigns one path position to another.</summary>
    internal static unsafe void AssignPathGeomPosition(Ts.Engine.CPathGeomPosition2d* target, Ts.Engine.CPathGeomPosition2d* source)
    {
        *(int*)target = *(int*)source;
        AssignGeometryPositions((std.GeometryPositionVector*)((nint)target + 4), (std.GeometryPositionVector*)((nint)source + 4));
    }

    /// <summary>
    /// Destroys a swept path: the point vectors at 20 and then the path positions at 4 are released, leaving both
    /// lists empty.
    /// </summary>
    internal static unsafe void ReleaseSweepPath2d(Ts.Engine.CSweepPath2d* path)
    {
        ReleasePoint2dVectorList((std.ExtSweepPathVector*)((nint)path + 20));
        int* positions = (int*)((nint)path + 4);
        if (positions[0] != 0)
        {
            OrphanAll((std._Container_base0*)positions);
            DestroyPathPositions(positions[0], positions[1]);
            ReleasePositionBuffer((PathPositionAllocator*)((nint)path + 16), (Ts.Engine.CPathGeomPosition2d*)positions[0], 0u);
        }
        positions[0] = 0;
        positions[1] = 0;
        positions[2] = 0;
    }

    /// <summary>Resets a turn section through the steering section's reset.</summary>
    internal static unsafe void ResetSteeringSection(Ts.Engine.CTurnSectionSteering* section)
    {
        ResetTurnSteering(section);
    }

    /// <summary>
    /// Empties an assembly: each unit it owns is destroyed (its positions freed) and deleted, the unit list is
    /// released, and the rotation and offset go back to zero. The details reference is kept.
    /// </summary>
    internal static unsafe void ResetAssembly(Ts.Engine.CAssembly* assembly)
    {
        int count = GetUnitCount(assembly);
        for (int i = 0; i < count; i++)
        {
            Ts.Engine.CAssemblyUnit* unit = (Ts.Engine.CAssemblyUnit*)*(int*)(*(int*)((nint)assembly + 12) + i * 4);
            if (unit != null)
            {
                ClearPositions((AssemblyPositionVector*)((nint)unit + 12));
                delete(unit);
            }
        }
        ClearUnits((AssemblyUnitVector*)((nint)assembly + 12));
        SetRotation(assembly, 0.0);
        SetOffset(assembly, 0.0);
    }

    /// <summary>
    /// The number of positions the assembly's units hold (they move together, one position per step, so the first
    /// unit's count is the assembly's); 0 with no units.
    /// </summary>
    internal static unsafe int GetUnitTotal(Ts.Engine.CAssembly* assembly)
    {
        if (GetUnitCount(assembly) == 0)
        {
            return 0;
        }
        return GetPositionCount((Ts.Engine.CAssemblyUnit*)*(int*)*(int*)((nint)assembly + 12));
    }

    /// <summary>Two assemblies are equal when they hold the same number of units and each pair of units is the same.</summary>
    internal static unsafe bool IsSameAssembly(Ts.Engine.CAssembly* assembly, Ts.Engine.CAssembly* other)
    {
        if (assembly == other)
        {
            return true;
        }
        int count = GetUnitCount(assembly);
        if (count != GetUnitCount(other))
        {
            return false;
        }
        for (int i = 0; i < count; i++)
        {
            Ts.Engine.CAssemblyUnit* unit = (Ts.Engine.CAssemblyUnit*)*(int*)(*(int*)((nint)assembly + 12) + i * 4);
            Ts.Engine.CAssemblyUnit* otherUnit = (Ts.Engine.CAssemblyUnit*)*(int*)(*(int*)((nint)other + 12) + i * 4);
            if (!IsSameAssemblyUnit(unit, otherUnit))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The base destructor of the thread job configurations: the base parameters hold nothing of their own to
    /// release.
    /// </summary>
    internal static unsafe void ReleaseThreadParameters(Ts.Thread.CParameters* parameters)
    {
    }

    // A drawable object keeps its owner at 8 and its "valid" flag at 12; the drawing objects' own resets clear the
    // rest of their fields after the base reset.

    /// <summary>The drawable object's base reset: the object no longer counts as valid.</summary>
    internal static unsafe void ResetDrawableObj(Ts.Draw.CDrawableObj* obj)
    {
        *(sbyte*)((nint)obj + 12) = 0;
    }

    /// <summary>The drawable object's base destructor: the object is reset.</summary>
    internal static unsafe void DestroyDrawableObj(Ts.Draw.CDrawableObj* obj)
    {
        ResetDrawableObj(obj);
    }

    /// <summary>
    /// The base display update of a graphic element: when forced, or when the element is marked as changed (the flag
    /// at 16), the mark is cleared so the element counts as shown. Returns 0.
    /// </summary>
    internal static unsafe int UpdateGrElementDisplay(CGrElement* element, bool force, CGrDcParams* pDcParams)
    {
        if (force || *(byte*)((nint)element + 16) != 0)
        {
            *(byte*)((nint)element + 16) = 0;
        }
        return 0;
    }

    // An error is 36 bytes: two words at 0 and 4, then its message, a wide string, at 8.

    /// <summary>Copy-constructs an error in raw memory at target.</summary>
    internal static unsafe void CopyError(Ts.CError* target, Ts.CError* source)
    {
        *(int*)target = *(int*)source;
        *(int*)((nint)target + 4) = *(int*)((nint)source + 4);
        ConstructStringCopy((byte*)target + 8, (byte*)source + 8);
    }

    /// <summary>The error allocator's construct: copy-constructs at target unless target is null.</summary>
    internal static unsafe void ErrorAllocatorConstruct(std.ErrorAllocator* allocator, Ts.CError* target, Ts.CError* source)
    {
        if (target != null)
        {
            CopyError(target, source);
        }
    }

    internal static unsafe void ConstructErrorValue(std.ErrorAllocator* allocator, Ts.CError* target, Ts.CError* source)
    {
        ErrorAllocatorConstruct(allocator, target, source);
    }

    /// <summary>Exit-time destructor registered by RegisterFirstCleanup; no static native object needs it here.</summary>
    internal static void FirstExitCleanup()
    {
    }

    /// <summary>Exit-time destructor registered by RegisterSecondCleanup; no static native object needs it here.</summary>
    internal static void SecondExitCleanup()
    {
    }
}
