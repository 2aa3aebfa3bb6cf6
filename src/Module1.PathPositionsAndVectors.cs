/*
 * Works directly on the raw memory of 32-bit containers. Each growable array is a 12-byte header
 * holding begin, end and capacity-end addresses, with an allocator at offset 12. Inner arrays held
 * in an outer array sit 16 bytes apart. Each wide string keeps its size at offset 16 and its
 * capacity at offset 20, and stores its text inline while the capacity stays below 8. The Insert
 * helpers append one element, reserving room through the Reserve helpers when end meets
 * capacity-end, and the Construct and Assign helpers copy fields into the new slot. The Reset,
 * Destroy and Deallocate helpers release owned buffers and zero headers, the Move helpers hand a
 * buffer over by copying three addresses and zeroing the source, and the remaining methods do
 * component-wise arithmetic on three-double points and vectors.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using Autodesk.Revit;
using Autodesk.Revit.DB;

internal static partial class Module1
{
    /// <summary>
    /// Declared only; the body is native code reached through an unmanaged call, and this overload
    /// takes a point as its second argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CTsVector* InitVector(CTsVector* vector, CTsPoint* point);
    /// <summary>
    /// Second native overload, taking only the vector to set up; the managed side supplies just the
    /// signature.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CTsVector* InitVector(CTsVector* vector);

    /// <summary>
    /// Appends a copy of the 4-byte envelope pointer at *_Val to the end of the pointer array. The
    /// value may live inside this same array, so that case is handled apart: growing the storage
    /// could move it and leave _Val pointing at freed memory.
    /// </summary>
    internal static unsafe void InsertEnvelope2d(std.EnvelopePtrVector* vector, Ts.Engine.IEnvelope2d** _Val)
    {
        // The current end address, read from header offset 4.
        uint last = (uint)(*(int*)((nint)vector + 4));
        // The value counts as inside when begin <= _Val < end, with begin at offset 0 and end at
        // offset 4.
        bool isInside = !((nuint)(nint)_Val >= last) && !((uint)(*(int*)vector) > (nuint)(nint)_Val);
        if (isInside)
        {
            // The position is saved as an index (byte offset divided by 4) before any growth; e.g.
            // begin 0x2000 and _Val 0x200C give index 3.
            nint index = (nint)_Val - *(int*)vector >> 2;
            // End equal to capacity-end at offset 8 means there is no free slot, so one more is
            // reserved first, which may reallocate.
            if ((int)last == *(int*)((nint)vector + 8))
                ReserveEnvelopes(vector, 1u);
            // The source address is rebuilt from the index against the possibly new begin, so the
            // read comes from live storage.
            Ts.Engine.IEnvelope2d** source = (Ts.Engine.IEnvelope2d**)(index * 4 + *(int*)vector);
            // The new element goes into the slot at the current end, read after the reserve.
            Ts.Engine.IEnvelope2d** target = (Ts.Engine.IEnvelope2d**)*(int*)((nint)vector + 4);
            if (target != null)
            {
                // constructed stays false only if the copy throws; the finally then passes the
                // slot to delete.
                bool constructed = false;
                try
                {
                    *(int*)target = *(int*)source;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)target, (void*)target);
                    }
                }
            }
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 4;
        }
        else
        {
            // A value outside the array stays valid after growth, so it is read directly from
            // _Val.
            if ((int)last == *(int*)((nint)vector + 8))
                ReserveEnvelopes(vector, 1u);
            // The end address is read only after the reserve, since growth may have moved the
            // buffer.
            void* target = (void*)*(int*)((nint)vector + 4);
            if (target != null)
            {
                bool constructed = false;
                try
                {
                    *(int*)target = *(int*)_Val;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(target, target);
                    }
                }
            }
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 4;
        }
    }

    /// <summary>
    /// Empties an outer array of position arrays. Each inner 16-byte block's buffer is released
    /// through DestroyVectorBlocks before the outer buffer is deleted, and then all three header
    /// fields are set to zero. A header whose begin is already zero is only re-zeroed.
    /// </summary>
    internal static unsafe void ResetVector(std.EnvelopePathPositionListVector* vector)
    {
        if (*(int*)vector != 0)
        {
            // Iterators over the outer array are orphaned before its storage goes away.
            OrphanAllIterators((std._Container_base0*)vector);
            DestroyVectorBlocks(vector, (std.EnvelopePathPositionVector*)*(int*)vector, (std.EnvelopePathPositionVector*)*(int*)((nint)vector + 4));
            delete((void*)(*(int*)vector));
        }

        *(int*)vector = 0;
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
    }

    /// <summary>
    /// Returns the address of the inner block at _Pos using a 16-byte stride, with no bounds check;
    /// _Pos 3 gives begin + 48.
    /// </summary>
    internal static unsafe std.EnvelopePathPositionVector* GetElementAt(std.EnvelopePathPositionListVector* vector, uint _Pos)
    {
        return (std.EnvelopePathPositionVector*)((int)(_Pos * 16u) + *(int*)vector);
    }

    /// <summary>
    /// Same append pattern as InsertEnvelope2d, for 40-byte path positions: an int at offset 0, a
    /// point of three doubles at offset 8 and a double at offset 32.
    /// </summary>
    internal static unsafe void InsertPathPosition(std.EnvelopePathPositionVector* vector, _tagEnvelopePathPosition2D* _Val)
    {
        uint last = (uint)(*(int*)((nint)vector + 4));
        // Same begin <= _Val < end test as the envelope insert.
        bool isInside = !((nuint)(nint)_Val >= last) && !((uint)(*(int*)vector) > (nuint)(nint)_Val);
        if (isInside)
        {
            // The index is the byte offset divided by 40; begin 0x1000 and _Val 0x1050 give index
            // 2.
            uint index = (uint)(int)(((nint)_Val - *(int*)vector) / 40);
            if ((int)last == *(int*)((nint)vector + 8))
                ReserveEnvelopePositions(vector, 1u);
            // Copies from begin + index*40, computed after the reserve, into the slot at the
            // current end; the allocator sits at header offset 12.
            ConstructPathPosition((std.EnvelopePathPositionAllocator*)((nint)vector + 12), (_tagEnvelopePathPosition2D*)*(int*)((nint)vector + 4), (_tagEnvelopePathPosition2D*)((int)(index * 40u) + *(int*)vector));
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 40;
        }
        else
        {
            if ((int)last == *(int*)((nint)vector + 8))
                ReserveEnvelopePositions(vector, 1u);
            // A value from outside the array is copied straight from _Val into the end slot.
            AssignPathPosition((std.EnvelopePathPositionAllocator*)((nint)vector + 12), (_tagEnvelopePathPosition2D*)*(int*)((nint)vector + 4), _Val);
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 40;
        }
    }

    /// <summary>
    /// Appends the whole of _Right by passing offset 0 and uint.MaxValue as the count to
    /// AppendToString.
    /// </summary>
    internal static unsafe std.StdString* AppendString(std.StdString* text, std.StdString* _Right)
    {
        return AppendToString(text, _Right, 0U, uint.MaxValue);
    }

    /// <summary>
    /// Releases a turn-section pointer buffer and zeroes begin, end and capacity-end. Only the
    /// array holding the pointers is freed, not the objects they point to.
    /// </summary>
    internal static unsafe void ResetBuffer(std.TurnSectionList* buffer)
    {
        if (*(int*)buffer != 0)
        {
            OrphanAllIterators((std._Container_base0*)buffer);
            delete((void*)(*(int*)buffer));
        }

        *(int*)buffer = 0;
        *(int*)((nint)buffer + 4) = 0;
        *(int*)((nint)buffer + 8) = 0;
    }

    /// <summary>
    /// Releases the block with delete, as do the other Deallocate helpers below.
    /// </summary>
    internal static unsafe void DeallocateErrorBlock(std.ErrorAllocator* allocator, Ts.CError* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void DeallocateTurnSectionBlock(std.TurnSectionPtrAllocator* allocator, Ts.Engine.ITurnSection** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void DeallocateEnvelopeBlock(std.EnvelopePtrAllocator* allocator, Ts.Engine.IEnvelope2d** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTurnSectionIteratorDifferent(std.TurnSectionIterator* iterator, std.TurnSectionIterator* _Right)
    {
        // True when the two positions differ; callers rely on this as a loop-continue test.
        return *(int*)iterator != *(int*)_Right;
    }

    /// <summary>
    /// Frees the buffer of each inner array in [_First, _Last), stepping 16 bytes, and leaves every
    /// header all zero. When _First equals _Last, nothing happens.
    /// </summary>
    internal static unsafe void DestroyVectorBlocks(std.EnvelopePathPositionListVector* vector, std.EnvelopePathPositionVector* _First, std.EnvelopePathPositionVector* _Last)
    {
        std.EnvelopePathPositionVector* current = _First;
        if (_First != _Last)
        {
            do
            {
                // A zero begin means no buffer is held, so only the fields are reset.
                if (*(int*)current != 0)
                {
                    OrphanAllIterators((std._Container_base0*)current);
                    delete((void*)(*(int*)current));
                }

                *(int*)current = 0;
                *(int*)((nint)current + 4) = 0;
                *(int*)((nint)current + 8) = 0;
                // Advances to the next 16-byte inner header.
                current = (std.EnvelopePathPositionVector*)((nint)current + 16);
            } while (current != _Last);
        }
    }

    internal static unsafe void DeallocateVectorBlock(std.EnvelopePathPositionListAllocator* allocator, std.EnvelopePathPositionVector* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void DeallocatePathPositionBlock(std.EnvelopePathPositionAllocator* allocator, _tagEnvelopePathPosition2D* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Returns true when the strings differ. The right string's size is read from offset 16, and
    /// its text is taken from the inline buffer or the heap pointer depending on its capacity. The
    /// left string's full length is compared with CompareString.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualString(std.StdString* _Left, std.StdString* _Right)
    {
        uint rightSize = (uint)(*(int*)((nint)_Right + 16));
        char* rightData;
        // A capacity of 8 or more at offset 20 means the text lives on the heap, through the
        // pointer at offset 0.
        if (8u <= (uint)(*(int*)((nint)_Right + 20)))
            rightData = (char*)*(int*)_Right;
        else
            rightData = (char*)_Right;
        return CompareString(_Left, 0U, (uint)(*(int*)((nint)_Left + 16)), rightData, rightSize) != 0;
    }

    /// <summary>
    /// Copies turn-section pointers from the iterator range into uninitialized storage at _Ptr,
    /// using the allocator at offset 12 of the list.
    /// </summary>
    internal static unsafe Ts.Engine.ITurnSection** CopyTurnSections(std.TurnSectionList* container, std.TurnSectionIterator _First, std.TurnSectionIterator _Last, Ts.Engine.ITurnSection** _Ptr)
    {
        return CopyTurnSectionsUninitialized(_First, _Last, _Ptr, (std.TurnSectionPtrAllocator*)((nint)container + 12), default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Copies one pointer into _Pdest; a null destination makes it a no-op.
    /// </summary>
    internal static unsafe void ConstructTurnSection(std.TurnSectionPtrAllocator* _Alval, Ts.Engine.ITurnSection** _Pdest, Ts.Engine.ITurnSection** _Src)
    {
        if (_Pdest == null)
            return;
        bool constructed = false;
        try
        {
            *(int*)_Pdest = *(int*)_Src;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Copies a 40-byte path position field by field: the int at offset 0, the point's three
    /// doubles at offsets 8, 16 and 24, and the double at offset 32. Bytes 4 to 7 are not written.
    /// </summary>
    internal static unsafe void ConstructPathPosition(std.EnvelopePathPositionAllocator* _Alval, _tagEnvelopePathPosition2D* _Pdest, _tagEnvelopePathPosition2D* _Src)
    {
        if (_Pdest == null)
            return;
        bool constructed = false;
        try
        {
            *(int*)_Pdest = *(int*)_Src;
            CTsPoint* point = (CTsPoint*)((nint)_Pdest + 8);
            *(double*)point = *(double*)((nint)_Src + 8);
            *(double*)((nint)point + 8) = *(double*)((nint)_Src + 8 + 8);
            *(double*)((nint)point + 16) = *(double*)((nint)_Src + 8 + 16);
            *(double*)((nint)_Pdest + 32) = *(double*)((nint)_Src + 32);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Does the same field copy as ConstructPathPosition, into the end slot when the value comes
    /// from outside the array.
    /// </summary>
    internal static unsafe void AssignPathPosition(std.EnvelopePathPositionAllocator* _Alval, _tagEnvelopePathPosition2D* _Pdest, _tagEnvelopePathPosition2D* _Src)
    {
        if (_Pdest == null)
            return;
        bool constructed = false;
        try
        {
            *(int*)_Pdest = *(int*)_Src;
            *(double*)((nint)_Pdest + 8) = *(double*)((nint)_Src + 8);
            *(double*)((nint)_Pdest + 8 + 8) = *(double*)((nint)_Src + 8 + 8);
            *(double*)((nint)_Pdest + 8 + 16) = *(double*)((nint)_Src + 8 + 16);
            *(double*)((nint)_Pdest + 32) = *(double*)((nint)_Src + 32);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Moves whole 4-byte pointers from [_First, _Last) to _Ptr with memmove, which tolerates
    /// overlapping ranges, and returns the address just past the last one written. For example, a
    /// 12-byte span copies 3 pointers and returns _Ptr + 12.
    /// </summary>
    internal static unsafe Ts.Engine.ITurnSection** CopyTurnSectionRange(std.TurnSectionList* container, Ts.Engine.ITurnSection** _First, Ts.Engine.ITurnSection** _Last, Ts.Engine.ITurnSection** _Ptr)
    {
        // Shifting right by 2 and multiplying by 4 rounds the span down to a multiple of 4 bytes.
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (Ts.Engine.ITurnSection**)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Same as CopyTurnSectionRange, for envelope pointers.
    /// </summary>
    internal static unsafe Ts.Engine.IEnvelope2d** CopyEnvelopeRange(std.EnvelopePtrVector* vector, Ts.Engine.IEnvelope2d** _First, Ts.Engine.IEnvelope2d** _Last, Ts.Engine.IEnvelope2d** _Ptr)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (Ts.Engine.IEnvelope2d**)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Forwards to MoveVectorBlocksUninitialized with the allocator at offset 12 of the outer
    /// array.
    /// </summary>
    internal static unsafe std.EnvelopePathPositionVector* CopyVectorBlocks(std.EnvelopePathPositionListVector* vector, std.EnvelopePathPositionVector* _First, std.EnvelopePathPositionVector* _Last, std.EnvelopePathPositionVector* _Ptr)
    {
        return MoveVectorBlocksUninitialized(_First, _Last, _Ptr, (std.EnvelopePathPositionListAllocator*)((nint)vector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Forwards to CopyEnvelopePositionsUninitialized with the allocator at offset 12 of the array.
    /// </summary>
    internal static unsafe _tagEnvelopePathPosition2D* CopyPathPositionRange(std.EnvelopePathPositionVector* vector, _tagEnvelopePathPosition2D* _First, _tagEnvelopePathPosition2D* _Last, _tagEnvelopePathPosition2D* _Ptr)
    {
        return CopyEnvelopePositionsUninitialized(_First, _Last, _Ptr, (std.EnvelopePathPositionAllocator*)((nint)vector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Appends a null-terminated wide string. The scan stops at the first zero char, and the length
    /// counts chars, not bytes, so "abc" appends 3.
    /// </summary>
    internal static unsafe std.StdString* AppendCString(std.StdString* text, char* _Ptr)
    {
        char* end = _Ptr;
        while (*end != '\0')
            end++;
        uint length = (uint)(end - _Ptr);
        return AppendToString(text, _Ptr, length);
    }

    /// <summary>
    /// Does the same scan and append as AppendCString.
    /// </summary>
    internal static unsafe std.StdString* AppendCStringCopy(std.StdString* text, char* _Ptr)
    {
        char* end = _Ptr;
        while (*end != '\0')
            end++;
        uint length = (uint)(end - _Ptr);
        return AppendToString(text, _Ptr, length);
    }

    /// <summary>
    /// Changes the capacity to _Newcap only when the current size fits within it and the capacity
    /// differs from it; a request below the current size does nothing.
    /// </summary>
    internal static unsafe void ReserveString(std.StdString* text, uint _Newcap)
    {
        uint size = (uint)(*(int*)((nint)text + 16));
        if (size <= _Newcap && *(int*)((nint)text + 20) != (int)_Newcap)
        {
            uint oldSize = size;
            // When GrowString reports success, the old size is written back and a zero char is
            // placed right after the text. For example, size 5 puts the terminator 10 bytes into
            // whichever buffer is now current.
            if (GrowString(text, _Newcap, true))
            {
                *(int*)((nint)text + 16) = (int)oldSize;
                char* data;
                // The buffer choice is made after growth, since the string may have moved from
                // inline storage to the heap.
                if (8u <= (uint)(*(int*)((nint)text + 20)))
                    data = (char*)*(int*)text;
                else
                    data = (char*)text;
                *(short*)((int)(oldSize * 2u) + (nint)data) = 0;
            }
        }
    }

    /// <summary>
    /// Equality counterpart of IsNotEqualString, with the same inline-or-heap choice for the right
    /// string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualString(std.StdString* _Left, std.StdString* _Right)
    {
        uint rightSize = (uint)(*(int*)((nint)_Right + 16));
        char* rightData;
        if (8u <= (uint)(*(int*)((nint)_Right + 20)))
            rightData = (char*)*(int*)_Right;
        else
            rightData = (char*)_Right;
        return CompareString(_Left, 0U, (uint)(*(int*)((nint)_Left + 16)), rightData, rightSize) == 0;
    }

    /// <summary>
    /// Moves inner array headers from [_First, _Last) onto _Dest, one 16-byte block at a time, and
    /// returns the address after the last destination. Each destination first frees its own buffer,
    /// then takes the source's three addresses, and the source is zeroed so the buffer keeps a
    /// single owner.
    /// </summary>
    internal static unsafe std.EnvelopePathPositionVector* MoveVectorBlocks(std.EnvelopePathPositionVector* _First, std.EnvelopePathPositionVector* _Last, std.EnvelopePathPositionVector* _Dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            std.EnvelopePathPositionVector* source = _First;
            do
            {
                // A block that would move onto itself is left alone; freeing it first would
                // destroy the data being moved.
                if (_Dest != source)
                {
                    if (*(int*)_Dest != 0)
                    {
                        OrphanAllIterators((std._Container_base0*)_Dest);
                        delete((void*)(*(int*)_Dest));
                    }

                    *(int*)_Dest = 0;
                    *(int*)((nint)_Dest + 4) = 0;
                    *(int*)((nint)_Dest + 8) = 0;
                    // Iterator bookkeeping is swapped between the two headers before the addresses
                    // change hands.
                    SwapAllIterators((std._Container_base0*)_Dest, (std._Container_base0*)source);
                    *(int*)_Dest = *(int*)source;
                    *(int*)((nint)_Dest + 4) = *(int*)((nint)source + 4);
                    *(int*)((nint)_Dest + 8) = *(int*)((nint)source + 8);
                    *(int*)source = 0;
                    *(int*)((nint)source + 4) = 0;
                    *(int*)((nint)source + 8) = 0;
                }

                _Dest = (std.EnvelopePathPositionVector*)((nint)_Dest + 16);
                source = (std.EnvelopePathPositionVector*)((nint)source + 16);
            } while (source != _Last);
        }

        // When the range is empty, _Dest comes back unchanged.
        return _Dest;
    }

    /// <summary>
    /// Clears the message string of each 36-byte error record in [_First, _Last). A heap buffer is
    /// deleted, and the string goes back to the empty inline form with capacity 7, size 0 and a
    /// zero first char.
    /// </summary>
    internal static unsafe void DestroyErrorRange(Ts.CError* _First, Ts.CError* _Last, std.ErrorAllocator* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            do
            {
                // The message string starts at offset 8 of the record.
                std.StdString* message = (std.StdString*)((nint)_First + 8);
                if (8u <= (uint)(*(int*)((nint)message + 20)))
                {
                    delete((void*)(*(int*)message));
                }

                *(int*)((nint)message + 20) = 7;
                *(int*)((nint)message + 16) = 0;
                *(short*)message = 0;
                // Advances to the next 36-byte error record.
                _First = (Ts.CError*)((nint)_First + 36);
            } while (_First != _Last);
        }
    }

    /// <summary>
    /// Performs the same release and zeroing as one step of DestroyVectorBlocks, for a single
    /// block.
    /// </summary>
    internal static unsafe void ResetVectorBlock(std.EnvelopePathPositionVector* block)
    {
        if (*(int*)block != 0)
        {
            OrphanAllIterators((std._Container_base0*)block);
            delete((void*)(*(int*)block));
        }

        *(int*)block = 0;
        *(int*)((nint)block + 4) = 0;
        *(int*)((nint)block + 8) = 0;
    }

    /// <summary>
    /// Move-assigns one inner array: it frees the block's buffer, takes _Right's addresses and
    /// zeroes _Right. Assigning a block to itself does nothing.
    /// </summary>
    internal static unsafe void MoveAssignVectorBlock(std.EnvelopePathPositionVector* block, std.EnvelopePathPositionVector* _Right)
    {
        if (block != _Right)
        {
            if (*(int*)block != 0)
            {
                OrphanAllIterators((std._Container_base0*)block);
                delete((void*)(*(int*)block));
            }

            *(int*)block = 0;
            *(int*)((nint)block + 4) = 0;
            *(int*)((nint)block + 8) = 0;
            SwapAllIterators((std._Container_base0*)block, (std._Container_base0*)_Right);
            *(int*)block = *(int*)_Right;
            *(int*)((nint)block + 4) = *(int*)((nint)_Right + 4);
            *(int*)((nint)block + 8) = *(int*)((nint)_Right + 8);
            *(int*)_Right = 0;
            *(int*)((nint)_Right + 4) = 0;
            *(int*)((nint)_Right + 8) = 0;
        }
    }

    /// <summary>
    /// The fresh destination is zeroed first, so MoveAssignVectorBlock sees begin 0 and does not
    /// delete whatever bytes the slot held.
    /// </summary>
    internal static unsafe void ConstructVectorBlock(std.EnvelopePathPositionListAllocator* _Alval, std.EnvelopePathPositionVector* _Pdest, std.EnvelopePathPositionVector* _Src)
    {
        if (_Pdest == null)
            return;
        bool constructed = false;
        try
        {
            *(int*)_Pdest = 0;
            *(int*)((nint)_Pdest + 4) = 0;
            *(int*)((nint)_Pdest + 8) = 0;
            MoveAssignVectorBlock(_Pdest, _Src);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Same steps as ResetVectorBlock.
    /// </summary>
    internal static unsafe void DestroyVectorBlock(std.EnvelopePathPositionListAllocator* _Alval, std.EnvelopePathPositionVector* _Pdest)
    {
        if (*(int*)_Pdest != 0)
        {
            OrphanAllIterators((std._Container_base0*)_Pdest);
            delete((void*)(*(int*)_Pdest));
        }

        *(int*)_Pdest = 0;
        *(int*)((nint)_Pdest + 4) = 0;
        *(int*)((nint)_Pdest + 8) = 0;
    }

    /// <summary>
    /// Resets the message at offset 8 of one error record, the same as a single step of
    /// DestroyErrorRange.
    /// </summary>
    internal static unsafe void ResetErrorBlock(std.ErrorAllocator* _Alval, Ts.CError* _Pdest)
    {
        std.StdString* message = (std.StdString*)((nint)_Pdest + 8);
        if (8u <= (uint)(*(int*)((nint)message + 20)))
        {
            delete((void*)(*(int*)message));
        }

        *(int*)((nint)message + 20) = 7;
        *(int*)((nint)message + 16) = 0;
        *(short*)message = 0;
    }

    /// <summary>
    /// Same field-by-field copy as ConstructPathPosition, leaving bytes 4 to 7 untouched.
    /// </summary>
    internal static unsafe void CopyConstructPathPosition(std.EnvelopePathPositionAllocator* _Alval, _tagEnvelopePathPosition2D* _Pdest, _tagEnvelopePathPosition2D* _Src)
    {
        if (_Pdest == null)
            return;
        bool constructed = false;
        try
        {
            *(int*)_Pdest = *(int*)_Src;
            CTsPoint* point = (CTsPoint*)((nint)_Pdest + 8);
            *(double*)point = *(double*)((nint)_Src + 8);
            *(double*)((nint)point + 8) = *(double*)((nint)_Src + 8 + 8);
            *(double*)((nint)point + 16) = *(double*)((nint)_Src + 8 + 16);
            *(double*)((nint)_Pdest + 32) = *(double*)((nint)_Src + 32);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Clears the message of one error record, like ResetErrorBlock but without an allocator
    /// argument.
    /// </summary>
    internal static unsafe void ResetErrorMessage(Ts.CError* error)
    {
        std.StdString* message = (std.StdString*)((nint)error + 8);
        if (8u <= (uint)(*(int*)((nint)message + 20)))
        {
            delete((void*)(*(int*)message));
        }

        *(int*)((nint)message + 20) = 7;
        *(int*)((nint)message + 16) = 0;
        *(short*)message = 0;
    }

    /// <summary>
    /// Writes x, y and z at offsets 0, 8 and 16 and returns the same vector so calls can be
    /// chained.
    /// </summary>
    internal static unsafe CTsVector* SetVectorComponents(CTsVector* vector, double inX, double inY, double inZ)
    {
        *(double*)vector = inX;
        *(double*)((nint)vector + 8) = inY;
        *(double*)((nint)vector + 16) = inZ;
        return vector;
    }

    /// <summary>
    /// Planar length using x and y only; z is ignored, so (3, 4, 12) gives 5.
    /// </summary>
    internal static unsafe double Length2d(CTsVector* vector)
    {
        double y = *(double*)((nint)vector + 8);
        double x = *(double*)vector;
        return Math.Sqrt((x * x) + (y * y));
    }

    /// <summary>
    /// Writes self × vec into result; (1,0,0) × (0,1,0) gives (0,0,1). Components are written in
    /// turn while the inputs are still being read, so result must not share memory with self or
    /// vec.
    /// </summary>
    internal static unsafe CTsVector* CrossProduct(CTsVector* self, CTsVector* result, CTsVector* vec)
    {
        *(double*)result = *(double*)((nint)self + 8) * *(double*)((nint)vec + 16) - *(double*)((nint)vec + 8) * *(double*)((nint)self + 16);
        *(double*)((nint)result + 8) = *(double*)((nint)self + 16) * *(double*)vec - *(double*)self * *(double*)((nint)vec + 16);
        *(double*)((nint)result + 16) = *(double*)((nint)vec + 8) * *(double*)self - *(double*)((nint)self + 8) * *(double*)vec;
        return result;
    }

    /// <summary>
    /// Multiplies each component of vec by fac into result. Result may be vec, since each component
    /// is read before it is written.
    /// </summary>
    internal static unsafe CTsVector* ScaleVectorByFactor(CTsVector* result, double fac, CTsVector* vec)
    {
        *(double*)result = *(double*)vec * fac;
        *(double*)((nint)result + 8) = *(double*)((nint)vec + 8) * fac;
        *(double*)((nint)result + 16) = *(double*)((nint)vec + 16) * fac;
        return result;
    }

    /// <summary>
    /// Same as ScaleVectorByFactor, with the factor and the vector in the other order.
    /// </summary>
    internal static unsafe CTsVector* ScaleVectorFromVector(CTsVector* result, CTsVector* vec, double fac)
    {
        *(double*)result = *(double*)vec * fac;
        *(double*)((nint)result + 8) = *(double*)((nint)vec + 8) * fac;
        *(double*)((nint)result + 16) = *(double*)((nint)vec + 16) * fac;
        return result;
    }

    /// <summary>
    /// Scales lhs in place and returns it; (1,2,3) scaled by 2 becomes (2,4,6).
    /// </summary>
    internal static unsafe CTsVector* ScaleVectorInPlace(CTsVector* lhs, double rhs)
    {
        *(double*)lhs = *(double*)lhs * rhs;
        *(double*)((nint)lhs + 8) = *(double*)((nint)lhs + 8) * rhs;
        *(double*)((nint)lhs + 16) = *(double*)((nint)lhs + 16) * rhs;
        return lhs;
    }

    /// <summary>
    /// Computes result = lhs + rhs per component; (1,2,3) plus (1,1,1) gives (2,3,4). Result may
    /// alias lhs, since each component reads only its own slot.
    /// </summary>
    internal static unsafe CTsPoint* OffsetPointByVector(CTsPoint* result, CTsPoint* lhs, CTsVector* rhs)
    {
        *(double*)result = *(double*)lhs + *(double*)rhs;
        *(double*)((nint)result + 8) = *(double*)((nint)lhs + 8) + *(double*)((nint)rhs + 8);
        *(double*)((nint)result + 16) = *(double*)((nint)lhs + 16) + *(double*)((nint)rhs + 16);
        return result;
    }

    /// <summary>
    /// Computes result = lhs - rhs per component; (2,3,4) minus (1,1,1) gives (1,2,3).
    /// </summary>
    internal static unsafe CTsPoint* OffsetPointBackByVector(CTsPoint* result, CTsPoint* lhs, CTsVector* rhs)
    {
        *(double*)result = *(double*)lhs - *(double*)rhs;
        *(double*)((nint)result + 8) = *(double*)((nint)lhs + 8) - *(double*)((nint)rhs + 8);
        *(double*)((nint)result + 16) = *(double*)((nint)lhs + 16) - *(double*)((nint)rhs + 16);
        return result;
    }

    /// <summary>
    /// Gives the vector pointing from pt2 to pt1; pt1 (5,2,0) and pt2 (1,1,0) give (4,1,0).
    /// </summary>
    internal static unsafe CTsVector* VectorBetweenPoints(CTsVector* result, CTsPoint* pt1, CTsPoint* pt2)
    {
        *(double*)result = *(double*)pt1 - *(double*)pt2;
        *(double*)((nint)result + 8) = *(double*)((nint)pt1 + 8) - *(double*)((nint)pt2 + 8);
        *(double*)((nint)result + 16) = *(double*)((nint)pt1 + 16) - *(double*)((nint)pt2 + 16);
        return result;
    }

    /// <summary>
    /// Only the point at offset 8 is set up, through ConstructPointAtOrigin; the double at offset 0
    /// keeps whatever it held.
    /// </summary>
    internal static unsafe Ts.Engine.Bicycle2d._tagBicyclePart* InitializeBicyclePart(Ts.Engine.Bicycle2d._tagBicyclePart* part)
    {
        ConstructPointAtOrigin((CTsPoint*)((nint)part + 8));
        return part;
    }

    /// <summary>
    /// Sums the y, x and z products; (1,2,3)·(4,5,6) = 32.
    /// </summary>
    internal static unsafe double DotProduct(CTsVector* self, CTsVector* vec)
    {
        return *(double*)((nint)vec + 8) * *(double*)((nint)self + 8) + *(double*)vec * *(double*)self + *(double*)((nint)vec + 16) * *(double*)((nint)self + 16);
    }

    /// <summary>
    /// Writes the component sum of vec1 and vec2 into result.
    /// </summary>
    internal static unsafe CTsVector* AddVectors(CTsVector* result, CTsVector* vec1, CTsVector* vec2)
    {
        *(double*)result = *(double*)vec1 + *(double*)vec2;
        *(double*)((nint)result + 8) = *(double*)((nint)vec1 + 8) + *(double*)((nint)vec2 + 8);
        *(double*)((nint)result + 16) = *(double*)((nint)vec1 + 16) + *(double*)((nint)vec2 + 16);
        return result;
    }

    /// <summary>
    /// Divides each component in place; an rhs of 0 follows IEEE double rules and yields infinities
    /// or NaN rather than an exception.
    /// </summary>
    internal static unsafe CTsVector* DivideVectorInPlace(CTsVector* lhs, double rhs)
    {
        *(double*)lhs = *(double*)lhs / rhs;
        *(double*)((nint)lhs + 8) = *(double*)((nint)lhs + 8) / rhs;
        *(double*)((nint)lhs + 16) = *(double*)((nint)lhs + 16) / rhs;
        return lhs;
    }

    /// <summary>
    /// Divides a point by rhs into result; (2,4,6) divided by 2 gives (1,2,3).
    /// </summary>
    internal static unsafe CTsPoint* DividePoint(CTsPoint* result, CTsPoint* lhs, double rhs)
    {
        *(double*)result = *(double*)lhs / rhs;
        *(double*)((nint)result + 8) = *(double*)((nint)lhs + 8) / rhs;
        *(double*)((nint)result + 16) = *(double*)((nint)lhs + 16) / rhs;
        return result;
    }

    /// <summary>
    /// Moves lhs by rhs in place and returns lhs.
    /// </summary>
    internal static unsafe CTsPoint* OffsetPointInPlace(CTsPoint* lhs, CTsVector* rhs)
    {
        *(double*)lhs = *(double*)lhs + *(double*)rhs;
        *(double*)((nint)lhs + 8) = *(double*)((nint)rhs + 8) + *(double*)((nint)lhs + 8);
        *(double*)((nint)lhs + 16) = *(double*)((nint)rhs + 16) + *(double*)((nint)lhs + 16);
        return lhs;
    }

    /// <summary>
    /// Copies a bicycle part of at least 56 bytes: the double at offset 0, the point at offset 8,
    /// and the doubles at offsets 32, 40 and 48.
    /// </summary>
    internal static unsafe Ts.Engine.Bicycle2d._tagBicyclePart* CopyBicyclePart(Ts.Engine.Bicycle2d._tagBicyclePart* target, Ts.Engine.Bicycle2d._tagBicyclePart* source)
    {
        *(double*)target = *(double*)source;
        CTsPoint* sourcePoint = (CTsPoint*)((nint)source + 8);
        CTsPoint* targetPoint = (CTsPoint*)((nint)target + 8);
        // The point copy is skipped when target and source are the same part.
        if (targetPoint != sourcePoint)
        {
            *(double*)targetPoint = *(double*)sourcePoint;
            *(double*)((nint)targetPoint + 8) = *(double*)((nint)sourcePoint + 8);
            *(double*)((nint)targetPoint + 16) = *(double*)((nint)sourcePoint + 16);
        }

        *(double*)((nint)target + 32) = *(double*)((nint)source + 32);
        *(double*)((nint)target + 40) = *(double*)((nint)source + 40);
        *(double*)((nint)target + 48) = *(double*)((nint)source + 48);
        return target;
    }

    /// <summary>
    /// Sets up the two points at offsets 0 and 24 of the position through ConstructPointAtOrigin.
    /// </summary>
    internal static unsafe Ts.Engine.Bicycle2d._tagVehPosition2d* InitializeVehPosition(Ts.Engine.Bicycle2d._tagVehPosition2d* position)
    {
        ConstructPointAtOrigin((CTsPoint*)position);
        ConstructPointAtOrigin((CTsPoint*)((nint)position + 24));
        return position;
    }

    /// <summary>
    /// Append for 64-byte vehicle positions, with the same inside-the-array check and index
    /// recovery as InsertEnvelope2d.
    /// </summary>
    internal static unsafe void InsertVehPosition(std.VehPositionVector* vector, Ts.Engine.Bicycle2d._tagVehPosition2d* _Val)
    {
        uint last = (uint)(*(int*)((nint)vector + 4));
        bool isInside = !((nuint)(nint)_Val >= last) && !((uint)(*(int*)vector) > (nuint)(nint)_Val);
        if (isInside)
        {
            // The index is the byte offset divided by 64; begin 0x4000 and _Val 0x4080 give index
            // 2.
            nint index = (nint)_Val - *(int*)vector >> 6;
            if ((int)last == *(int*)((nint)vector + 8))
                ReserveVehPositions(vector, 1u);
            // The source is rebuilt from the index after any growth, so it points into the current
            // buffer.
            Ts.Engine.Bicycle2d._tagVehPosition2d* source = (Ts.Engine.Bicycle2d._tagVehPosition2d*)(index * 64 + *(int*)vector);
            Ts.Engine.Bicycle2d._tagVehPosition2d* target = (Ts.Engine.Bicycle2d._tagVehPosition2d*)*(int*)((nint)vector + 4);
            if (target != null)
            {
                bool constructed = false;
                try
                {
                    // Copies the element at that index into the end slot through CopyVehPosition.
                    CopyVehPosition(target, source);
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)target, (void*)target);
                    }
                }
            }
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 64;
        }
        else
        {
            if ((int)last == *(int*)((nint)vector + 8))
                ReserveVehPositions(vector, 1u);
            void* target = (void*)*(int*)((nint)vector + 4);
            if (target != null)
            {
                bool constructed = false;
                try
                {
                    // A value from outside the array is copied directly from _Val.
                    CopyVehPosition((Ts.Engine.Bicycle2d._tagVehPosition2d*)target, _Val);
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(target, target);
                    }
                }
            }
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 64;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsVehIteratorDifferent(std.jx* iterator, std.jx* _Right)
    {
        // True when the positions differ, as in IsTurnSectionIteratorDifferent.
        return *(int*)iterator != *(int*)_Right;
    }

    /// <summary>
    /// Copies one vehicle position into _Pdest through CopyVehPosition; a null destination makes it
    /// a no-op.
    /// </summary>
    internal static unsafe void ConstructVehPosition(std.VehPositionAllocator* _Alval, Ts.Engine.Bicycle2d._tagVehPosition2d* _Pdest, Ts.Engine.Bicycle2d._tagVehPosition2d* _Src)
    {
        if (_Pdest == null)
            return;
        bool constructed = false;
        try
        {
            CopyVehPosition(_Pdest, _Src);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Same steps as ConstructVehPosition.
    /// </summary>
    internal static unsafe void AssignVehPosition(std.VehPositionAllocator* _Alval, Ts.Engine.Bicycle2d._tagVehPosition2d* _Pdest, Ts.Engine.Bicycle2d._tagVehPosition2d* _Src)
    {
        if (_Pdest == null)
            return;
        bool constructed = false;
        try
        {
            CopyVehPosition(_Pdest, _Src);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)_Pdest, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Forwards to MoveVehPositionVectorsUninitialized with the allocator at offset 12 of the outer
    /// list.
    /// </summary>
    internal static unsafe std.VehPositionVector* CopyVectorBlockList(std.VehPositionListVector* list, std.VehPositionVector* _First, std.VehPositionVector* _Last, std.VehPositionVector* _Ptr)
    {
        return MoveVehPositionVectorsUninitialized(_First, _Last, _Ptr, (std.VehPositionListAllocator*)((nint)list + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Forwards to CopyVehPositionsUninitialized with the allocator at offset 12 of the array.
    /// </summary>
    internal static unsafe Ts.Engine.Bicycle2d._tagVehPosition2d* CopyVehPositionRange(std.VehPositionVector* vector, Ts.Engine.Bicycle2d._tagVehPosition2d* _First, Ts.Engine.Bicycle2d._tagVehPosition2d* _Last, Ts.Engine.Bicycle2d._tagVehPosition2d* _Ptr)
    {
        return CopyVehPositionsUninitialized(_First, _Last, _Ptr, (std.VehPositionAllocator*)((nint)vector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    /// <summary>
    /// Same move loop as MoveVectorBlocks, for vehicle-position arrays: 16-byte headers, self-moves
    /// skipped, sources zeroed, and the end of the destination returned.
    /// </summary>
    internal static unsafe std.VehPositionVector* MoveVectorBlockRange(std.VehPositionVector* _First, std.VehPositionVector* _Last, std.VehPositionVector* _Dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            std.VehPositionVector* source = _First;
            do
            {
                if (_Dest != source)
                {
                    if (*(int*)_Dest != 0)
                    {
                        OrphanAllIterators((std._Container_base0*)_Dest);
                        delete((void*)(*(int*)_Dest));
                    }

                    *(int*)_Dest = 0;
                    *(int*)((nint)_Dest + 4) = 0;
                    *(int*)((nint)_Dest + 8) = 0;
                    SwapAllIterators((std._Container_base0*)_Dest, (std._Container_base0*)source);
                    *(int*)_Dest = *(int*)source;
                    *(int*)((nint)_Dest + 4) = *(int*)((nint)source + 4);
                    *(int*)((nint)_Dest + 8) = *(int*)((nint)source + 8);
                    *(int*)source = 0;
                    *(int*)((nint)source + 4) = 0;
                    *(int*)((nint)source + 8) = 0;
                }

                // Destination and source cursors advance together by one 16-byte header.
                _Dest = (std.VehPositionVector*)((nint)_Dest + 16);
                source = (std.VehPositionVector*)((nint)source + 16);
            } while (source != _Last);
        }

        return _Dest;
    }
}
