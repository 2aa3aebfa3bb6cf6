/*
 * Links native drawing-element structs, read at fixed byte offsets through pointers, to managed
 * Revit and WPF objects. Managed objects are reached through GCHandle values kept as 32-bit ints
 * in handle slots. AllocateHandleSlot creates a handle with no target, StoreCategoryNameMap sets
 * its target, the load and get methods cast the target back, and the Free methods release the
 * handle and zero the slot. A slot must therefore be allocated before anything is stored in it,
 * and freed once when it is no longer needed. Parameter blocks, groups and arcs are cloned by one
 * pattern: raw native allocation, copy construction, and deletion of the buffer if construction
 * throws. Length conversion, element-type mask tests and an in-place range rotation are standalone
 * helpers, and arc point edits set a flag at offset 80 that makes GetArcBoundingBox rebuild its
 * cached box.
 */
using ColorList = std.ColorList;
using StdString = std.StdString;
#pragma warning disable 1591

internal static partial class Module1
{
        /// <summary>
        /// Reads the 32-bit handle value stored at the start of the slot, converts it back into a
        /// GCHandle and casts the handle's target to a Category. The slot must hold a live handle,
        /// because converting a zero value to a GCHandle throws. The cast throws if the target is
        /// an object of another type.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal unsafe static global::Autodesk.Revit.DB.Category GetCategoryFromHandle(CategoryHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                return (global::Autodesk.Revit.DB.Category)handle.Target;
        }
        /// <summary>
        /// Takes the same steps as GetCategoryFromHandle, so both return the same object for the
        /// same slot.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal unsafe static global::Autodesk.Revit.DB.Category ReadCategoryHandle(CategoryHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                return (global::Autodesk.Revit.DB.Category)handle.Target;
        }
        /// <summary>
        /// Allocates a normal GCHandle with no target yet and writes its value into the slot, so
        /// that StoreCategoryNameMap can set the target later. The slot pointer is returned so the
        /// call can be chained. Each handle made here stays allocated until FreeHandleSlot releases
        /// it.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal unsafe static CategoryNameMapHandle* AllocateHandleSlot(CategoryNameMapHandle* e)
        {
                System.IntPtr handlePointer = (System.IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(null);
                *(int*)e = handlePointer.ToInt32();
                return e;
        }
        /// <summary>
        /// Frees the handle and then zeroes the slot. Call it once for each AllocateHandleSlot,
        /// because a second call would read the zeroed slot, and converting zero to a GCHandle
        /// throws.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal unsafe static void FreeHandleSlot(CategoryNameMapHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                handle.Free();
                *(int*)e = 0;
        }
        /// <summary>
        /// Replaces the target of the handle already in the slot, so AllocateHandleSlot must have
        /// filled the slot first. The handle value in the slot does not change, and the map stays
        /// reachable through the handle until the slot is freed.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal unsafe static CategoryNameMapHandle* StoreCategoryNameMap(CategoryNameMapHandle* e, global::Autodesk.Revit.DB.CategoryNameMap t)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                handle.Target = t;
                return e;
        }
        /// <summary>
        /// Casts the target of the slot's handle back to the name map that StoreCategoryNameMap put
        /// there. It returns null if no target has been set yet.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal unsafe static global::Autodesk.Revit.DB.CategoryNameMap LoadCategoryNameMap(CategoryNameMapHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                return (global::Autodesk.Revit.DB.CategoryNameMap)handle.Target;
        }
        /// <summary>
        /// Uses the same release pattern as FreeHandleSlot, for a slot that holds the
        /// graphics-style dictionary.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal unsafe static void FreeStyleHandle(GraphicsStyleMapHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                handle.Free();
                *(int*)e = 0;
        }
        /// <summary>
        /// Returns the dictionary object that the handle targets, keyed by string, so any change
        /// made through the result is seen by every other holder of the same handle.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal unsafe static global::System.Collections.Generic.Dictionary<string, global::Autodesk.Revit.DB.GraphicsStyle> LoadGraphicsStyleMap(GraphicsStyleMapHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                return (global::System.Collections.Generic.Dictionary<string, global::Autodesk.Revit.DB.GraphicsStyle>)handle.Target;
        }
        /// <summary>
        /// Copies the two 32-bit words of the source element pointer into the destination. A null
        /// destination is skipped, so nothing is written and nothing is read from the source.
        /// </summary>
        internal unsafe static void CopyConstructAt(ElementPointerAllocator* _Alval, ElementPointer* _Pdest, ElementPointer* _Src)
        {
                if (_Pdest == null)
                {
                        return;
                }
                *(int*)_Pdest = *(int*)_Src;
                *(int*)((byte*)_Pdest + 4) = *(int*)((byte*)_Src + 4);
        }
        internal unsafe static void ReleaseUnits(CGrUnits* e)
        {
        }
        /// <summary>
        /// Converts value from inUnitType into the unit type stored at offset 4 of the units
        /// object. For example, 2 inches with a Millimeters target gives 2 * 25.4 = 50.8.
        /// </summary>
        internal unsafe static double ConvertUnitValue(CGrUnits* e, CGrUnits.eUnitType inUnitType, double value)
        {
                return ConvertLength(inUnitType, value, *(CGrUnits.eUnitType*)((byte*)e + 4));
        }
        /// <summary>
        /// Picks the factor by the input unit first and then by the output unit. Converting a unit
        /// to itself returns value unchanged, and so does any pair where either unit is not one of
        /// the five listed.
        /// </summary>
        internal static double ConvertLength(CGrUnits.eUnitType inUnitType, double value, CGrUnits.eUnitType outUnitType)
        {
                if (inUnitType == CGrUnits.eUnitType.Inches)
                {
                        switch (outUnitType)
                        {
                        case CGrUnits.eUnitType.Inches:
                                return value;
                        case CGrUnits.eUnitType.Millimeters:
                                return value * 25.4;
                        case CGrUnits.eUnitType.Feet:
                                // Divides by 12, so 24 inches becomes 2 feet.
                                return value * 0.08333333333333333;
                        case CGrUnits.eUnitType.Meters:
                                return value * 0.0254;
                        case CGrUnits.eUnitType.Centimeters:
                                return value * 2.54;
                        default:
                                return value;
                        }
                }
                if (inUnitType == CGrUnits.eUnitType.Millimeters)
                {
                        switch (outUnitType)
                        {
                        case CGrUnits.eUnitType.Inches:
                                return value * 0.03937007874015748;
                        case CGrUnits.eUnitType.Millimeters:
                                return value;
                        case CGrUnits.eUnitType.Feet:
                                return value * 0.0032808398950131233;
                        case CGrUnits.eUnitType.Meters:
                                return value * 0.001;
                        case CGrUnits.eUnitType.Centimeters:
                                return value * 0.1;
                        default:
                                return value;
                        }
                }
                if (inUnitType == CGrUnits.eUnitType.Feet)
                {
                        switch (outUnitType)
                        {
                        case CGrUnits.eUnitType.Inches:
                                return value * 12.0;
                        case CGrUnits.eUnitType.Millimeters:
                                // Uses 12 * 25.4, so 10 feet gives about 3048 millimetres.
                                return value * 304.79999999999995;
                        case CGrUnits.eUnitType.Feet:
                                return value;
                        case CGrUnits.eUnitType.Meters:
                                return value * 0.30479999999999996;
                        case CGrUnits.eUnitType.Centimeters:
                                return value * 30.479999999999997;
                        default:
                                return value;
                        }
                }
                if (inUnitType == CGrUnits.eUnitType.Meters)
                {
                        switch (outUnitType)
                        {
                        case CGrUnits.eUnitType.Inches:
                                return value * 39.37007874015748;
                        case CGrUnits.eUnitType.Millimeters:
                                return value * 1000.0;
                        case CGrUnits.eUnitType.Feet:
                                return value * 3.2808398950131235;
                        case CGrUnits.eUnitType.Meters:
                                return value;
                        case CGrUnits.eUnitType.Centimeters:
                                return value * 100.0;
                        default:
                                return value;
                        }
                }
                // This switch has no default, so an unlisted output unit falls through to the
                // final return and value comes back unchanged.
                if (inUnitType == CGrUnits.eUnitType.Centimeters)
                {
                        switch (outUnitType)
                        {
                        case CGrUnits.eUnitType.Inches:
                                return value * 0.3937007874015748;
                        case CGrUnits.eUnitType.Millimeters:
                                return value * 10.0;
                        case CGrUnits.eUnitType.Feet:
                                return value * 0.03280839895013123;
                        case CGrUnits.eUnitType.Meters:
                                return value * 0.01;
                        case CGrUnits.eUnitType.Centimeters:
                                return value;
                        }
                }
                // Reached for an input unit outside the five handled above, and for the centimetre
                // case that falls through.
                return value;
        }
        /// <summary>
        /// Allocates 120 bytes with the native new, copy-constructs the client parameters from e
        /// into that memory, and returns the new object typed as the base parameter struct.
        /// </summary>
        internal unsafe static CGrDcParams* CloneDrawingContextParams(CGrCliDcParams* e)
        {
                CGrCliDcParams* memory = (CGrCliDcParams*)@new(120u);
                CGrCliDcParams* result = null;
                bool constructed = false;
                try
                {
                        if (memory != null)
                        {
                                result = ConstructCliDcParams(memory, e);
                        }
                        // constructed is set after the constructor call, so an exception from ConstructCliDcParams
                        // leaves it false and the finally block deletes the raw buffer. When the
                        // allocation returned null, result stays null and null is returned.
                        constructed = true;
                }
                finally
                {
                        if (!constructed)
                        {
                                delete((void*)memory);
                        }
                }
                // The same object is reinterpreted as the base parameter type. A failed allocation
                // gives null here.
                return (CGrDcParams*)result;
        }
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal unsafe static void FreeCanvasHandle(CanvasHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                handle.Free();
                *(int*)e = 0;
        }
        [System.Security.SecuritySafeCritical]
        internal unsafe static global::System.Windows.Controls.Canvas GetCanvasFromHandle(CanvasHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                return (global::System.Windows.Controls.Canvas)handle.Target;
        }
        /// <summary>
        /// Maps each element type to its flag in the bitmap enum, so one mask can test several
        /// types at once. Any type not listed maps to 0, which matches no mask.
        /// </summary>
        internal static CGrElement.ElementTypeBitmap ConvertElementType(CGrElement.ElementType type)
        {
                switch (type)
                {
                case CGrElement.ElementType.Line:
                        return CGrElement.ElementTypeBitmap.Line;
                case CGrElement.ElementType.Arc:
                        return CGrElement.ElementTypeBitmap.Arc;
                case CGrElement.ElementType.Circle:
                        return CGrElement.ElementTypeBitmap.Circle;
                case CGrElement.ElementType.Polyline:
                        return CGrElement.ElementTypeBitmap.Polyline;
                case CGrElement.ElementType.ElementBlock:
                        return CGrElement.ElementTypeBitmap.ElementBlock;
                case CGrElement.ElementType.Group:
                        return CGrElement.ElementTypeBitmap.Group;
                case CGrElement.ElementType.Text:
                        return CGrElement.ElementTypeBitmap.Text;
                case CGrElement.ElementType.Dimension:
                        return CGrElement.ElementTypeBitmap.Dimension;
                default:
                        return 0;
                }
        }
        /// <summary>
        /// True when the type's flag is set in typeBitmap. For example, a mask with the Line and
        /// Arc flags set passes Line and Arc but not Text. A type that ConvertElementType maps to 0
        /// always gives false.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static bool CheckElementType(CGrElement.ElementType type, int typeBitmap)
        {
                return (ConvertElementType(type) & (CGrElement.ElementTypeBitmap)typeBitmap) != 0;
        }
        /// <summary>
        /// Two parameter blocks are equal when CompareNoCase finds the strings at offset 20 equal,
        /// the signed bytes at offset 16 match, and the doubles at offset 8 differ by at most 1e-6.
        /// For example, 1.0 and 1.0000005 compare equal, but 1.0 and 1.00001 do not. The later
        /// tests are skipped once the string test fails.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool DrawingContextParamsEquals(CGrDcParams* e, CGrDcParams* rhs)
        {
                return CompareNoCase((CStringW*)((byte*)e + 20), GetCStringChars((NativeCString*)((byte*)rhs + 20))) == 0 && *(sbyte*)((byte*)e + 16) == *(sbyte*)((byte*)rhs + 16) && System.Math.Abs(*(double*)((byte*)e + 8) - *(double*)((byte*)rhs + 8)) <= 1E-06;
        }
        /// <summary>
        /// Treats the word at offset 120 as a begin pointer and the word at offset 124 as an end
        /// pointer. Shifting their byte difference right by 2 divides by the 4-byte pointer size,
        /// so a begin of 0x1000 and an end of 0x100C give 3 elements.
        /// </summary>
        internal unsafe static int GetGroupElementCount(CGrGroup* e)
        {
                return ((int)(*(CGrElement***)((byte*)e + 120 + 4)) - *(int*)((byte*)e + 120)) >> 2;
        }
        internal unsafe static CGrElement.ElementType GetGroupElementType(CGrGroup* e)
        {
                return CGrElement.ElementType.Group;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool IsGroupSelectable(CGrGroup* e)
        {
                return true;
        }
        internal unsafe static CTsElement* GetGroupOwner(CGrGroup* e)
        {
                return null;
        }
        /// <summary>
        /// Allocates 144 bytes and copy-constructs the group from e into them, deleting the buffer
        /// if construction throws. It then passes the source, copyId and the clone to CopyElementId
        /// before returning the clone typed as a base element.
        /// </summary>
        internal unsafe static CGrElement* CloneGroup(CGrGroup* e, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyId)
        {
                CGrGroup* memory = (CGrGroup*)@new(144u);
                CGrGroup* clone = null;
                bool constructed = false;
                try
                {
                        if (memory != null)
                        {
                                clone = ConstructGroup(memory, e);
                        }
                        constructed = true;
                }
                finally
                {
                        if (!constructed)
                        {
                                delete((void*)memory);
                        }
                }
                CopyElementId((CGrElement*)e, copyId, (CGrElement*)clone);
                return (CGrElement*)clone;
        }
        /// <summary>
        /// Runs the base display update (UpdateGrElementDisplay) with true as the second argument, passing the
        /// same parameters along.
        /// </summary>
        internal unsafe static int UpdateGroupDisplay(CGrGroup* e, CGrDcParams* pDcParams)
        {
                return UpdateGrElementDisplay((CGrElement*)e, true, pDcParams);
        }
        /// <summary>
        /// Rotates the range [_First, _Last) left in place, so that the element at _Mid ends up at
        /// _First, by following cycles of positions that are shift apart. The Euclidean loop leaves
        /// the number of cycles, gcd(count, shift), in cycles. For example, count 6 and shift 4 go
        /// 6 % 4 = 2, then 4 % 2 = 0, which leaves 2 cycles of three positions each.
        /// </summary>
        internal unsafe static void RotateElementRange(CGrElement** _First, CGrElement** _Mid, CGrElement** _Last, int* __unnamed003, CGrElement** __unnamed004)
        {
                int shift = (int)(_Mid - _First);
                int count = (int)(_Last - _First);
                int cycles = count;
                int divisor = shift;
                if (shift != 0)
                {
                        int remainder;
                        do
                        {
                                remainder = cycles % divisor;
                                cycles = divisor;
                                divisor = remainder;
                        }
                        while (remainder != 0);
                }
                // An empty range, a shift of 0, or a shift equal to count leaves cycles at 0 or at
                // count, so the range is left as it is.
                if (cycles < count && 0 < cycles)
                {
                        // Each cycle starts at its own hole, working down from _First + gcd to
                        // _First + 1. With shift 4 and count 6, the cycles visit positions 2, 0, 4
                        // and then 1, 5, 3, which together cover every slot.
                        CGrElement** hole = _First + cycles;
                        do
                        {
                                CGrElement** current = hole;
                                CGrElement** next = hole + shift;
                                // The first step wraps to _First when it lands exactly on _Last.
                                if (next == _Last)
                                {
                                        next = _First;
                                }
                                do
                                {
                                        // Swaps the current slot with the one shift places ahead.
                                        // Repeating the swap carries the hole's original value
                                        // around the cycle until the walk comes back to hole.
                                        CGrElement* moved = *current;
                                        *current = *next;
                                        *next = moved;
                                        current = next;
                                        int remaining = (int)(_Last - next);
                                        // Advances by shift modulo count without dividing. When
                                        // exactly shift slots remain, the wrap goes to _First + 0
                                        // instead of pointing at _Last.
                                        if (shift < remaining)
                                        {
                                                next = next + shift;
                                        }
                                        else
                                        {
                                                next = _First + (shift - remaining);
                                        }
                                }
                                while (next != hole);
                                // After a finished cycle, the next one starts one slot lower.
                                cycles--;
                                hole--;
                        }
                        while (cycles > 0);
                }
        }
        internal unsafe static CGrElement* CreateElement(CGrFactory* e, AcDbObject* @object)
        {
                return null;
        }
        internal unsafe static CGrElement* CreateElement(CGrFactory* e, int* elementDescr)
        {
                return null;
        }
        internal unsafe static CGrElement* CreateElementBySessionId(CGrFactory* e, ulong sessionId)
        {
                return null;
        }
        internal unsafe static CGrLine* CreateLineBySessionId(CGrFactory* e, ulong sessionId)
        {
                return null;
        }
        internal unsafe static CGrElement* CreateElementByPersistentId(CGrFactory* e, ulong persistentId)
        {
                return null;
        }
        internal unsafe static CGrElement* CreateElement(CGrFactory* e, CTsPoint* point)
        {
                return null;
        }
        internal unsafe static DrawingContext* CreateDcForLine(CGrFactory* e, CGrDcParams* pDcParams, CGrLine* pLine)
        {
                return null;
        }
        internal unsafe static DrawingContext* CreateDcForArc(CGrFactory* e, CGrDcParams* pDcParams, ArcElement* pArc)
        {
                return null;
        }
        internal unsafe static DrawingContext* CreateDcForCircle(CGrFactory* e, CGrDcParams* pDcParams, CGrCircle* pCircle)
        {
                return null;
        }
        internal unsafe static DrawingContext* CreateDcForPolyline(CGrFactory* e, CGrDcParams* pDcParams, CGrPolyline* pPolyline)
        {
                return null;
        }
        internal unsafe static DrawingContext* CreateDcForBlock(CGrFactory* e, CGrDcParams* pDcParams, CGrElementBlock* pElementBlock)
        {
                return null;
        }
        internal unsafe static DrawingContext* CreateDcForGroup(CGrFactory* e, CGrDcParams* pDcParams, CGrGroup* pGroup)
        {
                return null;
        }
        internal unsafe static DrawingContext* CreateDcForText(CGrFactory* e, CGrDcParams* pDcParams, CGrText* pText)
        {
                return null;
        }
        internal unsafe static DrawingContext* CreateDcForHatch(CGrFactory* e, CGrDcParams* pDcParams, CGrHatch* pHatch)
        {
                return null;
        }
        internal unsafe static CGrLayer* CreateLayer(CGrFactory* e, CStringW* layerName)
        {
                return null;
        }
        internal unsafe static CGrLayerTable* GetLayerTable(CGrFactory* e)
        {
                return null;
        }
        internal unsafe static CGrBlockLibrary* GetBlockLibrary(CGrFactory* e, CStringW* libName)
        {
                return null;
        }
        /// <summary>
        /// Frees the list's buffer if its first word is non-null, after OrphanAllIterators runs on the container.
        /// All three words are then zeroed so the list reads as empty and a second call does no
        /// double free. It always reports success.
        /// </summary>
        internal unsafe static int ClearColorList(CGrFactory* e, ColorList* colorList)
        {
                if (*(int*)colorList != 0)
                {
                        OrphanAllIterators((std._Container_base0*)colorList);
                        delete(*(int*)colorList);
                }
                *(int*)colorList = 0;
                *(int*)((byte*)colorList + 4) = 0;
                *(int*)((byte*)colorList + 8) = 0;
                return 1;
        }
        internal unsafe static CGrUnits* CreateUnits(CGrFactory* e)
        {
                return null;
        }
        [System.Security.SecuritySafeCritical]
        internal unsafe static global::System.Windows.Controls.Canvas ReadCanvasHandle(CanvasHandle* e)
        {
                System.IntPtr handlePointer = new System.IntPtr(*(int*)e);
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
                return (global::System.Windows.Controls.Canvas)handle.Target;
        }
        internal unsafe static global::Autodesk.Revit.DB.Element GetLineElement(CGrRevitLineDc* e)
        {
                return LineDcHostElement(e);
        }
        internal unsafe static global::Autodesk.Revit.DB.Element GetArcElement(CGrRevitArcDc* e)
        {
                return ArcDcHostElement(e);
        }
        internal unsafe static global::Autodesk.Revit.DB.Element GetCircleElement(CGrRevitCircleDc* e)
        {
                return CircleDcHostElement(e);
        }
        internal unsafe static void SetPolylineElement(CGrRevitPolylineDc* e, global::Autodesk.Revit.DB.Element pElement)
        {
                SetDcHostElement(e, pElement);
        }
        internal unsafe static global::Autodesk.Revit.DB.Element GetPolylineElement(CGrRevitPolylineDc* e)
        {
                return PolylineDcHostElement(e);
        }
        /// <summary>
        /// PolylineDcHostElement is called only for its effect. Its result is discarded, and 0 is always returned.
        /// </summary>
        internal unsafe static int RefreshPolylineElement(CGrRevitPolylineDc* e)
        {
                PolylineDcHostElement(e);
                return 0;
        }
        /// <summary>
        /// Copies the three doubles at offsets 120, 128 and 136 of the block into the caller's
        /// point, and returns that same pointer so the call can be nested in an expression.
        /// </summary>
        internal unsafe static CTsPoint* GetBlockOrigin(CGrElementBlock* e, CTsPoint* origin)
        {
                *(double*)origin = *(double*)((byte*)e + 120);
                *(double*)((byte*)origin + 8) = *(double*)((byte*)e + 120 + 8);
                *(double*)((byte*)origin + 16) = *(double*)((byte*)e + 120 + 16);
                return origin;
        }
        /// <summary>
        /// Same as GetBlockOrigin, but reads the scale, the three doubles at offset 152.
        /// </summary>
        internal unsafe static CTsVector* GetBlockScale(CGrElementBlock* e, CTsVector* scale)
        {
                *(double*)scale = *(double*)((byte*)e + 152);
                *(double*)((byte*)scale + 8) = *(double*)((byte*)e + 152 + 8);
                *(double*)((byte*)scale + 16) = *(double*)((byte*)e + 152 + 16);
                return scale;
        }
        internal unsafe static global::Autodesk.Revit.DB.Element GetBlockElement(CGrRevitBlockDc* e)
        {
                return BlockDcHostElement(e);
        }
        /// <summary>
        /// The width is the text height at offset 144 multiplied by the length GetCStringLength returns for the
        /// string at offset 160. If that length is 0, the width is 0.
        /// </summary>
        internal unsafe static double GetTextWidth(CGrText* e)
        {
                // For example, a height of 2.5 with a string of length 4 gives a width of 10.0.
                int value = GetCStringLength((NativeCString*)((byte*)e + 160));
                return *(double*)((byte*)e + 144) * value;
        }
        internal unsafe static global::Autodesk.Revit.DB.Element GetTextElement(CGrRevitTextDc* e)
        {
                return TextDcHostElement(e);
        }
        /// <summary>
        /// Starts from Meters, so any display unit not listed below comes back as Meters. Both feet
        /// forms map to Feet, both inch forms map to Inches, and the combined
        /// metres-and-centimetres unit counts as Meters.
        /// </summary>
        internal unsafe static CGrUnits.eUnitType ConvertDisplayUnit(CGrRevitUnits* e, global::System.Enum pDisplayUnitType)
        {
                CGrUnits.eUnitType result = CGrUnits.eUnitType.Meters;
                if ((global::Autodesk.Revit.DB.DisplayUnitType)pDisplayUnitType == global::Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_FEET)
                {
                        result = CGrUnits.eUnitType.Feet;
                }
                else if ((global::Autodesk.Revit.DB.DisplayUnitType)pDisplayUnitType == global::Autodesk.Revit.DB.DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES)
                {
                        result = CGrUnits.eUnitType.Feet;
                }
                else if ((global::Autodesk.Revit.DB.DisplayUnitType)pDisplayUnitType == global::Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_INCHES)
                {
                        result = CGrUnits.eUnitType.Inches;
                }
                else if ((global::Autodesk.Revit.DB.DisplayUnitType)pDisplayUnitType == global::Autodesk.Revit.DB.DisplayUnitType.DUT_FRACTIONAL_INCHES)
                {
                        result = CGrUnits.eUnitType.Inches;
                }
                else if ((global::Autodesk.Revit.DB.DisplayUnitType)pDisplayUnitType == global::Autodesk.Revit.DB.DisplayUnitType.DUT_METERS)
                {
                        result = CGrUnits.eUnitType.Meters;
                }
                else if ((global::Autodesk.Revit.DB.DisplayUnitType)pDisplayUnitType == global::Autodesk.Revit.DB.DisplayUnitType.DUT_CENTIMETERS)
                {
                        result = CGrUnits.eUnitType.Centimeters;
                }
                else if ((global::Autodesk.Revit.DB.DisplayUnitType)pDisplayUnitType == global::Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS)
                {
                        result = CGrUnits.eUnitType.Millimeters;
                }
                else if ((global::Autodesk.Revit.DB.DisplayUnitType)pDisplayUnitType == global::Autodesk.Revit.DB.DisplayUnitType.DUT_METERS_CENTIMETERS)
                {
                        result = CGrUnits.eUnitType.Meters;
                }
                return result;
        }
        internal unsafe static void SetSource(DrawingContext* e, AcDbEntity* entity)
        {
        }
        internal unsafe static void SetSource(DrawingContext* e, AcDbObject* @object)
        {
        }
        internal unsafe static void SetSource(DrawingContext* e, int* elementDescr)
        {
        }
        internal unsafe static void SetSource(DrawingContext* e, global::Autodesk.Revit.DB.Element pElement)
        {
        }
        internal unsafe static void SetSource(DrawingContext* e, global::Autodesk.Revit.DB.Element pElement, global::Autodesk.Revit.DB.GeometryObject pGeometryObject)
        {
        }
        internal unsafe static void SetSource(DrawingContext* e, global::System.Collections.Generic.IList<global::Autodesk.Revit.DB.Reference> pReferences)
        {
        }
        internal unsafe static global::Autodesk.Revit.DB.Element GetDcElement(DrawingContext* e)
        {
                return null;
        }
        internal unsafe static void SetSessionId(DrawingContext* e, ulong sessionId)
        {
        }
        internal unsafe static void SetPersistentId(DrawingContext* e, ulong persistentId)
        {
        }
        internal unsafe static AcDbEntity* GetDcEntity(DrawingContext* e)
        {
                return null;
        }
        internal unsafe static AcDbObject* GetDcObject(DrawingContext* e)
        {
                return null;
        }
        internal unsafe static AcDbObject* GetDcOwnerObject(DrawingContext* e)
        {
                return null;
        }
        internal unsafe static int* GetDcDescriptor(DrawingContext* e)
        {
                return null;
        }
        internal unsafe static int* GetDcDescriptorAlt(DrawingContext* e)
        {
                return null;
        }
        internal unsafe static int* GetDcDescriptorOwner(DrawingContext* e)
        {
                return null;
        }
        internal unsafe static int Update(DrawingContext* e)
        {
                return 0;
        }
        internal unsafe static int Update(DrawingContext* e, AcDbEntity* pEntity)
        {
                return 0;
        }
        internal unsafe static int Update(DrawingContext* e, int* pElementDescr)
        {
                return 0;
        }
        internal unsafe static int GetDcCount(DrawingContext* e)
        {
                return 0;
        }
        internal unsafe static int ContainsElement(DrawingContext* e, CGrElement* pElement)
        {
                return 0;
        }
        internal unsafe static int GetElements(DrawingContext* e, CGrElement** pElement)
        {
                return 1;
        }
        internal unsafe static int GetElements(DrawingContext* e, ElementList* elements)
        {
                return 1;
        }
        internal unsafe static int GetBlock(DrawingContext* e, CGrElementBlock** pBlock)
        {
                return 1;
        }
        internal unsafe static int AddElements(DrawingContext* e, CGrElement* element)
        {
                return 1;
        }
        internal unsafe static int AddElements(DrawingContext* e, ElementList* elements)
        {
                return 1;
        }
        /// <summary>
        /// Reports whether the 64-bit key at offset 16 is non-zero.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool HasDcSecondaryKey(DrawingContext* e)
        {
                return *(long*)((byte*)e + 16) != 0L;
        }
        /// <summary>
        /// Zeroes both 64-bit keys at offsets 8 and 16. HasDcSecondaryKey then returns false.
        /// </summary>
        internal unsafe static void ClearDcKeys(DrawingContext* e)
        {
                *(long*)((byte*)e + 16) = 0L;
                *(long*)((byte*)e + 8) = 0L;
        }
        internal unsafe static int GetDcFlagPrimary(DrawingContext* e)
        {
                return 0;
        }
        internal unsafe static int GetDcFlagSecondary(DrawingContext* e)
        {
                return 0;
        }
        internal unsafe static int SetSelected(DrawingContext* e, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool on)
        {
                return 0;
        }
        internal unsafe static void SetSessionIdValue(DrawingContext* e, ulong sessionId)
        {
        }
        internal unsafe static void SetPersistentIdValue(DrawingContext* e, ulong persistentId)
        {
        }
        internal unsafe static void SetId(DrawingContext* e, AcDbObjectId* id)
        {
        }
        /// <summary>
        /// ConstructRect(rect) fills the output rectangle. The drawing context itself is not read.
        /// </summary>
        internal unsafe static CGrRect* GetBoundingRect(DrawingContext* e, CGrRect* rect)
        {
                ConstructRect(rect);
                return rect;
        }
        internal unsafe static int IsElementInDc(DrawingContext* e, CGrElement* pElement)
        {
                return 0;
        }
        internal unsafe static void GroupElements(DrawingContext* e, ElementList* groupElements, CGrElement* pElement)
        {
        }
        internal unsafe static void RemoveElement(DrawingContext* e, CGrElement* pElement)
        {
        }
        internal unsafe static double GetDcScale(DrawingContext* e)
        {
                return 0.0;
        }
        internal unsafe static void SetUniqueId(DrawingContext* e, StdString* uniqueId)
        {
        }
        /// <summary>
        /// Returns the double stored at offset 64 of the arc as the radius, with no calculation.
        /// </summary>
        internal unsafe static double GetArcRadius(CGrLineArc* e)
        {
                return *(double*)((byte*)e + 64);
        }
        internal unsafe static void SetArcCenter(CGrLineArc* e, CTsPoint* center)
        {
        }
        internal unsafe static void SetArcCenter(CGrLineArc* e, double x, double y, double z)
        {
        }
        internal unsafe static void SetArcRadius(CGrLineArc* e, double radius)
        {
        }
        internal unsafe static void SetStartAngle(CGrLineArc* e, double startAngle)
        {
        }
        internal unsafe static void SetSweepAngle(CGrLineArc* e, double sweep)
        {
        }
        /// <summary>
        /// The centre is filled by SetPoint3(center, 0), not read from the arc.
        /// </summary>
        internal unsafe static CTsPoint* GetArcCenter(CGrLineArc* e, CTsPoint* center)
        {
                SetPoint3(center, 0);
                return center;
        }
        internal unsafe static double GetStartAngle(CGrLineArc* e)
        {
                return 0.0;
        }
        internal unsafe static double GetEndAngle(CGrLineArc* e)
        {
                return 0.0;
        }
        internal unsafe static double GetArcLength(CGrLineArc* e)
        {
                return 0.0;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool IsClosed(CGrLineArc* e)
        {
                return false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool IsFullCircle(CGrLineArc* e)
        {
                return false;
        }
        internal unsafe static double GetStartParam(CGrLineArc* e)
        {
                return 0.0;
        }
        internal unsafe static double GetEndParam(CGrLineArc* e)
        {
                return 0.0;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool IsEqual(CGrLineArc* e, ArcElement* rhs)
        {
                return false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool IsEqual(CGrLineArc* e, CGrElement* element)
        {
                return false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool IsEqual(CGrLineArc* e, IGrCurve* pRhs)
        {
                return false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool IsSameArc(CGrLineArc* e, ArcElement* rhs)
        {
                return false;
        }
        internal unsafe static CTsPoint* GetPointAtParam(CGrLineArc* e, CTsPoint* point, double par)
        {
                SetPoint3(point);
                return point;
        }
        internal unsafe static CTsVector* GetStartTangent(CGrLineArc* e, CTsVector* tangent)
        {
                SetVectorComponents(tangent);
                return tangent;
        }
        internal unsafe static CTsVector* GetEndTangent(CGrLineArc* e, CTsVector* tangent)
        {
                SetVectorComponents(tangent);
                return tangent;
        }
        internal unsafe static CTsVector* GetTangentAtParam(CGrLineArc* e, CTsVector* tangent, double par)
        {
                SetVectorComponents(tangent);
                return tangent;
        }
        internal unsafe static double GetClosestPointParam(CGrLineArc* e, CTsPoint* pt, CTsPoint* @out)
        {
                return 0.0;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe static bool TryGetPointAtLength(CGrLineArc* e, CTsPoint* Pt, CTsPoint* root, double* length)
        {
                return false;
        }
        internal unsafe static void ExplodeArc(CGrLineArc* e, ElementList* elements, CGrDcParams* pDcParams)
        {
        }
        internal unsafe static CGrLineArc* ExplodeArc(CGrLineArc* e, CGrDcParams* pDcParams)
        {
                return null;
        }
        /// <summary>
        /// This uses the same pattern with a 200-byte CGrLineArc. The 200 must stay in step with
        /// the arc layout, and it is also used by CloneLineArcAsCurve.
        /// </summary>
        internal unsafe static CGrElement* CloneLineArc(CGrLineArc* e, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyId)
        {
                CGrLineArc* memory = (CGrLineArc*)@new(200u);
                CGrLineArc* clone = null;
                bool constructed = false;
                try
                {
                        if (memory != null)
                        {
                                clone = ConstructLineArc(memory, e);
                        }
                        constructed = true;
                }
                finally
                {
                        if (!constructed)
                        {
                                delete((void*)memory);
                        }
                }
                CopyElementId((CGrElement*)e, copyId, (CGrElement*)clone);
                return (CGrElement*)clone;
        }
        /// <summary>
        /// Used when the caller holds the arc through its curve view, which sits 120 bytes into the
        /// CGrLineArc. Stepping back 120 bytes gives the arc to copy and the element whose id
        /// CopyElementId sees, and the clone is handed back at the same 120-byte offset.
        /// </summary>
        internal unsafe static IGrCurve* CloneLineArcAsCurve(CGrLineArc* e, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyId)
        {
                CGrLineArc* memory = (CGrLineArc*)@new(200u);
                CGrLineArc* clone = null;
                bool constructed = false;
                try
                {
                        if (memory != null)
                        {
                                clone = ConstructLineArc(memory, (CGrLineArc*)((byte*)e - 120));
                        }
                        constructed = true;
                }
                finally
                {
                        if (!constructed)
                        {
                                delete((void*)memory);
                        }
                }
                CopyElementId((CGrElement*)((byte*)e - 120), copyId, (CGrElement*)clone);
                // Without this check, a null clone would come back as address 120, which is not
                // null.
                if (clone == null)
                {
                        return null;
                }
                return (IGrCurve*)((byte*)clone + 120);
        }
        /// <summary>
        /// Adds the vector's three doubles to each point in the array whose pointer is at offset
        /// 176 and whose count is at offset 180. Afterwards it sets the flags at offsets 80 and 16,
        /// and the flag at 80 makes the next GetArcBoundingBox call rebuild its box.
        /// </summary>
        internal unsafe static void OffsetArcPoints(CGrLineArc* e, CTsVector* inputVector)
        {
                uint index = 0u;
                // The count is compared as unsigned before the do-while loop, so an empty array
                // never runs the loop body.
                if (0u < (uint)(*(int*)((byte*)e + 180)))
                {
                        byte** points = (byte**)((byte*)e + 176);
                        // Only the first double at each of these addresses is read, which gives
                        // the vector's second and third components.
                        CTsVector* offsetY = (CTsVector*)((byte*)inputVector + 8);
                        CTsVector* offsetZ = (CTsVector*)((byte*)inputVector + 16);
                        int offset = 0;
                        do
                        {
                                // Points are packed 24 bytes apart, as three doubles each. The
                                // word at offset 176 is the array base, and offset is added to it.
                                CTsPoint* point = (CTsPoint*)(*(int*)points + offset);
                                *(double*)point = *(double*)point + *(double*)inputVector;
                                *(double*)((byte*)point + 8) = *(double*)offsetY + *(double*)((byte*)point + 8);
                                *(double*)((byte*)point + 16) = *(double*)offsetZ + *(double*)((byte*)point + 16);
                                index++;
                                offset += 24;
                        }
                        while (index < (uint)(*(int*)((byte*)e + 180)));
                }
                *(bool*)((byte*)e + 80) = true;
                *(bool*)((byte*)e + 16) = true;
        }
        /// <summary>
        /// Multiplies every point's three coordinates by scale about the origin, so a scale of 2
        /// moves (1, 2, 3) to (2, 4, 6). It also multiplies the double at offset 184 by scale, then
        /// sets the same two flags as OffsetArcPoints so the box is rebuilt.
        /// </summary>
        internal unsafe static void ScaleArcPoints(CGrLineArc* e, double scale)
        {
                uint index = 0u;
                if (0u < (uint)(*(int*)((byte*)e + 180)))
                {
                        byte** points = (byte**)((byte*)e + 176);
                        int offset = 0;
                        do
                        {
                                CTsPoint* point = (CTsPoint*)(*(int*)points + offset);
                                *(double*)point = *(double*)point * scale;
                                *(double*)((byte*)point + 8) = scale * *(double*)((byte*)point + 8);
                                *(double*)((byte*)point + 16) = scale * *(double*)((byte*)point + 16);
                                index++;
                                offset += 24;
                        }
                        while (index < (uint)(*(int*)((byte*)e + 180)));
                }
                *(double*)((byte*)e + 184) = scale * *(double*)((byte*)e + 184);
                *(bool*)((byte*)e + 80) = true;
                *(bool*)((byte*)e + 16) = true;
        }
        /// <summary>
        /// Keeps a box cached at offset 24 of the arc, and writes it into the caller's rect through
        /// ConstructRect on every call, whether or not the box was rebuilt.
        /// </summary>
        internal unsafe static CGrRect* GetArcBoundingBox(CGrLineArc* e, CGrRect* bounds)
        {
                CGrRect* cached = (CGrRect*)((byte*)e + 24);
                // The box is rebuilt when the flag at offset 80 is set, or when the cache is under
                // 0.001 in both width and height. The size test also catches a box that was never
                // filled, but it means a very small arc is rebuilt on every call.
                if (*(bool*)((byte*)e + 80) || (GetBoundingBoxWidth(cached) < 0.001 && GetBoundingBoxHeight(cached) < 0.001))
                {
                        // The box is reset first so that it covers only the current points. With
                        // zero points, it stays in its reset state.
                        ResetRect(cached);
                        uint index = 0u;
                        if (0u < (uint)(*(int*)((byte*)e + 180)))
                        {
                                byte** points = (byte**)((byte*)e + 176);
                                int offset = 0;
                                do
                                {
                                        // Each point widens the cached box through
                                        // ExpandBoundingBox, stepping 24 bytes per point through
                                        // the array at offset 176.
                                        ExpandBoundingBox(cached, (CTsPoint*)(*(int*)points + offset));
                                        index++;
                                        offset += 24;
                                }
                                while (index < (uint)(*(int*)((byte*)e + 180)));
                        }
                        *(bool*)((byte*)e + 80) = false;
                }
                // After a rebuild, the flag at offset 80 has been cleared, so later calls reuse
                // the cache until the points change again.
                ConstructRect(bounds, cached);
                return bounds;
        }
        internal unsafe static CTsPoint* GetArcStartPoint(CGrLineArc* e, CTsPoint* point)
        {
                // Reads a separate point array: its pointer is at offset 56 and its count at
                // offset 60. When the count is non-zero, the first point's three doubles are
                // copied into the result.
                if ((uint)(*(int*)((byte*)e + 60)) > 0u)
                {
                        CTsPoint* first = (CTsPoint*)*(int*)((byte*)e + 56);
                        *(double*)point = *(double*)first;
                        *(double*)((byte*)point + 8) = *(double*)((byte*)first + 8);
                        *(double*)((byte*)point + 16) = *(double*)((byte*)first + 16);
                        return point;
                }
                // With an empty array, SetPoint3(point) fills the result instead of arc data.
                SetPoint3(point);
                return point;
        }
}
