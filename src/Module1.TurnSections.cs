/*
 * Reads and writes fields at fixed byte offsets of unmanaged turn-simulation structures, and
 * maintains the vectors those structures own. Each vector helper treats a vector as three 32-bit
 * pointers: begin at 0, end at 4 and capacity end at 8. Element size depends on the vector:
 * 28-byte polylines, 4-byte curve and turn-section pointers, 24-byte points, 8-byte doubles,
 * 16-byte nested vector headers and 64-byte vehicle positions. Push-back helpers construct a copy
 * in the end slot and then advance end by one element. Release helpers free the buffer and zero
 * all three pointers. Accessors for followers, steering sections and envelopes return embedded
 * objects by address, so writes through them change the owner.
 */
using CError = Ts.CError;
using ErrorAllocator = std.ErrorAllocator;
using TurnSectionList = std.TurnSectionList;
using PolylineVector = std.PolylineVector;
using StdString = std.StdString;
using System.Runtime.InteropServices;
internal partial class Module1 {
    /// <summary>
    /// Takes the begin pointer of the geometry vector at offset 4 and steps 28 bytes per polyline;
    /// index 2 with begin 1000 yields 1056. There is no range check, so index must lie in [0,
    /// count).
    /// </summary>
    unsafe internal static CTsPolyline* GetEnvelopeGeometryAt(Ts.Engine.CEnvelopeArea2d* self, int index) => (CTsPolyline*)(index * 28 + *(int*)((nint)self + 4));
    /// <summary>
    /// Appends to the same vector that GetEnvelopeGeometryAt reads, so the new entry is reachable
    /// at the highest index afterwards.
    /// </summary>
    unsafe internal static void AppendEnvelopeGeometry(Ts.Engine.CEnvelopeArea2d* self, CTsPolyline* geom) => PushBackPolyline((PolylineVector*)((nint)self + 4), geom);
    /// <summary>
    /// Appends a copy of _Val to a vector of 28-byte polylines, handling the case where _Val points
    /// at an element of this same vector.
    /// </summary>
    unsafe internal static void PushBackPolyline(PolylineVector* self, CTsPolyline* _Val) {
        uint last = (uint)(*(int*)((nint)self + 4));
        // Checks whether _Val lies in the vector's own [begin, end) range. With begin 1000 and end
        // 1056, a _Val of 1028 is inside, while 1056 or 990 is outside.
        bool inside = !((nuint)(nint)_Val >= last) && !((uint)(*(int*)self) > (nuint)(nint)_Val);
        if (inside) {
            // The element index is taken before the reserve call, and the source is rebuilt from
            // the current begin afterwards. This keeps the copy pointed at the right element if
            // reserving replaces the buffer. For example, 1028 minus 1000 is 28, and 28 divided by
            // 28 gives index 1.
            nint index = ((nint)_Val - *(int*)self) / 28;
            // Growth is requested only when end has reached the capacity pointer at offset 8.
            if ((int)last == *(int*)((nint)self + 8)) {
                ReservePolylines(self, 1u);
            }
            CTsPolyline* source = (CTsPolyline*)(index * 28 + *(int*)self);
            CTsPolyline* target = (CTsPolyline*)(*(int*)((nint)self + 4));
            bool constructed = false;
            // If the copy constructor throws, constructed stays false and the slot is passed to
            // delete in the finally block. The end pointer below is then not advanced, so the
            // vector keeps its old length.
            try {
                if (target != null) {
                    CopyConstructPolyline(target, source);
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)target, (void*)target);
                }
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 28;
        }
        else {
            // Here _Val lies outside the vector's buffer, so it is used directly as the copy
            // source after any reserve.
            if ((int)last == *(int*)((nint)self + 8)) {
                ReservePolylines(self, 1u);
            }
            CTsPolyline* target = (CTsPolyline*)(*(int*)((nint)self + 4));
            bool constructed = false;
            try {
                if (target != null) {
                    CopyConstructPolyline(target, _Val);
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)target, (void*)target);
                }
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 28;
        }
    }
    /// <summary>
    /// Returns true when the points differ: any of the three coordinates apart by more than 1E-06.
    /// Equal points within tolerance give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool PointNotEqual(CTsPoint* self, CTsPoint* pt) => !(System.Math.Abs(*(double*)self - *(double*)pt) <= 1E-06 && System.Math.Abs(*(double*)((nint)self + 8) - *(double*)((nint)pt + 8)) <= 1E-06 && System.Math.Abs(*(double*)((nint)self + 16) - *(double*)((nint)pt + 16)) <= 1E-06);
    /// <summary>
    /// The backward follower reports fixed values for its design speed, for both bounds (0.0) and for
    /// enabled (true); only the step size, the flag, the tolerance and the path are stored.
    /// </summary>
    unsafe internal static double BackwardFollowDesignSpeed(Ts.Engine.CMoveDescPathFollowBackward* self) => 2.68224035019;
    unsafe internal static double BackwardFollowLowerBound(Ts.Engine.CMoveDescPathFollowBackward* self) => 0.0;
    unsafe internal static double BackwardFollowUpperBound(Ts.Engine.CMoveDescPathFollowBackward* self) => 0.0;
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool BackwardFollowIsEnabled(Ts.Engine.CMoveDescPathFollowBackward* self) => true;
    /// <summary>
    /// Step size, tolerance and flag live at offsets 24, 32 and 40, and each getter has a setter
    /// below that writes the same offset.
    /// </summary>
    unsafe internal static double BackwardFollowStepSize(Ts.Engine.CMoveDescPathFollowBackward* self) => *(double*)((nint)self + 24);
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool BackwardFollowFlag(Ts.Engine.CMoveDescPathFollowBackward* self) => *(byte*)((nint)self + 40) != 0;
    unsafe internal static double BackwardFollowTolerance(Ts.Engine.CMoveDescPathFollowBackward* self) => *(double*)((nint)self + 32);
    /// <summary>
    /// Returns the address of the polyline embedded at offset 72 rather than a separate object, so
    /// changes made through it alter the follower.
    /// </summary>
    unsafe internal static CTsPolyline* BackwardFollowPath(Ts.Engine.CMoveDescPathFollowBackward* self) => (CTsPolyline*)((nint)self + 72);
    unsafe internal static void SetBackwardFollowStepSize(Ts.Engine.CMoveDescPathFollowBackward* self, double stepSize) => *(double*)((nint)self + 24) = stepSize;
    unsafe internal static void SetBackwardFollowTolerance(Ts.Engine.CMoveDescPathFollowBackward* self, double tolerance) => *(double*)((nint)self + 32) = tolerance;
    /// <summary>
    /// Hands the embedded polyline at offset 72 and pathGeom to AssignPolyline; the pathGeom
    /// pointer itself is never stored in the follower.
    /// </summary>
    unsafe internal static void SetBackwardFollowPath(Ts.Engine.CMoveDescPathFollowBackward* self, CTsPolyline* pathGeom) => AssignPolyline((CTsPolyline*)((nint)self + 72), pathGeom);
    /// <summary>
    /// Copies the raw byte behind yesno, so any nonzero byte reads back as true from
    /// BackwardFollowFlag.
    /// </summary>
    unsafe internal static void SetBackwardFollowFlag(Ts.Engine.CMoveDescPathFollowBackward* self, bool* yesno) => *(byte*)((nint)self + 40) = *(byte*)yesno;
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool ForwardFollowIsEnabled(Ts.Engine.CMoveDescPathFollowForward* self) => true;
    /// <summary>
    /// Clamps the stored value at offset 24 to at least 0.001 when read. A stored 0.0 or -5.0
    /// yields 0.001, while 2.5 yields 2.5. A NaN fails the comparison and is returned as stored.
    /// </summary>
    unsafe internal static double ForwardFollowDesignSpeed(Ts.Engine.CMoveDescPathFollowForward* self) => 0.001 > *(double*)((nint)self + 24) ? 0.001 : *(double*)((nint)self + 24);
    /// <summary>
    /// Minimum and maximum distance are stored at offsets 32 and 40, after the tolerance at 16 and
    /// the design speed at 24.
    /// </summary>
    unsafe internal static double ForwardFollowMinDistance(Ts.Engine.CMoveDescPathFollowForward* self) => *(double*)((nint)self + 32);
    unsafe internal static double ForwardFollowMaxDistance(Ts.Engine.CMoveDescPathFollowForward* self) => *(double*)((nint)self + 40);
    /// <summary>
    /// The step length field at offset 8 is the one SetForwardFollowStepLength writes, not the
    /// field at offset 24 that ForwardFollowDesignSpeed reads.
    /// </summary>
    unsafe internal static double ForwardFollowStepLength(Ts.Engine.CMoveDescPathFollowForward* self) => *(double*)((nint)self + 8);
    /// <summary>
    /// The looped and reversed flags are adjacent single bytes at 48 and 49, just before the path
    /// embedded at 52.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool ForwardFollowIsLooped(Ts.Engine.CMoveDescPathFollowForward* self) => *(byte*)((nint)self + 48) != 0;
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool ForwardFollowIsReversed(Ts.Engine.CMoveDescPathFollowForward* self) => *(byte*)((nint)self + 49) != 0;
    /// <summary>
    /// The closed flag sits at offset 80, after the embedded path that begins at 52.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool ForwardFollowIsClosed(Ts.Engine.CMoveDescPathFollowForward* self) => *(byte*)((nint)self + 80) != 0;
    unsafe internal static double ForwardFollowTolerance(Ts.Engine.CMoveDescPathFollowForward* self) => *(double*)((nint)self + 16);
    /// <summary>
    /// Returns the embedded polyline's address, so callers read and write the follower's own path.
    /// </summary>
    unsafe internal static CTsPolyline* ForwardFollowPath(Ts.Engine.CMoveDescPathFollowForward* self) => (CTsPolyline*)((nint)self + 52);
    unsafe internal static void SetForwardFollowStepLength(Ts.Engine.CMoveDescPathFollowForward* self, double stepSize) => *(double*)((nint)self + 8) = stepSize;
    unsafe internal static void SetForwardFollowTolerance(Ts.Engine.CMoveDescPathFollowForward* self, double tolerance) => *(double*)((nint)self + 16) = tolerance;
    /// <summary>
    /// No clamp is applied on write; a value below 0.001 is only raised when
    /// ForwardFollowDesignSpeed reads it.
    /// </summary>
    unsafe internal static void SetForwardFollowDesignSpeed(Ts.Engine.CMoveDescPathFollowForward* self, double designSpeed) => *(double*)((nint)self + 24) = designSpeed;
    unsafe internal static void SetForwardFollowPath(Ts.Engine.CMoveDescPathFollowForward* self, CTsPolyline* pathGeom) => AssignPolyline((CTsPolyline*)((nint)self + 52), pathGeom);
    /// <summary>
    /// As with the other flag setters, the byte behind yesno is copied unchanged, and the getters
    /// treat any nonzero value as true.
    /// </summary>
    unsafe internal static void SetForwardFollowLooped(Ts.Engine.CMoveDescPathFollowForward* self, bool* yesno) => *(byte*)((nint)self + 48) = *(byte*)yesno;
    unsafe internal static void SetForwardFollowReversed(Ts.Engine.CMoveDescPathFollowForward* self, bool* yesno) => *(byte*)((nint)self + 49) = *(byte*)yesno;
    unsafe internal static void SetForwardFollowClosed(Ts.Engine.CMoveDescPathFollowForward* self, bool* yesno) => *(byte*)((nint)self + 80) = *(byte*)yesno;
    /// <summary>
    /// The steering index is a 32-bit value at offset 84, directly before the point stored at 88.
    /// </summary>
    unsafe internal static int TurnSteeringIndex(Ts.Engine.CTurnSectionSteering* self) => *(int*)((nint)self + 84);
    /// <summary>
    /// Copies the three coordinates from offset 88 into the caller's result buffer and returns that
    /// buffer. Writing to the returned point therefore does not change the steering section.
    /// </summary>
    unsafe internal static CTsPoint* GetTurnSteeringPoint(Ts.Engine.CTurnSectionSteering* self, CTsPoint* result) {
        *(double*)result = *(double*)((nint)self + 88);
        *(double*)((nint)result + 8) = *(double*)((nint)self + 88 + 8);
        *(double*)((nint)result + 16) = *(double*)((nint)self + 88 + 16);
        return result;
    }
    unsafe internal static void SetTurnSteeringIndex(Ts.Engine.CTurnSectionSteering* self, int value) => *(int*)((nint)self + 84) = value;
    /// <summary>
    /// Overwrites the point at offset 88 with the three coordinates of position.
    /// </summary>
    unsafe internal static void SetTurnSteeringPoint(Ts.Engine.CTurnSectionSteering* self, CTsPoint* position) {
        CTsPoint* point = (CTsPoint*)((nint)self + 88);
        // Skips the copy when position already is the embedded point, avoiding a self copy.
        if (point != position) {
            *(double*)point = *(double*)position;
            *(double*)((nint)point + 8) = *(double*)((nint)position + 8);
            *(double*)((nint)point + 16) = *(double*)((nint)position + 16);
        }
    }
    /// <summary>
    /// Returns 0.0 for every pathIndex, including out-of-range ones.
    /// </summary>
    unsafe internal static double BicycleForwardPathOffset(Ts.Engine.CTurnSectionBicyclePathFollowForward* self, int pathIndex) => 0.0;
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool BicycleForwardIsEnabled(Ts.Engine.CTurnSectionBicyclePathFollowForward* self) => true;
    unsafe internal static double BicycleBackwardPathOffset(Ts.Engine.CTurnSectionBicyclePathFollowBackward* self, int pathIndex) => 0.0;
    /// <summary>
    /// The bicycle backward section reports false, while BackwardFollowIsEnabled on the backward
    /// move description reports true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool BicycleBackwardIsEnabled(Ts.Engine.CTurnSectionBicyclePathFollowBackward* self) => false;
    /// <summary>
    /// Treats the follower as a steering section and runs the shared reset on it; both bicycle
    /// followers reset identically here.
    /// </summary>
    unsafe internal static void ResetBicycleForwardFollow(Ts.Engine.CTurnSectionBicyclePathFollowForward* self) => ResetSteeringSection((Ts.Engine.CTurnSectionSteering*)self);
    unsafe internal static void ResetBicycleBackwardFollow(Ts.Engine.CTurnSectionBicyclePathFollowBackward* self) => ResetSteeringSection((Ts.Engine.CTurnSectionSteering*)self);
    /// <summary>
    /// Nulls begin, end and capacity so the vector is empty with no buffer, and returns self.
    /// </summary>
    unsafe internal static std.CurveVector* InitEmptyCurveList(std.CurveVector* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }
    /// <summary>
    /// Appends a 4-byte curve pointer, using the same aliasing test and reserve-then-copy order as
    /// PushBackPolyline. Only the pointer value is copied; the curve object is neither cloned nor
    /// released.
    /// </summary>
    unsafe internal static void PushBackCurve(std.CurveVector* self, ITsCurve** _Val) {
        uint last = (uint)(*(int*)((nint)self + 4));
        bool inside = !((nuint)(nint)_Val >= last) && !((uint)(*(int*)self) > (nuint)(nint)_Val);
        if (inside) {
            // Byte distance shifted by 2 gives the pointer index; a _Val at begin + 8 is index 2.
            nint index = (nint)_Val - *(int*)self >> 2;
            if ((int)last == *(int*)((nint)self + 8)) {
                ReserveCurves(self, 1u);
            }
            ITsCurve** source = (ITsCurve**)(index * 4 + *(int*)self);
            ITsCurve** target = (ITsCurve**)(*(int*)((nint)self + 4));
            bool constructed = false;
            try {
                if (target != null) {
                    *(int*)target = *(int*)source;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)target, (void*)target);
                }
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
        }
        else {
            if ((int)last == *(int*)((nint)self + 8)) {
                ReserveCurves(self, 1u);
            }
            ITsCurve** target = (ITsCurve**)(*(int*)((nint)self + 4));
            bool constructed = false;
            try {
                if (target != null) {
                    *(int*)target = *(int*)_Val;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)target, (void*)target);
                }
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
        }
    }
    /// <summary>
    /// After freeing, all three pointers are zeroed, so a second release finds a null begin and
    /// frees nothing.
    /// </summary>
    unsafe internal static void ReleaseCurveList(std.CurveVector* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// Byte distance divided by 4; begin 1000 and end 1012 give 3 curves.
    /// </summary>
    unsafe internal static uint CurveListCount(std.CurveVector* self) => (uint)(*(int*)((nint)self + 4) - *(int*)self >> 2);
    /// <summary>
    /// Computes begin + _Pos * 4 without a range check.
    /// </summary>
    unsafe internal static ITsCurve** CurveListAt(std.CurveVector* self, uint _Pos) => (ITsCurve**)((int)(_Pos * 4u) + *(int*)self);
    /// <summary>
    /// The count argument is ignored; the whole buffer is freed in one call.
    /// </summary>
    unsafe internal static void DeallocateCurvePointer(std.CurveAllocator* self, ITsCurve** _Ptr, uint count) => delete((void*)_Ptr);
    unsafe internal static ITsCurve** CopyCurvePointers(std.CurveVector* self, ITsCurve** _First, ITsCurve** _Last, ITsCurve** _Ptr) {
        // Rounds the byte distance down to whole 4-byte pointers. _First 1000 and _Last 1012 give
        // 12 bytes, and the return value is _Ptr + 12, one past the last written pointer. memmove
        // permits the ranges to overlap.
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (ITsCurve**)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }
    /// <summary>
    /// The part count is read from offset 4, while the parts themselves are 24-byte points reached
    /// through the begin pointer at offset 40.
    /// </summary>
    unsafe internal static int FirstPositionBackwardCount(CTs2DBicycleFirstPositionFollowBackward* self) => *(int*)((nint)self + 4);
    unsafe internal static CTsPoint* GetFirstPositionBackwardPart(CTs2DBicycleFirstPositionFollowBackward* self, CTsPoint* result, int partID) {
        // partID 3 with a parts begin of 2000 reads the point at 2072; partID is not
        // range-checked.
        CTsPoint* part = (CTsPoint*)(partID * 24 + *(int*)((nint)self + 40));
        *(double*)result = *(double*)part;
        *(double*)((nint)result + 8) = *(double*)((nint)part + 8);
        *(double*)((nint)result + 16) = *(double*)((nint)part + 16);
        return result;
    }
    /// <summary>
    /// The scalar state uses fixed offsets: speed at 88, acceleration at 96, distance at 104,
    /// offset at 112, heading at 120 and curvature at 128.
    /// </summary>
    unsafe internal static double FirstPositionBackwardSpeed(CTs2DBicycleFirstPositionFollowBackward* self) => *(double*)((nint)self + 88);
    unsafe internal static double FirstPositionBackwardAcceleration(CTs2DBicycleFirstPositionFollowBackward* self) => *(double*)((nint)self + 96);
    unsafe internal static double FirstPositionBackwardHeading(CTs2DBicycleFirstPositionFollowBackward* self) => *(double*)((nint)self + 120);
    unsafe internal static double FirstPositionBackwardCurvature(CTs2DBicycleFirstPositionFollowBackward* self) => *(double*)((nint)self + 128);
    unsafe internal static double FirstPositionBackwardDistance(CTs2DBicycleFirstPositionFollowBackward* self) => *(double*)((nint)self + 104);
    unsafe internal static double FirstPositionBackwardOffset(CTs2DBicycleFirstPositionFollowBackward* self) => *(double*)((nint)self + 112);
    /// <summary>
    /// Frees the 24-byte point buffer and leaves all three pointers null, making a repeat call
    /// harmless.
    /// </summary>
    unsafe internal static void ReleasePointList(std.PointVector* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// Computes begin + _Pos * 24 with no range check; _Pos 2 is 48 bytes past begin.
    /// </summary>
    unsafe internal static CTsPoint* PointListAt(std.PointVector* self, uint _Pos) => (CTsPoint*)((int)(_Pos * 24u) + *(int*)self);
    /// <summary>
    /// Frees the double buffer and zeroes begin, end and capacity.
    /// </summary>
    unsafe internal static void ReleaseDoubleList(std.DoubleVector* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// Starts the outer list with no buffer, so both count and capacity read as zero.
    /// </summary>
    unsafe internal static std.PositionListVector* InitEmptyPositionList(std.PositionListVector* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }
    /// <summary>
    /// Releases a vector of nested vehicle-position vectors.
    /// </summary>
    unsafe internal static void ReleasePositionList(std.PositionListVector* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            // Each inner vector in [begin, end) is released before the outer buffer is freed,
            // because freeing the outer buffer first would discard the only pointers to the inner
            // buffers.
            DestroyPositionRange(self, (std.VehiclePositionVector*)(*(int*)self), (std.VehiclePositionVector*)(*(int*)((nint)self + 4)));
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// Outer elements are 16-byte vector headers, while the inner vehicle positions are 64 bytes
    /// each, hence the shift by 6 in VehiclePositionCount.
    /// </summary>
    unsafe internal static std.VehiclePositionVector* PositionListAt(std.PositionListVector* self, uint _Pos) => (std.VehiclePositionVector*)((int)(_Pos * 16u) + *(int*)self);
    /// <summary>
    /// Byte distance shifted by 6 counts 64-byte entries; 192 bytes give 3 positions.
    /// </summary>
    unsafe internal static uint VehiclePositionCount(std.VehiclePositionVector* self) => (uint)(*(int*)((nint)self + 4) - *(int*)self >> 6);
    /// <summary>
    /// Computes begin + _Pos * 64 with no range check.
    /// </summary>
    unsafe internal static Ts.Engine.Bicycle2d._tagVehPosition2d* VehiclePositionAt(std.VehiclePositionVector* self, uint _Pos) => (Ts.Engine.Bicycle2d._tagVehPosition2d*)((int)(_Pos * 64u) + *(int*)self);
    /// <summary>
    /// Byte distance divided by 24; begin 1000 and end 1072 give 3 points.
    /// </summary>
    unsafe internal static uint PointListCount(std.PointVector* self) => (uint)((*(int*)((nint)self + 4) - *(int*)self) / 24);
    /// <summary>
    /// As with the other deallocate helpers, count is unused and the buffer is freed in one call.
    /// </summary>
    unsafe internal static void DeallocatePointBuffer(std.PointAllocator* self, CTsPoint* _Ptr, uint count) => delete((void*)_Ptr);
    unsafe internal static void DeallocateDoubleBuffer(std.DoubleAllocator* self, double* _Ptr, uint count) => delete((void*)_Ptr);
    /// <summary>
    /// Empties every 16-byte inner vector in [_First, _Last) in place, freeing each buffer and
    /// nulling its pointers. An empty range does nothing.
    /// </summary>
    unsafe internal static void DestroyPositionRange(std.PositionListVector* self, std.VehiclePositionVector* _First, std.VehiclePositionVector* _Last) {
        std.VehiclePositionVector* current = _First;
        if (_First != _Last) {
            do {
                if (*(int*)current != 0) {
                    OrphanAll((std._Container_base0*)current);
                    delete((void*)(*(int*)current));
                }
                *(int*)current = 0;
                *(int*)((nint)current + 4) = 0;
                *(int*)((nint)current + 8) = 0;
                // Advances by one 16-byte vector header to reach the next inner vector.
                current = (std.VehiclePositionVector*)((nint)current + 16);
            }
            while (current != _Last);
        }
    }
    /// <summary>
    /// Frees the outer buffer only; inner vectors must already be released through
    /// DestroyPositionRange.
    /// </summary>
    unsafe internal static void DeallocatePositionBuffer(std.PositionListAllocator* self, std.VehiclePositionVector* _Ptr, uint count) => delete((void*)_Ptr);
    /// <summary>
    /// Copies whole 24-byte points forward one at a time and returns one past the last point
    /// written. Elements that already sit at their own destination are skipped. The y value is read
    /// through the fixed distance between the source and destination ranges, which gives the same
    /// address as source + 8.
    /// </summary>
    unsafe internal static CTsPoint* CopyPointRange(CTsPoint* _First, CTsPoint* _Last, CTsPoint* _Dest) {
        CTsPoint* target = _Dest;
        CTsPoint* source = _First;
        if (source != _Last) {
            // The distance stays fixed for the whole loop because target and source both advance
            // 24 bytes per pass; _First 1048 with _Dest 1000 gives 48.
            int offset = (int)((nint)_First - (nint)_Dest);
            do {
                if (target != source) {
                    *(double*)target = *(double*)source;
                    *(double*)((nint)target + 8) = *(double*)((nint)target + offset + 8);
                    *(double*)((nint)target + 16) = *(double*)((nint)source + 16);
                }
                target = (CTsPoint*)((nint)target + 24);
                source = (CTsPoint*)((nint)source + 24);
            }
            while (source != _Last);
        }
        // With an empty range, target is still _Dest and nothing is written.
        return target;
    }
    unsafe internal static CTsPoint* CopyPointsToBuffer(std.PointVector* self, CTsPoint* _First, CTsPoint* _Last, CTsPoint* _Ptr) {
        // Passes the allocator stored at offset 12 of the vector, right after the three pointers.
        return UninitializedCopyPoints(_First, _Last, _Ptr, (std.PointAllocator*)((nint)self + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }
    unsafe internal static double* MoveDoubles(std.DoubleVector* self, double* _First, double* _Last, double* _Ptr) {
        // Rounds to whole 8-byte doubles, moves them with overlap allowed, and returns _Ptr plus
        // the byte count; 3 doubles give _Ptr + 24.
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 3) * 8);
        return (double*)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }
    /// <summary>
    /// Copies three coordinates into _Pdest, and does nothing when _Pdest is null.
    /// </summary>
    unsafe internal static void ConstructPoint(std.PointAllocator* _Alval, CTsPoint* _Pdest, CTsPoint* _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *(double*)_Pdest = *(double*)_Src;
                *(double*)((nint)_Pdest + 8) = *(double*)((nint)_Src + 8);
                *(double*)((nint)_Pdest + 16) = *(double*)((nint)_Src + 16);
            }
            constructed = true;
        }
        finally {
            // Reached with constructed false only if the copy throws, in which case the
            // destination is passed to delete.
            if (!constructed) {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }
    /// <summary>
    /// Empties one inner position vector, with the same free-then-zero steps as
    /// DestroyPositionRange applies per element.
    /// </summary>
    unsafe internal static void DestroyPositionElement(std.PositionListAllocator* _Alval, std.VehiclePositionVector* _Pdest) {
        if (*(int*)_Pdest != 0) {
            OrphanAll((std._Container_base0*)_Pdest);
            delete((void*)(*(int*)_Pdest));
        }
        *(int*)_Pdest = 0;
        *(int*)((nint)_Pdest + 4) = 0;
        *(int*)((nint)_Pdest + 8) = 0;
    }
    /// <summary>
    /// Frees the 64-byte position buffer and nulls the pointers, so the vector can be reused or
    /// released again.
    /// </summary>
    unsafe internal static void ReleaseNestedPositionList(std.VehiclePositionVector* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// Same release steps as ReleaseNestedPositionList, applied to an owned vector.
    /// </summary>
    unsafe internal static void ReleaseOwnedPositionList(std.VehiclePositionVector* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// count is ignored; the whole position buffer is freed.
    /// </summary>
    unsafe internal static void DeallocateVehiclePositions(std.VehiclePositionAllocator* self, Ts.Engine.Bicycle2d._tagVehPosition2d* _Ptr, uint count) => delete((void*)_Ptr);
    /// <summary>
    /// Uses the same offsets as the backward first-position accessors: count at 4, parts begin at
    /// 40, and scalars from 88 to 128.
    /// </summary>
    unsafe internal static int FirstPositionForwardCount(CTs2DBicycleFirstPositionFollowForward* self) => *(int*)((nint)self + 4);
    unsafe internal static CTsPoint* GetFirstPositionForwardPart(CTs2DBicycleFirstPositionFollowForward* self, CTsPoint* result, int partID) {
        // partID 3 with a parts begin of 2000 reads the point at 2072; partID is not
        // range-checked.
        CTsPoint* part = (CTsPoint*)(partID * 24 + *(int*)((nint)self + 40));
        *(double*)result = *(double*)part;
        *(double*)((nint)result + 8) = *(double*)((nint)part + 8);
        *(double*)((nint)result + 16) = *(double*)((nint)part + 16);
        return result;
    }
    unsafe internal static double FirstPositionForwardSpeed(CTs2DBicycleFirstPositionFollowForward* self) => *(double*)((nint)self + 88);
    unsafe internal static double FirstPositionForwardAcceleration(CTs2DBicycleFirstPositionFollowForward* self) => *(double*)((nint)self + 96);
    unsafe internal static double FirstPositionForwardHeading(CTs2DBicycleFirstPositionFollowForward* self) => *(double*)((nint)self + 120);
    unsafe internal static double FirstPositionForwardCurvature(CTs2DBicycleFirstPositionFollowForward* self) => *(double*)((nint)self + 128);
    unsafe internal static double FirstPositionForwardDistance(CTs2DBicycleFirstPositionFollowForward* self) => *(double*)((nint)self + 104);
    unsafe internal static double FirstPositionForwardOffset(CTs2DBicycleFirstPositionFollowForward* self) => *(double*)((nint)self + 112);
    /// <summary>
    /// Returns the movement description pointer stored at offset 4; this is a stored pointer, not
    /// an embedded object.
    /// </summary>
    unsafe internal static Ts.Engine.IMovementDescription* TurnSteeringMovement(Ts.Engine.CTurnSectionSteering* self) => (Ts.Engine.IMovementDescription*)(*(int*)((nint)self + 4));
    /// <summary>
    /// The assembly is embedded at offset 8, and the next two helpers read counts from that same
    /// address.
    /// </summary>
    unsafe internal static Ts.Engine.CAssembly* TurnSteeringAssembly(Ts.Engine.CTurnSectionSteering* self) => (Ts.Engine.CAssembly*)((nint)self + 8);
    unsafe internal static int TurnAssemblyPartCount(Ts.Engine.CTurnSectionSteering* self) => GetUnitCount((Ts.Engine.CAssembly*)((nint)self + 8));
    unsafe internal static int TurnAssemblyPartTotal(Ts.Engine.CTurnSectionSteering* self) => GetUnitTotal((Ts.Engine.CAssembly*)((nint)self + 8));
    /// <summary>
    /// Returns the polyline embedded at offset 56, between the assembly at 8 and the steering index
    /// at 84.
    /// </summary>
    unsafe internal static CTsPolyline* TurnSteeringPath(Ts.Engine.CTurnSectionSteering* self) => (CTsPolyline*)((nint)self + 56);
    unsafe internal static void ReadTurnSteeringJson(Ts.Engine.CTurnSectionSteering* self, GrJson.Value* root) {
    }
    unsafe internal static void WriteTurnSteeringJson(Ts.Engine.CTurnSectionSteering* self, GrJson.Value* root) {
    }
    /// <summary>
    /// Resets the assembly and empties the double list at offset 112. The steering index at 84 and
    /// the point at 88 keep their values.
    /// </summary>
    unsafe internal static void ResetTurnSteering(Ts.Engine.CTurnSectionSteering* self) {
        ResetAssembly((Ts.Engine.CAssembly*)((nint)self + 8));
        ClearDoubleList((std.DoubleVector*)((nint)self + 112));
    }
    /// <summary>
    /// Copies _Right's doubles into self. It reuses the existing storage when capacity allows, and
    /// replaces the buffer only when _Right has more elements than the capacity. Assigning a vector
    /// to itself is a no-op.
    /// </summary>
    unsafe internal static std.DoubleVector* AssignDoubleList(std.DoubleVector* self, std.DoubleVector* _Right) {
        if (self != _Right) {
            OrphanAll((std._Container_base0*)self);
            int rightEnd = *(int*)((nint)_Right + 4);
            int rightBegin = *(int*)_Right;
            int rightCount = rightEnd - rightBegin >> 3;
            // An empty source clears self rather than copying zero bytes.
            if (rightCount == 0) {
                ClearDoubleList(self);
            }
            else {
                int begin = *(int*)self;
                int count = *(int*)((nint)self + 4) - begin >> 3;
                // Handles a source that fits within the current length. For example, self holds 5
                // doubles and _Right holds 3: all 3 are moved to begin, and end becomes begin +
                // 24.
                if ((uint)rightCount <= (uint)count) {
                    memmove((void*)begin, (void*)rightBegin, (uint)(rightEnd - rightBegin >> 3 << 3));
                    *(int*)((nint)self + 4) = (*(int*)((nint)_Right + 4) - *(int*)_Right >> 3) * 8 + *(int*)self;
                }
                else if ((uint)rightCount <= (uint)(*(int*)((nint)self + 8) - begin >> 3)) {
                    double* middle = (double*)(count * 8 + rightBegin);
                    CopyDoubleRange((double*)rightBegin, middle, (double*)begin);
                    double* end = (double*)(*(int*)((nint)self + 4));
                    uint byteCount = (uint)(int)((*(int*)((nint)_Right + 4) - (nint)middle >> 3) * 8);
                    *(int*)((nint)self + 4) = (int)((nint)memmove((void*)end, (void*)middle, byteCount) + (int)byteCount);
                }
                else {
                    // Handles a source larger than the capacity. The old buffer is freed before a
                    // new one sized for _Right's count is allocated.
                    if (begin != 0) {
                        delete((void*)begin);
                    }
                    uint newCount = (uint)(*(int*)((nint)_Right + 4) - *(int*)_Right >> 3);
                    // End is written only when AllocateDoubleList returns true.
                    if (AllocateDoubleList(self, newCount)) {
                        *(int*)((nint)self + 4) = (int)CopyDoubleBuffer(self, (double*)(*(int*)_Right), (double*)(*(int*)((nint)_Right + 4)), (double*)(*(int*)self));
                    }
                }
            }
        }
        return self;
    }
    /// <summary>
    /// Moves whole doubles with overlap allowed and returns _Dest plus the byte count, one past the
    /// last written double.
    /// </summary>
    unsafe internal static double* CopyDoubleRange(double* _First, double* _Last, double* _Dest) {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 3) * 8);
        memmove((void*)_Dest, (void*)_First, byteCount);
        return (double*)((int)byteCount + (nint)_Dest);
    }
    /// <summary>
    /// Returns memmove's result plus the byte count, which is one past the last double copied into
    /// _Ptr.
    /// </summary>
    unsafe internal static double* CopyDoubleBuffer(std.DoubleVector* self, double* _First, double* _Last, double* _Ptr) {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 3) * 8);
        return (double*)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }
    /// <summary>
    /// Writes all three coordinates and returns self so the call can be chained.
    /// </summary>
    unsafe internal static CTsPoint* SetPoint3(CTsPoint* self, double inX, double inY, double inZ) {
        *(double*)self = inX;
        *(double*)((nint)self + 8) = inY;
        *(double*)((nint)self + 16) = inZ;
        return self;
    }
    unsafe internal static void CopyTurnSimulationState(Ts.Engine.ITurnSimulation* self, Ts.Engine.ITurnSimulation* other) {
    }
    /// <summary>
    /// The error handler is embedded at offset 80, so callers get the simulation's own handler.
    /// </summary>
    unsafe internal static Ts.CErrHandler* TurnSimulationErrorHandler(Ts.Engine.CTurnSimulation2d* self) => (Ts.CErrHandler*)((nint)self + 80);
    unsafe internal static void ReadTurnSimulationJson(Ts.Engine.CTurnSimulation2d* self, GrJson.Value* root) {
    }
    unsafe internal static void WriteTurnSimulationJson(Ts.Engine.CTurnSimulation2d* self, GrJson.Value* root) {
    }
    /// <summary>
    /// The three lists begin at offsets 32, 48 and 64, sixteen bytes apart, and each holds 4-byte
    /// entries. With begin 1000 and end 1020, the count is 5.
    /// </summary>
    unsafe internal static int TurnSimulationFirstCount(Ts.Engine.CTurnSimulation2d* self) => *(int*)((nint)self + 32 + 4) - *(int*)((nint)self + 32) >> 2;
    unsafe internal static int TurnSimulationSecondCount(Ts.Engine.CTurnSimulation2d* self) => *(int*)((nint)self + 48 + 4) - *(int*)((nint)self + 48) >> 2;
    unsafe internal static int TurnSimulationThirdCount(Ts.Engine.CTurnSimulation2d* self) => *(int*)((nint)self + 64 + 4) - *(int*)((nint)self + 64) >> 2;
    /// <summary>
    /// Segments are 16-byte elements in the vector at offset 4, and geometries are 28-byte
    /// polylines in the vector at offset 20.
    /// </summary>
    unsafe internal static int PathEnvelopeSegmentCount(CTsPathEnvelope2d* self) => *(int*)((nint)self + 4 + 4) - *(int*)((nint)self + 4) >> 4;
    unsafe internal static int PathEnvelopeGeometryCount(CTsPathEnvelope2d* self) => (*(int*)((nint)self + 20 + 4) - *(int*)((nint)self + 20)) / 28;
    /// <summary>
    /// Computes the geometry's address as begin + geomID * 28 with no range check.
    /// </summary>
    unsafe internal static CTsPolyline* PathEnvelopeGeometryAt(CTsPathEnvelope2d* self, int geomID) => (CTsPolyline*)(geomID * 28 + *(int*)((nint)self + 20));
    /// <summary>
    /// Initializes only the point at offset 8; the other fields of the position are left as they
    /// were.
    /// </summary>
    unsafe internal static _tagEnvelopePathPosition2D* ResetEnvelopePathPosition(_tagEnvelopePathPosition2D* self) {
        InitPoint((CTsPoint*)((nint)self + 8));
        return self;
    }
    /// <summary>
    /// Forwards to AssignString and returns its result.
    /// </summary>
    unsafe internal static StdString* AssignPathList(StdString* self, StdString* _Right) => AssignString(self, _Right);
    /// <summary>
    /// Releases a vector of CError objects, running their element destruction before freeing the
    /// buffer.
    /// </summary>
    unsafe internal static void ReleaseErrorList(std.ErrorVector* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            // Every element in [begin, end) is destroyed using the allocator at offset 12, and
            // only then is the storage freed.
            DestroyErrorRange((CError*)(*(int*)self), (CError*)(*(int*)((nint)self + 4)), (ErrorAllocator*)((nint)self + 12), default(std._Nonscalar_ptr_iterator_tag));
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// Frees the array of turn-section pointers only; the sections they point to are not touched
    /// here.
    /// </summary>
    unsafe internal static void ReleaseTurnSectionList(TurnSectionList* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// Appends a 4-byte turn-section pointer, using the same aliasing test, index capture and
    /// reserve order as PushBackCurve.
    /// </summary>
    unsafe internal static void PushBackTurnSection(TurnSectionList* self, Ts.Engine.ITurnSection** _Val) {
        uint last = (uint)(*(int*)((nint)self + 4));
        bool inside = !((nuint)(nint)_Val >= last) && !((uint)(*(int*)self) > (nuint)(nint)_Val);
        if (inside) {
            // _Val at begin + 12 shifted right by 2 gives index 3, which is re-derived from the
            // current begin after reserving.
            nint index = (nint)_Val - *(int*)self >> 2;
            if ((int)last == *(int*)((nint)self + 8)) {
                ReserveTurnSections(self, 1u);
            }
            Ts.Engine.ITurnSection** source = (Ts.Engine.ITurnSection**)(index * 4 + *(int*)self);
            Ts.Engine.ITurnSection** target = (Ts.Engine.ITurnSection**)(*(int*)((nint)self + 4));
            bool constructed = false;
            try {
                if (target != null) {
                    *(int*)target = *(int*)source;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)target, (void*)target);
                }
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
        }
        else {
            if ((int)last == *(int*)((nint)self + 8)) {
                ReserveTurnSections(self, 1u);
            }
            Ts.Engine.ITurnSection** target = (Ts.Engine.ITurnSection**)(*(int*)((nint)self + 4));
            bool constructed = false;
            try {
                if (target != null) {
                    *(int*)target = *(int*)_Val;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)target, (void*)target);
                }
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
        }
    }
    /// <summary>
    /// Frees the pointer buffer and zeroes begin, end and capacity; the pointed-to sections are not
    /// released.
    /// </summary>
    unsafe internal static void ReleaseTurnSectionPtrs(std.TurnSectionPtrVector* self) {
        if (*(int*)self != 0) {
            OrphanAll((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
}
