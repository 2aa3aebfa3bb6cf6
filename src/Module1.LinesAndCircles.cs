/*
 * Turns Revit detail lines, detail arcs, groups and text notes into native graphics elements, and
 * supplies the raw-memory helpers that those elements and their JSON and string code rely on.
 * Every native object is built the same way: raw bytes are allocated, a constructor runs on them,
 * and the bytes are freed only if that constructor throws. Revit objects are reached through
 * GCHandles stored in the first word of small handle structs. Line and circle setters write
 * geometry at fixed offsets and then set the byte flags at offsets 80 and 16. GetLineBounds
 * rebuilds its cached box while the offset-80 flag is set, then clears it.
 */
using ColorList = std.ColorList;
using ErrorInfoAllocator = std.ErrorInfoAllocator;
using StdString = std.StdString;
using System;
using System.Linq;

using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

unsafe static partial class Module1
{
    /// <summary>
    /// Picks a native type by the element's exact runtime type, because Type.Equals is not an is-a
    /// test. Subclasses of the four listed Revit types are not matched, and any other element
    /// returns null. The factory argument is not read.
    /// </summary>
    internal static CGrElement* CreateNativeElement(CGrRevitFactory* revitFactory, Autodesk.Revit.DB.Element pElement)
    {
        // Stays null unless a branch completes, because each branch assigns it only as its last
        // step.
        CGrElement* outGrElement = null;

        try
        {
            Type elementType = pElement.GetType();
            if (elementType.Equals(typeof(Autodesk.Revit.DB.DetailLine)))
            {
                CGrLine* grLine = null;
                CurveElement detailCurve = (CurveElement)pElement;
                // GeometryCurve is read before allocation, so a failure there throws before any
                // native memory exists.
                Curve revitLine = detailCurve.GeometryCurve;
                // Raw allocation followed by an in-place constructor. A null from @new gives a
                // null element rather than an exception.
                CGrLine* lineMemory = (CGrLine*)@new(176u);
                bool constructed = false;
                try
                {
                    if (lineMemory != null)
                    {
                        grLine = ConstructLine(lineMemory, pElement, revitLine);
                    }
                    else
                    {
                        grLine = null;
                    }
                    // Reached only when the constructor returned. If it threw, finally sees false
                    // and frees the raw block. After success the block belongs to the new object.
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)lineMemory);
                    }
                }
                outGrElement = (CGrElement*)grLine;
            }
            else if (elementType.Equals(typeof(Autodesk.Revit.DB.DetailArc)))
            {
                CurveElement detailCurve = (CurveElement)pElement;
                Curve curve = detailCurve.GeometryCurve;
                // A bound curve has endpoints and becomes an arc element. An unbound one, which
                // for a Revit arc is a full circle, becomes a circle element. Both receive the
                // same Revit curve.
                if (curve.IsBound)
                {
                    ArcElement* grArc = null;
                    // Same allocate, construct and free-on-throw pattern as the detail line
                    // branch.
                    ArcElement* arcMemory = (ArcElement*)@new(176u);
                    bool constructed = false;
                    try
                    {
                        if (arcMemory != null)
                        {
                            grArc = ConstructArc(arcMemory, pElement, curve);
                        }
                        else
                        {
                            grArc = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)arcMemory);
                        }
                    }
                    outGrElement = (CGrElement*)grArc;
                }
                else
                {
                    CGrCircle* grCircle = null;
                    CGrCircle* circleMemory = (CGrCircle*)@new(176u);
                    bool constructed = false;
                    try
                    {
                        if (circleMemory != null)
                        {
                            grCircle = ConstructCircle(circleMemory, pElement, curve);
                        }
                        else
                        {
                            grCircle = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)circleMemory);
                        }
                    }
                    outGrElement = (CGrElement*)grCircle;
                }
            }
            else if (elementType.Equals(typeof(Autodesk.Revit.DB.Group)))
            {
                CGrElementBlock* grElementBlock = null;
                Group group = (Group)pElement;
                // The block object takes 216 bytes rather than the 176 used for lines, arcs and
                // circles, and it is built from the group alone.
                CGrElementBlock* blockMemory = (CGrElementBlock*)@new(216u);
                bool constructed = false;
                try
                {
                    if (blockMemory != null)
                    {
                        grElementBlock = ConstructElementBlock(blockMemory, group);
                    }
                    else
                    {
                        grElementBlock = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)blockMemory);
                    }
                }
                outGrElement = (CGrElement*)grElementBlock;
            }
            else if (elementType.Equals(typeof(Autodesk.Revit.DB.TextNote)))
            {
                CGrText* grText = null;
                TextNote revitTextNote = (TextNote)pElement;
                // Text elements take 168 bytes and are built from the TextNote alone.
                CGrText* textMemory = (CGrText*)@new(168u);
                bool constructed = false;
                try
                {
                    if (textMemory != null)
                    {
                        grText = ConstructText(textMemory, revitTextNote);
                    }
                    else
                    {
                        grText = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)textMemory);
                    }
                }
                outGrElement = (CGrElement*)grText;
            }
        }
        catch (System.Exception ex)
        {
            // Any exception from the Revit API or a constructor ends here. The formatted text is
            // kept only in a local, and the method returns null because no branch reached its
            // assignment.
            string tmp = ex.ToString();
        }

        return outGrElement;
    }

    /// <summary>
    /// Frees the list's buffer when its first word is nonzero, then zeroes its three pointer words,
    /// leaving an empty list. Always returns 1, and the factory is not read.
    /// </summary>
    internal static int ResetColorList(CGrRevitFactory* revitFactory, ColorList* colorList)
    {
        if (*(int*)colorList != 0)
        {
            // Runs before the free, while the buffer still exists.
            OrphanContainerIterators((std._Container_base0*)colorList);
            delete((void*)*(int*)colorList);
        }

        *(int*)colorList = 0;
        *(int*)((int)colorList + 4) = 0;
        *(int*)((int)colorList + 8) = 0;

        return 1;
    }

    /// <summary>
    /// Same allocate-and-construct pattern with an 8-byte block. The result is returned through the
    /// CGrUnits pointer type, and it is null if allocation returned null.
    /// </summary>
    internal static CGrUnits* CreateRevitUnits(CGrRevitFactory* revitFactory)
    {
        CGrRevitUnits* revitUnits = null;
        CGrRevitUnits* unitsMemory = (CGrRevitUnits*)@new(8u);
        bool constructed = false;
        try
        {
            if (unitsMemory != null)
            {
                revitUnits = ConstructRevitUnits(unitsMemory);
            }
            else
            {
                revitUnits = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)unitsMemory);
            }
        }

        return (CGrUnits*)revitUnits;
    }

    /// <summary>
    /// The first word of the struct holds the GCHandle's IntPtr value as an int. Free releases the
    /// handle, and the word is then zeroed.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeSchemaHandle(SchemaHandle* pHandle)
    {
        IntPtr handlePointer = new IntPtr(*(int*)pHandle);
        System.Runtime.InteropServices.GCHandle _Handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        _Handle.Free();
        *(int*)pHandle = 0;
    }

    /// <summary>
    /// Retargets the existing GCHandle in place, so the handle value stored in the struct does not
    /// change. The pointer is returned so calls can be chained.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static SchemaHandle* SetSchemaHandleTarget(SchemaHandle* pHandle, Autodesk.Revit.DB.ExtensibleStorage.Schema pVal)
    {
        IntPtr handlePointer = new IntPtr(*(int*)pHandle);
        System.Runtime.InteropServices.GCHandle _Handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        _Handle.Target = pVal;
        return pHandle;
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException if the handle's target is not a Schema. A null
    /// target returns null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static Autodesk.Revit.DB.ExtensibleStorage.Schema GetSchemaFromHandle(SchemaHandle* pHandle)
    {
        IntPtr handlePointer = new IntPtr(*(int*)pHandle);
        System.Runtime.InteropServices.GCHandle _Handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        return (Autodesk.Revit.DB.ExtensibleStorage.Schema)_Handle.Target;
    }

    /// <summary>
    /// Same release-and-zero sequence as FreeSchemaHandle, for a handle whose target is a Document.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeDocumentHandle(DocumentHandle* pHandle)
    {
        IntPtr handlePointer = new IntPtr(*(int*)pHandle);
        System.Runtime.InteropServices.GCHandle _Handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        _Handle.Free();
        *(int*)pHandle = 0;
    }

    /// <summary>
    /// Reads the GCHandle from the first word and casts its target to Document, with the same cast
    /// rules as GetSchemaFromHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static Autodesk.Revit.DB.Document GetDocumentFromHandle(DocumentHandle* pHandle)
    {
        IntPtr handlePointer = new IntPtr(*(int*)pHandle);
        System.Runtime.InteropServices.GCHandle _Handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        return (Autodesk.Revit.DB.Document)_Handle.Target;
    }

    /// <summary>
    /// Same release-and-zero sequence as the other Free methods.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeTargetHandle(TargetHandle* pHandle)
    {
        IntPtr handlePointer = new IntPtr(*(int*)pHandle);
        System.Runtime.InteropServices.GCHandle _Handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        _Handle.Free();
        *(int*)pHandle = 0;
    }

    /// <summary>
    /// Takes a UIDocumentHandle and performs the same release-and-zero steps.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeObjectHandle(UIDocumentHandle* pHandle)
    {
        IntPtr handlePointer = new IntPtr(*(int*)pHandle);
        System.Runtime.InteropServices.GCHandle _Handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        _Handle.Free();
        *(int*)pHandle = 0;
    }

    /// <summary>
    /// Reads the 64-bit value at offset 8 and reinterprets it as unsigned, so a negative stored
    /// value comes back as a large ulong.
    /// </summary>
    internal static ulong GetDcPrimaryKey(DrawingContext* graphic)
    {
        return (ulong)*(long*)((int)graphic + 8);
    }

    /// <summary>
    /// Same as GetDcPrimaryKey, but reads from offset 16.
    /// </summary>
    internal static ulong GetDcSecondaryKey(DrawingContext* graphic)
    {
        return (ulong)*(long*)((int)graphic + 16);
    }

    /// <summary>
    /// Always returns null; the graphics argument is not read.
    /// </summary>
    internal static Autodesk.Revit.DB.Element GetDcElement(CGrRevitDc* graphics)
    {
        return null;
    }

    /// <summary>
    /// Copies the whole of uniqueId (start 0, count uint.MaxValue) into the string held at offset
    /// 32 of the graphics context.
    /// </summary>
    internal static void SetDcUniqueId(CGrRevitDc* graphics, StdString* uniqueId)
    {
        AssignString((StdString*)((int)graphics + 32), uniqueId, 0u, uint.MaxValue);
    }

    /// <summary>
    /// Scans the half-open range [begin, end) one UTF-16 unit at a time and stops at the first line
    /// feed (0xA) or carriage return (0xD). An empty or inverted range returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasLineBreak(char* begin, char* end)
    {
        if (begin < end)
        {
            do
            {
                ushort val = *(ushort*)begin;
                if (val == 0xA || val == 0xD)
                {
                    return true;
                }

                ++begin;

            } while (begin < end);
        }

        return false;
    }

    /// <summary>
    /// Copies the document into the reader's own string at offset 48 before parsing. The begin and
    /// end pointers then refer to storage the reader owns while the pointer-range overload runs.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ReadDocument(GrJson.Reader* reader, StdString* document, GrJson.Value* root, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool collectComments)
    {
        StdString* readerDocument = (StdString*)((int)reader + 48);
        AssignString(readerDocument, document, 0u, uint.MaxValue);

        char* begin;

        // When the capacity word at offset 20 is 8 or more, the text lives in a separate buffer
        // whose pointer is the string's first word. Below that, the characters are stored inline
        // in the string itself.
        if (8u <= (uint)*(int*)((int)readerDocument + 20))
        {
            begin = (char*)*(int*)readerDocument;
        }
        else
        {
            begin = (char*)readerDocument;
        }

        // Offset 64 of the reader is offset 16 of its string, the character count. Each char is 2
        // bytes, so 10 characters put end 20 bytes past begin.
        uint documentLength = (uint)*(int*)((int)reader + 64);
        char* end = (char*)((int)(documentLength * 2u) + (int)begin);

        return ReadDocument(reader, begin, end, root, collectComments);
    }

    /// <summary>
    /// Matches pattern at the reader's current position, reading the end pointer at offset 80 and
    /// the current pointer at offset 84. On a match the current pointer moves past the pattern; on
    /// a mismatch nothing moves.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ConsumePattern(GrJson.Reader* reader, char* pattern, int patternLength)
    {
        int currentPosition = *(int*)((int)reader + 84);

        // The byte difference shifted right by one gives the remaining characters. For example, 20
        // bytes left means 10 characters, which is enough for a 4-character pattern.
        int streamRemaining = *(int*)((int)reader + 80) - currentPosition >> 1;

        if (streamRemaining < patternLength)
        {
            return false;
        }

        // A zero-length pattern skips the loop and succeeds without advancing.
        if (patternLength != 0)
        {
            // Compares from the last character back to the first, and the first difference returns
            // false.
            int index = patternLength;
            do
            {
                index = index - 1;

                ushort val1 = *(ushort*)(currentPosition + index * 2);
                ushort val2 = *(ushort*)((int)pattern + index * 2);

                if (val1 != val2)
                {
                    return false;
                }

            } while (index != 0);
        }

        *(int*)((int)reader + 84) = patternLength * 2 + currentPosition;

        return true;
    }

    /// <summary>
    /// Puts the message string at offset 12 back into the empty inline form: capacity 7, length 0
    /// and a zero first character. Returns info so calls can be chained.
    /// </summary>
    internal static GrJson.Reader.ErrorInfo* ResetErrorInfo(GrJson.Reader.ErrorInfo* info)
    {
        StdString* message = (StdString*)((int)info + 12);
        *(int*)((int)message + 20) = 7;
        *(int*)((int)message + 16) = 0;
        *(short*)message = 0;
        return info;
    }

    /// <summary>
    /// Empty: releasing this iterator needs no work.
    /// </summary>
    internal static void NoOpRelease(std.ConstStringIterator* iterator)
    {
    }

    internal static void NoOpDestroy(std.StringIterator* iterator)
    {
    }

    /// <summary>
    /// Builds a three-word iterator: the storage's first word as the container, a zero middle word,
    /// and the starting offset read from offset 12 of the storage.
    /// </summary>
    internal static std.StringIterator* GetStringBegin(std.StringStorage* storage, std.StringIterator* result)
    {
        uint begin = (uint)*(int*)((int)storage + 12);
        *(int*)((int)result + 4) = 0;
        *(int*)result = *(int*)storage;
        *(int*)((int)result + 8) = (int)begin;

        return result;
    }

    /// <summary>
    /// Same layout as GetStringBegin, but the position is the start offset plus the count at offset
    /// 16. A start of 5 with 3 items gives 8.
    /// </summary>
    internal static std.StringIterator* GetStringEnd(std.StringStorage* storage, std.StringIterator* result)
    {
        uint end = (uint)(*(int*)((int)storage + 16) + *(int*)((int)storage + 12));
        *(int*)((int)result + 4) = 0;
        *(int*)(result) = *(int*)storage;
        *(int*)((int)result + 8) = (int)end;

        return result;
    }

    /// <summary>
    /// Wide-string form of GetStringEnd, with the same offsets and arithmetic.
    /// </summary>
    internal static std.WideStringIterator* GetWideStringEnd(std.WideStringStorage* storage, std.WideStringIterator* result)
    {
        int end = *(int*)((int)storage + 16) + *(int*)((int)storage + 12);
        *(int*)((int)result + 4) = 0;
        *(int*)result = *(int*)storage;
        *(int*)((int)result + 8) = end;
        return result;
    }

    /// <summary>
    /// The container pointer stays 0 when storage is null. The offset is always taken from position.
    /// </summary>
    internal static std.StringIterator* MakeStringIterator(std.StringStorage* storage, std.StringIterator* result, std.ConstStringIterator* position)
    {
        int offset = *(int*)((int)position + 8);
        *(int*)result = 0;
        *(int*)((int)result + 4) = 0;

        if (storage != null)
        {
            *(int*)result = *(int*)storage;
        }

        *(int*)((int)result + 8) = offset;

        return result;
    }

    internal static void CopyErrorInfo(ErrorInfoAllocator* _Alval, GrJson.Reader.ErrorInfo* _Pdest, GrJson.Reader.ErrorInfo* _Src)
    {
        ConstructErrorInfoCopy(_Alval, _Pdest, _Src);
    }

    /// <summary>
    /// Sets hex (2048) inside the base field mask 3584, as std::hex does. The other base flags are
    /// cleared, and bits outside the mask are kept.
    /// </summary>
    internal static std.ios_base* SetHexFormat(std.ios_base* _Iosbase)
    {
        SetFormatFlags(_Iosbase, 2048, 3584);
        return _Iosbase;
    }

    /// <summary>
    /// Unlike SetHexFormat, calls the one-argument SetFormatFlags with the value 4 and no mask.
    /// Returns the stream base so calls can be chained.
    /// </summary>
    internal static std.ios_base* SetUppercaseFormat(std.ios_base* _Iosbase)
    {
        SetFormatFlags(_Iosbase, 4);
        return _Iosbase;
    }

    /// <summary>
    /// Walks a zero-terminated UTF-16 string and reports whether any unit lies in the range 1 to
    /// 31.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ContainsControlCharacter(char* str)
    {
        uint current = *(ushort*)str;

        if (current != 0)
        {
            do
            {
                // Adding 65535 and truncating to 16 bits subtracts one. Units 1 through 31 map to
                // 0 through 30 and count as control, while 32 (space) maps to 31 and does not.
                // Zero never reaches this test because it ends the loop, and 127 is not counted.
                bool isControl = (ushort)(current + 65535) <= 30;

                ++str;

                if (isControl)
                {
                    return true;
                }

                current = *(ushort*)str;

            } while (current != 0);
        }

        return false;
    }

    /// <summary>
    /// Works on the container embedded at offset 80. Its items are destroyed first, and only then
    /// is the base reset.
    /// </summary>
    internal static void ClearNestedContainer(std.NestedContainer* container)
    {
        std.NestedContainer* nested = (std.NestedContainer*)((int)container + 80);
        DestroyNestedItems(nested);
        ResetContainerBase((std.ContainerBase*)nested);
    }

    /// <summary>
    /// The byte at offset 84 selects the target. Nonzero writes to the output stream at offset 4;
    /// zero appends the whole value to the document string at offset 20.
    /// </summary>
    internal static void WriteValue(GrJson.StyledWriter* writer, StdString* value)
    {
        if (*(byte*)((int)writer + 84) != 0)
        {
            WriteToStream((std.OutputStream*)((int)writer + 4), value);
        }
        else
        {
            AppendString((StdString*)((int)writer + 20), value, 0u, uint.MaxValue);
        }
    }

    /// <summary>
    /// Starts a new line if needed, then appends the indent string at offset 48 to the document at
    /// offset 20. An empty document (length at offset 36 is zero) gets the indent with no newline.
    /// </summary>
    internal static void WriteIndent(GrJson.StyledWriter* writer)
    {
        StdString* document = (StdString*)((int)writer + 20);

        uint length = (uint)*(int*)((int)writer + 36);

        if (length != 0)
        {
            char* text;
            // Same inline-or-buffer rule as ReadDocument decides where the characters are.
            if (8u <= (uint)*(int*)((int)document + 20))
            {
                text = (char*)*(int*)document;
            }
            else
            {
                text = (char*)document;
            }

            /* last character written so far */
            char lastChar = (char)*(ushort*)((int)(length * 2u) + (int)text - 2);

            /* a trailing space means nothing more is written */
            if (lastChar == ' ')
            {
                return;
            }

            /* make sure the output ends with a newline */
            if (lastChar != '\n')
            {
                // For a document "abc" the last character is 'c', so a newline is appended before
                // the indent.
                AppendString(document, 1u, '\n');
            }
        }

        AppendString(document, (StdString*)((int)writer + 48), 0u, uint.MaxValue);
    }

    /// <summary>
    /// Resizes the indent string to its length (offset 64) minus the indent size (offset 80). For
    /// example, 8 minus 4 gives 4 characters. Growth pads with zero characters, not spaces.
    /// </summary>
    internal static void Unindent(GrJson.StyledWriter* writer)
    {
        /* get length of indent */
        uint wantedLength = (uint)(*(int*)((int)writer + 64) - *(int*)((int)writer + 80));

        StdString* indentString = (StdString*)((int)writer + 48);

        uint indentLength = (uint)*(int*)((int)indentString + 16);

        /* if indent is too long, truncate indent string */
        if (wantedLength <= indentLength)
        {
            // Erasing from wantedLength to the end keeps the first wantedLength characters.
            EraseString(indentString, wantedLength, uint.MaxValue);
        }
        /* otherwise extend indent string */
        else
        {
            AppendString(indentString, wantedLength - indentLength, '\0');
        }
    }

    /// <summary>
    /// Returns the direction from startPoint to endPoint in radians, in [0, 2π), using only X and Y.
    /// Points closer than 1e-6 on both axes give 0 instead of Atan2's sign-dependent result.
    /// </summary>
    internal static double GetAngleBetweenPoints(CTsPoint* endPoint, CTsPoint* startPoint)
    {
        double dx = (*(double*)endPoint) - (*(double*)startPoint);
        double dy = *(double*)((int)endPoint + 8) - *(double*)((int)startPoint + 8);

        if (System.Math.Abs(dx) < 0.000001 && System.Math.Abs(dy) < 0.000001)
        {
            return 0;
        }

        double angle = System.Math.Atan2(dy, dx);

        // Atan2 returns values in (-π, π], and adding 2π moves negatives into range. For example,
        // dx 0 and dy -1 give -π/2, which is returned as 3π/2.
        if (angle < 0.0)
        {
            return angle + System.Math.PI * 2;
        }
        else
        {
            return angle;
        }
    }

    /// <summary>
    /// Copies the three coordinates of the point at offset 8 into outPoint, leaving the line
    /// unchanged, and returns outPoint.
    /// </summary>
    internal static CTsPoint* GetLineStartPoint(CGrLine* grLine, CTsPoint* outPoint)
    {
        CTsPoint* start = (CTsPoint*)((int)grLine + 8);

        *(double*)outPoint = *(double*)start;
        *(double*)((int)outPoint + 8) = *(double*)((int)start + 8);
        *(double*)((int)outPoint + 16) = *(double*)((int)start + 16);
        return outPoint;
    }

    /// <summary>
    /// Same copy as GetLineStartPoint, taken from the point at offset 32.
    /// </summary>
    internal static CTsPoint* GetLineEndPoint(CGrLine* grLine, CTsPoint* outPoint)
    {
        CTsPoint* end = (CTsPoint*)((int)grLine + 32);

        *(double*)outPoint = *(double*)end;
        *(double*)((int)outPoint + 8) = *(double*)((int)end + 8);
        *(double*)((int)outPoint + 16) = *(double*)((int)end + 16);
        return outPoint;
    }

    internal static CGrElement.ElementType GetLineElementType(CGrLine* grLine)
    {
        return CGrElement.ElementType.grLine;
    }

    internal static IGrCurve.eCurveType GetCurveType(CGrLine* grLine)
    {
        return IGrCurve.eCurveType.grLineCurve;
    }

    /// <summary>
    /// Builds a new 176-byte line from grLine with the copy overload of ConstructLine.
    /// CopyElementId then uses copyId to decide whether the id is carried over.
    /// </summary>
    internal static CGrElement* CloneLine(CGrLine* grLine, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyId)
    {
        CGrLine* clone;

        CGrLine* memory = (CGrLine*)@new(176u);

        bool constructed = false;
        try
        {
            if (memory != null)
            {
                clone = ConstructLine(memory, grLine);
            }
            else
            {
                clone = null;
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

        CopyElementId((CGrElement*)grLine, copyId, (CGrElement*)clone);
        return (CGrElement*)clone;
    }

    internal static CTsElement* AsTsElement(CGrLine* grLine)
    {
        return (CTsElement*)GetLineElement(grLine);
    }

    /// <summary>
    /// Writes both endpoints at offsets 128 and 152, skipping a copy when the source is the stored
    /// point itself, then sets the flags at 80 and 16. The flag at 80 makes the next GetLineBounds
    /// rebuild its box.
    /// </summary>
    internal static void SetLineEndpoints(CGrLine* grLine, CTsPoint* startPt, CTsPoint* endPt)
    {
        CTsPoint* start = (CTsPoint*)((int)grLine + 128);
        if (start != startPt)
        {
            *(double*)start = *(double*)startPt;
            *(double*)((int)start + 8) = *(double*)((int)startPt + 8);
            *(double*)((int)start + 16) = *(double*)((int)startPt + 16);
        }
        CTsPoint* end = (CTsPoint*)((int)grLine + 128 + 24);
        if (end != endPt)
        {
            *(double*)end = *(double*)endPt;
            *(double*)((int)end + 8) = *(double*)((int)endPt + 8);
            *(double*)((int)end + 16) = *(double*)((int)endPt + 16);
        }

        *(sbyte*)((int)grLine + 80) = 1;
        *(sbyte*)((int)grLine + 16) = 1;
    }

    /// <summary>
    /// Start-only form of SetLineEndpoints, with the same self-copy check and flags.
    /// </summary>
    internal static void SetLineStartPoint(CGrLine* grLine, CTsPoint* pt)
    {
        CTsPoint* start = (CTsPoint*)((int)grLine + 128);
        if (start != pt)
        {
            *(double*)start = *(double*)pt;
            *(double*)((int)start + 8) = *(double*)((int)pt + 8);
            *(double*)((int)start + 16) = *(double*)((int)pt + 16);
        }

        *(sbyte*)((int)grLine + 80) = 1;
        *(sbyte*)((int)grLine + 16) = 1;
    }

    /// <summary>
    /// End-only form of SetLineEndpoints, with the same self-copy check and flags.
    /// </summary>
    internal static void SetLineEndPoint(CGrLine* grLine, CTsPoint* pt)
    {
        CTsPoint* end = (CTsPoint*)((int)grLine + 128 + 24);
        if (end != pt)
        {
            *(double*)end = *(double*)pt;
            *(double*)((int)end + 8) = *(double*)((int)pt + 8);
            *(double*)((int)end + 16) = *(double*)((int)pt + 16);
        }
        *(sbyte*)((int)grLine + 80) = 1;
        *(sbyte*)((int)grLine + 16) = 1;
    }

    /// <summary>
    /// Straight 3D distance between the points at offsets 8 and 32. For example, (0,0,0) to (3,4,0)
    /// gives 5.
    /// </summary>
    internal static double GetLineLength(CGrLine* grLine)
    {
        double dx = *(double*)((int)grLine + 32) - *(double*)((int)grLine + 8);
        double dy = *(double*)((int)grLine + 40) - *(double*)((int)grLine + 16);
        double dz = *(double*)((int)grLine + 48) - *(double*)((int)grLine + 24);
        return System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    /// <summary>
    /// Planar direction from the point at offset 8 toward the point at offset 32, in [0, 2π).
    /// </summary>
    internal static double GetLineOriginAngle(CGrLine* grLine)
    {
        return GetAngleBetweenPoints((CTsPoint*)((int)grLine + 32), (CTsPoint*)((int)grLine + 8));
    }

    /// <summary>
    /// Adds the vector to both endpoints at offsets 128 and 152, so the line moves without changing
    /// length or direction, then marks it changed.
    /// </summary>
    internal static void TranslateLine(CGrLine* grLine, CTsVector* inputVector)
    {
        *(double*)((int)grLine + 128) = *(double*)inputVector + *(double*)((int)grLine + 128);
        *(double*)((int)grLine + 128 + 8) = *(double*)((int)inputVector + 8) + *(double*)((int)grLine + 128 + 8);
        *(double*)((int)grLine + 128 + 16) = *(double*)((int)inputVector + 16) + *(double*)((int)grLine + 128 + 16);
        *(double*)((int)grLine + 152) = *(double*)inputVector + *(double*)((int)grLine + 152);
        *(double*)((int)grLine + 152 + 8) = *(double*)((int)inputVector + 8) + *(double*)((int)grLine + 152 + 8);
        *(double*)((int)grLine + 152 + 16) = *(double*)((int)inputVector + 16) + *(double*)((int)grLine + 152 + 16);
        *(sbyte*)((int)grLine + 80) = 1;
        *(sbyte*)((int)grLine + 16) = 1;
    }

    /// <summary>
    /// Multiplies every coordinate of both endpoints by scale, which scales about the origin rather
    /// than the line's midpoint. With scale 2, a start of (1,2,3) becomes (2,4,6).
    /// </summary>
    internal static void ScaleLine(CGrLine* grLine, double scale)
    {
        *(double*)((int)grLine + 128) = *(double*)((int)grLine + 128) * scale;
        *(double*)((int)grLine + 128 + 8) = scale * *(double*)((int)grLine + 128 + 8);
        *(double*)((int)grLine + 128 + 16) = scale * *(double*)((int)grLine + 128 + 16);
        *(double*)((int)grLine + 128 + 24) = *(double*)((int)grLine + 128 + 24) * scale;
        *(double*)((int)grLine + 128 + 24 + 8) = scale * *(double*)((int)grLine + 128 + 24 + 8);
        *(double*)((int)grLine + 128 + 24 + 16) = scale * *(double*)((int)grLine + 128 + 24 + 16);
        *(sbyte*)((int)grLine + 80) = 1;
        *(sbyte*)((int)grLine + 16) = 1;
    }

    /// <summary>
    /// Per-axis form: X, Y and Z of both endpoints are multiplied by the vector's X, Y and Z, so
    /// (2,1,1) stretches only along X.
    /// </summary>
    internal static void ScaleLine(CGrLine* grLine, CTsVector* scale)
    {
        *(double*)((int)grLine + 128) = *(double*)((int)grLine + 128) * *(double*)scale;
        *(double*)((int)grLine + 128 + 8) = *(double*)((int)scale + 8) * *(double*)((int)grLine + 128 + 8);
        *(double*)((int)grLine + 128 + 16) = *(double*)((int)scale + 16) * *(double*)((int)grLine + 128 + 16);
        *(double*)((int)grLine + 128 + 24) = *(double*)((int)grLine + 128 + 24) * *(double*)scale;
        *(double*)((int)grLine + 128 + 24 + 8) = *(double*)((int)scale + 8) * *(double*)((int)grLine + 128 + 24 + 8);
        *(double*)((int)grLine + 128 + 24 + 16) = *(double*)((int)scale + 16) * *(double*)((int)grLine + 128 + 24 + 16);
        *(sbyte*)((int)grLine + 80) = 1;
        *(sbyte*)((int)grLine + 16) = 1;
    }

    /// <summary>
    /// Checks style first and stops on a mismatch. It then compares start with start and end with
    /// end, so the order of the endpoints matters.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLineEqual(CGrLine* grLine, CGrLine* rhs)
    {
        return HasSameStyle((CGrElement*)grLine, (CGrElement*)rhs) && PointEqual((CTsPoint*)((int)grLine + 128), (CTsPoint*)((int)rhs + 128)) && PointEqual((CTsPoint*)((int)grLine + 128 + 24), (CTsPoint*)((int)rhs + 128 + 24));
    }

    /// <summary>
    /// Takes a pointer to the curve part that sits 120 bytes into a line. It steps back 120 bytes
    /// to the whole line, clones that, and returns the clone's curve part at the same offset, or
    /// null if allocation returned null.
    /// </summary>
    internal static IGrCurve* CloneAsCurve(CGrLine* grLine, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyId)
    {
        CGrLine* clone;

        CGrLine* memory = (CGrLine*)@new(176u);
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                clone = ConstructLine(memory, (CGrLine*)((int)grLine - 120));
            }
            else
            {
                clone = null;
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

        CopyElementId((CGrElement*)((int)grLine - 120), copyId, (CGrElement*)clone);

        return clone != null ? (IGrCurve*)((int)clone + 120) : null;
    }

    /// <summary>
    /// Refreshes the cached box at offset 24 when the flag at 80 is set, or when the cached box is
    /// under 0.001 both wide and high, then copies it into grRect. A line whose endpoints coincide
    /// keeps a tiny box, so it is rebuilt on every call.
    /// </summary>
    internal static CGrRect* GetLineBounds(CGrLine* grLine, CGrRect* grRect)
    {
        CGrRect* cached = (CGrRect*)((int)grLine + 24);

        if (*(byte*)((int)grLine + 80) != 0 || (GetBoundingBoxWidth(cached) < 0.001 && GetBoundingBoxHeight(cached) < 0.001))
        {
            // The box is reset before expanding, so old extents do not survive.
            InitEmptyRect(cached);
            ExpandBoundingBox(cached, (CTsPoint*)((int)grLine + 128)); // start pt
            ExpandBoundingBox(cached, (CTsPoint*)((int)grLine + 152)); // end pt
            *(sbyte*)((int)grLine + 80) = 0;
        }

        CopyRect(grRect, cached);
        return grRect;
    }

    internal static int GetPolylineCurveCount(CGrPolyline* polyLine)
    {
        // The curve list holds 4-byte pointers. 40 bytes between begin and end means 10 curves.
        return *(int*)((int)polyLine + 124 + 4) - *(int*)((int)polyLine + 124) >> 2;
    }

    internal static CGrElement.ElementType GetPolylineElementType(CGrPolyline* polyLine)
    {
        return CGrElement.ElementType.grPolyline;
    }

    /// <summary>
    /// Same clone pattern as CloneLine, with a 144-byte polyline built by the copy overload of
    /// ConstructPolyline.
    /// </summary>
    internal static CGrElement* ClonePolyline(CGrPolyline* polyLine, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyId)
    {
        CGrPolyline* clone;
        CGrPolyline* memory = (CGrPolyline*)@new(144u);
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                clone = ConstructPolyline(memory, polyLine);
            }
            else
            {
                clone = null;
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
        CopyElementId((CGrElement*)polyLine, copyId, (CGrElement*)clone);
        return (CGrElement*)clone;
    }

    internal static CTsElement* AsPolylineTsElement(CGrPolyline* polyLine)
    {
        return (CTsElement*)GetPolylineElement(polyLine);
    }

    /// <summary>
    /// Same reset as ResetColorList: frees the buffer if begin is nonzero, then zeroes begin, end
    /// and capacity end.
    /// </summary>
    internal static void ClearCurveList(std.CurveVector* vec)
    {
        /* resetting vector */
        if (*(int*)vec != 0)
        {
            OrphanContainerIterators((std._Container_base0*)vec);
            delete((void*)*(int*)vec);
        }

        *(int*)vec = 0;
        *(int*)((int)vec + 4) = 0;
        *(int*)((int)vec + 8) = 0;
    }

    /// <summary>
    /// Appends one pointer at the end. If _Val points into the vector's own storage, its index
    /// is saved first, because ReserveCurves may move the storage and invalidate it.
    /// </summary>
    internal static void AppendCurve(std.CurveVector* vec, IGrCurve** _Val)
    {
        /* end of vector */
        uint last = (uint)*(int*)((int)vec + 4);

        /* check if _Val points inside the vector itself */
        // In range means begin <= _Val < end.
        bool inside = !((uint)_Val >= last) && !((uint)*(int*)vec > (uint)_Val);

        // For example, with begin at 1000 and _Val at 1008, the index is 2. After a grow, the
        // value is read from the new begin plus 8.
        if (inside)
        {
            /* index of the value */
            int index = (int)_Val - *(int*)vec >> 2;
            // End equal to capacity end means there is no free slot.
            if ((int)last == *(int*)((int)vec + 8))
            {
                /* grow if no room in vector */
                ReserveCurves(vec, 1u);
            }

            /* _Val may have moved when the vector grew */
            IGrCurve** source = (IGrCurve**)(index * 4 + *(int*)vec);

            /* slot after the last element */
            IGrCurve** slot = (IGrCurve**)*(int*)((int)vec + 4);

            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    /* copy value from curve */
                    *(int*)slot = *(int*)source;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)slot, (void*)slot);
                }
            }

            *(int*)((int)vec + 4) = *(int*)((int)vec + 4) + 4;
        }
        else
        {
            // _Val points outside the vector, so growing cannot move it, and it is read directly.
            if ((int)last == *(int*)((int)vec + 8))
            {
                ReserveCurves(vec, 1u);
            }
            void* slot = (void*)*(int*)((int)vec + 4);
            IGrCurve** target = (IGrCurve**)slot;

            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)_Val;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)target, slot);
                }
            }

            *(int*)((int)vec + 4) = *(int*)((int)vec + 4) + 4;
        }
    }

    /// <summary>
    /// Frees _Ptr; the allocator and the count are not read.
    /// </summary>
    internal static void DeallocateCurve(std.CurveAllocator* alloc, IGrCurve** _Ptr, uint unnamed)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies the pointers in [_First, _Last) to _Ptr with memmove, which allows overlapping
    /// ranges, and returns the slot just past the copy. For example, 3 pointers are 12 bytes, which
    /// gives _Ptr plus 3.
    /// </summary>
    internal static IGrCurve** MoveCurveRange(std.CurveVector* v, IGrCurve** _First, IGrCurve** _Last, IGrCurve** _Ptr)
    {
        /* bytes */
        uint byteCount = (uint)(((int)_Last - (int)_First >> 2) * 4);
        return (IGrCurve**)((int)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Rotates [_First, _Last) left so the element at _Mid moves to _First. With _Mid at c, [a b c
    /// d e f] becomes [c d e f a b]. It follows a number of cycles equal to the greatest common
    /// divisor of the shift and the length. The last two parameters are not read.
    /// </summary>
    internal static void RotateCurveRange(IGrCurve** _First, IGrCurve** _Mid, IGrCurve** _Last, int* unnamed_param_3, IGrCurve** unnamed_param_4)
    {
        /* number of curve ptrs from first to mid */
        int shift = (int)_Mid - (int)_First >> 2;

        /* number of curve ptrs from first to last */
        int count = (int)_Last - (int)_First >> 2;

        /* greatest common divisor of both counts */
        int cycles = count;
        int divisor = shift;
        // Euclid's algorithm. Count 6 and shift 2 give remainder 0 at once, so cycles is 2. With
        // shift 0 the loop is skipped and cycles stays equal to count.
        if (shift != 0)
        {
            int remainder;
            do
            {
                remainder = cycles % divisor;
                cycles = divisor;
                divisor = remainder;
            } while (remainder != 0);
        }

        // A divisor equal to count, as with shift 0 or shift equal to count, means nothing moves,
        // and the range is left as it is.
        if (cycles < count && 0 < cycles)
        {
            // Cycles start at index gcd and step down to 1. This covers every residue modulo the
            // gcd, so each element is moved within exactly one cycle.
            IGrCurve** hole = (IGrCurve**)(cycles * 4 + (int)_First);

            do
            {
                IGrCurve** current = hole;
                IGrCurve** afterHole = (IGrCurve**)(shift * 4 + (int)hole);

                IGrCurve** next;
                if (afterHole == _Last)
                {
                    next = _First;
                }
                else
                {
                    next = afterHole;
                }

                IGrCurve** following;
                do
                {
                    /* swap the hole with the element shifted into it */
                    int moved = *(int*)current;
                    *(int*)current = *(int*)next;
                    *(int*)next = moved;

                    current = next;

                    // Stepping shift past next wraps to the start when it would reach _Last. With
                    // 6 items, shift 2 and next at index 4, remaining is 2, so following is index
                    // 0.
                    int remaining = (int)_Last - (int)next >> 2;

                    if (shift < remaining)
                    {
                        following = (IGrCurve**)(shift * 4 + (int)next);
                    }
                    else
                    {
                        following = (IGrCurve**)((shift - remaining) * 4 + (int)_First);
                    }

                    next = following;

                } while (following != hole);

                cycles = cycles - 1;
                hole = (IGrCurve**)((int)hole - 4);

            } while (cycles > 0);
        }
    }

    internal static CGrElement.ElementType GetCircleElementType(CGrCircle* grCircle)
    {
        return CGrElement.ElementType.grCircle;
    }

    /// <summary>
    /// Same clone pattern as CloneLine, using the copy overload of ConstructCircle.
    /// </summary>
    internal static CGrElement* CloneCircle(CGrCircle* grCircle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyId)
    {
        CGrCircle* clone;

        CGrCircle* memory = (CGrCircle*)@new(176u);
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                clone = ConstructCircle(memory, grCircle);
            }
            else
            {
                clone = null;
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

        CopyElementId((CGrElement*)grCircle, copyId, (CGrElement*)clone);
        return (CGrElement*)clone;
    }

    internal static CTsElement* AsCircleTsElement(CGrCircle* grCircle)
    {
        return (CTsElement*)GetCircleElement(grCircle);
    }

    /// <summary>
    /// The center is stored at offset 120, and the copy is skipped when center is that stored
    /// point. Like the line setters, it sets the flags at 80 and 16.
    /// </summary>
    internal static void SetCircleCenter(CGrCircle* grCircle, CTsPoint* center)
    {
        CTsPoint* current = (CTsPoint*)((int)grCircle + 120);
        if (current != center)
        {
            *(double*)current = *(double*)center;
            *(double*)((int)current + 8) = *(double*)((int)center + 8);
            *(double*)((int)current + 16) = *(double*)((int)center + 16);
        }
        *(sbyte*)((int)grCircle + 80) = 1;
        *(sbyte*)((int)grCircle + 16) = 1;
    }

    /// <summary>
    /// Coordinate form of SetCircleCenter, writing X, Y and Z at offsets 120, 128 and 136.
    /// </summary>
    internal static void SetCircleCenter(CGrCircle* grCircle, double x, double y, double z)
    {
        *(double*)((int)grCircle + 120) = x;
        *(double*)((int)grCircle + 128) = y;
        *(double*)((int)grCircle + 136) = z;
        *(sbyte*)((int)grCircle + 80) = 1;
        *(sbyte*)((int)grCircle + 16) = 1;
    }

    /// <summary>
    /// Stores the radius at offset 168 as given, then marks the circle changed.
    /// </summary>
    internal static void SetCircleRadius(CGrCircle* grCircle, double radius)
    {
        *(double*)((int)grCircle + 168) = radius;
        *(sbyte*)((int)grCircle + 80) = 1;
        *(sbyte*)((int)grCircle + 16) = 1;
    }

    /// <summary>
    /// Moves the center only; the radius at offset 168 is untouched.
    /// </summary>
    internal static void TranslateCircle(CGrCircle* grCircle, CTsVector* inputVector)
    {
        *(double*)((int)grCircle + 120) = *(double*)((int)grCircle + 120) + *(double*)inputVector;
        *(double*)((int)grCircle + 120 + 8) = *(double*)((int)inputVector + 8) + *(double*)((int)grCircle + 120 + 8);
        *(double*)((int)grCircle + 120 + 16) = *(double*)((int)inputVector + 16) + *(double*)((int)grCircle + 120 + 16);
        *(sbyte*)((int)grCircle + 80) = 1;
        *(sbyte*)((int)grCircle + 16) = 1;
    }

    /// <summary>
    /// Scales about the origin by multiplying both the center and the radius. A circle of radius 2
    /// at (1,0,0) with scale 3 becomes radius 6 at (3,0,0).
    /// </summary>
    internal static void ScaleCircle(CGrCircle* grCircle, double scale)
    {
        *(double*)((int)grCircle + 120) = *(double*)((int)grCircle + 120) * scale;
        *(double*)((int)grCircle + 120 + 8) = scale * *(double*)((int)grCircle + 120 + 8);
        *(double*)((int)grCircle + 120 + 16) = scale * *(double*)((int)grCircle + 120 + 16);
        *(double*)((int)grCircle + 168) = scale * *(double*)((int)grCircle + 168);
        *(sbyte*)((int)grCircle + 80) = 1;
        *(sbyte*)((int)grCircle + 16) = 1;
    }
}
